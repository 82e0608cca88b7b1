/*
 * Builds a turnover model object from one DataRow of a result table. Optional columns are looked
 * up in the scope's Table schema and default to an empty string or zero when absent, while the
 * core purchase, sales, volume and brokerage columns are read without a check. A second nested
 * scope only carries a DataTable field and an empty constructor.
 */
using System.Data;
using System.Data.SqlTypes;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        private sealed partial class IntroducerWiseTurnOverScope
        {
            /// <summary>
            /// The Contains checks test this.Table, not row.Table, so the row is expected to come
            /// from that same table. Any unguarded column missing from the row makes the DataRow
            /// indexer throw an ArgumentException, so the result table must always supply those
            /// columns.
            /// </summary>
            internal Model.getTurnOver MapRow(DataRow row)
            {
                Model.getTurnOver _model = new Model.getTurnOver();
                // The two client identity fields go through StringWithoutTrim, while the branch
                // and category fields below use bllBase.String. In each case the trailing ?? ""
                // turns a null result into an empty string, so these properties are never null.
                _model.OOWNCODE = this.Table.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(row["OOWNCODE"], true) ?? "" : "";
                _model.CLIENTNAME = this.Table.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(row["CLIENTNAME"], true) ?? "" : "";
                _model.CEXCHLEVEL = this.Table.Columns.Contains("CEXCHLEVEL") ? bllBase.String(row["CEXCHLEVEL"], true) ?? "" : "";
                _model.CBRANCHCODE = this.Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) ?? "" : "";
                _model.CBRANCHNAME = this.Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(row["CBRANCHNAME"], true) ?? "" : "";
                _model.CUCCCLIENTCATEGORY = this.Table.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(row["CUCCCLIENTCATEGORY"], true) ?? "" : "";
                _model.CCLIENTCATEGORY = this.Table.Columns.Contains("CCLIENTCATEGORY") ? bllBase.String(row["CCLIENTCATEGORY"], true) ?? "" : "";
                // The rank columns are optional, and a result without them leaves each rank at 0.
                _model.nGrossBrokrank = this.Table.Columns.Contains("NGROSSBROKRANK") ? bllBase.Int64(row["NGROSSBROKRANK"]) : 0;
                _model.nNetBrokrank = this.Table.Columns.Contains("NNETBROKRANK") ? bllBase.Int64(row["NNETBROKRANK"]) : 0;
                _model.nTurnrank = this.Table.Columns.Contains("NTURNRANK") ? bllBase.Int64(row["NTURNRANK"]) : 0;
                // The columns from here to NETVOLPER have no Contains guard, so their absence
                // throws rather than defaulting.
                _model.GROSSPURCH = bllBase.Double(row["GROSSPURCH"]);
                _model.GROSSSALES = bllBase.Double(row["GROSSSALES"]);
                _model.TOTALVOL = bllBase.Double(row["TOTALVOL"]);
                _model.NETPSVALUE = bllBase.Double(row["NETPSVALUE"]);
                _model.BROKERAGE = bllBase.Double(row["BROKERAGE"]);
                _model.VOLPER = bllBase.Double(row["VOLPER"]);
                _model.NETBROKERAGE = bllBase.Double(row["NETBROKERAGE"]);
                _model.NETVOLPER = bllBase.Double(row["NETVOLPER"]);
                // The pie values pass through Format4Number with 4 only when the column exists.
                // Otherwise they are set to 0 without calling it.
                _model.NTURNPIE = this.Table.Columns.Contains("NTURNPIE") ? BLLGetTurnOver.Format4Number(bllBase.Double(row["NTURNPIE"]), 4) : 0;
                _model.NGROSSBRKPIE = this.Table.Columns.Contains("NGROSSBRKPIE") ? BLLGetTurnOver.Format4Number(bllBase.Double(row["NGROSSBRKPIE"]), 4) : 0;
                _model.NNETBRKPIE = this.Table.Columns.Contains("NNETBRKPIE") ? BLLGetTurnOver.Format4Number(bllBase.Double(row["NNETBRKPIE"]), 4) : 0;
                // The columns from here to NDERBROKERAGE are also unguarded and must be present in
                // every result.
                _model.NINCLBROK = bllBase.Double(row["NINCLBROK"]);
                _model.NREFUND = bllBase.Double(row["NREFUND"]);
                _model.NCURGROSSPURCH = bllBase.Double(row["NCURGROSSPURCH"]);
                _model.NDERGROSSPURCH = bllBase.Double(row["NDERGROSSPURCH"]);
                _model.NCURGROSSSALES = bllBase.Double(row["NCURGROSSSALES"]);
                _model.NDERGROSSSALES = bllBase.Double(row["NDERGROSSSALES"]);
                _model.NCURTOTALVOL = bllBase.Double(row["NCURTOTALVOL"]);
                _model.NDERTOTALVOL = bllBase.Double(row["NDERTOTALVOL"]);
                _model.NCURNETPSVALUE = bllBase.Double(row["NCURNETPSVALUE"]);
                _model.NDERNETPSVALUE = bllBase.Double(row["NDERNETPSVALUE"]);
                _model.NCURRBROKERAGE = bllBase.Double(row["NCURRBROKERAGE"]);
                _model.NDERBROKERAGE = bllBase.Double(row["NDERBROKERAGE"]);
                // The buy and sell brokerage split columns are optional and read through
                // bllBase.Int64, while the brokerage totals above are read through bllBase.Double.
                // A missing column gives 0.
                _model.nCashbuybrokerage = this.Table.Columns.Contains("NCASHBUYBROKERAGE") ? bllBase.Int64(row["NCASHBUYBROKERAGE"]) : 0;
                _model.nCashSellbrokerage = this.Table.Columns.Contains("NCASHSELLBROKERAGE") ? bllBase.Int64(row["NCASHSELLBROKERAGE"]) : 0;
                _model.nFobuybrokerage = this.Table.Columns.Contains("NFOBUYBROKERAGE") ? bllBase.Int64(row["NFOBUYBROKERAGE"]) : 0;
                _model.nFoSellbrokerage = this.Table.Columns.Contains("NFOSELLBROKERAGE") ? bllBase.Int64(row["NFOSELLBROKERAGE"]) : 0;
                _model.nTotalbuybrokerage = this.Table.Columns.Contains("NTOTALBUYBROKERAGE") ? bllBase.Int64(row["NTOTALBUYBROKERAGE"]) : 0;
                _model.nTotalsellbrokerage = this.Table.Columns.Contains("NTOTALSELLBROKERAGE") ? bllBase.Int64(row["NTOTALSELLBROKERAGE"]) : 0;
                return _model;
            }
        }

        private sealed partial class DealerwiseTurnOverScope
        {
            /// <summary>
            /// The field is public and has no initializer, so it stays null until a caller assigns
            /// it.
            /// </summary>
            public DataTable SourceTable;

            /// <summary>
            /// The constructor does nothing, so SourceTable stays null after construction.
            /// </summary>
            public DealerwiseTurnOverScope()
            {
            }
        }
    }
}
