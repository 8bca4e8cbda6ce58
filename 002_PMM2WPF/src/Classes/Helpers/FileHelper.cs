
using System;
using System.IO;
using System.Linq;
using System.Windows;

using static System.IO.Path;

namespace PMM2.WPF.Classes.Helpers
{
    static class FileHelper
    {
        /// <summary>
        /// Keeps every character from '.' to '9', which means '.', '/' and the digits; "v1.2.3"
        /// gives "1.2.3".
        /// </summary>
        public static string GetVersionNumbers(string text)
        {
            string versionString = "";
            foreach (char c in text)
            {
                if (c >= '.' && c <= '9')
                {
                    versionString += c;
                }
            }
            return versionString;
        }

        /// <summary>
        /// Strips trailing digits from the name, finds the highest-numbered matching file in the
        /// folder and appends its number plus one. With "Log9.csv" and "Log10.csv" present,
        /// "Log007.csv" gives "Log11.csv". A name made only of digits leaves coreFileName empty,
        /// and Replace then throws ArgumentException.
        /// </summary>
        public static string GetNextFileNameInSeries(string fileName, string folderName)
        {
            var extensionIndex = fileName.LastIndexOf('.');
            extensionIndex = extensionIndex < 0 ? fileName.Length : extensionIndex;
            var fileExtension = fileName.Substring(extensionIndex);
            var coreFileName = fileName.Substring(0, extensionIndex).TrimEnd(new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });

            var seriesFileName = (Application.Current as App).Storage.GetExternalStorageFiles(folderName)  //jede Datei im Ordner
                                                .Where(file => file.Name.StartsWith(coreFileName) &&        //behalte nur die Dateien die mit "coreFileName" starten
                                                        GetFileNameWithoutExtension(file.Name).Skip(coreFileName.Length).All(c => c >= '0' && c <= '9') &&    //nur Ziffern nach "coreFileName"
                                                        (string.IsNullOrEmpty(fileExtension) ||      //und mit "fileExtension" enden
                                                         file.Name.EndsWith(fileExtension))
                                                 ).OrderByDescending(file => file.Name.Length)          //längere Nummern zuerst, so dass "AA10" vor "AA9" steht
                                                  .ThenByDescending(file => file.Name)
                                                  .Select(file => file.Name)                        //für jede datei den namen extrahieren
                                                  .FirstOrDefault();

            var previousFileName = string.IsNullOrEmpty(seriesFileName) ? fileName.Replace(coreFileName, "")  //wenn es noch keine Dateien mit "coreFileName" gibt, entferne den namen aus "fileName"
                                : Path.GetFileNameWithoutExtension(seriesFileName).Replace(coreFileName, "");   //sonst nehm die neueste Datei der Serie und entferne den namen

            // A remainder that is not an integer leaves fileNumber at 0, so the new name ends in
            // 1.
            int.TryParse(previousFileName, out int fileNumber);     //wenn rest ein integer ist, speicher die zahl
            return string.Format("{0}{1}{2}", coreFileName, fileNumber + 1, fileExtension);     //merge[Name]+[Zahl+1]+[Extension] 
        }
    }

}
