/*
 * Builds a per-client interest table from span master data in an Oracle database and, in one
 * selection mode, writes each client's premium figure into a balance table over a second
 * connection. Spaninterestcalculation first checks the shared connection and the process bitness.
 * It then refuses to run while any day in the requested range still has unfinished span rows, and
 * after that assembles branch and client filters into one large nested SELECT. The result is
 * filled through loLdcommon's adapter and connection, which are shared state the caller must open
 * beforehand. Each failure path sets or extends loLdcommon.gcErrormessage and returns null.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using Oracle.ManagedDataAccess.Client;

namespace dalvezo
{
	public partial class rel
	{
        /// <summary>
        /// Returns the filled table on success, or null with the reason left in
        /// loLdcommon.gcErrormessage, so callers must test for null before reading rows. The
        /// parameters that shape the work are the date range, client filter, charge threshold,
        /// selection mode, the second connection's credentials and tcServicestate. loLdcommon
        /// supplies the open connection, firm number, branch identity and filter switches. The
        /// method closes the shared connection on its exit paths, so a caller that reuses it has to
        /// reopen it.
        /// </summary>
        public DataTable Spaninterestcalculation(DateTime tdStartdate, DateTime tdEnddate, Ldcommon.ldclasslibrary loLdcommon, int tnDatasessionid, int tnCreditInterest, int tnExcludefo, int tnSetoff, string tcExchangecode, int tnIncludemargin, double tnChargeabove, int tnAngleselection, string tcRakshaksqlsource, string tcRakshaksqluser, string tcRakshaksqlpassword, bool tlBranchmodule, string tcClientfilter, string tcCgstoffsetaccount, string tcSgstoffsetaccount, string tcIgstoffsetaccount, string tcUgstoffsetaccount, int tnApplygst, string tcServicestate)
        {
            // Holds the most recent SQL text. The outer catch passes it to the error log, so it
            // starts as an empty string rather than null for failures that happen before any query
            // is built.
            string lcSqlstatement = string.Empty;
            // Declared before the try blocks and left null until BeginTransaction runs. Because of
            // this, the rollback in both inner catch handlers only runs once a transaction
            // actually exists.
            OracleTransaction lotrans = null;
            DataTable ldbResultableone;           
            int lnCount;
            DataTable ldbSpantable;
            int lnSpanvar;
            string lcRakshakconstr;
            string lcSubbranchhofilter;
            int lnSubbr;
            string lcSubbranchfilter;
            // Parallel arrays built from the result rows. The i-th amount belongs to the i-th
            // client code, and both are bound as Oracle array parameters in the batched updates
            // further down.
            double[] ladblspaninterestamount;
            string[] lca7scode;
            try
            {                         
                // Created up front so the main Fill adds rows into an empty table that already
                // exists even if later steps fail.
                ldbResultableone = new DataTable();

                // The method never opens loLdcommon.gcConn explicitly. Nothing is attempted unless
                // the caller has already opened it, and this exit leaves the connection untouched.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Not Connected!";
                    return null;
                }
                // Only the combination of a 64-bit operating system and a 32-bit process is
                // rejected. A 64-bit process, or a 32-bit process on a 32-bit system, continues.
                // The connection is closed before returning so the caller is not left holding it
                // open.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {//Try accessing via 32 bit application
                    loLdcommon.gcErrormessage = "Rakshak cannot continue with x64 Operating System!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Guards against working on a partly imported range. Any span master row for this
                // firm between the two dates whose result_flag is still 'N' blocks the whole
                // calculation. Grouping on the truncated date lists each unfinished day once,
                // however many rows it has. Both dates are written into the SQL text using the
                // dd-MMM-yyyy .NET format.
                DataTable ldbCheckincompleteexistingspan = new DataTable();
                lcSqlstatement = "SELECT TRUNC(ital_spandate) AS spandate";
                lcSqlstatement = lcSqlstatement + "       FROM ital_spanmaster ";
                lcSqlstatement = lcSqlstatement + "      WHERE result_flag   = 'N' ";
                lcSqlstatement = lcSqlstatement + "        AND ital_spandate >=TO_TIMESTAMP('" + tdStartdate.ToString("dd-MMM-yyyy") + "','DD/MM/YYYY') AND ital_spandate <=TO_TIMESTAMP('" + tdEnddate.ToString("dd-MMM-yyyy") + "','DD/MM/YYYY') ";
                lcSqlstatement = lcSqlstatement + "        AND firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                lcSqlstatement = lcSqlstatement + "   GROUP BY trunc(ital_spandate) ";

                // The adapter is stored in the shared loLdcommon.moDataadapter field. Each query
                // in this method overwrites it, so afterwards it refers to whichever query ran
                // last.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ldbCheckincompleteexistingspan);

                // Each unfinished day is appended followed by " ,", so two days give text of the
                // form "day1 ,day2 ," with a trailing separator. That text is joined directly onto
                // the end of the message.
                if (ldbCheckincompleteexistingspan.Rows.Count > 0)
                {
                    string lcSpandates = string.Empty;
                    for (int i = 0; i <= ldbCheckincompleteexistingspan.Rows.Count - 1; i++)
                    {
                        // Convert.ToDateTime on the TRUNC result gives midnight of that day. The
                        // format then prints only the day, the abbreviated month and the year.
                        lcSpandates = lcSpandates + Convert.ToDateTime(ldbCheckincompleteexistingspan.Rows[i]["spandate"]).ToString("dd-MMM-yyyy") + " ,";
                    }
                    loLdcommon.gcErrormessage = "Previous days span data is not completed! Kindly run import spanvalid for the below days..." + lcSpandates;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Both filters start empty. Users outside the branch rules below therefore add
                // nothing to the WHERE clause.
                lcSubbranchhofilter = string.Empty;
                lcSubbranchfilter = string.Empty;

                // Branch scoping applies only when gcBranchid starts with "H" and is not exactly
                // "HO". Every other branch id, including "HO" itself, sees all branches. An empty
                // gcBranchid makes Substring throw, which ends in the outer catch and a null
                // return.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H" && loLdcommon.gcBranchid != "HO")
                {
                    // With gnSubho equal to 1, the branch list comes from the gaSubbranchho array.
                    // Any other value restricts the query to the single gcBranchcode instead.
                    if (loLdcommon.gnSubho == 1)
                    {
                        // The OR list is built one code at a time. Each code adds a comparison,
                        // then the loop looks ahead: it adds OR only if a next element exists and
                        // is not blank, otherwise it closes the bracket and stops. For
                        // {"B1","B2",""} the result is " AND ( dl_branchcode = 'B1' OR
                        // dl_branchcode = 'B2' )", and entries after the first blank one are
                        // ignored.
                        lcSubbranchhofilter = " AND (";
                        for (lnCount = 0; lnCount <= loLdcommon.gaSubbranchho.Length - 1; lnCount++)
                        {
                            lcSubbranchhofilter = lcSubbranchhofilter + " dl_branchcode = '" + loLdcommon.gaSubbranchho[lnCount] + "'";
                            if (lnCount + 1 <= loLdcommon.gaSubbranchho.Length - 1 && loLdcommon.gaSubbranchho[lnCount + 1].Trim() != string.Empty)
                            {
                                lcSubbranchhofilter += " OR ";
                            }
                            else
                            {
                                lcSubbranchhofilter += " )";
                                break;
                            }
                        }

                        // A second, optional filter over gaSubbranchcode is added when any of the
                        // eight hierarchy switches equals 1. It joins its codes with the same
                        // look-ahead rule as the branch list, so a blank entry ends it in the same
                        // way.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                        {
                            lcSubbranchfilter += " AND (";
                            for (lnCount = 0; lnCount <= loLdcommon.gaSubbranchcode.Length - 1; lnCount++)
                            {
                                // A single column is used for the whole list, chosen by the first
                                // switch set in this order: family, subfamily, dealer, current
                                // dealer, cross dealer, team leader, introducer. The relationship
                                // column is used when none of these is set. With both the family
                                // and dealer switches on, for example, only cm_family_code is
                                // tested for every code.
                                if (loLdcommon.gnFamilyfilter == 1)
                                {
                                    lcSubbranchfilter = lcSubbranchfilter + " cm_family_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                }
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    lcSubbranchfilter = lcSubbranchfilter + " cm_subfamily_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                }
                                else if (loLdcommon.gnDealerfilter == 1)
                                {
                                    lcSubbranchfilter = lcSubbranchfilter + " cm_dealer_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                }
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                {
                                    lcSubbranchfilter = lcSubbranchfilter + " cm_current_dealer_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                }
                                else if (loLdcommon.gnCrossdealerfilter == 1)
                                {
                                    // Cross-dealer matching accepts a code found in either the
                                    // dealer column or the cross dealer column. Each code
                                    // therefore contributes two comparisons joined by OR inside
                                    // the shared bracket.
                                    lcSubbranchfilter = lcSubbranchfilter + " cm_dealer_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "' OR cm_cross_dealer_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                }
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    lcSubbranchfilter = lcSubbranchfilter + " cm_teamleader_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                }
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                {
                                    lcSubbranchfilter = lcSubbranchfilter + " cm_introducer_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                }
                                else
                                {
                                    lcSubbranchfilter = lcSubbranchfilter + " cm_relationship_code = '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                }
                                // Same look-ahead as the branch list. For a single cross-dealer
                                // code D1 the finished fragment is " AND ( cm_dealer_code = 'D1'
                                // OR cm_cross_dealer_code = 'D1' )", so that code's own OR and the
                                // joining ORs share one bracket.
                                if (lnCount + 1 <= loLdcommon.gaSubbranchcode.Length - 1 && loLdcommon.gaSubbranchcode[lnCount + 1].Trim() != string.Empty)
                                {
                                    lcSubbranchfilter += " OR ";
                                }
                                else
                                {
                                    lcSubbranchfilter += " )";
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // When gnSubho is not 1, the user is limited to the branch in
                        // gcBranchcode. lcSubbranchfilter stays empty on this path, so no
                        // hierarchy filter applies.
                        lcSubbranchhofilter = " AND dl_branchcode = '" + loLdcommon.gcBranchcode + "' ";
                    }
                }

                // This is the outer level of a three-level query. The innermost SELECT picks and
                // reshapes span master rows, and the middle level aggregates them per client,
                // ledger and grouping keys. This outer SELECT over alias Y renames and orders the
                // columns the caller reads, such as client_code, premium_available and
                // z_total_interest_amount. Several columns are constant zeros or NULLs, so the
                // result keeps a fixed set of columns whatever the data holds.
                lcSqlstatement = " SELECT Y.fitaction, "
                        + " Y.i_post_ledger_drawer,Y.branch_code,       Y.dl_sebi_ucc,DL_INITIAL_BSE_UCC, DL_INITIAL_NSE_UCC,          Y.credit_days, "
                        + " Y.i_post_ledger_drawer,Y.Client_code,     Y.dl_selfclient,          Y.rms_applicable,Y.ital_margin_only,           Y.margin_attributes, "
                        + " Y.fno_pending_amount,                     Y.fno_margin_amount,           Y.cash_pending_amount,         Y.cash_margin_amount, "
                        + " Y.tmcurrtrsale trade_obligation,            Y.tmcurrtrpurc,                   Y.trade_margin, "
                        + " Y.opening_margin margin_blocked_for_span,           Y.margin_codes,                   Y.setoff_span_margin, "
                        + " Y.settlement_obligation,                  Y.margin_interest,                Y.security_value, "
                        + " Y.exposure_margin_cash,                   Y.core_to_rms_setoff_margin,      Y.i_stock_ledger_drawer, "
                        + " Y.available_balance_before_span,          Y.z_total_inhouse_peakmargin,      Y.exp_margin_placed, "
                        + " Y.core_to_rms_for_premium,                Y.core_to_rms_for_span,            Y.actual_available_balance, "
                        + " Y.dco_position,                           Y.premium_ledger,                  Y.core_for_span_used, "
                        + " Y.premium_required,                       Y.fno_ledger,                      Y.core_margin_used, "
                        + " Y.z_clname,                                 Y.z_glcode,      Y.z_total_interest_amount,     Y.z_credit_interest_amount,          Y.interest_posting_condition, "
                        + " Y.z_total_interestdays,                   Y.z_actual_days,                  Y.z_include_currbal, "
                        + " Y.z_issecurity,                           Y.z_closed,                        Y.z_okforpayment, "
                        + " Y.open_credit,                            Y.open_balance,                    Y.gl_type, "
                        + " Y.open_cr_bal,           Y.margin_not_blocked,          Y.premium_available, Y.cm_interest_v_code,"
                        + "Y.cl_cgstoffsetcode  parent_code_cgst, "
                        + "Y.cl_sgstoffsetcode  parent_code_sgst, "
                        + "Y.cl_igstoffsetcode  parent_code_igst, "
                        + "Y.cl_ugstoffsetcode  parent_code_ugst, "
                        + "Y.CM_PAN_GIR_NO , "
                        + "Y.state_code, "
                        + "Y.service_state, "
                        + "Y.show_cm_rms_intloss_d1, "
                        + "Y.show_cm_rms_intloss_d2, "
                        + "Y.interest_inloss_consider_condition "
                        + " FROM (  "
                        + " SELECT  "
                        + " dl_branchcode branch_code, "
                        + " 'I' fitaction,             i_post_ledger_drawer,     DL_SEBI_UCC,               DL_INITIAL_BSE_UCC,            DL_INITIAL_NSE_UCC, "
                        + " cm_interest_v_code credit_days,     i_post_ledger_drawer post_ledger_drawer, DL_CLIENTCODE client_code,         DL_SELFCLIENT,              SUM (CASE WHEN dl_obligation_type = 'TM' and DL_MTFTYPE_UDIFF_FO <> 'FF' THEN dl_margin ELSE 0 END) cm_rms_applicable,   "
                        + " SUM(CASE WHEN DL_MTFTYPE_UDIFF_FO='FF'  THEN dl_margin ELSE 0 END)  ital_margin_only,  "
                        + " MIN(CASE WHEN dl_obligation_type = 'FM' and OP_MRGN_PLACED > (SELECT ITAL_LEVEL FROM ITAL_MARGINPLACE_SETTINGS WHERE ITAL_MODULE='R' AND ITAL_ACTIVE_STATUS='Y') AND DL_OTHER_MRGN_ONLY = 2 THEN OP_MRGN_PLACED ELSE (CASE WHEN OP_MRGN_PENDING > OP_MRGN_AVBLE AND OP_MRGN_PENDING > 0 THEN (OP_MRGN_PENDING - dl_margin) ELSE 500000000000000 END) END) rms_applicable,  "
                        + " min(dl_other_mrgn_only) ital_margin_only, "
                        + " 0  margin_attributes,  "
                        + " SUM (CASE WHEN dl_obligation_type = 'FM' OR dl_obligation_type = 'CT' THEN dl_margin else 0 END) fno_pending_amount,  "
                        + "  min(Case WHEN dl_obligation_type = 'FM'  THEN OP_MRGN_PENDING ELSE 0 END) fno_margin_amount,  "
                        + " SUM (CASE WHEN (dl_obligation_type = 'VM' OR dl_obligation_type = 'EY' OR dl_obligation_type = 'EM' OR dl_obligation_type = 'TM' OR dl_obligation_type = 'SP' OR dl_obligation_type = 'BP') THEN dl_margin else 0 END) cash_pending_amount,  "
                        + "  min(Case WHEN dl_obligation_type = 'TM'  THEN OP_MRGN_PENDING ELSE 0 END) cash_margin_amount,  "
                        + "  SUM(TMCURRTRSALE) tmcurrtrsale,  "
                        + "  SUM(TMCURRTRPURC) tmcurrtrpurc, "
                        + "  SUM(TRADE_MARGIN) trade_margin,  "
                        + " SUM(CASE WHEN DL_MTFTYPE_UDIFF_FO<>'FF'  THEN opening_margin ELSE 0 END) opening_margin, SUM(CASE WHEN dl_obligation_type = 'VM' THEN dl_margin else 0 END) settlement_obligation, 0 margin_interest,  "
                        + "  sum(case when dl_security = 1 and  OP_VALUE_SECURITY > 0\r\n            then dl_margin  \r\n                else 0 end) security_value,  "
                        + "  SUM(expmrgsales) + SUM(expmrgpurc) + SUM(IPOMARGIN) exposure_margin_cash,  "
                        + "  SUM(IPOMARGIN) core_to_rms_setoff_margin,  "
                        + " i_stock_ledger_drawer,  "
                        + " min(i_post_ledger_drawer)  available_balance_before_span,  "
                        + " SUM (CASE WHEN (dl_obligation_type = 'TM' AND DL_MTFTYPE='N') THEN dl_margin+expmrgpurc+expmrgsales else 0 END) z_total_inhouse_peakmargin,  "
                        + " SUM (CASE WHEN (dl_obligation_type = 'TM' AND DL_MTFTYPE='N') THEN dl_margin+expmrgpurc+expmrgsales else 0 END) exp_margin_placed,  "
                        + "  ABS (GREATEST(GREATEST(case WHEN ((dl_obligation_type = 'FM' OR dl_obligation_type = 'CT') AND DL_OTHER_MRGN_ONLY=0) THEN OP_MRGN_PENDING ELSE dl_margin END),case when CM_DPM_CLIENT_ID=0 THEN 0 ELSE 0 END+((CASE WHEN dl_obligation_type = 'FM'  AND DL_OTHER_MRGN_ONLY=0 THEN OP_MRGN_PENDING  ELSE CASE WHEN (dl_obligation_type = 'FM' OR dl_obligation_type = 'CT') THEN dl_margin ELSE 0 END + CASE WHEN  (dl_obligation_type = 'TM' AND DL_MTFTYPE='N') THEN TRADE_MARGIN else 0 END + expmrgpurc+expmrgsales END))),0)- "
                        + " SUM(CASE WHEN (dl_obligation_type = 'TM' AND DL_MTFTYPE='N') THEN dl_margin+expmrgpurc+expmrgsales else 0 END) - "
                        + " MIN(CASE WHEN dl_obligation_type = 'VM' THEN dl_margin else 0 END)-  "
                        + " SUM(IPOMARGIN)-  "
                        + "  (GREATEST(0, min(i_post_ledger_drawer)) + GREATEST(0,(CASE WHEN((SUM(opening_margin) = 0 AND SUM(tp_margin_actual) = 0) AND (SUM(PHUTUREMARGIN) > (SUM(tp_margin_actual)+ SUM(onldpuamt) + MIN(i_post_ledger_drawer) + SUM(CASE WHEN dl_obligation_type = 'TM' THEN dl_margin else 0 END) + SUM(IPOMARGIN) + SUM(expmrgpurc) + SUM(expmrgsales))) AND SUM(PHUTUREMARGIN) > 0) THEN 0 ELSE (min(i_post_ledger_drawer) -SUM(tp_margin_actual))  END))) - "
                        + "  ABS(GREATEST(GREATEST(case WHEN ((dl_obligation_type = 'FM' OR dl_obligation_type = 'CT' ) AND DL_OTHER_MRGN_ONLY=0) THEN OP_MRGN_PENDING ELSE dl_margin END ,((case when CM_DPM_CLIENT_ID=0  then case WHEN dl_obligation_type = 'FM'  AND DL_OTHER_MRGN_ONLY=0  THEN OP_MRGN_PENDING  ELSE CASE WHEN (dl_obligation_type = 'FM' OR dl_obligation_type = 'CT') THEN dl_margin ELSE 0 END + CASE WHEN (dl_obligation_type = 'TM' AND DL_MTFTYPE='N') THEN TRADE_MARGIN else 0 END + expmrgpurc+expmrgsales END else 0 end))),0)- "
                        + " SUM(CASE WHEN (dl_obligation_type = 'TM' AND DL_MTFTYPE='N') THEN dl_margin+expmrgpurc+expmrgsales else 0 END) - "
                        + " MIN(CASE WHEN dl_obligation_type = 'VM' THEN dl_margin else 0 END) -  "
                        + " SUM(IPOMARGIN) -  "
                        + " SUM(CASE WHEN dl_other_mrgn_only = 0 THEN open_credit ELSE 0 END) -  "
                        + " SUM(onldpuamt) -  "
                        + " SUM(CASE WHEN dl_obligation_type = 'TM' THEN dl_margin else 0 END) -  "
                        + " SUM(expmrgpurc) -  "
                        + " SUM(expmrgsales) -  "
                        + " SUM(CASE WHEN DL_OTHER_MRGN_ONLY <>0  THEN (open_credit + TRADE_MARGIN)ELSE 0 END) -  "
                        + " SUM(CASE WHEN DL_OTHER_MRGN_ONLY <>0 AND DL_MTFTYPE_UDIFF_FO <>'FF' THEN TMDAYMOVE ELSE 0 END) + "
                        + " SUM(CASE WHEN DL_OTHER_MRGN_ONLY =0  AND DL_MTFTYPE='N' THEN TRADE_MARGIN ELSE 0 END) -SUM(CASE WHEN DL_OTHER_MRGN_ONLY =1 AND DL_MTFTYPE_UDIFF_FO <>'FF' THEN TMDAYMOVE ELSE 0 END)  "
                        + " +min(case when cm_dpm_client_id=0 THEN 0 ELSE 0 end) as actual_available_balance,  "
                        + " NULL dco_position,  "
                        + " 0 premium_ledger,  "
                        + " 0 core_for_span_used,  "
                        + " SUM(CASE WHEN(MC_MRGN_REQD - GREATEST(MC_EXPO_MARGIN, MC_ADHOC_MARGIN, MC_CAPM_MARGIN)) < 0 THEN (MC_MRGN_REQD - GREATEST(MC_EXPO_MARGIN, MC_ADHOC_MARGIN, MC_CAPM_MARGIN)) ELSE 0 END) premium_required,  "
                        + " MIN(CASE WHEN dl_exchange = 'BFO'THEN DL_FUTURE_CASH_LEDGER  ELSE DL_FUTURE_LEDGER END) fno_ledger,  "
                        + " 0 core_margin_used,  "
                        + " CL_SHORT_NAME Z_CLNAME,  "
                        + " glco_frgn_code Z_GLCODE,  "
                        + " SUM (CASE WHEN interest_posting_condition IN (1, 5) THEN dl_margin * tot_interest_days_margin ELSE 0 END) + SUM(CASE WHEN interest_posting_condition IN (2, 6) THEN (TRADE_MARGIN * tot_interest_days_margin) ELSE 0 END)+ SUM(CASE WHEN interest_posting_condition = 7 THEN actual_interest_days ELSE 0 END)+ SUM(CASE WHEN interest_posting_condition = 8 THEN actual_interest_days ELSE 0 END) + SUM(CASE WHEN interest_posting_condition = 9 THEN actual_interest_days ELSE 0 END)  Z_TOTAL_INTEREST_AMOUNT,  "
                        + " 0 z_credit_interest_amount,"
                        + " CM_INTEREST_CONDITION interest_posting_condition,  "
                        + " 0 Z_TOTAL_INTERESTDAYS,  "
                        + " MIN(actual_interest_days) Z_ACTUAL_DAYS,  "
                        + " MIN(DL_INCLUDE_MARGIN_CURR_BAL) Z_INCLUDE_CURRBAL,  "
                        + " MIN(DL_SECURITY) Z_ISSECURITY,  "
                        + " MIN(DL_SELFCLIENT) Z_CLOSED,  "
                        + " SUM(OP_OKFORPAY) Z_OKFORPAYMENT,  "
                        + " 0 open_credit,  "
                        + " 0 as open_balance,   "
                        + " 0 as gl_type,   "
                        + " 0 as open_cr_bal,  "
                        + " 0 as margin_not_blocked,  "
                        + " (case when cm_dpm_client_id=0 then( CASE WHEN(MC_MRGN_REQD - GREATEST(MC_EXPO_MARGIN, MC_ADHOC_MARGIN, MC_CAPM_MARGIN)) < 0 THEN (MC_MRGN_REQD - GREATEST(MC_EXPO_MARGIN, MC_ADHOC_MARGIN, MC_CAPM_MARGIN)) ELSE 0 END+storenextmargin) else 0 end) premium_available,cm_interest_v_code , ";
                // With no service state given, the PAN prefix '27' decides which offset codes a
                // row gets: matching PANs keep only the CGST and SGST codes, others only the IGST
                // and UGST codes. Each CASE has no ELSE, so the unused pair comes back as NULL in
                // the parent_code columns.
                if (string.IsNullOrEmpty(tcServicestate))
                {
                    lcSqlstatement = lcSqlstatement + "case when cm_pan_gir_no like '27%' then cl_cgstoffsetcode end as cl_cgstoffsetcode,  "
                        + "case when cm_pan_gir_no like '27%' then cl_sgstoffsetcode end as cl_sgstoffsetcode,  "
                        + "case when cm_pan_gir_no not like '27%' then cl_igstoffsetcode end as cl_igstoffsetcode,  "
                        + "case when cm_pan_gir_no not like '27%' then cl_ugstoffsetcode end as cl_ugstoffsetcode,  ";
                }
                else
                {
                    // Single quotes in the caller's prefix are doubled before it goes inside the
                    // LIKE literal, so a value such as O'X becomes O''X and still reads as one
                    // string. The prefix then drives the same CGST/SGST versus IGST/UGST split as
                    // the default branch.
                    string lcServicestate = tcServicestate.Replace("'", "''");
                    lcSqlstatement = lcSqlstatement + "case when cm_pan_gir_no like '" + lcServicestate + "%' then cl_cgstoffsetcode end as cl_cgstoffsetcode,  "
                        + "case when cm_pan_gir_no like '" + lcServicestate + "%' then cl_sgstoffsetcode end as cl_sgstoffsetcode,  "
                        + "case when cm_pan_gir_no not like '" + lcServicestate + "%' then cl_igstoffsetcode end as cl_igstoffsetcode,  "
                        + "case when cm_pan_gir_no not like '" + lcServicestate + "%' then cl_ugstoffsetcode end as cl_ugstoffsetcode,  ";
                }
                // show_cm_rms_intloss_d1 and _d2 come from the same margin sum, except that _d2
                // adds storenextmargin inside the TM-margin term. In the innermost SELECT,
                // DL_MARGIN is reshaped per row as follows. A non-zero DL_PEAK wins. Otherwise,
                // when DS_SPAN_MRGN and DS_EXPO_MRGN are both 0, a negative margin becomes its
                // absolute value, and a positive one is kept only if DL_SECURITY is non-zero or
                // OP_VALUE_SECURITY is positive. Any other row uses the absolute value. For
                // example, DL_PEAK 0, both DS margins 0 and DL_MARGIN -40 gives 40.
                lcSqlstatement = lcSqlstatement + "CM_PAN_GIR_NO ,0 as state_code, cm_gst_state_code as service_state, "
                        + "case when cm_interest_condition =1 and cl_int_disp_option = 2 and(CASE WHEN dl_other_mrgn_only <> 2 then(CASE WHEN dl_exchange <> 'BFO' THEN MIN(CASE WHEN dl_other_mrgn_only < 2 THEN SPANMTMMRG ELSE 0 END) + MIN(CASE WHEN dl_other_mrgn_only < 2 THEN PRMREQMTOM ELSE 0 END) ELSE MIN(CASE WHEN dl_other_mrgn_only < 2 THEN FOSPANMTOM ELSE 0 END) + MIN(CASE WHEN dl_other_mrgn_only < 2 THEN PRMREQMTOM ELSE 0 END) + MIN(CASE WHEN dl_other_mrgn_only < 2 THEN DTRETOM ELSE 0 END) END) else(CASE WHEN dl_exchange <> 'BFO' THEN MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN SPANMTMMRG ELSE 0 END) + MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN PRMREQMTOM ELSE 0 END) ELSE(MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN FOSPANMTOM ELSE 0 END) + MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN PRMREQMTOM ELSE 0 END) + MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN DTRETOM ELSE 0 END)) END) + SUM(TP_MARGIN_ACTUAL) + SUM(TMEXPOCALC) + SUM(onldpuamt) + SUM(IPOMARGIN) + SUM(CASE WHEN dl_other_mrgn_only <> 2 THEN CASE WHEN dl_exchange <> 'BFO' THEN(CASE WHEN cm_dpm_client_id > 0 THEN 0 END) ELSE 0 END END) + SUM(CASE WHEN dl_other_mrgn_only <> 2 THEN OVERLIMIT ELSE 0 END) + SUM(CASE WHEN DL_OBLIGATION_TYPE='TM' THEN DL_MARGIN ELSE 0 END) +  MIN(DL_CREDIT_V + OWNCREDIT) +   MIN(DL_FUTURE_LEDGER) return 1 else 2 end show_cm_rms_intloss_d1, case when cm_interest_condition =1 and cl_int_disp_option = 2 and(CASE WHEN dl_other_mrgn_only <> 2 then(CASE WHEN dl_exchange <> 'BFO' THEN MIN(CASE WHEN dl_other_mrgn_only < 2 THEN SPANMTMMRG ELSE 0 END) + MIN(CASE WHEN dl_other_mrgn_only < 2 THEN PRMREQMTOM ELSE 0 END) ELSE MIN(CASE WHEN dl_other_mrgn_only < 2 THEN FOSPANMTOM ELSE 0 END) + MIN(CASE WHEN dl_other_mrgn_only < 2 THEN PRMREQMTOM ELSE 0 END) + MIN(CASE WHEN dl_other_mrgn_only < 2 THEN DTRETOM ELSE 0 END) END) else(CASE WHEN dl_exchange <> 'BFO' THEN MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN SPANMTMMRG ELSE 0 END) + MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN PRMREQMTOM ELSE 0 END) ELSE(MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN FOSPANMTOM ELSE 0 END) + MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN PRMREQMTOM ELSE 0 END) + MAX(CASE WHEN dl_other_mrgn_only <> 1 THEN DTRETOM ELSE 0 END)) END) + SUM(TP_MARGIN_ACTUAL) + SUM(TMEXPOCALC) + SUM(onldpuamt) + SUM(IPOMARGIN) + SUM(CASE WHEN dl_other_mrgn_only <> 2 THEN CASE WHEN dl_exchange <> 'BFO' THEN(CASE WHEN cm_dpm_client_id > 0 THEN 0 END) ELSE 0 END END) + SUM(CASE WHEN dl_other_mrgn_only <> 2 THEN OVERLIMIT ELSE 0 END) + SUM(CASE WHEN DL_OBLIGATION_TYPE='TM' THEN DL_MARGIN ELSE 0 END + storenextmargin) +  MIN(DL_CREDIT_V + OWNCREDIT) +   MIN(DL_FUTURE_LEDGER) return 1 else 2 end show_cm_rms_intloss_d2,case when ( case when cm_pan_gir_no not like '27%' then CL_IGSTOFFSETVCHTYPE end)='' then false else true END as interest_inloss_consider_condition"
                        + " FROM (  "
                        + " SELECT DISTINCT ital_id,  "
                        + " CASE WHEN dl_obligation_type = 'SP' THEN 999999999999999 ELSE abs(OP_MRGN_PENDING) END OP_MRGN_PENDING,  "
                        + " CASE WHEN dl_obligation_type = 'SP' THEN OP_MRGN_AVBLE ELSE OP_MRGN_AVBLE END OP_MRGN_AVBLE,  "
                        + " CASE WHEN DL_SECURITY <> 0 THEN dl_margin ELSE 0 END opening_margin,  "
                        + " DL_MTFTYPE_UDIFF_FO ,ds_cgstoffsetcode, "
                        + " ds_sgstoffsetcode, "
                        + " ds_igstoffsetcode, "
                        + " ds_ugstoffsetcode, "
                        + " dl_security,CM_INTEREST_CONDITION, "
                        + " case when GLDR_DRAWER IS NULL then dl_clientcode else '' end as cm_interest_v_code, cm_gst_state_code, cm_pan_gir_no,dl_exch_branchcode,dl_branchcode,DL_SEBI_UCC,DL_INITIAL_BSE_UCC,DL_INITIAL_NSE_UCC,DL_CLIENTCODE,DL_STOCKLEDGER,  "
                        + " CL_SHORT_NAME,DL_SELFCLIENT,cm_credit_days,dl_other_mrgn_only,dl_mtf_days,glco_frgn_code,op_account_ledger, "
                        + " DL_INCLUDE_MARGIN_CURR_BAL,dl_obligation_type,dl_exchange,OVERLIMIT,  "
                        + " CASE WHEN DL_EXPOSURETYPE = 'T' THEN dl_margin ELSE 0 END tp_margin_actual,  "
                        + " CASE WHEN DL_EXPOSURETYPE = 'T' THEN tmexpocalc ELSE 0 END tmexpocalc,  "
                        + " CASE WHEN instr(nvl(dl_sessionids,'xx'),'F') > 0 THEN SPANMTMMRG ELSE 0 END SPANMTMMRG,  "
                        + " CASE WHEN instr(dl_sessionids,'F') > 0 THEN PRMREQMTOM ELSE 0 END PRMREQMTOM,  "
                        + " CASE WHEN instr(nvl(dl_sessionids,'xx'),'F') > 0 THEN FOSPANMTOM ELSE 0 END FOSPANMTOM,  "
                        + " CASE WHEN instr(nvl(dl_sessionids,'xx'),'F') > 0 THEN DTRETOM ELSE 0 END DTRETOM,  "
                        + " CASE WHEN DL_OBLIGATION_TYPE = 'FM' THEN ipomargin ELSE 0 END ipomargin,  "
                        + " CASE WHEN DL_MTFTYPE = 'N' AND DL_MTFTYPE_UDIFF_FO <> 'FF' THEN DL_MARGIN ELSE 0 END TRADE_MARGIN, "
                        + " CASE WHEN DL_EXPOSURETYPE = 'P' AND dl_obligation_type = 'TM' AND DL_MTFTYPE_UDIFF_FO <> 'FF' THEN DL_MARGIN ELSE 0 END TMDAYMOVE,  "
                        + " case when instr(dl_sessionids,'F') > 0 THEN tmexposure ELSE 0 END tmexposure,  "
                        + " TMCURRTRSALE,TMCURRTRPURC,  "
                        + " MC_EXPO_MARGIN,MC_ADHOC_MARGIN,MC_CAPM_MARGIN,MC_MRGN_REQD,CM_DPM_CLIENT_ID,OP_CASH_BALANCE,consideronlydp,DL_SELF_REMARKS,dl_security,  "
                        + " DL_FUTURE_LEDGER,DL_FUTURE_CASH_LEDGER,DL_CASH_LEDGER,DL_CREDIT_V,OWNCREDIT,  "
                        + " GREATEST((CASE WHEN DL_OBLIGATION_TYPE = 'FM' OR DL_OBLIGATION_TYPE = 'CT' THEN (tmexposure + DTRETOM) ELSE 0 END),  "
                        + " (CASE WHEN (SPANMTMMRG - tmexpocalc) < 0 THEN 0 ELSE (SPANMTMMRG - tmexpocalc) END) + (CASE WHEN (PRMREQMTOM - dtretom) < 0 THEN 0 ELSE PRMREQMTOM END) + FOSPANMTOM + TP_MARGIN_ACTUAL + CASE WHEN DL_OTHER_MRGN_ONLY = 1 THEN dl_margin ELSE 0 END) tm_margin_calculation,  "
                        + " avertiseflag,DL_MTFTYPE,op_postledger_drawer i_post_ledger_drawer,nvl(GLDR_DRAWER,op_account_ledger) i_Stock_ledger_drawer,greatest(dl_mtf_days,dl_mtf_interest_days,tmbefore,z_interest_calc) actual_interest_days,gldr_primarycode,  "
                        + " CASE WHEN DL_PEAK <> 0 THEN DL_PEAK ELSE CASE WHEN DS_SPAN_MRGN=0 AND DS_EXPO_MRGN=0 THEN (CASE WHEN DL_MARGIN < 0 THEN ABS(DL_MARGIN)ELSE (CASE WHEN DL_SECURITY<>0 THEN DL_MARGIN ELSE CASE WHEN OP_VALUE_SECURITY < = 0 THEN 0 ELSE DL_MARGIN END END)END) ELSE (CASE WHEN DL_MARGIN < 0 THEN ABS(DL_MARGIN)ELSE DL_MARGIN END)END END DL_MARGIN,  "
                        + " case when cl_interest_condition = 0 then cm_interest_condition else CL_INTEREST_CONDITION end interest_posting_condition,cm_cgstoffsetcode,cm_sgstoffsetcode,cm_igstoffsetcode,cm_ugstoffsetcode,z_interest_calc,dl_exposuretype,actual_days,z_exchange,  "
                        + " cl_debitchargestype,cl_brokeragechargestype,cl_creditchargestype,cl_creditchargesun,cl_debitchargesagn,cl_mtfsqrintdaysper,cl_intovereqtytype,cl_intovereqtynday,cl_intovereqtfund,cl_intovereqtyper,cl_intovereqtydays,  "
                        + " cl_mtfsqrintdays,cl_intovertype_no,cl_intovertype_day,cl_intovertype_cdays,cl_intovertype_pday,cl_intovertype_percm,dl_pendsecurity,od.cd_override_interest_days,(CASE WHEN dl_exchange='NF' THEN CL_INTOVEREQTYFUND ELSE CL_INTOVEREQTYZERO END) overequityzero ,cm_mtf_condition,dl_obligation_type obligation,cl_mtftype cl_mtftype, sp.ds_session_flag,  "
                        + " case when gldr_drawer is null  then cm_nseuniqueidno else gldr_drawer end acc_left_code ,case when gldr_drawer1 is null  then cm_nseuniqueidno else gldr_drawer1 end acc_left_code_mtf , "
                        + " default_drawer, select_type,clgn_drawer1,clgn_drawer2,  "
                        + " DS_EBA_MRGN_ONLY ,DS_SPAN_MRGN,DS_EXPO_MRGN ,dl_margin_pledge_details, remainingspan,remainingphmargin,avsecurtiy,  "
                        + " (SELECT ce_isallowedtoholdstock FROM cmn_exchange_access_rights WHERE ce_userid = 'RAKSHAK' AND ce_firmnumber = '" + loLdcommon.gcFirmnumber + "' AND ce_branchcode = dl_branchcode AND ce_usergroup = 'ALL' AND  ce_exch_seg = dl_exchange) isstockallowedtohold, cm_card_flag,  "
                        + " PHUTUREMARGIN,tp_margin_actual ,onldpuamt,cl_industry_group ,dl_peak_on_net,CL_INT_DISP_OPTION,storenextmargin "
                        + " FROM ital_SPANMASTER  "
                        + " LEFT JOIN( SELECT DISTINCT e.len_drawer_code AS GLDR_DRAWER,e.len_secdrawer_code as GLDR_DRAWER1 , e.len_glcode AS GLDR_PRIMARYCODE  FROM sgl_account_ledger e WHERE e.len_zbalancesheetflag = 'Y' AND e.LEN_DELETE_FLAG = 'N'  AND e.LEN_EXPIRE_FLAG ='N') GLDR_table ON gldr_drawer = op_postledger_drawer OR (op_postledger_drawer = nvl(gldr_drawer1,2) AND gldr_primarycode = '11112')  "
                        + " LEFT JOIN( SELECT LEN_DRAWER_CODE, LEN_CLASSLIB GLCO_FRGN_CODE FROM SGL_ACCOUNT_LEDGER WHERE (LEN_SECDRAWER_CODE IS NULL OR nvl(LEN_SECDRAWER_CODE,'XX') = LEN_DRAWER_CODE) AND LEN_ZBALANCESHEETFLAG = 'Y' AND LEN_EXPIRE_FLAG='N' AND LEN_DELETE_FLAG='N')GLCO_TABLE ON op_account_ledger=glco_frgn_code "
                        + " LEFT JOIN( SELECT DL_CLIENTCODE, DL_SELFCLIENT, DL_SEBI_UCC, DL_INITIAL_BSE_UCC, DL_INITIAL_NSE_UCC, DL_BRANCHCODE, DL_OBLIGATION_TYPE, DL_OTHER_MRGN_ONLY, DL_MTF_DAYS, DL_MTFTYPE_UDIFF_FO, 	op_account_ledger AS DL_STOCKLEDGER, 	DL_EXCH_BRANCHCODE, 	DL_INCLUDE_MARGIN_CURR_BAL, 	DL_EXPOSURETYPE, 	DL_SESSIONIDS, 	DL_MTFTYPE, 	DL_MARGIN_PLEDGE_DETAILS, 	DL_EXCHANGE, 	DL_MTF_INTEREST_DAYS, 	SP_INTEREST_DATE, 	DL_MTF_ADHOC_RATE, 	DL_OTHER_MRGN_ADHOC_RATE, 	LEVERAGE_INTEREST_DAYS, 	OP_MRGN_PENDING, 	OP_MRGN_AVBLE, 	DL_CASH_LEDGER, 	DL_FUTURE_LEDGER, 	DL_FUTURE_CASH_LEDGER, 	DL_CREDIT_V, 	OWNCREDIT, 	DL_SECURITY, 	DL_PENDSECURITY, 	CL_MTFTYPE, 	DL_MARGIN, 	DL_PEAK, 	LEDGER_VERLIMIT, 	CL_TRADINGLIMIT, 	DL_SELF_REMARKS, 	OP_VALUE_SECURITY, 	CL_INTEREST_CONDITION, SUM(CASE WHEN	dl_exchange IN ('NF', 'MCX') THEN DL_MARGIN - greatest((nvl(tm_rows_margin,0)+nvl(tm_rows_margin_p,0)+nvl(tm_rows_margin_s,0)),0) ELSE DL_MARGIN END )  DL_MARGIN_LIM, "
                        + " SUM(DL_MARGIN) tm_rows_margin_t, SUM(CASE WHEN 	op_account_ledger_include_flag = 1 THEN DL_MARGIN ELSE 0 END) tm_rows_margin_p, SUM(CASE WHEN 	op_account_ledger_include_flag = 2 THEN DL_MARGIN ELSE 0 END) tm_rows_margin_s, sum(dl_peak_margin) dl_peak_on_net, storenextmargin  "
                        + " FROM"
                        + " ital_SPANMASTER "
                        + " LEFT JOIN (SELECT nvl(sum(dp_value),0) storenextmargin FROM gbl_sett_files WHERE dp_value_type = 'TM' AND dp_set_no>0 AND  dp_firm_number = '" + loLdcommon.gcFirmnumber + "' and rowid in (select max(rowid) from gbl_sett_files where dp_value_type='TM' and dp_set_no>0 and dp_firm_number= '" + loLdcommon.gcFirmnumber + "' )) a   ON  1=1 "
                        + " WHERE DL_QURANTINE_GROUP = '" + loLdcommon.gcFirmnumber + "' AND OP_ACCOUNT_LEDGER IS NOT NULL  and DL_EXCHANGE NOT IN ('NFO', 'CUR', 'NSE', 'BSE') ";
                // tcClientfilter is a comma-separated list of PANs that becomes an IN list. Quotes
                // are doubled first, then each comma becomes ','. "A,B" yields IN ('A','B').
                // Spaces are kept, so "A, B" compares against ' B' rather than 'B'. A null or
                // empty filter adds no condition.
                if (!string.IsNullOrEmpty(tcClientfilter))
                    lcSqlstatement = lcSqlstatement + " AND op_pan_gir_no IN ('" + tcClientfilter.Replace("'", "''").Replace(",", "','") + "')";

                // These fragments land in the innermost WHERE, after the fixed conditions. Those
                // conditions keep only rows whose DL_QURANTINE_GROUP equals the firm number, that
                // have an account ledger, and whose exchange is not one of the four excluded
                // codes. Each fragment starts with AND, so an empty string leaves the clause
                // unchanged. storenextmargin comes from a one-row subquery joined ON 1=1, which
                // attaches the same value to every span master row, or 0 when nothing matches.
                lcSqlstatement = lcSqlstatement + lcSubbranchfilter + lcSubbranchhofilter;
                // Only rows with DL_EXPIRED_FLAG 'B' are considered. Appending this after the
                // optional filters does not change the result, because all the conditions are
                // joined with AND.
                lcSqlstatement += " AND DL_EXPIRED_FLAG = 'B'";

                // This GROUP BY closes the innermost level, per ital_id and many descriptive
                // columns, and the one after it groups the middle level. There
                // Z_TOTAL_INTEREST_AMOUNT adds amounts by interest_posting_condition: margin times
                // tot_interest_days_margin for 1 and 5, trade margin times the same days for 2 and
                // 6, and the plain actual_interest_days for 7, 8 and 9. Condition 1 with margin
                // 1000 and 3 days therefore gives 3000. The condition is the client-level value
                // unless that is 0, in which case the master value is used. actual_interest_days
                // is a GREATEST of four columns, so in Oracle one NULL among them makes it NULL.
                lcSqlstatement += " GROUP BY ital_id , CASE WHEN DL_SECURITY<>0 THEN dl_margin ELSE 0 END , DL_MTFTYPE_UDIFF_FO,DL_OLD_COLLATERAL,op_account_ledger,dl_clientcode,DL_CLIENTCODE, dl_exchange,getactiveisin, "
                        + " dl_branchcode,DL_SEBI_UCC,DL_INITIAL_BSE_UCC,DL_INITIAL_NSE_UCC,OP_ACCOUNT_LEDGER,OP_MRGN_PENDING,OP_MRGN_AVBLE,CM_INTEREST_CONDITION, cm_gst_state_code, cm_pan_gir_no,dl_bse_collateral_condition,cm_int_mtf_interest,OP_VALUE_SECURITY,cm_interest_v_code, "
                        + " DL_CASH_LEDGER,DL_FUTURE_LEDGER,DL_FUTURE_CASH_LEDGER,DL_CREDIT_V,OWNCREDIT,CL_NSE_COLL_AMT,CL_BSE_COLL_AMT,DL_BRANCHCODE,DL_OTHER_MRGN_ONLY,cm_pan_gir_no,CM_UCC_CODE,CL_TRADINGLIMIT,  "
                        + " CM_NSEUNIQUEIDNO, DL_STOCKLEDGER, DL_EXCH_BRANCHCODE,DL_INCLUDE_MARGIN_CURR_BAL,DL_EXPOSURETYPE,DL_SELF_REMARKS,DL_SESSIONIDS,DL_MTFTYPE,CL_MTFTYPE,DL_MARGIN_PLEDGE_DETAILS,DL_EXCHANGE,DL_MTF_DAYS,DL_MTF_INTEREST_DAYS, "
                        + " SP_INTEREST_DATE,DL_MTF_ADHOC_RATE,DL_OTHER_MRGN_ADHOC_RATE,LEVERAGE_INTEREST_DAYS,MC_ADHOC_MARGIN,MC_CAPM_MARGIN,MC_MRGN_REQD,CM_DPM_CLIENT_ID,OP_CASH_BALANCE,consideronlydp,DL_SELFCLIENT,dl_security,DL_MARGIN,DL_PEAK,DL_MTF_DAYS,  "
                        + " GLDR_DRAWER,gldr_primarycode,op_postledger_drawer,op_account_ledger,GLDR_DRAWER1,gldr_primarycode,op_postledger_drawer,op_account_ledger,op_bselegalid,DL_PENDSECURITY,op_backdated_finyr,dl_flag,CL_INTEREST_CONDITION,CM_MTF_CONDITION, "
                        + " CL_INDUSTRY_GROUP,default_drawer,CL_NSECASHMARKET,CL_BSECASHMARKET,CL_COMM_INCLUDE_EXPOSURE,CM_CGSTACCOUNT,CM_SGSTACCOUNT,CM_IGSTACCOUNT,CM_UGSTACCOUNT,select_type,clgn_drawer1,clgn_drawer2,DS_EBA_MRGN_ONLY,DS_SPAN_MRGN,DS_EXPO_MRGN,dl_margin_pledge_details,CL_SHORT_NAME,cl_gst_state_code,cm_cgstoffsetcode,cm_sgstoffsetcode,cm_igstoffsetcode,cm_ugstoffsetcode,dl_exposuretype, "
                        + "cl_debitchargestype,cl_brokeragechargestype,cl_creditchargestype,cl_creditchargesun,cl_debitchargesagn,cl_mtfsqrintdaysper,cl_intovereqtytype,cl_intovereqtynday,cl_intovereqtfund,cl_intovereqtyper,cl_intovereqtydays,  "
                        + " cl_mtfsqrintdays,cl_intovertype_no,cl_intovertype_day,cl_intovertype_cdays,cl_intovertype_pday,cl_intovertype_percm,od.cd_override_interest_days,cm_mtf_ledger_condition,(CASE WHEN instr(dl_sessionids,'F') <> 0 THEN tm_rows_margin_t ELSE 0 END),(CASE WHEN instr(dl_sessionids,'F') <> 0 THEN tm_rows_margin_p ELSE 0 END),(CASE WHEN instr(dl_sessionids,'F') <> 0 THEN tm_rows_margin_s ELSE 0 END),ds_session_flag, "
                        + " remainingspan,remainingphmargin,avsecurtiy,CM_CARD_FLAG ,PHUTUREMARGIN,dl_peak_margin,dl_peak_on_net,CL_INT_DISP_OPTION,storenextmargin ORDER BY province_flag ) GROUP BY branch_code,op_account_ledger,DL_MTFTYPE_UDIFF_FO,glco_frgn_code,i_post_ledger_drawer,DL_CLIENTCODE,"
                        + " ABS(dl_sebi_ucc),DL_SELFCLIENT,  i_post_ledger_drawer,  Gldr_drawer ,gldr_drawer1 ,DL_MTF_DAYS,  DL_STOCKLEDGER, CL_SHORT_NAME,  isstockallowedtohold,gldr_primarycode,postledger_drawer,glco_drawer, dl_other_mrgn_only,margin_to_consider,postledger_drawer_to_consider,margin_codes, dl_obligation_type, i_post_ledger_drawer, "
                        + "  Gldr_drawer , gldr_drawer ,DL_MTF_DAYS,  DL_STOCKLEDGER, glco_frgn_code, actual_days,ital_id,interest_posting_condition,cm_interest_v_code,cl_intoveramtfund1,glco_frgn_code,cm_credit_days,i_Stock_ledger_drawer,cm_pan_gir_no,DL_INCLUDEMARGINCURRBAL,CL_INDUSTRY_GROUP,cm_cgstoffsetcode,cm_sgstoffsetcode,cm_igstoffsetcode,cm_ugstoffsetcode,z_interest_calc,dl_exposuretype,actual_days,z_exchange, ssdl_mtf_days,nssm_stock_drawer,secqty,dl_margin_pledge_details,secitem ,GLCO_FRGN_CODE, "
                        + "cl_debitchargestype,cl_brokeragechargestype,cl_creditchargestype,cl_creditchargesun,cl_debitchargesagn,cl_mtfsqrintdaysper,cl_intovereqtytype,cl_intovereqtynday,cl_intovereqtfund,cl_intovereqtyper,cl_intovereqtydays,  "
                        + " cl_mtfsqrintdays,cl_intovertype_no,cl_intovertype_day,cl_intovertype_cdays,cl_intovertype_pday,cl_intovertype_percm,dl_pendsecurity,cd_override_interest_days,cl_minmtfamount,cl_minmtfres,ds_session_flag,overequityzero,cm_mtf_condition,obligation,op_mtf_posting,ciso_open_value,ciso_mtf_value, "
                        + "cl_mtftype,lalternate,transcode,acc_left_code,default_drawer, select_type,clgn_drawer1,clgn_drawer2, DS_EBA_MRGN_ONLY,DS_SPAN_MRGN ,DS_EXPO_MRGN,dl_margin_pledge_details,cm_mtf_ledger_condition, remainingspan,remainingphmargin,avsecurtiy,isstockallowedtohold,cm_card_flag,PHUTUREMARGIN,CM_INSTRUMENT_TYPE,state_code,"
                        + " dl_bill_number,dl_bill_date,OWNCREDIT,tm_rows_margin_t,tm_rows_margin_p,tm_rows_margin_s,expmrgpurc,expmrgsales,ds_session_flag,storenextmargin,CL_INT_DISP_OPTION,considernotupto,dl_peak_margin,nsegcredit";

                // Closes the middle level under alias Y, which the outer column list and the
                // threshold condition read from.
                lcSqlstatement = lcSqlstatement + " ) Y ";
                // Only rows whose total interest exceeds tnChargeabove in absolute value are kept.
                // With a threshold of 100, totals of 150 and -150 stay while exactly 100 is
                // dropped. The double is written into the SQL text through its default string
                // conversion.
                lcSqlstatement = lcSqlstatement + " WHERE ABS(Y.z_total_interest_amount) > " + tnChargeabove;

                // On success the caller sees the table named "Spaninterest" and the message "Total
                // Records : N". The Oracle error handler further down extends this message rather
                // than replacing it.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ldbResultableone);
                ldbResultableone.TableName = "Spaninterest";
                loLdcommon.gcErrormessage = "Total Records : " + ldbResultableone.Rows.Count.ToString();
                // The shared connection is closed as soon as the main result is in memory. The
                // SPANNO lookup below goes through an adapter, and an adapter's Fill opens a
                // closed connection and closes it again on its own.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Only selection mode 3 writes anything back. For every other value of
                // tnAngleselection the computed table is returned without further database work.
                if (tnAngleselection == 3)
                {
                    // Reads the highest SPANNO recorded for the firm. An aggregate without GROUP
                    // BY returns exactly one row, so Rows[0] exists even when nothing matches. In
                    // that case MAX yields NULL, which is checked before the value is converted.
                    ldbSpantable = new DataTable();
                    lcSqlstatement = "SELECT MAX(SPANNO) AS SPANNO ";
                    lcSqlstatement += " FROM PORTINV.PIV_MARGIN_APIISO_CALLING ";
                    lcSqlstatement += " WHERE SPANNO IS NOT NULL ";
                    lcSqlstatement = lcSqlstatement + " AND FIRM_NUMBER = '" + loLdcommon.gcFirmnumber + "'";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);

                    int lnrecadddd = loLdcommon.moDataadapter.Fill(ldbSpantable);

                    // The flag becomes 1 when a non-zero SPANNO exists and stays 0 otherwise, so
                    // NULL and 0 both give 0. The same flag value is written to every updated row.
                    lnSpanvar = 0;

                    if (ldbSpantable.Rows[0]["SPANNO"] != DBNull.Value && Convert.ToInt16(ldbSpantable.Rows[0]["SPANNO"]) != 0)
                    {
                        lnSpanvar = 1;
                    }

                    // The write-back goes to a separate database described by the three
                    // tcRakshaksql parameters, which are placed into a plain Oracle connection
                    // string. It does not reuse loLdcommon.gcConn.
                    lcRakshakconstr = "Data Source=" + tcRakshaksqlsource + ";User Id=" + tcRakshaksqluser + ";Password=" + tcRakshaksqlpassword + ";";

                    var loSqlcon = new OracleConnection();

                    try
                    {
                        // The connection is opened inside the inner try. A bad data source, user
                        // or password therefore surfaces as an OracleException and is translated
                        // by the handler below.
                        loSqlcon = new OracleConnection(lcRakshakconstr);
                        loSqlcon.Open();

                        List<string> llsqmrgntclient;
                        List<double> lldslpeakmargin;

                        llsqmrgntclient = new List<string>();
                        lldslpeakmargin = new List<double>();

                        for (lnSubbr = 0; lnSubbr <= ldbResultableone.Rows.Count - 1; lnSubbr++)
                        {
                            llsqmrgntclient.Add(Convert.ToString(ldbResultableone.Rows[lnSubbr]["client_code"]));
                            lldslpeakmargin.Add(Convert.ToDouble(ldbResultableone.Rows[lnSubbr]["premium_available"]));
                        }
                        ladblspaninterestamount = lldslpeakmargin.ToArray();
                        lca7scode = llsqmrgntclient.ToArray();
                        lcSqlstatement = "";

                        // This UPDATE is array-bound. With ArrayBindCount set to the number of
                        // rows, Oracle runs the statement once per array element, taking the i-th
                        // client code and the i-th amount together. A client code with no matching
                        // ITAL_BALDATA row updates nothing. The span date and span flag are
                        // literals, identical for every element.
                        lcSqlstatement = lcSqlstatement + " update PORTINV.ITAL_BALDATA set peak_margin = :ladblspaninterestamount  ,  ";
                        lcSqlstatement = lcSqlstatement + " span_date = TO_DATE('" + tdEnddate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY'), span_flag = " + lnSpanvar + ",  ";

                        // In an UPDATE, every right-hand side sees the row as it was before the
                        // statement. These CASE expressions therefore compare the previous
                        // peak_margin, not the amount being bound. For example, with an old peak
                        // of 500, a new amount of 300 and a balance of 400, both the balance and
                        // z_available_clamount_right become 500.
                        lcSqlstatement = lcSqlstatement + " actual_available_balance = CASE WHEN peak_margin > actual_available_balance THEN peak_margin   ELSE actual_available_balance END,z_available_clamount_right = CASE    WHEN peak_margin > actual_available_balance THEN peak_margin  else z_available_clamount_right end ";
                    
                        lcSqlstatement = lcSqlstatement + " where cm_client_code = :lca7scode  and cm_type = 10";
                      
                        lcSqlstatement = lcSqlstatement + " and cm_sett_no = '9999999'";
                        lcSqlstatement = lcSqlstatement + " and cm_sett_type = 'N'";
                        // The two statements differ only in cm_drawer, 1 here and 3 in the second
                        // one. Both run in one transaction, so either both sets of rows change or
                        // neither does.
                        lcSqlstatement = lcSqlstatement + " and cm_drawer = 1";
                        var loSqlcommand = new OracleCommand();
                        // The transaction starts before the command is tied to it. Assigning
                        // lotrans here is what lets the catch handlers roll back a half-finished
                        // pair of updates.
                        lotrans = loSqlcon.BeginTransaction();

                        loSqlcommand = loSqlcon.CreateCommand();
                        loSqlcommand.Transaction = lotrans;
                        loSqlcommand.CommandText = lcSqlstatement;
                        loSqlcommand.CommandType = CommandType.Text;
                        // BindByName makes the provider match parameters by the :name in the text,
                        // so the order in which oCmap and oCnn are added does not matter. Bound by
                        // position instead, the client code would fill the amount placeholder and
                        // the two values would swap.
                        loSqlcommand.BindByName = true;

                        // ArrayBindCount tells the provider how many elements each array parameter
                        // carries. It has to equal the length of both arrays, which holds because
                        // both lists were filled in the same loop.
                        loSqlcommand.ArrayBindCount = Convert.ToInt16(llsqmrgntclient.Count());

                        // The parameter names omit the colon. The provider maps them to
                        // :ladblspaninterestamount and :lca7scode in the SQL text.
                        var oCnn = new OracleParameter("ladblspaninterestamount", OracleDbType.Double);
                        var oCmap = new OracleParameter("lca7scode", OracleDbType.Char);

                        oCmap.Value = lca7scode;
                        oCnn.Value = ladblspaninterestamount;

                        loSqlcommand.Parameters.Add(oCmap);
                        loSqlcommand.Parameters.Add(oCnn);
                        loSqlcommand.ExecuteNonQuery();

                        // The second statement reuses the same command, transaction and parameter
                        // objects. Only the text changes, so that it targets cm_drawer 3.
                        lcSqlstatement = "";
                        lcSqlstatement = lcSqlstatement + " update PORTINV.ITAL_BALDATA set peak_margin = :ladblspaninterestamount  ,  ";
                        lcSqlstatement = lcSqlstatement + " span_date = TO_DATE('" + tdEnddate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY'), span_flag = " + lnSpanvar + ",  ";

                        lcSqlstatement = lcSqlstatement + " actual_available_balance = CASE WHEN peak_margin > actual_available_balance THEN peak_margin   ELSE actual_available_balance END,z_available_clamount_right = CASE    WHEN peak_margin > actual_available_balance THEN peak_margin  else z_available_clamount_right end ";
                       
                        lcSqlstatement = lcSqlstatement + " where cm_client_code = :lca7scode  and cm_type = 10";
                      
                        lcSqlstatement = lcSqlstatement + " and cm_sett_no = '9999999'";
                        lcSqlstatement = lcSqlstatement + " and cm_sett_type = 'N'";
                        lcSqlstatement = lcSqlstatement + " and cm_drawer = 3";

                        loSqlcommand.Transaction = lotrans;
                        loSqlcommand.CommandText = lcSqlstatement;
                        loSqlcommand.CommandType = CommandType.Text;
                        loSqlcommand.BindByName = true;

                        loSqlcommand.ArrayBindCount = Convert.ToInt16(llsqmrgntclient.Count());

                        // Clearing and re-adding leaves exactly one copy of each parameter. The
                        // array values and the bind count are the same as for the first update.
                        loSqlcommand.Parameters.Clear();
                        loSqlcommand.Parameters.Add(oCmap);
                        loSqlcommand.Parameters.Add(oCnn);
                        loSqlcommand.ExecuteNonQuery();

                        // The commit happens only after both updates succeed, and the second
                        // connection is then closed. Nothing from the updates flows back into the
                        // returned table.
                        lotrans.Commit();
                        if (loSqlcon.State == ConnectionState.Open)
                        {
                            loSqlcon.Close();
                        }

                    }//try
                    catch (OracleException roccaDFormatex)
                    {
                        // Known Oracle error numbers are mapped to short messages and appended
                        // with += to gcErrormessage, which at this point holds "Total Records :
                        // N". A locked account with 12 result rows therefore yields "Total Records
                        // : 12Account Locked". Numbers not listed fall through to a generic
                        // message carrying the provider's own text.
                        if (roccaDFormatex.Number == 19)
                        { //Unable to update the table
                            loLdcommon.gcErrormessage += "Authority not granted to update";
                        }
                        else if (roccaDFormatex.Number == 1005)
                        {
                            loLdcommon.gcErrormessage += "User id is null";
                        }
                        else if (roccaDFormatex.Number == 1014 || roccaDFormatex.ErrorCode == 1090)
                        {
                            loLdcommon.gcErrormessage += "Data source is null";
                        }
                        else if (roccaDFormatex.Number == 1017)
                        {
                            loLdcommon.gcErrormessage += "Entered user id/password is incorrect";
                        }
                        else if (roccaDFormatex.Number == 1033)
                        {
                            loLdcommon.gcErrormessage += "Oracle Initialization/Shutdown in progress";
                        }
                        else if (roccaDFormatex.Number == 1045)
                        {
                            loLdcommon.gcErrormessage += "Connect internal privilege not granted";
                        }
                        else if (roccaDFormatex.Number == 1925)
                        {
                            loLdcommon.gcErrormessage += "Role is not valid";
                        }
                        else if (roccaDFormatex.Number == 12154)
                        {
                            loLdcommon.gcErrormessage += "Could not resolve service name of TNS name";
                        }
                        else if (roccaDFormatex.Number == 12203)
                        {
                            loLdcommon.gcErrormessage += "inactivity time in sec > maximum allowable time";
                        }
                        else if (roccaDFormatex.Number == 28000)
                        {
                            loLdcommon.gcErrormessage += "Account Locked";
                        }
                        else if (roccaDFormatex.Number == 28001)
                        {
                            loLdcommon.gcErrormessage += "Password Expired";
                        }
                        else if (roccaDFormatex.Number == 28002)
                        {
                            loLdcommon.gcErrormessage += "Bad File Header";
                        }
                        else
                        {
                            loLdcommon.gcErrormessage += "Error while extracting data from Date feed " + roccaDFormatex.Message;
                        }

                        // Rolls back only if BeginTransaction was reached, because a failure while
                        // opening the connection leaves lotrans null. Returning null discards the
                        // computed table even though the main query succeeded.
                        if (lotrans != null)
                        {
                            lotrans.Rollback();
                        }
                        return null;
                    }//catch
                    catch (Exception ex)
                    {
                        // Recovers a source line number from the stack trace. The trace must end
                        // in ":line" followed by digits, and then the first ":line N" match
                        // anywhere in the trace supplies the number. If there is no such suffix,
                        // lnlineNo stays 0.
                        int lnlineNo = 0;
                        if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d)+$"))
                        {
                            if (Regex.Match(ex.StackTrace, @":line (\d)+$").Index > 0)
                            {
                                lnlineNo = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                            }
                        }
                        // Unlike the Oracle handler, this one replaces the message instead of
                        // appending to it. It then logs the message with the stack trace, the firm
                        // number, and the user id joined to the login address, before rolling
                        // back.
                        loLdcommon.gcErrormessage = "Error while Updating LIMIT BALANCE to Product server  !! " + ex.Message+Environment.NewLine+"Function Name: "+  System.Reflection.MethodBase.GetCurrentMethod().Name+"-   Line Number - " +lnlineNo;
                        //Return message to be shown in uploadprocess screen
                        loLdcommon.WriteToErrorLog("Spaninterestcalculation", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, "");
                        if (lotrans != null)
                        {
                            lotrans.Rollback();
                        }
                        return  null;
                    }
                }

                // Replaces the result with a new table built from its default view, which applies
                // whatever Sort or RowFilter that view carries. This method sets neither.
                ldbResultableone = ldbResultableone.DefaultView.ToTable();

            }//try
            catch (Exception ex)
            {
                // Uses the same end-of-trace check as the inner handler. Here, though, the text
                // after the first ":line " is taken as a string up to the end of the trace, not
                // parsed as a number.
                string pcLinenoo = string.Empty;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d)+$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d)+$").Index > 0)
                    {
                        pcLinenoo = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error while Updating LIMIT BALANCE to Product server  !! " + ex.Message + Environment.NewLine + "Function Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Line No: " + pcLinenoo;
                // The last SQL text built before the failure is passed to the log, so the entry
                // shows which statement was being prepared or run.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", " ,", lcSqlstatement);
                //Return message to be shown in uploadprocess screen
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;

            }
            // Reached on success. For selection modes other than 3 this is the table as queried;
            // for mode 3 it is the view copy, returned after the balance updates were committed.
            return ldbResultableone;
        }//SPAN INTEREST CALCULATION

    }//class
}//namespace
