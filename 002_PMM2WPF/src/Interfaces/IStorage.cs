/*
 * Declares file operations on external storage: saving bytes or appending text, creating folders,
 * listing directories and files, fetching one file, clearing a folder and resolving a storage
 * path.
 */
using System.Collections.Generic;
using System.IO;

namespace PMM2.WPF.Interfaces
{
    public interface IStorage
    {
        string SaveFileToExternalStorage(string dirPath, string fileName, byte[] fileContents);

        string AppendToFile(string dirPath, string fileName, string appendText);

        void CreateFolderOnDevice(string dirName);

        List<DirectoryInfo> GetExternalStorageDirectories(string dirPath);

        /// <summary>
        /// These overloads take extension strings to narrow the listed entries.
        /// </summary>
        List<DirectoryInfo> GetExternalStorageDirectories(string dirPath, List<string> extensionFilters);

        List<FileInfo> GetExternalStorageFiles(string dirPath);

        List<FileInfo> GetExternalStorageFiles(string dirPath, List<string> extensionFilters);

        FileInfo GetExternalStorageFile(string dirPath, string fileName);

        /// <summary>
        /// Clears the files in a folder.
        /// </summary>
        /// <param name="dirPath">Directory path.</param>
        /// <returns>A info message about cleared files.</returns>
        string ClearFilesInFolder(string dirPath);

        string GetPmmStoragePath(string path);
    }
}
