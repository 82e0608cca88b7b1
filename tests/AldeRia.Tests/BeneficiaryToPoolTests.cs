using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary-to-pool screen's delivery position slip.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryToPoolTests
    {
        // The slip lists each scrip of the saved list with its quantity and ends with the total
        // quantity and the number of scrips.
        [Fact]
        public void DeliveryPositionSlipTotalsTheQuantities()
        {
            Given.Prepare();
            var saved = new List<GetBeneficiaryToPool>();
            foreach (var scrip in new[] { new[] { "INE001A01011", "SCRIP ONE", "100", "1" }, new[] { "INE002A01011", "SCRIP TWO", "50", "2" } })
                saved.Add(new GetBeneficiaryToPool { CEXCHCODE = "NSE", CBOOKTYPE = "N", CBOOKTYPECODE = "N", NVALLAN = "2026101", DDTOFTRAN = "02/04/2026", COPERATION = "D",
                    CSCRIPCODE = "S" + scrip[3], NSERIAL = scrip[3], CISINCODE = scrip[0], CSCRIPNAME = scrip[1],
                    NEXNETQTY = scrip[2], NCLINETQTY = scrip[2], NPICKUPQTY = int.Parse(scrip[2]), CDepository = "NSDL" });
            File.WriteAllBytes(bllBase.getDownloadPath() + "deliveryposition.list", Compressor.ExeByte(saved, ""));
            OracleStandIn.Load("FROM SCPBRANCH",
                Given.TextTable(new[] { "CMID", "CPrincipalAccount", "CEarlypayinNumber", "Mainmemeber", "CNSDLCLIENTID", "CNSDLCMBPID", "Cexchcode" },
                    new object[] { "M1", "1201090000000001", "EP1", "MAIN1", "10000001", "CMBP1", "NSE" }),
                Given.TextTable(new[] { "DEMPRINT", "CDSLBOOK", "cExchcode", "cBooktype" }, new object[] { "DEM1", "CDSLBK", "NSE", "N" }));

            new bllBenificiaryToPool(Given.User()).getDelPosDosFile("deliveryposition.txt+", 1, "deliveryposition.list", "P", "clerk:1", "NSDL DP",
                new DateTime(2026, 4, 2), new DateTime(2026, 4, 2), "IN300001", "NSDL", "1 MAIN ROAD#FORT#MUMBAI#MH#400001#INDIA", 0, "D");

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "deliveryposition.txt");
            Assert.Contains(lines, l => l.StartsWith("\" 150 \" \"2\""));
        }
    }
}
