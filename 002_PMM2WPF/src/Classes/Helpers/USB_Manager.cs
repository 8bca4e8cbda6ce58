/*
 * Finds a removable drive that accepts writes and reports its root path to DeviceChanged
 * subscribers. The constructor runs an initial scan on a background task, then registers WMI
 * watchers for USB hub creation and deletion, and each event triggers another scan. A drive
 * qualifies only if a randomly named test file can be created on it and then deleted.
 * ThumbDrivePath holds the current result, or null when no drive qualifies.
 */
using System.IO;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

namespace PMM2.WPF.Classes.Helpers
{
    public class USB_Manager
    {
        public delegate void DeviceChangedEvent(string path);

        public event DeviceChangedEvent DeviceChanged;

        public string ThumbDrivePath;

        public USB_Manager()
        {
            // Runs off the caller's thread because a scan can sleep up to 14 × 250 ms.
            Task.Run(() =>
            {
                LookForThumbDrive(true);
                SetupWatchers();
            });
        }

        private void SetupWatchers()
        {
            // WITHIN 2 makes WMI poll for new hubs every two seconds.
            var hubInsert = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
            hubInsert.EventArrived += USBhubInsertWatcher;
            hubInsert.Start();
            var hubRemove = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
            hubRemove.EventArrived += USBhubRemoveWatcher;
            hubRemove.Start();
        }

        private void USBhubRemoveWatcher(object sender, EventArrivedEventArgs e)
        {
            LookForThumbDrive(false);
        }

        private void USBhubInsertWatcher(object sender, EventArrivedEventArgs e)
        {
            LookForThumbDrive(true);
        }

        private void LookForThumbDrive(bool inserted)
        {
            // After an insertion the scan retries 14 times, since the drive may not be mounted
            // yet. After a removal it checks once.
            int searchCount = inserted ? 14 : 1;

            // If the stored path still exists, no scan is done. Directory.Exists(null) is false,
            // so the first call always scans.
            if (!Directory.Exists(ThumbDrivePath))
            {
                ThumbDrivePath = null;

                for (int i = 0; i < searchCount; i++)
                {

                    var drives = DriveInfo.GetDrives();

                    foreach (var drive in drives)
                    {
                        if (drive.DriveType == DriveType.Removable)
                        {
                            try
                            {
                                // CreateNew throws if the file exists, so a random name avoids
                                // collisions. Read-only or unready drives throw and are skipped.
                                var testPath = Path.Combine(drive.RootDirectory.FullName, "Test_" + Path.GetRandomFileName());
                                using (var writer = new StreamWriter(new FileStream(testPath, FileMode.CreateNew)))
                                    writer.Write("Test file for USB Manager.");

                                if (File.Exists(testPath))
                                {
                                    File.Delete(testPath);
                                    ThumbDrivePath = drive.RootDirectory.FullName;
                                    // Setting i to searchCount ends the retry loop, and break ends
                                    // the drive loop.
                                    i = searchCount;
                                    break;
                                }

                            }
                            catch
                            {
                                //Not the drive we are looking for
                            }
                        }
                    }
                    if (i < searchCount)
                    {
                        Thread.Sleep(250);
                    }
                }
            }

            // Raised after every scan, even when the path is unchanged.
            DeviceChanged?.Invoke(ThumbDrivePath);
        }
    }
}
