using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PelneRix.PdbVarClasses.PdbXmlFolder
{
    /// <summary>
    /// Reads and writes result XML files (.pdbxml): document attributes, the asset the results
    /// belong to, and one result per test session, each with its GUID, test date and tag variables.
    /// The layout is
    /// &lt;PdbXml Version Created&gt; &lt;Asset Guid Name Location/&gt;
    /// &lt;Result Guid TestDate TestNdx&gt; &lt;TagVar Name Value Nameplate/&gt;... &lt;/Result&gt;... &lt;/PdbXml&gt;
    /// </summary>
    public class PdbXmlGenerator
    {
        public const string FileVersion = "1";

        public class Xml
        {
            public class Document
            {
                public string Version = "";
                public DateTime? Created;
                public string AssetGuid = "";
                public string AssetName = "";
                public string AssetLocation = "";
                public List<Header.ResultHeader> ResultHeaders = new List<Header.ResultHeader>();
            }

            public class Header
            {
                public class ResultHeader
                {
                    public string ResultGuid = "";
                    public DateTime? TestDate;
                    public int TestNdx;
                    public List<Vars.TagVar> TagVars = new List<Vars.TagVar>();
                }
            }

            public class Vars
            {
                public class TagVar
                {
                    public string TagName = "";
                    public object TagValue = "";
                    public bool bNameplate;
                }
            }
        }

        public Xml.Document DocumentpdbXml { get; set; } = new Xml.Document();

        #region Identifiers
        /// <summary>
        /// A new 20-character result identifier (see PdbGuid).
        /// </summary>
        public static string GetRandomPdbXmlGUID()
        {
            return PdbGuid.NewGuid();
        }
        #endregion

        #region Document building
        public void SetPdbXmlDocAttributes()
        {
            DocumentpdbXml.Version = FileVersion;
            DocumentpdbXml.Created = DateTime.Now;
        }

        public void SetAssetAttributesForDoc(string assetGuid, string assetName, string assetLocation)
        {
            DocumentpdbXml.AssetGuid = assetGuid;
            DocumentpdbXml.AssetName = assetName;
            DocumentpdbXml.AssetLocation = assetLocation;
        }

        /// <summary>
        /// Gives result ndx the GUID; results up to ndx that do not exist yet are added, dated now.
        /// </summary>
        public void SetTestGUID(int ndx, string resultGuid)
        {
            while (DocumentpdbXml.ResultHeaders.Count <= ndx)
                AddResult(GetRandomPdbXmlGUID(), 0);
            DocumentpdbXml.ResultHeaders[ndx].ResultGuid = resultGuid;
        }

        /// <summary>
        /// Appends a result dated now; testNdx is the test of the form the result belongs to.
        /// </summary>
        public void AddResult(string resultGuid, int testNdx)
        {
            DocumentpdbXml.ResultHeaders.Add(new Xml.Header.ResultHeader() { ResultGuid = resultGuid, TestDate = DateTime.Now, TestNdx = testNdx });
        }

        public void AddDataTagVar(string tagName, string tagValue, string resultGuid)
        {
            SetTagVar(tagName, tagValue, resultGuid, false);
        }

        public void AddNameplateTagVar(string tagName, string tagValue, string resultGuid)
        {
            SetTagVar(tagName, tagValue, resultGuid, true);
        }

        /// <summary>
        /// An empty GUID means the last result, or a new one when there is none; an unknown GUID
        /// adds a result under it. A tag the result already holds gets the new value.
        /// </summary>
        protected void SetTagVar(string tagName, string tagValue, string resultGuid, bool bNameplate)
        {
            Xml.Header.ResultHeader result;
            if (string.IsNullOrEmpty(resultGuid))
                result = DocumentpdbXml.ResultHeaders.LastOrDefault();
            else
                result = DocumentpdbXml.ResultHeaders.FirstOrDefault(x => x.ResultGuid == resultGuid);
            if (result == null)
            {
                AddResult(string.IsNullOrEmpty(resultGuid) ? GetRandomPdbXmlGUID() : resultGuid, 0);
                result = DocumentpdbXml.ResultHeaders.Last();
            }

            Xml.Vars.TagVar tagVar = result.TagVars.FirstOrDefault(x => x.TagName == tagName);
            if (tagVar == null)
            {
                tagVar = new Xml.Vars.TagVar() { TagName = tagName };
                result.TagVars.Add(tagVar);
            }
            tagVar.TagValue = tagValue;
            tagVar.bNameplate = bNameplate;
        }
        #endregion

        #region File read and write
        /// <summary>
        /// Dates are written in round-trip form, independent of the culture.
        /// </summary>
        public void WritePdbXml(string file)
        {
            XElement root = new XElement("PdbXml",
                new XAttribute("Version", DocumentpdbXml.Version),
                new XAttribute("Created", DateStr(DocumentpdbXml.Created)),
                new XElement("Asset",
                    new XAttribute("Guid", DocumentpdbXml.AssetGuid),
                    new XAttribute("Name", DocumentpdbXml.AssetName),
                    new XAttribute("Location", DocumentpdbXml.AssetLocation)));

            foreach (Xml.Header.ResultHeader header in DocumentpdbXml.ResultHeaders)
            {
                XElement result = new XElement("Result",
                    new XAttribute("Guid", header.ResultGuid),
                    new XAttribute("TestNdx", header.TestNdx));
                if (header.TestDate.HasValue)
                    result.Add(new XAttribute("TestDate", DateStr(header.TestDate)));
                foreach (Xml.Vars.TagVar tagVar in header.TagVars)
                {
                    result.Add(new XElement("TagVar",
                        new XAttribute("Name", tagVar.TagName),
                        new XAttribute("Value", tagVar.TagValue == null ? "" : tagVar.TagValue.ToString()),
                        new XAttribute("Nameplate", tagVar.bNameplate)));
                }
                root.Add(result);
            }
            new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(file);
        }

        /// <summary>
        /// Throws when the file is missing or is not a result XML file. A result without a
        /// TestDate attribute reads with a null TestDate.
        /// </summary>
        public static PdbXmlGenerator ReadPdbXml(string file)
        {
            XElement root = XDocument.Load(file).Root;
            if (root.Name != "PdbXml")
                throw new InvalidDataException("'" + file + "' is not a result XML file");

            PdbXmlGenerator pdbXml = new PdbXmlGenerator();
            Xml.Document doc = pdbXml.DocumentpdbXml;
            doc.Version = (string)root.Attribute("Version") ?? "";
            doc.Created = ParseDate((string)root.Attribute("Created"));
            XElement asset = root.Element("Asset");
            if (asset != null)
            {
                doc.AssetGuid = (string)asset.Attribute("Guid") ?? "";
                doc.AssetName = (string)asset.Attribute("Name") ?? "";
                doc.AssetLocation = (string)asset.Attribute("Location") ?? "";
            }
            foreach (XElement result in root.Elements("Result"))
            {
                Xml.Header.ResultHeader header = new Xml.Header.ResultHeader()
                {
                    ResultGuid = (string)result.Attribute("Guid") ?? "",
                    TestDate = ParseDate((string)result.Attribute("TestDate")),
                    TestNdx = (int?)result.Attribute("TestNdx") ?? 0
                };
                foreach (XElement tagVar in result.Elements("TagVar"))
                {
                    header.TagVars.Add(new Xml.Vars.TagVar()
                    {
                        TagName = (string)tagVar.Attribute("Name") ?? "",
                        TagValue = (string)tagVar.Attribute("Value") ?? "",
                        bNameplate = (bool?)tagVar.Attribute("Nameplate") ?? false
                    });
                }
                doc.ResultHeaders.Add(header);
            }
            return pdbXml;
        }

        protected static string DateStr(DateTime? date)
        {
            return date.HasValue ? date.Value.ToString("o", CultureInfo.InvariantCulture) : "";
        }

        protected static DateTime? ParseDate(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
        #endregion
    }
}
