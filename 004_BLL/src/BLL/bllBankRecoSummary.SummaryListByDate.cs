/*
 * Converts a table of bank reconciliation summary rows into a list of BankrecoSummarySC objects,
 * one per row and in row order. Each column name comes from StringTable by a numeric key, and
 * BLLConverter reads the cell, so the table's headers must match the names that are looked up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Reports;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        private List<BankrecoSummarySC> lstCollection1 = new List<BankrecoSummarySC>();

        /// <summary>
        /// Each call builds and returns a new list, and an empty table gives an empty list. The
        /// segment column and all the count and amount columns are read without a check, while the
        /// client code, client name and DINSTDATE columns may be missing.
        /// </summary>
        public List<BankrecoSummarySC> SummaryListbyDt(DataTable dt,DateTime? dtAsOnDate)
        {
            lstCollection1 = new List<BankrecoSummarySC>();
            // When an optional column is absent, its value falls back instead of failing:
            // CCLIENTCODE and CCLIENTNAME become empty strings and DINSTDATE becomes a default
            // DateTime. ToList runs the projection at once rather than when the caller enumerates.
            var list = dt.Rows.Cast<DataRow>().Select(row => new BankrecoSummarySC
            {
                CSEGMENT = BLLConverter.GetString(row, StringTable.Get(306270)),
                NOURBALANCE = BLLConverter.GetDouble(row, StringTable.Get(1173852)),
                NPAYENTRYCOUNT = BLLConverter.GetDouble(row, StringTable.Get(1173877)),
                NPAYAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(1173900)),
                NRECENTRYCOUNT = BLLConverter.GetDouble(row, StringTable.Get(1173923)),
                NRECAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(1173948)),
                NDIRECTDEPOSITCOUNT = BLLConverter.GetDouble(row, StringTable.Get(1173971)),
                NDIRECTDEPOSITAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(1173994)),
                NFUTDIRECTDEPOSITCOUNT = BLLConverter.GetDouble(row, StringTable.Get(1174035)),
                NFUTDIRECTDEPOSITAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(1174068)),
                NDIRECTPAYCOUNT = BLLConverter.GetDouble(row, StringTable.Get(1174101)),
                NDIRECTPAYAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(1174142)),
                NTOTALENTRIES = BLLConverter.GetDouble(row, StringTable.Get(1174175)),
                NCLTOTALBALANCE = BLLConverter.GetDouble(row, StringTable.Get(1174208)),
                NTOTALBALANCE = BLLConverter.GetDouble(row, StringTable.Get(1174239)),
                NCREDITORS = BLLConverter.GetDouble(row, StringTable.Get(1174270)),
                NEXCHDEPOSIT = BLLConverter.GetDouble(row, StringTable.Get(1174301)),

                CCLIENTCODE = dt.Columns.Contains(StringTable.Get(31232)) ? BLLConverter.GetString(row, StringTable.Get(31232)) : "",

                CCLIENTNAME = dt.Columns.Contains(StringTable.Get(31255)) ? BLLConverter.GetString(row, StringTable.Get(31255)) : "",
                DINSTDATE = dt.Columns.Contains(StringTable.Get(317026)) ? BLLConverter.GetDateTime(row, StringTable.Get(317026)) : new DateTime()
            }).ToList();

            return list;
        }
    }
}
