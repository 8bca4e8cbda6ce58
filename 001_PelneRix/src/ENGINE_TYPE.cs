namespace PelneRix
{
    /// <summary>
    /// The database engine behind mg.m_DatabaseConnStr; CurvesTableAdapter builds its connection from it.
    /// </summary>
    public enum ENGINE_TYPE
    {
        ENG_UNKNOWN,
        ENG_ACCESS,
        ENG_SQL_SERVER,
        ENG_SQL_SERVER_LOCALDB
    }
}
