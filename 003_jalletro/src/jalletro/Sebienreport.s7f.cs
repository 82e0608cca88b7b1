using System;
using System.Data;
using Ldcommon;

namespace jalletro
{
    /// <summary>
    /// The cash-equivalent export in the form DAL's transaction book calls it (with the summary
    /// file, the commodity-clients choice, the exchange operation and the gross debtors/creditors
    /// choice): it hands its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure); tblFilename holds the files written, the result is the
    /// procedure's first value.
    /// </summary>
    public partial class Sebienreport
    {
        public string ExportCashequivalent(ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, DateTime tdTransactiondate,
            out DataTable tblFilename, string tcXmlsummaryfilename, int tnOnlycommodityclients, string tcExchangeOperation, int tnGrossDebtorsCreditors)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ExportCashequivalent", new string[0], "tcFilepath", tcFilepath,
                "tcXmlfilename", tcXmlfilename, "tdTransactiondate", tdTransactiondate, "tcXmlsummaryfilename", tcXmlsummaryfilename,
                "tnOnlycommodityclients", tnOnlycommodityclients, "tcExchangeOperation", tcExchangeOperation,
                "tnGrossDebtorsCreditors", tnGrossDebtorsCreditors);
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
