using System.Data.Common;

namespace PdbDataAccess
{
    /// <summary>
    /// Makes an OleDbConnection or a SqlConnection, as DbProperties.Class says.
    /// </summary>
    public static class GenericDbConnection
    {
        public static DbConnection GetNewConnection(string connStr)
        {
            DbConnection connection = DbProperties.Factory.CreateConnection();
            connection.ConnectionString = connStr;
            return connection;
        }
    }
}
