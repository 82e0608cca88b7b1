/*
 * Builds data tables for an institutional spreadsheet confirmation around one library object that
 * the constructor creates and connects for the given user. InstXLSGetClient logs its filter and
 * then builds and runs raw SQL from the date, the caller's filters and the user's firm number.
 * Instexcelreport hands the whole report to a contract routine and turns any library error message
 * into an exception. Both methods release the library connection in a finally block, whether they
 * succeed or throw.
 */
using Ldcommon;
using Model;
using System;
using System.Linq;
using System.Data;
using Microsoft.VisualBasic.CompilerServices;
using contract;

namespace DAL
{
    public partial class dalInstutionalXLSConfirmation
    {
        /// <summary>
        /// Holds the library's error text copied after a delegated call.
        /// </summary>
        private String gcErrormessage;
        private modUser moduserobj;

        private modUser CurrUserObj
        {
            get
            {
                return moduserobj;
            }

            set
            {
                this.moduserobj = value;
            }
        }

        /// <summary>
        /// Used by the constructor's connection setup and passed to DBConnection.Kill at the end of
        /// both query methods.
        /// </summary>
        private Ldcommon.ldclasslibrary gobjLibrary = null;

        /// <summary>
        /// The user object must carry FirmNumber, because InstXLSGetClient builds table names from
        /// it.
        /// </summary>
        public dalInstutionalXLSConfirmation(modUser vCurrUserObj)
        {
            gobjLibrary = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            var lcInitErrorMessage = DBConnection.Initconnection(CurrUserObj, gobjLibrary, "");
        }

        public System.Data.DataTable InstXLSGetClient(string tcClientFilter, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcCashclientfilter, string tcfoclientfilter)
        {
            try
            {
                // The date is written as day, three-letter month and four-digit year, and this
                // predicate goes only to the history entry, not to the query below.
                var lcDTFilter = "TRANSACTION$DTTM='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                string lcClientFilter = "";

                if (!string.IsNullOrWhiteSpace(tcClientFilter))
                {
                    // Colons and dollar signs are stripped only from the copy sent to history;
                    // line-end SQL uses the raw tcClientFilter.
                    lcClientFilter = tcClientFilter.Replace(":", "").Replace("$", "").Trim();
                }

                // The client text follows the date predicate with no separator, so any spacing or
                // connector must come from the caller's text.
                var lcFilter = lcDTFilter + lcClientFilter;
                var lcSp = "";
                var lnEvent = 1745;
                // Records the filter under event 1745 through a separate library instance before
                // the query is built.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcSp, lcFilter, lnEvent, "", "", "", 0, true);
                DataTable dt = new DataTable();
                string mcQuery = string.Empty;

                // An empty charge filter defaults to requiring a configured pct_setup, so each
                // charges join always has a condition after its ON clause.
                if (string.IsNullOrEmpty(tcCashclientfilter)) { tcCashclientfilter = " AND charges.pct_setup is not null"; }
                if (string.IsNullOrEmpty(tcfoclientfilter)) { tcfoclientfilter = " AND charges.pct_setup is not null"; }

                mcQuery = "";
                mcQuery += "SELECT COUNT(transaction$id) AS totaltradecount, transaction.*,  fci.expiry_dt AS expiry_dt,";
                // DECODE takes the bjv buy price only when partyname equals bjv.party; otherwise,
                // or when there is no bjv buy date, tr_rate is used.
                mcQuery += "(CASE WHEN bjv.buydate is NOT NULL THEN DECODE(transaction.partyname, bjv.party, bjv.buyprice, transaction.tr_rate) ELSE transaction.tr_rate END) as buyprice,";
                mcQuery += "(CASE WHEN bjv.selldate IS NOT NULL then DECODE(transaction.partyname, bjv.party, bjv.sellprice, transaction.tr_rate) ElSE transaction.tr_rate END) as sellprice,";
                // When a bjv buy date exists, STT is recomputed by stt_calculation$func with flag
                // 'T'; otherwise the stored stt_amount is kept.
                mcQuery += "(CASE WHEN bjv.buydate IS NOT NULL THEN stt_calculation$func(transaction.tr_code, 'T', transaction.net_amount, transaction.tr_qty, transaction.scrip_cd)ELSE transaction.stt_amount END) AS prestt_amount,";
                mcQuery += "client_master.pan,flags, ";
                mcQuery += "accfeel.code as sub_broker, NVL(accfeel.alias, accfeel.inst_desc) as sub_broker_name, instclassl.family_alias family,instclassl.family_actualname familydesc,instclassl.CLS_DESC clientclass,";
                mcQuery += "style.style_alias AS broker ";
                // scripcd removes co_cd, upper-cases the code, trims leading zeros and maps FUTIDX
                // NIFTY to FUTSTK NIFTY. For example, co_cd 'X' turns 'X007abc' into '7ABC'.
                // create$timestamp is aliased as transactiondate for the date-window joins.
                mcQuery += "FROM (select co_prefix, co_cd, tr_code, party_code, partyname, scrip_cd, net_amount, tr_rate, stt_amount, brokerage_amount, remarks, sauda_date,pct_setup, nnf_hold_code, LTRIM(REPLACE(LTRIM(UPPER(REPLACE(scrip_cd, co_cd, '')), '0'), 'FUTIDX NIFTY', 'FUTSTK NIFTY'), '0') AS scripcd, tr_qty, tr_amount, tr_gross_rate, tr_trf_amt, remarks, all_sett_no, sett_type, sett_dtls, social_stt_amount, service_amount, other_charges_flag, other_charges_amount, pc_cd1, pc_name1, prc1, pc_cd2, pc_name2, prc2, pc_cd3, pc_name3, prc3, pc_cd4, pc_pc4, prc4, CREATE$TIMESTAMP, CREATE$USERCODE, CHANGE$TIMESTAMP, CHANGE$USERCODE, firm_number, family, create$timestamp as transactiondate from tradecontrol) transaction ";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                // Table names end with the user's firm number, so firm number 5 gives
                // FINTRANSACTIONCONTROL205.
                mcQuery += "LEFT OUTER JOIN FINTRANSACTIONCONTROL20" + CurrUserObj.FirmNumber + " bjv ON bjv.tr_code = transaction.tr_code ";
                mcQuery += "LEFT OUTER JOIN VW_CHARGES_RETRIEVAL CHARGES ON CHARGES.CO_PREFIX = TRANSACTION.CO_PREFIX " + tcCashclientfilter;
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "";
                mcQuery += "LEFT OUTER JOIN INTARANCHAR10" + CurrUserObj.FirmNumber + " bjvfo ON bjvfo.tr_code = transaction.tr_code ";
                mcQuery += "LEFT OUTER JOIN VW_CHARGES_RETRIEVAL CHARGESFO ON CHARGESFO.CO_PREFIX = TRANSACTION.CO_PREFIX " + tcfoclientfilter;
                mcQuery += "";
                // Fee rows match on party and on a start and end window around transactiondate,
                // and a null END_DATE leaves that window open-ended.
                mcQuery += "LEFT OUTER JOIN INTFEELDETAIL10" + CurrUserObj.FirmNumber + " AS FEEL ON FEEL.PARTY_CODE = TRANSACTION.partyname and FEEL.START_DATE <= TRANSACTION.TRANSACTIONDATE";
                mcQuery += " AND TRANSACTION.TRANSACTIONDATE <= NVL(FEEL.END_DATE, TRANSACTION.TRANSACTIONDATE)";
                mcQuery += " and  FEEL.EXCHANGE NOT IN ('BSE','NSE')";
                mcQuery += " AND TRANSACTION.TRANSACTIONDATE <= nvl(accfeel.END_DATE, TRANSACTION.TRANSACTIONDATE)";
                mcQuery += " and ACCFEEL.exchange NOT IN ('BSE','NSE')";
                mcQuery += tcClientFilter;
                mcQuery += "";

                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mcQuery, true);
                return dt;
            }
            finally
            {
                // Releases the connection opened in the constructor, both on return and on
                // exception.
                DBConnection.Kill(gobjLibrary);
            }
        }

        public System.Data.DataTable Instexcelreport(getFIIXLSClientDetail vFIISelected, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcFamilyfilter, string tcCashclientfilter, string tcfoclientfilter, string tcMainString, int tnGeneratebyfamily)
        {
            try
            {
                DataTable dt = new DataTable();
                contract.exchangecontract objMyClassA = new contract.exchangecontract();
                Ldcommon.ldclasslibrary objL = new Ldcommon.ldclasslibrary();

                // The selected client's CLIENTCODE, CASHEXIST and FOEXIST values come from
                // vFIISelected, and everything else is passed through unchanged.
                dt = objMyClassA.Instexcelreport(gobjLibrary, vFIISelected.CLIENTCODE, vFIISelected.CASHEXIST, vFIISelected.FOEXIST, tdTransactiondate, tnAnglselection, tcContractselfilter, tcFamilyfilter, tcCashclientfilter, tcfoclientfilter, tcMainString, tnGeneratebyfamily);

                // The contract routine signals failure only through gobjLibrary's message, so the
                // message is checked after the call and rethrown with the text that ErrorHelper
                // extracts.
                gcErrormessage = gobjLibrary.gcErrormessage;
                string lcErrMesg = string.Empty;
                if (ErrorHelper.HasError(gcErrormessage, out lcErrMesg))
                {
                    throw new Exception(lcErrMesg);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(gobjLibrary);
            }
        }

    }
}
