/*
 * Turns each row of a transaction result DataTable into a CashTransactionSegSC, as one part of the
 * partial class bllCashSegmentCumulative. BuildListSeg does the whole job in a single LINQ
 * projection, reading columns through the bllBase converters, with FormatNumber and BLLConverter
 * used for a few fields. Most columns are optional: a missing one gives an empty string, zero or,
 * for the expiry date, the current time at the call. Several output fields are derived from the
 * signs of the quantity and amount columns, which splits one signed row into separate buy and sell
 * figures.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        #region Build List
        /// <summary>
        /// Returns one CashTransactionSegSC per row, in row order. ToList builds the list eagerly,
        /// so every conversion runs during this call. An empty table gives an empty list, and a
        /// null table makes AsEnumerable throw ArgumentNullException. The table must have a
        /// DDTOFTRAN column, because that is the only bllBase read without a Columns.Contains
        /// guard, and indexing a DataRow by a missing name throws ArgumentException. CCLIENTCODE
        /// and CSUBCODE are read from the NCCLIENTCODE and NCSUBCODE columns. Like CSCRIPCODE, they
        /// go through bllBase.StringWithoutTrim instead of bllBase.String.
        /// </summary>
        public List<CashTransactionSegSC> BuildListSeg(DataTable dt)
        {
            // A negative NMARKETRATE is stored as 0. TOTALBROK reads the same BROKERAGE column but
            // skips FormatNumber. PSTOTAL adds the buy and sell volumes, with a missing column
            // counting as 0, so 1000 and 250 give 1250. The sign of NQUANTITY splits the row:
            // NQUANTITY -40 with NFINALRATE 101.5 gives SQUANTITY 40, SNETRATE 101.5, BQUANTITY 0,
            // BNETRATE 0 and the sell code. A zero or missing NQUANTITY gives the buy code, and
            // the && skips the read when the column is absent. NAMOUNT splits on its own sign, so
            // -2500 gives SAMOUNT 2500 and BAMOUNT 0.
            return dt.AsEnumerable().Select(c => new CashTransactionSegSC
            {
                CCLIENTCODE = dt.Columns.Contains("NCCLIENTCODE") ? bllBase.StringWithoutTrim(c["NCCLIENTCODE"], true) ?? "" : "",
                CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String(c["CCLIENTNAME"], true) ?? "" : "",
                CTERMCODE = dt.Columns.Contains("CTERMCODE") ? bllBase.String(c["CTERMCODE"], true) ?? "" : "",
                CFAMILY = dt.Columns.Contains("CFAMILY") ? bllBase.String(c["CFAMILY"], true) ?? "" : "",
                CSUBCODE = dt.Columns.Contains("NCSUBCODE") ? bllBase.StringWithoutTrim(c["NCSUBCODE"], true) ?? "" : "",
                CSUBBROKERNAME = dt.Columns.Contains("CSUBBROKERNAME") ? bllBase.String(c["CSUBBROKERNAME"], true) ?? "" : "",
                CBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? bllBase.String(c["CBRANCHCODE"], true) ?? "" : "",
                CSUBFAMILY = dt.Columns.Contains("CSUBFAMILY") ? bllBase.String(c["CSUBFAMILY"], true) ?? "" : "",
                CDEALERCODE = dt.Columns.Contains("CDEALERCODE") ? bllBase.String(c["CDEALERCODE"], true) ?? "" : "",
                CTEAMLEADER = dt.Columns.Contains("CTEAMLEADER") ? bllBase.String(c["CTEAMLEADER"], true) ?? "" : "",
                CINTRODUCERCODE = dt.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(c["CINTRODUCERCODE"], true) ?? "" : "",
                CRELATIONSHIPCODE = dt.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(c["CRELATIONSHIPCODE"], true) ?? "" : "",
                CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(c["CSCRIPCODE"], true) ?? "" : "",
                NPRODUCTCODE = dt.Columns.Contains("NPRODUCTCODE") ? bllBase.Int32(c["NPRODUCTCODE"]) : 0,
                NMULTIPLIER = dt.Columns.Contains("NMULTIPLIER") ? bllBase.Int32(c["NMULTIPLIER"]) : 0,
                CEXCHCODE = dt.Columns.Contains("CEXCHCODE") ? bllBase.String(c["CEXCHCODE"], true) ?? "" : "",
                CBOOKTYPE = dt.Columns.Contains("CBOOKTYPE") ? bllBase.String(c["CBOOKTYPE"], true) ?? "" : "",
                CBOOKTYPECODE = dt.Columns.Contains("CBOOKTYPECODE") ? bllBase.String(c["CBOOKTYPECODE"], true) ?? "" : "",
                NVALLAN = dt.Columns.Contains("NVALLAN") ? bllBase.Int32(c["NVALLAN"]) : 0,
                DDTOFTRAN = bllBase.DateTime(c["DDTOFTRAN"]),
                NSTRIKEPRICE = dt.Columns.Contains("NSTRIKEPRICE") ? bllBase.Double(c["NSTRIKEPRICE"]) : 0,
                OPTIONTYPE = dt.Columns.Contains("OPTIONTYPE") ? bllBase.String(c["OPTIONTYPE"], true) ?? "" : "",
                CSCRIPNAME = dt.Columns.Contains("CSCRIPNAME") ? bllBase.String(c["CSCRIPNAME"], true) ?? "" : "",
                CINSTRUTYP = dt.Columns.Contains("CINSTRUTYP") ? bllBase.String(c["CINSTRUTYP"], true) ?? "" : "",
                NBASEUNIT = dt.Columns.Contains("NBASEUNIT") ? bllBase.Double(c["NBASEUNIT"]) : 0,
                CUNITOFMEASUREMENT = dt.Columns.Contains("CUNITOFMEASUREMENT") ? bllBase.String(c["CUNITOFMEASUREMENT"], true) ?? "" : "",
                CUNITOFTRADING = dt.Columns.Contains("CUNITOFTRADING") ? bllBase.String(c["CUNITOFTRADING"], true) ?? "" : "",
                NTRADEABLELOT = dt.Columns.Contains("NTRADEABLELOT") ? bllBase.Double(c["NTRADEABLELOT"]) : 0,
                NPRICENUMERATOR = dt.Columns.Contains("NPRICENUMERATOR") ? bllBase.Double(c["NPRICENUMERATOR"]) : 0,
                NPRICDENOMINATOR = dt.Columns.Contains("NPRICDENOMINATOR") ? bllBase.Double(c["NPRICDENOMINATOR"]) : 0,
                NGENERALNUMERATOR = dt.Columns.Contains("NGENERALNUMERATOR") ? bllBase.Double(c["NGENERALNUMERATOR"]) : 0,
                NGENERALDENOMINATOR = dt.Columns.Contains("NGENERALDENOMINATOR") ? bllBase.Double(c["NGENERALDENOMINATOR"]) : 0,
                EXPIRYDATE = dt.Columns.Contains("EXPIRYDATE") ? BLLConverter.GetNullableDateTime(c, "EXPIRYDATE") : DateTime.Now,
                COPERATION = dt.Columns.Contains("COPERATION") ? bllBase.String(c["COPERATION"], true) ?? "" : "",
                NFOPOSITION = dt.Columns.Contains("NFOPOSITION") ? bllBase.Double(c["NFOPOSITION"]) : 0,
                NQUANTITY = dt.Columns.Contains("NQUANTITY") ? bllBase.Double(c["NQUANTITY"]) : 0,
                NAMOUNT = dt.Columns.Contains("NAMOUNT") ? bllBase.Double(c["NAMOUNT"]) : 0,
                NMARKETRATE = dt.Columns.Contains("NMARKETRATE") ? (bllBase.Double(c["NMARKETRATE"]) > 0 ? bllBase.Double(c["NMARKETRATE"]) : 0) : 0,
                NFINALRATE = dt.Columns.Contains("NFINALRATE") ? bllBase.Double(c["NFINALRATE"]) : 0,
                NFUTTURNOVER = dt.Columns.Contains("NFUTTURNOVER") ? bllBase.Double(c["NFUTTURNOVER"]) : 0,
                NOPTTURNOVER = dt.Columns.Contains("NOPTTURNOVER") ? bllBase.Double(c["NOPTTURNOVER"]) : 0,
                NDERTURNOVER = dt.Columns.Contains("NDERTURNOVER") ? bllBase.Double(c["NDERTURNOVER"]) : 0,
                NBUYQUANTITY = dt.Columns.Contains("NBUYQUANTITY") ? bllBase.Double(c["NBUYQUANTITY"]) : 0,
                NSELLQUANTITY = dt.Columns.Contains("NSELLQUANTITY") ? bllBase.Double(c["NSELLQUANTITY"]) : 0,
                NTOTALQUANTITY = dt.Columns.Contains("NTOTALQUANTITY") ? bllBase.Double(c["NTOTALQUANTITY"]) : 0,
                NNETQUANTITY = dt.Columns.Contains("NNETQUANTITY") ? bllBase.Double(c["NNETQUANTITY"]) : 0,
                NSCRIPBUYVOLUME = dt.Columns.Contains("NSCRIPBUYVOLUME") ? bllBase.Double(c["NSCRIPBUYVOLUME"]) : 0,
                NSCRIPSELLVOLUME = dt.Columns.Contains("NSCRIPSELLVOLUME") ? bllBase.Double(c["NSCRIPSELLVOLUME"]) : 0,
                NSCRIPBUYAVERAGE = dt.Columns.Contains("NSCRIPBUYAVERAGE") ? bllBase.Double(c["NSCRIPBUYAVERAGE"]) : 0,
                NSCRIPSELLAVERAGE = dt.Columns.Contains("NSCRIPSELLAVERAGE") ? bllBase.Double(c["NSCRIPSELLAVERAGE"]) : 0,
                NSCRIPNETAVERAGE = dt.Columns.Contains("NSCRIPNETAVERAGE") ? bllBase.Double(c["NSCRIPNETAVERAGE"]) : 0,
                NORIGNALMARKETRATE = dt.Columns.Contains("NORIGNALMARKETRATE") ? bllBase.Double(c["NORIGNALMARKETRATE"]) : 0,
                BROKERAGE = dt.Columns.Contains("BROKERAGE") ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(c["BROKERAGE"]), 2) : 0,
                NSUBBROK = dt.Columns.Contains("NSUBBROK") ? bllCashSegmentCumulative.FormatNumber( bllBase.Double(c["NSUBBROK"]), 2): 0,
                NCASHTURNOVER = dt.Columns.Contains("NCASHTURNOVER") ? bllBase.Double(c["NCASHTURNOVER"]) : 0,
                STERMINAL = dt.Columns.Contains("STERMINAL") ? bllBase.String(c["STERMINAL"], true) ?? "" : "",
                CSAUDATYPE = dt.Columns.Contains("CSAUDATYPE") ? bllBase.String(c["CSAUDATYPE"], true) ?? "" : "",
                CSPECIALIND = dt.Columns.Contains("CSPECIALIND") ? bllBase.String(c["CSPECIALIND"], true) ?? "" : "",
                NBROKPERCONTRACT = dt.Columns.Contains("NBROKPERCONTRACT") ? bllBase.Double(c["NBROKPERCONTRACT"]) : 0,
                NVALUZALRIFENAGE = dt.Columns.Contains("NVALUZALRIFENAGE") ? bllBase.Double(c["NVALUZALRIFENAGE"]) : 0,
                CORDERNUMBER = dt.Columns.Contains("CORDERNUMBER") ? bllBase.String(c["CORDERNUMBER"], true) ?? "" : "",
                CTRADENUMBER = dt.Columns.Contains("CTRADENUMBER") ? bllBase.String(c["CTRADENUMBER"], true) ?? "" : "",
                CORDERTIME = dt.Columns.Contains("CORDERTIME") ? bllBase.String(c["CORDERTIME"], true) ?? "" : "",
                CTRADETIME = dt.Columns.Contains("CTRADETIME") ? bllBase.String(c["CTRADETIME"], true) ?? "" : "",
                CTRADINGMEMBERCODE = dt.Columns.Contains("CTRADINGMEMBERCODE") ? bllBase.String(c["CTRADINGMEMBERCODE"], true) ?? "" : "",
                CCTCLTERMINALID = dt.Columns.Contains("CCTCLTERMINALID") ? bllBase.String(c["CCTCLTERMINALID"], true) ?? "" : "",
                CCTCLORDERNUMBER = dt.Columns.Contains("CCTCLORDERNUMBER") ? bllBase.String(c["CCTCLORDERNUMBER"], true) ?? "" : "",
                CINTERNALBOOKCODE = dt.Columns.Contains("CINTERNALBOOKCODE") ? bllBase.String(c["CINTERNALBOOKCODE"], true) : "",
                TOTALBROK = dt.Columns.Contains("BROKERAGE") ? bllBase.Double(c["BROKERAGE"]) : 0,
                PSTOTAL = (dt.Columns.Contains("NSCRIPBUYVOLUME") ? bllBase.Double(c["NSCRIPBUYVOLUME"]) : 0) + (dt.Columns.Contains("NSCRIPSELLVOLUME") ? bllBase.Double(c["NSCRIPSELLVOLUME"]) : 0),
                BQUANTITY = dt.Columns.Contains("NQUANTITY") ? (bllBase.Double(c["NQUANTITY"]) > 0 ? bllBase.Double(c["NQUANTITY"]) : 0) : 0,
                BUYSELL = dt.Columns.Contains("NQUANTITY") && bllBase.Double(c["NQUANTITY"]) < 0 ? "<sell-code>" : "<buy-code>",
                BNETRATE = dt.Columns.Contains("NFINALRATE") && dt.Columns.Contains("NQUANTITY") ? (bllBase.Double(c["NQUANTITY"]) > 0 ? bllBase.Double(c["NFINALRATE"]) : 0) : 0,
                SQUANTITY = dt.Columns.Contains("NQUANTITY") ? (bllBase.Double(c["NQUANTITY"]) < 0 ? bllBase.Double(c["NQUANTITY"]) * -1 : 0) : 0,
                SNETRATE = dt.Columns.Contains("NFINALRATE") && dt.Columns.Contains("NQUANTITY") ? (bllBase.Double(c["NQUANTITY"]) < 0 ? bllBase.Double(c["NFINALRATE"]) : 0) : 0,
                BAMOUNT = dt.Columns.Contains("NAMOUNT") ? (bllBase.Double(c["NAMOUNT"]) > 0 ? bllBase.Double(c["NAMOUNT"]) : 0) : 0,
                SAMOUNT = dt.Columns.Contains("NAMOUNT") ? (bllBase.Double(c["NAMOUNT"]) < 0 ? bllBase.Double(c["NAMOUNT"]) * -1 : 0) : 0,
                NGRANDFUTTURNOVER = dt.Columns.Contains("NGRANDFUTTURNOVER") ? bllBase.Double(c["NGRANDFUTTURNOVER"]) : 0,
                NGRANDOPTTURNOVER = dt.Columns.Contains("NGRANDOPTTURNOVER") ? bllBase.Double(c["NGRANDOPTTURNOVER"]) : 0,
                NGRANDDERTURNOVER = dt.Columns.Contains("NGRANDDERTURNOVER") ? bllBase.Double(c["NGRANDDERTURNOVER"]) : 0,
                NGRANDBUYQUANTITY = dt.Columns.Contains("NGRANDBUYQUANTITY") ? bllBase.Double(c["NGRANDBUYQUANTITY"]) : 0,
                NGRANDSELLQUANTITY = dt.Columns.Contains("NGRANDSELLQUANTITY") ? bllBase.Double(c["NGRANDSELLQUANTITY"]) : 0,
                NGRANDTOTALQUANTITY = dt.Columns.Contains("NGRANDTOTALQUANTITY") ? bllBase.Double(c["NGRANDTOTALQUANTITY"]) : 0,
                NGRANDNETQUANTITY = dt.Columns.Contains("NGRANDNETQUANTITY") ? bllBase.Double(c["NGRANDNETQUANTITY"]) : 0,
                NGRANDSCRIPBUYVOLUME = dt.Columns.Contains("NGRANDSCRIPBUYVOLUME") ? bllBase.Double(c["NGRANDSCRIPBUYVOLUME"]) : 0,
                NGRANDSCRIPSELLVOLUME = dt.Columns.Contains("NGRANDSCRIPSELLVOLUME") ? bllBase.Double(c["NGRANDSCRIPSELLVOLUME"]) : 0,
                NGRANDSCRIPBUYAVERAGE = dt.Columns.Contains("NGRANDSCRIPBUYAVERAGE") ? bllBase.Double(c["NGRANDSCRIPBUYAVERAGE"]) : 0,
                NGRANDSCRIPSELLAVERAGE = dt.Columns.Contains("NGRANDSCRIPSELLAVERAGE") ? bllBase.Double(c["NGRANDSCRIPSELLAVERAGE"]) : 0,
                NGRANDSCRIPNETAVERAGE = dt.Columns.Contains("NGRANDSCRIPNETAVERAGE") ? bllBase.Double(c["NGRANDSCRIPNETAVERAGE"]) : 0,
                NGRANDCASHTURNOVER = dt.Columns.Contains("NGRANDCASHTURNOVER") ? bllBase.Double(c["NGRANDCASHTURNOVER"]) : 0,
                CISINCODE = BLLConverter.GetString(c, "CISINCODE"),
                cNseseries = BLLConverter.GetString(c, "cNseseries"),
                cNseSymbol = BLLConverter.GetString(c, "cNseSymbol"),
                cBsecode = BLLConverter.GetString(c, "cBsecode"),
                cLendborrowseries = BLLConverter.GetString(c, "cLendborrowseries"),
                nSlmbtrantype = BLLConverter.GetInt32(c, "nSlmbtrantype"),
                dSlbmExpirydate = BLLConverter.GetDateTime(c, "dSlbmExpirydate")
            }).ToList();
        }

        #endregion
    }
}
