using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public partial class BLLClientLedger : BllDisposable
    {
        // Reads a generated file whole; callers outside this class (BLLCashSegment,
        // bllAutoPayVoucher) call it on a BLLClientLedger, so it hands on to Compressor.
        public byte[] ConvertFileToByteArr(string path)
        {
            return Compressor.ConvertFileToByteArr(path);
        }

        // Turns the ledger table built by XmlFileWriter.ListToDataTable<ClientLedger> back into
        // the list for the report: each column that is still a property of ClientLedger is
        // copied, a removed column keeps the property's default.
        private List<ClientLedger> FillgetClientLedgerSCforReport(DataTable vDataTable)
        {
            List<ClientLedger> result = new List<ClientLedger>();
            foreach (DataRow row in vDataTable.Rows)
            {
                ClientLedger item = new ClientLedger();
                foreach (var prop in typeof(ClientLedger).GetProperties())
                {
                    if (vDataTable.Columns.Contains(prop.Name) && row[prop.Name] != DBNull.Value)
                        prop.SetValue(item, row[prop.Name], null);
                }
                result.Add(item);
            }
            return result;
        }
        // BLLClientLedger.AnnexureAndStockPickup.cs reads its rows through BLLConverter's readers by their plain names
        // (`using static` does not bring extension methods in as plain names): these hand on to them.
        private static string GetString(DataRow dr, string column) => BLLConverter.GetString(dr, column);
        private static double GetDouble(DataRow dr, string column) => BLLConverter.GetDouble(dr, column);
        private static DateTime GetDateTime(DataRow dr, string column) => BLLConverter.GetDateTime(dr, column);
        private static int GetInt32(DataRow dr, string column) => BLLConverter.GetInt32(dr, column);

        // The fund retained for a client whose credit is at or above the retention allowance (its
        // one caller, BuildPdfAnnexure, gives no rule; written for this build): where funds were
        // settled, the allowance is what was kept back; else the client's amount, up to the allowance.
        private static double GetRetainedFund(double fundSettled, double amount, double fundRetain)
        {
            return fundSettled > 0 ? fundRetain : Math.Min(Math.Abs(amount), fundRetain);
        }
            // The readers of BLLClientLedger.LetterTheme.cs and the decompiled piece that no file holds, written from their callers.
        /// <summary>The mail-merge client list, one ClientDetails a row, through MapClientDetails.</summary>
        private List<ClientDetails> FillgetCleintDetails(DataTable vDataTable)
        {
            List<ClientDetails> result = new List<ClientDetails>();
            foreach (DataRow row in vDataTable.Rows)
                result.Add(MapClientDetails(row));
            return result;
        }

        /// <summary>
        /// The SEBI annexure rows: each row's columns into the SebiAnnexure properties of the same
        /// name, with the voucher date, the settlement (payout) date and the additional margin asked for.
        /// </summary>
        private List<SebiAnnexure> FillAnnexureDetails(DataTable vDataTable, DateTime tdVoucherdate, double tnAdditionalmargin, DateTime tdSettlementdate)
        {
            List<SebiAnnexure> result = CommonMethods.ColToList<SebiAnnexure>(vDataTable);
            foreach (SebiAnnexure item in result)
            {
                item.transactionDate = tdVoucherdate.ToString("dd/MM/yyyy");
                item.SettPayout = tdSettlementdate.ToString("dd/MM/yyyy");
                item.NMARGIN = tnAdditionalmargin;
            }
            return result;
        }

        /// <summary>The first day of the quarter (January, April, July, October) the date falls in.</summary>
        private static DateTime GetQuarterStartDate(DateTime tdDate)
        {
            return new DateTime(tdDate.Year, (tdDate.Month - 1) / 3 * 3 + 1, 1);
        }

        /// <summary>The second value where the first is blank, else the third.</summary>
        private static string SelectIfBlank(string tcTest, string tcIfBlank, string tcOtherwise)
        {
            return string.IsNullOrWhiteSpace(tcTest) ? tcIfBlank : tcOtherwise;
        }

        /// <summary>Whether the value reads as a whole number.</summary>
        private static bool ValidateInteger(object voValue)
        {
            int lnValue;
            return voValue != null && voValue != DBNull.Value && int.TryParse(Convert.ToString(voValue).Trim(), out lnValue);
        }

        /// <summary>Whether the pay mode row's code is a transaction mode (a numbered pay mode).</summary>
        private static bool TransactionMode(object voPaymodecode)
        {
            return ValidateInteger(voPaymodecode);
        }

        /// <summary>
        /// The two background fetches of the ledger letter (getLetterTheme): the financial statement
        /// and the demat list, each fetched only when asked for; the demat list is written to the
        /// download folder as Demat.xml.
        /// </summary>
        private sealed class FinancialExportWorker
        {
            public BLLClientLedger Owner { get; set; }
            public int IsFinancialStatementRequested { get; set; }
            public int IsDematRequested { get; set; }
            public DateTime FromDate { get; set; }
            public DateTime ToDate { get; set; }
            public DateTime DematToDate { get; set; }
            public string ClientCodeFilter { get; set; }
            public short ReportType { get; set; }
            public bool IncludeZeroBalances { get; set; }
            public int BranchId { get; set; }
            public int UserId { get; set; }
            public int SegmentId { get; set; }
            public DataSet FinancialStatementData { get; set; }
            public DataTable DematData { get; set; }

            public void FetchFinancialStatement(object sender, System.ComponentModel.DoWorkEventArgs e)
            {
                if (IsFinancialStatementRequested != 1)
                    return;
                FinancialStatementData = new DAL.DALClientLedger(Owner.CurrUserObj).getFinancialStatement(FromDate, ToDate, ClientCodeFilter,
                    ReportType, IncludeZeroBalances, BranchId, UserId, SegmentId, "", "", "", "");
            }

            public void FetchDematAndWriteXml(object sender, System.ComponentModel.DoWorkEventArgs e)
            {
                if (IsDematRequested != 1)
                    return;
                DematData = new DAL.DALClientLedger(Owner.CurrUserObj).getDemat(FromDate, DematToDate, ClientCodeFilter, ReportType,
                    BranchId, UserId, "", "", "", "");
                XmlFileWriter.DataTableToXml(DematData, "Demat.xml", true);
            }
        }
    }
}
