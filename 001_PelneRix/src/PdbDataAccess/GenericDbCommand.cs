using System.Data.Common;

namespace PdbDataAccess
{
    /// <summary>
    /// Makes an OleDbCommand or a SqlCommand, as DbProperties.Class says.
    /// </summary>
    public static class GenericDbCommand
    {
        public static DbCommand GetNewCommand()
        {
            return DbProperties.Factory.CreateCommand();
        }
    }
}
