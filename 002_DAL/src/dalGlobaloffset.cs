/*
 * Builds SQL text or stored-procedure commands for the global offset and HRT entry screens and
 * runs them through the Enterprise Library Database object created in the constructor. The read
 * methods assemble a SELECT string, sometimes pass it through DBHelper.QueryCreator, attach named
 * cursors with DBHelper.AddCursor and return the filled DataSet. The write methods turn the user
 * action into a one-letter status, call a stored procedure and return either "OK" or the exception
 * message. Most methods first write an option-history entry through dalLDClassLibrary, using
 * screen code 2094 for offset definitions and 2583 for HRT entries. The only shared state is the
 * user, the helper library and the Database set once in the constructor, so each call depends on a
 * fully constructed instance.
 */
using System;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.Data.Common;
using System.Data;
using Ldcommon;
using DAL;

namespace DAL
{
    /// <summary>
    /// LD.DAL layer class to execute database calls related to Global Offset screen
    /// </summary>
    public partial class dalGlobaloffset
    {

        /// <summary>
        /// Database object of Entprise library used in every method inside this class for query execution
        /// </summary>
        Database db;

        /// <summary>
        /// String object to store connection string or functional value of connection string for 
        /// the connection established between the application and database server 
        /// </summary>
        string vConnectionString;

        //OBJECT DECLARATION FOR CLASSLIBRARY METHODS
        Ldcommon.ldclasslibrary objLdCommon = null;

        //OBJECT DECLARATION FOR MODUSER
        Model.modUser vLoginUser = null;

        //instating the class variables
        public dalGlobaloffset(modUser currUser)
        {
            // The helper library instance must exist before it is handed to
            // DBConnection.Initconnection in the next steps, so this assignment has to stay ahead
            // of that call.
            objLdCommon = new ldclasslibrary();
            // The user is kept for the object's lifetime. Every later query reads its FirmNumber,
            // and the HRT and validation queries also take the first four characters of its
            // FinancialYear.
            vLoginUser = currUser;

            //Passing Login user object to connection class for connection string management
            string lcconnect = DBConnection.Initconnection( vLoginUser, objLdCommon, "");
            //Creating Database Object for execution
            db = DBHelper.GetDatabase(vLoginUser);
        }

        /// <summary>
        /// Doubles the single quotes of a value placed inside a quoted SQL literal
        /// </summary>
        /// <param name="value">Value to be placed inside the quotes</param>
        /// <returns>Value safe to be placed inside the quotes</returns>
        private static string EscapeSqlValue(string value)
        {
            // A null value is returned unchanged, and each single quote is doubled. For example,
            // O'NEIL becomes O''NEIL, so the quote inside the value does not end the surrounding
            // literal.
            return value == null ? null : value.Replace("'", "''");
        }

        #region public DataSet getGlobalOffsetMaster(int? vRecordnumber, bool AllRecords, out int Count)

        /// <summary>
        /// Method to fetch global offset account definitions from the globaloffsetac master table
        /// executes a dynamic query based on the Firm number from the parameter modUser for security reasons
        /// for the selection of master records
        /// </summary>
        /// <param name="vRecordnumber">Int value to mention the row number of data to be fetch</param>
        /// <param name="AllRecords">bool field to control unrestricted retrieval of data from backend</param>
        /// <param name="Count">Out Int parameter to represent the total count of records in globaloffsetac master</param>
        ///  <returns> DataSet object</returns>
        public DataSet getGlobalOffsetMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            // This empty DataSet is only a starting value; it is replaced by the result of
            // ExecuteDataSet. There is no catch, so on any failure the exception reaches the
            // caller and nothing is returned.
            DataSet vDataSet = new DataSet();
            DbCommand vDbCommand = null;
            StringBuilder lStrQuery = new StringBuilder();
            string lStrSearchQry = string.Empty;
            string lStrOptHistory;
            // The try has only a finally block, so failures in logging, query building or
            // execution all propagate after the command is released.
            try
            {
                /// Creating the object for dalLDClassLibrary class to update the user log w.r.to method execution
                lStrOptHistory = "BEGIN : METHOD : getGlobalOffsetMaster";
                // The log entry is written before the query is built, so a failure while logging
                // aborts the read.
                new dalLDClassLibrary(vLoginUser).OptionHistory("getGlobalOffsetMaster", lStrOptHistory, 2094, "", "", "", 0, true);

                // Count is set to 0 here and never changed again, so a caller always receives 0 on
                // a normal return, whatever the table holds.
                Count = 0;
                /// Building Query for the selection of maximum records w.r.to particular firm number
                lStrQuery.Append(" SELECT COUNT(*) FROM GLOBALOFFSETMASTER   UNION ALL ");
                // The first SELECT returns a single COUNT(*) row and is joined by UNION ALL to
                // this column list. Null text columns come back as 'NA', and NORDERPREFERENCE is
                // returned under the alias FINNO.
                lStrQuery.Append(" SELECT NVL(CFIRSTEXCHANGE,'NA') AS CFIRSTEXCHANGE, NVL(CSECONDEXCHANGE,'NA') AS CSECONDEXCHANGE,   NORDERPREFERENCE AS FINNO, NVL(CSERIES,'NA') AS CSERIES,  ");
                lStrQuery.Append(" NVL2CHAR(NONESIDECREDIT) AS NONESIDECREDIT,   NVL(NIGNOREBILLTOBILL,0) AS NIGNOREBILLTOBILL,   NVL2CHAR(NINCLUDEMARGIN) AS NINCLUDEMARGIN,  ");
                lStrQuery.Append(" NVL(COFFSETACCOUNT,'NA') AS COFFSETACCOUNT,   NVL(CNARRATIONLINE1,'NA') AS CNARRATIONLINE1, ");
                lStrQuery.Append(" NVL(CNARRATIONLINE2,'NA') AS CNARRATIONLINE2,   NVL(CNARRATIONLINE3,'NA') AS CNARRATIONLINE3,  ");
                // Numeric columns get different defaults from text columns: NPRODUCTSELECTION
                // becomes 1 and NPRODUCTCODE becomes 0 when null.
                lStrQuery.Append(" NVL(CNARRATIONLINE4,'NA') AS CNARRATIONLINE4,  NVL(NPRODUCTSELECTION,1) AS NPRODUCTSELECTION,  ");
                lStrQuery.Append(" NVL(NPRODUCTCODE,0) AS NPRODUCTCODE ");
                // The inactive-client flag is aliased in lower case, matching the parameter name
                // that UpdateGlobaloffsetMaster sends. getOffsetAccCriteria repeats the same
                // column list, so a column changed here must also change there to keep both result
                // shapes alike.
                lStrQuery.Append(" , NVL2CHAR(INIGNOREINACTIVECLIENT) AS inignoreinactiveclient ");
                // A null record number selects the normal load through QueryCreator, and a value
                // selects the row-limited branch below.
                if (!vRecordnumber.HasValue)
                {
                    // Rows are limited to the firm of the logged-in user, whose FirmNumber is
                    // placed directly between the quotes.
                    lStrQuery.Append(" FROM GLOBALOFFSETMASTER WHERE FIRMNUMBER = '" + vLoginUser.FirmNumber + "') ");
                    lStrQuery.Append("  ORDER BY NORDERPREFERENCE");
                    // When AllRecords is false, the condition ROWNUMBER_ < 1000 is added, so rows
                    // numbered 1 to 999 qualify and row 1000 does not. When AllRecords is true, no
                    // limit is added.
                    if (!AllRecords)
                    {
                        lStrQuery.Append(" AND ROWNUMBER_ < 1000 ");
                    }
                    // Query Integration with QueryCreator method for generating dynamic queries of selection
                    string[] lstrFormat = new string[] { lStrQuery.ToString(), " WHERE FIRMNUMBER = '" + vLoginUser.FirmNumber + "'" };
                    // The query text and the firm filter go to QueryCreator as two separate array
                    // elements, and its result becomes the command text. The else branch never
                    // calls QueryCreator.
                    lStrSearchQry = DBHelper.QueryCreator(lstrFormat);
                }
                // ELSE PART- The IF IS ATTACHED ONLY FOR EXCEL EXPORT AND IT SHOULD BE MODIFIED WHEN ANY CHANGE IS DONE WITH LAST CLAUSE
                else
                {
                    // On this branch AllRecords is ignored, and the limit comes only from
                    // vRecordnumber.
                    lStrQuery.Append("  FROM GLOBALOFFSETMASTER WHERE FIRMNUMBER = '" + vLoginUser.FirmNumber + "') ");
                    // Rows numbered up to and including the given value are kept; for example, 50
                    // keeps rows 1 through 50. The int is concatenated as plain digits.
                    lStrQuery.Append(" WHERE ROWNUMBER_ <= " + vRecordnumber);
                    lStrSearchQry = lStrQuery.ToString();
                }
                // Creating the DbCommand based on the Query formation
                vDbCommand = db.GetSqlStringCommand(lStrSearchQry);
                //Adding out parameter to access the Row Count
                DBHelper.AddCursor(ref vDbCommand, "RowCount");
                // Adding out parameter to access the data selected
                DBHelper.AddCursor(ref vDbCommand, "oRetCursor");
                // Executing the command and fill into Dataset
                vDataSet = db.ExecuteDataSet(vDbCommand);
            }
            finally
            {
                // The command is released on both success and failure. The null check covers
                // failures that happen before the command is created.
                if (vDbCommand != null) vDbCommand.Dispose();
            }

            return vDataSet;
        }

        #endregion

        #region public string UpdateGlobaloffsetMaster(GlobalOffsetMasterParam vDpParam, string UserAction)

        /// <summary>
        /// To update, delete and ignore the data based on Coffsetac 
        /// execute the sp based on the user action
        /// </summary>
        /// <param name="vDpParam">Model Object with Parameter field </param>
        /// <param name="UserAction">string paramter to specify the operation performed in the form</param>
        /// <returns>return the error command</returns>
        public string UpdateGlobaloffsetMaster(GlobalOffsetMasterParam vDpParam, string UserAction)
        {
            //Creating default return message
            string lRetVal = null;
            // The command stays null unless UserAction is exactly "Delete", "Update" or "Ignore",
            // because the comparisons are case-sensitive.
            DbCommand vDbCommand = null;
            string lStrOptHistory;
            // Unlike the read methods, this try has a catch, so exceptions from logging, parameter
            // building and execution all become the returned string.
            try
            {
                #region BLOCK FOR UPDATING USER LOG

                // According to the user action the log message will be written and the command is built
                if (UserAction == "Delete" || UserAction == "Update" || UserAction == "Ignore")
                {
                    // For example, exchanges A1 and B2 with action Update produce the log text
                    // "Exchange : A1 |B2 | Update".
                    lStrOptHistory = "Exchange : " + vDpParam.CFIRSTEXCHANGE + " |" + vDpParam.CSECONDEXCHANGE + " | " + UserAction;
                    // Creation of object for class dalLDClassLibrary and log is written to the backend server
                    new dalLDClassLibrary(vLoginUser).OptionHistory("UpdateGlobaloffsetMaster", lStrOptHistory, 2094, "", "", "", 0, true);

                    // Creating storedproc command for creation of command open in the backend
                    vDbCommand = db.GetStoredProcCommand("UpdateGlobaloffsetMaster");
                    // The action maps to a status letter: Update gives U, Delete gives D and
                    // Ignore gives V. The outer check guarantees that exactly one of these
                    // branches adds pwtStatus.
                    if (UserAction == "Update")
                    {
                        db.AddInParameter(vDbCommand, "pwtStatus", DbType.String, "U");
                    }
                    else
                    {
                        if (UserAction == "Delete")
                        {
                            db.AddInParameter(vDbCommand, "pwtStatus", DbType.String, "D");
                        }
                        else
                        {
                            if (UserAction == "Ignore")
                            {
                                db.AddInParameter(vDbCommand, "pwtStatus", DbType.String, "V");
                            }
                        }
                    }
                    //Adding input parameter as master data field
                    db.AddInParameter(vDbCommand, "cFirmNumber", DbType.String, vDpParam.CFIRMNUMBER);
                    // The firm number sent to the procedure comes from vDpParam.CFIRMNUMBER, not
                    // from the logged-in user as in the read queries. The caller must fill it in.
                    db.AddInParameter(vDbCommand, "cFirstExchange", DbType.String, vDpParam.CFIRSTEXCHANGE);
                    db.AddInParameter(vDbCommand, "cSecondExchange", DbType.String, vDpParam.CSECONDEXCHANGE);
                    // The order preference and the flag and code fields are sent as Int32, while
                    // the exchange, series, account and narration fields are sent as strings.
                    db.AddInParameter(vDbCommand, "nOrderPreference", DbType.Int32, vDpParam.NORDERPREFERENCE);
                    db.AddInParameter(vDbCommand, "cSeries", DbType.String, vDpParam.CSERIES);
                    db.AddInParameter(vDbCommand, "nOneSideCredit", DbType.Int32, vDpParam.NONESIDECREDIT);
                    db.AddInParameter(vDbCommand, "nIgnoreBillToBill", DbType.Int32, vDpParam.NIGNOREBILLTOBILL);
                    db.AddInParameter(vDbCommand, "nIncludeMargin", DbType.Int32, vDpParam.NINCLUDEMARGIN);
                    db.AddInParameter(vDbCommand, "cOffsetAccount", DbType.String, vDpParam.COFFSETACCOUNT);
                    // All four narration lines are sent, matching the four narration columns
                    // returned by getGlobalOffsetMaster.
                    db.AddInParameter(vDbCommand, "cNarrationline1", DbType.String, vDpParam.CNARRATIONLINE1);
                    db.AddInParameter(vDbCommand, "cNarrationline2", DbType.String, vDpParam.CNARRATIONLINE2);
                    db.AddInParameter(vDbCommand, "cNarrationline3", DbType.String, vDpParam.CNARRATIONLINE3);
                    db.AddInParameter(vDbCommand, "cNarrationline4", DbType.String, vDpParam.CNARRATIONLINE4);
                    db.AddInParameter(vDbCommand, "nProductSelection", DbType.Int32, vDpParam.NPRODUCTSELECTION);
                    db.AddInParameter(vDbCommand, "nProductCode", DbType.Int32, vDpParam.NPRODUCTCODE);
                    // This parameter name matches the lower-case alias used in the read queries,
                    // so the same field name serves both directions.
                    db.AddInParameter(vDbCommand, "inignoreinactiveclient", DbType.Int32, vDpParam.inignoreinactiveclient);
                }

                #endregion

                // Passing Command object to ExecuteNonQuery method for execution for
                // DML Operations, sp which doesn't return any cursor or outparameter
                int vRowsAff = db.ExecuteNonQuery(vDbCommand);
                // "OK" is set only after ExecuteNonQuery returns. The affected-row count is not
                // checked, so an update that touches no rows still reports "OK".
                lRetVal = "OK";
            }
            catch (Exception ex)
            {
                //Assigning the error message to Return value
                lRetVal = ex.Message;
            }
            finally
            {
                //Releasing the DB Command
                if (vDbCommand != null) vDbCommand.Dispose();
            }
            // The result is either "OK" or an exception message, so callers tell success from
            // failure by comparing with "OK".
            return lRetVal;

        }

        #endregion

        #region public DataSet getOffsetAccCriteria(string strSearchCriteria)

        /// <summary>
        /// To fetch the global offset definitions with the search criteria given from the UI
        /// </summary>
        /// <param name="strSearchCriteria">string to specify the search criteria from the UI</param>
        /// <returns>Return the appliction error or data</returns>
        public DataSet getOffsetAccCriteria(string strSearchCriteria)
        {
            // Default declaration of dataset which will return at the end of the method 
            DataSet lDataSet = new DataSet();
            // Default declaration of DbCommand object for executing sp or query 
            DbCommand lDbCommand = null;
            //Default Declaration for maintaining SQL by programmer 
            StringBuilder lStrQuery = new StringBuilder();

            // There is no catch, so any failure reaches the caller after the command is released.
            // No log entry is written in this method.
            try
            {
                // The column list matches getGlobalOffsetMaster, but this text carries no FROM
                // clause or firm filter of its own for the second SELECT.
                lStrQuery.Append(" SELECT COUNT(*) FROM GLOBALOFFSETMASTER   UNION ALL ");
                lStrQuery.Append(" SELECT NVL(CFIRSTEXCHANGE,'NA') AS CFIRSTEXCHANGE, NVL(CSECONDEXCHANGE,'NA') AS CSECONDEXCHANGE,   NORDERPREFERENCE AS FINNO, NVL(CSERIES,'NA') AS CSERIES,  ");
                lStrQuery.Append(" NVL2CHAR(NONESIDECREDIT) AS NONESIDECREDIT,   NVL(NIGNOREBILLTOBILL,0) AS NIGNOREBILLTOBILL,   NVL2CHAR(NINCLUDEMARGIN) AS NINCLUDEMARGIN,  ");
                lStrQuery.Append(" NVL(COFFSETACCOUNT,'NA') AS COFFSETACCOUNT,   NVL(CNARRATIONLINE1,'NA') AS CNARRATIONLINE1, ");
                lStrQuery.Append(" NVL(CNARRATIONLINE2,'NA') AS CNARRATIONLINE2,   NVL(CNARRATIONLINE3,'NA') AS CNARRATIONLINE3,  ");
                lStrQuery.Append(" NVL(CNARRATIONLINE4,'NA') AS CNARRATIONLINE4,  NVL(NPRODUCTSELECTION,1) AS NPRODUCTSELECTION,  ");
                lStrQuery.Append(" NVL(NPRODUCTCODE,0) AS NPRODUCTCODE ");
                lStrQuery.Append(", NVL2CHAR(INIGNOREINACTIVECLIENT) AS inignoreinactiveclient ");
                // The caller's text is appended unchanged, so it must supply the FROM clause, the
                // firm filter and any ordering. An empty string leaves the second SELECT without a
                // source table.
                lStrQuery.Append(strSearchCriteria);

                // Creating the DbCommand based on the Query formation
                lDbCommand = db.GetSqlStringCommand(lStrQuery.ToString());
                //ADDING THE OUTPARAMETER                
                DBHelper.AddCursor(ref lDbCommand, "RowCount");
                // Filling the dataset object using ExecuteDataSet method 
                lDataSet = db.ExecuteDataSet(lDbCommand);
            }
            finally
            {
                //Releasing the DB Command
                if (lDbCommand != null) lDbCommand.Dispose();
            }
            // Only the RowCount cursor is attached here, whereas getGlobalOffsetMaster also
            // attaches oRetCursor.
            return lDataSet;
        }

        #endregion

        #region public DataSet GetDataValidtion(int lnOrderPreference, string lcFirstExchange, string lcSecondExchange, string lcOffsetAc)

        /// <summary>
        /// To count the existing order preference, exchange pair and offset account for validation
        /// </summary>
        /// <param name="lnOrderPreference">Int value to represent the order of offset a/c offsetting</param>
        /// <param name="lcFirstExchange">String to mention the first exchange</param>
        /// <param name="lcSecondExchange">String to mention the second exchange</param>
        /// <param name="lcOffsetAc">String to mention the offset account</param>
        /// <returns>Returns the data and exception as well</returns>
        public DataSet GetDataValidtion(int lnOrderPreference, string lcFirstExchange, string lcSecondExchange, string lcOffsetAc)
        {
            // Default declaration of dataset which will return at the end of the method 
            DataSet lDataSet = new DataSet();
            // Default declaration of DbCommand object for executing sp or query 
            DbCommand lDbCommand = null;
            //Default Declaration of string for  building sql queries
            string lcOrderPreference = string.Empty; string lcfirstandSecondexchange = string.Empty; string lcoffsetaccount = string.Empty;
            // Try catch block for managing exceptions
            try
            {
                //Count of definitions with the same order preference
                lcOrderPreference = "SELECT COUNT(COFFSETACCOUNT) FROM GLOBALOFFSETMASTER WHERE FIRMNUMBER='" + vLoginUser.FirmNumber + "' AND NORDERPREFERENCE=" + lnOrderPreference + " ";

                //Count of definitions with the same first and second exchange
                lcfirstandSecondexchange = " SELECT COUNT(COFFSETACCOUNT) FROM GLOBALOFFSETMASTER WHERE FIRMNUMBER='" + vLoginUser.FirmNumber + "'  "
                    + "  AND CFIRSTEXCHANGE='" + EscapeSqlValue(lcFirstExchange) + "' AND CSECONDEXCHANGE='" + EscapeSqlValue(lcSecondExchange) + "'";

                //Count of accounts with the given offset account code
                lcoffsetaccount = "SELECT COUNT(CACCOUNTCODE) FROM GLACCOUNTDETAILS WHERE FINNUMBER = '" + vLoginUser.FinancialYear.Substring(0, 4) + "' AND FIRMNUMBER='" + vLoginUser.FirmNumber + "'"
                             + " AND CACCOUNTCODE='" + EscapeSqlValue(lcOffsetAc) + "' ";

                // Integration of queries component with QueryCreator to build compact query
                string[] lstrQryFormat = new String[] { lcOrderPreference, lcfirstandSecondexchange, lcoffsetaccount };
                // Create the required query format to enable 
                string lcSQL = DBHelper.QueryCreator(lstrQryFormat);
                //Creating the DbCommand based on the Query  formation
                lDbCommand = db.GetSqlStringCommand(lcSQL);

                //ADDING CURSORS TO THE SP FOR OUTPUT OPERATION - IN THIS CASE COUNT
                DBHelper.AddCursor(ref lDbCommand, "RowCount");
                // One named cursor is attached for each of the three count queries in
                // lstrQryFormat: same order preference, same exchange pair, and existing offset
                // account code.
                DBHelper.AddCursor(ref lDbCommand, "RowCount_1");
                // The third count filters GLACCOUNTDETAILS on FINNUMBER, taken as the first four
                // characters of FinancialYear. A FinancialYear shorter than four characters would
                // make Substring throw before any command is created.
                DBHelper.AddCursor(ref lDbCommand, "RowCount_2");

                // Filling the dataset object using ExecuteDataSet method
                lDataSet = db.ExecuteDataSet(lDbCommand);
            }
            finally
            {
                //Checking whether DbCommand object is null
                if (lDbCommand != null)
                {
                    //Releasing created DbCommand objects resources
                    lDbCommand.Dispose();
                }
            }
            //Returning the dataset
            return lDataSet;
        }

        #endregion

        #region public DataSet getOffSetAccDetails(string lcOffsetac,string lcSubString)

        /// <summary>
        /// To fetch the offset account from  glaccountdetails master table
        /// </summary>
        /// <param name="lcOffsetac">string to get the offset account</param>
        /// <param name="lcSubString">string to restrict the account type</param>
        /// <returns>data and exception</returns>
        public DataSet getOffSetAccDetails(string lcOffsetac, string lcSubString)
        {
            // DEFAULT DECLARATION FOR RETURN VALUE AND OBJECT DECLARATION FOR CLASS
            DataSet lDataSet = new DataSet();
            // Declaration of dbcommand for query execution
            DbCommand lDbCommand = null;

            // DEFAULT DECLARATIONS FOR UPDATION, COUNT QUERY
            string lcSelection = string.Empty;
            // Try catch block for exception management
            try
            {
                ///Creating the object for dalLDClassLibrary class to update the user log w.r.to method execution
                string lcOptLog = "SUB STRING INFORMATION : |" + lcSubString + "| ";
                //LOG INFORMATION IS WRITTEN TO THE DATABASE SERVER
                new dalLDClassLibrary(vLoginUser).OptionHistory("getOffsetAccCriteria", lcOptLog, 2094, "", "", "", 0, true);

                //Integrate queries to the component query for better readibility and easier management of queries
                lcSelection += "SELECT A.CACCOUNTCODE AS CFIRSTEXCHANGE,A.DESCRIPTION AS CSECONDEXCHANGE FROM GLACCOUNTDETAILS A ";
                // The LEFT JOIN matches on both COAGROUP and COASUBGROUP. Accounts with no
                // matching type row are still returned, with null values in the B columns.
                lcSelection += "LEFT JOIN GLACCOUNTTYPE B ";
                // Because B columns can be null, the SSUB filter below drops accounts that have no
                // type row, since their CHISTORY does not equal 'N'.
                lcSelection += "ON A.COAGROUP = B.COAGROUP AND A.COASUBGROUP=B.COASUBGROUP ";
                // Only accounts of the logged-in user's firm are listed. The selected columns are
                // returned under the aliases CFIRSTEXCHANGE and CSECONDEXCHANGE.
                lcSelection = lcSelection + "WHERE NVLL(A.INDELMARK,0)=0 AND A.FIRMNUMBER='" + vLoginUser.FirmNumber + "' ";

                // Conditional checking for restricting the query on the basis of Multiple Accounts or Single Accounts            
                if (lcSubString != "") //THIS IS FOR FOR "MSUB" OR "SSUB" STRING REPRESENTATIONS
                {
                    // Multiple accounts are not restricted
                    if (lcSubString == "MSUB")
                    {
                    }
                    else
                    {
                        //FOR SINGLE ACCOUNTS 
                        if (lcSubString == "SSUB")
                        {
                            // MSUB adds no filter, SSUB keeps only type rows with CHISTORY 'N',
                            // and an empty string adds nothing. Any other value is compared with
                            // CHISTORY directly. A null lcSubString is not equal to "", so it
                            // reaches that comparison, and EscapeSqlValue returns null, which
                            // concatenates as an empty literal. The offset account below is
                            // matched as a prefix, so "10" matches every code starting with 10.
                            lcSelection += " AND B.CHISTORY='N' ";
                        }
                        else
                        {
                            /// Establishes a re-query for the selection specific to the particular offset a/c
                            lcSelection = lcSelection + " AND NVLL(B.CHISTORY,'N')='" + EscapeSqlValue(lcSubString) + "' ";
                        }
                    }
                }
                //CHECK FOR THE NULLS IN THE STRING BEFORE STRING CAN BE USED IN THE QUERY EXECUTION
                if (!string.IsNullOrEmpty(lcOffsetac))
                {
                    //A LIKE CONDITION PLACED FOR THE ACCOUNT CODE SO QUERY RESULTS WILL BE FILTERED ON THE IT
                    lcSelection = lcSelection + " AND A.CACCOUNTCODE LIKE '" + EscapeSqlValue(lcOffsetac) + "%' ";
                }

                ///Integration of queries component with QueryCreator to build compact query
                string[] lstrFormat = new string[] { lcSelection };
                //CREATE THE QUERY TO FACILITATE THE FETCH OF THE DATA
                string lcSelectionQry = DBHelper.QueryCreator(lstrFormat);

                //Creating DbCommand object for Query execution
                lDbCommand = db.GetSqlStringCommand(lcSelectionQry);
                //ADDING THE OUTPARAMETER                
                DBHelper.AddCursor(ref lDbCommand, "RowCount");
                // Filling the dataset object using ExecuteDataSet method
                lDataSet = db.ExecuteDataSet(lDbCommand);
            }
            finally
            {
                //Checking whether DbCommand object is null
                if (lDbCommand != null)
                {
                    //Releasing created DbCommand objects resources
                    lDbCommand.Dispose();
                }
            }
            //Returning the dataset object 
            return lDataSet;
        }

        #endregion

        #region getHRTEntryMaster
        /// <summary>
        /// Reads hold-block entries for the current financial year and the user's firm, following
        /// the same pattern as getGlobalOffsetMaster. Count always comes back as 0. A null record
        /// number goes through QueryCreator with an optional limit of 1000 rows, while a value
        /// limits rows by ROWNUMBER_. Both the RowCount and oRetCursor cursors are attached, and
        /// exceptions propagate after the command is released.
        /// </summary>
        public DataSet getHRTEntryMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet vDataSet = new DataSet();
            DbCommand vDbCommand = null;
            StringBuilder lStrQuery = new StringBuilder();
            string lStrSearchQry = string.Empty;
            string lStrOptHistory;
            try
            {
                /// Creating the object for dalLDClassLibrary class to update the user log w.r.to method execution
                lStrOptHistory = "BEGIN : METHOD : getHRTEntryMaster";
                // The log entry uses screen code 2583 instead of the 2094 used by the
                // offset-definition methods.
                new dalLDClassLibrary(vLoginUser).OptionHistory("getHRTEntryMaster", lStrOptHistory, 2583, "", "", "", 0, true);

                // The out parameter must be assigned before a normal return, and it stays 0.
                Count = 0;
                /// Building Query for the selection of records w.r.to particular financial year and firm number
                lStrQuery.Append(" WITH HRT AS (SELECT * FROM HRTBLOCKS WHERE FinYear = '" + vLoginUser.FinancialYear.Substring(0, 4) + "') ");
                // The HRT block is limited to FinYear equal to the first four characters of
                // FinancialYear. The client name joins last, first and middle names with single
                // spaces, and a null part is replaced with an empty string.
                lStrQuery.Append(" SELECT A.CFIRMNUMBER CFIRMNUMBER, A.DTRANSACTIONDATE DTRANSACTIONDATE,A.CCLIENTCODE CCLIENTCODE ,NVL(C.CCLILNAME,'')||' '||NVL(C.CCLIFNAME,'')||' '||NVL(C.CCLIMNAME,'') CLIENTNAME,A.NPRODUCTCODE NPRODUCTCODE, ");
                // The product label is the product name, or GENERAL when none is found, followed
                // in parentheses by the product, instrument type and series descriptions separated
                // by " / ". Each part shows NA when its code is null or -1 or no row matches. For
                // example, product X, code -1, instrument Y and a null series give "X    (NA / Y /
                // NA) ".
                lStrQuery.Append(" NVL(B.CPRODUCTNAME,'GENERAL') || '    (' ||   CASE WHEN NVL(A.NPRODUCTCODE, -1) = -1 THEN  'NA' ELSE NVL(P.CDESCRIPTION, 'NA') END || ' / ' || CASE WHEN NVL(A.NINSTRUMENTTYPE, -1) = -1 THEN 'NA' ");
                lStrQuery.Append(" ELSE NVL(I.CINSDESCRIPTION, 'NA') END || ' / ' || CASE WHEN NVL(A.NSERIES, -1) = -1 THEN 'NA'  ELSE NVL(S.CSERIESNAME, 'NA') END || ') ' AS NPRODUCTNAME,A.NBLOCKAMOUNT AS NBLOCKAMOUNT,A.CNARRATIONLINE1 AS CNARRATIONLINE1,A.CNARRATIONLINE2 AS CNARRATIONLINE2,  A.CNARRATIONLINE3 AS CNARRATIONLINE3,A.CNARRATIONLINE4 AS CNARRATIONLINE4 ");
                // Every join is a LEFT JOIN, so an entry is kept even when its product,
                // instrument, series or client row is missing; those columns then fall back to the
                // defaults above.
                lStrQuery.Append("  FROM HRT A LEFT JOIN PRODUCTMASTER B ON A.NPRODUCTCODE=B.NPRODUCTCODE LEFT JOIN INSTRUMENTTYPE I ON A.NINSTRUMENTTYPE=I.NINSTRUMENTTYPE LEFT JOIN PRODUCTS P ON A.NINSTRUMENTTYPE=P.NINSTRUMENTTYPE LEFT JOIN SERIESMASTER S ON A.NSERIES=S.NSERIES LEFT JOIN BROKERNORMS C ON A.CCLIENTCODE=C.CCLICODE ");
                if (!vRecordnumber.HasValue)
                {
                    // The firm filter is applied to the HRT rows through alias A.
                    lStrQuery.Append("  WHERE A.FIRMNUMBER = '" + vLoginUser.FirmNumber + "' ");
                    lStrQuery.Append(") ");
                    // Rows are ordered by client code, highest first.
                    lStrQuery.Append("  ORDER BY  A.CCLIENTCODE DESC");
                    if (!AllRecords)
                    {
                        // With AllRecords false, the same condition as in getGlobalOffsetMaster is
                        // added, so rows numbered 1 to 999 qualify.
                        lStrQuery.Append(" AND ROWNUMBER_ < 1000 ");
                    }
                    // Query Integration with QueryCreator method for generating dynamic queries of selection
                    string[] lstrFormat = new string[] { lStrQuery.ToString(), " WHERE A.FIRMNUMBER = '" + vLoginUser.FirmNumber + "'" };
                    // As in getGlobalOffsetMaster, the query text and firm filter are passed to
                    // QueryCreator as separate elements.
                    lStrSearchQry = DBHelper.QueryCreator(lstrFormat);
                }
                // ELSE PART- The IF IS ATTACHED ONLY FOR EXCEL EXPORT AND IT SHOULD BE MODIFIED WHEN ANY CHANGE IS DONE WITH LAST CLAUSE
                else
                {
                    lStrQuery.Append("  WHERE A.FIRMNUMBER = '" + vLoginUser.FirmNumber + "'");
                    lStrQuery.Append(") ");
                    // For example, a record number of 50 keeps rows 1 through 50, and AllRecords
                    // is not consulted on this branch.
                    lStrQuery.Append(" WHERE ROWNUMBER_ <= " + vRecordnumber);
                    lStrSearchQry = lStrQuery.ToString();
                }
                // Creating the DbCommand based on the Query formation
                vDbCommand = db.GetSqlStringCommand(lStrSearchQry);
                //Adding out parameter to access the Row Count
                DBHelper.AddCursor(ref vDbCommand, "RowCount");
                // Adding out parameter to access the data selected
                DBHelper.AddCursor(ref vDbCommand, "oRetCursor");
                // Executing the command and fill into Dataset
                vDataSet = db.ExecuteDataSet(vDbCommand);
            }
            finally
            {
                // The command is released whether execution succeeded or threw.
                if (vDbCommand != null) vDbCommand.Dispose();
            }

            return vDataSet;
        }
        #endregion

        #region UpdateHRTEntryDetails
        /// <summary>
        /// Writes one HRT entry through the UpdateHRTEntryDetails stored procedure, using the same
        /// action-to-status mapping as UpdateGlobaloffsetMaster (Update gives U, Delete gives D,
        /// Ignore gives V). It returns "OK" or the caught exception's message. For any other action
        /// no command is built.
        /// </summary>
        public string UpdateHRTEntryDetails(GlobalOffsetMasterParam vDpParam, string UserAction)
        {
            //Creating default return message
            string lRetVal = null;
            //Default Declaration of DbCommand object for executing sp or query
            DbCommand vDbCommand = null;
            string lStrOptHistory;

            // Try catch block for exception management
            try
            {

                #region BLOCK FOR UPDATING USER LOG

                // According to the user action the log message will be written and the command is built
                if (UserAction == "Delete" || UserAction == "Update" || UserAction == "Ignore")
                {
                    // For example, client code C001 with action Delete produces the log text "Code
                    // : C001 | Delete".
                    lStrOptHistory = "Code : " + vDpParam.ClientCode + " | " + UserAction;
                    // Creation of object for class dalLDClassLibrary and log is written to the backend server
                    new dalLDClassLibrary(vLoginUser).OptionHistory("UpdateHRTEntryDetails", lStrOptHistory, 2583, "", "", "", 0, true);

                    // Creating storedproc command for creation of command open in the backend
                    vDbCommand = db.GetStoredProcCommand("UpdateHRTEntryDetails");

                    // According to the user action passing value in the status parameter
                    if (UserAction == "Update")
                    {
                        // This branch is reached only for the exact string "Update", because the
                        // comparison is case-sensitive.
                        db.AddInParameter(vDbCommand, "pwtStatus", DbType.String, "U");
                    }
                    else
                    {
                        if (UserAction == "Delete")
                        {
                            db.AddInParameter(vDbCommand, "pwtStatus", DbType.String, "D");
                        }
                        else
                        {
                            if (UserAction == "Ignore")
                            {
                                db.AddInParameter(vDbCommand, "pwtStatus", DbType.String, "V");
                            }
                        }
                    }

                    //Adding input parameter as master data field                
                    db.AddInParameter(vDbCommand, "cFirmNumber", DbType.String, vDpParam.CFIRMNUMBER);
                    // The date is sent as a string with a two-digit day, abbreviated month name
                    // and four-digit year. The month name comes from the current culture's
                    // formatting.
                    db.AddInParameter(vDbCommand, "DTRANSACTIONDATE", DbType.String, vDpParam.DTRANSACTIONDATE.ToString("dd/MMM/yyyy"));
                    db.AddInParameter(vDbCommand, "cclientcode", DbType.String, vDpParam.ClientCode);
                    // The product code is the only product field sent. The instrument type and
                    // series that the read query joins on are not passed to the procedure.
                    db.AddInParameter(vDbCommand, "NPRODUCTCODE", DbType.Int32, vDpParam.NPRODUCTCODE);
                    // The block amount is sent as Double, matching NBLOCKAMOUNT in the read query.
                    db.AddInParameter(vDbCommand, "nBlockAmount", DbType.Double, vDpParam.NBLOCKAMOUNT);                
                    // Only the first narration line is sent, although getHRTEntryMaster returns
                    // four narration columns.
                    db.AddInParameter(vDbCommand, "cNarrationline1", DbType.String, vDpParam.CNARRATIONLINE1);
                }
                #endregion

                // Passing Command object to ExecuteNonQuery method for execution for
                // DML Operations, sp which doesn't return any cursor or outparameter
                int vRowsAff = db.ExecuteNonQuery(vDbCommand);
                // "OK" does not depend on the affected-row count, so a call that changes no rows
                // still reports success.
                lRetVal = "OK";
            }
            catch (Exception ex)
            {
                //Assigning the error message to Return value
                lRetVal = ex.Message;
            }
            finally
            {
                //Releasing the DB Command
                if (vDbCommand != null) vDbCommand.Dispose();
            }
            // Callers must compare the result with "OK" to detect failure, because exceptions
            // never leave this method.
            return lRetVal;
        }
        #endregion


    }
}
