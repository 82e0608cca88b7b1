/*
 * Turns one DataRow of a cross-month result table into a Model.getFamilyCrossMonth report line for
 * team leaders. The nested CrossMonthContext5 holds two pieces of shared state, and every call
 * reads both. CrossTable is used only to learn which columns exist. Month is a running counter
 * that numbers each line. MapRow runs once per row. It fills the leader, branch, RO and ZO code
 * and name pairs, a client count, an exchange level and a previous-year flag, then 26 figures for
 * each month from April through December. Callers set CrossTable before the first call, and set
 * Month to the starting number they want.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {

        #region ==================================================26-交叉月份==================================================

        private sealed partial class CrossMonthContext5
        {
            /// <summary>
            /// Supplies only the column list. Each field is read from the row passed in, but
            /// whether it is read at all depends on CrossTable.Columns. It must be set before the
            /// first MapRow call, because an unset field is null and the first Columns access would
            /// throw.
            /// </summary>
            public System.Data.DataTable CrossTable;
            /// <summary>
            /// Starts at 0 by the language default, so if no caller sets it the first line gets
            /// RowId 0. MapRow uses a post-increment. A run starting at Month = 1 over three rows
            /// gives RowIds 1, 2 and 3 and leaves Month at 4. Calls must run one after another for
            /// the numbers to stay unique and in order.
            /// </summary>
            public int Month;
            /// <summary>
            /// 交叉月份
            /// </summary>
            /// <returns>数据行</returns>
            internal Model.getFamilyCrossMonth MapRow(DataRow row)
            {
                // A new model is built for every row, so the models returned do not share state.
                // The only state that carries over between calls is the Month counter.
                Model.getFamilyCrossMonth model = new Model.getFamilyCrossMonth();
                // The row number comes from the shared counter Month, which goes up by one on
                // every call. Rows are therefore numbered in the order MapRow is called, and the
                // numbering carries on across calls until Month is reset. Reset Month before
                // mapping a new table, or the numbers will continue from the last run.
                model.RowId = Month++;
                // Each column is checked against CrossTable.Columns, but the value is read from
                // row. The row must come from CrossTable or from a table with the same columns.
                // Otherwise a column that CrossTable has and the row lacks will make the indexer
                // throw.
                model.CTEAMLEADERCODE = CrossTable.Columns.Contains("CTEAMLEADERCODE") ? bllBase.StringWithoutTrim(row["CTEAMLEADERCODE"], true) ?? "" : "";
                // The two leader fields go through bllBase.StringWithoutTrim, while every other
                // text field goes through bllBase.String. A change to either helper reaches only
                // its own group of fields.
                model.CTEAMLEADERNAME = CrossTable.Columns.Contains("CTEAMLEADERNAME") ? bllBase.StringWithoutTrim(row["CTEAMLEADERNAME"], true) ?? "" : "";
                // Every text field falls back to empty text in two cases: when its column is
                // missing, and when the helper returns null. Report lines therefore never carry
                // null text for these fields.
                model.CBRANCHCODE = CrossTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) ?? "" : "";
                // Code and name are tested as separate columns. A table that has CBRANCHCODE but
                // not CBRANCHNAME yields a line with the code filled and the name empty.
                model.CBRANCHNAME = CrossTable.Columns.Contains("CBRANCHNAME") ? bllBase.String(row["CBRANCHNAME"], true) ?? "" : "";
                // The RO and ZO pairs follow the same pattern as the branch pair: the same helper,
                // the same true argument and the same empty-text fallback.
                model.CROCODE = CrossTable.Columns.Contains("CROCODE") ? bllBase.String(row["CROCODE"], true) ?? "" : "";
                model.CRONAME = CrossTable.Columns.Contains("CRONAME") ? bllBase.String(row["CRONAME"], true) ?? "" : "";
                // Each column name appears twice on its line, once in the Contains test and once
                // in the row indexer. If the two spellings drift apart, the result depends on
                // which one is wrong. A wrong test name silently yields empty text or 0. A wrong
                // indexer name throws once the test passes.
                model.CZOCODE = CrossTable.Columns.Contains("CZOCODE") ? bllBase.String(row["CZOCODE"], true) ?? "" : "";
                model.CZONAME = CrossTable.Columns.Contains("CZONAME") ? bllBase.String(row["CZONAME"], true) ?? "" : "";
                // The team client count is read as a double, like the monthly figures. A missing
                // column gives 0, the same value as a real zero count.
                model.NTEAMCLIENTS = CrossTable.Columns.Contains("NTEAMCLIENTS") ? bllBase.Double(row["NTEAMCLIENTS"]) : 0;
                // The exchange level is kept as text rather than converted to a number. Whatever
                // the helper returns is carried through, and the field is empty text when the
                // column is missing.
                model.CEXCHLEVEL = CrossTable.Columns.Contains("CEXCHLEVEL") ? bllBase.String(row["CEXCHLEVEL"], true) ?? "" : "";
                // The previous-year flag is "是" when the SUFFIX text contains an upper-case "D",
                // and "否" otherwise. If there is no SUFFIX column the flag is empty text, so there
                // are three possible results. Unlike the fields above, this line has no ?? ""
                // fallback after bllBase.String.
                model.CPREVIOUSYEAR = CrossTable.Columns.Contains("SUFFIX") ? bllBase.String(row["SUFFIX"], true).Contains("D") ? "是" : "否" : "";

                // From here on each month from April to December has a block of 26 fields, all in
                // the same order. Normal, delivery, futures, options, currency futures and
                // currency options each have brokerage, turnover and refund. After those come
                // client trades, gross brokerage and turnover, sub-brokerage, included amount, net
                // brokerage, and the two percentages. Each column is optional on its own. A
                // missing one gives 0, so a partly filled result table still maps, but a zero
                // cannot be told apart from an absent column.
                model.NAPRNORMALBROK = CrossTable.Columns.Contains("NAPRNORMALBROK") ? bllBase.Double(row["NAPRNORMALBROK"]) : 0;
                // Turnover is stored beside brokerage, but no rate is derived from the pair here.
                // For example, brokerage 50 and turnover 10000 are copied as 50 and 10000, and
                // nothing else is filled from them.
                model.NAPRNORMALTURNOVER = CrossTable.Columns.Contains("NAPRNORMALTURNOVER") ? bllBase.Double(row["NAPRNORMALTURNOVER"]) : 0;
                // Refunds are read as separate columns and are not subtracted from brokerage here.
                // Any netting has to be done by the source or by the reader of the model.
                model.NAPRNORMALREFUND = CrossTable.Columns.Contains("NAPRNORMALREFUND") ? bllBase.Double(row["NAPRNORMALREFUND"]) : 0;
                // The client trade count is held as a double, like the money columns, and is 0
                // when absent.
                model.NAPRCLIENTTRADES = CrossTable.Columns.Contains("NAPRCLIENTTRADES") ? bllBase.Double(row["NAPRCLIENTTRADES"]) : 0;
                // In assignment order, client trades sit between the normal refund and delivery
                // brokerage, not after the product groups. Order does not affect the result,
                // because each statement reads only the row and CrossTable and writes one
                // property.
                model.NAPRDELIVERYBROK = CrossTable.Columns.Contains("NAPRDELIVERYBROK") ? bllBase.Double(row["NAPRDELIVERYBROK"]) : 0;
                model.NAPRDELIVERYTURNOVER = CrossTable.Columns.Contains("NAPRDELIVERYTURNOVER") ? bllBase.Double(row["NAPRDELIVERYTURNOVER"]) : 0;
                // The delivery refund column is spelled DELREFUND, not DELIVERYREFUND, in every
                // month. A search or rename on the longer form will miss these nine columns.
                model.NAPRDELREFUND = CrossTable.Columns.Contains("NAPRDELREFUND") ? bllBase.Double(row["NAPRDELREFUND"]) : 0;
                // Futures brokerage, turnover and refund form one triple read in that order.
                // Options, currency futures and currency options follow as triples in the same
                // order.
                model.NAPRFUTBROK = CrossTable.Columns.Contains("NAPRFUTBROK") ? bllBase.Double(row["NAPRFUTBROK"]) : 0;
                model.NAPRFUTTURNOVER = CrossTable.Columns.Contains("NAPRFUTTURNOVER") ? bllBase.Double(row["NAPRFUTTURNOVER"]) : 0;
                model.NAPRFUTREFUND = CrossTable.Columns.Contains("NAPRFUTREFUND") ? bllBase.Double(row["NAPRFUTREFUND"]) : 0;
                // The options triple is read only from its own three columns. Futures values above
                // never fill in for a missing options column.
                model.NAPROPTBROK = CrossTable.Columns.Contains("NAPROPTBROK") ? bllBase.Double(row["NAPROPTBROK"]) : 0;
                model.NAPROPTTURNOVER = CrossTable.Columns.Contains("NAPROPTTURNOVER") ? bllBase.Double(row["NAPROPTTURNOVER"]) : 0;
                model.NAPROPTREFUND = CrossTable.Columns.Contains("NAPROPTREFUND") ? bllBase.Double(row["NAPROPTREFUND"]) : 0;
                // Currency futures and options use the CURR part in both the column name and the
                // model property. The plain FUT and OPT fields above are separate columns and are
                // not combined with these.
                model.NAPRCURRFUTBROK = CrossTable.Columns.Contains("NAPRCURRFUTBROK") ? bllBase.Double(row["NAPRCURRFUTBROK"]) : 0;
                model.NAPRCURRFUTTURNOVER = CrossTable.Columns.Contains("NAPRCURRFUTTURNOVER") ? bllBase.Double(row["NAPRCURRFUTTURNOVER"]) : 0;
                model.NAPRCURRFUTREFUND = CrossTable.Columns.Contains("NAPRCURRFUTREFUND") ? bllBase.Double(row["NAPRCURRFUTREFUND"]) : 0;
                model.NAPRCURROPTBROK = CrossTable.Columns.Contains("NAPRCURROPTBROK") ? bllBase.Double(row["NAPRCURROPTBROK"]) : 0;
                model.NAPRCURROPTTURNOVER = CrossTable.Columns.Contains("NAPRCURROPTTURNOVER") ? bllBase.Double(row["NAPRCURROPTTURNOVER"]) : 0;
                // This is the last product refund of the April block. The fields after it are
                // totals and ratios, each still read from its own column.
                model.NAPRCURROPTREFUND = CrossTable.Columns.Contains("NAPRCURROPTREFUND") ? bllBase.Double(row["NAPRCURROPTREFUND"]) : 0;
                // Gross brokerage and gross turnover are read directly and are not summed from the
                // normal, delivery, futures and options parts above. If the source sends parts
                // that do not add up to the gross figures, the difference is passed through
                // unchanged.
                model.NAPRGROSSBROK = CrossTable.Columns.Contains("NAPRGROSSBROK") ? bllBase.Double(row["NAPRGROSSBROK"]) : 0;
                // Gross turnover, like gross brokerage, is copied as given. A table with normal
                // turnover 400, delivery turnover 600 and gross turnover 900 yields 900 here.
                model.NAPRGROSSTURNOVER = CrossTable.Columns.Contains("NAPRGROSSTURNOVER") ? bllBase.Double(row["NAPRGROSSTURNOVER"]) : 0;
                // Sub-brokerage is taken as its own column and is not subtracted from anything in
                // this method.
                model.NAPRSUBBROKERAGE = CrossTable.Columns.Contains("NAPRSUBBROKERAGE") ? bllBase.Double(row["NAPRSUBBROKERAGE"]) : 0;
                // NAPRINCLAMOUNT is copied unchanged, and no other field here is derived from it.
                model.NAPRINCLAMOUNT = CrossTable.Columns.Contains("NAPRINCLAMOUNT") ? bllBase.Double(row["NAPRINCLAMOUNT"]) : 0;
                // Net brokerage is not computed as gross minus sub-brokerage. With gross 100,
                // sub-brokerage 30 and a net column of 60, the model holds 100, 30 and 60 as read.
                model.NAPRNETBROKERAGE = CrossTable.Columns.Contains("NAPRNETBROKERAGE") ? bllBase.Double(row["NAPRNETBROKERAGE"]) : 0;
                // The percentage and net percentage are taken from the table as they are. Nothing
                // here works them out from brokerage or turnover. Changing the gross or net
                // brokerage fields therefore does not change these two values.
                model.NAPRPERCENTAGE = CrossTable.Columns.Contains("NAPRPERCENTAGE") ? bllBase.Double(row["NAPRPERCENTAGE"]) : 0;
                // Nothing here bounds the percentages, so values below 0 or above 100 pass through
                // as read. The same holds for negative refunds or brokerage in the fields above.
                model.NAPRNETPERCENTAGE = CrossTable.Columns.Contains("NAPRNETPERCENTAGE") ? bllBase.Double(row["NAPRNETPERCENTAGE"]) : 0;

                // The May block follows the April layout field for field. A measure added to or
                // removed from one month must also be changed in the other eight, or the months
                // will no longer line up in the report.
                model.NMAYNORMALBROK = CrossTable.Columns.Contains("NMAYNORMALBROK") ? bllBase.Double(row["NMAYNORMALBROK"]) : 0;
                model.NMAYNORMALTURNOVER = CrossTable.Columns.Contains("NMAYNORMALTURNOVER") ? bllBase.Double(row["NMAYNORMALTURNOVER"]) : 0;
                model.NMAYNORMALREFUND = CrossTable.Columns.Contains("NMAYNORMALREFUND") ? bllBase.Double(row["NMAYNORMALREFUND"]) : 0;
                // The May client trade count follows normal refund, the same slot April uses. The
                // month blocks can therefore be compared line for line when checking a change.
                model.NMAYCLIENTTRADES = CrossTable.Columns.Contains("NMAYCLIENTTRADES") ? bllBase.Double(row["NMAYCLIENTTRADES"]) : 0;
                model.NMAYDELIVERYBROK = CrossTable.Columns.Contains("NMAYDELIVERYBROK") ? bllBase.Double(row["NMAYDELIVERYBROK"]) : 0;
                model.NMAYDELIVERYTURNOVER = CrossTable.Columns.Contains("NMAYDELIVERYTURNOVER") ? bllBase.Double(row["NMAYDELIVERYTURNOVER"]) : 0;
                // The May delivery refund keeps the short DELREFUND spelling used in April.
                model.NMAYDELREFUND = CrossTable.Columns.Contains("NMAYDELREFUND") ? bllBase.Double(row["NMAYDELREFUND"]) : 0;
                model.NMAYFUTBROK = CrossTable.Columns.Contains("NMAYFUTBROK") ? bllBase.Double(row["NMAYFUTBROK"]) : 0;
                model.NMAYFUTTURNOVER = CrossTable.Columns.Contains("NMAYFUTTURNOVER") ? bllBase.Double(row["NMAYFUTTURNOVER"]) : 0;
                model.NMAYFUTREFUND = CrossTable.Columns.Contains("NMAYFUTREFUND") ? bllBase.Double(row["NMAYFUTREFUND"]) : 0;
                model.NMAYOPTBROK = CrossTable.Columns.Contains("NMAYOPTBROK") ? bllBase.Double(row["NMAYOPTBROK"]) : 0;
                model.NMAYOPTTURNOVER = CrossTable.Columns.Contains("NMAYOPTTURNOVER") ? bllBase.Double(row["NMAYOPTTURNOVER"]) : 0;
                model.NMAYOPTREFUND = CrossTable.Columns.Contains("NMAYOPTREFUND") ? bllBase.Double(row["NMAYOPTREFUND"]) : 0;
                model.NMAYCURRFUTBROK = CrossTable.Columns.Contains("NMAYCURRFUTBROK") ? bllBase.Double(row["NMAYCURRFUTBROK"]) : 0;
                model.NMAYCURRFUTTURNOVER = CrossTable.Columns.Contains("NMAYCURRFUTTURNOVER") ? bllBase.Double(row["NMAYCURRFUTTURNOVER"]) : 0;
                model.NMAYCURRFUTREFUND = CrossTable.Columns.Contains("NMAYCURRFUTREFUND") ? bllBase.Double(row["NMAYCURRFUTREFUND"]) : 0;
                model.NMAYCURROPTBROK = CrossTable.Columns.Contains("NMAYCURROPTBROK") ? bllBase.Double(row["NMAYCURROPTBROK"]) : 0;
                model.NMAYCURROPTTURNOVER = CrossTable.Columns.Contains("NMAYCURROPTTURNOVER") ? bllBase.Double(row["NMAYCURROPTTURNOVER"]) : 0;
                model.NMAYCURROPTREFUND = CrossTable.Columns.Contains("NMAYCURROPTREFUND") ? bllBase.Double(row["NMAYCURROPTREFUND"]) : 0;
                // Each month's gross figures are read independently of that month's parts and of
                // other months. No running total across months is built here.
                model.NMAYGROSSBROK = CrossTable.Columns.Contains("NMAYGROSSBROK") ? bllBase.Double(row["NMAYGROSSBROK"]) : 0;
                model.NMAYGROSSTURNOVER = CrossTable.Columns.Contains("NMAYGROSSTURNOVER") ? bllBase.Double(row["NMAYGROSSTURNOVER"]) : 0;
                model.NMAYSUBBROKERAGE = CrossTable.Columns.Contains("NMAYSUBBROKERAGE") ? bllBase.Double(row["NMAYSUBBROKERAGE"]) : 0;
                model.NMAYINCLAMOUNT = CrossTable.Columns.Contains("NMAYINCLAMOUNT") ? bllBase.Double(row["NMAYINCLAMOUNT"]) : 0;
                model.NMAYNETBROKERAGE = CrossTable.Columns.Contains("NMAYNETBROKERAGE") ? bllBase.Double(row["NMAYNETBROKERAGE"]) : 0;
                model.NMAYPERCENTAGE = CrossTable.Columns.Contains("NMAYPERCENTAGE") ? bllBase.Double(row["NMAYPERCENTAGE"]) : 0;
                // A table that carries only April and May columns still maps, with every June to
                // December field at 0. Each of those lookups fails the Contains test on its own.
                model.NMAYNETPERCENTAGE = CrossTable.Columns.Contains("NMAYNETPERCENTAGE") ? bllBase.Double(row["NMAYNETPERCENTAGE"]) : 0;

                // The June block has the same 26 fields in the same order as April.
                model.NJUNNORMALBROK = CrossTable.Columns.Contains("NJUNNORMALBROK") ? bllBase.Double(row["NJUNNORMALBROK"]) : 0;
                // June starts at normal brokerage, as every month does. The NJUN part is shared by
                // the column name and the model property.
                model.NJUNNORMALTURNOVER = CrossTable.Columns.Contains("NJUNNORMALTURNOVER") ? bllBase.Double(row["NJUNNORMALTURNOVER"]) : 0;
                model.NJUNNORMALREFUND = CrossTable.Columns.Contains("NJUNNORMALREFUND") ? bllBase.Double(row["NJUNNORMALREFUND"]) : 0;
                // The June client trade count is held as a double, like the other months. Nothing
                // here rounds it or checks that it is a whole number.
                model.NJUNCLIENTTRADES = CrossTable.Columns.Contains("NJUNCLIENTTRADES") ? bllBase.Double(row["NJUNCLIENTTRADES"]) : 0;
                model.NJUNDELIVERYBROK = CrossTable.Columns.Contains("NJUNDELIVERYBROK") ? bllBase.Double(row["NJUNDELIVERYBROK"]) : 0;
                model.NJUNDELIVERYTURNOVER = CrossTable.Columns.Contains("NJUNDELIVERYTURNOVER") ? bllBase.Double(row["NJUNDELIVERYTURNOVER"]) : 0;
                // Model property names match column names exactly. Each new month field needs a
                // property on Model.getFamilyCrossMonth, and a matching column, to get a nonzero
                // value.
                model.NJUNDELREFUND = CrossTable.Columns.Contains("NJUNDELREFUND") ? bllBase.Double(row["NJUNDELREFUND"]) : 0;
                model.NJUNFUTBROK = CrossTable.Columns.Contains("NJUNFUTBROK") ? bllBase.Double(row["NJUNFUTBROK"]) : 0;
                model.NJUNFUTTURNOVER = CrossTable.Columns.Contains("NJUNFUTTURNOVER") ? bllBase.Double(row["NJUNFUTTURNOVER"]) : 0;
                model.NJUNFUTREFUND = CrossTable.Columns.Contains("NJUNFUTREFUND") ? bllBase.Double(row["NJUNFUTREFUND"]) : 0;
                model.NJUNOPTBROK = CrossTable.Columns.Contains("NJUNOPTBROK") ? bllBase.Double(row["NJUNOPTBROK"]) : 0;
                model.NJUNOPTTURNOVER = CrossTable.Columns.Contains("NJUNOPTTURNOVER") ? bllBase.Double(row["NJUNOPTTURNOVER"]) : 0;
                model.NJUNOPTREFUND = CrossTable.Columns.Contains("NJUNOPTREFUND") ? bllBase.Double(row["NJUNOPTREFUND"]) : 0;
                model.NJUNCURRFUTBROK = CrossTable.Columns.Contains("NJUNCURRFUTBROK") ? bllBase.Double(row["NJUNCURRFUTBROK"]) : 0;
                model.NJUNCURRFUTTURNOVER = CrossTable.Columns.Contains("NJUNCURRFUTTURNOVER") ? bllBase.Double(row["NJUNCURRFUTTURNOVER"]) : 0;
                model.NJUNCURRFUTREFUND = CrossTable.Columns.Contains("NJUNCURRFUTREFUND") ? bllBase.Double(row["NJUNCURRFUTREFUND"]) : 0;
                model.NJUNCURROPTBROK = CrossTable.Columns.Contains("NJUNCURROPTBROK") ? bllBase.Double(row["NJUNCURROPTBROK"]) : 0;
                model.NJUNCURROPTTURNOVER = CrossTable.Columns.Contains("NJUNCURROPTTURNOVER") ? bllBase.Double(row["NJUNCURROPTTURNOVER"]) : 0;
                model.NJUNCURROPTREFUND = CrossTable.Columns.Contains("NJUNCURROPTREFUND") ? bllBase.Double(row["NJUNCURROPTREFUND"]) : 0;
                // Values are copied as doubles without rounding, so any rounding for display
                // happens outside this method.
                model.NJUNGROSSBROK = CrossTable.Columns.Contains("NJUNGROSSBROK") ? bllBase.Double(row["NJUNGROSSBROK"]) : 0;
                model.NJUNGROSSTURNOVER = CrossTable.Columns.Contains("NJUNGROSSTURNOVER") ? bllBase.Double(row["NJUNGROSSTURNOVER"]) : 0;
                model.NJUNSUBBROKERAGE = CrossTable.Columns.Contains("NJUNSUBBROKERAGE") ? bllBase.Double(row["NJUNSUBBROKERAGE"]) : 0;
                model.NJUNINCLAMOUNT = CrossTable.Columns.Contains("NJUNINCLAMOUNT") ? bllBase.Double(row["NJUNINCLAMOUNT"]) : 0;
                model.NJUNNETBROKERAGE = CrossTable.Columns.Contains("NJUNNETBROKERAGE") ? bllBase.Double(row["NJUNNETBROKERAGE"]) : 0;
                model.NJUNPERCENTAGE = CrossTable.Columns.Contains("NJUNPERCENTAGE") ? bllBase.Double(row["NJUNPERCENTAGE"]) : 0;
                // The June net percentage closes the June block. Nothing here relates it to the
                // April or May percentages.
                model.NJUNNETPERCENTAGE = CrossTable.Columns.Contains("NJUNNETPERCENTAGE") ? bllBase.Double(row["NJUNNETPERCENTAGE"]) : 0;

                // The July block has the same 26 fields in the same order as April.
                model.NJULNORMALBROK = CrossTable.Columns.Contains("NJULNORMALBROK") ? bllBase.Double(row["NJULNORMALBROK"]) : 0;
                model.NJULNORMALTURNOVER = CrossTable.Columns.Contains("NJULNORMALTURNOVER") ? bllBase.Double(row["NJULNORMALTURNOVER"]) : 0;
                model.NJULNORMALREFUND = CrossTable.Columns.Contains("NJULNORMALREFUND") ? bllBase.Double(row["NJULNORMALREFUND"]) : 0;
                // The month shows only in the three-letter part of each name, here JUL. When a
                // block is copied to add a field, that part must change in both places on every
                // line. Otherwise July would read another month's column.
                model.NJULCLIENTTRADES = CrossTable.Columns.Contains("NJULCLIENTTRADES") ? bllBase.Double(row["NJULCLIENTTRADES"]) : 0;
                model.NJULDELIVERYBROK = CrossTable.Columns.Contains("NJULDELIVERYBROK") ? bllBase.Double(row["NJULDELIVERYBROK"]) : 0;
                model.NJULDELIVERYTURNOVER = CrossTable.Columns.Contains("NJULDELIVERYTURNOVER") ? bllBase.Double(row["NJULDELIVERYTURNOVER"]) : 0;
                model.NJULDELREFUND = CrossTable.Columns.Contains("NJULDELREFUND") ? bllBase.Double(row["NJULDELREFUND"]) : 0;
                model.NJULFUTBROK = CrossTable.Columns.Contains("NJULFUTBROK") ? bllBase.Double(row["NJULFUTBROK"]) : 0;
                model.NJULFUTTURNOVER = CrossTable.Columns.Contains("NJULFUTTURNOVER") ? bllBase.Double(row["NJULFUTTURNOVER"]) : 0;
                model.NJULFUTREFUND = CrossTable.Columns.Contains("NJULFUTREFUND") ? bllBase.Double(row["NJULFUTREFUND"]) : 0;
                model.NJULOPTBROK = CrossTable.Columns.Contains("NJULOPTBROK") ? bllBase.Double(row["NJULOPTBROK"]) : 0;
                model.NJULOPTTURNOVER = CrossTable.Columns.Contains("NJULOPTTURNOVER") ? bllBase.Double(row["NJULOPTTURNOVER"]) : 0;
                model.NJULOPTREFUND = CrossTable.Columns.Contains("NJULOPTREFUND") ? bllBase.Double(row["NJULOPTREFUND"]) : 0;
                model.NJULCURRFUTBROK = CrossTable.Columns.Contains("NJULCURRFUTBROK") ? bllBase.Double(row["NJULCURRFUTBROK"]) : 0;
                model.NJULCURRFUTTURNOVER = CrossTable.Columns.Contains("NJULCURRFUTTURNOVER") ? bllBase.Double(row["NJULCURRFUTTURNOVER"]) : 0;
                model.NJULCURRFUTREFUND = CrossTable.Columns.Contains("NJULCURRFUTREFUND") ? bllBase.Double(row["NJULCURRFUTREFUND"]) : 0;
                model.NJULCURROPTBROK = CrossTable.Columns.Contains("NJULCURROPTBROK") ? bllBase.Double(row["NJULCURROPTBROK"]) : 0;
                model.NJULCURROPTTURNOVER = CrossTable.Columns.Contains("NJULCURROPTTURNOVER") ? bllBase.Double(row["NJULCURROPTTURNOVER"]) : 0;
                model.NJULCURROPTREFUND = CrossTable.Columns.Contains("NJULCURROPTREFUND") ? bllBase.Double(row["NJULCURROPTREFUND"]) : 0;
                // Each call makes 245 column-presence checks: 26 for each of nine months is 234,
                // plus 11 for the header fields. They are repeated for every row, since nothing
                // keeps the results between calls.
                model.NJULGROSSBROK = CrossTable.Columns.Contains("NJULGROSSBROK") ? bllBase.Double(row["NJULGROSSBROK"]) : 0;
                model.NJULGROSSTURNOVER = CrossTable.Columns.Contains("NJULGROSSTURNOVER") ? bllBase.Double(row["NJULGROSSTURNOVER"]) : 0;
                model.NJULSUBBROKERAGE = CrossTable.Columns.Contains("NJULSUBBROKERAGE") ? bllBase.Double(row["NJULSUBBROKERAGE"]) : 0;
                model.NJULINCLAMOUNT = CrossTable.Columns.Contains("NJULINCLAMOUNT") ? bllBase.Double(row["NJULINCLAMOUNT"]) : 0;
                model.NJULNETBROKERAGE = CrossTable.Columns.Contains("NJULNETBROKERAGE") ? bllBase.Double(row["NJULNETBROKERAGE"]) : 0;
                model.NJULPERCENTAGE = CrossTable.Columns.Contains("NJULPERCENTAGE") ? bllBase.Double(row["NJULPERCENTAGE"]) : 0;
                // If bllBase.Double throws for any of these cells, MapRow leaves by that exception
                // with no model returned. Month has already been increased at the top, so that row
                // still uses up a number.
                model.NJULNETPERCENTAGE = CrossTable.Columns.Contains("NJULNETPERCENTAGE") ? bllBase.Double(row["NJULNETPERCENTAGE"]) : 0;

                // The August block has the same 26 fields in the same order as April.
                model.NAUGNORMALBROK = CrossTable.Columns.Contains("NAUGNORMALBROK") ? bllBase.Double(row["NAUGNORMALBROK"]) : 0;
                // August follows the same rules. A cell whose column is present is passed to
                // bllBase.Double whatever it holds, and this method applies no further checks.
                model.NAUGNORMALTURNOVER = CrossTable.Columns.Contains("NAUGNORMALTURNOVER") ? bllBase.Double(row["NAUGNORMALTURNOVER"]) : 0;
                model.NAUGNORMALREFUND = CrossTable.Columns.Contains("NAUGNORMALREFUND") ? bllBase.Double(row["NAUGNORMALREFUND"]) : 0;
                // August client trades follow the same name pattern, NAUGCLIENTTRADES. A search
                // for CLIENTTRADES therefore finds one line per month, nine in all.
                model.NAUGCLIENTTRADES = CrossTable.Columns.Contains("NAUGCLIENTTRADES") ? bllBase.Double(row["NAUGCLIENTTRADES"]) : 0;
                model.NAUGDELIVERYBROK = CrossTable.Columns.Contains("NAUGDELIVERYBROK") ? bllBase.Double(row["NAUGDELIVERYBROK"]) : 0;
                model.NAUGDELIVERYTURNOVER = CrossTable.Columns.Contains("NAUGDELIVERYTURNOVER") ? bllBase.Double(row["NAUGDELIVERYTURNOVER"]) : 0;
                model.NAUGDELREFUND = CrossTable.Columns.Contains("NAUGDELREFUND") ? bllBase.Double(row["NAUGDELREFUND"]) : 0;
                model.NAUGFUTBROK = CrossTable.Columns.Contains("NAUGFUTBROK") ? bllBase.Double(row["NAUGFUTBROK"]) : 0;
                model.NAUGFUTTURNOVER = CrossTable.Columns.Contains("NAUGFUTTURNOVER") ? bllBase.Double(row["NAUGFUTTURNOVER"]) : 0;
                model.NAUGFUTREFUND = CrossTable.Columns.Contains("NAUGFUTREFUND") ? bllBase.Double(row["NAUGFUTREFUND"]) : 0;
                model.NAUGOPTBROK = CrossTable.Columns.Contains("NAUGOPTBROK") ? bllBase.Double(row["NAUGOPTBROK"]) : 0;
                model.NAUGOPTTURNOVER = CrossTable.Columns.Contains("NAUGOPTTURNOVER") ? bllBase.Double(row["NAUGOPTTURNOVER"]) : 0;
                model.NAUGOPTREFUND = CrossTable.Columns.Contains("NAUGOPTREFUND") ? bllBase.Double(row["NAUGOPTREFUND"]) : 0;
                model.NAUGCURRFUTBROK = CrossTable.Columns.Contains("NAUGCURRFUTBROK") ? bllBase.Double(row["NAUGCURRFUTBROK"]) : 0;
                model.NAUGCURRFUTTURNOVER = CrossTable.Columns.Contains("NAUGCURRFUTTURNOVER") ? bllBase.Double(row["NAUGCURRFUTTURNOVER"]) : 0;
                model.NAUGCURRFUTREFUND = CrossTable.Columns.Contains("NAUGCURRFUTREFUND") ? bllBase.Double(row["NAUGCURRFUTREFUND"]) : 0;
                model.NAUGCURROPTBROK = CrossTable.Columns.Contains("NAUGCURROPTBROK") ? bllBase.Double(row["NAUGCURROPTBROK"]) : 0;
                model.NAUGCURROPTTURNOVER = CrossTable.Columns.Contains("NAUGCURROPTTURNOVER") ? bllBase.Double(row["NAUGCURROPTTURNOVER"]) : 0;
                model.NAUGCURROPTREFUND = CrossTable.Columns.Contains("NAUGCURROPTREFUND") ? bllBase.Double(row["NAUGCURROPTREFUND"]) : 0;
                // A column missing only in August zeroes just that one field. The matching July
                // and September fields are unaffected, since each month reads its own names.
                model.NAUGGROSSBROK = CrossTable.Columns.Contains("NAUGGROSSBROK") ? bllBase.Double(row["NAUGGROSSBROK"]) : 0;
                model.NAUGGROSSTURNOVER = CrossTable.Columns.Contains("NAUGGROSSTURNOVER") ? bllBase.Double(row["NAUGGROSSTURNOVER"]) : 0;
                model.NAUGSUBBROKERAGE = CrossTable.Columns.Contains("NAUGSUBBROKERAGE") ? bllBase.Double(row["NAUGSUBBROKERAGE"]) : 0;
                model.NAUGINCLAMOUNT = CrossTable.Columns.Contains("NAUGINCLAMOUNT") ? bllBase.Double(row["NAUGINCLAMOUNT"]) : 0;
                model.NAUGNETBROKERAGE = CrossTable.Columns.Contains("NAUGNETBROKERAGE") ? bllBase.Double(row["NAUGNETBROKERAGE"]) : 0;
                model.NAUGPERCENTAGE = CrossTable.Columns.Contains("NAUGPERCENTAGE") ? bllBase.Double(row["NAUGPERCENTAGE"]) : 0;
                // The August net percentage is read as given. Nothing here adds months together,
                // so any cross-month sum is formed elsewhere.
                model.NAUGNETPERCENTAGE = CrossTable.Columns.Contains("NAUGNETPERCENTAGE") ? bllBase.Double(row["NAUGNETPERCENTAGE"]) : 0;


                // The September block has the same 26 fields in the same order as April.
                model.NSEPNORMALBROK = CrossTable.Columns.Contains("NSEPNORMALBROK") ? bllBase.Double(row["NSEPNORMALBROK"]) : 0;
                model.NSEPNORMALTURNOVER = CrossTable.Columns.Contains("NSEPNORMALTURNOVER") ? bllBase.Double(row["NSEPNORMALTURNOVER"]) : 0;
                model.NSEPNORMALREFUND = CrossTable.Columns.Contains("NSEPNORMALREFUND") ? bllBase.Double(row["NSEPNORMALREFUND"]) : 0;
                // The September client trade count, like every field, is read from this row only.
                // Figures from earlier rows mapped by the same context never affect it.
                model.NSEPCLIENTTRADES = CrossTable.Columns.Contains("NSEPCLIENTTRADES") ? bllBase.Double(row["NSEPCLIENTTRADES"]) : 0;
                model.NSEPDELIVERYBROK = CrossTable.Columns.Contains("NSEPDELIVERYBROK") ? bllBase.Double(row["NSEPDELIVERYBROK"]) : 0;
                model.NSEPDELIVERYTURNOVER = CrossTable.Columns.Contains("NSEPDELIVERYTURNOVER") ? bllBase.Double(row["NSEPDELIVERYTURNOVER"]) : 0;
                // NSEPDELREFUND keeps the short spelling, and its model property is named the same
                // way.
                model.NSEPDELREFUND = CrossTable.Columns.Contains("NSEPDELREFUND") ? bllBase.Double(row["NSEPDELREFUND"]) : 0;
                model.NSEPFUTBROK = CrossTable.Columns.Contains("NSEPFUTBROK") ? bllBase.Double(row["NSEPFUTBROK"]) : 0;
                model.NSEPFUTTURNOVER = CrossTable.Columns.Contains("NSEPFUTTURNOVER") ? bllBase.Double(row["NSEPFUTTURNOVER"]) : 0;
                model.NSEPFUTREFUND = CrossTable.Columns.Contains("NSEPFUTREFUND") ? bllBase.Double(row["NSEPFUTREFUND"]) : 0;
                model.NSEPOPTBROK = CrossTable.Columns.Contains("NSEPOPTBROK") ? bllBase.Double(row["NSEPOPTBROK"]) : 0;
                model.NSEPOPTTURNOVER = CrossTable.Columns.Contains("NSEPOPTTURNOVER") ? bllBase.Double(row["NSEPOPTTURNOVER"]) : 0;
                model.NSEPOPTREFUND = CrossTable.Columns.Contains("NSEPOPTREFUND") ? bllBase.Double(row["NSEPOPTREFUND"]) : 0;
                model.NSEPCURRFUTBROK = CrossTable.Columns.Contains("NSEPCURRFUTBROK") ? bllBase.Double(row["NSEPCURRFUTBROK"]) : 0;
                model.NSEPCURRFUTTURNOVER = CrossTable.Columns.Contains("NSEPCURRFUTTURNOVER") ? bllBase.Double(row["NSEPCURRFUTTURNOVER"]) : 0;
                model.NSEPCURRFUTREFUND = CrossTable.Columns.Contains("NSEPCURRFUTREFUND") ? bllBase.Double(row["NSEPCURRFUTREFUND"]) : 0;
                model.NSEPCURROPTBROK = CrossTable.Columns.Contains("NSEPCURROPTBROK") ? bllBase.Double(row["NSEPCURROPTBROK"]) : 0;
                model.NSEPCURROPTTURNOVER = CrossTable.Columns.Contains("NSEPCURROPTTURNOVER") ? bllBase.Double(row["NSEPCURROPTTURNOVER"]) : 0;
                model.NSEPCURROPTREFUND = CrossTable.Columns.Contains("NSEPCURROPTREFUND") ? bllBase.Double(row["NSEPCURROPTREFUND"]) : 0;
                // Within a month, gross brokerage, gross turnover, sub-brokerage, included amount
                // and net brokerage are five separate columns. Any subset of them may be present.
                model.NSEPGROSSBROK = CrossTable.Columns.Contains("NSEPGROSSBROK") ? bllBase.Double(row["NSEPGROSSBROK"]) : 0;
                model.NSEPGROSSTURNOVER = CrossTable.Columns.Contains("NSEPGROSSTURNOVER") ? bllBase.Double(row["NSEPGROSSTURNOVER"]) : 0;
                model.NSEPSUBBROKERAGE = CrossTable.Columns.Contains("NSEPSUBBROKERAGE") ? bllBase.Double(row["NSEPSUBBROKERAGE"]) : 0;
                model.NSEPINCLAMOUNT = CrossTable.Columns.Contains("NSEPINCLAMOUNT") ? bllBase.Double(row["NSEPINCLAMOUNT"]) : 0;
                model.NSEPNETBROKERAGE = CrossTable.Columns.Contains("NSEPNETBROKERAGE") ? bllBase.Double(row["NSEPNETBROKERAGE"]) : 0;
                model.NSEPPERCENTAGE = CrossTable.Columns.Contains("NSEPPERCENTAGE") ? bllBase.Double(row["NSEPPERCENTAGE"]) : 0;
                // The September net percentage ends the block. Every month ends with the pair
                // percentage, then net percentage.
                model.NSEPNETPERCENTAGE = CrossTable.Columns.Contains("NSEPNETPERCENTAGE") ? bllBase.Double(row["NSEPNETPERCENTAGE"]) : 0;

                // The October block has the same 26 fields in the same order as April.
                model.NOCTNORMALBROK = CrossTable.Columns.Contains("NOCTNORMALBROK") ? bllBase.Double(row["NOCTNORMALBROK"]) : 0;
                model.NOCTNORMALTURNOVER = CrossTable.Columns.Contains("NOCTNORMALTURNOVER") ? bllBase.Double(row["NOCTNORMALTURNOVER"]) : 0;
                model.NOCTNORMALREFUND = CrossTable.Columns.Contains("NOCTNORMALREFUND") ? bllBase.Double(row["NOCTNORMALREFUND"]) : 0;
                // October follows the April layout. Its 26 names can be built by replacing APR
                // with OCT in each April name.
                model.NOCTCLIENTTRADES = CrossTable.Columns.Contains("NOCTCLIENTTRADES") ? bllBase.Double(row["NOCTCLIENTTRADES"]) : 0;
                model.NOCTDELIVERYBROK = CrossTable.Columns.Contains("NOCTDELIVERYBROK") ? bllBase.Double(row["NOCTDELIVERYBROK"]) : 0;
                model.NOCTDELIVERYTURNOVER = CrossTable.Columns.Contains("NOCTDELIVERYTURNOVER") ? bllBase.Double(row["NOCTDELIVERYTURNOVER"]) : 0;
                // Delivery brokerage, turnover and refund for October are three independent reads.
                // A table with the first two but no NOCTDELREFUND gives a zero refund beside real
                // figures.
                model.NOCTDELREFUND = CrossTable.Columns.Contains("NOCTDELREFUND") ? bllBase.Double(row["NOCTDELREFUND"]) : 0;
                model.NOCTFUTBROK = CrossTable.Columns.Contains("NOCTFUTBROK") ? bllBase.Double(row["NOCTFUTBROK"]) : 0;
                model.NOCTFUTTURNOVER = CrossTable.Columns.Contains("NOCTFUTTURNOVER") ? bllBase.Double(row["NOCTFUTTURNOVER"]) : 0;
                model.NOCTFUTREFUND = CrossTable.Columns.Contains("NOCTFUTREFUND") ? bllBase.Double(row["NOCTFUTREFUND"]) : 0;
                model.NOCTOPTBROK = CrossTable.Columns.Contains("NOCTOPTBROK") ? bllBase.Double(row["NOCTOPTBROK"]) : 0;
                model.NOCTOPTTURNOVER = CrossTable.Columns.Contains("NOCTOPTTURNOVER") ? bllBase.Double(row["NOCTOPTTURNOVER"]) : 0;
                model.NOCTOPTREFUND = CrossTable.Columns.Contains("NOCTOPTREFUND") ? bllBase.Double(row["NOCTOPTREFUND"]) : 0;
                model.NOCTCURRFUTBROK = CrossTable.Columns.Contains("NOCTCURRFUTBROK") ? bllBase.Double(row["NOCTCURRFUTBROK"]) : 0;
                model.NOCTCURRFUTTURNOVER = CrossTable.Columns.Contains("NOCTCURRFUTTURNOVER") ? bllBase.Double(row["NOCTCURRFUTTURNOVER"]) : 0;
                model.NOCTCURRFUTREFUND = CrossTable.Columns.Contains("NOCTCURRFUTREFUND") ? bllBase.Double(row["NOCTCURRFUTREFUND"]) : 0;
                model.NOCTCURROPTBROK = CrossTable.Columns.Contains("NOCTCURROPTBROK") ? bllBase.Double(row["NOCTCURROPTBROK"]) : 0;
                model.NOCTCURROPTTURNOVER = CrossTable.Columns.Contains("NOCTCURROPTTURNOVER") ? bllBase.Double(row["NOCTCURROPTTURNOVER"]) : 0;
                model.NOCTCURROPTREFUND = CrossTable.Columns.Contains("NOCTCURROPTREFUND") ? bllBase.Double(row["NOCTCURROPTREFUND"]) : 0;
                // October gross brokerage is copied unchanged, even if it is smaller than the sum
                // of the October product lines.
                model.NOCTGROSSBROK = CrossTable.Columns.Contains("NOCTGROSSBROK") ? bllBase.Double(row["NOCTGROSSBROK"]) : 0;
                model.NOCTGROSSTURNOVER = CrossTable.Columns.Contains("NOCTGROSSTURNOVER") ? bllBase.Double(row["NOCTGROSSTURNOVER"]) : 0;
                model.NOCTSUBBROKERAGE = CrossTable.Columns.Contains("NOCTSUBBROKERAGE") ? bllBase.Double(row["NOCTSUBBROKERAGE"]) : 0;
                model.NOCTINCLAMOUNT = CrossTable.Columns.Contains("NOCTINCLAMOUNT") ? bllBase.Double(row["NOCTINCLAMOUNT"]) : 0;
                model.NOCTNETBROKERAGE = CrossTable.Columns.Contains("NOCTNETBROKERAGE") ? bllBase.Double(row["NOCTNETBROKERAGE"]) : 0;
                model.NOCTPERCENTAGE = CrossTable.Columns.Contains("NOCTPERCENTAGE") ? bllBase.Double(row["NOCTPERCENTAGE"]) : 0;
                // This is the last October field. November starts next with the same normal
                // brokerage field.
                model.NOCTNETPERCENTAGE = CrossTable.Columns.Contains("NOCTNETPERCENTAGE") ? bllBase.Double(row["NOCTNETPERCENTAGE"]) : 0;

                // The November block has the same 26 fields in the same order as April.
                model.NNOVNORMALBROK = CrossTable.Columns.Contains("NNOVNORMALBROK") ? bllBase.Double(row["NNOVNORMALBROK"]) : 0;
                model.NNOVNORMALTURNOVER = CrossTable.Columns.Contains("NNOVNORMALTURNOVER") ? bllBase.Double(row["NNOVNORMALTURNOVER"]) : 0;
                model.NNOVNORMALREFUND = CrossTable.Columns.Contains("NNOVNORMALREFUND") ? bllBase.Double(row["NNOVNORMALREFUND"]) : 0;
                // November client trades are the fourth field of the block, the same position as
                // in every other month.
                model.NNOVCLIENTTRADES = CrossTable.Columns.Contains("NNOVCLIENTTRADES") ? bllBase.Double(row["NNOVCLIENTTRADES"]) : 0;
                model.NNOVDELIVERYBROK = CrossTable.Columns.Contains("NNOVDELIVERYBROK") ? bllBase.Double(row["NNOVDELIVERYBROK"]) : 0;
                model.NNOVDELIVERYTURNOVER = CrossTable.Columns.Contains("NNOVDELIVERYTURNOVER") ? bllBase.Double(row["NNOVDELIVERYTURNOVER"]) : 0;
                model.NNOVDELREFUND = CrossTable.Columns.Contains("NNOVDELREFUND") ? bllBase.Double(row["NNOVDELREFUND"]) : 0;
                model.NNOVFUTBROK = CrossTable.Columns.Contains("NNOVFUTBROK") ? bllBase.Double(row["NNOVFUTBROK"]) : 0;
                model.NNOVFUTTURNOVER = CrossTable.Columns.Contains("NNOVFUTTURNOVER") ? bllBase.Double(row["NNOVFUTTURNOVER"]) : 0;
                model.NNOVFUTREFUND = CrossTable.Columns.Contains("NNOVFUTREFUND") ? bllBase.Double(row["NNOVFUTREFUND"]) : 0;
                model.NNOVOPTBROK = CrossTable.Columns.Contains("NNOVOPTBROK") ? bllBase.Double(row["NNOVOPTBROK"]) : 0;
                model.NNOVOPTTURNOVER = CrossTable.Columns.Contains("NNOVOPTTURNOVER") ? bllBase.Double(row["NNOVOPTTURNOVER"]) : 0;
                model.NNOVOPTREFUND = CrossTable.Columns.Contains("NNOVOPTREFUND") ? bllBase.Double(row["NNOVOPTREFUND"]) : 0;
                model.NNOVCURRFUTBROK = CrossTable.Columns.Contains("NNOVCURRFUTBROK") ? bllBase.Double(row["NNOVCURRFUTBROK"]) : 0;
                model.NNOVCURRFUTTURNOVER = CrossTable.Columns.Contains("NNOVCURRFUTTURNOVER") ? bllBase.Double(row["NNOVCURRFUTTURNOVER"]) : 0;
                model.NNOVCURRFUTREFUND = CrossTable.Columns.Contains("NNOVCURRFUTREFUND") ? bllBase.Double(row["NNOVCURRFUTREFUND"]) : 0;
                model.NNOVCURROPTBROK = CrossTable.Columns.Contains("NNOVCURROPTBROK") ? bllBase.Double(row["NNOVCURROPTBROK"]) : 0;
                model.NNOVCURROPTTURNOVER = CrossTable.Columns.Contains("NNOVCURROPTTURNOVER") ? bllBase.Double(row["NNOVCURROPTTURNOVER"]) : 0;
                model.NNOVCURROPTREFUND = CrossTable.Columns.Contains("NNOVCURROPTREFUND") ? bllBase.Double(row["NNOVCURROPTREFUND"]) : 0;
                // November gross figures come straight from their own columns. When a column is
                // absent, no other month's value is copied in; the field is simply 0.
                model.NNOVGROSSBROK = CrossTable.Columns.Contains("NNOVGROSSBROK") ? bllBase.Double(row["NNOVGROSSBROK"]) : 0;
                model.NNOVGROSSTURNOVER = CrossTable.Columns.Contains("NNOVGROSSTURNOVER") ? bllBase.Double(row["NNOVGROSSTURNOVER"]) : 0;
                model.NNOVSUBBROKERAGE = CrossTable.Columns.Contains("NNOVSUBBROKERAGE") ? bllBase.Double(row["NNOVSUBBROKERAGE"]) : 0;
                model.NNOVINCLAMOUNT = CrossTable.Columns.Contains("NNOVINCLAMOUNT") ? bllBase.Double(row["NNOVINCLAMOUNT"]) : 0;
                model.NNOVNETBROKERAGE = CrossTable.Columns.Contains("NNOVNETBROKERAGE") ? bllBase.Double(row["NNOVNETBROKERAGE"]) : 0;
                model.NNOVPERCENTAGE = CrossTable.Columns.Contains("NNOVPERCENTAGE") ? bllBase.Double(row["NNOVPERCENTAGE"]) : 0;
                // The November net percentage is read as given. Nothing here checks it against
                // November net brokerage or turnover.
                model.NNOVNETPERCENTAGE = CrossTable.Columns.Contains("NNOVNETPERCENTAGE") ? bllBase.Double(row["NNOVNETPERCENTAGE"]) : 0;


                // The December block is the last. No January to March columns are read, so any
                // such columns in CrossTable are ignored.
                model.NDECNORMALBROK = CrossTable.Columns.Contains("NDECNORMALBROK") ? bllBase.Double(row["NDECNORMALBROK"]) : 0;
                // The December turnover fields follow. After this block no further column names
                // are tested.
                model.NDECNORMALTURNOVER = CrossTable.Columns.Contains("NDECNORMALTURNOVER") ? bllBase.Double(row["NDECNORMALTURNOVER"]) : 0;
                model.NDECNORMALREFUND = CrossTable.Columns.Contains("NDECNORMALREFUND") ? bllBase.Double(row["NDECNORMALREFUND"]) : 0;
                // December client trades follow the same rule as every month. A present column
                // gives the helper's value, and an absent column gives 0.
                model.NDECCLIENTTRADES = CrossTable.Columns.Contains("NDECCLIENTTRADES") ? bllBase.Double(row["NDECCLIENTTRADES"]) : 0;
                model.NDECDELIVERYBROK = CrossTable.Columns.Contains("NDECDELIVERYBROK") ? bllBase.Double(row["NDECDELIVERYBROK"]) : 0;
                model.NDECDELIVERYTURNOVER = CrossTable.Columns.Contains("NDECDELIVERYTURNOVER") ? bllBase.Double(row["NDECDELIVERYTURNOVER"]) : 0;
                // NDECDELREFUND is the ninth and last of the short DELREFUND columns.
                model.NDECDELREFUND = CrossTable.Columns.Contains("NDECDELREFUND") ? bllBase.Double(row["NDECDELREFUND"]) : 0;
                model.NDECFUTBROK = CrossTable.Columns.Contains("NDECFUTBROK") ? bllBase.Double(row["NDECFUTBROK"]) : 0;
                model.NDECFUTTURNOVER = CrossTable.Columns.Contains("NDECFUTTURNOVER") ? bllBase.Double(row["NDECFUTTURNOVER"]) : 0;
                model.NDECFUTREFUND = CrossTable.Columns.Contains("NDECFUTREFUND") ? bllBase.Double(row["NDECFUTREFUND"]) : 0;
                model.NDECOPTBROK = CrossTable.Columns.Contains("NDECOPTBROK") ? bllBase.Double(row["NDECOPTBROK"]) : 0;
                model.NDECOPTTURNOVER = CrossTable.Columns.Contains("NDECOPTTURNOVER") ? bllBase.Double(row["NDECOPTTURNOVER"]) : 0;
                model.NDECOPTREFUND = CrossTable.Columns.Contains("NDECOPTREFUND") ? bllBase.Double(row["NDECOPTREFUND"]) : 0;
                model.NDECCURRFUTBROK = CrossTable.Columns.Contains("NDECCURRFUTBROK") ? bllBase.Double(row["NDECCURRFUTBROK"]) : 0;
                model.NDECCURRFUTTURNOVER = CrossTable.Columns.Contains("NDECCURRFUTTURNOVER") ? bllBase.Double(row["NDECCURRFUTTURNOVER"]) : 0;
                model.NDECCURRFUTREFUND = CrossTable.Columns.Contains("NDECCURRFUTREFUND") ? bllBase.Double(row["NDECCURRFUTREFUND"]) : 0;
                model.NDECCURROPTBROK = CrossTable.Columns.Contains("NDECCURROPTBROK") ? bllBase.Double(row["NDECCURROPTBROK"]) : 0;
                model.NDECCURROPTTURNOVER = CrossTable.Columns.Contains("NDECCURROPTTURNOVER") ? bllBase.Double(row["NDECCURROPTTURNOVER"]) : 0;
                model.NDECCURROPTREFUND = CrossTable.Columns.Contains("NDECCURROPTREFUND") ? bllBase.Double(row["NDECCURROPTREFUND"]) : 0;
                // December gross brokerage is the last gross figure read. With no January to March
                // fields, a full run across the nine months ends here.
                model.NDECGROSSBROK = CrossTable.Columns.Contains("NDECGROSSBROK") ? bllBase.Double(row["NDECGROSSBROK"]) : 0;
                model.NDECGROSSTURNOVER = CrossTable.Columns.Contains("NDECGROSSTURNOVER") ? bllBase.Double(row["NDECGROSSTURNOVER"]) : 0;
                model.NDECSUBBROKERAGE = CrossTable.Columns.Contains("NDECSUBBROKERAGE") ? bllBase.Double(row["NDECSUBBROKERAGE"]) : 0;
                model.NDECINCLAMOUNT = CrossTable.Columns.Contains("NDECINCLAMOUNT") ? bllBase.Double(row["NDECINCLAMOUNT"]) : 0;
                model.NDECNETBROKERAGE = CrossTable.Columns.Contains("NDECNETBROKERAGE") ? bllBase.Double(row["NDECNETBROKERAGE"]) : 0;
                model.NDECPERCENTAGE = CrossTable.Columns.Contains("NDECPERCENTAGE") ? bllBase.Double(row["NDECPERCENTAGE"]) : 0;
                // The December net percentage is the final assignment. At return, every property
                // set in this method holds either a read value or its fallback. The row passed in
                // is only read, never written.
                model.NDECNETPERCENTAGE = CrossTable.Columns.Contains("NDECNETPERCENTAGE") ? bllBase.Double(row["NDECNETPERCENTAGE"]) : 0;

                // The model is always returned filled, since every field has a fallback. A row
                // with none of the expected columns still produces a line with empty text and
                // zeros, and still uses up one value of Month.
                return model;
            }
        }
        #endregion


    }
}
