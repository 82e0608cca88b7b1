/*
 * Builds one CashSegmentCostPriceSC from one DataRow of a cost-price report result. Column names
 * are never written literally; each is looked up in Reports.StringTable by a numeric id. The typed
 * readers check Table's schema first, so a result that lacks a column still maps, with a fixed
 * fallback per type instead of an exception. CreateFromDataRow fills the new item field by field
 * through these readers. It needs Owner and Table assigned first, and the row must come from a
 * table whose columns match Table.
 */
using Model;
using System;
using System.Linq;
using System.Text;
using System.Data;
using DAL;
namespace BLL
{
    public partial class bllCashSegmentCumulative:DummyBllDisposable
    {
        private sealed partial class CashSegmentRowMapper
        {
            /// <summary>
            /// Used only to compute BrokPlusPL; if it is still null when CreateFromDataRow runs,
            /// that line throws a NullReferenceException.
            /// </summary>
            public bllCashSegmentCumulative Owner;
            /// <summary>
            /// Schema every Read helper checks before indexing the row. The row is then indexed by
            /// column name, so if Table has a column the row's own table lacks, DataRow's indexer
            /// throws ArgumentException rather than falling back.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Resolves a numeric id to the column name used both for the Contains check and for
            /// indexing. Each Read helper calls it at least twice, so every field costs more than
            /// one lookup.
            /// </summary>
            private static string Key(int id)
            {
                return Reports.StringTable.Get(id);
            }

            /// <summary>
            /// A missing column yields 0, so a result without the column for id 286398 leaves
            /// NPURCHQTY at 0, which cannot be told apart from a real zero. A present column is
            /// converted by bllBase.Double.
            /// </summary>
            private double ReadDouble(DataRow row, int id)
            {
                return Table.Columns.Contains(Key(id)) ? bllBase.Double(row[Key(id)]) : 0d;
            }

            /// <summary>
            /// Same pattern as ReadDouble, with 0 as the fallback and bllBase.Int32 as the
            /// conversion; only NSETTLEMENT uses it.
            /// </summary>
            private int ReadInt(DataRow row, int id)
            {
                return Table.Columns.Contains(Key(id)) ? bllBase.Int32(row[Key(id)]) : 0;
            }

            /// <summary>
            /// A missing column yields DateTime.Now at the moment of the call. Items mapped one
            /// after another can therefore get slightly different dates, and a missing date looks
            /// like a real current one.
            /// </summary>
            private DateTime ReadDate(DataRow row, int id)
            {
                return Table.Columns.Contains(Key(id)) ? bllBase.DateTime(row[Key(id)]) : DateTime.Now;
            }

            /// <summary>
            /// A missing column yields an empty string; a present one goes through bllBase.String
            /// with its flag argument set to true.
            /// </summary>
            private string ReadString(DataRow row, int id)
            {
                return Table.Columns.Contains(Key(id)) ? bllBase.String(row[Key(id)], true) : string.Empty;
            }

            /// <summary>
            /// Unlike ReadString, the fallback is the string-table entry for id 8730. It is used
            /// both when the column is missing and when bllBase.String returns null.
            /// </summary>
            private string ReadStringOrDefault(DataRow row, int id)
            {
                if (!Table.Columns.Contains(Key(id)))
                    return Key(8730);
                return bllBase.String(row[Key(id)], true) ?? Key(8730);
            }

            /// <summary>
            /// Same fallback rule as ReadStringOrDefault, but converts with
            /// bllBase.StringWithoutTrim. Only client code, scrip code and scrip name are read this
            /// way.
            /// </summary>
            private string ReadUntrimmedOrDefault(DataRow row, int id)
            {
                if (!Table.Columns.Contains(Key(id)))
                    return Key(8730);
                return bllBase.StringWithoutTrim(row[Key(id)], true) ?? Key(8730);
            }

            /// <summary>
            /// Creates a fresh item on each call and keeps no reference to it. Every read only
            /// looks at the row, so the order of assignments has no effect on the result.
            /// </summary>
            internal CashSegmentCostPriceSC CreateFromDataRow(DataRow row)
            {
                CashSegmentCostPriceSC item = new CashSegmentCostPriceSC();
                item.CCLIENTCODE = ReadUntrimmedOrDefault(row, 31232);
                item.CSCRIPCODE = ReadUntrimmedOrDefault(row, 204161);
                item.CSCRIPNAME = ReadUntrimmedOrDefault(row, 204140);
                item.NPURCHQTY = ReadDouble(row, 286398);
                item.NPURCHVALUE = ReadDouble(row, 286417);
                item.NPURCHAVG = ReadDouble(row, 1110790);
                item.NSALESQTY = ReadDouble(row, 286440);
                item.NSALESVALUE = ReadDouble(row, 286459);
                item.NSALESAVG = ReadDouble(row, 1110809);
                item.NOSSTOCK = ReadDouble(row, 1383214);
                item.NOSSTOCKAVG = ReadDouble(row, 1155489);
                item.NOSSTOCKVALUE = ReadDouble(row, 1403249);
                // NPROLOSS and NPROFITLOSS further down read the same column id 1209525, so they
                // always hold the same value.
                item.NPROLOSS = ReadDouble(row, 1209525);
                item.NMARKETRATE = ReadDouble(row, 290186);
                item.NMARKETVALUE = ReadDouble(row, 10252);
                item.NUNREALPRLO = ReadDouble(row, 1403276);
                item.NPROFITLOSS1 = ReadDouble(row, 1403324);
                item.NOVERALLPRLO = ReadDouble(row, 1403299);
                item.NPRVCLOSEPRICE = ReadDouble(row, 1402165);
                item.NHIGHPRICE = ReadDouble(row, 1139986);
                item.NLOWPRICE = ReadDouble(row, 1140007);
                item.NLOWERCIRCUITLIMIT = ReadDouble(row, 1140047);
                item.NOPENPRICE = ReadDouble(row, 1140026);
                item.NUPPERCIRCUITLIMIT = ReadDouble(row, 1140084);
                item.NNOOFTRADES = ReadDouble(row, 1140121);
                item.NVOLTRADEDTODAY = ReadDouble(row, 1140144);
                item.NVOLQUANTITY = ReadDouble(row, 1140175);
                item.DLASTUPDATEDATE = ReadDate(row, 1140200);
                item.N52WEEKLOW = ReadDouble(row, 1140231);
                item.N52WEEKHIGH = ReadDouble(row, 1140252);
                item.CCLIENTNAME = ReadStringOrDefault(row, 31255);
                item.CEXCHCODE = ReadStringOrDefault(row, 204031);
                item.CBOOKTYPE = ReadStringOrDefault(row, 204071);
                item.CBOOKTYPECODE = ReadStringOrDefault(row, 204090);
                item.NSETTLEMENT = ReadInt(row, 286157);
                item.NSTRIKEPRICE = ReadDouble(row, 207370);
                item.OPTIONTYPE = ReadStringOrDefault(row, 207420);
                // Two-step fallback: column 970878 is used whenever it exists. Otherwise ReadDate
                // tries column 292538, and if that is missing too, the current time is used.
                item.EXPIRYDATE = Table.Columns.Contains(Key(970878)) ? bllBase.DateTime(row[Key(970878)]) : ReadDate(row, 292538);
                item.DBUYDATE = ReadDate(row, 1015349);
                item.DSELLDATE = ReadDate(row, 1015496);
                item.NBUYQUANTITY = ReadDouble(row, 292561);
                item.NBUYNETRATE = ReadDouble(row, 1015408);
                item.NBOUGHTAMT = ReadDouble(row, 1015431);
                item.NSELLQUANTITY = ReadDouble(row, 292615);
                item.NSELLNETRATE = ReadDouble(row, 1015452);
                item.NSALESAMT = ReadDouble(row, 1015477);
                item.NPROFITLOSS = ReadDouble(row, 1209525);
                item.NSTOCKQUANTITY = ReadDouble(row, 1113850);
                item.NSHORTPRLO = ReadDouble(row, 1015515);
                item.NLONGPRLO = ReadDouble(row, 1015563);
                item.NSPECPRLO = ReadDouble(row, 1015613);
                item.COPERATION = ReadString(row, 205958);
                item.CINSTRUTYP = ReadString(row, 1100647);
                item.CUNITOFMEASUREMENT = ReadString(row, 935089);
                item.CUNITOFTRADING = ReadString(row, 1100668);
                item.NBASEUNIT = ReadDouble(row, 935070);
                item.NGENERALDENOMINATOR = ReadDouble(row, 1100732);
                item.NGENERALNUMERATOR = ReadDouble(row, 1100697);
                item.NPRICEDENOMINATOR = ReadDouble(row, 1100802);
                item.NTRADEABLELOT = ReadDouble(row, 1100192);
                item.NPRICENUMERATOR = ReadDouble(row, 1100771);
                item.NCHARGES = ReadDouble(row, 1148405);
                item.NGROSSBOOKEDPROFIT = ReadDouble(row, 1403349);
                item.NGROSSBOOKEDLOSS = ReadDouble(row, 1403386);
                item.NGROSSMTM = ReadDouble(row, 1403419);
                item.NGROSSRETURN = ReadDouble(row, 1403438);
                item.NBROKERAGE = ReadDouble(row, 10319);
                item.NSTTCHARGES = ReadDouble(row, 10296);
                item.NOTHERCHARGES = ReadDouble(row, 286371);
                item.NNETRETURN = ReadDouble(row, 1403463);
                item.CTERMCODE = ReadString(row, 193189);
                // Column 107871 takes precedence and is converted directly. Without it, column
                // 131578 is read, and if both are missing, the result is an empty string.
                item.CBRANCHCODE = Table.Columns.Contains(Key(107871)) ? bllBase.String(row[Key(107871)], true) : ReadString(row, 131578);
                item.CDEALERCODE = ReadString(row, 193145);
                item.CFAMILYCODE = ReadString(row, 193469);
                item.CSUBCODE = ReadString(row, 480464);
                item.CTEAMLEADERCODE = ReadString(row, 716643);
                item.CINTRODUCERCODE = ReadString(row, 193536);
                item.NNOOFDAYS = ReadDouble(row, 1015366);
                item.NBUYCHARGES = ReadDouble(row, 1403484);
                item.NSELLCHARGES = ReadDouble(row, 1403507);
                item.NOSBUYQUANTITY = ReadDouble(row, 1017757);
                item.NOSBOUGHTAMT = ReadDouble(row, 1017786);
                item.NOSSELLQUANTITY = ReadDouble(row, 1017811);
                item.NOSSALESAMT = ReadDouble(row, 1017842);
                // Delegated to the owning instance with the table and two column names. These are
                // the column behind NPROLOSS and NPROFITLOSS and the one behind NBROKERAGE; the
                // Table.Columns check used by the Read helpers is not applied here.
                item.BrokPlusPL = Owner.GetColumnDifference(row, Table, Key(1209525), Key(10319));
                item.NBOUGHTQTY = ReadDouble(row, 1015665);
                item.NBOUGHTAMOUNT = ReadDouble(row, 1015749);
                item.NSOLDQTY = ReadDouble(row, 1015686);
                item.NSOLDAMOUNT = ReadDouble(row, 1015776);
                item.NSHORTPRLOTOTAL = ReadDouble(row, 1015853);
                item.NLONGPRLOTOTAL = ReadDouble(row, 1015884);
                item.NSPECPRLOTOTAL = ReadDouble(row, 1015913);
                item.NOSPURCHQTY = ReadDouble(row, 1015703);
                item.NOSPURCHVALUE = ReadDouble(row, 1015799);
                item.NOSSALESQTY = ReadDouble(row, 1015726);
                item.NOSSALESVALUE = ReadDouble(row, 1015826);
                item.nCutoffrate = ReadDouble(row, 1403532);
                item.nCutofflongprlo = ReadDouble(row, 1403555);
                item.NCUTOFFLONGPRLOTOTAL = ReadDouble(row, 1015942);
                item.NERRORFLAG = ReadDouble(row, 1114327);
                item.cIsincode = ReadString(row, 256556);
                item.nGlobalLongBoughtamount = ReadDouble(row, 1403586);
                item.nGlobalLongSoldamount = ReadDouble(row, 1403633);
                item.nGlobalLongprlototal = ReadDouble(row, 1403676);
                item.nGlobalCutoffLongprlototal = ReadDouble(row, 1403717);
                item.nGlobalShrtBoughtamount = ReadDouble(row, 1403770);
                item.nGlobalShrtSoldamount = ReadDouble(row, 1403817);
                item.nGlobalShortprlototal = ReadDouble(row, 1403860);
                item.nGlobalSpecBoughtamount = ReadDouble(row, 1403903);
                item.nGlobalSpecSoldamount = ReadDouble(row, 1403950);
                item.nGlobalSpecPrlototal = ReadDouble(row, 1403993);
                item.NOPSTOCKQUANTITY = ReadDouble(row, 1403012);
                item.NOPSTOCKAMOUNT = ReadDouble(row, 1403045);
                item.NOPSTOCKAVG = ReadDouble(row, 1403074);
                item.NPREPURCHQTY = ReadDouble(row, 1403097);
                item.NPREPURCHVALUE = ReadDouble(row, 1403122);
                item.NPREPURCHAVG = ReadDouble(row, 1403151);
                item.NPRESELLQTY = ReadDouble(row, 1403176);
                item.NPRESELLVALUE = ReadDouble(row, 1403199);
                item.NPRESELLAVG = ReadDouble(row, 1403226);
                // From here on, values come from BLLConverter, which takes the row and a column
                // name directly. They skip the Table.Columns check, so a missing column is handled
                // however BLLConverter handles it.
                item.DRECORDBUYDATE = BLLConverter.GetDateTime(row, Key(753922));
                item.DRECORDSELLDATE = BLLConverter.GetDateTime(row, Key(753997));
                item.CBUYCORPACTION = BLLConverter.GetString(row, Key(1404034));
                item.CSELLCORPACTION = BLLConverter.GetString(row, Key(1404063));
                item.cNseseries = BLLConverter.GetString(row, Key(216097));
                item.cNseSymbol = BLLConverter.GetString(row, Key(1203215));
                item.cBsecode = BLLConverter.GetString(row, Key(216059));
                return item;
            }
        }
    }
}
