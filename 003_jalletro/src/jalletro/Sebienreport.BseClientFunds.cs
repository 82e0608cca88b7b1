/*
 * Builds and runs one grouped Oracle query that returns per-client, per-scrip fund, pledge and
 * margin figures for a single reporting exchange and segment on a given transaction date, and
 * hands them back as a new DataTable. Everything goes through the shared ldclasslibrary object:
 * its open connection runs the query, its branch and filter settings shape the WHERE clause, and
 * its gcErrormessage carries the outcome. Checks come first, then branch filters, then the SELECT,
 * then optional WHERE clauses, then the GROUP BY, all joined into one SQL string. Every exit after
 * the connection check closes the shared connection, so the caller must reopen it before the next
 * call.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Ldcommon;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Linq.Expressions;
using System.Net.Mail;
using System.Net.Mime;


namespace jalletro
{
    /// <summary>
    /// This class is used for esb reports 
    /// </summary>

    public partial class Sebienreport
    {
        /// <summary>
        /// Returns the filled table on success and null on any failure; the reason for a null is
        /// left in loLdcommon.gcErrormessage. Of the parameters, the transaction date feeds every
        /// dated join, the market date feeds the incentive-date test, the two exchange strings
        /// become bind values, and tnIncludemarginaccount, tnRecomade and tnReconciledbalanceonly
        /// each switch on an optional WHERE clause. tcOperation must be non-blank.
        /// </summary>
        public DataTable BseClientFunds(DateTime tdTransactiondate,
        Ldcommon.ldclasslibrary loLdcommon, int tnIncludemarginaccount,
        int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate,
        string tcOperation, int tnRecomade, int tnCheckSegmentactivation,
        string tcReportingexchangecode, string tcReportingexchangesegment,
        int tnIncludebentopoolstk, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate,
        int tnIncludecashcollateral, int tnIncludeInstclient, int tnDaytodaypledge, string tcCommodityfirmnumber)
        {
            // Starts empty and is declared outside the try so the catch block can still log
            // whatever SQL text had been built when the failure happened.
            string lcSqlstring = string.Empty;
            string lcBranchclause, lcBranchclause1;
            // Serves as the loop index while the branch lists are built and later takes the row
            // count returned by Fill.
            int n;
            string lcOperation;
            DataTable poBseclientfundsdt;

            // Any exception raised below, including ones from string handling on null or empty
            // inputs, ends up in the catch block, which logs it and returns null.
            try
            {

                // With no open connection nothing is closed or logged; the message is appended, so
                // earlier text in gcErrormessage is kept in front of it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {

                    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + @"database not open";
                    return null;
                }

                // The bitness check only blocks a 32-bit process on a 64-bit OS. On a 32-bit OS
                // the method carries on.
                if (Environment.Is64BitOperatingSystem == true)
                {

                    if (Environment.Is64BitProcess == false)
                    {
                        // Unlike the closed-connection case, this assignment replaces any earlier
                        // error text.
                        loLdcommon.gcErrormessage = @"please migrate the exe to 64 bit to proceed";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            // The connection is closed even on this early exit, so the caller sees
                            // the same closed state as after a successful run.
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                }
                // A null tcOperation makes Trim throw, which goes through the catch block, and the
                // method returns null with the error logged rather than this message.
                if (string.IsNullOrEmpty(tcOperation.Trim()))
                {
                    loLdcommon.gcErrormessage = @"provide operation name";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;

                }

                // Both clauses stay empty unless the branch rules below fill them. An empty clause
                // adds only a space to the SQL, so users outside those rules get no branch
                // restriction.
                lcBranchclause = string.Empty;

                lcBranchclause1 = string.Empty;
                // Only branch ids that start with "H" but are not exactly "HO" get a branch
                // filter. "HO" itself and ids with any other first letter see all branches. An
                // empty gcBranchid makes Substring throw and lands in the catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "HO")
                    {
                        // With gnSubho set, the filter becomes an IN list over gaSubbranchho.
                        // Otherwise it is a single equality on gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            n = 1;
                            lcBranchclause = "and nvl(client_creation.BRANCH_CODE,'.') in (";

                            // Each element is quoted and followed by a comma. The loop stops once
                            // the next element is blank. For {"B1","B2",""} it produces "in
                            // ('B1','B2',)" before the cleanup. Only the next element is tested,
                            // so a blank first element is still added as ''.
                            for (n = 0; n < loLdcommon.gaSubbranchho.Length; n++)
                            {

                                lcBranchclause = lcBranchclause + "'" + loLdcommon.gaSubbranchho[n] + "'" + ",";

                                // Keeps the look-ahead at n + 1 inside the array. The last element
                                // is appended without a lookahead test, and the loop then ends on
                                // its own.
                                if ((n + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    // A non-blank next element lets the loop go on to the next
                                    // code. A blank one closes the list early.
                                    if (loLdcommon.gaSubbranchho[n + 1].Trim() != string.Empty)
                                    {
                                        lcBranchclause += string.Empty;
                                    }
                                    else
                                    {

                                        // The closing parenthesis added here is removed again by
                                        // the TrimEnd below. The final text is therefore the same
                                        // whether the loop breaks here or runs to the end of the
                                        // array.
                                        lcBranchclause += ")";
                                        break;

                                    }
                                }

                            }
                            // TrimEnd removes every trailing ')' and ',' and then adds exactly one
                            // ')'. "in ('B1','B2',)" becomes "in ('B1','B2')".
                            lcBranchclause = lcBranchclause.TrimEnd(')', ',') + ")";

                            // A second IN list, built from gaSubbranchcode, is added only when at
                            // least one of the seven family, dealer, team-leader, introducer or
                            // relationship filter flags is 1. It is appended after the first
                            // clause, so both restrictions apply together.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                n = 0;
                                lcBranchclause1 += "and nvl(client_creation.BRANCH_CODE,'.') in (";

                                for (n = 0; n < loLdcommon.gaSubbranchcode.Length; n++)
                                {


                                    // Every arm of this if/else chain appends the same quoted code
                                    // and comma, so the list comes out the same whichever filter
                                    // flag is set.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcBranchclause1 = lcBranchclause1 + "'" + loLdcommon.gaSubbranchcode[n] + "'" + ",";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcBranchclause1 = lcBranchclause1 + "'" + loLdcommon.gaSubbranchcode[n] + "'" + ",";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcBranchclause1 = lcBranchclause1 + "'" + loLdcommon.gaSubbranchcode[n] + "'" + ",";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcBranchclause1 = lcBranchclause1 + "'" + loLdcommon.gaSubbranchcode[n] + "'" + ",";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcBranchclause1 = lcBranchclause1 + "'" + loLdcommon.gaSubbranchcode[n] + "'" + ",";

                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcBranchclause1 = lcBranchclause1 + "'" + loLdcommon.gaSubbranchcode[n] + "'" + ",";

                                    }
                                    else
                                    {
                                        lcBranchclause1 = lcBranchclause1 + "'" + loLdcommon.gaSubbranchcode[n] + "'" + ",";

                                    }



                                    // Uses the same early-stop rule as the first list: a blank
                                    // next element closes the list and ends the loop.
                                    if ((n + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[n + 1].Trim() != string.Empty)
                                        {
                                            lcBranchclause1 += string.Empty;
                                        }
                                        else
                                        {

                                            lcBranchclause1 += ")";
                                            break;

                                        }
                                    }

                                }
                                // Normalises the ending the same way as the first list, leaving a
                                // single closing parenthesis after the last quoted code.
                                lcBranchclause1 = lcBranchclause1.TrimEnd(')', ',') + ")";

                            }
                        }
                        else
                        {
                            // Without sub-HO mode the client's branch code must equal gcBranchcode
                            // exactly. A null branch code becomes '.' through nvl, so it never
                            // matches a real code.
                            lcBranchclause = "and nvl(client_creation.BRANCH_CODE,'.')='" + loLdcommon.gcBranchcode + "'";

                        }



                    }

                }


                // Single quotes are removed before tcOperation is placed inside an instr literal.
                // instr > 0 then matches rows whose trimmed OPERATION appears anywhere inside that
                // text, so "BUY,SELL" matches 'SELL'.
                lcOperation = @" and (instr('" + tcOperation.Replace("'", "") + @"',trim(pd_xndtl.OPERATION))>0)";

                // A fresh table is made on each call, so rows from an earlier run are never
                // carried over.
                poBseclientfundsdt = new DataTable();

                lcSqlstring = string.Empty;


                // The inline view inst gives each client a DMAT_UNDERLYING_ACCTCODE: the first
                // account_contact match on MARGIN_RECO_PARENT and the client's category, or the
                // client's own code when there is none. Every dated join embeds the date as
                // MM/dd/yyyy and parses it with 'mm/dd/yyyy', so the two formats must stay in
                // step. As a worked DECODE example, PLEDGE with EXCH_SEGMENT_TO 'NA', eodflag 'N',
                // PAYIN_DEBIT_Q 100 and CLEAR_Q_BAL 40 adds 60. ESB_MARGIN_GROUPING picks the
                // smaller of the two amounts, 300 from 500 and 300. The final WHERE test drops
                // rows whose pay-in plus clear balance is not above zero.
                lcSqlstring += @"SELECT (CASE WHEN INST.DEMAT_UNDERLYING_ACCTCODE IS NULL THEN 'N' ELSE 'C' END) CUSTTYPE,
                                        (CASE WHEN INST.DEMAT_UNDERLYING_ACCTCODE IS NULL THEN account.CLIENT_CODE ELSE   INST.DEMAT_UNDERLYING_ACCTCODE END  ) CLIENT_CODE,
                                            NVL(SCRIP_SYMBOL,'') SUBSCRIPT, LEAST(RMS_Temporary_cash_margin.scrip_cd,RMS_Temporary_eod_balance.scrip_cd) SCRIP_CD,
                                            NVL(SECURITY_CODE,'') EXCH_SEC_CODE,NVL(isin,'') ISIN,NVL(RMS_Temporary_cash_margin.sys_NSE_bsecondisellot,0) NSE_MINLOT,
                                            NVL(RMS_Temporary_cash_margin.sys_NSE_bsecondisellot,0) BSE_MINLOT,
                                            SUM(decode(EXCH_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',
                                            decode(EXCH_SEGMENT_TO,:pcSegment,:pcExchange,'XXX','NA'))) EXCH_FROM,
                                            SUM(decode(EXCH_SEGMENT_TO,:pcSegment,:pcExchange,'XXX',
                                            decode(EXCH_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX','NA'))) EXCH_TO,
                                            SUM(decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',
                                            decode(TRADING_SEGMENT_TO,:pcSegment,:pcExchange,'XXX','NA'))) TRADING_FROM,
                                            SUM(decode(TRADING_SEGMENT_TO,:pcSegment,:pcExchange,'XXX',
                                            decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX','NA'))) TRADING_TO,
                                            SUM(DECODE(EXCH_SEGMENT_TO,'NA',decode(eodflag,'Y',NVL(CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0)-NVL(CLEAR_Q_BAL,0)),nvl(qty_charged,0))) PLEDGE,
                                            SUM(NVL(EOD_Q_BAL,0)) TRADECASH,
                                            SUM(DECODE(eodflag,'Y',NVL(clear_q_bal_nontrd,0),NVL(PAYIN_DEBIT_Q,0)-NVL(clear_q_bal,0))) NOTRADECASH,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX', DECODE(EXCH_SEGMENT_TO,'NA',decode(eodflag,'Y',NVL(RMS_Temporary_eod_balance.CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0)),NVL(QTY_CHARGED,0)))) EXCH_PRO_CASH_MINE,
                                            0 EXCH_PRO_CASH_OTHER,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',DECODE(TRADING_SEGMENT_TO,'NA',DECODE(decode(eodflag,'Y',eod_q_bal,payin_debit_q),0,0,1000,1000,1))*NVL(QTY_CHARGED,0))) CASH_PRO_CASH_MINE,
                                            0 CASH_PRO_CASH_OTHER,
                                            SUM(decode(eodflag,'Y',NVL(mod_cash_limit,0),(NVL(RMS_Temporary_eod_balance.clear_q_bal,0) - nvl(clear_q_bal_nontrd,0)))) EX_VAL,
                                            SUM(decode(eodflag,'Y', NVL(mod_trd_limit,0),(NVL(RMS_Temporary_eod_balance.clear_q_bal,0) - nvl(clear_q_bal_nontrd,0)))) TR_VAL,
                                            SUM(decode(eodflag,'Y', NVL(mod_cash_limit-qty_charged,0),(NVL(RMS_Temporary_eod_balance.clear_q_bal,0)-nvl(clear_q_bal_nontrd,0)))) TRDPS_VAL,
                                            SUM(DECODE(eodflag,'Y',NVL(PAYIN_DEBIT_Q,0),(NVL(PAYIN_DEBIT_Q,0)-nvl(clear_q_bal,0)))) TOTAL,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',decode(eodflag,'Y',NVL(CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0))),0)) NSEMARGINABLE,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,'NSE.CD','NSE.CD','XXX',decode(eodflag,'Y',NVL(CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0))),0)) CDSNMARGINABLE,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,'BSE.CD','BSE.CD','XXX',decode(eodflag,'Y',NVL(CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0))),0)) CDSBMARGINABLE,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,'BSE.BO','BSE.BO','XXX',decode(eodflag,'Y',NVL(CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0))),0)) BSEMARGINABLE,
                                            0 NSEMTM,
                                            0 BSEMTM,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*DECODE(eodflag,'Y',NVL(mod_cash_limit,0),1,1,(nvl(clear_q_bal,0)-nvl(clear_q_bal_nontrd,0)),(nvl(payin_debit_q,0)-nvl(clear_q_bal_nontrd,0))))) CSHFREEBAL,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*DECODE(eodflag,'Y',NVL(ADDON_BAL,0),(PAYIN_DEBIT_Q-nvl(clear_q_bal,0))))) ADDONBAL,
                                            SUM(decode(EXCH_SEGMENT_FROM,'NA',1,0)* decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*decode(eodflag,'Y',NVL(ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))) INVESTOR_ADDON,
                                            SUM(decode(EXCH_SEGMENT_FROM,'NA',1,0)*decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*decode(eodflag,'Y',NVL(MTF_ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))) INVESTOR_MTF_ADDON,
                                            decode(eodflag,'Y',E1.rms_amt,C1.rms_amt) SHY_EARMARKING,
                                            decode(eodflag,'Y',C2.rms_amt,E2.rms_amt) MARGIN_GRP_EOD_LIMIT,
                                            SUM(0) TRDPS_TO_MGL,
                                            SUM(0) TRDPRO_TO_MGL,
                                            SUM(decode(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',decode(eodflag,'Y',nvl(ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))),0))  INVESTOR_ADDON_TO_MGL,
                                            SUM(decode(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',decode(eodflag,'Y',nvl(MTF_ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))),0))) INVESTOR_MTF_ADDON_TO_MGL,
                                            SUM(decode(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*DECODE(eodflag,'Y',NVL(TOTAL_BAL,0),(PAYIN_DEBIT_Q-nvl(clear_q_bal,0))))) + SUM(decode(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*decode(eodflag,'Y',mod_trd_limit,(nvl(clear_q_bal,0)-nvl(clear_q_bal_nontrd,0))))) TOTALDPMARGIN,
                                            e1.rms_amt ESB_EARMARKING,
                                            (case when nvl(temporary_cash_margin.rms_amt,0)>e2.rms_amt then e2.rms_amt else nvl(temporary_cash_margin.rms_amt,0) end) ESB_MARGIN_GROUPING,
                                            SUM(RMS_Temporary_bentomgl.total_bal) BENTOMGLTOTAL,
                                            SUM(DECODE(eodflag,'Y', NVL(rms_Temporary_cash_margin.SPAN_MARGIN,0),(NVL(rms_Temporary_cash_margin.PAYIN_DEBIT_Q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))) SPANMARGIN,
                                            SUM(DECODE(eodflag,'Y', NVL(rms_Temporary_cash_margin.EXREXPOSURE_MARGIN,0),(NVL(rms_Temporary_cash_margin.PAYIN_DEBIT_Q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))) EXREXPOSURE_MARGIN,
                                            SUM(DECODE(eodflag,'Y', NVL(rms_Temporary_cash_margin.NEW_CONTRACT_MARGIN,0),(NVL(rms_Temporary_cash_margin.PAYIN_DEBIT_Q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))) NEW_CONTRACT_MARGIN,
                                            SUM(DECODE(eodflag,'Y',nvl(CUSTOMER_PART_CP,0),decode(CUSTOMER_PART_FLAG,nvl(CUSTOMER_PART_CP,0),0,dmat_cash_addon+ag_tot_margin+sum(EPI_MARGIN)+sum(exstock_addon_margin)+dmatare_margin+custodian_bal))) CUSTOMER_PART_CP,
                                            SUM(DECODE(eodflag,'Y',nvl(BROKER_PART_CP,0),decode(BROKER_PART_FLAG,nvl(BROKER_PART_CP,0),0,sum(extreme_loss)+sum(ident_margin)+sum(glob_extreme_loss)+agtot_dertnntrdtotdp)))  BROKER_PART_CP,
                                            SUM(DECODE(eodflag,'Y',nvl(ADDL_MARGIN,0),0))  INVESTOR_ADDON_MOD_ADD,
                                            SUM(DECODE(eodflag,'Y',nvl(MTF_ADDL_MARGIN,0),0)) INVESTOR_MTF_ADDON_MOD_ADD,
                                            SUM(DECODE(eodflag,'Y',nvl(ADDONBONUS,0),0)) ADDONBONUS,
                                            'N' STRICTCASHFLAG,
                                            :pcExchange EXCH,
                                            :pcSegment SEGMENT,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*DECODE(eodflag,'Y',NVL(CLEAR_Q_BAL,0),(PAYIN_DEBIT_Q-nvl(clear_q_bal,0)))) * DECODE(EXCUSION_CP,'Y',EXCUSION_QTY,1))CASHAFTEXCLUSION,
                                            SUM(DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*DECODE(eodflag,'Y',NVL(MTF_ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))) *
                                            DECODE(EXCUSION_CP,'Y',EXCUSION_QTY,1))CASHAFTEXCLUSION_ADDON,
                                            stock_group_mtf_sum,
                                            dofa_date MTF_INCEPTION_DT,
                                            nrml_isin_mtf_flag MTF_FLAG
                                            FROM RMS_Temporary_grouping_setting,
                                            account, security_grouping,TRADING_ACCOUNT_VIEW,
                                            (Select Client_creation.*,
                                            nvl((Select Account_code from account_contact
                                                where account_contact.relationship_code=MARGIN_RECO_PARENT
                                                and account_contact.relationship_type=client_creation.cli_category and rownum=1),client_code) as DMAT_UNDERLYING_ACCTCODE

                                            from client_creation) inst
                                            left outer join RMS_Temporary_bentomgl
                                            on RMS_Temporary_bentomgl.client_code=inst.DMAT_UNDERLYING_ACCTCODE
                                            and RMS_Temporary_bentomgl.date_of_transaction = TO_DATE('" + tdTransactiondate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy'),
                                            RMS_Temporary_cash_margin
                                            left outer join RMS_Temporary_eod_balance
                                            on RMS_Temporary_cash_margin.LED_ACCT=RMS_temporary_eod_balance.client_code
                                            and RMS_Temporary_cash_margin.scrip_cd=RMS_Temporary_eod_balance.scrip_cd
                                            and RMS_Temporary_eod_balance.date_of_transaction=TO_DATE('" + tdTransactiondate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy')
                                            left outer join RMS_Temporary_setting E1
                                            on RMS_Temporary_cash_margin.LED_ACCT=E1.client_code
                                            and E1.date_of_transaction=TO_DATE('" + tdTransactiondate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy')

                                            left outer join RMS_Temporary_setting C2
                                            on RMS_Temporary_cash_margin.LED_ACCT=c2.client_code
                                            and C2.date_of_transaction=TO_DATE('" + tdTransactiondate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy')
                                            left outer join RMS_Temporary_setting E2
                                            on E2.client_code = inst.DMAT_UNDERLYING_ACCTCODE
                                            and E2.date_of_transaction=TO_DATE('" + tdTransactiondate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy')
                                            left outer join RMS_Temporary_setting C1
                                            on C1.client_code=inst.DMAT_UNDERLYING_ACCTCODE
                                            and C1.date_of_transaction=TO_DATE('" + tdTransactiondate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy')
                                            LEFT OUTER JOIN RMS_Temporary_setting
                                            ON RMS_Temporary_cash_margin.LED_ACCT=RMS_Temporary_setting.client_code
                                            and RMS_Temporary_setting.date_of_transaction=TO_DATE('" + tdTransactiondate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy')
                                            LEFT OUTER JOIN RMS_Temporary_temporary_cash_margin temporary_cash_margin
                                            ON RMS_Temporary_cash_margin.LED_ACCT=temporary_cash_margin.client_code
                                            and temporary_cash_margin.date_of_transaction=TO_DATE('" + tdTransactiondate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy')
                                            and RMS_Temporary_cash_margin.scrip_cd=temporary_cash_margin.scrip_cd
                                            LEFT OUTER JOIN
                                            RMS_TEMPORARY_EVERY_TRANSACTION transaction27
                                            ON inst.CLIENT_CODE=transaction27.client_code
                                            and RMS_Temporary_cash_margin.scrip_cd=transaction27.scrip_cd
                                            left outer join RMS_Temporary_scrip sc
                                            on RMS_Temporary_cash_margin.scrip_cd=sc.scrip_cd
                                            where nvl(RMS_Temporary_cash_margin.payin_debit_q,0)+nvl(RMS_Temporary_eod_balance.CLEAR_Q_BAL,0)>0
                                            and TRADING_ACCOUNT_VIEW.account_code(+)= inst.CLIENT_CODE";

                // Unless tnIncludemarginaccount is 1, only accounts flagged 'N' for
                // margin_account_yn are kept.
                if (tnIncludemarginaccount != 1)
                {
                    lcSqlstring += @" and account.margin_account_yn = 'N' ";
                }

                // tnRecomade 0 keeps clients with no CP_SYSTEM_MADE row, 1 keeps only clients that
                // have one, and any other value adds no filter.
                if (tnRecomade == 0)
                {
                    lcSqlstring += @" AND NOT EXISTS (SELECT 1 FROM CP_SYSTEM_MADE sm WHERE sm.client_code = inst.CLIENT_CODE)";
                }
                else if (tnRecomade == 1)
                {
                    lcSqlstring += @" AND EXISTS (SELECT 1 FROM CP_SYSTEM_MADE sm WHERE sm.client_code = inst.CLIENT_CODE)";
                }

                // Value 0 keeps rows where pay-in minus clear balance is zero, or where the
                // eodflag-dependent limit is zero, or where clear_q_bal is zero. With pay-in 100
                // and clear 100 the difference is 0, so the row passes. Value 1 drops the last of
                // these tests, and any other value adds no filter.
                if (tnReconciledbalanceonly == 0)
                {

                    lcSqlstring += @" and ((nvl(rms_Temporary_cash_margin.payin_debit_q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))=0
                                                or decode(rms_Temporary_cash_margin.eodflag,'Y',nvl(rms_Temporary_cash_margin.mod_cash_limit,0)
                                                ,(nvl(RMS_Temporary_eod_balance.clear_q_bal,0)-nvl(trading_account_view.clear_q_bal_nontrd,0)))=0
                                                or nvl(clear_q_bal,0)=0)";

                }
                else if (tnReconciledbalanceonly == 1)
                {

                    lcSqlstring += @" and ((nvl(rms_Temporary_cash_margin.payin_debit_q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))=0
                                                or decode(rms_Temporary_cash_margin.eodflag,'Y',nvl(rms_Temporary_cash_margin.mod_cash_limit,0)
                                                ,(nvl(RMS_Temporary_eod_balance.clear_q_bal,0)-nvl(trading_account_view.clear_q_bal_nontrd,0)))=0)";

                }

                // Restricts clients to the firm in gcFirmnumber. A null firm name is compared as
                // '.', so those clients are left out unless the firm number is '.'.
                lcSqlstring = lcSqlstring + @" and nvl(INST.CLIENT_CREATION_FIRMNAME,'.')='" + loLdcommon.gcFirmnumber + "'";

                // Both branch clauses begin with "and", so they can only be appended after the
                // WHERE clause has started. When empty they add only whitespace.
                lcSqlstring += @" " + lcBranchclause;
                lcSqlstring += @" " + lcBranchclause1;


                // Ties each account row to its inst client and requires the account itself to
                // belong to the same firm number.
                lcSqlstring = lcSqlstring + @"  and account.client_code=inst.client_code
                                            and client_creation_firm.firm_number=inst.CLIENT_CREATION_FIRMNAME
                                            and account.firm_number = '" + loLdcommon.gcFirmnumber + @"'";

                // security_grouping and the grouping settings are outer-joined on the bound
                // exchange and segment, with security_grouping matching any segment that contains
                // the bound value. Oracle's LEAST returns null when either scrip code is null.
                // Eod-balance rows for scrips typed MCS or BITS must have the literal scrip code
                // 'DIPOOL16'. transaction27 rows with no incentive date count as dated on
                // tdMarketdate. Its exchange must be 'NSE', so rows without a matching
                // transaction27 row are dropped.
                lcSqlstring = lcSqlstring + @"   and security_grouping.exchange (+)=:pcExchange
                                            and security_grouping.segment(+) LIKE '%' || :pcSegment || '%'
                                            and LEAST(RMS_Temporary_cash_margin.scrip_cd,RMS_temporary_eod_balance.scrip_cd)=security_grouping.scrip_cd(+)
                                            and RMS_Temporary_scrip_inherit.from_scrip (+)= LEAST(RMS_Temporary_cash_margin.scrip_cd,RMS_Temporary_eod_balance.scrip_cd)
                    and RMS_Temporary_grouping_setting.exchange(+) = :pcExchange
                    and RMS_Temporary_grouping_setting.segment(+) = :pcSegment
                    and rms_Temporary_cash_margin.scrip_cd=RMS_Temporary_grouping_setting.scrip_cd
                    and RMS_Temporary_eod_balance.scrip_cd  like  decode(sc.scrip_type,'MCS','DIPOOL16',decode(sc.scrip_type,'BITS','DIPOOL16',RMS_Temporary_eod_balance.scrip_cd))
                    and NVL(RMS_Temporary_bentomgl.scrip_cd,LEAST(RMS_Temporary_cash_margin.scrip_cd,RMS_Temporary_eod_balance.scrip_cd)) = LEAST(RMS_Temporary_cash_margin.scrip_cd,RMS_Temporary_eod_balance.scrip_cd)
                    and NVL(transaction27.incentive_date,TO_DATE('" + tdMarketdate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy'))  = TO_DATE('" + tdMarketdate.ToString("MM/dd/yyyy") + @"','mm/dd/yyyy')
                    and nvl(transaction27.exchange,' ')='NSE'
                    and nvl(transaction27.segment,' ') like '%' || :pcSegment || '%'";

                // Every non-aggregated SELECT expression must appear here word for word, or Oracle
                // refuses the statement as not a GROUP BY expression, so any change to a plain
                // SELECT column needs the same change here. The extra eodflag-dependent
                // expressions listed here also split groups, so rows that differ in them come back
                // as separate result rows.
                lcSqlstring = lcSqlstring + @"  GROUP BY (CASE WHEN INST.DEMAT_UNDERLYING_ACCTCODE IS NULL THEN 'N' ELSE 'C' END),
                                                    (CASE WHEN INST.DEMAT_UNDERLYING_ACCTCODE IS NULL THEN account.CLIENT_CODE ELSE   INST.DEMAT_UNDERLYING_ACCTCODE END  ) ,
                                                    SCRIP_SYMBOL, LEAST(RMS_Temporary_cash_margin.scrip_cd,RMS_Temporary_eod_balance.scrip_cd), SECURITY_CODE, ISIN,nvl(RMS_Temporary_cash_margin.sys_NSE_bsecondisellot,0),
                                                    nvl(RMS_Temporary_cash_margin.sys_NSE_bsecondisellot,0),DECODE(eodflag,'Y',NVL(CLEAR_BAL_AFTER_LEAVE,0),'0'),
                                                    decode(eodflag,'Y',NVL(CLEAR_Q_BAL_NONTRD,0),nvl(CLEAR_Q_BAL,0)),DECODE(eodflag,'Y',NVL(RMS_Temporary_cash_margin.PAYIN_DEBIT_Q,0),(NVL(RMS_Temporary_cash_margin.PAYIN_DEBIT_Q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))),decode(eodflag,'Y',NVL(mod_cash_limit,0),(NVL(RMS_Temporary_eod_balance.clear_q_bal,0) - nvl(clear_q_bal_nontrd,0))),
                                                    decode(eodflag,'Y', NVL(mod_trd_limit,0),(NVL(RMS_Temporary_eod_balance.clear_q_bal,0) - nvl(clear_q_bal_nontrd,0))), decode(eodflag,'Y', NVL(mod_cash_limit-qty_charged,0),(NVL(RMS_Temporary_eod_balance.clear_q_bal,0)-nvl(clear_q_bal_nontrd,0))),DECODE(eodflag,'Y',NVL(PAYIN_DEBIT_Q,0),NVL(PAYIN_DEBIT_Q,0)-nvl(clear_q_bal,0)), DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,'NSE.CD','NSE.CD','XXX',decode(eodflag,'Y',NVL(CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0)),'SS',DECODE(nvl(CLEAR_BAL_AFTER_LEAVE,0),0,'SS','XXX','SS')),0), DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',DECODE(eodflag,'Y',NVL(CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0)),'SS',DECODE(nvl(CLEAR_BAL_AFTER_LEAVE,0),0,'SS','XXX','SS')),0), DECODE(EXCH_SEGMENT_FROM,'NA',DECODE(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',DECODE(eodflag,'Y',NVL(CLEAR_Q_BAL,0),NVL(PAYIN_DEBIT_Q,0)),'SS',DECODE(nvl(CLEAR_BAL_AFTER_LEAVE,0),0,'SS','XXX','SS')),0),
                                                    DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*decode(eodflag,'Y',NVL(mod_cash_limit,0),(nvl(clear_q_bal,0)-nvl(clear_q_bal_nontrd,0)))), DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*decode(eodflag,'Y',NVL(ADDON_BAL,0),(PAYIN_DEBIT_Q-nvl(clear_q_bal,0)))), DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*decode(eodflag,'Y',NVL(ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))),
                                                    DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*decode(eodflag,'Y',NVL(MTF_ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))), decode(eodflag,'Y',E1.rms_amt,C1.rms_amt), decode(eodflag,'Y',C2.rms_amt,E2.rms_amt),
                                                    DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',decode(eodflag,'Y',nvl(ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))),0)), DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',decode(eodflag,'Y',nvl(MTF_ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))),0)), DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*DECODE(eodflag,'Y',NVL(TOTAL_BAL,0),(PAYIN_DEBIT_Q-nvl(clear_q_bal,0)))),DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*decode(eodflag,'Y',mod_trd_limit,(nvl(clear_q_bal,0)-nvl(clear_q_bal_nontrd,0)))), e1.rms_amt,
                                                    (case when nvl(temporary_cash_margin.rms_amt,0)>e2.rms_amt then e2.rms_amt else nvl(temporary_cash_margin.rms_amt,0) end), DECODE(eodflag,'Y', NVL(rms_Temporary_cash_margin.SPAN_MARGIN,0),(NVL(rms_Temporary_cash_margin.PAYIN_DEBIT_Q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))), DECODE(eodflag,'Y', NVL(rms_Temporary_cash_margin.EXREXPOSURE_MARGIN,0),(NVL(rms_Temporary_cash_margin.PAYIN_DEBIT_Q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))), DECODE(eodflag,'Y', NVL(rms_Temporary_cash_margin.NEW_CONTRACT_MARGIN,0),(NVL(rms_Temporary_cash_margin.PAYIN_DEBIT_Q,0)-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))), DECODE(eodflag,'Y',nvl(CUSTOMER_PART_CP,0),dmat_cash_addon+ag_tot_margin+sum(EPI_MARGIN)+sum(exstock_addon_margin)+dmatare_margin+custodian_bal), DECODE(eodflag,'Y',nvl(BROKER_PART_CP,0),sum(extreme_loss)+sum(ident_margin)+sum(glob_extreme_loss)+agtot_dertnntrdtotdp),  DECODE(eodflag,'Y',nvl(ADDL_MARGIN,0),0),  DECODE(eodflag,'Y',nvl(MTF_ADDL_MARGIN,0),0), DECODE(eodflag,'Y',nvl(ADDONBONUS,0),0), DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*DECODE(eodflag,'Y',NVL(CLEAR_Q_BAL,0),(PAYIN_DEBIT_Q-nvl(clear_q_bal,0)))) * DECODE(EXCUSION_CP,'Y',EXCUSION_QTY,1), DECODE(EXCH_SEGMENT_FROM,'NA',decode(TRADING_SEGMENT_FROM,:pcSegment,:pcExchange,'XXX',1,0)*DECODE(eodflag,'Y',NVL(MTF_ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0)))), decode(eodflag,'Y',nvl(MTF_ADDON_BAL,0),(RMS_Temporary_cash_margin.payin_debit_q-nvl(RMS_Temporary_eod_balance.clear_q_bal,0))) * DECODE(EXCUSION_CP,'Y',EXCUSION_QTY,1), stock_group_mtf_sum,
                                                    dofa_date, nrml_isin_mtf_flag";

                // The command runs on the shared connection that was checked as open at the start,
                // so no connection is opened here.
                OracleCommand loCommand = new OracleCommand(lcSqlstring, loLdcommon.gcConn);
                // ODP.NET binds by position by default. Binding by name lets the two parameters
                // below fill every repeated :pcExchange and :pcSegment placeholder in the text.
                loCommand.BindByName = true;
                // A null exchange or segment string is sent as DBNull, so the SQL compares against
                // NULL instead of failing while the parameter is built.
                loCommand.Parameters.Add("pcExchange", OracleDbType.Varchar2).Value = (object)tcReportingexchangecode ?? DBNull.Value;
                loCommand.Parameters.Add("pcSegment", OracleDbType.Varchar2).Value = (object)tcReportingexchangesegment ?? DBNull.Value;
                // The adapter is kept on the shared object, replacing any adapter left there by an
                // earlier report.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                // Because the connection is already open, Fill runs the query without opening or
                // closing the connection itself. It returns the number of rows added to the new
                // table.
                n = loLdcommon.moDataadapter.Fill(poBseclientfundsdt);

                // Overwrites any earlier text, so after a successful call gcErrormessage holds
                // only this success note.
                loLdcommon.gcErrormessage = "Execution success";

                // Closing here matches every other exit path, so the next report call on this
                // object has to open the connection again.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return poBseclientfundsdt;
            }
            catch (Exception ex)
            {
                int lnLineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @"\d+"))
                {
                    if (Regex.Match(ex.StackTrace, @"\d+").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnLineno);
                    }
                }

                // The message reads "Object/Parm Invalid!", then the exception text, a newline,
                // the name of the method from reflection, and the parsed line number, replacing
                // any earlier message.
                loLdcommon.gcErrormessage = @"Object/Parm Invalid!" + ex.Message + Environment.NewLine +
                            MethodBase.GetCurrentMethod().Name + @" linenum: " + lnLineno;
                // The connection is closed on failure as well, so callers always find it closed
                // after this method returns.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log entry gets the stack trace, the composed message, the firm, the user id
                // joined directly to the login IP, and the SQL text built so far. That text is
                // empty if the failure came before the query was assembled, and partial if it came
                // during assembly.
                loLdcommon.WriteToErrorLog("Execution Failare", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,
                        loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstring);
                // Callers see a failure only as a null table; the reason is in gcErrormessage and
                // in the error log.
                return null;
            }

        }
    }
}
