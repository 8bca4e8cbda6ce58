/*
 * Tracks one update candidate: the firmware and executable paths, the result of a version
 * comparison, and a read stream over the firmware file. GetMostRecentUpdateFilePath picks the
 * newest file by last write time and classifies the two version strings. CreateLdrStream records
 * an existing firmware path and opens its stream through GetFirmwareLdrFileStream.
 */
using System.Collections.Generic;
using System.IO;
using System.Management;

namespace PMM2.WPF.Classes
{
    public class PMM2Update
    {
        /// <summary>
        /// Result of comparing the update version with the installed one in
        /// GetMostRecentUpdateFilePath.
        /// </summary>
        public enum UpdateComparison
        {
            Update,
            Current,
            NoUpdate
        }

        public string FirmwareFilePath { get; set; }
        public string ExeFilePath { get; set; }
        public UpdateComparison UpdateComp { get; set; }
        /// <summary>
        /// Opened by GetFirmwareLdrFileStream; nothing in this class disposes it, so whoever reads
        /// it owns closing it.
        /// </summary>
        public Stream LdrFileStream { get; set; }
        /// <summary>
        /// Starts with NoUpdate and empty paths; LdrFileStream stays null until a stream is opened.
        /// </summary>
        public PMM2Update()
        {
            UpdateComp = UpdateComparison.NoUpdate;
            FirmwareFilePath = ExeFilePath = "";

        }

        /// <summary>
        /// Does nothing when the file does not exist, leaving the previous path and stream as they
        /// were.
        /// </summary>
        public void CreateLdrStream(string firmwareFile)
        {
            if (File.Exists(firmwareFile))
            {
                this.FirmwareFilePath = firmwareFile;
                GetFirmwareLdrFileStream();
            }
        }

        /// <summary>
        /// Returns NoUpdate with an empty path for an empty list or a missing version. Otherwise
        /// the path is the newest file even when the result is Current or NoUpdate. Versions are
        /// compared ordinally, character by character: 2.0 against 1.9 gives Update, while 1.10
        /// against 1.9 gives NoUpdate because '1' sorts before '9'.
        /// </summary>
        public UpdateComparison GetMostRecentUpdateFilePath(string updateVersion, string installedVersion, List<FileInfo> updateFileInfos, out string updatePath)
        {
            updatePath = "";
            FileInfo mostRecent = null;
            UpdateComparison updateComp = UpdateComparison.NoUpdate;
            foreach (FileInfo fileInfo in updateFileInfos)
            {
                // The strict comparison keeps the earlier file in the list when write times tie.
                if (mostRecent == null || mostRecent.LastWriteTimeUtc < fileInfo.LastWriteTimeUtc)
                {
                    mostRecent = fileInfo;
                }
            }

            if (mostRecent != null)
            {
                if (!string.IsNullOrEmpty(installedVersion) && !string.IsNullOrEmpty(updateVersion))
                {
                    if (string.CompareOrdinal(updateVersion, installedVersion) > 0)
                    {
                        updateComp = UpdateComparison.Update;
                    }
                    else if (updateVersion == installedVersion)
                    {
                        updateComp = UpdateComparison.Current;
                    }
                    else
                    {
                        updateComp = UpdateComparison.NoUpdate;
                    }

                    updatePath = mostRecent.FullName;
                }
                else
                {
                    updateComp = UpdateComparison.NoUpdate;
                }
            }

            return updateComp;
        }

        /// <summary>
        /// Returns true whatever the state; nothing is checked.
        /// </summary>
        public bool UpdateFirmwareRequired()
        {
            return true;
        }

        /// <summary>
        /// Sets the stream to null when the path does not exist.
        /// </summary>
        public void GetFirmwareLdrFileStream()
        {
            this.LdrFileStream = File.Exists(this.FirmwareFilePath) ? File.OpenRead(this.FirmwareFilePath) : null;
        }
    }
}
