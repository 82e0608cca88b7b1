/*
 * Builds the CUSPA ageing table by running SQL directly on a connection that the caller has
 * already opened and passes in through an ldclasslibrary object, unlike the CuspaAgeing overload
 * that calls a stored procedure. The steps run in a fixed order: environment and connection
 * checks, a branch filter built from the login settings on that object, twelve bucket boundary
 * dates that SEBI ageing may replace with dates read from the firm's pay-in settings, the firm's
 * financial-year rule, the main aggregate query, a settlement pick list, and a pass that writes a
 * family condition onto the returned rows. Failures in these steps are caught and reported by a
 * null return, with the reason in gcErrormessage on the passed object. The finally block disposes
 * that object's adapter and connection on every path, so the object needs a new open connection
 * before its next use. BuildAgeingInList turns pipe-separated codes into named Oracle parameters
 * for the main query.
 */
using System;
using Ldcommon;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using Oracle.ManagedDataAccess.Types;
using System.Linq;
using System.Collections.Generic;

namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {
        /// <summary>
        /// Returns the aggregated ageing rows, or null on failure with the reason in
        /// loLdcommon.gcErrormessage. tnTotaldays1 to tnTotaldays12 are day counts back from
        /// tdTransactiondate, one for each bucket boundary. tnEntirebranch of 0 limits settlements
        /// to the dp_id codes in tcBranchcode, and tnEntireproduct of 0 limits them to the
        /// trader_id codes in tcProductcode. tnSebiAgeing of 1 swaps the counted boundaries for
        /// dates read from the firm's pay-in settings. tcSebiageingdate, tcCashpayindate and
        /// tcFopayindate return those dates as text, and tblSettlepick returns the settlements that
        /// pay in after the transaction date.
        /// </summary>
        public DataTable CuspaAgeing(int tnEntirebranch, int tnEntireproduct, string tcBranchcode,
          string tcProductcode, DateTime tdTransactiondate, ldclasslibrary loLdcommon, int tnIgnorebounced,
            int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6,
           int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, int tnSebiAgeing,
           out string tcSebiageingdate, out string tcCashpayindate, out string tcFopayindate, DateTime tdMarketdate, out DataTable tblSettlepick)
        {
            // Every out parameter gets a value before anything can return, as C# requires.
            // tcCashpayindate and tcFopayindate stay null unless a SEBI read below finds a row,
            // while tcSebiageingdate is set on both date paths.
            tblSettlepick = new DataTable();
            tcSebiageingdate = null;
            tcCashpayindate = null;
            tcFopayindate = null;
            // lodtbl receives the main query's rows and is the table returned on success. The
            // early error exits dispose it and return null instead.
            DataTable lodtbl = new DataTable();
            // lcSql holds each statement in turn. The catch block passes its last value to the
            // error log, so the log shows the statement text assigned most recently before a
            // failure.
            string lcSql = string.Empty;
            try
            {

                // A 32-bit process on a 64-bit operating system is refused before any database
                // work. On a 32-bit operating system the first test is false, so the run continues
                // whatever the process width.
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false)
                {
                    // The message is the only detail the caller gets. The return value is null,
                    // and the finally block still disposes the connection.
                    loLdcommon.gcErrormessage = "Ageing.exe 64 bit installed on 32 bit OS.";
                    return null;
                }


                // The connection must already be open when the method is called, because nothing
                // here opens it. A closed or broken connection gives the "Connection failed."
                // message and a null return.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection failed.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;

                }
                // lchead becomes a subquery that lists the branch codes the login may see, or
                // stays empty when no branch restriction applies. lcsubHead adds an OR filter on
                // one client grouping column. It is used only together with a non-empty lchead,
                // because it is appended right after that subquery.
                string lchead = "";
                string lcsubHead = string.Empty;
                // gcBranchid must hold at least one character, since Substring(0, 1) on an empty
                // string throws and the method then ends in the catch block. Only ids that start
                // with S, apart from SBALL, are restricted. For any other id lchead stays empty
                // and the main query covers every branch.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "S" && loLdcommon.gcBranchid != "SBALL")
                {
                    // When gnSubho is 1, the branch list of the login in gaSubbranchho is used.
                    // Otherwise the single branch in gcBranchcode is the only one allowed.
                    if (loLdcommon.gnSubho == 1)
                    {
                        Int16 lnarcnt = 0;
                        // More than 75 listed branches, for a login whose gnIndividuallogin is not
                        // 1, switch from a literal list to a subquery on branch_master. That
                        // subquery joins users by firm number for the current user id and requires
                        // that user's branch_code to appear among client_master branches with
                        // status 'B'. For example, 80 entries take this path and 75 build the
                        // literal list.
                        if (loLdcommon.gaSubbranchho.Length > 75 && loLdcommon.gnIndividuallogin != 1)
                        {
                            lchead = "Select bm.branch_code from branch_master bm,users u where u.firm_number=bm.firm_number";
                            lchead = lchead + " and u.firm_number=" + loLdcommon.gcFirmnumber + " and u.user_id='" + loLdcommon.gcUserid + "'";
                            lchead += " and u.branch_code in (select distinct branch_code from Client_master where status='B')";
                        }
                        else
                        {

                            // The literal path ORs one BRANCH_CODE test per entry inside an outer
                            // bracket. For entries B1, B2 and a blank third entry, the text
                            // becomes: Select branch_code from branch_master where ((BRANCH_CODE =
                            // 'B1') or (BRANCH_CODE = 'B2')). The codes go into the SQL untrimmed
                            // and as they stand.
                            lchead = "Select branch_code from branch_master where (";

                            // The first entry is added even when it is blank. After each entry the
                            // next one is checked. If the next entry is non-blank, " or " is
                            // added. If it is blank, the bracket is closed and the loop breaks, so
                            // any entries after it are ignored. When the list has no blank entry,
                            // the last element closes the bracket in the else branch.
                            for (lnarcnt = 0; lnarcnt <= loLdcommon.gaSubbranchho.Length - 1; lnarcnt++)
                            {
                                lchead += "(BRANCH_CODE = '" + loLdcommon.gaSubbranchho[lnarcnt] + "')";
                                if (lnarcnt + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    // Only this blank test trims the value. The entry placed in
                                    // the SQL on the next pass keeps any spaces it had.
                                    if (loLdcommon.gaSubbranchho[lnarcnt + 1].Trim() != String.Empty)
                                        lchead += " or ";
                                    else
                                    {
                                        lchead += ")";
                                        break;
                                    }
                                }
                                else
                                    lchead += ")";
                            }
                        }

                        // The second filter applies when any of the seven grouping flags is 1. Its
                        // column comes from the first flag that is set, in the order family,
                        // sub-family, dealer, current dealer, team leader, introducer. When only
                        // the relationship flag is set, none of these match, so the final else
                        // applies and the column is REGION.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 ||
                            loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 ||
                            loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                        {
                            // lcsubHead starts with " and (" so that it can follow the branch
                            // subquery directly. It joins the codes from gaSubbranchcode with the
                            // same rule that a blank entry ends the list. For codes F1 and F2 with
                            // the family flag set, it reads: and (( FAMILY = 'F1') or ( FAMILY =
                            // 'F2')).
                            lnarcnt = 0;
                            lcsubHead += " and (";
                            for (lnarcnt = 0; lnarcnt <= loLdcommon.gaSubbranchcode.Length - 1; lnarcnt++)
                            {
                                if (loLdcommon.gnFamilyfilter == 1)
                                    lcsubHead += "( FAMILY = '" + loLdcommon.gaSubbranchcode[lnarcnt] + "')";
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                    lcsubHead += "( SUB_FAMILY = '" + loLdcommon.gaSubbranchcode[lnarcnt] + "')";
                                else if (loLdcommon.gnDealerfilter == 1)
                                    lcsubHead += "(SUB_BROKER = '" + loLdcommon.gaSubbranchcode[lnarcnt] + "')";
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                    lcsubHead += "(CURRENT_BROKER = '" + loLdcommon.gaSubbranchcode[lnarcnt] + "')";
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                    lcsubHead += "(TEAM_LEADER = '" + loLdcommon.gaSubbranchcode[lnarcnt] + "')";
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                    lcsubHead += "(INTRODUCER = '" + loLdcommon.gaSubbranchcode[lnarcnt] + "')";
                                else
                                    lcsubHead += "( REGION = '" + loLdcommon.gaSubbranchcode[lnarcnt] + "')";

                                // The flags do not change inside the loop, so every code in one
                                // run is compared against the same column.
                                if (lnarcnt + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[lnarcnt + 1].Trim() != String.Empty)
                                        lcsubHead += " or ";
                                    else
                                    {
                                        lcsubHead += ")";
                                        break;
                                    }
                                }
                                else
                                    lcsubHead += ")";
                            }

                        }
                    }
                    else
                    {
                        // Without gnSubho, the restriction is the login's own branch code, as a
                        // one-value subquery that quotes gcBranchcode directly.
                        lchead = "Select branch_code from branch_master where branch_code='" + loLdcommon.gcBranchcode + "'";
                    }

                }

                #region " Getting Ageing Date "
                // The boundaries are first counted back from the transaction date. The SEBI path
                // below overwrites most of them with dates read from the database, and the other
                // path keeps them. ldDate1, the day after the transaction date, is the upper limit
                // for contract dates in the main query and the lower limit for the settlement
                // pick.
                string lcAgeingdate = string.Empty;
                DateTime ldDate1 = tdTransactiondate.AddDays(1);
                // ldDate2 to ldDate7 lie tnTotaldays1 to tnTotaldays6 days before the transaction
                // date. With tnTotaldays1 of 5 and tnTotaldays2 of 30, ldDate2 is 5 days and
                // ldDate3 is 30 days before it. A negative day count moves the date forward
                // instead.
                DateTime ldDate2 = tdTransactiondate.AddDays(tnTotaldays1 * -1);
                DateTime ldDate3 = tdTransactiondate.AddDays(tnTotaldays2 * -1);
                DateTime ldDate4 = tdTransactiondate.AddDays(tnTotaldays3 * -1);
                DateTime ldDate5 = tdTransactiondate.AddDays(tnTotaldays4 * -1);
                DateTime ldDate6 = tdTransactiondate.AddDays(tnTotaldays5 * -1);
                DateTime ldDate7 = tdTransactiondate.AddDays(tnTotaldays6 * -1);
                // Each of these dates is one day after a boundary: ldDate1a pairs with ldDate2,
                // ldDate2a with ldDate3, and so on up to ldDate6a with ldDate7. With tnTotaldays2
                // of 30, ldDate2a is 29 days before the transaction date. ldDate2a is the lower
                // limit for contract dates in the main query.
                DateTime ldDate1a = tdTransactiondate.AddDays(tnTotaldays1 * -1).AddDays(1);
                DateTime ldDate2a = tdTransactiondate.AddDays(tnTotaldays2 * -1).AddDays(1);
                DateTime ldDate3a = tdTransactiondate.AddDays(tnTotaldays3 * -1).AddDays(1);
                DateTime ldDate4a = tdTransactiondate.AddDays(tnTotaldays4 * -1).AddDays(1);
                DateTime ldDate5a = tdTransactiondate.AddDays(tnTotaldays5 * -1).AddDays(1);
                DateTime ldDate6a = tdTransactiondate.AddDays(tnTotaldays6 * -1).AddDays(1);
                // ldDate8 to ldDate13 use tnTotaldays7 to tnTotaldays12. From here on the indexes
                // line up, so ldDate8a is ldDate8 plus one day and ldDate13a is ldDate13 plus one
                // day.
                DateTime ldDate8 = tdTransactiondate.AddDays(tnTotaldays7 * -1);
                DateTime ldDate9 = tdTransactiondate.AddDays(tnTotaldays8 * -1);
                DateTime ldDate10 = tdTransactiondate.AddDays(tnTotaldays9 * -1);
                DateTime ldDate11 = tdTransactiondate.AddDays(tnTotaldays10 * -1);
                DateTime ldDate12 = tdTransactiondate.AddDays(tnTotaldays11 * -1);
                DateTime ldDate13 = tdTransactiondate.AddDays(tnTotaldays12 * -1);
                DateTime ldDate8a = tdTransactiondate.AddDays(tnTotaldays7 * -1).AddDays(1);
                DateTime ldDate9a = tdTransactiondate.AddDays(tnTotaldays8 * -1).AddDays(1);
                DateTime ldDate10a = tdTransactiondate.AddDays(tnTotaldays9 * -1).AddDays(1);
                DateTime ldDate11a = tdTransactiondate.AddDays(tnTotaldays10 * -1).AddDays(1);
                DateTime ldDate12a = tdTransactiondate.AddDays(tnTotaldays11 * -1).AddDays(1);
                DateTime ldDate13a = tdTransactiondate.AddDays(tnTotaldays12 * -1).AddDays(1);
                // ldtAgeingdate holds the pay frequency read on the SEBI path. It is created on
                // both paths, so the cleanup code at each exit can dispose it either way.
                DataTable ldtAgeingdate;

                ldtAgeingdate = new DataTable();
                // With tnSebiAgeing of 1, each of the twelve boundaries is read from
                // client_master_sysoff instead of being counted back from the transaction date.
                // Any other value keeps the counted dates and skips every read in this block.
                if (tnSebiAgeing == 1)
                {
                    lcSql = string.Empty;
                    // The firm's pay frequency comes from client_master_sysoff rows with status
                    // 'B'. Only the first row returned is read.
                    lcSql = "Select pay_frequency from client_master_sysoff where status='" + "B" + "' and firm_number=" +
                                loLdcommon.gcFirmnumber + "";

                    // Every read in this method goes through loLdcommon.gcConn, the connection
                    // checked above. Each read also replaces loLdcommon.moDataadapter with a new
                    // adapter.
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnftchrc = loLdcommon.moDataadapter.Fill(ldtAgeingdate);
                    // If the firm has no status 'B' row, the run stops with a message that ends
                    // with code AY002. Before null is returned, the connection is closed, the
                    // tables made so far are disposed and tblSettlepick is set to null.
                    if (ldtAgeingdate.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Pay In Frequency not defined for firm:" + loLdcommon.gcFirmnumber +
                            ".\r\nCannot proceed !  Please define Pay In Frequency under Client Modifications->Update Frequency.\r\nAY002";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        ldtAgeingdate?.Dispose();
                        ldtAgeingdate = null;
                        lodtbl?.Dispose();
                        lodtbl = null;
                        tblSettlepick?.Dispose();
                        tblSettlepick = null;
                        return null;
                    }
                    // PAY_FREQUENCY must convert to a 16-bit integer. A null value or an
                    // out-of-range value throws and ends in the catch block. Only a frequency of 1
                    // changes the statements built below.
                    Int16 lnPayinfrequency =
                        Convert.ToInt16(ldtAgeingdate.Rows[0]["PAY_FREQUENCY"]);
                    // The pay frequency has been read, so the table is emptied. It is disposed
                    // once the main query has run.
                    ldtAgeingdate?.Clear();
                    // lodtbltemp is reused for all twelve date reads and cleared after each one,
                    // because Fill appends rows. Without the Clear, Rows[0] would still be the row
                    // from the previous read.
                    DataTable lodtbltemp = new DataTable();
                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    // For each joined row, cal_days is no_of_days from subquery a minus diff_days
                    // from subquery b, with nulls counted as 0. For example, 7 and 2 give 5.
                    // inpudt is that many days before sysdate, so it follows the server's date and
                    // not tdTransactiondate. When end_of_month is 1, rec_date moves back by the
                    // number in the first two characters of the date's text form, less one. Under
                    // a day-first session date format, that lands on the first of the month.
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    // Rows whose sckt_mkt_type is C or D use the cp_ columns, and every other type
                    // uses the mtf_ columns. The same split picks endofmonth_pwr or
                    // endofmonth_pmwr in subquery b.
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    // A pay frequency of 1 also limits subquery a to status 'B' rows. Otherwise a
                    // covers every row of the firm. Subquery b is limited to status 'B' and joined
                    // to a on firm number, so several matching rows on either side multiply the
                    // rows the read returns.
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number )" + Environment.NewLine;
                    // Only rows with inpudt on or after the transaction date are kept. rownum caps
                    // the result at tnTotaldays1 + 1 rows, for example 6 rows when tnTotaldays1 is
                    // 5. There is no ORDER BY, so Rows[0] below is whichever row Oracle returns
                    // first.
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays1 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnCTR1 = loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // When the read finds a row, its rec_date replaces the counted boundary.
                    // ldDate2 becomes rec_date, ldDate1a becomes the next day, and tcFopayindate
                    // returns ldDate2 as dd-MMM-yyyy text in the current culture. With no row, the
                    // counted date stays and tcFopayindate stays null.
                    if (lodtbltemp.Rows.Count != 0)
                    {
                        ldDate2 = Convert.ToDateTime(lodtbltemp.Rows[0]["rec_date"]);
                        ldDate1a = ldDate2.AddDays(1);
                        tcFopayindate = ldDate2.ToString("dd-MMM-yyyy");
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;


                    // The twelve statements are built from the same text and differ only in the
                    // rownum cap, taken from tnTotaldays1 to tnTotaldays12. A change to the
                    // statement text needs making in each copy to keep them alike.
                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays2 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The second read sets ldDate3, ldDate2a and tcCashpayindate. ldDate2a is the
                    // main query's lower limit for contract dates, so on the SEBI path this read
                    // decides how far back the main query reaches. For example, a rec_date 40 days
                    // back gives a lower limit 39 days back.
                    if (lodtbltemp.Rows.Count != 0)
                    {
                        ldDate3 = Convert.ToDateTime(lodtbltemp.Rows[0]["rec_date"]);
                        ldDate2a = ldDate3.AddDays(1);
                        tcCashpayindate = ldDate3.ToString("dd-MMM-yyyy");
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;


                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays3 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnCTR2 = loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The third read moves ldDate4 and ldDate3a. From here on the reads only
                    // change dates that go into tcSebiageingdate, along with their one-day-later
                    // partners.
                    if (lodtbltemp.Rows.Count != 0)
                    {
                        DataRowCollection rows = lodtbltemp.Rows;
                        ldDate4 = Convert.ToDateTime(rows[0]["rec_date"]);
                        ldDate3a = ldDate4.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;





                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays4 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The fourth read, capped at tnTotaldays4 + 1 rows, sets ldDate5 and ldDate4a.
                    if (lodtbltemp.Rows.Count != 0)
                    {
                        ldDate5 = Convert.ToDateTime(lodtbltemp.Rows[0]["rec_date"]);
                        ldDate4a = ldDate5.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;
                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays5 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnCTR3 = loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The fifth read, capped at tnTotaldays5 + 1 rows, sets ldDate6 and ldDate5a.
                    if (lodtbltemp.Rows.Count != 0)
                    {

                        DataRowCollection rows = lodtbltemp.Rows;
                        ldDate6 = Convert.ToDateTime(rows[0]["rec_date"]);
                        ldDate5a = ldDate6.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;


                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays6 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The sixth read, capped at tnTotaldays6 + 1 rows, sets ldDate7 and ldDate6a,
                    // which closes the first group of six boundaries.
                    if (lodtbltemp.Rows.Count != 0)
                    {
                        ldDate7 = Convert.ToDateTime(lodtbltemp.Rows[0]["rec_date"]);
                        ldDate6a = ldDate7.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;
                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays7 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnCTR4 = loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The seventh read, capped at tnTotaldays7 + 1 rows, sets ldDate8 and
                    // ldDate8a. Here the boundary and its partner share an index, unlike the first
                    // six reads.
                    if (lodtbltemp.Rows.Count != 0)
                    {

                        DataRowCollection rows = lodtbltemp.Rows;
                        ldDate8 = Convert.ToDateTime(rows[0]["rec_date"]);
                        ldDate8a = ldDate8.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;


                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays8 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnCTR5 = loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The eighth read, capped at tnTotaldays8 + 1 rows, sets ldDate9 and ldDate9a.
                    if (lodtbltemp.Rows.Count != 0)
                    {
                        DataRowCollection rows = lodtbltemp.Rows;
                        ldDate9 = Convert.ToDateTime(rows[0]["rec_date"]);
                        ldDate9a = ldDate9.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;


                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays9 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The ninth read, capped at tnTotaldays9 + 1 rows, sets ldDate10 and
                    // ldDate10a.
                    if (lodtbltemp.Rows.Count != 0)
                    {
                        ldDate10 = Convert.ToDateTime(lodtbltemp.Rows[0]["rec_date"]);
                        ldDate10a = ldDate10.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;
                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays10 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnCTR6 = loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The tenth read, capped at tnTotaldays10 + 1 rows, sets ldDate11 and
                    // ldDate11a.
                    if (lodtbltemp.Rows.Count != 0)
                    {
                        ldDate11 = Convert.ToDateTime(lodtbltemp.Rows[0]["rec_date"]);
                        ldDate11a = ldDate11.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;

                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays11 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnCTR7 = loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The eleventh read, capped at tnTotaldays11 + 1 rows, sets ldDate12 and
                    // ldDate12a.
                    if (lodtbltemp.Rows.Count != 0)
                    {

                        DataRowCollection rows = lodtbltemp.Rows;
                        ldDate12 = Convert.ToDateTime(rows[0]["rec_date"]);
                        ldDate12a = ldDate12.AddDays(1);
                    }
                    lodtbltemp?.Clear();
                    lcSql = string.Empty;
                    lcSql = string.Empty;
                    lcSql += "Select * from " + Environment.NewLine;
                    lcSql += "(" + Environment.NewLine;
                    lcSql += "  Select  sysdate - cal_days as inpudt,Decode(end_of_month,1,sysdate-cal_days-(Substr(sysdate-cal_days,1,2)-1),sysdate - cal_days) rec_date from " + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number ,sess_dates,sess_months,no_of_days,diff_days,(nvl(no_of_days,0) - nvl(diff_days,0)) as cal_days ,end_of_month from (" + Environment.NewLine;
                    lcSql += "  select firm_number,case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end sess_dates," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months," + Environment.NewLine;
                    lcSql += "  case when sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end no_of_days" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where  firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                    if (lnPayinfrequency == 1)
                    {
                        lcSql += "  and status='" + "B" + "'" + Environment.NewLine;
                        lcSql += "  ) a," + Environment.NewLine;
                    }
                    else
                        lcSql += "  ) a," + Environment.NewLine;
                    lcSql += "  (" + Environment.NewLine;
                    lcSql += "  select firm_number,Case When  sckt_mkt_type in('C','D') Then cp_pay_rec_date else mtf_pay_rec_date end  sess_dates1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then cp_pay_rec_date1 else mtf_pay_rec_date1 end sess_months1," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in ('C','D') Then cp_pay_rec_days else mtf_pay_rec_days end diff_days," + Environment.NewLine;
                    lcSql += "  Case When sckt_mkt_type in('C','D') Then endofmonth_pwr else endofmonth_pmwr end as end_of_month" + Environment.NewLine;
                    lcSql += "  from client_master_sysoff where status='" + "B" + "'" + Environment.NewLine;
                    lcSql += "" + Environment.NewLine;
                    lcSql += " ) b" + Environment.NewLine;
                    lcSql += " where a.firm_number=b.firm_number)" + Environment.NewLine;
                    lcSql += " Where inpudt >= To_Date(' " + tdTransactiondate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')) where 
                                rownum <= " + (tnTotaldays12 + 1).ToString() + "";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    int lnCTR8 = loLdcommon.moDataadapter.Fill(lodtbltemp);
                    // The last read sets ldDate13 and ldDate13a. lodtbltemp is not cleared after
                    // it, because it is disposed once the output string is built.
                    if (lodtbltemp.Rows.Count != 0)
                    {

                        ldDate13 = Convert.ToDateTime(lodtbltemp.Rows[0]["rec_date"]);
                        ldDate13a = ldDate13.AddDays(1);
                    }
                    lcSql = string.Empty;
                    // tcSebiageingdate lists ldDate2 to ldDate13 in order, each followed by a
                    // comma, so twelve dates give twelve commas including a trailing one.
                    // Splitting the string on commas gives an empty last item. On this path each
                    // date is the one read from the database where that read found a row, and the
                    // counted one otherwise.
                    tcSebiageingdate = ldDate2.ToString("dd-MMM-yyyy") + "," + ldDate3.ToString("dd-MMM-yyyy") +
                            "," + ldDate4.ToString("dd-MMM-yyyy") + "," + ldDate5.ToString("dd-MMM-yyyy") +
                            "," + ldDate6.ToString("dd-MMM-yyyy") + "," + ldDate7.ToString("dd-MMM-yyyy") +
                            "," + ldDate8.ToString("dd-MMM-yyyy") + "," + ldDate9.ToString("dd-MMM-yyyy") +
                            "," + ldDate10.ToString("dd-MMM-yyyy") + "," + ldDate11.ToString("dd-MMM-yyyy") +
                            "," + ldDate12.ToString("dd-MMM-yyyy") + "," + ldDate13.ToString("dd-MMM-yyyy") + ",";
                    lodtbltemp?.Dispose();
                    lodtbltemp = null;
                }
                else
                {
                    // Without SEBI ageing, the same twelve-date string is built only from the
                    // counted boundaries, and tcFopayindate and tcCashpayindate stay null.
                    tcSebiageingdate = ldDate2.ToString("dd-MMM-yyyy") + "," + ldDate3.ToString("dd-MMM-yyyy") +
                            "," + ldDate4.ToString("dd-MMM-yyyy") + "," + ldDate5.ToString("dd-MMM-yyyy") +
                            "," + ldDate6.ToString("dd-MMM-yyyy") + "," + ldDate7.ToString("dd-MMM-yyyy") +
                            "," + ldDate8.ToString("dd-MMM-yyyy") + "," + ldDate9.ToString("dd-MMM-yyyy") +
                            "," + ldDate10.ToString("dd-MMM-yyyy") + "," + ldDate11.ToString("dd-MMM-yyyy") +
                            "," + ldDate12.ToString("dd-MMM-yyyy") + "," + ldDate13.ToString("dd-MMM-yyyy") + ",";

                }
                #endregion





                // The firm's rule row for the current financial year comes from firm_mast. Only
                // FINA_YEAR is read from it here, to choose the finalisation filter.
                DataTable ldtAgeingrules;
                ldtAgeingrules = new DataTable();
                lcSql = string.Empty;
                lcSql = @" Select fina_year,pl_clt_set_rule,pl_cbt_set_rule,pl_clt_nset_rule,pl_cbt_nset_rule,pl_fin_settpick,pl_fin_pick,pl_dil_calc,pl_dil_adcharge,pl_exob_calc,pl_seg_dil,pl_seg_exp,mrgn_ver_ef,mrgn_ver_dr,
                             mrgn_ver_fop,plb_crd_dbt from firm_mast where firm_number=" + loLdcommon.gcFirmnumber + "";
                // The rule row is chosen by gcFinancialyear as quoted text, while the main query
                // filters at.fin_year by gnFinancialyear. Both fields of loLdcommon take part in
                // one run.
                lcSql = lcSql + " and financial_year='" + loLdcommon.gcFinancialyear + "'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnFirmrulesrc = loLdcommon.moDataadapter.Fill(ldtAgeingrules);
                // A missing rule row stops the run with "Firm Rules not defined for firm.". The
                // connection is closed and the tables made so far are disposed before null is
                // returned.
                if (ldtAgeingrules.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Firm Rules not defined for firm.";

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    ldtAgeingdate?.Dispose();
                    ldtAgeingdate = null;
                    lodtbl?.Dispose();
                    lodtbl = null;
                    tblSettlepick?.Dispose();
                    tblSettlepick = null;
                    ldtAgeingrules?.Dispose();
                    ldtAgeingrules = null;
                    return null;
                }
                string lcFirmrules = string.Empty;
                // FINA_YEAR values 2, 6, 7, 10 and 11 add no filter. The value 5, and every other
                // value, add " and finalisation_month=0 " after each clause of the family
                // condition. A negative or null FINA_YEAR cannot convert to UInt32 and ends in the
                // catch block.
                switch (Convert.ToUInt32(ldtAgeingrules.Rows[0]["FINA_YEAR"]))
                {
                    case 5:
                        lcFirmrules = " and finalisation_month=0 ";
                        break;
                    case 6:
                    case 10:
                    case 11:
                        lcFirmrules = "";
                        break;
                    case 2:
                        lcFirmrules = "";
                        break;
                    case 7:
                        lcFirmrules = "";
                        break;
                    default:
                        lcFirmrules = " and finalisation_month=0 ";
                        break;
                }
                // lcclientwhere and lccustodianwhere stay empty unless a restriction is requested.
                // loInlistparams collects the bind values for both IN lists. Their placeholder
                // names therefore have to differ, which the dpid and trid prefixes ensure.
                string lcclientwhere = string.Empty;
                string lccustodianwhere = string.Empty;
                List<OracleParameter> loInlistparams = new List<OracleParameter>();
                // tnEntirebranch of 0 limits settlements to the dp_id values in tcBranchcode, and
                // any other value leaves dp_id open. For tcBranchcode "'D1'|'D2'" the clause is
                // AND s.dp_id IN (:dpid0,:dpid1).
                if (tnEntirebranch == 0)
                {
                    lccustodianwhere = " AND s.dp_id IN (" + BuildAgeingInList(tcBranchcode, "dpid", loInlistparams) + ")";
                }
                // tnEntireproduct of 0 does the same for s.trader_id, using tcProductcode and the
                // trid prefix.
                if (tnEntireproduct == 0)
                {
                    lcclientwhere = " AND s.trader_id IN (" + BuildAgeingInList(tcProductcode, "trid", loInlistparams) + ")";
                }


                // The main statement has three layers. g lists service tax member numbers active
                // by ldDate1. Z sums ACCOUNT_ARTXN rows for each grouping key. The outer select
                // adds t1's per-member totals, with 0 when none match, and a Srno row number. Z
                // keeps rows of this firm and financial year that have st ST001 or ST029,
                // confirmed 'D', info_29 not 'PD' and info_413 null. Their contract dates must run
                // from ldDate2a to ldDate1, and their settlement date, or contract date when that
                // is null, must be on or before tdMarketdate.
                lcSql = string.Empty;
                // combination1 and combination2 are grouping keys built by matching nested CASE
                // chains. The first test that matches decides a one-letter prefix and its key.
                // Contract dates not before ldDate1 take a shorter chain that starts at the
                // INFO_41 test. combination1 ends with ':' and ARTXN_CHARGES2, and combination2
                // mostly with ':' and info_31. The GROUP BY repeats both CASE texts, so an edit to
                // a key has to be made in both places. With tnIgnorebounced of 0, the (0=0 or ...)
                // test passes every row.
                lcSql += "  with g as (SELECT  srv_memno from service_tax_exempted_sysoff where active_date <= '" +
                            ldDate1.ToString("dd-MMM-yyyy") + @"')                        
                            SELECT  rownum as Srno,coalesce(t1.s_value,0) s_value,coalesce(t1.s_amount,0) s_amount,Z.client_code,Z.Dp_id,Z.Dp_type,Max(Z.ACM_NAME) ACM_NAME,Z.Combination1,Z.Combination2,Z.BROK_VALUE,Z.Branch
                            ,Z.region,Z.CBT_FLAG,Z.Tamount1ypay, Z.Tamount1bpay,Z.Tbrokamount1b,Z.Tbrokamount1y,Z.Tamount2y, Z.Tamount2b,Z.Tquantity2b,Z.Tquantity2y, Z.Tbrokamount2y, Z.Tbrokamount2b,Z.Tamount3y,Z.Tamount3b,Z.Tquantity3b,Z.Tquantity3y,
                            Z.Tbrokamount3y, Z.Tbrokamount3b,Z.Tamount4y,Z.Tamount4b,Z.Tquantity4y,Z.Tquantity4b, Z.Tbrokamount4y, Z.Tbrokamount4b,Z.Tamount5y, Z.Tamount5b,Z.Tquantity5y, Z.Tquantity5b,Z.Tbrokamount5y, Z.Tbrokamount5b,Z.Tamount6y,Z.Tamount6b,Z.Tquantity6y,
                            Z.Tquantity6b,Z.Tbrokamount6y, Z.Tbrokamount6b,Z.Tamount7y, Z.Tamount7b,Z.Tquantity7y, Z.Tquantity7b,Z.Tbrokamount7y, Z.Tbrokamount7b,Z.Tamount8y,Z.Tamount8b,Z.Tquantity8y,Z.Tquantity8b,Z.Tbrokamount8y,Z.Tbrokamount8b,Z.Tamount9y,Z.Tamount9b,
                            Z.Tquantity9y,Z.tQuantity9b,Z.Tbrokamount9y, Z.Tbrokamount9b,Z.Tamount10y,Z.Tamount10b,Z.Tquantity10y, Z.Tquantity10b, Z.Tbrokamount10y, Z.Tbrokamount10b,Z.Tamount11y, Z.Tamount11b,Z.Tquantity11y, Z.Tquantity11b,Z.Tbrokamount11y, Z.Tbrokamount11b,Z.Tamount12y,
                            Z.Tamount12b,Z.Tquantity12y, Z.Tquantity12b,Z.Tbrokamount12y, Z.Tbrokamount12b,Z.Tamount13y, Z.Tamount13b, Z.Tquantity13y, Z.Tquantity13b, Z.Tbrokamount13y, Z.Tbrokamount13b, Z.Trim, Z.Introducerrefer, Z.SUB_BROKNAME  
                            ,Z.Family_name,Z.Sub_family_name,Z.Tamountinr,Z.Tbrokamountinrpay,Z.Reversedval,cast(null as varchar2(4000)) Family_condition from (SELECT  
                                CASE when At.contract_date <  to_date('" + ldDate1.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')  then case when  SY_NCM >=1 AND (ST = 'ST001')
                                    THEN
                                        CASE WHEN AT.info_31 = 'AR' THEN
                                                'A' || ':' || AT.ARTXN_CHARGES2
                                        ELSE
                                            CASE WHEN (AT.info_21 = 'Z1' or AT.info_21 = 'Z2') THEN
                                            
                                               't' || ':' || AT.ARTXN_CHARGES2
                                            ELSE
                                            CASE WHEN AT.info_32 = 'PG' OR AT.info_31 = 'ZC'   THEN
                                                'G'|| ':' || AT.ARTXN_CHARGES2
                                            ELSE
                                                    CASE WHEN AT.INFO_41='IORS'  THEN
                                                    'I' || CASE WHEN (at.trade_date =at.settlement_date and at.delivery_indicator=1 and at.expiry_date Is NULL)  then '$'||At.trader_id else at.isin_code end||':' || AT.ARTXN_CHARGES2
                                                ELSE
                                                    CASE WHEN AT.INFO_31='Z6'  THEN
                                                       'k' || ':' || AT.ARTXN_CHARGES2
                                                    ELSE
                                                    CASE WHEN At.cpm_shortname IS NULL THEN
                                                        CASE WHEN Br.region IS NULL THEN
                                                            'B' || CASE WHEN (AT.INFO_31='ZG' or AT.INFO_31='ZN') and (at.trade_date =at.settlement_date) THEN at.info_31   ELSE  At.branchcode END || ':' || AT.ARTXN_CHARGES2
                                                        ELSE
                                                            'R' || Br.region || ':' || AT.ARTXN_CHARGES2
                                                        END
                                                    ELSE
                                                        'S' || AT.BILL_NO || ':' || AT.ARTXN_CHARGES2
                                                    END
                                        END   END  END END END
                                END
                                 ELSE
                                    CASE WHEN AT.INFO_41='IORS' THEN
                                        'I' || CASE WHEN (at.trade_date =at.settlement_date and at.delivery_indicator=1 and at.expiry_date Is NULL)  then '$'||At.trader_id else at.isin_code end||':' || AT.ARTXN_CHARGES2
                                    ELSE
                                        CASE WHEN AT.INFO_31='Z6'  THEN
                                                       'k' || ':' || AT.ARTXN_CHARGES2
                                        ELSE
                                        CASE WHEN At.cpm_shortname IS NULL THEN
                                                CASE WHEN Br.region IS NULL THEN
                                                    'B' || CASE WHEN (AT.INFO_31='ZG' or AT.INFO_31='ZN') and (at.trade_date =at.settlement_date) THEN at.info_31   ELSE  At.branchcode END || ':' || AT.ARTXN_CHARGES2
                                                ELSE
                                                    'R' || Br.region || ':' || AT.ARTXN_CHARGES2
                                                END
                                        ELSE
                                            'S' || AT.BILL_NO || ':' || AT.ARTXN_CHARGES2
                                             END END END
                                END as combination1,
                                    CASE when  at.contract_date < to_date('" + ldDate1.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')  then case when SY_NCM >=1 AND (ST = 'ST001')
                                    THEN
                                        CASE WHEN AT.info_31 = 'AR' THEN
                                                'A' || ':' || AT.info_31
                                        ELSE
                                            CASE WHEN (AT.info_21 = 'Z1' or AT.info_21 = 'Z2') THEN
                                                't' || ':' || AT.info_21
                                            ELSE
                                            CASE WHEN AT.info_32 = 'PG' OR AT.info_31 = 'ZC' THEN
                                                'G'|| ':' || at.info_31
                                            ELSE
                                                    CASE WHEN AT.INFO_41='IORS'  THEN
                                                    'I'|| CASE WHEN (at.trade_date =at.settlement_date and at.delivery_indicator=1 and at.expiry_date Is NULL)  then '$'||At.trader_id else at.isin_code end||':' || at.info_31
                                                ELSE
                                                    CASE WHEN AT.INFO_31='Z6'  THEN
                                                       'k' || ':' || at.info_31 
                                                    ELSE
                                                    CASE WHEN At.cpm_shortname IS NULL THEN
                                                        CASE WHEN Br.region IS NULL THEN
                                                            'B' || CASE WHEN (info_31='ZG' or info_31='ZN') and (at.trade_date =at.settlement_date) THEN info_31   ELSE  At.branchcode END ||':'|| at.info_31
                                                        ELSE
                                                            'R' || Br.region ||':'|| at.info_31
                                                        END
                                                    ELSE
                                                        'S' || AT.BILL_NO ||':'|| at.info_31
                                                    END
                                                END    
                                            END END END
                                        END
                                  ELSE
                                    CASE WHEN AT.INFO_41='IORS'  THEN
                                      'I'|| CASE WHEN (at.trade_date =at.settlement_date and at.delivery_indicator=1 and at.expiry_date Is NULL)  then '$'||At.trader_id else at.isin_code end||':' || at.info_31
                                    ELSE
                                        CASE WHEN AT.INFO_41='Z6'  THEN
                                                       'k' || ':' ||at.info_31
                                        ELSE
                                        CASE WHEN At.cpm_shortname IS NULL THEN
                                                CASE WHEN Br.region IS NULL THEN
                                                    'B' || CASE WHEN (info_31='ZG' or info_31='ZN') and (at.trade_date =at.settlement_date) THEN info_31   ELSE  At.branchcode END ||':'|| at.info_31
                                                ELSE
                                                    'R' || Br.region ||':'|| at.info_31
                                                END
                                        ELSE
                                            'S' || AT.BILL_NO ||':'|| at.info_31
                                        END  END 
                                  END as combination2,
                            SY_BROK_VALUE AS BROK_VALUE,Branch, Region,CD.CBT_FLAG as CBT_FLAG
                                    ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YE' and (AT.BILLNOE =0  or AT.BILLNOE IS NULL)  then y.pos else yPay end,0)) Tamount1yPay
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YE' and (AT.BILLNOE =0  or AT.BILLNOE IS NULL) then b.pos else bPay end,0)) Tamount1bPay
                            ,SUM(nvl(BRKYPAY,0))Tbrokamount1b
                            ,SUM(nvl(BRKBPAY,0) )Tbrokamount1y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YE' and (AT.BILLNOE =0  or AT.BILLNOE IS NULL) then y.pos else yPay end,0)) Tamount2y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YE' and (AT.BILLNOE =0  or AT.BILLNOE IS NULL) then b.pos else bPay end,0)) Tamount2b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YE' and (AT.BILLNOE =0  or AT.BILLNOE IS NULL) then y.qty else yqpaydeliryselldel end,0)) Tquantity2y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  q.qty<0  AND AT.INFO_31='YE' and (AT.BILLNOE =0  or AT.BILLNOE IS NULL)  then q.qty else qpaydeliryselldel end,0)) Tquantity2b
                            ,SUM(nvl(BRKBPAY,0)) Tbrokamount2b
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount2y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YD' then y.pos else yPay end,0))Tamount3y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YD' then b.pos else bPay end,0)) Tamount3b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='YD' then b.qty else qpay end,0)) Tquantity3b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YD' then y.qty else ypay end,0)) Tquantity3y
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount3y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount3b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YC' then y.pos else yPay end,0)) Tamount4y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YC' then b.pos else bPay end,0)) Tamount4b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YC' then y.qty else ypay  end,0)) Tquantity4y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='YC' then b.qty else qpay end,0)) Tquantity4b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount4y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount4b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YB' then y.pos else yPay end,0)) Tamount5y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YB' then b.pos else bPay end,0)) Tamount5b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YB' then y.qty else ypay end,0)) Tquantity5y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='YB' then b.qty else qpay end,0)) Tquantity5b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount5y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount5b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YA' then y.pos else yPay end,0)) Tamount6y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YA' then b.pos else bPay end,0)) Tamount6b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YA' then y.qty else ypay end,0)) Tquantity6y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='YA' then b.qty else qpay end,0)) Tquantity6b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount6y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount6b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='Z1'  then y.pos else yPay end,0)) Tamount7y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='Z1'  then b.pos else bPay end,0)) Tamount7b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='Z1'  then y.qty else ypay end,0)) Tquantity7y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='Z1'  then b.qty else qpay end,0)) Tquantity7b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount7y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount7b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='Z2'  then y.pos else yPay end,0)) Tamount8y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='Z2' then b.pos else bPay end,0)) Tamount8b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='Z2' then y.qty else ypay end,0)) Tquantity8y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='Z2' then b.qty else qpay end,0)) Tquantity8b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount8y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount8b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YH' then y.pos else yPay end,0)) Tamount9y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YH' then b.pos else bPay end,0)) Tamount9b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YH' then y.qty else ypay end,0)) Tquantity9y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='YH' then b.qty else qpay end,0)) Tquantity9b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount9y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount9b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YJ' then y.pos else yPay end,0)) Tamount10y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YJ' then b.pos else bPay end,0)) Tamount10b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YJ' then y.qty else ypay end,0)) Tquantity10y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='YJ' then b.qty else qpay end,0)) Tquantity10b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount10y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount10b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YK' then y.pos else yPay end,0)) Tamount11y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YK' then b.pos else bpay end,0)) Tamount11b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YK' then y.qty else ypay end,0)) Tquantity11y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='YK' then b.qty else qpay end,0)) Tquantity11b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount11y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount11b
                                ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31='YL' then y.pos else yPay end,0)) Tamount12y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31='YL' then b.pos else bPay end,0)) Tamount12b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31='YL' then y.qty else ypay end,0)) Tquantity12y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31='YL' then b.qty else qpay end,0)) Tquantity12b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount12y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount12b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.pos >0 AND AT.INFO_31 not in ('YL','YK','YJ','YH','YA','YB','YC','YD','YE','Z1','Z2') then y.pos else yPay end,0)) Tamount13y
                            , SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.pos<0  AND AT.INFO_31 not in  ('YL','YK','YJ','YH','YA','YB','YC','YD','YE','Z1','Z2') then b.pos else bPay end,0)) Tamount13b
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  y.qty >0 AND AT.INFO_31 not in ('YL','YK','YJ','YH','YA','YB','YC','YD','YE','Z1','Z2') then y.qty else ypay end,0)) Tquantity13y
                            ,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' and  b.qty<0  AND AT.INFO_31 not in  ('YL','YK','YJ','YH','YA','YB','YC','YD','YE','Z1','Z2') then b.qty else qpay end,0)) Tquantity13b
                            , SUM(nvl(BRKBPAY,0)) Tbrokamount13y
                            , SUM(nvl(BRKYPAY,0)) Tbrokamount13b
                            ,ST.SERVICE_TAX_MEMBER as Trim
                            ,MCM_GRP_REFER Introducerrefer, at.SUB_BROKNAME  
                            ,AT.FAMILY_NAME AS Family_name,AT.SUB_FAMILY_NAME AS Sub_family_name,
                             sUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N' AND NVL(s_unsetflag,'A') = 'A' THEN
                            CASE WHEN nvl(ACM_NAME,ACM) LIKE '%CDBT002%' AND ( SY_MKTTYPE='C' ) or (at.ncmfODInr=1 and SY_MKTTYPE in('C','D'))then
                                Artxn_net_inr 
                            ELSE
                                Artxn_net_inr END
                            ELSE
                                Artxn_net_inr 
                            END,0)) Tamountinr,SUM(nvl(CASE WHEN nvl(pl_bill_flag,'A') <> 'N'  AND NVL(s_unsetflag,'A') = 'A' THEN
                            CASE WHEN nvl(ACM_NAME,ACM) LIKE '%CDBT002%' AND ( SY_MKTTYPE='C' ) or (at.ncmfODInr=1 and SY_MKTTYPE in('C','D')) then
                                Artxn_net_inr 
                            ELSE
                                Artxn_net_inr END
                            ELSE
                                0
                            END   ,0)) Tbrokamountinrpay, nvl(NI_FIN_SETTLE_PAYMENT,0)    Reversedval               
                            FROM ACCOUNT_ARTXN AT
                            LEFT OUTER JOIN sett_mst S ON AT.firm_number=S.firm_number And AT.SETT_NO=S.SETT_NO AND AT.SETT_TYPE=S.SETT_TYPE 
                            LEFT OUTER JOIN TAMOUNTY Y ON AT.firm_number= Y.firm_number ANd AT.RELATIVE_DOC_REF = Y.DOCUMENT_reference AND at.document_reference = Y.RELATIVE_REFERENCE AND As_Cbt_flag = 'CM' AND at.info_29 <> 'PD' and at.info_413 IS NULL
                            LEFT OUTER JOIN TAMOUNTB B ON at.firm_number= B.firm_number AND at.RELATIVE_DOC_REF = B.DOCUMENT_reference AND at.document_reference = B.RELATIVE_REFERENCE  AND Bs_Cbt_flag = 'CM' AND at.info_29 <> 'PD' and at.info_413 IS NULL
                            LEFT OUTER JOIN TAMOUNT T  on at.firm_number= T.firm_number and AT.document_reference = T.RELATIVE_REFERENCE   and at.info_29 <> 'PD' and at.info_413 IS NULL
                            LEFT OUTER JOIN TQuantityY q ON at.firm_number= q.firm_number AND at.RELATIVE_DOC_REF = q.DOCUMENT_reference AND at.document_reference = q.RELATIVE_REFERENCE  AND Qs_Cbt_flag = 'CM' AND at.info_29 <> 'PD' and at.info_413 IS NULL
                            LEFT OUTER JOIN TQuantityB qry ON at.firm_number= qry.firm_number AND at.RELATIVE_DOC_REF = qry.DOCUMENT_reference AND at.document_reference = qry.RELATIVE_REFERENCE and Qs_Cbt_flag = 'CM' AND at.info_29 <> 'PD' and at.info_413 IS NULL
                            LEFT OUTER JOIN TQuantity TQ ON at.firm_number= TQ.firm_number AND at.RELATIVE_DOC_REF = TQ.DOCUMENT_reference AND at.document_reference = TQ.RELATIVE_REFERENCE and at.info_29 <> 'PD' and at.info_413 IS NULL
                            LEFT OUTER JOIN CASHDEL CD ON at.firm_number = CD.firm_number AND at.document_reference = CD.document_reference AND CD.s_no = 1 and at.info_29 <> 'PD' and at.info_413 IS NULL
                            LEFT OUTER JOIN g ON at.BROKERAGE_BRANCH = g.srv_memno 
                            Left outer join BRK_Y BRK on at.firm_number = brk.firm_number and BRK.document_reference = AT.document_reference
                            WHERE st in ('ST001','ST029') and  info_29<>'PD' and at.confirmed='D' and at.info_413 IS NULL
                            and at.firm_number=" + loLdcommon.gcFirmnumber + @"
                            and (" + tnIgnorebounced.ToString() + @"=0 or nvl(at.bounced_flag,'N')<>'Y')
                            and at.fin_year=" + loLdcommon.gnFinancialyear.ToString() + @"
                            " + lccustodianwhere + @"
                            " + lcclientwhere + @"
                            " + (lchead != "" ? " and at.branchcode in (" + lchead + ")" + lcsubHead : "") + @"
                            AND NVL(SCRIP_AMC_FLAG,'XX') = 'N'
                            and NVL(at.ckt_cbt_flag,'N')<>CASE WHEN NVL(CD.CBT_FLAG,'Y') ='Y' THEN 'CK' ELSE Case WHEN NVL(CD.CBT_FLAG,'V')='V' THEN '' ELSE 'CT' END END
                            AND nvl(i_flag,'B') <>'Z'
                            AND ARTXN_BROK_FLAG IN('A','C')
                            and contract_date >= to_date('" + ldDate2a.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')
                            and contract_date <=  to_date('" + ldDate1.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')                            
                            and nvl(at.settlement_date,at.contract_date) <= to_date('" + tdMarketdate.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')
                            GROUP BY CASE WHEN at.contract_date <  to_date('" + ldDate1.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')  then case when SY_NCM >=1 AND (ST = 'ST001')
            THEN
            CASE WHEN AT.info_31 = 'AR' THEN
            'A' || ':' || AT.ARTXN_CHARGES2
            ELSE
            CASE WHEN (AT.info_21 = 'Z1' or AT.info_21 = 'Z2') THEN
                'T' || ':' || AT.ARTXN_CHARGES2
            ELSE
            CASE WHEN AT.info_32 = 'PG' OR AT.info_31 = 'ZC'   THEN
            'G'|| ':' || AT.ARTXN_CHARGES2
            ELSE
             CASE WHEN AT.INFO_41='IORS'  THEN
              'I' || CASE WHEN (at.trade_date =at.settlement_date and at.delivery_indicator=1 and at.expiry_date Is NULL)  then '$'||At.trader_id else at.isin_code end||':' || AT.ARTXN_CHARGES2
            ELSE
              CASE WHEN AT.INFO_31='Z6'  THEN
                   'K' || ':' || AT.ARTXN_CHARGES2 
            ELSE
            CASE WHEN At.cpm_shortname IS NULL THEN
            CASE WHEN Br.region IS NULL THEN 
            'B' || CASE WHEN (AT.INFO_31='ZG' or AT.INFO_31='ZN') and (at.trade_date =at.settlement_date) THEN at.info_31   ELSE  At.branchcode END || ':' || AT.ARTXN_CHARGES2
            ELSE
            'R' || Br.region || ':' || AT.ARTXN_CHARGES2
            END
            ELSE
            'S' || AT.BILL_NO || ':' || AT.ARTXN_CHARGES2
            END
            END
            END   END  END END END
            END
            ELSE
            CASE WHEN AT.INFO_41='IORS' THEN
            'I'|| CASE WHEN (at.trade_date =at.settlement_date and at.delivery_indicator=1 and at.expiry_date Is NULL)  then '$'||At.trader_id else at.isin_code end||':' || AT.ARTXN_CHARGES2
            ELSE
            CASE WHEN AT.INFO_31='Z6'  THEN
                   'K' || ':' || AT.ARTXN_CHARGES2     
            ELSE
            CASE WHEN At.cpm_shortname IS NULL THEN
            CASE WHEN Br.region IS NULL THEN 
            'B' || CASE WHEN (AT.INFO_31='ZG' or AT.INFO_31='ZN') and (at.trade_date =at.settlement_date) THEN at.info_31   ELSE  At.branchcode END || ':' || AT.ARTXN_CHARGES2
            ELSE
            'R' || Br.region || ':' || AT.ARTXN_CHARGES2
            END
            ELSE
            'S' || AT.BILL_NO || ':' || AT.ARTXN_CHARGES2
            END   END  END
            END   END,
            CASE when at.contract_date < to_date('" + ldDate1.ToString("dd-MMM-yyyy") + @"','dd-MON-yyyy')  then case when SY_NCM >=1 AND (ST = 'ST001')
            THEN
            CASE WHEN AT.info_31 = 'AR' THEN
            'A' || ':' || AT.info_31
            ELSE
            CASE WHEN (AT.info_21 = 'Z1' or AT.info_21 = 'Z2') THEN
                't' || ':' ||AT.info_21
            ELSE
            CASE WHEN AT.info_32 = 'PG' OR AT.info_31 = 'ZC' THEN
            'G'|| ':' || at.info_31
            ELSE
            CASE WHEN AT.INFO_41='IORS' THEN
            'I'|| CASE WHEN (at.trade_date =at.settlement_date and at.delivery_indicator=1 and at.expiry_date Is NULL)  then '$'||At.trader_id else at.isin_code end||':' || at.info_31
            ELSE
                CASE WHEN AT.INFO_31='Z6'  THEN
                   'K' || ':' ||  at.info_31      
                ELSE
            CASE WHEN At.cpm_shortname IS NULL THEN
            CASE WHEN Br.region IS NULL THEN 
            'B' || CASE WHEN (info_31='ZG' or info_31='ZN') and (at.trade_date =at.settlement_date) THEN info_31   ELSE  At.branchcode END ||':'|| at.info_31
            ELSE
            'R' || Br.region ||':'|| at.info_31
            END
            ELSE
            'S' || AT.BILL_NO ||':'|| at.info_31
            END
            END END END
            END
            ELSE
            CASE WHEN AT.INFO_41='IORS' THEN
            'I'|| CASE WHEN (at.trade_date =at.settlement_date and at.delivery_indicator=1 and at.expiry_date Is NULL)  then '$'||At.trader_id else at.isin_code end||':' || at.info_31
            ELSE
                CASE WHEN AT.INFO_41='Z6'  THEN
                   'k' || ':' ||  at.info_31   
                ELSE
            CASE WHEN At.cpm_shortname IS NULL THEN
            CASE WHEN Br.region IS NULL THEN 
            'B' || CASE WHEN (info_31='ZG' or info_31='ZN') and (at.trade_date =at.settlement_date) THEN info_31   ELSE  At.branchcode END ||':'|| at.info_31
            ELSE
            'R' || Br.region ||':'|| at.info_31
            END
            ELSE
            'S' || AT.BILL_NO ||':'|| at.info_31
            END  END END
            END     
            END,  SY_BROK_VALUE, Branch, Region,CBT_FLAG,MCM_GRP_REFER,at.SUB_BROKNAME,AT.FAMILY_NAME,AT.SUB_FAMILY_NAME
            ,ST.SERVICE_TAX_MEMBER,NI_FIN_SETTLE_PAYMENT
            ) Z 
            left outer join (Select sum(coalesce(citational_üserid,0)) s_amount,Sum(coalesce(citational_refer,0)) s_value,Srv_memno,Min(effective_from) ,Max(effective_to) from customization.service_tax_memberwise group by srv_memno
            ) t1 on Z.combination1= t1.srv_memno
            Group by Z.client_code,Z.Dp_id,Z.Dp_type,Z.Combination1,Z.Combination2,Z.BROK_VALUE,Z.Branch
            ,Z.region,Z.CBT_FLAG,Tamount1ypay,Tamount1bPay,Tbrokamount1b,Tbrokamount1y,Tamount2y,Tamount2b,Tquantity2b,Tquantity2y,Tbrokamount2y,Tbrokamount2b,Tamount3y,Tamount3b,Tquantity3b,Tquantity3y,Tbrokamount3y,Tbrokamount3b,
            Tamount4y,Tamount4b,Tquantity4b,Tquantity4y,Tbrokamount4y,Tbrokamount4b,Tamount5y,Tamount5b,Tquantity5y,Tquantity5b,Tbrokamount5y,Tbrokamount5b,
            Tamount6y,Tamount6b,Tquantity6y,Tquantity6b,Tbrokamount6y,Tbrokamount6b,Tamount7y,Tamount7b,Tquantity7y,Tquantity7b,Tbrokamount7y,Tbrokamount7b,
            Tamount8y,Tamount8b,Tquantity8y,Tquantity8b,Tbrokamount8y,Tbrokamount8b,Tamount9y,Tamount9b,tQuantity9y,tQuantity9b,Tbrokamount9y,Tbrokamount9b,
            Tamount10y,Tamount10b,Tquantity10y,tQuantity10b,Tbrokamount10y,Tbrokamount10b,Tamount11y,Tamount11b,Tquantity11y,tQuantity11b,Tbrokamount11y,Tbrokamount11b,
            Tamount12y,Tamount12b,Tquantity12y,tQuantity12b,Tbrokamount12y,Tbrokamount12b,Tamount13y,Tamount13b,Tquantity13y,tQuantity13b,Tbrokamount13y,Tbrokamount13b,Trim
            ,Introducerrefer,SUB_BROKNAME,Family_Name,Sub_Family_Name,Tamountinr,Tbrokamountinrpay,Reversedval
            ORDER BY Family_Name";
                // The IN-list placeholders are matched by name, so BindByName must be set. With
                // the provider's default positional binding, the values would be applied in
                // placeholder order instead.
                OracleDataAdapter loAgeingadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loAgeingadapter.SelectCommand.BindByName = true;
                foreach (OracleParameter loInparam in loInlistparams)
                {
                    loAgeingadapter.SelectCommand.Parameters.Add(loInparam);
                }
                // The adapter is also stored on loLdcommon, so the finally block disposes it even
                // if Fill throws.
                loLdcommon.moDataadapter = loAgeingadapter;
                // Each resulting row holds thirteen amount and quantity pairs with y and b sides.
                // Pairs one to twelve each test one info_31 tag, and the thirteenth takes every
                // tag not listed. A sum uses the joined position or quantity when pl_bill_flag
                // (null read as 'A') is not 'N', the tag matches and the value has the right sign:
                // positive for y, negative for b. Otherwise it sums the row's pay column, with
                // nulls counted as 0. Family_condition arrives as a null text column for the loop
                // below to fill.
                int lnCusagingrc = loLdcommon.moDataadapter.Fill(lodtbl);

                // tblSettlepick lists the firm's settlements whose pay-in date is on or after
                // ldDate1, the day after the transaction date. It goes back to the caller through
                // the out parameter and replaces the empty table created at the start.
                tblSettlepick = new DataTable();
                lcSql = string.Empty;
                lcSql += "Select s.sett_no,s.sett_type,s.pay_in_date,s.pay_out_date from sett_mst s" + Environment.NewLine;
                lcSql += " where s.firm_number=" + loLdcommon.gcFirmnumber + Environment.NewLine;
                lcSql += " and s.pay_in_date >= to_date('" + ldDate1.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnSettlepickrc = loLdcommon.moDataadapter.Fill(tblSettlepick);

                // The loop writes each family's condition onto its last row. For rows (FamA, BR1,
                // R1), (FamA, BR2, R1) and (FamB, BR3, R2), with no firm rule text, row 1 gets "
                // family_name='FamA' and branch_code is not null or branch_code='BR1' and
                // region='R1' or branch_code='BR2' and region='R1'". Row 2 gets the FamB text with
                // BR3. Row 0 keeps null.
                string lcFamily = string.Empty;
                string lcFamilycondition = string.Empty;
                int lnRow = 0;
                for (lnRow = 0; lnRow <= lodtbl.Rows.Count - 1; lnRow++)
                {
                    // Rows with an empty or null Combination1 are skipped. They neither start a
                    // family nor add a branch clause.
                    if (!string.IsNullOrEmpty(Convert.ToString(lodtbl.Rows[lnRow]["Combination1"])))
                    {
                        // A change of family name writes the finished condition onto the row just
                        // before the current one, then starts the next family's text. Rows of one
                        // family must therefore be next to each other, which the main query's
                        // ORDER BY Family_Name provides.
                        if (lcFamily != Convert.ToString(lodtbl.Rows[lnRow]["Family_name"]))
                        {
                            if (!string.IsNullOrEmpty(lcFamily))
                            {
                                // lnRow - 1 is at least 0 here, since lcFamily is non-empty only
                                // after an earlier row has been handled.
                                lodtbl.Rows[lnRow - 1]["Family_condition"] = lcFamilycondition;
                            }
                            lcFamily = Convert.ToString(lodtbl.Rows[lnRow]["Family_name"]);
                            // The condition starts with the family test and a non-null branch
                            // test, each followed by the firm rule text. One OR clause is then
                            // added for each branch row of the family.
                            lcFamilycondition = " family_name='" + Convert.ToString(lodtbl.Rows[lnRow]["Family_name"]) + "'" + lcFirmrules;
                            lcFamilycondition = lcFamilycondition + " and branch_code is not null" + lcFirmrules;
                        }
                        // AND binds tighter than OR in SQL, so each added clause stands as its own
                        // alternative. Branch is trimmed, while region and family name go in as
                        // read.
                        lcFamilycondition = lcFamilycondition + " or branch_code='" + Convert.ToString(lodtbl.Rows[lnRow]["Branch"]).Trim() +
                                            "' and region='" + Convert.ToString(lodtbl.Rows[lnRow]["region"]) + "'" + lcFirmrules;
                    }
                }
                // After the loop, lnRow equals Rows.Count, so lnRow - 1 is the last row, which
                // receives the last family's condition. Rows whose family name reads as empty, as
                // null names do, get no condition written, because both writes need non-empty
                // text. Oracle's ascending order puts such rows last.
                if (!string.IsNullOrEmpty(lcFamily))
                {
                    lodtbl.Rows[lnRow - 1]["Family_condition"] = lcFamilycondition;
                }

                // On success, gcErrormessage carries the row count, for example "No of Entries
                // retrieved :42". Callers therefore tell success from failure by the null return,
                // not by an empty message.
                loLdcommon.gcErrormessage = "No of Entries retrieved :" + lodtbl.Rows.Count.ToString();
                // The connection is closed here, and the finally block then disposes it.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                lcSql = null;
                ldtAgeingdate?.Dispose();
                ldtAgeingdate = null;
                ldtAgeingrules?.Dispose();
                ldtAgeingrules = null;
                // The returned table passes to the caller. The helper tables are disposed before
                // the return.
                return lodtbl;
            }
            catch (Exception e)
            {
                // Any exception in the steps above lands here. The text after "Line:" in the stack
                // trace, skipping one further character, is kept as the line reference, so
                // "...Line: 120" gives "120". A trace without that text, or with it at the very
                // start, leaves the reference empty.
                string lcPassString = string.Empty;
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @"Line:"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"Line:").Index > 0)
                    {
                        lcPassString =
                                    e.StackTrace.Substring(
                                        System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"Line:").Index + 6);
                    }
                }
                // The message has three labelled lines: the exception text, the method name
                // (labelled File Name, so it reads CuspaAgeing), and the line reference.
                loLdcommon.gcErrormessage = "Error Description :" + e.Message + Environment.NewLine +
                                             "File Name :" + MethodBase.GetCurrentMethod().Name +
                                            Environment.NewLine + "Line No :" + lcPassString;
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The error is logged under code AY001 with the stack trace, the message, the
                // firm, the user id joined directly to the login IP address, and lcSql, the
                // statement text assigned most recently before the failure.
                loLdcommon.WriteToErrorLog("AY001",
                                                            e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,
                                                            loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);
                // Null signals the failure. The out parameters keep whatever values they had
                // reached, and tblSettlepick is not disposed on this path.
                return null;
            }
            finally
            {
                // The finally block runs on every return path, including the early ones. It
                // disposes both the adapter and the caller's connection, then clears the
                // references. loLdcommon.gcConn is null afterwards, so the same object needs a new
                // connection before it can run another query.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;
            }

        }

        /// <summary>
        /// Turns a pipe-separated code list into named bind parameters, adds them to toParams and
        /// returns the placeholder text for an IN list. For tcValues "'A1'|B2" with prefix "dpid",
        /// it adds dpid0 = A1 and dpid1 = B2 and returns ":dpid0,:dpid1".
        /// </summary>
        private static string BuildAgeingInList(string tcValues, string tcPrefix, List<OracleParameter> toParams)
        {
            // A null list is treated as empty. Splitting an empty string gives one empty item, so
            // it still yields one placeholder bound to an empty string.
            string[] laValues = (tcValues ?? string.Empty).Split('|');
            string[] laNames = new string[laValues.Length];
            for (int lnIdx = 0; lnIdx < laValues.Length; lnIdx++)
            {
                string lcValue = laValues[lnIdx].Trim();
                // Values wrapped in single quotes, as they would be in literal SQL, are unwrapped
                // and their doubled quotes undone, because the value now travels as a parameter.
                // 'AB''C' is bound as AB'C. A lone quote has length 1 and is bound as it stands.
                if (lcValue.Length >= 2 && lcValue.StartsWith("'") && lcValue.EndsWith("'"))
                {
                    lcValue = lcValue.Substring(1, lcValue.Length - 2).Replace("''", "'");
                }
                // Names are the prefix plus the position: dpid0, dpid1 and so on. The colon marks
                // the placeholder in the SQL text, while the parameter object itself is named
                // without it.
                string lcName = tcPrefix + lnIdx.ToString();
                laNames[lnIdx] = ":" + lcName;
                toParams.Add(new OracleParameter(lcName, lcValue));
            }
            // For three values with the trid prefix, the result is ":trid0,:trid1,:trid2", ready
            // to go inside IN (...).
            return string.Join(",", laNames);
        }
    }
}
