/*
 * Each test builds a result XML document with PdbXmlGenerator, writes it to its own temporary
 * file, then parses that file again with ReadPdbXml and checks what survived.
 * SetPdbXmlDocAttributes is called before any results or tag vars are added. Each tag var is filed
 * under a result GUID, so the GUID decides whether a value replaces an existing result's entry or
 * goes into a new result.
 */
using System;
using System.IO;
using System.Linq;
using PelneRix.PdbVarClasses.PdbXmlFolder;
using Xunit;

namespace PelneRix.Tests
{
    /// <summary>
    /// Result XML files, built the way TagMapCollection.SaveToPdbXml and UserValueModel.GetPDBXML
    /// build them, written and read back.
    /// </summary>
    public class PdbXmlGeneratorTests : IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName creates an empty file with a unique name, and xUnit makes a new
        /// instance for each test, so no two tests share a file.
        /// </summary>
        private readonly string m_File = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(m_File);
        }

        [Fact]
        public void NewFileRoundTripKeepsAssetResultDateAndTagVars()
        {
            // The generated GUID is expected to be 20 characters long.
            string guid = PdbXmlGenerator.GetRandomPdbXmlGUID();
            PdbXmlGenerator pdbXml = new PdbXmlGenerator();
            pdbXml.SetPdbXmlDocAttributes();
            pdbXml.SetTestGUID(0, guid);
            pdbXml.SetAssetAttributesForDoc("{FORM}", "", "");
            // The value contains a comma, and the read-back check shows it kept unchanged;
            // nameplate tags read back with bNameplate true, data tags with false.
            pdbXml.AddNameplateTagVar("Serial", "A1,B", guid);
            pdbXml.AddDataTagVar("kV", "13.8", guid);
            pdbXml.WritePdbXml(m_File);

            PdbXmlGenerator read = PdbXmlGenerator.ReadPdbXml(m_File);
            Assert.Equal(20, guid.Length);
            Assert.Equal("{FORM}", read.DocumentpdbXml.AssetGuid);
            PdbXmlGenerator.Xml.Header.ResultHeader header = Assert.Single(read.DocumentpdbXml.ResultHeaders);
            Assert.Equal(guid, header.ResultGuid);
            // The test date read back must match the one held by the generator that wrote it.
            Assert.Equal(pdbXml.DocumentpdbXml.ResultHeaders[0].TestDate, header.TestDate);
            // Tag vars come back in the order they were added, shown here as name=value:nameplate
            // flag.
            Assert.Equal(new[] { "Serial=A1,B:True", "kV=13.8:False" },
                header.TagVars.Select(x => x.TagName + "=" + x.TagValue + ":" + x.bNameplate));
        }

        [Fact]
        public void SavingAgainUpdatesTheActiveResultAndANewGuidAppendsOne()
        {
            PdbXmlGenerator pdbXml = new PdbXmlGenerator();
            pdbXml.SetPdbXmlDocAttributes();
            // UserValueModel.GetPDBXML passes no result GUID.
            pdbXml.AddDataTagVar("kV", "1", "");
            pdbXml.WritePdbXml(m_File);

            pdbXml = PdbXmlGenerator.ReadPdbXml(m_File);
            // Even with an empty GUID the file holds exactly one result header, and its GUID is
            // picked up to address that result again.
            string first = pdbXml.DocumentpdbXml.ResultHeaders.Single().ResultGuid;
            // Reusing the existing GUID replaces that result's value: the first header later holds
            // only "2".
            pdbXml.AddDataTagVar("kV", "2", first);
            pdbXml.AddResult("NEW", 0);
            pdbXml.AddDataTagVar("kV", "3", "NEW");
            pdbXml.WritePdbXml(m_File);

            var headers = PdbXmlGenerator.ReadPdbXml(m_File).DocumentpdbXml.ResultHeaders;
            // The appended result follows the existing one.
            Assert.Equal(new[] { first, "NEW" }, headers.Select(x => x.ResultGuid));
            Assert.Equal("2", headers[0].TagVars.Single().TagValue);
            Assert.Equal("3", headers[1].TagVars.Single().TagValue);
        }

        [Fact]
        public void ReadingAnotherXmlFileThrows()
        {
            File.WriteAllText(m_File, "<Other/>");
            // A file whose root is some other element is rejected with InvalidDataException.
            Assert.Throws<InvalidDataException>(() => PdbXmlGenerator.ReadPdbXml(m_File));
        }
    }
}
