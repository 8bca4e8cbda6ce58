using System;

namespace PelneRix
{
    /// <summary>
    /// One form file that went into the form on screen: its name, the file's last write time and
    /// its whole text, so UserValueModel.Save can store the form with its data.
    /// </summary>
    public class SubformLoadedObj
    {
        public string m_Name = "";
        public DateTime m_TimeStamp;
        public string m_FileContent = "";
    }
}
