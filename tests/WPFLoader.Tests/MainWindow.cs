using System.Collections.Generic;

namespace WPFLoader
{
    /// <summary>
    /// Test stand-in for the loader's MainWindow: only the MessageToUser that InstallerParameters
    /// calls. It keeps the messages instead of showing a MessageBox.
    /// </summary>
    public static class MainWindow
    {
        public static readonly List<string> Messages = new List<string>();

        public static void MessageToUser(string message)
        {
            Messages.Add(message);
        }
    }
}
