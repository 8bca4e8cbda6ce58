using System;
using System.IO;
using PelneRix;
using PelneRix.PdbVarClasses.PdbXmlFolder;

namespace PelneRixExample
{
    /// <summary>
    /// A tag map saved to and read from CSV and result XML. TagMapCollection's own readers and its
    /// result XML save show a wait cursor, a message window or a picker, which need WPF: they run
    /// on Windows only, so under Mono the result XML is written and read with PdbXmlGenerator, the
    /// way SaveToPdbXml and ReadFromPdbXml do.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string dir = Path.Combine(Path.GetTempPath(), "PelneRixExample");
            Directory.CreateDirectory(dir);
            string csvFile = Path.Combine(dir, "TagMap.csv");
            string xmlFile = Path.Combine(dir, "TagMap.pdbxml");
            File.Delete(xmlFile);
            bool bWpf = Type.GetType("Mono.Runtime") == null;

            TagMapCollection map = NewMap();
            map[0].m_sValue = "13.8";
            map[1].m_sValue = "2.5";
            map[2].m_sValue = "T-1001";
            map.LoadFromPdbVar("kV,Volts;Amps,I;Serial,SN");

            // CSV, under default and then alternate names.
            map.SaveToCsv(csvFile);
            Console.WriteLine("CSV:\n" + File.ReadAllText(csvFile));
            TagMapRecord.bUseAltTags = true;
            map.SaveToCsv(csvFile);
            Console.WriteLine("CSV with alternate names:\n" + File.ReadAllText(csvFile));
            TagMapRecord.bUseAltTags = false;
            map.SaveToCsv(csvFile);

            TagMapCollection fromCsv = NewMap();
            if (bWpf)
                fromCsv.ReadFromCsv(csvFile);
            else
            {
                foreach (string line in File.ReadAllLines(csvFile))
                {
                    string[] parts = line.Split(',');
                    TagMapRecord rec = fromCsv.FindTag(parts[0]);
                    if (rec != null)
                        rec.m_sValue = parts[1];
                }
            }
            Print("Read from CSV", fromCsv);

            // Result XML: one result per test session, the nameplate values marked as such.
            map.ActiveTestGUID = PdbXmlGenerator.GetRandomPdbXmlGUID();
            if (bWpf)
                map.SaveToPdbXml(xmlFile);
            else
            {
                PdbXmlGenerator pdbXml = new PdbXmlGenerator();
                pdbXml.SetPdbXmlDocAttributes();
                pdbXml.SetTestGUID(0, map.ActiveTestGUID);
                pdbXml.SetAssetAttributesForDoc(map.FormGUID, "", "");
                foreach (TagMapRecord rec in map)
                {
                    if (rec.bNamplateData)
                        pdbXml.AddNameplateTagVar(rec.Name, rec.m_sValue, map.ActiveTestGUID);
                    else
                        pdbXml.AddDataTagVar(rec.Name, rec.m_sValue, map.ActiveTestGUID);
                }
                pdbXml.WritePdbXml(xmlFile);
            }
            Console.WriteLine("Result XML:\n" + File.ReadAllText(xmlFile) + "\n");

            TagMapCollection fromXml = NewMap();
            PdbXmlGenerator read = PdbXmlGenerator.ReadPdbXml(xmlFile);
            foreach (PdbXmlGenerator.Xml.Header.ResultHeader header in read.DocumentpdbXml.ResultHeaders)
            {
                Console.WriteLine("Result " + header.ResultGuid + " of " + header.TestDate.Value.ToString("G"));
                fromXml.ActiveTestGUID = header.ResultGuid;
                foreach (PdbXmlGenerator.Xml.Vars.TagVar tagVar in header.TagVars)
                {
                    TagMapRecord rec = fromXml.FindTag(tagVar.TagName);
                    if (rec != null)
                        rec.m_sValue = tagVar.TagValue.ToString();
                }
            }
            Print("Read from result XML", fromXml);
        }

        static TagMapCollection NewMap()
        {
            TagMapCollection map = new TagMapCollection() { FormGUID = "{1546BFB5-2F85-4A8F-836B-9FCB955A440E}" };
            map.Add(new TagMapRecord() { m_DefaultName = "kV" });
            map.Add(new TagMapRecord() { m_DefaultName = "Amps" });
            map.Add(new TagMapRecord() { m_DefaultName = "Serial", bNamplateData = true });
            return map;
        }

        static void Print(string title, TagMapCollection map)
        {
            Console.WriteLine(title + ":");
            foreach (TagMapRecord rec in map)
                Console.WriteLine("  " + rec.Name + " = " + rec.m_sValue + (rec.m_bDirty ? " (changed)" : ""));
            Console.WriteLine();
        }
    }
}
