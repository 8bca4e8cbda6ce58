/*
 * Static application-wide state and helpers used by the windows and script wrappers. The main
 * window, the shared UserValueModel, the script engine and the database connection settings live
 * in public static fields. The methods show modal message and help windows, join comma lists, and
 * convert between bytes and hex. They also load RTF into a RichTextBox and keep settings as
 * strings in the current user's registry.
 */
using System;
using System.Windows;
using System.IO;
using System.Data;
using System.Windows.Controls;
using System.Text;
using System.Collections.Generic;
using System.Resources;


namespace PelneRix
{
    public static class mg
    {
        public static String PossibleKey = "Form";
        public static String FormToLoadKey = "FormToLoad";
        public static String TableKey = "FormTable";
        public static String ImageKey = "FormImage";
        public static String SubFormKey = "FormSubform";

        public static string m_DatabaseConnStr = "";
        public static ENGINE_TYPE m_DBConnType = ENGINE_TYPE.ENG_UNKNOWN;
        public static ResourceManager resourceManager = new ResourceManager(typeof(PelneRix.Properties.Resources));

        public static Window Main = null;
        public static UserValueModel ValueModel = new UserValueModel();
        public static VbScript vbScript = null; // The forms Script Engine

        public static string SubFormPrefix = "";
        /// <summary>
        /// vbScript starts null, so it must be assigned before this handler runs.
        /// </summary>
        public static void OnSaveAsButton(object sender, RoutedEventArgs e)
        {
            vbScript.Run("Save");
        }

        public static void Log(String Msg)
        {
  
        }

        /// <summary>
        /// The dialog is modal, and its IsOk is returned after it closes. OfferToSave passes true
        /// to show a cancel choice and saves only when this returns true.
        /// </summary>
        public static bool Message(String Msg, bool bShowCancel=false)
        {
            MessageWindow msg = new MessageWindow("", "30");
            msg.bShowCancel = bShowCancel;
            msg.MsgText = Msg;
            msg.ShowDialog();
            return msg.IsOk;
        }

        /// <summary>
        /// A comma is added only between items: "" plus "a" gives "a", then "a" plus "b" gives
        /// "a,b".
        /// </summary>
        public static void AddCommaList(ref string List, string ItemToAdd)
        {
            if (List.Length > 0)
                List = List + ",";
            List = List + ItemToAdd;
        }

        /// <summary>
        /// Returns the first active window of the running WPF application, or null when none is
        /// active. When Application.Current is null, it falls back to the value model's
        /// UserFormWindow.
        /// </summary>
        public static Window GetActiveWindow()
        {
            Window win = null;
            if (Application.Current != null)
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.IsActive)
                    {
                        win = item;
                        break;
                    }
                }
            }
            else
            {
                win = ValueModel.UserFormWindow;
            }
            return win;
        }

        /// <summary>
        /// Each byte comes from two hex digits, in either case, and an odd trailing character is
        /// ignored. For example, "0aF" gives one byte, 0x0A. A pair that is not hex throws
        /// FormatException.
        /// </summary>
        public static byte[] HexString2Bytes(string hexString)
        {
            int bytesCount = (hexString.Length) / 2;
            byte[] bytes = new byte[bytesCount];
            for (int x = 0; x < bytesCount; ++x)
            {
                bytes[x] = Convert.ToByte(hexString.Substring(x * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// The inverse of HexString2Bytes, with lowercase output; for example, {10, 255} gives
        /// "0aff".
        /// </summary>
        public static string Bytes2HexString(byte[] buffer)
        {
            StringBuilder sb = new StringBuilder(buffer.Length * 2);
            foreach (byte t in buffer)
                sb.AppendFormat("{0:x2}", t);
            return sb.ToString();
        }

        public static void Help(string Rtf)
        {
            HelpWindow w = new HelpWindow(Rtf);
            w.ShowDialog();
        }

        public static void HelpTxt(string Txt)
        {
            HelpWindow w = new HelpWindow(null);
            w.HelpText = Txt;
            w.RegularText.Visibility = Visibility.Visible;
            w.RichText.Visibility = Visibility.Collapsed;
            w.ShowDialog();
        }


        /// <summary>
        /// This extension method replaces all existing content: it selects everything and loads the
        /// UTF-8 bytes of document into the selection as RTF.
        /// </summary>
        public static void SetRtf(this RichTextBox rtb, string document)
        {
            using (var mem = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(document)))
            {
                mem.Position = 0;
                rtb.SelectAll();
                rtb.Selection.Load(mem, DataFormats.Rtf);
            }
        }

        public static void RegistryWriteDouble(RegKey KeyEnum, string Value)
        {
            RegistryWriteStr(KeyEnum, Value.ToString());
        }

        public static void RegistryWriteStr(RegKey KeyEnum, string Value)
        {
            string Key = KeyEnum.ToString();
            // Opens or creates HKCU\SOFTWARE\PelneRix. The value name is the enum member's name.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\PelneRix");
            key.SetValue(Key, Value);
        }

        public static string RegistryReadStr(RegKey eKey, string Default)
        {
            // RegistryWriteStr stores strings, which this cast expects.
            return (string)RegistryReadObj(eKey.ToString(), Default);
        }

        /// <summary>
        /// Default makes a round trip through text, and a stored value that does not parse yields 0
        /// rather than Default; stored "x" returns 0.
        /// </summary>
        public static double RegistryReadDouble(RegKey eKey, double Default)
        {
            double Value = 0;
            double.TryParse(RegistryReadStr(eKey, Default.ToString()), out Value);
            return Value;
        }

        public static object RegistryReadObj(string Key, object Default)
        {
            try
            {
                // CreateSubKey opens or creates the key even for a read, and any registry
                // exception returns Default.
                return Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\PelneRix").GetValue(Key, Default);
            }
            catch
            {
                return Default;
            }

        }
    }
}
