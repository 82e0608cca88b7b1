/*
 * Reads client, family and trader rows for a firm and branch from the CRM and brokerage tables,
 * and writes sub-broker brokerage variations through the fn_insert_subbrok stored procedure. The
 * constructor stores the user, gets the Database from DBHelper and calls
 * DBConnection.Initconnection before any method runs. Every method then takes the firm number from
 * that stored user. Each lookup builds SQL text and appends optional branch and filter clauses,
 * binding the matching parameters only when it adds a clause. Failed lookups come back as null,
 * and the update returns either a success string or the exception message.
 */
#region using

using System;
using LDRakshakDll;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web.UI.WebControls;
using AldeRia.DAL;
using System.Net.NetworkInformation;
using System.Security.Principal;
using UccMaster;
using BtTradeClientM;
using Model = LD.Model;
#endregion


namespace DAL
{
    /// <summary>
    /// All state is fixed at construction: the Database, the library object and the user. Each
    /// instance therefore serves only the user passed to its constructor.
    /// </summary>
    public class dalSubBrokVariation
    {
        #region BaseClass

        /// <summary>
        /// Set once in the constructor from DBHelper for the current user. Every command in this
        /// class is created and executed through it.
        /// </summary>
        Database db = null;
        /// <summary>
        /// Receives the library object's gcErrormessage after each SubBrokerCodeDetail call.
        /// </summary>
        string message = null;
        /// <summary>
        /// Created in the constructor and passed to DBConnection.Initconnection.
        /// SubBrokerCodeDetail later reads its gcErrormessage.
        /// </summary>
        Ldcommon.ldclasslibrary objcombll = null;
        Model.modUser _CurrUserObj = null;

        /// <summary>
        /// The user must be stored before DBHelper.GetDatabase and Initconnection run, because both
        /// receive it through CurrUserObj.
        /// </summary>
        public dalSubBrokVariation(Model.modUser vCurrUserObj)
        {
            objcombll = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            string msg;
            msg = DBConnection.Initconnection(CurrUserObj, objcombll, "");


        }
        /// <summary>
        /// Private wrapper over _CurrUserObj. The constructor assigns through it, and the methods
        /// read FirmNumber and FinancialYear from it.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }

        #endregion

        #region ClientDetails
        /// <summary>
        /// Returns distinct active clients of the user's firm in the given branch that have a
        /// brokerage entry, each with a derived NCFlag label. A null Cbranchcode is bound as an
        /// empty string, so it matches only rows whose branchcode is empty, not every branch. Any
        /// failure returns null.
        /// </summary>
        public System.Data.DataTable getClientDetail(string Cbranchcode, string lcFilter)
        {
            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            string sqlComm = string.Empty;
            string wherecon = string.Empty;
            string filterValue = null;

            // The filter form is chosen from the text. With no quote and no "1=1" the clientcode
            // must match exactly. A quote without "1=1" gives a contains-match, so A1' is bound as
            // %A1'%. Any text containing "1=1", or a null filter, adds no clause.
            if (lcFilter != null)
            {
                if (lcFilter.Contains("'") == false && lcFilter.Contains("1=1") == false)
                {
                    wherecon = " AND BE.clientcode = @filter";
                    filterValue = lcFilter;
                }
                else
                {
                    if (lcFilter.Contains("'") && lcFilter.Contains("1=1") == false)
                    {
                        wherecon = " AND BE.clientcode like @filter";
                        filterValue = "%" + lcFilter + "%";
                    }
                }

            }

            DataTable dtClient = new DataTable();

            try
            {
                // NCFlag is derived from InitL and iccallingfromsplit. InitL LD with split flag 8
                // or 9 gives the 8. or 9. label, and LD with any other flag gives '1. Present'. OL
                // gives '2. New', and every other InitL gives '1. Present'.
                sqlComm = "SELECT distinct br.clientcode,e.accountlname,BE.csubrok11, BE.insert_by, BE.insert_datetime ";
                sqlComm = sqlComm + " , CASE WHEN InitL = 'LD' THEN (CASE WHEN iccallingfromsplit = '8' THEN '8. Dormant A/C'  ";
                sqlComm = sqlComm + " WHEN iccallingfromsplit = '9' THEN '9. Finaging' ELSE '1. Present' END)  ";
                sqlComm = sqlComm + " WHEN InitL = 'OL' THEN '2. New' ELSE '1. Present' END AS NCFlag ";
                // The join to the CRM client master keeps only clients with no inactive_from date
                // there. The excsmaster condition added below applies the same rule on that side.
                sqlComm = sqlComm + " FROM brmaster br "
                    + " INNER JOIN excsmaster e ON br.clientcode = e.clientcode "
                    + " INNER JOIN srijan_crm.crm_client_master zz on br.clientcode=zz.clientcode and zz.inactive_from is null "
                    + " INNER JOIN mis.brokerageentry BE ON br.clientcode = BE.clientcode "
                    + " WHERE e.FIRMNO = @firmno";
                sqlComm = sqlComm + " AND br.branchcode = @branchcode";
                sqlComm = sqlComm + "  and e.inactive_from is null  ";
                // wherecon is empty when no filter applies. @filter is bound only when filterValue
                // was set, and the clause and the parameter must stay in step or the command fails
                // on a missing parameter.
                sqlComm = sqlComm + wherecon;
                sqlComm = sqlComm + " ORDER BY br.clientcode";

                dbCommand = db.GetSqlStringCommand(sqlComm);
                db.AddInParameter(dbCommand, "@firmno", DbType.String, CurrUserObj.FirmNumber);
                db.AddInParameter(dbCommand, "@branchcode", DbType.String, Cbranchcode ?? string.Empty);
                if (filterValue != null)
                    db.AddInParameter(dbCommand, "@filter", DbType.String, filterValue);
                // Returns only the first result table, which is the one produced by this single
                // SELECT.
                ds = db.ExecuteDataSet(dbCommand);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                // The line number is parsed from the stack trace into a local, and the caller
                // receives only null. Callers must therefore read null as a failure, not as an
                // empty result.
                int lnline = 0;
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnline);
                    }
                }
                return null;
            }
            finally
            {

            }
        }



        /// <summary>
        /// Lists distinct family codes with the parent client name for the firm. Only clients that
        /// have a sub-broker variation row of category 1 are included, and every row gets the fixed
        /// NCFlag '2. New'. Unlike getClientDetail, a null or blank branch code drops the branch
        /// clause, so all branches are returned.
        /// </summary>
        public System.Data.DataTable getFamilyDetails(string cbranchcode, string lcFilter)
        {
            string sqlComm = string.Empty;
            string wherecon = string.Empty;
            DbCommand dbCommand = null;
            DataSet ds = new DataSet();
            string filterValue = null;

            // The filter rules are the same as in getClientDetail. The exact form compares
            // cm.clientcode, while the quoted form does a contains-match on cm.familycode, for
            // example F1' binds %F1'%.
            if (lcFilter != null)
            {
                if (lcFilter.Contains("'") == false && lcFilter.Contains("1=1") == false)
                {
                    wherecon = " AND cm.clientcode = @filter";
                    filterValue = lcFilter;
                }
                else
                {
                    if (lcFilter.Contains("'") && lcFilter.Contains("1=1") == false)
                    {
                        wherecon = " AND cm.familycode like @filter";
                        filterValue = "%" + lcFilter + "%";
                    }
                }
            }

            DataTable dtClient = new DataTable();

            try
            {
                sqlComm = "select distinct cm.familycode, gm.parentclientname,  '2. New' AS NCFlag  from crmdb_general.tb_client_master cm ";
                sqlComm = sqlComm + "inner join crmdb_general.tb_group_master gm on cm.familycode = gm.parentclientcode ";
                sqlComm = sqlComm + " inner join srijan_crm.tb_crm_sub_broker_variation zx on zx.fk_reference_id=cm.client_id and zx.fk_crm_category_id=1 ";
                sqlComm = sqlComm + " where cm.firmno = @firmno";
                // The branch clause and its parameter are guarded by the same test, so they are
                // always added together or not at all.
                if (!string.IsNullOrWhiteSpace(cbranchcode))
                    sqlComm = sqlComm + " and zx.branch_code=@branchcode";
                sqlComm = sqlComm + wherecon;
                sqlComm = sqlComm + " ORDER BY cm.familycode ";
                dbCommand = db.GetSqlStringCommand(sqlComm);
                db.AddInParameter(dbCommand, "@firmno", DbType.String, CurrUserObj.FirmNumber);
                if (!string.IsNullOrWhiteSpace(cbranchcode))
                    db.AddInParameter(dbCommand, "@branchcode", DbType.String, cbranchcode);
                if (filterValue != null)
                    db.AddInParameter(dbCommand, "@filter", DbType.String, filterValue);

                ds = db.ExecuteDataSet(dbCommand);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                // Any failure returns null after the stack-trace line number is parsed into a
                // local.
                int lnline = 0;
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnline);
                    }
                }
                return null;
            }
            finally
            {

            }
        }
        #endregion

        #region SubBrokerCodeDetail
        //To get SubBroker Code
        public System.Data.DataTable getSubBrokerCodeVar(string cBranchcode, string lcFilter)
        {
            // Builds the family-to-trader list. Family codes come from the client master, and each
            // is joined to the sbusertrade employee whose code, read as a number, equals the
            // client's service RM. The trader name comes from getEmployeeName.
            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            string sqlComm = string.Empty;
            DataTable dtClient = new DataTable();

            try
            {
                sqlComm = "select distinct  zz.family_code as FamilyCode, ecusr.employeecode AS EmployeeCode, getEmployeeName(ecusr.employeecode) as TraderName  ";
                sqlComm = sqlComm + " from crmdb_general.tb_client_master zz left outer join sbusertrade ecusr  ";
                // Convert to SIGNED INTEGER turns the text employee code into a number, so the
                // comparison with client_service_rm is numeric.
                sqlComm = sqlComm + "on zz.client_service_rm = Convert(ecusr.employeecode,SIGNED INTEGER)  ";
                sqlComm = sqlComm + " inner join crmdb_general.tb_group_master gm on zz.family_code = gm.parentclientcode ";
                // Filtering on ecusr.FIRMNO drops every row where the left join found no employee.
                // Only families with a matched trader are returned.
                sqlComm = sqlComm + " where  ecusr.FIRMNO =@firmno";
                // Only null skips the branch clause here. An empty string still adds the clause
                // and then matches only empty branch codes.
                if (cBranchcode != null)
                {
                    sqlComm = sqlComm + " and ecusr.branchcode=@branchcode";
                }
                // Any filter other than null or "1=1" becomes a contains-match on family_code, so
                // F12 is bound as %F12%. Quotes get no special treatment in this method.
                if (lcFilter != null && lcFilter != "1=1")
                    sqlComm = sqlComm + " AND zz.family_code like @filter";
                sqlComm = sqlComm + " order by EmployeeCode";
                sqlComm = sqlComm + ";";

                dbCommand = db.GetSqlStringCommand(sqlComm);
                db.AddInParameter(dbCommand, "@firmno", DbType.String, CurrUserObj.FirmNumber);
                if (cBranchcode != null)
                    db.AddInParameter(dbCommand, "@branchcode", DbType.String, cBranchcode);
                if (lcFilter != null && lcFilter != "1=1")
                    db.AddInParameter(dbCommand, "@filter", DbType.String, "%" + lcFilter + "%");
                ds = db.ExecuteDataSet(dbCommand);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                int lnline = 0;
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnline);
                    }
                }
                return null;
            }
            finally
            {

            }
        }

        //To Get SubBroker Code Details
        public DataTable SubBrokerCodeDetail(string cBranchcode, string lcFilter)
        {
            // Runs getSubBrokerCodeVar and copies the library error text into message. A null
            // result, which covers any failure, is returned as null, and an empty table is
            // returned unchanged.
            DataTable ds = new DataTable();
            ds = getSubBrokerCodeVar(cBranchcode, lcFilter);
            message = objcombll.gcErrormessage;
            if (ds == null)
                return null;
            return ds;
        }
        #endregion

        #region GetSubBrokVarUpdate

        /// <summary>
        /// Writes an option-history entry first. It then passes one parameter per rate and type
        /// field to fn_insert_subbrok. On success it returns text starting with "1;", and on
        /// failure it returns the exception message.
        /// </summary>
        public string GetSubBrokVarUpdate(Model.SubBrokerageDetailSC vUccParam, string UserAction)
        {
            string strFinalMsg = null;
            DbCommand dbCommand = null;
            try
            {
                // "N", null or empty takes the client path, which logs option 2791 with the client code. Any
                // other value takes the family path and logs option 1240. The history row is
                // written before the procedure runs, so it stays even if the procedure then fails.
                if (string.IsNullOrEmpty(vUccParam.iccallingfromsplit) || vUccParam.iccallingfromsplit == "N")
                {
                    string kwd = "CommNEW";
                    string descr = "Client Code : " + vUccParam.Clientcode;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(kwd, descr, 2791, "I", "", "", 0, true);
                }
                else
                {
                    string kwd = "CommNEW";
                    string descr = "Family Code : ";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(kwd, descr, 1240, "I", "", "", 0, true);
                }
                // Turns a comma list into quoted codes with a leading "','". For example, A1,B2
                // becomes ','A1','B2'. A null or blank client code leaves eccode as an empty
                // string.
                string strecode = string.Empty;
                if (!string.IsNullOrWhiteSpace(vUccParam.Clientcode))
                    strecode = "','" + vUccParam.Clientcode.Replace(",", "','") + "'";
                dbCommand = db.GetStoredProcCommand("fn_insert_subbrok");
                db.AddInParameter(dbCommand, "pfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                // Only the first four characters of FinancialYear are sent. A shorter value makes
                // Substring throw, and the method then returns that exception's message.
                db.AddInParameter(dbCommand, "pfinyear", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                db.AddInParameter(dbCommand, "pExchange", DbType.String, vUccParam.Exchcode);
                // The four range bounds are right-padded with spaces to ten characters, so AB
                // becomes AB plus eight spaces. A value longer than ten is passed unchanged, and a
                // null bound throws and returns the message.
                db.AddInParameter(dbCommand, "pStartFamilyCode", DbType.String, vUccParam.StartFamilyCode.PadRight(10, ' '));
                db.AddInParameter(dbCommand, "pEndFamilyCode", DbType.String, vUccParam.EndFamilyCode.PadRight(10, ' '));
                db.AddInParameter(dbCommand, "pStartClientcode", DbType.String, vUccParam.StartClientCode.PadRight(10, ' '));
                db.AddInParameter(dbCommand, "pEndClientcode", DbType.String, vUccParam.EndClientCode.PadRight(10, ' '));
                db.AddInParameter(dbCommand, "pBusinessrule", DbType.String, vUccParam.BusinessRule);
                db.AddInParameter(dbCommand, "pBaseorfloor", DbType.String, vUccParam.Baseorfloor);
                db.AddInParameter(dbCommand, "pFutbaseorfloor", DbType.String, vUccParam.Futbaseorfloor);
                db.AddInParameter(dbCommand, "pOptbaseorfloor", DbType.String, vUccParam.Optbaseorfloor);
                db.AddInParameter(dbCommand, "pCsubrok11", DbType.String, vUccParam.Csubrok11);
                db.AddInParameter(dbCommand, "pJobbingrate11", DbType.String, vUccParam.Jobbingrate11);
                db.AddInParameter(dbCommand, "pJobbingtype11", DbType.String, vUccParam.Jobbingtype11);
                db.AddInParameter(dbCommand, "pDeliveryrate11", DbType.String, vUccParam.Deliveryrate11);
                db.AddInParameter(dbCommand, "pDeltype11", DbType.String, vUccParam.Deltype11);
                db.AddInParameter(dbCommand, "pFuturesrate11", DbType.String, vUccParam.Futuresrate11);
                db.AddInParameter(dbCommand, "pFuttype11", DbType.String, vUccParam.Futtype11);
                db.AddInParameter(dbCommand, "pOptionrate11", DbType.String, vUccParam.Optionrate11);
                db.AddInParameter(dbCommand, "pOptiontype11", DbType.String, vUccParam.Optiontype11);
                db.AddInParameter(dbCommand, "pCsubrok12", DbType.String, vUccParam.Csubrok12);
                db.AddInParameter(dbCommand, "pJobbingrate12", DbType.String, vUccParam.Jobbingrate12);
                db.AddInParameter(dbCommand, "pJobbingtype12", DbType.String, vUccParam.Jobbingtype12);
                db.AddInParameter(dbCommand, "pSubrok13", DbType.String, vUccParam.Subrok13);
                db.AddInParameter(dbCommand, "pJobbingrate13", DbType.String, vUccParam.Jobbingrate13);
                db.AddInParameter(dbCommand, "pJobbingtype13", DbType.String, vUccParam.Jobbingtype13);
                db.AddInParameter(dbCommand, "pSubrok14", DbType.String, vUccParam.Subrok14);
                db.AddInParameter(dbCommand, "pJobbingrate14", DbType.String, vUccParam.Jobbingrate14);
                db.AddInParameter(dbCommand, "pJobbingtype14", DbType.String, vUccParam.Jobbingtype14);
                db.AddInParameter(dbCommand, "pFuturesrate12", DbType.String, vUccParam.Futuresrate11);
                db.AddInParameter(dbCommand, "pFuturesrate13", DbType.String, vUccParam.Futuresrate12);
                db.AddInParameter(dbCommand, "pFuturesrate14", DbType.String, vUccParam.Futuresrate13);
                db.AddInParameter(dbCommand, "pFuturesrate15", DbType.String, vUccParam.Futuresrate14);
                db.AddInParameter(dbCommand, "pFuttype12", DbType.String, vUccParam.Futtype11);
                db.AddInParameter(dbCommand, "pFuttype13", DbType.String, vUccParam.Futtype12);
                db.AddInParameter(dbCommand, "pFuttype14", DbType.String, vUccParam.Futtype13);
                db.AddInParameter(dbCommand, "pFuttype15", DbType.String, vUccParam.Futtype14);
                db.AddInParameter(dbCommand, "pOptionrate12", DbType.String, vUccParam.Optionrate11);
                db.AddInParameter(dbCommand, "pOptionrate13", DbType.String, vUccParam.Optionrate12);
                db.AddInParameter(dbCommand, "pOptionrate14", DbType.String, vUccParam.Optionrate13);
                db.AddInParameter(dbCommand, "pOptionrate15", DbType.String, vUccParam.Optionrate14);
                db.AddInParameter(dbCommand, "pOptiontype12", DbType.String, vUccParam.Optiontype11);
                db.AddInParameter(dbCommand, "pOptiontype13", DbType.String, vUccParam.Opttype12);
                db.AddInParameter(dbCommand, "pOptiontype14", DbType.String, vUccParam.Opttype13);
                db.AddInParameter(dbCommand, "pOptiontype15", DbType.String, vUccParam.Opttype14);
                db.AddInParameter(dbCommand, "pDeliveryrate12", DbType.String, vUccParam.Deliveryrate12);
                db.AddInParameter(dbCommand, "pDeliveryrate13", DbType.String, vUccParam.Deliveryrate13);
                db.AddInParameter(dbCommand, "pDeliveryrate14", DbType.String, vUccParam.Deliveryrate14);
                db.AddInParameter(dbCommand, "pDeltype12", DbType.String, vUccParam.Deltype12);
                db.AddInParameter(dbCommand, "pDeltype13", DbType.String, vUccParam.Deltype13);
                db.AddInParameter(dbCommand, "pDeltype14", DbType.String, vUccParam.Deltype14);
                // dtCutOffDt and dtvalidupto are nullable and read through .Value, so both must be
                // set or the call returns an exception message. Both dates are sent as yyyy-MM-dd
                // text.
                db.AddInParameter(dbCommand, "pDtcut", DbType.String, vUccParam.dtCutOffDt.Value.ToString("yyyy-MM-dd"));
                db.AddInParameter(dbCommand, "pDtv", DbType.String, vUccParam.dtvalidupto.Value.ToString("yyyy-MM-dd"));
                db.AddInParameter(dbCommand, "regcd", DbType.String, vUccParam.Branchcode);
                db.AddInParameter(dbCommand, "eccode", DbType.String, strecode);
                // A null or empty split flag is sent as "N". When the flag is anything other than
                // empty or "N", icsubbrokerage and icBaseexchangestring are forced to "N", so the
                // caller's values reach the procedure only on the client path.
                db.AddInParameter(dbCommand, "iccallingfromsplit", DbType.String, string.IsNullOrEmpty(vUccParam.iccallingfromsplit) ? "N" : vUccParam.iccallingfromsplit);
                db.AddInParameter(dbCommand, "icsubbrokerage", DbType.String, (string.IsNullOrEmpty(vUccParam.iccallingfromsplit) || vUccParam.iccallingfromsplit == "N") ? vUccParam.icsubbrokerage : "N");
                db.AddInParameter(dbCommand, "icBaseexchangestring", DbType.String, (string.IsNullOrEmpty(vUccParam.iccallingfromsplit) || vUccParam.iccallingfromsplit == "N") ? vUccParam.icBaseexchangestring : "N");
                db.ExecuteNonQuery(dbCommand);
                // The success text begins with "1;". An error return is the raw exception message,
                // which has no such prefix.
                strFinalMsg = "1;Subbroker Variations Proccess Successfully.";

            }
            catch (Exception ex)
            {

                return ex.Message;
            }
            finally
            {
                // The command is disposed on both success and failure. The value to return has
                // already been set in the try or catch block.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }

            return strFinalMsg;
        }
        #endregion

    }
}
