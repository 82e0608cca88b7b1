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
    /// <summary>BLL jobs brought in by s8b2: the transaction audit report, the actual settlement of client funds, the third nominee's details.</summary>
    [Collection("OracleStandIn")]
    public class S8b2Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        private static T Unpack<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                return Compressor.DecompExecute<T>(entry.ToArray());
            }
        }

        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        // The transaction audit report runs getAuditTransaction with the screen's filters and
        // lists each changed trade's old and new values; no rows is an error for the screen.
        [Fact]
        public void TransactionAuditListsOldAndNewValuesOfEachChangedTrade()
        {
            Prepare();
            OracleStandIn.Load("getAuditTransaction", Table(
                new[] { AuditTransationKeys.Clmn_Excheng_Code, AuditTransationKeys.Clmn_Book_Code, AuditTransationKeys.Clmn_Old_Client_Code, AuditTransationKeys.Clmn_New_Client_Code, AuditTransationKeys.Clmn_New_Qty, AuditTransationKeys.Clmn_Moddate },
                new object[] { "NSE", "RL", "C001", "C002", "150", "2026-04-07" }));

            clsZipFile zip = new bllAuditBranchMaster(User()).getAuditTransactionChanges(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "C001", 0, 1, "NSE", "RL", "", "Modify");

            modAuditTransactionChanges change = Unpack<List<modAuditTransactionChanges>>(zip).Single();
            Assert.Equal("NSE", change.CEXCHCODE);
            Assert.Equal("RL", change.CBOOKTYPECODE);
            Assert.Equal("C001", change.COLDCLIENTCODE);
            Assert.Equal("C002", change.CNEWCLIENTCODE);
            Assert.Equal(150d, change.NNEWQUANTITY);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getAuditTransaction");
            Assert.Equal("C001", run["tcAccountFilter"]);
            Assert.Equal("Modify", run["tcOperation"]);

            OracleStandIn.Clear();
            Exception none = Assert.Throws<Exception>(() => new bllAuditBranchMaster(User()).getAuditTransactionChanges(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "", 0, 1, "", "", "", ""));
            Assert.Equal("No data to display.", none.Message);
        }

        // The actual settlement of client funds reads the day's balances and totals the bank
        // balances with the beneficiary value, and the creditors with the beneficiary value.
        [Fact]
        public void ActualSettlementTotalsTheDaysBalances()
        {
            Prepare();
            OracleStandIn.Load("exec sp_accbill_GET_TRANS_DTL '2026-04-07'", Table(
                new[] { DalConstants.m_ca_NCLRCLIENTBANKBAL, DalConstants.m_ca_NCLRSETTLEBANKBAL, DalConstants.m_ca_NBENVALUE, DalConstants.m_ca_NTOTCREDITORS, DalConstants.m_ca_NTEMPDEPOSITEFUND, DalConstants.m_ca_NTEMPDEPOSITEEXCHANGE },
                new object[] { "1000", "250.5", "100", "400", "30", "20" }));

            clsZipFile zip = new BLLActualsettlementReport(User()).getDateforFundAndSecurity(new DateTime(2026, 4, 7, 15, 30, 0));

            ActualSettlementReportParam day = Unpack<ActualSettlementReportParam>(zip);
            Assert.Equal(1350.5, day.NTOTAL1);
            Assert.Equal(500d, day.NTOTAL2);
            Assert.Equal(400d, day.NTOTALCREDITOR);
            Assert.Equal(30d, day.NTEMPDEPOSITEFUND);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "exec sp_accbill_GET_TRANS_DTL '2026-04-07'");
        }

        // The third nominee's details: the PAN and mobile are masked unless the user may see them
        // in full; a column the table lacks comes out "NA" (0 for numbers); no table gives null.
        [Fact]
        public void ThirdNomineeDetailsMaskThePanUnlessShownInFull()
        {
            DataTable table = Table(new[] { AppMsg.ColNomineeName, AppMsg.ColNomineePANNo, AppMsg.ColNomineeMobile, AppMsg.ColNomineePin },
                new object[] { "ASHA RAO", "ABCDE1234F", "9876543210", "411001" });
            bllClientInformation client = new bllClientInformation(User());

            ThirdNomineeDetailsSC masked = client.GetThirdNomineeDetail(table, false);
            ThirdNomineeDetailsSC full = client.GetThirdNomineeDetail(table, true);

            Assert.Equal("ASHA RAO", masked.C3rdnomineename);
            Assert.Equal("ABCDE1234F", masked.C3rdnomineepanno);
            Assert.NotEqual("ABCDE1234F", masked.Masked3rdNomineepan);
            Assert.Equal("ABCDE1234F", full.Masked3rdNomineepan);
            Assert.Equal("9876543210", full.Masked3rdnomineemobile);
            Assert.Equal(411001, masked.n3rdNnomineepincode);
            Assert.Equal("NA", masked.C3rdnomineecity);
            Assert.Null(client.GetThirdNomineeDetail(null, true));
        }
    }
}
