using System;
using System.Data;

namespace BLL
{
    public partial class bllContracts
    {
        /// <summary>
        /// Not in the source, written for this build from its callers (GetNoInWords): a group of at
        /// most two digits in words; only the last two digits count, and 0 gives "".
        /// </summary>
        string GetDigitInWords(int i)
        {
            if (i < 1) return "";
            i = i % 100;
            string[] unit = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
                "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
            string[] tenth = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };
            if (i < 20) return unit[i];
            return (tenth[i / 10] + " " + unit[i % 10]).Trim();
        }

        /// <summary>
        /// Not in the source, written for this build from its callers: the one selector cache the
        /// mappers' lookups read through.
        /// </summary>
        private sealed partial class SelectorCache
        {
            internal static readonly SelectorCache Instance = new SelectorCache();
        }

        /// <summary>
        /// Not in the source, written for this build from its caller (FindFirstValue): keeps the
        /// rows whose trading code (the column of that name) is the one given.
        /// </summary>
        private sealed class RowFilter
        {
            public string tradingCode;

            internal bool RowHasTradingCode(DataRow row) => row.Field<string>("tradingCode") == tradingCode;
        }

        /// <summary>
        /// Not in the source, written for this build from its caller (BuildContractEntity): what
        /// the contract builder reads besides its rows, the request it builds for and the table
        /// whose columns it tests.
        /// </summary>
        private sealed partial class ContractBuildState
        {
            public ContractBuildContext context;
            public DataTable table;
        }

        /// <summary>
        /// Not in the source, written for this build from its caller (BuildContractEntity): the
        /// contract request the builder reads; the screen, its contract mode and report type, the
        /// default date and segment table, and the product table.
        /// </summary>
        private sealed class ContractBuildContext
        {
            public bllContracts Contracts;
            public string ContractMode;
            public DateTime DefaultDate;
            public DataTable DefaultSegment;
            public int ExchangeCode2;
            public DataTable Table;
        }
    }
}
