using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace sebimtf
{
    /// <summary>
    /// The SEBI margin trading facility (MTF) reports, journals and saves DAL asks Sebimtfdetails
    /// for besides the ones written out in full. Each runs the procedure of its name
    /// through the session (ldclasslibrary.Ld_Procedure); a save takes the rows the user chose from
    /// the XML file. The status is left in the session's gcErrormessage.
    /// </summary>
    public partial class Sebimtfdetails : IDisposable
    {
        /// <summary>The MTF clients' enrichment status with the exchange, for the day and the day before.</summary>
        public DataTable Sebimtfencrichmentstatus(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdTminus1date, string tcExchangeoperation)
        {
            return loLdcommon.Ld_Procedure("Sebimtfencrichmentstatus", new string[0], "tdTransactiondate", tdTransactiondate, "tdTminus1date", tdTminus1date,
                "tcExchangeoperation", tcExchangeoperation).Tables[0].Copy();
        }

        /// <summary>The MTF clients' funded positions against their ledger, for the pay-in and auction pay-in dates.</summary>
        public DataTable SebimtfLedgerfundedposition(ldclasslibrary loLdcommon, DateTime tdPayindate, DateTime tdAuctionpayindate, int tnAngleselection)
        {
            return loLdcommon.Ld_Procedure("SebimtfLedgerfundedposition", new string[0], "tdPayindate", tdPayindate, "tdAuctionpayindate", tdAuctionpayindate,
                "tnAngleselection", tnAngleselection).Tables[0].Copy();
        }

        /// <summary>The bonus shares due on the MTF product's funded positions, for the square-off of the user's choice.</summary>
        public DataTable SebimtfBonusrefresh(ldclasslibrary loLdcommon, string tcSebimtfsqoff, string tcProducttype, int tnProductcode)
        {
            return loLdcommon.Ld_Procedure("SebimtfBonusrefresh", new string[0], "tcSebimtfsqoff", tcSebimtfsqoff, "tcProducttype", tcProducttype, "tnProductcode", tnProductcode).Tables[0].Copy();
        }

        /// <summary>
        /// Saves the bonus shares of the XML file into the MTF product's positions, in the
        /// exchange, book type and settlement given. True when saved.
        /// </summary>
        public bool SebimtfBonussave(ldclasslibrary loLdcommon, string tcSebimtfxmlfile, string tcExchangecode, string tcBooktypecode, string tcFilepath, string tcExchangeoperation,
            string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode, ldclasslibrary loAldeRia)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcSebimtfxmlfile);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure("SebimtfBonussave", new string[0], "tcSebimtfxmlfile", lcXmldata, "tcExchangecode", tcExchangecode,
                    "tcBooktypecode", tcBooktypecode, "tcExchangeoperation", tcExchangeoperation, "tcBooktype", tcBooktype, "tcProducttype", tcProducttype,
                    "tdTransactiondate", tdTransactiondate, "tnSettlement", tnSettlement, "tnProductcode", tnProductcode);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Saves the MTF square-off of the XML file in the exchange, book type and settlement
        /// given. True when saved; tcFundstockrelease gets the release of funded stocks the
        /// procedure reports.
        /// </summary>
        public bool SebimtfSquareoffsave(ldclasslibrary loLdcommon, string tcSebimtfxmlfile, string tcExchangecode, string tcBooktypecode, string tcFilepath, string tcExchangeoperation,
            string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode, out string tcFundstockrelease)
        {
            tcFundstockrelease = string.Empty;
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcSebimtfxmlfile);
            if (lcXmldata == null)
                return false;
            DataSet loResult = loLdcommon.Ld_Procedure("SebimtfSquareoffsave", new string[] { "tcFundstockrelease" }, "tcSebimtfxmlfile", lcXmldata, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tcExchangeoperation", tcExchangeoperation, "tcBooktype", tcBooktype, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tnSettlement", tnSettlement, "tnProductcode", tnProductcode, "tcFundstockrelease", null);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return false;
            tcFundstockrelease = ldclasslibrary.Ld_Output<string>(loResult, "tcFundstockrelease") ?? string.Empty;
            return true;
        }

        /// <summary>
        /// The MTF product's realized profit and loss as on the finance date, valued at the VaR
        /// date (at market rates when tlMarketrate), to be moved to the margin account when
        /// tnTransfertomarginaccount is 1.
        /// </summary>
        public DataTable SebimtfRealizedprofitloss(ldclasslibrary loLdcommon, int tnSebimtfproductcode, string tcProducttype, DateTime tdFinancedate, DateTime tdVardate,
            int tnAngleselection, bool tlMarketrate, int tnTransfertomarginaccount)
        {
            return loLdcommon.Ld_Procedure("SebimtfRealizedprofitloss", new string[0], "tnSebimtfproductcode", tnSebimtfproductcode, "tcProducttype", tcProducttype,
                "tdFinancedate", tdFinancedate, "tdVardate", tdVardate, "tnAngleselection", tnAngleselection, "tlMarketrate", tlMarketrate,
                "tnTransfertomarginaccount", tnTransfertomarginaccount).Tables[0].Copy();
        }

        /// <summary>
        /// Posts the journal of the realized profit and loss of the XML file (series, narration,
        /// debit account) and writes the journal's lines to a file in tcFilepath, named in
        /// tcOutputfile. Returns the lines posted.
        /// </summary>
        public DataTable jvforRealizedprofitloss(ldclasslibrary loLdcommon, string tcXmlfile, string tcFilepath, int tnAngleselection, DateTime tdTransactiondate, string tcSeriescode,
            string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac,
            int tnSebimtfproduct, ref string tcOutputfile, string tcOption, ldclasslibrary loLdmasters, int tnTransfertomarginaccount)
        {
            return Journal(loLdcommon, "jvforRealizedprofitloss", tcXmlfile, tcFilepath, tnAngleselection, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode,
                tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, ref tcOutputfile, tcOption, "tnTransfertomarginaccount", tnTransfertomarginaccount);
        }

        /// <summary>
        /// Posts the journal of the MTF square-off of the XML file (only the MTF movement when
        /// tnMtfmovementonly is 1) and writes its lines to a file in tcFilepath, named in
        /// tcOutputfile. Returns the lines posted.
        /// </summary>
        public DataTable SebimtfSquareoffjv(ldclasslibrary loLdcommon, string tcXmlfile, string tcFilepath, int tnAngleselection, DateTime tdTransactiondate, string tcSeriescode,
            string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac,
            int tnSebimtfproduct, ref string tcOutputfile, string tcOption, ldclasslibrary loLdmasters, int tnMtfmovementonly)
        {
            return Journal(loLdcommon, "SebimtfSquareoffjv", tcXmlfile, tcFilepath, tnAngleselection, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode,
                tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, ref tcOutputfile, tcOption, "tnMtfmovementonly", tnMtfmovementonly);
        }

        private DataTable Journal(ldclasslibrary loLdcommon, string tcProcedure, string tcXmlfile, string tcFilepath, int tnAngleselection, DateTime tdTransactiondate, string tcSeriescode,
            string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac,
            int tnSebimtfproduct, ref string tcOutputfile, string tcOption, string tcFlagname, int tnFlag)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfile);
            if (lcXmldata == null)
                return null;
            DataTable loDatatable = loLdcommon.Ld_Procedure(tcProcedure, new string[0], "tcXmlfile", lcXmldata, "tnAngleselection", tnAngleselection, "tdTransactiondate", tdTransactiondate,
                "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4, "tcDebitac", tcDebitac, "tnSebimtfproduct", tnSebimtfproduct, "tcOption", tcOption,
                tcFlagname, tnFlag).Tables[0].Copy();
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return null;
            string lcFile = oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Sebimtfjv_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", "|");
            if (lcFile == null)
                return null;
            tcOutputfile = lcFile;
            return loDatatable;
        }

        /// <summary>
        /// The pay-in formula of the MTF reversal of finance (the rows of the XML file) between the
        /// start and voucher dates, with the cash or bank account and the cheque/DD number to pay
        /// by, gross (tnGrosspayin 1) or net.
        /// </summary>
        public DataSet PayforReversalfinance(string tcExchangecode, DateTime tdVoucherdate, DateTime tdStartdate, ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfile,
            string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode,
            int tnCqddno, int tnGrosspayin, int tnSebimtfproduct)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, System.IO.Path.Combine(tcFilepath ?? "", tcXmlfile ?? ""));
            if (lcXmldata == null)
                return null;
            return loLdcommon.Ld_Procedure("PayforReversalfinance", new string[0], "tcXmlfile", lcXmldata, "tcExchangecode", tcExchangecode,
                "tdVoucherdate", tdVoucherdate, "tdStartdate", tdStartdate, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4, "tcCashbankcode", tcCashbankcode,
                "tnCqddno", tnCqddno, "tnGrosspayin", tnGrosspayin, "tnSebimtfproduct", tnSebimtfproduct);
        }

        /// <summary>Sebimtfdetails holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The reversal-finance journal posted to the margin account (tnUseMarginaccount), by the new circular with the T+1 date and gross pay-in.</summary>
        public DataTable jvforreversalfinance(ldclasslibrary loLdcommon, string tcXmlfile, string tcFilepath, int tnDatasessionid, DateTime tdTransactiondate,
            string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcDebitac, int tnSebimtfproduct, ref string tcOutputfile, string tcBackend, ldclasslibrary loLdmasters,
            int tnUseMarginaccount, bool tlValue, int tnNewcircular, DateTime tdTplus1date, int tnGrossPayin)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("jvforreversalfinance", new string[] { "tcOutputfile" }, "tcXmlfile", tcXmlfile, "tcFilepath", tcFilepath,
                "tnDatasessionid", tnDatasessionid, "tdTransactiondate", tdTransactiondate, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcDebitac", tcDebitac, "tnSebimtfproduct", tnSebimtfproduct, "tcOutputfile", tcOutputfile,
                "tcBackend", tcBackend, "tnUseMarginaccount", tnUseMarginaccount, "tlValue", tlValue, "tnNewcircular", tnNewcircular, "tdTplus1date", tdTplus1date,
                "tnGrossPayin", tnGrossPayin);
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The SEBI MTF client report of the product between the dates, through the procedure of
        /// this name, with the values as the turnover screen's parameters hold them.
        /// </summary>
        public DataSet Sebimtfclientreport(ldclasslibrary loLdcommon, string tnProductcode, string tcProducttype, DateTime tdStartdate,
            DateTime tdEnddate, string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, string tcFirmFilter, string tnManualvalfactor, string tnRiskpercentage, string tdFoPayindate,
            int tnAngleselection, string tdFopayoutdate, string tnIncludefobalance, string tnIncludemarginaccount, string tnClearbalance,
            string tnTransfermodeclearance, string tnFundedstockatcost, string tnIgnoreelm, string tnUseAgreementnumber,
            string tnVaratlower, string tnCollatscripvalfactor, string tnMfvalfactor, string tnFundedstockatglobalval)
        {
            return loLdcommon.Ld_Procedure("Sebimtfclientreport", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcClientFilter", tcClientFilter, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname,
                "tcFirmFilter", tcFirmFilter, "tnManualvalfactor", tnManualvalfactor, "tnRiskpercentage", tnRiskpercentage,
                "tdFoPayindate", tdFoPayindate, "tnAngleselection", tnAngleselection, "tdFopayoutdate", tdFopayoutdate,
                "tnIncludefobalance", tnIncludefobalance, "tnIncludemarginaccount", tnIncludemarginaccount, "tnClearbalance", tnClearbalance,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tnFundedstockatcost", tnFundedstockatcost, "tnIgnoreelm", tnIgnoreelm,
                "tnUseAgreementnumber", tnUseAgreementnumber, "tnVaratlower", tnVaratlower, "tnCollatscripvalfactor", tnCollatscripvalfactor,
                "tnMfvalfactor", tnMfvalfactor, "tnFundedstockatglobalval", tnFundedstockatglobalval);
        }
}
}
