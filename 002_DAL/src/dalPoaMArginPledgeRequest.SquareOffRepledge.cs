/*
 * Two data-access routines for margin pledge square-off and repledge work, both driven by an
 * Ldcommon.ldclasslibrary context that carries the Oracle connection, user and firm details, and
 * the error-message slot the caller reads afterwards. OTPNonConfSqOffsave passes its arguments to
 * genericfunctions.genfunction, raises any error text left in s_Ldcommon as an exception and
 * always kills that connection afterwards. getClientmarginpledgerepledge builds one of two large
 * Oracle queries, chosen by tnAngleselection, adds a branch or hierarchy filter taken from the
 * context, binds named parameters and fills a DataTable. It needs an open connection, closes it on
 * every exit after that check, and reports problems through gcErrormessage and a null return
 * instead of throwing.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class dalPoaMArginPledgeRequest : DalDispose
    {
        /// <summary>
        /// Delegates the non-confirmed square-off save to genfunction using the class's s_Ldcommon
        /// context and returns the transfer number it produces. There is no catch here: an
        /// exception from the call, or the one raised from leftover error text, reaches the caller,
        /// but only after the finally block has run.
        /// </summary>
        public string OTPNonConfSqOffsave(string tcSebimtfxmlfile, string tcFilepath, string tcProducttype, DateTime tdTransactiondate, int tnProductcode, string tcSqExchangecode, string tcSqBooktype, string tcSqBooktypecode, int tnSqSettlement, string tcSqExchangeOperation)
        {
            // Only the delegated call assigns this, so any exception before that point means
            // nothing is returned at all.
            string lcTransferNo = string.Empty;

            try
            {
                genericfunctions.genfunction loGenFun = new genericfunctions.genfunction();

                // All arguments pass through unchanged; handing over s_Ldcommon lets genfunction
                // work on this object's connection and leave an error message behind for the check
                // below.
                lcTransferNo = loGenFun.OTPNonConfSqOffsave(s_Ldcommon, tcSebimtfxmlfile, tcFilepath, tcProducttype, tdTransactiondate, tnProductcode, tcSqExchangecode, tcSqBooktype, tcSqBooktypecode, tnSqSettlement, tcSqExchangeOperation);

                // Errors can come back as text in gcErrormessage rather than as exceptions, so the
                // text is copied into the errormesssage field before it is inspected.
                errormesssage = s_Ldcommon.gcErrormessage;

                // When ErrorHelper.HasError reports an error, the text it passes back through the
                // out argument becomes the exception message, and the transfer number is
                // discarded.
                if (ErrorHelper.HasError(errormesssage, out errormesssage))
                {
                    throw new Exception(errormesssage);
                }
            }
            finally
            {
                // Runs on success, on returned error text and on any exception, so every call ends
                // with DBConnection.Kill on s_Ldcommon.
                DBConnection.Kill(s_Ldcommon);
            }

            return lcTransferNo;
        }

        /// <summary>
        /// Returns client margin rows for a pledge or repledge screen. Selection 1 lists margin
        /// clients of the given depository ids with their balances and pledge figures. Selection 2
        /// lists pledge and unpledge requests already sent to the pledgee within a POA date range.
        /// Both outcomes come back through loLdcommon: either a filled table with a count message,
        /// or null with gcErrormessage set.
        /// </summary>
        public DataTable getClientmarginpledgerepledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter, Ldcommon.ldclasslibrary loLdcommon, DateTime tdMarketdate, string tcPledgeedpcode, string tcPledgeedpid, int tnAngleselection, DateTime tdFromdte, DateTime tdTodate)
        {
            string lcSelQry = string.Empty;
            // Filled only by the adapter below; it is never returned empty, because zero rows
            // leads to a null return instead.
            DataTable loDatatable = new DataTable();
            // Parameters are collected in the order the filters are built, which differs from the
            // order their placeholders appear in the final text; this is why binding is by name
            // further down.
            List<OracleParameter> loParameters = new List<OracleParameter>();

            try
            {
                // The caller must open loLdcommon.gcConn first; this check does not open it, and
                // because later exits close it, each call needs the connection reopened.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // Message text is looked up through s_Ldcommon even though it is written to
                    // loLdcommon, so both contexts must be available.
                    loLdcommon.gcErrormessage = s_Ldcommon.GetAllMessage(1315);
                    return null;
                }

                // A 32-bit process on a 64-bit operating system is refused outright with message
                // 1519, and the connection is closed before returning null.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = s_Ldcommon.GetAllMessage(1519);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Stays empty when no branch restriction applies. In that case it adds only spaces
                // to the query in case 1 and is skipped by the whitespace check in case 2.
                string lcBranchcodeqry = string.Empty;

                // The restriction applies only to branch ids that start with '1' and are not
                // exactly '11': '12' or '1A' is filtered, while '11' and '20' are not. An empty
                // gcBranchid makes Substring throw, which the catch turns into a null return.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "1" && loLdcommon.gcBranchid != "11")
                {
                    // With gnSubho set to 1, rows are limited to the gaSubbranchho list,
                    // optionally narrowed by a hierarchy column; otherwise only the user's own
                    // gcBranchcode is allowed.
                    if (loLdcommon.gnSubho == 1)
                    {
                        Int32 I = 0;
                        // Opens the OR group; the loop below closes it with ')' either at the last
                        // element or when the next element is blank.
                        lcBranchcodeqry = " and (";
                        // Each entry gets its own placeholder (pSubbranchho0, pSubbranchho1 and so
                        // on), so names never repeat. A blank entry ends the list: for
                        // {"A","B",""} the text becomes ' and (a.branchcode in (:pSubbranchho0) or
                        // a.branchcode in (:pSubbranchho1))' and the blank is never bound.
                        for (I = 0; I <= loLdcommon.gaSubbranchho.Length - 1; I += 1)
                        {
                            lcBranchcodeqry = lcBranchcodeqry + "a.branchcode in (:pSubbranchho" + I + ")";
                            // A null entry is bound as DBNull, which matches no branch code in
                            // SQL.
                            loParameters.Add(new OracleParameter("pSubbranchho" + I, (object)loLdcommon.gaSubbranchho[I] ?? DBNull.Value));
                            // Looks ahead one element to decide between joining with ' or ' and
                            // closing the group.
                            if (I + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                if (loLdcommon.gaSubbranchho[I + 1].Trim() != string.Empty)
                                {
                                    lcBranchcodeqry = lcBranchcodeqry + " or ";
                                }
                                else
                                {
                                    // Stopping here keeps the trailing blank slots of the array
                                    // out of both the query text and the parameter list.
                                    lcBranchcodeqry = lcBranchcodeqry + ")";
                                    break;
                                }
                            }
                            else
                            {
                                // Reached only for the last array element, so a list with no
                                // blanks is closed here.
                                lcBranchcodeqry = lcBranchcodeqry + ")";
                            }
                        }

                        // The second group is added when any of the family, sub-family, dealer,
                        // team-leader, introducer or relationship flags is 1, or when
                        // gnCurDealerfilter is 1. With none of them set, only the branch list
                        // applies.
                        if (!(loLdcommon.gnFamilyfilter != 1 && loLdcommon.gnSubFamilyfilter != 1 && loLdcommon.gnDealerfilter != 1 && loLdcommon.gnTeamleaderfilter != 1 && loLdcommon.gnIntroducerfilter != 1 && loLdcommon.gnRelationshipfilter != 1) || loLdcommon.gnCurDealerfilter == 1)
                        {

                            // The index restarts at 0, giving gaSubbranchcode entries the names
                            // pSubbranchcode0, pSubbranchcode1 and so on, which never clash with
                            // the branch placeholders.
                            I = 0;
                            lcBranchcodeqry = lcBranchcodeqry + " and (";
                            for (I = 0; I <= loLdcommon.gaSubbranchcode.Length - 1; I += 1)
                            {
                                // One column is used for every entry, chosen by the first flag
                                // equal to 1 in this order: family, sub-family, dealer, current
                                // dealer, team leader, introducer. When only gnRelationshipfilter
                                // is 1, every test fails and b.relmgrapcode is used. The
                                // current-dealer column is on alias c.
                                if (loLdcommon.gnFamilyfilter == 1)
                                    lcBranchcodeqry = lcBranchcodeqry + "b.family = :pSubbranchcode" + I;
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                    lcBranchcodeqry = lcBranchcodeqry + "b.subfamily = :pSubbranchcode" + I;
                                else if (loLdcommon.gnDealerfilter == 1)
                                    lcBranchcodeqry = lcBranchcodeqry + "b.subbroker = :pSubbranchcode" + I;
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                    lcBranchcodeqry = lcBranchcodeqry + "c.currmap_subbroker = :pSubbranchcode" + I;
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                    lcBranchcodeqry = lcBranchcodeqry + "b.teamleader = :pSubbranchcode" + I;
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                    lcBranchcodeqry = lcBranchcodeqry + "b.introducerapcode = :pSubbranchcode" + I;
                                else
                                    lcBranchcodeqry = lcBranchcodeqry + "b.relmgrapcode = :pSubbranchcode" + I;
                                // Bound as DBNull when the entry is null; the name matches the
                                // placeholder just appended for this index.
                                loParameters.Add(new OracleParameter("pSubbranchcode" + I, (object)loLdcommon.gaSubbranchcode[I] ?? DBNull.Value));

                                // Same look-ahead as the branch loop: a blank next entry closes
                                // the group and stops binding, and the last element closes it
                                // otherwise.
                                if (I + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[I + 1].Trim() != string.Empty)
                                    {
                                        lcBranchcodeqry = lcBranchcodeqry + " or ";
                                    }
                                    else
                                    {
                                        lcBranchcodeqry = lcBranchcodeqry + ")";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcBranchcodeqry = lcBranchcodeqry + ")";
                                }
                            }
                        }
                    }
                    else
                    {
                        // Users in a filtered branch who are not sub-HO see only their own
                        // gcBranchcode, bound as a single parameter.
                        lcBranchcodeqry = " and a.branchcode in (:pBranchcode)";
                        loParameters.Add(new OracleParameter("pBranchcode", (object)loLdcommon.gcBranchcode ?? DBNull.Value));
                    }
                }

                // Only the values 1 and 2 build a query; any other value leaves lcSelQry empty
                // when the command is created.
                switch (tnAngleselection)
                {
                    case 1:
                        // Case 1 lists margin-account clients with their free, ledger and
                        // collateral balances. A client gets one row per combination of joined
                        // pledgee, pending-request and pending-detail rows.
                        lcSelQry = "select a.clicode,trim(a.firstname) as firstname,";
                        lcSelQry = lcSelQry + "b.segment_acct_stat as segmentstatus, ";
                        // An explicit 'Y' in tmpbill_multiplepledgeflag wins. A single-space flag
                        // falls back to the pledgee flag from the outstanding-margin join.
                        // Anything else gives 'N'.
                        lcSelQry = lcSelQry + "case when tmpbill_multiplepledgeflag = 'Y' then 'Y' when tmpbill_multiplepledgeflag=' ' and rmosm.mpledgee_flag = 'Y' then 'Y' else 'N' end as multiplepledgeflag,";
                        lcSelQry = lcSelQry + "a.basecurramount,b.cline_free_bal_amt as cash,cmb.banalysis,(nvl(d.BLOCK_EX_VALUE,0)+nvl(d.BLOCK_ELM,0)) as slbm,";
                        lcSelQry = lcSelQry + "b.effective_funds_avl as availablebalance,";
                        lcSelQry = lcSelQry + "b.effective_total_coll as collectionsecurityvalue,";
                        lcSelQry = lcSelQry + "b.effective_mf_coll_amt as collectionmutualfundvalue,";
                        lcSelQry = lcSelQry + "b.effective_ncsecvalue as noncashsecurityvalue,";
                        lcSelQry = lcSelQry + "b.cline_free_bal_amt as overalbalance,";
                        // dpvalue is ledger balance plus holdings value plus uncleared cheques,
                        // minus collateral, pending-detail amounts, allocated margin and
                        // pending-request margin, floored at zero. Example: ledger 1000, holdings
                        // 500, cheques 0, collateral 300, g 100, allocated 200 and pending 100
                        // give 1000+500-300-100-200-100 = 800. A negative sum yields 0. Both
                        // branches of the CASE must be changed together.
                        lcSelQry = lcSelQry + " case when ((( (coalesce(b.cline_ledger_bal_amt,0) +coalesce(d.amt,0) + coalesce(b.cline_unclear_chq_amt,0))-";
                        lcSelQry = lcSelQry + "  nvl(b.effective_total_coll,0) - nvl(g.amt,0)) - nvl(rmosm.ALLOCATED_MARGINVALUE,0) - nvl(f.amt,0)) > 0 then ";
                        lcSelQry = lcSelQry + " (( (coalesce(b.cline_ledger_bal_amt,0)+coalesce(d.amt,0)+coalesce(b.cline_unclear_chq_amt,0))-";
                        lcSelQry = lcSelQry + "  nvl(b.effective_total_coll,0)- nvl(g.amt,0)) - nvl(rmosm.ALLOCATED_MARGINVALUE,0) -nvl(f.amt,0)) else ";
                        lcSelQry = lcSelQry + "  0 end as dpvalue ,b.effective_funds_avl as utilisedfunds,b.effective_total_coll as utilisedsecurities,";
                        lcSelQry = lcSelQry + "(b.cline_opbal_amt-b.effective_total_coll) as shortageamount,            ";
                        // Allocated margin adds the margin, collateral and cash parts from the
                        // latest outstanding date; each part counts as 0 when no outstanding row
                        // joined.
                        lcSelQry = lcSelQry + " (nvl(rmosm.ALLOCATED_MARGINVALUE,0)+nvl(rmosm.allocatedcollateralvalue,0)+nvl(rmosm.allocatedcashvalue,0)) allocatedmarginvalue,";
                        lcSelQry = lcSelQry + " nvl(f.amt,0) as pendingmarginvalue,";
                        lcSelQry = lcSelQry + "(nvl(rmosm2.validatedValue,0)+nvl(rmosm2.validatedCash,0)) as validatedMarginvalue,";
                        lcSelQry = lcSelQry + " (nvl(rmosm2.blockcollateralValue,0)+nvl(rmosm2.blockcashValue,0)) as blockMarginvalue,";
                        lcSelQry = lcSelQry + "g.amt utilisedpendingvalue,as_on_date as asondate,";
                        lcSelQry = lcSelQry + " rmosm.ews_flag as ewsflag";
                        lcSelQry = lcSelQry + " from client_details a left outer join ";
                        // Subquery b takes each client's margin details from the latest tran_date
                        // in tran_summary only, so rows for older dates never reach the result.
                        lcSelQry = lcSelQry + " (select a.party_code,a.frezze_description,a.sett_no,a. as_on_date,a.BCUST_FULL_NAME ,a.invest_stat_desc,a.uci_id,";
                        // The first matching WHEN decides the status letter, and NVL treats a
                        // missing status as 1. A client with both statuses null fails the 9 and F
                        // tests and lands on 'A', because 1 is in (1,2,3,4). An eff_segment_stat
                        // of 9 gives 'Y' whatever the segment status is.
                        lcSelQry = lcSelQry + "CASE WHEN (NVL(a.eff_segment_stat,1) IN (9)) THEN 'Y'";
                        lcSelQry = lcSelQry + "WHEN (NVL(a.SEGMENT_ACCT_STAT,1) IN (9)) OR (NVL(a.EFF_SEGMENT_STAT,1) in (2,3,4,6,7,8)) THEN 'F'";
                        lcSelQry = lcSelQry + "WHEN (NVL(a.SEGMENT_ACCT_STAT,1)IN (1,2,3,4)) or (nvl(a.effective_credit_stat,1)in (1,2,3,4,5,6,A))THEN 'A'";
                        lcSelQry = lcSelQry + "WHEN NVL(a.SEGMENT_ACCT_STAT,1) = 6 THEN 'S'";
                        lcSelQry = lcSelQry + "WHEN (NVL(a.SEGMENT_ACCT_STAT,1) in (5,7,8)) THEN 'G'";
                        lcSelQry = lcSelQry + "WHEN (NVL(a.SEGMENT_ACCT_STAT,1) IN (0)) THEN 'C'";
                        lcSelQry = lcSelQry + "ELSE 'O' END  AS SEGMENT_ACCT_STAT,a.effective_dp_val,a.cline_ledger_bal_amt,a.cline_ledger_ncbal_amt,";
                        lcSelQry = lcSelQry + "a.cline_collateral_value + a.cline_credit_fun2 AS cline_collateral_value,a.cline_unclear_chq_amt,";
                        // Free balance is available funds minus collateral and credit. When the
                        // constitution flag is 'CK', a negative ledger balance is added back as a
                        // positive amount, so a ledger of -200 adds 200.
                        lcSelQry = lcSelQry + @"(a.cline_t0conf_np_amt + a.cline_t0conf_pos_amt) AS cline_credit_fun2,a.cline_whole_deposit_amt AS cline_credit_fun3,(a.effective_funds_avl - (a.effective_collateral_value + a.effective_credit_fun2)
                        + case when (nvl(cline_const_flag,null) = 'CK' and a.cline_ledger_bal_amt < 0) then (cline_ledger_bal_amt*-1) else 0 end) AS cline_free_bal_amt,(a.cline_opbal_amt - a.cline_pb_amt + a.cline_pc_amt + a.cline_sm_amt + a.cline_bm_amt +
                        a.cline_cm_amt + a.cline_am_amt +  a.cline_dm_amt + a.cline_md_bal_amt + a.cline_marg_bal_amt + a.cline_upward_marg_amt +  a.cline_itradeall_amt )cline_opbal_amt,
                        1 cline_const_flag,a.effective_funds_avl,a.effective_collateral_value,a.effective_collateral_nc_value,a.effective_ncsecvalue,
                        a.effective_credit_fun2,a.effective_total_coll+a.effective_mf_coll_amt as effective_total_coll,a.effective_mf_coll_amt,
                        a.EFFECTIVE_MARGIN_AMOUNT,a.dp_holdval, --ADDED FOR AC STMT UTILISED AMT IN TR_QRY_AND_DOWNLOADS
                        a.cline_t0conf_np_amt cline_t0conf_np_amt_, cline_t0conf_pos_amt cline_t0conf_pos_amt_,
                       a.cline_itradeall_amt cline_itradeall_amt_
                        from crm_clientmargin_dtls a where a.tran_date = (select max(tran_date) from tran_summary) ) b on (a.clicode =b.party_code)";
                        lcSelQry = lcSelQry + "left outer join clientmargin_bankanalysis cmb on a.clicode = cmb.party_code";
                        lcSelQry = lcSelQry + " left outer join (";
                        // Subquery d values each client's holdings as balance units times rate on
                        // the latest trans_date of cmumsp_inputload, summed per party.
                        lcSelQry = lcSelQry + "select a.party_code,sum(a.dp_holdval) as dp_holdval,sum(a.Total_BalanceUnits * a.rateval) as amt";
                        lcSelQry = lcSelQry + @" from cmumsp_inputload a where a.trans_date in (select max(trans_date) from cmumsp_inputload)
                        group by a.Party_Code ";
                        lcSelQry = lcSelQry + " ) d on (a.clicode = d.party_code)";
                        lcSelQry = lcSelQry + "left outer join (";
                        lcSelQry = lcSelQry + "select a.Party_Code,";
                        // The oth subquery splits holding values with a positive rate into
                        // OTHER_EQ_VALUE and OTHER_NONEQ_VALUE, using the rate group and the
                        // equity flag.
                        lcSelQry = lcSelQry + "sum(case when a.rateval > 0 and ( a.rategroup is not null or a.rategroup in (17,18,20)) and case when (nvl(a.isinno,'NA') in (select distinct isinno from securitymapping_qd where FUNDTAGGING = 'Y')) then 'EQUITY' else m.equity_flag end = 'Y' then nvl(a.value1,0)  else 0 end )  OTHER_EQ_VALUE,";
                        lcSelQry = lcSelQry + "sum(case when nvl(a.rateval,0) > 0 and ((a.rategroup is not null and (a.rategroup not in (17,18,20))) or nvl(a.rategroup,'NA') = 'NA')  then nvl(a.value1,0)  else 0 end )  OTHER_NONEQ_VALUE";
                        lcSelQry = lcSelQry + " from cmumsp_inputload a,software_master_file_view m where a.isinno = m.isinno and a.Trans_Date = (select max(Trans_Date) from cmumsp_inputload) group by a.Party_Code ";
                        lcSelQry = lcSelQry + ") oth on a.clicode = oth.Party_Code ";
                        lcSelQry = lcSelQry + " left join ( ";
                        // rmosm sums allocated margin per client and pledgee from the latest
                        // MarginDate, so a client with outstanding margin under several pledgees
                        // appears once per pledgee. ews_flag is 'Y' when any grouped row has
                        // status 'Active'.
                        lcSelQry = lcSelQry + " SELECT a.PartyCode,a.PledgeeID,a.PledgeeCode,sum(a.AllocatedMarginValue) ALLOCATED_MARGINVALUE,";
                        lcSelQry = lcSelQry + " sum(a.allocatedcollateralvalue) allocatedcollateralvalue,sum(a.allocatedcashvalue) allocatedcashvalue";
                        lcSelQry = lcSelQry + " ,pledgeeflag mpledgee_flag,";
                        lcSelQry = lcSelQry + " (case when (sum(case when a.status = 'Active' then 1 else 0 end) > 0) is null then '' else";
                        lcSelQry = lcSelQry + " (case when (sum(case when a.status = 'Active' then 1 else 0 end) > 0) = true then 'Y' else 'N' end) end) as ews_flag";
                        lcSelQry = lcSelQry + " FROM RMOSM_MarginOutstanding a where a.MarginDate = ";
                        lcSelQry = lcSelQry + " (select max(MarginDate) from RMOSM_MarginOutstanding) ";
                        lcSelQry = lcSelQry + " group by a.PartyCode,a.PledgeeID,a.PledgeeCode,pledgeeflag ";
                        lcSelQry = lcSelQry + " ) rmosm on rmosm.PartyCode = a.clicode";
                        lcSelQry = lcSelQry + " left outer join (";
                        // Subquery f totals pending-request margin per reference, so each pending
                        // request of a client adds its own row to the result.
                        lcSelQry = lcSelQry + " select cm.cliactivestatus, a.REFNo, a.POA_Date, a.PartyCode, a.PledgeeCode, a.PledgeeID, b.PartyCode as ClientID, sum(b.MARGINVALUE) as Pending_Amount";
                        lcSelQry = lcSelQry + " from POA_MarginRequestSummary a, POA_MarginRequestDetails b, client_Details cm";
                        lcSelQry = lcSelQry + " where a.REFNo = b.Ref_No and cm.clicode=a.partycode and a.status = 'Pending'";
                        lcSelQry = lcSelQry + " group by cm.cliactivestatus, a.REFNo, a.POA_Date, a.PartyCode, a.PledgeeCode, a.PledgeeID, b.PartyCode";
                        lcSelQry = lcSelQry + " ) f on (a.clicode = f.PartyCode)";
                        lcSelQry = lcSelQry + " left outer join ( ";
                        // Subquery g covers only pending detail rows whose Ref_No starts with 'A',
                        // summed per reference.
                        lcSelQry = lcSelQry + " select Ref_No, PartyCode, PledgeeCode, PledgeeID, sum(TransactionAmount) as amt";
                        lcSelQry = lcSelQry + " from POA_MarginRequestDetails where Ref_No like 'A%' and status = 'Pending' group by Ref_No, PartyCode, PledgeeCode, PledgeeID";
                        lcSelQry = lcSelQry + " ) g on a.clicode = g.PartyCode";
                        lcSelQry = lcSelQry + " left outer join(";
                        // rmosm2 works out a utilised-pending value per client and pledgee from
                        // POA-type margin requests. It combines the pended flag, for requests
                        // still waiting against a pending summary, with the latest outstanding
                        // allocation taken as val.
                        lcSelQry = lcSelQry + " select req.PartyCode PartyCode,req.PledgeeId PledgeeId,(nvl(sum(case when req.call_type = 'POA' then val.transaction_amount end),0) -";
                        lcSelQry = lcSelQry + " NVL(sum(case when req.call_type = 'POA' and pended.pendingFlag <> 'Y' then nvl(req.transaction_amount,0) end),0)";
                        lcSelQry = lcSelQry + " + nvl(sum(case when req.call_type = 'POA' then nvl(req.transaction_amount,0) end),0) ) utilisedpendingvalue";
                        lcSelQry = lcSelQry + " from RMOSM_MarginRequest req left join (";
                        lcSelQry = lcSelQry + " select req.ref_no REFNo,1 pendingFlag from RMOSM_MarginRequest req join POA_MarginRequestSummary sum on sum.PartyCode = req.PartyCode and sum.PledgeeCode = req.PledgeeCode";
                        lcSelQry = lcSelQry + " and sum.PledgeeID = req.PledgeeID and (sum.refno = req.ref_no or req.call_type = 'Adhoc')";
                        lcSelQry = lcSelQry + " where request_status = 'Received' and sum.status = 'Pending'";
                        // The first pended branch looks only at requests modified from midnight
                        // ten days ago onward and excludes 'AllPOA' calls. The union branch adds
                        // pay-in or AVP requests with no date limit, and UNION drops references
                        // found by both branches.
                        lcSelQry = lcSelQry + " and req.lastmodified >= TRUNC(SYSDATE) - 10 and req.call_type <> 'AllPOA'";
                        lcSelQry = lcSelQry + " group by req.ref_no";
                        lcSelQry = lcSelQry + " union";
                        lcSelQry = lcSelQry + " select req.ref_no REFNo,1 pendingFlag from RMOSM_MarginRequest req join POA_MarginRequestSummary sum on sum.PartyCode = req.PartyCode and sum.PledgeeCode = req.PledgeeCode";
                        lcSelQry = lcSelQry + " and sum.PledgeeID = req.PledgeeID and (sum.refno = req.ref_no or req.call_type = 'Adhoc')";
                        lcSelQry = lcSelQry + " where sum.status = 'Pending' and (sum.SettlementType='Pay In' or rmosm_margintype = 'AVP')";
                        lcSelQry = lcSelQry + " group by req.ref_no";
                        lcSelQry = lcSelQry + " ) pended on req.ref_no = pended.REFNo left join";
                        lcSelQry = lcSelQry + " (select PartyCode,PledgeeCode,PledgeeID,sum(AllocatedMarginValue) transaction_amount from RMOSM_MarginOutstanding where";
                        lcSelQry = lcSelQry + " MarginDate = (select max(MarginDate) from RMOSM_MarginOutstanding)";
                        lcSelQry = lcSelQry + " group by PartyCode,PledgeeCode,PledgeeID";
                        lcSelQry = lcSelQry + " ) val on req.PartyCode = val.PartyCode and req.PledgeeID = val.PledgeeID and req.PledgeeCode = val.PledgeeCode";
                        lcSelQry = lcSelQry + " group by req.PartyCode,req.PledgeeCode,req.PledgeeId";
                        // In case 1, rmosm2 is limited to the user's firm as pledgee, bound as
                        // pFirmnumber.
                        lcSelQry = lcSelQry + " ) rmosm2 on (a.clicode = rmosm2.PartyCode and rmosm2.pledgeeId = :pFirmnumber)";
                        loParameters.Add(new OracleParameter("pFirmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value));

                        // Only account type 'M' with the listed status letters is kept. The
                        // depository ids are equality matches through single-value IN lists, and a
                        // null id binds as DBNull and matches nothing.
                        lcSelQry = lcSelQry + " where a.acctype = 'M' and b.SEGMENT_ACCT_STAT in ('O','G','F','S','A','Y') and a.nsdldpid in (:pPledgeedpid)";
                        loParameters.Add(new OracleParameter("pPledgeedpid", (object)tcPledgeedpid ?? DBNull.Value));
                        lcSelQry = lcSelQry + " and a.nsdlcltid in (:pPledgeedpcode)";
                        loParameters.Add(new OracleParameter("pPledgeedpcode", (object)tcPledgeedpcode ?? DBNull.Value));
                        // The branch clause carries its own leading ' and', so an empty clause
                        // adds nothing but spaces.
                        lcSelQry = lcSelQry + " " + lcBranchcodeqry + " ";
                        // The POA date is inserted as dd/MMM/yyyy text. The month abbreviation
                        // follows the current culture, and Oracle converts the literal using the
                        // session's date format.
                        lcSelQry = lcSelQry + " and a.activefromdt <= '" + tdPoadate.ToString("dd/MMM/yyyy") + "'";
                        if (!string.IsNullOrEmpty(tcClientfilter))
                        {
                            // The filter is written against alias x, and replacing 'x.' with 'a.'
                            // points it at client_details. It is inserted as raw SQL inside its
                            // own parentheses, so its ORs stay within the surrounding AND chain.
                            lcSelQry = lcSelQry + " and (" + tcClientfilter.Replace("x.", "a.") + ")";
                        }
                        if (!string.IsNullOrEmpty(tcScripfilter))
                        {
                            // Scrip filters are rewritten from alias x to scrip in the same way
                            // and wrapped in parentheses as well.
                            lcSelQry = lcSelQry + " and (" + tcScripfilter.Replace("x.", "scrip.") + ")";
                        }
                        // A client is kept if any free, ledger or non-cash balance is positive,
                        // with or without the holdings value added; a client with all balances
                        // zero and no holdings drops out.
                        lcSelQry = lcSelQry + " and (nvl(b.cline_free_bal_amt,0) + coalesce(d.amt,0) > 0 or nvl(b.cline_ledger_bal_amt,0) + coalesce(d.amt,0) > 0 or nvl(b.cline_free_bal_amt,0) > 0 or nvl(b.cline_ledger_bal_amt,0) > 0 or nvl(b.cline_ncfree_bal_amt,0) > 0 or nvl(b.cline_ledger_ncbal_amt,0) > 0 )";
                        // Clients with the highest free balance come first.
                        lcSelQry = lcSelQry + " order by overalbalance desc";
                        break;
                    case 2:
                        // Case 2 lists pledge and unpledge requests already sent to the pledgee.
                        // The inner query is wrapped as hdr so the outer select can trim the
                        // columns and sort by PartyCode.
                        lcSelQry = "Select hdr.posttranbatch,hdr.refno,hdr.internaldocno,hdr.cp IS_PLEDGEE_CP,hdr.nsdlcltid,";
                        lcSelQry = lcSelQry + "hdr.nsdldpid, hdr.partycode, hdr.firstname,hdr.clitype,hdr.segmentstatus, hdr.PledgeOrUnpledgeType,";
                        lcSelQry = lcSelQry + "hdr.PostedFlag,hdr.AllocateMarginValue,hdr.pendingmarginvalue,hdr.blockmarginvalue,hdr.validatedmarginvalue,hdr.self_sell ";
                        lcSelQry = lcSelQry + "from (";
                        // IS_PLEDGEE_CP is 'N' only for port code TGP; TP1, any other code and a
                        // missing clientmarginposition row all give 'Y'.
                        lcSelQry = lcSelQry + "SELECT a.posttranbatch,a.RefNo, a.internaldocno,(case when rfa.psportcode = 'TP1' then 'Y' when rfa.psportcode = 'TGP' then 'N' else 'Y' end) CP,a.PartyCode, a.PledgeeCode, a.PledgeeID, a.PledgeeName,c.nsdldpid, c.nsdlcltid ,";
                        lcSelQry = lcSelQry + "c.POA_Date, a.SettlementType, c.LegDescription, d.firstname, (case when a.SettlementType = 'Pay In' then 'Pledge' else 'Unpledge' end) as PledgeOrUnpledgeType,";
                        // self_sell is 'Y' for TP1 or TGP with a non-negative ledger, 'N' for TP1
                        // or TG1 with a negative ledger, and 'M' otherwise. TGP with a ledger of
                        // -5 matches neither test and gives 'M'.
                        lcSelQry = lcSelQry + "case when c.postedFlag = 'Y' then 'YES' else 'NO' end as PostedFlag, e.Description, f.req_date,(case when rfa.PSPORTCODE in ('TP1','TGP') and rfa.ledger_bal >= 0 then 'Y'";
                        lcSelQry = lcSelQry + "when rfa.PSPORTCODE in ('TP1','TG1') and rfa.ledger_bal < 0 then 'N' else 'M' end) as self_sell,";
                        lcSelQry = lcSelQry + "f.request_status,'' as nsdlclientid,(select branchcode from client_details lb where lb.clicode = a.partycode) as branchcode,";
                        lcSelQry = lcSelQry + "a.oldMarginValue,a.POAId,";
                        lcSelQry = lcSelQry + "a.ST_BATCH_NO, a.ST_UR_NO, a.st_SignalCode, a.st_SignalDescription,";
                        lcSelQry = lcSelQry + "a.reflectdate, a.effectdate,";
                        lcSelQry = lcSelQry + "a.createdby, a.lastmodified";
                        lcSelQry = lcSelQry + ", nvl(rmosm.ALLOCATED_MARGINVALUE,0) + nvl(rmosm.allocatedcollateralvalue,0)+nvl(rmosm.allocatedcashvalue,0) allocatedmarginvalue,";
                        lcSelQry = lcSelQry + "nvl(f.amt,0) as pendingmarginvalue,";
                        lcSelQry = lcSelQry + "(nvl(rmosm2.validatedValue,0)+nvl(rmosm2.validatedCash,0)) as validatedMarginvalue,";
                        lcSelQry = lcSelQry + "(nvl(rmosm2.blockcollateralValue,0)+nvl(rmosm2.blockcashValue,0)) as blockMarginvalue,a.transactionamount,";
                        // isconfirmed is 'N' only when the summary status is 'Non Confirm'; every
                        // other status, including null, gives 'Y'.
                        lcSelQry = lcSelQry + "rfa.ledger_bal as ledgerbalance,g.amt utilisedpendingvalue ,a.detailscreatedby,a.transactionamount,a.AdhocMargin utilisedamount,case when a.status='Non Confirm' then 'N' else 'Y' end isconfirmed,a.NONCONFIRMREMARKS noconfirmremarks,a.ADHOCCREATEDBY ";
                        lcSelQry = lcSelQry + "from POA_MarginRequestSummary a left join client_Details b on (a.PartyCode = b.clicode) left outer join clientmarginposition rfa on (a.partycode = rfa.party_code)";
                        lcSelQry = lcSelQry + "left join";
                        // Subquery c merges legs from five transfer tables. Two are joined to
                        // poa_master for depository ids and three carry their own. Legs are
                        // grouped per reference, master and POA id, keeping the earliest batch and
                        // the largest leg values. UNION also removes legs that are identical
                        // across tables.
                        lcSelQry = lcSelQry + "(Select aa.refno,min(aa.posttranbatch) posttranbatch,aa.masteroid,aa.poaid,case when count(*)=aa.cpcount then 'Y' when aa.cpcount>0 then 'P' else 'N' end as CP, max(aa.TransactionAmount) as LegTransAmount,";
                        lcSelQry = lcSelQry + "max(aa.nsdldpid) as nsdldpid,max(aa.nsdlcltid) as nsdlcltid,max(aa.poa_date) as POA_Date,max(aa.legdescription) as LegDescription,max(aa.postedflag) as postedFlag  ";
                        lcSelQry = lcSelQry + "From (Select a.internaldocno,a.chequeno,a.TransactionAmount,a.posttranbatch,a.transno,a.refno,a.POAID,a.psportcode,a.masteroid,a.pledgeecode,  ";
                        // legdescription shows the cheque number when one exists and falls back to
                        // the leg description for a null or empty cheque number.
                        lcSelQry = lcSelQry + "a.qty,a.bankidentifier,a.transfromdp,b.nsdldpid,b.nsdlcltid,b.poa_date,b.pontifydps,postedflag,(case when a.psportcode in ('TP1','TGP') then 1 else 0 end) cpcount,(case when (a.chequeno ='' or a.chequeno is null) then a.legdescription Else a.chequeno end ) as legdescription ";
                        lcSelQry = lcSelQry + "From transphysical a,poa_master b Where a.poaid = b.poaid(+)";
                        lcSelQry = lcSelQry + " UNION ";
                        lcSelQry = lcSelQry + "Select a.internaldocno,a.chequeno,a.TransactionAmount,a.posttranbatch,a.transno,a.refno,a.POAID,a.psportcode,a.masteroid,a.pledgeecode,a.qty,a.bankidentifier,a.transfromdp,";
                        lcSelQry = lcSelQry + "b.nsdldpid,b.nsdlcltid,b.poa_date,b.pontifydps,postedflag,(case when a.psportcode in ('TP1','TGP') then 1 else 0 end) cpcount,(case when (a.chequeno ='' or a.chequeno is null) then a.legdescription Else a.chequeno end ) as legdescription From transphysicalhs a,poa_master b";
                        lcSelQry = lcSelQry + " Where a.poaid = b.poaid(+)";
                        lcSelQry = lcSelQry + " UNION ";
                        lcSelQry = lcSelQry + "Select a.internaldocno,a.chequeno,a.TransactionAmount,a.posttranbatch,a.transno,a.refno,a.POAID,a.psportcode,a.masteroid,";
                        lcSelQry = lcSelQry + "a.pledgeecode,a.qty,a.bankidentifier,a.nsdldpid transfromdp,a.nsdldpid,'' as nsdlcltid,a.poa_date,a.pontifydps,postedflag,(case when a.psportcode in ('TP1','TGP') then 1 else 0 end) cpcount,(case when (a.chequeno ='' or a.chequeno is null) then a.legdescription Else a.chequeno end ) as legdescription ";
                        lcSelQry = lcSelQry + "From transphysotheroid a Where a.ptype = 'U'";
                        lcSelQry = lcSelQry + " UNION ";
                        lcSelQry = lcSelQry + "Select a.internaldocno,a.chequeno,a.TransactionAmount,a.posttranbatch,a.transno,a.refno,a.POAID,a.psportcode,a.masteroid,";
                        lcSelQry = lcSelQry + "a.pledgeecode,a.qty,a.bankidentifier,a.nsdldpid transfromdp,a.nsdldpid,'' as nsdlcltid,a.poa_date,a.pontifydps,postedflag,(case when a.psportcode in ('TP1','TGP') then 1 else 0 end) cpcount,(case when (a.chequeno ='' or a.chequeno is null) then a.legdescription Else a.chequeno end ) as legdescription ";
                        lcSelQry = lcSelQry + "From newtransphysotheroid a Where a.ptype = 'U'";
                        lcSelQry = lcSelQry + " UNION ";
                        lcSelQry = lcSelQry + "Select a.internaldocno,a.chequeno,a.TransactionAmount,a.posttranbatch,a.transno,a.refno,a.POAID,a.psportcode,a.masteroid,";
                        lcSelQry = lcSelQry + "a.pledgeecode,a.qty,a.bankidentifier,a.nsdldpid transfromdp,a.nsdldpid,'' as nsdlcltid,a.poa_date,a.pontifydps,postedflag,(case when a.psportcode in ('TP1','TGP') then 1 else 0 end) cpcount,(case when (a.chequeno ='' or a.chequeno is null) then a.legdescription Else a.chequeno end ) as legdescription ";
                        lcSelQry = lcSelQry + "From newtransphysmoneygidpob a Where a.ptype = 'M' ) aa Group By aa.refno,aa.masteroid,aa.poaid,aa.cpcount ";
                        // Subquery c is joined on both refno and POAID, with c's POAID passed
                        // through to_char; client POA map, pledgee details and margin request rows
                        // join as optional extras.
                        lcSelQry = lcSelQry + ") c on (a.refno = c.refno and a.POAID = to_char(c.POAID)) left outer join clientpoa_map d on (a.PartyCode = d.party_code) left outer join POA_Pledgee e on (a.PledgeeID = e.instituteCode) left outer join POA_MarginRequest f on (a.refno = f.ref_no)";
                        lcSelQry = lcSelQry + " left join RMOSM_MarginOutstanding rmosm on (rmosm.PartyCode = a.clicode)";
                        lcSelQry = lcSelQry + " left outer join(";

                        lcSelQry = lcSelQry + " select req.PartyCode PartyCode,req.PledgeeId PledgeeId,(nvl(sum(case when req.call_type = 'POA' then val.transaction_amount end),0) -";
                        lcSelQry = lcSelQry + " NVL(sum(case when req.call_type = 'POA' and pended.pendingFlag <> 'Y' then nvl(req.transaction_amount,0) end),0)";
                        lcSelQry = lcSelQry + " + nvl(sum(case when req.call_type = 'POA' then nvl(req.transaction_amount,0) end),0) ) utilisedpendingvalue";
                        lcSelQry = lcSelQry + " from RMOSM_MarginRequest req left join (";
                        lcSelQry = lcSelQry + " select req.ref_no REFNo,1 pendingFlag from RMOSM_MarginRequest req join POA_MarginRequestSummary sum on sum.PartyCode = req.PartyCode and sum.PledgeeCode = req.PledgeeCode";
                        lcSelQry = lcSelQry + " and sum.PledgeeID = req.PledgeeID and (sum.refno = req.ref_no or req.call_type = 'Adhoc')";
                        lcSelQry = lcSelQry + " where request_status = 'Received' and sum.status = 'Pending'";
                        lcSelQry = lcSelQry + " and req.lastmodified >= TRUNC(SYSDATE) - 10 and req.call_type <> 'AllPOA'";
                        lcSelQry = lcSelQry + " group by req.ref_no";
                        lcSelQry = lcSelQry + " union";
                        lcSelQry = lcSelQry + " select req.ref_no REFNo,1 pendingFlag from RMOSM_MarginRequest req join POA_MarginRequestSummary sum on sum.PartyCode = req.PartyCode and sum.PledgeeCode = req.PledgeeCode";
                        lcSelQry = lcSelQry + " and sum.PledgeeID = req.PledgeeID and (sum.refno = req.ref_no or req.call_type = 'Adhoc')";
                        lcSelQry = lcSelQry + " where sum.status = 'Pending' and (sum.SettlementType='Pay In' or rmosm_margintype = 'AVP')";
                        lcSelQry = lcSelQry + " group by req.ref_no";
                        lcSelQry = lcSelQry + " ) pended on req.ref_no = pended.REFNo left join";
                        lcSelQry = lcSelQry + " (select PartyCode,PledgeeCode,PledgeeID,sum(AllocatedMarginValue) transaction_amount from RMOSM_MarginOutstanding where";
                        lcSelQry = lcSelQry + " MarginDate = (select max(MarginDate) from RMOSM_MarginOutstanding)";
                        lcSelQry = lcSelQry + " group by PartyCode,PledgeeCode,PledgeeID";
                        lcSelQry = lcSelQry + " ) val on req.PartyCode = val.PartyCode and req.PledgeeID = val.PledgeeID and req.PledgeeCode = val.PledgeeCode";
                        lcSelQry = lcSelQry + " group by req.PartyCode,req.PledgeeCode,req.PledgeeId";
                        // Here rmosm2 is matched on each request's own pledgee id, not on the firm
                        // number used in case 1.
                        lcSelQry = lcSelQry + " ) rmosm2 on (a.clicode = rmosm2.PartyCode and rmosm2.pledgeeId = a.pledgeeid)";
                        lcSelQry = lcSelQry + " left outer join (";
                        lcSelQry = lcSelQry + "select Ref_No, PartyCode, PledgeeCode, PledgeeID, sum(TransactionAmount) as amt";
                        lcSelQry = lcSelQry + " from POA_MarginRequestDetails where Ref_No like 'A%' and status = 'Pending' group by Ref_No, PartyCode, PledgeeCode, PledgeeID";
                        lcSelQry = lcSelQry + ") g on a.clicode = g.PartyCode";
                        // Only requests flagged SendtoPledgee = 1 with the user's firm as pledgee
                        // code are returned. pFirmnumber is added here as well, because case 1's
                        // parameters are never added on this path.
                        lcSelQry = lcSelQry + " where a.SendtoPledgee = 1 and a.pledgeecode in (:pFirmnumber)";
                        loParameters.Add(new OracleParameter("pFirmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value));
                        // Unlike case 1, a blank depository id drops the filter entirely, so an
                        // empty tcPledgeedpid returns requests for every depository id.
                        if (!string.IsNullOrWhiteSpace(tcPledgeedpid))
                        {
                            lcSelQry = lcSelQry + " and nsdldpid in (:pPledgeedpid)";
                            loParameters.Add(new OracleParameter("pPledgeedpid", tcPledgeedpid));
                        }
                        if (!string.IsNullOrWhiteSpace(tcPledgeedpcode))
                        {
                            lcSelQry = lcSelQry + " and nsdlcltid in (:pPledgeedpcode)";
                            loParameters.Add(new OracleParameter("pPledgeedpcode", tcPledgeedpcode));
                        }
                        // The whitespace check skips the branch clause when no restriction was
                        // built.
                        if (!string.IsNullOrWhiteSpace(lcBranchcodeqry)) lcSelQry = lcSelQry + " " + lcBranchcodeqry + " ";
                        // Both bounds are inclusive and inserted as dd/MMM/yyyy text, so they
                        // depend on culture and session date format in the same way as case 1.
                        lcSelQry = lcSelQry + " and (POA_Date >= '" + tdFromdte.ToString("dd/MMM/yyyy") + "' and POA_Date <= '" + tdTodate.ToString("dd/MMM/yyyy") + "')  ";
                        if (!string.IsNullOrEmpty(tcClientfilter))
                        {
                            lcSelQry = lcSelQry + " and (" + tcClientfilter.Replace("x.", "a.") + ")";
                        }
                        if (!string.IsNullOrEmpty(tcScripfilter))
                        {
                            lcSelQry = lcSelQry + " and (" + tcScripfilter.Replace("x.", "scrip.") + ")";
                        }
                        // Closes hdr; sorting outside it orders the final rows by party.
                        lcSelQry = lcSelQry + ") hdr order by PartyCode";
                        break;
                }

                // The command runs on the caller's open connection. The adapter is stored on
                // loLdcommon and replaces any earlier one.
                OracleCommand loCommand = new OracleCommand(lcSelQry, loLdcommon.gcConn);
                // Binding by name is required. Parameters were added in build order, branch
                // placeholders first, while those placeholders sit later in the text, so
                // positional binding would pair values with the wrong markers.
                loCommand.BindByName = true;
                loCommand.Parameters.AddRange(loParameters.ToArray());
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                // Because the connection is already open, Fill uses it and leaves it open
                // afterwards, which is why the explicit closes follow on each path.
                Int32 I3 = loLdcommon.moDataadapter.Fill(loDatatable);

                // No rows counts as a failure: message 5010199 is set and null is returned, so
                // callers never receive an empty table.
                if (loDatatable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = s_Ldcommon.GetAllMessage(5010199);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // On success gcErrormessage carries the row count, for example 'Data found, Count
                // : 12', so callers should check the returned table, not the message field, to
                // detect success.
                loLdcommon.gcErrormessage = "Data found, Count : " + loDatatable.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return loDatatable;
            }
            catch (Exception ex)
            {
                // Stays 0 when no number can be read from the stack trace.
                int lnLineNo = 0;

                // Tries to read a line number out of the stack trace text; anything TryParse
                // cannot parse leaves lnLineNo at 0 without throwing.
                if (Regex.IsMatch(ex.StackTrace, "([0-9]+)"))
                {
                    if (Regex.Match(ex.StackTrace, "([0-9]+)").Index > 0)
                    {
                        int.TryParse(new string(ex.StackTrace.Substring(ex.StackTrace.IndexOf("([0-9]+)", 0) + 6).TakeWhile(char.IsDigit).ToArray()), out lnLineNo);
                    }
                }

                // Replaces any earlier gcErrormessage with the exception text, this method's name
                // and the line number found above.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + " Method : " + MethodBase.GetCurrentMethod().Name + " @ Line no. :" + lnLineNo;

                // The log also receives the firm, the user and the query text as built up to the
                // failure, which is partial when the error happened while the query was being
                // built.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, (lcSelQry));
                // The connection is closed on this path too, so every exit after the open-state
                // check leaves it closed, and failures reach the caller only as null plus
                // gcErrormessage.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
