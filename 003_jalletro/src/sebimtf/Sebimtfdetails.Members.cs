using System;
using System.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using OracleErrortrap;

namespace sebimtf
{
    /// <summary>
    /// The SEBI margin trading facility (MTF) reports, journals and saves DAL asks Sebimtfdetails
    /// for besides the ones written out in full. Each runs its procedure of package
    /// pkg_Sebimtfdetails on the session's connection; a save takes the rows the user chose from
    /// the XML file. The status is left in the session's gcErrormessage.
    /// </summary>
    public partial class Sebimtfdetails : IDisposable
    {
        /// <summary>The MTF clients' enrichment status with the exchange, for the day and the day before.</summary>
        public DataTable Sebimtfencrichmentstatus(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdTminus1date, string tcExchangeoperation)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Sebimtfdetails.Sebimtfencrichmentstatus", "p_transactiondate", tdTransactiondate, "p_tminus1date", tdTminus1date,
                "p_exchangeoperation", tcExchangeoperation);
        }

        /// <summary>The MTF clients' funded positions against their ledger, for the pay-in and auction pay-in dates.</summary>
        public DataTable SebimtfLedgerfundedposition(ldclasslibrary loLdcommon, DateTime tdPayindate, DateTime tdAuctionpayindate, int tnAngleselection)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Sebimtfdetails.SebimtfLedgerfundedposition", "p_payindate", tdPayindate, "p_auctionpayindate", tdAuctionpayindate,
                "p_angleselection", tnAngleselection);
        }

        /// <summary>The bonus shares due on the MTF product's funded positions, for the square-off of the user's choice.</summary>
        public DataTable SebimtfBonusrefresh(ldclasslibrary loLdcommon, string tcSebimtfsqoff, string tcProducttype, int tnProductcode)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Sebimtfdetails.SebimtfBonusrefresh", "p_sebimtfsqoff", tcSebimtfsqoff, "p_producttype", tcProducttype, "p_productcode", tnProductcode);
        }

        /// <summary>
        /// Saves the bonus shares of the XML file into the MTF product's positions, in the
        /// exchange, book type and settlement given. True when saved.
        /// </summary>
        public bool SebimtfBonussave(ldclasslibrary loLdcommon, string tcSebimtfxmlfile, string tcExchangecode, string tcBooktypecode, string tcFilepath, string tcExchangeoperation,
            string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode, ldclasslibrary loAldeRia)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcSebimtfxmlfile);
            return lcXmldata != null && oraprocedure.Execute(loLdcommon, "pkg_Sebimtfdetails.SebimtfBonussave", "p_xmldata", lcXmldata, "p_exchangecode", tcExchangecode,
                "p_booktypecode", tcBooktypecode, "p_exchangeoperation", tcExchangeoperation, "p_booktype", tcBooktype, "p_producttype", tcProducttype,
                "p_transactiondate", tdTransactiondate, "p_settlement", tnSettlement, "p_productcode", tnProductcode);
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
            OracleParameter loRelease = new OracleParameter("p_fundstockrelease", OracleDbType.Varchar2, 4000, null, ParameterDirection.Output);
            bool lbSaved = oraprocedure.Execute(loLdcommon, "pkg_Sebimtfdetails.SebimtfSquareoffsave", "p_xmldata", lcXmldata, "p_exchangecode", tcExchangecode,
                "p_booktypecode", tcBooktypecode, "p_exchangeoperation", tcExchangeoperation, "p_booktype", tcBooktype, "p_producttype", tcProducttype,
                "p_transactiondate", tdTransactiondate, "p_settlement", tnSettlement, "p_productcode", tnProductcode, loRelease);
            if (lbSaved && loRelease.Value != null && loRelease.Value != DBNull.Value)
                tcFundstockrelease = Convert.ToString(loRelease.Value);
            return lbSaved;
        }

        /// <summary>
        /// The MTF product's realized profit and loss as on the finance date, valued at the VaR
        /// date (at market rates when tlMarketrate), to be moved to the margin account when
        /// tnTransfertomarginaccount is 1.
        /// </summary>
        public DataTable SebimtfRealizedprofitloss(ldclasslibrary loLdcommon, int tnSebimtfproductcode, string tcProducttype, DateTime tdFinancedate, DateTime tdVardate,
            int tnAngleselection, bool tlMarketrate, int tnTransfertomarginaccount)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Sebimtfdetails.SebimtfRealizedprofitloss", "p_sebimtfproductcode", tnSebimtfproductcode, "p_producttype", tcProducttype,
                "p_financedate", tdFinancedate, "p_vardate", tdVardate, "p_angleselection", tnAngleselection, "p_marketrate", tlMarketrate ? 1 : 0,
                "p_transfertomarginaccount", tnTransfertomarginaccount);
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
            return Journal(loLdcommon, "pkg_Sebimtfdetails.jvforRealizedprofitloss", tcXmlfile, tcFilepath, tnAngleselection, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode,
                tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, ref tcOutputfile, tcOption, "p_transfertomarginaccount", tnTransfertomarginaccount);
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
            return Journal(loLdcommon, "pkg_Sebimtfdetails.SebimtfSquareoffjv", tcXmlfile, tcFilepath, tnAngleselection, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode,
                tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, ref tcOutputfile, tcOption, "p_mtfmovementonly", tnMtfmovementonly);
        }

        private DataTable Journal(ldclasslibrary loLdcommon, string tcProcedure, string tcXmlfile, string tcFilepath, int tnAngleselection, DateTime tdTransactiondate, string tcSeriescode,
            string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac,
            int tnSebimtfproduct, ref string tcOutputfile, string tcOption, string tcFlagname, int tnFlag)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfile);
            if (lcXmldata == null)
                return null;
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, tcProcedure, "p_xmldata", lcXmldata, "p_angleselection", tnAngleselection, "p_transactiondate", tdTransactiondate,
                "p_seriescode", tcSeriescode, "p_seriestag", tcSeriestag, "p_exchcode", tcExchcode, "p_narrationline1", tcNarrationline1, "p_narrationline2", tcNarrationline2,
                "p_narrationline3", tcNarrationline3, "p_narrationline4", tcNarrationline4, "p_debitac", tcDebitac, "p_sebimtfproduct", tnSebimtfproduct, "p_option", tcOption,
                tcFlagname, tnFlag);
            if (loDatatable == null)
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
            return oraprocedure.FillSet(loLdcommon, "pkg_Sebimtfdetails.PayforReversalfinance", 1, "p_xmldata", lcXmldata, "p_exchangecode", tcExchangecode,
                "p_voucherdate", tdVoucherdate, "p_startdate", tdStartdate, "p_seriescode", tcSeriescode, "p_seriestag", tcSeriestag, "p_narrationline1", tcNarrationline1,
                "p_narrationline2", tcNarrationline2, "p_narrationline3", tcNarrationline3, "p_narrationline4", tcNarrationline4, "p_cashbankcode", tcCashbankcode,
                "p_cqddno", tnCqddno, "p_grosspayin", tnGrosspayin, "p_sebimtfproduct", tnSebimtfproduct);
        }

        /// <summary>Sebimtfdetails holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
