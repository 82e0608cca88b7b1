/*
 * Converts rows of turnover result tables into getTurnOver models through two nested mapper
 * classes, each holding the DataTable whose columns it checks. The full mapper also copies
 * security identifiers and client name, while the basic mapper copies the three rank columns
 * instead. Both read the same set of volume and brokerage columns by direct indexing and read
 * optional columns only when the table has them, with empty-string or zero defaults. Table must be
 * assigned before any row is mapped, and rows should come from a table with the same schema.
 */
using Model;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Linq.Expressions;

#region BLL
namespace BLL
{
	public partial class BLLGetTurnOver : BllDisposable
	{
    private sealed partial class FullTurnOverMapper
    {
        /// <summary>
        /// Used only to test whether optional columns exist; mapping dereferences it, so it must be
        /// set before MapFullRow is called.
        /// </summary>
        public System.Data.DataTable Table;
        /// <summary>
        /// Builds one model from one row; it reads no shared state other than Table, so it can run
        /// once per row in any order.
        /// </summary>
        internal getTurnOver MapFullRow(DataRow row)
        {
            // Optional columns are checked on Table rather than on row.Table, so a row from a
            // table with a different schema can pass the check and then fail on lookup. Text
            // columns default to "" when absent or when the read returns null via the ?? fallback.
            // Numeric columns default to 0. Unguarded columns such as GROSSPURCH or NORIGVOLPER
            // are read straight from the row, and the DataRow indexer throws if the column is
            // missing. NINCLBROK is filled from the NORIGVOLPER column. The two pie values go
            // through Format4Number with 4 only when present, and the six brokerage split values
            // are read as Int64.
            getTurnOver sModel = new getTurnOver()
            {
                cIsincode = BLLConverter.GetString(row, "cIsincode"),
                cBsecode = BLLConverter.GetString(row, "cBsecode"),
                NseSymbol = BLLConverter.GetString(row, "NseSymbol"),
                cNseseries = BLLConverter.GetString(row, "cNseseries"),
                OOWNCODE = Table.Columns.Contains("BRANCH_CODE") ? bllBase.StringWithoutTrim(row["BRANCH_CODE"], true) ?? "" : "",
                CLIENTNAME = Table.Columns.Contains("CLIENT_NAME") ? bllBase.StringWithoutTrim(row["CLIENT_NAME"], true) ?? "" : "",
                CEXCHLEVEL = Table.Columns.Contains("EXCH_CODE") ? bllBase.String(row["EXCH_CODE"], true) ?? "" : "",
                CUCCCLIENTCATEGORY = Table.Columns.Contains("CLIENT_CATEGORY") ? bllBase.String(row["CLIENT_CATEGORY"], true) ?? "" : "",
                CCLIENTCATEGORY = Table.Columns.Contains("NSEPLIENT_CAT_CODE") ? bllBase.String(row["NSEPLIENT_CAT_CODE"], true) ?? "" : "",
                GROSSPURCH = bllBase.Double(row["GROSSPURCH"]),
                GROSSSALES = bllBase.Double(row["GROSSSALES"]),
                TOTALVOL = bllBase.Double(row["TOTALVOL"]),
                NETPSVALUE = bllBase.Double(row["NETPSVALUE"]),
                BROKERAGE = bllBase.Double(row["BROKERAGE"]),
                VOLPER = bllBase.Double(row["VOLPER"]),
                NETBROKERAGE = bllBase.Double(row["NETBROKERAGE"]),
                NETVOLPER = bllBase.Double(row["NETVOLPER"]),
                NTURNPIE = bllBase.Double(row["NTURNPIE"]),
                NGROSSBRKPIE = Table.Columns.Contains("NGROSSBRKPIE") ? Format4Number(bllBase.Double(row["NGROSSBRKPIE"]), 4) : 0,
                NNETBRKPIE = Table.Columns.Contains("NNETBRKPIE") ? Format4Number(bllBase.Double(row["NNETBRKPIE"]), 4) : 0,
                NINCLBROK = bllBase.Double(row["NORIGVOLPER"]),
                NREFUND = bllBase.Double(row["NREFUND"]),
                NCURGROSSPURCH = bllBase.Double(row["NCURGROSSPURCH"]),
                NDERGROSSPURCH = bllBase.Double(row["NDERGROSSPURCH"]),
                NCURGROSSSALES = bllBase.Double(row["NCURGROSSSALES"]),
                NDERGROSSSALES = bllBase.Double(row["NDERGROSSSALES"]),
                NCURTOTALVOL = bllBase.Double(row["NCURTOTALVOL"]),
                NDERTOTALVOL = bllBase.Double(row["NDERTOTALVOL"]),
                NCURNETPSVALUE = bllBase.Double(row["NCURNETPSVALUE"]),
                NDERNETPSVALUE = bllBase.Double(row["NDERNETPSVALUE"]),
                NCURRBROKERAGE = bllBase.Double(row["NCURRBROKERAGE"]),
                NDERBROKERAGE = bllBase.Double(row["NDERBROKERAGE"]),
                nCashbuybrokerage = Table.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(row["nCashbuybrokerage"]) : 0,
                nCashSellbrokerage = Table.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(row["nCashSellbrokerage"]) : 0,
                nFobuybrokerage = Table.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(row["nFobuybrokerage"]) : 0,
                nFoSellbrokerage = Table.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(row["nFoSellbrokerage"]) : 0,
                nTotalbuybrokerage = Table.Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(row["nTotalbuybrokerage"]) : 0,
                nTotalsellbrokerage = Table.Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(row["nTotalsellbrokerage"]) : 0,
            };
            // A new instance is returned on each call, so callers can collect results without
            // copying.
            return sModel;
        }
    }

    /// <summary>
    /// Shares the full mapper's column set, minus the four security identifiers and client name,
    /// and adds gross, net and turnover ranks, each defaulting to 0 when the column is absent.
    /// </summary>
    private sealed class BasicTurnOverMapper
    {
        /// <summary>
        /// Must reference the source table before MapBasicRow runs; each optional-column check
        /// dereferences it.
        /// </summary>
        public DataTable Table;

        /// <summary>
        /// Maps one row with the same defaulting rules as MapFullRow. A missing NGROSSBRKRANK
        /// column gives nGrossBrokrank = 0 rather than an error, but a missing TOTALVOL column
        /// throws.
        /// </summary>
        internal getTurnOver MapBasicRow(DataRow row)
        {
            // Branch code goes through StringWithoutTrim and the other three text columns through
            // String, keeping the same split as the full mapper.
            getTurnOver sModel = new getTurnOver()
            {
                OOWNCODE = Table.Columns.Contains("BRANCH_CODE") ? bllBase.StringWithoutTrim(row["BRANCH_CODE"], true) ?? "" : "",
                CEXCHLEVEL = Table.Columns.Contains("EXCH_CODE") ? bllBase.String(row["EXCH_CODE"], true) ?? "" : "",
                CUCCCLIENTCATEGORY = Table.Columns.Contains("CLIENT_CATEGORY") ? bllBase.String(row["CLIENT_CATEGORY"], true) ?? "" : "",
                CCLIENTCATEGORY = Table.Columns.Contains("NSEPLIENT_CAT_CODE") ? bllBase.String(row["NSEPLIENT_CAT_CODE"], true) ?? "" : "",
                nGrossBrokrank = Table.Columns.Contains("NGROSSBRKRANK") ? bllBase.Int64(row["NGROSSBRKRANK"]) : 0,
                nNetBrokrank = Table.Columns.Contains("NNETBRKRANK") ? bllBase.Int64(row["NNETBRKRANK"]) : 0,
                nTurnrank = Table.Columns.Contains("NTURNRANK") ? bllBase.Int64(row["NTURNRANK"]) : 0,
                GROSSPURCH = bllBase.Double(row["GROSSPURCH"]),
                GROSSSALES = bllBase.Double(row["GROSSSALES"]),
                TOTALVOL = bllBase.Double(row["TOTALVOL"]),
                NETPSVALUE = bllBase.Double(row["NETPSVALUE"]),
                BROKERAGE = bllBase.Double(row["BROKERAGE"]),
                VOLPER = bllBase.Double(row["VOLPER"]),
                NETBROKERAGE = bllBase.Double(row["NETBROKERAGE"]),
                NETVOLPER = bllBase.Double(row["NETVOLPER"]),
                NTURNPIE = bllBase.Double(row["NTURNPIE"]),
                NGROSSBRKPIE = Table.Columns.Contains("NGROSSBRKPIE") ? Format4Number(bllBase.Double(row["NGROSSBRKPIE"]), 4) : 0,
                NNETBRKPIE = Table.Columns.Contains("NNETBRKPIE") ? Format4Number(bllBase.Double(row["NNETBRKPIE"]), 4) : 0,
                NINCLBROK = bllBase.Double(row["NORIGVOLPER"]),
                NREFUND = bllBase.Double(row["NREFUND"]),
                NCURGROSSPURCH = bllBase.Double(row["NCURGROSSPURCH"]),
                NDERGROSSPURCH = bllBase.Double(row["NDERGROSSPURCH"]),
                NCURGROSSSALES = bllBase.Double(row["NCURGROSSSALES"]),
                NDERGROSSSALES = bllBase.Double(row["NDERGROSSSALES"]),
                NCURTOTALVOL = bllBase.Double(row["NCURTOTALVOL"]),
                NDERTOTALVOL = bllBase.Double(row["NDERTOTALVOL"]),
                NCURNETPSVALUE = bllBase.Double(row["NCURNETPSVALUE"]),
                NDERNETPSVALUE = bllBase.Double(row["NDERNETPSVALUE"]),
                NCURRBROKERAGE = bllBase.Double(row["NCURRBROKERAGE"]),
                NDERBROKERAGE = bllBase.Double(row["NDERBROKERAGE"]),
                nCashbuybrokerage = Table.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(row["nCashbuybrokerage"]) : 0,
                nCashSellbrokerage = Table.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(row["nCashSellbrokerage"]) : 0,
                nFobuybrokerage = Table.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(row["nFobuybrokerage"]) : 0,
                nFoSellbrokerage = Table.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(row["nFoSellbrokerage"]) : 0,
                nTotalbuybrokerage = Table.Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(row["nTotalbuybrokerage"]) : 0,
                nTotalsellbrokerage = Table.Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(row["nTotalsellbrokerage"]) : 0,
            };
            // Fields not set above keep their getTurnOver defaults, including the identifier and
            // client name fields.
            return sModel;
        }
    }

    private sealed partial class FamilywiseTurnOverScope
    {
        /// <summary>
        /// Holds the table for the familywise scope; no logic in this class reads it.
        /// </summary>
        public DataTable Table;
    }
	}
}
#endregion
