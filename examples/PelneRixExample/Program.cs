using System;
using System.IO;
using PelneRix;
using PelneRix.PdbVarClasses.PdbXmlFolder;

namespace PelneRixExample
{
    /// <summary>
    /// A tag map saved to CSV under its default and its alternate names, and to a result XML file
    /// that is read back. TagMapCollection's readers and its result XML save show a wait cursor, a
    /// message window or a picker, which need WPF and do not run under Mono, so the result XML is
    /// written and read here with PdbXmlGenerator, the class they use for it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string dir = Path.Combine(Path.GetTempPath(), "PelneRixExample");
            Directory.CreateDirectory(dir);
            string csvFile = Path.Combine(dir, "TagMap.csv");
            string xmlFile = Path.Combine(dir, "TagMap.pdbxml");

            TagMapCollection map = new TagMapCollection() { FormGUID = "{1546BFB5-2F85-4A8F-836B-9FCB955A440E}" };
            map.Add(new TagMapRecord() { m_DefaultName = "kV", m_sValue = "13.8" });
            map.Add(new TagMapRecord() { m_DefaultName = "Amps", m_sValue = "2.5" });
            map.Add(new TagMapRecord() { m_DefaultName = "Serial", m_sValue = "T-1001", bNamplateData = true });
            map.LoadFromPdbVar("kV,Volts;Amps,I;Serial,SN");

            // CSV, under default and then alternate names.
            map.SaveToCsv(csvFile);
            Console.WriteLine("CSV:\n" + File.ReadAllText(csvFile));
            TagMapRecord.bUseAltTags = true;
            map.SaveToCsv(csvFile);
            Console.WriteLine("CSV with alternate names:\n" + File.ReadAllText(csvFile));
            TagMapRecord.bUseAltTags = false;

            // Result XML: one result per test session, the nameplate values marked as such.
            string guid = PdbXmlGenerator.GetRandomPdbXmlGUID();
            PdbXmlGenerator pdbXml = new PdbXmlGenerator();
            pdbXml.SetPdbXmlDocAttributes();
            pdbXml.SetTestGUID(0, guid);
            pdbXml.SetAssetAttributesForDoc(map.FormGUID, "", "");
            foreach (TagMapRecord rec in map)
            {
                if (rec.bNamplateData)
                    pdbXml.AddNameplateTagVar(rec.Name, rec.m_sValue, guid);
                else
                    pdbXml.AddDataTagVar(rec.Name, rec.m_sValue, guid);
            }
            pdbXml.WritePdbXml(xmlFile);
            Console.WriteLine("Result XML:\n" + File.ReadAllText(xmlFile) + "\n");

            foreach (PdbXmlGenerator.Xml.Header.ResultHeader header in PdbXmlGenerator.ReadPdbXml(xmlFile).DocumentpdbXml.ResultHeaders)
            {
                Console.WriteLine("Read back: result " + header.ResultGuid + " of " + header.TestDate.Value.ToString("G"));
                foreach (PdbXmlGenerator.Xml.Vars.TagVar tagVar in header.TagVars)
                    Console.WriteLine("  " + tagVar.TagName + " = " + tagVar.TagValue + (tagVar.bNameplate ? " (nameplate)" : ""));
            }
        }
    }
}
