/*
 * Builds one large Oracle query as a chain of named subqueries (CTEs), runs it for one firm and
 * financial year, and returns the rows as a DataTable. The method first checks that the shared
 * connection is open and that a 64-bit OS is not hosting a 32-bit process. It then appends text
 * step by step. HOLDINGS filters holdings to power-of-attorney owners. Transaction CTEs filter
 * trades by date window and type code. pleg nets pledge quantities per PAN and ISIN. totup merges
 * valuations and trade quantities. Every failure path stores an error string in
 * loLdcommon.gcErrormessage and returns null instead of throwing.
 */
using System;
using System.Linq;
using System.Data;
using System.ComponentModel;
using Oracle.ManagedDataAccess.Client;

namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        /// Dates are written into the SQL as literals, while firm number, financial year and
        /// exchange code are bound. The firm number and financial year come from loLdcommon, not
        /// from the arguments. Call with an open loLdcommon.gcConn. A null result means
        /// gcErrormessage holds the reason.
        /// </summary>
        public DataTable benholding(Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, int tnNewformat, string tcExchangecode, DateTime tdEnddate)
        {
            // Declared outside the try block so the catch block can pass whatever SQL was built
            // before a failure to the error log.
            string strSqlquery = string.Empty;
            string lcErrorMsg;
            // Only returned once Fill succeeds; every failure path returns null instead.
            DataTable lorsDataset = new DataTable();
            try
            {

                    // The connection is not opened here. The caller must open it first. This path
                    // leaves the connection state as it is.
                    if (loLdcommon.gcConn.State != ConnectionState.Open)
                    {
                        loLdcommon.gcErrormessage = "<Error><Number>1</Number><Source>Reports.Inspectionofbooksofaccounts.StockHolding</Source><Description>Database connection is not open</Description></Error>";
                        return null;
                    }

                    // A 32-bit process on a 64-bit OS is rejected with error 205. On this path the
                    // connection is closed before returning null.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        if (Environment.Is64BitProcess == false)
                        {
                            loLdcommon.gcErrormessage = "<Error><Number>205</Number><Source>Reports.InspectionOfBooksOfAccounts.StockHolding</Source><Description>64 bit Server operating system without 64 bit Com Objects</Description></Error>";
                            if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                            return null;
                        }
                    }
                    // Start of the WITH clause. Later CTEs refer to HOLDINGS by name, so it must
                    // come first.
                    strSqlquery = "With HOLDINGS as (";
                    strSqlquery = strSqlquery + "select distinct QHOLDINGS.PORTFOLIONAME,QHOLDINGS.PORTFOLIOOWNER,QHOLDINGS.PROFILECODE,QHOLDINGS.PROFILEASONDATE,QHOLDINGS.DMATCLOSINGBALDATE,QHOLDINGS.SEBITRANSFERTIMESTAMP,";
                    strSqlquery = strSqlquery + "QHOLDINGS.ISIN,QHOLDINGS.ISINDESC,QHOLDINGS.REMISINDESC,QHOLDINGS.AMCISINDESC,QHOLDINGS.ISINMATURITYDATE, QHOLDINGS.AMCCODE,QHOLDINGS.NEWISINDATE,QHOLDINGS.SCHEMECODEWITHOUTISIN, ";
                    strSqlquery = strSqlquery + "QHOLDINGS.FIRMID,QHOLDINGS.CUSTODIANWISETAG,QHOLDINGS.CMDPACCOUNTID,QHOLDINGS.CM_PAN_NO1,QHOLDINGS.DPGROUP, QHOLDINGS.DMATCLOSINGBAL,QHOLDINGS.MKTRATE, QHOLDINGS.UNDISPLEDGED,";
                    strSqlquery = strSqlquery + "QHOLDINGS.DPCUSTNO,QHOLDINGS.DPCUSTTYPE,QHOLDINGS.DPSUSPENSESTAT,QHOLDINGS.DPSUBGROUP, QHOLDINGS.DPHOLDING, QHOLDINGS.ISINTYPE,QHOLDINGS.REMARKS,QHOLDINGS.ROFLAG,QHOLDINGS.BOOKDEBTFLAG,";
                    strSqlquery = strSqlquery + "QHOLDINGS.PORTFOLIOINDICATOR,QHOLDINGS.LIENAFTER ,QHOLDINGS.LIENBEFORE,QHOLDINGS.DMATEARMARKEDBAL, QHOLDINGS.DPPLEDGETYPE,QHOLDINGS.PAN_GIR_NO,QHOLDINGS.ADDRESS1 , QHOLDINGS.DPACCOUNTANTID";
                    // Each holding row is kept only if its owner id is returned by a POA_MASTER
                    // subquery. That subquery is correlated on QHOLDINGS.PROFILEASONDATE, so
                    // validity is judged at each row's own profile date.
                    strSqlquery = strSqlquery + " from PRO_HOLDING_PC_TFT26122019 QHOLDINGS WHERE PORTFOLIOOWNER_id in (";
                    // tnNewformat 0 selects the older owner filter. Any other value selects the
                    // plain 'TR' activation-window filter.
                    if (tnNewformat == 0)
                    {
                        // In this form, the literal owner id alternative is part of the subquery's
                        // WHERE. It is tested against POA_MASTER rows, not against the holding
                        // itself.
                        strSqlquery = strSqlquery + "select PORTFOLIOOWNER_ID  from POA_MASTER where ";
                        strSqlquery = strSqlquery + "( ( NATUREOFPOWER = 'TR' and   ACTIVATIONDATE <= QHOLDINGS.PROFILEASONDATE and  ";
                        strSqlquery = strSqlquery + "( DEACTIVATIONDATE IS NULL or DEACTIVATIONDATE >= QHOLDINGS.PROFILEASONDATE ) ) OR ";
                        strSqlquery = strSqlquery + "( NATUREOFPOWER = 'TR' and   ACTIVATIONDATE <= QHOLDINGS.PROFILEASONDATE and  DEACTIVATIONDATE = QHOLDINGS.PROFILEASONDATE ) )";
                        strSqlquery = strSqlquery + " or PORTFOLIOOWNER_id='9999990000000002' ) ";
                    }
                    else
                    {
                        // A power is active when it started on or before the profile date and
                        // either has no end date or ends on or after it. The end date is
                        // inclusive.
                        strSqlquery = strSqlquery + "SELECT POA_MASTER.PORTFOLIOOWNER_ID ";
                        strSqlquery = strSqlquery + "FROM POA_MASTER WHERE NATUREOFPOWER = 'TR' ";
                        strSqlquery = strSqlquery + "AND ACTIVATIONDATE <= QHOLDINGS.PROFILEASONDATE AND (DEACTIVATIONDATE IS NULL OR DEACTIVATIONDATE >= QHOLDINGS.PROFILEASONDATE) ) ";
                    }
                    // Only positive quantities for the bound firm are kept, and only for profiles
                    // dated exactly on tdTransactiondate.
                    strSqlquery = strSqlquery + "AND  (QHOLDINGS.QTY)>0 AND QHOLDINGS.FIRMID = :pFirmnumber ";
                    // The date is formatted as dd/MM/yyyy and parsed with the matching DD/MM/YYYY
                    // mask, so the literal does not depend on the session date format. The same
                    // pattern is used for every date below.
                    strSqlquery = strSqlquery + "AND PROFILEASONDATE=to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
                    // A second owner test with the same two branches. Its text ends with ') ) ,',
                    // which closes both the IN list and the HOLDINGS CTE.
                    strSqlquery = strSqlquery + " AND PORTFOLIOOWNER_id in (";
                    if (tnNewformat == 0)
                    {
                        strSqlquery = strSqlquery + "select PORTFOLIOOWNER_ID  from POA_MASTER where ";
                        strSqlquery = strSqlquery + "( ( NATUREOFPOWER = 'TR' and   ACTIVATIONDATE <= QHOLDINGS.PROFILEASONDATE and  ";
                        strSqlquery = strSqlquery + "( DEACTIVATIONDATE IS NULL or DEACTIVATIONDATE >= QHOLDINGS.PROFILEASONDATE ) ) OR ";
                        strSqlquery = strSqlquery + "( NATUREOFPOWER = 'TR' and   ACTIVATIONDATE <= QHOLDINGS.PROFILEASONDATE and  DEACTIVATIONDATE = QHOLDINGS.PROFILEASONDATE ) )";
                        strSqlquery = strSqlquery + " or PORTFOLIOOWNER_id='9999990000000002' ";
                        strSqlquery = strSqlquery + ") ) ,";
                    }
                    else
                    {
                        strSqlquery = strSqlquery + "SELECT POA_MASTER.PORTFOLIOOWNER_ID ";
                        strSqlquery = strSqlquery + "FROM POA_MASTER WHERE NATUREOFPOWER = 'TR' ";
                        strSqlquery = strSqlquery + "AND ACTIVATIONDATE <= QHOLDINGS.PROFILEASONDATE AND (DEACTIVATIONDATE IS NULL OR DEACTIVATIONDATE >= QHOLDINGS.PROFILEASONDATE) ";
                        strSqlquery = strSqlquery + ") ) ,";
                    }
                    // Groups trades from PRO_TRANS_PC, skipping rows flagged as deleted (a null
                    // flag counts as 0). Share and off-market quantities are summed per account,
                    // ISIN and bill reference.
                    strSqlquery = strSqlquery + "transaction as (";
                    strSqlquery = strSqlquery + "select pan_gir_no,trim(portfoliono) portfoliono,TRANSACTIONSOURCE,DPID,CLIENTID,transactiontype  ,sebitype,seri,isin,isindesc ,CONTRACTDATE,BILLREFERENCENO, ";
                    strSqlquery = strSqlquery + "sum(nvl(shareqty,0)) shareqty, 0 shareexcepttd, 0 sharedealt, sum(nvl(offmktqty,0)) PLEDGETDRA, 0 GUARANTEESOLVEDBYSELL ";
                    strSqlquery = strSqlquery + "from PRO_TRANS_PC QRYBYTRANS WHERE NVL(TRD_DELETED_IND, 0) = 0 ";
                    strSqlquery = strSqlquery + " group by (PAN_GIR_NO),TRANSACTIONSOURCE,DPID,CLIENTID,transactiontype ,sebitype,ISIN ,isindesc,BILLREFERENCENO,CONTRACTDATE,seri,portfoliono ";
                    // tnPledgetminus1 equal to 1 keeps groups whose shares with a pledge sign date
                    // after tdTransactiondate sum to nonzero. Any other value keeps groups whose
                    // shares dated on or before it sum to nonzero.
                    if (tnPledgetminus1 == 1)
                    {
                        strSqlquery = strSqlquery + " having sum(nvl(CASE WHEN PLEDGESSIGNDATE  >  ";
                        strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') THEN shareqty END,0))<>0 ";
                    }
                    else
                    {
                        strSqlquery = strSqlquery + "  having sum(nvl(CASE WHEN PLEDGESSIGNDATE  <=  ";
                        strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') THEN shareqty END,0))<>0 ";
                    }
                    strSqlquery = strSqlquery + "),";
                    // Firm accounting period rows that began on or before tdTransactiondate. The
                    // final SELECT cross-joins them with every result row.
                    strSqlquery = strSqlquery + "PORTFOLIO as ( Select ACCOUNTPERIODFROM,ACCOUNTPERIODTO,PLAYER_FIRM_NAME  from U_FIRM WHERE FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + " AND ACCOUNTPERIODFROM <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ),";

                    // Matches each non-deleted trade to its ledger voucher by contract number and
                    // date. The ledger account becomes customerid.
                    strSqlquery = strSqlquery + "transaction1 as ( ";
                    strSqlquery = strSqlquery + "select QRYBYCMBLACCOUNT.CMBLACC customerid,trim(QRYBYTRANS.TRANSACTIONSOURCE) as transactionsource,QRYBYTRANS.NETAMOUNT NETAMOUNT,";
                    strSqlquery = strSqlquery + "QRYBYTRANS.BROKERAGE BROKERAGE,QRYBYTRANS.TRANSACTIONTYPE TRANSACTIONTYPE,QRYBYTRANS.TRANSACTIONTYPECODE TRANSACTIONTYPECODE,";
                    strSqlquery = strSqlquery + "QRYBYTRANS.SHARENETAMT SHARENETAMT,QRYBYTRANS.DPID DPID,QRYBYTRANS.CLIENTID CLIENTID,QRYBYTRANS.CERTIFNO CERTIFNO,";
                    strSqlquery = strSqlquery + "QRYBYTRANS.SCHEME_CD SCHEME_CD, QRYBYTRANS.ISIN ISIN, QRYBYTRANS.ISINDESC ISINDESC, QRYBYTRANS.CONTRACTNO CONTRACTNO,";
                    strSqlquery = strSqlquery + "QRYBYTRANS.SHORTNAME SHORTNAME , QRYBYTRANS.CMCODE CMCODE,QRYBYTRANS.PARTICIPANT PARTICIPANT,QRYBYTRANS.MARKETTYPE MARKETTYPE,";
                    strSqlquery = strSqlquery + "QRYBYTRANS.SEBITYPE SEBITYPE,  QRYBYTRANS.BILLREFERENCENO BILLREFERENCENO,  QRYBYTRANS.TRDQTY TRDQTY,  QRYBYTRANS.BUYSELLflag BUYSELLflag,";
                    strSqlquery = strSqlquery + "QRYBYTRANS.NETRATE NETRATE,  QRYBYTRANS.SERVICECHARGE SERVICECHARGE,  QRYBYTRANS.CM_CM_SEBINO cm_cm_sebino, QRYBYTRANS.CONTRACTDATE CONTRACTDATE ,QRYBYTRANS.SEBITRANSACTIONID SEBITRANSACTIONID ";
                    // The join needs both contract number and contract date to equal the voucher's
                    // number and date. A trade with no matching voucher drops out.
                    strSqlquery = strSqlquery + "from PRO_TRANS_PC QRYBYTRANS join LEDGER_TABLEBRANCHWISE_PC  QRYBYCMBLACCOUNT on (QRYBYTRANS.CONTRACTNO=QRYBYCMBLACCOUNT.VOUCHERNO AND QRYBYTRANS.CONTRACTDATE=QRYBYCMBLACCOUNT.VOUCHERDATE) WHERE  NVL(TRD_DELETED_IND, 0) = 0 AND ";
                    strSqlquery = strSqlquery + "QRYBYTRANS.FIRM_ID = :pFirmnumber ";
                    // Only ledger accounts that appear as a non-null DPACCOUNTANTID in HOLDINGS
                    // are kept, and only vouchers dated on or before tdTransactiondate.
                    strSqlquery = strSqlquery + " and QRYBYCMBLACCOUNT.CMBLACC in (select distinct DPACCOUNTANTID from HOLDINGS where DPACCOUNTANTID is not null ) and ";
                    strSqlquery = strSqlquery + "QRYBYCMBLACCOUNT.FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "AND QRYBYCMBLACCOUNT.VOUCHERDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                    strSqlquery = strSqlquery + "),";

                    // Turns transaction1 rows into signed share movements tied to a PAN and a
                    // constructed portfolio number.
                    strSqlquery = strSqlquery + "summarised as (";
                    // Code 66 with a negative net amount is relabelled 23. The type-code filter
                    // further down still tests the original code, because the WHERE clause sees
                    // the source column.
                    strSqlquery = strSqlquery + "select (case when QRYBYTRANS.transactiontypecode='66' and NETAMOUNT<0 THEN 23 else QRYBYTRANS.transactiontypecode end ) transactiontypecode, trim(QRYBYTRANS.transactiontype) transactiontype ,";
                    strSqlquery = strSqlquery + "QRYBYTRANS.customerid customerid  ,QRYBYTRANS.dpid dpid  ,QRYBYTRANS.clientid clientid   ,QRYBYTRANS.isin isin,isindesc isindesc, transactionsource ,NETAMOUNT ,CONTRACTDATE ,BILLREFERENCENO,SEBITRANSACTIONID,sebitype, ";
                    // Sell rows are negated. For example, TRDQTY 100 with flag 'S' gives shareqty
                    // -100, and with 'B' it stays 100.
                    strSqlquery = strSqlquery + "(CASE WHEN BUYSELLFLAG='S' THEN TRDQTY*-1  ELSE TRDQTY END) shareqty, QRYPOA.PAN_GIR_NO pan_gir_no, QRYPOA.PORTFOLIONO portfoliono, 0 seri ";
                    strSqlquery = strSqlquery + "from transaction1 QRYBYTRANS JOIN ";
                    // PAN is GPA_NO when that is not null, otherwise the trimmed PAN_GIR_NO. The
                    // portfolio number joins CMBP_ID, DPID and then '00' for DPRECTYPE 'D' or
                    // DPCLIENTNO otherwise.
                    strSqlquery = strSqlquery + "( SELECT  	 CLIENTID DPAM_NO,	( NVL	( GPA_NO, TRIM ( PAN_GIR_NO ) ) ) PAN_GIR_NO ,	CMBP_ID || DPID || (CASE WHEN DPRECTYPE = 'D' THEN '00' ELSE DPCLIENTNO END) PORTFOLIONO , ";
                    strSqlquery = strSqlquery + "POA_NAME POA_NAME,	POA_ACCNO POA_ACCNO,	DPRECTYPE,	DPID,	DPCLIENTNO,	PORTFOLIOINDICATOR FROM  	Prg_poa_name_smt1417 WHERE FIRM_ID = :pFirmnumber ";
                    // A trade must match the power-of-attorney row on account, client id and DP id
                    // at once.
                    strSqlquery = strSqlquery + ") QRYPOA on (QRYPOA.POA_ACCNO=QRYBYTRANS.customerid and QRYPOA.DPCLIENTNO=QRYBYTRANS.CLIENTID and QRYPOA.DPID=QRYBYTRANS.dpid) where  ";
                    strSqlquery = strSqlquery + "QRYBYTRANS.CUSTOMERID in (select distinct DPACCOUNTANTID from HOLDINGS) and QRYPOA.PAN_GIR_NO IS NOT NULL and QRYPOA.PORTFOLIONO IN (select PORTFOLIONO from HOLDINGS where FIRMID = :pFirmnumber ";
                    // The CASE yields 1 only for contract dates from tdTransactiondate to
                    // tdEnddate inclusive. If tdEnddate is earlier than tdTransactiondate, nothing
                    // passes.
                    strSqlquery = strSqlquery + ") and ( CASE WHEN CONTRACTDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') and CONTRACTDATE >= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') THEN 1 ELSE 0 END ) = 1 and ";
                    // tcExchangeOperation "1" accepts a fixed set of type codes, plus 66 when net
                    // amount is negative. Any other value pairs specific codes with a required
                    // sign of NETAMOUNT.
                    if (tcExchangeOperation == "1")
                    {
                        strSqlquery = strSqlquery + "  (transactiontypecode in (9,10,25,26,33,35) OR (transactiontypecode in (66) and NETAMOUNT<0 ) ) ";
                    }
                    else
                    {
                        // Under this branch, code 35 passes whatever the sign of NETAMOUNT,
                        // because it appears in both the non-negative and the negative group.
                        strSqlquery = strSqlquery + "  ( (transactiontypecode in (33,35) and NETAMOUNT >=0) OR (transactiontypecode in (10,35) and NETAMOUNT<0) OR (transactiontypecode in (9,25) and NETAMOUNT >=0) ) ";
                    }
                    // These transaction types are excluded whichever type-code branch was chosen.
                    strSqlquery = strSqlquery + " and TRANSACTIONTYPE NOT IN ('INSTANCE TRANSFER','LOCK IN CANCEL','LOCK IN','WAREHOUSE RECEIPT ISSUANCE') ";
                    // Per PAN, trimmed portfolio name and ISIN, this takes the largest DP holding
                    // and lien totals. Later steps read its portfoliono column.
                    strSqlquery = strSqlquery + "), holn as ( select QHOLDINGS.PAN_GIR_NO pan_gir_no,TRIM(QHOLDINGS.PORTFOLIONAME) portfoliono, max(DPHOLDING) DPHOLDING,";
                    // Free balance is closing balance minus lien-before minus earmarked balance,
                    // with a null earmark treated as 0. For example, 500 - 100 - null gives 400.
                    strSqlquery = strSqlquery + "max(DMATCLOSINGBAL-LIENBEFORE-nvl(DMATEARMARKEDBAL,0)) undisplaclkbal , max(LIENBEFORE)+max(LIENAFTER) lbla ,QHOLDINGS.ISIN ISIN,MAX(QHOLDINGS.ISINDESC) ISINDESC ";
                    strSqlquery = strSqlquery + "from HOLDINGS QHOLDINGS JOIN (";
                    // Numbers each distinct custodian tag. The inner join drops holdings whose tag
                    // is null, since null never equals null.
                    strSqlquery = strSqlquery + "SELECT CUSTODIANWISETAG,ROW_NUMBER() OVER (ORDER BY CUSTODIANWISETAG) ro FROM HOLDINGS GROUP BY CUSTODIANWISETAG";
                    strSqlquery = strSqlquery + ") BYCUSTODY ON BYCUSTODY.CUSTODIANWISETAG=QHOLDINGS.CUSTODIANWISETAG where QHOLDINGS.FIRMID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "  group by QHOLDINGS.PAN_GIR_NO,TRIM(QHOLDINGS.PORTFOLIONAME),QHOLDINGS.ISIN ";
                    // Owners holding an active 'TR' power for the bound firm on tdTransactiondate.
                    // Unlike HOLDINGS, this test uses one fixed date rather than each row's
                    // profile date.
                    strSqlquery = strSqlquery + "), PORTFOLIOPOA as ( select PORTFOLIOOWNER_ID from POA_MASTER where FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and NATUREOFPOWER = 'TR' ";
                    strSqlquery = strSqlquery + "and ACTIVATIONDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') and ( DEACTIVATIONDATE IS NULL or ";
                    strSqlquery = strSqlquery + "DEACTIVATIONDATE >= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ) ";
                    // AMC codes for the firm. pleg uses this list to exclude portfolios whose
                    // number is an AMC code.
                    strSqlquery = strSqlquery + " ), AMCLIST as ( select AMCCODE from BY_AMC where FIRMID = :pFirmnumber ";
                    // Trades for the bound exchange code and financial year whose clearing member
                    // code belongs to the firm.
                    strSqlquery = strSqlquery + "), EXCHANGETRANS as ( select PAN_GIR_NO,PORTFOLIONO,ISIN,CONTRACTDATE,BILLREFERENCENO,SEBITRANSACTIONID,TRDQTY,BUYSELLFLAG,SEBITYPE from PRO_TRANS_PC ";
                    strSqlquery = strSqlquery + "where FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and CMCODE in (select CMCODE from U_FIRM where FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + ") and EXCHANGECODE = :pExchangecode ";
                    strSqlquery = strSqlquery + "and FINANCIALYEAR = :pFinancialyear ";
                    // The pledge firm must be a U_FIRM row for the same firm and year.
                    strSqlquery = strSqlquery + "and PLEDGEFIRM_ID in ( select FIRM_ID from U_FIRM where ";
                    strSqlquery = strSqlquery + "FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and FINANCIALYEAR = :pFinancialyear ";
                    strSqlquery = strSqlquery + ") and NVL(TRD_DELETED_IND, 0) = 0 ";
                    // Uses the same inclusive tdTransactiondate to tdEnddate window and the same
                    // type-code choice as summarised.
                    strSqlquery = strSqlquery + " and ( CASE WHEN CONTRACTDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') and CONTRACTDATE >= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') THEN 1 ELSE 0 END ) = 1 and ";
                    if (tcExchangeOperation == "1")
                    {
                        strSqlquery = strSqlquery + "  (transactiontypecode in (9,10,25,26,33,35) OR (transactiontypecode in (66) and NETAMOUNT<0 ) ) ";
                    }
                    else
                    {
                        strSqlquery = strSqlquery + "  ( (transactiontypecode in (33,35) and NETAMOUNT >=0) OR (transactiontypecode in (10,35) and NETAMOUNT<0) OR (transactiontypecode in (9,25) and NETAMOUNT >=0) ) ";
                    }
                    // Nets pledge quantities per PAN, portfolio and trimmed ISIN. Excess columns
                    // are fixed at 0, so the two valuations that use them in totup come out as 0.
                    strSqlquery = strSqlquery + "), pleg as ( select pan_gir_no,portfoliono,TRIM(ISIN) ISIN, max(balancemet) balancemet, max(balancenotmet) balancenotmet, 0 excessmet, 0 excessnotmet from ( ";
                    // CONFIRM PLEDGE counts buys as positive and sells as negative. For example, B
                    // 50 and S 20 give balancemet 30. Other sebitype rows add null, which SUM
                    // ignores.
                    strSqlquery = strSqlquery + "select pan_gir_no, portfoliono, ISIN, sum(CASE WHEN sebitype='CONFIRM PLEDGE' THEN (CASE WHEN buysellflag='B' THEN nvl(TRDQTY,0) ELSE nvl(TRDQTY,0)*-1 END) END) balancemet, ";
                    // INVOKE PLEDGE uses the opposite signs. For example, B 10 and S 40 give
                    // balancenotmet 30.
                    strSqlquery = strSqlquery + "sum(CASE WHEN sebitype='INVOKE PLEDGE' THEN (CASE WHEN buysellflag='B' THEN nvl(TRDQTY,0)*-1 ELSE nvl(TRDQTY,0) END) END) balancenotmet from EXCHANGETRANS ";
                    // Only portfolios owned by an active 'TR' holder from PORTFOLIOPOA, and not
                    // listed as an AMC code.
                    strSqlquery = strSqlquery + "where PORTFOLIONO in (select PORTFOLIOOWNER_ID from PORTFOLIOPOA) and FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and PORTFOLIONO not in (select AMCCODE from AMCLIST) and ";
                    strSqlquery = strSqlquery + "PLEDGEFIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and CMCODE in (select CMCODE from U_FIRM) and ";
                    strSqlquery = strSqlquery + "FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "group by pan_gir_no,portfoliono,ISIN ) where ";
                    strSqlquery = strSqlquery + "PLEDGEFIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and FIRM_ID in ( select FIRM_ID from U_FIRM where ";
                    strSqlquery = strSqlquery + "FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and FINANCIALYEAR = :pFinancialyear ";
                    strSqlquery = strSqlquery + ") and CMBLACC_FIRM_ID = :pFirmnumber ";
                    // ownpoa holds transaction1 rows for one customer id. totup excludes holdings
                    // whose owner id appears here.
                    strSqlquery = strSqlquery + " group by pan_gir_no,portfoliono,TRIM(ISIN) ), ownpoa as ( select * from transaction1 where ";
                    // The id is tnIncludeOwnPoaccount's decimal text followed by "03". For
                    // example, 12 gives '1203'.
                    strSqlquery = strSqlquery + "customerid in ('" + tnIncludeOwnPoaccount + "03";
                    strSqlquery = strSqlquery + "') and CONTRACTDATE >= to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                    strSqlquery = strSqlquery + " and NVL(TRD_DELETED_IND, 0) = 0 ";
                    // Both bounds are tdEnddate, so only contracts dated on tdEnddate qualify
                    // here, on top of the CONTRACTDATE >= tdTransactiondate test above.
                    strSqlquery = strSqlquery + " and ( CASE WHEN CONTRACTDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') and CONTRACTDATE >= ";
                    strSqlquery = strSqlquery + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') THEN 1 ELSE 0 END ) = 1 ";
                    // totup unions holdings valuations with transaction quantities. It then takes
                    // the maximum of each amount per identity columns.
                    strSqlquery = strSqlquery + "), totup as (";
                    // The outer grouping includes PORTNAME, ADDRESS and AMC fields. Transaction
                    // rows carry nulls there, so they merge only with rows that also have nulls in
                    // those columns.
                    strSqlquery = strSqlquery + "select (max(PLEDGETMETBY)) PLEDGETMETBY, max(PLEDGETNOTMETBY) PLEDGETNOTMETBY, max(PLEDGEINVNOTCONV) PLEDGEINVNOTCONV, max(PLEDGERELEASE) PLEDGERELEASE, ";
                    strSqlquery = strSqlquery + "PORTFOLIO, ISIN, CUSTODIANWISETAG, PORTNAME, PANGIRNO, ADDRESS, AMCCODE, AMCNAME, max(TOTALMTM) TOTALMTM, max(PBKISINAMT) PBKISINAMT, PORTFOLIONO, PORTFOLIONOORIGINAL from ( ";
                    // Pledge balances are valued at the holding's market rate. For example,
                    // balancemet 30 at rate 12.5 gives PLEDGETMETBY 375. Holdings with no pleg row
                    // get null.
                    strSqlquery = strSqlquery + "SELECT max(balancemet*mktrate)		PLEDGETMETBY 	,max(balancenotmet*mktrate) 	PLEDGETNOTMETBY  ";
                    strSqlquery = strSqlquery + ",max(excessmet*MKTRATE) PLEDGEINVNOTCONV ,max(excessnotmet*MKTRATE) PLEDGERELEASE, ";
                    // PORTFOLIO and CUSTODIANWISETAG are the constant 123 in both union branches.
                    // They therefore never split groups in the outer query.
                    strSqlquery = strSqlquery + "QHOLDINGS.ISIN isin, 123 PORTFOLIO, 123 CUSTODIANWISETAG, QHOLDINGS.PORTFOLIONAME PORTNAME, QHOLDINGS.PAN_GIR_NO PANGIRNO, QHOLDINGS.ADDRESS1 ADDRESS, QHOLDINGS.amccode AMCCODE, QHOLDINGS.amcisindesc AMCNAME, ";
                    // TOTALMTM is the largest closing balance times the largest rate in the group.
                    // PBKISINAMT is the largest DP holding times that rate.
                    strSqlquery = strSqlquery + "max(QHOLDINGS.dmatclosingbal)*max(QHOLDINGS.mktrate) TOTALMTM, max(QHOLDINGS.dpholding)*max(QHOLDINGS.mktrate) PBKISINAMT, QHOLDINGS.PORTFOLIONAME PORTFOLIONO, QHOLDINGS.PORTFOLIONAME PORTFOLIONOORIGINAL ";
                    // The match on PAN and ISIN trims both sides, so values padded with spaces
                    // still pair up.
                    strSqlquery = strSqlquery + "FROM HOLDINGS QHOLDINGS left join pleg on ( Trim(QHOLDINGS.PAN_GIR_NO) = Trim(pleg.PAN_GIR_NO) AND Trim(QHOLDINGS.isin) = Trim(pleg.isin) ) ";
                    // A left join here, unlike holn, so holdings with a null custodian tag are
                    // kept.
                    strSqlquery = strSqlquery + "left join (";
                    strSqlquery = strSqlquery + "SELECT CUSTODIANWISETAG,ROW_NUMBER() OVER (ORDER BY CUSTODIANWISETAG) ro FROM HOLDINGS GROUP BY CUSTODIANWISETAG";
                    strSqlquery = strSqlquery + ") BYCUSTODY ON BYCUSTODY.CUSTODIANWISETAG=QHOLDINGS.CUSTODIANWISETAG ";
                    strSqlquery = strSqlquery + "where QHOLDINGS.FIRMID = :pFirmnumber ";
                    // The holding must pass each of these filters together: owner in PORTFOLIOPOA,
                    // DP account in OUR_PROFILESOFWHOMWEARECM, AMC code in BY_AMC, and owner
                    // absent from ownpoa.
                    strSqlquery = strSqlquery + "and QHOLDINGS.PORTFOLIOOWNER_ID in (select PORTFOLIOOWNER_ID from PORTFOLIOPOA) and ";
                    strSqlquery = strSqlquery + "QHOLDINGS.CMDPACCOUNTID in (select CMDPACCOUNTID from OUR_PROFILESOFWHOMWEARECM where ";
                    strSqlquery = strSqlquery + "Firmid = :pFirmnumber ";
                    strSqlquery = strSqlquery + ") and QHOLDINGS.AMCCODE in (select AMCCODE from BY_AMC where ";
                    strSqlquery = strSqlquery + "FIRMID = :pFirmnumber ";
                    // A NOT IN against a list that contains a null customerid yields no rows. With
                    // ownpoa empty, nothing is excluded.
                    strSqlquery = strSqlquery + ") and QHOLDINGS.PORTFOLIOOWNER_ID not in (select customerid from ownpoa) ";
                    strSqlquery = strSqlquery + "and QHOLDINGS.FIRMID in ( select FIRM_ID from U_FIRM where ";
                    strSqlquery = strSqlquery + "FINANCIALYEAR = :pFinancialyear ";
                    strSqlquery = strSqlquery + ") and QHOLDINGS.DPACCOUNTANTID in (select distinct DPACCOUNTANTID from HOLDINGS) ";
                    // Nested POA_MASTER tests: the owner must have a row for the bound firm with a
                    // financial year at or before the bound year.
                    strSqlquery = strSqlquery + "and QHOLDINGS.PORTFOLIOOWNER_ID in ( select PORTFOLIOOWNER_ID from POA_MASTER where ";
                    strSqlquery = strSqlquery + "FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and PORTFOLIOOWNER_ID in (select PORTFOLIOOWNER_ID from POA_MASTER where ";
                    strSqlquery = strSqlquery + "FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and FINANCIALYEAR <= :pFinancialyear ";
                    strSqlquery = strSqlquery + ") and PORTFOLIOOWNER_ID in (select PORTFOLIOOWNER_ID from POA_MASTER where FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + ") ) ";
                    // Profile date and closing-balance date must both be on or before
                    // tdTransactiondate.
                    strSqlquery = strSqlquery + "and QHOLDINGS.PROFILEASONDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') and QHOLDINGS.DMATCLOSINGBALDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                    strSqlquery = strSqlquery + "group by QHOLDINGS.ISIN, QHOLDINGS.PORTFOLIONAME, QHOLDINGS.PAN_GIR_NO, QHOLDINGS.ADDRESS1, QHOLDINGS.amccode, QHOLDINGS.amcisindesc ";
                    // The second union branch gives transaction rows zero valuations and null
                    // names. It carries the summed signed share quantity in PBKISINAMT.
                    strSqlquery = strSqlquery + "UNION ALL SELECT 0 PLEDGETMETBY, 0 PLEDGETNOTMETBY, 0 PLEDGEINVNOTCONV, 0 PLEDGERELEASE, summarised.ISIN isin, 123 PORTFOLIO, 123 CUSTODIANWISETAG, NULL PORTNAME, ";
                    // For example, summarised rows of +100 and -30 for one PAN, portfolio and ISIN
                    // give PBKISINAMT 70.
                    strSqlquery = strSqlquery + "summarised.pan_gir_no PANGIRNO, NULL ADDRESS, NULL AMCCODE, NULL AMCNAME, 0 TOTALMTM, sum(summarised.shareqty) PBKISINAMT, summarised.portfoliono PORTFOLIONO, summarised.portfoliono PORTFOLIONOORIGINAL ";
                    strSqlquery = strSqlquery + "FROM summarised where ";
                    // Together with summarised's own window and the CONTRACTDATE <=
                    // tdTransactiondate test below, a row reaches this branch only if its contract
                    // date equals tdEnddate and is no later than tdTransactiondate.
                    strSqlquery = strSqlquery + "( CASE WHEN CONTRACTDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') and CONTRACTDATE >= ";
                    strSqlquery = strSqlquery + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') THEN 1 ELSE 0 END ) = 1 and ";
                    // The portfolio must appear in holn, and the PAN, customer and ISIN must
                    // appear in HOLDINGS for the firm.
                    strSqlquery = strSqlquery + "summarised.portfoliono in (select portfoliono from holn) ";
                    strSqlquery = strSqlquery + "and summarised.pan_gir_no in (select PAN_GIR_NO from HOLDINGS where FIRMID = :pFirmnumber ";
                    strSqlquery = strSqlquery + ") and summarised.customerid in (select DPACCOUNTANTID from HOLDINGS where FIRMID = :pFirmnumber ";
                    strSqlquery = strSqlquery + ") and summarised.isin in (select ISIN from HOLDINGS where FIRMID = :pFirmnumber ";
                    strSqlquery = strSqlquery + ") and summarised.portfoliono in (select PORTFOLIOOWNER_ID from POA_MASTER where ";
                    strSqlquery = strSqlquery + "FINANCIALYEAR = :pFinancialyear ";
                    strSqlquery = strSqlquery + ") and summarised.customerid in (select POA_ACCNO from Prg_poa_name_smt1417 where ";
                    strSqlquery = strSqlquery + "FIRM_ID = :pFirmnumber ";
                    strSqlquery = strSqlquery + ") and summarised.dpid in (select CUSTODIANWISETAG from HOLDINGS where ";
                    strSqlquery = strSqlquery + "FIRMID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and FINANCIALYEAR = :pFinancialyear ";
                    // The PAN must have an individual pledge ('I') with one of the listed
                    // statuses, pledged on or before tdTransactiondate with lock-in ending on or
                    // after it.
                    strSqlquery = strSqlquery + ") and summarised.pan_gir_no in (select PAN_GIR_NO from CMOUR_PLEDGEDETAIL_MM_PC where FIRMID = :pFirmnumber ";
                    strSqlquery = strSqlquery + "and INDIVIDUALPLEDGEREPO='I' and trim(NEWSTATUS)  in('11','21','22','12') ";
                    strSqlquery = strSqlquery + "and PLEDGEDATE  <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') and LOCKINENDDATE >= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                    strSqlquery = strSqlquery + ") and summarised.CONTRACTDATE <= ";
                    strSqlquery = strSqlquery + "to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                    strSqlquery = strSqlquery + "group by summarised.ISIN, summarised.pan_gir_no, summarised.portfoliono ";
                    // Rows with a null portfolio number are dropped before the final grouping.
                    strSqlquery = strSqlquery + ") QRYSUMMARISED WHERE PORTFOLIONO IS NOT NULL group by  PORTFOLIO, ISIN , CUSTODIANWISETAG,PORTNAME,PANGIRNO,ADDRESS,AMCCODE,AMCNAME,PORTFOLIONO,PORTFOLIONOORIGINAL ";
                    // The comma join gives each totup row once per PORTFOLIO row. With no firm
                    // period row, the result is empty. Rows are sorted by PAN, then largest
                    // PBKISINAMT first.
                    strSqlquery = strSqlquery + ") select * from totup, PORTFOLIO ORDER BY PANGIRNO, PBKISINAMT desc";
                    // The adapter is stored on loLdcommon and replaced on each call, so it
                    // reflects the last query run through this object.
                    loLdcommon.moDataadapter = new OracleDataAdapter(strSqlquery, loLdcommon.gcConn);
                    // ODP.NET binds by position unless told otherwise. With BindByName, every
                    // :pFirmnumber and :pFinancialyear occurrence binds to the single parameter of
                    // that name.
                    loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                    // The firm number and financial year come from loLdcommon, so the caller must
                    // set them before calling.
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmnumber", loLdcommon.gcFirmnumber);
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFinancialyear", loLdcommon.gcFinancialyear);
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pExchangecode", tcExchangecode);
                    // Fill runs on the already-open connection. On success the connection is left
                    // open for the caller.
                    loLdcommon.moDataadapter.Fill(lorsDataset);
                    return lorsDataset;
            }
            catch (Exception ex)
            {
                // Stays empty unless the stack trace holds the SSAController marker. In that case
                // the error description carries that part of the trace.
                lcErrorMsg = string.Empty;
                // The second test also requires the match not to start at position 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, " at SSAController.anonymous"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, " at SSAController.anonymous").Index > 0)
                    {
                        // Takes the trace from six characters after the start of
                        // "SSAController.anonymous" to the end.
                        lcErrorMsg = System.Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("SSAController.anonymous", 0) + 6));
                    }
                }
                // The error number element carries the exception message followed by a newline.
                // The source element carries the method name, "benholding".
                loLdcommon.gcErrormessage = "<Error><Number>" + ex.Message + Environment.NewLine + "</Number><Source>" + System.Reflection.MethodBase.GetCurrentMethod().Name + "</Source><Description>" + lcErrorMsg;
                // Logs the SQL text as far as it was built, so a failure during building records a
                // partial query.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "03", strSqlquery);

                // The connection is closed on this path, so a caller that retries must reopen it.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return null;
            }
        }
    }
}
