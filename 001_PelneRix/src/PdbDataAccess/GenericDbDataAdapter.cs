using System.Data.Common;

namespace PdbDataAccess
{
    /// <summary>
    /// Makes an OleDbDataAdapter or a SqlDataAdapter, as DbProperties.Class says.
    /// </summary>
    public static class GenericDbDataAdapter
    {
        public static DbDataAdapter GetNewAdapter()
        {
            return DbProperties.Factory.CreateDataAdapter();
        }
    }
}
