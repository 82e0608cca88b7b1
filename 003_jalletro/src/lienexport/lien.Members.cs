using System;
using System.Data;
using Ldcommon;

namespace lienexport
{
    /// <summary>
    /// The lien export in the form DAL's lien pay-in/pay-out screen calls it (with the suffix choice):
    /// it hands its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class lien
    {
        public DataTable Hrrtlien(string tcSegmenttype, DateTime tdFinancedate, ldclasslibrary loLdcommon,
            string tcFilepath, DateTime tdTodaydate, string tcExchangecode, DateTime tdVoucherdate,
            string tcCashbankcode, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3,
            string tcReceiptline4, string tcRecseries, out string tcReceiptfile, out string tcDebitfile,
            DateTime tdFinanceplusonedate, int tnPurpose, int tnIgnoresuffix)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Hrrtlien", new string[] { "tcReceiptfile", "tcDebitfile" },
                "tcSegmenttype", tcSegmenttype, "tdFinancedate", tdFinancedate, "tcFilepath", tcFilepath,
                "tdTodaydate", tdTodaydate, "tcExchangecode", tcExchangecode, "tdVoucherdate", tdVoucherdate,
                "tcCashbankcode", tcCashbankcode, "tcReceiptline1", tcReceiptline1, "tcReceiptline2", tcReceiptline2,
                "tcReceiptline3", tcReceiptline3, "tcReceiptline4", tcReceiptline4, "tcRecseries", tcRecseries,
                "tdFinanceplusonedate", tdFinanceplusonedate, "tnPurpose", tnPurpose,
                "tnIgnoresuffix", tnIgnoresuffix, "tcReceiptfile", null, "tcDebitfile", null);
            tcReceiptfile = ldclasslibrary.Ld_Output<string>(loResult, "tcReceiptfile");
            tcDebitfile = ldclasslibrary.Ld_Output<string>(loResult, "tcDebitfile");
            return loResult.Tables[0].Copy();
        }
    }
}
