using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    /// <summary>
    /// What the exchange import's pieces call and no piece declares: the per-record import the
    /// parallel path of ImportExchange (bllImportExchange.ExchangeFileImport) starts, joined to ImportContext's
    /// ProcessRecord (bllImportExchange.DematRowMappers) over the context ImportExchange sets up, with the
    /// context's fields; and the filter the pledge messages use.
    /// </summary>
    public partial class bllImportExchange
    {
        private ImportContext importContext = null;

        private void ImportExchangeRecord(int index)
        {
            importContext.ProcessRecord(index);
        }

        private static bool NotEqual(string tcValue, string tcOther)
        {
            return tcValue != tcOther;
        }

        private sealed partial class ImportContext
        {
            public bllImportExchange Owner;
            public List<ExchSpanMarginSC> Records;
            public string FileName;
            public DataTable SourceTable;
            public DataTable ContractTable;
            public List<ModOrderDetailSC> OrderDetails;
            public List<ListContainer> Containers;
            public List<string> DownloadPaths;
        }
    }
}
