/*
 * Reads and updates client brokerage settings for the current user's firm, using an Enterprise
 * Library Database for reads and a raw Oracle connection for the update. The constructor sets up
 * both: gcDB comes from DBHelper, and ldClassLibrary supplies the gcConn connection that
 * GetBrokUpdate uses for its transaction. The read methods build SQL text by concatenation, using
 * SqlText for free text and SqlIdentifier for some table names. They then pass the query texts to
 * DBHelper.QueryCreator and bind one cursor per query. GetBrokUpdate splits five delimited
 * brokerage strings into parallel arrays and array-binds them into a single MERGE on
 * DOD_ENTP_JOB_BROK. It then calls a stored procedure with the raw strings and commits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Model;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using DAL;

namespace DAL
{
    public partial class dalClientMasterBrokerage
    {
        /// <summary>
        /// Used by the three read methods; GetBrokUpdate does not use it and works on
        /// ldClassLibrary.gcConn instead.
        /// </summary>
        private Database gcDB;
        private string gcconnetionstring;
        private Model.modUser currUserObj;
        /// <summary>
        /// Created once per instance in the constructor. GetBrokUpdate reads gcConn and
        /// moDataadapter from this object, and GetClientBrok passes it to getProdSelection.
        /// </summary>
        private Ldcommon.ldclasslibrary ldClassLibrary = null;

        public dalClientMasterBrokerage(Model.modUser vCurrUserObj)
        {
            // The library object must exist before Initconnection runs, because the same instance
            // is passed in and later read by GetBrokUpdate; the order of these lines matters.
            ldClassLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            gcDB = DBHelper.GetDatabase(CurrUserObj);
            // sResult is not read; the call runs for its effect on ldClassLibrary.
            string sResult = DBConnection.Initconnection(CurrUserObj, ldClassLibrary, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. A null input returns null, and concatenating that null gives an
        /// empty literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Accepts only a letter followed by letters, digits, _, $ or #, so DOD_ENTP_JOB_BROK
        /// passes while a name containing a space, quote or semicolon throws ArgumentException.
        /// Null or empty input also throws. The value comes back unchanged, so callers may ignore
        /// the return and rely on the exception.
        /// </summary>
        private static string SqlIdentifier(string value)
        {
            if (string.IsNullOrEmpty(value) || !Regex.IsMatch(value, @"^[A-Za-z][A-Za-z0-9_$#]*$"))
                throw new ArgumentException("Invalid table name.");
            return value;
        }
        /// <summary>
        /// TableName is a '~'-separated list of brokerage tables. When AllRecords is false, the
        /// method first checks that ccliencode exists and throws "Client does not exist" if not. It
        /// then builds one query per table, runs at most the first two as cursors, and returns the
        /// client row as CommonTable followed by the brokerage tables. Count is set to 0 and not
        /// changed afterwards.
        /// </summary>
        public DataSet GetClientBrok(int? vRecordnumber, Boolean AllRecords, string ccliencode, string TableName, out Int32 Count, string brcode, string familycode)
        {
            DataSet ldsDbDataSet = new DataSet();
            DbCommand ldbCommand = null;
            string sqlQuery = string.Empty;
            List<string> selQuery = new List<string>();
            string activeClients = string.Empty;
            clsClientInformation objci = new clsClientInformation();
            String[] selTables = TableName.Split('~');

            // A separate library instance from the field, used here only for Initconnection and
            // Loginoperatorfilter.
            Ldcommon.ldclasslibrary ldclslib = new Ldcommon.ldclasslibrary();
            string sResult = DBConnection.Initconnection(CurrUserObj, ldclslib, "");
            string jobbroktable = string.Empty;
            string branch = string.Empty;
            DataSet moDataset = new DataSet();
            // brcode takes priority over familycode; when both are blank no family filter is
            // added. The brcode filter keeps only families that have a deal slip whose
            // doh_cl_branch_cd equals brcode.
            if (!string.IsNullOrWhiteSpace(brcode))
                branch = " and dmf_family_cd in(select distinct dcm_family_cd from doDealClient join dohdealclient on dcm_firm_no=doh_firm_no and dcm_dealslip_no=doh_dealslip_no where doh_cl_branch_cd='" + SqlText(brcode) + "' ) ";
            else if (!string.IsNullOrWhiteSpace(familycode))
                branch = branch + " and dmf_family_cd ='" + SqlText(familycode) + "' ) ";
            try
            {
                Count = 0;
                if (AllRecords)
                {
                    // The two scalar subqueries pick a bank long name and a branch name from
                    // cmm_cdsl_mtf_bank_dp_id. Each adds 86399 seconds to the start of the current
                    // date, so a row counts only if it was created before today's last second and
                    // has not expired before it. The {0} placeholders in this text are left as
                    // they are.
                    sqlQuery = "(select dcm_firm_no, dcm_dealslip_no, dcm_obo_client_id,IFNULL(doc_susp_ind,'Z') as doc_susp_ind,"
                        + "(select cmb_long_name from cmm_cdsl_mtf_bank_dp_id where cmb_bank_cd=dcm_bank_cd and cmb_cr_stamp<(unix_timestamp(current_date)+86399) and (cmb_exp_stamp>=(unix_timestamp(current_date)+86399) or cmb_exp_stamp is NULL ) and cmb_bank_cd!='9999' {0} limit 1) as dcm_bank_name,"
                        + "(select cmd_br_name from cmm_cdsl_mtf_bank_dp_id where cmd_cr_stamp<(unix_timestamp(current_date)+86399)   {0} and (cmd_exp_stamp>=(unix_timestamp(current_date)+86399) or cmd_exp_stamp is NULL ) and cmd_bank_cd!='9999' limit 1) as dcm_branch_cd,"
                        + "dcm_participant_id ,dcm_depository_id "
                        + "from doclientmstr_cdsl left outer join mmi_dp on dcm_participant_id=DPM_DPID and DPM_CR_STAMP<(unix_timestamp(current_date)+86399) AND (DPM_EXP_STAMP>=(unix_timestamp(current_date)+86399) or DPM_EXP_STAMP is NULL) ";
                    // Everything after the firm condition is appended as plain text: the operator
                    // filter, then the branch or family filter.
                    sqlQuery = sqlQuery + "left outer join doclientsegcontrol_cdsl on doc_bo_id=dcm_obo_client_id where dcm_firm_no='" + CurrUserObj.FirmNumber;
                    sqlQuery = sqlQuery + ldclslib.Loginoperatorfilter("dcm", "dcm", 1, true);
                    sqlQuery = sqlQuery + branch;
                    ldbCommand = gcDB.GetSqlStringCommand(sqlQuery);
                }
                else
                {
                    // The same client query as the AllRecords branch, but restricted to a single
                    // dcm_bo_id further down; here the placeholders are written {1}.
                    sqlQuery = "(select dcm_firm_no, dcm_obo_client_id,IFNULL(doc_susp_ind,'Z') as doc_susp_ind, "
                        + "(select cmb_long_name from cmm_cdsl_mtf_bank_dp_id where cmb_bank_cd=dcm_bank_cd and cmb_cr_stamp<(unix_timestamp(current_date)+86399) and (cmb_exp_stamp>=(unix_timestamp(current_date)+86399) or cmb_exp_stamp is NULL ) and cmb_bank_cd!='9999' {1} limit 1) as dcm_bank_name, "
                        + "(select cmd_br_name from cmm_cdsl_mtf_bank_dp_id where cmd_cr_stamp<(unix_timestamp(current_date)+86399)   {1} and (cmd_exp_stamp>=(unix_timestamp(current_date)+86399) or cmd_exp_stamp is NULL ) and cmd_bank_cd!='9999' limit 1) as dcm_branch_cd,"
                        + "dcm_participant_id ,dcm_depository_id "
                        + "from doclientmstr_cdsl left outer join mmi_dp on dcm_participant_id=DPM_DPID and DPM_CR_STAMP<(unix_timestamp(current_date)+86399) AND (DPM_EXP_STAMP>=(unix_timestamp(current_date)+86399) or DPM_EXP_STAMP is NULL) ";
                    // Formatting with two empty strings removes every {1} placeholder, so the two
                    // subqueries carry no extra condition.
                    sqlQuery = string.Format(sqlQuery, string.Empty, string.Empty);
                    sqlQuery = sqlQuery + "left outer join doclientsegcontrol_cdsl on doc_bo_id=dcm_obo_client_id where dcm_firm_no='" + CurrUserObj.FirmNumber + "'";
                    sqlQuery = sqlQuery + ldclslib.Loginoperatorfilter("dcm", "dcm", 1, true);
                    // The client code is quoted through SqlText, so a quote inside ccliencode
                    // cannot end the literal early.
                    sqlQuery = sqlQuery + " and dcm_bo_id='" + SqlText(ccliencode) + "'";
                    sqlQuery = sqlQuery + branch;

                    ldbCommand = gcDB.GetSqlStringCommand(sqlQuery);
                    // Runs straight away, outside the cursor mechanism, to get the client row;
                    // that row becomes table 0 of the returned DataSet.
                    moDataset = gcDB.ExecuteDataSet(ldbCommand);

                    DataTable dtClientCheck = moDataset.Tables[0];
                    if (dtClientCheck.Rows.Count > 0)
                    {
                        // The firm number from the first matching client row, which becomes the
                        // dcm_firm_no filter for every brokerage query.
                        string sClientNum = Convert.ToString(dtClientCheck.Rows[0]["dcm_firm_no"]);
                        for (Int32 Counter = 0; Counter <= selTables.Count() - 1; Counter++)
                        {
                            // Each table name is checked before being pasted into column and table
                            // positions; an invalid name throws ArgumentException and stops the
                            // method before any brokerage query runs.
                            SqlIdentifier(Convert.ToString(selTables.GetValue(Counter)));
                            jobbroktable = string.Empty;
                            if (selTables.GetValue(Counter).ToString() == "DOD_ENTP_JOB_BROK")
                                jobbroktable = "-1";
                            // Column names are the table name plus a suffix, so table
                            // DOD_ENTP_JOB_BROK yields DOD_ENTP_JOB_BROK_obo_client_id,
                            // DOD_ENTP_JOB_BROK_charge_cd and so on.
                            sqlQuery = "(select " + selTables.GetValue(Counter) + "_obo_client_id ," + selTables.GetValue(Counter) + "_ent_terminal";
                            sqlQuery = sqlQuery + "," + selTables.GetValue(Counter) + "_enter_by";
                            sqlQuery = sqlQuery + "," + selTables.GetValue(Counter) + "_mod_by";
                            // The entry and modification dates are aliased to _enter_on and
                            // _mod_on, so those two columns have the same names whatever table the
                            // query reads.
                            sqlQuery = sqlQuery + "," + selTables.GetValue(Counter) + "_enter_on as _enter_on";
                            sqlQuery = sqlQuery + "," + selTables.GetValue(Counter) + "_mod_on as _mod_on";
                            sqlQuery = sqlQuery + "," + selTables.GetValue(Counter) + "_charge_cd ,(select cma_charge_desc from cmm_charge_setup where cma_charge_type=" + jobbroktable;
                            sqlQuery = sqlQuery + " and dcm_participant_id=cma_participant_id and dcm_depository_id=cma_depository_id) as charge_cd_desc";
                            sqlQuery = sqlQuery + " ," + selTables.GetValue(Counter) + "_charge_level";
                            sqlQuery = sqlQuery + " from " + selTables.GetValue(Counter) + " join doclientmstr_cdsl on dcm_obo_client_id=" + selTables.GetValue(Counter) + "_obo_client_id";
                            sqlQuery = sqlQuery + " where " + selTables.GetValue(Counter) + "_firm_no = '" + CurrUserObj.FirmNumber + "'";
                            sqlQuery = sqlQuery + " and " + selTables.GetValue(Counter) + "_firm_no=dcm_firm_no and dcm_firm_no='" + sClientNum + "'";
                            // Rows with status 'D' are left out.
                            sqlQuery = sqlQuery + " and " + selTables.GetValue(Counter) + "_status != 'D'";
                            if (selTables.GetValue(Counter).ToString() == "DOD_ENTP_JOB_BROK")
                            {
                                sqlQuery = sqlQuery + " and dod_pn=0";
                            }
                            // These four not-null checks drop brokerage rows that lack a charge
                            // code, level, client id or entering user.
                            sqlQuery = sqlQuery + "  and " + selTables.GetValue(Counter) + "_charge_cd is not null";
                            sqlQuery = sqlQuery + "  and " + selTables.GetValue(Counter) + "_charge_level is not null";
                            sqlQuery = sqlQuery + "  and " + selTables.GetValue(Counter) + "_obo_client_id is not null";
                            sqlQuery = sqlQuery + "  and " + selTables.GetValue(Counter) + "_enter_by is not null";
                            // Whatever product filter getProdSelection returns is appended after
                            // the fixed conditions and before the order by.
                            sqlQuery = sqlQuery + objci.getProdSelection(ldClassLibrary);
                            sqlQuery = sqlQuery + " order by " + selTables.GetValue(Counter) + "_charge_cd," + selTables.GetValue(Counter) + "_charge_level)";
                            selQuery.Add(sqlQuery);
                        }

                    }
                    else { throw new Exception("Client does not exist"); }
                }
                // The list of queries is local, so only the string is reset here.
                activeClients = string.Empty; //Clear string values every time the method is called
                if (selQuery.Count > 1)
                {
                    // When three or more tables were passed, only the first two query texts are
                    // combined; the rest are built but never run.
                    string[] querys = { selQuery[0], selQuery[1] };
                    activeClients = DBHelper.QueryCreator(querys);
                }
                else
                {
                    string[] querys = { selQuery[0] };
                    activeClients = DBHelper.QueryCreator(querys);
                }

                ldbCommand = gcDB.GetSqlStringCommand(activeClients);
                // One cursor is added per query text: p_cursor always, and p_cursor1 only when a
                // second query was included.
                DBHelper.AddCursor(ref ldbCommand, "p_cursor");
                if (selQuery.Count > 1)
                {
                    DBHelper.AddCursor(ref ldbCommand, "p_cursor1");
                }
                ldsDbDataSet = gcDB.ExecuteDataSet(ldbCommand);
                // The renamed client table stays first, and the cursor results follow in the order
                // the tables were listed.
                moDataset.Tables[0].TableName = "CommonTable";
                // Copy is needed because a DataTable can belong to only one DataSet, and these
                // tables still belong to ldsDbDataSet.
                moDataset.Tables.Add(ldsDbDataSet.Tables[0].Copy());
                if (ldsDbDataSet.Tables.Count > 1)
                {
                    moDataset.Tables.Add(ldsDbDataSet.Tables[1].Copy());
                }
                // The history text depends only on whether ccliencode is "%" or empty; the code
                // itself is not included.
                string sHistory = "Option history " + (ccliencode == "%" || ccliencode == "" ? "for all client" : "for client code");

                // Recorded only after both queries have run, so a missing client or a failing
                // query skips it.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("DOD_ENTP_JOB_BROK", sHistory, 1383, "V", "", "", 0, true);

            }
            finally
            {
                // Only the command held last is disposed here.
                if (ldbCommand != null) ldbCommand.Dispose();
            }
            return moDataset;
        }
        /// <summary>
        /// Tablename is '~'-separated. With two or more entries, only the exact pair
        /// DOC_DIS_CODE~DOC_LINK_BROK builds real queries, run as two cursors. With one entry, the
        /// method selects the code and description columns of that table for the current firm.
        /// These names are compared against fixed values rather than passed through SqlIdentifier.
        /// </summary>
        public DataSet GetBrokeCodeMaster(string Tablename)
        {
            DataSet ldsDbDataSet = new DataSet();
            DbCommand ldbCommand = null;
            string sqlQuery = string.Empty;
            string newquery = string.Empty;
            string gsSql = string.Empty;
            string columns = string.Empty;
            string query = string.Empty;
            String[] selTables = Tablename.Split('~');

            try
            {
                if (selTables != null)
                {
                    if (selTables.Count() > 1)
                    {
                        // Any other pair leaves both query texts empty, but QueryCreator and both
                        // cursors are still used.
                        if (selTables.GetValue(0).ToString() == "DOC_DIS_CODE" && selTables.GetValue(1).ToString() == "DOC_LINK_BROK")
                        {
                            sqlQuery = "(select * from DOC_DIS_CODE where src_dbname='" + CurrUserObj.FirmNumber + "'";
                            newquery = "(select * from DOC_LINK_BROK where src_dbname='" + CurrUserObj.FirmNumber + "'";
                        }
                        string[] querys = { sqlQuery, newquery };
                        query = DBHelper.QueryCreator(querys);
                        ldbCommand = gcDB.GetSqlStringCommand(query);
                        DBHelper.AddCursor(ref ldbCommand, "p_cursor");
                        DBHelper.AddCursor(ref ldbCommand, "p_cursor1");
                        ldsDbDataSet = gcDB.ExecuteDataSet(ldbCommand);
                    }
                    else if (selTables.Count() == 1)
                    {
                        // DOC_DIS_CODE uses DIS_CODE and DIS_DSC, while DOC_LINK_BROK and
                        // DOC_CARRY_BROK use brok_code and brok_desc. Each column is prefixed with
                        // the table name and followed by src_dbname.
                        if (selTables.GetValue(0).ToString() == "DOC_DIS_CODE")
                        {
                            gsSql = selTables.GetValue(0).ToString();
                            columns = selTables.GetValue(0) + ".DIS_CODE," + selTables.GetValue(0) + ".DIS_DSC,src_dbname";
                        }
                        else if (selTables.GetValue(0).ToString() == "DOC_LINK_BROK" || selTables.GetValue(0).ToString() == "DOC_CARRY_BROK")
                        {
                            gsSql = selTables.GetValue(0).ToString();
                            columns = selTables.GetValue(0) + ".brok_code," + selTables.GetValue(0) + ".brok_desc,src_dbname";
                        }
                        else if (selTables.GetValue(1).ToString() == "DOC_LINK_BROK")
                        {
                            gsSql = selTables.GetValue(1).ToString();
                            columns = selTables.GetValue(1) + ".brok_code," + selTables.GetValue(1) + ".brok_desc, src_dbname";
                        }
                        // For example, DOC_LINK_BROK produces "(select
                        // DOC_LINK_BROK.brok_code,DOC_LINK_BROK.brok_desc,src_dbname from
                        // DOC_LINK_BROK where src_dbname='<firm>'".
                        sqlQuery = sqlQuery + "(select " + columns;
                        sqlQuery = sqlQuery + " from " + gsSql + "  where src_dbname='" + CurrUserObj.FirmNumber + "'";
                        ldbCommand = gcDB.GetSqlStringCommand(sqlQuery);
                        DBHelper.AddCursor(ref ldbCommand, "p_cursor");
                        ldsDbDataSet = gcDB.ExecuteDataSet(ldbCommand);
                    }
                }
            }
            finally
            {
                if (ldbCommand != null) ldbCommand.Dispose();
            }
            return ldsDbDataSet;
        }
        /// <summary>
        /// Returns the &lt;table&gt;_charge_cd and &lt;table&gt;_charge_desc rows for the current
        /// firm through one cursor. Tablename is validated first because it is pasted into both
        /// column and table positions.
        /// </summary>
        public DataSet GetChargeCodeMaster(string Tablename)
        {
            DataSet ldsDbDataSet = new DataSet();
            DbCommand ldbCommand = null;
            string sqlQuery = string.Empty;
            try
            {
                SqlIdentifier(Tablename);
                sqlQuery = sqlQuery + "(select " + Tablename + "_charge_cd," + Tablename + "_charge_desc,src_dbname";
                sqlQuery = sqlQuery + " from " + Tablename + " where src_dbname='" + CurrUserObj.FirmNumber + "'";
                ldbCommand = gcDB.GetSqlStringCommand(sqlQuery);
                DBHelper.AddCursor(ref ldbCommand, "p_cursor");
                ldsDbDataSet = gcDB.ExecuteDataSet(ldbCommand);
            }
            finally
            {
                if (ldbCommand != null) ldbCommand.Dispose();
            }
            return ldsDbDataSet;
        }
        /// <summary>
        /// Returns "True" on success, or on any exception returns that exception's message instead
        /// of throwing, so callers must compare the string. Only UserAction "AmendClient" touches
        /// the database beyond the history entry; any other action just returns "True".
        /// </summary>
        public string GetBrokUpdate(Model.CliMasterParam vUccParam, string UserAction)
        {
            string brokerrecord = null;
            OracleTransaction sqltransaction = null;

            // The transaction is opened on ldClassLibrary.gcConn before anything else, so that
            // connection must already be open when this method is called.
            sqltransaction = ldClassLibrary.gcConn.BeginTransaction();
            OracleCommand sqlcommand = new OracleCommand();
            sqlcommand.Connection = ldClassLibrary.gcConn;
            OracleParameter param = null;
            try
            {
                // These lists are parallel: index i in each list describes the same record, and
                // all are later bound as arrays of equal length.
                List<int> iRecordnumber = new List<int>();
                List<string> iFirm_no = new List<string>();
                List<string> iDealSlipNo = new List<string>();
                List<string> iAccountCode = new List<string>();
                List<string> iChargecode = new List<string>();
                List<long> imodon = new List<long>();
                List<int> iLevel = new List<int>();

                string Info_detail1 = "Client Code : " + UserAction + " ### " + "JobBroker,DelBroker,CarryBroker,TurnOverBroker and BrokII updated for the Client Code : " + vUccParam.icclientcode;
                string menu1 = "DOD_ENTP_JOB_BROK";
                int menuid1 = 1383;

                // Written before any parsing, so it runs even when a later step fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(menu1, Info_detail1, menuid1, "V", "", "", 0, true);

                if (UserAction == "AmendClient")
                {
                    List<string> outResult = new List<string>();
                    string[] sValues;

                    // Each brokerage string is a '|'-separated list of records with a trailing '|'
                    // that Substring drops, and each record has six '~'-separated fields. Fields 0
                    // to 2 are firm, account and deal slip, field 3 is a timestamp, field 4 is an
                    // Int64 stamp and field 5 an Int32 level. icJobBrok is read without a blank
                    // check, unlike the four strings after it.
                    outResult = vUccParam.icJobBrok.Substring(0, vUccParam.icJobBrok.Length - 1).Split('|').ToList();
                    foreach (string values in outResult)
                    {
                        sValues = values.ToString().Split('~');
                        // Tags the record with its source list: 1 for icJobBrok, 2 for icDelBrok,
                        // 3 for icCarryBrok, 4 for icTurnBrok and 5 for icBrokII.
                        iRecordnumber.Add(1);
                        iFirm_no.Add(sValues[0].ToString());
                        iAccountCode.Add(sValues[1].ToString());
                        iDealSlipNo.Add(sValues[2].ToString());
                        // Field 3 must match "dd-MM-yyyy hh:mm:ss tt" exactly, or ParseExact
                        // throws and the method returns that message. It is re-emitted with the
                        // month as an abbreviated name and stored in the list bound to
                        // :iChargecode1.
                        iChargecode.Add(DateTime.ParseExact(sValues[3].ToString(), "dd-MM-yyyy hh:mm:ss tt", new CultureInfo("en-IN")).ToString("dd-MMM-yyyy hh:mm:ss tt"));
                        imodon.Add((Convert.ToInt64(sValues[4])));
                        iLevel.Add(Convert.ToInt32(sValues[5]));
                    }

                    List<string> outResult1 = new List<string>();

                    if (!String.IsNullOrWhiteSpace(vUccParam.icDelBrok))
                    {


                        string[] sValues1;

                        // Same six-field layout and parsing as the first list; a record with fewer
                        // than six fields throws IndexOutOfRangeException.
                        outResult1 = vUccParam.icDelBrok.Substring(0, vUccParam.icDelBrok.Length - 1).Split('|').ToList();
                        foreach (string values1 in outResult1)
                        {
                            sValues1 = values1.ToString().Split('~');
                            iRecordnumber.Add(2);
                            iFirm_no.Add(sValues1[0].ToString());
                            iAccountCode.Add(sValues1[1].ToString());
                            iDealSlipNo.Add(sValues1[2].ToString());
                            iChargecode.Add(DateTime.ParseExact(sValues1[3].ToString(), "dd-MM-yyyy hh:mm:ss tt", new CultureInfo("en-IN")).ToString("dd-MMM-yyyy hh:mm:ss tt"));
                            imodon.Add((Convert.ToInt64(sValues1[4])));
                            iLevel.Add(Convert.ToInt32(sValues1[5]));
                        }
                    }
                    List<string> outResult2 = new List<string>();
                    if (!String.IsNullOrWhiteSpace(vUccParam.icCarryBrok))
                    {

                        string[] sValues2;

                        outResult2 = vUccParam.icCarryBrok.Substring(0, vUccParam.icCarryBrok.Length - 1).Split('|').ToList();
                        foreach (string values2 in outResult2)
                        {
                            sValues2 = values2.ToString().Split('~');
                            iRecordnumber.Add(3);
                            iFirm_no.Add(sValues2[0].ToString());
                            iAccountCode.Add(sValues2[1].ToString());
                            iDealSlipNo.Add(sValues2[2].ToString());
                            iChargecode.Add(DateTime.ParseExact(sValues2[3].ToString(), "dd-MM-yyyy hh:mm:ss tt", new CultureInfo("en-IN")).ToString("dd-MMM-yyyy hh:mm:ss tt"));
                            imodon.Add((Convert.ToInt64(sValues2[4])));
                            iLevel.Add(Convert.ToInt32(sValues2[5]));
                        }
                    }
                    List<string> outResult3 = new List<string>();
                    if (!String.IsNullOrWhiteSpace(vUccParam.icTurnBrok))
                    {
                        string[] sValues3;

                        outResult3 = vUccParam.icTurnBrok.Substring(0, vUccParam.icTurnBrok.Length - 1).Split('|').ToList();
                        foreach (string values3 in outResult3)
                        {
                            sValues3 = values3.ToString().Split('~');
                            iRecordnumber.Add(4);
                            iFirm_no.Add(sValues3[0].ToString());
                            iAccountCode.Add(sValues3[1].ToString());
                            iDealSlipNo.Add(sValues3[2].ToString());
                            iChargecode.Add(DateTime.ParseExact(sValues3[3].ToString(), "dd-MM-yyyy hh:mm:ss tt", new CultureInfo("en-IN")).ToString("dd-MMM-yyyy hh:mm:ss tt"));
                            imodon.Add((Convert.ToInt64(sValues3[4])));
                            iLevel.Add(Convert.ToInt32(sValues3[5]));
                        }
                    }
                    List<string> outResult4 = new List<string>();
                    if (!String.IsNullOrWhiteSpace(vUccParam.icBrokII))
                    {
                        string[] sValues4;

                        outResult4 = vUccParam.icBrokII.Substring(0, vUccParam.icBrokII.Length - 1).Split('|').ToList();
                        foreach (string values4 in outResult4)
                        {
                            sValues4 = values4.ToString().Split('~');
                            iRecordnumber.Add(5);
                            iFirm_no.Add(sValues4[0].ToString());
                            iAccountCode.Add(sValues4[1].ToString());
                            iDealSlipNo.Add(sValues4[2].ToString());
                            iChargecode.Add(DateTime.ParseExact(sValues4[3].ToString(), "dd-MM-yyyy hh:mm:ss tt", new CultureInfo("en-IN")).ToString("dd-MMM-yyyy hh:mm:ss tt"));
                            imodon.Add((Convert.ToInt64(sValues4[4])));
                            iLevel.Add(Convert.ToInt32(sValues4[5]));
                        }
                    }

                    sqlcommand.Connection = ldClassLibrary.gcConn;
                    // The PL/SQL block disables the primary key of DOD_ENTP_JOB_BROK and swallows
                    // any error raised while doing so. ArrayBindCount is 0 so this runs once as a
                    // plain statement.
                    sqlcommand.CommandText = "Begin execute immediate 'Alter table FIRMMGMT.DOD_ENTP_JOB_BROK DISABLE CONSTRAINT DOD_ENTP_JOB_BROK_PK'; exception when others then null; END;";
                    sqlcommand.CommandType = CommandType.Text;
                    sqlcommand.BindByName = true;
                    sqlcommand.ArrayBindCount = 0;
                    int r = sqlcommand.ExecuteNonQuery();

                    // A record matches an existing row on firm, charge code, client id, level and
                    // terminal. A match updates the deal slip, mod fields and status 'M'.
                    // Otherwise a new row is inserted with the current user as category, enterer
                    // and modifier, both stamps set to imodon, and dod_pn set to 0.
                    sqlcommand.CommandText = @"MERGE INTO FIRMMGMT.DOD_ENTP_JOB_BROK  a
                                   using (select :irecordnumber1 irecordnumber, :iFirm_no1 iFirm_no,:iAccountCode1 iAccountCode,:iDealSlipNo1 iDealSlipNo,:iChargecode1 iChargecode,:iLevel1 iLevel,:imodon1 imodon from dual) b
                                   ON ((a.DOD_ENTP_JOB_BROK_firm_no = b.iFirm_no) and 
                                       (a.DOD_ENTP_JOB_BROK_CHARGE_CD = b.iChargecode) and
                                       (a.DOD_ENTP_JOB_BROK_obo_client_id=b.iAccountCode) and
                                       (a.DOD_ENTP_JOB_BROK_CHARGE_LEVEL = b.iLevel) and
                                       (a.DOD_ENTP_JOB_BROK_ENT_TER_CODE = :tTerminalName1))
                                   when matched then update set a.DOD_ENTP_JOB_BROK_DEALSLIP_NO =b.iDealSlipNo,
                                   a.DOD_ENTP_JOB_BROK_ob_cl_cat_cd=dod_enter_by,
                                   a.DOD_ENTP_JOB_BROK_mod_by =dod_enter_by,
                                   a.DOD_ENTP_JOB_BROK_STATUS = 'M',
                                   a.DOD_ENTP_JOB_BROK_MOD_ON = sysdate,
                                   a.DOD_ENTP_JOB_BROK_MOD_ON_STAMP=b.imodon
                                   when not matched then insert (a.DOD_ENTP_JOB_BROK_FIRM_NO,a.DOD_ENTP_JOB_BROK_OBO_CLIENT_ID,a.DOD_ENTP_JOB_BROK_OB_CL_CAT_CD,a.DOD_ENTP_JOB_BROK_DEALSLIP_NO,a.DOD_ENTP_JOB_BROK_CHARGE_CD,a.DOD_ENTP_JOB_BROK_charge_level,
                                   a.DOD_ENTP_JOB_BROK_ENTER_BY,a.DOD_ENTP_JOB_BROK_ENTER_ON,a.DOD_ENTP_JOB_BROK_ENT_TER_CODE,a.DOD_ENTP_JOB_BROK_MOD_BY,a.DOD_ENTP_JOB_BROK_MOD_ON,a.DOD_ENTP_JOB_BROK_ENTER_ON_STAMP,a.DOD_ENTP_JOB_BROK_MOD_ON_STAMP,a.dod_pn)
                                   VALUES(b.iFirm_no,
                                   b.iAccountCode,
                                   :tUSERNAME1,
                                   b.iDealSlipNo,
                                   b.iChargecode,b.iLevel ,
                                   :tUSERNAME2,
                                   sysdate,
                                   :tTerminalName2,
                                   :tUSERNAME3,
                                   sysdate,
                                   b.imodon,b.imodon,0)";
                    sqlcommand.CommandType = CommandType.Text;
                    sqlcommand.BindByName = true;
                    // With array binding, the MERGE runs once per parsed record; every parameter
                    // value below must be an array of exactly this length.
                    sqlcommand.ArrayBindCount = Convert.ToInt32(iRecordnumber.Count);

                    OracleParameter fi, fk, fm, fn, fc, fd, td;
                    fi = new OracleParameter("irecordnumber1", OracleDbType.NChar);
                    fk = new OracleParameter("iFirm_no1", OracleDbType.Char);
                    fm = new OracleParameter("iAccountCode1", OracleDbType.Char);
                    fn = new OracleParameter("iDealSlipNo1", OracleDbType.Char);
                    fc = new OracleParameter("iChargecode1", OracleDbType.Char);
                    fd = new OracleParameter("iLevel1", OracleDbType.NChar);
                    td = new OracleParameter("imodon1", OracleDbType.NChar);

                    fi.Value = iRecordnumber.ToArray();
                    fk.Value = iFirm_no.ToArray();
                    fm.Value = iAccountCode.ToArray();
                    fn.Value = iDealSlipNo.ToArray();
                    fc.Value = iChargecode.ToArray();
                    fd.Value = iLevel.ToArray();
                    td.Value = imodon.ToArray();

                    // Cleared so no parameter from the earlier statement stays bound to the MERGE.
                    sqlcommand.Parameters.Clear();
                    sqlcommand.Parameters.Add(fi);
                    sqlcommand.Parameters.Add(fk);
                    sqlcommand.Parameters.Add(fm);
                    sqlcommand.Parameters.Add(fn);
                    sqlcommand.Parameters.Add(fc);
                    sqlcommand.Parameters.Add(fd);
                    sqlcommand.Parameters.Add(td);
                    // The terminal and user name are the same for every record, so they are
                    // repeated to the array length. Each placeholder gets its own named parameter
                    // because BindByName matches each name in the text.
                    string[] terminals = Enumerable.Repeat(vUccParam.iccterminal, iRecordnumber.Count).ToArray();
                    string[] users = Enumerable.Repeat(CurrUserObj.UserName, iRecordnumber.Count).ToArray();
                    sqlcommand.Parameters.Add("tTerminalName1", OracleDbType.Char).Value = terminals;
                    sqlcommand.Parameters.Add("tTerminalName2", OracleDbType.Char).Value = terminals;
                    sqlcommand.Parameters.Add("tUSERNAME1", OracleDbType.Char).Value = users;
                    sqlcommand.Parameters.Add("tUSERNAME2", OracleDbType.Char).Value = users;
                    sqlcommand.Parameters.Add("tUSERNAME3", OracleDbType.Char).Value = users;
                    sqlcommand.ExecuteNonQuery();

                    DataTable dtAction = new DataTable();
                    string lcActionQuery = "select * from mmx_envt where mew_record_type='73'";
                    // Replaces the library's shared adapter with one for this query and fills
                    // dtAction; nothing later in the method reads dtAction or the row count a.
                    ldClassLibrary.moDataadapter = new OracleDataAdapter(lcActionQuery, ldClassLibrary.gcConn);
                    Int32 a = ldClassLibrary.moDataadapter.Fill(dtAction);

                    sqlcommand.CommandText = "BEGIN FIRMMGMT.USP_DOD_ENTP_JOB_BROK(:iFirm_no1,:FINANCIALYEAR,:iterminal,:vrecode_JOBBROK,:vrecode_DELBROK,:vrecode_CARRYBROK,:vrecode_TURNBROK,:vrecode_BROKII,:Errorout); END;";
                    sqlcommand.CommandType = CommandType.Text;
                    sqlcommand.Connection = ldClassLibrary.gcConn;
                    sqlcommand.Transaction = sqltransaction;
                    // Reset to 0 so the procedure call binds single values; otherwise the scalar
                    // parameters below would be expected to be arrays.
                    sqlcommand.ArrayBindCount = 0;
                    param = new OracleParameter("iFirm_no1", OracleDbType.Char, 10);
                    OracleParameter p2 = new OracleParameter("FINANCIALYEAR", OracleDbType.Char, 10);
                    OracleParameter p3 = new OracleParameter("iterminal", OracleDbType.Char, 10);
                    OracleParameter p4 = new OracleParameter("vrecode_JOBBROK", OracleDbType.Char);
                    OracleParameter p5 = new OracleParameter("vrecode_DELBROK", OracleDbType.Char);
                    OracleParameter p6 = new OracleParameter("vrecode_CARRYBROK", OracleDbType.Char);
                    OracleParameter p7 = new OracleParameter("vrecode_TURNBROK", OracleDbType.Char);
                    OracleParameter p8 = new OracleParameter("vrecode_BROKII", OracleDbType.Char);
                    sqlcommand.Parameters.Clear();
                    // The procedure receives the original delimited strings, trailing '|'
                    // included, not the parsed arrays.
                    sqlcommand.Parameters.Add(param).Value = vUccParam.icfirmnumber;
                    sqlcommand.Parameters.Add(p2).Value = CurrUserObj.FinancialYear;
                    sqlcommand.Parameters.Add(p3).Value = vUccParam.iccterminal;
                    sqlcommand.Parameters.Add(p4).Value = vUccParam.icJobBrok;
                    sqlcommand.Parameters.Add(p5).Value = vUccParam.icDelBrok;
                    sqlcommand.Parameters.Add(p6).Value = vUccParam.icCarryBrok;
                    sqlcommand.Parameters.Add(p7).Value = vUccParam.icTurnBrok;
                    sqlcommand.Parameters.Add(p8).Value = vUccParam.icBrokII;
                    // Output buffer for the procedure's error text, sized at the Varchar2 maximum
                    // of 32767.
                    OracleParameter p9 = new OracleParameter("Errorout", OracleDbType.Varchar2, 32767);
                    p9.Direction = ParameterDirection.Output;
                    sqlcommand.Parameters.Add(p9);
                    ldClassLibrary.WriteToErrorLog("Trigger JobBrok: " + vUccParam.icJobBrok, "", vUccParam.iccterminal, "", "", "");
                    ldClassLibrary.WriteToErrorLog("Trigger DelBrok: " + vUccParam.icDelBrok, "", vUccParam.iccterminal, "", "", "");
                    ldClassLibrary.WriteToErrorLog("Trigger TurnBrok: " + vUccParam.icTurnBrok, "", vUccParam.iccterminal, "", "", "");
                    ldClassLibrary.WriteToErrorLog("Trigger BrokII: " + vUccParam.icBrokII, "", vUccParam.iccterminal, "", "", "");

                    int m = sqlcommand.ExecuteNonQuery();
                    // Commit is reached only if every step above succeeded; any exception skips it
                    // and goes to the catch.
                    sqltransaction.Commit();
                }

                brokerrecord = "True";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // Disposed whether the method committed, returned a message, or skipped the
                // AmendClient branch.
                if (sqltransaction != null) sqltransaction.Dispose();
            }

            return brokerrecord;
        }
    }
}
