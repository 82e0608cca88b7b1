using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The pre-printed bill setup: a stored layout, one setting a row, read by its position.</summary>
    [Collection("OracleStandIn")]
    public class PrePrintedBillSetupTests
    {
        [Fact]
        public void TheBillLayoutTakesEachSettingFromItsRowsSixthColumn()
        {
            Given.Prepare();
            DataTable layout = new DataTable();
            foreach (string column in new[] { "CFIRMNUMBER", "CEXCHCODE", "CBRANCHCODE", "CSETTING", "CDESCRIPTION", "CVALUE" })
                layout.Columns.Add(column);
            for (int i = 0; i < 60; i++)
                layout.Rows.Add("1001", "NSE", "BR1", "S" + i, "", (i * 3).ToString());
            OracleStandIn.Load("FROM PREPRINTEDBILLSETUP", layout);

            clsZipFile zip = new bllPrePrintedBillSetup(Given.User()).getBillSetup("NSE", "BR1", "BBill");

            PrePrintedBillSetupSC setup = Given.Unpack<PrePrintedBillSetupSC>(zip).Single();
            Assert.Equal(0, setup.nLengthOfContract);
            Assert.Equal(3, setup.nColoftheBillDt);
            Assert.Equal(27, setup.nColoftheStrikePrice);
        }
    }
}
