/*
 * Inserts rows into a Curves table and sets up the adapter, commands and connection used to read
 * and change that table on either an OLE DB (Access engine) database or a SQL Server database. The
 * constructor first picks the database class from the configured engine type. It then builds the
 * data adapter with its table mapping and its delete, insert and update commands, each bound to a
 * connection whose string comes from the configured database string. Insert fills the insert
 * command's parameters by position, opens the connection only when it was closed, and restores
 * that state afterwards. A static helper builds user connection strings from the two static base
 * strings.
 */
namespace PelneRix {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using PdbDataAccess;
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("DallenoCurveFileModel.CurvesTableAdapter, DallenoCurveFileModel.Design.CurvesTabl" +
        "eAdapterDesigner, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null", "System.ComponentModel.Design.IDesigner")]
    public class CurvesTableAdapter {
        
        /// <summary>
        /// Created by InitAdapter with the Curves table mapping and the delete, insert and update
        /// commands. The Adapter property rebuilds it, with all three commands and their parameter
        /// lists, whenever it is found null.
        /// </summary>
        private DbDataAdapter _adapter;
        
        /// <summary>
        /// Holds the connection that InitConnection builds from the engine type and the configured
        /// database string. The commands created in InitAdapter are bound to whatever the
        /// Connection property returns at that moment.
        /// </summary>
        private DbConnection _connection;
        
        /// <summary>
        /// Additional commands beyond the adapter's own three; the Connection setter rebinds every
        /// non-null entry to a new connection.
        /// </summary>
        private DbCommand[] _commandCollection;

        private bool _clearBeforeFill;
        
        /// <summary>
        /// Order matters here. InitVars sets the static DbProperties.Class before any of the
        /// GenericDb factories is called. InitAdapter reads the Connection property, and because
        /// _connection is still null at that point, the connection is first built there on demand.
        /// </summary>
        public CurvesTableAdapter() {
            this._clearBeforeFill = true;

            InitVars();
            InitAdapter();
            InitConnection();
            InitCommandCollection();
        }

        /// <summary>
        /// Maps the engine type to a database class. Only the Access engine selects OleDb; SQL
        /// Server, LocalDB and any other value select Sql. The choice is written to the static
        /// DbProperties.Class, so it applies process-wide rather than to this instance alone, and
        /// GetUserConnectionString branches on it.
        /// </summary>
        public void InitVars()
        {
            if (mg.m_DBConnType == ENGINE_TYPE.ENG_ACCESS)
                PdbDataAccess.DbProperties.Class = DbClass.OleDb;
            else
                PdbDataAccess.DbProperties.Class = DbClass.Sql;
        }
        
        /// <summary>
        /// Writes one Curves row through the adapter's insert command and returns the affected-row
        /// count from ExecuteNonQuery. Each argument goes into the parameter at the same index as
        /// its placeholder in the INSERT text built in InitAdapter. Indexes 0 to 19 here must
        /// therefore stay in step with the order in which the parameters are added there. Null
        /// strings, a null array and nullable values without a value become DBNull, so the column
        /// receives SQL NULL; only CurveGuid is required.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(string CurveGuid, System.Nullable<System.DateTime> DateModified, System.Nullable<System.DateTime> DateSynch, string CurveType, string Manufacturer, string Model, string CurveName, System.Nullable<int> ScaleType, string ResetEquation, string Notes, byte[] CurveDataBin, System.Nullable<int> bIsDel, string DeleteInfo, System.Nullable<System.DateTime> SynchWriteDate, System.Nullable<int> StatFlg, System.Nullable<int> bLocked, string LockInfo, string Family, string TripUnit, string XmlData) {
            // CurveGuid is the key that the delete and update WHERE clauses match on. A null one
            // is refused before any parameter is set or the connection is opened.
            if ((CurveGuid == null)) {
                throw new global::System.ArgumentNullException("CurveGuid");
            }
            else {
                // All twenty parameter values are overwritten on every call, so nothing left on
                // the shared insert command from an earlier Insert reaches the next row.
                this.Adapter.InsertCommand.Parameters[0].Value = ((string)(CurveGuid));
            }
            // Nullable dates are stored as DateTime when present and as DBNull otherwise. For
            // example, DateModified = null leaves the DateModified column NULL in the new row.
            if ((DateModified.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[1].Value = ((System.DateTime)(DateModified.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[1].Value = global::System.DBNull.Value;
            }
            if ((DateSynch.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[2].Value = ((System.DateTime)(DateSynch.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            // Reference-type arguments are tested only for null. Any non-null string is written
            // unchanged, whatever its content or length.
            if ((CurveType == null)) {
                this.Adapter.InsertCommand.Parameters[3].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[3].Value = ((string)(CurveType));
            }
            if ((Manufacturer == null)) {
                this.Adapter.InsertCommand.Parameters[4].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[4].Value = ((string)(Manufacturer));
            }
            if ((Model == null)) {
                this.Adapter.InsertCommand.Parameters[5].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[5].Value = ((string)(Model));
            }
            if ((CurveName == null)) {
                this.Adapter.InsertCommand.Parameters[6].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[6].Value = ((string)(CurveName));
            }
            // Nullable ints follow the same HasValue pattern as the dates. ScaleType = 2 stores 2,
            // and a ScaleType without a value stores NULL.
            if ((ScaleType.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[7].Value = ((int)(ScaleType.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((ResetEquation == null)) {
                this.Adapter.InsertCommand.Parameters[8].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[8].Value = ((string)(ResetEquation));
            }
            if ((Notes == null)) {
                this.Adapter.InsertCommand.Parameters[9].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[9].Value = ((string)(Notes));
            }
            // CurveDataBin goes to the Binary parameter. A null array stores NULL in the column.
            if ((CurveDataBin == null)) {
                this.Adapter.InsertCommand.Parameters[10].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[10].Value = ((byte[])(CurveDataBin));
            }
            // bIsDel, StatFlg and bLocked are nullable ints and take the same path as ScaleType.
            if ((bIsDel.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[11].Value = ((int)(bIsDel.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[11].Value = global::System.DBNull.Value;
            }
            if ((DeleteInfo == null)) {
                this.Adapter.InsertCommand.Parameters[12].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[12].Value = ((string)(DeleteInfo));
            }
            if ((SynchWriteDate.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[13].Value = ((System.DateTime)(SynchWriteDate.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[13].Value = global::System.DBNull.Value;
            }
            if ((StatFlg.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[14].Value = ((int)(StatFlg.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[14].Value = global::System.DBNull.Value;
            }
            if ((bLocked.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[15].Value = ((int)(bLocked.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[15].Value = global::System.DBNull.Value;
            }
            if ((LockInfo == null)) {
                this.Adapter.InsertCommand.Parameters[16].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[16].Value = ((string)(LockInfo));
            }
            if ((Family == null)) {
                this.Adapter.InsertCommand.Parameters[17].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[17].Value = ((string)(Family));
            }
            if ((TripUnit == null)) {
                this.Adapter.InsertCommand.Parameters[18].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[18].Value = ((string)(TripUnit));
            }
            // XmlData fills index 19, the last placeholder, @XmlData, in the INSERT text.
            if ((XmlData == null)) {
                this.Adapter.InsertCommand.Parameters[19].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[19].Value = ((string)(XmlData));
            }
            // The state is captured before anything is opened so the finally block can tell
            // whether this method opened the connection. For example, Closed on entry means it is
            // opened here, used, then closed again; Open on entry, as when a caller opened it,
            // means it is left open.
            ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            // ConnectionState is a flag set, so only the Open bit is tested. A connection
            // reporting Open together with another bit, such as Executing, counts as open and is
            // not opened a second time.
            if (((this.Adapter.InsertCommand.Connection.State & ConnectionState.Open) 
                        != ConnectionState.Open)) {
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                // ExecuteNonQuery returns the number of rows the INSERT affected. If it throws,
                // the exception propagates without a return value, but the finally block still
                // runs.
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                // Close is called only when the state on entry was exactly Closed. Any other
                // starting state leaves the connection as this method found or made it.
                if ((previousConnectionState == ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Every use of InsertCommand in Insert goes through this getter. If _adapter is null, the
        /// getter rebuilds the whole adapter, including the mapping and all three commands with
        /// fresh parameter lists, before returning it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        private DbDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        private void InitCommandCollection() {
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        protected DbCommand[] CommandCollection {
            get {
                if ((this._commandCollection == null)) {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }
        
        /// <summary>
        /// Returns a connection string for the given data source, built from the 
        /// default connection string of the current database class. 
        /// For SQL Server the initial catalog is replaced as well.
        /// </summary>
        public static string GetUserConnectionString(string dataSource, string initialCatalog)
        {
            // The branch follows the current value of the static DbProperties.Class, which
            // InitVars sets when an adapter is constructed. The result therefore depends on the
            // engine type that was configured at that time.
            if (DbClass.OleDb == DbProperties.Class)
            {
                // Only the Data Source key of the OLE DB base string is replaced; initialCatalog
                // is not used in this branch. The provider and every other key come from
                // PowerDBAccessConnStr unchanged. For example, dataSource "curves.mdb" yields the
                // base string with Data Source=curves.mdb.
                OleDbConnectionStringBuilder oleBuilder
                    = new OleDbConnectionStringBuilder(PowerDBAccessConnStr) {
                    { "Data Source", dataSource }
                };
                return oleBuilder.ConnectionString;
            }

            // The SQL base string is parsed first. The server and database are then overwritten,
            // and integrated security and persisted security info are both forced off, so SQL
            // authentication with the base string's user ID is used. For example, ("srv\inst",
            // "CurvesDb") yields Data Source=srv\inst and Initial Catalog=CurvesDb, with the
            // remaining base keys carried over.
            SqlConnectionStringBuilder builder
                = new SqlConnectionStringBuilder(CurvesTableAdapter.PowerDBConnStr) {
                DataSource = dataSource,
                InitialCatalog = initialCatalog,
                IntegratedSecurity = false,
                PersistSecurityInfo = false
            };
            return builder.ConnectionString;
        }

    /// <summary>
    /// Completes a LocalDB connection string; BaseStr must not be null. If no Database= key is
    /// found, the whole input is treated as the database name and prefixed with Database=. If no
    /// Server= key is found, the LocalDB PowerDB instance is placed in front. Example: "CurveDb"
    /// becomes "Server=(localdb)\PowerDB;Database=CurveDb", while "Database=CurveDb" only gains the
    /// server prefix. Both searches ignore case, so "database=" or "SERVER=" also count as present.
    /// </summary>
    private string AdjustForLocalDB(string BaseStr)
    {
            // Make sure there's a database and a (localdb)\PowerDB server
            string newConnStr = BaseStr;
            if (newConnStr.IndexOf("Database=", StringComparison.OrdinalIgnoreCase) < 0)
                newConnStr = "Database=" + newConnStr;
            if (newConnStr.IndexOf("Server=", StringComparison.OrdinalIgnoreCase) < 0)
                newConnStr = @"Server=(localdb)\PowerDB;" + newConnStr; 
                return newConnStr;
    }

        /// <summary>
        /// Builds a connection string from mg.m_DatabaseConnStr, following mg.m_DBConnType, then
        /// asks GenericDbConnection for a new connection and stores it in _connection. For the
        /// Access engine the configured string is a database file path placed into an ACE OLE DB
        /// string. For LocalDB it is first completed by AdjustForLocalDB. For SQL Server it is
        /// taken as a full connection string, and credentials are appended to it.
        /// </summary>
        private void InitConnection()
        {
            string sArgConn = mg.m_DatabaseConnStr;
            string dataSource;

            // Example: a configured value of curves.accdb becomes a string that names the ACE 12.0
            // provider, sets Data source=curves.accdb, and ends with the database password key.
            if (mg.m_DBConnType == ENGINE_TYPE.ENG_ACCESS)
            {
                dataSource = string.Format(@"Provider=Microsoft.ACE.OLEDB.12.0;" +
                                          @"Data source={0};" +
                                          @"Jet OLEDB:Database Password=<password>;",
                                            sArgConn);
            }
            else if (mg.m_DBConnType == ENGINE_TYPE.ENG_SQL_SERVER_LOCALDB)
            {
                string newConnStr = AdjustForLocalDB(sArgConn);
                // After AdjustForLocalDB, the LocalDB string gets the same fixed user ID as the
                // SQL Server branch but, unlike that branch, no Persist Security Info key.
                dataSource = string.Format("{0}; User ID = PowerDB; Password = <password>",
                    newConnStr
                    );
            }
            else
            // if it's ENG_SQL_SERVER
                if (mg.m_DBConnType == ENGINE_TYPE.ENG_SQL_SERVER)
                dataSource = string.Format(@"{0}; Persist Security Info = True; User ID = PowerDB; Password = <password>",
                                            sArgConn);
            else
                dataSource = "";

            // An engine type other than the three handled above reaches this call with an empty
            // connection string.
            this._connection = GenericDbConnection.GetNewConnection(dataSource);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        internal DbConnection Connection {
            // The getter builds the connection on first use. InitAdapter relies on this, because
            // it binds each command to Connection while _connection may still be null.
            get {
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            // The setter stores the new connection and rebinds each of the adapter's delete,
            // insert and update commands that exists. Insert calls made after the change then run
            // on the new connection.
            set {
                this._connection = value;
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        this.CommandCollection[i].Connection = value;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the adapter through GenericDbDataAdapter and configures it in a fixed order: the
        /// table mapping first, then the delete, insert and update commands. Each command is
        /// created through GenericDbCommand and bound to Connection. In every list, parameter order
        /// follows the order of the placeholders in that command's SQL text. This matters because
        /// OLE DB commands bind parameters by position, not by name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        private void InitAdapter() {
            this._adapter = GenericDbDataAdapter.GetNewAdapter();
            DataTableMapping tableMapping = new DataTableMapping();
            // Rows from the source result set named "Table" go into a DataSet table named Curves.
            // Each of the twenty columns below maps to a column of the same name.
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "Curves";
            tableMapping.ColumnMappings.Add("CurveGuid", "CurveGuid");
            tableMapping.ColumnMappings.Add("DateModified", "DateModified");
            tableMapping.ColumnMappings.Add("DateSynch", "DateSynch");
            tableMapping.ColumnMappings.Add("CurveType", "CurveType");
            tableMapping.ColumnMappings.Add("Manufacturer", "Manufacturer");
            tableMapping.ColumnMappings.Add("Model", "Model");
            tableMapping.ColumnMappings.Add("CurveName", "CurveName");
            tableMapping.ColumnMappings.Add("ScaleType", "ScaleType");
            tableMapping.ColumnMappings.Add("ResetEquation", "ResetEquation");
            tableMapping.ColumnMappings.Add("Notes", "Notes");
            tableMapping.ColumnMappings.Add("CurveDataBin", "CurveDataBin");
            tableMapping.ColumnMappings.Add("bIsDel", "bIsDel");
            tableMapping.ColumnMappings.Add("DeleteInfo", "DeleteInfo");
            tableMapping.ColumnMappings.Add("SynchWriteDate", "SynchWriteDate");
            tableMapping.ColumnMappings.Add("StatFlg", "StatFlg");
            tableMapping.ColumnMappings.Add("bLocked", "bLocked");
            tableMapping.ColumnMappings.Add("LockInfo", "LockInfo");
            tableMapping.ColumnMappings.Add("Family", "Family");
            tableMapping.ColumnMappings.Add("TripUnit", "TripUnit");
            tableMapping.ColumnMappings.Add("XmlData", "XmlData");
            this._adapter.TableMappings.Add(tableMapping);
            this._adapter.DeleteCommand = GenericDbCommand.GetNewCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            // The delete matches the row by CurveGuid and by the original value of each other
            // compared column, so it affects no row if any of those columns changed in the
            // database after the row was read. Each column uses the form (@IsNull_X = 1 AND X IS
            // NULL) OR (X = @Original_X), because X = NULL is never true in SQL. When
            // @IsNull_Notes is 1, for example, the clause matches only a NULL Notes column.
            // CurveDataBin, LockInfo, Family, TripUnit and XmlData are not compared.
            this._adapter.DeleteCommand.CommandText = "DELETE FROM [Curves] WHERE (([CurveGuid] = @Original_CurveGuid) AND ((@IsNull_Dat" +
                "eModified = 1 AND [DateModified] IS NULL) OR ([DateModified] = @Original_DateMo" +
                "dified)) AND ((@IsNull_DateSynch = 1 AND [DateSynch] IS NULL) OR ([DateSynch] = " +
                "@Original_DateSynch)) AND ((@IsNull_CurveType = 1 AND [CurveType] IS NULL) OR ([" +
                "CurveType] = @Original_CurveType)) AND ((@IsNull_Manufacturer = 1 AND [Manufactu" +
                "rer] IS NULL) OR ([Manufacturer] = @Original_Manufacturer)) AND ((@IsNull_Model " +
                "= 1 AND [Model] IS NULL) OR ([Model] = @Original_Model)) AND ((@IsNull_CurveName" +
                " = 1 AND [CurveName] IS NULL) OR ([CurveName] = @Original_CurveName)) AND ((@IsNu" +
                "ll_ScaleType = 1 AND [ScaleType] IS NULL) OR ([ScaleType] = @Original_ScaleType)" +
                ") AND ((@IsNull_ResetEquation = 1 AND [ResetEquation] IS NULL) OR ([ResetEquatio" +
                "n] = @Original_ResetEquation)) AND ((@IsNull_Notes = 1 AND [Notes] IS NULL) OR ([" +
                "Notes] = @Original_Notes)) AND ((@IsNull_bIsDel = 1 AND [bIsDel] IS NULL) OR ([bI" +
                "sDel] = @Original_bIsDel)) AND ((@IsNull_DeleteInfo = 1 AND [DeleteInfo] IS NULL" +
                ") OR ([DeleteInfo] = @Original_DeleteInfo)) AND ((@IsNull_SynchWriteDate = 1 AND" +
                " [SynchWriteDate] IS NULL) OR ([SynchWriteDate] = @Original_SynchWriteDate)) AND " +
                "((@IsNull_StatFlg = 1 AND [StatFlg] IS NULL) OR ([StatFlg] = @Original_StatFlg))" +
                " AND ((@IsNull_bLocked = 1 AND [bLocked] IS NULL) OR ([bLocked] = @Original_bLoc" +
                "ked)))";
            this._adapter.DeleteCommand.CommandType = CommandType.Text;
            // The parameters follow the placeholder order of the DELETE text. The key comes first,
            // then an IsNull_ and Original_ pair for each of the fourteen compared columns, 29 in
            // all, and every one reads the row's Original version.
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_CurveGuid", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveGuid", DataRowVersion.Original, false, null, "", "", ""));
            // Each IsNull_ parameter is Int32, because the SQL compares it with 1. It differs from
            // its Original_ partner in the argument passed true here, and both share the same
            // source column.
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_DateModified", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "DateModified", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_DateModified", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "DateModified", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_DateSynch", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "DateSynch", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_DateSynch", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "DateSynch", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_CurveType", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "CurveType", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_CurveType", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveType", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_Manufacturer", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "Manufacturer", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_Manufacturer", DbType.String, 0, ParameterDirection.Input, 0, 0, "Manufacturer", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_Model", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "Model", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_Model", DbType.String, 0, ParameterDirection.Input, 0, 0, "Model", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_CurveName", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "CurveName", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_CurveName", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveName", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_ScaleType", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "ScaleType", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_ScaleType", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "ScaleType", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_ResetEquation", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "ResetEquation", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_ResetEquation", DbType.String, 0, ParameterDirection.Input, 0, 0, "ResetEquation", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_Notes", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "Notes", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_Notes", DbType.String, 0, ParameterDirection.Input, 0, 0, "Notes", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_bIsDel", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "bIsDel", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_bIsDel", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "bIsDel", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_DeleteInfo", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "DeleteInfo", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_DeleteInfo", DbType.String, 0, ParameterDirection.Input, 0, 0, "DeleteInfo", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_SynchWriteDate", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "SynchWriteDate", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_SynchWriteDate", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "SynchWriteDate", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_StatFlg", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "StatFlg", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_StatFlg", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "StatFlg", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_bLocked", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "bLocked", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.DeleteCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_bLocked", DbType.Byte, 0, ParameterDirection.Input, 0, 0, "bLocked", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.InsertCommand = GenericDbCommand.GetNewCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            // The insert lists all twenty mapped columns, one placeholder each, and its parameters
            // read the row's Current version. The Insert method fills these same parameters
            // directly by index.
            this._adapter.InsertCommand.CommandText = "INSERT INTO [Curves] ([CurveGuid], [DateModified], [DateSynch], [CurveType], [Man" +
                "ufacturer], [Model], [CurveName], [ScaleType], [ResetEquation], [Notes], [CurveD" +
                "ataBin], [bIsDel], [DeleteInfo], [SynchWriteDate], [StatFlg], [bLocked], [LockIn" +
                "fo], [Family], [TripUnit], [XmlData]) \r\nVALUES (@CurveGuid, @DateModified, @Date" +
                "Synch, @CurveType, @Manufacturer, @Model, @CurveName, @ScaleType, @ResetEquation" +
                ", @Notes, @CurveDataBin, @bIsDel, @DeleteInfo, @SynchWriteDate, @StatFlg, @bLocke" +
                "d, @LockInfo, @Family, @TripUnit, @XmlData);";
            this._adapter.InsertCommand.CommandType = CommandType.Text;
            // The order of the additions here defines the indexes Insert uses: @CurveGuid is 0,
            // @CurveDataBin is 10 and @XmlData is 19.
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@CurveGuid", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveGuid", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@DateModified", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "DateModified", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@DateSynch", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "DateSynch", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@CurveType", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveType", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Manufacturer", DbType.String, 0, ParameterDirection.Input, 0, 0, "Manufacturer", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Model", DbType.String, 0, ParameterDirection.Input, 0, 0, "Model", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@CurveName", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveName", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@ScaleType", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "ScaleType", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@ResetEquation", DbType.String, 0, ParameterDirection.Input, 0, 0, "ResetEquation", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Notes", DbType.String, 0, ParameterDirection.Input, 0, 0, "Notes", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@CurveDataBin", DbType.Binary, 0, ParameterDirection.Input, 0, 0, "CurveDataBin", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@bIsDel", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "bIsDel", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@DeleteInfo", DbType.String, 0, ParameterDirection.Input, 0, 0, "DeleteInfo", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@SynchWriteDate", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "SynchWriteDate", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@StatFlg", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "StatFlg", DataRowVersion.Current, false, null, "", "", ""));
            // @bLocked is the only Byte parameter in the insert list. The others are String,
            // DateTime, Int32 or Binary.
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@bLocked", DbType.Byte, 0, ParameterDirection.Input, 0, 0, "bLocked", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@LockInfo", DbType.String, 0, ParameterDirection.Input, 0, 0, "LockInfo", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Family", DbType.String, 0, ParameterDirection.Input, 0, 0, "Family", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@TripUnit", DbType.String, 0, ParameterDirection.Input, 0, 0, "TripUnit", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.InsertCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@XmlData", DbType.String, 0, ParameterDirection.Input, 0, 0, "XmlData", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand = GenericDbCommand.GetNewCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            // The update sets seventeen columns, every mapped column except Family, TripUnit and
            // XmlData, and uses the same concurrency WHERE clause as the delete. A SELECT in the
            // same batch then reads the row back by the new @CurveGuid, so the adapter gets the
            // stored values of those seventeen columns after the change.
            this._adapter.UpdateCommand.CommandText = @"UPDATE [Curves] SET [CurveGuid] = @CurveGuid, [DateModified] = @DateModified, [DateSynch] = @DateSynch, [CurveType] = @CurveType, [Manufacturer] = @Manufacturer, [Model] = @Model, [CurveName] = @CurveName, [ScaleType] = @ScaleType, [ResetEquation] = @ResetEquation, [Notes] = @Notes, [CurveDataBin] = @CurveDataBin, [bIsDel] = @bIsDel, [DeleteInfo] = @DeleteInfo, [SynchWriteDate] = @SynchWriteDate, [StatFlg] = @StatFlg, [bLocked] = @bLocked, [LockInfo] = @LockInfo WHERE (([CurveGuid] = @Original_CurveGuid) AND ((@IsNull_DateModified = 1 AND [DateModified] IS NULL) OR ([DateModified] = @Original_DateModified)) AND ((@IsNull_DateSynch = 1 AND [DateSynch] IS NULL) OR ([DateSynch] = @Original_DateSynch)) AND ((@IsNull_CurveType = 1 AND [CurveType] IS NULL) OR ([CurveType] = @Original_CurveType)) AND ((@IsNull_Manufacturer = 1 AND [Manufacturer] IS NULL) OR ([Manufacturer] = @Original_Manufacturer)) AND ((@IsNull_Model = 1 AND [Model] IS NULL) OR ([Model] = @Original_Model)) AND ((@IsNull_CurveName = 1 AND [CurveName] IS NULL) OR ([CurveName] = @Original_CurveName)) AND ((@IsNull_ScaleType = 1 AND [ScaleType] IS NULL) OR ([ScaleType] = @Original_ScaleType)) AND ((@IsNull_ResetEquation = 1 AND [ResetEquation] IS NULL) OR ([ResetEquation] = @Original_ResetEquation)) AND ((@IsNull_Notes = 1 AND [Notes] IS NULL) OR ([Notes] = @Original_Notes)) AND ((@IsNull_bIsDel = 1 AND [bIsDel] IS NULL) OR ([bIsDel] = @Original_bIsDel)) AND ((@IsNull_DeleteInfo = 1 AND [DeleteInfo] IS NULL) OR ([DeleteInfo] = @Original_DeleteInfo)) AND ((@IsNull_SynchWriteDate = 1 AND [SynchWriteDate] IS NULL) OR ([SynchWriteDate] = @Original_SynchWriteDate)) AND ((@IsNull_StatFlg = 1 AND [StatFlg] IS NULL) OR ([StatFlg] = @Original_StatFlg)) AND ((@IsNull_bLocked = 1 AND [bLocked] IS NULL) OR ([bLocked] = @Original_bLocked)));" + "\r\n" +
                @"SELECT CurveGuid, DateModified, DateSynch, CurveType, Manufacturer, Model, CurveName, ScaleType, ResetEquation, Notes, CurveDataBin, bIsDel, DeleteInfo, SynchWriteDate, StatFlg, bLocked, LockInfo FROM Curves WHERE (CurveGuid = @CurveGuid)";
            this._adapter.UpdateCommand.CommandType = CommandType.Text;
            // The first seventeen parameters are the SET values, taken from the Current version in
            // SET order. @CurveGuid also serves the trailing SELECT, so a changed key is read back
            // under its new value.
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@CurveGuid", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveGuid", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@DateModified", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "DateModified", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@DateSynch", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "DateSynch", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@CurveType", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveType", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Manufacturer", DbType.String, 0, ParameterDirection.Input, 0, 0, "Manufacturer", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Model", DbType.String, 0, ParameterDirection.Input, 0, 0, "Model", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@CurveName", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveName", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@ScaleType", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "ScaleType", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@ResetEquation", DbType.String, 0, ParameterDirection.Input, 0, 0, "ResetEquation", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Notes", DbType.String, 0, ParameterDirection.Input, 0, 0, "Notes", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@CurveDataBin", DbType.Binary, 0, ParameterDirection.Input, 0, 0, "CurveDataBin", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@bIsDel", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "bIsDel", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@DeleteInfo", DbType.String, 0, ParameterDirection.Input, 0, 0, "DeleteInfo", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@SynchWriteDate", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "SynchWriteDate", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@StatFlg", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "StatFlg", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@bLocked", DbType.Byte, 0, ParameterDirection.Input, 0, 0, "bLocked", DataRowVersion.Current, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@LockInfo", DbType.String, 0, ParameterDirection.Input, 0, 0, "LockInfo", DataRowVersion.Current, false, null, "", "", ""));
            // From this point the parameters repeat the delete's list in the same order: the
            // original key, then the IsNull_ and Original_ pairs for the WHERE clause, all taken
            // from the Original version.
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_CurveGuid", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveGuid", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_DateModified", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "DateModified", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_DateModified", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "DateModified", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_DateSynch", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "DateSynch", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_DateSynch", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "DateSynch", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_CurveType", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "CurveType", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_CurveType", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveType", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_Manufacturer", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "Manufacturer", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_Manufacturer", DbType.String, 0, ParameterDirection.Input, 0, 0, "Manufacturer", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_Model", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "Model", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_Model", DbType.String, 0, ParameterDirection.Input, 0, 0, "Model", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_CurveName", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "CurveName", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_CurveName", DbType.String, 0, ParameterDirection.Input, 0, 0, "CurveName", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_ScaleType", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "ScaleType", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_ScaleType", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "ScaleType", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_ResetEquation", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "ResetEquation", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_ResetEquation", DbType.String, 0, ParameterDirection.Input, 0, 0, "ResetEquation", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_Notes", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "Notes", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_Notes", DbType.String, 0, ParameterDirection.Input, 0, 0, "Notes", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_bIsDel", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "bIsDel", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_bIsDel", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "bIsDel", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_DeleteInfo", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "DeleteInfo", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_DeleteInfo", DbType.String, 0, ParameterDirection.Input, 0, 0, "DeleteInfo", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_SynchWriteDate", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "SynchWriteDate", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_SynchWriteDate", DbType.DateTime, 0, ParameterDirection.Input, 0, 0, "SynchWriteDate", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_StatFlg", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "StatFlg", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_StatFlg", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "StatFlg", DataRowVersion.Original, false, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@IsNull_bLocked", DbType.Int32, 0, ParameterDirection.Input, 0, 0, "bLocked", DataRowVersion.Original, true, null, "", "", ""));
            this._adapter.UpdateCommand.Parameters.Add(GenericDbParameter.GetNewParameter("@Original_bLocked", DbType.Byte, 0, ParameterDirection.Input, 0, 0, "bLocked", DataRowVersion.Original, false, null, "", "", ""));
        }

        /// <summary>
        /// This is the base OLE DB string for GetUserConnectionString, which replaces only its Data
        /// Source. Because the field is public and static, any change to it affects every later
        /// call in the process.
        /// </summary>
        public static string PowerDBAccessConnStr = "Provider=Microsoft.Jet.OLEDB.4.0;Persist Security Info=False;Jet OLEDB:Database Password=<password>;";

        /// <summary>
        /// This is the base SQL Server string for GetUserConnectionString. That method always
        /// overwrites its Data Source, Initial Catalog and Persist Security Info and sets
        /// Integrated Security off, so only its remaining keys, such as the user ID and password,
        /// reach the result unchanged.
        /// </summary>
        public static string PowerDBConnStr = "Data Source = dbhost.example\\dev08; Initial Catalog = Host_PowerDB_v9; Persist Security Info = True; User ID = powerdb; Password = <password>";
    }
}
