using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The budget list of the journal register screen (brought in by s8r2b3) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8r2b3Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static List<T> Unpack<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                return Compressor.DecompExecute<List<T>>(entry.ToArray());
            }
        }

        // The screen's branch and product flags (strings in its parameters) reach the budget
        // procedure as numbers, the exchange code with its quotes doubled; each budget line comes
        // back with its account, branch, product and amount.
        [Fact]
        public void BudgetDetailsPassTheFlagsAsNumbersAndListTheBudgets()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            DataTable rows = new DataTable();
            foreach (string column in new[] { "CACCOUNTCODE", "CACCOUNTNAME", "CBRANCHCODE", "CEXCHCODE", "CPRODUCTDESCRIPTION" })
                rows.Columns.Add(column, typeof(string));
            rows.Columns.Add("NPRODUCTCODE", typeof(int));
            rows.Columns.Add("NBUDGETAMOUNT", typeof(double));
            rows.Rows.Add("E1001", "SALARIES", "HO", "NSE", "EQUITY", 3, 125000.5d);
            OracleStandIn.Load("getBudgetDetails", rows);

            ModTurnoverSC param = new ModTurnoverSC { tnEntireexchange = 0, tcExchangecode = "NSE'C", tnEntirebranch = "1", tcBranchfilter = "", tnEntireproduct = "0", tcProductfilter = "3" };
            clsZipFile zip = new bllJournalRegister(User()).getBudgetDetails(param);

            ModBudgetSC budget = Assert.Single(Unpack<ModBudgetSC>(zip));
            Assert.Equal("E1001", budget.CACCOUNTCODE);
            Assert.Equal("HO", budget.CBRANCHCODE);
            Assert.Equal(3, budget.NPRODUCTCODE);
            Assert.Equal(125000.5d, budget.NBUDGETAMOUNT);
            OracleRun call = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("getBudgetDetails"));
            Assert.Equal(1, Convert.ToInt32(call["tnEntirebranch"]));
            Assert.Equal(0, Convert.ToInt32(call["tnEntireProduct"]));
            Assert.Equal("NSE''C", Convert.ToString(call["tcValue"]));
        }
    }
}
