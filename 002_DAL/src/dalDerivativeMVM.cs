/*
 * Reads and writes derivative margin data for the current user's firm, using Oracle SQL such as
 * NVL, SUBSTR and ROWNUM. The constructor binds a Database and connection to the given user, and
 * every query then filters on that user's FirmNumber. The two loaders build securities and F&O
 * option SELECTs as text, pass them through DBHelper.QueryCreator and read the results into a
 * DataSet through named cursor parameters. The margin setter logs an event and then runs one of
 * two stored procedures. The read methods let exceptions reach the caller, while the setter
 * returns the exception message instead.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
namespace DAL
{
    public class dalDerivativeMVM
    {
        /// <summary>
        /// Database chosen by DBHelper for the current user; every command in the class is created
        /// and run through it.
        /// </summary>
        private Database Ldb;
        private modUser _CurrUserObj;
        /// <summary>
        /// Helper object handed to DBConnection.Initconnection in the constructor.
        /// </summary>
        Ldcommon.ldclasslibrary objlibrary = null;

        /// <summary>
        /// Order matters: the user must be stored first, because both DBHelper.GetDatabase and
        /// DBConnection.Initconnection read CurrUserObj.
        /// </summary>
        public dalDerivativeMVM(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            Ldb = DBHelper.GetDatabase(CurrUserObj);
            objlibrary = new Ldcommon.ldclasslibrary();
            string msg = DBConnection.Initconnection(CurrUserObj, objlibrary, "");
        }
        /// <summary>
        /// The user's FirmNumber is pasted into every query and stored-procedure call, so replacing
        /// this object changes which firm later calls work on.
        /// </summary>
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Returns non-F&amp;O securities that have no R_REASON match for the firm's exchanges. On
        /// two of its branches it also returns F&amp;O option rows from V_MARGIN_FANDO.
        /// AllRecords=true returns all rows from both SELECTs. AllRecords=false with no RecordNum
        /// returns at most one row from each. A RecordNum of 5 returns up to 5 security rows and no
        /// option rows.
        /// </summary>
        public System.Data.DataSet GetdalDerivativeMVMLoad(int? RecordNum, bool AllRecords, out int Count)
        {
            System.Data.DataSet dsResult = new System.Data.DataSet();
            System.Data.Common.DbCommand Loadcommand = null;
            // Count is an out parameter, so C# requires it to be assigned on every path; it is set
            // to 0 here.
            Count = 0;
            string strQuery = string.Empty;
            try
            {
                strQuery = " SELECT   ";
                // Segment comes from the first letter of BM: 'C' gives Cash, 'D' gives F&O,
                // lowercase 'r' gives Repo, and anything else gives an empty string. Repo rows get
                // an empty SecurityId. lPathCode is NULL when path_code is NULL, otherwise
                // "path_code: name". Valid is 'Y' when fn_validCheck returns 0, PASS1 is 'Y',
                // SEC_ASM_STATUS_L is set, OTHER differs from 'N' or SP_LONG is non-zero.
                strQuery += "  CASE WHEN SUBSTR(BM,1,1)='C' THEN 'Cash' WHEN SUBSTR(BM,1,1)='D' THEN 'F&O' WHEN SUBSTR(BM,1,1)='r' THEN 'Repo' ELSE '' END  Segment, "
                     + " BM as Exchange,SN as SecurityCode , case when SUBSTR(BM,1,1)='r' then '' else RM END SecurityId, "
                     + " (CASE WHEN path_code IS NULL  THEN  path_code  ELSE path_code  || ': '  || name END ) lPathCode, sc_name SecurityName,nvl(r_reason,0) Margin, "
                      + " Case When AURA.fn_validCheck(0,NVL(PASS1, '') || NVL(SEC_ASM_STATUS_L, '') ||NVL(OTHER, '') || NVL(SP_LONG, 0))  =0   "
                       + " OR PASS1 ='Y' or SEC_ASM_STATUS_L is not null or OTHER <> 'N' or SP_LONG<>0  Then 'Y' Else 'N' END as Valid ";
                // The LEFT JOIN keeps securities with no R_REASON row. Because every branch then
                // adds "r_reason IS NULL", Margin comes out as 0 for every row of this SELECT.
                strQuery += " FROM   CMBDATA.SECURITIES t LEFT JOIN  CMBDATA.R_REASON ON   sn = SCRIP_CODE AND R_REASON.ex = BM WHERE ";

                if (!AllRecords)
                {
                    if (!RecordNum.HasValue)
                    {

                        // Limits rows to exchanges listed in TMEMBERS1 for the user's firm. The
                        // string ends without a trailing space, so each later addition must begin
                        // with one.
                        strQuery = strQuery + "  rm IS NULL AND BM  IN( SELECT EX FROM  CMBDATA.TMEMBERS1 WHERE PARTNER_CODE ='" + CurrUserObj.FirmNumber + "') AND r_reason IS NULL";

                        if (!AllRecords)
                            strQuery = strQuery + "  AND RM IS NULL AND ROWNUM <= " + 1;

                        // The second SELECT takes F&O rows whose exchange plus trading code equals
                        // a member exchange plus trimmed MAX_SN. For example, BM 'DX' with
                        // TRADING_CODE 'ABC' matches EX 'DX' with MAX_SN ' ABC '. Because of "ITEM
                        // IS NULL", Valid is always 'N' here.
                        string[] strquerys = { strQuery,
                                              " SELECT  'D' Segment,  BM as Exchange, TRADING_CODE SecurityCode, participant SecurityId,   'OPTION - ' || ID  lpathcode, " +
                                              " 'INDEX OPTION - '|| ID  SecurityName, MARGIN,  CASE WHEN ITEM IS NULL THEN 'N' ELSE 'Y' END Valid " +
                                              " FROM   CMBDATA.V_MARGIN_FANDO WHERE BM|| TRADING_CODE IN( SELECT EX|| RTRIM(LTRIM(MAX_SN)) FROM  CMBDATA.TMEMBERS1 WHERE PARTNER_CODE ='" + CurrUserObj.FirmNumber + "' AND MAX_SN IS NOT NULL) AND ITEM IS NULL AND ROWNUM <= 1" };
                        strQuery = DBHelper.QueryCreator(strquerys);
                    }
                    else
                    {
                        // This branch caps the row count at RecordNum and builds a single SELECT,
                        // without QueryCreator.
                        strQuery = strQuery + "  rm IS NULL AND BM  IN( SELECT EX FROM  CMBDATA.TMEMBERS1 WHERE PARTNER_CODE ='" + CurrUserObj.FirmNumber + "') AND r_reason IS NULL AND ROWNUM <= " + RecordNum;
                    }

                }
                else
                {
                    // Same firm filter as the other branches, but with no ROWNUM cap, so every
                    // qualifying security and option row is returned.
                    strQuery = strQuery + "  rm IS NULL AND BM  IN( SELECT EX FROM  CMBDATA.TMEMBERS1 WHERE PARTNER_CODE ='" + CurrUserObj.FirmNumber + "') AND r_reason IS NULL";

                    string[] strquerys = { strQuery,
                                                   " SELECT  'D' Segment,  BM as Exchange, TRADING_CODE SecurityCode, participant SecurityId,   'OPTION - ' || ID  lpathcode, " +
                                                   " 'INDEX OPTION - '|| ID  SecurityName, MARGIN,  CASE WHEN ITEM IS NULL THEN 'N' ELSE 'Y' END Valid " +
                                                   " FROM   CMBDATA.V_MARGIN_FANDO WHERE ITEM IS NULL AND BM|| TRADING_CODE IN( SELECT EX|| RTRIM(LTRIM(MAX_SN)) FROM  CMBDATA.TMEMBERS1 WHERE MAX_SN IS NOT NULL AND PARTNER_CODE ='" + CurrUserObj.FirmNumber + "')" };
                    strQuery = DBHelper.QueryCreator(strquerys);
                }
                Loadcommand = Ldb.GetSqlStringCommand(strQuery);
                // Cursor parameters OutCursor and OutCursor1 are both added on every branch,
                // including the RecordNum branch that builds one SELECT.
                DBHelper.AddCursor(ref Loadcommand, "OutCursor");
                DBHelper.AddCursor(ref Loadcommand, "OutCursor1");
                dsResult = Ldb.ExecuteDataSet(Loadcommand);

            }
            finally
            {
                // The command is disposed even when ExecuteDataSet throws. The exception still
                // goes to the caller, because there is no catch.
                if (Loadcommand != null)
                    Loadcommand.Dispose();
            }
            return dsResult;

        }
        /// <summary>
        /// Returns null on success, or the exception message on any failure. Failures include a
        /// null OptionName or UserAction, and an empty UserAction that breaks Substring. OptionName
        /// "MARGIN" runs MODIFYMARGINRATE with the ASM margin. Any other OptionName runs
        /// MODIFYPODIUM with ExpiryDate, and ctxtASMmar is not used.
        /// </summary>
        public string SetdalDerivativeMVMMarginOpr(string exchange, string securitycode, DateTime appdate, double margin, double AdditionalLong, double AdditionalShort, double SpecialLong, double SpecialShort, DateTime ExpiryDate, double ctxtASMmar, string OptionName, string UserAction)
        {

            string retValue = null;
            string strXMLSecurity = string.Empty;
            System.Data.Common.DbCommand Loadcommand = null;
            System.Data.DataSet dsResult = new System.Data.DataSet();
            try
            {

                if (OptionName.Equals("MARGIN"))
                {
                    // Only a UserAction of exactly "Edit" is logged as MODIFIED; any other value,
                    // including "edit", is logged as ADDITION.
                    strXMLSecurity = "<EVENTLOG ACTION =\"" + (UserAction == "Edit" ? "MODIFIED" : "ADDITION");

                    string eventname = "RMSMARGIN";
                    int eventcode = 1009;
                    // The event is logged before the stored procedure runs, so a history entry is
                    // written even when the later database call fails.
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(eventname, strXMLSecurity, eventcode, "", "", "", 0, true);

                    // The record type is the first character of UserAction: "Edit" gives "E" and
                    // "Add" gives "A".
                    string recordType = UserAction.Substring(0, 1);

                    // Parameters are added by name, together with the firm taken from the current
                    // user, so their names must match the procedure's arguments.
                    Loadcommand = Ldb.GetStoredProcCommand("NEWRMS.MARGINALLOC_PKG.MODIFYMARGINRATE");
                    Ldb.AddInParameter(Loadcommand, "FirmNo", DbType.String, CurrUserObj.FirmNumber);
                    Ldb.AddInParameter(Loadcommand, "exc", DbType.String, exchange);

                    Ldb.AddInParameter(Loadcommand, "sc", DbType.String, securitycode);
                    Ldb.AddInParameter(Loadcommand, "appDate", DbType.DateTime, appdate);
                    Ldb.AddInParameter(Loadcommand, "MarginPer", DbType.Double, margin);
                    Ldb.AddInParameter(Loadcommand, "AdditionalLong", DbType.Double, AdditionalLong);
                    Ldb.AddInParameter(Loadcommand, "AdditionalShort", DbType.Double, AdditionalShort);

                    Ldb.AddInParameter(Loadcommand, "SpecialLong", DbType.Double, SpecialLong);
                    Ldb.AddInParameter(Loadcommand, "SpecialShort", DbType.Double, SpecialShort);
                    Ldb.AddInParameter(Loadcommand, "recT", DbType.String, recordType);
                    Ldb.AddInParameter(Loadcommand, "CTXTASMMAR", DbType.Double, ctxtASMmar);

                }
                else
                {
                    strXMLSecurity = "<EVENTLOG ACTION =\"" + (UserAction == "Edit" ? "MODIFIED" : "ADDITION");

                    string eventname = "RMSMARGIN";
                    // Event code 2315 sets non-MARGIN history entries apart from the 1009 used for
                    // margin rates.
                    int eventcode = 2315;
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(eventname, strXMLSecurity, eventcode, "", "", "", 0, true);

                    string recordType = UserAction.Substring(0, 1);

                    Loadcommand = Ldb.GetStoredProcCommand("NEWRMS.MARGINALLOC_PKG.MODIFYPODIUM");
                    Ldb.AddInParameter(Loadcommand, "FirmNo", DbType.String, CurrUserObj.FirmNumber);
                    Ldb.AddInParameter(Loadcommand, "exc", DbType.String, exchange);

                    Ldb.AddInParameter(Loadcommand, "sc", DbType.String, securitycode);
                    Ldb.AddInParameter(Loadcommand, "appDate", DbType.DateTime, appdate);
                    Ldb.AddInParameter(Loadcommand, "MarginPer", DbType.Double, margin);
                    Ldb.AddInParameter(Loadcommand, "AdditionalLong", DbType.Double, AdditionalLong);
                    Ldb.AddInParameter(Loadcommand, "AdditionalShort", DbType.Double, AdditionalShort);

                    Ldb.AddInParameter(Loadcommand, "SpecialLong", DbType.Double, SpecialLong);
                    Ldb.AddInParameter(Loadcommand, "SpecialShort", DbType.Double, SpecialShort);

                    // ExpiryDate is passed only to MODIFYPODIUM.
                    Ldb.AddInParameter(Loadcommand, "EXPIRYDATE", DbType.DateTime, ExpiryDate);
                    Ldb.AddInParameter(Loadcommand, "recT", DbType.String, recordType);
                }

                // The affected-row count is not checked, so a call that changes no rows still
                // returns null.
                int icount = Ldb.ExecuteNonQuery(Loadcommand);

            }
            catch (Exception ex)
            {

                // Only the message is kept; the exception type and stack trace are not passed on
                // to the caller.
                retValue = ex.Message;
            }
            finally
            {
                if (Loadcommand != null)
                    Loadcommand.Dispose();
            }


            return retValue;
        }
        /// <summary>
        /// Returns security search rows for the firm's group codes, ordered by pathcode, spname and
        /// sc_name. lpathcode joins nine columns with ':' into one string for display or matching.
        /// </summary>
        public System.Data.DataSet getCompanyName(string SearchFilter)
        {
            System.Data.DataSet dsResult = new System.Data.DataSet();
            System.Data.Common.DbCommand Loadcommand = null;
            string strtempQuery = string.Empty;
            string strQuery = string.Empty;
            string strSQLQuery = string.Empty;

            try
            {
                strQuery = " SELECT pathcode||':'||spname|| ':' ||sc_name ||':' ||scripdesc||':'||sc_code||':'||scripcode||':'||n_select|| ':' ||rm|| ':'||dm lpathcode,pathcode,spname,sc_name,scripdesc,sc_code,scripcode,n_select,rm,dm FROM CMBDATA.v_security_search WHERE parentcode IN (SELECT DISTINCT group_code FROM CMBDATA.tmembers1 WHERE partner_code ='" + CurrUserObj.FirmNumber + "' )";

                // A null SearchFilter fails both equality checks. It then reaches the regex as "",
                // which does not match, so no extra clause is added.
                if (SearchFilter == "")
                    strtempQuery = "";
                else if (SearchFilter != "")
                {
                    // "SECURITY DESCRIPTION" adds nothing. "SYMBOL" keeps only rows with a
                    // non-null sc_code, since like '%' rejects NULL. Any other filter made only of
                    // letters, digits or underscores names a column: "ISIN" gives " AND (
                    // ISIN_SRCH like '%')". Filters with other characters add nothing.
                    if (SearchFilter == "SECURITY DESCRIPTION")
                        strtempQuery = "";
                    else if (SearchFilter == "SYMBOL")
                        strtempQuery = " AND sc_code like '%'";
                    else if (System.Text.RegularExpressions.Regex.IsMatch(SearchFilter ?? "", "^[A-Za-z0-9_]+$"))
                        strtempQuery = " AND ( " + SearchFilter + "_SRCH like '%')";
                }


                strQuery = strQuery + strtempQuery;

                strQuery = strQuery + " ORDER BY pathcode, spname, sc_name";
                string[] strquerys = { strQuery };
                // The single SELECT still goes through QueryCreator, so it reaches the database in
                // the same form as the multi-query loaders, with one cursor parameter.
                strSQLQuery = DBHelper.QueryCreator(strquerys);


                Loadcommand = Ldb.GetSqlStringCommand(strSQLQuery);
                DBHelper.AddCursor(ref Loadcommand, "OutCursor");
                dsResult = Ldb.ExecuteDataSet(Loadcommand);
            }
            finally
            {
                if (Loadcommand != null)
                {
                    Loadcommand.Dispose();
                }
            }
            return dsResult;
        }
        /// <summary>
        /// Returns scrip codes and names from T_SECURITY whose Sc_Hold is not '10', limited to the
        /// firm's group codes. The SecurityCode argument is not used in the query.
        /// </summary>
        public System.Data.DataSet getSecurityName(string SecurityCode)
        {
            System.Data.DataSet dsResult = new System.Data.DataSet();
            System.Data.Common.DbCommand Loadcommand = null;

            string strQuery = string.Empty;
            try
            {
                strQuery = " SELECT Scrip_code,Sc_name FROM CMBDATA.T_SECURITY WHERE Sc_Hold NOT IN ('10')";
                strQuery = strQuery + " AND parentcode IN (SELECT DISTINCT group_code FROM CMBDATA.tmembers1 WHERE partner_code ='" + CurrUserObj.FirmNumber + "' )";
                Loadcommand = Ldb.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref Loadcommand, "OutCursor");
                dsResult = Ldb.ExecuteDataSet(Loadcommand);
            }
            finally
            {
                if (Loadcommand != null)
                {
                    Loadcommand.Dispose();
                }
            }

            return dsResult;
        }
        /// <summary>
        /// Same branching and row limits as GetdalDerivativeMVMLoad. The securities SELECT adds
        /// RecordFlag, BuyerMargin and SellerMargin from R_REASON's RW, BNMGN and SNMGN reason
        /// columns.
        /// </summary>
        public System.Data.DataSet GetMCXDerivativeMVM(int? RecordNum, bool AllRecords, out int Count)
        {
            System.Data.DataSet dsResult = new System.Data.DataSet();
            System.Data.Common.DbCommand Loadcommand = null;
            Count = 0;
            string strQuery = string.Empty;
            try
            {
                strQuery = " SELECT   ";
                strQuery += "  CASE WHEN SUBSTR(BM,1,1)='C' THEN 'Cash' WHEN SUBSTR(BM,1,1)='D' THEN 'F&O' WHEN SUBSTR(BM,1,1)='r' THEN 'Repo' ELSE '' END  Segment, "
                     + " BM as Exchange,SN as SecurityCode , case when SUBSTR(BM,1,1)='r' then '' else RM END SecurityId, "
                     + " (CASE WHEN path_code IS NULL  THEN  path_code  ELSE path_code  || ': '  || name END ) lPathCode, sc_name SecurityName,nvl(r_reason,0) Margin, "
                      + " Case When AURA.fn_validCheck(0,NVL(PASS1, '') || NVL(SEC_ASM_STATUS_L, '') ||NVL(OTHER, '') || NVL(SP_LONG, 0))  =0   "
                       + " OR PASS1 ='Y' or SEC_ASM_STATUS_L is not null or OTHER <> 'N' or SP_LONG<>0  Then 'Y' Else 'N' END as Valid, RW_REASON AS RecordFlag, BNMGN_REASON AS BuyerMargin, SNMGN_REASON AS SellerMargin ";
                strQuery += " FROM   CMBDATA.SECURITIES t LEFT JOIN  CMBDATA.R_REASON ON   sn = SCRIP_CODE AND R_REASON.ex = BM WHERE ";

                if (!AllRecords)
                {
                    if (!RecordNum.HasValue)
                    {

                        strQuery = strQuery + "  rm IS NULL AND BM  IN( SELECT EX FROM  CMBDATA.TMEMBERS1 WHERE PARTNER_CODE ='" + CurrUserObj.FirmNumber + "') AND r_reason IS NULL";

                        if (!AllRecords)
                            strQuery = strQuery + "  AND RM IS NULL AND ROWNUM <= " + 1;

                        // The option SELECT fills the three extra columns with empty strings, so
                        // both result sets carry the same column names.
                        string[] strquerys = { strQuery,
                                              " SELECT  'D' Segment,  BM as Exchange, TRADING_CODE SecurityCode, participant SecurityId,   'OPTION - ' || ID  lpathcode, " +
                                              " 'INDEX OPTION - '|| ID  SecurityName, MARGIN,  CASE WHEN ITEM IS NULL THEN 'N' ELSE 'Y' END Valid, '' AS RecordFlag, '' AS BuyerMargin, '' AS SellerMargin " +
                                              " FROM   CMBDATA.V_MARGIN_FANDO WHERE ITEM IS NULL AND ROWNUM <= 1 AND BM|| TRADING_CODE IN( SELECT EX|| RTRIM(LTRIM(MAX_SN)) FROM  CMBDATA.TMEMBERS1 WHERE MAX_SN IS NOT NULL AND PARTNER_CODE ='" + CurrUserObj.FirmNumber + "')" };
                        strQuery = DBHelper.QueryCreator(strquerys);
                    }
                    else
                    {
                        strQuery = strQuery + "  rm IS NULL AND BM  IN( SELECT EX FROM  CMBDATA.TMEMBERS1 WHERE PARTNER_CODE ='" + CurrUserObj.FirmNumber + "') AND r_reason IS NULL AND ROWNUM <= " + RecordNum;
                    }

                }
                else
                {
                    // Unlike the other branches, this one combines the full securities list with
                    // the full option list for the firm.
                    strQuery = strQuery + "  rm IS NULL AND BM  IN( SELECT EX FROM  CMBDATA.TMEMBERS1 WHERE PARTNER_CODE ='" + CurrUserObj.FirmNumber + "') AND r_reason IS NULL";

                    string[] strquerys = { strQuery,
                                                   " SELECT  'D' Segment,  BM as Exchange, TRADING_CODE SecurityCode, participant SecurityId,   'OPTION - ' || ID  lpathcode, " +
                                                   " 'INDEX OPTION - '|| ID  SecurityName, MARGIN,  CASE WHEN ITEM IS NULL THEN 'N' ELSE 'Y' END Valid, '' AS RecordFlag, '' AS BuyerMargin, '' AS SellerMargin " +
                                                   " FROM   CMBDATA.V_MARGIN_FANDO WHERE ITEM IS NULL AND BM|| TRADING_CODE IN( SELECT EX|| RTRIM(LTRIM(MAX_SN)) FROM  CMBDATA.TMEMBERS1 WHERE MAX_SN IS NOT NULL AND PARTNER_CODE ='" + CurrUserObj.FirmNumber + "')" };
                    strQuery = DBHelper.QueryCreator(strquerys);
                }
                Loadcommand = Ldb.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref Loadcommand, "OutCursor");
                DBHelper.AddCursor(ref Loadcommand, "OutCursor1");
                // Both cursor parameters are attached before execution, as in
                // GetdalDerivativeMVMLoad, and the command is disposed in the finally block.
                dsResult = Ldb.ExecuteDataSet(Loadcommand);

            }
            finally
            {
                if (Loadcommand != null)
                    Loadcommand.Dispose();
            }
            return dsResult;

        }
    }
}
