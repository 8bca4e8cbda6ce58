/*
 * Drives the built-in panel brightness through WMI and the monitor-off timeout through powercfg,
 * keeping the last requested values in public static fields shared by every caller. SetBrightness
 * clamps a request and drops repeats, then SetAnCheckBrightness writes the level on a background
 * task and reads it back to confirm it. SetScreenTimeout records all settings and runs powercfg
 * only when the selected timeout changes, then reapplies ApplicationBrightness.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

namespace PMM2.WPF.Classes.Helpers
{
    class BrightnessController
    {
        public static bool PluggedIn;
        public static int ApplicationBrightness;
        public static int ScreenTimeOutBattery;
        public static int ScreenTimeOutPluggedIn;

        /// <summary>
        /// Minutes last sent to powercfg; it starts at 0, so a first request for 0 minutes is
        /// skipped.
        /// </summary>
        private static int LastSetTime;

        /// <summary>
        /// Sets the brightness of the Screen (Not PC-monitors).
        /// </summary>
        public static void SetBrightness(int brightness)
        {
            if (brightness < 0) { brightness = 0; } 
            else if (brightness > 100) {brightness = 100; }

            // ApplicationBrightness may already have been changed by the retry loop or by
            // SetScreenTimeout, so a request equal to it triggers no write.
            if (ApplicationBrightness != brightness)
            {
                ApplicationBrightness = brightness;
                SetAnCheckBrightness(brightness);
            }
        }
        
        private static void SetAnCheckBrightness(int brightness)
        {
            var mclass = new

             ManagementClass("WmiMonitorBrightnessMethods") { Scope = new ManagementScope(@"\\.\root\wmi") };
            ManagementObjectCollection instances = mclass.GetInstances();

            Task.Run(() =>
            { 
                // Up to ten passes: write the level to every monitor instance, read back the first
                // panel's CurrentBrightness and stop on a match. On a mismatch the target rises by
                // one before the next pass, so a request of 50 that never reads back correctly
                // ends at 60, and that value is stored in ApplicationBrightness.
                for(int i = 0; i < 10; i++)
                {
                    foreach (ManagementObject instance in instances)
                    {
                        // The first argument, 1, is the method's timeout; the second is the target
                        // level.
                        instance.InvokeMethod("WmiSetBrightness", new object[]
                        {
                            1,
                            brightness
                        });
                    }

                    if (GetBrightness() == brightness) { break; } 
                    else { brightness++; }
                    Thread.Sleep(900);
                }
                mclass?.Dispose();
                instances?.Dispose();

                ApplicationBrightness = brightness;
            });
        }

        private static int GetBrightness()
        {
            int brightness = 0;
            var mclass = new ManagementClass("WmiMonitorBrightness") { Scope = new ManagementScope(@"\\.\root\wmi") };
            ManagementObjectCollection instances = mclass.GetInstances();
            foreach (ManagementBaseObject instance in instances)
            {
                // CurrentBrightness comes back as a boxed byte, so it must be unboxed as byte
                // before widening to int; only the first instance is read, and 0 is returned when
                // there is none.
                brightness = (byte)((ManagementObject)instance).GetPropertyValue("CurrentBrightness");
                break;
            }
            mclass?.Dispose();
            instances?.Dispose();
            return brightness;
        }




        public static void SetScreenTimeout(int screenTimeOutBattery, int screenTimeOutPluggedIn, bool pluggedIn, int brightness)
        {
            ApplicationBrightness = brightness;
            PluggedIn = pluggedIn;
            ScreenTimeOutBattery = screenTimeOutBattery;
            ScreenTimeOutPluggedIn = screenTimeOutPluggedIn;

            int timeInMinutes = pluggedIn ? ScreenTimeOutPluggedIn : ScreenTimeOutBattery;

            if(timeInMinutes != LastSetTime)
            {
                LastSetTime = timeInMinutes;
                Task.Run(() =>
                {
                    string windowsPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                    // A 32-bit process on 64-bit Windows is redirected from System32 to SysWOW64,
                    // so the Sysnative path is used to reach the native powercfg.
                    string powerCfgPath = Path.Combine(windowsPath,
                        Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess ? @"Sysnative\powercfg.exe" : @"System32\powercfg.exe");

                    Process process = new Process() { StartInfo = { FileName = powerCfgPath,
                        Arguments = string.Format("/change -monitor-timeout-{0} {1}", pluggedIn ? "ac" : "dc", timeInMinutes) } };
                    process.Start();
                    process.WaitForExit();
                    process.Dispose();

                    SetAnCheckBrightness(ApplicationBrightness);
                });
            }
        }
    }
}
