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
    /// <summary>The manual bank reconciliation screen (session 9) over its data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S9Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static List<T> Unpack<T>(clsZipFile zip, int container)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                List<ListContainer> containers = Compressor.DecompExecute<List<ListContainer>>(entry.ToArray());
                return Compressor.ProtoBufDeserial<List<T>>(containers[container].ListItem);
            }
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], rows[0][i].GetType());
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static DataTable Entries()
        {
            string[] columns = { "DTRANSACTIONDATE", "CVOUCHERNUMBER", "CCHEQUENUMBER", "NRECEIPTAMOUNT", "NPAYMENTAMOUNT", "CDRCR", "CCONTRAFLAG",
                "NBANKRECO", "NOLDBANKRECO", "CFIRMNUMBER", "CRECPAY", "CACCOUNTNAME", "CTERMCODE", "CFAMILY", "CSUBCODE", "CBRANCHCODE", "CSUBFAMILY",
                "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE", "CRELATIONSHIPCODE", "CACCOUNTCODE", "CDESC1", "NCASHBANKTYPE", "CMAKERCHEQUER",
                "CENTRYPASSED", "DREALIZEDDATE", "cClientbankcode", "cClientbankno", "cClientbankname", "cbankrecotime" };
            object[] Row(string voucher, double reco) => new object[] { new DateTime(2026, 4, 2), voucher, "000123", 500.0, 0.0, "D", "N", reco, 0.0, "1001", "R",
                "Asha Traders", "C001", "F1", "", "B01", "", "D1", "T1", "I1", "R1", "C001", "cheque", 1.0, "M", "Y", new DateTime(2026, 4, 3), "HDFC", "9001", "HDFC Bank", "10:00" };
            return Table(columns, Row("RV001", 0.0), Row("RV002", 1.0));
        }

        // The entries come back with the opening balance second and the closing balance third,
        // though the data layer answers the closing balance first; an entry already reconciled
        // starts out selected.
        [Fact]
        public void ManualReconciliationPacksEntriesOpeningAndClosingBalances()
        {
            Prepare();
            OracleStandIn.Load("USP_GET_MANNUALRECODETAILS", Entries(),
                Table(new[] { "nBalance" }, new object[] { 900.0 }), Table(new[] { "nBalance" }, new object[] { 100.0 }));

            clsZipFile zip = new BllManualReconciliation(User()).GetMannualRecoDetails(new MannualBankRecoParam(), "HDFC");

            List<MannualBankReco> entries = Unpack<MannualBankReco>(zip, 0);
            Assert.Equal(new[] { "RV001", "RV002" }, entries.Select(e => e.CVOUCHERNUMBER).ToArray());
            Assert.Equal(new[] { false, true }, entries.Select(e => e.isSelected).ToArray());
            Assert.Equal(100.0, Assert.Single(Unpack<tblBalance>(zip, 1)).NBALANCE);
            Assert.Equal(900.0, Assert.Single(Unpack<tblBalance>(zip, 2)).NBALANCE);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "USP_GET_MANNUALRECODETAILS" && Convert.ToString(r["ICFIRMNUMBER"]) == "1001");
        }

        // A bank whose security row reads exactly "FALSE" for viewing is refused before its
        // entries are read; the refusal is logged in the download folder and passed on.
        [Fact]
        public void ManualReconciliationRefusesABankWithoutTheViewRight()
        {
            Prepare();
            OracleStandIn.Load("ClientSecurity", Table(new[] { "CADDCONFIRMATION", "CEDITCONFIRMATION", "CDELETECONFIRMATION", "CVIEWCONFIRMATION" },
                new object[] { "TRUE", "TRUE", "TRUE", "FALSE" }));

            Exception ex = Assert.Throws<Exception>(() => new BllManualReconciliation(User()).GetMannualRecoDetails(new MannualBankRecoParam(), "HDFC"));

            Assert.Equal("You don't have rights to view", ex.Message);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "USP_GET_MANNUALRECODETAILS");
        }
    }
}
