using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client ledger's invoice export (BLLClientLedger.findemexport).</summary>
    [Collection("OracleStandIn")]
    public class R2aTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        // An uploaded bundle name that leads out of the download folder is refused before any
        // file is read, and the caller gets only the message.
        [Fact]
        public void ExportRefusesAFileNameOutsideTheDownloadFolder()
        {
            OracleStandIn.Clear();
            int batch;
            DateTime d = new DateTime(2026, 4, 1);
            Exception ex = Assert.Throws<Exception>(() => new BLLClientLedger(User()).findemexport(d, d, "../../../ledger.obp", "", "", "", "", "", "", "", "NSE", 0, d, d, d, "", 0, 0, 0, false, 0, 0, 0, 0, 0, "", out batch, d, 0, 0, d, 0, 0, 0, 0, d, 0, 0, 0, 0));
            Assert.Equal("Invalid file name.", ex.Message);
        }
    }
}
