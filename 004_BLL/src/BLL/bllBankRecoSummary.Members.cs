// getSeqNo of bllBankRecoSummary.8.cs, copied unchanged: that piece stays out (bllBeneficiaryHolding's
// getToken, callasync and test_2, and TableToText, which no file holds) and bllPOAPayin calls only this
// member. When that piece comes in, this one goes.
using System;

namespace BLL
{
    public partial class bllBankRecoSummary
    {
        public int getSeqNo(string FileName = "SegAlloc")
        {
            int mySeqNo = 1;
            string f = @"{0}seqno{1}.txt".Replace("seqno", FileName);
            string d = AppDomain.CurrentDomain.BaseDirectory;
            string strPath = ""; System.DateTime d1 = DateTime.Now;
            strPath = string.Format(f, d, d1.ToString("yyyyMMdd"));
            if (System.IO.File.Exists(strPath))
            {
                string strText = System.IO.File.ReadAllText(strPath);
                if (!string.IsNullOrWhiteSpace(strText))
                {
                    // If the text is not a number, TryParse leaves 0, so the counter restarts at
                    // 1. A file holding only whitespace is never updated, and 1 is returned each
                    // time.
                    bool b = int.TryParse(strText, out mySeqNo);
                    mySeqNo += 1;
                    System.IO.File.WriteAllText(strPath, mySeqNo.ToString());
                }
            }
            else
                System.IO.File.WriteAllText(strPath, mySeqNo.ToString());

            return mySeqNo;
        }
    }
}

namespace BLL
{
    // The states and workers of the reconciliation summary's exports that no piece declares, written
    // for this build from their users (getBankrecoSummaryDetails, BuildBankRecoZip and the workers of
    // bllBankRecoSummary.21.cs and .22.cs): the fields those read and set.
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
    // The row mappers of the segregation lists (bllBankRecoSummary.11.cs) that no piece holds, written
    // for this build from their callers: each fills its record from the columns named after its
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
