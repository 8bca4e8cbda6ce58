using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace WPFLoader
{
    /// <summary>
    /// Interaction logic for App.xaml. Keeps the command line for MainWindow, which StartupUri
    /// opens after Startup, and holds the file operations the windows call.
    /// </summary>
    public partial class App : Application
    {
        public static string[] StartupArguments;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            StartupArguments = e.Args;
        }

        #region Local File Operations
        public void LocalFileAppendAllText(string path, string contents)
        {
            File.AppendAllText(path, contents);
        }

        public void LocalFileAppendAllLines(string path, IEnumerable<string> contents)
        {
            File.AppendAllLines(path, contents);
        }

        public void LocalFileCopy(string sourceFileName, string destFileName, bool overwrite)
        {
            File.Copy(sourceFileName, destFileName, overwrite);
        }

        public void LocalFileWriteAllText(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }

        public void LocalFileWriteAllBytes(string path, byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
        }
        #endregion Local File Operations
    }
}
