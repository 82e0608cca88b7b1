using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bank master screen's save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BankMasterTests
    {
        // A new bank is added through the insert procedure, for the signed-in firm and year,
        // with the screen's mapping and ASBA values; an edit of it goes through the update one.
        [Fact]
        public void AddedBankIsInsertedAndEditedBankUpdatedForTheFirm()
        {
            OracleStandIn.Clear();
            modUser user = new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
            bllBankMaster screen = new bllBankMaster(user);

            screen.SetBankMaster("HDFC01", "5010", "Fort", "", "", "Mumbai", 400001, 14, "HDFC BANK", "NEFT", "ADD", "HDFC", "C1", 1, 0, 0, "", "HDFC0000001", "A1", "Y", 200000);
            screen.SetBankMaster("HDFC01", "5010", "Fort", "", "", "Pune", 411001, 14, "HDFC BANK", "NEFT", "EDIT", "HDFC", "C1", 1, 0, 0, "", "HDFC0000001", "A1", "N", 200000);

            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_INS_REFAUTOPREFIXES");
            Assert.Equal("1001", Convert.ToString(insert["pc_FirmCode"]));
            Assert.Equal("HDFC01", Convert.ToString(insert["pc_CownCode"]));
            Assert.Equal("Y", Convert.ToString(insert["pc_ASBABANK"]));
            OracleRun update = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_UPD_REFAUTOPREFIXES");
            Assert.Equal("N", Convert.ToString(update["pc_ASBABANK"]));
        }
    }
}
