/*
 * Builds a dashboard-style summary of audit log activity from FLEDGERDAILOGENTRY_MASTER in an
 * Oracle database and returns it as a DataSet of six named tables. One method checks the shared
 * connection and the inputs first. It then builds a single WHERE-clause fragment from the date
 * range, menu group, menu and operator arguments, and reuses that fragment in six aggregate
 * queries. Each query counts log rows per operation code and fills its own DataTable through the
 * adapter held on the passed ldclasslibrary object. The same object carries the open connection in
 * and the status text in gcErrormessage out, and the method closes that connection on every path
 * that finds it open.
 */
namespace Auditreports {
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Ldcommon;
    using Oracle.ManagedDataAccess.Client;
    
    
    public partial class Audit {
        
        /// <summary>
        /// Returns the six-table DataSet, or null after storing a reason in gcErrormessage.
        /// tnEntiremenu and tnEntireoperator work as "all" switches: only the value 0 narrows the
        /// result to tcMenuoption or tcOperatorname, and any other value ignores the matching
        /// string. tcFiredfrom must be non-null, because it is trimmed before anything else.
        /// loldclasslibrary must be non-null and must already hold an open gcConn, and the catch
        /// block relies on it as well.
        /// </summary>
        public System.Data.DataSet getDailhit(ldclasslibrary loldclasslibrary, System.DateTime tdDailstarthitdate, System.DateTime tdDailendhitdate, string tcFiredfrom, int tnEntiremenu, string tcMenuoption, int tnEntireoperator, string tcOperatorname) {
            // Starts out empty so that a failure before any SQL is assembled, such as a null
            // tcFiredfrom throwing in Trim, logs an empty statement instead of stale text.
            string lcSqlStatement = string.Empty;
            // Created before the checks but filled only on the success path. Every early return
            // and the catch return null instead of this object.
            System.Data.DataSet loDatasets = new System.Data.DataSet();
            int lnFirefrom;
            System.DateTime ldEnddate;
            string lcSpacemenu;
            System.Data.DataTable loFiring;
            string lcWorkareafilter;
            System.Data.DataTable loVoucher;
            System.Data.DataTable loAllvoucher;
            System.Data.DataTable loServicevoucher;
            System.Data.DataTable loQuotation;
            System.Data.DataTable loVoucherfiling;
            string lcLogentererror;
            try {
                // A connection that is not open is not closed here, since there is nothing to
                // close. The caller gets null and the generic text "Unknown error" without any
                // logging.
                if ((loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)) {
                    loldclasslibrary.gcErrormessage = "Unknown error";
                    return null;
                }
                // Only a 32-bit process on a 64-bit OS is refused. On a 32-bit OS the check is
                // skipped entirely, and a 64-bit process on a 64-bit OS passes.
                if ((System.Environment.Is64BitOperatingSystem == true)) {
                    if ((System.Environment.Is64BitProcess == false)) {
                        loldclasslibrary.gcErrormessage = "Not switch to 64 bit options";
                        if ((loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)) {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                }
                // Equal dates are accepted and select a single calendar day, because the end bound
                // below is exclusive of the following day. Only the date part of either argument
                // is used later, so their time of day has no effect.
                if ((tdDailendhitdate < tdDailstarthitdate)) {
                    loldclasslibrary.gcErrormessage = "Dail firing end date can\'t be smaller than start date";
                    if ((loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)) {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Zero is both the default and the value of the "ATM Equipment Master" case. A
                // label that matches no case below therefore filters on group '0' exactly as that
                // entry does.
                lnFirefrom = 0;
                ldEnddate = tdDailendhitdate;
                lcWorkareafilter = string.Empty;
                // The match is exact and case-sensitive after trimming, including the quoted
                // number in parentheses. Each recognised label becomes a small integer that is
                // compared with LOG_ENTRY_JUNIORMENUGROUP, and the number shown inside the label
                // is never used in the SQL.
                switch (tcFiredfrom.Trim()) {
                    case "ATM Card Services Center (\'102\')":
                        lnFirefrom = 1;
                        break;
                    case "ATM Equipment Master (\'103\')":
                        lnFirefrom = 0;
                        break;
                    case "Audit Journal (\'636\')":
                        lnFirefrom = 2;
                        break;
                    case "Audit Report (\'601\')":
                        lnFirefrom = 3;
                        break;
                    case "Change Password (\'636\')":
                        lnFirefrom = 4;
                        break;
                    case "Cloud Server (\'628\')":
                        lnFirefrom = 5;
                        break;
                    case "Define operator (\'621\')":
                        lnFirefrom = 6;
                        break;
                    case "Junior Menu (\'600\')":
                        lnFirefrom = 7;
                        break;
                    case "Login / Logout (\'101\')":
                        lnFirefrom = 8;
                        break;
                    case "Main Menu (\'100\')":
                        lnFirefrom = 9;
                        break;
                    case "Menu Period control (\'627\')":
                        lnFirefrom = 10;
                        break;
                    case "Other function (\'624\')":
                        lnFirefrom = 11;
                        break;
                    case "Terminal A (\'601\')":
                        lnFirefrom = 12;
                        break;
                    case "Terminal B (\'602\')":
                        lnFirefrom = 13;
                        break;
                }
                // Every fragment in the filter begins with "AND" so that it can be appended
                // directly after the IN list in each query. The IN list text ends with a space,
                // which keeps the keywords apart.
                lcWorkareafilter = (lcWorkareafilter 
                            + ("AND LOG_ENTRY_DATE >= to_date(\'" 
                            + (tdDailstarthitdate.ToString("dd/MM/yyyy") + "\', \'dd/mm/yyyy\')")));
                // Adding 1 to the end date makes the upper bound the start of the next day. With
                // an end day D, a row logged late on D still passes, because it is earlier than D
                // + 1.
                lcWorkareafilter = (lcWorkareafilter 
                            + ("AND LOG_ENTRY_DATE < to_date(\'" 
                            + (ldEnddate.ToString("dd/MM/yyyy") + "\', \'dd/mm/yyyy\') + 1 ")));
                // The group filter is left out only when the trimmed label equals this exact text,
                // which none of the switch cases use. For every other label, recognised or not,
                // the filter compares LOG_ENTRY_JUNIORMENUGROUP with the quoted number, for
                // example '9' for "Main Menu ('100')".
                if ((tcFiredfrom.Trim() != "Terminal A \'603\'> = \'603\'")) {
                    lcWorkareafilter = (lcWorkareafilter 
                                + ("AND LOG_ENTRY_JUNIORMENUGROUP = \'" 
                                + (lnFirefrom + "\' ")));
                }
                // Single quotes are doubled so the value stays inside its SQL literal, for example
                // AB'C becomes 'AB''C'. The equality is ANDed with each query's IN list on
                // LOG_ENTRY_SYSTEMMENU, so a single-menu request returns rows only when
                // tcMenuoption is one of the values in that list.
                if ((tnEntiremenu == 0)) {
                    lcWorkareafilter = (lcWorkareafilter 
                                + ("AND LOG_ENTRY_SYSTEMMENU = \'" 
                                + (tcMenuoption.Replace("\'", "\'\'") + "\' ")));
                }
                // This filter uses the same quote doubling as the menu filter. With
                // tnEntireoperator set to 0, every query in this method counts only rows logged by
                // that operator.
                if ((tnEntireoperator == 0)) {
                    lcWorkareafilter = (lcWorkareafilter 
                                + ("AND LOG_ENTRY_OPERATOR = \'" 
                                + (tcOperatorname.Replace("\'", "\'\'") + "\' ")));
                }
                loFiring = new System.Data.DataTable();
                // This is the only system menu value that the first four queries accept. The
                // Quotation and Voucherfiling queries use their own literal lists instead.
                lcSpacemenu = " (\'603\') ";
                // The first table is one long UNION ALL of branches, and each branch tags its rows
                // with a fixed JUNIORMENUHEADER label. Every branch counts rows by
                // LOG_ENTRY_OPERATION into the same columns: C1 for code 5, M1 for 6, A1 for 0, V1
                // for 7, D1 for 8, R1 for 1, P1 for 3, F1 for 4 and MAK1 for 9. Rows with any
                // other code, such as 2, add to no column. The double quotes inside the labels are
                // ordinary characters within the SQL string.
                lcSqlStatement = "select \'ATM Card Services Center\' || \' (\"102\") \' as JUNIORMENUHEADER, ";
                lcSqlStatement = (lcSqlStatement + " LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, ");
                lcSqlStatement = (lcSqlStatement + " SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 ");
                // The module test compares with 'ATM' when gnCloudcomputing is 0 and with an empty
                // literal otherwise. In the last ternary, "" + (...) belongs to the false branch
                // only. A value other than 1 therefore appends gcFinancialyear, the closing quote
                // and the GROUP BY tail, while 1 appends the TRUNC(LOG_ENTRY_DATE) text directly
                // after the opening quote.
                lcSqlStatement = (lcSqlStatement + (" from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                // This branch and the ones after it repeat the first branch's select list and
                // WHERE clause, changing only the header label. Each branch ends in "Union ALL "
                // so the next one can follow it directly.
                lcSqlStatement = (lcSqlStatement + ("select \'Service Agent\' || \' (\"103\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select \'Audit Journal Report\' || \' (\"636\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select \'Audit Report (external)\' || \' (\"601\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select \'Change Password\' || \' (\"636\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                // The "Cloud Server" branch is added only when gnCloudcomputing is 1, so the
                // number of UNION ALL branches, and with it the number of header groups, depends
                // on that flag.
                if ((loldclasslibrary.gnCloudcomputing == 1)) {
                    lcSqlStatement = (lcSqlStatement + ("select \'Cloud Server\' || \' (\"628\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                    + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                    + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                    + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                }
                // Every branch applies the same WHERE clause and grouping. The result therefore
                // repeats one set of per-menu counts under each header label rather than splitting
                // them by menu group.
                lcSqlStatement = (lcSqlStatement + ("select \'Define operator\' || \' (\"620\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select \'Junior Menu\' || \' (\"600\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select  \'Login / Logout\' || \' (\"101\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER,SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select \'Main Menu\' || \' (\"100\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER, SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select \'Menu Period control\' || \' (\"627\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER,SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select \'Other function\' || \' (\"624\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER,SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                lcSqlStatement = (lcSqlStatement + ("select \'Terminal A\' || \' (\"601\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER,SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU Union ALL " : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU Union ALL "))))))));
                // This is the only branch that ends with ORDER BY instead of "Union ALL ", and the
                // ordering applies to the combined result. Any new branch has to go before this
                // one and end with "Union ALL ", or the statement will not join up.
                lcSqlStatement = (lcSqlStatement + ("select \'Terminal B\' || \' (\"602\") \' as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER,SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1,SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU order by JUNIORMENUHEADER asc" : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU order by JUNIORMENUHEADER asc"))))))));
                // The adapter is stored on the shared ldclasslibrary object and replaced before
                // each query. After a successful call it still holds the last query's adapter.
                // Because gcConn is already open, Fill uses it as it is and leaves it open for the
                // following queries.
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlStatement, loldclasslibrary.gcConn);
                int ColumnsReturned = loldclasslibrary.moDataadapter.Fill(loFiring);
                loVoucher = new System.Data.DataTable();
                // The Voucher table gives the same nine counts once per LOG_ENTRY_SYSTEMMENU, with
                // no header labels and no UNION, sorted by menu number.
                lcSqlStatement = "select LOG_ENTRY_SYSTEMMENU as MENUNUMBER, ";
                lcSqlStatement = (lcSqlStatement + " SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, ");
                lcSqlStatement = (lcSqlStatement + (" SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMMENU order by MENUNUMBER asc" : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMMENU order by MENUNUMBER asc"))))))));
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlStatement, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loVoucher);
                loAllvoucher = new System.Data.DataTable();
                // The Allvoucher table groups by the stored header text and the stored group
                // number. This returns the log's own LOG_ENTRY_JUNIORMENUHEADER value where the
                // Firing table uses the fixed labels written in code, and the group number appears
                // under the alias MENUNUMBER.
                lcSqlStatement = "select LOG_ENTRY_JUNIORMENUHEADER as JUNIORMENUHEADER, LOG_ENTRY_JUNIORMENUGROUP AS MENUNUMBER, ";
                lcSqlStatement = (lcSqlStatement + " SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, ");
                lcSqlStatement = (lcSqlStatement + (" SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_JUNIORMENUHEADER , LOG_ENTRY_JUNIORMENUGROUP order by MENUNUMBER asc" : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_JUNIORMENUHEADER , LOG_ENTRY_JUNIORMENUGROUP order by MENUNUMBER asc"))))))));
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlStatement, loldclasslibrary.gcConn);
                int ColumnsReturned1 = loldclasslibrary.moDataadapter.Fill(loAllvoucher);
                loServicevoucher = new System.Data.DataTable();
                // The Servicevoucher table groups by the operation code itself, so each row has at
                // most one non-zero count column. For example, a group with OPERATION 6 and 4 rows
                // shows M1 = 4 and zeros elsewhere. A group with OPERATION 2 shows zeros in all
                // nine columns.
                lcSqlStatement = "select LOG_ENTRY_SYSTEMOPERATION as SYSTEMOPERATION, LOG_ENTRY_OPERATION AS OPERATION, ";
                lcSqlStatement = (lcSqlStatement + " SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, ");
                lcSqlStatement = (lcSqlStatement + (" SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 from FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in " 
                                + (lcSpacemenu + lcWorkareafilter + ("AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by LOG_ENTRY_SYSTEMOPERATION, LOG_ENTRY_OPERATION order by SYSTEMOPERATION asc" : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY LOG_ENTRY_SYSTEMOPERATION, LOG_ENTRY_OPERATION order by  SYSTEMOPERATION asc"))))))));
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlStatement, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loServicevoucher);
                loQuotation = new System.Data.DataTable();
                // MENUNUMBER is rebuilt as the first three characters, then '7', then characters
                // five and six. For the value '613', substr(…,5,2) is NULL and Oracle's || treats
                // NULL as empty, so the result is '6137'. In the same way '619' becomes '6197',
                // and the two remain separate groups.
                lcSqlStatement = "select substr(LOG_ENTRY_SYSTEMMENU,1,3) || \'7\' || substr(LOG_ENTRY_SYSTEMMENU,5,2)   as MENUNUMBER, ";
                lcSqlStatement = (lcSqlStatement + " SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, ");
                // This query has its own IN list instead of lcSpacemenu, but it still appends the
                // shared filter. The date, group, menu and operator conditions therefore apply
                // here as well.
                lcSqlStatement = (lcSqlStatement + (" SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 FROM FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in (\'613\',\'619\') " + lcWorkareafilter + "AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by substr(LOG_ENTRY_SYSTEMMENU,1,3) || \'7\' || substr(LOG_ENTRY_SYSTEMMENU,5,2) order by MENUNUMBER asc" : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY substr(LOG_ENTRY_SYSTEMMENU,1,3) || \'7\' || substr(LOG_ENTRY_SYSTEMMENU,5,2) order by MENUNUMBER asc"))))));
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlStatement, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loQuotation);
                loVoucherfiling = new System.Data.DataTable();
                // Same construction as the Quotation query, with '6' inserted instead of '7' and
                // its own IN list. For example, '616' becomes '6166' and '618' becomes '6186'.
                lcSqlStatement = "select substr(LOG_ENTRY_SYSTEMMENU,1,3) || \'6\' || substr(LOG_ENTRY_SYSTEMMENU,5,2)   as MENUNUMBER, ";
                lcSqlStatement = (lcSqlStatement + " SUM(CASE WHEN LOG_ENTRY_OPERATION = 5 THEN 1 ELSE 0 END ) as C1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 6 THEN 1 ELSE 0 END ) AS M1, ");
                lcSqlStatement = (lcSqlStatement + (" SUM(CASE WHEN LOG_ENTRY_OPERATION = 0 THEN 1 ELSE 0 END ) AS A1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 7 THEN 1 ELSE 0 END ) AS V1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 8 THEN 1 ELSE 0 END ) AS D1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 1 THEN 1 ELSE 0 END ) AS R1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 3 THEN 1 ELSE 0 END ) AS P1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 4 THEN 1 ELSE 0 END ) AS F1, SUM(CASE WHEN LOG_ENTRY_OPERATION = 9 THEN 1 ELSE 0 END ) AS MAK1 FROM FLEDGERDAILOGENTRY_MASTER WHERE LOG_ENTRY_SYSTEMMENU in (\'616\',\'618\') " + lcWorkareafilter + "AND LOG_ENTRY_MENUMODULE = \'" 
                                + ((loldclasslibrary.gnCloudcomputing == 0 ? "ATM" : "") + ("\' AND LOG_ENTRY_FINANCIALYEAR = \'" 
                                + (loldclasslibrary.gnCloudcomputing == 1 ? " TRUNC(LOG_ENTRY_DATE) Group by substr(LOG_ENTRY_SYSTEMMENU,1,3) || \'6\' || substr(LOG_ENTRY_SYSTEMMENU,5,2) order by MENUNUMBER asc" : "" + (loldclasslibrary.gcFinancialyear + "\' GROUP BY substr(LOG_ENTRY_SYSTEMMENU,1,3) || \'6\' || substr(LOG_ENTRY_SYSTEMMENU,5,2) order by MENUNUMBER asc"))))));
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlStatement, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loVoucherfiling);
                // These table names are how the returned DataSet exposes each result. The tables
                // are added in a fixed order, Firing first and Voucherfiling last, so positional
                // access depends on that order.
                loFiring.TableName = "Firing";
                loDatasets.Tables.Add(loFiring);
                loVoucher.TableName = "Voucher";
                loDatasets.Tables.Add(loVoucher);
                loAllvoucher.TableName = "Allvoucher";
                loDatasets.Tables.Add(loAllvoucher);
                loServicevoucher.TableName = "Servicevoucher";
                loDatasets.Tables.Add(loServicevoucher);
                loQuotation.TableName = "Quotation";
                loDatasets.Tables.Add(loQuotation);
                loVoucherfiling.TableName = "Voucherfiling";
                loDatasets.Tables.Add(loVoucherfiling);
                // gcErrormessage carries status text on success as well as on failure. Here it
                // reports the row count of the Firing table only, not of the other five tables.
                loldclasslibrary.gcErrormessage = ("DataSet return ! Table row count : " + loFiring.Rows.Count.ToString());
                // The connection is closed before the DataSet is returned, so every call leaves
                // gcConn closed. A second call without reopening it fails the first check and
                // returns null.
                if ((loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)) {
                    loldclasslibrary.gcConn.Close();
                }
                return loDatasets;
            }
            catch (System.Exception error) {
                // Any exception from building or running the queries ends here, including a
                // NullReferenceException from a null tcMenuoption or tcOperatorname when its
                // switch is 0. The optional line text stays empty unless the stack trace passes
                // both tests below.
                lcLogentererror = string.Empty;
                // The match must exist and must start after position 0 in the trace text. Only
                // then is anything extracted for the "at line" part of the message.
                if (System.Text.RegularExpressions.Regex.IsMatch(error.StackTrace, "Audit.cs:[0-9]+")) {
                    if ((System.Text.RegularExpressions.Regex.Match(error.StackTrace, "Audit.cs:[0-9]+").Index > 0)) {
                        // The text taken starts six characters past the first ".cs:" anywhere in
                        // the trace and runs to the end of the trace. The match on "Audit.cs" only
                        // decides whether this happens, not where the text starts.
                        lcLogentererror = System.Convert.ToString(error.StackTrace.Substring((error.StackTrace.IndexOf(".cs:", 0) + 6)));
                    }
                }
                // GetCurrentMethod().Name resolves to this method's own name. The message
                // therefore names getDailhit, followed by whatever trace text was extracted above.
                loldclasslibrary.gcErrormessage = ("Exception error message : " 
                            + (error.Message + (System.Environment.NewLine + (" in function " 
                            + (System.Reflection.MethodBase.GetCurrentMethod().Name + (" at line " + lcLogentererror))))));
                // The statement passed to the log is the last one assigned before the failure.
                // This is usually the query whose Fill threw, and it is empty if the failure came
                // before the first query was built.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, error.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, "FDP", lcSqlStatement);
                // The connection is closed on the failure path too, but only if it is still open.
                // The error path therefore leaves gcConn in the same closed state as the success
                // path.
                if ((loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)) {
                    loldclasslibrary.gcConn.Close();
                }
                // The partly filled DataSet and its tables are discarded. Callers see only null,
                // with the reason in gcErrormessage.
                return null;
            }
        }
    }
}
