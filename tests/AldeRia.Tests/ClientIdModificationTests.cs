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
    /// <summary>Client code modification: the deals of a day read for their client codes to be changed.</summary>
    [Collection("OracleStandIn")]
    public class ClientIdModificationTests
    {
        // The cash leg's deals come back as grid rows: the order number from CORDERNO, the old
        // and new client from their columns; with no CP mismatch no FO leg is read.
        [Fact]
        public void CashLegDealsBecomeGridRowsWithoutAnFoLeg()
        {
            Given.Prepare();
            // The deal files are zipped by the site's zip component, loaded from its bin folder.
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            OracleStandIn.Load("Cpdeals", Given.Table(new[] { "CORDERNO", "COLDCLIENTID", "CNEWCLIENTID", "CBUYSELL", "NTOTALVALUE" },
                new object[] { "ORD77", "C001", "C002", "B", 2500.0 }));

            clsZipFile zip = new bllClientIdModification(Given.User()).Cpdeals(1, "NSE", "N", 101, new DateTime(2026, 4, 2), "", 0, "Normal", "A",
                "", "", 0, FormTypeName.ClientCHT, 0, "", "", 0, "", 0, 0, "NFO", "F", "Normal", 0, 0);

            ClientIdModificationGridEntity deal = Given.Unpack<ClientIdModificationGridEntity>(zip, 0).Single();
            Assert.Equal("ORD77", deal.CORDERNUMBER);
            Assert.Equal("C002", deal.CNEWCLIENTID);
            Assert.Equal(2500.0, deal.NTOTALVALUE);
            Assert.Empty(Given.Unpack<ClientIdModificationGridEntity>(zip, 2));
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Cpdeals");
        }
    }
}
