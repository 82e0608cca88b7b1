/*
 * Turns each row of a cross-month result table into a getFamilyCrossMonth record, numbering the
 * rows as it goes. The caller sets ResultTable and a starting Month on one CrossMonthRowMapper4
 * instance, then calls MapRow once per row in the order the records should be numbered. Month is
 * the only state carried between calls. Each member reads its column only when ResultTable's
 * schema lists that column, and otherwise falls back to empty text or zero. One record holds
 * region and zone codes and names, a region client count, the exchange level, a previous-year
 * flag, and then the same block of per-segment brokerage, turnover, refund and percentage figures
 * for each month from April through December.
 */
using Model;
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Web;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed partial class CrossMonthRowMapper4
        {
            /// <summary>
            /// Running counter, not a calendar month. MapRow copies its current value into RowId
            /// and then adds one, so the first mapped row gets the starting value. Starting at 1
            /// and mapping three rows gives RowIds 1, 2 and 3 and leaves Month at 4. If it is never
            /// set, numbering starts at 0. The counter is never reset by this class, so reusing one
            /// instance for a second table continues the count where the first table stopped. The
            /// value also depends on call order, so mapping rows in a different order, or from
            /// several threads at once, changes which row gets which id.
            /// </summary>
            public int Month;
            /// <summary>
            /// Schema used for every Columns.Contains check in MapRow. Values are still read from
            /// the row passed in, so the row must come from this table or from one with the same
            /// columns. If ResultTable lists a column that the row's own table lacks, the DataRow
            /// indexer throws instead of falling back. If ResultTable is left null, the first
            /// Contains check throws NullReferenceException before any member is read. A column
            /// absent from both gives the fallback value, empty text or zero, for that member only.
            /// Extra columns in the row that are not named below are ignored.
            /// </summary>
            public System.Data.DataTable ResultTable;
            /// <summary>
            /// Builds one record from one row. Every member is copied as returned, and no sum, net
            /// figure or percentage is worked out here. RowId is the first member in the
            /// initializer, so Month has already been advanced before any column is read. If a
            /// later column read throws, that row's id is used up, and the next successful row
            /// skips a number: rows numbered 5, then a failure, then 7. The ROCODE and RONAME
            /// values go through StringWithoutTrim. The zone codes, zone names and exchange level
            /// go through String. A column whose name differs in spelling from those listed below
            /// is not picked up.
            /// </summary>
            internal Model.getFamilyCrossMonth MapRow(System.Data.DataRow dr)
            {
                // CPREVIOUSYEAR becomes "Yes" when the text holds an uppercase Y anywhere and "No"
                // otherwise. It becomes empty when the column is absent. The check is ordinal and
                // case-sensitive, so "Y" and "YES" give "Yes", while "N" and a lowercase "y" give
                // "No". Every numeric member, including the client count NREGIONCLIENTS and each
                // month's client trades, is read through bllBase.Double, so counts arrive as
                // doubles. The nine monthly blocks repeat one shape: normal, delivery, futures,
                // options, currency futures and currency options figures, followed by gross,
                // sub-brokerage, included amount, net brokerage and the two percentages.
                var crossMonth = new Model.getFamilyCrossMonth
                {
                    RowId = Month++,
                    CROCODE = ResultTable.Columns.Contains("CROCODE") ? (bllBase.StringWithoutTrim(dr["CROCODE"]) ?? "") : "",
                    CRONAME = ResultTable.Columns.Contains("CRONAME") ? (bllBase.StringWithoutTrim(dr["CRONAME"]) ?? "") : "",

                    CZOCODE = ResultTable.Columns.Contains("CZOCODE") ? (bllBase.String(dr["CZOCODE"]) ?? "") : "",
                    CZONAME = ResultTable.Columns.Contains("CZONAME") ? (bllBase.String(dr["CZONAME"]) ?? "") : "",

                    NREGIONCLIENTS = ResultTable.Columns.Contains("NREGIONCLIENTS") ? bllBase.Double(dr["NREGIONCLIENTS"]) : 0,

                    CEXCHLEVEL = ResultTable.Columns.Contains("CEXCHLEVEL") ? (bllBase.String(dr["CEXCHLEVEL"]) ?? "") : "",
                    CPREVIOUSYEAR = ResultTable.Columns.Contains("CPREVIOUSYEAR") ? (bllBase.String(dr["CPREVIOUSYEAR"]).Contains("Y") ? "Yes" : "No") : "",

                    NAPRNORMALBROK = ResultTable.Columns.Contains("NAPRNORMALBROK") ? bllBase.Double(dr["NAPRNORMALBROK"]) : 0,
                    NAPRNORMALTURNOVER = ResultTable.Columns.Contains("NAPRNORMALTURNOVER") ? bllBase.Double(dr["NAPRNORMALTURNOVER"]) : 0,
                    NAPRNORMALREFUND = ResultTable.Columns.Contains("NAPRNORMALREFUND") ? bllBase.Double(dr["NAPRNORMALREFUND"]) : 0,
                    NAPRCLIENTTRADES = ResultTable.Columns.Contains("NAPRCLIENTTRADES") ? bllBase.Double(dr["NAPRCLIENTTRADES"]) : 0,

                    NAPRDELIVERYBROK = ResultTable.Columns.Contains("NAPRDELIVERYBROK") ? bllBase.Double(dr["NAPRDELIVERYBROK"]) : 0,
                    NAPRDELIVERYTURNOVER = ResultTable.Columns.Contains("NAPRDELIVERYTURNOVER") ? bllBase.Double(dr["NAPRDELIVERYTURNOVER"]) : 0,
                    NAPRDELREFUND = ResultTable.Columns.Contains("NAPRDELREFUND") ? bllBase.Double(dr["NAPRDELREFUND"]) : 0,

                    NAPRFUTBROK = ResultTable.Columns.Contains("NAPRFUTBROK") ? bllBase.Double(dr["NAPRFUTBROK"]) : 0,
                    NAPRFUTTURNOVER = ResultTable.Columns.Contains("NAPRFUTTURNOVER") ? bllBase.Double(dr["NAPRFUTTURNOVER"]) : 0,
                    NAPRFUTREFUND = ResultTable.Columns.Contains("NAPRFUTREFUND") ? bllBase.Double(dr["NAPRFUTREFUND"]) : 0,

                    NAPROPTBROK = ResultTable.Columns.Contains("NAPROPTBROK") ? bllBase.Double(dr["NAPROPTBROK"]) : 0,
                    NAPROPTTURNOVER = ResultTable.Columns.Contains("NAPROPTTURNOVER") ? bllBase.Double(dr["NAPROPTTURNOVER"]) : 0,
                    NAPROPTREFUND = ResultTable.Columns.Contains("NAPROPTREFUND") ? bllBase.Double(dr["NAPROPTREFUND"]) : 0,

                    NAPRCURRFUTBROK = ResultTable.Columns.Contains("NAPRCURRFUTBROK") ? bllBase.Double(dr["NAPRCURRFUTBROK"]) : 0,
                    NAPRCURRFUTTURNOVER = ResultTable.Columns.Contains("NAPRCURRFUTTURNOVER") ? bllBase.Double(dr["NAPRCURRFUTTURNOVER"]) : 0,
                    NAPRCURRFUTREFUND = ResultTable.Columns.Contains("NAPRCURRFUTREFUND") ? bllBase.Double(dr["NAPRCURRFUTREFUND"]) : 0,

                    NAPRCURROPTBROK = ResultTable.Columns.Contains("NAPRCURROPTBROK") ? bllBase.Double(dr["NAPRCURROPTBROK"]) : 0,
                    NAPRCURROPTTURNOVER = ResultTable.Columns.Contains("NAPRCURROPTTURNOVER") ? bllBase.Double(dr["NAPRCURROPTTURNOVER"]) : 0,
                    NAPRCURROPTREFUND = ResultTable.Columns.Contains("NAPRCURROPTREFUND") ? bllBase.Double(dr["NAPRCURROPTREFUND"]) : 0,

                    NAPRGROSSBROK = ResultTable.Columns.Contains("NAPRGROSSBROK") ? bllBase.Double(dr["NAPRGROSSBROK"]) : 0,
                    NAPRGROSSTURNOVER = ResultTable.Columns.Contains("NAPRGROSSTURNOVER") ? bllBase.Double(dr["NAPRGROSSTURNOVER"]) : 0,
                    NAPRSUBBROKERAGE = ResultTable.Columns.Contains("NAPRSUBBROKERAGE") ? bllBase.Double(dr["NAPRSUBBROKERAGE"]) : 0,
                    NAPRINCLAMOUNT = ResultTable.Columns.Contains("NAPRINCLAMOUNT") ? bllBase.Double(dr["NAPRINCLAMOUNT"]) : 0,

                    NAPRNETBROKERAGE = ResultTable.Columns.Contains("NAPRNETBROKERAGE") ? bllBase.Double(dr["NAPRNETBROKERAGE"]) : 0,
                    NAPRPERCENTAGE = ResultTable.Columns.Contains("NAPRPERCENTAGE") ? bllBase.Double(dr["NAPRPERCENTAGE"]) : 0,
                    NAPRNETPERCENTAGE = ResultTable.Columns.Contains("NAPRNETPERCENTAGE") ? bllBase.Double(dr["NAPRNETPERCENTAGE"]) : 0,

                    NMAYNORMALBROK = ResultTable.Columns.Contains("NMAYNORMALBROK") ? bllBase.Double(dr["NMAYNORMALBROK"]) : 0,
                    NMAYNORMALTURNOVER = ResultTable.Columns.Contains("NMAYNORMALTURNOVER") ? bllBase.Double(dr["NMAYNORMALTURNOVER"]) : 0,
                    NMAYNORMALREFUND = ResultTable.Columns.Contains("NMAYNORMALREFUND") ? bllBase.Double(dr["NMAYNORMALREFUND"]) : 0,
                    NMAYCLIENTTRADES = ResultTable.Columns.Contains("NMAYCLIENTTRADES") ? bllBase.Double(dr["NMAYCLIENTTRADES"]) : 0,

                    NMAYDELIVERYBROK = ResultTable.Columns.Contains("NMAYDELIVERYBROK") ? bllBase.Double(dr["NMAYDELIVERYBROK"]) : 0,
                    NMAYDELIVERYTURNOVER = ResultTable.Columns.Contains("NMAYDELIVERYTURNOVER") ? bllBase.Double(dr["NMAYDELIVERYTURNOVER"]) : 0,
                    NMAYDELREFUND = ResultTable.Columns.Contains("NMAYDELREFUND") ? bllBase.Double(dr["NMAYDELREFUND"]) : 0,

                    NMAYFUTBROK = ResultTable.Columns.Contains("NMAYFUTBROK") ? bllBase.Double(dr["NMAYFUTBROK"]) : 0,
                    NMAYFUTTURNOVER = ResultTable.Columns.Contains("NMAYFUTTURNOVER") ? bllBase.Double(dr["NMAYFUTTURNOVER"]) : 0,
                    NMAYFUTREFUND = ResultTable.Columns.Contains("NMAYFUTREFUND") ? bllBase.Double(dr["NMAYFUTREFUND"]) : 0,

                    NMAYOPTBROK = ResultTable.Columns.Contains("NMAYOPTBROK") ? bllBase.Double(dr["NMAYOPTBROK"]) : 0,
                    NMAYOPTTURNOVER = ResultTable.Columns.Contains("NMAYOPTTURNOVER") ? bllBase.Double(dr["NMAYOPTTURNOVER"]) : 0,
                    NMAYOPTREFUND = ResultTable.Columns.Contains("NMAYOPTREFUND") ? bllBase.Double(dr["NMAYOPTREFUND"]) : 0,

                    NMAYCURRFUTBROK = ResultTable.Columns.Contains("NMAYCURRFUTBROK") ? bllBase.Double(dr["NMAYCURRFUTBROK"]) : 0,
                    NMAYCURRFUTTURNOVER = ResultTable.Columns.Contains("NMAYCURRFUTTURNOVER") ? bllBase.Double(dr["NMAYCURRFUTTURNOVER"]) : 0,
                    NMAYCURRFUTREFUND = ResultTable.Columns.Contains("NMAYCURRFUTREFUND") ? bllBase.Double(dr["NMAYCURRFUTREFUND"]) : 0,

                    NMAYCURROPTBROK = ResultTable.Columns.Contains("NMAYCURROPTBROK") ? bllBase.Double(dr["NMAYCURROPTBROK"]) : 0,
                    NMAYCURROPTTURNOVER = ResultTable.Columns.Contains("NMAYCURROPTTURNOVER") ? bllBase.Double(dr["NMAYCURROPTTURNOVER"]) : 0,
                    NMAYCURROPTREFUND = ResultTable.Columns.Contains("NMAYCURROPTREFUND") ? bllBase.Double(dr["NMAYCURROPTREFUND"]) : 0,

                    NMAYGROSSBROK = ResultTable.Columns.Contains("NMAYGROSSBROK") ? bllBase.Double(dr["NMAYGROSSBROK"]) : 0,
                    NMAYGROSSTURNOVER = ResultTable.Columns.Contains("NMAYGROSSTURNOVER") ? bllBase.Double(dr["NMAYGROSSTURNOVER"]) : 0,
                    NMAYSUBBROKERAGE = ResultTable.Columns.Contains("NMAYSUBBROKERAGE") ? bllBase.Double(dr["NMAYSUBBROKERAGE"]) : 0,
                    NMAYINCLAMOUNT = ResultTable.Columns.Contains("NMAYINCLAMOUNT") ? bllBase.Double(dr["NMAYINCLAMOUNT"]) : 0,

                    NMAYNETBROKERAGE = ResultTable.Columns.Contains("NMAYNETBROKERAGE") ? bllBase.Double(dr["NMAYNETBROKERAGE"]) : 0,
                    NMAYPERCENTAGE = ResultTable.Columns.Contains("NMAYPERCENTAGE") ? bllBase.Double(dr["NMAYPERCENTAGE"]) : 0,
                    NMAYNETPERCENTAGE = ResultTable.Columns.Contains("NMAYNETPERCENTAGE") ? bllBase.Double(dr["NMAYNETPERCENTAGE"]) : 0,

                    NJUNNORMALBROK = ResultTable.Columns.Contains("NJUNNORMALBROK") ? bllBase.Double(dr["NJUNNORMALBROK"]) : 0,
                    NJUNNORMALTURNOVER = ResultTable.Columns.Contains("NJUNNORMALTURNOVER") ? bllBase.Double(dr["NJUNNORMALTURNOVER"]) : 0,
                    NJUNNORMALREFUND = ResultTable.Columns.Contains("NJUNNORMALREFUND") ? bllBase.Double(dr["NJUNNORMALREFUND"]) : 0,
                    NJUNCLIENTTRADES = ResultTable.Columns.Contains("NJUNCLIENTTRADES") ? bllBase.Double(dr["NJUNCLIENTTRADES"]) : 0,

                    NJUNDELIVERYBROK = ResultTable.Columns.Contains("NJUNDELIVERYBROK") ? bllBase.Double(dr["NJUNDELIVERYBROK"]) : 0,
                    NJUNDELIVERYTURNOVER = ResultTable.Columns.Contains("NJUNDELIVERYTURNOVER") ? bllBase.Double(dr["NJUNDELIVERYTURNOVER"]) : 0,
                    NJUNDELREFUND = ResultTable.Columns.Contains("NJUNDELREFUND") ? bllBase.Double(dr["NJUNDELREFUND"]) : 0,

                    NJUNFUTBROK = ResultTable.Columns.Contains("NJUNFUTBROK") ? bllBase.Double(dr["NJUNFUTBROK"]) : 0,
                    NJUNFUTTURNOVER = ResultTable.Columns.Contains("NJUNFUTTURNOVER") ? bllBase.Double(dr["NJUNFUTTURNOVER"]) : 0,
                    NJUNFUTREFUND = ResultTable.Columns.Contains("NJUNFUTREFUND") ? bllBase.Double(dr["NJUNFUTREFUND"]) : 0,

                    NJUNOPTBROK = ResultTable.Columns.Contains("NJUNOPTBROK") ? bllBase.Double(dr["NJUNOPTBROK"]) : 0,
                    NJUNOPTTURNOVER = ResultTable.Columns.Contains("NJUNOPTTURNOVER") ? bllBase.Double(dr["NJUNOPTTURNOVER"]) : 0,
                    NJUNOPTREFUND = ResultTable.Columns.Contains("NJUNOPTREFUND") ? bllBase.Double(dr["NJUNOPTREFUND"]) : 0,

                    NJUNCURRFUTBROK = ResultTable.Columns.Contains("NJUNCURRFUTBROK") ? bllBase.Double(dr["NJUNCURRFUTBROK"]) : 0,
                    NJUNCURRFUTTURNOVER = ResultTable.Columns.Contains("NJUNCURRFUTTURNOVER") ? bllBase.Double(dr["NJUNCURRFUTTURNOVER"]) : 0,
                    NJUNCURRFUTREFUND = ResultTable.Columns.Contains("NJUNCURRFUTREFUND") ? bllBase.Double(dr["NJUNCURRFUTREFUND"]) : 0,

                    NJUNCURROPTBROK = ResultTable.Columns.Contains("NJUNCURROPTBROK") ? bllBase.Double(dr["NJUNCURROPTBROK"]) : 0,
                    NJUNCURROPTTURNOVER = ResultTable.Columns.Contains("NJUNCURROPTTURNOVER") ? bllBase.Double(dr["NJUNCURROPTTURNOVER"]) : 0,
                    NJUNCURROPTREFUND = ResultTable.Columns.Contains("NJUNCURROPTREFUND") ? bllBase.Double(dr["NJUNCURROPTREFUND"]) : 0,

                    NJUNGROSSBROK = ResultTable.Columns.Contains("NJUNGROSSBROK") ? bllBase.Double(dr["NJUNGROSSBROK"]) : 0,
                    NJUNGROSSTURNOVER = ResultTable.Columns.Contains("NJUNGROSSTURNOVER") ? bllBase.Double(dr["NJUNGROSSTURNOVER"]) : 0,
                    NJUNSUBBROKERAGE = ResultTable.Columns.Contains("NJUNSUBBROKERAGE") ? bllBase.Double(dr["NJUNSUBBROKERAGE"]) : 0,
                    NJUNINCLAMOUNT = ResultTable.Columns.Contains("NJUNINCLAMOUNT") ? bllBase.Double(dr["NJUNINCLAMOUNT"]) : 0,

                    NJUNNETBROKERAGE = ResultTable.Columns.Contains("NJUNNETBROKERAGE") ? bllBase.Double(dr["NJUNNETBROKERAGE"]) : 0,
                    NJUNPERCENTAGE = ResultTable.Columns.Contains("NJUNPERCENTAGE") ? bllBase.Double(dr["NJUNPERCENTAGE"]) : 0,
                    NJUNNETPERCENTAGE = ResultTable.Columns.Contains("NJUNNETPERCENTAGE") ? bllBase.Double(dr["NJUNNETPERCENTAGE"]) : 0,

                    NJULNORMALBROK = ResultTable.Columns.Contains("NJULNORMALBROK") ? bllBase.Double(dr["NJULNORMALBROK"]) : 0,
                    NJULNORMALTURNOVER = ResultTable.Columns.Contains("NJULNORMALTURNOVER") ? bllBase.Double(dr["NJULNORMALTURNOVER"]) : 0,
                    NJULNORMALREFUND = ResultTable.Columns.Contains("NJULNORMALREFUND") ? bllBase.Double(dr["NJULNORMALREFUND"]) : 0,
                    NJULCLIENTTRADES = ResultTable.Columns.Contains("NJULCLIENTTRADES") ? bllBase.Double(dr["NJULCLIENTTRADES"]) : 0,

                    NJULDELIVERYBROK = ResultTable.Columns.Contains("NJULDELIVERYBROK") ? bllBase.Double(dr["NJULDELIVERYBROK"]) : 0,
                    NJULDELIVERYTURNOVER = ResultTable.Columns.Contains("NJULDELIVERYTURNOVER") ? bllBase.Double(dr["NJULDELIVERYTURNOVER"]) : 0,
                    NJULDELREFUND = ResultTable.Columns.Contains("NJULDELREFUND") ? bllBase.Double(dr["NJULDELREFUND"]) : 0,

                    NJULFUTBROK = ResultTable.Columns.Contains("NJULFUTBROK") ? bllBase.Double(dr["NJULFUTBROK"]) : 0,
                    NJULFUTTURNOVER = ResultTable.Columns.Contains("NJULFUTTURNOVER") ? bllBase.Double(dr["NJULFUTTURNOVER"]) : 0,
                    NJULFUTREFUND = ResultTable.Columns.Contains("NJULFUTREFUND") ? bllBase.Double(dr["NJULFUTREFUND"]) : 0,

                    NJULOPTBROK = ResultTable.Columns.Contains("NJULOPTBROK") ? bllBase.Double(dr["NJULOPTBROK"]) : 0,
                    NJULOPTTURNOVER = ResultTable.Columns.Contains("NJULOPTTURNOVER") ? bllBase.Double(dr["NJULOPTTURNOVER"]) : 0,
                    NJULOPTREFUND = ResultTable.Columns.Contains("NJULOPTREFUND") ? bllBase.Double(dr["NJULOPTREFUND"]) : 0,

                    NJULCURRFUTBROK = ResultTable.Columns.Contains("NJULCURRFUTBROK") ? bllBase.Double(dr["NJULCURRFUTBROK"]) : 0,
                    NJULCURRFUTTURNOVER = ResultTable.Columns.Contains("NJULCURRFUTTURNOVER") ? bllBase.Double(dr["NJULCURRFUTTURNOVER"]) : 0,
                    NJULCURRFUTREFUND = ResultTable.Columns.Contains("NJULCURRFUTREFUND") ? bllBase.Double(dr["NJULCURRFUTREFUND"]) : 0,

                    NJULCURROPTBROK = ResultTable.Columns.Contains("NJULCURROPTBROK") ? bllBase.Double(dr["NJULCURROPTBROK"]) : 0,
                    NJULCURROPTTURNOVER = ResultTable.Columns.Contains("NJULCURROPTTURNOVER") ? bllBase.Double(dr["NJULCURROPTTURNOVER"]) : 0,
                    NJULCURROPTREFUND = ResultTable.Columns.Contains("NJULCURROPTREFUND") ? bllBase.Double(dr["NJULCURROPTREFUND"]) : 0,

                    NJULGROSSBROK = ResultTable.Columns.Contains("NJULGROSSBROK") ? bllBase.Double(dr["NJULGROSSBROK"]) : 0,
                    NJULGROSSTURNOVER = ResultTable.Columns.Contains("NJULGROSSTURNOVER") ? bllBase.Double(dr["NJULGROSSTURNOVER"]) : 0,
                    NJULSUBBROKERAGE = ResultTable.Columns.Contains("NJULSUBBROKERAGE") ? bllBase.Double(dr["NJULSUBBROKERAGE"]) : 0,
                    NJULINCLAMOUNT = ResultTable.Columns.Contains("NJULINCLAMOUNT") ? bllBase.Double(dr["NJULINCLAMOUNT"]) : 0,

                    NJULNETBROKERAGE = ResultTable.Columns.Contains("NJULNETBROKERAGE") ? bllBase.Double(dr["NJULNETBROKERAGE"]) : 0,
                    NJULPERCENTAGE = ResultTable.Columns.Contains("NJULPERCENTAGE") ? bllBase.Double(dr["NJULPERCENTAGE"]) : 0,
                    NJULNETPERCENTAGE = ResultTable.Columns.Contains("NJULNETPERCENTAGE") ? bllBase.Double(dr["NJULNETPERCENTAGE"]) : 0,

                    NAUGNORMALBROK = ResultTable.Columns.Contains("NAUGNORMALBROK") ? bllBase.Double(dr["NAUGNORMALBROK"]) : 0,
                    NAUGNORMALTURNOVER = ResultTable.Columns.Contains("NAUGNORMALTURNOVER") ? bllBase.Double(dr["NAUGNORMALTURNOVER"]) : 0,
                    NAUGNORMALREFUND = ResultTable.Columns.Contains("NAUGNORMALREFUND") ? bllBase.Double(dr["NAUGNORMALREFUND"]) : 0,
                    NAUGCLIENTTRADES = ResultTable.Columns.Contains("NAUGCLIENTTRADES") ? bllBase.Double(dr["NAUGCLIENTTRADES"]) : 0,

                    NAUGDELIVERYBROK = ResultTable.Columns.Contains("NAUGDELIVERYBROK") ? bllBase.Double(dr["NAUGDELIVERYBROK"]) : 0,
                    NAUGDELIVERYTURNOVER = ResultTable.Columns.Contains("NAUGDELIVERYTURNOVER") ? bllBase.Double(dr["NAUGDELIVERYTURNOVER"]) : 0,
                    NAUGDELREFUND = ResultTable.Columns.Contains("NAUGDELREFUND") ? bllBase.Double(dr["NAUGDELREFUND"]) : 0,

                    NAUGFUTBROK = ResultTable.Columns.Contains("NAUGFUTBROK") ? bllBase.Double(dr["NAUGFUTBROK"]) : 0,
                    NAUGFUTTURNOVER = ResultTable.Columns.Contains("NAUGFUTTURNOVER") ? bllBase.Double(dr["NAUGFUTTURNOVER"]) : 0,
                    NAUGFUTREFUND = ResultTable.Columns.Contains("NAUGFUTREFUND") ? bllBase.Double(dr["NAUGFUTREFUND"]) : 0,

                    NAUGOPTBROK = ResultTable.Columns.Contains("NAUGOPTBROK") ? bllBase.Double(dr["NAUGOPTBROK"]) : 0,
                    NAUGOPTTURNOVER = ResultTable.Columns.Contains("NAUGOPTTURNOVER") ? bllBase.Double(dr["NAUGOPTTURNOVER"]) : 0,
                    NAUGOPTREFUND = ResultTable.Columns.Contains("NAUGOPTREFUND") ? bllBase.Double(dr["NAUGOPTREFUND"]) : 0,

                    NAUGCURRFUTBROK = ResultTable.Columns.Contains("NAUGCURRFUTBROK") ? bllBase.Double(dr["NAUGCURRFUTBROK"]) : 0,
                    NAUGCURRFUTTURNOVER = ResultTable.Columns.Contains("NAUGCURRFUTTURNOVER") ? bllBase.Double(dr["NAUGCURRFUTTURNOVER"]) : 0,
                    NAUGCURRFUTREFUND = ResultTable.Columns.Contains("NAUGCURRFUTREFUND") ? bllBase.Double(dr["NAUGCURRFUTREFUND"]) : 0,

                    NAUGCURROPTBROK = ResultTable.Columns.Contains("NAUGCURROPTBROK") ? bllBase.Double(dr["NAUGCURROPTBROK"]) : 0,
                    NAUGCURROPTTURNOVER = ResultTable.Columns.Contains("NAUGCURROPTTURNOVER") ? bllBase.Double(dr["NAUGCURROPTTURNOVER"]) : 0,
                    NAUGCURROPTREFUND = ResultTable.Columns.Contains("NAUGCURROPTREFUND") ? bllBase.Double(dr["NAUGCURROPTREFUND"]) : 0,

                    NAUGGROSSBROK = ResultTable.Columns.Contains("NAUGGROSSBROK") ? bllBase.Double(dr["NAUGGROSSBROK"]) : 0,
                    NAUGGROSSTURNOVER = ResultTable.Columns.Contains("NAUGGROSSTURNOVER") ? bllBase.Double(dr["NAUGGROSSTURNOVER"]) : 0,
                    NAUGSUBBROKERAGE = ResultTable.Columns.Contains("NAUGSUBBROKERAGE") ? bllBase.Double(dr["NAUGSUBBROKERAGE"]) : 0,
                    NAUGINCLAMOUNT = ResultTable.Columns.Contains("NAUGINCLAMOUNT") ? bllBase.Double(dr["NAUGINCLAMOUNT"]) : 0,

                    NAUGNETBROKERAGE = ResultTable.Columns.Contains("NAUGNETBROKERAGE") ? bllBase.Double(dr["NAUGNETBROKERAGE"]) : 0,
                    NAUGPERCENTAGE = ResultTable.Columns.Contains("NAUGPERCENTAGE") ? bllBase.Double(dr["NAUGPERCENTAGE"]) : 0,
                    NAUGNETPERCENTAGE = ResultTable.Columns.Contains("NAUGNETPERCENTAGE") ? bllBase.Double(dr["NAUGNETPERCENTAGE"]) : 0,

                    NSEPNORMALBROK = ResultTable.Columns.Contains("NSEPNORMALBROK") ? bllBase.Double(dr["NSEPNORMALBROK"]) : 0,
                    NSEPNORMALTURNOVER = ResultTable.Columns.Contains("NSEPNORMALTURNOVER") ? bllBase.Double(dr["NSEPNORMALTURNOVER"]) : 0,
                    NSEPNORMALREFUND = ResultTable.Columns.Contains("NSEPNORMALREFUND") ? bllBase.Double(dr["NSEPNORMALREFUND"]) : 0,
                    NSEPCLIENTTRADES = ResultTable.Columns.Contains("NSEPCLIENTTRADES") ? bllBase.Double(dr["NSEPCLIENTTRADES"]) : 0,

                    NSEPDELIVERYBROK = ResultTable.Columns.Contains("NSEPDELIVERYBROK") ? bllBase.Double(dr["NSEPDELIVERYBROK"]) : 0,
                    NSEPDELIVERYTURNOVER = ResultTable.Columns.Contains("NSEPDELIVERYTURNOVER") ? bllBase.Double(dr["NSEPDELIVERYTURNOVER"]) : 0,
                    NSEPDELREFUND = ResultTable.Columns.Contains("NSEPDELREFUND") ? bllBase.Double(dr["NSEPDELREFUND"]) : 0,

                    NSEPFUTBROK = ResultTable.Columns.Contains("NSEPFUTBROK") ? bllBase.Double(dr["NSEPFUTBROK"]) : 0,
                    NSEPFUTTURNOVER = ResultTable.Columns.Contains("NSEPFUTTURNOVER") ? bllBase.Double(dr["NSEPFUTTURNOVER"]) : 0,
                    NSEPFUTREFUND = ResultTable.Columns.Contains("NSEPFUTREFUND") ? bllBase.Double(dr["NSEPFUTREFUND"]) : 0,

                    NSEPOPTBROK = ResultTable.Columns.Contains("NSEPOPTBROK") ? bllBase.Double(dr["NSEPOPTBROK"]) : 0,
                    NSEPOPTTURNOVER = ResultTable.Columns.Contains("NSEPOPTTURNOVER") ? bllBase.Double(dr["NSEPOPTTURNOVER"]) : 0,
                    NSEPOPTREFUND = ResultTable.Columns.Contains("NSEPOPTREFUND") ? bllBase.Double(dr["NSEPOPTREFUND"]) : 0,

                    NSEPCURRFUTBROK = ResultTable.Columns.Contains("NSEPCURRFUTBROK") ? bllBase.Double(dr["NSEPCURRFUTBROK"]) : 0,
                    NSEPCURRFUTTURNOVER = ResultTable.Columns.Contains("NSEPCURRFUTTURNOVER") ? bllBase.Double(dr["NSEPCURRFUTTURNOVER"]) : 0,
                    NSEPCURRFUTREFUND = ResultTable.Columns.Contains("NSEPCURRFUTREFUND") ? bllBase.Double(dr["NSEPCURRFUTREFUND"]) : 0,

                    NSEPCURROPTBROK = ResultTable.Columns.Contains("NSEPCURROPTBROK") ? bllBase.Double(dr["NSEPCURROPTBROK"]) : 0,
                    NSEPCURROPTTURNOVER = ResultTable.Columns.Contains("NSEPCURROPTTURNOVER") ? bllBase.Double(dr["NSEPCURROPTTURNOVER"]) : 0,
                    NSEPCURROPTREFUND = ResultTable.Columns.Contains("NSEPCURROPTREFUND") ? bllBase.Double(dr["NSEPCURROPTREFUND"]) : 0,

                    NSEPGROSSBROK = ResultTable.Columns.Contains("NSEPGROSSBROK") ? bllBase.Double(dr["NSEPGROSSBROK"]) : 0,
                    NSEPGROSSTURNOVER = ResultTable.Columns.Contains("NSEPGROSSTURNOVER") ? bllBase.Double(dr["NSEPGROSSTURNOVER"]) : 0,
                    NSEPSUBBROKERAGE = ResultTable.Columns.Contains("NSEPSUBBROKERAGE") ? bllBase.Double(dr["NSEPSUBBROKERAGE"]) : 0,
                    NSEPINCLAMOUNT = ResultTable.Columns.Contains("NSEPINCLAMOUNT") ? bllBase.Double(dr["NSEPINCLAMOUNT"]) : 0,

                    NSEPNETBROKERAGE = ResultTable.Columns.Contains("NSEPNETBROKERAGE") ? bllBase.Double(dr["NSEPNETBROKERAGE"]) : 0,
                    NSEPPERCENTAGE = ResultTable.Columns.Contains("NSEPPERCENTAGE") ? bllBase.Double(dr["NSEPPERCENTAGE"]) : 0,
                    NSEPNETPERCENTAGE = ResultTable.Columns.Contains("NSEPNETPERCENTAGE") ? bllBase.Double(dr["NSEPNETPERCENTAGE"]) : 0,

                    NOCTNORMALBROK = ResultTable.Columns.Contains("NOCTNORMALBROK") ? bllBase.Double(dr["NOCTNORMALBROK"]) : 0,
                    NOCTNORMALTURNOVER = ResultTable.Columns.Contains("NOCTNORMALTURNOVER") ? bllBase.Double(dr["NOCTNORMALTURNOVER"]) : 0,
                    NOCTNORMALREFUND = ResultTable.Columns.Contains("NOCTNORMALREFUND") ? bllBase.Double(dr["NOCTNORMALREFUND"]) : 0,
                    NOCTCLIENTTRADES = ResultTable.Columns.Contains("NOCTCLIENTTRADES") ? bllBase.Double(dr["NOCTCLIENTTRADES"]) : 0,

                    NOCTDELIVERYBROK = ResultTable.Columns.Contains("NOCTDELIVERYBROK") ? bllBase.Double(dr["NOCTDELIVERYBROK"]) : 0,
                    NOCTDELIVERYTURNOVER = ResultTable.Columns.Contains("NOCTDELIVERYTURNOVER") ? bllBase.Double(dr["NOCTDELIVERYTURNOVER"]) : 0,
                    NOCTDELREFUND = ResultTable.Columns.Contains("NOCTDELREFUND") ? bllBase.Double(dr["NOCTDELREFUND"]) : 0,

                    NOCTFUTBROK = ResultTable.Columns.Contains("NOCTFUTBROK") ? bllBase.Double(dr["NOCTFUTBROK"]) : 0,
                    NOCTFUTTURNOVER = ResultTable.Columns.Contains("NOCTFUTTURNOVER") ? bllBase.Double(dr["NOCTFUTTURNOVER"]) : 0,
                    NOCTFUTREFUND = ResultTable.Columns.Contains("NOCTFUTREFUND") ? bllBase.Double(dr["NOCTFUTREFUND"]) : 0,

                    NOCTOPTBROK = ResultTable.Columns.Contains("NOCTOPTBROK") ? bllBase.Double(dr["NOCTOPTBROK"]) : 0,
                    NOCTOPTTURNOVER = ResultTable.Columns.Contains("NOCTOPTTURNOVER") ? bllBase.Double(dr["NOCTOPTTURNOVER"]) : 0,
                    NOCTOPTREFUND = ResultTable.Columns.Contains("NOCTOPTREFUND") ? bllBase.Double(dr["NOCTOPTREFUND"]) : 0,

                    NOCTCURRFUTBROK = ResultTable.Columns.Contains("NOCTCURRFUTBROK") ? bllBase.Double(dr["NOCTCURRFUTBROK"]) : 0,
                    NOCTCURRFUTTURNOVER = ResultTable.Columns.Contains("NOCTCURRFUTTURNOVER") ? bllBase.Double(dr["NOCTCURRFUTTURNOVER"]) : 0,
                    NOCTCURRFUTREFUND = ResultTable.Columns.Contains("NOCTCURRFUTREFUND") ? bllBase.Double(dr["NOCTCURRFUTREFUND"]) : 0,

                    NOCTCURROPTBROK = ResultTable.Columns.Contains("NOCTCURROPTBROK") ? bllBase.Double(dr["NOCTCURROPTBROK"]) : 0,
                    NOCTCURROPTTURNOVER = ResultTable.Columns.Contains("NOCTCURROPTTURNOVER") ? bllBase.Double(dr["NOCTCURROPTTURNOVER"]) : 0,
                    NOCTCURROPTREFUND = ResultTable.Columns.Contains("NOCTCURROPTREFUND") ? bllBase.Double(dr["NOCTCURROPTREFUND"]) : 0,

                    NOCTGROSSBROK = ResultTable.Columns.Contains("NOCTGROSSBROK") ? bllBase.Double(dr["NOCTGROSSBROK"]) : 0,
                    NOCTGROSSTURNOVER = ResultTable.Columns.Contains("NOCTGROSSTURNOVER") ? bllBase.Double(dr["NOCTGROSSTURNOVER"]) : 0,
                    NOCTSUBBROKERAGE = ResultTable.Columns.Contains("NOCTSUBBROKERAGE") ? bllBase.Double(dr["NOCTSUBBROKERAGE"]) : 0,
                    NOCTINCLAMOUNT = ResultTable.Columns.Contains("NOCTINCLAMOUNT") ? bllBase.Double(dr["NOCTINCLAMOUNT"]) : 0,

                    NOCTNETBROKERAGE = ResultTable.Columns.Contains("NOCTNETBROKERAGE") ? bllBase.Double(dr["NOCTNETBROKERAGE"]) : 0,
                    NOCTPERCENTAGE = ResultTable.Columns.Contains("NOCTPERCENTAGE") ? bllBase.Double(dr["NOCTPERCENTAGE"]) : 0,
                    NOCTNETPERCENTAGE = ResultTable.Columns.Contains("NOCTNETPERCENTAGE") ? bllBase.Double(dr["NOCTNETPERCENTAGE"]) : 0,

                    NNOVNORMALBROK = ResultTable.Columns.Contains("NNOVNORMALBROK") ? bllBase.Double(dr["NNOVNORMALBROK"]) : 0,
                    NNOVNORMALTURNOVER = ResultTable.Columns.Contains("NNOVNORMALTURNOVER") ? bllBase.Double(dr["NNOVNORMALTURNOVER"]) : 0,
                    NNOVNORMALREFUND = ResultTable.Columns.Contains("NNOVNORMALREFUND") ? bllBase.Double(dr["NNOVNORMALREFUND"]) : 0,
                    NNOVCLIENTTRADES = ResultTable.Columns.Contains("NNOVCLIENTTRADES") ? bllBase.Double(dr["NNOVCLIENTTRADES"]) : 0,

                    NNOVDELIVERYBROK = ResultTable.Columns.Contains("NNOVDELIVERYBROK") ? bllBase.Double(dr["NNOVDELIVERYBROK"]) : 0,
                    NNOVDELIVERYTURNOVER = ResultTable.Columns.Contains("NNOVDELIVERYTURNOVER") ? bllBase.Double(dr["NNOVDELIVERYTURNOVER"]) : 0,
                    NNOVDELREFUND = ResultTable.Columns.Contains("NNOVDELREFUND") ? bllBase.Double(dr["NNOVDELREFUND"]) : 0,

                    NNOVFUTBROK = ResultTable.Columns.Contains("NNOVFUTBROK") ? bllBase.Double(dr["NNOVFUTBROK"]) : 0,
                    NNOVFUTTURNOVER = ResultTable.Columns.Contains("NNOVFUTTURNOVER") ? bllBase.Double(dr["NNOVFUTTURNOVER"]) : 0,
                    NNOVFUTREFUND = ResultTable.Columns.Contains("NNOVFUTREFUND") ? bllBase.Double(dr["NNOVFUTREFUND"]) : 0,

                    NNOVOPTBROK = ResultTable.Columns.Contains("NNOVOPTBROK") ? bllBase.Double(dr["NNOVOPTBROK"]) : 0,
                    NNOVOPTTURNOVER = ResultTable.Columns.Contains("NNOVOPTTURNOVER") ? bllBase.Double(dr["NNOVOPTTURNOVER"]) : 0,
                    NNOVOPTREFUND = ResultTable.Columns.Contains("NNOVOPTREFUND") ? bllBase.Double(dr["NNOVOPTREFUND"]) : 0,

                    NNOVCURRFUTBROK = ResultTable.Columns.Contains("NNOVCURRFUTBROK") ? bllBase.Double(dr["NNOVCURRFUTBROK"]) : 0,
                    NNOVCURRFUTTURNOVER = ResultTable.Columns.Contains("NNOVCURRFUTTURNOVER") ? bllBase.Double(dr["NNOVCURRFUTTURNOVER"]) : 0,
                    NNOVCURRFUTREFUND = ResultTable.Columns.Contains("NNOVCURRFUTREFUND") ? bllBase.Double(dr["NNOVCURRFUTREFUND"]) : 0,

                    NNOVCURROPTBROK = ResultTable.Columns.Contains("NNOVCURROPTBROK") ? bllBase.Double(dr["NNOVCURROPTBROK"]) : 0,
                    NNOVCURROPTTURNOVER = ResultTable.Columns.Contains("NNOVCURROPTTURNOVER") ? bllBase.Double(dr["NNOVCURROPTTURNOVER"]) : 0,
                    NNOVCURROPTREFUND = ResultTable.Columns.Contains("NNOVCURROPTREFUND") ? bllBase.Double(dr["NNOVCURROPTREFUND"]) : 0,

                    NNOVGROSSBROK = ResultTable.Columns.Contains("NNOVGROSSBROK") ? bllBase.Double(dr["NNOVGROSSBROK"]) : 0,
                    NNOVGROSSTURNOVER = ResultTable.Columns.Contains("NNOVGROSSTURNOVER") ? bllBase.Double(dr["NNOVGROSSTURNOVER"]) : 0,
                    NNOVSUBBROKERAGE = ResultTable.Columns.Contains("NNOVSUBBROKERAGE") ? bllBase.Double(dr["NNOVSUBBROKERAGE"]) : 0,
                    NNOVINCLAMOUNT = ResultTable.Columns.Contains("NNOVINCLAMOUNT") ? bllBase.Double(dr["NNOVINCLAMOUNT"]) : 0,

                    NNOVNETBROKERAGE = ResultTable.Columns.Contains("NNOVNETBROKERAGE") ? bllBase.Double(dr["NNOVNETBROKERAGE"]) : 0,
                    NNOVPERCENTAGE = ResultTable.Columns.Contains("NNOVPERCENTAGE") ? bllBase.Double(dr["NNOVPERCENTAGE"]) : 0,
                    NNOVNETPERCENTAGE = ResultTable.Columns.Contains("NNOVNETPERCENTAGE") ? bllBase.Double(dr["NNOVNETPERCENTAGE"]) : 0,

                    NDECNORMALBROK = ResultTable.Columns.Contains("NDECNORMALBROK") ? bllBase.Double(dr["NDECNORMALBROK"]) : 0,
                    NDECNORMALTURNOVER = ResultTable.Columns.Contains("NDECNORMALTURNOVER") ? bllBase.Double(dr["NDECNORMALTURNOVER"]) : 0,
                    NDECNORMALREFUND = ResultTable.Columns.Contains("NDECNORMALREFUND") ? bllBase.Double(dr["NDECNORMALREFUND"]) : 0,
                    NDECCLIENTTRADES = ResultTable.Columns.Contains("NDECCLIENTTRADES") ? bllBase.Double(dr["NDECCLIENTTRADES"]) : 0,

                    NDECDELIVERYBROK = ResultTable.Columns.Contains("NDECDELIVERYBROK") ? bllBase.Double(dr["NDECDELIVERYBROK"]) : 0,
                    NDECDELIVERYTURNOVER = ResultTable.Columns.Contains("NDECDELIVERYTURNOVER") ? bllBase.Double(dr["NDECDELIVERYTURNOVER"]) : 0,
                    NDECDELREFUND = ResultTable.Columns.Contains("NDECDELREFUND") ? bllBase.Double(dr["NDECDELREFUND"]) : 0,

                    NDECFUTBROK = ResultTable.Columns.Contains("NDECFUTBROK") ? bllBase.Double(dr["NDECFUTBROK"]) : 0,
                    NDECFUTTURNOVER = ResultTable.Columns.Contains("NDECFUTTURNOVER") ? bllBase.Double(dr["NDECFUTTURNOVER"]) : 0,
                    NDECFUTREFUND = ResultTable.Columns.Contains("NDECFUTREFUND") ? bllBase.Double(dr["NDECFUTREFUND"]) : 0,

                    NDECOPTBROK = ResultTable.Columns.Contains("NDECOPTBROK") ? bllBase.Double(dr["NDECOPTBROK"]) : 0,
                    NDECOPTTURNOVER = ResultTable.Columns.Contains("NDECOPTTURNOVER") ? bllBase.Double(dr["NDECOPTTURNOVER"]) : 0,
                    NDECOPTREFUND = ResultTable.Columns.Contains("NDECOPTREFUND") ? bllBase.Double(dr["NDECOPTREFUND"]) : 0,

                    NDECCURRFUTBROK = ResultTable.Columns.Contains("NDECCURRFUTBROK") ? bllBase.Double(dr["NDECCURRFUTBROK"]) : 0,
                    NDECCURRFUTTURNOVER = ResultTable.Columns.Contains("NDECCURRFUTTURNOVER") ? bllBase.Double(dr["NDECCURRFUTTURNOVER"]) : 0,
                    NDECCURRFUTREFUND = ResultTable.Columns.Contains("NDECCURRFUTREFUND") ? bllBase.Double(dr["NDECCURRFUTREFUND"]) : 0,

                    NDECCURROPTBROK = ResultTable.Columns.Contains("NDECCURROPTBROK") ? bllBase.Double(dr["NDECCURROPTBROK"]) : 0,
                    NDECCURROPTTURNOVER = ResultTable.Columns.Contains("NDECCURROPTTURNOVER") ? bllBase.Double(dr["NDECCURROPTTURNOVER"]) : 0,
                    NDECCURROPTREFUND = ResultTable.Columns.Contains("NDECCURROPTREFUND") ? bllBase.Double(dr["NDECCURROPTREFUND"]) : 0,

                    NDECGROSSBROK = ResultTable.Columns.Contains("NDECGROSSBROK") ? bllBase.Double(dr["NDECGROSSBROK"]) : 0,
                    NDECGROSSTURNOVER = ResultTable.Columns.Contains("NDECGROSSTURNOVER") ? bllBase.Double(dr["NDECGROSSTURNOVER"]) : 0,
                    NDECSUBBROKERAGE = ResultTable.Columns.Contains("NDECSUBBROKERAGE") ? bllBase.Double(dr["NDECSUBBROKERAGE"]) : 0,
                    NDECINCLAMOUNT = ResultTable.Columns.Contains("NDECINCLAMOUNT") ? bllBase.Double(dr["NDECINCLAMOUNT"]) : 0,

                    NDECNETBROKERAGE = ResultTable.Columns.Contains("NDECNETBROKERAGE") ? bllBase.Double(dr["NDECNETBROKERAGE"]) : 0,
                    NDECPERCENTAGE = ResultTable.Columns.Contains("NDECPERCENTAGE") ? bllBase.Double(dr["NDECPERCENTAGE"]) : 0,
                    NDECNETPERCENTAGE = ResultTable.Columns.Contains("NDECNETPERCENTAGE") ? bllBase.Double(dr["NDECNETPERCENTAGE"]) : 0,
                };
                // Returns a new record on each call. No record is cached or reused, so callers may
                // change the result without touching later rows. The only effect that outlives the
                // call is the advanced Month counter. Because the record is built entirely inside
                // the object initializer, a failing column read means no record is returned for
                // that row, although the counter has already moved on. Members whose column is
                // absent keep the fallback given in the initializer, empty text or zero. A zero
                // therefore cannot tell a caller whether the figure was truly zero or simply not
                // returned by the query.
                return crossMonth;
            }
        }
    }
}
