using System;

namespace DAL
{
    /// <summary>
    /// The number fields of the contract parameters (plan based, intraday zero brokerage, order
    /// minimum percentage) come in as text; the contract parameter insert and the contract and remissier detail take
    /// them as int.
    /// </summary>
    public partial class dalClientInformation
    {
        private static int GetPlanBasedValue(string tcValue) => ToContractNumber(tcValue);

        private static int GetIntraZeroBrokValue(string tcValue) => ToContractNumber(tcValue);

        private static int GetOrdMinPerValue(string tcValue) => ToContractNumber(tcValue);

        private static int ToPlanBasedValue(string tcValue) => ToContractNumber(tcValue);

        private static int ToIntraZeroValue(string tcValue) => ToContractNumber(tcValue);

        /// <summary>Blank text is 0; any other text is read as a whole number.</summary>
        private static int ToContractNumber(string tcValue)
        {
            return string.IsNullOrWhiteSpace(tcValue) ? 0 : Convert.ToInt32(tcValue.Trim());
        }
    }
}
