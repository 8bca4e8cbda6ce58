/*
 * Holds TagMapRecord entries and moves their values to and from files: either CSV lines of
 * name,value or PdbXml documents through PdbXmlGenerator, with the file extension choosing the
 * format. Records named "unset" or "xx" are left out of both save formats. Lookups by name go
 * through FindTag, which matches alternate or default names depending on TagMapRecord.bUseAltTags,
 * and alternate names come from a tag-map CSV or a semicolon-separated string. Reading a PdbXml
 * asks the user, through Picker dialogs, to open a test session, start a new one or delete one,
 * and ActiveTestGUID records which result header later saves write into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PelneRix.PdbVarClasses.PdbXmlFolder;
using System.IO;
namespace PelneRix
{
    public class TagMapCollection : System.Collections.ObjectModel.ObservableCollection<TagMapRecord>
    {
        /// <summary>
        /// Passed to SetAssetAttributesForDoc on every PdbXml save.
        /// </summary>
        public string FormGUID = "";

        /// <summary>
        /// Identifies the result header that saves write into. It is set from an opened session, or
        /// to a random GUID for a new session or on the first save when it is empty.
        /// </summary>
        public string ActiveTestGUID;

        /// <summary>
        /// Writes one "name,value" line per record without quoting and overwrites the file. The
        /// names "unset" and "xx" are excluded in any letter case.
        /// </summary>
        public void SaveToCsv(string FileName)
        {
            string s = "";
            foreach (TagMapRecord rec in this)
            {
                if (rec.Name.ToLower() != "unset" && rec.Name.ToLower() != "xx")
                    s += rec.Name + "," + rec.m_sValue + "\n";
            }
            File.WriteAllText(FileName, s);
        }

        /// <summary>
        /// For a missing file, this builds a new document whose first result carries
        /// ActiveTestGUID. For an existing file, it reads the file and adds a result only when no
        /// header has that GUID. If reading throws, a message window is shown, pdbXml stays null,
        /// and nothing is written.
        /// </summary>
        public void SaveToPdbXml(string FileName)
        {
            PdbXmlGenerator pdbXml = null;
            if (string.IsNullOrEmpty(ActiveTestGUID))
                ActiveTestGUID = PdbXmlGenerator.GetRandomPdbXmlGUID();
            if (!File.Exists(FileName))
            {
                pdbXml = new PdbXmlGenerator();
                pdbXml.SetPdbXmlDocAttributes();
                pdbXml.SetTestGUID(0, ActiveTestGUID);
            }
            else
            {
                try
                {
                    pdbXml = PdbXmlGenerator.ReadPdbXml(FileName);
                    bool bFound = false;
                    foreach (PdbXmlGenerator.Xml.Header.ResultHeader header in pdbXml.DocumentpdbXml.ResultHeaders)
                    {
                        if (header.ResultGuid.Equals(ActiveTestGUID))
                        {
                            bFound = true;
                        }
                    }

                    if (!bFound)
                        pdbXml.AddResult(ActiveTestGUID, 0);
                }
                catch (Exception e)
                {
                    new MessageWindow(PelneRix.Properties.Resources.XamlReadFailed, "30");
                }
            }
            if (pdbXml != null)
            {
                // Every kept record is then written under ActiveTestGUID, as a nameplate variable
                // or a data variable depending on bNamplateData.
                pdbXml.SetAssetAttributesForDoc(FormGUID, "", "");

                foreach (TagMapRecord rec in this)
                {
                    if (rec.Name.ToLower() != "unset" && rec.Name.ToLower() != "xx")
                    {
                        if (rec.bNamplateData)
                            pdbXml.AddNameplateTagVar(rec.Name, rec.m_sValue, ActiveTestGUID);
                        else
                            pdbXml.AddDataTagVar(rec.Name, rec.m_sValue, ActiveTestGUID);
                    }
                }
                pdbXml.WritePdbXml(FileName);
            }
        }

        /// <summary>
        /// Matches case-insensitively under the current culture, and the first match wins on
        /// duplicates. First throws when nothing matches; that exception is caught, so the method
        /// returns null.
        /// </summary>
        public TagMapRecord FindTag(string tagName)
        {
            TagMapRecord tag = null;
            try
            {
                if (TagMapRecord.bUseAltTags)
                    tag = this.Where(x => string.Equals(x.m_AlternateName, tagName, StringComparison.CurrentCultureIgnoreCase)).First();
                else
                    tag = this.Where(x => string.Equals(x.m_DefaultName, tagName, StringComparison.CurrentCultureIgnoreCase)).First();

            }
            catch (Exception e)
            {
            }
            return tag;
        }

        /// <summary>
        /// Shows the wait cursor while reading. Only lines with exactly two comma-separated parts
        /// are used, and unknown tags are ignored. Any exception stops reading silently, and the
        /// cursor is still reset because the reset comes after the catch.
        /// </summary>
        public void ReadFromCsv(string FileName)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                string[] lines = File.ReadAllLines(FileName);
                foreach (string line in lines)
                {
                    string[] parts = line.Split(new char[] { ',' });
                    if (parts.Length == 2)
                    {
                        string tag = parts[0];
                        TagMapRecord rec = FindTag(tag);
                        if (rec != null)
                            rec.m_sValue = parts[1];
                    }
                }
            }
            catch
            {
            }
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// The comparison ignores case, so "data.CSV" counts as CSV; any other extension is handled
        /// as PdbXml.
        /// </summary>
        protected bool IsCsvFile(string FileName)
        {
            return Path.GetExtension(FileName).ToLower() == ".csv";
        }

        public void ReadFromFile(string FileName)
        {
            if (IsCsvFile(FileName))
                ReadFromCsv(FileName);
            else
                ReadFromPdbXml(FileName);
        }
        public void SaveToFile(string FileName)
        {
            if (IsCsvFile(FileName))
                SaveToCsv(FileName);
            else
                SaveToPdbXml(FileName);
        }
        /// <summary>
        /// Builds one entry per non-null result header, with its date in "G" format, then adds
        /// entries for a new session and for deleting a session. Picker(dates, 400) uses Add, so
        /// RetVal is the index of the chosen entry. For example, with two sessions, indexes 0 and 1
        /// open a session, 2 starts a new one and 3 deletes.
        /// </summary>
        public void ReadFromPdbXml(string FileName)
        {
            try
            {
                PdbXmlGenerator pdbXml = PdbXmlGenerator.ReadPdbXml(FileName);

                int TestSession = 0;
                List<string> dates = new List<string>();

                foreach (PdbXmlGenerator.Xml.Header.ResultHeader header in pdbXml.DocumentpdbXml.ResultHeaders)
                {
                    if (header != null)
                    {
                        DateTime date = header.TestDate.Value;
                        dates.Add(date.ToString("G"));
                    }
                }

                if (dates.Count > 0)
                {
                    // Defaults to the last session, which the new-session branch uses as the
                    // source of nameplate values.
                    TestSession = dates.Count - 1;
                    // Copied before the prefix is added, so the delete picker shows plain dates
                    // whose indexes line up with the header positions.
                    List<string> DeleteItems = new List<string>(dates);
                    for (int i = 0; i < dates.Count; i++)
                        dates[i] = PelneRix.Properties.Resources.OpenPrefix + " " + dates[i];
                    dates.Add(PelneRix.Properties.Resources.NetTestSession);
                    dates.Add(PelneRix.Properties.Resources.DeleteTestDate);
                    Picker prompt = new Picker(dates, 400);
                    prompt.HelpText = PelneRix.Properties.Resources.TestPickerHelp;
                    bool? bResult = prompt.ShowDialog();

                    if (bResult == true)
                    {
                        // A new session clears every value, keeps only the nameplate values from
                        // the latest session, and gets a fresh GUID, so the next save adds a new
                        // result header.
                        if (prompt.RetValStr.Equals(PelneRix.Properties.Resources.NetTestSession))
                        {
                            ClearData();
                            foreach (PdbXmlGenerator.Xml.Vars.TagVar tagVar in pdbXml.DocumentpdbXml.ResultHeaders[TestSession].TagVars)
                            {
                                try
                                {
                                    TagMapRecord tag = FindTag(tagVar.TagName);
                                    if (tag != null)
                                    {
                                        if (tag.bNamplateData)
                                            tag.m_sValue = tagVar.TagValue.ToString();
                                    }
                                }
                                catch (Exception e)
                                {
                                    Console.Write(string.Format("Issue with FindTag {0}", e));
                                }
                            }
                            ActiveTestGUID = PdbXmlGenerator.GetRandomPdbXmlGUID();
                        }
                        else if (prompt.RetValStr.Equals(PelneRix.Properties.Resources.DeleteTestDate))
                        {
                            Picker deletePrompt = new Picker(DeleteItems);
                            bResult = deletePrompt.ShowDialog();
                            if (bResult == true)
                            {
                                // The index of the chosen date. After the OkCancelWindow is
                                // confirmed, that header is removed and the file is rewritten at
                                // once; values in the collection are left as they were.
                                TestSession = (int)deletePrompt.RetVal;
                                OkCancelWindow dlg = new OkCancelWindow(PelneRix.Properties.Resources.DeleteTestDatePromp, "30");
                                if (dlg.IsOk)
                                {
                                    pdbXml.DocumentpdbXml.ResultHeaders.RemoveAt(TestSession);
                                    pdbXml.WritePdbXml(FileName);
                                }
                            }
                        }
                        else
                        {
                            // Opening a session adopts its GUID and overwrites the values of
                            // matching tags; tags absent from that session keep their current
                            // values.
                            TestSession = (int)prompt.RetVal;
                            ActiveTestGUID = pdbXml.DocumentpdbXml.ResultHeaders[TestSession].ResultGuid;
                            foreach (PdbXmlGenerator.Xml.Vars.TagVar tagVar in pdbXml.DocumentpdbXml.ResultHeaders[TestSession].TagVars)
                            {
                                TagMapRecord tag = FindTag(tagVar.TagName);
                                if (tag != null)
                                {
                                    tag.m_sValue = tagVar.TagValue.ToString();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a failed file read, is only written to the console.
                Console.Write(string.Format("Issue reading PdbXml {0}", e));
            }
        }

        public void ClearData()
        {
            foreach (TagMapRecord rec in this)
                rec.m_sValue = "";
        }
        public void SetAllDirty()
        {
            foreach (TagMapRecord rec in this)
                rec.m_bDirty = true;
        }
        public void SetAllClean()
        {
            foreach (TagMapRecord rec in this)
                rec.m_bDirty = false;
        }
        /// <summary>
        /// Expects "default,alternate" pairs separated by ';'. For example, "Volt,V1;Amp,A1" gives
        /// the record whose default name is Volt the alternate V1. The map is cleared first, so
        /// tags not listed end up with an empty alternate, and malformed pairs are skipped.
        /// </summary>
        public void LoadFromPdbVar(string VarListStr)
        {
            try
            {
                ClearAlternateMap();
                string[] recs = VarListStr.Split(new char[] { ';' });
                foreach (string line in recs)
                {
                    string[] tags = line.Split(new char[] { ',' });
                    if (tags.Length == 2)
                    {
                        TagMapRecord rec = this.FirstOrDefault(x => string.Equals(x.m_DefaultName, tags[0], StringComparison.CurrentCultureIgnoreCase));
                        if (rec != null)
                        {
                            rec.m_AlternateName = tags[1];
                        }
                    }
                }
            }
            catch
            {

            }
        }
        public void ClearAlternateMap()
        {
            foreach (TagMapRecord rec in this)
            {
                rec.m_AlternateName = "";
            }
        }

        /// <summary>
        /// Does nothing when the file is missing; any exception that escapes LoadTagMap is
        /// swallowed.
        /// </summary>
        public void LoadDefault(string FileName)
        {
            if (File.Exists(FileName))
            {
                try
                {
                    LoadTagMap(FileName);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Same pairing as LoadFromPdbVar, but with one "default,alternate" pair per line of the
        /// file. A failure shows a message window, and alternates already cleared or set are not
        /// restored.
        /// </summary>
        public void LoadTagMap(string FileName)
        {
            try
            {
                ClearAlternateMap();
                string[] lines = File.ReadAllLines(FileName);
                foreach (string line in lines)
                {
                    string[] parts = line.Split(new char[] { ',' });
                    if (parts.Length == 2)
                    {
                        string tag = parts[0];
                        TagMapRecord rec = this.FirstOrDefault(x => string.Equals(x.m_DefaultName, tag, StringComparison.CurrentCultureIgnoreCase));
                        if (rec != null)
                        {
                            rec.m_AlternateName = parts[1];
                        }
                    }
                }
            }
            catch
            {
                new MessageWindow(PelneRix.Properties.Resources.FileReadFailed, "30");
            }
        }
    }

}
