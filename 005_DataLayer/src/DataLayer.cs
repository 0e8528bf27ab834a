/*
 * Gives callers one object for all tenant data access by building one database component per area,
 * such as employees, payroll, schedules and devices, each bound to the same connection string
 * chosen in the constructor. In cloud mode the connection string argument is kept as the account
 * catalog, and the tenant's own string is looked up in its Accounts table before any component is
 * built, so every component points at the tenant database. CheckDatabaseVersion then creates or
 * upgrades that database by running numbered script sets through the aux-tables component.
 * SetSendToCloud pushes one flag to every area component. The account methods read licence data
 * from the catalog, and the rest forward unchanged to one component, mostly the aux-tables one.
 */
namespace DataLayer
{
    using global::DataLayer.Repositories;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Microsoft.ApplicationBlocks.Data;
    using System.Linq;
    using System.Resources;
    using time.track.utils;

    /// <summary>
    /// this is the data layer entry
    /// all components in data layer can be accessed with references to it
    /// </summary>
    public partial class DataLayer
    {
        /// <summary>
        /// this is where the data layer file will be stored
        /// </summary>
        private readonly string picturesLocation;

        /// <summary>
        /// the database connection string
        /// </summary>
        public string ConnectionString { get; }

        /// <summary>
        /// the database client id, contained in the db name
        /// </summary>
        public string ClientId { get; }

        /// <summary>
        /// the database cloud connection string
        /// </summary>
        public string CloudConnectionString { get; set; }

        /// <summary>
        /// whether to use cloud should send some data to cloud, Admin remote webservice
        /// </summary>
        public bool UseCloud { get; set; }


        /// <summary>
        /// db objects components
        /// </summary>
        private readonly Data.Employees dbEmployees;

        /// <summary>
        /// Each component below is readonly and is built once in the constructor with the resolved
        /// connection string, so switching tenant or database means building a new DataLayer.
        /// </summary>
        private readonly Data.Payroll dbPayroll;
        private readonly Data.AuxTables dbAuxTables;
        private readonly Data.Schedules dbSchedules;
        private readonly Data.scalesServices dbScalesServices;
        private readonly Data.Devices dbDevices;
        private readonly Data.Moviments dbMoviments;
        private readonly Data.HoursPackageRealTime dbHoursPackage;
        private readonly Data.Constructions dbConstructions;
        private readonly Data.CostCenter dbCostCenter;
        private readonly Data.Alarm dbAlarm;
        private readonly Data.Skills dbSkills;
        private readonly Data.WorkFunctions dbWorkFunctions;
        private readonly Data.Users dbUsers;
        private readonly Data.Warnings dbWarnings;
        private readonly Data.TaskManagement dbTaskManagement;
        private readonly Data.Alerts dbAlerts;

        /// <summary>
        /// Generic repository witch has support for lazy loading for the group Codes 
        /// </summary>
        private readonly GenericRepository GenericRepository;


        /// <summary>
        /// Construction of the data layer object
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="picturesLocations"></param>
        /// <param name="sqlConnectionString"></param>
        public DataLayer(string clientId, string picturesLocations, string sqlConnectionString, bool useCloud)
        {
            this.picturesLocation = picturesLocations;
            ClientId = clientId;
            ConnectionString = sqlConnectionString;
            UseCloud= useCloud;
            // UseCloud decides how the connection string argument is read: when false it goes
            // straight to every component; when true it is treated as the account catalog and the
            // tenant string is resolved from it below.
            if (UseCloud)
            {
                // Inside this branch UseCloud is always true, so the prefix is always ClientId and
                // the id appears twice in the message.
                Shared.Log.Debug((UseCloud ? ClientId : "") + " accountID: " + clientId);
                // CloudConnectionString must be set before the lookup below, because
                // GetConnectionStringFromAccountID reads it; outside cloud mode it is never
                // assigned here and stays null.
                CloudConnectionString = sqlConnectionString;
                // Clearing first means an empty clientId or a failed lookup leaves every component
                // with an empty connection string rather than the catalog one.
                ConnectionString = "";
                // A null clientId is not equal to "" and is still looked up; it is bound as
                // DBNull, matches no row, and so also yields an empty string.
                if (clientId != "")
                    ConnectionString = GetConnectionStringFromAccountID(clientId);
            }
            // Components receive ConnectionString as it stands at this point; because the property
            // has no setter, it stays the same for the life of this object.
            dbEmployees = new Data.Employees(ConnectionString);  
            dbPayroll = new Data.Payroll(ConnectionString);
            dbConstructions = new Data.Constructions(ConnectionString);
            dbAuxTables = new Data.AuxTables(ConnectionString);         
            dbSchedules = new Data.Schedules(ConnectionString);
            dbScalesServices = new Data.scalesServices(ConnectionString);
            dbDevices = new Data.Devices(ConnectionString);
            dbMoviments = new Data.Moviments(ConnectionString);
            dbHoursPackage = new Data.HoursPackageRealTime(ConnectionString);
            dbCostCenter = new Data.CostCenter(ConnectionString);
            dbAlarm = new Data.Alarm(ConnectionString);
            dbSkills = new Data.Skills(ConnectionString);
            dbWorkFunctions = new Data.WorkFunctions(ConnectionString);
            dbUsers = new Data.Users(ConnectionString);
            dbWarnings = new Data.Warnings(ConnectionString);
            dbTaskManagement = new Data.TaskManagement(ConnectionString);
            dbAlerts = new Data.Alerts(ConnectionString);
            // The generic repository gets the same string but is not among the components that
            // SetSendToCloud updates.
            GenericRepository = new GenericRepository(ConnectionString);
        }

        /// <summary>
        /// Creates the tenant database when it is missing and upgrades it when the app version is
        /// newer, running script sets through the aux-tables component. The stored version is
        /// written only after the required steps returned zero or more. Every failure is logged and
        /// swallowed, so callers cannot learn from this method whether the schema is current.
        /// </summary>
        public void CheckDatabaseVersion(string path,string language, string appVersion)
        {
            try
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + " CheckDatabaseVersion ");
                // The existence check picks the path: the create chain (sets 0, 1, 2, 4) for a
                // missing database, or the version comparison and upgrade (sets 3, 5) for an
                // existing one.
                bool databaseExists = dbAuxTables.CheckDatabaseExists();
                Shared.Log.Info((UseCloud ? ClientId : "") + " databaseExists: " + databaseExists);
                Shared.Log.Debug((UseCloud ? ClientId : "") + " currentVerion: " + appVersion);
                if (databaseExists)
                {
                    // check version
                    var databaseVersion = dbAuxTables.GetDatabaseVersion();
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " databaseVersion: " + databaseVersion);
                    bool needToUpdate = false;
                    // The literal VERSION_NUMBER or an empty stored version forces an upgrade
                    // without parsing, so an unset version never reaches int.Parse.
                    if (databaseVersion == "VERSION_NUMBER" || databaseVersion == "")
                        needToUpdate = true;
                    else if (appVersion != "-1")
                    {
                        // An appVersion of "-1" skips the comparison, so an existing database with
                        // a real stored version is then left as it is.
                        try
                        {
                            string[] arrayVersao = appVersion.Split('.');
                            // Packs the three parts into one number. For example, 2.3.15 gives
                            // 2*10000000 + 3*10000 + 15 = 20030015. Ordering is kept only while
                            // the second part stays below 1000 and the third below 10000. The
                            // first part stays within int range only up to 214, because the
                            // product is computed as int before widening to long.
                            long versao = int.Parse(arrayVersao[0]) * 10000000 + int.Parse(arrayVersao[1]) * 10000 + int.Parse(arrayVersao[2]);
                            string[] arrayVersao2 = databaseVersion.ToString().Split('.');
                            // The stored version is packed the same way. For example, 2.3.9 gives
                            // 20030009, which is below 20030015, so an app at 2.3.15 upgrades it.
                            long versao2 = int.Parse(arrayVersao2[0]) * 10000000 + int.Parse(arrayVersao2[1]) * 10000 + int.Parse(arrayVersao2[2]);
                            // Only a strictly newer app triggers scripts, so an equal or older app
                            // version leaves the schema untouched.
                            if (versao > versao2)
                                needToUpdate = true;
                        }
                        catch(Exception ex)
                        {
                            // A version with fewer than three parts or a non-numeric part lands
                            // here; needToUpdate stays false, so no upgrade runs and the stored
                            // version is unchanged.
                            Shared.Log.Error(ex.Message,ex);
                        }
                    }
                    if (needToUpdate)
                    {
                        Shared.Log.Info((UseCloud ? ClientId : "") + " needToUpdate");
                        // 3 update some tables
                        int res = dbAuxTables.RunScripts(3, path, language);
                        // A negative result from set 3 stops before set 5 and keeps the old stored
                        // version, so the next call compares again and retries.
                        if (res >= 0)
                        {
                            // run other scripts
                            dbAuxTables.RunScripts(5, path, language);
                            Shared.Log.Debug((UseCloud ? ClientId : "") + " success run update script");
                            // The result of set 5 is not checked, so the version is written
                            // whenever set 3 returned zero or more.
                            dbAuxTables.UpdateDatabaseVersion(appVersion);
                        }
                    }
                }
                else
                {
                    // create the database
                    var res = dbAuxTables.CreateDatabase();
                    // Each step runs only if the previous one returned zero or more; the first
                    // negative result ends the chain without writing a version.
                    if (res >= 0)
                    {
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " success CreateDatabase");
                        // 0 - clean
                        res = dbAuxTables.RunScripts(0, path, language);
                        if (res >= 0)
                        {
                            Shared.Log.Debug((UseCloud ? ClientId : "") + " success create tables");
                            // 1 - create tables
                            res = dbAuxTables.RunScripts(1, path, language);
                            if (res >= 0)
                            {
                                Shared.Log.Debug((UseCloud ? ClientId : "") + " success insert data");
                                // 2 - insert data
                                res = dbAuxTables.RunScripts(2, path, language);
                                if (res >= 0)
                                {
                                    // 4 - insert data for each country
                                    dbAuxTables.RunScripts(4, path, language);
                                    Shared.Log.Debug((UseCloud ? ClientId : "") + " success insert country data");
                                    // As on the upgrade path, the result of set 4 is not checked
                                    // before the version is written.
                                    dbAuxTables.UpdateDatabaseVersion(appVersion);
                                }
                            }                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the existence check, database creation and every script
                // run; nothing is rethrown to the caller.
                Shared.Log.Error(Shared.ERRORMSG, ex);
            }
        }

        #region società

        /// <summary>
        /// Passes the same flag to each of the 17 area components in turn; the generic repository
        /// is not given it.
        /// </summary>
        public void SetSendToCloud(bool sendToCloud)
        {
            dbEmployees.SetSendToCloud(sendToCloud);
            dbPayroll.SetSendToCloud(sendToCloud);
            dbConstructions.SetSendToCloud(sendToCloud);
            dbAuxTables.SetSendToCloud(sendToCloud);
            dbSchedules.SetSendToCloud(sendToCloud);
            dbScalesServices.SetSendToCloud(sendToCloud);
            dbDevices.SetSendToCloud(sendToCloud);
            dbMoviments.SetSendToCloud(sendToCloud);
            dbHoursPackage.SetSendToCloud(sendToCloud);
            dbCostCenter.SetSendToCloud(sendToCloud);
            dbAlarm.SetSendToCloud(sendToCloud);
            dbSkills.SetSendToCloud(sendToCloud);
            dbWorkFunctions.SetSendToCloud(sendToCloud);
            dbUsers.SetSendToCloud(sendToCloud);
            dbWarnings.SetSendToCloud(sendToCloud);
            dbTaskManagement.SetSendToCloud(sendToCloud);
            dbAlerts.SetSendToCloud(sendToCloud);
        }

        /// <summary>
        /// Get the clients connection string for a given accountid
        /// </summary>
        /// <param name="pAccountID"></param>
        /// <returns></returns>
        private string GetConnectionStringFromAccountID(string pAccountID)
        {
            // This empty string is returned when the catalog string is empty, when no active row
            // matches, or when the query throws.
            string connectionString = "";
            // The single parameter inside IN is compared as one value, so a comma-separated list
            // of ids passed as pAccountID does not expand into several ids.
            string sql = "select * from Accounts where Account_id in (@accountId) and state > 0 ";// getting all the active rows from Accounts table for the account
            try
            {
                // Only an empty catalog string skips the query; a null one fails when the
                // connection opens, and the catch below returns "".
                if (CloudConnectionString != "")
                {
                    DataSet dataSet;
                    using (var cloudConnection = new SqlConnection(CloudConnectionString))
                    {
                        // The connection is disposed once the DataSet is filled; a DataSet is
                        // disconnected, so the rows below are read without an open connection.
                        dataSet = SqlHelper.ExecuteDataset(cloudConnection, CommandType.Text, sql, new SqlParameter("@accountId", (object)pAccountID ?? DBNull.Value));
                    }
                    if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                    {
                        // Only the first active row is used when several match. A DBNull column
                        // turns into "" through ToString, and a missing column throws and is
                        // caught, also giving "".
                        connectionString = dataSet.Tables[0].Rows[0]["ConnectionString"]?.ToString() ?? "";
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("GetConnectionStringFromAccountID: " + ex.Message, ex);
            }

            return connectionString;
        }

        /// <summary>
        /// Returns the active Accounts rows for the id, read from CloudConnectionString when it is
        /// set, otherwise from the CloudDbConnSQLServer app setting.
        /// </summary>
        public DataTable GetAccountDetails(string pAccountID)
        {
            // The empty table is what callers get when either branch throws, because the
            // assignments below happen only after their query succeeds.
            DataTable dtAux = new DataTable();
            string sql = "select * from Accounts where Account_id in (@accountId) and state > 0 ";// getting all the active rows from Accounts table for the account
            // A null or empty CloudConnectionString takes the app-setting branch below.
            if (!string.IsNullOrEmpty(CloudConnectionString))
            {
                try
                {
                    using (var cloudConnection = new SqlConnection(CloudConnectionString))
                    {
                        // If ExecuteDataset returns null, the result becomes null rather than an
                        // empty table; if the dataset has no tables, Tables[0] throws and the
                        // empty table is kept.
                        dtAux = SqlHelper.ExecuteDataset(cloudConnection, CommandType.Text, sql, new SqlParameter("@accountId", (object)pAccountID ?? DBNull.Value))?.Tables[0];
                    }
                }
                catch (Exception ex)
                {
                    Shared.Log.Error(Shared.ERRORMSG, ex);
                }
            }
            else
            {
                try
                {
                    // A missing CloudDbConnSQLServer setting makes ToString throw; the catch below
                    // then leaves the empty table as the result.
                    using (SqlConnection con = new SqlConnection
                    {
                        ConnectionString =
                             System.Configuration.ConfigurationManager.AppSettings["CloudDbConnSQLServer"].ToString()
                    })
                    {
                        // A connection built just above is always closed, so this check always
                        // opens it before the query.
                        if (con.State != ConnectionState.Open)
                            con.Open();

                        DataSet ds = SqlHelper.ExecuteDataset(con, CommandType.Text, sql, new SqlParameter("@accountId", (object)pAccountID ?? DBNull.Value));
                        // Unlike the catalog branch, this branch guards against a dataset with no
                        // tables, keeping the empty default.
                        if (ds.Tables.Count > 0)
                        {
                            dtAux = ds.Tables[0];
                        }
                        // Close runs only on success; on an exception the using block still
                        // disposes the connection.
                        con.Close();
                    }
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("GetAccountDetails: " + ex.Message, ex);
                }
            }

            return dtAux;
        }

        /// <summary>
        /// Reads the licensed user count for an account, with the same catalog-or-app-setting
        /// choice as GetAccountDetails, and falls back to 15 on any miss or failure.
        /// </summary>
        public int GetNumberOfUsersFromAccountID(string pAccountID)
        {
            // This 15 is returned when no row matches, when the row count test fails, or when the
            // query or conversion throws.
            int numUsers = 15;// a licençe might hold only 15 users by defult        
            string sql = "select * from Accounts where Account_id in (@accountId) and state > 0 ";// getting all the active rows from Accounts table for the account
            // A null CloudConnectionString takes this branch, so its
            // failure falls back to the default below.
            if (CloudConnectionString != "")
            {
                try
                {
                    DataSet dataSet;
                    using (var cloudConnection = new SqlConnection(CloudConnectionString))
                    {
                        dataSet = SqlHelper.ExecuteDataset(cloudConnection, CommandType.Text, sql, new SqlParameter("@accountId", (object)pAccountID ?? DBNull.Value));
                    }
                    if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                    {
                        // The catalog branch takes the first of any matching rows. A DBNull
                        // NumberOfUsers makes Convert.ToInt32 throw before the assignment, so 15
                        // stays.
                        numUsers = Convert.ToInt32(dataSet.Tables[0].Rows[0]["NumberOfUsers"]);
                    }
                }
                catch (Exception ex)
                {
                    Shared.Log.Error(Shared.ERRORMSG, ex);
                }
            }
            else
            {
                try
                {
                    SqlConnection con = new SqlConnection
                    {
                        ConnectionString =
                            System.Configuration.ConfigurationManager.AppSettings["CloudDbConnSQLServer"].ToString()
                    };

                    if (con.State != ConnectionState.Open)
                        con.Open();

                    DataSet ds = SqlHelper.ExecuteDataset(con, CommandType.Text, sql, new SqlParameter("@accountId", (object)pAccountID ?? DBNull.Value));
                    // This branch requires exactly one row. Two active rows for the same id give
                    // 15 here, while the catalog branch would return the first row's value.
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        numUsers = Convert.ToInt32(ds.Tables[0].Rows[0]["NumberOfUsers"]);
                    }
                    con.Close();
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("GetNumberOfUsersFromAccountID: " + ex.Message, ex);
                }
            }

            // Callers always get a number, so they cannot tell a real count of 15 from the
            // fallback.
            return numUsers;
        }

        /// <summary>
        /// Reads the licence expiry for an account through the same two branches, falling back to
        /// fifteen days after the call.
        /// </summary>
        public DateTime GetExpirationDateFromAccountID(string pAccountID)
        {
            // The fallback is computed from the local clock at each call and keeps the time of
            // day, so two calls return different values.
            DateTime dateTime = DateTime.Now.AddDays(15);// by default the licence expires in 15 days
            string sql = "select * from Accounts where Account_id in (@accountId) and state > 0 ";// getting all the active rows from Accounts table for the account
            // A null CloudConnectionString takes this branch and ends in
            // the fallback date.
            if (CloudConnectionString != "")
            {
                try
                {
                    DataSet dataSet;
                    using (var cloudConnection = new SqlConnection(CloudConnectionString))
                    {
                        dataSet = SqlHelper.ExecuteDataset(cloudConnection, CommandType.Text, sql, new SqlParameter("@accountId", (object)pAccountID ?? DBNull.Value));
                    }
                    if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                    {
                        // A DBNull ExpirationDate makes Convert.ToDateTime throw before the
                        // assignment, so the fallback date stays.
                        dateTime = Convert.ToDateTime(dataSet.Tables[0].Rows[0]["ExpirationDate"]);
                    }
                }
                catch (Exception ex)
                {
                    Shared.Log.Error(Shared.ERRORMSG, ex);
                }
            }
            else
            {
                try
                {
                    SqlConnection con = new SqlConnection
                    {
                        ConnectionString =
                            System.Configuration.ConfigurationManager.AppSettings["CloudDbConnSQLServer"].ToString()
                    };

                    if (con.State != ConnectionState.Open)
                        con.Open();

                    DataSet ds = SqlHelper.ExecuteDataset(con, CommandType.Text, sql, new SqlParameter("@accountId", (object)pAccountID ?? DBNull.Value));
                    // As in GetNumberOfUsersFromAccountID, this branch needs exactly one matching
                    // row; zero or several keep the fallback date.
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        dateTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["ExpirationDate"]);
                    }
                    con.Close();
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("GetNumberOfUsersFromAccountID: " + ex.Message, ex);
                }
            }

            // Callers cannot tell a real expiry from the fallback, since both arrive as a plain
            // DateTime.
            return dateTime;
        }

        /// <summary>
        /// Totals employees with a nonzero number across the databases of every active, unexpired
        /// TIMETRACK_CLOUD account listed in the catalog.
        /// </summary>
        public int GetNumberOfUsersCloud()
        {
            var users = 0;
            // The cutoff is the current time from SharedUtils, formatted as yyyy-MM-dd HH:mm:ss
            // and written into the query text rather than bound as a parameter.
            string sql = "SELECT * FROM Accounts WHERE AccountType_id = 'TIMETRACK_CLOUD' AND state > 0 AND ExpirationDate >= '" + SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", true) + "'";
            // A null CloudConnectionString takes this branch, and the
            // count then stays 0.
            if (this.CloudConnectionString != "")
            {
                try
                {
                    DataSet dataSet;
                    using (var cloudConnection = new SqlConnection(this.CloudConnectionString))
                    {
                        dataSet = SqlHelper.ExecuteDataset(cloudConnection, CommandType.Text, sql);
                    }
                    if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                    {
                        // Counts are summed account by account. For example, accounts with 4, 0
                        // and 7 employees give 11. If the second database fails, the catch ends
                        // the loop and 4 is returned, because the sum is kept.
                        for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                        {
                            // A DBNull ConnectionString becomes "", so opening that account's
                            // connection fails and stops the loop through the catch.
                            string connectionString = dataSet.Tables[0].Rows[i]["ConnectionString"].ToString();
                            using (var connection = new SqlConnection(connectionString))
                            {
                                // Employees whose number is 0 are left out of the count.
                                var aux = SqlHelper.ExecuteDataset(connection, System.Data.CommandType.Text, "SELECT COUNT(*) FROM Employees WHERE number <> 0 ");
                                if (aux != null && aux.Tables.Count > 0)
                                {
                                    var table = aux.Tables[0];
                                    if (table.Rows.Count > 0)
                                    {
                                        // COUNT(*) returns one row with one column, so cell [0][0]
                                        // holds that database's count.
                                        users += Convert.ToInt32(table.Rows[0][0]);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Shared.Log.Error(Shared.ERRORMSG, ex);
                }
            }
            else
            {
                try
                {
                    SqlConnection con = new SqlConnection
                    {
                        ConnectionString =
                            System.Configuration.ConfigurationManager.AppSettings["CloudDbConnSQLServer"].ToString()
                    };

                    if (con.State != ConnectionState.Open)
                        con.Open();

                    DataSet ds = SqlHelper.ExecuteDataset(con, CommandType.Text, sql);
                    // This branch has no checks on the table or the row count, so a dataset
                    // without tables throws and the method returns the partial sum, here 0.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        string connectionString = ds.Tables[0].Rows[i]["ConnectionString"].ToString();
                        using (var connection = new SqlConnection(connectionString))
                        {
                            var aux = SqlHelper.ExecuteDataset(connection, System.Data.CommandType.Text, "SELECT COUNT(*) FROM Employees WHERE number <> 0 ");
                            if (aux != null && aux.Tables.Count > 0)
                            {
                                var table = aux.Tables[0];
                                if (table.Rows.Count > 0)
                                {
                                    users += Convert.ToInt32(table.Rows[0][0]);
                                }
                            }
                        }
                    }
                    con.Close();
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("GetNumberOfUsersCloud: " + ex.Message, ex);
                }
            }
            // Returns 0 when no account qualifies or the catalog query fails.
            return users;
        }

        #endregion

        #region AuxTables


        /// <summary>
        /// check database connection
        /// </summary>
        /// <returns>true if the exception types could be read from the database</returns>
        public bool Ping()
        {
            // Returns false only when the lookup gives null; an exception from it is not caught
            // here and reaches the caller.
            if (dbAuxTables.GetAllExceptionType() != null)
                return true;
            else return false;
        }

        /// <summary>
        /// starts a backup with sql server 
        /// </summary>
        /// <param name="pathBKLocation">where to backup</param>
        /// <param name="dbName">name of db to backup</param>
        /// <returns></returns>
        public int BackupDB(string pathBKLocation, string dbName)
        {
            // The component's result is returned unchanged; its meaning is defined by
            // dbAuxTables.BackupDB.
            return dbAuxTables.BackupDB(pathBKLocation, dbName);
        }

        /// <summary>
        /// restore the database from file selected
        /// </summary>
        /// <param name="pathFile">path of the bak file</param>
        /// <param name="dbName">database name to be restored</param>
        /// <returns></returns>
        public int RestoreDB(string pathFile, string dbName)
        {
            // Like BackupDB, this forwards to the aux-tables component and returns its result as
            // is.
            return dbAuxTables.RestoreDB(pathFile, dbName);
        }

        /// <summary>
        /// executes a script file into sql server
        /// </summary>
        /// <param name="option">run scrip 0 -clean, 1 - create tables, 2 - insert data, 3 - insert auxtables, 4 - Insert auxtables for each country</param>
        /// <param name="pathToExe"></param>
        /// <param name="language"></param>
        public int RunUpdateScript(int option, string pathToExe, string language)
        {
            // Uses the same option numbers as CheckDatabaseVersion, which also runs set 5 after
            // set 3 on upgrade.
            return dbAuxTables.RunScripts(option, pathToExe, language);
        }

        public string hasuser(string idDepart)
        {
            return dbAuxTables.hasuser(idDepart);
        }

        /// <summary>
        /// get the name of the department
        /// </summary>
        /// <param name="id">department id</param>
        /// <returns>name of the department</returns>
        public DataTable getDepartName(string id)
        {
            return dbAuxTables.GetDepartmentName(id);
        }

        public DataTable getDepartmentsDetails(string idDepartment)
        {
            return dbAuxTables.GetDepartmentsDetails(idDepartment);
        }

        public DataTable getDepartmentByCode(string code)
        {
            // A department can be looked up by code here, or by name below as either a string or a
            // full table.
            return dbAuxTables.getDepartmentByCode(code);
        }
        public string GetDepartmentByName(string name)
        {
            return dbAuxTables.GetDepartmentByName(name);
        }
        public DataTable GetDepartmentDataTableByName(string name)
        {
            return dbAuxTables.GetDepartmentDataTableByName(name);
        }
        public string getDepartmentByNameAnFather(string name, string father)
        {
            // Forwards to GetDepartmentByNameAndFather, which matches on both name and father.
            return dbAuxTables.GetDepartmentByNameAndFather(name, father);
        }

        public string GetIpServer()
        {
            // Although it sits among the aux-table methods, the server IP is read from the devices
            // component.
            return dbDevices.GetIpServer();
        }

        public int unboundEmployeesDepart(string id)
        {
            return dbAuxTables.unboundEmployeesDepart(id);
        }

        /// <summary>
        /// get All Aux tables, used for sync clients
        /// </summary>
        /// <returns>AllAuxTables</returns>
        public AllAuxTables getAllAuxTables(bool portal, bool allReasons, string idUsers, bool isAdmin)
        {
            // Stays null unless every read below succeeds, so callers get either the complete set
            // or null.
            AllAuxTables allAuxTables = null;
            try
            {
                // The tables are read one by one in a fixed order, each as a separate component
                // call; the first exception abandons the rest.
                DataTable dtbreak = dbAuxTables.GetAllBreakType();
                DataTable dtcity = dbAuxTables.GetAllCities();
                DataTable dtcountry = dbAuxTables.GetAllCountries();
                DataTable dtdev = dbDevices.GetAllDevices();
                DataTable dtdevType = dbAuxTables.GetAllDevicesType();
                DataTable dtfunc = dbAuxTables.GetAllFunctions();
                DataTable dtroles = dbAuxTables.GetAllRoles();
                DataTable dtholi = dbAuxTables.GetAllHolidays();
                DataTable dtmov = dbAuxTables.GetAllMovimentsType();
                DataTable dtnational = dbAuxTables.GetAllNationalities();
                // An empty filter string is passed to GetAllProfiles.
                DataTable dtprofile = dbAuxTables.GetAllProfiles("");
                // allReasons picks every reason or only those tied to idUsers; idUsers also limits
                // cost centers, departments and employees below.
                DataTable dtreas = allReasons ? dbAuxTables.GetAllReasons() : dbAuxTables.GetUsersReasons(idUsers);
                DataTable dtparam = dbAuxTables.GetAllParameters();
                DataTable dtAcademicDegree = dbAuxTables.GetAllAcademicDegree();
                DataTable dtTypeExtraHours = dbAuxTables.GetAllTypeExtraHours();
                DataTable dtSkills = dbAuxTables.GetAllSkills();
                DataTable dtContracts = dbAuxTables.GetAllContracts();
                DataTable dtAptitudeExams = dbAuxTables.GetAllAptitudeExams();
                DataTable dtOperationalRequirements = dbAuxTables.GetAllOperationalRequirements();
                DataTable dtTaskManagementProfile = dbAuxTables.getAllTaskManagementProfile();
                DataTable dtTaskManagementUnits = dbAuxTables.getAllTaskManagementUnits();
                DataTable dtSystemAuditType = dbAuxTables.getAllSystemAuditType();
                DataTable dtContingent = dbAuxTables.getAllContingent();
                DataTable dtMovimentsReasons = dbAuxTables.GetAllMovimentsReasons();
                // False is passed to GetAllConstructions.
                DataTable dtConstructions = dbConstructions.GetAllConstructions(false);
                DataTable dtCostCenter = dbCostCenter.GetAllCostCenter(idUsers);
                // Departments should never include root department
                DataTable dtDepartments = dbAuxTables.getAllDepartments(idUsers);
                // Employee details are read for idUsers, with false for both flags.
                DataTable dtEmployees = dbEmployees.getAllEmployeesDetails(idUsers, false, false);
                DataTable dtEmployeesCareerFunctions = dbEmployees.getAllCareerFunctions();
                // Arguments are positional: 29 tables followed by isAdmin, so their order must
                // match the AllAuxTables constructor exactly.
                allAuxTables = new AllAuxTables(dtbreak, dtcity, dtcountry, dtdev, dtdevType, dtfunc, dtroles, dtholi, dtmov, dtnational, dtprofile, dtreas, dtparam, dtAcademicDegree, dtTypeExtraHours, dtSkills, dtContracts, dtAptitudeExams, dtOperationalRequirements,
                    dtTaskManagementProfile, dtTaskManagementUnits, dtSystemAuditType, dtContingent, dtMovimentsReasons, dtConstructions, dtCostCenter, dtDepartments, dtEmployees, dtEmployeesCareerFunctions, isAdmin);
            }
            catch (Exception ex)
            {
                // The failure is logged and null is returned, so any partly read tables are
                // dropped.
                Shared.Log.Error("getAllAuxTables from!", ex);
                return null;
            }
            return allAuxTables;
        }

        public DataTable getAllAcademicDegree()
        {
            return dbAuxTables.GetAllAcademicDegree();
        }

        public DataTable getAcademicDegreeById(string idAcademicDegree)
        {
            return dbAuxTables.GetAcademicDegreeById(idAcademicDegree);
        }

        public int addAcademicDegree(string name, string description)
        {
            return dbAuxTables.addAcademicDegree(name, description);
        }

        public int changeAcademicDegree(string idAcademicDegree, string name, string description)
        {
            return dbAuxTables.changeAcademicDegree(idAcademicDegree, name, description);
        }

        public int delAcademicDegree(string idAcademicDegree)
        {
            return dbAuxTables.delAcademicDegree(idAcademicDegree);
        }

        public DataTable getAllBreakTypes()
        {
            return dbAuxTables.GetAllBreakType();
        }
        public DataTable getBreakTypeById(string idBreakType)
        {
            // With ?. a null dataset gives null, but a dataset with no tables throws, and the
            // exception is not caught here; the same holds for the other ?.Tables[0] forwards.
            return dbAuxTables.GetBreakTypeById(idBreakType)?.Tables[0];
        }
        public int addBreakType(string name, string description, DateTime defaultDuration)
        {
            // defaultDuration is passed as a DateTime value, not as a TimeSpan.
            return dbAuxTables.addBreakType(name, description, defaultDuration);
        }
        public int changeBreakType(string idBreakType, string name, string description, DateTime defaultDuration)
        {
            return dbAuxTables.changeBreakType(idBreakType, name, description, defaultDuration);
        }
        public int delBreakType(string idBreakType)
        {
            return dbAuxTables.delBreakType(idBreakType);
        }

        public DataTable getAllCities()
        {
            return dbAuxTables.GetAllCities();
        }

        public DataTable getCitiesByName(string name)
        {
            return dbAuxTables.GetCitiesByName(name);
        }

        public DataTable getCitiesById(string idCity)
        {
            // Like getBreakTypeById, this takes the first table of the returned dataset, or null
            // if the dataset is null.
            return dbAuxTables.GetCitiesById(idCity)?.Tables[0];
        }

        public int addCity(string name)
        {
            return dbAuxTables.addCity(name);
        }

        public int changeCity(string idCity, string name)
        {
            return dbAuxTables.changeCity(idCity, name);
        }

        public int delCity(string idCity)
        {
            return dbAuxTables.delCity(idCity);
        }

        public DataTable getAllCountries()
        {
            return dbAuxTables.GetAllCountries();
        }

        public DataTable getCountryByName(string countryName)
        {
            return dbAuxTables.GetCountryByName(countryName);
        }

        public DataTable getCountryById(string idCountry)
        {
            return dbAuxTables.GetCountryById(idCountry);
        }

        public int addCountry(string name)
        {
            return dbAuxTables.addCountry(name);
        }

        public int changeCountry(string idCountry, string name)
        {
            return dbAuxTables.changeCountry(idCountry, name);
        }

        public int delCountry(string idCountry)
        {
            return dbAuxTables.delCountry(idCountry);
        }

        public DataTable getAllDepartments(string idUser)
        {
            return dbAuxTables.getAllDepartments(idUser); // Departments should never include root department
        }

        /// <summary>
        /// Unlike the other add methods, which return int, this one returns the component's string
        /// result unchanged.
        /// </summary>
        public string addDepartment(string idFather, string name, string description, string code, string css)
        {
            return dbAuxTables.addDepartment(idFather, name, description, code, css);
        }

        public int changeDepartment(string idDepartment, string idFather, string name, string description, string code, string css)
        {
            return dbAuxTables.changeDepartment(idDepartment, idFather, name, description, code, css);
        }
        /// <summary>
        /// Only the name changes; changeDepartment above rewrites father, description, code and css
        /// too.
        /// </summary>
        public int ChangeDepartmentName(string idDepartment, string name)
        {
            return dbAuxTables.ChangeDepartmentName(idDepartment, name);
        }


        public int delDepartment(string idDepartment)
        {
            return dbAuxTables.delDepartment(idDepartment);
        }

        public DataTable getAllDevicesType()
        {
            return dbAuxTables.GetAllDevicesType();
        }

        public DataTable GetAllDevicesTypeBrand()
        {
            return dbAuxTables.GetAllDevicesTypeBrand();
        }

        public DataTable GetDevicesTypeModel(string idDevicesTypeBrand = "", string type = "")
        {
            // Omitted arguments reach the component as empty strings.
            return dbAuxTables.GetDevicesTypeModel(idDevicesTypeBrand, type);
        }

        public DataTable GetAllFunctions()
        {
            return dbAuxTables.GetAllFunctions();
        }

        public DataTable GetAllFunctionsMobile()
        {
            // Returns the first table of the mobile functions dataset, or null when the component
            // returns null.
            return dbAuxTables.GetAllFunctionsMobile()?.Tables[0];
        }
        public DataTable GetRoleFunctionsMobile(string idRole)
        {
            return dbAuxTables.getRoleFunctionsMobile(idRole)?.Tables[0];
        }
        public int AddFunctionsRoles(string idFunction, string idRole)
        {
            // Links one function to one role; DeleteFunctionsRolesByRole below removes every link
            // of a role at once.
            return dbAuxTables.addFunctionsRoles(idFunction, idRole);
        }

        public int DelFunctionsRoles(string idFunctionsRoles)
        {
            return dbAuxTables.delFunctionsRoles(idFunctionsRoles);
        }
        public int DeleteFunctionsRolesByRole(string idRoles)
        {
            return dbAuxTables.DeleteFunctionsRolesByRole(idRoles);
        }

        public DataTable GetRoleFunctions(string idRole)
        {
            return dbAuxTables.getRoleFunctions(idRole);
        }

        public DataTable getAllHolidays()
        {
            return dbAuxTables.GetAllHolidays();
        }

        public DataTable GetHolidaysByID(string idHoliday)
        {
            return dbAuxTables.GetHolidaysByID(idHoliday);
        }

        /// <summary>
        /// Day, month and year are forwarded without any range check here.
        /// </summary>
        public string addHolidays(int day, int month, int year, bool fixe, string name, string description, string holidayCity, bool halfDay)
        {
            return dbAuxTables.addHolidays(day, month, year, fixe, name, description, holidayCity, halfDay);
        }

        public int changeHolidays(string idHolidays, int day, int month, int year, bool fixe, string name, string description, string holidayCity, bool halfDay)
        {
            return dbAuxTables.changeHolidays(idHolidays, day, month, year, fixe, name, description, holidayCity, halfDay);
        }

        public DataTable GetHolidayFromDate(DateTime date)
        {
            // Looks up holidays by the full DateTime passed in, time part included, as the
            // component receives it.
            return dbAuxTables.GetHolidayFromDate(date);
        }

        public int delHolidays(string idHolidays)
        {
            return dbAuxTables.delHolidays(idHolidays);
        }

        public DataTable getAllMovimentsType()
        {
            return dbAuxTables.GetAllMovimentsType();
        }

        public DataTable getAllNationalities()
        {
            return dbAuxTables.GetAllNationalities();
        }

        public DataTable getNationalitiesByName(string name)
        {
            return dbAuxTables.GetNationalitiesByName(name);
        }

        public DataTable getNationalitiesById(string idNationality)
        {
            return dbAuxTables.GetNationalitiesById(idNationality);
        }

        public int addNationality(string name)
        {
            return dbAuxTables.addNationality(name);
        }

        public int changeNationality(string idNationality, string name)
        {
            return dbAuxTables.changeNationality(idNationality, name);
        }

        public int delNationality(string idNationality)
        {
            return dbAuxTables.delNationality(idNationality);
        }

        public DataTable getAllParameters()
        {
            return dbAuxTables.GetAllParameters();
        }

        public int changeParametro(string idParametro, string value)
        {
            // Parameters can be changed by id here or by name below, both forwarding to the
            // aux-tables component.
            return dbAuxTables.changeParameters(idParametro, value);
        }
        public int changeParametroByName(string name, string value)
        {
            return dbAuxTables.changeParametersByName(name, value);
        }
        public int setParametroDefault(string idParametro)
        {
            // Resetting to the default is done by the component; this method only forwards the id.
            return dbAuxTables.setParametersDefault(idParametro);
        }

        public DataTable getAllProfiles(string filter)
        {
            return dbAuxTables.GetAllProfiles(filter);
        }

        public string addProfile(string name, string desc, string workType, string code, bool availableToAllDepartments, bool enabled)
        {
            // Returns the component's string result, unlike changeProfile below, which returns an
            // int.
            return dbAuxTables.addProfile(name, desc, workType, code, availableToAllDepartments, enabled);
        }

        public int changeProfile(string idProfile, string name, string description, string workType, string code, bool availableToAllDepartments, bool enabled)
        {
            return dbAuxTables.changeProfile(idProfile, name, description, workType, code, availableToAllDepartments, enabled);
        }
        public int UpdateProfileName(string idProfile, string name)
        {
            return dbAuxTables.UpdateProfileName(idProfile, name);
        }

        public int delProfile(string idProfile)
        {
            return dbAuxTables.delProfile(idProfile);
        }

        public string getProfileWorktype(string idProfile)
        {
            // Returns the work type of one profile as the component's string.
            return dbAuxTables.getProfileWorktype(idProfile);
        }

        public DataTable getAllReasons()
        {
            return dbAuxTables.GetAllReasons();
        }

        public DataTable getReasonsById(string idReason)
        {
            return dbAuxTables.GetReasonsById(idReason);
        }

        public DataTable getReasonsByCode(string code)
        {
            // Reasons can be looked up by id or by code, each returning a table.
            return dbAuxTables.GetReasonsByCode(code);
        }

        public string addReasons(string name, string description, string code, string backColor, string textColor,
            int minDuration, int maxDuration, bool workDays, bool calendarDays, bool needContingent, bool countAbsenteeism,
            bool discountFromExpectedHours, bool adjustFixedPeriod, bool separateFixedPeriod, bool discountFromPackageHours, bool addToEffectiveHours, bool discountFromVacations,
            bool countAsPresence, bool countToMealAllowance, bool discountFromSalary, bool justifiedAbsences, bool discountMealAllowance, bool countBalanceReport, bool discountBalanceReport,
            bool countToEffectiveHours, bool discountFromCompensatoryBreak, bool isExported, bool discountFromVacationsNextYear, bool showInVacations, bool backColorYellowExportGerhup,
            bool differentColorsWhenMovements, string backColorWhenMovements, string textColorWhenMovements, bool alertsWhenMovements, bool allowEditHours, bool standardReason,
            int numberOfApprovalsRequired, bool allSuperiorLevels, string customApprovalLevels, int minDurationMinutes, int maxDurationMinutes, bool groupOnExport, bool exportedInDays, string abbreviation,
            bool deleteVacationDay, bool mandatoryAddJustificationDocument, bool absenceTimeIsAddedToTheEffectiveHoursColumn, bool addAbsencesOnHolidaysIfHaveSchedule, bool countAsDayOff)
        {
            // Every argument is forwarded positionally, and most are bools, so two swapped
            // arguments still compile; the order must match dbAuxTables.addReasons exactly.
            return dbAuxTables.addReasons(name, description, code, backColor, textColor, minDuration, maxDuration, workDays, calendarDays, needContingent,
                countAbsenteeism, discountFromExpectedHours, adjustFixedPeriod, separateFixedPeriod, discountFromPackageHours, addToEffectiveHours, discountFromVacations,
                countAsPresence, countToMealAllowance, discountFromSalary, justifiedAbsences, discountMealAllowance, countBalanceReport, discountBalanceReport, countToEffectiveHours,
                discountFromCompensatoryBreak, isExported, discountFromVacationsNextYear, showInVacations, backColorYellowExportGerhup, differentColorsWhenMovements, backColorWhenMovements, textColorWhenMovements,
                alertsWhenMovements, allowEditHours, standardReason, numberOfApprovalsRequired, allSuperiorLevels, customApprovalLevels, minDurationMinutes, maxDurationMinutes, groupOnExport, exportedInDays, abbreviation,
                deleteVacationDay, mandatoryAddJustificationDocument, absenceTimeIsAddedToTheEffectiveHoursColumn, addAbsencesOnHolidaysIfHaveSchedule, countAsDayOff);
        }
        #endregion

    }
}
