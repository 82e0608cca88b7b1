using System;
namespace BLL
{
    public partial class bllBankRecoSummary
    {
        /// <summary>Why the last GetList that failed came back empty (null until one fails).</summary>
        public Model.CommonFun.ErrorInfo ErrorInfo { get; set; }
    }
}

namespace BLL
{
    // The states and workers of the reconciliation summary's exports that no piece declares, written
    // for this build from their users (getBankrecoSummaryDetails, BuildBankRecoZip and the workers of
    // bllBankRecoSummary.ExportWorkers.cs and .22.cs): the fields those read and set.
    public partial class bllBankRecoSummary
    {
        /// <summary>The request, the screen and the file names that travel to the export workers.</summary>
        private sealed class ExportContext
        {
            public Model.ModBankSumParamSC Parameters;
            public bllBankRecoSummary Owner;
            public string FirstValue;
            public string SecondValue;
        }

        /// <summary>The context and the loaded data set the load steps read.</summary>
        private sealed class LoadContext
        {
            public ExportContext Context;
            public System.Data.DataSet Data;
        }

        private sealed partial class ChunkedExportWorker
        {
            public LoadContext Context;
            public System.Collections.Generic.List<Model.CommonSegregationallocation> Allocations, PreviousAllocations, PledgeAllocations,
                CashCollateralAllocations, BufferedRows, SortedRows, FilteredRows, MergedAllocations, ExtraAllocations, ExportRows;
            public System.Collections.Generic.List<Model.CommSegAllDash> DashRows;
            public System.Collections.Generic.List<Model.modSumledbrkup> SummaryBreakups;
            public System.Collections.Generic.List<Model.modEnhancedcr> EnhancedRecords;
            public string FileName;
            public Model.clsZipFile ZipArchive;
            public string AllocationXmlPath;
            public string MergedXmlPath;
            public System.ComponentModel.DoWorkEventHandler DoWorkHandler;
        }

        /// <summary>The data set BuildBankRecoZip exports and the name it is saved under.</summary>
        private sealed class ExportState
        {
            public System.Data.DataSet SourceData;
            public string FileName;

            /// <summary>Saves the data set, with its schema, as FileName.xml in the download folder.</summary>
            internal void WriteXml(object state)
            {
                XmlFileWriter.DataSetToXml(SourceData, FileName);
            }
        }
    }
}

namespace BLL
{
    // The row mappers of the segregation lists (bllBankRecoSummary.SegregationAllocationLists.cs) and of the clearing summary
    // (bllBankRecoSummary.BankAccBalExport.cs), and the ELTALIO flag update of bllBankRecoSummary.SegAllocProcessing.cs, that no piece holds, written
    // for this build from their callers: each mapper fills its record from the columns named after its
    // properties, as CommonMethods.ColToList reads a table.
    public partial class bllBankRecoSummary
    {
        private Model.CommonSegregationallocation MapSegregationAllocation2(System.Data.DataRow row) => MapByName<Model.CommonSegregationallocation>(row);
        private Model.CommSegAllDash MapAllDashboard(System.Data.DataRow row) => MapByName<Model.CommSegAllDash>(row);
        private Model.CommonSegregationallocation MapAllocation(System.Data.DataRow row) => MapByName<Model.CommonSegregationallocation>(row);
        private Model.CommonSegregationallocation MapClientAllocation(System.Data.DataRow row) => MapByName<Model.CommonSegregationallocation>(row);
        private Model.CommonSegregationallocation MapClientDetail(System.Data.DataRow row) => MapByName<Model.CommonSegregationallocation>(row);
        private Model.modSumledbrkup MapLedgerSummary(System.Data.DataRow row) => MapByName<Model.modSumledbrkup>(row);
        private Model.modEnhancedcr MapEnhancedCr(System.Data.DataRow row) => MapByName<Model.modEnhancedcr>(row);
        private Model.modKSdatamigrate MapDataMigrate(System.Data.DataRow row) => MapByName<Model.modKSdatamigrate>(row);

        private System.Collections.Generic.List<Model.BankrecoSummarySC> getclearingandBirFundSummaryt(System.Data.DataTable table) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Data.DataTableExtensions.AsEnumerable(table), MapByName<Model.BankrecoSummarySC>));

        /// <summary>
        /// Marks as reported the ELTALIO vouchers of the allocation rows sent: each row's client code and voucher
        /// number, from the columns the data layer's update matches on (TSCODE, TSSIRANO).
        /// </summary>
        private void UpdateEltalioFlags(System.Data.DataTable response, DateTime toDate)
        {
            if (!response.Columns.Contains("TSCODE") || !response.Columns.Contains("TSSIRANO"))
                return;
            System.Collections.Generic.List<string> clients = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> vouchers = new System.Collections.Generic.List<string>();
            foreach (System.Data.DataRow row in response.Rows)
            {
                clients.Add(Convert.ToString(row["TSCODE"]));
                vouchers.Add(Convert.ToString(row["TSSIRANO"]));
            }
            DAL.dalBankRecoSummary objDAL = new DAL.dalBankRecoSummary(CurrUserObj);
            objDAL.UpdateFlagEltalioApi(clients, vouchers);
            objDAL.Dispose();
        }

        private static T MapByName<T>(System.Data.DataRow row) where T : new()
        {
            T item = new T();
            foreach (System.Reflection.PropertyInfo prop in typeof(T).GetProperties())
            {
                if (!prop.CanWrite || !row.Table.Columns.Contains(prop.Name) || row[prop.Name] == DBNull.Value)
                    continue;
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                prop.SetValue(item, Convert.ChangeType(row[prop.Name], type));
            }
            return item;
        }
    }
}
