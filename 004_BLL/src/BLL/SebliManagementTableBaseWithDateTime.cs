// The values of these column names are not in the source; they were written for this build (each column's name is the member's own name).
namespace BLL
{
    /// <summary>The columns of the finance report rows that bllTransactionBook's FinanceReportRowMapper reads.</summary>
    internal enum SebliManagementTableBaseWithDateTime
    {
        dTransactiondate,
        nBatchNumber,
        cBranchcode,
        cFamilycode,
        cDealercode,
        cIntroducercode,
        cTermcode,
        cSubfamily,
        cRelationshipcode,
        cAccountcode,
        cVouchernumber,
        cBankcode,
        cBankname,
        cAccountname,
        cExchange,
        cChequeno,
        nVoucheramount,
        cVoucherindicator,
        nVoucherdr,
        nVouchercr,
        cDescript1,
        cDescript2,
        cDescript3,
        cDescript4,
        nCashbanktype,
    }

    internal static class SebliManagementTableBaseWithDateTimeNames
    {
        /// <summary>The name of the column in the result set.</summary>
        internal static string FulName(this SebliManagementTableBaseWithDateTime column)
        {
            return column.ToString();
        }
    }
}
