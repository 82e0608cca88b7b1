/*
 * Reads new clients, family rate settings and saved brokerage setups for a firm from client3,
 * client5 and cltbrok_setup. It saves sub-broker brokerage variations through the
 * SP_SUBBROK_UpDATE stored procedure. The constructor fixes the user and the Database and calls
 * DBConnection.Initconnection with a library object. SubBrokerCodeDetail later reads that object's
 * error text and passes it to DBConnection.Kill in a finally block. Simple filters are bound as
 * LIKE parameters, while filters containing "<>" are appended to the SQL text as given. Lookups
 * return null on failure, and the update returns "Y" or the exception message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Model;
using System.Text.RegularExpressions;
using System.Data.Common;
using Microsoft.VisualBasic;


namespace DAL
{
    /// <summary>
    /// Inherits DalDispose. Each instance works for the single user passed to its constructor.
    /// </summary>
    public class dalSubBrokVariation : DalDispose
    {
        /// <summary>
        /// Set once in the constructor from DBHelper for the current user.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        private Model.modUser CurrUserObj;
        /// <summary>
        /// Holds the library error text read in SubBrokerCodeDetail. When ErrorHelper.HasError
        /// reports an error, that text is rethrown as an exception.
        /// </summary>
        string lcErrMsg;
        /// <summary>
        /// Passed to DBConnection.Initconnection in the constructor and to DBConnection.Kill in
        /// SubBrokerCodeDetail. Its gcErrormessage is read between those two calls.
        /// </summary>
        Ldcommon.ldclasslibrary objLDcommon = null;

        //constructor
        public dalSubBrokVariation(Model.modUser vCurrUserObj)
        {
            // The user is stored before DBHelper.GetDatabase and Initconnection run, because both
            // receive it.
            objLDcommon = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            string lcConnstring = DBConnection.Initconnection(CurrUserObj, objLDcommon, "");
        }

        public DataTable getClientDetail(string Cbranchcode, string lcFilter)
        {

            DataSet dsShow = new DataSet();
            DbCommand dbCmd = null;
            string sqProc = string.Empty;
            string dtfilter = string.Empty;
            string likeFilter = null;
            // A filter containing no ">" (which also excludes "<>") is bound as a LIKE pattern on
            // cltcode exactly as given, so the caller supplies any wildcards. For example, A1%
            // matches codes starting with A1. A filter containing "<>" is appended as an SQL
            // condition. One with ">" but no "<>" adds nothing.
            if (lcFilter != null)
            {
                if ((!(lcFilter.Contains("<>") == true) && !(lcFilter.Contains(">") == true)))
                {
                    dtfilter = "and a.cltcode LIKE @cltfilter ";
                    likeFilter = lcFilter;
                }
                else if ((lcFilter.Contains("<>") == true))
                    dtfilter = "and " + lcFilter + " ";
            }
            DataTable dtsh = new DataTable();
            try
            {
                sqProc = "SELECT TOP 100 ";
                sqProc += "a.cltcode AS Clientcode,";
                sqProc += "a.phone1 AS phone1,a.phone2 as phone2,";
                sqProc += "a.lname as Clientname,";
                // FamilyCode is a scalar subquery that takes one client4 row for DP type NSDL with
                // default_dp '01'. It is NULL when no such row exists, and TOP 1 without ORDER BY
                // returns any one row when several match.
                sqProc += "(select TOP 1 familycode from client4 where cltcode=a.cltcode and default_dp='01' and dptype='NSDL') as FamilyCode ";
                // Under SQL Server's default setting, + on strings yields NULL when any address
                // part is NULL.
                sqProc += ",(a.faddress11+' '+a.faddress12+' '+a.faddress13 ) as Address ";
                sqProc += "FROM client3 a inner join client5 b on a.cltcode=b.cltcode ";
                sqProc += "WHERE a.accoutsts='NEW' ";
                sqProc += "AND (substring(a.branch_cd,1,1) <>" + "'" + "Z" + "'" + ") AND (substring(a.family,1,1) <>" + "'" + "Z" + "'" + ")";
                sqProc = sqProc + " and a.firmname = @firmname and segment=@segment ";
                // isnull(...,'')='' treats NULL and empty alike. Only clients with neither value
                // set pass this test.
                sqProc += " and isnull(b.sub_broker,'')='' and isnull(b.bmsubbrokage,'')='' ";
                sqProc += dtfilter;
                sqProc += " ORDER BY fname ";
                dbCmd = db.GetSqlStringCommand(sqProc);
                db.AddInParameter(dbCmd, "@firmname", DbType.String, CurrUserObj.FirmNumber);
                db.AddInParameter(dbCmd, "@segment", DbType.String, Cbranchcode ?? "");
                if (likeFilter != null)
                    db.AddInParameter(dbCmd, "@cltfilter", DbType.String, likeFilter);
                dsShow = db.ExecuteDataSet(dbCmd);
                return dsShow.Tables[0];
            }
            catch (Exception Ex)
            {
                // Any failure returns null. The line number parsed from the stack trace is kept
                // only in a local.
                int line = 0;
                if (Regex.IsMatch(Ex.StackTrace, @":line (\d+)"))
                {
                    Match matchs = Regex.Match(Ex.StackTrace, @":line (\d+)");
                    if (matchs.Index > 0)
                        line = Convert.ToInt32(matchs.Groups[1].Value);
                }
                return null;
            }
        }
        /// <summary>
        /// Returns one row per distinct combination of family, branch, sub-broker and rate
        /// settings, with isnull defaults. The defaults are 0 for levels and rates, 'FixRate' for
        /// the NCDEX and MCX types, '%' for the exchange future and option fields, 'DEL' for
        /// delivery and '3' for jobbing. The NCDEX and MCX rate tables are left-joined, so a
        /// missing rate row shows 0.
        /// </summary>
        public DataTable getFamilyDetails(string cbranchcode, string lcFilter)
        {
            string sqProc = string.Empty;
            string dtfilter = string.Empty;
            DbCommand dbCmd = null;
            DataSet dsShow = new DataSet();
            string likeFilter = null;
            if (lcFilter != null)
            {
                // Uses the same filter rules as getClientDetail, applied to a.fmcd through
                // @fmcdfilter.
                if ((!(lcFilter.Contains("<>") == true) && !(lcFilter.Contains(">") == true)))
                {
                    dtfilter = " and a.fmcd LIKE @fmcdfilter ";
                    likeFilter = lcFilter;
                }
                else if ((lcFilter.Contains("<>") == true))
                    dtfilter = " and " + lcFilter + " ";
            }
            DataTable dtsh = new DataTable();
            try
            {
                sqProc = "SELECT " +
                    " a.fmcd FamilyCode, a.branch_cd Branch, a.sub_broker SubBroker " +
                    " , isnull(b.ncdexbroklevct,0) NCDEX, isnull(b.ncdexfuttype,'FixRate') NCDEXTyp, isnull(c.baserate,0) NCDEXBase, isnull(c.floorrate,0) NCDEXFloor" +
                    " , isnull(b.mcxbroklevct,0) MCX, isnull(b.mcxfuttype,'FixRate') MCXTyp, isnull(d.baserate,0) MCXBase, isnull(d.floorrate,0) MCXFloor" +
                    " , isnull(b.injunexfutt,'%') NseFutTyp,isnull(b.injunexfuty,'%') NseFut, isnull(b.injunexopty,'%') NseOptTyp, isnull(b.injunexopt,'%') NseOpt" +
                    " , isnull(b.bsbunexfutt,'%') BseFutTyp,isnull(b.bsbunexfuty,'%') BseFut, isnull(b.bsbunexopty,'%') BseOptTyp, isnull(b.bsbunexopt,'%') BseOpt" +
                    " , isnull(b.inmcxfutt,'%') McxFutTyp,isnull(b.inmcxfuty,'%') McxFut, isnull(b.inmcxopty,'%') McxOptTyp, isnull(b.inmcxopt,'%') McxOpt" +
                    " , isnull(e.scripcd,'DEL') DelboingType, isnull(e.jobbingtype,'3') JobbTypIn, isnull(b.segtype,'%') SegmentType " +
                    " FROM client3 a INNER JOIN client5 b ON a.cltcode=b.cltcode INNER JOIN CLIENT2 e ON a.party_code=e.party_code" +
                    " LEFT JOIN ncdexratect c ON b.ncdexcode=c.ncdexode LEFT JOIN mcxswaptemp d ON b.mcxcode=d.mcxcode " +
                    " where (SUBSTRING(a.branch_cd, 1, 1) <> 'Z') " +
                    " and a.firmname = @firmname";
                // A null or blank branch code leaves every branch in the result.
                if (!string.IsNullOrWhiteSpace(cbranchcode)) sqProc = sqProc + " AND a.branch_cd=@branch_cd";
                sqProc += dtfilter;
                // The GROUP BY repeats every selected expression exactly, as SQL Server requires
                // for columns that are not aggregated. A column added to the SELECT must also be
                // added here, or the query fails and the method returns null.
                sqProc += "  GROUP BY a.fmcd, a.branch_cd, a.sub_broker" +
                    ", isnull(b.ncdexbroklevct,0) , isnull(b.ncdexfuttype,'FixRate') , isnull(c.baserate,0) , isnull(c.floorrate,0) " +
                    ", isnull(b.mcxbroklevct,0) , isnull(b.mcxfuttype,'FixRate') , isnull(d.baserate,0) , isnull(d.floorrate,0) " +
                    ", isnull(b.injunexfutt,'%'),isnull(b.injunexfuty,'%') , isnull(b.injunexopty,'%') , isnull(b.injunexopt,'%') " +
                    ", isnull(b.bsbunexfutt,'%'),isnull(b.bsbunexfuty,'%') , isnull(b.bsbunexopty,'%') , isnull(b.bsbunexopt,'%') " +
                    ", isnull(b.inmcxfutt,'%') , isnull(b.inmcxfuty,'%'), isnull(b.inmcxopty,'%'), isnull(b.inmcxopt,'%') " +
                    ", isnull(e.scripcd,'DEL'), isnull(e.jobbingtype,'3'), isnull(b.segtype,'%') " +
                    " ORDER BY fmcd";

                // The @branch_cd and @fmcdfilter parameters below are guarded by the same tests
                // that added their clauses.
                dbCmd = db.GetSqlStringCommand(sqProc);
                db.AddInParameter(dbCmd, "@firmname", DbType.String, CurrUserObj.FirmNumber);
                if (!string.IsNullOrWhiteSpace(cbranchcode))
                    db.AddInParameter(dbCmd, "@branch_cd", DbType.String, cbranchcode);
                if (likeFilter != null)
                    db.AddInParameter(dbCmd, "@fmcdfilter", DbType.String, likeFilter);
                dsShow = db.ExecuteDataSet(dbCmd);
                return dsShow.Tables[0];
            }
            catch (Exception Ex)
            {
                int line = 0;
                if (Regex.IsMatch(Ex.StackTrace, @":line (\d+)"))
                {
                    Match matchs = Regex.Match(Ex.StackTrace, @":line (\d+)");
                    if (matchs.Index > 0)
                        line = Convert.ToInt32(matchs.Groups[1].Value);
                }
                return null;
            }
        }
        /// <summary>
        /// Reads saved variation setups from cltbrok_setup and gives each column a
        /// '#FullSplitIncTypN' alias. The numbers do not follow select order: csubrok11 is
        /// '#FullSplitIncTyp10', and cutoffdat is '#FullSplitIncTyp17'. iccallingfromsplit is
        /// '#FullSplitIncTyp58', with NULL turned into ''.
        /// </summary>
        public DataTable getSubBrokerCodeVar(string cBranchcode, string lcFilter)
        {
            DataSet dsShow = new DataSet();
            DbCommand dbCmd = null;
            string sqlCmd = string.Empty;
            DataTable dtSubBrokerUpReport = new DataTable();
            try
            {
                sqlCmd = "SELECT " +
                    " Exchcode '#FullSplitIncTyp0', startfmcd '#FullSplitIncTyp1', endfmcd '#FullSplitIncTyp2', stcltcode '#FullSplitIncTyp3'," +
                    " endcltcode '#FullSplitIncTyp4', businessrule '#FullSplitIncTyp5', baseorfloor '#FullSplitIncTyp6',futbaseorfloor '#FullSplitIncTyp7'" +
                    "  ,optbaseorfloor '#FullSplitIncTyp8',loginname '#FullSplitIncTyp9' " +
                    ",cutoffdat '#FullSplitIncTyp17',validate '#FullSplitIncTyp18', branch_cd '#FullSplitIncTyp19'," +
                    "csubrok11 '#FullSplitIncTyp10', jobbingrate '#FullSplitIncTyp11', deliveryrate '#FullSplitIncTyp12',jobbingtype " +
                    " '#FullSplitIncTyp13',deltype '#FullSplitIncTyp14',futuresrate '#FullSplitIncTyp15',futtype '#FullSplitIncTyp16' " +
                    ",subrok13 '#FullSplitIncTyp20',jobbingrate13 '#FullSplitIncTyp21'  ,subrok14 '#FullSplitIncTyp22',jobbingrate14 '#FullSplitIncTyp23',optionrate '#FullSplitIncTyp24', optiontype '#FullSplitIncTyp25' " +
                    ",csdoNiftybaseorfloor '#FullSplitIncTyp26',csdoBankbaseorfloor '#FullSplitIncTyp27' ,csdoStockBaseorfloor '#FullSplitIncTyp28' ,icvolbrok13 '#FullSplitIncTyp29',icvolbrok14 '#FullSplitIncTyp30',cvolbrok11 '#FullSplitIncTyp31',cvolbrok12 '#FullSplitIncTyp32' ,cvolbrok13 '#FullSplitIncTyp33',cdelbrok4 '#FullSplitIncTyp34' " +
                    ",cfutbrok5 '#FullSplitIncTyp35',coptbrok6 '#FullSplitIncTyp36',csubrok12 '#FullSplitIncTyp37',jobbingrate12 '#FullSplitIncTyp38',deliveryrate12 '#FullSplitIncTyp39',deliveryrate13 '#FullSplitIncTyp40',deliveryrate14 '#FullSplitIncTyp41',jobbingtype12 '#FullSplitIncTyp42',deltype12 '#FullSplitIncTyp43',deltype13 '#FullSplitIncTyp44',deltype14 '#FullSplitIncTyp45' " +
                    ",futuresrate12 '#FullSplitIncTyp46',futuresrate13 '#FullSplitIncTyp47',futuresrate14 '#FullSplitIncTyp48',futtype12 '#FullSplitIncTyp49',futtype13 '#FullSplitIncTyp50',futtype14 '#FullSplitIncTyp51',optionrate12 '#FullSplitIncTyp52',optionrate13 '#FullSplitIncTyp53',optionrate14 '#FullSplitIncTyp54',opttype12 '#FullSplitIncTyp55',opttype13 '#FullSplitIncTyp56',opttype14 '#FullSplitIncTyp57' " +
                    ",isnull(iccallingfromsplit,'') '#FullSplitIncTyp58' " +
                    " FROM cltbrok_setup where firmname = @firmname ";

                if (!string.IsNullOrWhiteSpace(cBranchcode))
                {

                    sqlCmd = sqlCmd + " AND branch_cd=@branch_cd";
                }
                // A non-null, non-empty lcFilter is appended after AND as an SQL condition, with
                // no parameter. The caller's text must therefore be a valid condition on
                // cltbrok_setup columns.
                if (lcFilter != null && lcFilter != "") sqlCmd = sqlCmd + " and " + lcFilter + " ";
                // Rows are sorted by exchange, then by family range start and end, then by start
                // client code.
                sqlCmd += " order by Exchcode,startfmcd,endfmcd,stcltcode";
                dbCmd = db.GetSqlStringCommand(sqlCmd);
                db.AddInParameter(dbCmd, "@firmname", DbType.String, CurrUserObj.FirmNumber);
                if (!string.IsNullOrWhiteSpace(cBranchcode))
                    db.AddInParameter(dbCmd, "@branch_cd", DbType.String, cBranchcode);
                dsShow = db.ExecuteDataSet(dbCmd);

                return dsShow.Tables[0];
            }
            catch (Exception Ex)
            {
                int line = 0;
                if (Regex.IsMatch(Ex.StackTrace, @":line (\d+)"))
                {
                    Match matchs = Regex.Match(Ex.StackTrace, @":line (\d+)");
                    if (matchs.Index > 0)
                        line = Convert.ToInt32(matchs.Groups[1].Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Throws when the library reports an error, and returns null when the query fails or
        /// returns no rows. Otherwise it returns the table. There is no catch, so the thrown
        /// exception reaches the caller, and the finally block still calls DBConnection.Kill on the
        /// library object.
        /// </summary>
        public DataTable SubBrokerCodeDetail(string cBranchcode, string lcFilter)
        {
            DataTable dtSubBrokerUpReport = new DataTable();
            try
            {
                dtSubBrokerUpReport = getSubBrokerCodeVar(cBranchcode, lcFilter);
                lcErrMsg = objLDcommon.gcErrormessage;
                // The error text is checked before the table. A library error therefore throws
                // even when rows came back.
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
                else if (dtSubBrokerUpReport == null || dtSubBrokerUpReport.Rows.Count == 0)
                {
                    return null;
                }
            }
            finally
            {
                DBConnection.Kill(objLDcommon);
            }
            return dtSubBrokerUpReport;

        }
        /// <summary>
        /// Writes an option-history entry, then passes the variation fields to SP_SUBBROK_UpDATE.
        /// The history entry is written before the procedure runs, so it remains if the procedure
        /// fails. Returns "Y" on success or the exception message on failure.
        /// </summary>
        public string GetSubBrokVarUpdate(Model.SubBrokerageDetailSC vUccParam, string UserAction)
        {
            string sReturn = null;
            DbCommand dbCmd = null;
            try
            {
                string lcLogChng;
                // Only the exact value "SP" takes the per-client path, which logs option 2791 with
                // the client code in the text. Any other value, including null, logs option 1240
                // with a fixed text.
                if (vUccParam.iccallingfromsplit != null && vUccParam.iccallingfromsplit == "SP")
                {
                    lcLogChng = "Added Brok for clt=" + vUccParam.Clientcode;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("BRK", lcLogChng, 2791, "Brokerage Variation"
                        , "", "", 0, true, 1);
                }
                else
                {
                    string lcLog = "Complete Brok Details";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("BRK", lcLog, 1240, "Brokerage Variation"
                        , "", "", 0, true, 1);
                }
                // Builds a LIKE clause text from Clientcode, turning '*' into '%'. For example,
                // AB* becomes and a.cltcode LIKE 'AB%'. The text is sent as @in_lcfamily, and a
                // null or blank client code sends an empty string.
                string lcfamily = string.Empty;
                if (!string.IsNullOrWhiteSpace(vUccParam.Clientcode))
                    lcfamily = " and a.cltcode LIKE " + "'" + vUccParam.Clientcode.Replace("*", "%") + "'";
                dbCmd = db.GetStoredProcCommand("SP_SUBBROK_UpDATE");

                db.AddInParameter(dbCmd, "@in_firmname", DbType.String, CurrUserObj.FirmNumber);
                // The first four characters of FinancialYear are sent. A shorter value throws and
                // returns that exception's message.
                db.AddInParameter(dbCmd, "@in_financialyear", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                db.AddInParameter(dbCmd, "@in_Exchcode", DbType.String, vUccParam.Exchcode);
                // The range bounds are right-padded with spaces to ten characters. A null bound
                // throws, and the method returns the message.
                db.AddInParameter(dbCmd, "@in_startfamilycode", DbType.String, vUccParam.StartFamilyCode.PadRight(10, ' '));
                db.AddInParameter(dbCmd, "@in_endfamilycode", DbType.String, vUccParam.EndFamilyCode.PadRight(10, ' '));
                db.AddInParameter(dbCmd, "@in_startclientcode", DbType.String, vUccParam.StartClientCode.PadRight(10, ' '));
                db.AddInParameter(dbCmd, "@in_endclientcode", DbType.String, vUccParam.EndClientCode.PadRight(10, ' '));
                db.AddInParameter(dbCmd, "@in_businessrule", DbType.String, vUccParam.BusinessRule);
                db.AddInParameter(dbCmd, "@in_baseorfloor", DbType.String, vUccParam.Baseorfloor);
                db.AddInParameter(dbCmd, "@in_futbaseorfloor", DbType.String, vUccParam.Futbaseorfloor);
                db.AddInParameter(dbCmd, "@in_optbaseorfloor", DbType.String, vUccParam.Optbaseorfloor);
                db.AddInParameter(dbCmd, "@in_csubrok11", DbType.String, vUccParam.Csubrok11);
                db.AddInParameter(dbCmd, "@in_jobbingrate", DbType.String, vUccParam.Jobbingrate11);
                db.AddInParameter(dbCmd, "@in_jobbingtyp11", DbType.String, vUccParam.Jobbingtype11);
                db.AddInParameter(dbCmd, "@in_opt_deliveryrate", DbType.String, vUccParam.Deliveryrate11);
                db.AddInParameter(dbCmd, "@in_opt_deltyp11", DbType.String, vUccParam.Deltype11);
                db.AddInParameter(dbCmd, "@in_opt_futuresrate", DbType.String, vUccParam.Futuresrate11);
                db.AddInParameter(dbCmd, "@in_opt_futtyp11", DbType.String, vUccParam.Futtype11);
                db.AddInParameter(dbCmd, "@in_opt_optionrate", DbType.String, vUccParam.Optionrate11);
                db.AddInParameter(dbCmd, "@in_opt_opttyp11", DbType.String, vUccParam.Optiontype11);
                db.AddInParameter(dbCmd, "@in_csubrok12", DbType.String, vUccParam.Csubrok12);
                db.AddInParameter(dbCmd, "@in_jobbingrate12", DbType.String, vUccParam.Jobbingrate12);
                db.AddInParameter(dbCmd, "@in_jobbingtyp12", DbType.String, vUccParam.Jobbingtype12);
                db.AddInParameter(dbCmd, "@in_csubrok13", DbType.String, vUccParam.Subrok13);
                db.AddInParameter(dbCmd, "@in_jobbingrate13", DbType.String, vUccParam.Jobbingrate13);
                db.AddInParameter(dbCmd, "@in_jobbingtyp13", DbType.String, vUccParam.Jobbingtype13);
                db.AddInParameter(dbCmd, "@in_csubrok14", DbType.String, vUccParam.Subrok14);
                db.AddInParameter(dbCmd, "@in_jobbingrate14", DbType.String, vUccParam.Jobbingrate14);
                db.AddInParameter(dbCmd, "@in_jobbingtyp14", DbType.String, vUccParam.Jobbingtype14);
                db.AddInParameter(dbCmd, "@in_opt_futuresrate11", DbType.String, vUccParam.Futuresrate11);
                db.AddInParameter(dbCmd, "@in_opt_futuresrate12", DbType.String, vUccParam.Futuresrate12);
                db.AddInParameter(dbCmd, "@in_opt_futuresrate13", DbType.String, vUccParam.Futuresrate13);
                db.AddInParameter(dbCmd, "@in_opt_futuresrate14", DbType.String, vUccParam.Futuresrate14);
                // Reassigns the value of @in_opt_futtyp11, which was added earlier. The name must
                // already exist in the collection for this indexer to find it.
                dbCmd.Parameters["@in_opt_futtyp11"].Value = vUccParam.Futtype11;
                db.AddInParameter(dbCmd, "@in_opt_futtyp12", DbType.String, vUccParam.Futtype12);
                db.AddInParameter(dbCmd, "@in_opt_futtyp13", DbType.String, vUccParam.Futtype13);
                db.AddInParameter(dbCmd, "@in_opt_futtyp14", DbType.String, vUccParam.Futtype14);
                db.AddInParameter(dbCmd, "@in_opt_optionrate11", DbType.String, vUccParam.Optionrate11);
                db.AddInParameter(dbCmd, "@in_opt_optionrate12", DbType.String, vUccParam.Optionrate12);
                db.AddInParameter(dbCmd, "@in_opt_optionrate13", DbType.String, vUccParam.Optionrate13);
                db.AddInParameter(dbCmd, "@in_opt_optionrate14", DbType.String, vUccParam.Optionrate14);
                // Reassigns @in_opt_opttyp11 in the same way, relying on its earlier add.
                dbCmd.Parameters["@in_opt_opttyp11"].Value = vUccParam.Optiontype11;
                db.AddInParameter(dbCmd, "@in_opt_opttyp12", DbType.String, vUccParam.Opttype12);
                db.AddInParameter(dbCmd, "@in_opt_opttyp13", DbType.String, vUccParam.Opttype13);
                db.AddInParameter(dbCmd, "@in_opt_opttyp14", DbType.String, vUccParam.Opttype14);
                db.AddInParameter(dbCmd, "@in_opt_deliveryrate12", DbType.String, vUccParam.Deliveryrate12);
                db.AddInParameter(dbCmd, "@in_opt_deliveryrate13", DbType.String, vUccParam.Deliveryrate13);
                db.AddInParameter(dbCmd, "@in_opt_deliveryrate14", DbType.String, vUccParam.Deliveryrate14);
                db.AddInParameter(dbCmd, "@in_opt_deltype12", DbType.String, vUccParam.Deltype12);
                db.AddInParameter(dbCmd, "@in_opt_deltype13", DbType.String, vUccParam.Deltype13);
                db.AddInParameter(dbCmd, "@in_opt_deltype14", DbType.String, vUccParam.Deltype14);
                // Both nullable dates are read through .Value, so they must be set. They are sent
                // as yyyy-MM-dd text.
                db.AddInParameter(dbCmd, "@in_cutoffdat", DbType.String, vUccParam.dtCutOffDt.Value.ToString("yyyy-MM-dd"));
                db.AddInParameter(dbCmd, "@in_validup_to", DbType.String, vUccParam.dtvalidupto.Value.ToString("yyyy-MM-dd"));
                db.AddInParameter(dbCmd, "@in_branch_cd", DbType.String, vUccParam.Branchcode);
                db.AddInParameter(dbCmd, "@in_lcfamily", DbType.String, lcfamily);
                // A null or empty split flag is sent as "". icsubbrokerage and
                // icBaseexchangestring carry the caller's values only when the flag is "SP", and
                // "" otherwise.
                db.AddInParameter(dbCmd, "@in_iccallingfromsplit", DbType.String, (string.IsNullOrEmpty(vUccParam.iccallingfromsplit) ? "" : vUccParam.iccallingfromsplit));
                db.AddInParameter(dbCmd, "@in_icsubbrokerage", DbType.String, (vUccParam.iccallingfromsplit == "SP") ? vUccParam.icsubbrokerage : "");
                db.AddInParameter(dbCmd, "@in_icBaseexchangestring", DbType.String, (vUccParam.iccallingfromsplit == "SP") ? vUccParam.icBaseexchangestring : "");
                db.AddInParameter(dbCmd, "@incsdoNiftybaseorfloor", DbType.String, vUccParam.csdoNiftybaseorfloor);
                db.AddInParameter(dbCmd, "@incsdoBankbaseorfloor", DbType.String, vUccParam.csdoBankbaseorfloor);
                db.AddInParameter(dbCmd, "@incsdoStockBaseorfloor", DbType.String, vUccParam.csdoStockBaseorfloor);
                db.AddInParameter(dbCmd, "@in_cvolbrok11", DbType.String, vUccParam.cvolbrok11);
                db.AddInParameter(dbCmd, "@in_cvolbrok12", DbType.String, vUccParam.cvolbrok12);
                db.AddInParameter(dbCmd, "@in_cvolbrok13", DbType.String, vUccParam.cvolbrok13);
                db.AddInParameter(dbCmd, "@in_cvolbrok14", DbType.String, vUccParam.cvolbrok14);
                // Success means only that ExecuteNonQuery returned without throwing. Any row
                // count, including zero, leads to "Y".
                int iExc = db.ExecuteNonQuery(dbCmd);
                sReturn = "Y";
            }
            catch (Exception Ex)
            {
                return Ex.Message;
            }
            finally
            {
                // The command is disposed on success and on failure. The return value was set
                // before the finally block runs.
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return sReturn;
        }

    }
}
