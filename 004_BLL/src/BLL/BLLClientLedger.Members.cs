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
    }
}
