/*
 * Converts one DataRow of a cross-month result set into a new getFamilyCrossMonth report object.
 * It copies a few text columns for introducer, branch and grouping codes, one client figure, a
 * previous-year label, and nine monthly blocks of numeric columns from April through December. The
 * caller sets Table to the DataTable whose rows are being mapped and Month to the first row
 * identifier, then calls MapCrossMonthRow for each row. Each call stamps the current Month as
 * RowId and advances it, so the mapper carries running state between calls. Every read is guarded
 * by Table.Columns.Contains, so a missing column yields an empty string or zero instead of an
 * exception.
 */
using System.Data;
using Model;

namespace BLL;

public partial class BLLCrossMonth : BllDisposable
{
    private sealed partial class CrossMonthRowMapper
    {
        /// <summary>
        /// Acts as a running row counter. Each MapCrossMonthRow call copies it into RowId and then
        /// adds one. It starts at 0 unless the caller sets it. Set to 1 beforehand, three calls
        /// produce RowIds 1, 2 and 3 and leave Month at 4.
        /// </summary>
        public int Month;
        /// <summary>
        /// Holds the column set that every Contains check consults. It must be the table the mapped
        /// rows belong to, or one with the same columns. The check looks at Table, but the value is
        /// read through the row's own indexer, which throws ArgumentException if the row's table
        /// lacks a column that Table has. A null Table makes the first Contains access throw.
        /// </summary>
        public System.Data.DataTable Table;
        /// <summary>
        /// Fills the report in a fixed order: RowId first, then the identity and text fields, then
        /// the numeric month blocks. A column absent from Table leaves its field at "" for text or
        /// 0 for numbers, so each field assigned here gets a value even from a sparse result set.
        /// If any read throws, no report is returned, but Month has already advanced.
        /// </summary>
        internal getFamilyCrossMonth MapCrossMonthRow(DataRow row)
        {
            // A fresh object is created on every call, so the returned reports never share field
            // values, and the caller owns each one outright.
            getFamilyCrossMonth report = new getFamilyCrossMonth();
            // This is a post-increment, so RowId takes the value Month held before the call.
            // Because it runs before any column is read, a row whose mapping later throws still
            // uses up an id, and a retry gets the next number. The read-modify-write is not
            // atomic, so calls on one instance must not overlap across threads, or two reports can
            // share a RowId.
            report.RowId = Month++;

            // The two introducer fields go through StringWithoutTrim, while the CBRANCH, CRO, CZO
            // and CEXCHLEVEL fields below use String; all of them pass true as the second
            // argument. The trailing ?? "" turns a null helper result into an empty string, so the
            // field reads "" both when the column is absent and when the helper yields null.
            report.CINTRODUCERNAME = Table.Columns.Contains("CINTRODUCERNAME") ? bllBase.StringWithoutTrim(row["CINTRODUCERNAME"], true) ?? "" : "";
            report.CINTRODUCERCODE = Table.Columns.Contains("CINTRODUCERCODE") ? bllBase.StringWithoutTrim(row["CINTRODUCERCODE"], true) ?? "" : "";
            // Each remaining text field follows the same pattern: a Contains check on the column
            // name, bllBase.String with true, and null mapped to "". Adding a text column means
            // repeating all three parts with the matching property.
            report.CBRANCHCODE = Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) ?? "" : "";
            report.CBRANCHNAME = Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(row["CBRANCHNAME"], true) ?? "" : "";
            report.CROCODE = Table.Columns.Contains("CROCODE") ? bllBase.String(row["CROCODE"], true) ?? "" : "";
            report.CRONAME = Table.Columns.Contains("CRONAME") ? bllBase.String(row["CRONAME"], true) ?? "" : "";
            report.CZOCODE = Table.Columns.Contains("CZOCODE") ? bllBase.String(row["CZOCODE"], true) ?? "" : "";
            report.CZONAME = Table.Columns.Contains("CZONAME") ? bllBase.String(row["CZONAME"], true) ?? "" : "";
            // This is the only numeric field outside the monthly blocks. An absent column gives 0;
            // otherwise the field takes whatever bllBase.Double returns for the cell.
            report.NINTROCLIENTS = Table.Columns.Contains("NINTROCLIENTS") ? bllBase.Double(row["NINTROCLIENTS"]) : 0;
            report.CEXCHLEVEL = Table.Columns.Contains("CEXCHLEVEL") ? bllBase.String(row["CEXCHLEVEL"], true) ?? "" : "";
            // This line has three outcomes. An absent column gives "". A present column whose text
            // contains "03/" anywhere gives "Prev Year Data". Any other present value gives a
            // single space, so "X03/Y" becomes the label and "X04/Y" becomes " ". String.Contains
            // is an ordinal substring match, and the raw cell text is not kept; only the label
            // reaches the report.
            report.CPREVIOUSYEAR = Table.Columns.Contains("CPREVIOUSYEAR") ? (bllBase.String(row["CPREVIOUSYEAR"], true).Contains("03/") ? "Prev Year Data" : " ") : "";

            // The April block starts here. Column names have the form N, a three-letter month key,
            // an underscore and a suffix, and the property drops the underscores: NAPR_NORMAL_BROK
            // feeds NAPRNORMALBROK. Each of the nine blocks reads the same 26 suffixes in the same
            // order, which gives 234 monthly numeric fields. Every field is guarded on its own, so
            // a table holding only some months fills those and leaves the rest at 0.
            report.NAPRNORMALBROK = Table.Columns.Contains("NAPR_NORMAL_BROK") ? bllBase.Double(row["NAPR_NORMAL_BROK"]) : 0;
            report.NAPRNORMALTURNOVER = Table.Columns.Contains("NAPR_NORMAL_TURNOVER") ? bllBase.Double(row["NAPR_NORMAL_TURNOVER"]) : 0;
            report.NAPRNORMALREFUND = Table.Columns.Contains("NAPR_NORMAL_REFUND") ? bllBase.Double(row["NAPR_NORMAL_REFUND"]) : 0;
            // CLIENT_TRADES sits between the normal and delivery triples and goes through the same
            // Double helper as the amounts, so the report holds it as a double like every other
            // monthly figure.
            report.NAPRCLIENTTRADES = Table.Columns.Contains("NAPR_CLIENT_TRADES") ? bllBase.Double(row["NAPR_CLIENT_TRADES"]) : 0;
            report.NAPRDELIVERYBROK = Table.Columns.Contains("NAPR_DELIVERY_BROK") ? bllBase.Double(row["NAPR_DELIVERY_BROK"]) : 0;
            report.NAPRDELIVERYTURNOVER = Table.Columns.Contains("NAPR_DELIVERY_TURNOVER") ? bllBase.Double(row["NAPR_DELIVERY_TURNOVER"]) : 0;
            // The suffix here is DEL_REFUND, not DELIVERY_REFUND, although the two lines above use
            // DELIVERY_; the same holds in every month block. If the query column is renamed, or
            // this string is changed to match its neighbours without the query changing, the field
            // silently becomes 0. Contains returns false instead of throwing, so no error reveals
            // the mismatch.
            report.NAPRDELREFUND = Table.Columns.Contains("NAPR_DEL_REFUND") ? bllBase.Double(row["NAPR_DEL_REFUND"]) : 0;
            report.NAPRFUTBROK = Table.Columns.Contains("NAPR_FUT_BROK") ? bllBase.Double(row["NAPR_FUT_BROK"]) : 0;
            report.NAPRFUTTURNOVER = Table.Columns.Contains("NAPR_FUT_TURNOVER") ? bllBase.Double(row["NAPR_FUT_TURNOVER"]) : 0;
            report.NAPRFUTREFUND = Table.Columns.Contains("NAPR_FUT_REFUND") ? bllBase.Double(row["NAPR_FUT_REFUND"]) : 0;

            // The option, currency-future and currency-option triples keep the BROK, TURNOVER,
            // REFUND order used for the normal, delivery and future segments above. Keeping that
            // order in every block makes a block easy to compare line by line with April.
            report.NAPROPTBROK = Table.Columns.Contains("NAPR_OPT_BROK") ? bllBase.Double(row["NAPR_OPT_BROK"]) : 0;
            report.NAPROPTTURNOVER = Table.Columns.Contains("NAPR_OPT_TURNOVER") ? bllBase.Double(row["NAPR_OPT_TURNOVER"]) : 0;
            report.NAPROPTREFUND = Table.Columns.Contains("NAPR_OPT_REFUND") ? bllBase.Double(row["NAPR_OPT_REFUND"]) : 0;
            report.NAPRCURRFUTBROK = Table.Columns.Contains("NAPR_CURR_FUT_BROK") ? bllBase.Double(row["NAPR_CURR_FUT_BROK"]) : 0;
            report.NAPRCURRFUTTURNOVER = Table.Columns.Contains("NAPR_CURR_FUT_TURNOVER") ? bllBase.Double(row["NAPR_CURR_FUT_TURNOVER"]) : 0;
            report.NAPRCURRFUTREFUND = Table.Columns.Contains("NAPR_CURR_FUT_REFUND") ? bllBase.Double(row["NAPR_CURR_FUT_REFUND"]) : 0;
            report.NAPRCURROPTBROK = Table.Columns.Contains("NAPR_CURR_OPT_BROK") ? bllBase.Double(row["NAPR_CURR_OPT_BROK"]) : 0;
            report.NAPRCURROPTTURNOVER = Table.Columns.Contains("NAPR_CURR_OPT_TURNOVER") ? bllBase.Double(row["NAPR_CURR_OPT_TURNOVER"]) : 0;
            report.NAPRCURROPTREFUND = Table.Columns.Contains("NAPR_CURR_OPT_REFUND") ? bllBase.Double(row["NAPR_CURR_OPT_REFUND"]) : 0;
            // The gross, sub-brokerage, included amount, net brokerage and both percentage columns
            // are copied as delivered. Nothing here sums the segment figures into the gross ones
            // or derives a percentage from them, so any consistency between these fields comes
            // only from the source data.
            report.NAPRGROSSBROK = Table.Columns.Contains("NAPR_GROSS_BROK") ? bllBase.Double(row["NAPR_GROSS_BROK"]) : 0;
            report.NAPRGROSSTURNOVER = Table.Columns.Contains("NAPR_GROSS_TURNOVER") ? bllBase.Double(row["NAPR_GROSS_TURNOVER"]) : 0;
            report.NAPRSUBBROKERAGE = Table.Columns.Contains("NAPR_SUB_BROKERAGE") ? bllBase.Double(row["NAPR_SUB_BROKERAGE"]) : 0;
            report.NAPRINCLAMOUNT = Table.Columns.Contains("NAPR_INCL_AMOUNT") ? bllBase.Double(row["NAPR_INCL_AMOUNT"]) : 0;
            report.NAPRNETBROKERAGE = Table.Columns.Contains("NAPR_NET_BROKERAGE") ? bllBase.Double(row["NAPR_NET_BROKERAGE"]) : 0;
            report.NAPRPERCENTAGE = Table.Columns.Contains("NAPR_PERCENTAGE") ? bllBase.Double(row["NAPR_PERCENTAGE"]) : 0;
            report.NAPRNETPERCENTAGE = Table.Columns.Contains("NAPR_NET_PERCENTAGE") ? bllBase.Double(row["NAPR_NET_PERCENTAGE"]) : 0;

            // The May block mirrors April suffix for suffix. When a suffix is added to the report,
            // each of the nine blocks needs its own line; a block that lacks it leaves that
            // month's property unassigned by this method.
            report.NMAYNORMALBROK = Table.Columns.Contains("NMAY_NORMAL_BROK") ? bllBase.Double(row["NMAY_NORMAL_BROK"]) : 0;
            report.NMAYNORMALTURNOVER = Table.Columns.Contains("NMAY_NORMAL_TURNOVER") ? bllBase.Double(row["NMAY_NORMAL_TURNOVER"]) : 0;
            report.NMAYNORMALREFUND = Table.Columns.Contains("NMAY_NORMAL_REFUND") ? bllBase.Double(row["NMAY_NORMAL_REFUND"]) : 0;
            report.NMAYCLIENTTRADES = Table.Columns.Contains("NMAY_CLIENT_TRADES") ? bllBase.Double(row["NMAY_CLIENT_TRADES"]) : 0;
            report.NMAYDELIVERYBROK = Table.Columns.Contains("NMAY_DELIVERY_BROK") ? bllBase.Double(row["NMAY_DELIVERY_BROK"]) : 0;
            report.NMAYDELIVERYTURNOVER = Table.Columns.Contains("NMAY_DELIVERY_TURNOVER") ? bllBase.Double(row["NMAY_DELIVERY_TURNOVER"]) : 0;
            report.NMAYDELREFUND = Table.Columns.Contains("NMAY_DEL_REFUND") ? bllBase.Double(row["NMAY_DEL_REFUND"]) : 0;
            report.NMAYFUTBROK = Table.Columns.Contains("NMAY_FUT_BROK") ? bllBase.Double(row["NMAY_FUT_BROK"]) : 0;
            report.NMAYFUTTURNOVER = Table.Columns.Contains("NMAY_FUT_TURNOVER") ? bllBase.Double(row["NMAY_FUT_TURNOVER"]) : 0;
            report.NMAYFUTREFUND = Table.Columns.Contains("NMAY_FUT_REFUND") ? bllBase.Double(row["NMAY_FUT_REFUND"]) : 0;

            report.NMAYOPTBROK = Table.Columns.Contains("NMAY_OPT_BROK") ? bllBase.Double(row["NMAY_OPT_BROK"]) : 0;
            report.NMAYOPTTURNOVER = Table.Columns.Contains("NMAY_OPT_TURNOVER") ? bllBase.Double(row["NMAY_OPT_TURNOVER"]) : 0;
            report.NMAYOPTREFUND = Table.Columns.Contains("NMAY_OPT_REFUND") ? bllBase.Double(row["NMAY_OPT_REFUND"]) : 0;
            report.NMAYCURRFUTBROK = Table.Columns.Contains("NMAY_CURR_FUT_BROK") ? bllBase.Double(row["NMAY_CURR_FUT_BROK"]) : 0;
            report.NMAYCURRFUTTURNOVER = Table.Columns.Contains("NMAY_CURR_FUT_TURNOVER") ? bllBase.Double(row["NMAY_CURR_FUT_TURNOVER"]) : 0;
            report.NMAYCURRFUTREFUND = Table.Columns.Contains("NMAY_CURR_FUT_REFUND") ? bllBase.Double(row["NMAY_CURR_FUT_REFUND"]) : 0;
            report.NMAYCURROPTBROK = Table.Columns.Contains("NMAY_CURR_OPT_BROK") ? bllBase.Double(row["NMAY_CURR_OPT_BROK"]) : 0;
            report.NMAYCURROPTTURNOVER = Table.Columns.Contains("NMAY_CURR_OPT_TURNOVER") ? bllBase.Double(row["NMAY_CURR_OPT_TURNOVER"]) : 0;
            report.NMAYCURROPTREFUND = Table.Columns.Contains("NMAY_CURR_OPT_REFUND") ? bllBase.Double(row["NMAY_CURR_OPT_REFUND"]) : 0;
            report.NMAYGROSSBROK = Table.Columns.Contains("NMAY_GROSS_BROK") ? bllBase.Double(row["NMAY_GROSS_BROK"]) : 0;
            report.NMAYGROSSTURNOVER = Table.Columns.Contains("NMAY_GROSS_TURNOVER") ? bllBase.Double(row["NMAY_GROSS_TURNOVER"]) : 0;
            report.NMAYSUBBROKERAGE = Table.Columns.Contains("NMAY_SUB_BROKERAGE") ? bllBase.Double(row["NMAY_SUB_BROKERAGE"]) : 0;
            report.NMAYINCLAMOUNT = Table.Columns.Contains("NMAY_INCL_AMOUNT") ? bllBase.Double(row["NMAY_INCL_AMOUNT"]) : 0;
            report.NMAYNETBROKERAGE = Table.Columns.Contains("NMAY_NET_BROKERAGE") ? bllBase.Double(row["NMAY_NET_BROKERAGE"]) : 0;
            report.NMAYPERCENTAGE = Table.Columns.Contains("NMAY_PERCENTAGE") ? bllBase.Double(row["NMAY_PERCENTAGE"]) : 0;
            report.NMAYNETPERCENTAGE = Table.Columns.Contains("NMAY_NET_PERCENTAGE") ? bllBase.Double(row["NMAY_NET_PERCENTAGE"]) : 0;

            // The June block works like the others. The Contains lookup repeats for every field of
            // every row, but because Table stays the same between calls, all rows mapped with one
            // Table get the same present-or-absent outcome for each column.
            report.NJUNNORMALBROK = Table.Columns.Contains("NJUN_NORMAL_BROK") ? bllBase.Double(row["NJUN_NORMAL_BROK"]) : 0;
            report.NJUNNORMALTURNOVER = Table.Columns.Contains("NJUN_NORMAL_TURNOVER") ? bllBase.Double(row["NJUN_NORMAL_TURNOVER"]) : 0;
            report.NJUNNORMALREFUND = Table.Columns.Contains("NJUN_NORMAL_REFUND") ? bllBase.Double(row["NJUN_NORMAL_REFUND"]) : 0;
            report.NJUNCLIENTTRADES = Table.Columns.Contains("NJUN_CLIENT_TRADES") ? bllBase.Double(row["NJUN_CLIENT_TRADES"]) : 0;
            report.NJUNDELIVERYBROK = Table.Columns.Contains("NJUN_DELIVERY_BROK") ? bllBase.Double(row["NJUN_DELIVERY_BROK"]) : 0;
            report.NJUNDELIVERYTURNOVER = Table.Columns.Contains("NJUN_DELIVERY_TURNOVER") ? bllBase.Double(row["NJUN_DELIVERY_TURNOVER"]) : 0;
            report.NJUNDELREFUND = Table.Columns.Contains("NJUN_DEL_REFUND") ? bllBase.Double(row["NJUN_DEL_REFUND"]) : 0;
            report.NJUNFUTBROK = Table.Columns.Contains("NJUN_FUT_BROK") ? bllBase.Double(row["NJUN_FUT_BROK"]) : 0;
            report.NJUNFUTTURNOVER = Table.Columns.Contains("NJUN_FUT_TURNOVER") ? bllBase.Double(row["NJUN_FUT_TURNOVER"]) : 0;
            report.NJUNFUTREFUND = Table.Columns.Contains("NJUN_FUT_REFUND") ? bllBase.Double(row["NJUN_FUT_REFUND"]) : 0;

            report.NJUNOPTBROK = Table.Columns.Contains("NJUN_OPT_BROK") ? bllBase.Double(row["NJUN_OPT_BROK"]) : 0;
            report.NJUNOPTTURNOVER = Table.Columns.Contains("NJUN_OPT_TURNOVER") ? bllBase.Double(row["NJUN_OPT_TURNOVER"]) : 0;
            report.NJUNOPTREFUND = Table.Columns.Contains("NJUN_OPT_REFUND") ? bllBase.Double(row["NJUN_OPT_REFUND"]) : 0;
            report.NJUNCURRFUTBROK = Table.Columns.Contains("NJUN_CURR_FUT_BROK") ? bllBase.Double(row["NJUN_CURR_FUT_BROK"]) : 0;
            report.NJUNCURRFUTTURNOVER = Table.Columns.Contains("NJUN_CURR_FUT_TURNOVER") ? bllBase.Double(row["NJUN_CURR_FUT_TURNOVER"]) : 0;
            report.NJUNCURRFUTREFUND = Table.Columns.Contains("NJUN_CURR_FUT_REFUND") ? bllBase.Double(row["NJUN_CURR_FUT_REFUND"]) : 0;
            report.NJUNCURROPTBROK = Table.Columns.Contains("NJUN_CURR_OPT_BROK") ? bllBase.Double(row["NJUN_CURR_OPT_BROK"]) : 0;
            report.NJUNCURROPTTURNOVER = Table.Columns.Contains("NJUN_CURR_OPT_TURNOVER") ? bllBase.Double(row["NJUN_CURR_OPT_TURNOVER"]) : 0;
            report.NJUNCURROPTREFUND = Table.Columns.Contains("NJUN_CURR_OPT_REFUND") ? bllBase.Double(row["NJUN_CURR_OPT_REFUND"]) : 0;
            report.NJUNGROSSBROK = Table.Columns.Contains("NJUN_GROSS_BROK") ? bllBase.Double(row["NJUN_GROSS_BROK"]) : 0;
            report.NJUNGROSSTURNOVER = Table.Columns.Contains("NJUN_GROSS_TURNOVER") ? bllBase.Double(row["NJUN_GROSS_TURNOVER"]) : 0;
            report.NJUNSUBBROKERAGE = Table.Columns.Contains("NJUN_SUB_BROKERAGE") ? bllBase.Double(row["NJUN_SUB_BROKERAGE"]) : 0;
            report.NJUNINCLAMOUNT = Table.Columns.Contains("NJUN_INCL_AMOUNT") ? bllBase.Double(row["NJUN_INCL_AMOUNT"]) : 0;
            report.NJUNNETBROKERAGE = Table.Columns.Contains("NJUN_NET_BROKERAGE") ? bllBase.Double(row["NJUN_NET_BROKERAGE"]) : 0;
            report.NJUNPERCENTAGE = Table.Columns.Contains("NJUN_PERCENTAGE") ? bllBase.Double(row["NJUN_PERCENTAGE"]) : 0;
            report.NJUNNETPERCENTAGE = Table.Columns.Contains("NJUN_NET_PERCENTAGE") ? bllBase.Double(row["NJUN_NET_PERCENTAGE"]) : 0;

            // For the July block, suppose Table has NJUL_GROSS_BROK holding 1500 but no
            // NJUL_GROSS_TURNOVER column. NJULGROSSBROK then gets bllBase.Double of that cell and
            // NJULGROSSTURNOVER gets 0. A zero in the report therefore cannot tell an absent
            // column from a stored zero.
            report.NJULNORMALBROK = Table.Columns.Contains("NJUL_NORMAL_BROK") ? bllBase.Double(row["NJUL_NORMAL_BROK"]) : 0;
            report.NJULNORMALTURNOVER = Table.Columns.Contains("NJUL_NORMAL_TURNOVER") ? bllBase.Double(row["NJUL_NORMAL_TURNOVER"]) : 0;
            report.NJULNORMALREFUND = Table.Columns.Contains("NJUL_NORMAL_REFUND") ? bllBase.Double(row["NJUL_NORMAL_REFUND"]) : 0;
            report.NJULCLIENTTRADES = Table.Columns.Contains("NJUL_CLIENT_TRADES") ? bllBase.Double(row["NJUL_CLIENT_TRADES"]) : 0;
            report.NJULDELIVERYBROK = Table.Columns.Contains("NJUL_DELIVERY_BROK") ? bllBase.Double(row["NJUL_DELIVERY_BROK"]) : 0;
            report.NJULDELIVERYTURNOVER = Table.Columns.Contains("NJUL_DELIVERY_TURNOVER") ? bllBase.Double(row["NJUL_DELIVERY_TURNOVER"]) : 0;
            report.NJULDELREFUND = Table.Columns.Contains("NJUL_DEL_REFUND") ? bllBase.Double(row["NJUL_DEL_REFUND"]) : 0;
            report.NJULFUTBROK = Table.Columns.Contains("NJUL_FUT_BROK") ? bllBase.Double(row["NJUL_FUT_BROK"]) : 0;
            report.NJULFUTTURNOVER = Table.Columns.Contains("NJUL_FUT_TURNOVER") ? bllBase.Double(row["NJUL_FUT_TURNOVER"]) : 0;
            report.NJULFUTREFUND = Table.Columns.Contains("NJUL_FUT_REFUND") ? bllBase.Double(row["NJUL_FUT_REFUND"]) : 0;

            report.NJULOPTBROK = Table.Columns.Contains("NJUL_OPT_BROK") ? bllBase.Double(row["NJUL_OPT_BROK"]) : 0;
            report.NJULOPTTURNOVER = Table.Columns.Contains("NJUL_OPT_TURNOVER") ? bllBase.Double(row["NJUL_OPT_TURNOVER"]) : 0;
            report.NJULOPTREFUND = Table.Columns.Contains("NJUL_OPT_REFUND") ? bllBase.Double(row["NJUL_OPT_REFUND"]) : 0;
            report.NJULCURRFUTBROK = Table.Columns.Contains("NJUL_CURR_FUT_BROK") ? bllBase.Double(row["NJUL_CURR_FUT_BROK"]) : 0;
            report.NJULCURRFUTTURNOVER = Table.Columns.Contains("NJUL_CURR_FUT_TURNOVER") ? bllBase.Double(row["NJUL_CURR_FUT_TURNOVER"]) : 0;
            report.NJULCURRFUTREFUND = Table.Columns.Contains("NJUL_CURR_FUT_REFUND") ? bllBase.Double(row["NJUL_CURR_FUT_REFUND"]) : 0;
            report.NJULCURROPTBROK = Table.Columns.Contains("NJUL_CURR_OPT_BROK") ? bllBase.Double(row["NJUL_CURR_OPT_BROK"]) : 0;
            report.NJULCURROPTTURNOVER = Table.Columns.Contains("NJUL_CURR_OPT_TURNOVER") ? bllBase.Double(row["NJUL_CURR_OPT_TURNOVER"]) : 0;
            report.NJULCURROPTREFUND = Table.Columns.Contains("NJUL_CURR_OPT_REFUND") ? bllBase.Double(row["NJUL_CURR_OPT_REFUND"]) : 0;
            report.NJULGROSSBROK = Table.Columns.Contains("NJUL_GROSS_BROK") ? bllBase.Double(row["NJUL_GROSS_BROK"]) : 0;
            report.NJULGROSSTURNOVER = Table.Columns.Contains("NJUL_GROSS_TURNOVER") ? bllBase.Double(row["NJUL_GROSS_TURNOVER"]) : 0;
            report.NJULSUBBROKERAGE = Table.Columns.Contains("NJUL_SUB_BROKERAGE") ? bllBase.Double(row["NJUL_SUB_BROKERAGE"]) : 0;
            report.NJULINCLAMOUNT = Table.Columns.Contains("NJUL_INCL_AMOUNT") ? bllBase.Double(row["NJUL_INCL_AMOUNT"]) : 0;
            report.NJULNETBROKERAGE = Table.Columns.Contains("NJUL_NET_BROKERAGE") ? bllBase.Double(row["NJUL_NET_BROKERAGE"]) : 0;
            report.NJULPERCENTAGE = Table.Columns.Contains("NJUL_PERCENTAGE") ? bllBase.Double(row["NJUL_PERCENTAGE"]) : 0;
            report.NJULNETPERCENTAGE = Table.Columns.Contains("NJUL_NET_PERCENTAGE") ? bllBase.Double(row["NJUL_NET_PERCENTAGE"]) : 0;

            // For the August block, Contains only proves that the column exists in Table. A null
            // cell still reaches bllBase.Double, so how a database null becomes a number is
            // settled in that helper, not here.
            report.NAUGNORMALBROK = Table.Columns.Contains("NAUG_NORMAL_BROK") ? bllBase.Double(row["NAUG_NORMAL_BROK"]) : 0;
            report.NAUGNORMALTURNOVER = Table.Columns.Contains("NAUG_NORMAL_TURNOVER") ? bllBase.Double(row["NAUG_NORMAL_TURNOVER"]) : 0;
            report.NAUGNORMALREFUND = Table.Columns.Contains("NAUG_NORMAL_REFUND") ? bllBase.Double(row["NAUG_NORMAL_REFUND"]) : 0;
            report.NAUGCLIENTTRADES = Table.Columns.Contains("NAUG_CLIENT_TRADES") ? bllBase.Double(row["NAUG_CLIENT_TRADES"]) : 0;
            report.NAUGDELIVERYBROK = Table.Columns.Contains("NAUG_DELIVERY_BROK") ? bllBase.Double(row["NAUG_DELIVERY_BROK"]) : 0;
            report.NAUGDELIVERYTURNOVER = Table.Columns.Contains("NAUG_DELIVERY_TURNOVER") ? bllBase.Double(row["NAUG_DELIVERY_TURNOVER"]) : 0;
            report.NAUGDELREFUND = Table.Columns.Contains("NAUG_DEL_REFUND") ? bllBase.Double(row["NAUG_DEL_REFUND"]) : 0;
            report.NAUGFUTBROK = Table.Columns.Contains("NAUG_FUT_BROK") ? bllBase.Double(row["NAUG_FUT_BROK"]) : 0;
            report.NAUGFUTTURNOVER = Table.Columns.Contains("NAUG_FUT_TURNOVER") ? bllBase.Double(row["NAUG_FUT_TURNOVER"]) : 0;
            report.NAUGFUTREFUND = Table.Columns.Contains("NAUG_FUT_REFUND") ? bllBase.Double(row["NAUG_FUT_REFUND"]) : 0;

            report.NAUGOPTBROK = Table.Columns.Contains("NAUG_OPT_BROK") ? bllBase.Double(row["NAUG_OPT_BROK"]) : 0;
            report.NAUGOPTTURNOVER = Table.Columns.Contains("NAUG_OPT_TURNOVER") ? bllBase.Double(row["NAUG_OPT_TURNOVER"]) : 0;
            report.NAUGOPTREFUND = Table.Columns.Contains("NAUG_OPT_REFUND") ? bllBase.Double(row["NAUG_OPT_REFUND"]) : 0;
            report.NAUGCURRFUTBROK = Table.Columns.Contains("NAUG_CURR_FUT_BROK") ? bllBase.Double(row["NAUG_CURR_FUT_BROK"]) : 0;
            report.NAUGCURRFUTTURNOVER = Table.Columns.Contains("NAUG_CURR_FUT_TURNOVER") ? bllBase.Double(row["NAUG_CURR_FUT_TURNOVER"]) : 0;
            report.NAUGCURRFUTREFUND = Table.Columns.Contains("NAUG_CURR_FUT_REFUND") ? bllBase.Double(row["NAUG_CURR_FUT_REFUND"]) : 0;
            report.NAUGCURROPTBROK = Table.Columns.Contains("NAUG_CURR_OPT_BROK") ? bllBase.Double(row["NAUG_CURR_OPT_BROK"]) : 0;
            report.NAUGCURROPTTURNOVER = Table.Columns.Contains("NAUG_CURR_OPT_TURNOVER") ? bllBase.Double(row["NAUG_CURR_OPT_TURNOVER"]) : 0;
            report.NAUGCURROPTREFUND = Table.Columns.Contains("NAUG_CURR_OPT_REFUND") ? bllBase.Double(row["NAUG_CURR_OPT_REFUND"]) : 0;
            report.NAUGGROSSBROK = Table.Columns.Contains("NAUG_GROSS_BROK") ? bllBase.Double(row["NAUG_GROSS_BROK"]) : 0;
            report.NAUGGROSSTURNOVER = Table.Columns.Contains("NAUG_GROSS_TURNOVER") ? bllBase.Double(row["NAUG_GROSS_TURNOVER"]) : 0;
            report.NAUGSUBBROKERAGE = Table.Columns.Contains("NAUG_SUB_BROKERAGE") ? bllBase.Double(row["NAUG_SUB_BROKERAGE"]) : 0;
            report.NAUGINCLAMOUNT = Table.Columns.Contains("NAUG_INCL_AMOUNT") ? bllBase.Double(row["NAUG_INCL_AMOUNT"]) : 0;
            report.NAUGNETBROKERAGE = Table.Columns.Contains("NAUG_NET_BROKERAGE") ? bllBase.Double(row["NAUG_NET_BROKERAGE"]) : 0;
            report.NAUGPERCENTAGE = Table.Columns.Contains("NAUG_PERCENTAGE") ? bllBase.Double(row["NAUG_PERCENTAGE"]) : 0;
            report.NAUGNETPERCENTAGE = Table.Columns.Contains("NAUG_NET_PERCENTAGE") ? bllBase.Double(row["NAUG_NET_PERCENTAGE"]) : 0;

            // The September block, like the others, is independent of the other blocks; no field's
            // value depends on another. Only the RowId assignment at the top depends on order, so
            // the blocks could be reordered without changing the result.
            report.NSEPNORMALBROK = Table.Columns.Contains("NSEP_NORMAL_BROK") ? bllBase.Double(row["NSEP_NORMAL_BROK"]) : 0;
            report.NSEPNORMALTURNOVER = Table.Columns.Contains("NSEP_NORMAL_TURNOVER") ? bllBase.Double(row["NSEP_NORMAL_TURNOVER"]) : 0;
            report.NSEPNORMALREFUND = Table.Columns.Contains("NSEP_NORMAL_REFUND") ? bllBase.Double(row["NSEP_NORMAL_REFUND"]) : 0;
            report.NSEPCLIENTTRADES = Table.Columns.Contains("NSEP_CLIENT_TRADES") ? bllBase.Double(row["NSEP_CLIENT_TRADES"]) : 0;
            report.NSEPDELIVERYBROK = Table.Columns.Contains("NSEP_DELIVERY_BROK") ? bllBase.Double(row["NSEP_DELIVERY_BROK"]) : 0;
            report.NSEPDELIVERYTURNOVER = Table.Columns.Contains("NSEP_DELIVERY_TURNOVER") ? bllBase.Double(row["NSEP_DELIVERY_TURNOVER"]) : 0;
            report.NSEPDELREFUND = Table.Columns.Contains("NSEP_DEL_REFUND") ? bllBase.Double(row["NSEP_DEL_REFUND"]) : 0;
            report.NSEPFUTBROK = Table.Columns.Contains("NSEP_FUT_BROK") ? bllBase.Double(row["NSEP_FUT_BROK"]) : 0;
            report.NSEPFUTTURNOVER = Table.Columns.Contains("NSEP_FUT_TURNOVER") ? bllBase.Double(row["NSEP_FUT_TURNOVER"]) : 0;
            report.NSEPFUTREFUND = Table.Columns.Contains("NSEP_FUT_REFUND") ? bllBase.Double(row["NSEP_FUT_REFUND"]) : 0;

            report.NSEPOPTBROK = Table.Columns.Contains("NSEP_OPT_BROK") ? bllBase.Double(row["NSEP_OPT_BROK"]) : 0;
            report.NSEPOPTTURNOVER = Table.Columns.Contains("NSEP_OPT_TURNOVER") ? bllBase.Double(row["NSEP_OPT_TURNOVER"]) : 0;
            report.NSEPOPTREFUND = Table.Columns.Contains("NSEP_OPT_REFUND") ? bllBase.Double(row["NSEP_OPT_REFUND"]) : 0;
            report.NSEPCURRFUTBROK = Table.Columns.Contains("NSEP_CURR_FUT_BROK") ? bllBase.Double(row["NSEP_CURR_FUT_BROK"]) : 0;
            report.NSEPCURRFUTTURNOVER = Table.Columns.Contains("NSEP_CURR_FUT_TURNOVER") ? bllBase.Double(row["NSEP_CURR_FUT_TURNOVER"]) : 0;
            report.NSEPCURRFUTREFUND = Table.Columns.Contains("NSEP_CURR_FUT_REFUND") ? bllBase.Double(row["NSEP_CURR_FUT_REFUND"]) : 0;
            report.NSEPCURROPTBROK = Table.Columns.Contains("NSEP_CURR_OPT_BROK") ? bllBase.Double(row["NSEP_CURR_OPT_BROK"]) : 0;
            report.NSEPCURROPTTURNOVER = Table.Columns.Contains("NSEP_CURR_OPT_TURNOVER") ? bllBase.Double(row["NSEP_CURR_OPT_TURNOVER"]) : 0;
            report.NSEPCURROPTREFUND = Table.Columns.Contains("NSEP_CURR_OPT_REFUND") ? bllBase.Double(row["NSEP_CURR_OPT_REFUND"]) : 0;
            report.NSEPGROSSBROK = Table.Columns.Contains("NSEP_GROSS_BROK") ? bllBase.Double(row["NSEP_GROSS_BROK"]) : 0;
            report.NSEPGROSSTURNOVER = Table.Columns.Contains("NSEP_GROSS_TURNOVER") ? bllBase.Double(row["NSEP_GROSS_TURNOVER"]) : 0;
            report.NSEPSUBBROKERAGE = Table.Columns.Contains("NSEP_SUB_BROKERAGE") ? bllBase.Double(row["NSEP_SUB_BROKERAGE"]) : 0;
            report.NSEPINCLAMOUNT = Table.Columns.Contains("NSEP_INCL_AMOUNT") ? bllBase.Double(row["NSEP_INCL_AMOUNT"]) : 0;
            report.NSEPNETBROKERAGE = Table.Columns.Contains("NSEP_NET_BROKERAGE") ? bllBase.Double(row["NSEP_NET_BROKERAGE"]) : 0;
            report.NSEPPERCENTAGE = Table.Columns.Contains("NSEP_PERCENTAGE") ? bllBase.Double(row["NSEP_PERCENTAGE"]) : 0;
            report.NSEPNETPERCENTAGE = Table.Columns.Contains("NSEP_NET_PERCENTAGE") ? bllBase.Double(row["NSEP_NET_PERCENTAGE"]) : 0;

            // In the October block, both the column strings and the property names carry NOCT.
            // When a block is copied to make a new one, both must change; changing only the
            // strings would overwrite the previous month's properties with this month's values.
            report.NOCTNORMALBROK = Table.Columns.Contains("NOCT_NORMAL_BROK") ? bllBase.Double(row["NOCT_NORMAL_BROK"]) : 0;
            report.NOCTNORMALTURNOVER = Table.Columns.Contains("NOCT_NORMAL_TURNOVER") ? bllBase.Double(row["NOCT_NORMAL_TURNOVER"]) : 0;
            report.NOCTNORMALREFUND = Table.Columns.Contains("NOCT_NORMAL_REFUND") ? bllBase.Double(row["NOCT_NORMAL_REFUND"]) : 0;
            report.NOCTCLIENTTRADES = Table.Columns.Contains("NOCT_CLIENT_TRADES") ? bllBase.Double(row["NOCT_CLIENT_TRADES"]) : 0;
            report.NOCTDELIVERYBROK = Table.Columns.Contains("NOCT_DELIVERY_BROK") ? bllBase.Double(row["NOCT_DELIVERY_BROK"]) : 0;
            report.NOCTDELIVERYTURNOVER = Table.Columns.Contains("NOCT_DELIVERY_TURNOVER") ? bllBase.Double(row["NOCT_DELIVERY_TURNOVER"]) : 0;
            report.NOCTDELREFUND = Table.Columns.Contains("NOCT_DEL_REFUND") ? bllBase.Double(row["NOCT_DEL_REFUND"]) : 0;
            report.NOCTFUTBROK = Table.Columns.Contains("NOCT_FUT_BROK") ? bllBase.Double(row["NOCT_FUT_BROK"]) : 0;
            report.NOCTFUTTURNOVER = Table.Columns.Contains("NOCT_FUT_TURNOVER") ? bllBase.Double(row["NOCT_FUT_TURNOVER"]) : 0;
            report.NOCTFUTREFUND = Table.Columns.Contains("NOCT_FUT_REFUND") ? bllBase.Double(row["NOCT_FUT_REFUND"]) : 0;

            report.NOCTOPTBROK = Table.Columns.Contains("NOCT_OPT_BROK") ? bllBase.Double(row["NOCT_OPT_BROK"]) : 0;
            report.NOCTOPTTURNOVER = Table.Columns.Contains("NOCT_OPT_TURNOVER") ? bllBase.Double(row["NOCT_OPT_TURNOVER"]) : 0;
            report.NOCTOPTREFUND = Table.Columns.Contains("NOCT_OPT_REFUND") ? bllBase.Double(row["NOCT_OPT_REFUND"]) : 0;
            report.NOCTCURRFUTBROK = Table.Columns.Contains("NOCT_CURR_FUT_BROK") ? bllBase.Double(row["NOCT_CURR_FUT_BROK"]) : 0;
            report.NOCTCURRFUTTURNOVER = Table.Columns.Contains("NOCT_CURR_FUT_TURNOVER") ? bllBase.Double(row["NOCT_CURR_FUT_TURNOVER"]) : 0;
            report.NOCTCURRFUTREFUND = Table.Columns.Contains("NOCT_CURR_FUT_REFUND") ? bllBase.Double(row["NOCT_CURR_FUT_REFUND"]) : 0;
            report.NOCTCURROPTBROK = Table.Columns.Contains("NOCT_CURR_OPT_BROK") ? bllBase.Double(row["NOCT_CURR_OPT_BROK"]) : 0;
            report.NOCTCURROPTTURNOVER = Table.Columns.Contains("NOCT_CURR_OPT_TURNOVER") ? bllBase.Double(row["NOCT_CURR_OPT_TURNOVER"]) : 0;
            report.NOCTCURROPTREFUND = Table.Columns.Contains("NOCT_CURR_OPT_REFUND") ? bllBase.Double(row["NOCT_CURR_OPT_REFUND"]) : 0;
            report.NOCTGROSSBROK = Table.Columns.Contains("NOCT_GROSS_BROK") ? bllBase.Double(row["NOCT_GROSS_BROK"]) : 0;
            report.NOCTGROSSTURNOVER = Table.Columns.Contains("NOCT_GROSS_TURNOVER") ? bllBase.Double(row["NOCT_GROSS_TURNOVER"]) : 0;
            report.NOCTSUBBROKERAGE = Table.Columns.Contains("NOCT_SUB_BROKERAGE") ? bllBase.Double(row["NOCT_SUB_BROKERAGE"]) : 0;
            report.NOCTINCLAMOUNT = Table.Columns.Contains("NOCT_INCL_AMOUNT") ? bllBase.Double(row["NOCT_INCL_AMOUNT"]) : 0;
            report.NOCTNETBROKERAGE = Table.Columns.Contains("NOCT_NET_BROKERAGE") ? bllBase.Double(row["NOCT_NET_BROKERAGE"]) : 0;
            report.NOCTPERCENTAGE = Table.Columns.Contains("NOCT_PERCENTAGE") ? bllBase.Double(row["NOCT_PERCENTAGE"]) : 0;
            report.NOCTNETPERCENTAGE = Table.Columns.Contains("NOCT_NET_PERCENTAGE") ? bllBase.Double(row["NOCT_NET_PERCENTAGE"]) : 0;

            // In the November block, as everywhere, each column name appears twice, once in
            // Contains and once in the indexer, and both must be edited together. If only the
            // indexer string changes, Contains can succeed on the old name while the indexer
            // throws ArgumentException for the new one.
            report.NNOVNORMALBROK = Table.Columns.Contains("NNOV_NORMAL_BROK") ? bllBase.Double(row["NNOV_NORMAL_BROK"]) : 0;
            report.NNOVNORMALTURNOVER = Table.Columns.Contains("NNOV_NORMAL_TURNOVER") ? bllBase.Double(row["NNOV_NORMAL_TURNOVER"]) : 0;
            report.NNOVNORMALREFUND = Table.Columns.Contains("NNOV_NORMAL_REFUND") ? bllBase.Double(row["NNOV_NORMAL_REFUND"]) : 0;
            report.NNOVCLIENTTRADES = Table.Columns.Contains("NNOV_CLIENT_TRADES") ? bllBase.Double(row["NNOV_CLIENT_TRADES"]) : 0;
            report.NNOVDELIVERYBROK = Table.Columns.Contains("NNOV_DELIVERY_BROK") ? bllBase.Double(row["NNOV_DELIVERY_BROK"]) : 0;
            report.NNOVDELIVERYTURNOVER = Table.Columns.Contains("NNOV_DELIVERY_TURNOVER") ? bllBase.Double(row["NNOV_DELIVERY_TURNOVER"]) : 0;
            report.NNOVDELREFUND = Table.Columns.Contains("NNOV_DEL_REFUND") ? bllBase.Double(row["NNOV_DEL_REFUND"]) : 0;
            report.NNOVFUTBROK = Table.Columns.Contains("NNOV_FUT_BROK") ? bllBase.Double(row["NNOV_FUT_BROK"]) : 0;
            report.NNOVFUTTURNOVER = Table.Columns.Contains("NNOV_FUT_TURNOVER") ? bllBase.Double(row["NNOV_FUT_TURNOVER"]) : 0;
            report.NNOVFUTREFUND = Table.Columns.Contains("NNOV_FUT_REFUND") ? bllBase.Double(row["NNOV_FUT_REFUND"]) : 0;

            report.NNOVOPTBROK = Table.Columns.Contains("NNOV_OPT_BROK") ? bllBase.Double(row["NNOV_OPT_BROK"]) : 0;
            report.NNOVOPTTURNOVER = Table.Columns.Contains("NNOV_OPT_TURNOVER") ? bllBase.Double(row["NNOV_OPT_TURNOVER"]) : 0;
            report.NNOVOPTREFUND = Table.Columns.Contains("NNOV_OPT_REFUND") ? bllBase.Double(row["NNOV_OPT_REFUND"]) : 0;
            report.NNOVCURRFUTBROK = Table.Columns.Contains("NNOV_CURR_FUT_BROK") ? bllBase.Double(row["NNOV_CURR_FUT_BROK"]) : 0;
            report.NNOVCURRFUTTURNOVER = Table.Columns.Contains("NNOV_CURR_FUT_TURNOVER") ? bllBase.Double(row["NNOV_CURR_FUT_TURNOVER"]) : 0;
            report.NNOVCURRFUTREFUND = Table.Columns.Contains("NNOV_CURR_FUT_REFUND") ? bllBase.Double(row["NNOV_CURR_FUT_REFUND"]) : 0;
            report.NNOVCURROPTBROK = Table.Columns.Contains("NNOV_CURR_OPT_BROK") ? bllBase.Double(row["NNOV_CURR_OPT_BROK"]) : 0;
            report.NNOVCURROPTTURNOVER = Table.Columns.Contains("NNOV_CURR_OPT_TURNOVER") ? bllBase.Double(row["NNOV_CURR_OPT_TURNOVER"]) : 0;
            report.NNOVCURROPTREFUND = Table.Columns.Contains("NNOV_CURR_OPT_REFUND") ? bllBase.Double(row["NNOV_CURR_OPT_REFUND"]) : 0;
            report.NNOVGROSSBROK = Table.Columns.Contains("NNOV_GROSS_BROK") ? bllBase.Double(row["NNOV_GROSS_BROK"]) : 0;
            report.NNOVGROSSTURNOVER = Table.Columns.Contains("NNOV_GROSS_TURNOVER") ? bllBase.Double(row["NNOV_GROSS_TURNOVER"]) : 0;
            report.NNOVSUBBROKERAGE = Table.Columns.Contains("NNOV_SUB_BROKERAGE") ? bllBase.Double(row["NNOV_SUB_BROKERAGE"]) : 0;
            report.NNOVINCLAMOUNT = Table.Columns.Contains("NNOV_INCL_AMOUNT") ? bllBase.Double(row["NNOV_INCL_AMOUNT"]) : 0;
            report.NNOVNETBROKERAGE = Table.Columns.Contains("NNOV_NET_BROKERAGE") ? bllBase.Double(row["NNOV_NET_BROKERAGE"]) : 0;
            report.NNOVPERCENTAGE = Table.Columns.Contains("NNOV_PERCENTAGE") ? bllBase.Double(row["NNOV_PERCENTAGE"]) : 0;
            report.NNOVNETPERCENTAGE = Table.Columns.Contains("NNOV_NET_PERCENTAGE") ? bllBase.Double(row["NNOV_NET_PERCENTAGE"]) : 0;

            // December is the last block. Any other columns present in Table, such as ones for
            // months not listed here, are never read by this method and have no effect on the
            // report.
            report.NDECNORMALBROK = Table.Columns.Contains("NDEC_NORMAL_BROK") ? bllBase.Double(row["NDEC_NORMAL_BROK"]) : 0;
            report.NDECNORMALTURNOVER = Table.Columns.Contains("NDEC_NORMAL_TURNOVER") ? bllBase.Double(row["NDEC_NORMAL_TURNOVER"]) : 0;
            report.NDECNORMALREFUND = Table.Columns.Contains("NDEC_NORMAL_REFUND") ? bllBase.Double(row["NDEC_NORMAL_REFUND"]) : 0;
            report.NDECCLIENTTRADES = Table.Columns.Contains("NDEC_CLIENT_TRADES") ? bllBase.Double(row["NDEC_CLIENT_TRADES"]) : 0;
            report.NDECDELIVERYBROK = Table.Columns.Contains("NDEC_DELIVERY_BROK") ? bllBase.Double(row["NDEC_DELIVERY_BROK"]) : 0;
            report.NDECDELIVERYTURNOVER = Table.Columns.Contains("NDEC_DELIVERY_TURNOVER") ? bllBase.Double(row["NDEC_DELIVERY_TURNOVER"]) : 0;
            report.NDECDELREFUND = Table.Columns.Contains("NDEC_DEL_REFUND") ? bllBase.Double(row["NDEC_DEL_REFUND"]) : 0;
            report.NDECFUTBROK = Table.Columns.Contains("NDEC_FUT_BROK") ? bllBase.Double(row["NDEC_FUT_BROK"]) : 0;
            report.NDECFUTTURNOVER = Table.Columns.Contains("NDEC_FUT_TURNOVER") ? bllBase.Double(row["NDEC_FUT_TURNOVER"]) : 0;
            report.NDECFUTREFUND = Table.Columns.Contains("NDEC_FUT_REFUND") ? bllBase.Double(row["NDEC_FUT_REFUND"]) : 0;

            report.NDECOPTBROK = Table.Columns.Contains("NDEC_OPT_BROK") ? bllBase.Double(row["NDEC_OPT_BROK"]) : 0;
            report.NDECOPTTURNOVER = Table.Columns.Contains("NDEC_OPT_TURNOVER") ? bllBase.Double(row["NDEC_OPT_TURNOVER"]) : 0;
            report.NDECOPTREFUND = Table.Columns.Contains("NDEC_OPT_REFUND") ? bllBase.Double(row["NDEC_OPT_REFUND"]) : 0;
            report.NDECCURRFUTBROK = Table.Columns.Contains("NDEC_CURR_FUT_BROK") ? bllBase.Double(row["NDEC_CURR_FUT_BROK"]) : 0;
            report.NDECCURRFUTTURNOVER = Table.Columns.Contains("NDEC_CURR_FUT_TURNOVER") ? bllBase.Double(row["NDEC_CURR_FUT_TURNOVER"]) : 0;
            report.NDECCURRFUTREFUND = Table.Columns.Contains("NDEC_CURR_FUT_REFUND") ? bllBase.Double(row["NDEC_CURR_FUT_REFUND"]) : 0;
            report.NDECCURROPTBROK = Table.Columns.Contains("NDEC_CURR_OPT_BROK") ? bllBase.Double(row["NDEC_CURR_OPT_BROK"]) : 0;
            report.NDECCURROPTTURNOVER = Table.Columns.Contains("NDEC_CURR_OPT_TURNOVER") ? bllBase.Double(row["NDEC_CURR_OPT_TURNOVER"]) : 0;
            report.NDECCURROPTREFUND = Table.Columns.Contains("NDEC_CURR_OPT_REFUND") ? bllBase.Double(row["NDEC_CURR_OPT_REFUND"]) : 0;
            report.NDECGROSSBROK = Table.Columns.Contains("NDEC_GROSS_BROK") ? bllBase.Double(row["NDEC_GROSS_BROK"]) : 0;
            report.NDECGROSSTURNOVER = Table.Columns.Contains("NDEC_GROSS_TURNOVER") ? bllBase.Double(row["NDEC_GROSS_TURNOVER"]) : 0;
            report.NDECSUBBROKERAGE = Table.Columns.Contains("NDEC_SUB_BROKERAGE") ? bllBase.Double(row["NDEC_SUB_BROKERAGE"]) : 0;
            report.NDECINCLAMOUNT = Table.Columns.Contains("NDEC_INCL_AMOUNT") ? bllBase.Double(row["NDEC_INCL_AMOUNT"]) : 0;
            report.NDECNETBROKERAGE = Table.Columns.Contains("NDEC_NET_BROKERAGE") ? bllBase.Double(row["NDEC_NET_BROKERAGE"]) : 0;
            report.NDECPERCENTAGE = Table.Columns.Contains("NDEC_PERCENTAGE") ? bllBase.Double(row["NDEC_PERCENTAGE"]) : 0;
            // This is the final numeric field. Once it is assigned, every property this method
            // sets has been filled from the row or given its default.
            report.NDECNETPERCENTAGE = Table.Columns.Contains("NDEC_NET_PERCENTAGE") ? bllBase.Double(row["NDEC_NET_PERCENTAGE"]) : 0;

            // The populated report goes back to the caller, and Month now holds the RowId the next
            // call will use. Apart from that counter, the mapper keeps nothing from this row.
            return report;
        }
    }
}
