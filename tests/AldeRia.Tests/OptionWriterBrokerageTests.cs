using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The option writer brokerage screen and its exchange transaction charges.</summary>
    [Collection("OracleStandIn")]
    public class OptionWriterBrokerageTests
    {
        // The browse of the exchange transaction charges lists each exchange's trade slab, the
        // exchange code standing as its own code.
        [Fact]
        public void TransactionChargeBrowseListsEachExchangesSlab()
        {
            Given.Prepare();
            DataTable slabs = Given.Table(new[] { "udfcode", "cexchangecode", "exchangename", "nstarttrades", "nendtrades", "nchargeinrs", "dgselect" },
                new object[] { 1, "BSE ", "Bombay", 0d, 500d, 2.5, "1" });
            OracleStandIn.Load("from rnsebackbk", slabs);
            string error = "";

            clsZipFile zip = new bllOptionWriterBrokerage(Given.User()).getBSETranBasicDtlsBrowse("", "", "BSE", ref error);

            getBSETransDtlsBrowse slab = Assert.Single(Given.Unpack<getBSETransDtlsBrowse>(zip, 0));
            Assert.Equal("BSE", slab.CEXCHANGECODE);
            Assert.Equal("BSE", slab.OOWNCODE);
            Assert.Equal(500d, slab.NENDTRADES);
            Assert.Equal(2.5, slab.NCHARGEINRS);
        }

        // The DOS print gives each broker's entry count and value with their own sign: positive
        // figures print without a minus.
        [Fact]
        public void DosPrintShowsPositiveCountsAndValuesWithoutAMinus()
        {
            Given.Prepare();
            DosOptionWriterBrokerage.Ledger report = new DosOptionWriterBrokerage.Ledger(Given.User()) { tcOutputfile = "optionwriter_print.txt" };

            report.PrintBody(Given.Table(new[] { "loBrokerId", "BrokerCode", "BrokerUserCode", "FolioRatzalriFen", "Name", "flEntryCount32", "flValue02", "flValue05", "flMarketLot" },
                new object[] { "1", "B1", "U1", 10d, "ALPHA", 45d, 1200d, 0d, "50" }));

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "optionwriter_print.txt");
            Assert.Contains("|" + "45".PadLeft(12) + "1200".PadLeft(12), text);
        }
    }
}
