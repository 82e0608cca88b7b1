/*
 * Data access for client scrip additional margin. It lists client codes from CSAMMASTER for the
 * current firm, either in full or limited to a row count, and optionally filtered by search text.
 * It can check whether a single client exists, read a client's margin rows from CSAMUSED, load the
 * margin-type lookup, upload a file to a server, and run the USER_ACTION stored procedure. Queries
 * are SQL text with user values quoted through EscapeSqlText. Some run through the Enterprise
 * Library Database object; others run through `lib.Ld_Datatable` on the connection opened in the
 * constructor, which the lookup method closes.
 */
using ftpservertransfer;
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System.IO;

namespace DAL
{
    public partial class dalClientScripAdditionalMargin
    {
        #region private Values
        /// <summary>
        /// Database for the current user, used to build and run command objects; reassigned in
        /// ExProcCSAMusedMast.
        /// </summary>
        private Database LdCommandObj; 
        /// <summary>
        /// Holds the connection opened in the constructor, used by the Ld_Datatable queries and the
        /// file upload.
        /// </summary>
        private ldclasslibrary lib = null;
        private modUser CurrUser = null;
        string pcCmdtxt;
        /// <summary>
        /// Shared command field reused by several methods, each disposing it in its finally block.
        /// </summary>
        private DbCommand LdSqlCommand = null;
        #endregion

        /// <summary>
        /// The library connection is opened first, then the Database object is fetched for the
        /// stored user.
        /// </summary>
        public dalClientScripAdditionalMargin(modUser currUser)
        {
            lib = new ldclasslibrary();
            CurrUser = currUser;
            string Err = DBConnection.Initconnection(currUser, lib,"");
            LdCommandObj = DBHelper.GetDatabase (CurrUser);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL literal, for example
        /// O'NEIL becomes O''NEIL; null stays null and concatenates as empty text.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// With no record number, the plain list and a TOPNTH query built over it are combined by
        /// QueryCreator. With a number, FETCH FIRST limits the rows. Count is set to zero and not
        /// changed.
        /// </summary>
        public DataSet dalClientScriptAddMargin(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet lcdtTable = new DataSet ();
            StringBuilder lcInnerQuery = new StringBuilder();
            string pcCmdtxt1 = string.Empty;
            Count = 0;

            try
            {
                // The firm number is quoted here once and reused in the WHERE clause and the
                // NTH_VALUE call.
                string lcFirmNumber = string.Format("'{0}'", EscapeSqlText(CurrUser.FirmNumber));

                lcInnerQuery.Append (" SELECT CLIENTCODE AS CODE,");
                lcInnerQuery.Append (" SYSDATE       AS DATETIME,");   
                lcInnerQuery.Append (" ACMFIRMNO AS FIRMNUMBER,");         
                lcInnerQuery.Append (" SEGMENT      AS SEGMENT");
                lcInnerQuery.Append (" FROM CSAMMASTER WHERE FIRMNO="+ lcFirmNumber+"");
                lcInnerQuery.Append (" ORDER BY TRUNC(LEVELS),SEGMENT,CODE");
                lcInnerQuery.Append (" ");

                if (!vRecordnumber.HasValue)
                {
                    if (AllRecords == false)
                    {
                        lcInnerQuery.Append(" ");
                    };
                    // Both statements are passed to QueryCreator, and its output becomes the
                    // command text; the second wraps the first as subquery T1.
                    string[] pArrWhere = { lcInnerQuery.ToString(),"SELECT NTH_VALUE(T1.CODE,"+lcFirmNumber+") over (order by 1) AS TOPNTH FROM (" + lcInnerQuery.ToString() + ") T1"};

                    pcCmdtxt1 = DBHelper.QueryCreator(pArrWhere);
                   
                }
                else
                {
                    // For a record number of 50, " FETCH FIRST 50 ROWS ONLY " is appended after
                    // the ORDER BY, so the first 50 rows in sorted order are kept.
                    lcInnerQuery.Append(string.Format(@" FETCH FIRST {0} ROWS ONLY ", vRecordnumber));                
                    pcCmdtxt1 = lcInnerQuery.ToString();
                }

                LdSqlCommand = LdCommandObj.GetSqlStringCommand(pcCmdtxt1);
                // Both cursor parameters are added before execution; the search method adds the
                // same two.
                DBHelper.AddCursor(ref LdSqlCommand, "ly_CurInfo");
                DBHelper.AddCursor(ref LdSqlCommand, "ly_errcurVar");
                
                lcdtTable=LdCommandObj.ExecuteDataSet(LdSqlCommand);
            }
            finally
            {
                if (LdSqlCommand != null)
                    LdSqlCommand.Dispose();
            }
           
            return lcdtTable;            
        }

        /// <summary>
        /// A ViewState of "ClientGrid" filters segment-C clients whose code or name starts with the
        /// search text; any other value lists every client of the firm. In both branches
        /// ROWNUM&lt;=200 is applied before ORDER BY, so Oracle picks up to 200 rows first and then
        /// sorts them.
        /// </summary>
        public DataSet dalClientScriptAddMarginSearch(int? vRecordnumber, string tcSubString, string ViewState, out int Count)
        {
            DataSet lcdtTable = new DataSet();
            StringBuilder lcInnerQuery = new StringBuilder();
            string pcCmdtxt1 = string.Empty;
            Count = 0;

            try
            {
                string lcFirmNumber1 = string.Format("'{0}'", EscapeSqlText(CurrUser.FirmNumber));
                string lcSubString = EscapeSqlText(tcSubString);


                if (ViewState == "ClientGrid")
                { 
                lcInnerQuery.Append(" SELECT CLIENTCODE AS CODE,");
                lcInnerQuery.Append(" SYSDATE       AS DATETIME,");
                lcInnerQuery.Append(" ACMFIRMNO AS FIRMNUMBER,");
                lcInnerQuery.Append(" SEGMENT      AS SEGMENT");
                lcInnerQuery.Append(" FROM CSAMMASTER S ");
                // Prefix match: "AB" becomes LIKE 'AB%', an empty search text matches every row,
                // and a % or _ typed by the user still acts as a wildcard.
                lcInnerQuery.Append(" WHERE (CLIENTCODE LIKE '" + lcSubString + "%' OR CLIENTNAME LIKE '" + lcSubString + "%')");
                lcInnerQuery.Append(" AND FIRMNO=" + lcFirmNumber1 + "");
                 lcInnerQuery.Append(" AND SEGMENT='C'");
                lcInnerQuery.Append(" AND ROWNUM<=200");
                lcInnerQuery.Append(" ORDER BY SEGMENT,CODE");

                if (!vRecordnumber.HasValue)
                {
                string[] pArrWhere = { lcInnerQuery.ToString(), "SELECT NTH_VALUE(T1.CODE," + lcFirmNumber1 + ") over (order by 1) AS TOPNTH FROM (" + lcInnerQuery.ToString() + ") T1" };

                pcCmdtxt1 = DBHelper.QueryCreator(pArrWhere);

                }
                else
                {
                    // Combined with ROWNUM<=200, at most the smaller of the record number and 200
                    // rows come back.
                    lcInnerQuery.Append(string.Format(@" FETCH FIRST {0} ROWS ONLY ", vRecordnumber));
                    pcCmdtxt1 = lcInnerQuery.ToString();
                }

                }
                else
                {
                lcInnerQuery.Append(" SELECT CLIENTCODE AS CODE,");
                lcInnerQuery.Append(" SYSDATE       AS DATETIME,");
                lcInnerQuery.Append(" ACMFIRMNO AS FIRMNUMBER,");
                lcInnerQuery.Append(" SEGMENT      AS SEGMENT");
                lcInnerQuery.Append(" FROM CSAMMASTER WHERE FIRMNO=" + lcFirmNumber1 + "");
                lcInnerQuery.Append(" AND ROWNUM<=200");
                lcInnerQuery.Append(" ORDER BY SEGMENT,CODE");

                if (!vRecordnumber.HasValue)
                {
                    string[] pArrWhere = { lcInnerQuery.ToString(), "SELECT NTH_VALUE(T1.CODE," + lcFirmNumber1 + ") over (order by 1) AS TOPNTH FROM (" + lcInnerQuery.ToString() + ") T1" };

                    pcCmdtxt1 = DBHelper.QueryCreator(pArrWhere);

                }
                else
                {
                    lcInnerQuery.Append(string.Format(@" FETCH FIRST {0} ROWS ONLY ", vRecordnumber));
                    pcCmdtxt1 = lcInnerQuery.ToString();
                }
              
                }

                LdSqlCommand = LdCommandObj.GetSqlStringCommand(pcCmdtxt1);
                DBHelper.AddCursor(ref LdSqlCommand, "ly_CurInfo");
                DBHelper.AddCursor(ref LdSqlCommand, "ly_errcurVar");

                lcdtTable = LdCommandObj.ExecuteDataSet(LdSqlCommand);
            }
            finally
            {
                if (LdSqlCommand != null)
                    LdSqlCommand.Dispose();
            }

            return lcdtTable;            
        }

        /// <summary>
        /// Returns true when at least one CSAMMASTER row of the current firm has exactly this
        /// client code. Library errors are raised as exceptions.
        /// </summary>
        public bool dalClientScriptAddMarginClientCheck(string tcClientCode)
        {
            DataTable lcdtTable = new DataTable();
            StringBuilder lcQuery = new StringBuilder();
            bool lr_Result = false;
            string lcCmd = string.Empty;

            try
            {
                string lcFirmNumber = string.Format("'{0}'", EscapeSqlText(CurrUser.FirmNumber));


                lcQuery.Append(" SELECT CLIENTCODE AS CODE,");
                lcQuery.Append(" SYSDATE       AS DATETIME,");
                lcQuery.Append(" ACMFIRMNO AS FIRMNUMBER,");
                lcQuery.Append(" SEGMENT      AS SEGMENT");
                lcQuery.Append(" FROM CSAMMASTER WHERE FIRMNO=" + lcFirmNumber + "");
                // Exact, case-sensitive match on the quoted client code.
                lcQuery.Append(string.Format(" AND CLIENTCODE='{0}'", EscapeSqlText(tcClientCode)));
                lcCmd = lcQuery.ToString();

                LdSqlCommand = LdCommandObj.GetSqlStringCommand(lcCmd);
                // Runs through the library connection opened in the constructor, not through the
                // command built above.
                lcdtTable = lib.Ld_Datatable(lcCmd);

                if (ErrorHelper.HasError(lib.gcErrormessage))
                    throw new Exception(lib.gcErrormessage);

               if (lcdtTable.Rows.Count > 0)
                {            
                    lr_Result = true;
                
                }
                else
                {
                    lr_Result = false;
                } 
                         
                return lr_Result;
            }
            finally
            {
                if (LdSqlCommand != null)
                    LdSqlCommand.Dispose();
            }
            
        }

        /// <summary>
        /// Reads the distinct margin settings of one client from CSAMUSED. The firm number is
        /// supplied by the caller rather than taken from the current user.
        /// </summary>
        public DataSet dalClientScriptMarginGrid(string ClientCode, string FirmNumber)
        {
            DataSet lcds = new DataSet();
            DbCommand lcLdSqlCommand = null;
            StringBuilder lcQuery = new StringBuilder();
            string pcLdCmdTxt = string.Empty;

            try
            {
                lcQuery.Append(" SELECT DISTINCT SEGMENT AS SEGMENT, EXCH AS EXCH, EXCHSUBTYPE AS EXCHSUBTYPE, INSTRUMENT AS INSTRUMENT, SYMBOL AS SYMBOL,");
                lcQuery.Append(" CONTRACTDATE AS EXPIRYDATE, OPTIONTYPE AS OPTIONTYPE, STRIKEPRICE AS STRIKEPRICE, ADDMARGIN AS MARGINTYPE, ATMBRACKET AS ATMBRACKET,");
                // A null, 'n' or 'N' ledger PAN flag becomes '0'; any other value becomes '1'.
                lcQuery.Append(" CASE WHEN UPPER(NVL(LEDGERPANFLAG, 'N')) = 'N' THEN '0' ELSE '1' END AS LEDGERPANFLAG");
                // The stored code is upper-cased but the argument is not, so a caller passing
                // "abc" matches nothing, while "ABC" matches stored "abc" or "ABC".
                lcQuery.Append(" FROM CSAMUSED WHERE UPPER(CLIENTCODE)='" + EscapeSqlText(ClientCode) + "'" + " AND FIRMNO= '" + EscapeSqlText(FirmNumber) + "'");


                pcLdCmdTxt = lcQuery.ToString();

                lcLdSqlCommand = LdCommandObj.GetSqlStringCommand(pcLdCmdTxt);
                DBHelper.AddCursor(ref lcLdSqlCommand, "ly_CurInfo");

                lcds = LdCommandObj.ExecuteDataSet(lcLdSqlCommand);
            }
            finally
            {
                if (lcLdSqlCommand != null)
                    lcLdSqlCommand.Dispose();
            }
            return lcds;
        }

        /// <summary>
        /// Loads the margin types for the library's firm number as CODE/DISPLAY pairs, ordered by
        /// margin type.
        /// </summary>
        public DataTable dalClientScriptMarginLookup()
        {
            DataTable lcDataTable = new DataTable();
            StringBuilder lcQuery = new StringBuilder();
            string pcLdCmdTxt = string.Empty;

            try
            {
                lcQuery.Append(" SELECT MARGINTYPE AS CODE, MARGINCAPTION AS DISPLAY");
                lcQuery.Append(" FROM LD_ADDITIONALMARGIN ");
                lcQuery.Append(" WHERE FIRMNO ='"+EscapeSqlText(lib.gcFirmnumber)+"'");
                lcQuery.Append(" ORDER BY MARGINTYPE");

                pcLdCmdTxt = lcQuery.ToString();

                lcDataTable = lib.Ld_Datatable(pcLdCmdTxt);

                if (ErrorHelper.HasError(lib.gcErrormessage))
                    throw new Exception(lib.gcErrormessage);

                return lcDataTable;
            }
            finally
            {
                // Closes the library connection after the read, whether or not it succeeded.
                DBConnection.Kill(lib);
            }
            
        }

        /// <summary>
        /// Uploads the source file through the ftpservertransfer helper using the library object,
        /// then checks the library's error text.
        /// </summary>
        public void dalCSAMUploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {

                // Save File to FTP
                WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, lib);

                string errMsg = lib.gcErrormessage;
                if (ErrorHelper.HasError(errMsg))
                    throw new Exception(errMsg);


            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception and its stack trace are not
                // attached.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Logs the activity under program id 2090, then calls the package procedure with three
        /// string inputs. It returns "ProcessSuccess", or the exception message, instead of
        /// throwing.
        /// </summary>
        public string ExProcCSAMusedMast(EquateProcParameters vGetProcsCSAMParam)
        {
            string s_Result = null;
            // The Database object is fetched again for the current user before each run.
            LdCommandObj = DBHelper.GetDatabase(CurrUser);

            try
            {
                // Case-sensitive: "ADD" and "EDIT" select their own names; anything else,
                // including "add" or null, selects ld_CSAM_Replacing_Master.
                string lcUserAction = (vGetProcsCSAMParam.icUserAction == "ADD" ? "ld_CSAM_Addission_Billing" 
                    : (vGetProcsCSAMParam.icUserAction == "EDIT") ? "ld_CSAM_Edition_Billing" 
                    : "ld_CSAM_Replacing_Master");

                const int lnProgramID = 2090;
                string lcActivityDescription = "  :  " + lcUserAction;

                dalLDClassLibrary dObj = new dalLDClassLibrary(CurrUser);


                dObj.OptionHistory("ACTIVITY", lcActivityDescription, lnProgramID, "Finish", string.Empty, "", 0, true);
                

                LdSqlCommand = LdCommandObj.GetStoredProcCommand("ld_CSAM_Additional_Margin.USER_ACTION");


                LdCommandObj.AddInParameter(LdSqlCommand, "icUserAction", DbType.String, vGetProcsCSAMParam.icUserAction);
                LdCommandObj.AddInParameter(LdSqlCommand, "icFileDirectory", DbType.String, vGetProcsCSAMParam.icFileDirectory);
                LdCommandObj.AddInParameter(LdSqlCommand, "icCSAMUsedFile", DbType.String, vGetProcsCSAMParam.icCSAMUsedFile);//FileName

                
                // The affected-row count is not examined; success means only that no exception was
                // raised.
                int Result = LdCommandObj.ExecuteNonQuery(LdSqlCommand);
                s_Result = "ProcessSuccess";
                

            }
            catch (Exception ex)
            {
                // Any failure, including one from the activity log call, comes back as message
                // text, so callers must compare the result with "ProcessSuccess".
                s_Result = ex.Message;
                
            }
            finally
            {
                if (LdSqlCommand != null)
                    LdSqlCommand.Dispose();
            }

            return s_Result;
        }

    }
}
