/*
 * Fills a DbParameter from the provider factory that DbProperties selects, copying each common
 * setting onto it and then, for a SQL Server parameter only, the XML schema names; callers get the
 * base DbParameter type, ready for a command from GenericDbCommand.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace PdbDataAccess
{
    /// <summary>
    /// Makes an OleDbParameter or a SqlParameter, as DbProperties.Class says, from the same
    /// arguments as SqlParameter's full constructor. The three XML schema names apply to SQL
    /// Server parameters only.
    /// </summary>
    public static class GenericDbParameter
    {
        public static DbParameter GetNewParameter(string parameterName, DbType dbType, int size, ParameterDirection direction,
            byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, bool sourceColumnNullMapping,
            object value, string xmlSchemaCollectionDatabase, string xmlSchemaCollectionOwningSchema, string xmlSchemaCollectionName)
        {
            // The factory is read on each call, so a change to DbProperties.Class affects
            // parameters made afterwards, not ones already made.
            DbParameter parameter = DbProperties.Factory.CreateParameter();
            parameter.ParameterName = parameterName;
            parameter.DbType = dbType;
            parameter.Size = size;
            parameter.Direction = direction;
            parameter.Precision = precision;
            parameter.Scale = scale;
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
            parameter.SourceColumnNullMapping = sourceColumnNullMapping;
            parameter.Value = value;
            // An OleDbParameter fails this type test, so its three schema arguments are dropped
            // without any error.
            if (parameter is SqlParameter sqlParameter)
            {
                sqlParameter.XmlSchemaCollectionDatabase = xmlSchemaCollectionDatabase;
                sqlParameter.XmlSchemaCollectionOwningSchema = xmlSchemaCollectionOwningSchema;
                sqlParameter.XmlSchemaCollectionName = xmlSchemaCollectionName;
            }
            return parameter;
        }
    }
}
