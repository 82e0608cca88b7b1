/*
 * Builds turnover and brokerage report tables for the current user through one database access
 * object, which the constructor opens and each public Get method closes in its finally block.
 * GetTurnover maps the string report type to a query text, a memo and a numeric code. It records
 * these, with the first exchange and book type code, through dalLDClassLibrary.OptionHistory. It
 * then sends the full filter set to a clientdashboard or brokerage query class, chosen by report
 * type and client code. GetClientScrip runs its query first and records a fixed history entry
 * afterwards. Neither method catches anything, so every failure reaches the caller after the
 * connection is killed.
 */
using Alderia;
using System;
using System.Linq;
using System.Data;
using Model;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Each instance holds one ldclasslibrary in dbAccess that both Get methods share; it is
    /// assigned only in the constructor.
    /// </summary>
    public class DALTurnOver
    {
        /// <summary>
        /// Holds the text read from dbAccess.gcErrormessage after each query call; it becomes the
        /// exception message when ErrorHelper.HasError accepts it.
        /// </summary>
        string errMsg = string.Empty;
        /// <summary>
        /// Backing field for the private CurrUserObj property; the user is handed to DBConnection
        /// and to each dalLDClassLibrary created here.
        /// </summary>
        modUser mCurrUserObj;
        /// <summary>
        /// Shared access object: connected in the constructor, passed to every query call, read for
        /// gcErrormessage, and passed to DBConnection.Kill in each finally block.
        /// </summary>
        ldclasslibrary dbAccess = null;
        /// <summary>
        /// The user is assigned before Initconnection runs because CurrUserObj is one of its
        /// arguments; the empty third argument is passed as is.
        /// </summary>
        public DALTurnOver(modUser vCurrUserObj)
        {
            // Created here and nowhere else, so whatever state DBConnection.Kill leaves dbAccess
            // in after one Get call is the state a later call on the same instance starts from.
            dbAccess = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string errMsg = DBConnection.Initconnection(CurrUserObj, dbAccess,"");
        }

        /// <summary>
        /// Private wrapper over mCurrUserObj; the class reads the user only through this property.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set { mCurrUserObj = value; }
        }

        #region GetFunctions

        // Get the TurnOver as well as Brokerage data
        // The request is first recorded in the option history, based on the OptType
        // Then the call is made to getTurnplusbrok or getTurnover depending on the report type
        // Finally that DataTable is returned
        public DataTable GetTurnover(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
                            int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate,
                            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
                            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover,
                            int tnAdjustrefund, string tcFirmFilter, int tnEntireZone, string tcZonefilter,
                            int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchFilter,
                            int tnEntireproduct, string tcProductFilter, string OptType,
                            int tnIncludeotherincome, int tnTopXnumber, int tnMethodtype, string tcClientCode = "")
        {
            // Stays null until one of the three query calls below assigns it; the row-count check
            // further down relies on that call returning a table.
            DataTable ldt_TurnOver = null;

            // The try has only a finally block, so exceptions from building texts, recording
            // history or running the query all propagate once the connection has been killed.
            try
            {
                // tcSb, tcFrommonth and tnTomonth are the three values handed to OptionHistory. If
                // OptType matches none of the blocks below, they stay an empty string, an empty
                // string and 0, and are recorded that way.
                string tcSb = string.Empty;
                string tcFrommonth = string.Empty;
                int tnTomonth = 0;

                // Report types arrive as strings and are compared to the decimal text of each enum
                // member's integer value, so the match is exact. If a member's value were 7, only
                // "7" would select it; "07" or " 7" would fall through every block. The blocks are
                // separate if statements, not else-if, so if two members shared a value, the later
                // block would overwrite the earlier one.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ClientScrip).ToString())
                {
                    // With a non-blank client code, the history text is a client-specific query
                    // chosen by tnAngleselection. A blank or whitespace-only code falls to the
                    // date-range text in the else branch.
                    if (!string.IsNullOrWhiteSpace(tcClientCode))
                    {
                        // For angle 1012, the text is a UNION SELECT over tRDCashActionUnifedFile
                        // for one client.
                        if (tnAngleselection == 1012)
                        {
                            // The tray subquery first sums tRDBillTax amounts per bill, tax code
                            // and net-position row, then pivots those rows by mTax.TXNCODE into
                            // one column per code. The outer select adds SCRPTAX and VAT into
                            // tax_scrip_amount, and STT, LIT and PURTAX into tax_sebi. A bill with
                            // only STT 40 and LIT 2 gets tax_sebi 42 and tax_scrip_amount 0. Left
                            // joins keep unified-file rows that have no matching tax, account map,
                            // PAN or request row.
                            tcSb = "UNION SELECT tRDCashActionUnifedFile.IACCOUNTNO, tRDCashActionUnifedFile.CLIENTCODE, tRDCashActionUnifedFile.CLIENTTYPE, tRDCashActionUnifedFile.IBRANCHCODE, tRDCashActionUnifedFile.IERECCODE, tRDCashActionUnifedFile.IFIRMNO, tRDCashActionUnifedFile.IMETHOD, tRDCashActionUnifedFile.IREGIONCODE, tRDCashActionUnifedFile.IRELOUTSTANDING, tRDCashActionUnifedFile.MAPID, tRDCashActionUnifedFile.PARTY_CODE, tRDCashActionUnifedFile.STATUS, tRDCashActionUnifedFile.SUB_BROKER, tRDCashActionUnifedFile.TAXTYPE, tRDCashActionUnifedFile.ZONE, tRDCashActionUnifedFile.CASH_CUST_CODE, tRDCashActionUnifedFile.CASH_TRD_BROK_CODE, tRDCashActionUnifedFile.CASH_DP_ID, tRDCashActionUnifedFile.CASH_CLIENT_BACCNO, tRDTrdAcctMap.CDSNo as BENEFICIARYACCID, tRDCashActionUnifedFile.CASH_BOOK_TYPE, tRDCashActionUnifedFile.cash_exg_short_name, tRDCashActionUnifedFile.cash_settlement ,tRDCashActionUnifedFile.CASH_TRD_DATE, tRDCashActionUnifedFile.CASH_SETT_DATE, tRDCashActionUnifedFile.CASH_SCRIP_CODE, tRDCashActionUnifedFile.CASH_SCRIP_NAME, tRDCashActionUnifedFile.CASH_SERIES, tRDCashActionUnifedFile.CASH_ACTION, tRDCashActionUnifedFile.CASH_TOTAL_QTY, tRDCashActionUnifedFile.CASH_NET_RATE, tRDCashActionUnifedFile.CASH_TOTTURNOVER_AMT as cash_totturnover_amt,tRDCashActionUnifedFile.CASH_NET_AMOUNT, tRDCashActionUnifedFile.CASH_BROK_PUR_AMT, tRDCashActionUnifedFile.CASH_BROK_SALES_AMT, tRDCashActionUnifedFile.CASH_TAX_STT, tRDCashActionUnifedFile.CASH_TAX_SERVTAX, tRDCashActionUnifedFile.CASH_TAX_EXCISE, tRDCashActionUnifedFile.CASH_TAX_TO_DATE, tRDCashActionUnifedFile.CASH_TAX_EDU, tRDCashActionUnifedFile.CASH_TAX_OTHERS, tRDCashActionUnifedFile.CASH_SCRIP_REGNNO, " +
                                                                " tray.TAX_SCRIP_AMOUNT + tray.DST_VAT as tax_scrip_amount, tray.TAX_SEBI + tray.TAX_LIT + tray.PURCHASE_TAX as tax_sebi, to_char(UTIL_ALDERIA.LDGetShortName(tRDCashActionUnifedFile.cash_exg_short_name)) as actiontype, to_char(0) as cst, tRDCashActionUnifedFile.CASH_MARKET_TYPE, tRDCashActionUnifedFile.CASH_REMARK, tRDCashActionUnifedFile.CASH_BROKERIND, tRDCashActionUnifedFile.CASH_CERTICERTIFICATENO, to_char(1) as transpricerecordstoenable, tRDPANGLDETAILS.iclientpanno, to_number(null) as SERVICETAXONBROK, tRDTrdAcctMap.CLIENT_ID,tRDCashRequest.BILLNOFINAL as BILLNO " +
                                                                " FROM tRDCashActionUnifedFile left outer join" +
                                                                @" (select party_code,billno,billdate,cash_scrip_code,cash_action,cash_Exg_Short_Name,cash_settlement,cash_serial,cash_market_type,
                                                                sum(case when txncode = 'SCRPTAX' then amt else 0 end) as TAX_SCRIP_AMOUNT, 
                                                                sum(case when txncode = 'STT' then amt else 0 end) as TAX_SEBI,
                                                                sum(case when txncode = 'LIT' then amt else 0 end) as TAX_LIT,
                                                                sum(case when txncode = 'PURTAX' then amt else 0 end) as PURCHASE_TAX,
                                                                sum(case when txncode = 'VAT' then amt else 0 end) as DST_VAT from 
                                                                (" + @" SELECT tRDBillTax.PARTY_CODE, tRDBillTax.BILLNO, tRDBillTax.BILLDATE, tRDBillTax.ICODE, tRDBillTax.INOUT, sum(AMT) AS Amt, mtax.TXNCODE, mtax.EXGID, mtax.INSID, mtax.INCID, tRDNetposition.cash_scrip_code,tRDNetposition.cash_action,tRDNetposition.cash_Exg_Short_Name,tRDNetposition.cash_settlement,tRDNetposition.cash_serial,tRDNetposition.cash_market_type " +
                                                                   " FROM tRDBillTax INNER JOIN mTax ON tRDBillTax.ICODE = mTax.CODE INNER JOIN tRDNetposition ON tRDBillTax.PARTY_CODE = tRDNetposition.CASH_CUST_CODE AND tRDBillTax.BILLDATE = tRDNetposition.CASH_TRD_DATE AND tRDBillTax.BILLNO = tRDNetposition.BILLNO" +
                                                                    " GROUP BY tRDBillTax.PARTY_CODE, tRDBillTax.BILLNO, tRDBillTax.BILLDATE, tRDBillTax.ICODE, tRDBillTax.INOUT,mtax.TXNCODE, mtax.EXGID, mtax.INSID, mtax.INCID, tRDNetposition.cash_scrip_code,tRDNetposition.cash_action,tRDNetposition.cash_Exg_Short_Name,tRDNetposition.cash_settlement,tRDNetposition.cash_serial,tRDNetposition.cash_market_type" +
                                                                @") GROUP BY party_code,billno,billdate,cash_scrip_code,cash_action,cash_Exg_Short_Name,cash_settlement,cash_serial,cash_market_type) tray " +
                                                                " on ((tRDCashActionUnifedFile.cash_CUST_CODE = tray.PARTY_CODE and  tRDCashActionUnifedFile.CASH_TRD_DATE = tray.BILLDATE and tRDCashActionUnifedFile.BILLNOFINAL = tray.BILLNO and tray.cash_scrip_code = tRDCashActionUnifedFile.cash_scrip_code and tray.cash_action = tRDCashActionUnifedFile.cash_action and tray.cash_Exg_Short_Name = tRDCashActionUnifedFile.cash_Exg_Short_Name and tray.cash_settlement = tRDCashActionUnifedFile.cash_settlement and tray.cash_serial = tRDCashActionUnifedFile.cash_serial))" +
                                                                "left outer join tRDTrdAcctMap on tRDTrdAcctMap.CLIENTCODE_CM = tRDCashActionUnifedFile.CASH_CUST_CODE and tRDTrdAcctMap.EXCHANGE = tRDCashActionUnifedFile.cash_exg_short_name" +
                                                                " left outer join tRDPANGLDETAILS on tRDPANGLDETAILS.kyccode = tRDCashActionUnifedFile.Cash_Cust_Code " +
                                                                " left outer join tRDCashRequest ON tRDCashRequest.Party_Code=tRDCashActionUnifedFile.Cash_Cust_Code WHERE ";

                            // Only the first entry of a comma-separated client list is used:
                            // "C01,C02" yields C01. The condition is appended straight after the
                            // WHERE that ends the text above.
                            tcSb = tcSb + "tRDCashActionUnifedFile.cash_cust_code ='" + tcClientCode.Split(',')[0];
                        }
                        else if (tnAngleselection == 1013)
                        {
                            // For angle 1013, the text reads tRDTransactions joined to customers,
                            // scrips and an account map, and fills the columns this source lacks
                            // with NULL. CSEFlag 0 maps to NSE, 1 to BSE and anything else to NSE.
                            // ord_type S and P become SALE and PURCHASE; other codes pass through.
                            // With a start position of 0 read as 1, cash_settlement of AB123 gives
                            // ABAB10B123. Brokerage sums sign amounts +1 for purchases and -1
                            // otherwise, then add cmCharges percent scaled by 1.18.
                            tcSb = @"Select tRDTransactions.cidNo as IACCOUNTNO, tRDTransactions.CUST_cd as CLIENTCODE, 
                                /*tRDLedgerActionSummarised.*/NULL as CLIENTTYPE, /*tRDLedgerActionSummarised.*/NULL as IBRANCHCODE, /*tRDLedgerActionSummarised.*/NULL as IERECCODE, tRDTransactions.firmNo as IFIRMNO, 
                                /*tRDLedgerActionSummarised.*/NULL as IMETHOD, tRDTransactions.br_cd as IREGIONCODE, /*tRDLedgerActionSummarised.*/NULL as IRELOUTSTANDING, tRDCustomers.MAPID, tRDTransactions.cust_cd as PARTY_CODE, 
                                tRDCustomers.TMARK as STATUS, /*tRDLedgerActionSummarised.*/NULL as SUB_BROKER, /*tRDLedgerActionSummarised.*/NULL as TAXTYPE, tRDTransactions.Area_cd as ZONE, tRDTransactions.CUST_cd as CASH_CUST_CODE, 
                                tRDTransactions.FirmNo as CASH_TRD_BROK_CODE, /*' '*/NULL as CASH_DP_ID, tRDCustomers.boCustomerId as CASH_CLIENT_BACCNO, tRDCustomers.BoAccountId as BENEFICIARYACCID, 
                                'KCM' as CASH_BOOK_TYPE, Case When tRDTransactions.CSEFlag = 0 then 'NSE' When tRDTransactions.CSEFlag = 1 Then 'BSE' Else 'NSE' End as cash_exg_short_name,
                                Concat(Concat(substr(BillNo,0,2),substr(BillNo,0,2)),Concat('10',SUBSTR(BillNo,2))) as cash_settlement, tRDTransactions.mktdate as CASH_TRD_DATE, tRDTransactions.sett_date as CASH_SETT_DATE, 
                                tRDScrips.scrip_cd as CASH_SCRIP_CODE, tRDScrips.short_name as CASH_SCRIP_NAME, tRDScrips.series as CASH_SERIES, 
                                case when ord_type='S' then 'SALE' when ord_type='P' then 'PURCHASE' else ord_type end as CASH_ACTION, 
                                tRDTransactions.Qty as CASH_TOTAL_QTY, tRDTransactions.Rate as CASH_NET_RATE, 
                                sum(Case When (Tmark='D' and trim(upper(SaudaToFrom))=trim(upper(o_nFlag)) and Broktype='R') then nslisttu Else 0 End) as cash_totturnover_amt, 
                                sum(Case When (Tmark='D' and trim(upper(SaudaToFrom))=trim(upper(o_nFlag)) and Broktype='R') then nslisttu Else 0 End) as CASH_NET_AMOUNT, 
                                sum(case when cmCharges<>0 then (iif(Ord_type='P',1,-1)*nslisttu)+(iif(cmdtrans=1,-1,1)*cmdStt)+(iif(cmdtrans=1,-1,1)*cmdtaxeducess)+0+0+0+iif(cmCharges<>0,(iif(Ord_type='P',1,-1)*nslisttu)*(tRDTransactions.cmCharges/100)*1.18,0) else 0 end) as CASH_BROK_PUR_AMT, 
                                sum(case when cmCharges<>0 then (iif(Ord_type='P',1,-1)*nslisttu)+(iif(cmdtrans=1,-1,1)*cmdStt)+(iif(cmdtrans=1,-1,1)*cmdtaxeducess)+0+0+0+iif(cmCharges<>0,iif(Ord_type='P',1,-1)*nslisttu*(tRDTransactions.cmCharges/100)*1.18,0) else 0 end) as CASH_BROK_SALES_AMT, 
                                sum(cmdStt*-1) as CASH_TAX_STT, SUM((iif(cmCharges<>0,(iif(Ord_type='P',1,-1)*nslisttu)*(tRDTransactions.cmCharges/100)*1.18,0)))*0.015 as CASH_TAX_SERVTAX, /*tRDLedgerActionSummarised.*/NULL as CASH_TAX_EXCISE, /*tRDLedgerActionSummarised.*/NULL as CASH_TAX_TO_DATE, 
                                sum(cmdtaxeducess*-1) as CASH_TAX_EDU, /*tRDLedgerActionSummarised.*/NULL as CASH_TAX_OTHERS, tRDScrips.isin as CASH_SCRIP_REGNNO, /*tRDLedgerActionSummarised.*/NULL as actiontax, 
                                /*tRDLedgerActionSummarised.*/NULL as tax_sebi, /*tRDLedgerActionSummarised.*/NULL as actiontype, /*tRDLedgerActionSummarised.*/NULL as cst, /*tRDLedgerActionSummarised.*/NULL as CASH_MARKET_TYPE, /*tRDLedgerActionSummarised.*/NULL as CASH_REMARK, 
                                /*tRDLedgerActionSummarised.*/NULL as CASH_BROKERIND, /*tRDLedgerActionSummarised.*/NULL as CASH_CERTICERTIFICATENO, /*tRDLedgerActionSummarised.*/NULL as transpricerecordstoenable, 
                                /*tRDLedgerActionSummarised.*/NULL as iclientpanno, tRDTransactions.cmdTaxMaharastra as SERVICETAXONBROK, tRDTrdAcctMap.CLIENT_ID, tRDTransactions.BillNo 
                                from tRDTransactions tRDTransactions left outer join mCustomers tRDCustomers on tRDTransactions.firmno=tRDCustomers.FIRM_NO And tRDTransactions.cust_cd = tRDCustomers.CUST_CODE 
                                left outer join tRDScrips on tRDTransactions.SCRIP_CD = tRDScrips.SCRIP_CD And tRDTransactions.Series = tRDScrips.SCRIP_SERIES 
                                left outer join mApicusWiseBilDate tRDTrdAcctMap on tRDCustomers.boCustomerId= tRDTrdAcctMap.boCustomerId  and tRDTransactions.CSEFlag = iif(tRDTrdAcctMap.EXCHANGE='NSE',0,1) ";
                            // Same first-entry rule as the 1012 branch, here matched against
                            // tRDTransactions.cust_cd.
                            tcSb = tcSb + "Where tRDTransactions.cust_cd = '" + tcClientCode.Split(',')[0];
                        }
                        // Both angle branches, and any other angle value (which leaves tcSb
                        // empty), record this same memo and code. Only the text tells 1012 and
                        // 1013 apart in the history entry.
                        tcFrommonth = ",";
                        tnTomonth = 2775;
                    }
                    else
                    {
                        // Without a client code, the history text is a plain date-range filter on
                        // tRDLedgerActionSummarised. The query step still sends this case to
                        // brokqry.getTurnplusbrok, because ClientScrip is in the list checked
                        // there.
                        tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                        // Both bounds are inclusive and rendered day first, matching the
                        // 'dd/MM/yyyy' mask given to to_date: day 5 of month 3 becomes 05/03
                        // followed by the four-digit year. The same clause is repeated in every
                        // block below.
                        tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                        // Every block except the client-specific one records this same memo, so
                        // only the numeric code distinguishes report types in the history entry.
                        tcFrommonth = "AldeRia.DAL";
                        tnTomonth = 580;
                    }
                }

                // Scrip and the ledger-based blocks after it repeat the same date-range text and
                // differ only in the code stored in tnTomonth.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.Scrip).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 582;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripDetail).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 913;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ClientScripStatus).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 927;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ANGCMSauda).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 991;
                }

                // For MSWCTax the text begins with a fixed token rather than a SELECT, and the
                // date condition is appended right after it. LDClientScripTax and
                // ScripRateAnalysis below do the same with their own tokens.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.MSWCTax).ToString())
                {
                    tcSb = "minus001";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 547;
                }

                // TurnOverTaxSummary and TurnOverTaxDetail record the same TURNOVER_TAX_SUMMARY
                // text and differ only in code.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.TurnOverTaxSummary).ToString())
                {
                    tcSb = "SELECT TURNOVER_TAX_SUMMARY.* FROM TURNOVER_TAX_SUMMARY WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1320;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.TurnOverTaxDetail).ToString())
                {
                    tcSb = "SELECT TURNOVER_TAX_SUMMARY.* FROM TURNOVER_TAX_SUMMARY WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1332;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.MSWCTaxMonthWise).ToString())
                {
                    tcSb = "SELECT MSWCTax.* FROM MSWCTax WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1369;
                }

                // MarketMovement, MarketMovementDetailed and TurnOverClientORGWiseVol all record a
                // MKTMOVE select that places a NULL cash_net_amount column before the table's own
                // columns. Only MarketMovement is missing from the getTurnplusbrok list, so it
                // alone is served by getTurnover.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.MarketMovement).ToString())
                {
                    tcSb = "SELECT /*sum(capital) as cash_totturnover_amt, sum(capital)*/ NULL as cash_net_amount, MKTMOVE.* FROM MKTMOVE WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1407;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.LDClientScripTax).ToString())
                {
                    tcSb = "minus010";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1412;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.IBTurnOver).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 915;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripBookType).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 929;
                }

                // ClientEOD selects from solactionsummarised but keeps the shared date clause.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ClientEOD).ToString())
                {
                    tcSb = "SELECT solactionsummarised.* FROM solactionsummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1342;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ConsolidatedTaxPayableAmt).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1002;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.TurnOverScripWiseVol).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 377;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripRateAnalysis).ToString())
                {
                    tcSb = "minus011";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 930;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripAnalysis).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1990;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.MarketMovementDetailed).ToString())
                {
                    tcSb = "SELECT /*sum(capital) as cash_totturnover_amt, sum(capital)*/ NULL as cash_net_amount, MKTMOVE.* FROM MKTMOVE WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1986;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.TurnOverClientORGWiseVol).ToString())
                {
                    tcSb = "SELECT /*sum(capital) as cash_totturnover_amt, sum(capital)*/ NULL as cash_net_amount, MKTMOVE.* FROM MKTMOVE WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1322;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripMargin).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 555;
                }

                // CSExposure records a CustLevelOpenSales select. It is not in the list at the
                // query step, so getTurnover serves it.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.CSExposure).ToString())
                {
                    tcSb = "SELECT CustLevelOpenSales.* FROM CustLevelOpenSales WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 1654;
                }

                // TraderContract and TraderScripContract use an unqualified SELECT *; both still
                // take every column of the one table.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.TraderContract).ToString())
                {
                    tcSb = "SELECT * from tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 993;
                }

                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.TraderScripContract).ToString())
                {
                    tcSb = "SELECT * from tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 557;
                }

                // TransactionRecord is also outside the getTurnplusbrok list and is served by
                // getTurnover.
                if (OptType == ((int)AldeRia.Cons.TurnOverRptType.TransactionRecord).ToString())
                {
                    tcSb = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                    tcSb = tcSb + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                    tcFrommonth = "AldeRia.DAL";
                    tnTomonth = 922;
                }

                // Only the first comma-separated exchange and book type codes go to the history
                // record; the full strings are still passed to the query calls.
                char[] lcSeparator = new[] { ',' };
                // A null code gives string.Empty. Any non-null string splits into at least one
                // entry, so lcExchange[0] exists whenever the array does: "NSE,BSE" gives NSE and
                // "" gives "".
                string[] lcExchange = tcExchangecode == null ? null : tcExchangecode.Split(lcSeparator);
                string lcExchangecode = lcExchange == null ? string.Empty : lcExchange[0];

                // Same null and first-entry rule as for the exchange code.
                string[] lcBkType = tcBooktypecode == null ? null : tcBooktypecode.Split(lcSeparator);
                string lcBkTypecode = lcBkType == null ? string.Empty : lcBkType[0];

                //'-- Capture data for batch estimation 
                dalLDClassLibrary lv = new dalLDClassLibrary(CurrUserObj);
                // History is recorded before any query runs, so a request is logged even when the
                // query then fails or returns no rows. An exception thrown here stops the query
                // from running at all.
                lv.OptionHistory(tcFrommonth, tcSb, tnTomonth, string.Empty, lcExchangecode, lcBkTypecode,
                    tnStartsettlement, true);

                // The client dashboard path needs both conditions. ClientScrip without a client
                // code, and any other type with one, go to brokqry, and the client code is then
                // not passed on.
                if (!string.IsNullOrWhiteSpace(tcClientCode) && OptType == ((int)AldeRia.Cons.TurnOverRptType.ClientScrip).ToString())
                {
                    // A new clientdashboard per call; the only state it shares with the rest of
                    // the class is dbAccess, passed in as an argument.
                    clientdashboard.clientdashboard mTFP = new clientdashboard.clientdashboard();
                    // Receives the full tcClientCode list, not only the first entry used in the
                    // history text.
                    ldt_TurnOver = mTFP.getTurnplusbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                                    tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                                    tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                    tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund,
                                    dbAccess, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,
                                    tnEntirebranch, tcBranchFilter, tnEntireproduct, tcProductFilter, tnIncludeotherincome,
                                    tnTopXnumber, tnMethodtype, tcClientCode);
                }
                else
                {
                    // brokqry serves every report that is not a client-specific ClientScrip
                    // request.
                    brokerage.brokqry mTFP = new brokerage.brokqry();
                    // A separate ldclasslibrary given only to getTurnover; errors are still read
                    // from dbAccess afterwards, not from this object.
                    Ldcommon.ldclasslibrary mAldeRia = new Ldcommon.ldclasslibrary();
                    // Types in this list get turnover plus brokerage, with an empty client code
                    // and the income, top-X and method arguments. MarketMovement,
                    // LDClientScripTax, CSExposure, TransactionRecord and any OptType matching no
                    // member go to getTurnover instead. getTurnover takes none of those three
                    // arguments and receives mAldeRia.
                    if (OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripDetail).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.IBTurnOver).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ClientScripStatus).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.MSWCTax).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ANGCMSauda).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.MSWCTaxMonthWise).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.TurnOverTaxSummary).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.TurnOverTaxDetail).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripBookType).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ClientScrip).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ConsolidatedTaxPayableAmt).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.Scrip).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.TurnOverScripWiseVol).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripRateAnalysis).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripAnalysis).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.MarketMovementDetailed).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ClientEOD).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.TraderContract).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.TraderScripContract).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.TurnOverClientORGWiseVol).ToString() ||
                        OptType == ((int)AldeRia.Cons.TurnOverRptType.ScripMargin).ToString())
                        ldt_TurnOver = mTFP.getTurnplusbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                                    tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                                    tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                    tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund,
                                    dbAccess, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,
                                    tnEntirebranch, tcBranchFilter, tnEntireproduct, tcProductFilter, tnIncludeotherincome,
                                    tnTopXnumber, tnMethodtype, "");
                    else
                        ldt_TurnOver = mTFP.getTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                                    tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                                    tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                    tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund,
                                    dbAccess, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,
                                    tnEntirebranch, tcBranchFilter, mAldeRia, tnEntireproduct, tcProductFilter);
                }

                // Errors are read from the shared access object rather than from a return value,
                // so this check covers whatever the query call left in gcErrormessage.
                errMsg = dbAccess.gcErrormessage;
                // The whole message becomes the exception text, and any table already returned is
                // discarded.
                if (ErrorHelper.HasError(errMsg))
                    throw new Exception(errMsg);

                // An empty table is turned into an exception, so callers never receive zero rows.
                // A null table would raise NullReferenceException here instead.
                if (ldt_TurnOver.Rows.Count == 0)
                    throw new Exception("No Result found");
                return ldt_TurnOver;
            }
            finally
            {
                // Runs on success and on every exception, including No Result found, so dbAccess
                // has been passed to Kill before the caller sees any outcome.
                DBConnection.Kill(dbAccess);
            }
        }

        /// <summary>
        /// Returns client and scrip brokerage from brokqry.getClientscripbrok, passing every filter
        /// plus the shared dbAccess. There is no branch on report type. Unlike GetTurnover, it
        /// queries first, checks the error, and only then records a fixed history entry, so a
        /// failed query leaves no history record.
        /// </summary>
        public DataTable GetClientScrip(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
                        int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate,
                        int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
                        string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype,
                        int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
                        int tnEntirebranch, string tcBranchFilter, string tcFirmFilter, string OptType, string tcProductFilter)
        {
            // Stays null only if getClientscripbrok itself returns null.
            DataTable abc = null;

            try
            {
                // A new brokqry per call; nothing carries over between calls apart from dbAccess.
                brokerage.brokqry mTFP = new brokerage.brokqry();
                abc = mTFP.getClientscripbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                        tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate,
                        tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                        tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter,
                        tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tcFirmFilter,
                        dbAccess, tcProductFilter);

                // Checked before history is recorded, so an error message ends the call without an
                // OptionHistory entry.
                errMsg = dbAccess.gcErrormessage;
                if (ErrorHelper.HasError(errMsg))
                    throw new Exception(errMsg);

                //'-- Capture data for batch estimation 
                string lcExchangecode = string.Empty;
                // Same first-entry rule as in GetTurnover, written with if statements: null leaves
                // string.Empty, and "NSE,BSE" gives NSE.
                char[] lcSeparator = new[] { ',' };
                string[] lcExchange = tcExchangecode == null ? null : tcExchangecode.Split(lcSeparator);
                if (lcExchange != null) { lcExchangecode = lcExchange[0]; }

                string lcBkTypecode = string.Empty;
                string[] lcBkType = tcBooktypecode == null ? null : tcBooktypecode.Split(lcSeparator);
                if (lcBkType != null) { lcBkTypecode = lcBkType[0]; }

                // The history text is always the ledger date-range select, whatever filters the
                // query actually used.
                string lcInput = "SELECT tRDLedgerActionSummarised.* FROM tRDLedgerActionSummarised WHERE ";
                // Inclusive bounds rendered day first, as in GetTurnover.
                lcInput = lcInput + "tRDLedgerActionSummarised.CASH_TRD_DATE >= " + "to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')" + " and tRDLedgerActionSummarised.CASH_TRD_DATE <= " + "to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "', 'dd/MM/yyyy')";
                string lcMemo = "AldeRia.DAL";
                // Fixed code sent with every history entry from this method; it does not vary with
                // OptType.
                const int lnProcessID = 1646;
                dalLDClassLibrary lv = new dalLDClassLibrary(CurrUserObj);
                // Runs after a successful query but before the empty check, so an empty result is
                // still recorded.
                lv.OptionHistory(lcMemo, lcInput, lnProcessID, string.Empty, lcExchangecode, lcBkTypecode,
                    tnStartsettlement, true);

                // Zero rows throw only after history was recorded; a null table would raise
                // NullReferenceException here.
                if (abc.Rows.Count == 0)
                    throw new Exception("No Result found");
                return abc;
            }
            finally
            {
                // As in GetTurnover, dbAccess goes to Kill whether the method returns or throws.
                DBConnection.Kill(dbAccess);
            }
        }
        #endregion
    }
}
