// Firmware part of the driver example: given a firmware file, it updates the instrument that
// Program found through FirmwareLoader.StartFirmwareLoader, printing status and progress.
using System;
using System.IO;
using System.Threading;
using PmmDriver;

namespace DriverExample
{
    static class Firmware
    {
        /// <summary>
        /// Returns 0 when the update completed, 1 when it was interrupted or did not end in a
        /// minute.
        /// </summary>
        public static int Update(DeviceInfo device, string path)
        {
            bool completed = false;
            ManualResetEvent ended = new ManualResetEvent(false);
            FirmwareLoader loader = new FirmwareLoader(new BlackfinDownloaderLite(device), device);
            loader.StatusMessageUpdater += (sender, msg) => Console.WriteLine("Status:      " + msg);
            loader.ProgressValueUpdater += (sender, value) => Console.WriteLine("Progress:    " + value + "%");
            loader.DisplayMessageWhendone += (sender, ok) => { completed = ok; ended.Set(); };
            loader.LaunchConnectionScreenEvent += (sender, isBFMode) => ended.Set();

            Console.WriteLine("Updating the firmware from " + path);
            using (Stream file = File.OpenRead(path))
            {
                loader.StartFirmwareLoader(file);
                ended.WaitOne(60000);
            }
            Console.WriteLine(completed ? "Firmware update complete." : "Firmware update failed.");
            return completed ? 0 : 1;
        }
    }
}
