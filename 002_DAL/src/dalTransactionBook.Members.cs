using System;
using System.Data;

namespace DAL
{
    public partial class dalTransactionBook : DalDispose
    {
        /// <summary>
        /// The DAL's own cash-equivalent export, which getExportCashequivalent takes when it
        /// re-routes: its body in src/dalTransactionBook.CashEquivalentExport.cs can't compile (it needs
        /// dtbcash_equivalent_common, which no file holds), so this hands on to the library's
        /// export of the same form. Drop it when that file comes in.
        /// </summary>
        public string ExportCashequivalent(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, DateTime tdTransactiondate, out DataTable tblFilename, string tcXmlsummaryfilename, int tnOnlycommodityclients, string tcExchangeOperation, int tnGrossDebtorsCreditors)
        {
            jalletro.Sebienreport oSebienreport = new jalletro.Sebienreport();
            try
            {
                return oSebienreport.ExportCashequivalent(loLdcommon, tcFilepath, tcXmlfilename, tdTransactiondate, out tblFilename, tcXmlsummaryfilename, tnOnlycommodityclients, tcExchangeOperation, tnGrossDebtorsCreditors);
            }
            finally
            {
                oSebienreport.Dispose();
            }
        }
    }
}
