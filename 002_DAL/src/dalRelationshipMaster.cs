/*
 * Loads and saves relationship rows for the current user's firm. Reads come from scehosaud001 and
 * writes go through stored procedures. GetRelationshipMaster builds a multi-statement SQL text: it
 * sets a date format, then selects each row with two computed share percentages, binds cursors
 * po_info and po_info1 and returns the DataSet. SetRelationshipMaster records the action through
 * OptionHistory, then runs the procedure for action code ADD, MOD or DEL and returns a message
 * rather than throwing. The Database and user are fixed in the constructor and shared by both
 * methods.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public class dalRelationshipMaster : DalDispose
    {
        Database db;
     
        /// <summary>
        /// Hides the user field from the debugger's variable windows; it applies to _currUserObj,
        /// the next declaration.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

        private Model.modUser _currUserObj;

        /// <summary>
        /// The local strSql declared in GetRelationshipMaster hides this field inside that method.
        /// </summary>
        string strSql;

        /// <summary>
        /// CurrUserObj is set before GetDatabase because GetDatabase reads it.
        /// </summary>
        public dalRelationshipMaster(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.db = DBHelper.GetDatabase(CurrUserObj);
        }
        private Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        #region Relationship Master commands

        /// <summary>
        /// Returns rows for the user's firm with two derived columns. FNSHAREPERCENT is the row's
        /// fnsharepercent, rounded to 4 places, times 100, divided by the sum of rounded
        /// fnsharepercent in SCEHO_SAUDA without two fixed owner codes, then rounded to 2. For
        /// example, 2.5 over a sum of 10 gives 25.00, and a zero share gives 0 without dividing.
        /// SOBRSHAREPERCENT works the same way over SCEHO_ORD02.
        /// </summary>
        public System.Data.DataSet GetRelationshipMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
         
            string strSql = string.Empty;
            try
            {
           

                Count = 0;
                if (AllRecords)
                {
                    // The first statement sets the date format to dd-mon-yyyy. The schema name
                    // joins "LD0000" with the first four characters of FinancialYear, e.g.
                    // "2023-24" gives 'LD00002023'.
                    strSql = "SELECT first transactionssetdateformat('dd-mon-yyyy') from dual;";
                    strSql += "SELECT first transactionssetschema('LD0000" + CurrUserObj.FinancialYear.Substring(0, 4) + "',r.*, ";
                    strSql += "CASE WHEN fnsharepercent = 0 THEN 0 " ;
                    // In this branch the SOBRSHAREPERCENT denominator is also restricted to the
                    // user's firm; the else branch sums across all firms.
                    strSql += "ELSE ROUND((ROUND(fnsharepercent,4) * 100) / (SELECT SUM(ROUND(fnsharepercent,4)) FROM SCEHO_SAUDA where soownercode <> 'FST040' and soownercode <> 'FST039'),2) END AS FNSHAREPERCENT, "
                    + "CASE WHEN sceho_ord02.sobrsharepercent = 0 THEN 0 ELSE ROUND((ROUND(sceho_ord02.sobrsharepercent,4) * 100) / (SELECT SUM(sobrsharepercent) FROM SCEHO_ORD02 "
                    + "where soordercode <> 'FST040' AND SCEHO_ORD02.cfirmnumber = '" + CurrUserObj.FirmNumber + "'),2) END AS SOBRSHAREPERCENT ";
                    // No FROM clause is appended to strSql here; the FROM with the firm filter is
                    // passed to QueryCreator only as its second argument.
                    strSql = DBHelper.QueryCreator(new[] { strSql, "FROM   scehosaud001 r WHERE cfirmnumber = '" + CurrUserObj.FirmNumber + "' " });
                }
                else
                {
                    strSql = "SELECT first transactionssetdateformat('dd-mon-yyyy') from dual;";
                    strSql += "SELECT first transactionssetschema('LD0000"+CurrUserObj.FinancialYear.Substring(0,4)+"',r.*, ";
                    strSql += "CASE WHEN fnsharepercent = 0 THEN 0 ";
                    strSql += "ELSE ROUND((ROUND(fnsharepercent,4) * 100) / (SELECT SUM(ROUND(fnsharepercent,4)) FROM SCEHO_SAUDA where soownercode <> 'FST040' and soownercode <> 'FST039'),2) END AS FNSHAREPERCENT, "
                    + "CASE WHEN sceho_ord02.sobrsharepercent = 0 THEN 0 ELSE ROUND((ROUND(sceho_ord02.sobrsharepercent,4) * 100) / (SELECT SUM(sobrsharepercent) FROM SCEHO_ORD02 "
                    + "where soordercode <> 'FST040'),2) END AS SOBRSHAREPERCENT ";
                    // The else branch appends FROM itself and filters on both firm and the
                    // four-character year.
                    strSql += "FROM   scehosaud001 r  ";
                    if (!vRecordnumber.HasValue)
                    {
                        strSql += string.Format(@"WHERE cfirmnumber = '{0}' AND cfinancialyear = '{1}' ", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4));
                        // AllRecords is always false in this branch, so the name filter below is
                        // always added: only rows whose upper-cased soownername starts with A.
                        if (!AllRecords)
                        {
                            strSql += @"AND Upper(soownername) LIKE 'A%'";
                        }
                        strSql = DBHelper.QueryCreator(new[] { strSql, "FROM   scehosaud001 r WHERE cfirmnumber = '" + CurrUserObj.FirmNumber + "' " });
                    }
                    else
                    {
                        strSql += string.Format(@"WHERE cfirmnumber = '{0}' AND cfinancialyear = '{1}' ", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4));
                        // The single-record path skips QueryCreator and compares soownercode with
                        // the number as text, e.g. 7 gives "soownercode = '7'".
                        strSql += string.Format(@"AND soownercode = '{0}'", vRecordnumber);
                    }
                }
                cmd = db.GetSqlStringCommand(strSql);
                // Two cursors are added to the finished command before ExecuteDataSet.
                DBHelper.AddCursor(ref cmd, "po_info");
                DBHelper.AddCursor(ref cmd, "po_info1");


                ds = db.ExecuteDataSet(cmd);
            }
            finally
            {
                // With no catch, query failures reach the caller; the command is disposed either
                // way.
                if (cmd != null) cmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Runs the insert, update or delete procedure for action codes ADD, MOD or DEL. The audit
        /// entry is written first, outside the try, so an OptionHistory failure throws to the
        /// caller.
        /// </summary>
        public string SetRelationshipMaster(Model.GetRelationshipMaster vRelationshipParam, string UserAction)
        {
            string functionReturnValue = null;
          
            DbCommand cmd = null;


            // Audit text example: owner code R01 with MOD gives "Relationship
            // Code:R01~UserAction:MOD".
            string option_details = "Relationship Code:" + vRelationshipParam.OOWNCODE + "~" + "UserAction:" + UserAction;
        
            dalLDClassLibrary objCommonFunctions = new dalLDClassLibrary(CurrUserObj);
          

            short optionId = 1821;
            objCommonFunctions.OptionHistory("Relationship", option_details, optionId);

            try
            {

                // ADD and MOD bind the same parameters, named after the columns; only the
                // procedure differs.
                if (UserAction == "ADD" || UserAction == "MOD")
                {
                    if (UserAction == "ADD")
                    {
                        cmd = db.GetStoredProcCommand("SP_INSERTClient_RELATION");
                    }
                    if (UserAction == "MOD")
                    {
                        cmd = db.GetStoredProcCommand("SP_UPDATEClient_RELATION");
                    }

                    db.AddInParameter(cmd, "cfirmnumber", DbType.String, vRelationshipParam.CFIRMNUMBER);
                    db.AddInParameter(cmd, "cfinancialyear", DbType.String, vRelationshipParam.CFINANCIALYEAR);
                    db.AddInParameter(cmd, "soownercode", DbType.String, vRelationshipParam.OOWNCODE);
                    db.AddInParameter(cmd, "fibsacct", DbType.String, vRelationshipParam.FIBSACCT);
                    db.AddInParameter(cmd, "crelationshipaddress1", DbType.String, vRelationshipParam.CRELATIONSHIPADDRESS1);
                    db.AddInParameter(cmd, "crelationshipaddress2", DbType.String, vRelationshipParam.CRELATIONSHIPADDRESS2);
                    db.AddInParameter(cmd, "crelationshipaddress3", DbType.String, vRelationshipParam.CRELATIONSHIPADDRESS3);
                    db.AddInParameter(cmd, "crelationshipcity", DbType.String, vRelationshipParam.CRELATIONSHIPCITY);
                    db.AddInParameter(cmd, "nrelationshippincode", DbType.Double, vRelationshipParam.NRELATIONSHIPPINCODE);
                    db.AddInParameter(cmd, "crelationshipcountry", DbType.String, vRelationshipParam.CRELATIONSHIPCOUNTRY);
                    db.AddInParameter(cmd, "crelationshipstate", DbType.String, vRelationshipParam.CRELATIONSHIPSTATE);
                    db.AddInParameter(cmd, "ctelephone1", DbType.String, vRelationshipParam.CTELEPHONE1);
                    db.AddInParameter(cmd, "cmobileno", DbType.String, vRelationshipParam.CMOBILENO);

                    // The model's NFSHAREPERCENT and NSSHAREPERCENT fill the fnsharepercent and
                    // sobrsharepercent parameters.
                    db.AddInParameter(cmd, "fnsharepercent", DbType.Double, vRelationshipParam.NFSHAREPERCENT);
                    db.AddInParameter(cmd, "sobrsharepercent", DbType.Double, vRelationshipParam.NSSHAREPERCENT);
                    db.AddInParameter(cmd, "cteammanagercode", DbType.String, vRelationshipParam.CTEAMMANAGERCODE);

                    
                    db.AddInParameter(cmd, "insalary", DbType.Double, vRelationshipParam.insalary);
                    db.AddInParameter(cmd, "icdateofjoining", DbType.Date, vRelationshipParam.icdateofjoining);
                    db.AddInParameter(cmd, "icdateofresignation", DbType.Date, vRelationshipParam.icdateofresignation);
                    db.AddInParameter(cmd, "cincentivetype", DbType.String, vRelationshipParam.Cincentivetype);
                }
                else
                {

                    if (UserAction == "DEL")
                    {
                        // Delete binds only firm, financial year and owner code.
                        cmd = db.GetStoredProcCommand("DELETE_AUDICLIE_ACQUIRER");
                        db.AddInParameter(cmd, "cfirmnumber", DbType.String, vRelationshipParam.CFIRMNUMBER);
                        db.AddInParameter(cmd, "cfinancialyear", DbType.String, vRelationshipParam.CFINANCIALYEAR);
                        db.AddInParameter(cmd, "soownercode", DbType.String, vRelationshipParam.OOWNCODE);
                    }



                }
                int retVal = db.ExecuteNonQuery(cmd);

                // The message is built from the action code, e.g. "Relationship ADD Succesfully!".
                // Any exception is caught below and its message is returned instead.
                functionReturnValue = "Relationship " + UserAction + " Succesfully!";



         
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return functionReturnValue;
       
        }
        #endregion


    }
}
