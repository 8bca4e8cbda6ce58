namespace PelneRix
{
    /// <summary>
    /// One entry of a TagMapCollection: a form tag under its default name and an optional
    /// alternate name, and its value. m_sValue and m_oValue are two views of the same value, as
    /// text and as the raw object; setting either to a new value marks the record dirty.
    /// </summary>
    public class TagMapRecord
    {
        /// <summary>
        /// When set, every record is known by its alternate name instead of its default name.
        /// </summary>
        public static bool bUseAltTags = false;

        private object m_Value = null;

        public string m_DefaultName { get; set; } = "";
        public string m_AlternateName { get; set; } = "";
        public bool m_bDirty { get; set; }
        public bool bWriteEmpty { get; set; }
        public bool bNamplateData { get; set; }

        public string Name
        {
            get { return bUseAltTags ? m_AlternateName : m_DefaultName; }
        }

        public object m_oValue
        {
            get { return m_Value; }
            set
            {
                if (!Equals(m_Value, value))
                    m_bDirty = true;
                m_Value = value;
            }
        }

        /// <summary>
        /// A null value reads as "".
        /// </summary>
        public string m_sValue
        {
            get { return m_Value == null ? "" : m_Value.ToString(); }
            set { m_oValue = value; }
        }

        /// <summary>
        /// Text that does not parse in the current culture reads as 0.
        /// </summary>
        public double m_dValue
        {
            get
            {
                double val = 0;
                double.TryParse(m_sValue, out val);
                return val;
            }
        }
    }
}
