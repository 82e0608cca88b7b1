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
        // BLLClientLedger.3.cs reads its rows through BLLConverter's readers by their plain names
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
    }
}
