/*
 * Nested helpers for bllContracts that turn DataTables into report entities. WriteContractFile
 * takes the index of one table in ContractTables and builds a contract list from it together with
 * tables 5 to 7 of ContractDataSet. It serializes that list to a file in the download folder and
 * records the path in FileNames at the same index. The two row-mapping contexts read columns from
 * their SourceTable and fall back to defaults when a column is absent. ContractFilterState holds
 * filter request values, and ContractFilterContext pairs one contract table with such a request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Serialization;

namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        private sealed partial class ContractExportContext
        {
            /// <summary>
            /// The object parameter carries a boxed int index. The cast happens before the try
            /// block, so a non-int state throws InvalidCastException without writing an error file.
            /// </summary>
            internal void WriteContractFile(object state)
            {
                int index = (int)state;
                try
                {
                    List<Model.MainReport.CpmmonContractEntity> printC = new List<Model.MainReport.CpmmonContractEntity>();
                    DataTable contractTable = ContractTables[index];

                    // Contract type 52 goes through FillContractListBritevan, which also receives
                    // the whole dataset but not Timeout or Label. Every other type uses
                    // FillContractList.
                    if (Parameters.ContractType == 52)
                    {
                        printC = Parameters.Owner.FillContractListBritevan(ContractDataSet, contractTable, ContractDataSet.Tables[5]
                            , ContractDataSet.Tables[6], ContractDataSet.Tables[7], Parameters.TradeDate, Parameters.ContractType, Parameters.Remarks, "", Parameters.Priority);
                    }
                    else
                        printC = Parameters.Owner.FillContractList(contractTable, ContractDataSet.Tables[5]
                            , ContractDataSet.Tables[6], ContractDataSet.Tables[7], Parameters.TradeDate, Parameters.ContractType, Parameters.Remarks, "", Parameters.Priority, Parameters.Timeout, Parameters.Label);

                    string file_name = string.Format("{0}\\{1}.fileTracker", bllBase.getDownloadPath("", false), bllBase.getFileName());

                    File.WriteAllBytes(file_name, Server.Serialize(printC));
                    // The path is stored only after the write succeeds, so a failed index leaves
                    // its FileNames slot unset. Each call touches only its own slot, so concurrent
                    // calls with distinct indices do not overwrite each other.
                    FileNames[index] = file_name;
                }
                catch (Exception ex)
                {
                    // The index is prefixed to the error file name, so failures from different
                    // contract tables produce separate files.
                    string file_name = string.Format("{0}\\{1}_{2}.fileTracker", bllBase.getDownloadPath("", false), index, bllBase.getFileName());

                    File.WriteAllText(file_name, string.Format("{0}: {1}", index, string.Concat(ex.Message, "\r\n", ex.StackTrace)));
                    // The exception is rethrown after the error file is written, so the caller
                    // still sees the failure.
                    throw ex;
                }
            }
        }

        private sealed class ContOpenPositionContext
        {
            public DataTable SourceTable;

            /// <summary>
            /// Column presence is checked on SourceTable for every row, so SourceTable must be set
            /// before this is called. A missing column yields an empty string, 0, or
            /// DateTime.MinValue. For example, a table without ExpiryDate gives every position
            /// DateTime.MinValue.
            /// </summary>
            internal Model.MainReport.CpOpenPosition ToOpenPosition(DataRow dtr)
            {
                return new Model.MainReport.CpOpenPosition
                {
                    TradingCode = SourceTable.Columns.Contains("TradingCode") ? bllBase.String(dtr["TradingCode"], true) : string.Empty,
                    Exchange = SourceTable.Columns.Contains("Exchange") ? bllBase.String(dtr["Exchange"], true) : string.Empty,
                    BookType = SourceTable.Columns.Contains("BookType") ? bllBase.String(dtr["BookType"], true) : string.Empty,
                    Segment = SourceTable.Columns.Contains("Segment") ? bllBase.String(dtr["Segment"], true) : string.Empty,
                    Symbol = SourceTable.Columns.Contains("Symbol") ? bllBase.String(dtr["Symbol"], true) : string.Empty,
                    InstruType = SourceTable.Columns.Contains("InstruType") ? bllBase.String(dtr["InstruType"], true) : string.Empty,
                    Strikeprice = SourceTable.Columns.Contains("Strikeprice") ? bllBase.Double(dtr["Strikeprice"]) : 0,
                    ExpiryDate = SourceTable.Columns.Contains("ExpiryDate") ? bllBase.DateTime(dtr["ExpiryDate"]) : DateTime.MinValue,
                    OptionType = SourceTable.Columns.Contains("OptionType") ? bllBase.String(dtr["OptionType"], true) : string.Empty,
                    Quantity = SourceTable.Columns.Contains("Quantity") ? bllBase.Double(dtr["Quantity"]) : 0
                };
            }
        }

        private sealed class FinanceBalanceContext
        {
            public DataTable SourceTable;

            /// <summary>
            /// This follows the same pattern: a missing ClientCode column yields an empty string,
            /// and a missing FinanceBalance column yields 0.
            /// </summary>
            internal Model.MainReport.CpFinanceBalance ToFinanceBalance(DataRow dtr)
            {
                return new Model.MainReport.CpFinanceBalance
                {
                    ClientCode = SourceTable.Columns.Contains("ClientCode") ? bllBase.String(dtr["ClientCode"], true) : string.Empty,
                    FinanceBalance = SourceTable.Columns.Contains("FinanceBalance") ? bllBase.Double(dtr["FinanceBalance"]) : 0
                };
            }
        }

        private sealed class ContractFilterState
        {
            public string ContractCode;
            public bllContracts Owner;
            public DateTime FromDate;
            public int ReportType;
            public int RequestMode;
            public DataTable PrimaryTable;
            public DataTable SecondaryTable;
        }

        private sealed partial class ContractFilterContext
        {
            public DataTable ContractTable;
            /// <summary>
            /// Request supplies the filter values, such as ContractCode, FromDate and the two
            /// tables, used alongside ContractTable.
            /// </summary>
            public ContractFilterState Request;
        }
    }
}
