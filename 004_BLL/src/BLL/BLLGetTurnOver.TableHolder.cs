/*
 * Converts one row of the holder's turnover DataTable into a getTurnOver object. Text, share, rank
 * and split-brokerage columns are optional: MapRow checks whether Table has each one and
 * substitutes null or zero if it does not. The core amount columns are read without a check.
 * IntroducerWiseTurnOverScope simply carries a DataTable.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Model;
namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        private sealed partial class TableHolder
        {
            /// <summary>
            /// Column presence is tested against the holder's Table, not r.Table, so r must come
            /// from a table with the same schema. If a column read without a check is absent, the
            /// DataRow indexer throws ArgumentException.
            /// </summary>
            internal getTurnOver MapRow(DataRow r)
            {
                getTurnOver getTurnOver2 = new getTurnOver();
                // A missing text column leaves the property null. The client code and name go
                // through StringWithoutTrim, while the remaining text columns go through String,
                // both with true as the second argument.
                getTurnOver2.OOWNCODE = Table.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(r["OOWNCODE"], true) : null;
                getTurnOver2.CLIENTNAME = Table.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(r["CLIENTNAME"], true) : null;
                getTurnOver2.CEXCHLEVEL = Table.Columns.Contains("CEXCHLEVEL") ? bllBase.String(r["CEXCHLEVEL"], true) : null;
                getTurnOver2.CBRANCHCODE = Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(r["CBRANCHCODE"], true) : null;
                getTurnOver2.CBRANCHNAME = Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(r["CBRANCHNAME"], true) : null;
                getTurnOver2.CUCCCLIENTCATEGORY = Table.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(r["CUCCCLIENTCATEGORY"], true) : null;
                getTurnOver2.CCLIENTCATEGORY = Table.Columns.Contains("CCLIENTCATEGORY") ? bllBase.String(r["CCLIENTCATEGORY"], true) : null;
                // These amounts are required. Several source names differ from their targets; for
                // example, DTURNVOL fills TOTALVOL and _2NETVOLPER fills NETVOLPER.
                getTurnOver2.GROSSPURCH = bllBase.Double(r["DGROSSPURCH"]);
                getTurnOver2.GROSSSALES = bllBase.Double(r["DGROSSSALES"]);
                getTurnOver2.TOTALVOL = bllBase.Double(r["DTURNVOL"]);
                getTurnOver2.NETPSVALUE = bllBase.Double(r["DNETPSVALUE"]);
                getTurnOver2.BROKERAGE = bllBase.Double(r["DBROKERAGE"]);
                getTurnOver2.VOLPER = bllBase.Double(r["DVOLPER"]);
                getTurnOver2.NETBROKERAGE = bllBase.Double(r["DNETBROKERAGE"]);
                getTurnOver2.NETVOLPER = bllBase.Double(r["_2NETVOLPER"]);
                // The share columns default to 0.0 when absent. When present, the value read by
                // bllBase.Double is passed to Format4Number with 4 before it is stored.
                getTurnOver2.NTURNPIE = ((!Table.Columns.Contains("_2NTURNPIE")) ? 0.0 : BLLGetTurnOver.Format4Number(bllBase.Double(r["_2NTURNPIE"]), 4));
                getTurnOver2.NGROSSBRKPIE = ((!Table.Columns.Contains("_2NGROSSBRKPIE")) ? 0.0 : BLLGetTurnOver.Format4Number(bllBase.Double(r["_2NGROSSBRKPIE"]), 4));
                getTurnOver2.NNETBRKPIE = ((!Table.Columns.Contains("_2NNETBRKPIE")) ? 0.0 : BLLGetTurnOver.Format4Number(bllBase.Double(r["_2NNETBRKPIE"]), 4));
                // The current and derivative purchase, sales, volume, net and brokerage amounts
                // are required. They mix N-prefixed and _2N-prefixed source names, so each name
                // must match the query's alias exactly.
                getTurnOver2.NINCLBROK = bllBase.Double(r["NINCLBROK"]);
                getTurnOver2.NREFUND = bllBase.Double(r["NREFUND"]);
                getTurnOver2.NCURGROSSPURCH = bllBase.Double(r["NCURGROSSPURCH"]);
                getTurnOver2.NDERGROSSPURCH = bllBase.Double(r["_2NDERGROSSPURCH"]);
                getTurnOver2.NCURGROSSSALES = bllBase.Double(r["_2NCURGROSSSALES"]);
                getTurnOver2.NDERGROSSSALES = bllBase.Double(r["_2NDERGROSSSALES"]);
                getTurnOver2.NCURTOTALVOL = bllBase.Double(r["NCURTOTALVOL"]);
                getTurnOver2.NDERTOTALVOL = bllBase.Double(r["_2NDERTOTALVOL"]);
                getTurnOver2.NCURNETPSVALUE = bllBase.Double(r["_2NCURNETPSVALUE"]);
                getTurnOver2.NDERNETPSVALUE = bllBase.Double(r["_2NDERNETPSVALUE"]);
                getTurnOver2.NCURRBROKERAGE = bllBase.Double(r["_2NCURRBROKERAGE"]);
                // Each rank column is read as Int64 only if it exists; otherwise the rank is 0.
                getTurnOver2.nGrossBrokrank = (Table.Columns.Contains("_2nGrossBrokrank") ? bllBase.Int64(r["_2nGrossBrokrank"]) : 0);
                getTurnOver2.nNetBrokrank = (Table.Columns.Contains("_2nNetBrokrank") ? bllBase.Int64(r["_2nNetBrokrank"]) : 0);
                getTurnOver2.nTurnrank = (Table.Columns.Contains("_2nTurnrank") ? bllBase.Int64(r["_2nTurnrank"]) : 0);
                getTurnOver2.NDERBROKERAGE = bllBase.Double(r["_2NDERBROKERAGE"]);
                // The cash, F&O and total buy/sell brokerage splits are read with Int64, not
                // Double, and default to 0 when their column is absent.
                getTurnOver2.nCashbuybrokerage = (Table.Columns.Contains("_2nCashbuybrokerage") ? bllBase.Int64(r["_2nCashbuybrokerage"]) : 0);
                getTurnOver2.nCashSellbrokerage = (Table.Columns.Contains("_2nCashSellbrokerage") ? bllBase.Int64(r["_2nCashSellbrokerage"]) : 0);
                getTurnOver2.nFobuybrokerage = (Table.Columns.Contains("_2nFobuybrokerage") ? bllBase.Int64(r["_2nFobuybrokerage"]) : 0);
                getTurnOver2.nFoSellbrokerage = (Table.Columns.Contains("_2nFoSellbrokerage") ? bllBase.Int64(r["_2nFoSellbrokerage"]) : 0);
                getTurnOver2.nTotalbuybrokerage = (Table.Columns.Contains("_2nTotalbuybrokerage") ? bllBase.Int64(r["_2nTotalbuybrokerage"]) : 0);
                getTurnOver2.nTotalsellbrokerage = (Table.Columns.Contains("_2nTotalsellbrokerage") ? bllBase.Int64(r["_2nTotalsellbrokerage"]) : 0);
                // Each call builds and returns a new getTurnOver object, so the caller owns it.
                return getTurnOver2;
            }
        }

        private sealed partial class IntroducerWiseTurnOverScope
        {
            /// <summary>
            /// This is a public, mutable field: any code that holds the scope can read or replace
            /// the table.
            /// </summary>
            public DataTable Table;
        }
    }
}
