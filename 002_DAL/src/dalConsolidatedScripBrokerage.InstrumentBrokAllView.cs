/*
 * Builds one brokerage report DataSet out of twelve header/detail query pairs, and can also return
 * a record count and a maximum brokerage value. Every SQL text is put together from fragments that
 * dbq(82, n) returns. Each header query runs through cDatabase with two cursor parameters, and its
 * matching detail query runs through dalLDClassLibrary.LD_DataTable. Each detail query is keyed
 * either by the caller's owner code or by the first cell of an earlier header table. The six
 * brokerage pairs take that key from the first header, and the six tax pairs take it from the
 * first tax header, so those two queries must run before the ones that depend on them. All 24
 * tables are copied into one DataSet in a fixed order. A search that finds no rows throws.
 */
using System;
using System.Data;

using Model;
using DAL;

using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;


namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {


        #region "Brokerage Report"

        /// <summary>
        /// Three modes are picked by the arguments. With vRecordnumber null, queries filter by
        /// firm, and AllRecords false adds extra clauses and also fills Count and MaxBrok. With
        /// vRecordnumber set and SearchRecord true, queries filter by firm and owner code. With
        /// vRecordnumber set and SearchRecord false, queries filter by firm and that record number.
        /// lcDevice is not read anywhere in the body.
        /// </summary>
        public DataSet GetInstrumentBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord,string lcOownCode, string lcDevice, out int Count, out double MaxBrok)
        {
            // vRetValue holds the first header table and its detail table; its header row also
            // supplies the filter key for the five brokerage pairs that follow.
            DataSet vRetValue = new DataSet();
            DataSet vRetValue_Brok = new DataSet();
            DataSet vRetValue_BrokBBC = new DataSet();
            DataSet vRetValue_FExpDuty = new DataSet();
            DataSet VRetValue_FExp = new DataSet();
            DataSet VRetValue_FExpAmt = new DataSet();
            DataSet VRetValue_ETaxSTTAddTo = new DataSet();
            DataSet VRetValue_ETaxSTTSupTo = new DataSet();
            DataSet VRetValue_ETaxSTTAdd = new DataSet();
            DataSet VRetValue_ETaxSTTSup = new DataSet();
            DataSet VRetValue_ETaxAdd = new DataSet();
            DataSet VRetValue_ETaxSup = new DataSet();
            // VRetValue (capital V) is the combined result that gets returned, a different object
            // from vRetValue above; only copies of tables are added to it.
            DataSet VRetValue = new DataSet();
            DataSet dsReturn = new DataSet();
            DataTable dtReturn = new DataTable();
            DataTable dtReturnCount = new DataTable();
            // A single command variable is reused by every header query; each GetSqlStringCommand
            // call replaces it, and the finally block disposes whatever it holds at the end.
            DbCommand dbCmd = null;
            string lcStrSql = string.Empty;
            // Out parameters must be assigned on every path, so both start at zero; they change
            // only in the null-record, not-all-records mode.
            Count = 0;
            MaxBrok = 0;

            // Concatenates the fragments for the ids in array order, so {a, b, c} becomes
            // dbq(82,a)+dbq(82,b)+dbq(82,c); reordering an array changes the SQL text.
            Func<int[], string> joinSql = parts => string.Concat(parts.Select(part => dbq(82, part)));
            // Doubles every single quote so the value can sit inside a quoted SQL literal, e.g.
            // AB'C becomes AB''C; null stays null and becomes an empty string when concatenated.
            Func<string, string> sqlText = value => value == null ? null : value.Replace("'", "''");

            // Fragment ids for the body of the first detail query; the firm and key filters are
            // appended after the joined text.
            int[] mainDetailParts = { 2917422, 2917521, 2917630, 2917709, 2917782, 2917867, 2917944, 2918025, 2918098, 2918179, 2918268, 2918349, 2918430,
                                      2918515, 2918616, 2918713, 2918814, 2918927, 2919069, 2919158, 2919279, 2919396, 2919513, 2919634, 2919743 };
            // Shared body of all five brokerage detail queries; each query puts its own middle
            // fragment between this and brokDetailTailParts.
            int[] brokDetailParts = { 2921617, 2921722, 2921837, 2921920, 2922005, 2922084, 2922175, 2922258, 2922345, 2922424, 2922511,
                                      2922606, 2922693, 2922780, 2922871, 2922970, 2923073, 2923180, 2923299, 2923447, 2923542, 2923669 };
            // Tail that follows the middle fragment in each brokerage detail query, before the
            // firm filter.
            int[] brokDetailTailParts = { 2923915, 2924042, 2924157 };
            // Head and tail of the first tax detail query; which middle fragment goes between them
            // depends on whether the first tax header returned rows.
            int[] taxMainHeadParts = { 2928682, 2928791, 2928910 };
            int[] taxMainTailParts = { 2929088, 2929177, 2929260, 2929355, 2929442, 2929533, 2929616, 2929707, 2929806, 2929897, 2929988, 2930083,
                                       2930194, 2930301, 2930412, 2930535, 2930687, 2930786, 2930918, 2931045, 2931172, 2931304, 2931423 };
            // Head of the five later tax detail queries, which take their filter key from the
            // first tax header rather than from the first brokerage header.
            int[] taxDetailHeadParts = { 2933917, 2934032 };
            // Tail of the later tax detail queries; its second id is the same fragment used as the
            // middle of the first tax detail query when that header is empty.
            int[] taxDetailTailParts = { 2934157, 2880813, 2934272, 2934365, 2934460, 2934549, 2934650, 2934743, 2934840, 2934929, 2935026, 2935131, 2935228,
                                         2935325, 2935426, 2935543, 2935656, 2935773, 2935903, 2936061, 2936166, 2936304, 2936438, 2936572, 2936710, 2936835 };
            // Only try/finally is used, so any database or conversion exception reaches the caller
            // after the command is disposed.
            try
            {

                //To Get Count for getting Count
                if (vRecordnumber == null && AllRecords == false)
                {
                    // The firm number is concatenated into the text between two fragments rather
                    // than passed as a parameter.
                    lcStrSql = dbq(82,2916116) + CurrUserObj.FirmNumber + dbq(82,15714);
                    dtReturnCount = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcStrSql, true);
                    // Count stays zero when the query returns no rows; otherwise the first cell of
                    // the first row is converted to int.
                    if (dtReturnCount.Rows.Count > 0)
                        Count = Convert.ToInt32(dtReturnCount.Rows[0][0]);

                    // MaxBrok comes from the first cell of the first table that
                    // dalBrokerageSharing returns, and stays zero when that table has no rows.
                    dsReturn = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();
                    if (dsReturn.Tables[0].Rows.Count > 0)
                        MaxBrok = Convert.ToDouble(dsReturn.Tables[0].Rows[0][0]);
                }

                // First header query: three fixed fragments, then the mode-specific filter below.
                lcStrSql = dbq(82,2916308);
                lcStrSql += dbq(82,2916524);
                lcStrSql += dbq(82,2916704);

                if (vRecordnumber == null)
                {
                    // In the null-record mode the header is filtered by firm, followed by a fixed
                    // clause.
                    lcStrSql = lcStrSql + dbq(82,2916930) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcStrSql += dbq(82,2917013);

                    // Fragment 2840012 is appended only when not all records are wanted; the first
                    // tax header uses the same fragment in the same position.
                    if (AllRecords == false)
                    {
                        lcStrSql += dbq(82,2840012);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcStrSql = lcStrSql + dbq(82,2917092) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Search mode adds the owner code with quotes doubled; the record number
                        // is not used here.
                        lcStrSql = lcStrSql + dbq(82,2917173) + sqlText(lcOownCode) + dbq(82,15714);
                    }
                    else
                    {
                        lcStrSql = lcStrSql + dbq(82,2917092) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Record mode writes the number through ToString, e.g. 42 gives the text
                        // 42 between the two fragments, and ends with fragment 10546 instead of
                        // 15714.
                        lcStrSql = lcStrSql + dbq(82,2917290) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }

                // The command is built from lcStrSql at this point, so reassigning lcStrSql on the
                // next line does not change what runs.
                dbCmd = cDatabase.GetSqlStringCommand(lcStrSql);

                lcStrSql = dbq(82,2880536);

                // Records an option-history entry with fixed arguments before the header query
                // runs; it uses the reassigned lcStrSql, not the report query.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(dbq(82,332915), lcStrSql, 15, dbq(82,13356), "", "", 0, true, 1);

                // Every header command gets the same two cursor parameters, named by these
                // fragments, before ExecuteDataSet; the same pair is added before each of the
                // twelve header queries.
                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                // The header result's first table is renamed and later copied; from here on its
                // first row's first cell is the filter key for the brokerage detail queries.
                vRetValue = cDatabase.ExecuteDataSet(dbCmd);

                vRetValue.Tables[0].TableName = dbq(82,2917407);

                string lcSqlQry = string.Empty;

                // First detail query: the joined body, then the firm filter, which ends with
                // fragment 56015 instead of 15714.
                lcSqlQry = joinSql(mainDetailParts);
                lcSqlQry = lcSqlQry + dbq(82,2919891) + CurrUserObj.FirmNumber + dbq(82,56015);

                // A non-empty owner code is used as the key. Otherwise the first cell of the
                // header's first row is trimmed and used, and an empty header yields an empty key.
                if (!string.IsNullOrEmpty(lcOownCode))
                    lcSqlQry = lcSqlQry + dbq(82,2919970) + sqlText(lcOownCode) + dbq(82,15714);
                else
                    lcSqlQry = lcSqlQry + dbq(82,2920037) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,56015);

                // This closing fragment is appended only when the header returned at least one
                // row.
                if (vRetValue.Tables[0].Rows.Count > 0)
                    lcSqlQry += dbq(82,2920108);

                // Detail queries go through dalLDClassLibrary rather than cDatabase, so they get
                // no cursor parameters; the table is renamed and attached to the same DataSet as
                // its header.
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2920183);
                vRetValue.Tables.Add(dtReturn);

                // Brokerage header: these four base fragments start every brokerage and expense
                // header query below.
                lcSqlQry = dbq(82,2920198);
                lcSqlQry += dbq(82,2920426);
                lcSqlQry += dbq(82,2920511);
                lcSqlQry += dbq(82,2920703);

                if (vRecordnumber == null)
                {
                    // Null-record mode filters by firm, then adds fragment 2921036.
                    lcSqlQry = lcSqlQry + dbq(82,2920947) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2921036);
                    if (AllRecords == false)
                    {
                        // When not all records are wanted, the header key from the first query is
                        // added as well, or an empty string when that header had no rows.
                        lcSqlQry = lcSqlQry + dbq(82,2886975) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2921121);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Search mode trims the owner code before doubling quotes, unlike the
                        // first header query, which does not trim it.
                        lcSqlQry = lcSqlQry + dbq(82,2921303) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2921382);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Record mode uses a different record-number fragment from the first
                        // header query but the same closing fragment 10546.
                        lcSqlQry = lcSqlQry + dbq(82,2921479) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                // The brokerage header becomes table 0 of vRetValue_Brok, and its detail is added
                // as table 1.
                vRetValue_Brok = cDatabase.ExecuteDataSet(dbCmd);

                vRetValue_Brok.Tables[0].TableName = dbq(82,2921602);

                // Brokerage detail: the shared body, middle fragment 2923792, then the shared tail
                // and the firm filter.
                lcSqlQry = joinSql(brokDetailParts) + dbq(82,2923792) + joinSql(brokDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2924323) + CurrUserObj.FirmNumber + dbq(82,56015);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    // With an owner code, the key is wrapped by fragments 2924408 and 2924481;
                    // each later brokerage detail uses its own pair of wrapping fragments.
                    lcSqlQry = lcSqlQry + dbq(82,2924408) + sqlText(lcOownCode) + dbq(82,2924481);
                }
                else
                {
                    // Without an owner code, the first header's key is used and fragment 2924653
                    // is appended.
                    lcSqlQry = lcSqlQry + dbq(82,2924576) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2924653);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2924746);
                vRetValue_Brok.Tables.Add(dtReturn);

                lcSqlQry = dbq(82,2920198);
                lcSqlQry += dbq(82,2920426);
                lcSqlQry += dbq(82,2920511);
                lcSqlQry += dbq(82,2920703);

                // This header, stored as vRetValue_BrokBBC, starts from the same four base
                // fragments as the previous one.
                if (vRecordnumber == null)
                {
                    // In null-record mode it is keyed by the first header's key rather than by
                    // firm number, and fragment 2924761 follows. When AllRecords is false, a
                    // second key clause and 2924761 are appended again.
                    lcSqlQry = lcSqlQry + dbq(82,2886975) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                    lcSqlQry += dbq(82,2924761);

                    if (AllRecords == false)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2924852) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2924761);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        // Search and record modes repeat the firm and owner or record filters of
                        // the previous brokerage header, with their own closing fragments.
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2921303) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2924935);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2921479) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }

                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                vRetValue_BrokBBC = cDatabase.ExecuteDataSet(dbCmd);

                vRetValue_BrokBBC.Tables[0].TableName = dbq(82,2925028);

                // This and the next three brokerage details all use middle fragment 2925043; they
                // differ only in the owner-code wrappers and trailing fragments below.
                lcSqlQry = joinSql(brokDetailParts) + dbq(82,2925043) + joinSql(brokDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2924323) + CurrUserObj.FirmNumber + dbq(82,56015);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    // The owner code goes between fragments 2925166 and 2925241.
                    lcSqlQry = lcSqlQry + dbq(82,2925166) + sqlText(lcOownCode) + dbq(82,2925241);
                }
                else
                {
                    // With no owner code, key, fragment 2925467 and the shared closing 2925556 are
                    // appended; the later details use the same closing fragment.
                    lcSqlQry = lcSqlQry + dbq(82,2924576) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2925467);
                    lcSqlQry += dbq(82,2925556);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2925694);
                vRetValue_BrokBBC.Tables.Add(dtReturn);

                lcSqlQry = dbq(82,2920198);
                lcSqlQry += dbq(82,2920426);
                lcSqlQry += dbq(82,2920511);
                lcSqlQry += dbq(82,2920703);

                // Header for vRetValue_FExpDuty: firm filter, then its own fragment 2925709 and
                // 2921036; the not-all-records branch repeats 2925709 after the key.
                if (vRecordnumber == null)
                {
                    lcSqlQry = lcSqlQry + dbq(82,2920947) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2925709);
                    lcSqlQry += dbq(82,2921036);

                    if (AllRecords == false)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2924852) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2925709);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Search mode here uses owner fragment 2925800 instead of 2921303; the
                        // later tax headers reuse 2925800 and the closing fragments 2925837,
                        // 2926407 and 2926975.
                        lcSqlQry = lcSqlQry + dbq(82,2925800) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2925837);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Record mode inserts fragment 2925888 between the firm filter and the
                        // record number.
                        lcSqlQry += dbq(82,2925888);

                        lcSqlQry = lcSqlQry + dbq(82,2921479) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                vRetValue_FExpDuty = cDatabase.ExecuteDataSet(dbCmd);

                vRetValue_FExpDuty.Tables[0].TableName = dbq(82,2925971);

                // Detail for vRetValue_FExpDuty; note that the owner-code branch opens with
                // 2924576, the same fragment the no-owner branch uses.
                lcSqlQry = joinSql(brokDetailParts) + dbq(82,2925043) + joinSql(brokDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2924323) + CurrUserObj.FirmNumber + dbq(82,56015);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    lcSqlQry = lcSqlQry + dbq(82,2924576) + sqlText(lcOownCode) + dbq(82,2925986);
                }
                else
                {
                    lcSqlQry = lcSqlQry + dbq(82,2924576) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2926212);
                    lcSqlQry += dbq(82,2925556);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2926301);
                vRetValue_FExpDuty.Tables.Add(dtReturn);

                lcSqlQry = dbq(82,2920198);
                lcSqlQry += dbq(82,2920426);
                lcSqlQry += dbq(82,2920511);
                lcSqlQry += dbq(82,2920703);

                // Header for VRetValue_FExp follows the previous header's shape with fragment
                // 2926316 in place of 2925709.
                if (vRecordnumber == null)
                {
                    lcSqlQry = lcSqlQry + dbq(82,2920947) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2926316);
                    lcSqlQry += dbq(82,2921036);
                    if (AllRecords == false)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2924852) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2926316);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2925800) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2926407);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Record mode inserts fragment 2926458 before the record number.
                        lcSqlQry += dbq(82,2926458);

                        lcSqlQry = lcSqlQry + dbq(82,2921479) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                VRetValue_FExp = cDatabase.ExecuteDataSet(dbCmd);

                VRetValue_FExp.Tables[0].TableName = dbq(82,2926541);

                // Detail for VRetValue_FExp, with closing fragments 2926556 or 2926782.
                lcSqlQry = joinSql(brokDetailParts) + dbq(82,2925043) + joinSql(brokDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2924323) + CurrUserObj.FirmNumber + dbq(82,56015);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    lcSqlQry = lcSqlQry + dbq(82,2924576) + sqlText(lcOownCode) + dbq(82,2926556);
                }
                else
                {
                    lcSqlQry = lcSqlQry + dbq(82,2924576) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2926782);
                    lcSqlQry += dbq(82,2925556);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2926871);
                VRetValue_FExp.Tables.Add(dtReturn);

                lcSqlQry = dbq(82,2920198);
                lcSqlQry += dbq(82,2920426);
                lcSqlQry += dbq(82,2920511);
                lcSqlQry += dbq(82,2920703);

                // Header for VRetValue_FExpAmt follows the same shape with fragment 2926886.
                if (vRecordnumber == null)
                {
                    lcSqlQry = lcSqlQry + dbq(82,2920947) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2926886);
                    lcSqlQry += dbq(82,2921036);
                    if (AllRecords == false)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2924852) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2926886);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2925800) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2926975);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2921216) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Record mode inserts fragment 2927024 before the record number.
                        lcSqlQry += dbq(82,2927024);

                        lcSqlQry = lcSqlQry + dbq(82,2921479) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                VRetValue_FExpAmt = cDatabase.ExecuteDataSet(dbCmd);

                VRetValue_FExpAmt.Tables[0].TableName = dbq(82,2927105);

                // Detail for VRetValue_FExpAmt, with closing fragments 2927120 or 2927344; this is
                // the last pair keyed by the first header.
                lcSqlQry = joinSql(brokDetailParts) + dbq(82,2925043) + joinSql(brokDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2924323) + CurrUserObj.FirmNumber + dbq(82,56015);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    lcSqlQry = lcSqlQry + dbq(82,2924576) + sqlText(lcOownCode) + dbq(82,2927120);
                }
                else
                {
                    lcSqlQry = lcSqlQry + dbq(82,2924576) + (vRetValue.Tables[0].Rows.Count > 0 ? Convert.ToString(vRetValue.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2927344);
                    lcSqlQry += dbq(82,2925556);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2927431);
                VRetValue_FExpAmt.Tables.Add(dtReturn);

                // First tax header: three base fragments, then the same three-way filter as the
                // first header query. Its first row's first cell becomes the key for all tax
                // detail queries.
                lcSqlQry = dbq(82,2927446);
                lcSqlQry += dbq(82,2927682);
                lcSqlQry += dbq(82,2927882);

                if (vRecordnumber == null)
                {
                    lcSqlQry = lcSqlQry + dbq(82,2928138) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2928231);

                    if (AllRecords == false)
                    {
                        lcSqlQry += dbq(82,2840012);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2928320) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Search mode does not trim the owner code here, matching the first header
                        // query.
                        lcSqlQry = lcSqlQry + dbq(82,2928411) + sqlText(lcOownCode) + dbq(82,15714);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2928320) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2928538) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                VRetValue_ETaxSTTAddTo = cDatabase.ExecuteDataSet(dbCmd);

                VRetValue_ETaxSTTAddTo.Tables[0].TableName = dbq(82,2928665);

                // The first tax detail changes shape depending on whether the tax header returned
                // rows.
                if (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0)
                {
                    // When there are rows, middle fragment 2929019 is used and the key filter
                    // comes before three trailing fragments.
                    lcSqlQry = joinSql(taxMainHeadParts) + dbq(82,2929019) + joinSql(taxMainTailParts);
                    lcSqlQry = lcSqlQry + dbq(82,2931635) + CurrUserObj.FirmNumber + dbq(82,56015);

                    if (!string.IsNullOrEmpty(lcOownCode))
                        lcSqlQry = lcSqlQry + dbq(82,2931724) + sqlText(lcOownCode) + dbq(82,15714);
                    else
                        lcSqlQry = lcSqlQry + dbq(82,2931801) + Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() + dbq(82,56015);

                    lcSqlQry += dbq(82,2931882);
                    lcSqlQry += dbq(82,2932001);
                    lcSqlQry += dbq(82,2932124);
                }
                else
                {
                    // When the tax header is empty, middle fragment 2880813 is used. Two fixed
                    // fragments follow the firm filter, and the key filter comes last.
                    lcSqlQry = joinSql(taxMainHeadParts) + dbq(82,2880813) + joinSql(taxMainTailParts);
                    lcSqlQry = lcSqlQry + dbq(82,2931635) + CurrUserObj.FirmNumber + dbq(82,56015);

                    lcSqlQry += dbq(82,2932226);
                    lcSqlQry += dbq(82,2932001);

                    if (!string.IsNullOrEmpty(lcOownCode))
                        lcSqlQry = lcSqlQry + dbq(82,2931724) + sqlText(lcOownCode) + dbq(82,15714);
                    else
                        lcSqlQry = lcSqlQry + dbq(82,2931801) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,56015);
                }
                // Detail query for the first tax pair; it is added as table 1 of
                // VRetValue_ETaxSTTAddTo.
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2932209);
                VRetValue_ETaxSTTAddTo.Tables.Add(dtReturn);

                // Tax headers share these four base fragments, which differ from the brokerage
                // headers' base.
                lcSqlQry = dbq(82,2932345);
                lcSqlQry += dbq(82,2932593);
                lcSqlQry += dbq(82,2932688);
                lcSqlQry += dbq(82,2932900);

                if (vRecordnumber == null)
                {
                    lcSqlQry = lcSqlQry + dbq(82,2933174) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2933273);
                    if (AllRecords == false)
                    {
                        // When not all records are wanted, the key comes from the first tax header
                        // rather than from the first brokerage header.
                        lcSqlQry = lcSqlQry + dbq(82,2886975) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2933368);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2933570) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2933659);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2933766) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                VRetValue_ETaxSTTSupTo = cDatabase.ExecuteDataSet(dbCmd);

                VRetValue_ETaxSTTSupTo.Tables[0].TableName = dbq(82,2933900);

                // The tax detail joins the head and tail directly, with no middle fragment, then
                // adds the firm filter.
                lcSqlQry = joinSql(taxDetailHeadParts) + joinSql(taxDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2937065) + CurrUserObj.FirmNumber + dbq(82,56015);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    // The owner code is wrapped by 2937160 and 2937243 here; the later tax details
                    // wrap it with 2938126, 2938211 or 2937348 and their own closing fragments.
                    lcSqlQry = lcSqlQry + dbq(82,2937160) + sqlText(lcOownCode) + dbq(82,2937243);
                }
                else
                {
                    lcSqlQry = lcSqlQry + dbq(82,2937348) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2937435);
                }
                // These two fragments are appended after the key filter here. The next three tax
                // details append them before the key filter instead.
                lcSqlQry += dbq(82,2937538);
                lcSqlQry += dbq(82,2937665);
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2937795);
                VRetValue_ETaxSTTSupTo.Tables.Add(dtReturn);

                lcSqlQry = dbq(82,2932345);
                lcSqlQry += dbq(82,2932593);
                lcSqlQry += dbq(82,2932688);
                lcSqlQry += dbq(82,2932900);

                if (vRecordnumber == null)
                {
                    // In null-record mode this header uses the tax key in place of the firm
                    // filter; when not all records are wanted, the key clause and 2937812 are
                    // added a second time.
                    lcSqlQry = lcSqlQry + dbq(82,2886975) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                    lcSqlQry += dbq(82,2937812);
                    if (AllRecords == false)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2937913) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2937812);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2933570) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2938006);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2933766) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                VRetValue_ETaxSTTAdd = cDatabase.ExecuteDataSet(dbCmd);

                VRetValue_ETaxSTTAdd.Tables[0].TableName = dbq(82,2938109);

                // Same head-and-tail body as the previous tax detail, but 2937538 and 2937665 come
                // right after the firm filter.
                lcSqlQry = joinSql(taxDetailHeadParts) + joinSql(taxDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2937065) + CurrUserObj.FirmNumber + dbq(82,56015);
                lcSqlQry += dbq(82,2937538);
                lcSqlQry += dbq(82,2937665);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    lcSqlQry = lcSqlQry + dbq(82,2938126) + sqlText(lcOownCode) + dbq(82,2938211);
                }
                else
                {
                    // With no owner code, the key and two closing fragments are appended; 2938566
                    // closes this and each later tax detail.
                    lcSqlQry = lcSqlQry + dbq(82,2937348) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2938467);
                    lcSqlQry += dbq(82,2938566);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2938724);
                VRetValue_ETaxSTTAdd.Tables.Add(dtReturn);

                lcSqlQry = dbq(82,2932345);
                lcSqlQry += dbq(82,2932593);
                lcSqlQry += dbq(82,2932688);
                lcSqlQry += dbq(82,2932900);

                if (vRecordnumber == null)
                {
                    // Header for VRetValue_ETaxSTTSup: firm filter, fragment 2938741, then
                    // 2933273; not-all-records repeats 2938741 after the key.
                    lcSqlQry = lcSqlQry + dbq(82,2933174) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2938741);
                    lcSqlQry += dbq(82,2933273);
                    if (AllRecords == false)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2937913) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2938741);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Search mode reuses owner and closing fragments from the FExpDuty header,
                        // but keeps the tax firm-filter fragment 2933473.
                        lcSqlQry = lcSqlQry + dbq(82,2925800) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2925837);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        // Record mode inserts fragment 2938842 before the record number.
                        lcSqlQry += dbq(82,2938842);

                        lcSqlQry = lcSqlQry + dbq(82,2933766) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                VRetValue_ETaxSTTSup = cDatabase.ExecuteDataSet(dbCmd);

                VRetValue_ETaxSTTSup.Tables[0].TableName = dbq(82,2938935);

                // From here on, tax details put fragment 2934032 in again after the head, which
                // already ends with that same fragment, so it appears twice in a row.
                lcSqlQry = joinSql(taxDetailHeadParts) + dbq(82,2934032) + joinSql(taxDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2937065) + CurrUserObj.FirmNumber + dbq(82,56015);
                lcSqlQry += dbq(82,2937538);
                lcSqlQry += dbq(82,2937665);

                // With an owner code, the code goes between 2937348 and 2938952; the key branch
                // appends 2939208 and the shared 2938566.
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    lcSqlQry = lcSqlQry + dbq(82,2937348) + sqlText(lcOownCode) + dbq(82,2938952);
                }
                else
                {
                    lcSqlQry = lcSqlQry + dbq(82,2937348) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2939208);
                    lcSqlQry += dbq(82,2938566);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2939307);
                VRetValue_ETaxSTTSup.Tables.Add(dtReturn);

                lcSqlQry = dbq(82,2932345);
                lcSqlQry += dbq(82,2932593);
                lcSqlQry += dbq(82,2932688);
                lcSqlQry += dbq(82,2932900);

                // Header for VRetValue_ETaxAdd follows the same shape with fragment 2939324;
                // record mode uses 2939425.
                if (vRecordnumber == null)
                {
                    lcSqlQry = lcSqlQry + dbq(82,2933174) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2939324);
                    lcSqlQry += dbq(82,2933273);
                    if (AllRecords == false)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2937913) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2939324);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2925800) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2926407);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry += dbq(82,2939425);

                        lcSqlQry = lcSqlQry + dbq(82,2933766) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                VRetValue_ETaxAdd = cDatabase.ExecuteDataSet(dbCmd);

                VRetValue_ETaxAdd.Tables[0].TableName = dbq(82,2939518);

                // Detail for VRetValue_ETaxAdd, with the repeated head fragment and closing
                // fragments 2939535 or 2939791.
                lcSqlQry = joinSql(taxDetailHeadParts) + dbq(82,2934032) + joinSql(taxDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2937065) + CurrUserObj.FirmNumber + dbq(82,56015);
                lcSqlQry += dbq(82,2937538);
                lcSqlQry += dbq(82,2937665);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    lcSqlQry = lcSqlQry + dbq(82,2937348) + sqlText(lcOownCode) + dbq(82,2939535);
                }
                else
                {
                    lcSqlQry = lcSqlQry + dbq(82,2937348) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2939791);
                    lcSqlQry += dbq(82,2938566);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2939890);
                VRetValue_ETaxAdd.Tables.Add(dtReturn);

                lcSqlQry = dbq(82,2932345);
                lcSqlQry += dbq(82,2932593);
                lcSqlQry += dbq(82,2932688);
                lcSqlQry += dbq(82,2932900);

                // Header for VRetValue_ETaxSup follows the same shape with fragment 2939907;
                // record mode uses 2940006.
                if (vRecordnumber == null)
                {
                    lcSqlQry = lcSqlQry + dbq(82,2933174) + CurrUserObj.FirmNumber + dbq(82,15714);

                    lcSqlQry += dbq(82,2939907);
                    lcSqlQry += dbq(82,2933273);
                    if (AllRecords == false)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2937913) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);

                        lcSqlQry += dbq(82,2939907);
                    }
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry = lcSqlQry + dbq(82,2925800) + sqlText(lcOownCode.Trim()) + dbq(82,56015);

                        lcSqlQry += dbq(82,2926975);
                    }
                    else
                    {
                        lcSqlQry = lcSqlQry + dbq(82,2933473) + CurrUserObj.FirmNumber + dbq(82,15714);

                        lcSqlQry += dbq(82,2940006);

                        lcSqlQry = lcSqlQry + dbq(82,2933766) + vRecordnumber.ToString() + dbq(82,10546);
                    }
                }
                dbCmd = cDatabase.GetSqlStringCommand(lcSqlQry);

                DBHelper.AddCursor(ref dbCmd, dbq(82,360888));
                DBHelper.AddCursor(ref dbCmd, dbq(82,360901));

                VRetValue_ETaxSup = cDatabase.ExecuteDataSet(dbCmd);

                VRetValue_ETaxSup.Tables[0].TableName = dbq(82,2940097);

                // Detail for VRetValue_ETaxSup, the last query; it closes with 2940114 or 2940368.
                lcSqlQry = joinSql(taxDetailHeadParts) + dbq(82,2934032) + joinSql(taxDetailTailParts);
                lcSqlQry = lcSqlQry + dbq(82,2937065) + CurrUserObj.FirmNumber + dbq(82,56015);
                lcSqlQry += dbq(82,2937538);
                lcSqlQry += dbq(82,2937665);

                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    lcSqlQry = lcSqlQry + dbq(82,2937348) + sqlText(lcOownCode) + dbq(82,2940114);
                }
                else
                {
                    lcSqlQry = lcSqlQry + dbq(82,2937348) + (VRetValue_ETaxSTTAddTo.Tables[0].Rows.Count > 0 ? Convert.ToString(VRetValue_ETaxSTTAddTo.Tables[0].Rows[0][0]).Trim() : string.Empty) + dbq(82,15714);
                    lcSqlQry += dbq(82,2940368);
                    lcSqlQry += dbq(82,2938566);
                }
                dtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlQry, true);
                dtReturn.TableName = dbq(82,2940465);
                VRetValue_ETaxSup.Tables.Add(dtReturn);

                // The result keeps a fixed order: for each of the twelve pairs, header then
                // detail, giving tables 0 to 23. Callers that index by position depend on this
                // order. Copy is used because a DataTable can belong to only one DataSet at a
                // time.
                VRetValue.Tables.Add(vRetValue.Tables[0].Copy());
                VRetValue.Tables.Add(vRetValue.Tables[1].Copy());

                // Tables 2 and 3: the brokerage pair.
                VRetValue.Tables.Add(vRetValue_Brok.Tables[0].Copy());
                VRetValue.Tables.Add(vRetValue_Brok.Tables[1].Copy());

                // Tables 4 to 11 are the BBC, FExpDuty, FExp and FExpAmt pairs, in that order.
                VRetValue.Tables.Add(vRetValue_BrokBBC.Tables[0].Copy());
                VRetValue.Tables.Add(vRetValue_BrokBBC.Tables[1].Copy());

                VRetValue.Tables.Add(vRetValue_FExpDuty.Tables[0].Copy());
                VRetValue.Tables.Add(vRetValue_FExpDuty.Tables[1].Copy());

                VRetValue.Tables.Add(VRetValue_FExp.Tables[0].Copy());
                VRetValue.Tables.Add(VRetValue_FExp.Tables[1].Copy());

                VRetValue.Tables.Add(VRetValue_FExpAmt.Tables[0].Copy());
                VRetValue.Tables.Add(VRetValue_FExpAmt.Tables[1].Copy());

                // Tables 12 to 23 are the six tax pairs, starting with the one that supplied the
                // tax key.
                VRetValue.Tables.Add(VRetValue_ETaxSTTAddTo.Tables[0].Copy());
                VRetValue.Tables.Add(VRetValue_ETaxSTTAddTo.Tables[1].Copy());

                VRetValue.Tables.Add(VRetValue_ETaxSTTSupTo.Tables[0].Copy());
                VRetValue.Tables.Add(VRetValue_ETaxSTTSupTo.Tables[1].Copy());

                VRetValue.Tables.Add(VRetValue_ETaxSTTAdd.Tables[0].Copy());
                VRetValue.Tables.Add(VRetValue_ETaxSTTAdd.Tables[1].Copy());

                VRetValue.Tables.Add(VRetValue_ETaxSTTSup.Tables[0].Copy());
                VRetValue.Tables.Add(VRetValue_ETaxSTTSup.Tables[1].Copy());

                VRetValue.Tables.Add(VRetValue_ETaxAdd.Tables[0].Copy());
                VRetValue.Tables.Add(VRetValue_ETaxAdd.Tables[1].Copy());

                VRetValue.Tables.Add(VRetValue_ETaxSup.Tables[0].Copy());
                VRetValue.Tables.Add(VRetValue_ETaxSup.Tables[1].Copy());

                // The empty-result check runs only in search mode, and is skipped when the owner
                // code equals the fragment compared on the next line.
                if (SearchRecord == true)
                {
                    if (lcOownCode != dbq(82,2897456))
                    {
                        // Adds up row counts across all 24 tables, e.g. 0+0+…+0 gives 0; a single
                        // row in any table makes the search count as found.
                        int sumRecords = VRetValue.Tables.Cast<DataTable>().Sum(dt => dt.Rows.Count);
                        if(sumRecords == 0)
                            throw new Exception(dbq(82,2703966));
                    }
                }
            }
            finally
            {
                // Disposes the command held when the method exits, whether by return or by
                // exception; it is null only if the exception happened before the first command
                // was built.
                if (dbCmd != null) dbCmd.Dispose();
            }

            // Count and MaxBrok have already been assigned through the out parameters; only the
            // combined 24-table DataSet is returned.
            return VRetValue;
        }
        #endregion
    }

}
