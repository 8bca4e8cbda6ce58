using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace PdbDataAccess
{
    /// <summary>
    /// The data provider the Generic* factories hand out: OLE DB (Access files) or SQL Server.
    /// </summary>
    public enum DbClass
    {
        OleDb,
        Sql
    }

    /// <summary>
    /// Holds the provider choice shared by every GenericDbConnection, GenericDbDataAdapter,
    /// GenericDbCommand and GenericDbParameter call.
    /// </summary>
    public static class DbProperties
    {
        public static DbClass Class { get; set; } = DbClass.Sql;

        internal static DbProviderFactory Factory
        {
            get
            {
                if (Class == DbClass.OleDb)
                    return OleDbFactory.Instance;
                return SqlClientFactory.Instance;
            }
        }
    }
}
