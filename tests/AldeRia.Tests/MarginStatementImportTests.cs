using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The margin statement import screen's form details, through the payment determination data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class MarginStatementImportTests
    {
        // The "formdet" option hands back the payment determination rows and leaves the last
        // cheque number at 0.
        [Fact]
        public void FormDetailsOptionHandsBackThePaymentDeterminationRows()
        {
            Given.Prepare();
            OracleStandIn.Load("LD_BANK_BRANCH_EXP", Given.Table(new[] { "BranchCode", "BankCode", "NROWNUMBER" }, new object[] { "HO", "HDFC01", 1 }));

            int lastChequeNo;
            var zip = new bllImportMarginStatement(Given.User()).getPrintingChargesMaster("formdet", out lastChequeNo);

            Assert.Equal(0, lastChequeNo);
            var row = Assert.Single(Given.Unpack<getPaymentDetermination>(zip, 0));
            Assert.Equal("HDFC01", row.BankCode);
            Assert.Equal(1, row.NROWNUMBER);
        }

        // With no cheque series or bank client set up yet, the printing charges master still
        // loads, and the last cheque number stays 0.
        [Fact]
        public void PrintingChargesMasterLoadsWithNoChequeSeries()
        {
            Given.Prepare();

            int lastChequeNo;
            var zip = new bllImportMarginStatement(Given.User()).getPrintingChargesMaster("charges", out lastChequeNo);

            Assert.Equal(0, lastChequeNo);
            Assert.NotNull(zip.ZipStream);
        }

        // A city file's code|name lines are inserted into the city import table.
        [Fact]
        public void CityFileLinesAreInsertedAsCities()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM CITYMASTERIMPORT", Given.TextTable(new[] { "CITYCODE", "CITYNAME" }));
            string file = bllBase.getDownloadPath("", false) + "cities.txt";
            System.IO.File.WriteAllLines(file, new[] { "CODE|NAME", "C01|Pune" });

            clsZipFile zip;
            new bllImportMarginStatement(Given.User()).getImportPinDtls("cities.txt", "importstatecity", "", out zip);

            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("Insert into CITYMASTERIMPORT"));
            Assert.Equal(new[] { "C01" }, (string[])insert["CITYCODE"]);
        }
    }
}
