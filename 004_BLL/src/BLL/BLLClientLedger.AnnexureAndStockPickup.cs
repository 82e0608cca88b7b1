/*
 * Turns one data row at a time into report model objects for the client ledger. BuildPdfAnnexure
 * reads columns through the statically imported BLLConverter helpers. It also derives
 * retained-fund and debit/credit totals from a few balance columns, reading those columns again
 * for each derived field. BuildStockPickup instead converts values through the bllBase member and
 * fills file bytes only when the row names a file. Neither method keeps state of its own between
 * calls, and each returns a new object per row.
 */
using Model;
using System;
using System.Data;
using static BLL.BLLConverter;

namespace BLL
{
    public partial class BLLClientLedger : BllDisposable
    {
        /// <summary>
        /// Most properties copy the same-named column, but a few do not: CBRANCHCODE reads the
        /// CBRANCH column, NCREDITMARGIN reads NCREDIT, and NFUNDRETAINCLIENT picks one of three
        /// values. It is 0 when NCURBALANCE + NCREDIT is positive. Otherwise, if |NCURBALANCECR +
        /// NCREDIT| is below NFUNDRETAIN, it is that absolute value. Otherwise GetRetainedFund
        /// decides from NFUNDSETTLE, a column named through the string table, and NFUNDRETAIN. For
        /// NCURBALANCE -500, NCREDIT 200, NCURBALANCECR 100 and NFUNDRETAIN 1000, the sum -300 is
        /// not positive and 300 is below 1000, so the result is 300.
        /// </summary>
        private PDFAnnexure BuildPdfAnnexure(DataRow dr)
        {
            // NCREDIT is split by sign: a negative value goes, as its absolute value, to the debit
            // side (UNENCUMBEDR, added into NTOTALDR) and a positive one to the credit side
            // (UNENCUMBECR, added into NTOTALCR). The net NTOTALDR - NTOTALCR lands in NTOTALDEBIT
            // when positive and in NTOTALCREDIT when negative, where it keeps its minus sign; the
            // other gets 0, and both are 0 when the sides match. With NCURBALANCEDR 800,
            // NCURBALANCECR 300 and NCREDIT 900, NTOTALDR is 800 and NTOTALCR is 1200, so
            // NTOTALCREDIT is -400.
            PDFAnnexure objpdfannex = new PDFAnnexure()
            {
                CTERMINALCODE = GetString(dr, "CTERMINALCODE"),
                CCLIENTNAME = GetString(dr, "CCLIENTNAME"),
                NFUNDSSETTLE = GetDouble(dr, "NFUNDSSETTLE"),
                NSECURITIESSETTLE = GetDouble(dr, "NSECURITIESSETTLE"),
                NTOTALSETTLE = GetDouble(dr, "NTOTALSETTLE"),
                DTRANSACTIONDATE = GetDateTime(dr, "DTRANSACTIONDATE"),
                DSENDDATE = GetDateTime(dr, "DSENDDATE"),
                CCLIENTCODE = GetString(dr, "CCLIENTCODE"),
                CBRANCHCODE = GetString(dr, "CBRANCH"),
                CPANGIR = GetString(dr, "CPANGIR"),
                ADDRESS1 = GetString(dr, "ADDRESS1"),
                ADDRESS2 = GetString(dr, "ADDRESS2"),
                ADDRESS3 = GetString(dr, "ADDRESS3"),
                CSTATE = GetString(dr, "CSTATE"),
                CITY = GetString(dr, "CITY"),
                PINCODE = GetInt32(dr, "pincode"),
                COUNTRY = GetString(dr, "COUNTRY"),
                CDPID = GetString(dr, "CDPID"),
                CDPCODE = GetString(dr, "CDPCODE"),
                CMOBILE = GetString(dr, "CMOBILE"),
                EMAIL = GetString(dr, "EMAIL"),

                NFINANCIALBALANCE = GetDouble(dr, "NFINANCIALBALANCE"),
                NCOLLATERAL = GetDouble(dr, "NCOLLATERAL"),
                NSECURITYBALANCE = GetDouble(dr, "NSECURITYBALANCE"),
                NTOTALBALANCE = GetDouble(dr, "NTOTALBALANCE"),
                NDEMATMARGIN = GetDouble(dr, "NDEMATMARGIN"),
                NOSBALANCE = GetDouble(dr, "NOSBALANCE"),
                NSTOCKPAYIN = GetDouble(dr, "NSTOCKPAYIN"),
                NFUNDRETAIN = GetDouble(dr, "NFUNDRETAIN"),
                NFUNDRETAINCLIENT = GetDouble(dr, "NCURBALANCE") + GetDouble(dr, "NCREDIT") > 0 ? 0 : Math.Abs(GetDouble(dr, "NCURBALANCECR") + GetDouble(dr, "NCREDIT")) < GetDouble(dr, "NFUNDRETAIN") ? Math.Abs(GetDouble(dr, "NCURBALANCECR") + GetDouble(dr, "NCREDIT")) : GetRetainedFund(GetDouble(dr, "NFUNDSETTLE"), GetDouble(dr, Reports.StringTable.Get(683746)), GetDouble(dr, "NFUNDRETAIN")),
                NFUNDSETTLE = GetDouble(dr, "NFUNDSETTLE"),
                NINTERESTAMOUNT = GetDouble(dr, "NINTERESTAMOUNT"),
                NCURBALANCE = GetDouble(dr, "NCURBALANCE"),
                NPLEDGEVALUE = GetDouble(dr, "NPLEDGEVALUE"),
                CREMARKS = GetString(dr, "CREMARKS"),

                NCREDITMARGIN = GetDouble(dr, "NCREDIT"),
                NESTVALUE = GetDouble(dr, "NESTVALUE"),
                NBANKGUARANTEE = GetDouble(dr, "NBANKGUARANTEE"),
                NFDRVALUE = GetDouble(dr, "NFDRVALUE"),

                NNSEOSOBL = GetDouble(dr, "NNSEOSOBL"),
                NNSEFOSOBL = GetDouble(dr, "NNSEFOSOBL"),
                NNSECUROSOBL = GetDouble(dr, "NNSECUROSOBL"),
                NOTHEROSOBL = GetDouble(dr, "NOTHEROSOBL"),

                NNSET1BAL = GetDouble(dr, "NNSET1BAL"),
                NNSEFT1BAL = GetDouble(dr, "NNSEFT1BAL"),
                NNSECURT1BAL = GetDouble(dr, "NNSECURT1BAL"),
                NOTHERT1BAL = GetDouble(dr, "NOTHERT1BAL"),

                NNSESPAN = GetDouble(dr, "NNSESPAN"),
                NNSEFSPAN = GetDouble(dr, "NNSEFSPAN"),
                NNSECURSPAN = GetDouble(dr, "NNSECURSPAN"),
                NOTHERSPAN = GetDouble(dr, "NOTHERSPAN"),

                NNSE50SPAN = GetDouble(dr, "NNSE50SPAN"),
                NNSEF50SPAN = GetDouble(dr, "NNSEF50SPAN"),
                NNSECUR50SPAN = GetDouble(dr, "NNSECUR50SPAN"),
                NOTHER50SPAN = GetDouble(dr, "NOTHER50SPAN"),

                NNSETURN = GetDouble(dr, "NNSETURN"),
                NNSEFTURN = GetDouble(dr, "NNSEFTURN"),
                NSECURTURN = GetDouble(dr, "NSECURTURN"),
                NOTHERTURN = GetDouble(dr, "NOTHERTURN"),

                NFUTURESETTLE = GetDouble(dr, "NFUTURESETTLE"),

                NBALANCEMARGIN = GetDouble(dr, "NBALANCEMARGIN"),
                NTOTALOSOBL = GetDouble(dr, "NTOTALOSOBL"),

                NTOTALSTOCKPAYIN = GetDouble(dr, "NTOTALSTOCKPAYIN"),

                NTOTAL50SPAN = GetDouble(dr, "NTOTAL50SPAN"),
                NTOTALSPAN = GetDouble(dr, "NTOTALSPAN"),
                NCURBALANCEDR = GetDouble(dr, "NCURBALANCEDR"),
                NCURBALANCECR = GetDouble(dr, "NCURBALANCECR"),
                UNENCUMBEDR = GetDouble(dr, "NCREDIT") < 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0,
                UNENCUMBECR = GetDouble(dr, "NCREDIT") > 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0,
                NTOTALDR = GetDouble(dr, "NCURBALANCEDR") + (GetDouble(dr, "NCREDIT") < 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0),
                NTOTALCR = GetDouble(dr, "NCURBALANCECR") + (GetDouble(dr, "NCREDIT") > 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0),
                NTOTALDEBIT = GetDouble(dr, "NCURBALANCEDR") + (GetDouble(dr, "NCREDIT") < 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0) - (GetDouble(dr, "NCURBALANCECR") + (GetDouble(dr, "NCREDIT") > 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0)) > 0 ? GetDouble(dr, "NCURBALANCEDR") + (GetDouble(dr, "NCREDIT") < 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0) - (GetDouble(dr, "NCURBALANCECR") + (GetDouble(dr, "NCREDIT") > 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0)) : 0,
                NTOTALCREDIT = GetDouble(dr, "NCURBALANCEDR") + (GetDouble(dr, "NCREDIT") < 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0) - (GetDouble(dr, "NCURBALANCECR") + (GetDouble(dr, "NCREDIT") > 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0)) < 0 ? GetDouble(dr, "NCURBALANCEDR") + (GetDouble(dr, "NCREDIT") < 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0) - (GetDouble(dr, "NCURBALANCECR") + (GetDouble(dr, "NCREDIT") > 0 ? Math.Abs(GetDouble(dr, "NCREDIT")) : 0)) : 0,

                NFUNDRETAINED = GetDouble(dr, Reports.StringTable.Get(689613)),
            };
            return objpdfannex;
        }
        /// <summary>
        /// Strings pass through bllBase.String with its second argument true, and numbers,
        /// including the LMARGINACCOUNT column, pass through bllBase.Double.
        /// </summary>
        private StockPickup BuildStockPickup(DataRow dr)
        {
            // fileInByte stays null when the CFILENAME value converts to an empty string;
            // otherwise that name is passed to ConvertFileToByteArr and its result fills
            // fileInByte, so a row without a file name carries no file content.
            StockPickup objStockPickup = new StockPickup()
            {
                CBENDPCODE = bllBase.String(dr["CBENDPCODE"], true),
                CBENDPID = bllBase.String(dr["CBENDPID"], true),
                CDESCRIPTION = bllBase.String(dr["CDESCRIPTION"], true),
                CFILENAME = bllBase.String(dr["CFILENAME"], true),
                CSEGMENT = bllBase.String(dr["CSEGMENT"], true),
                LMARGINACCOUNT = bllBase.Double(dr["LMARGINACCOUNT"]),
                NNBFCAPPROVEDSCRIPS = bllBase.Double(dr["NNBFCAPPROVEDSCRIPS"]),
                NPRODUCTCODE = bllBase.Double(dr["NPRODUCTCODE"]),
                fileInByte = (bllBase.String(dr["CFILENAME"], true) == string.Empty) ? null : ConvertFileToByteArr(bllBase.String(dr["CFILENAME"], true))
            };
            return objStockPickup;
        }
    }
}
