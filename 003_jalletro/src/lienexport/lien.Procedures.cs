/*
 * Runs one lien-export procedure on the database and returns its first result table, along with
 * four file names that the procedure reports back. Dorvonexlien hands every input to
 * ldclasslibrary.Ld_Procedure as alternating name and value arguments. A separate string array
 * lists the four names that it later reads back with ldclasslibrary.Ld_Output. The caller owns the
 * session object and its connection, and nothing is kept between calls.
 */
using System;
using System.Data;
using Ldcommon;

namespace lienexport
{
    /// <summary>
    /// The lien jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class lien
    {
        /// <summary>
        /// Every parameter except loLdcommon and the four out values is forwarded under the quoted
        /// name beside it, and that string, not the C# parameter name, is what the procedure
        /// receives. If Ld_Procedure throws, the exception reaches the caller and the out values
        /// are never set.
        /// </summary>
        public DataTable Dorvonexlien(string tcClientcode, DateTime tdFinancestartdate,
            DateTime tdFinanceenddate, DateTime tdProjenddate, DateTime tdProj1enddate,
            ldclasslibrary loLdcommon, int tnEntirecompanies, string tcBankcode, string tcFilepath,
            string tcBankformat, DateTime tdTodaydate, string tcPayseries, string tcExchangecode,
            string tcPaymentline1, string tcPaymentline2, string tcPaymentline3, string tcPaymentline4,
            DateTime tdVoucherdate, string tcCashbankcode, string tcTransferbankacctno, string tcReceiptline1,
            string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcCompanybankacctno,
            string tcLoginname, string tcLoginpassword, string tcServername, string tcDatabasename,
            string tcRecseries, string tcLienfile, string tcBankBranchcode, int tnIgnoremarginac,
            string tcFirmFilter, out string tcReceiptfile, out string tcPaymentfile, out string tcDebitfile,
            out string tcCreditfile, string tcIpaddress, string tcPortnumber, int tnLientodebit,
            int tnPurpose, int tnPickupentirelien)
        {
            // Each quoted name must be followed directly by its value, so dropping or swapping one
            // element shifts every later pair. The four file names go in as null and also appear
            // in the leading array, which lists the names read back below.
            DataSet loResult = loLdcommon.Ld_Procedure("Dorvonexlien",
                new string[] { "tcReceiptfile", "tcPaymentfile", "tcDebitfile", "tcCreditfile" },
                "tcClientcode", tcClientcode, "tdFinancestartdate", tdFinancestartdate,
                "tdFinanceenddate", tdFinanceenddate, "tdProjenddate", tdProjenddate,
                "tdProj1enddate", tdProj1enddate, "tnEntirecompanies", tnEntirecompanies,
                "tcBankcode", tcBankcode, "tcFilepath", tcFilepath, "tcBankformat", tcBankformat,
                "tdTodaydate", tdTodaydate, "tcPayseries", tcPayseries, "tcExchangecode", tcExchangecode,
                "tcPaymentline1", tcPaymentline1, "tcPaymentline2", tcPaymentline2,
                "tcPaymentline3", tcPaymentline3, "tcPaymentline4", tcPaymentline4,
                "tdVoucherdate", tdVoucherdate, "tcCashbankcode", tcCashbankcode,
                "tcTransferbankacctno", tcTransferbankacctno, "tcReceiptline1", tcReceiptline1,
                "tcReceiptline2", tcReceiptline2, "tcReceiptline3", tcReceiptline3,
                "tcReceiptline4", tcReceiptline4, "tcCompanybankacctno", tcCompanybankacctno,
                "tcLoginname", tcLoginname, "tcLoginpassword", tcLoginpassword, "tcServername", tcServername,
                "tcDatabasename", tcDatabasename, "tcRecseries", tcRecseries, "tcLienfile", tcLienfile,
                "tcBankBranchcode", tcBankBranchcode, "tnIgnoremarginac", tnIgnoremarginac,
                "tcFirmFilter", tcFirmFilter, "tcReceiptfile", null, "tcPaymentfile", null,
                "tcDebitfile", null, "tcCreditfile", null, "tcIpaddress", tcIpaddress,
                "tcPortnumber", tcPortnumber, "tnLientodebit", tnLientodebit, "tnPurpose", tnPurpose,
                "tnPickupentirelien", tnPickupentirelien);
            // Each output is read from loResult by the same name used in the array passed to
            // Ld_Procedure, so the two lists must be changed together.
            tcReceiptfile = ldclasslibrary.Ld_Output<string>(loResult, "tcReceiptfile");
            tcPaymentfile = ldclasslibrary.Ld_Output<string>(loResult, "tcPaymentfile");
            tcDebitfile = ldclasslibrary.Ld_Output<string>(loResult, "tcDebitfile");
            tcCreditfile = ldclasslibrary.Ld_Output<string>(loResult, "tcCreditfile");
            // Copy gives a new table with the same columns and rows that is not tied to loResult.
            // Indexing Tables[0] throws IndexOutOfRangeException when the procedure returned no
            // table.
            return loResult.Tables[0].Copy();
        }
    }
}
