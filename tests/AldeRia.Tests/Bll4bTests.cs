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
    /// <summary>Screens of the business layer's C-F files over their data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Bll4bTests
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

        private static DataTable MarginMaster(params string[] clients)
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "CODE", "DATETIME", "FIRMNUMBER", "SEGMENT" })
                table.Columns.Add(column, typeof(string));
            foreach (string client in clients)
                table.Rows.Add(client, "", "1001", "F");
            return table;
        }

        // The additional-margin screen's client check asks the master for the client of the
        // signed-in firm, and says yes when the master holds it.
        [Fact]
        public void AdditionalMarginClientCheckFindsAClientOfTheMaster()
        {
            Prepare();
            OracleStandIn.Load("FROM CSAMMASTER", MarginMaster("C042"));

            bool found = new bllClientScripAdditionalMargin(User()).getClientCheck("C042");

            Assert.True(found);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("FROM CSAMMASTER"));
            Assert.Contains("FIRMNO='1001'", run.CommandText);
            Assert.Contains("CLIENTCODE='C042'", run.CommandText);
        }

        // A client the master doesn't hold is not an additional-margin client.
        [Fact]
        public void AdditionalMarginClientCheckRefusesAClientNotInTheMaster()
        {
            Prepare();
            OracleStandIn.Load("FROM CSAMMASTER", MarginMaster());

            Assert.False(new bllClientScripAdditionalMargin(User()).getClientCheck("C999"));
        }
    }
}
