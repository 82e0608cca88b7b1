/*
 * Turns one row of a cumulative result set into a CashSegmentCumulativeSC record, for a nested
 * context that carries the table schema and its owning business object. Both context fields must
 * be set before LoadFromDataRow runs: SourceTable decides which columns are read, and Owner
 * supplies the brokerage-plus-profit figure through GetColumnDifference. Each column is read only
 * if SourceTable has it, so one mapper serves result sets of different shapes. A missing text
 * column becomes an empty string, a missing number becomes zero and a missing date becomes the
 * current time. The trailing ?? "" on text reads also turns a null from the string helpers into an
 * empty string.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        private sealed partial class CashSegmentInclContext
        {
            /// <summary>
            /// Business object whose GetColumnDifference computes BrokPlusPL from the NPROLOSS and
            /// NBROKERAGE columns. If it is left null, LoadFromDataRow throws a
            /// NullReferenceException when it reaches that field.
            /// </summary>
            public bllCashSegmentCumulative Owner;
            /// <summary>
            /// Schema that every Contains check consults, and that is also handed to
            /// GetColumnDifference. It must be set, and must match the rows passed in, before any
            /// row is mapped. A null value fails at the first check.
            /// </summary>
            public System.Data.DataTable SourceTable;
            /// <summary>
            /// Builds one report record from a single row. The schema checks run against
            /// SourceTable, not dr.Table, so dr is expected to come from SourceTable or a table
            /// with the same columns. Otherwise a column reported as present may be missing from
            /// the row, and the indexer would throw.
            /// </summary>
            internal Model.CashSegmentCumulativeSC LoadFromDataRow(DataRow dr)
            {
                // Two fields try a second column when the first is absent: CCLIENTNAME falls back
                // to CLNTNAME, and NMARKETVALUE falls back to NNETMTM. So a table with only
                // CLNTNAME = "X" still yields CCLIENTNAME "X". NNAVERAGE is filled from the
                // NNETAVERAGE column, so it repeats NNETAVERAGE. NMULTIPLIER goes through Int32
                // before it is widened to double. The delivery fields and the NSE, BSE and ISIN
                // codes at the end are read through BLLConverter by name with no Contains guard.
                // cNseSymbol, cBsecode and cIsincode read the columns named NSESymbol, BSECODE and
                // ISINCODE.
                var data = new Model.CashSegmentCumulativeSC()
                {
                    CCLIENTCODE = (SourceTable.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true) : "") ?? "",
                    CCLIENTNAME = (SourceTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"], true) : (SourceTable.Columns.Contains("CLNTNAME") ? bllBase.String(dr["CLNTNAME"], true) : "")) ?? "",
                    CSCRIPCODE = (SourceTable.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(dr["CSCRIPCODE"], true) : "") ?? "",
                    CEXCHCODE = (SourceTable.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"], true) : "") ?? "",
                    CBOOKTYPE = (SourceTable.Columns.Contains("CBOOKTYPE") ? bllBase.String(dr["CBOOKTYPE"], true) : "") ?? "",
                    CBOOKTYPECODE = (SourceTable.Columns.Contains("CBOOKTYPECODE") ? bllBase.String(dr["CBOOKTYPECODE"], true) : "") ?? "",
                    CSCRIPNAME = (SourceTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(dr["CSCRIPNAME"], true) : "") ?? "",
                    CBRANCHCODE = (SourceTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"], true) : "") ?? "",
                    CDEALERCODE = (SourceTable.Columns.Contains("CDEALERCODE") ? bllBase.StringWithoutTrim(dr["CDEALERCODE"], true) : "") ?? "",
                    CFAMILYCODE = (SourceTable.Columns.Contains("CFAMILYCODE") ? bllBase.StringWithoutTrim(dr["CFAMILYCODE"], true) : "") ?? "",
                    CSUBCODE = (SourceTable.Columns.Contains("CSUBCODE") ? bllBase.StringWithoutTrim(dr["CSUBCODE"], true) : "") ?? "",
                    NSETTLEMENT = (SourceTable.Columns.Contains("NSETTLEMENT") ? bllBase.Int32(dr["NSETTLEMENT"]) : 0),
                    DTRANSACTIONDATE = (SourceTable.Columns.Contains("DTRANSACTIONDATE") ? bllBase.DateTime(dr["DTRANSACTIONDATE"]) : DateTime.Now),
                    EXPIRYDATE = (SourceTable.Columns.Contains("EXPIRYDATE") ? bllBase.DateTime(dr["EXPIRYDATE"]) : DateTime.Now),
                    CTEAMLEADERCODE = (SourceTable.Columns.Contains("CTEAMLEADERCODE") ? bllBase.StringWithoutTrim(dr["CTEAMLEADERCODE"], true) : "") ?? "",
                    CINTRODUCERCODE = (SourceTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.StringWithoutTrim(dr["CINTRODUCERCODE"], true) : "") ?? "",
                    NPURCHQTY = (SourceTable.Columns.Contains("NPURCHQTY") ? bllBase.Double(dr["NPURCHQTY"]) : 0.0),
                    NPURCHVALUE = (SourceTable.Columns.Contains("NPURCHVALUE") ? bllBase.Double(dr["NPURCHVALUE"]) : 0.0),
                    NSALESQTY = (SourceTable.Columns.Contains("NSALESQTY") ? bllBase.Double(dr["NSALESQTY"]) : 0.0),
                    NSALESVALUE = (SourceTable.Columns.Contains("NSALESVALUE") ? bllBase.Double(dr["NSALESVALUE"]) : 0.0),
                    NNETQTY = (SourceTable.Columns.Contains("NNETQTY") ? bllBase.Double(dr["NNETQTY"]) : 0.0),
                    NNETVALUE = (SourceTable.Columns.Contains("NNETVALUE") ? bllBase.Double(dr["NNETVALUE"]) : 0.0),
                    NPAVERAGE = (SourceTable.Columns.Contains("NPAVERAGE") ? bllBase.Double(dr["NPAVERAGE"]) : 0.0),
                    NSAVERAGE = (SourceTable.Columns.Contains("NSAVERAGE") ? bllBase.Double(dr["NSAVERAGE"]) : 0.0),
                    NPURCHAVG = (SourceTable.Columns.Contains("NPURCHAVG") ? bllBase.Double(dr["NPURCHAVG"]) : 0.0),
                    NSALESAVG = (SourceTable.Columns.Contains("NSALESAVG") ? bllBase.Double(dr["NSALESAVG"]) : 0.0),
                    NNETAVERAGE = (SourceTable.Columns.Contains("NNETAVERAGE") ? bllBase.Double(dr["NNETAVERAGE"]) : 0.0),
                    NMARKET = (SourceTable.Columns.Contains("NMARKET") ? bllBase.Double(dr["NMARKET"]) : 0.0),
                    NPRVCLOSEPRICE = (SourceTable.Columns.Contains("NPRVCLOSEPRICE") ? bllBase.Double(dr["NPRVCLOSEPRICE"]) : 0.0),
                    NHIGHPRICE = (SourceTable.Columns.Contains("NHIGHPRICE") ? bllBase.Double(dr["NHIGHPRICE"]) : 0.0),
                    NLOWPRICE = (SourceTable.Columns.Contains("NLOWPRICE") ? bllBase.Double(dr["NLOWPRICE"]) : 0.0),
                    NOPENPRICE = (SourceTable.Columns.Contains("NOPENPRICE") ? bllBase.Double(dr["NOPENPRICE"]) : 0.0),
                    NLOWERCIRCUITLIMIT = (SourceTable.Columns.Contains("NLOWERCIRCUITLIMIT") ? bllBase.Double(dr["NLOWERCIRCUITLIMIT"]) : 0.0),
                    NUPPERCIRCUITLIMIT = (SourceTable.Columns.Contains("NUPPERCIRCUITLIMIT") ? bllBase.Double(dr["NUPPERCIRCUITLIMIT"]) : 0.0),
                    NNOOFTRADES = (SourceTable.Columns.Contains("NNOOFTRADES") ? bllBase.Double(dr["NNOOFTRADES"]) : 0.0),
                    NVOLTRADEDTODAY = (SourceTable.Columns.Contains("NVOLTRADEDTODAY") ? bllBase.Double(dr["NVOLTRADEDTODAY"]) : 0.0),
                    NVOLQUANTITY = (SourceTable.Columns.Contains("NVOLQUANTITY") ? bllBase.Double(dr["NVOLQUANTITY"]) : 0.0),
                    NSTRIKEPRICE = (SourceTable.Columns.Contains("NSTRIKEPRICE") ? bllBase.Double(dr["NSTRIKEPRICE"]) : 0.0),
                    OPTIONTYPE = (SourceTable.Columns.Contains("OPTIONTYPE") ? bllBase.String(dr["OPTIONTYPE"], true) : "") ?? "",
                    NMULTIPLIER = (SourceTable.Columns.Contains("NMULTIPLIER") ? (double)bllBase.Int32(dr["NMULTIPLIER"]) : 0.0),
                    DLASTUPDATEDATE = (SourceTable.Columns.Contains("DLASTUPDATEDATE") ? bllBase.DateTime(dr["DLASTUPDATEDATE"]) : DateTime.Now),
                    N52WEEKLOW = (SourceTable.Columns.Contains("N52WEEKLOW") ? bllBase.Double(dr["N52WEEKLOW"]) : 0.0),
                    N52WEEKHIGH = (SourceTable.Columns.Contains("N52WEEKHIGH") ? bllBase.Double(dr["N52WEEKHIGH"]) : 0.0),
                    NMARKETVALUE = (SourceTable.Columns.Contains("NMARKETVALUE") ? bllBase.Double(dr["NMARKETVALUE"]) : (SourceTable.Columns.Contains("NNETMTM") ? bllBase.Double(dr["NNETMTM"]) : 0.0)),
                    NPROLOSS = (SourceTable.Columns.Contains("NPROLOSS") ? bllBase.Double(dr["NPROLOSS"]) : 0.0),
                    CTERMCODE = (SourceTable.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"], true) : "") ?? "",
                    NDRQUANTITY = (SourceTable.Columns.Contains("NDRQUANTITY") ? bllBase.Double(dr["NDRQUANTITY"]) : 0.0),
                    NDEBITVALUE = (SourceTable.Columns.Contains("NDEBITVALUE") ? bllBase.Double(dr["NDEBITVALUE"]) : 0.0),
                    NCRQUANTITY = (SourceTable.Columns.Contains("NCRQUANTITY") ? bllBase.Double(dr["NCRQUANTITY"]) : 0.0),
                    NCREDITVALUE = (SourceTable.Columns.Contains("NCREDITVALUE") ? bllBase.Double(dr["NCREDITVALUE"]) : 0.0),
                    NNETQUANTITY = (SourceTable.Columns.Contains("NNETQUANTITY") ? bllBase.Double(dr["NNETQUANTITY"]) : 0.0),
                    NDELVALUE = (SourceTable.Columns.Contains("NDELVALUE") ? bllBase.Double(dr["NDELVALUE"]) : 0.0),
                    NAVERAGE = (SourceTable.Columns.Contains("NAVERAGE") ? bllBase.Double(dr["NAVERAGE"]) : 0.0),
                    NSPECDRQTY = (SourceTable.Columns.Contains("NSPECDRQTY") ? bllBase.Double(dr["NSPECDRQTY"]) : 0.0),
                    NSPECDRVALUE = (SourceTable.Columns.Contains("NSPECDRVALUE") ? bllBase.Double(dr["NSPECDRVALUE"]) : 0.0),
                    NSPECCRQTY = (SourceTable.Columns.Contains("NSPECCRQTY") ? bllBase.Double(dr["NSPECCRQTY"]) : 0.0),
                    NSPECCRVALUE = (SourceTable.Columns.Contains("NSPECCRVALUE") ? bllBase.Double(dr["NSPECCRVALUE"]) : 0.0),
                    Cterminal = (SourceTable.Columns.Contains("Cterminal") ? bllBase.String(dr["Cterminal"], true) : "") ?? "",
                    NNAVERAGE = (SourceTable.Columns.Contains("NNETAVERAGE") ? bllBase.Double(dr["NNETAVERAGE"]) : 0.0),
                    NBROKERAGE = (SourceTable.Columns.Contains("NBROKERAGE") ? bllBase.Double(dr["NBROKERAGE"]) : 0.0),
                    NPURLOT = (SourceTable.Columns.Contains("NPURLOT") ? bllBase.Double(dr["NPURLOT"]) : 0.0),
                    NTODAYPROLOSS = (SourceTable.Columns.Contains("NTODAYPROLOSS") ? bllBase.Double(dr["NTODAYPROLOSS"]) : 0.0),
                    NSALELOT = (SourceTable.Columns.Contains("NSALELOT") ? bllBase.Double(dr["NSALELOT"]) : 0.0),
                    NNETLOT = (SourceTable.Columns.Contains("NNETLOT") ? bllBase.Double(dr["NNETLOT"]) : 0.0),
                    BrokPlusPL = Owner.GetColumnDifference(dr, SourceTable, "NPROLOSS", "NBROKERAGE"),
                    nPurchDelqty = BLLConverter.GetDouble(dr, "npurchdelqty"),
                    nPurchDelvalue = BLLConverter.GetDouble(dr, "nPurchdelvalue"),
                    nPurchdelavg = BLLConverter.GetDouble(dr, "nPurchdelavg"),
                    nSalesDelqty = BLLConverter.GetDouble(dr, "nSalesDelqty"),
                    nSalesDelvalue = BLLConverter.GetDouble(dr, "nSalesDelvalue"),
                    nSalesdelavg = BLLConverter.GetDouble(dr, "nSalesdelavg"),
                    nNetDelqty = BLLConverter.GetDouble(dr, "nNetDelqty"),
                    nNetDelvalue = BLLConverter.GetDouble(dr, "nNetDelvalue"),
                    nDelaverage = BLLConverter.GetDouble(dr, "nDelaverage"),
                    cNseseries = BLLConverter.GetString(dr, "cNseseries"),
                    cNseSymbol = BLLConverter.GetString(dr, "NSESymbol"),
                    cBsecode = BLLConverter.GetString(dr, "BSECODE"),
                    cIsincode = BLLConverter.GetString(dr, "ISINCODE")
                };
                // A new record is built on every call, and nothing is cached or shared between
                // rows.
                return data;
            }
        }
    }
}
