/*
 * Builds a set of Oracle queries for one client and runs them on the connection the caller has
 * already opened in loLdcommon. The results come back as named tables in one DataSet. Each query's
 * text is made by joining ProtectedStrings.Get fragments with the firm number, financial year,
 * client and branch codes, numeric settings and formatted dates. Integer flags switch optional
 * fragments in or out. A dates query runs first because its first row feeds the last query, and a
 * settings query decides whether a subquery is built for a later statement. Outcomes are reported
 * through loLdcommon.gcErrormessage, and every return after the open-connection check closes the
 * connection.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Reflection;
using System.Linq.Expressions;
using System.Timers;
using System.Text.RegularExpressions;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        #region clifundsecflushout
        /// <summary>
        /// Returns the filled DataSet. It returns null when the connection is not open, when the
        /// process is 32-bit on a 64-bit OS, when tcDatacriteria is not one of the three accepted
        /// labels, or when any step throws; gcErrormessage then holds the reason. The flags are
        /// tested with == 1, or with == 0 for tnSetoff, so any other value behaves like the
        /// opposite setting. For example, tnIgnoreSebimtfproduct = 2 adds nothing, just like 0, and
        /// tnSetoff = 5 omits the exchange filter just as 1 does.
        /// </summary>
        public DataSet clifundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate,
            DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, string tcFinancialyear, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate,
            int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, Ldcommon.ldclasslibrary loLdcommon, double tnChargeabove, string tcClientcode, string tcBranchcode, int tnIgnorehaircut, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct)
        {
            // The DataSet only gets tables just before the success return. Every failure path
            // returns null instead of this object, so a caller never receives a partly built set.
            DataSet lds = new DataSet();
            // Declared outside the try so the catch block can pass to the error log whatever query
            // text was being built or run when the exception happened. This makes the failing
            // statement visible in the log.
            string lcSql = string.Empty;
            // ldt1 receives the settings row and ldt4 the dates row. Both are read inside this
            // method and never added to the result. The other nine tables each receive exactly one
            // query and are all returned.
            DataTable ldt1 = new DataTable();
            DataTable ldt2 = new DataTable();
            DataTable ldt3 = new DataTable();
            DataTable ldt4 = new DataTable();
            DataTable ldt13 = new DataTable();
            DataTable ldt16 = new DataTable();
            DataTable ldt20 = new DataTable();
            DataTable ldt15 = new DataTable();
            DataTable ldt17 = new DataTable();
            DataTable ldt18 = new DataTable();
            DataTable ldt21 = new DataTable();

            string lcAssetwhere;
            // Holds an optional subquery. It is filled only when the settings row's findefault is
            // non-zero, and is spliced into the ldt13 statement. Otherwise it stays empty and
            // contributes nothing there.
            string lcDefaultquery;
            // Assigned and used only in the tnScripvarmargin == 1 branch of the ldt15 query, where
            // it optionally adds one fragment next to the client filter.
            string lcIlliquidfilter;
            // Receives the number parsed from the exception's stack trace in the catch block. It
            // stays 0 when no match is found, and that 0 is still printed in the message.
            int lnResult;

            // Every query, conversion and row access runs inside this try. A missing first row, a
            // null cell read through Convert, or a database error all end in the catch block,
            // which logs, closes the connection and returns null.
            try
            {
                // The method never opens the connection itself, so the caller must open gcConn
                // beforehand. This first rejection returns without touching the connection because
                // it is not open. Every later exit closes it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection not defined";
                    return lds = null;
                }

                // On a 64-bit OS a 32-bit process is refused before any query runs. On a 32-bit OS
                // the check is skipped entirely and execution continues.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please Note: The System should be compiled for X64 Target option.";
                        // Closing here keeps the rule that after any return past the first check
                        // the connection is left closed. A caller making a second call must reopen
                        // it first.
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return lds = null;
                    }
                }

                // Only three exact labels pass: "3 - Operational", "2 - Archived data" and "1 -
                // HRK2HRK". The comparison is ordinal and case-sensitive, so "3 - operational" or
                // an extra space is rejected with the UnAuthorized message and a closed
                // connection.
                if (tcDatacriteria != "3 - Operational" && tcDatacriteria != "2 - Archived data")
                {
                    if (tcDatacriteria != "1 - HRK2HRK")
                    {
                        loLdcommon.gcErrormessage = "DataCriteria is UnAuthorized";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return lds = null;
                    }
                }

                ldt1 = new DataTable();
                ldt4 = new DataTable();
                ldt16 = new DataTable();
                ldt2 = new DataTable();
                ldt13 = new DataTable();
                ldt21 = new DataTable();
                ldt20 = new DataTable();
                ldt18 = new DataTable();
                ldt17 = new DataTable();
                ldt15 = new DataTable();
                ldt3 = new DataTable();

                // The label picks the text of the dates query that fills ldt4. The archived and
                // HRK2HRK variants share their opening fragment but differ in the tail, and the
                // operational variant uses its own fragments. Each variant inserts tdTodaydate
                // twice, formatted with the 2126828 format fragment, not the 1989 format used for
                // every later date.
                if (tcDatacriteria == "2 - Archived data")
                {
                    lcSql = ProtectedStrings.Get(2396414) + tdTodaydate.ToString(ProtectedStrings.Get(2126828)) + ProtectedStrings.Get(2396487);
                    lcSql = lcSql + ProtectedStrings.Get(8796096) + tdTodaydate.ToString(ProtectedStrings.Get(2126828)) + ProtectedStrings.Get(8636323);
                }
                else if (tcDatacriteria == "1 - HRK2HRK")
                {
                    lcSql = ProtectedStrings.Get(2396414) + tdTodaydate.ToString(ProtectedStrings.Get(2126828)) + ProtectedStrings.Get(8636402);
                    lcSql = lcSql + ProtectedStrings.Get(2396566) + tdTodaydate.ToString(ProtectedStrings.Get(2126828)) + ProtectedStrings.Get(8636323);
                }
                else
                {
                    lcSql = ProtectedStrings.Get(8636481) + tdTodaydate.ToString(ProtectedStrings.Get(2126828)) + ProtectedStrings.Get(8636526);
                    lcSql = lcSql + ProtectedStrings.Get(8796133) + tdTodaydate.ToString(ProtectedStrings.Get(2126828)) + ProtectedStrings.Get(8796186);
                }

                // The adapter is stored on loLdcommon and replaced before each query. The shared
                // object always refers to the most recent statement. Fill uses the connection
                // already open and leaves it open for the next query.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // The first row of ldt4 later supplies two dates to the final query. If this query
                // returns no rows, that later Rows[0] access throws, and the method returns null
                // through the catch block after running all other queries.
                int lnFill = loLdcommon.moDataadapter.Fill(ldt4);

                // Both strings are reset before use. lcDefaultquery must start empty because it is
                // only appended to, and only when findefault is non-zero.
                lcAssetwhere = string.Empty; lcDefaultquery = string.Empty;

                lcSql = string.Empty;
                lcSql = lcSql + ProtectedStrings.Get(8796287);
                // The settings query is filtered by the firm number from loLdcommon. Its first row
                // decides whether the default subquery is built.
                lcSql = lcSql + ProtectedStrings.Get(8796499) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ldt1);

                if (Convert.ToDouble(ldt1.Rows[0]["findefault"]) != 0)
                {
                    // The subquery is assembled from a fixed run of fragments. Their order matters
                    // because each is appended directly to the previous one with no separators
                    // added in C#.
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(136337);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(5174067);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2558428);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2558598);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(1395687);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2558649);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2558835);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(331561);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(54842);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2559005);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2559066);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(1395687);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2559115);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2558835);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(331561);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(54842);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2559301);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2559360);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2559407);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2559456);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2559499);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2816306);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2098326);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(4213104);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2688072);
                    // With tnIgnoreSebimtfproduct == 1 this block adds three fragments here and
                    // one more later, near the date filter. The same pairing recurs in most
                    // queries below under the same flag. Editing one half without its partner
                    // changes the statement's shape.
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8637574);
                        lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8637643);
                        lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(563967);
                    }
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8637742);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8637811);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(6967697);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8637884);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8637959);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8638034);
                    // The firm number is inserted between fragments 8638172 and 8864. The same
                    // 8864 closing fragment follows the client and branch codes below.
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8638172) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8638243);
                    // Client and branch codes pass through EscapeSql before being spliced in. The
                    // firm number and dates are inserted directly.
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8796570) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8796637) + EscapeSql(tcBranchcode) + ProtectedStrings.Get(8864);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8638562);
                    // tdTodaydate is formatted with the 1989 format fragment and closed by 27717.
                    // This same format-and-close pattern appears for every date filter in the
                    // later queries.
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8638641) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        // This is the second half of the tnIgnoreSebimtfproduct pairing for the
                        // subquery. It is added after the date filter and before the closing
                        // fragments.
                        lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(8638726);
                    }
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(17496);
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(466885);
                    // The subquery ends here. When it is later spliced into the ldt13 statement,
                    // fragment 5262 follows it directly.
                    lcDefaultquery = lcDefaultquery + ProtectedStrings.Get(2860810);
                }

                // Builds the query for ldt16, which becomes the first table in the returned
                // DataSet. The statement is filtered by firm, tdTodaydate, client and branch, and
                // it uses the same optional pairing of fragments as the other queries.
                lcSql = string.Empty;
                lcSql = lcSql + ProtectedStrings.Get(614234);
                lcSql = lcSql + ProtectedStrings.Get(8796700);
                lcSql = lcSql + ProtectedStrings.Get(189323);
                lcSql = lcSql + ProtectedStrings.Get(4298516);
                lcSql = lcSql + ProtectedStrings.Get(614649);
                lcSql = lcSql + ProtectedStrings.Get(614311);
                lcSql = lcSql + ProtectedStrings.Get(1038429);
                lcSql = lcSql + ProtectedStrings.Get(8796771);
                lcSql = lcSql + ProtectedStrings.Get(2904440);
                lcSql = lcSql + ProtectedStrings.Get(2098525);
                lcSql = lcSql + ProtectedStrings.Get(7055789);
                lcSql = lcSql + ProtectedStrings.Get(2692015);
                lcSql = lcSql + ProtectedStrings.Get(2692094);
                lcSql = lcSql + ProtectedStrings.Get(1797602);
                lcSql = lcSql + ProtectedStrings.Get(8796892);
                lcSql = lcSql + ProtectedStrings.Get(530944);
                // The three-fragment insert here mirrors the subquery's, with different second and
                // third fragments. Its partner fragment 8638726 is appended after the branch
                // filter.
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8796979);
                    lcSql = lcSql + ProtectedStrings.Get(8797074);
                }
                // The firm, date, client and branch filters are appended in this fixed order, each
                // closed by its own fragment. Reordering them changes the generated text.
                lcSql = lcSql + ProtectedStrings.Get(7325681) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8797175) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(8797258) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8797321) + EscapeSql(tcBranchcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(3219644);
                lcSql = lcSql + ProtectedStrings.Get(8797380);
                // This is the partner of the flagged insert above. It is placed after fragments
                // 3219644 and 8797380 and before the closing run.
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8638726);
                }
                lcSql = lcSql + ProtectedStrings.Get(372966);
                lcSql = lcSql + ProtectedStrings.Get(471164);
                lcSql = lcSql + ProtectedStrings.Get(2906368);
                lcSql = lcSql + ProtectedStrings.Get(619279);
                lcSql = lcSql + ProtectedStrings.Get(2906454);
                lcSql = lcSql + ProtectedStrings.Get(6981676);
                lcSql = lcSql + ProtectedStrings.Get(471209);
                lcSql = lcSql + ProtectedStrings.Get(480735);
                lcSql = lcSql + ProtectedStrings.Get(17796);
                lcSql = lcSql + ProtectedStrings.Get(8797505);
                lcSql = lcSql + ProtectedStrings.Get(619279);
                lcSql = lcSql + ProtectedStrings.Get(2906454);
                lcSql = lcSql + ProtectedStrings.Get(6981676);
                lcSql = lcSql + ProtectedStrings.Get(480735);

                // Runs the ldt16 statement. Its row count is not checked, so an empty result still
                // produces an empty table in the DataSet.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lne = loLdcommon.moDataadapter.Fill(ldt16);

                // The interest query runs only when tnChargeInterest == 1. Otherwise ldt2 stays an
                // empty table with no columns, yet it is still added to the result, so the set
                // always contains the same nine named tables.
                if (tnChargeInterest == 1)
                {
                    lcSql = string.Empty;
                    lcSql = lcSql + ProtectedStrings.Get(8797552);
                    lcSql = lcSql + ProtectedStrings.Get(8797655);
                    lcSql = lcSql + ProtectedStrings.Get(8797750);
                    lcSql = lcSql + ProtectedStrings.Get(8797853);
                    lcSql = lcSql + ProtectedStrings.Get(8797948);
                    lcSql = lcSql + ProtectedStrings.Get(8798065);
                    lcSql = lcSql + ProtectedStrings.Get(8798184);
                    lcSql = lcSql + ProtectedStrings.Get(8726114);
                    lcSql = lcSql + ProtectedStrings.Get(8726248);
                    lcSql = lcSql + ProtectedStrings.Get(8798237);
                    lcSql = lcSql + ProtectedStrings.Get(8798387);
                    lcSql = lcSql + ProtectedStrings.Get(334454);
                    lcSql = lcSql + ProtectedStrings.Get(5031809);
                    lcSql = lcSql + ProtectedStrings.Get(8798519);
                    lcSql = lcSql + ProtectedStrings.Get(577417);
                    // tnCreditInterest == 1 adds six fragments here instead of the single fragment
                    // 194834. Both paths end with fragment 8799057, so the text after this point
                    // is the same for both.
                    if (tnCreditInterest == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8798602);
                        lcSql = lcSql + ProtectedStrings.Get(8798792);
                        lcSql = lcSql + ProtectedStrings.Get(8798934);
                        lcSql = lcSql + ProtectedStrings.Get(200088);
                        lcSql = lcSql + ProtectedStrings.Get(1186778);
                        lcSql = lcSql + ProtectedStrings.Get(2655896);
                        lcSql = lcSql + ProtectedStrings.Get(8799057);
                    }
                    else
                    {
                        lcSql = lcSql + ProtectedStrings.Get(194834);
                        lcSql = lcSql + ProtectedStrings.Get(8799057);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(8799142);
                    lcSql = lcSql + ProtectedStrings.Get(8799269);
                    lcSql = lcSql + ProtectedStrings.Get(8799388);
                    lcSql = lcSql + ProtectedStrings.Get(8799505);
                    lcSql = lcSql + ProtectedStrings.Get(8136671);
                    lcSql = lcSql + ProtectedStrings.Get(8799729);
                    lcSql = lcSql + ProtectedStrings.Get(8799844);
                    lcSql = lcSql + ProtectedStrings.Get(8799963);
                    lcSql = lcSql + ProtectedStrings.Get(8800119);
                    lcSql = lcSql + ProtectedStrings.Get(8800307);
                    lcSql = lcSql + ProtectedStrings.Get(8800441);
                    lcSql = lcSql + ProtectedStrings.Get(8800556);
                    lcSql = lcSql + ProtectedStrings.Get(2659434);
                    lcSql = lcSql + ProtectedStrings.Get(2659543);
                    lcSql = lcSql + ProtectedStrings.Get(2659644);
                    lcSql = lcSql + ProtectedStrings.Get(2659767);
                    // The interest end date is inserted here with the common date format. The
                    // interest start date follows in several places below.
                    lcSql = lcSql + ProtectedStrings.Get(2659894) + tdIntenddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(2659999);
                    lcSql = lcSql + ProtectedStrings.Get(8800671);
                    lcSql = lcSql + ProtectedStrings.Get(8800798);
                    lcSql = lcSql + ProtectedStrings.Get(8800865);
                    lcSql = lcSql + ProtectedStrings.Get(8800978);
                    lcSql = lcSql + ProtectedStrings.Get(2660512);
                    lcSql = lcSql + ProtectedStrings.Get(1229770);
                    // tdIntstartdate appears many times in this statement, each time with the same
                    // 1989 format but between different fragments. Changing the start date input
                    // changes all of these together.
                    lcSql = lcSql + ProtectedStrings.Get(2660603) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383606);
                    lcSql = lcSql + ProtectedStrings.Get(2660700) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                    lcSql = lcSql + ProtectedStrings.Get(62279);
                    lcSql = lcSql + ProtectedStrings.Get(2660927);
                    lcSql = lcSql + ProtectedStrings.Get(2661002);
                    lcSql = lcSql + ProtectedStrings.Get(484991);
                    lcSql = lcSql + ProtectedStrings.Get(2661065) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(389987);
                    lcSql = lcSql + ProtectedStrings.Get(461299);
                    lcSql = lcSql + ProtectedStrings.Get(2661170);
                    lcSql = lcSql + ProtectedStrings.Get(2661312);
                    lcSql = lcSql + ProtectedStrings.Get(80486);
                    lcSql = lcSql + ProtectedStrings.Get(393169);
                    lcSql = lcSql + ProtectedStrings.Get(1263483);
                    lcSql = lcSql + ProtectedStrings.Get(359180);
                    lcSql = lcSql + ProtectedStrings.Get(2661439);
                    lcSql = lcSql + ProtectedStrings.Get(2661520);
                    lcSql = lcSql + ProtectedStrings.Get(484991);
                    lcSql = lcSql + ProtectedStrings.Get(2661065) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(389987);
                    lcSql = lcSql + ProtectedStrings.Get(461299);
                    lcSql = lcSql + ProtectedStrings.Get(2661599);
                    lcSql = lcSql + ProtectedStrings.Get(2661741);
                    lcSql = lcSql + ProtectedStrings.Get(80486);
                    lcSql = lcSql + ProtectedStrings.Get(393169);
                    lcSql = lcSql + ProtectedStrings.Get(1263483);
                    lcSql = lcSql + ProtectedStrings.Get(359180);
                    lcSql = lcSql + ProtectedStrings.Get(2661868);
                    lcSql = lcSql + ProtectedStrings.Get(2661949);
                    lcSql = lcSql + ProtectedStrings.Get(336106);
                    lcSql = lcSql + ProtectedStrings.Get(2662103) + tdIntenddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                    // The firm number, loLdcommon.gnFinancialyear and the escaped client code are
                    // appended. gnFinancialyear is concatenated as is, with fragment 5262 after
                    // it.
                    lcSql = lcSql + ProtectedStrings.Get(8729005) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                    lcSql = lcSql + ProtectedStrings.Get(288723) + loLdcommon.gnFinancialyear + ProtectedStrings.Get(5262);
                    lcSql = lcSql + ProtectedStrings.Get(1368026) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                    // tnExcludefo == 1 adds one fixed fragment. tnSetoff == 0 adds an exchange
                    // filter built from the escaped tcExchangecode. With tnSetoff == 1, no
                    // exchange code is inserted anywhere in this statement.
                    if (tnExcludefo == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(2662557);
                    }
                    if (tnSetoff == 0)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(2662668) + EscapeSql(tcExchangecode) + ProtectedStrings.Get(8864);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(372966);
                    lcSql = lcSql + ProtectedStrings.Get(368256);
                    lcSql = lcSql + ProtectedStrings.Get(8801114);
                    lcSql = lcSql + ProtectedStrings.Get(2662717) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383606);
                    lcSql = lcSql + ProtectedStrings.Get(2662800) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                    lcSql = lcSql + ProtectedStrings.Get(452221);
                    lcSql = lcSql + ProtectedStrings.Get(2662985);
                    lcSql = lcSql + ProtectedStrings.Get(2663046);
                    // With tnIncludemargin == 1 a long extra block is inserted. That block repeats
                    // the client, exclude and exchange conditions twice, so each copy is filtered
                    // the same way as the main part. Both this path and the else path end with
                    // fragment 2667536, so the text joins up again at the same point.
                    if (tnIncludemargin == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(58235);
                        lcSql = lcSql + ProtectedStrings.Get(444038);
                        lcSql = lcSql + ProtectedStrings.Get(58595);
                        lcSql = lcSql + ProtectedStrings.Get(2664493) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383606);
                        lcSql = lcSql + ProtectedStrings.Get(2664578) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                        lcSql = lcSql + ProtectedStrings.Get(475264);
                        lcSql = lcSql + ProtectedStrings.Get(2664769);
                        lcSql = lcSql + ProtectedStrings.Get(2664832);
                        lcSql = lcSql + ProtectedStrings.Get(1395687);
                        lcSql = lcSql + ProtectedStrings.Get(2664883) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(389987);
                        lcSql = lcSql + ProtectedStrings.Get(94937);
                        lcSql = lcSql + ProtectedStrings.Get(2664976);
                        lcSql = lcSql + ProtectedStrings.Get(2665106);
                        lcSql = lcSql + ProtectedStrings.Get(6291);
                        lcSql = lcSql + ProtectedStrings.Get(6346);
                        lcSql = lcSql + ProtectedStrings.Get(95581);
                        lcSql = lcSql + ProtectedStrings.Get(331561);
                        lcSql = lcSql + ProtectedStrings.Get(2665221);
                        lcSql = lcSql + ProtectedStrings.Get(2665290);
                        lcSql = lcSql + ProtectedStrings.Get(1395687);
                        lcSql = lcSql + ProtectedStrings.Get(2664883) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(389987);
                        lcSql = lcSql + ProtectedStrings.Get(94937);
                        lcSql = lcSql + ProtectedStrings.Get(2665357);
                        lcSql = lcSql + ProtectedStrings.Get(2665487);
                        lcSql = lcSql + ProtectedStrings.Get(6291);
                        lcSql = lcSql + ProtectedStrings.Get(6346);
                        lcSql = lcSql + ProtectedStrings.Get(95581);
                        lcSql = lcSql + ProtectedStrings.Get(331561);
                        lcSql = lcSql + ProtectedStrings.Get(2665602);
                        lcSql = lcSql + ProtectedStrings.Get(2665671);
                        lcSql = lcSql + ProtectedStrings.Get(364959);
                        lcSql = lcSql + ProtectedStrings.Get(2665870) + tdIntenddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383880);
                        // Inside the margin block the firm number is inserted twice, with closing
                        // fragment 15506 instead of 8864. The financial year follows with closing
                        // fragment 15616.
                        lcSql = lcSql + ProtectedStrings.Get(8801135) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(15506);
                        lcSql = lcSql + ProtectedStrings.Get(8801200) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(15506);
                        lcSql = lcSql + ProtectedStrings.Get(3854287) + loLdcommon.gnFinancialyear + ProtectedStrings.Get(15616);
                        lcSql = lcSql + ProtectedStrings.Get(8801279) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                        // These repeat the tnExcludefo and tnSetoff conditions for the first copy
                        // inside the margin block. They are applied again below for the second
                        // copy.
                        if (tnExcludefo == 1)
                        {
                            lcSql = lcSql + ProtectedStrings.Get(2662557);
                        }
                        if (tnSetoff == 0)
                        {
                            lcSql = lcSql + ProtectedStrings.Get(2662668) + EscapeSql(tcExchangecode) + ProtectedStrings.Get(8864);
                        }
                        lcSql = lcSql + ProtectedStrings.Get(8801350);
                        lcSql = lcSql + ProtectedStrings.Get(372966);
                        lcSql = lcSql + ProtectedStrings.Get(2667048);
                        lcSql = lcSql + ProtectedStrings.Get(58595);
                        lcSql = lcSql + ProtectedStrings.Get(2664493) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383606);
                        lcSql = lcSql + ProtectedStrings.Get(2664578) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                        lcSql = lcSql + ProtectedStrings.Get(475264);
                        lcSql = lcSql + ProtectedStrings.Get(2664769);
                        lcSql = lcSql + ProtectedStrings.Get(2667111);
                        lcSql = lcSql + ProtectedStrings.Get(58235);
                        lcSql = lcSql + ProtectedStrings.Get(444038);
                        lcSql = lcSql + ProtectedStrings.Get(58595);
                        lcSql = lcSql + ProtectedStrings.Get(2664493) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383606);
                        lcSql = lcSql + ProtectedStrings.Get(2664578) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                        lcSql = lcSql + ProtectedStrings.Get(475264);
                        lcSql = lcSql + ProtectedStrings.Get(2664769);
                        lcSql = lcSql + ProtectedStrings.Get(2664832);
                        lcSql = lcSql + ProtectedStrings.Get(1395687);
                        lcSql = lcSql + ProtectedStrings.Get(2664883) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(389987);
                        lcSql = lcSql + ProtectedStrings.Get(94937);
                        lcSql = lcSql + ProtectedStrings.Get(2664976);
                        lcSql = lcSql + ProtectedStrings.Get(2665106);
                        lcSql = lcSql + ProtectedStrings.Get(6291);
                        lcSql = lcSql + ProtectedStrings.Get(6346);
                        lcSql = lcSql + ProtectedStrings.Get(95581);
                        lcSql = lcSql + ProtectedStrings.Get(331561);
                        lcSql = lcSql + ProtectedStrings.Get(2665221);
                        lcSql = lcSql + ProtectedStrings.Get(2665290);
                        lcSql = lcSql + ProtectedStrings.Get(1395687);
                        lcSql = lcSql + ProtectedStrings.Get(2664883) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(389987);
                        lcSql = lcSql + ProtectedStrings.Get(94937);
                        lcSql = lcSql + ProtectedStrings.Get(2665357);
                        lcSql = lcSql + ProtectedStrings.Get(2665487);
                        lcSql = lcSql + ProtectedStrings.Get(6291);
                        lcSql = lcSql + ProtectedStrings.Get(6346);
                        lcSql = lcSql + ProtectedStrings.Get(95581);
                        lcSql = lcSql + ProtectedStrings.Get(331561);
                        lcSql = lcSql + ProtectedStrings.Get(2665602);
                        lcSql = lcSql + ProtectedStrings.Get(2665671);
                        lcSql = lcSql + ProtectedStrings.Get(364959);
                        lcSql = lcSql + ProtectedStrings.Get(2665870) + tdIntenddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                        lcSql = lcSql + ProtectedStrings.Get(8729005) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                        lcSql = lcSql + ProtectedStrings.Get(8801455) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                        lcSql = lcSql + ProtectedStrings.Get(288723) + loLdcommon.gnFinancialyear + ProtectedStrings.Get(5262);
                        lcSql = lcSql + ProtectedStrings.Get(6894849) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                        if (tnExcludefo == 1)
                        {
                            lcSql = lcSql + ProtectedStrings.Get(2662557);
                        }
                        if (tnSetoff == 0)
                        {
                            lcSql = lcSql + ProtectedStrings.Get(2662668) + EscapeSql(tcExchangecode) + ProtectedStrings.Get(8864);
                        }
                        lcSql = lcSql + ProtectedStrings.Get(2667431);
                        lcSql = lcSql + ProtectedStrings.Get(372966);
                        lcSql = lcSql + ProtectedStrings.Get(2666460);
                        lcSql = lcSql + ProtectedStrings.Get(452024);
                        lcSql = lcSql + ProtectedStrings.Get(2662717) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383606);
                        lcSql = lcSql + ProtectedStrings.Get(2662800) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                        lcSql = lcSql + ProtectedStrings.Get(452221);
                        lcSql = lcSql + ProtectedStrings.Get(2662985);
                        lcSql = lcSql + ProtectedStrings.Get(2663046);
                        lcSql = lcSql + ProtectedStrings.Get(2667536);
                    }
                    else
                    {
                        // Without margin inclusion only the closing fragment is added. The
                        // interest window filter below applies in both cases.
                        lcSql = lcSql + ProtectedStrings.Get(2667536);
                    }
                    // The interest window runs from tdIntstartdate to tdIntenddate. The two dates
                    // close with fragments 383880 and 377889.
                    lcSql = lcSql + ProtectedStrings.Get(2667567) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383880);
                    lcSql = lcSql + ProtectedStrings.Get(2667650) + tdIntenddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                    lcSql = lcSql + ProtectedStrings.Get(17496);
                    lcSql = lcSql + ProtectedStrings.Get(2667733);
                    lcSql = lcSql + ProtectedStrings.Get(2667798);
                    lcSql = lcSql + ProtectedStrings.Get(17796);
                    lcSql = lcSql + ProtectedStrings.Get(2667733);
                    lcSql = lcSql + ProtectedStrings.Get(2667857);
                    lcSql = lcSql + ProtectedStrings.Get(8729531);
                    // The firm number appears twice and the escaped client code once, all closed
                    // by 15506. This follows the pattern used in the margin block.
                    lcSql = lcSql + ProtectedStrings.Get(8729626) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(15506);
                    lcSql = lcSql + ProtectedStrings.Get(8801534);
                    lcSql = lcSql + ProtectedStrings.Get(8801613) + EscapeSql(tcClientcode) + ProtectedStrings.Get(15506);
                    lcSql = lcSql + ProtectedStrings.Get(8801664);
                    lcSql = lcSql + ProtectedStrings.Get(8801794) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(15506);
                    lcSql = lcSql + ProtectedStrings.Get(8801863);
                    lcSql = lcSql + ProtectedStrings.Get(372966);
                    lcSql = lcSql + ProtectedStrings.Get(8801995);
                    lcSql = lcSql + ProtectedStrings.Get(8802078);
                    lcSql = lcSql + ProtectedStrings.Get(8802157);
                    lcSql = lcSql + ProtectedStrings.Get(8802220);
                    lcSql = lcSql + ProtectedStrings.Get(17796);
                    lcSql = lcSql + ProtectedStrings.Get(8801995);
                    lcSql = lcSql + ProtectedStrings.Get(8802283);
                    // A second window filter on tdIntstartdate and tdIntenddate is added with its
                    // own opening fragments, 2669551 and 2669640.
                    lcSql = lcSql + ProtectedStrings.Get(2669551) + tdIntstartdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(383880);
                    lcSql = lcSql + ProtectedStrings.Get(2669640) + tdIntenddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(377889);
                    lcSql = lcSql + ProtectedStrings.Get(372966);
                    lcSql = lcSql + ProtectedStrings.Get(8802394);
                    lcSql = lcSql + ProtectedStrings.Get(8802465);
                    lcSql = lcSql + ProtectedStrings.Get(8802532);
                    lcSql = lcSql + ProtectedStrings.Get(8802603);
                    lcSql = lcSql + ProtectedStrings.Get(8802670);
                    lcSql = lcSql + ProtectedStrings.Get(8802749);
                    lcSql = lcSql + ProtectedStrings.Get(8802828);
                    lcSql = lcSql + ProtectedStrings.Get(8802873);
                    lcSql = lcSql + ProtectedStrings.Get(8802998);
                    lcSql = lcSql + ProtectedStrings.Get(8803188);
                    lcSql = lcSql + ProtectedStrings.Get(8803320);
                    lcSql = lcSql + ProtectedStrings.Get(44944);
                    lcSql = lcSql + ProtectedStrings.Get(45005);
                    lcSql = lcSql + ProtectedStrings.Get(8803433);
                    lcSql = lcSql + ProtectedStrings.Get(132685);
                    // The tail again switches on tnCreditInterest. In both branches tnChargeabove
                    // is appended right after its fragment using the default double-to-string
                    // conversion, so 1000 becomes 1000 and 2500.5 becomes 2500.5 when the current
                    // culture uses a period as its decimal separator.
                    if (tnCreditInterest == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8803508);
                        lcSql = lcSql + ProtectedStrings.Get(8803690);
                        lcSql = lcSql + ProtectedStrings.Get(8803813);
                        lcSql = lcSql + ProtectedStrings.Get(197955);
                        lcSql = lcSql + ProtectedStrings.Get(228555);
                        lcSql = lcSql + ProtectedStrings.Get(8803918);
                        lcSql = lcSql + ProtectedStrings.Get(8803985) + tnChargeabove;
                    }
                    else
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8804034) + tnChargeabove;
                    }
                    // The final fragment closes the interest statement before it is run into ldt2.
                    lcSql = lcSql + ProtectedStrings.Get(2710340);
                    loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(ldt2);
                }

                // Builds the largest statement, which fills ldt13. It embeds tnCloseout,
                // tnScripvarmargin and tnIgnoreIlliquid as literal numbers, filters by firm,
                // client, branch, tdTodaydate, tdPoadate, tdMarketdate and tdIlliquiddate, and
                // splices in lcDefaultquery.
                lcSql = string.Empty;
                lcSql = lcSql + ProtectedStrings.Get(8804067);
                lcSql = lcSql + ProtectedStrings.Get(8804160);
                lcSql = lcSql + ProtectedStrings.Get(8804251);
                lcSql = lcSql + ProtectedStrings.Get(8804342);
                lcSql = lcSql + ProtectedStrings.Get(8804453);
                lcSql = lcSql + ProtectedStrings.Get(8804554);
                lcSql = lcSql + ProtectedStrings.Get(1395687);
                lcSql = lcSql + ProtectedStrings.Get(8804665);
                lcSql = lcSql + ProtectedStrings.Get(8804766);
                lcSql = lcSql + ProtectedStrings.Get(100315);
                lcSql = lcSql + ProtectedStrings.Get(54842);
                lcSql = lcSql + ProtectedStrings.Get(8804855);
                // tnCloseout is a double appended with the default conversion, so 25 is inserted
                // as 25 and 12.5 as 12.5 under a period-decimal culture. The value lands between
                // fragments 8804918 and 8805039.
                lcSql = lcSql + ProtectedStrings.Get(8804918) + tnCloseout + ProtectedStrings.Get(8805039);
                lcSql = lcSql + ProtectedStrings.Get(8805094);
                lcSql = lcSql + ProtectedStrings.Get(2593324);
                lcSql = lcSql + ProtectedStrings.Get(2593415);
                lcSql = lcSql + ProtectedStrings.Get(8805244);
                lcSql = lcSql + ProtectedStrings.Get(2594743);
                lcSql = lcSql + ProtectedStrings.Get(2594838);
                lcSql = lcSql + ProtectedStrings.Get(2594931);
                lcSql = lcSql + ProtectedStrings.Get(2595028);
                lcSql = lcSql + ProtectedStrings.Get(2595117);
                lcSql = lcSql + ProtectedStrings.Get(58595);
                // tnScripvarmargin and tnIgnoreIlliquid are inserted as plain integers, for
                // example 1 or 0. The same values are inserted again further down with different
                // surrounding fragments.
                lcSql = lcSql + ProtectedStrings.Get(8718177) + tnScripvarmargin + ProtectedStrings.Get(259984);
                lcSql = lcSql + ProtectedStrings.Get(8805329);
                lcSql = lcSql + ProtectedStrings.Get(475264);
                lcSql = lcSql + ProtectedStrings.Get(8718543);
                lcSql = lcSql + ProtectedStrings.Get(8805418);
                lcSql = lcSql + ProtectedStrings.Get(58595);
                lcSql = lcSql + ProtectedStrings.Get(8805471) + tnIgnoreIlliquid + ProtectedStrings.Get(8708670);
                lcSql = lcSql + ProtectedStrings.Get(59080);
                lcSql = lcSql + ProtectedStrings.Get(475264);
                lcSql = lcSql + ProtectedStrings.Get(5891909);
                lcSql = lcSql + ProtectedStrings.Get(8805506);
                lcSql = lcSql + ProtectedStrings.Get(8805557);
                lcSql = lcSql + ProtectedStrings.Get(58595);
                lcSql = lcSql + ProtectedStrings.Get(2595210);
                lcSql = lcSql + ProtectedStrings.Get(8805648);
                lcSql = lcSql + ProtectedStrings.Get(2595560);
                lcSql = lcSql + ProtectedStrings.Get(8805784);
                lcSql = lcSql + ProtectedStrings.Get(362706);
                lcSql = lcSql + ProtectedStrings.Get(8805909) + tnScripvarmargin + ProtectedStrings.Get(259984);
                lcSql = lcSql + ProtectedStrings.Get(8805964);
                lcSql = lcSql + ProtectedStrings.Get(46180);
                lcSql = lcSql + ProtectedStrings.Get(8806071);
                lcSql = lcSql + ProtectedStrings.Get(8806180);
                lcSql = lcSql + ProtectedStrings.Get(552818);
                lcSql = lcSql + ProtectedStrings.Get(8806225) + tnIgnoreIlliquid + ProtectedStrings.Get(8708670);
                lcSql = lcSql + ProtectedStrings.Get(356852);
                lcSql = lcSql + ProtectedStrings.Get(332772);
                lcSql = lcSql + ProtectedStrings.Get(8528077);
                lcSql = lcSql + ProtectedStrings.Get(1510259);
                lcSql = lcSql + ProtectedStrings.Get(58805);
                lcSql = lcSql + ProtectedStrings.Get(70695);
                lcSql = lcSql + ProtectedStrings.Get(8806276);
                lcSql = lcSql + ProtectedStrings.Get(8806474);
                lcSql = lcSql + ProtectedStrings.Get(8806678);
                lcSql = lcSql + ProtectedStrings.Get(8806876);
                lcSql = lcSql + ProtectedStrings.Get(71086);
                lcSql = lcSql + ProtectedStrings.Get(107228);
                lcSql = lcSql + ProtectedStrings.Get(8807066);
                lcSql = lcSql + ProtectedStrings.Get(8807105);
                lcSql = lcSql + ProtectedStrings.Get(58595);
                lcSql = lcSql + ProtectedStrings.Get(8807208);
                lcSql = lcSql + ProtectedStrings.Get(8807380);
                lcSql = lcSql + ProtectedStrings.Get(226674);
                lcSql = lcSql + ProtectedStrings.Get(8807503);
                lcSql = lcSql + ProtectedStrings.Get(8807618);
                lcSql = lcSql + ProtectedStrings.Get(46180);
                lcSql = lcSql + ProtectedStrings.Get(10308);
                lcSql = lcSql + ProtectedStrings.Get(8807719);
                lcSql = lcSql + ProtectedStrings.Get(8807776);
                lcSql = lcSql + ProtectedStrings.Get(8807948);
                lcSql = lcSql + ProtectedStrings.Get(226674);
                lcSql = lcSql + ProtectedStrings.Get(8807503);
                lcSql = lcSql + ProtectedStrings.Get(8807618);
                lcSql = lcSql + ProtectedStrings.Get(46180);
                lcSql = lcSql + ProtectedStrings.Get(10308);
                lcSql = lcSql + ProtectedStrings.Get(572083);
                lcSql = lcSql + ProtectedStrings.Get(58805);
                lcSql = lcSql + ProtectedStrings.Get(226674);
                lcSql = lcSql + ProtectedStrings.Get(8808078);
                lcSql = lcSql + ProtectedStrings.Get(8807618);
                lcSql = lcSql + ProtectedStrings.Get(46180);
                lcSql = lcSql + ProtectedStrings.Get(10308);
                lcSql = lcSql + ProtectedStrings.Get(572083);
                lcSql = lcSql + ProtectedStrings.Get(8808193);
                lcSql = lcSql + ProtectedStrings.Get(8808296);
                lcSql = lcSql + ProtectedStrings.Get(8808450);
                lcSql = lcSql + ProtectedStrings.Get(8808296);
                lcSql = lcSql + ProtectedStrings.Get(8808630);
                lcSql = lcSql + ProtectedStrings.Get(24303);
                lcSql = lcSql + ProtectedStrings.Get(2102207);
                lcSql = lcSql + ProtectedStrings.Get(2102286);
                lcSql = lcSql + ProtectedStrings.Get(8808818);
                lcSql = lcSql + ProtectedStrings.Get(63219);
                lcSql = lcSql + ProtectedStrings.Get(8808871);
                lcSql = lcSql + ProtectedStrings.Get(616235);
                lcSql = lcSql + ProtectedStrings.Get(1927344);
                lcSql = lcSql + ProtectedStrings.Get(1259020);
                lcSql = lcSql + ProtectedStrings.Get(8809033);
                lcSql = lcSql + ProtectedStrings.Get(2103221);
                lcSql = lcSql + ProtectedStrings.Get(334606);
                lcSql = lcSql + ProtectedStrings.Get(358408);
                lcSql = lcSql + ProtectedStrings.Get(1471877);
                lcSql = lcSql + ProtectedStrings.Get(8809225);
                lcSql = lcSql + ProtectedStrings.Get(8809288);
                lcSql = lcSql + ProtectedStrings.Get(63219);
                lcSql = lcSql + ProtectedStrings.Get(8809339);
                lcSql = lcSql + ProtectedStrings.Get(616306);
                lcSql = lcSql + ProtectedStrings.Get(34953);
                lcSql = lcSql + ProtectedStrings.Get(1259020);
                lcSql = lcSql + ProtectedStrings.Get(8809501);
                lcSql = lcSql + ProtectedStrings.Get(2103221);
                lcSql = lcSql + ProtectedStrings.Get(334606);
                lcSql = lcSql + ProtectedStrings.Get(358408);
                lcSql = lcSql + ProtectedStrings.Get(1471877);
                lcSql = lcSql + ProtectedStrings.Get(8809693);
                lcSql = lcSql + ProtectedStrings.Get(8809754);
                lcSql = lcSql + ProtectedStrings.Get(8809803);
                lcSql = lcSql + ProtectedStrings.Get(8809854);
                lcSql = lcSql + ProtectedStrings.Get(8809899);
                lcSql = lcSql + ProtectedStrings.Get(2904440);
                // This is the flagged insert for this part of ldt13. Its partner fragment 8638726
                // follows the date filter a few steps later.
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8796979);
                    lcSql = lcSql + ProtectedStrings.Get(8797074);
                }
                lcSql = lcSql + ProtectedStrings.Get(8809948);
                lcSql = lcSql + ProtectedStrings.Get(6109391) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8810063);
                lcSql = lcSql + ProtectedStrings.Get(8810190);
                lcSql = lcSql + ProtectedStrings.Get(8810354);
                // Client and branch are joined in one step: the escaped client code, fragment
                // 4221546, then the escaped branch code. The pair is closed by 8864.
                lcSql = lcSql + ProtectedStrings.Get(6109450) + EscapeSql(tcClientcode) + ProtectedStrings.Get(4221546) + EscapeSql(tcBranchcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(2823132) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8638726);
                }
                lcSql = lcSql + ProtectedStrings.Get(17496);
                lcSql = lcSql + ProtectedStrings.Get(471164);
                lcSql = lcSql + ProtectedStrings.Get(531842);
                // lcDefaultquery is spliced in here, followed by fragment 5262. When findefault
                // was 0 it is empty, and 5262 follows fragment 531842 directly, so the text
                // changes shape depending on the settings row.
                lcSql = lcSql + lcDefaultquery + ProtectedStrings.Get(5262);
                lcSql = lcSql + ProtectedStrings.Get(58235);
                lcSql = lcSql + ProtectedStrings.Get(8810481);
                lcSql = lcSql + ProtectedStrings.Get(2108407);
                lcSql = lcSql + ProtectedStrings.Get(1395687);
                lcSql = lcSql + ProtectedStrings.Get(8810562);
                lcSql = lcSql + ProtectedStrings.Get(8810760);
                lcSql = lcSql + ProtectedStrings.Get(8810950);
                lcSql = lcSql + ProtectedStrings.Get(8811104);
                lcSql = lcSql + ProtectedStrings.Get(331561);
                lcSql = lcSql + ProtectedStrings.Get(54842);
                lcSql = lcSql + ProtectedStrings.Get(8811284);
                lcSql = lcSql + ProtectedStrings.Get(8811345);
                lcSql = lcSql + ProtectedStrings.Get(1395687);
                lcSql = lcSql + ProtectedStrings.Get(8811392);
                lcSql = lcSql + ProtectedStrings.Get(8811608);
                lcSql = lcSql + ProtectedStrings.Get(8811790);
                lcSql = lcSql + ProtectedStrings.Get(94937);
                lcSql = lcSql + ProtectedStrings.Get(8811954);
                lcSql = lcSql + ProtectedStrings.Get(4225510);
                lcSql = lcSql + ProtectedStrings.Get(6291);
                lcSql = lcSql + ProtectedStrings.Get(6346);
                lcSql = lcSql + ProtectedStrings.Get(95581);
                lcSql = lcSql + ProtectedStrings.Get(331561);
                lcSql = lcSql + ProtectedStrings.Get(94937);
                lcSql = lcSql + ProtectedStrings.Get(8812182);
                lcSql = lcSql + ProtectedStrings.Get(6346);
                lcSql = lcSql + ProtectedStrings.Get(6291);
                lcSql = lcSql + ProtectedStrings.Get(4225510);
                lcSql = lcSql + ProtectedStrings.Get(95581);
                lcSql = lcSql + ProtectedStrings.Get(8812406);
                lcSql = lcSql + ProtectedStrings.Get(4232096);
                lcSql = lcSql + ProtectedStrings.Get(1395687);
                lcSql = lcSql + ProtectedStrings.Get(8812469);
                lcSql = lcSql + ProtectedStrings.Get(8812607);
                lcSql = lcSql + ProtectedStrings.Get(8812734);
                lcSql = lcSql + ProtectedStrings.Get(8812853);
                lcSql = lcSql + ProtectedStrings.Get(8813015);
                lcSql = lcSql + ProtectedStrings.Get(1259020);
                lcSql = lcSql + ProtectedStrings.Get(8813163);
                lcSql = lcSql + ProtectedStrings.Get(8813395);
                lcSql = lcSql + ProtectedStrings.Get(334606);
                lcSql = lcSql + ProtectedStrings.Get(358408);
                lcSql = lcSql + ProtectedStrings.Get(1471877);
                lcSql = lcSql + ProtectedStrings.Get(331561);
                lcSql = lcSql + ProtectedStrings.Get(94937);
                lcSql = lcSql + ProtectedStrings.Get(2625356);
                lcSql = lcSql + ProtectedStrings.Get(2582349);
                lcSql = lcSql + ProtectedStrings.Get(8813484);
                lcSql = lcSql + ProtectedStrings.Get(8813622);
                lcSql = lcSql + ProtectedStrings.Get(8813778);
                lcSql = lcSql + ProtectedStrings.Get(8813954);
                lcSql = lcSql + ProtectedStrings.Get(6291);
                lcSql = lcSql + ProtectedStrings.Get(489910);
                lcSql = lcSql + ProtectedStrings.Get(8814043);
                lcSql = lcSql + ProtectedStrings.Get(8814239);
                lcSql = lcSql + ProtectedStrings.Get(227127);
                lcSql = lcSql + ProtectedStrings.Get(2588581);
                lcSql = lcSql + ProtectedStrings.Get(2627326);
                lcSql = lcSql + ProtectedStrings.Get(2626206);
                lcSql = lcSql + ProtectedStrings.Get(95581);
                lcSql = lcSql + ProtectedStrings.Get(8814358);
                lcSql = lcSql + ProtectedStrings.Get(1395687);
                lcSql = lcSql + ProtectedStrings.Get(8814419);
                lcSql = lcSql + ProtectedStrings.Get(4224820);
                lcSql = lcSql + ProtectedStrings.Get(4224945);
                lcSql = lcSql + ProtectedStrings.Get(8814555);
                lcSql = lcSql + ProtectedStrings.Get(8814652);
                lcSql = lcSql + ProtectedStrings.Get(8814769);
                lcSql = lcSql + ProtectedStrings.Get(331561);
                lcSql = lcSql + ProtectedStrings.Get(54842);
                lcSql = lcSql + ProtectedStrings.Get(8814864);
                lcSql = lcSql + ProtectedStrings.Get(2559456);
                lcSql = lcSql + ProtectedStrings.Get(1395687);
                lcSql = lcSql + ProtectedStrings.Get(8814419);
                lcSql = lcSql + ProtectedStrings.Get(4224820);
                lcSql = lcSql + ProtectedStrings.Get(4224945);
                lcSql = lcSql + ProtectedStrings.Get(8814927);
                lcSql = lcSql + ProtectedStrings.Get(8814769);
                lcSql = lcSql + ProtectedStrings.Get(331561);
                lcSql = lcSql + ProtectedStrings.Get(54842);
                lcSql = lcSql + ProtectedStrings.Get(8815044);
                lcSql = lcSql + ProtectedStrings.Get(4228658);
                lcSql = lcSql + ProtectedStrings.Get(7987872);
                lcSql = lcSql + ProtectedStrings.Get(7987967);
                lcSql = lcSql + ProtectedStrings.Get(7988171);
                lcSql = lcSql + ProtectedStrings.Get(7988078);
                // Another pair under tnIgnoreSebimtfproduct. This part uses 8815105 and 8815200
                // for the insert, and fragment 8729070 as the later partner instead of 8638726.
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8815105);
                    lcSql = lcSql + ProtectedStrings.Get(8815200);
                }
                lcSql = lcSql + ProtectedStrings.Get(8815301);
                lcSql = lcSql + ProtectedStrings.Get(8815366);
                lcSql = lcSql + ProtectedStrings.Get(8815431);
                lcSql = lcSql + ProtectedStrings.Get(8815496) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(7717448) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8815555);
                lcSql = lcSql + ProtectedStrings.Get(8815628);
                lcSql = lcSql + ProtectedStrings.Get(8815707);
                // tdTodaydate filters this part. The next two parts use tdPoadate, closed by
                // fragment 2010 instead of 27717.
                lcSql = lcSql + ProtectedStrings.Get(8815816) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8729070);
                }
                lcSql = lcSql + ProtectedStrings.Get(17496);
                lcSql = lcSql + ProtectedStrings.Get(2110527);
                lcSql = lcSql + ProtectedStrings.Get(2116662);
                lcSql = lcSql + ProtectedStrings.Get(58235);
                lcSql = lcSql + ProtectedStrings.Get(8815897);
                lcSql = lcSql + ProtectedStrings.Get(8815984);
                lcSql = lcSql + ProtectedStrings.Get(6424494);
                lcSql = lcSql + ProtectedStrings.Get(2558598);
                lcSql = lcSql + ProtectedStrings.Get(4232049);
                lcSql = lcSql + ProtectedStrings.Get(2559066);
                lcSql = lcSql + ProtectedStrings.Get(4232096);
                lcSql = lcSql + ProtectedStrings.Get(2559360);
                lcSql = lcSql + ProtectedStrings.Get(2559407);
                lcSql = lcSql + ProtectedStrings.Get(4232186);
                lcSql = lcSql + ProtectedStrings.Get(2559499);
                lcSql = lcSql + ProtectedStrings.Get(4232831);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8816069);
                    lcSql = lcSql + ProtectedStrings.Get(8816172);
                }
                // tdPoadate is the only date in this part. Its closing fragment differs from the
                // one used after tdTodaydate.
                lcSql = lcSql + ProtectedStrings.Get(8816281) + tdPoadate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(2010);
                lcSql = lcSql + ProtectedStrings.Get(8816364) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8816435) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8816498);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8729070);
                }
                lcSql = lcSql + ProtectedStrings.Get(17496);
                lcSql = lcSql + ProtectedStrings.Get(2639288);
                lcSql = lcSql + ProtectedStrings.Get(8816583);
                lcSql = lcSql + ProtectedStrings.Get(58235);
                lcSql = lcSql + ProtectedStrings.Get(319054);
                lcSql = lcSql + ProtectedStrings.Get(8816634);
                lcSql = lcSql + ProtectedStrings.Get(8816737);
                lcSql = lcSql + ProtectedStrings.Get(2558598);
                lcSql = lcSql + ProtectedStrings.Get(4232049);
                lcSql = lcSql + ProtectedStrings.Get(2559066);
                lcSql = lcSql + ProtectedStrings.Get(4232096);
                lcSql = lcSql + ProtectedStrings.Get(2559360);
                lcSql = lcSql + ProtectedStrings.Get(2559407);
                lcSql = lcSql + ProtectedStrings.Get(8816836);
                lcSql = lcSql + ProtectedStrings.Get(2559499);
                lcSql = lcSql + ProtectedStrings.Get(8816955);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8817030);
                    lcSql = lcSql + ProtectedStrings.Get(8817147);
                }
                // This is a second part filtered by tdPoadate, firm and client, with its own
                // flagged pair. It follows the same structure as the previous part but uses
                // different fragment ids.
                lcSql = lcSql + ProtectedStrings.Get(8817268) + tdPoadate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(2010);
                lcSql = lcSql + ProtectedStrings.Get(8817365) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8817450) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8729070);
                }
                lcSql = lcSql + ProtectedStrings.Get(17496);
                lcSql = lcSql + ProtectedStrings.Get(8817531);
                lcSql = lcSql + ProtectedStrings.Get(8817602);
                lcSql = lcSql + ProtectedStrings.Get(58235);
                lcSql = lcSql + ProtectedStrings.Get(319054);
                lcSql = lcSql + ProtectedStrings.Get(542643);
                lcSql = lcSql + ProtectedStrings.Get(2642005);
                lcSql = lcSql + ProtectedStrings.Get(2642120);
                lcSql = lcSql + ProtectedStrings.Get(2031747);
                lcSql = lcSql + ProtectedStrings.Get(2642183);
                lcSql = lcSql + ProtectedStrings.Get(2642244);
                lcSql = lcSql + ProtectedStrings.Get(2642295);
                lcSql = lcSql + ProtectedStrings.Get(2642372);
                lcSql = lcSql + ProtectedStrings.Get(2642419);
                lcSql = lcSql + ProtectedStrings.Get(542643);
                lcSql = lcSql + ProtectedStrings.Get(8817669);
                lcSql = lcSql + ProtectedStrings.Get(2031774);
                lcSql = lcSql + ProtectedStrings.Get(2031747);
                lcSql = lcSql + ProtectedStrings.Get(8817811);
                lcSql = lcSql + ProtectedStrings.Get(8817874);
                lcSql = lcSql + ProtectedStrings.Get(63219);
                lcSql = lcSql + ProtectedStrings.Get(8817909);
                lcSql = lcSql + ProtectedStrings.Get(22390);
                lcSql = lcSql + ProtectedStrings.Get(34953);
                lcSql = lcSql + ProtectedStrings.Get(8818036);
                lcSql = lcSql + ProtectedStrings.Get(8818113);
                lcSql = lcSql + ProtectedStrings.Get(4261122);
                lcSql = lcSql + ProtectedStrings.Get(8304460);
                lcSql = lcSql + ProtectedStrings.Get(2642865);
                lcSql = lcSql + ProtectedStrings.Get(2642914);
                lcSql = lcSql + ProtectedStrings.Get(542643);
                lcSql = lcSql + ProtectedStrings.Get(8818148);
                lcSql = lcSql + ProtectedStrings.Get(2031774);
                lcSql = lcSql + ProtectedStrings.Get(2031747);
                lcSql = lcSql + ProtectedStrings.Get(8818292);
                lcSql = lcSql + ProtectedStrings.Get(8818365);
                lcSql = lcSql + ProtectedStrings.Get(484991);
                lcSql = lcSql + ProtectedStrings.Get(2642955);
                lcSql = lcSql + ProtectedStrings.Get(194834);
                lcSql = lcSql + ProtectedStrings.Get(359180);
                lcSql = lcSql + ProtectedStrings.Get(2643095);
                lcSql = lcSql + ProtectedStrings.Get(2642791);
                lcSql = lcSql + ProtectedStrings.Get(2031747);
                lcSql = lcSql + ProtectedStrings.Get(2031774);
                lcSql = lcSql + ProtectedStrings.Get(2643251);
                lcSql = lcSql + ProtectedStrings.Get(2643298);
                lcSql = lcSql + ProtectedStrings.Get(2643343);
                lcSql = lcSql + ProtectedStrings.Get(8818406);
                lcSql = lcSql + ProtectedStrings.Get(4240717);
                lcSql = lcSql + ProtectedStrings.Get(8818449) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8818518) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                // The escaped client code is inserted twice in one step, with fragment 4242004
                // between the copies and 417 after. Both copies come from the same tcClientcode.
                lcSql = lcSql + ProtectedStrings.Get(8818605) + EscapeSql(tcClientcode) + ProtectedStrings.Get(4242004) + EscapeSql(tcClientcode) + ProtectedStrings.Get(417);
                lcSql = lcSql + ProtectedStrings.Get(909424);
                lcSql = lcSql + ProtectedStrings.Get(8818674);
                lcSql = lcSql + ProtectedStrings.Get(8818797);
                lcSql = lcSql + ProtectedStrings.Get(8818896);
                lcSql = lcSql + ProtectedStrings.Get(8818957);
                lcSql = lcSql + ProtectedStrings.Get(8819167) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                // tdMarketdate is used here, and tdIlliquiddate is inserted a few steps later with
                // closing fragment 8819880.
                lcSql = lcSql + ProtectedStrings.Get(8819232) + tdMarketdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(8819305);
                lcSql = lcSql + ProtectedStrings.Get(8819380);
                lcSql = lcSql + ProtectedStrings.Get(8819548);
                lcSql = lcSql + ProtectedStrings.Get(8819720) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(15506);
                lcSql = lcSql + ProtectedStrings.Get(8819797) + tdIlliquiddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(8819880);
                lcSql = lcSql + ProtectedStrings.Get(8819941);
                // The firm number here closes with fragment 8820240. This is the only use of that
                // closing fragment in the method.
                lcSql = lcSql + ProtectedStrings.Get(8820145) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8820240);
                lcSql = lcSql + ProtectedStrings.Get(8820269);
                lcSql = lcSql + ProtectedStrings.Get(8820358);
                lcSql = lcSql + ProtectedStrings.Get(8820465);
                lcSql = lcSql + ProtectedStrings.Get(8820574);
                // tnScripvarmargin and tnIgnoreIlliquid are inserted again. They sit between
                // fragments 8820764/8820793 and 8820949/8820974, so the statement depends on both
                // values in two separate places.
                lcSql = lcSql + ProtectedStrings.Get(8820764) + tnScripvarmargin + ProtectedStrings.Get(8820793);
                lcSql = lcSql + ProtectedStrings.Get(8820864);
                lcSql = lcSql + ProtectedStrings.Get(8820949) + tnIgnoreIlliquid + ProtectedStrings.Get(8820974);
                lcSql = lcSql + ProtectedStrings.Get(8821047);
                lcSql = lcSql + ProtectedStrings.Get(8821084);
                lcSql = lcSql + ProtectedStrings.Get(8821250);
                lcSql = lcSql + ProtectedStrings.Get(8821355);
                lcSql = lcSql + ProtectedStrings.Get(8821509);
                lcSql = lcSql + ProtectedStrings.Get(8821578);
                lcSql = lcSql + ProtectedStrings.Get(8821643);
                // Runs the whole ldt13 statement in a single Fill. An error anywhere in the long
                // concatenation shows up as a database exception here, and the catch block logs
                // the full text.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnf = loLdcommon.moDataadapter.Fill(ldt13);

                // Builds the statement for ldt3, the last table in the result. It is filtered by
                // firm, gnFinancialyear, client and tdMaxdate, with the usual flagged pair.
                lcSql = string.Empty;
                lcSql = lcSql + ProtectedStrings.Get(287883);
                lcSql = lcSql + ProtectedStrings.Get(8821801);
                lcSql = lcSql + ProtectedStrings.Get(8821876);
                lcSql = lcSql + ProtectedStrings.Get(8821965);
                lcSql = lcSql + ProtectedStrings.Get(1395687);
                lcSql = lcSql + ProtectedStrings.Get(8822056);
                lcSql = lcSql + ProtectedStrings.Get(8822141) + lcAssetwhere + ProtectedStrings.Get(6141502);
                lcSql = lcSql + ProtectedStrings.Get(8822254);
                lcSql = lcSql + ProtectedStrings.Get(1548980);
                lcSql = lcSql + ProtectedStrings.Get(100315);
                lcSql = lcSql + ProtectedStrings.Get(361687);
                lcSql = lcSql + ProtectedStrings.Get(8822426);
                lcSql = lcSql + ProtectedStrings.Get(8822493);
                lcSql = lcSql + ProtectedStrings.Get(8822588);
                lcSql = lcSql + ProtectedStrings.Get(8822687);
                lcSql = lcSql + ProtectedStrings.Get(8822778);
                lcSql = lcSql + ProtectedStrings.Get(8822944);
                lcSql = lcSql + ProtectedStrings.Get(8823033);
                lcSql = lcSql + ProtectedStrings.Get(8823074) + lcAssetwhere + ProtectedStrings.Get(6141502);
                lcSql = lcSql + ProtectedStrings.Get(8823195);
                lcSql = lcSql + ProtectedStrings.Get(4132075);
                lcSql = lcSql + ProtectedStrings.Get(332772);
                lcSql = lcSql + ProtectedStrings.Get(332819);
                lcSql = lcSql + ProtectedStrings.Get(8823331);
                lcSql = lcSql + ProtectedStrings.Get(8823374);
                lcSql = lcSql + ProtectedStrings.Get(8823465);
                lcSql = lcSql + ProtectedStrings.Get(8823550);
                lcSql = lcSql + ProtectedStrings.Get(8823710);
                lcSql = lcSql + ProtectedStrings.Get(336106);
                lcSql = lcSql + ProtectedStrings.Get(336145);
                lcSql = lcSql + ProtectedStrings.Get(8823825);
                lcSql = lcSql + ProtectedStrings.Get(8823924);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8824015);
                    lcSql = lcSql + ProtectedStrings.Get(8824112);
                }
                lcSql = lcSql + ProtectedStrings.Get(7790432) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(288723) + loLdcommon.gnFinancialyear + ProtectedStrings.Get(5262);
                // tdMaxdate is used only in this statement. It closes with 27717, like other
                // single-date filters.
                lcSql = lcSql + ProtectedStrings.Get(2606343) + tdMaxdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(8824215);
                lcSql = lcSql + ProtectedStrings.Get(1368026) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8824391);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8729070);
                }
                lcSql = lcSql + ProtectedStrings.Get(17496);
                lcSql = lcSql + ProtectedStrings.Get(368256);
                lcSql = lcSql + ProtectedStrings.Get(8824480);
                // Fills ldt3. Any schema the statement returns is created on the empty table by
                // Fill.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lno = loLdcommon.moDataadapter.Fill(ldt3);

                // Builds the statement for ldt17. It is filtered by firm, client and tdTodaydate,
                // which is inserted twice between different fragments.
                lcSql = string.Empty;
                lcSql = lcSql + ProtectedStrings.Get(8824525);
                lcSql = lcSql + ProtectedStrings.Get(8824612);
                lcSql = lcSql + ProtectedStrings.Get(8824697);
                lcSql = lcSql + ProtectedStrings.Get(8824804);
                lcSql = lcSql + ProtectedStrings.Get(8824895);
                lcSql = lcSql + ProtectedStrings.Get(8824994);
                lcSql = lcSql + ProtectedStrings.Get(8825113);
                lcSql = lcSql + ProtectedStrings.Get(8825200);
                lcSql = lcSql + ProtectedStrings.Get(8825287);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8825342);
                    lcSql = lcSql + ProtectedStrings.Get(8825447);
                }
                lcSql = lcSql + ProtectedStrings.Get(8825558) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8825631);
                lcSql = lcSql + ProtectedStrings.Get(8825704) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(8825795) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(8825882) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                // This partner is fragment 8729070. The statement then ends with 17796 and 8825947
                // rather than the common 17496 closing.
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8729070);
                }
                lcSql = lcSql + ProtectedStrings.Get(17796);
                lcSql = lcSql + ProtectedStrings.Get(8825947);
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lni = loLdcommon.moDataadapter.Fill(ldt17);

                // Exactly one of four query texts is built for ldt15, in priority order. With
                // tnScripvarmargin == 1 the first branch wins whatever the other flags are.
                // Otherwise tnIgnoreIlliquid == 1 selects the second branch, which splits on
                // tnIgnorehaircut. Otherwise tnIgnorehaircut == 1 selects the third, and the
                // fourth covers the rest. For example, scripvarmargin 0, illiquid 0 and haircut 1
                // takes the third branch.
                lcSql = string.Empty;
                if (tnScripvarmargin == 1)
                {
                    // The filter starts empty each time this branch runs. It gets fragment 8660946
                    // only when tnIgnoreIlliquid == 1. In this branch tnIgnorehaircut has no
                    // effect at all.
                    lcIlliquidfilter = string.Empty;
                    if (tnIgnoreIlliquid == 1)
                    {
                        lcIlliquidfilter = ProtectedStrings.Get(8660946);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(8824525);
                    lcSql = lcSql + ProtectedStrings.Get(8826004);
                    lcSql = lcSql + ProtectedStrings.Get(1038429);
                    lcSql = lcSql + ProtectedStrings.Get(8826093);
                    lcSql = lcSql + ProtectedStrings.Get(467261);
                    lcSql = lcSql + ProtectedStrings.Get(8826188);
                    lcSql = lcSql + ProtectedStrings.Get(8826289);
                    lcSql = lcSql + ProtectedStrings.Get(8826443);
                    lcSql = lcSql + ProtectedStrings.Get(8825287);
                    lcSql = lcSql + ProtectedStrings.Get(8826657);
                    lcSql = lcSql + ProtectedStrings.Get(8826746);
                    lcSql = lcSql + ProtectedStrings.Get(8826863);
                    // This branch filters by tdMarketdate and tdIlliquiddate. It is the only ldt15
                    // branch that does not append tcCollateralFilter.
                    lcSql = lcSql + ProtectedStrings.Get(8826968) + tdMarketdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                    lcSql = lcSql + ProtectedStrings.Get(8827055);
                    lcSql = lcSql + ProtectedStrings.Get(8827164);
                    lcSql = lcSql + ProtectedStrings.Get(8827291);
                    lcSql = lcSql + ProtectedStrings.Get(7781109) + tdIlliquiddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                    lcSql = lcSql + ProtectedStrings.Get(1797602);
                    lcSql = lcSql + ProtectedStrings.Get(8827423);
                    lcSql = lcSql + ProtectedStrings.Get(8827528);
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8637574);
                        lcSql = lcSql + ProtectedStrings.Get(8825342);
                        lcSql = lcSql + ProtectedStrings.Get(8825447);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(8827629) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                    lcSql = lcSql + ProtectedStrings.Get(8827698);
                    lcSql = lcSql + ProtectedStrings.Get(8827773) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(248299);
                    lcSql = lcSql + ProtectedStrings.Get(8827868) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(1706228);
                    lcSql = lcSql + ProtectedStrings.Get(8827963);
                    // lcIlliquidfilter goes between fragment 5262 and the client filter. When
                    // tnIgnoreIlliquid is not 1, nothing is inserted there and 5262 is followed
                    // directly by fragment 8828058.
                    lcSql = lcSql + ProtectedStrings.Get(5262) + lcIlliquidfilter + ProtectedStrings.Get(8828058) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8638726);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(17496);
                    lcSql = lcSql + ProtectedStrings.Get(8828111);
                    lcSql = lcSql + ProtectedStrings.Get(8828166);
                    lcSql = lcSql + ProtectedStrings.Get(559631);
                    lcSql = lcSql + ProtectedStrings.Get(8828225);
                    lcSql = lcSql + ProtectedStrings.Get(8828280);
                    lcSql = lcSql + ProtectedStrings.Get(17796);
                    lcSql = lcSql + ProtectedStrings.Get(480735);
                }
                else if (tnIgnoreIlliquid == 1)
                {
                    // Inside the illiquid branch, tnIgnorehaircut decides the variant. The two
                    // variants differ only at fragments 8828432/8828586 versus 8829890/8825287,
                    // and at 8829519 versus 8830082. Everything else is identical.
                    if (tnIgnorehaircut == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8824525);
                        lcSql = lcSql + ProtectedStrings.Get(8826004);
                        lcSql = lcSql + ProtectedStrings.Get(1038429);
                        lcSql = lcSql + ProtectedStrings.Get(8826093);
                        lcSql = lcSql + ProtectedStrings.Get(467261);
                        lcSql = lcSql + ProtectedStrings.Get(8828353);
                        lcSql = lcSql + ProtectedStrings.Get(8826289);
                        lcSql = lcSql + ProtectedStrings.Get(8828432);
                        lcSql = lcSql + ProtectedStrings.Get(8828586);
                        lcSql = lcSql + ProtectedStrings.Get(8826657);
                        lcSql = lcSql + ProtectedStrings.Get(8828641);
                        // tcCollateralFilter is appended right after the market date and before
                        // fragment 5262. It does not pass through EscapeSql, so the caller must
                        // supply text that is already valid at this point in the statement.
                        lcSql = lcSql + ProtectedStrings.Get(8826968) + tdMarketdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717) + tcCollateralFilter + ProtectedStrings.Get(5262);
                        lcSql = lcSql + ProtectedStrings.Get(8828746);
                        lcSql = lcSql + ProtectedStrings.Get(1797602);
                        lcSql = lcSql + ProtectedStrings.Get(8827423);
                        lcSql = lcSql + ProtectedStrings.Get(8827528);
                        lcSql = lcSql + ProtectedStrings.Get(8827055);
                        lcSql = lcSql + ProtectedStrings.Get(8828863);
                        lcSql = lcSql + ProtectedStrings.Get(8828993) + tdIlliquiddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                        lcSql = lcSql + ProtectedStrings.Get(8829098);
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            lcSql = lcSql + ProtectedStrings.Get(8637574);
                            lcSql = lcSql + ProtectedStrings.Get(8825342);
                            lcSql = lcSql + ProtectedStrings.Get(8825447);
                        }
                        lcSql = lcSql + ProtectedStrings.Get(8829225) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                        lcSql = lcSql + ProtectedStrings.Get(8829284);
                        lcSql = lcSql + ProtectedStrings.Get(8829349) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                        lcSql = lcSql + ProtectedStrings.Get(8829434) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                        lcSql = lcSql + ProtectedStrings.Get(8829519);
                        lcSql = lcSql + ProtectedStrings.Get(8829614);
                        lcSql = lcSql + ProtectedStrings.Get(8829697) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            // In ldt15 the flagged partner is fragment 8829760. This is used
                            // consistently across the three non-scripvarmargin branches.
                            lcSql = lcSql + ProtectedStrings.Get(8829760);
                        }
                        lcSql = lcSql + ProtectedStrings.Get(17496);
                        lcSql = lcSql + ProtectedStrings.Get(8828111);
                        lcSql = lcSql + ProtectedStrings.Get(8828166);
                        lcSql = lcSql + ProtectedStrings.Get(559631);
                        lcSql = lcSql + ProtectedStrings.Get(8828225);
                        lcSql = lcSql + ProtectedStrings.Get(8829839);
                        lcSql = lcSql + ProtectedStrings.Get(17796);
                        lcSql = lcSql + ProtectedStrings.Get(480735);
                    }
                    else
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8824525);
                        lcSql = lcSql + ProtectedStrings.Get(8826004);
                        lcSql = lcSql + ProtectedStrings.Get(1038429);
                        lcSql = lcSql + ProtectedStrings.Get(8826093);
                        lcSql = lcSql + ProtectedStrings.Get(467261);
                        lcSql = lcSql + ProtectedStrings.Get(8828353);
                        lcSql = lcSql + ProtectedStrings.Get(8826289);
                        lcSql = lcSql + ProtectedStrings.Get(8829890);
                        lcSql = lcSql + ProtectedStrings.Get(8825287);
                        lcSql = lcSql + ProtectedStrings.Get(8826657);
                        lcSql = lcSql + ProtectedStrings.Get(8828641);
                        lcSql = lcSql + ProtectedStrings.Get(8826968) + tdMarketdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717) + tcCollateralFilter + ProtectedStrings.Get(5262);
                        lcSql = lcSql + ProtectedStrings.Get(8828746);
                        lcSql = lcSql + ProtectedStrings.Get(1797602);
                        lcSql = lcSql + ProtectedStrings.Get(8827423);
                        lcSql = lcSql + ProtectedStrings.Get(8827528);
                        lcSql = lcSql + ProtectedStrings.Get(8827055);
                        lcSql = lcSql + ProtectedStrings.Get(8828863);
                        lcSql = lcSql + ProtectedStrings.Get(8828993) + tdIlliquiddate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                        lcSql = lcSql + ProtectedStrings.Get(8829098);
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            lcSql = lcSql + ProtectedStrings.Get(8637574);
                            lcSql = lcSql + ProtectedStrings.Get(8825342);
                            lcSql = lcSql + ProtectedStrings.Get(8825447);
                        }
                        lcSql = lcSql + ProtectedStrings.Get(8829225) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                        lcSql = lcSql + ProtectedStrings.Get(8829284);
                        lcSql = lcSql + ProtectedStrings.Get(8829349) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                        lcSql = lcSql + ProtectedStrings.Get(8829434) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                        lcSql = lcSql + ProtectedStrings.Get(8830082);
                        lcSql = lcSql + ProtectedStrings.Get(8829614);
                        lcSql = lcSql + ProtectedStrings.Get(8829697) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            lcSql = lcSql + ProtectedStrings.Get(8829760);
                        }
                        lcSql = lcSql + ProtectedStrings.Get(17496);
                        lcSql = lcSql + ProtectedStrings.Get(8828111);
                        lcSql = lcSql + ProtectedStrings.Get(8828166);
                        lcSql = lcSql + ProtectedStrings.Get(559631);
                        lcSql = lcSql + ProtectedStrings.Get(8828225);
                        lcSql = lcSql + ProtectedStrings.Get(8829839);
                        lcSql = lcSql + ProtectedStrings.Get(17796);
                        lcSql = lcSql + ProtectedStrings.Get(480735);
                    }
                }
                else if (tnIgnorehaircut == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8824525);
                    lcSql = lcSql + ProtectedStrings.Get(8826004);
                    lcSql = lcSql + ProtectedStrings.Get(1038429);
                    lcSql = lcSql + ProtectedStrings.Get(8826093);
                    lcSql = lcSql + ProtectedStrings.Get(467261);
                    lcSql = lcSql + ProtectedStrings.Get(8828353);
                    lcSql = lcSql + ProtectedStrings.Get(8826289);
                    lcSql = lcSql + ProtectedStrings.Get(8828432);
                    lcSql = lcSql + ProtectedStrings.Get(8830179);
                    lcSql = lcSql + ProtectedStrings.Get(8830238);
                    lcSql = lcSql + ProtectedStrings.Get(8830331);
                    lcSql = lcSql + ProtectedStrings.Get(8830452);
                    lcSql = lcSql + ProtectedStrings.Get(8830561) + tdMarketdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717) + tcCollateralFilter + ProtectedStrings.Get(5262);
                    lcSql = lcSql + ProtectedStrings.Get(1332802);
                    lcSql = lcSql + ProtectedStrings.Get(8830652);
                    lcSql = lcSql + ProtectedStrings.Get(8830761);
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8637574);
                        lcSql = lcSql + ProtectedStrings.Get(8825342);
                        lcSql = lcSql + ProtectedStrings.Get(8825447);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(8671939) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                    lcSql = lcSql + ProtectedStrings.Get(8830866);
                    lcSql = lcSql + ProtectedStrings.Get(8830937) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                    lcSql = lcSql + ProtectedStrings.Get(8831028) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                    lcSql = lcSql + ProtectedStrings.Get(8831119);
                    lcSql = lcSql + ProtectedStrings.Get(249304) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8831220);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(17496);
                    lcSql = lcSql + ProtectedStrings.Get(8828111);
                    lcSql = lcSql + ProtectedStrings.Get(8828166);
                    lcSql = lcSql + ProtectedStrings.Get(559631);
                    lcSql = lcSql + ProtectedStrings.Get(8828225);
                    lcSql = lcSql + ProtectedStrings.Get(8829839);
                    lcSql = lcSql + ProtectedStrings.Get(17796);
                    lcSql = lcSql + ProtectedStrings.Get(480735);
                }
                else
                {
                    lcSql = lcSql + ProtectedStrings.Get(8824525);
                    lcSql = lcSql + ProtectedStrings.Get(8826004);
                    lcSql = lcSql + ProtectedStrings.Get(1038429);
                    lcSql = lcSql + ProtectedStrings.Get(8826093);
                    lcSql = lcSql + ProtectedStrings.Get(467261);
                    lcSql = lcSql + ProtectedStrings.Get(8828353);
                    lcSql = lcSql + ProtectedStrings.Get(8826289);
                    lcSql = lcSql + ProtectedStrings.Get(8829890);
                    lcSql = lcSql + ProtectedStrings.Get(8825287);
                    lcSql = lcSql + ProtectedStrings.Get(8826657);
                    lcSql = lcSql + ProtectedStrings.Get(8826746);
                    lcSql = lcSql + ProtectedStrings.Get(8826863);
                    lcSql = lcSql + ProtectedStrings.Get(8826968) + tdMarketdate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717) + tcCollateralFilter + ProtectedStrings.Get(5262);
                    lcSql = lcSql + ProtectedStrings.Get(1797602);
                    lcSql = lcSql + ProtectedStrings.Get(8827423);
                    lcSql = lcSql + ProtectedStrings.Get(8827528);
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8637574);
                        lcSql = lcSql + ProtectedStrings.Get(8825342);
                        lcSql = lcSql + ProtectedStrings.Get(8825447);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(8831305) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                    lcSql = lcSql + ProtectedStrings.Get(8829284);
                    lcSql = lcSql + ProtectedStrings.Get(8829349) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                    lcSql = lcSql + ProtectedStrings.Get(8829434) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                    lcSql = lcSql + ProtectedStrings.Get(8831372);
                    lcSql = lcSql + ProtectedStrings.Get(8829697) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                    if (tnIgnoreSebimtfproduct == 1)
                    {
                        lcSql = lcSql + ProtectedStrings.Get(8829760);
                    }
                    lcSql = lcSql + ProtectedStrings.Get(17496);
                    lcSql = lcSql + ProtectedStrings.Get(8828111);
                    lcSql = lcSql + ProtectedStrings.Get(8828166);
                    lcSql = lcSql + ProtectedStrings.Get(559631);
                    lcSql = lcSql + ProtectedStrings.Get(8828225);
                    lcSql = lcSql + ProtectedStrings.Get(8829839);
                    lcSql = lcSql + ProtectedStrings.Get(17796);
                    lcSql = lcSql + ProtectedStrings.Get(480735);
                }
                // All four branches end with the same closing fragments, 17796 and 480735. A
                // single Fill serves whichever text was built.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnl = loLdcommon.moDataadapter.Fill(ldt15);

                // Builds the statement for ldt18. It is filtered by firm, tdTodaydate, client and
                // branch, with its own flagged pair using 8832668 and 8832767.
                lcSql = string.Empty;
                lcSql = lcSql + ProtectedStrings.Get(8831463);
                lcSql = lcSql + ProtectedStrings.Get(8831544);
                lcSql = lcSql + ProtectedStrings.Get(189323);
                lcSql = lcSql + ProtectedStrings.Get(8831621);
                lcSql = lcSql + ProtectedStrings.Get(8831698);
                lcSql = lcSql + ProtectedStrings.Get(5080926);
                lcSql = lcSql + ProtectedStrings.Get(3444065);
                lcSql = lcSql + ProtectedStrings.Get(8831821);
                lcSql = lcSql + ProtectedStrings.Get(8831922);
                lcSql = lcSql + ProtectedStrings.Get(8832015);
                lcSql = lcSql + ProtectedStrings.Get(8832106);
                lcSql = lcSql + ProtectedStrings.Get(2651680);
                lcSql = lcSql + ProtectedStrings.Get(8832191);
                lcSql = lcSql + ProtectedStrings.Get(8832296);
                lcSql = lcSql + ProtectedStrings.Get(2098525);
                lcSql = lcSql + ProtectedStrings.Get(8832393);
                lcSql = lcSql + ProtectedStrings.Get(8832496);
                lcSql = lcSql + ProtectedStrings.Get(8832579);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8832668);
                    lcSql = lcSql + ProtectedStrings.Get(8832767);
                }
                lcSql = lcSql + ProtectedStrings.Get(8832872) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8832939);
                lcSql = lcSql + ProtectedStrings.Get(8833006);
                lcSql = lcSql + ProtectedStrings.Get(8833131) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(8833214) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8833273) + EscapeSql(tcBranchcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8833328);
                lcSql = lcSql + ProtectedStrings.Get(8833435);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8829760);
                }
                lcSql = lcSql + ProtectedStrings.Get(17496);
                lcSql = lcSql + ProtectedStrings.Get(8833506);
                lcSql = lcSql + ProtectedStrings.Get(8833557);
                lcSql = lcSql + ProtectedStrings.Get(618908);
                lcSql = lcSql + ProtectedStrings.Get(8833608);
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnj = loLdcommon.moDataadapter.Fill(ldt18);

                // Builds the statement for ldt20 from two parts. Each part repeats the firm,
                // tdTodaydate and client filters using the same fragment ids. The flagged pair is
                // added only once, in the part after fragment 4267633.
                lcSql = string.Empty;
                lcSql = lcSql + ProtectedStrings.Get(8833653);
                lcSql = lcSql + ProtectedStrings.Get(1548438);
                lcSql = lcSql + ProtectedStrings.Get(8833700);
                lcSql = lcSql + ProtectedStrings.Get(8676482);
                lcSql = lcSql + ProtectedStrings.Get(8676620);
                lcSql = lcSql + ProtectedStrings.Get(8676725) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8676832) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(8833821) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(414808);
                lcSql = lcSql + ProtectedStrings.Get(8833924);
                lcSql = lcSql + ProtectedStrings.Get(8677149);
                lcSql = lcSql + ProtectedStrings.Get(2065736);
                lcSql = lcSql + ProtectedStrings.Get(8677238);
                lcSql = lcSql + ProtectedStrings.Get(8677359);
                lcSql = lcSql + ProtectedStrings.Get(8677380);
                lcSql = lcSql + ProtectedStrings.Get(8834027);
                lcSql = lcSql + ProtectedStrings.Get(8677581);
                lcSql = lcSql + ProtectedStrings.Get(8677694);
                lcSql = lcSql + ProtectedStrings.Get(1281409);
                lcSql = lcSql + ProtectedStrings.Get(8834132);
                lcSql = lcSql + ProtectedStrings.Get(8677359);
                lcSql = lcSql + ProtectedStrings.Get(1721169);
                lcSql = lcSql + ProtectedStrings.Get(1548438);
                lcSql = lcSql + ProtectedStrings.Get(8834221);
                lcSql = lcSql + ProtectedStrings.Get(8834415);
                lcSql = lcSql + ProtectedStrings.Get(8834559);
                lcSql = lcSql + ProtectedStrings.Get(8676620);
                lcSql = lcSql + ProtectedStrings.Get(8834689);
                lcSql = lcSql + ProtectedStrings.Get(8834810);
                lcSql = lcSql + ProtectedStrings.Get(8676725) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8676832) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(8833821) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(414808);
                lcSql = lcSql + ProtectedStrings.Get(8834966);
                lcSql = lcSql + ProtectedStrings.Get(8835140);
                lcSql = lcSql + ProtectedStrings.Get(8835161);
                lcSql = lcSql + ProtectedStrings.Get(4267054);
                lcSql = lcSql + ProtectedStrings.Get(4267165);
                lcSql = lcSql + ProtectedStrings.Get(8835254);
                lcSql = lcSql + ProtectedStrings.Get(4267633);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8637574);
                    lcSql = lcSql + ProtectedStrings.Get(8835478);
                    lcSql = lcSql + ProtectedStrings.Get(8835593);
                }
                lcSql = lcSql + ProtectedStrings.Get(8835712) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(8835795) + tdTodaydate.ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(27717);
                lcSql = lcSql + ProtectedStrings.Get(4267797) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql = lcSql + ProtectedStrings.Get(8829760);
                }
                lcSql = lcSql + ProtectedStrings.Get(372966);
                lcSql = lcSql + ProtectedStrings.Get(4268008);
                lcSql = lcSql + ProtectedStrings.Get(58235);
                lcSql = lcSql + ProtectedStrings.Get(8835890);
                lcSql = lcSql + ProtectedStrings.Get(8835981);
                lcSql = lcSql + ProtectedStrings.Get(8836080);
                lcSql = lcSql + ProtectedStrings.Get(8836185);
                lcSql = lcSql + ProtectedStrings.Get(8836335);
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnk = loLdcommon.moDataadapter.Fill(ldt20);

                // Builds the statement for ldt21, filtered by firm and client, plus two dates
                // taken from the first row of ldt4. It therefore has to run after the dates query.
                // A database null in either column makes Convert.ToDateTime throw and sends
                // control to the catch block.
                lcSql = string.Empty;
                lcSql = lcSql + ProtectedStrings.Get(8836404);
                lcSql = lcSql + ProtectedStrings.Get(8836521);
                lcSql = lcSql + ProtectedStrings.Get(8836610);
                lcSql = lcSql + ProtectedStrings.Get(8836673) + loLdcommon.gcFirmnumber + ProtectedStrings.Get(15506);
                // The two date columns are read by name from ldt4 and reformatted with the common
                // 1989 format. Both close with fragment 248299.
                lcSql = lcSql + ProtectedStrings.Get(8836748) + Convert.ToDateTime(ldt4.Rows[0][ProtectedStrings.Get(23676)]).ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(248299);
                lcSql = lcSql + ProtectedStrings.Get(8836851) + Convert.ToDateTime(ldt4.Rows[0][ProtectedStrings.Get(3313405)]).ToString(ProtectedStrings.Get(1989)) + ProtectedStrings.Get(248299);
                lcSql = lcSql + ProtectedStrings.Get(8836954) + EscapeSql(tcClientcode) + ProtectedStrings.Get(8864);
                lcSql = lcSql + ProtectedStrings.Get(372966);
                lcSql = lcSql + ProtectedStrings.Get(8837029);
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ldt21);

                // Tables are added in a fixed order: ldt16, ldt2, ldt13, ldt21, ldt20, ldt18,
                // ldt17, ldt15 and ldt3, at positions 0 to 8. Callers can index by name or by
                // position, and ldt2 keeps position 1 even when the interest query was skipped.
                ldt16.TableName = ProtectedStrings.Get(8837102);
                lds.Tables.Add(ldt16);

                ldt2.TableName = ProtectedStrings.Get(8837119);
                lds.Tables.Add(ldt2);

                ldt13.TableName = ProtectedStrings.Get(8837136);
                lds.Tables.Add(ldt13);

                ldt21.TableName = ProtectedStrings.Get(8837153);
                lds.Tables.Add(ldt21);

                ldt20.TableName = ProtectedStrings.Get(8837168);
                lds.Tables.Add(ldt20);

                ldt18.TableName = ProtectedStrings.Get(8837187);
                lds.Tables.Add(ldt18);

                ldt17.TableName = ProtectedStrings.Get(8837212);
                lds.Tables.Add(ldt17);

                ldt15.TableName = ProtectedStrings.Get(8837243);
                lds.Tables.Add(ldt15);

                ldt3.TableName = ProtectedStrings.Get(8837264);
                lds.Tables.Add(ldt3);

                // On success, gcErrormessage also receives a summary, "fetched " followed by the
                // total number of rows across the nine tables. For example, counts 12, 0, 5, 1, 0,
                // 3, 2, 7 and 4 give "fetched 34". A non-empty message therefore does not by
                // itself mean failure; the null return does.
                loLdcommon.gcErrormessage = "fetched " + (lds.Tables[ProtectedStrings.Get(8837102)].Rows.Count + lds.Tables[ProtectedStrings.Get(8837119)].Rows.Count + lds.Tables[ProtectedStrings.Get(8837136)].Rows.Count + lds.Tables[ProtectedStrings.Get(8837153)].Rows.Count + lds.Tables[ProtectedStrings.Get(8837168)].Rows.Count + lds.Tables[ProtectedStrings.Get(8837187)].Rows.Count + lds.Tables[ProtectedStrings.Get(8837212)].Rows.Count + lds.Tables[ProtectedStrings.Get(8837243)].Rows.Count + lds.Tables[ProtectedStrings.Get(8837264)].Rows.Count).ToString();
                // The connection is closed before the DataSet is returned. The DataTables already
                // hold their rows, so reading them needs no open connection.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return lds;
            }
            catch (Exception ex)
            {
                // lnResult is reset so the message reports 0 whenever no number can be taken from
                // the stack trace.
                lnResult = 0;
                // The stack trace is searched with a regular expression. A number is taken from it
                // only if the match starts after the first character: Val turns the match index
                // into a double, and the test requires it to be greater than 0.
                if (Regex.IsMatch(ex.StackTrace, ProtectedStrings.Get(23252)))
                {
                    if (Microsoft.VisualBasic.Conversion.Val(Regex.Match(ex.StackTrace, ProtectedStrings.Get(23252)).Index) > 0)
                    {
                        // The number is read from the text that starts six characters after the
                        // first occurrence of marker 23263 and runs to the end of the trace. For
                        // example, a marker found at index 120 gives a substring starting at index
                        // 126, which Convert.ToInt32 then parses.
                        lnResult = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(ProtectedStrings.Get(23263), 0) + 6));
                    }
                }
                // The message joins a prefix, the exception message, a line break, a fragment,
                // this method's name from reflection, another fragment, and lnResult. The stack
                // trace and the method name are both included in the log record.
                loLdcommon.gcErrormessage = ProtectedStrings.Get(23276) + ex.Message + Environment.NewLine + ProtectedStrings.Get(23323) + MethodBase.GetCurrentMethod().Name + ProtectedStrings.Get(218294) + lnResult;
                // The connection is closed before logging, so it is already closed when
                // WriteToErrorLog runs and whether or not that call succeeds.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log call receives a fixed tag, the stack trace, the composed message, the
                // firm number, and gcUserid joined directly to gcLoginipaddress. It also receives
                // lcSql, the text of the query being built or run when the failure occurred.
                loLdcommon.WriteToErrorLog(ProtectedStrings.Get(8837314), ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);
                // Failure always yields null rather than a partial DataSet. The caller must check
                // for null and read gcErrormessage for the reason.
                return null;
            }
        }
        #endregion Function - clifundsecflushout

    }
}
