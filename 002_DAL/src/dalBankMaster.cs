/*
 * Builds and runs SQL against the BANKMASTER table for the current user's firm: it lists
 * two-character code prefixes, fetches rows for printing and searching, and saves a bank through
 * insert, update or check stored procedures. The constructor takes the user object, and both the
 * Enterprise Library Database and the DBConnection setup come from it, so every query is scoped by
 * that user's FirmNumber. Read methods build SQL text, run it with ExecuteDataSet and dispose the
 * command in finally. SetBankMaster writes an option-history entry first and then picks a stored
 * procedure by UserAction. getBankDOSDetails stores its filter in the static str, which
 * getBankDetailsPrinting appends later, so the DOS call has to run first.
 */
#region Using Derectives
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using Model;
using System.Data.SqlClient;
using System.Data.Common;
using Ldcommon;
#endregion Using Derectives

namespace DAL
{
  public partial class dalBankMaster
 {

        #region Global Variable declaration;
        /// <summary>
        /// Database obtained from DBHelper for the current user; every method builds its command
        /// from it, so it must be set before any query runs.
        /// </summary>
        private Database dbObject; //Sql DataBase.
        /// <summary>
        /// Static, so one value is shared by every instance and thread. getBankDOSDetails writes it
        /// and getBankDetailsPrinting appends it verbatim after the firm filter.
        /// </summary>
        public static string str;
        private modUser _CurrUserObj;
        /// <summary>
        /// Library instance handed to DBConnection.Initconnection in the constructor together with
        /// the user.
        /// </summary>
        private Ldcommon.ldclasslibrary dbms = null;

        #endregion

        #region CONSTRUCTOR.
        /// <summary>
        /// Order matters here: CurrUserObj is assigned first because both DBHelper.GetDatabase and
        /// DBConnection.Initconnection read it.
        /// </summary>
        public dalBankMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            dbObject = DBHelper.GetDatabase(CurrUserObj);
            dbms = new Ldcommon.ldclasslibrary();
            string tmpCon = DBConnection.Initconnection(CurrUserObj, dbms, "");
        }
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion CONSTRUCTOR.

        #region BankMaster Save Function

        /// <summary>
        /// Returns the distinct first two characters of OOWNCODE as column NotesPrefix, grouped so
        /// each prefix appears once. AllRecords chooses between a firm-wide list and a
        /// HAVING-filtered form, where RecordNum picks either the ordered list or the group
        /// matching one prefix.
        /// </summary>
        public DataSet GetNotesPrefix(int? RecordNum, Boolean AllRecords, out int Count)
        {
            DataSet retDataSet = new DataSet();
            DbCommand dbCommand = null;
            Count = 0;

            string strSQL = string.Empty;
            strSQL = "SELECT ";
            strSQL = strSQL + "TOP" + " ";
            strSQL = strSQL + " (100) PERCENT LEFT(A.OOWNCODE,2) AS NotesPrefix ";
            strSQL = strSQL + "FROM BANKMASTER A ";
            strSQL = strSQL + "GROUP BY ";
            strSQL = strSQL + "LEFT(A.OOWNCODE,2) ";

            // With AllRecords false and RecordNum null, a HAVING clause on firm and Financialyear
            // is added and the text is passed through QueryCreator with an ORDER BY. With a
            // RecordNum, the prefix is compared to that number and no ordering part is added.
            if (AllRecords==false)
            {
                if (RecordNum == null)
                {
                    strSQL = strSQL + "HAVING Firmnumber=" + CurrUserObj.FirmNumber + " " + "AND Financialyear=" + 1;
                    string[] f = { strSQL, " Order By NotesPrefix " };
                    strSQL = DBHelper.QueryCreator(f);
                }
                else
                {
                    // The number is concatenated without quotes. For RecordNum 12 the clause ends
                    // "AND LEFT(A.OOWNCODE,2)=12".
                    strSQL = strSQL + "HAVING Firmnumber=" + CurrUserObj.FirmNumber + " " + "AND LEFT(A.OOWNCODE,2)=" + RecordNum + "";
                }
            }
            else
            {
                // Puts the firm filter before grouping by rewriting the text. For FirmNumber 5 the
                // query becomes "... FROM BANKMASTER A WHERE FIRMNUMBER=5 GROUP BY
                // LEFT(A.OOWNCODE,2)".
                strSQL = strSQL.Replace("GROUP BY ", "WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + " GROUP BY ");
                string[] f = { strSQL, " Order By NotesPrefix " };
                strSQL = DBHelper.QueryCreator(f);
            }
            try
            {
                dbCommand = dbObject.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref dbCommand, "FibsAccount");
                DBHelper.AddCursor(ref dbCommand, "RetAddress");
                retDataSet = dbObject.ExecuteDataSet(dbCommand);
            }
            finally
            {
                // There is no catch, so query errors reach the caller. The command is still
                // disposed whenever it was created.
                if(dbCommand != null) dbCommand.Dispose();
            }
            return retDataSet;
        }

        /// <summary>
        /// Builds a fresh in-memory table on each call, with the single string column PAYMODE and
        /// six fixed rows in this order. Nothing is read from the database, so callers can bind it
        /// directly.
        /// </summary>
        public DataTable PaymentMode()
        {
            DataTable dt = new DataTable();
            DataColumn Id = dt.Columns.Add("PAYMODE", typeof(String));

            DataRow dr1 = dt.Rows.Add("RTGS");
            DataRow dr2 = dt.Rows.Add("NEFT");
            DataRow dr3 = dt.Rows.Add("FT");
            DataRow dr4 = dt.Rows.Add("CHQ");
            DataRow dr5 = dt.Rows.Add("RTGS&NEFT");
            DataRow dr6 = dt.Rows.Add("C-RTGS");

            return dt;
        }

        /// <summary>
        /// Saves or checks one bank row for the current firm and financial year. It returns null on
        /// success, or the exception message if building or running the stored procedure fails.
        /// </summary>
        public string SetBankMaster(string Oowncode, string Fibsacct, string Address1, string Address2, string Address3, string City, int Pincode, int AccountNoLength, string RTGSBankName, string PaymentMode, string UserAction, string CODINBANKCODE, string CLIENCODE, int NMAPPING, int NDUALMAPPING, int NATOMBANK, string CATOMBANKCODE)     
        {
            string retVal = null;
            string lcNewData = "Bank Master: " + Oowncode + "," + Fibsacct + "," + UserAction;
            string lcOption = "LINK BANK";
            int lcSrno = 1593;
            // The history entry is written before the database call, whatever its outcome. It sits
            // outside the try, so a failure here throws to the caller and nothing is saved.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcOption, lcNewData, lcSrno, "OPERATION", "", "", 0, true);

        
            #region Save Event
            DbCommand dbCommand = null;

            try
            {
                // Only the exact strings "New" and "Edit" (case-sensitive) insert or update. Any
                // other value, including null, runs SpCheckBankMaster with just firm, year and
                // OOWNCODE.
                if (UserAction == "New")
                {
                    dbCommand = dbObject.GetStoredProcCommand("Spinsertbankmaster");
                    // Firm number and financial year come from the current user, not from the
                    // caller, and are passed as strings.
                    dbObject.AddInParameter(dbCommand, "@PMFirmNumber", DbType.String, CurrUserObj.FirmNumber);
                    dbObject.AddInParameter(dbCommand, "@PMFinancialYear", DbType.String, CurrUserObj.FinancialYear);
                    dbObject.AddInParameter(dbCommand, "@POOWNCODE", DbType.String, Oowncode);
                    dbObject.AddInParameter(dbCommand, "@PFIBSACCT", DbType.String, Fibsacct);
                    dbObject.AddInParameter(dbCommand, "@PADDRESS1", DbType.String, Address1);
                    dbObject.AddInParameter(dbCommand, "@PADDRESS2", DbType.String, Address2);
                    dbObject.AddInParameter(dbCommand, "@PADDRESS3", DbType.String, Address3);
                    dbObject.AddInParameter(dbCommand, "@PCITY", DbType.String, City);
                    dbObject.AddInParameter(dbCommand, "@PPINCODE", DbType.Int32, Pincode);
                    dbObject.AddInParameter(dbCommand, "@PAccountNoLength", DbType.Int32, AccountNoLength);
                    dbObject.AddInParameter(dbCommand, "@PRTGSBANKNAME", DbType.String, RTGSBankName);
                    dbObject.AddInParameter(dbCommand, "@PPAYMENTMODE", DbType.String, PaymentMode);
                    dbObject.AddInParameter(dbCommand, "@PCODINBANKCODE", DbType.String, CODINBANKCODE);
                    dbObject.AddInParameter(dbCommand, "@PNMAPPING", DbType.Int32, NMAPPING);
                    dbObject.AddInParameter(dbCommand, "@PCLIENCODE", DbType.String, CLIENCODE);
                    dbObject.AddInParameter(dbCommand, "@PNDUALMAPPING", DbType.Int32, NDUALMAPPING);
                    dbObject.AddInParameter(dbCommand, "@PNATOMBANK", DbType.Int32, NATOMBANK);
                    dbObject.AddInParameter(dbCommand, "@PCATOMBANKCODE", DbType.String, CATOMBANKCODE);
                }
                else if (UserAction == "Edit")
                {
                    // Takes the same parameter set as the insert, so a new column must be added to
                    // both branches.
                    dbCommand = dbObject.GetStoredProcCommand("SpUpdateBankMaster");
                    dbObject.AddInParameter(dbCommand, "@PMFirmNumber", DbType.String, CurrUserObj.FirmNumber);
                    dbObject.AddInParameter(dbCommand, "@PMFinancialYear", DbType.String, CurrUserObj.FinancialYear);
                    dbObject.AddInParameter(dbCommand, "@POOWNCODE", DbType.String, Oowncode);
                    dbObject.AddInParameter(dbCommand, "@PFIBSACCT", DbType.String, Fibsacct);
                    dbObject.AddInParameter(dbCommand, "@PADDRESS1", DbType.String, Address1);
                    dbObject.AddInParameter(dbCommand, "@PADDRESS2", DbType.String, Address2);
                    dbObject.AddInParameter(dbCommand, "@PADDRESS3", DbType.String, Address3);
                    dbObject.AddInParameter(dbCommand, "@PCITY", DbType.String, City);
                    dbObject.AddInParameter(dbCommand, "@PPINCODE", DbType.Int32, Pincode);
                    dbObject.AddInParameter(dbCommand, "@PAccountNoLength", DbType.Int32, AccountNoLength);
                    dbObject.AddInParameter(dbCommand, "@PRTGSBANKNAME", DbType.String, RTGSBankName);
                    dbObject.AddInParameter(dbCommand, "@PPAYMENTMODE", DbType.String, PaymentMode);
                    dbObject.AddInParameter(dbCommand, "@PCODINBANKCODE", DbType.String, CODINBANKCODE);
                    dbObject.AddInParameter(dbCommand, "@PNMAPPING", DbType.Int32, NMAPPING);
                    dbObject.AddInParameter(dbCommand, "@PCLIENCODE", DbType.String, CLIENCODE);
                    dbObject.AddInParameter(dbCommand, "@PNDUALMAPPING", DbType.Int32, NDUALMAPPING);
                    dbObject.AddInParameter(dbCommand, "@PNATOMBANK", DbType.Int32, NATOMBANK);
                    dbObject.AddInParameter(dbCommand, "@PCATOMBANKCODE", DbType.String, CATOMBANKCODE);
                }
                else
                {
                    dbCommand = dbObject.GetStoredProcCommand("SpCheckBankMaster");
                    dbObject.AddInParameter(dbCommand, "@PMFirmNumber", DbType.String, CurrUserObj.FirmNumber);
                    dbObject.AddInParameter(dbCommand, "@PMFinancialYear", DbType.String, CurrUserObj.FinancialYear);
                    dbObject.AddInParameter(dbCommand, "@POOWNCODE", DbType.String, Oowncode);
                }

                int retSaveAmendment = dbObject.ExecuteNonQuery(dbCommand);

            }
            catch (Exception ex)
            {
                // Errors are turned into the return value instead of being thrown, so callers must
                // treat any non-null result as a failure.
                retVal = ex.Message;
            }
            finally
            {
                if(dbCommand != null) dbCommand.Dispose();
            }
            return retVal;
            #endregion Save Event
        }

          #endregion BankMaster Save Function

        /// <summary>
        /// Fetches bank rows for printing, filtered by firm plus whatever clause is currently held
        /// in the static str. If getBankDOSDetails has not run, str is null and only the firm
        /// filter applies.
        /// </summary>
        public DataSet getBankDetailsPrinting()
        {
            DataSet retDataSet = new DataSet();
            DbCommand dbCommand = null;
            string fetchQry = string.Empty;
            fetchQry = "SELECT";
            fetchQry = fetchQry + " ";
            fetchQry = fetchQry + " OOWNCODE";
            fetchQry = fetchQry + ",FIBSACCT";
            fetchQry = fetchQry + ",CODINBANKCODE";
            fetchQry = fetchQry + ",Address1";
            fetchQry = fetchQry + ",Address2";
            fetchQry = fetchQry + ",Address3";
            fetchQry = fetchQry + ",City";
            fetchQry = fetchQry + ",NSHORT";
            fetchQry = fetchQry + ",NLONG";
            fetchQry = fetchQry + ",BENACNO.SBBAC FROM BANKMASTER A";
            // str is appended as raw SQL after a space, so it must start with a connector such as
            // "AND ...".
            fetchQry = fetchQry + " WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + " " + str;
            try
            {
                dbCommand = dbObject.GetSqlStringCommand(fetchQry);
                DBHelper.AddCursor(ref dbCommand, "FibsAccount");
                retDataSet = dbObject.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return retDataSet;
        }

        /// <summary>
        /// Runs a DOS-format bank fetch with the caller's extra clause and also saves that clause
        /// in str for later use by getBankDetailsPrinting.
        /// </summary>
        public DataSet getBankDOSDetails(string lcSubString)
        {
            str = lcSubString;
            DataSet retDataSet = new DataSet();
            DbCommand dbCommand = null;
            string fetchQry = string.Empty;
            fetchQry = "SELECT";
            fetchQry = fetchQry + " ";
            fetchQry = fetchQry + " OOWNCODE";
            fetchQry = fetchQry + ",FIBSACCT";
            fetchQry = fetchQry + ",CLIENTNO";
            fetchQry = fetchQry + ",Address1";
            fetchQry = fetchQry + ",Address2";
            fetchQry = fetchQry + ",Address3";
            fetchQry = fetchQry + ",City";
            fetchQry = fetchQry + ",NSHORT";
            fetchQry = fetchQry + ",NLONG";
            fetchQry = fetchQry + ",BENACNO.SDPID";
            fetchQry = fetchQry + ",RTASCLIENT";
            fetchQry = fetchQry + " FROM BANKMASTER A";
            // lcSubString is inserted as raw SQL text. For FirmNumber 5 and "AND CITY='X'" the
            // query ends "WHERE FIRMNUMBER=5 AND CITY='X'".
            fetchQry = fetchQry + " WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + " " + lcSubString;
            try
            {
                dbCommand = dbObject.GetSqlStringCommand(fetchQry);
                DBHelper.AddCursor(ref dbCommand, "FibsAccount");
                retDataSet = dbObject.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return retDataSet;
        }

        /// <summary>
        /// Returns the firm's bank rows wrapped in an outer query that numbers them in CNT by
        /// OOWNCODE descending, optionally narrowed by a text search.
        /// </summary>
        public DataSet getBanKSearch(string SearchFilter)
        {
            DataSet retDataSet = new DataSet();
            DbCommand dbCommand=null;
            string SearchQry=string.Empty ;
            string FetchQry=string.Empty ;
            string strSql = string.Empty;

            FetchQry = "SELECT ";
            FetchQry = FetchQry + "ROW_NUMBER() OVER(ORDER BY OOWNCODE DESC) CNT,* ";
            FetchQry = FetchQry + "FROM ";
            FetchQry = FetchQry + "(SELECT ";
            FetchQry = FetchQry + "* ";
            FetchQry = FetchQry + "FROM  ";
            FetchQry = FetchQry + "BankMaster A  ";
            FetchQry = FetchQry + "WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + "";
            // An empty filter, the literal "A-Z,a-z" and a lone quote all leave SearchQry empty,
            // so all of the firm's banks are returned.
            if (SearchFilter == "") { } 
               
            else if(SearchFilter!=""){
                if (SearchFilter == "A-Z,a-z") { }
               
                else if (SearchFilter == "'")
                {
                    SearchQry = SearchQry + "";
                }
                else   {
                    // Joins code, account, bank code, city and RTGS name into one string and
                    // matches the filter anywhere in it. Quotes are doubled, so "O'Neil" becomes
                    // LIKE '%O''Neil%', and a null filter becomes LIKE '%%'.
                    SearchQry = SearchQry +  " AND CAST(OOWNCODE AS NVARCHAR)+FIBSACCT+CAST(CODINBANKCODE AS NVARCHAR)+City+RtGsBankName Like '%" + (SearchFilter ?? string.Empty).Replace("'", "''") + "%'";
                }
            }
            FetchQry = FetchQry + SearchQry;
            // Closes the inner query and aliases it A, so the outer SELECT * with ROW_NUMBER reads
            // every column of the filtered set.
            FetchQry = FetchQry + ")A ";
            string[] f = { FetchQry };
            strSql = DBHelper.QueryCreator(f);

            try
            {
                dbCommand = dbObject.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbCommand, "FibsAccount");
                retDataSet = dbObject.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if(dbCommand != null) dbCommand.Dispose();
            }
            return retDataSet;
        }

    }
}
