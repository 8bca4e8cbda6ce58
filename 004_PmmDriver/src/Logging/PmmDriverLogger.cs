using System;

namespace PmmDriver.Logging
{
    public class LogEventArgs : EventArgs
    {
        public string Msg;
        public Exception Ex;

        public LogEventArgs(string msg, Exception ex)
        {
            Msg = msg;
            Ex = ex;
        }
    }

    /// <summary>
    /// The driver writes no log itself: each call raises an event, and the application that
    /// subscribes decides where it goes. With no subscriber the message is dropped.
    /// </summary>
    public static class PmmDriverLogger
    {
        public static event EventHandler<LogEventArgs> AddInfoLog;
        public static event EventHandler<LogEventArgs> AddErrorLog;
        public static event EventHandler<LogEventArgs> AddDriverInfoLog;
        public static event EventHandler<LogEventArgs> AddDriverErrorLog;

        public static void LogError(string msg, Exception ex)
        {
            AddErrorLog?.Invoke(null, new LogEventArgs(msg, ex));
        }

        public static void LogDriverInfo(string msg)
        {
            AddDriverInfoLog?.Invoke(null, new LogEventArgs(msg, null));
        }

        public static void LogDriverError(string msg, Exception ex)
        {
            AddDriverErrorLog?.Invoke(null, new LogEventArgs(msg, ex));
        }
    }
}
