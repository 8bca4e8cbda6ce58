/*
 * Wraps file access under a storage root taken from ConstantsCollection, with every directory
 * argument resolved relative to that root. Save and append write the local copy first. Then, when
 * the app's hardware flag is set and the thumb drive path exists, they write the same bytes under
 * the same relative folder on the drive. Save, append and clear catch exceptions and return the
 * message, or an empty string on success. The listing methods let exceptions such as a missing
 * directory propagate to the caller.
 */
using PMM2.WPF.Collections;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using PMM2.WPF.PlatformSpecific;

namespace PMM2.WPF.PlatformSpecific
{
    public class Storage
    {
        #region Private Data
        private readonly App _App;
        #endregion

        #region Constructors
        public Storage(App app)
        {
            _App = app;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Access rules are added only when the folder is newly created; an existing folder keeps
        /// its current permissions.
        /// </summary>
        public void CreateFolderOnDevice(string dirName)
        {
            string path = Path.Combine(GetPmmStoragePath(""), dirName);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                GrantAccess(path);
            }
        }
        private void GrantAccess(string fullPath)
        {
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // Allows the world SID full control, inherited by child files and folders.
            // NoPropagateInherit stops the rule there, so it reaches only immediate children and
            // not deeper levels.
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);
        }

        /// <summary>
        /// The local folder is not created here, so appending into a missing folder fails and that
        /// message is returned. If the local write succeeds but the drive write fails, the local
        /// text stays appended.
        /// </summary>
        public string AppendToFile(string dirPath, string fileName, string appendText)
        {
            string retStr = "";
            try
            {
                string pmmStoragePath = Path.Combine(GetPmmStoragePath(dirPath), fileName);

                LocalFileAppendAllText(pmmStoragePath, appendText);

                if (_App.ThisIsDallenoHardware)
                {
                    var appendPath = _App.UsbManager.ThumbDrivePath;
                    if (Directory.Exists(appendPath))
                    {
                        // CreateDirectory returns the existing directory when it is already there,
                        // so repeated appends reuse the drive folder.
                        DirectoryInfo sDirInfo = Directory.CreateDirectory(Path.Combine(appendPath, dirPath));
                        LocalFileAppendAllText(Path.Combine(sDirInfo.FullName, fileName), appendText);
                    }
                }
            }
            catch (Exception ex)
            {
                retStr = ex.Message;
            }

            return retStr;
        }

        /// <summary>
        /// Scans only the top level of the folder with a case-sensitive name match, and returns
        /// null when nothing matches.
        /// </summary>
        public FileInfo GetFile(string dirPath, string fileName)
        {
            FileInfo ret = null;

            var fileList = GetExternalStorageFiles(dirPath);

            foreach (var file in fileList)
            {
                if (file.Name == fileName)
                {
                    ret = file;
                    break;
                }
            }

            return ret;
        }

        public List<FileInfo> GetExternalStorageFiles(string dirPath)
        {
            return (from path in Directory.GetFiles(GetPmmStoragePath(dirPath)) select new FileInfo(path)).ToList();
        }

        public List<FileInfo> GetExternalStorageFilesAndSubFiles(string dirPath)
        {
            return (from path in Directory.GetFiles(GetPmmStoragePath(dirPath), "*.*", SearchOption.AllDirectories) select new FileInfo(path)).ToList();
        }

        /// <summary>
        /// FileInfo.Extension includes the leading dot, so filters need it too: ".csv" matches
        /// "LOG.CSV" because both sides are lowercased.
        /// </summary>
        public List<FileInfo> GetFiles(string dirPath, List<string> extensionFilters)
        {
            List<FileInfo> ret = new List<FileInfo>();

            foreach (var path in Directory.GetFiles(GetPmmStoragePath(dirPath)))
            {
                FileInfo fi = new FileInfo(path);
                if (extensionFilters.FindIndex(ext => (ext.ToLower().Equals(fi.Extension.ToLower()))) >= 0)
                {
                    ret.Add(new FileInfo(path));
                }
            }

            return ret;
        }

        /// <summary>
        /// An empty path returns the root unchanged. Under Path.Combine, a rooted path replaces the
        /// root entirely.
        /// </summary>
        public string GetPmmStoragePath(string path)
        {
            return Path.Combine(ConstantsCollection.PmmStorageFileFolder, path);
        }

        public string SaveFile(string dirPath, string fileName, byte[] fileContents)
        {
            string retStr = "";
            try
            {
                string pmmStoragePath = Path.Combine(GetPmmStoragePath(dirPath), fileName);
                // Any existing file is removed before writing, then the local copy is written
                // before the drive copy.
                if (File.Exists(pmmStoragePath))
                    File.Delete(pmmStoragePath);

                LocalFileWriteAllBytes(pmmStoragePath, fileContents);

                if (_App.ThisIsDallenoHardware)
                {
                    var savePath = _App.UsbManager.ThumbDrivePath;
                    if (Directory.Exists(savePath))
                    {
                        DirectoryInfo sDirInfo = Directory.CreateDirectory(Path.Combine(savePath, dirPath));
                        LocalFileWriteAllBytes(Path.Combine(sDirInfo.FullName, fileName), fileContents);
                    }
                }
            }
            catch (Exception ex)
            {
                retStr = ex.Message;
            }

            return retStr;
        }

        public void LocalFileWriteAllText(string path, string stringData)
        {
            // FileMode.Create truncates an existing file, and Flush(true) pushes the bytes through
            // OS buffers to the device before the stream closes.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                byte[] raw = Encoding.UTF8.GetBytes(stringData);
                fs.Write(raw, 0, raw.Length);
                fs.Flush(true);
            }

        }

        public void LocalFileWriteAllBytes(string path, byte[] data)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                fs.Write(data, 0, data.Length);
                fs.Flush(true);
            }
        }

        public void LocalFileAppendAllText(string path, string message)
        {
            // Append mode creates the file if it is missing and accepts only write access.
            using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
            {
                byte[] raw = Encoding.UTF8.GetBytes(message);
                fs.Write(raw, 0, raw.Length);
                fs.Flush(true);
            }
        }

        /// <summary>
        /// Deletes only top-level files, so subfolders and their contents remain. Deletion stops at
        /// the first failure, and files already deleted stay deleted.
        /// </summary>
        public string ClearFilesInFolder(string dirPath)
        {
            string ret = "";

            try
            {
                DirectoryInfo d = new DirectoryInfo(GetPmmStoragePath(dirPath));
                FileInfo[] files = d.GetFiles();
                foreach (FileInfo file in files)
                {
                    file.Delete();
                }
            }
            catch (Exception ex)
            {
                ret = ex.Message;
            }

            return ret;
        }

        public List<DirectoryInfo> GetDirectoriesInPath(string dirPath)
        {
            return (from path in Directory.GetDirectories(GetPmmStoragePath(dirPath)) select new DirectoryInfo(path)).ToList();
        }

        public List<DirectoryInfo> GetDirectoriesInPath(string dirPath, List<string> extensionFilters)
        {
            List<DirectoryInfo> directories = new List<DirectoryInfo>();

            var dirList = Directory.GetDirectories(GetPmmStoragePath(dirPath));

            foreach (var dir in dirList)
            {
                DirectoryInfo di = new DirectoryInfo(dir);
                // When the storage root is absolute, each dir is a full path, and
                // GetPmmStoragePath returns it unchanged. A folder is kept only if its own
                // top-level files match a filter.
                if (GetFiles(dir,extensionFilters).Count > 0)
                {
                    directories.Add(di);
                }
            }

            return directories;
        }
        #endregion
    }
}
