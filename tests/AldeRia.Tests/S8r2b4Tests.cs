using System;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>BLL jobs brought in by s8r2b4 (the current and forthcoming trial-balance DOS file) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8r2b4Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static DataTable CurrentForthcomingRows()
        {
            DataTable rows = new DataTable();
            foreach (string column in new[] { "SEGMENT", "CODE", "clnt_code", "clnt_name", "lner_res_amt" })
                rows.Columns.Add(column);
            foreach (string column in new[] { "lnbal_gro_amt", "lntot_gro_amt", "lntot_gro_typ", "lnbal_gro_typ", "lntot_gro_adv",
                "lnbal_gro_adv", "lnbal_gro_pay", "lntot_gro_pay", "lnbal_gro_rem", "lnbal_total" })
                rows.Columns.Add(column, typeof(double));
            rows.Rows.Add("CASH", "C200", "C200", "SECOND CLIENT", "", 100, 0, 0, 0, 0, 0, 0, 0, 40, 60);
            rows.Rows.Add("FO", "F100", "F100", "FUTURES CLIENT", "", 500, 0, 0, 0, 0, 0, 0, 0, 500, 500);
            rows.Rows.Add("CASH", "C100", "C100", "FIRST CLIENT", "", 1200.5, 300, 0, 0, 0, 0, 0, 0, 10, 20);
            return rows;
        }

        // The "TB" selection prints the CASH rows only, in client-code order, with the amounts of
        // each pair summed, and the totals over the printed rows.
        [Fact]
        public void CurrentForthcomingFilePrintsTheCashRowsInCodeOrder()
        {
            Directory.CreateDirectory(bllBase.getDownloadPath());
            OracleStandIn.Clear();
            OracleStandIn.Load("getCurrentandfuturedrcr", CurrentForthcomingRows());
            string file = "curforth" + Guid.NewGuid().ToString("N");

            clsZipFile zip = new BLLTrialBalance(User()).getCurForthDosFile(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, 1, 0,
                "", "", "", "", new DateTime(2026, 4, 30), 0, "", "", "", 1, "", 1, "", 1, "", 1, "", file, 1, "ALDERIA BROKING",
                "TB", "", false, false, "018", "", "", 0, "");

            Assert.NotNull(zip);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getCurrentandfuturedrcr");
            Assert.Equal(new DateTime(2026, 4, 1), run["tdStartdate"]);
            string text = File.ReadAllText(bllBase.getDownloadPath("") + file + ".txt");
            Assert.Contains("CURRENT UNDUE - ACTIVE FORTHCOMING INSTALLMENTS REPORT", text);
            Assert.DoesNotContain("FUTURES CLIENT", text);
            int first = text.IndexOf("FIRST CLIENT", StringComparison.Ordinal);
            int second = text.IndexOf("SECOND CLIENT", StringComparison.Ordinal);
            Assert.True(first >= 0 && second > first);
            Assert.Contains("C100".PadRight(11) + "FIRST CLIENT".PadRight(30) + "10.00".PadLeft(13) + "20.00".PadLeft(13) + "1,500.50".PadLeft(16), text);
            Assert.Contains("GRAND TOTALS :" + "50.00".PadLeft(44) + "80.00".PadLeft(13) + "1,600.50".PadLeft(16), text);
        }
    }
}
