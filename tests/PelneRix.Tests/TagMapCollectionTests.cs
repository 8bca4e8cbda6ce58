using System;
using System.IO;
using PelneRix;
using Xunit;

namespace PelneRix.Tests
{
    /// <summary>
    /// Tag maps: CSV output and alternate names. ReadFromCsv, LoadTagMap and the
    /// result XML methods of TagMapCollection name WPF types (wait cursor, message window,
    /// picker), so they cannot be compiled by Mono's JIT; the result XML file is tested in
    /// PdbXmlGeneratorTests.
    /// </summary>
    public class TagMapCollectionTests : IDisposable
    {
        private readonly TagMapCollection m_Map = new TagMapCollection();

        public TagMapCollectionTests()
        {
            m_Map.Add(new TagMapRecord() { m_DefaultName = "kV", m_AlternateName = "Volts", m_sValue = "13.8" });
            m_Map.Add(new TagMapRecord() { m_DefaultName = "Amps", m_AlternateName = "I", m_sValue = "2" });
            m_Map.Add(new TagMapRecord() { m_DefaultName = "Unset", m_AlternateName = "xx", m_sValue = "9" });
        }

        public void Dispose()
        {
            TagMapRecord.bUseAltTags = false;
        }

        [Fact]
        public void SaveToCsvWritesNameValueLinesUnderTheActiveNamesWithoutPlaceholders()
        {
            string file = Path.GetTempFileName();
            try
            {
                m_Map.SaveToCsv(file);
                Assert.Equal("kV,13.8\nAmps,2\n", File.ReadAllText(file));

                TagMapRecord.bUseAltTags = true;
                m_Map.SaveToCsv(file);
                Assert.Equal("Volts,13.8\nI,2\n", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LoadFromPdbVarMapsAlternateNamesThatFindTagMatches()
        {
            m_Map.LoadFromPdbVar("kV,Line;malformed;Nothing,X");

            Assert.Null(m_Map.FindTag("Line"));
            Assert.Same(m_Map[0], m_Map.FindTag("KV"));

            TagMapRecord.bUseAltTags = true;
            Assert.Same(m_Map[0], m_Map.FindTag("line"));
            Assert.Equal("Line", m_Map[0].Name);
            // Records left out of the list lose their old alternate names.
            Assert.Null(m_Map.FindTag("I"));
            Assert.Equal("", m_Map[1].Name);

            // Loading again while the alternate names are in use still matches the default names.
            m_Map.LoadFromPdbVar("Amps,Current");
            Assert.Same(m_Map[1], m_Map.FindTag("current"));
        }
    }
}
