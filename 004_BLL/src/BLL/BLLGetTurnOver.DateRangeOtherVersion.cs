/*
 * Builds a list of turnover records for a date range by asking the data layer for a DataTable and
 * turning each row into a getTurnOver object. The range arrives as two strings and is passed to
 * the data layer as-is, with no parsing or checks here. Text, rank, pie and split brokerage
 * columns are optional. The money and volume columns are required.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Returns one getTurnOver per row, in the order the data layer returned the rows. It never
        /// returns null: when there is no data, the list is empty.
        /// </summary>
        public List<getTurnOver> Pgetturnover(string From, string To)
        {
            // Starts as an empty list, so the early return below hands callers something they can
            // enumerate safely.
            List<getTurnOver> lstgetTurnOver = new List<getTurnOver>();
            // A fresh data-layer object is created on each call, and nothing is cached between
            // calls.
            DataTable dt = new DAL.DALGetTurnOver().Pgetturnover(From, To);
            // Covers both a null table and a table with zero rows. In either case the caller gets
            // an empty list instead of an exception.
            if (dt == null || dt.Rows.Count == 0) return lstgetTurnOver;
            // For optional columns, Columns.Contains is checked before reading, so an absent
            // column gives "" for text and the type default for numbers. The eight pie and split
            // brokerage values fall into that group. Columns such as GROSSPURCH or NREFUND are
            // indexed directly, so the table must contain them or the DataRow indexer throws. Pie
            // values go through Format4Number with 4 as the second argument.
            lstgetTurnOver = dt.AsEnumerable()
                .Select(dr => new getTurnOver()
                {
                    OOWNCODE = dt.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(dr["OOWNCODE"], true) ?? "" : "",
                    CLIENTNAME = dt.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(dr["CLIENTNAME"], true) ?? "" : "",
                    CEXCHLEVEL = dt.Columns.Contains("CEXCHLEVEL") ? bllBase.String(dr["CEXCHLEVEL"], true) ?? "" : "",
                    CBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"], true) ?? "" : "",
                    CUCCCLIENTCATEGORY = dt.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(dr["CUCCCLIENTCATEGORY"], true) ?? "" : "",
                    CCLIENTCATEGORY = dt.Columns.Contains("CCLIENTCATEGORY") ? bllBase.String(dr["CCLIENTCATEGORY"], true) ?? "" : "",
                    nGrossBrokrank = dt.Columns.Contains("NGROSSBRKRANK") ? bllBase.Int64(dr["NGROSSBRKRANK"]) : default,
                    nNetBrokrank = dt.Columns.Contains("NNETBRKRANK") ? bllBase.Int64(dr["NNETBRKRANK"]) : default,
                    nTurnrank = dt.Columns.Contains("NTURNRANK") ? bllBase.Int64(dr["NTURNRANK"]) : default,


                    GROSSPURCH = bllBase.Double(dr["GROSSPURCH"]),
                    GROSSSALES = bllBase.Double(dr["GROSSSALES"]),
                    TOTALVOL = bllBase.Double(dr["TOTALVOL"]),
                    NETPSVALUE = bllBase.Double(dr["NETPSVALUE"]),
                    BROKERAGE = bllBase.Double(dr["BROKERAGE"]),
                    VOLPER = bllBase.Double(dr["VOLPER"]),
                    NETBROKERAGE = bllBase.Double(dr["NETBROKERAGE"]),
                    NETVOLPER = bllBase.Double(dr["NETVOLPER"]),
                    NTURNPIE = dt.Columns.Contains("NTURNPIE") ? Format4Number(bllBase.Double(dr["NTURNPIE"]), 4) : default,

                    NGROSSBRKPIE = dt.Columns.Contains("NGROSSBRKPIE") ? Format4Number(bllBase.Double(dr["NGROSSBRKPIE"]), 4) : default,
                    NNETBRKPIE = dt.Columns.Contains("NNETBRKPIE") ? Format4Number(bllBase.Double(dr["NNETBRKPIE"]), 4) : default,
                    NINCLBROK = bllBase.Double(dr["NINCLBROK"]),
                    NREFUND = bllBase.Double(dr["NREFUND"]),
                    NCURGROSSPURCH = bllBase.Double(dr["NCURGROSSPURCH"]),
                    NDERGROSSPURCH = bllBase.Double(dr["NDERGROSSPURCH"]),
                    NCURGROSSSALES = bllBase.Double(dr["NCURGROSSSALES"]),
                    NDERGROSSSALES = bllBase.Double(dr["NDERGROSSSALES"]),
                    NCURTOTALVOL = bllBase.Double(dr["NCURTOTALVOL"]),
                    NDERTOTALVOL = bllBase.Double(dr["NDERTOTALVOL"]),

                    NCURNETPSVALUE = bllBase.Double(dr["NCURNETPSVALUE"]),
                    NDERNETPSVALUE = bllBase.Double(dr["NDERNETPSVALUE"]),
                    NCURRBROKERAGE = bllBase.Double(dr["NCURRBROKERAGE"]),
                    NDERBROKERAGE = bllBase.Double(dr["NDERBROKERAGE"]),
                    nCashbuybrokerage = dt.Columns.Contains("NCSHCLBR") ? bllBase.Int64(dr["NCSHCLBR"]) : default,
                    nCashSellbrokerage = dt.Columns.Contains("NCSHSLBR") ? bllBase.Int64(dr["NCSHSLBR"]) : default,
                    nFobuybrokerage = dt.Columns.Contains("NFOCLBR") ? bllBase.Int64(dr["NFOCLBR"]) : default,
                    nFoSellbrokerage = dt.Columns.Contains("NFOSLBR") ? bllBase.Int64(dr["NFOSLBR"]) : default,
                    nTotalbuybrokerage = dt.Columns.Contains("NTOTCLBR") ? bllBase.Int64(dr["NTOTCLBR"]) : default,
                    nTotalsellbrokerage = dt.Columns.Contains("NTOTSLBR") ? bllBase.Int64(dr["NTOTSLBR"]) : default

                })
                .ToList();

            // Returns the projected list, materialised by ToList, so later reads do not
            // re-enumerate the table.
            return lstgetTurnOver;
        }
    }
}
