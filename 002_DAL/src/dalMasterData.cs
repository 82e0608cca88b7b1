/*
 * Loads client master, grid, country, multi-firm and dummy-grid tables through MasterCreation, and
 * counts a firm's clients with direct Oracle queries. The constructor sets up one Ldcommon helper
 * through DBConnection.Initconnection. Every MasterCreation-based method passes that helper in and
 * then calls DBConnection.Kill on it in a finally block, whether or not the load threw.
 * getTotalCount instead builds OracleDataAdapters on the helper's gcConn with the user's firm
 * bound, and it writes an entry through WriteToErrorLog before and after its queries.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Text;
using Oracle.ManagedDataAccess.Client;


namespace DAL
{

    public class dalMasterData : DalDispose
    {

        /// <summary>
        /// Resolved from DBHelper.GetDatabase at construction, so each instance is bound to the
        /// database of the user it was created for.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dBInstance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj = null;

        Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Receives the helper's gcErrormessage in MasterDataCreation and MasterMultiFirm. It is
        /// kept on the instance and never thrown.
        /// </summary>
        string lcErrormessage;

        /// <summary>
        /// A single helper per instance, shared by every method. MasterCreation works through it,
        /// and getTotalCount stores its adapters on it and uses its gcConn.
        /// </summary>
        Ldcommon.ldclasslibrary LdCommonObj = null;

        /// <summary>
        /// The user must be stored first, because both GetDatabase and Initconnection read
        /// CurrUserObj.
        /// </summary>
        public dalMasterData(Model.modUser vCurrUserObj)
        {
            LdCommonObj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            dBInstance = DBHelper.GetDatabase(CurrUserObj);
            string logkey = DBConnection.Initconnection(CurrUserObj, LdCommonObj, "");

        }

        /// <summary>
        /// Returns getMasterData's table for tcClientCode, or null when that call gives null. The
        /// empty DataTable created first is always replaced by the result.
        /// </summary>
        public DataTable MasterDataCreation(string tcClientCode)
        {
            DataTable myTable = null;
            try
            {
                myTable = new DataTable();
                MasterCreation clsMaster = new MasterCreation();
                myTable = clsMaster.getMasterData(tcClientCode, LdCommonObj);
                // Captures the error text inside the try, before Kill runs in the finally block.
                lcErrormessage = LdCommonObj.gcErrormessage;
                if (myTable == null)
                {
                    return null;
                }

                else
                {
                    return myTable;
                }

            }
            finally
            {

                // Kill runs on every exit, including when getMasterData throws. That exception is
                // not caught here and still reaches the caller.
                DBConnection.Kill(LdCommonObj);
            }



        }

        /// <summary>
        /// Follows the same pattern for grid data, but does not copy the helper's error text, so
        /// lcErrormessage keeps whatever value it had before.
        /// </summary>
        public DataTable MasterGridData(string tcClientCode)
        {
            DataTable myTable = null;
            try
            {
                myTable = new DataTable();
                MasterCreation clsMaster = new MasterCreation();
                myTable = clsMaster.getGridMasterData(tcClientCode, LdCommonObj);
                if (myTable == null)
                {
                    return null;
                }

                else
                {
                    return myTable;
                }
            }
            finally
            {
                DBConnection.Kill(LdCommonObj);
            }


        }

        /// <summary>
        /// Country details need no client code; the helper is still passed to Kill afterwards.
        /// </summary>
        public DataTable MasterCountryData()
        {
            DataTable myTable = null;
            try
            {
                myTable = new DataTable();
                MasterCreation clsMaster = new MasterCreation();
                myTable = clsMaster.getCountryDetails(LdCommonObj);
                if (myTable == null)
                    return null;
                else
                    return myTable;
            }
            finally
            {
                DBConnection.Kill(LdCommonObj);
            }


        }
        /// <summary>
        /// Follows the MasterDataCreation pattern for multi-firm data, including copying the error
        /// text before Kill.
        /// </summary>
        public DataTable MasterMultiFirm(string tcClientCode)
        {
            DataTable myTable = null;
            try
            {
                myTable = new DataTable();
                MasterCreation clsMaster = new MasterCreation();
                myTable = clsMaster.getMultiFirmData(tcClientCode, LdCommonObj);
                lcErrormessage = LdCommonObj.gcErrormessage;
                if (myTable == null)
                {
                    return null;
                }

                else
                {
                    return myTable;
                }

            }
            finally
            {

                DBConnection.Kill(LdCommonObj);
            }



        }

        /// <summary>
        /// Loads the dummy grid with the same Kill-in-finally cleanup and no error-text copy.
        /// </summary>
        public DataTable MasterDummyGridData()
        {
            DataTable myTable = null;
            try
            {
                myTable = new DataTable();
                MasterCreation clsMaster = new MasterCreation();
                myTable = clsMaster.getDummyGrid(LdCommonObj);
                if (myTable == null)
                    return null;
                else
                    return myTable;
            }
            finally
            {
                DBConnection.Kill(LdCommonObj);
            }


        }



        /// <summary>
        /// Returns a DataSet whose tables each come from a COUNT(*) over TH_CLIENT for the user's
        /// firm, excluding client codes equal to or starting with JUMMYTEST. With CurrentRecord
        /// null, it fills two tables from identical count text, and AllRecords changes nothing
        /// because only an empty string is appended when it is false. With a value it fills one
        /// table.
        /// </summary>
        public DataSet getTotalCount(int? CurrentRecord,bool AllRecords)
        {
            DateTime lcDate;
            string lcHeader = string.Empty;
            StringBuilder loSql = new StringBuilder();
            DbCommand moDBCommand = null;
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                 lcDate = DateTime.Today;
                  // Writes a log entry that holds only today's date; all other fields are empty.
                  // The same entry is written again after the queries.
                  WriteToErrorLog(lcDate.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);

                dalLDClassLibrary obillrptdal = new dalLDClassLibrary(CurrUserObj);
                // Records an OptionHistory entry through a dalLDClassLibrary built for the same
                // user, before any query runs.
                obillrptdal.OptionHistory("AllClientList", 5, "-1");
                loSql.Append("SELECT COUNT(*) AS TOTALCOUNT");
                loSql.Append(" FROM TH_CLIENT WHERE FIRMNO = :FIRMNO AND CLIENTCODE NOT LIKE 'JUMMYTEST%' AND CLIENTCODE <> 'JUMMYTEST'");
                if (!CurrentRecord.HasValue)
                {
                    if (!AllRecords)
                    {
                        loSql.Append(string.Empty);
                    }
                    // Each adapter is stored on LdCommonObj.moDataadapter, so after the call the
                    // helper holds the last adapter used.
                    LdCommonObj.moDataadapter = GetFirmAdapter(loSql.ToString());
                   
                    // DataAdapter.Fill opens gcConn if it is closed and closes it again
                    // afterwards, so no explicit open is needed.
                    int recordsAffected = LdCommonObj.moDataadapter.Fill(dt);
                    ds.Tables.Add(dt);

                    lcHeader = "SELECT COUNT(*) AS TOTALCOUNT FROM TH_CLIENT WHERE FIRMNO = :FIRMNO AND CLIENTCODE NOT LIKE 'JUMMYTEST%' AND CLIENTCODE <> 'JUMMYTEST'";

                    LdCommonObj.moDataadapter = GetFirmAdapter(lcHeader);
                    dt = new DataTable();
                    int recordsAffecteds = LdCommonObj.moDataadapter.Fill(dt);
                    ds.Tables.Add(dt);
                }
                else
                {
                    
                    // Appends the offset as literal text. For example, CurrentRecord 20 gives
                    // "...<> 'JUMMYTEST'  OFFSET 20 ROWS".
                    loSql.Append("  OFFSET " + CurrentRecord.ToString() + " ROWS");
                    LdCommonObj.moDataadapter = GetFirmAdapter(loSql.ToString());

                    int recordsAffected = LdCommonObj.moDataadapter.Fill(dt);
                    ds.Tables.Add(dt);
                }
                lcDate = DateTime.Today;
                WriteToErrorLog(lcDate.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
            }
            finally
            {
                if (moDBCommand != null)
                    moDBCommand.Dispose();
            }
            return ds;
        }

        private OracleDataAdapter GetFirmAdapter(string tcSql)
        {
            // Every SQL string passed in must contain the :FIRMNO placeholder. It is the only bind
            // variable, so OracleCommand's default positional binding still matches it to this
            // parameter.
            OracleDataAdapter loAdapter = new OracleDataAdapter(tcSql, LdCommonObj.gcConn);
            loAdapter.SelectCommand.Parameters.Add("FIRMNO", CurrUserObj.FirmNumber);
            return loAdapter;
        }

        /// <summary>
        /// Appends one block to LogFiles/Error.Txt under the application base directory. The block
        /// holds the given client code, title, message and stack trace, then machine and process
        /// details and the current time, and ends with a separator line. Exceptions from this file
        /// work are caught here and the streams are closed, so they never reach the caller.
        /// </summary>
        public void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode)
        {

            //Variable declaration
            System.IO.FileStream lobjFileStream = null;
            System.IO.StreamWriter lobjStreamWriter = null;

            try
            {
                //Get the Directory

                string lsPath = AppDomain.CurrentDomain.BaseDirectory.ToString();

                // Joins the path without a separator, which relies on BaseDirectory ending in a
                // path separator.
                if (!System.IO.Directory.Exists(lsPath + "LogFiles"))
                {
                    System.IO.DirectoryInfo dir = System.IO.Directory.CreateDirectory(lsPath + "LogFiles");
                }

                // Check if the error file is already created or not, if not, then create it
                System.IO.FileStream lobjFileStreamA = new System.IO.FileStream(lsPath + @"LogFiles/Error.Txt", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                // Opening with OpenOrCreate and closing straight away only makes sure the file
                // exists before the append stream below opens it.
                System.IO.StreamWriter lobjStreamWriterA = new System.IO.StreamWriter(lobjFileStreamA);

                lobjStreamWriterA.Close();
                lobjFileStreamA.Close();

                // Create objects with Write access and create Stream of Writer
                string gcUserName = Environment.MachineName;
                int gnProcessorCount = Environment.ProcessorCount;
                string cOSVersion = Environment.OSVersion.ToString();
                long gnWorkingSet = Environment.WorkingSet;
                bool b = Environment.HasShutdownStarted;
                string gcLogonUser = Environment.UserName;
                // Append mode starts writing at the end of the file, so earlier entries are kept.
                // .NET accepts Append only with FileAccess.Write, which is what is used here.
                lobjFileStream = new System.IO.FileStream(lsPath + @"LogFiles/Error.Txt", System.IO.FileMode.Append, System.IO.FileAccess.Write);
                lobjStreamWriter = new System.IO.StreamWriter(lobjFileStream);
                lobjStreamWriter.WriteLine(System.Environment.NewLine);
                lobjStreamWriter.WriteLine("Client Code : " + tcClientcode);
                lobjStreamWriter.WriteLine("Error Title   : " + tcTitle);
                lobjStreamWriter.WriteLine(" Error Message  : " + tcMessage);
                lobjStreamWriter.WriteLine("Stack Trace : " + tcStkTrace);
                lobjStreamWriter.WriteLine("Machine Name: " + gcUserName);
                lobjStreamWriter.WriteLine("Processor Count : " + gnProcessorCount.ToString());
                lobjStreamWriter.WriteLine("OSVersion : " + cOSVersion);
                lobjStreamWriter.WriteLine("Working Set  : " + gnWorkingSet.ToString());
                lobjStreamWriter.WriteLine("Shutdown Started : " + (b ? "Yes" : "No"));
                lobjStreamWriter.WriteLine("Logon User : " + gcLogonUser);
                lobjStreamWriter.WriteLine("Date & Time : " + System.DateTime.Now.ToString());

                lobjStreamWriter.WriteLine(System.Environment.NewLine);
                lobjStreamWriter.WriteLine("==========================================================");


                lobjStreamWriter.Close();
                lobjFileStream.Close();
            }
            catch (Exception Ex)
            {
                int lnLineNumber = 0;
                //checking whether stack trace contains .cs file details 
                if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, ".cs"))
                {
                    //cheking index of .cs is greater than zero or not.
                    if (System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, ".cs").Index > 0)
                    {
                        int.TryParse(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(".cs", 0) + 6), out lnLineNumber);
                    }

                }


                //Dispose the object
                if (lobjStreamWriter != null)
                {
                    // Closing the writer also closes the stream it wraps. The separate close below
                    // covers a failure that happened before the writer existed.
                    lobjStreamWriter.Close();
                }
                if (lobjFileStream != null)
                {
                    lobjFileStream.Close();
                }
            }
        }
    }

}
