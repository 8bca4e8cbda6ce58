/*
 * Routes application and driver log messages to two named NLog loggers, with a shared check in
 * front of every write. The static constructor subscribes to the driver's four logging events.
 * Driver-raised info and error messages therefore flow into the same LogInfo, LogError,
 * LogDriverInfo and LogDriverError methods that application code calls. Each of those asks CanLog
 * first. CanLog, under a lock, reads the USB logging flag or the App logger's IsEnabled and
 * remembers the result, so a banner is written when logging turns on.
 */
using System;
using System.IO;
using NLog;
using PmmDriver.Logging;
using PMM2.WPF.Collections;


namespace PMM2.WPF.Logging
{
    /// <summary>
    /// Helpers to write to logging targets.
    /// If not logging, then don't log anything.
    /// </summary>
    public static class LogHelper
    {
        #region Fields
        /// <summary>
        /// Named loggers; in NLog the logger name is what the loaded configuration's rules match to
        /// pick targets.
        /// </summary>
        private readonly static NLog.ILogger _PmmLogger = LogManager.GetLogger("Pmm2Log");
        private readonly static NLog.ILogger _PmmDriverLogger = LogManager.GetLogger("Pmm2DriverLog");
        /// <summary>
        /// Flag if logging is enabled. Used to determine if the LogXXX can be written.
        /// </summary>
        private static bool LoggingEnabled = false;
        /// <summary>
        /// Captured once, when the class is first used; CanLog casts it to App on each call, so a
        /// null or non-App value makes that cast throw, and CanLog's catch absorbs it.
        /// </summary>
        private static object _App = App.Current;
        /// <summary>
        /// Serializes CanLog so that reading the enabled state, writing the banner and updating
        /// LoggingEnabled happen as one step across threads.
        /// </summary>
        private static readonly object LockLogRequest = new object();
        #endregion Fields

        #region Ctor
        /// <summary>
        /// Add handlers to PMM Driver so we can get logging statements
        /// </summary>
        static LogHelper()
        {
            // Runs once, before the first use of any LogHelper member; plain info and error events
            // go to the application logger, and the Driver variants go to the driver logger.
            PmmDriverLogger.AddInfoLog += PmmDriverLogger_AddInfoLog;
            PmmDriverLogger.AddErrorLog += PmmDriverLogger_AddErrorLog;
            PmmDriverLogger.AddDriverInfoLog += PmmDriverLogger_AddDriverInfoLog;
            PmmDriverLogger.AddDriverErrorLog += PmmDriverLogger_AddDriverErrorLog;
        }
        #endregion Ctor
        #region Methods
        public static void ClearAllLogs()
        {
            try
            {
                // Deletes the whole local log folder recursively, then recreates only the app and
                // driver log subfolders; if the delete throws, the recreate is skipped and the
                // failure is logged instead.
                if (Directory.Exists(ConstantsCollection.PmmStorageFileFolder + @"\" + ConstantsCollection.LocalLogDir))
                {
                    Directory.Delete(ConstantsCollection.PmmStorageFileFolder + @"\" + ConstantsCollection.LocalLogDir, true);
                }
                // The log folders are made again: the file explorer's Logs tab lists them.
                Directory.CreateDirectory(ConstantsCollection.PmmStorageFileFolder + @"\" + ConstantsCollection.AppLogFileFolder);
                Directory.CreateDirectory(ConstantsCollection.PmmStorageFileFolder + @"\" + ConstantsCollection.DriverLogFileFolder);
            }
            catch (Exception ex)
            {
                LogError("Issue trying to clear logs.", ex);
            }
        }
        private static void PmmDriverLogger_AddInfoLog(object sender, LogEventArgs logArgs)
        {
            LogInfo(logArgs.Msg);
        }

        private static void PmmDriverLogger_AddErrorLog(object sender, LogEventArgs logArgs)
        {
            LogError(logArgs.Msg, logArgs.Ex);
        }

        private static void PmmDriverLogger_AddDriverInfoLog(object sender, LogEventArgs logArgs)
        {
            LogDriverInfo(logArgs.Msg);
        }

        private static void PmmDriverLogger_AddDriverErrorLog(object sender, LogEventArgs logArgs)
        {
            LogDriverError(logArgs.Msg, logArgs.Ex);
        }

        public static void LogInfo(string msg)
        {
            if (CanLog())
            {
                _PmmLogger.Info(msg);
            }
        }

        /// <summary>
        /// Uses the exception overload only when an exception is given, so NLog attaches it to the
        /// event; a null exception writes just the message.
        /// </summary>
        public static void LogError(string msg, Exception exception = null)
        {
            if (CanLog())
            {
                if (exception != null)
                {
                    _PmmLogger.Error(exception, msg);
                }
                else
                {
                    _PmmLogger.Error(msg);
                }
            }
        }

        public static void LogDriverInfo(string msg)
        {
            if (CanLog())
            {
                _PmmDriverLogger.Info(msg);
            }
        }

        /// <summary>
        /// Same as LogError but for the driver logger; the exception parameter has no default, yet
        /// null is accepted and writes only the message.
        /// </summary>
        public static void LogDriverError(string msg, Exception exception)
        {
            if (CanLog())
            {
                if (exception != null)
                {
                    _PmmDriverLogger.Error(exception, msg);
                }
                else
                {
                    _PmmDriverLogger.Error(msg);
                }
            }
        }

        /// <summary>
        /// Determine if we can log anything based on app logging and if within
        /// PMM Driver
        /// </summary>
        private static bool CanLog()
        {
            bool retVal = false;
            lock (LockLogRequest)
            {
                try // When running as EXE in desktop debugging and you cancel the logging window after startup there is a null error
                {
                    // Logging counts as on when either the USB flag is set or the App's logger is
                    // enabled; the USB flag is checked first, so the App cast is not reached when
                    // it is true.
                    retVal = Logger.LoggingSetToUSB || ((App)_App).Nlogger.IsEnabled;
                    if (retVal)
                    {
                        // The banner is written only on a change from off to on, since
                        // LoggingEnabled holds the previous call's result; it goes straight to
                        // both loggers rather than through LogInfo, which would call back into
                        // CanLog.
                        if (!LoggingEnabled)
                        {
                            _PmmLogger.Info($"**** Logging Enabled: OS Version={Environment.OSVersion} / RunningAsEmbedded={((App)_App).ThisIsDallenoHardware} *********************************");
                            _PmmDriverLogger.Info($"************** Logging Enabled: OS Version={Environment.OSVersion} / RunningAsEmbedded={((App)_App).ThisIsDallenoHardware} *********************************");
                        }
                    }
                    // If anything above throws, this update is skipped and retVal keeps whatever
                    // value it held at that point.
                    LoggingEnabled = retVal;
                }
                catch (Exception)
                { }
            }
            return retVal;
        }
        #endregion Methods
    }
}
