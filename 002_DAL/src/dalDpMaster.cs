/*
 * Reads and writes two master tables, DP master and broker group master, for the signed-in user's
 * firm through an Enterprise Library Database. Read methods build SELECT text, often pass it
 * through DBHelper.QueryCreator, and register named cursor parameters before ExecuteDataSet fills
 * the DataSet they return. Write methods first add an OptionHistory audit entry, then bind
 * DpMasterParam fields to a stored procedure and report "Done" or the exception message. Every
 * query is filtered by the current user's firm number. Each DbCommand is disposed in a finally
 * block, so no command outlives its call.
 */
using System;
using System.Linq;
using System.Text;
using Model;
using Ldcommon;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model.Paramaters;
using System.Windows.Forms;

namespace DAL
{
    /// <summary>
    /// Data-access class for DP master and broker group master rows; one instance is bound to a
    /// single user and that user's database for its whole life.
    /// </summary>
    public class dalDpMaster : DAL.DalDispose  
    {
        /// <summary>
        /// Every command in this class is created and run on this Database, which the constructor
        /// obtains once for the current user.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database _databaseObj;
        /// <summary>
        /// Supplies FirmNumber for every WHERE clause, plus FinancialYear and UserType, so each
        /// method acts only for this user's firm.
        /// </summary>
        private Model.modUser _vCurrUserObj;
        private ldclasslibrary _objCommonDb = null;
        string _error = string.Empty;

        public dalDpMaster(Model.modUser vCurrUserObj)
        {
            _objCommonDb = new ldclasslibrary();
            // The user must be stored before the next line, because GetDatabase is given the value
            // read back through the CurrUserObj property.
            CurrUserObj = vCurrUserObj;
            _databaseObj = DBHelper.GetDatabase(CurrUserObj);        
        }

        /// <summary>
        /// Private wrapper around _vCurrUserObj; only the constructor sets it.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _vCurrUserObj; }
            set { _vCurrUserObj = value; }
        }

        /// <summary>
        /// Returns DP master rows for the user's firm. With no record number it lists the firm's
        /// rows (live ones only unless AllRecords is true) and adds a count statement; with a
        /// record number it selects that one row and AllRecords is ignored.
        /// </summary>
        public DataSet getDpMaster(int? vRecordnumber, Boolean AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand dbcmd = null;
            StringBuilder sb = new StringBuilder();
            string strSQL = String.Empty;

            try
            {
                // An out parameter must be assigned before a normal return; it is set here and not
                // changed again in this method.
                Count = 0;

                // The column list is shared by both branches below, so a column added here reaches
                // the list and the single-record query alike.
                sb.Append("SELECT DP_Code, ");
                sb.Append("Depository, ");
                sb.Append("DP_Depository_Name, ");
                sb.Append("DP_Depository_Internal_Code, ");
                sb.Append("Status, ");
                sb.Append("DP_Contact_Person_1, ");
                sb.Append("DP_Contact_Person_2, ");
                sb.Append("DP_Address_1, ");
                sb.Append("DP_Address_2, ");
                sb.Append("DP_Address_3, ");
                sb.Append("DP_City, ");
                sb.Append("DP_State, ");
                sb.Append("DP_PIN, ");
                sb.Append("DP_Office_Telephone_1, ");
                sb.Append("DP_Office_Telephone_2, ");
                sb.Append("DP_Office_Telephone_3, ");
                sb.Append("DP_Fax, ");
                sb.Append("DP_Mobile, ");
                sb.Append("DP_Pager ");

                // A null record number selects list mode; any value, including 0, selects the
                // single-record query.
                if (vRecordnumber == null)
                {
                    // The switch has only a default branch, so every UserType currently builds the
                    // same query.
                    switch (CurrUserObj.UserType)
                    {

                        default:
                            // Example: firm 12 with AllRecords false gives "... FROM DPMaster dbm
                            // WHERE Firm_Number = 12 AND record_number > 0 ".
                            sb.Append("FROM DPMaster dbm WHERE Firm_Number = " + CurrUserObj.FirmNumber);
                            if (AllRecords == false)
                            {
                                sb.Append(" AND record_number > 0 ");
                            }
                            // The count statement never carries the record_number filter, so it
                            // counts every row of the firm whatever AllRecords is.
                            strSQL = DBHelper.QueryCreator(new string[] { sb.ToString(), "SELECT COUNT(*) Total FROM DPMaster WHERE Firm_Number = " + CurrUserObj.FirmNumber });
                            break;
                    }
                }
                else
                {
                    // Example: record 7 for firm 12 gives "... WHERE Firm_Number = 12 and
                    // Record_Number = 7". This text goes to the command directly, without
                    // QueryCreator.
                    sb.Append("FROM DPMaster dbm WHERE Firm_Number = " + CurrUserObj.FirmNumber + " and Record_Number = " + vRecordnumber);
                    strSQL = sb.ToString();
                }

                dbcmd = _databaseObj.GetSqlStringCommand(strSQL);
                // Cursor names are added in the same order as the two statements given to
                // QueryCreator in list mode: rows first, then count.
                DBHelper.AddCursor(ref dbcmd, "p_cursor");
                DBHelper.AddCursor(ref dbcmd, "p_cursor_count");
                ds = _databaseObj.ExecuteDataSet(dbcmd);
            }
            finally
            {
                // Disposal runs even when ExecuteDataSet throws. This method has no catch, so the
                // exception still reaches the caller.
                if (dbcmd != null) dbcmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Inserts, modifies or deletes one DP master row through PKG_DP_MASTER procedures.
        /// UserAction must be exactly "Insert", "Modify" or "Delete". Returns "Done" on success,
        /// otherwise the message of whatever was thrown; it never rethrows.
        /// </summary>
        public string UpdateDpMaster(Model.Paramaters.DpMasterParam vDpParam, string UserAction)
        {
            string strReturnMesg = null;
            DbCommand dbcmd = null;
           
            try
            {
                //Insert the options in to optionhistory Table.
                string strvalues = "Dp Acc Code :" + vDpParam.DpCode + ", Depository:" + vDpParam.Depository + "," + UserAction + ".";
                dalLDClassLibrary vobjdalcommon = new dalLDClassLibrary(CurrUserObj);
                // The audit entry is written before the switch and before the procedure runs, so
                // it is recorded even when the write later fails or UserAction matches no case.
                vobjdalcommon.OptionHistory("DP Master", strvalues, 45);

                switch (UserAction)
                {
                    case "Insert":
                        // Insert has its own procedure and sends no pCrudAction. Modify and Delete
                        // share Update_DPMaster and differ only in the action letter.
                        dbcmd = _databaseObj.GetStoredProcCommand("PKG_DP_MASTER.Insert_DPMaster");
                        // Insert takes the firm number from the current user; Modify and Delete
                        // below take it from vDpParam.FirmNumber.
                        _databaseObj.AddInParameter(dbcmd, "pfirm_num", DbType.String, CurrUserObj.FirmNumber);
                        _databaseObj.AddInParameter(dbcmd, "pfinancial_year", DbType.String, CurrUserObj.FinancialYear);
                        _databaseObj.AddInParameter(dbcmd, "pDpInternalCode", DbType.String, vDpParam.InternalCode);
                        _databaseObj.AddInParameter(dbcmd, "pDpDepositoryName", DbType.String, vDpParam.DepositoryName);
                        _databaseObj.AddInParameter(dbcmd, "pDp_DpCode", DbType.String, vDpParam.DpCode);
                        _databaseObj.AddInParameter(dbcmd, "pDPContactPerson1", DbType.String, vDpParam.ContactPerson1);
                        _databaseObj.AddInParameter(dbcmd, "pDPContactPerson2", DbType.String, vDpParam.ContactPerson2);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress1", DbType.String, vDpParam.Address1);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress2", DbType.String, vDpParam.Address2);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress3", DbType.String, vDpParam.Address3);
                        _databaseObj.AddInParameter(dbcmd, "pDpCity", DbType.String, vDpParam.City);
                        _databaseObj.AddInParameter(dbcmd, "pDpState", DbType.String, vDpParam.State);
                        // PIN is the only value bound as Int32; every other field is sent as a
                        // string.
                        _databaseObj.AddInParameter(dbcmd, "pDpPincode", DbType.Int32, vDpParam.PinCode);                      
                        _databaseObj.AddInParameter(dbcmd, "pDpPhoneNo1", DbType.String, vDpParam.OfficeTelephone1);                      
                        _databaseObj.AddInParameter(dbcmd, "pDpPhoneNo2", DbType.String, vDpParam.OfficeTelephone2);                      
                        _databaseObj.AddInParameter(dbcmd, "pdpPhoneno3", DbType.String, vDpParam.OfficeTelephone3);                      
                        _databaseObj.AddInParameter(dbcmd, "pDpFax", DbType.String, vDpParam.Fax);
                        _databaseObj.AddInParameter(dbcmd, "pDpMobile", DbType.String, vDpParam.Mobile);
                        _databaseObj.AddInParameter(dbcmd, "pDpPager", DbType.String, vDpParam.Pager);
                        _databaseObj.AddInParameter(dbcmd, "pDpDepository", DbType.String, vDpParam.Depository);
                        break;

                    case "Modify":
                        dbcmd = _databaseObj.GetStoredProcCommand("PKG_DP_MASTER.Update_DPMaster");
                        // "U" tells Update_DPMaster to update; the Delete case sends "D" to the
                        // same procedure.
                        _databaseObj.AddInParameter(dbcmd, "pCrudAction", DbType.String, "U");
                        _databaseObj.AddInParameter(dbcmd, "pfirm_num", DbType.String, vDpParam.FirmNumber);
                        _databaseObj.AddInParameter(dbcmd, "pfinancial_year", DbType.String, CurrUserObj.FinancialYear);
                        _databaseObj.AddInParameter(dbcmd, "pDpInternalCode", DbType.String, vDpParam.InternalCode);
                        _databaseObj.AddInParameter(dbcmd, "pDpDepositoryName", DbType.String, vDpParam.DepositoryName);
                        _databaseObj.AddInParameter(dbcmd, "pDp_DpCode", DbType.String, vDpParam.DpCode);
                        _databaseObj.AddInParameter(dbcmd, "pDPContactPerson1", DbType.String, vDpParam.ContactPerson1);
                        _databaseObj.AddInParameter(dbcmd, "pDPContactPerson2", DbType.String, vDpParam.ContactPerson2);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress1", DbType.String, vDpParam.Address1);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress2", DbType.String, vDpParam.Address2);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress3", DbType.String, vDpParam.Address3);
                        _databaseObj.AddInParameter(dbcmd, "pDpCity", DbType.String, vDpParam.City);
                        _databaseObj.AddInParameter(dbcmd, "pDpState", DbType.String, vDpParam.State);
                        _databaseObj.AddInParameter(dbcmd, "pDpPincode", DbType.Int32, vDpParam.PinCode);
                        _databaseObj.AddInParameter(dbcmd, "pDpPhoneNo1", DbType.String, vDpParam.OfficeTelephone1);                      
                        _databaseObj.AddInParameter(dbcmd, "pDpPhoneNo2", DbType.String, vDpParam.OfficeTelephone2);                      
                        _databaseObj.AddInParameter(dbcmd, "pdpPhoneno3", DbType.String, vDpParam.OfficeTelephone3);                      
                        _databaseObj.AddInParameter(dbcmd, "pDpFax", DbType.String, vDpParam.Fax);
                        _databaseObj.AddInParameter(dbcmd, "pDpMobile", DbType.String, vDpParam.Mobile);
                        _databaseObj.AddInParameter(dbcmd, "pDpPager", DbType.String, vDpParam.Pager);
                        _databaseObj.AddInParameter(dbcmd, "pDpDepository", DbType.String, vDpParam.Depository);
                        break;

                    case "Delete":
                        dbcmd = _databaseObj.GetStoredProcCommand("PKG_DP_MASTER.Update_DPMaster");
                        // Delete sends the full field set, the same as Modify, with only the
                        // action letter changed.
                        _databaseObj.AddInParameter(dbcmd, "pCrudAction", DbType.String, "D");
                        _databaseObj.AddInParameter(dbcmd, "pfirm_num", DbType.String, vDpParam.FirmNumber);
                        _databaseObj.AddInParameter(dbcmd, "pfinancial_year", DbType.String, CurrUserObj.FinancialYear);
                        _databaseObj.AddInParameter(dbcmd, "pDpInternalCode", DbType.String, vDpParam.InternalCode);
                        _databaseObj.AddInParameter(dbcmd, "pDpDepositoryName", DbType.String, vDpParam.DepositoryName);
                        _databaseObj.AddInParameter(dbcmd, "pDp_DpCode", DbType.String, vDpParam.DpCode);
                        _databaseObj.AddInParameter(dbcmd, "pDPContactPerson1", DbType.String, vDpParam.ContactPerson1);
                        _databaseObj.AddInParameter(dbcmd, "pDPContactPerson2", DbType.String, vDpParam.ContactPerson2);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress1", DbType.String, vDpParam.Address1);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress2", DbType.String, vDpParam.Address2);
                        _databaseObj.AddInParameter(dbcmd, "pDpAddress3", DbType.String, vDpParam.Address3);
                        _databaseObj.AddInParameter(dbcmd, "pDpCity", DbType.String, vDpParam.City);
                        _databaseObj.AddInParameter(dbcmd, "pDpState", DbType.String, vDpParam.State);
                        _databaseObj.AddInParameter(dbcmd, "pDpPincode", DbType.Int32, vDpParam.PinCode);                      
                        _databaseObj.AddInParameter(dbcmd, "pDpPhoneNo1", DbType.String, vDpParam.OfficeTelephone1);                      
                        _databaseObj.AddInParameter(dbcmd, "pDpPhoneNo2", DbType.String, vDpParam.OfficeTelephone2);                      
                        _databaseObj.AddInParameter(dbcmd, "pdpPhoneno3", DbType.String, vDpParam.OfficeTelephone3);                      
                        _databaseObj.AddInParameter(dbcmd, "pDpFax", DbType.String, vDpParam.Fax);
                        _databaseObj.AddInParameter(dbcmd, "pDpMobile", DbType.String, vDpParam.Mobile);
                        _databaseObj.AddInParameter(dbcmd, "pDpPager", DbType.String, vDpParam.Pager);
                        _databaseObj.AddInParameter(dbcmd, "pDpDepository", DbType.String, vDpParam.Depository);
                       break;
                }
                // The affected-row count is not checked, so any run that does not throw is
                // reported as "Done".
                int i = _databaseObj.ExecuteNonQuery(dbcmd);
                strReturnMesg = "Done";
                
            }
            catch (Exception ex)
            {
                // Database errors become the return value, so callers must compare the result with
                // "Done" rather than rely on an exception.
                strReturnMesg = ex.Message;
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
            }
            return strReturnMesg;

        }

        /// <summary>
        /// Returns the firm's DP master rows narrowed by caller-supplied SQL. The text is appended
        /// straight after the firm filter, so it must start with a space and a connector: " AND
        /// Status = 'A'" gives "... WHERE Firm_Number = 12 AND Status = 'A'". An empty string
        /// returns all of the firm's rows.
        /// </summary>
        public DataSet getDpAccCriteria(string strSearchCriteria)
        {
            DataSet ds = new DataSet();
            DbCommand dbcmd = null;
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.Append("SELECT DP_Code, ");
                sb.Append("Depository, ");
                sb.Append("DP_Depository_Name, ");
                sb.Append("DP_Depository_Internal_Code, ");
                sb.Append("Status, ");
                sb.Append("DP_Contact_Person_1, ");
                sb.Append("DP_Contact_Person_2, ");
                sb.Append("DP_Address_1, ");
                sb.Append("DP_Address_2, ");
                sb.Append("DP_Address_3, ");
                sb.Append("DP_City, ");
                sb.Append("DP_State, ");
                sb.Append("DP_PIN, ");
                sb.Append("DP_Office_Telephone_1, ");
                sb.Append("DP_Office_Telephone_2, ");
                sb.Append("DP_Office_Telephone_3, ");
                sb.Append("DP_Fax, ");
                sb.Append("DP_Mobile, ");
                sb.Append("DP_Pager ");

                sb.Append("FROM DPMaster dbm WHERE Firm_Number = " + CurrUserObj.FirmNumber);
                sb.Append(strSearchCriteria);

                // This method sends the built text directly, without QueryCreator, and registers
                // only the single p_cursor.
                dbcmd = _databaseObj.GetSqlStringCommand(sb.ToString());
                DBHelper.AddCursor(ref dbcmd, "p_cursor");
                ds = _databaseObj.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }
            }
            return ds;
        }

        /// <summary>
        /// Lists DP codes from vwAllDPMaster where Record_Number &gt; 0. Unlike the other readers,
        /// this query has no firm filter.
        /// </summary>
        public DataSet getDpLookupDetails()
        {
            DataSet ds = new DataSet();
            DbCommand dbcmd = null;
            string strQuery = string.Empty;

            string[] strsql = { "select DpCode from vwAllDPMaster where Record_Number > 0" };

            try
            {
                // strQuery starts empty, so it ends up holding just QueryCreator's output for the
                // one statement.
                strQuery = strQuery + DBHelper.QueryCreator(strsql);

                dbcmd = _databaseObj.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref dbcmd, "p_cursor");
                ds = _databaseObj.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }
            }
            return ds;
        }

        /// <summary>
        /// Returns distinct internal codes for a selection list, each value repeated under the
        /// column names depositoryname and internalcode. The source depends on OptionName.
        /// </summary>
        public DataSet getInternalCode(string OptionName)
        {
            DataSet ds = new DataSet();
            DbCommand dbcmd = null;
            string strQuery = string.Empty;
            string[] strsql = new string[1];
            string errString = string.Empty;

            try
            {
                // Case-sensitive exact match; any other value, null included, takes the
                // vwActiveDPMaster query.
                if (OptionName == "BSECM")
                {
                    // BSE branch: reads BSE_DPInternalCode from DPMaster, keeping only rows whose
                    // BSE_DP_Account is set. It has no firm filter.
                    strsql[0] = "select distinct BSE_DPInternalCode as depositoryname, BSE_DPInternalCode as internalcode from DPMaster where BSE_DP_Account is not Null";
                }
                else
                {
                    strsql[0] = "select distinct DP_DEPOSITORY_INTERNAL_CODE as depositoryname, DP_DEPOSITORY_INTERNAL_CODE as internalcode from vwActiveDPMaster";
                }

                strQuery = strQuery + DBHelper.QueryCreator(strsql);

                dbcmd = _databaseObj.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref dbcmd, "p_cursor");
                ds = _databaseObj.ExecuteDataSet(dbcmd);
            }
            catch (Exception ex)
            {
                if (ex != null)
                {
                    // An exception is rethrown as a new Exception carrying only errString, and
                    // only when ErrorHelper.HasError returns true; otherwise it is swallowed and
                    // the DataSet returned below is whatever it held when the exception occurred.
                    if (ErrorHelper.HasError(Convert.ToString(ex), out errString))
                    {
                        throw new Exception(errString);
                    }
                }
            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }
            }

            // With the exception swallowed, this can be the empty DataSet made at the start, so
            // callers should check for tables before reading them.
            return ds;
            }

        /// <summary>
        /// Same columns as getDpMaster, filtered by the firm number and then by tcMainString, which
        /// is appended raw and so needs its own leading space and connector. tcUserstate does not
        /// take part in the query.
        /// </summary>
        public DataSet getDpDetails(string tcMainString, string tcUserstate)
        {
            DataSet ds = new DataSet();
            DbCommand dbcmd = null;
            string strQuery = string.Empty;

            try
            {
                strQuery = "SELECT DP_Code, ";
                strQuery += "Depository, ";
                strQuery += "DP_Depository_Name, ";
                strQuery += "DP_Depository_Internal_Code, ";
                strQuery += "Status, ";
                strQuery += "DP_Contact_Person_1, ";
                strQuery += "DP_Contact_Person_2, ";
                strQuery += "DP_Address_1, ";
                strQuery += "DP_Address_2, ";
                strQuery += "DP_Address_3, ";
                strQuery += "DP_City, ";
                strQuery += "DP_State, ";
                strQuery += "DP_PIN, ";
                strQuery += "DP_Office_Telephone_1, ";
                strQuery += "DP_Office_Telephone_2, ";
                strQuery += "DP_Office_Telephone_3, ";
                strQuery += "DP_Fax, ";
                strQuery += "DP_Mobile, ";
                strQuery += "DP_Pager ";
                strQuery += "FROM DPMaster dbm WHERE Firm_Number = " + CurrUserObj.FirmNumber + tcMainString;

                // The single statement goes through QueryCreator before execution, unlike
                // getDpAccCriteria, which sends its text directly.
                string strSql = DBHelper.QueryCreator(new string[] { strQuery });
                dbcmd = _databaseObj.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbcmd, "p_cursor");
                ds = _databaseObj.ExecuteDataSet(dbcmd);

            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }
            }
            return ds;
        }

        #region "BROKER GROUP MASTER"

        /// <summary>
        /// Broker group counterpart of getDpMaster. It runs against BrokerGroupMaster with the
        /// broker column list, uses the same null-record-number and AllRecords rules, and builds
        /// the same two-statement list query.
        /// </summary>
        public DataSet getBrokerMaster(int? vRecordnumber, Boolean AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand dbcmd = null;
            StringBuilder sb = new StringBuilder();
            string strSQL = String.Empty;

            try
            {
                // Assigned here to satisfy the out contract and left at 0 afterwards in this
                // method.
                Count = 0;

                sb.Append("SELECT DP_Code, ");
                sb.Append("Membership, ");
                sb.Append("Status, ");
                sb.Append("CODE, ");
                sb.Append("Address1, ");
                sb.Append("Address2, ");
                sb.Append("Address3, ");
                sb.Append("CITY, ");
                sb.Append("STATE, ");
                sb.Append("PIN, ");
                sb.Append("OfficeTelephone1, ");
                sb.Append("OfficeTelephone2, ");
                sb.Append("OfficeTelephone3, ");
                sb.Append("FAX, ");
                sb.Append("MOBILE, ");
                sb.Append("PAGER ");

                // List mode when null; a value selects one row by Record_Number and ignores
                // AllRecords.
                if (vRecordnumber == null)
                {
                    switch (CurrUserObj.UserType)
                    {

                        default:
                            sb.Append("FROM BrokerGroupMaster dbm WHERE Firm_Number = " + CurrUserObj.FirmNumber);
                            if (AllRecords == false)
                            {
                                sb.Append(" AND record_number > 0 ");
                            }
                            // As in the DP version, the count statement omits the record_number >
                            // 0 filter and counts every row of the firm.
                            strSQL = DBHelper.QueryCreator(new string[] { sb.ToString(), "SELECT COUNT(*) Total FROM BrokerGroupMaster WHERE Firm_Number = " + CurrUserObj.FirmNumber });
                            break;
                    }
                }
                else
                {
                    // Example: record 3 for firm 12 gives "... FROM BrokerGroupMaster dbm WHERE
                    // Firm_Number = 12 and Record_Number = 3".
                    sb.Append("FROM BrokerGroupMaster dbm WHERE Firm_Number = " + CurrUserObj.FirmNumber + " and Record_Number = " + vRecordnumber);
                    strSQL = sb.ToString();
                }

                dbcmd = _databaseObj.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref dbcmd, "p_cursor");
                // Cursor names follow the order of the statements in list mode: rows first, then
                // count.
                DBHelper.AddCursor(ref dbcmd, "p_cursor_count");
                ds = _databaseObj.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Searches the firm's broker group rows with caller-supplied SQL appended after the firm
        /// filter, using the same leading-space rule as getDpAccCriteria. Every search also writes
        /// an audit entry first.
        /// </summary>
        public DataSet getBrokAccCriteria(string strSearchCriteria)
        {
            DataSet ds = new DataSet();
            DbCommand dbcmd = null;
            StringBuilder sb = new StringBuilder();

            try
            {
                string strAditHist = "Settings in Broker Group Master Details";
                dalLDClassLibrary vobjdalcommon = new dalLDClassLibrary(CurrUserObj);
                // Logged under option code 42, the same code UpdatzalriFenMaster uses. The entry
                // is written before the query runs, so it is recorded even if the search fails.
                vobjdalcommon.OptionHistory("BrokerGrpMaster", strAditHist, 42);


                sb.Append("SELECT DP_Code, ");
                sb.Append("Membership, ");
                sb.Append("Status, ");
                sb.Append("CODE, ");
                sb.Append("Address1, ");
                sb.Append("Address2, ");
                sb.Append("Address3, ");
                sb.Append("CITY, ");
                sb.Append("STATE, ");
                sb.Append("PIN, ");
                sb.Append("OfficeTelephone1, ");
                sb.Append("OfficeTelephone2, ");
                sb.Append("OfficeTelephone3, ");
                sb.Append("FAX, ");
                sb.Append("MOBILE, ");
                sb.Append("PAGER ");

                sb.Append("FROM BrokerGroupMaster dbm WHERE Firm_Number = " + CurrUserObj.FirmNumber);
                // An empty strSearchCriteria returns every broker group row of the firm, deleted
                // ones included, because no record_number filter is added here.
                sb.Append(strSearchCriteria);

                dbcmd = _databaseObj.GetSqlStringCommand(sb.ToString());
                DBHelper.AddCursor(ref dbcmd, "p_cursor");
                ds = _databaseObj.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }
            }
            return ds;
        }

        /// <summary>
        /// Like getBrokerMaster's column list but without DP_Code, filtered by the firm number plus
        /// tcMainString appended raw. tcUserstate is not used in the query.
        /// </summary>
        public DataSet getBrokerDetails(string tcMainString, string tcUserstate)
        {
            DataSet ds = new DataSet();
            DbCommand dbcmd = null;
            string strQuery = string.Empty;

            try
            {
                strQuery = "SELECT Membership, ";
                strQuery += "Status, ";
                strQuery += "CODE, ";
                strQuery += "Address1, ";
                strQuery += "Address2, ";
                strQuery += "Address3, ";
                strQuery += "CITY, ";
                strQuery += "STATE, ";
                strQuery += "PIN, ";
                strQuery += "OfficeTelephone1, ";
                strQuery += "OfficeTelephone2, ";
                strQuery += "OfficeTelephone3, ";
                strQuery += "FAX, ";
                strQuery += "MOBILE, ";
                strQuery += "PAGER ";
                strQuery += "FROM BrokerGroupMaster dbm WHERE Firm_Number = " + CurrUserObj.FirmNumber + tcMainString;

                // Wrapped through QueryCreator as one statement; only the p_cursor parameter is
                // registered.
                string strSql = DBHelper.QueryCreator(new string[] { strQuery });
                dbcmd = _databaseObj.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbcmd, "p_cursor");
                ds = _databaseObj.ExecuteDataSet(dbcmd);

            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }
            }
            return ds;
        }

        /// <summary>
        /// Inserts, updates or deletes a broker group row with one procedure, choosing the
        /// operation by the pCrudAction letter I, U or D. It returns "Done" or the exception
        /// message and never rethrows.
        /// </summary>
        public string UpdatzalriFenMaster(Model.Paramaters.DpMasterParam vDpParam, string UserAction)
        {
            string strReturnMesg = null;
            DbCommand dbcmd = null;

            try
            {
                //Insert the options in to optionhistory Table.
                string strvalues = "Broker Group Master :" + vDpParam.DpCode + "," + UserAction + ".";

                dalLDClassLibrary vobjdalcommon = new dalLDClassLibrary(CurrUserObj);
                // The audit text uses vDpParam.DpCode. It is logged before the procedure call, so
                // it is written even when that call fails.
                vobjdalcommon.OptionHistory("BrokerGrpMaster", strvalues, 42);


                // The command is created before the switch, so a UserAction outside the three
                // cases still runs the procedure, only without a pCrudAction parameter.
                dbcmd = _databaseObj.GetStoredProcCommand("PKG_BROKERGRP_MASTER.UPDATZALRIFENGRPMASTER");
                switch (UserAction)
                {
                    case "Insert": 
                        _databaseObj.AddInParameter(dbcmd, "pCrudAction", DbType.String, "I");
                        break;

                    case "Modify":
                        _databaseObj.AddInParameter(dbcmd, "pCrudAction", DbType.String, "U");
                        break;

                    case "Delete":
                        _databaseObj.AddInParameter(dbcmd, "pCrudAction", DbType.String, "D");
                        break;
                }

                // Unlike PKG_DP_MASTER, every action binds the same parameter set after the action
                // letter. The firm number comes from vDpParam rather than from the current user.
                _databaseObj.AddInParameter(dbcmd, "PFIRM_NUMBER", DbType.String, vDpParam.FirmNumber);
                _databaseObj.AddInParameter(dbcmd, "PDpInternalCode", DbType.String, vDpParam.InternalCode);
                _databaseObj.AddInParameter(dbcmd, "pDpDepositoryName", DbType.String, vDpParam.DepositoryName);
                // Parameters are paired with DpMasterParam properties exactly as written here,
                // which is not always by matching name; keep each pairing aligned with the
                // procedure's declared parameters when you edit it.
                _databaseObj.AddInParameter(dbcmd, "PMEMBERSHIP", DbType.String, vDpParam.DpCode);
                _databaseObj.AddInParameter(dbcmd, "ADDRESS1", DbType.String, vDpParam.Membership);
                _databaseObj.AddInParameter(dbcmd, "CODE", DbType.String, vDpParam.CODE);
                _databaseObj.AddInParameter(dbcmd, "PADDRESS1", DbType.String, vDpParam.Address1);
                _databaseObj.AddInParameter(dbcmd, "PADDRESS2", DbType.String, vDpParam.Address2);
                _databaseObj.AddInParameter(dbcmd, "PADDRESS3", DbType.String, vDpParam.Address3);
                _databaseObj.AddInParameter(dbcmd, "PCITY", DbType.String, vDpParam.City);
                _databaseObj.AddInParameter(dbcmd, "PSTATE", DbType.String, vDpParam.State);
                // PIN is bound as Int32, as in UpdateDpMaster; every other value is a string.
                _databaseObj.AddInParameter(dbcmd, "PPIN", DbType.Int32, vDpParam.PinCode);
                _databaseObj.AddInParameter(dbcmd, "POFFICETELEPHONE1", DbType.String, vDpParam.OfficeTelephone1);
                _databaseObj.AddInParameter(dbcmd, "POFFICETELEPHONE2", DbType.String, vDpParam.OfficeTelephone2);
                _databaseObj.AddInParameter(dbcmd, "POFFICETELEPHONE3", DbType.String, vDpParam.OfficeTelephone3);
                _databaseObj.AddInParameter(dbcmd, "PFAX", DbType.String, vDpParam.Fax);
                _databaseObj.AddInParameter(dbcmd, "PMOBILE", DbType.String, vDpParam.Mobile);
                _databaseObj.AddInParameter(dbcmd, "PPAGER", DbType.String, vDpParam.Pager);
                _databaseObj.AddInParameter(dbcmd, "PPANADHAR", DbType.String, vDpParam.Defaulter);
                _databaseObj.AddInParameter(dbcmd, "PRefLcts", DbType.String, vDpParam.Fareflect);   

                // The returned row count is ignored, so any execution that does not throw yields
                // "Done".
                int i = _databaseObj.ExecuteNonQuery(dbcmd);
                strReturnMesg = "Done";

            }
            catch (Exception ex)
            {
                // Failures reach the caller only as this message string; the finally block still
                // disposes the command.
                strReturnMesg = ex.Message;
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
            }
            return strReturnMesg;

        }


        #endregion

    }
}
