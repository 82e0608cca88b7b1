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
    /// <summary>The contract register's NBFC control sheet: its list and its print.</summary>
    [Collection("OracleStandIn")]
    public class ContractRegisterTests
    {
        private static readonly string[] Columns = { "CCLIENTCODE", "CCLIENTNAME", "CBRANCHCODE", "CFAMILY", "CTERMCODE", "CSUBFAMILY", "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE", "CRELATIONSHIPCODE",
            "Cdealername", "Cfamilyname", "Cintroducername", "Crelationshipname", "Csubfamilyname", "Cteamleadername", "Cnationalheadcode", "CUSTOMERNAME", "CSCRIPNAME",
            "NAPPEXPOSURE", "NAPPROVEDCOLLAT", "NCASHMARGIN", "NCLIAPPPOASTOCK", "NCLIUNAPPPOASTK", "NINTEREST", "NLOANUTILISED", "NNETLOANOS", "NSECAPPBENSTK", "NSECLEDBAL",
            "NSECUNAPPBENSTK", "NTOTALAPPSTK", "NTOTALEXPOSURE", "NTOTALLIMIT", "NTOTALSTK", "NTOTALUNAPPSTK", "NUNAPPROVEDCOLLAT", "NNBFCSECAPPBENSTK", "NNBFCSECUNAPPBENSTK", "NNBFCAPPROVEDCOLLAT", "NNBFCUNAPPROVEDCOLLAT" };

        private static void LoadSheet()
        {
            Given.Prepare();
            object[] row = new object[Columns.Length];
            for (int i = 0; i < Columns.Length; i++)
                row[i] = Columns[i].StartsWith("N") ? (object)0.0 : "";
            row[0] = "C001"; row[1] = "ASHA RAO"; row[17] = "ASHA RAO"; row[18] = "INFY";
            row[Array.IndexOf(Columns, "NTOTALLIMIT")] = 50000.0;
            OracleStandIn.Load("Nbfcctrl", Given.Table(Columns, row));
        }

        // The sheet's list shows the client with its limit, and an amount that reads zero shows empty.
        [Fact]
        public void ControlSheetListShowsTheLimitAndZeroAmountsEmpty()
        {
            LoadSheet();

            ModNBFCControlSheetSC row = Given.Unpack<ModNBFCControlSheetSC>(new bllContractRegister(Given.User()).Nbfcctrl(1, 1, "1001", "2001",
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), 0), 0).Single();

            Assert.Equal("C001", row.CCLIENTCODE);
            Assert.Equal(50000.0, row.NTOTALLIMIT);
            Assert.Null(row.NCASHMARGIN);
        }

        // The printed sheet shows the clear-stocks flag off and the clear-balance flag on, and the client's row with its limit.
        [Fact]
        public void ControlSheetPrintShowsTheFlagsAndTheClientsLimit()
        {
            LoadSheet();
            string outputType;
            clsZipFile zip = new bllContractRegister(Given.User()).GetNbfcControlSheet(1, 0, "1001", "2001", new DateTime(2026, 4, 1), new DateTime(2026, 4, 1),
                new DateTime(2026, 4, 1), 3, 1, "", 1, out outputType, 0);
            Assert.NotNull(zip);
            string text = File.ReadAllText(bllBase.getDownloadPath("", false) + "NBFCControl");
            Assert.Contains("Region code  :N", text);
            Assert.Contains("Settlement no  :Y", text);
            Assert.Matches(@"C001 *,ASHA RAO *,[ ,]*50000,", text);
        }
    }
}
