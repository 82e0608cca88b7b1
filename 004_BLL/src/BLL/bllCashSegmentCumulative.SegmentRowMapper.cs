/*
 * Maps one row of a cash-segment result into a CashSegmentCumulativeSC, taking every column name
 * from the MainBllIDataRow constants and checking it against the context's Table. Several fields
 * try a preferred column and then an alternate: CCLIENTNAME1 before CCLIENTNAME, CBRANCHCODE1
 * before CBRANCHCODE, NNETAVERAGE1 before NNAVERAGE, NMARKETVALUE before NMARKETVALUE1, and
 * NPROLOSS before NPROFITLOSS. BrokPlusPL is computed by the owner's GetColumnDifference from the
 * NPROLOSS and NBROKERAGE columns, so the context's Owner must be set before mapping.
 */
using System;
using System.Data;
using Model;
using BLL;

using DAL;
namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        private sealed partial class CashSegmentContext
        {
            /// <summary>
            /// Builds one report record from a single row of the cash-segment cumulative table.
            /// Every column is read only if the current table has it, so one mapper serves result
            /// sets of different shapes: a missing text column becomes an empty string, a missing
            /// numeric column becomes zero, and a missing date column becomes the current time. The
            /// delivery and exchange-code fields near the end are the exception: they go through
            /// BLLConverter by column name with no Contains check, so their behaviour on a missing
            /// column depends on that helper rather than on the guards here. Because the column set
            /// is checked on Table and the values are read from p_row, the row must belong to that
            /// table, otherwise a guard can pass for a column the row does not carry.
            /// </summary>
            internal CashSegmentCumulativeSC MapRow(DataRow p_row)
            {
                // Defaults differ by field. When EXPIRYDATE is present but GetNullableDateTime
                // returns null, GetValueOrDefault gives DateTime.MinValue; a missing EXPIRYDATE
                // column gives the current time. A missing DPAYINDATE gives today at midnight. The
                // fields from CBSESCRIPCODE to CSETTLEMENT, and SUBFAMILY, have no ?? fallback, so
                // they carry whatever the string helper returns. BRCODE reads CBRANCHCODE
                // directly: with CBRANCHCODE1 = B1 and CBRANCHCODE = B2, the record holds
                // CBRANCHCODE B1 and BRCODE B2. CSCRIPCODE is read from the CSCRIPSHORTNAME
                // column.
                return new Model.CashSegmentCumulativeSC()
                {
                    CCLIENTCODE = Table.Columns.Contains(MainBllIDataRow.CCLIENTCODE) ? bllBase.StringWithoutTrim(p_row[MainBllIDataRow.CCLIENTCODE], true) ?? "" : "",
                    CCLIENTNAME = Table.Columns.Contains(MainBllIDataRow.CCLIENTNAME1) ? bllBase.String(p_row[MainBllIDataRow.CCLIENTNAME1], true) ?? "" : Table.Columns.Contains(MainBllIDataRow.CCLIENTNAME) ? bllBase.String(p_row[MainBllIDataRow.CCLIENTNAME], true) ?? "" : "",
                    CSCRIPCODE = Table.Columns.Contains(MainBllIDataRow.CSCRIPSHORTNAME) ? bllBase.StringWithoutTrim(p_row[MainBllIDataRow.CSCRIPSHORTNAME], true) ?? "" : "",
                    CEXCHCODE = Table.Columns.Contains(MainBllIDataRow.CEXCHCODE) ? bllBase.String(p_row[MainBllIDataRow.CEXCHCODE], true) ?? "" : "",
                    CBOOKTYPE = Table.Columns.Contains(MainBllIDataRow.CBOOKTYPE) ? bllBase.String(p_row[MainBllIDataRow.CBOOKTYPE], true) ?? "" : "",
                    CBOOKTYPECODE = Table.Columns.Contains(MainBllIDataRow.CBOOKTYPECODE) ? bllBase.String(p_row[MainBllIDataRow.CBOOKTYPECODE], true) ?? "" : "",
                    CSCRIPNAME = Table.Columns.Contains(MainBllIDataRow.CSCRIPNAME) ? bllBase.String(p_row[MainBllIDataRow.CSCRIPNAME], true) ?? "" : "",
                    CBRANCHCODE = Table.Columns.Contains(MainBllIDataRow.CBRANCHCODE1) ? bllBase.String(p_row[MainBllIDataRow.CBRANCHCODE1], true) ?? "" : Table.Columns.Contains(MainBllIDataRow.CBRANCHCODE) ? bllBase.String(p_row[MainBllIDataRow.CBRANCHCODE], true) ?? "" : "",
                    CDEALERCODE = Table.Columns.Contains(MainBllIDataRow.CDEALERCODE) ? bllBase.StringWithoutTrim(p_row[MainBllIDataRow.CDEALERCODE], true) ?? "" : "",
                    CFAMILYCODE = Table.Columns.Contains(MainBllIDataRow.CFAMILYCODE) ? bllBase.StringWithoutTrim(p_row[MainBllIDataRow.CFAMILYCODE], true) ?? "" : "",
                    CSUBCODE = Table.Columns.Contains(MainBllIDataRow.CSUBCODE) ? bllBase.StringWithoutTrim(p_row[MainBllIDataRow.CSUBCODE], true) ?? "" : "",
                    NSETTLEMENT = Table.Columns.Contains(MainBllIDataRow.NSETTLEMENT) ? bllBase.Int32(p_row[MainBllIDataRow.NSETTLEMENT]) : 0,
                    DTRANSACTIONDATE = Table.Columns.Contains(MainBllIDataRow.DTRANSACTIONDATE) ? bllBase.DateTime(p_row[MainBllIDataRow.DTRANSACTIONDATE]) : DateTime.Now,
                    EXPIRYDATE = Table.Columns.Contains(MainBllIDataRow.EXPIRYDATE) ? BLLConverter.GetNullableDateTime(p_row, MainBllIDataRow.EXPIRYDATE).GetValueOrDefault() : DateTime.Now,
                    CTEAMLEADERCODE = Table.Columns.Contains(MainBllIDataRow.CTEAMLEADERCODE) ? bllBase.StringWithoutTrim(p_row[MainBllIDataRow.CTEAMLEADERCODE], true) ?? "" : "",
                    CINTRODUCERCODE = Table.Columns.Contains(MainBllIDataRow.CINTRODUCERCODE) ? bllBase.StringWithoutTrim(p_row[MainBllIDataRow.CINTRODUCERCODE], true) ?? "" : "",
                    NPURCHQTY = Table.Columns.Contains(MainBllIDataRow.NPURCHQTY) ? bllBase.Double(p_row[MainBllIDataRow.NPURCHQTY]) : 0,
                    NPURCHVALUE = Table.Columns.Contains(MainBllIDataRow.NPURCHVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NPURCHVALUE]) : 0,
                    NSALESQTY = Table.Columns.Contains(MainBllIDataRow.NSALESQTY) ? bllBase.Double(p_row[MainBllIDataRow.NSALESQTY]) : 0,
                    NSALESVALUE = Table.Columns.Contains(MainBllIDataRow.NSALESVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NSALESVALUE]) : 0,
                    NNETQTY = Table.Columns.Contains(MainBllIDataRow.NNETQTY) ? bllBase.Double(p_row[MainBllIDataRow.NNETQTY]) : 0,
                    NNETVALUE = Table.Columns.Contains(MainBllIDataRow.NNETVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NNETVALUE]) : 0,
                    NPAVERAGE = Table.Columns.Contains(MainBllIDataRow.NPAVERAGE1) ? bllBase.Double(p_row[MainBllIDataRow.NPAVERAGE1]) : 0,
                    NSAVERAGE = Table.Columns.Contains(MainBllIDataRow.NSAVERAGE1) ? bllBase.Double(p_row[MainBllIDataRow.NSAVERAGE1]) : 0,
                    NPURCHAVG = Table.Columns.Contains(MainBllIDataRow.NPURCHAVG) ? bllBase.Double(p_row[MainBllIDataRow.NPURCHAVG]) : 0,
                    NSALESAVG = Table.Columns.Contains(MainBllIDataRow.NSALESAVG) ? bllBase.Double(p_row[MainBllIDataRow.NSALESAVG]) : 0,
                    NNETAVERAGE = Table.Columns.Contains(MainBllIDataRow.NNETAVERAGE1) ? bllBase.Double(p_row[MainBllIDataRow.NNETAVERAGE1]) : Table.Columns.Contains(MainBllIDataRow.NNAVERAGE) ? bllBase.Double(p_row[MainBllIDataRow.NNAVERAGE]) : 0,
                    NMARKET = Table.Columns.Contains(MainBllIDataRow.NMARKET) ? bllBase.Double(p_row[MainBllIDataRow.NMARKET]) : 0,
                    NMARKETRATE = Table.Columns.Contains(MainBllIDataRow.NMARKETRATE) ? bllBase.Double(p_row[MainBllIDataRow.NMARKETRATE]) : 0,
                    NPRVCLOSEPRICE = Table.Columns.Contains(MainBllIDataRow.NPRVCLOSEPRICE) ? bllBase.Double(p_row[MainBllIDataRow.NPRVCLOSEPRICE]) : 0,
                    NHIGHPRICE = Table.Columns.Contains(MainBllIDataRow.NHIGHPRICE) ? bllBase.Double(p_row[MainBllIDataRow.NHIGHPRICE]) : 0,
                    NLOWPRICE = Table.Columns.Contains(MainBllIDataRow.NLOWPRICE) ? bllBase.Double(p_row[MainBllIDataRow.NLOWPRICE]) : 0,
                    NOPENPRICE = Table.Columns.Contains(MainBllIDataRow.NOPENPRICE) ? bllBase.Double(p_row[MainBllIDataRow.NOPENPRICE]) : 0,
                    NLOWERCIRCUITLIMIT = Table.Columns.Contains(MainBllIDataRow.NLOWERCIRCUITLIMIT) ? bllBase.Double(p_row[MainBllIDataRow.NLOWERCIRCUITLIMIT]) : 0,
                    NUPPERCIRCUITLIMIT = Table.Columns.Contains(MainBllIDataRow.NUPPERCIRCUITLIMIT) ? bllBase.Double(p_row[MainBllIDataRow.NUPPERCIRCUITLIMIT]) : 0,
                    NNOOFTRADES = Table.Columns.Contains(MainBllIDataRow.NNOOFTRADES) ? bllBase.Double(p_row[MainBllIDataRow.NNOOFTRADES]) : 0,
                    NVOLTRADEDTODAY = Table.Columns.Contains(MainBllIDataRow.NVOLTRADEDTODAY) ? bllBase.Double(p_row[MainBllIDataRow.NVOLTRADEDTODAY]) : 0,
                    NVOLQUANTITY = Table.Columns.Contains(MainBllIDataRow.NVOLQUANTITY) ? bllBase.Double(p_row[MainBllIDataRow.NVOLQUANTITY]) : 0,
                    NSTRIKEPRICE = Table.Columns.Contains(MainBllIDataRow.NSTRIKEPRICE) ? bllBase.Double(p_row[MainBllIDataRow.NSTRIKEPRICE]) : 0,
                    OPTIONTYPE = Table.Columns.Contains(MainBllIDataRow.OPTIONTYPE) ? bllBase.String(p_row[MainBllIDataRow.OPTIONTYPE], true) ?? "" : "",
                    NMULTIPLIER = (Table.Columns.Contains(MainBllIDataRow.NMULTIPLIER) ? bllBase.Int32(p_row[MainBllIDataRow.NMULTIPLIER]) : 0),
                    DLASTUPDATEDATE = Table.Columns.Contains(MainBllIDataRow.DLASTUPDATEDATE) ? bllBase.DateTime(p_row[MainBllIDataRow.DLASTUPDATEDATE]) : DateTime.Now,
                    N52WEEKLOW = Table.Columns.Contains(MainBllIDataRow.N52WEEKLOW) ? bllBase.Double(p_row[MainBllIDataRow.N52WEEKLOW]) : 0,
                    N52WEEKHIGH = Table.Columns.Contains(MainBllIDataRow.N52WEEKHIGH) ? bllBase.Double(p_row[MainBllIDataRow.N52WEEKHIGH]) : 0,
                    NMARKETVALUE = Table.Columns.Contains(MainBllIDataRow.NMARKETVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NMARKETVALUE]) : Table.Columns.Contains(MainBllIDataRow.NMARKETVALUE1) ? bllBase.Double(p_row[MainBllIDataRow.NMARKETVALUE1]) : 0,
                    NPROLOSS = Table.Columns.Contains(MainBllIDataRow.NPROLOSS) ? bllBase.Double(p_row[MainBllIDataRow.NPROLOSS]) : Table.Columns.Contains(MainBllIDataRow.NPROFITLOSS) ? bllBase.Double(p_row[MainBllIDataRow.NPROFITLOSS]) : 0,
                    CTERMCODE = Table.Columns.Contains(MainBllIDataRow.CTERMCODE) ? bllBase.String(p_row[MainBllIDataRow.CTERMCODE], true) ?? "" : "",
                    NDRQUANTITY = Table.Columns.Contains(MainBllIDataRow.NDRQUANTITY) ? bllBase.Double(p_row[MainBllIDataRow.NDRQUANTITY]) : 0,
                    NDEBITVALUE = Table.Columns.Contains(MainBllIDataRow.NDEBITVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NDEBITVALUE]) : 0,
                    NCRQUANTITY = Table.Columns.Contains(MainBllIDataRow.NCRQUANTITY) ? bllBase.Double(p_row[MainBllIDataRow.NCRQUANTITY]) : 0,
                    NCREDITVALUE = Table.Columns.Contains(MainBllIDataRow.NCREDITVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NCREDITVALUE]) : 0,
                    NNETQUANTITY = Table.Columns.Contains(MainBllIDataRow.NNETQUANTITY) ? bllBase.Double(p_row[MainBllIDataRow.NNETQUANTITY]) : 0,
                    NDELVALUE = Table.Columns.Contains(MainBllIDataRow.NDELVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NDELVALUE]) : 0,
                    NAVERAGE = Table.Columns.Contains(MainBllIDataRow.NAVERAGE) ? bllBase.Double(p_row[MainBllIDataRow.NAVERAGE]) : 0,
                    NSPECDRQTY = Table.Columns.Contains(MainBllIDataRow.NSPECDRQTY) ? bllBase.Double(p_row[MainBllIDataRow.NSPECDRQTY]) : 0,
                    NSPECDRVALUE = Table.Columns.Contains(MainBllIDataRow.NSPECDRVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NSPECDRVALUE]) : 0,
                    NSPECCRQTY = Table.Columns.Contains(MainBllIDataRow.NSPECCRQTY) ? bllBase.Double(p_row[MainBllIDataRow.NSPECCRQTY]) : 0,
                    NSPECCRVALUE = Table.Columns.Contains(MainBllIDataRow.NSPECCRVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NSPECCRVALUE]) : 0,
                    Cterminal=Table.Columns.Contains(MainBllIDataRow.CTERMINAL) ? bllBase.String(p_row[MainBllIDataRow.CTERMINAL], true) ?? "" : "",
                    NNAVERAGE = Table.Columns.Contains(MainBllIDataRow.NNAVERAGE) ? bllBase.Double(p_row[MainBllIDataRow.NNAVERAGE]) : 0,
                    NBROKERAGE = Table.Columns.Contains(MainBllIDataRow.NBROKERAGE) ? bllBase.Double(p_row[MainBllIDataRow.NBROKERAGE]) : 0,
                    NPURLOT = Table.Columns.Contains(MainBllIDataRow.NPURLOT) ? bllBase.Double(p_row[MainBllIDataRow.NPURLOT]) : 0,
                    NSALELOT = Table.Columns.Contains(MainBllIDataRow.NSALELOT) ? bllBase.Double(p_row[MainBllIDataRow.NSALELOT]) : 0,
                    NNETLOT = Table.Columns.Contains(MainBllIDataRow.NNETLOT) ? bllBase.Double(p_row[MainBllIDataRow.NNETLOT]) : 0,
                    BrokPlusPL = Owner.GetColumnDifference(p_row, Table, MainBllIDataRow.NPROLOSS, MainBllIDataRow.NBROKERAGE),
                    CBSESCRIPCODE = Table.Columns.Contains(MainBllIDataRow.CBSESCRIPCODE) ? bllBase.String(p_row[MainBllIDataRow.CBSESCRIPCODE], true) : string.Empty,
                    CBSFLAG = Table.Columns.Contains(MainBllIDataRow.CBSFLAG) ? bllBase.String(p_row[MainBllIDataRow.CBSFLAG], true) : string.Empty,
                    CISINCODE = Table.Columns.Contains(MainBllIDataRow.CISINCODE) ? bllBase.String(p_row[MainBllIDataRow.CISINCODE], true) : string.Empty,
                    CNSESERIES = Table.Columns.Contains(MainBllIDataRow.CNSESERIES) ? bllBase.String(p_row[MainBllIDataRow.CNSESERIES], true) : string.Empty,
                    CNSESYMBOL = Table.Columns.Contains(MainBllIDataRow.CNSESYMBOL) ? bllBase.String(p_row[MainBllIDataRow.CNSESYMBOL], true) : string.Empty,
                    CRELATIONSHIPCODE = Table.Columns.Contains(MainBllIDataRow.CRELATIONSHIPCODE) ? bllBase.String(p_row[MainBllIDataRow.CRELATIONSHIPCODE], true) : string.Empty,
                    CSETTLEMENT = Table.Columns.Contains(MainBllIDataRow.CSETTLEMENT) ? bllBase.String(p_row[MainBllIDataRow.CSETTLEMENT], true) : string.Empty,
                    NBROKPLUSPROLOSS = Table.Columns.Contains(MainBllIDataRow.NBROKPLUSPROLOSS) ? bllBase.Double(p_row[MainBllIDataRow.NBROKPLUSPROLOSS]) : 0,
                    NPMKTAVERAGE= Table.Columns.Contains(MainBllIDataRow.NPMKTAVERAGE) ? bllBase.Double(p_row[MainBllIDataRow.NPMKTAVERAGE]) : 0,
                    NSMKTAVERAGE= Table.Columns.Contains(MainBllIDataRow.NSMKTAVERAGE) ? bllBase.Double(p_row[MainBllIDataRow.NSMKTAVERAGE]) : 0,
                    NTODAYPROLOSS= Table.Columns.Contains(MainBllIDataRow.NTODAYPROLOSS) ? bllBase.Double(p_row[MainBllIDataRow.NTODAYPROLOSS]) : 0,
                    NTOTALGST= Table.Columns.Contains(MainBllIDataRow.NTOTALGST) ? bllBase.Double(p_row[MainBllIDataRow.NTOTALGST]) : 0,
                    NTOTALOTHERCHARGES= Table.Columns.Contains(MainBllIDataRow.NTOTALOTHERCHARGES) ? bllBase.Double(p_row[MainBllIDataRow.NTOTALOTHERCHARGES]) : 0,
                    NTOTALSTAMP= Table.Columns.Contains(MainBllIDataRow.NTOTALSTAMP) ? bllBase.Double(p_row[MainBllIDataRow.NTOTALSTAMP]) : 0,
                    NTOTALSTTDEL = Table.Columns.Contains(MainBllIDataRow.NTOTALSTTDEL) ? bllBase.Double(p_row[MainBllIDataRow.NTOTALSTTDEL]) : 0,
                    NTOTALSTTJOB= Table.Columns.Contains(MainBllIDataRow.NTOTALSTTJOB) ? bllBase.Double(p_row[MainBllIDataRow.NTOTALSTTJOB]) : 0,
                    NCROSSCURRPROLOSS= Table.Columns.Contains(MainBllIDataRow.NCROSSCURRPROLOSS) ? bllBase.Double(p_row[MainBllIDataRow.NCROSSCURRPROLOSS]) : 0,
                    SUBFAMILY= Table.Columns.Contains(MainBllIDataRow.SUBFAMILY) ? bllBase.String(p_row[MainBllIDataRow.SUBFAMILY], true) : string.Empty,
                    DPAYINDATE=Table.Columns.Contains(MainBllIDataRow.DPAYINDATE) ? bllBase.DateTime(p_row[MainBllIDataRow.DPAYINDATE]) : DateTime.Now.Date,
                    CBUYTRADENUMBER= Table.Columns.Contains(MainBllIDataRow.CBUYTRADENUMBER) ? bllBase.String(p_row[MainBllIDataRow.CBUYTRADENUMBER], true) ?? string.Empty : string.Empty,
                    CBUYTRADETIME= Table.Columns.Contains(MainBllIDataRow.CBUYTRADETIME) ? bllBase.String(p_row[MainBllIDataRow.CBUYTRADETIME], true) ?? string.Empty : string.Empty,
                    CSELLTRADENUMBER= Table.Columns.Contains(MainBllIDataRow.CSELLTRADENUMBER) ? bllBase.String(p_row[MainBllIDataRow.CSELLTRADENUMBER], true) ?? string.Empty : string.Empty,
                    CSELLTRADETIME= Table.Columns.Contains(MainBllIDataRow.CSELLTRADETIME) ? bllBase.String(p_row[MainBllIDataRow.CSELLTRADETIME], true) ?? string.Empty : string.Empty,
                    NOTHERCHGALLOC = Table.Columns.Contains(MainBllIDataRow.NOTHERCHGALLOC) ? bllBase.Double(p_row[MainBllIDataRow.NOTHERCHGALLOC]) : 0,
                    NJOBSTTCHGALLOC = Table.Columns.Contains(MainBllIDataRow.NJOBSTTCHGALLOC) ? bllBase.Double(p_row[MainBllIDataRow.NJOBSTTCHGALLOC]) : 0,
                    NDELSTTCHGALLOC = Table.Columns.Contains(MainBllIDataRow.NDELSTTCHGALLOC) ? bllBase.Double(p_row[MainBllIDataRow.NDELSTTCHGALLOC]) : 0,
                    NSTAXCHGALLOC = Table.Columns.Contains(MainBllIDataRow.NSTAXCHGALLOC) ? bllBase.Double(p_row[MainBllIDataRow.NSTAXCHGALLOC]) : 0,
                    NSTAMPCHGALLOC = Table.Columns.Contains(MainBllIDataRow.NSTAMPCHGALLOC) ? bllBase.Double(p_row[MainBllIDataRow.NSTAMPCHGALLOC]) : 0,
                    CSPECIALIND = Table.Columns.Contains(MainBllIDataRow.CSPECIALIND) ? bllBase.String(p_row[MainBllIDataRow.CSPECIALIND], true) ?? string.Empty : string.Empty,

                    BRCODE = Table.Columns.Contains(MainBllIDataRow.CBRANCHCODE) ? bllBase.String(p_row[MainBllIDataRow.CBRANCHCODE], true) ?? string.Empty : string.Empty,
                    FAMILY = Table.Columns.Contains(MainBllIDataRow.FAMILY) ? bllBase.String(p_row[MainBllIDataRow.FAMILY], true) ?? string.Empty : string.Empty,
                    SUBCODE = Table.Columns.Contains(MainBllIDataRow.SUBCODE) ? bllBase.String(p_row[MainBllIDataRow.SUBCODE], true) ?? string.Empty : string.Empty,
                    DEALERCODE = Table.Columns.Contains(MainBllIDataRow.DEALERCODE) ? bllBase.String(p_row[MainBllIDataRow.DEALERCODE], true) ?? string.Empty : string.Empty,
                    CTEAMLEADER = Table.Columns.Contains(MainBllIDataRow.CTEAMLEADER) ? bllBase.String(p_row[MainBllIDataRow.CTEAMLEADER], true) ?? string.Empty : string.Empty,


                    NOPSTOCKQUANTITY = Table.Columns.Contains(MainBllIDataRow.NOPSTOCKQUANTITY) ? bllBase.Double(p_row[MainBllIDataRow.NOPSTOCKQUANTITY]) : 0,
                    NOPSTOCKAMOUNT = Table.Columns.Contains(MainBllIDataRow.NOPSTOCKAMOUNT) ? bllBase.Double(p_row[MainBllIDataRow.NOPSTOCKAMOUNT]) : 0,
                    NOPSTOCKAVG = Table.Columns.Contains(MainBllIDataRow.NOPSTOCKAVG) ? bllBase.Double(p_row[MainBllIDataRow.NOPSTOCKAVG]) : 0,
                    NPREPURCHQTY = Table.Columns.Contains(MainBllIDataRow.NPREPURCHQTY) ? bllBase.Double(p_row[MainBllIDataRow.NPREPURCHQTY]) : 0,
                    NPREPURCHVALUE = Table.Columns.Contains(MainBllIDataRow.NPREPURCHVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NPREPURCHVALUE]) : 0,
                    NPREPURCHAVG = Table.Columns.Contains(MainBllIDataRow.NPREPURCHAVG) ? bllBase.Double(p_row[MainBllIDataRow.NPREPURCHAVG]) : 0,
                    NPRESELLQTY = Table.Columns.Contains(MainBllIDataRow.NPRESELLQTY) ? bllBase.Double(p_row[MainBllIDataRow.NPRESELLQTY]) : 0,
                    NPRESELLVALUE = Table.Columns.Contains(MainBllIDataRow.NPRESELLVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NPRESELLVALUE]) : 0,
                    NPRESELLAVG = Table.Columns.Contains(MainBllIDataRow.NPRESELLAVG) ? bllBase.Double(p_row[MainBllIDataRow.NPRESELLAVG]) : 0,
                    NOSSTOCK = Table.Columns.Contains(MainBllIDataRow.NOSSTOCK) ? bllBase.Double(p_row[MainBllIDataRow.NOSSTOCK]) : 0,
                    NOSSTOCKAVG = Table.Columns.Contains(MainBllIDataRow.NOSSTOCKAVG) ? bllBase.Double(p_row[MainBllIDataRow.NOSSTOCKAVG]) : 0,
                    NOSSTOCKVALUE = Table.Columns.Contains(MainBllIDataRow.NOSSTOCKVALUE) ? bllBase.Double(p_row[MainBllIDataRow.NOSSTOCKVALUE]) : 0,
                    NUNREALPRLO = Table.Columns.Contains(MainBllIDataRow.NUNREALPRLO) ? bllBase.Double(p_row[MainBllIDataRow.NUNREALPRLO]) : 0,
                    NOVERALLPRLO = Table.Columns.Contains(MainBllIDataRow.NOVERALLPRLO) ? bllBase.Double(p_row[MainBllIDataRow.NOVERALLPRLO]) : 0,
                    NPROFITLOSS = Table.Columns.Contains(MainBllIDataRow.NPROFITLOSS) ? bllBase.Double(p_row[MainBllIDataRow.NPROFITLOSS]) : 0,

                    nPurchDelqty = BLLConverter.GetDouble(p_row, MainBllIDataRow.NPURCHDELQTY),
                    nPurchDelvalue = BLLConverter.GetDouble(p_row, MainBllIDataRow.NPURCHDELVALUE),
                    nPurchdelavg = BLLConverter.GetDouble(p_row, MainBllIDataRow.NPURCHDELAVG),
                    nSalesDelqty = BLLConverter.GetDouble(p_row, MainBllIDataRow.NSALESDELQTY),
                    nSalesDelvalue = BLLConverter.GetDouble(p_row, MainBllIDataRow.NSALESDELVALUE),
                    nSalesdelavg = BLLConverter.GetDouble(p_row, MainBllIDataRow.NSALESDELAVG),
                    nNetDelqty = BLLConverter.GetDouble(p_row, MainBllIDataRow.NNETDELQTY),
                    nNetDelvalue = BLLConverter.GetDouble(p_row, MainBllIDataRow.NNETDELVALUE),
                    nDelaverage = BLLConverter.GetDouble(p_row, MainBllIDataRow.NDELAVERAGE),

                    cNseseries= BLLConverter.GetString(p_row, MainBllIDataRow.CNSESERIES),
                    cNseSymbol= BLLConverter.GetString(p_row, MainBllIDataRow.CNSESYMBOL),
                    cBsecode=BLLConverter.GetString(p_row, MainBllIDataRow.CBSECODE),
                    cIsincode=BLLConverter.GetString(p_row, MainBllIDataRow.CISINCODE)
                };
            }
        }
    }
}
