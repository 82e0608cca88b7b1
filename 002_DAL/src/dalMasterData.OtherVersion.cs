/*
 * Reads client master data for the current user's firm through an Oracle connection helper, and
 * writes plain-text log blocks under the application folder. The constructor sets up one
 * connection helper per instance. Each master-data method passes that helper to a MasterCreation
 * fetch, then hands it to DBConnection.Kill in a finally block. getTotalCount runs its own SQL
 * through the same helper's connection and adapter. It returns either a first page with a total
 * count or every row past a given offset, and logs a timestamp before and after through
 * WriteToErrorLog.
 */
using System;
using System.IO;
using oledb = System.Data.OleDb;
using System.Data.OleDb;
using System.Data.Common;
using System.Data;
using System.ServiceModel;
using sqldb = System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Data.Odbc;
using odp = Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using LDDataBaseHelper;

namespace DAL
{
    public class dalMasterData
    {
        #region Variables

        /// <summary>
        /// Database resolved for the current user by DBHelper in the constructor.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database database;
        /// <summary>
        /// Holds the helper's error text after the fetches that copy it (MasterDataCreation and
        /// MasterMultiFirm).
        /// </summary>
        string gcErroMessage = string.Empty;

        /// <summary>
        /// Supplies FirmNumber, which getTotalCount uses as the schema prefix for sys$client.
        /// </summary>
        Model.modUser CurrUserObj;

        /// <summary>
        /// Shared connection helper: getTotalCount uses its gcConn and moDataadapter, and every
        /// Master* method passes it to MasterCreation and then to DBConnection.Kill.
        /// </summary>
        Ldcommon.ldclasslibrary objInitConnect = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters: the helper is created before Initconnection runs, because Initconnection
        /// works on it for the current user.
        /// </summary>
        public dalMasterData(Model.modUser vCurrUserObj)
        {
            objInitConnect = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);
            // Prepares objInitConnect's connection, which every query method on this instance
            // relies on.
            string vcInitConFun = DBConnection.Initconnection(CurrUserObj, objInitConnect, "");
        }

        #endregion

        #region "Master Creation"
        /// <summary>
        /// Fetches master data for one client code and records any error text the helper reports.
        /// </summary>
        public DataTable MasterDataCreation(string tcClientCode)
        {

            DataTable dt = null;

            try
            {
                dt = new DataTable();
                MasterCreation obj = new MasterCreation();
                dt = obj.getMasterData(tcClientCode, objInitConnect);
                // Copied straight after the fetch, so gcErroMessage reflects this call's outcome
                // before Kill runs.
                gcErroMessage = objInitConnect.gcErrormessage;

                if (dt == null)
                    return null;
                else
                    return dt;
            }
            finally
            {
                // Runs whether the fetch returns or throws, so the helper is always passed to Kill
                // once this call ends.
                DBConnection.Kill(objInitConnect);
            }


        }

        /// <summary>
        /// Same fetch-then-Kill pattern as MasterDataCreation, but for grid data, and without
        /// copying the error text.
        /// </summary>
        public DataTable MasterGridData(string tcClientCode)
        {
            DataTable dt = null;

            try
            {
                dt = new DataTable();
                MasterCreation obj = new MasterCreation();
                dt = obj.getGridMasterData(tcClientCode, objInitConnect);

                if (dt == null)
                    return null;
                else
                    return dt;
            }
            finally
            {
                DBConnection.Kill(objInitConnect);
            }
        }

        /// <summary>
        /// Country list for the connection's firm; takes no client code.
        /// </summary>
        public DataTable MasterCountryData()
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                MasterCreation obj = new MasterCreation();
                dt = obj.getCountryDetails(objInitConnect);

                if (dt == null)
                    return null;
                else
                    return dt;
            }
            finally
            {
                DBConnection.Kill(objInitConnect);
            }
        }

        /// <summary>
        /// Multi-firm data for one client code, keeping the helper's error text as
        /// MasterDataCreation does.
        /// </summary>
        public DataTable MasterMultiFirm(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                MasterCreation obj = new MasterCreation();
                dt = obj.getMultiFirmData(tcClientCode, objInitConnect);
                gcErroMessage = objInitConnect.gcErrormessage;

                if (dt == null)
                    return null;
                else
                    return dt;
            }
            finally
            {
                DBConnection.Kill(objInitConnect);
            }
        }

        /// <summary>
        /// Grid data from getDummyGrid, with no client filter.
        /// </summary>
        public DataTable MasterDummyGridData()
        {
            DataTable dt = null;

            try
            {
                dt = new DataTable();
                MasterCreation obj = new MasterCreation();
                dt = obj.getDummyGrid(objInitConnect);

                if (dt == null)
                    return null;
                else
                    return dt;
            }
            finally
            {
                DBConnection.Kill(objInitConnect);
            }


        }

        #endregion

        /// <summary>
        /// Returns clients of the user's firm whose code has no matching FILENAMES row in
        /// rpt_da_file. With CurrentRecord null, table 0 holds the rows, capped at 1000 unless
        /// AllRecords is true, and table 1 holds the count. Otherwise the single table holds every
        /// matching row after position CurrentRecord.
        /// </summary>
        public System.Data.DataSet getTotalCount(int? CurrentRecord, bool AllRecords)
        {

            

            string vcString = string.Empty;
            StringBuilder vcsql = new StringBuilder();
            DbCommand vcommand = null;
            DataSet vdset;
            DataTable vdtable = new DataTable();
            try
            {
                vdset = new DataSet();
                vdtable = new DataTable();

                DateTime vdt = DateTime.Today;
                
                #region Create Error Log File
                // DateTime.Today has no time part, so the "g" format logs the date with a midnight
                // time, passed as the message.
                this.WriteToErrorLog(vdt.ToString("g"), "", "", "", "");
                #endregion


             

                #region Insert into UserLog report
                dalLDClassLibrary vdalclassobj = new dalLDClassLibrary(CurrUserObj);
               
                    // Records a "Report Extraction" entry in the option history before the queries
                    // run.
                    vdalclassobj.OptionHistory("Report Extraction", 5, "");
               

                #endregion

                #region Table
                vcsql.Append("SELECT ");
                vcsql.Append("  a.NAME as \"Name\"");
                vcsql.Append(",a.CODE as \"Code\"");
                vcsql.Append(",a.TYPENUMBER as \"Typenumber\"");
                vcsql.Append(",a.FIRMID  as \"FirmId\"");
                vcsql.Append(",a.CURRENCYID as \"Currencyid\"");
                vcsql.Append(",a.CA_NO as \"CaNo\"");
                vcsql.Append(",a.HISTORYID as \"Historyid\"");
                vcsql.Append(",a.COUNTRYID  as \"Countryid\"");
                vcsql.Append(",a.JOINTID as \"Jointid\"");
                vcsql.Append(",a.METHODID as \"Methodid\"");
                vcsql.Append("FROM ");
                // The firm number picks the schema, so each firm reads its own sys$client table.
                vcsql.Append(CurrUserObj.FirmNumber + ".sys$client a ");
                vcsql.Append("WHERE ");
                // Keeps only clients whose code does not appear as a FILENAMES value in
                // rpt_da_file.
                vcsql.Append("NOT EXISTS ");
                vcsql.Append("(SELECT * FROM ");
                vcsql.Append("rpt_da_file ");
                vcsql.Append("WHERE  FILENAMES=a.code )");
                // A null offset means the first page plus a total count; a value means the
                // remaining rows from that offset on.
                if (!CurrentRecord.HasValue)
                {
                    if (!AllRecords)
                    {
                        // Limits the first page to 1000 rows unless the caller asks for all
                        // records.
                        vcsql.Append(" AND ROWNUM <=1000");
                    }
                    objInitConnect.moDataadapter = new odp.OracleDataAdapter(vcsql.ToString(),objInitConnect.gcConn);
                    objInitConnect.moDataadapter.Fill(vdtable);
                    vdset.Tables.Add(vdtable);

                    String Sql;

                    // Uses the same filter without the ROWNUM cap, so the count covers every
                    // matching client even when the page was cut at 1000.
                    Sql = "SELECT count(name) FROM "+ CurrUserObj.FirmNumber + ".sys$client a WHERE NOT EXISTS (SELECT * FROM rpt_da_file  WHERE  FILENAMES = a.code)" ;


                    objInitConnect.moDataadapter = new odp.OracleDataAdapter(Sql, objInitConnect.gcConn);
                    vdtable = new DataTable();
                    int lsincount = objInitConnect.moDataadapter.Fill(vdtable);
                    vdset.Tables.Add(vdtable);
                }
                else
                {
                    // Numbers the inner result with ROWNUM and selects the original columns by
                    // their quoted aliases, so the extra rnum column is left out.
                    vcsql.Insert(0, "SELECT \"Name\",\"Code\",\"Typenumber\",\"FirmId\",\"Currencyid\",\"CaNo\",\"Historyid\",\"Countryid\",\"Jointid\",\"Methodid\" FROM (SELECT b.*, ROWNUM AS rnum FROM (");
                    // Example: CurrentRecord = 1000 yields rows 1001 onward with no upper limit.
                    // AllRecords has no effect on this path.
                    vcsql.Append(") b) WHERE rnum > " + CurrentRecord);
                    objInitConnect.moDataadapter = new odp.OracleDataAdapter(vcsql.ToString(), objInitConnect.gcConn);
                    int vDataCount = objInitConnect.moDataadapter.Fill(vdtable);
                    vdset.Tables.Add(vdtable);
                }
                // Second timestamp marks the end of the extraction in the same log file.
                vdt = DateTime.Today;
                this.WriteToErrorLog(vdt.ToString("g"), "", "", "", "");
                #endregion
            }
            finally
            {
                if ((vcommand != null)) { vcommand.Dispose(); }
            }
            return vdset;
        }



        /// <summary>
        /// Appends a block to log\errorlog\errorlog.txt under the application base directory,
        /// holding the given fields plus details about the machine and process. Any exception is
        /// caught here and not rethrown.
        /// </summary>
        public void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode)
        {

            FileStream objFilestream = null;
            StreamWriter objStreamWriter = null;
            string lcString;

            try
            {
                lcString = AppDomain.CurrentDomain.BaseDirectory.ToString();

                // Creates the log folder on first use so that opening the file does not fail.
                if (!Directory.Exists(lcString + @"log\errorlog"))
                {
                    DirectoryInfo diErrlogdirinfo = Directory.CreateDirectory(lcString + @"log\errorlog");
                }
                // Opening with OpenOrCreate and closing at once makes sure the file exists before
                // the append below.
                FileStream objFilestream1 = new FileStream(lcString + @"\log\errorlog\errorlog.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite);
                StreamWriter objStreamWriter1 = new StreamWriter(objFilestream1);
                objStreamWriter1.Close();
                objFilestream1.Close();

                string lcMachineString = Environment.MachineName;
                int vlnProcesscount = Environment.ProcessorCount;
                string vlcOSString = Environment.OSVersion.ToString();
                long vllnWordset = Environment.WorkingSet;
                bool vllShutdown = Environment.HasShutdownStarted;
                string vlcUserName = Environment.UserName;

                // Append mode adds each block to the end of the file and keeps earlier entries.
                objFilestream = new FileStream(lcString + @"\log\errorlog\errorlog.txt", FileMode.Append, FileAccess.Write);
                objStreamWriter = new StreamWriter(objFilestream);

                objStreamWriter.WriteLine("Error in the Web Application ");
                objStreamWriter.WriteLine("Client Code           :" + tcClientcode);
                objStreamWriter.WriteLine("Title                 :" + tcTitle);
                objStreamWriter.WriteLine("Message               :" + tcMessage);
                objStreamWriter.WriteLine("StackTrace            :" + tcStkTrace);

                objStreamWriter.WriteLine("Machine Name          :" + lcMachineString);
                objStreamWriter.WriteLine("Processor count       :" + vlnProcesscount);
                objStreamWriter.WriteLine("OS Version            :" + vlcOSString);
                objStreamWriter.WriteLine("Work set              :" + vllnWordset);
                objStreamWriter.WriteLine("Shutdown              :" + (vllShutdown ? "Yes" : "No"));
                objStreamWriter.WriteLine("User name             :" + vlcUserName);
                // Uses DateTime.Now, so this line carries the actual time, unlike the date-only
                // stamps from getTotalCount.
                objStreamWriter.WriteLine("Exception at Time     :" + DateTime.Now.ToString());
                objStreamWriter.WriteLine("");
                objStreamWriter.WriteLine("------------------");
                objStreamWriter.Close();
                objFilestream.Close();
            }
            catch (System.Exception ex)
            {
                int lnLineno = 0;

                // Looks for a ":line N" marker in the stack trace and reads the text after the
                // first ":line " as the line number.
                if (Regex.IsMatch(ex.StackTrace, @":line [0-9]+"))
                {
                    if ((Regex.Match(ex.StackTrace, @":line [0-9]+").Index > 0))
                    {
                        lnLineno = Convert.ToInt32(ex.StackTrace.Substring((ex.StackTrace.IndexOf(@":line ", 0) + 6)));
                    }
                }
                // Closes whichever of the writer and stream were opened before the failure.
                if (objStreamWriter != null)
                {
                    objStreamWriter.Close();
                }
                if (objFilestream != null)
                {
                    objFilestream.Close();
                }
            }
        }

   


    }
}
