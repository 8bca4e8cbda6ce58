/*
 * Connects to a running PowerDB process through its COM automation object, and reads and writes
 * form variables for a collection of TagMapRecord entries. The constructor picks the automation
 * class from the PowerDB executable's file version and creates one instance. Every later call
 * reuses that instance through late-bound InvokeMember calls. Read copies form values into records
 * and clears their dirty flags, while Set writes dirty or forced records back and then refreshes
 * the form once. When no instance could be created, each automation method shows a connection
 * message and returns a default instead of calling PowerDB.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Windows;

namespace PelneRix
{
    public class PdbFormTagEditor
    {
        /// <summary>
        /// Both stay null when PowerDB is not running or its version has no matching class id;
        /// CanRunPdbAutomationFunction checks both before any call.
        /// </summary>
        private Type   _pdbAutoType     = null;
        private object _pdbAutoInstance = null;

        private string _noPdbConnMsg = "Unable to connect to PowerDB. Ensure PowerDB's open and try again.";

        //PowerDB automation class ids, one per supported PowerDB version
        private string _pdbAutoV10CLSID   = "87ccca7b-9a6f-4a6a-b5d3-21940b977a1f";
        private string _pdbAutoV11CLSID   = "4616f02d-c4ba-4988-b24b-37e3dafcfa48";
        private string _pdbAutoV11_2CLSID = "B51B7448-C4CD-4D3C-8405-87ACDBB6EFEF";
        private string _pdbAutoV12CLSID   = "3682C2E4-2AA7-443A-A300-67C8F48B8A7C";

        public PdbFormTagEditor()
        {
            Process pdbProcess = GetPdbProcess();

            if (pdbProcess != null)
            {
                var pdbAutoEditionCLSID = "";
                // The file version picks the class id: major 10 uses the V10 id, 11.2 the V11_2
                // id, any other 11.x the V11 id and 12 the V12 id. For example, 11.0 maps to the
                // V11 id, and 13 leaves the id empty, so no instance is created.
                var versionInfo         = pdbProcess.MainModule.FileVersionInfo;

                if (versionInfo.FileMajorPart == 10)
                {
                    pdbAutoEditionCLSID = _pdbAutoV10CLSID;
                }
                else if (versionInfo.FileMajorPart == 11)
                {
                    if (versionInfo.FileMinorPart == 2)
                    {
                        pdbAutoEditionCLSID = _pdbAutoV11_2CLSID;
                    }
                    else
                    {
                        pdbAutoEditionCLSID = _pdbAutoV11CLSID;
                    }
                }
                else if (versionInfo.FileMajorPart == 12)
                {
                    pdbAutoEditionCLSID = _pdbAutoV12CLSID;
                }

                if (!String.IsNullOrEmpty(pdbAutoEditionCLSID))
                {
                    _pdbAutoType = Type.GetTypeFromCLSID(new Guid(pdbAutoEditionCLSID));
                    _pdbAutoInstance = Activator.CreateInstance(_pdbAutoType);
                }
            }
        }

        public static Boolean IsPdbRunning()
        {
            //Note: This function is called before PowerDB is loaded, so it cannot be dependant upon the PowerDB automation classes to identify if PowerDB is running... Therefore, it looks up the PowerDB process instead
            return (GetPdbProcess() != null);
        }

        private static Process GetPdbProcess()
        {
            // Matches the process name case-insensitively and exactly, returning the first process
            // called powerdb, or null.
            return Process.GetProcesses().FirstOrDefault(p => p.ProcessName.ToLower().Equals("powerdb"));
        }

        public void Read(ObservableCollection<TagMapRecord> tagMap)
        {
            foreach (TagMapRecord record in tagMap)
            {
                Boolean bShouldSave = true;
                object value = GetTagOnForm(record.Name);

                // When empty writes are not wanted, an empty or single-space string is ignored and
                // the record keeps its previous value and dirty flag; non-string results,
                // including null, are always stored.
                if (value is string && record.bWriteEmpty == false)
                {
                    string sValue = (string)value;
                    if (sValue == "" || sValue == " ")
                        bShouldSave = false;
                }

                if (bShouldSave)
                {
                    record.m_oValue = value;
                    record.m_bDirty = false;
                }
            }
        }

        public void Set(ObservableCollection<TagMapRecord> tagMap, Boolean bUseAlternate, Boolean bForceUpdate = false)
        {
            // Records whether any named tag was handled so the form is refreshed once after the
            // loop; SetTagOnForm is called without its refresh flag, so no per-tag refresh
            // happens.
            Boolean r_bRefrestForm = false;
            string tag = "";

            //Do the pdb automation calls
            foreach (TagMapRecord record in tagMap)
            {
                if (record.m_bDirty | bForceUpdate)
                {
                    tag = record.Name;

                    // Empty, unset and xx names are never written, yet their dirty flag is still
                    // cleared below.
                    if (tag != "" && tag != "unset" && tag != "xx")
                    {
                        // The emptiness check reads m_sValue while the value written is m_oValue;
                        // the form refresh is still requested when this write is skipped.
                        if (record.bWriteEmpty || record.m_sValue != "")
                            SetTagOnForm(tag, record.m_oValue);

                        r_bRefrestForm = true;
                    }

                    record.m_bDirty = false;
                }
            }

            //Refresh the form if there's anything updated on it
            if (r_bRefrestForm)
                RefreshActiveForm();
        }

        private Boolean IsPowerDBOpen()
        {
            // Unlike GetPdbProcess, this matches any process whose name contains powerdb and also
            // requires that process to have a main window.
            Process powerDBProcess = Process.GetProcesses().FirstOrDefault(p => p.ProcessName.ToLower().Contains("powerdb"));
            if (powerDBProcess != null && powerDBProcess.MainWindowHandle != IntPtr.Zero)
                return true;

            return false;
        }

        private Boolean CanRunPdbAutomationFunction()
        {
            return (_pdbAutoInstance != null && _pdbAutoType != null);
        }

        public void SetTagOnForm(string tagName, object tagValue, bool refreshForm = false)
        {
            if (CanRunPdbAutomationFunction() == false)
            {
                new MessageWindow(_noPdbConnMsg, "30");
                return;
            }

            // The automation call takes the refresh flag as a 16-bit value, 1 to refresh and 0 not
            // to.
            var shouldRefreshForm = (short)(refreshForm ? 1 : 0);

            if (tagValue is float || tagValue is double || tagValue is decimal)
            {
                // Floating values round-trip through their text into a float, e.g. a double 2.5
                // becomes 2.5f; NaN is written as the string NT instead of a number.
                float outputFloat = float.Parse(tagValue.ToString());
                if (float.IsNaN(outputFloat))
                    _pdbAutoType.InvokeMember("SetVariable", System.Reflection.BindingFlags.InvokeMethod, null, _pdbAutoInstance, new object[] { -1, tagName, "NT", shouldRefreshForm });
                else
                    _pdbAutoType.InvokeMember("SetVariable", System.Reflection.BindingFlags.InvokeMethod, null, _pdbAutoInstance, new object[] { -1, tagName, outputFloat, shouldRefreshForm });
            }
            else if (tagValue is Int32)
            {
                //This is likely a Form Subset Variable value, which to PowerDB is "Long" 
                _pdbAutoType.InvokeMember("SetVariable", System.Reflection.BindingFlags.InvokeMethod, null, _pdbAutoInstance, new object[] { -1, tagName, (int)tagValue, shouldRefreshForm });
            }
            else
            {
                // All other values, strings included, are written as their ToString text.
                _pdbAutoType.InvokeMember("SetVariable", System.Reflection.BindingFlags.InvokeMethod, null, _pdbAutoInstance, new object[] { -1, tagName, tagValue.ToString(), shouldRefreshForm });
            }

            Console.WriteLine("SetVariable " + tagName + "=" +  tagValue.ToString());
        }

        public object GetTagOnForm(string tagName)
        {
            if (CanRunPdbAutomationFunction() == false)
            {
                new MessageWindow(_noPdbConnMsg, "30");
                return null;
            }

            // Returns whatever GetVariable yields, untyped; Read inspects it for strings before
            // storing it.
            return _pdbAutoType.InvokeMember("GetVariable", System.Reflection.BindingFlags.InvokeMethod, null, _pdbAutoInstance, new object[] { -1, tagName });
        }

        public void RefreshActiveForm()
        {
            if (CanRunPdbAutomationFunction() == false)
            {
                new MessageWindow(_noPdbConnMsg, "30");
                return;
            }

            _pdbAutoType.InvokeMember("RefreshForm", System.Reflection.BindingFlags.InvokeMethod, null, _pdbAutoInstance, new object[] { -1 });
        }

        public string GetActiveDbPath()
        {
            if (CanRunPdbAutomationFunction() == false)
            {
                new MessageWindow(_noPdbConnMsg, "30");
                return "";
            }

            return (string)_pdbAutoType.InvokeMember("GetActivePath", System.Reflection.BindingFlags.InvokeMethod, null, _pdbAutoInstance, null);
        }
    }
}
