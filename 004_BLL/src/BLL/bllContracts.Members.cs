using System;
using System.Data;
using Model.MainReport;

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
        /// Not in the source, written for this build from its caller (FillContractList): maps one
        /// contract row through ContractFilterContext.ToContractEntity2, with the product table,
        /// the segment table, the transaction date and the report type (tnAnglselection) the list
        /// is built for; the call passes no contract code, so none is set.
        /// </summary>
        private CpmmonContractEntity CommonContractMapping(DataRow row, DataTable dtProd, DataTable dtEsetup, DateTime transactionDate, int tnAnglselection)
        {
            ContractFilterContext context = new ContractFilterContext
            {
                ContractTable = row.Table,
                Request = new ContractFilterState { Owner = this, ContractCode = "", FromDate = transactionDate, ReportType = tnAnglselection, PrimaryTable = dtProd, SecondaryTable = dtEsetup }
            };
            return context.ToContractEntity2(row);
        }

        /// <summary>
        /// Not in the source, written for this build from its caller (ToContractEntity2): matches
        /// a product table row (NPRODCODE, as the built BuildContractEntity reads it) to the
        /// contract row's product code (N_PRODUCTCODE), both converted to numbers.
        /// </summary>
        private sealed class ConvertedKeyMatcher
        {
            public DataRow targetRow;

            internal bool MatchesConvertedKey(DataRow row) => Convert.ToInt32(row["NPRODCODE"]) == BLLConverter.GetInt16(targetRow, "N_PRODUCTCODE");

            internal bool MatchesConvertedKeyAlt(DataRow row) => MatchesConvertedKey(row);

            internal bool MatchesConvertedKeyThird(DataRow row) => MatchesConvertedKey(row);
        }

        /// <summary>
        /// Not in the source, written for this build from its callers: the one selector cache the
        /// mappers' lookups read through.
        /// </summary>
        private sealed partial class SelectorCache
        {
            internal static readonly SelectorCache Instance = new SelectorCache();

            internal static Func<DataRow, string> RowTextSelector4;
            internal static Func<DataRow, string> RowTextSelector5;
            internal static Func<DataRow, string> RowTextSelector6;

            /// <summary>The product description (CPRODDES) of a product table row, as BuildContractEntity reads it.</summary>
            internal string GetRowText4(DataRow row) => BLLConverter.GetString(row, "CPRODDES");

            internal string GetRowText5(DataRow row) => GetRowText4(row);

            internal string GetRowText6(DataRow row) => GetRowText4(row);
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
