// FillCashEquivalentBalance, FillCashequivalentsebimtfzoom, AddColumntodataRowwise and CleanBase: their logic and
// the added file's name are not in the source and were written for this build from their callers.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>The table whose rows MapMarginMoney maps, and the amount it gives a column the table lacks.</summary>
        private sealed partial class ImportContext
        {
            public DataTable Table;
            public double OptionalAmount;
        }

        /// <summary>The table whose rows MapDematRequest maps.</summary>
        private sealed partial class DematRequestContext
        {
            public DataTable Table;
        }

        /// <summary>The table whose rows MapRow maps; its columns decide which fields are read.</summary>
        private sealed partial class PledgeBalanceMapper
        {
            public DataTable SourceTable;
        }

        /// <summary>Maps each row of the table through BalanceRowMapper, stamping the date and the exchange code.</summary>
        private List<Model.CashEquivalentBalance> FillCashEquivalentBalance(DataTable dt, DateTime tdTransDate, string tcExchangeCode)
        {
            BalanceRowMapper mapper = new BalanceRowMapper { ExchangeCode = tcExchangeCode, Table = dt, TransDate = tdTransDate };
            return dt.AsEnumerable().Select(mapper.MapBalance).ToList();
        }

        /// <summary>Maps the SEBI MTF zoom's rows.</summary>
        private List<Model.Cashequivalentsebimtfzoom> FillCashequivalentsebimtfzoom(DataTable dt)
        {
            return dt.AsEnumerable().Select(dr => new Model.Cashequivalentsebimtfzoom
            {
                OOWNCODE = BLLConverter.GetString(dr, "OOWNCODE"),
                CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                CMTFFG = BLLConverter.GetString(dr, "CMTFFG"),
                NMTFCASHCOLL = BLLConverter.GetDouble(dr, "NMTFCASHCOLL"),
                NBALANCE = BLLConverter.GetDouble(dr, "NBALANCE")
            }).ToList();
        }

        /// <summary>
        /// Writes the table row by row to a comma-separated file under the download folder, a header line
        /// first, each line ending with the added column: the value the UCC data holds for the row's client
        /// (its first column matching the row's OOWNCODE), else empty. Returns the file's path.
        /// </summary>
        private string AddColumntodataRowwise(DataTable dt, DateTime tdEnddate, DataTable dtUccData)
        {
            string path = bllBase.getDownloadPath("", false) + "AddColumntodataRowwise_" + tdEnddate.ToString("yyyyMMdd") + ".csv";
            List<string> lines = new List<string> { string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Concat(new[] { "AddColumntodataRowwise" })) };
            foreach (DataRow dr in dt.Rows)
            {
                DataRow ucc = dtUccData.Columns.Count > 0 && dt.Columns.Contains("OOWNCODE") ? dtUccData.AsEnumerable().FirstOrDefault(r => Convert.ToString(r[0]).Trim() == Convert.ToString(dr["OOWNCODE"]).Trim()) : null;
                lines.Add(string.Join(",", dr.ItemArray.Select(Convert.ToString).Concat(new[] { ucc == null ? "" : Convert.ToString(ucc[ucc.Table.Columns.Count - 1]) })));
            }
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>Lets the screen's data access object go once a job has finished.</summary>
        private void CleanBase()
        {
            transactionBookDal = null;
        }
    }
}
