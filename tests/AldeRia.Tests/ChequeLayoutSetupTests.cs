using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The pre-printed cheque layout screen's save, over DAL and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ChequeLayoutSetupTests
    {
        // Saving a bank's layout replaces only this firm's layout for that bank, and the delete
        // and the insert are committed together.
        [Fact]
        public void SavingALayoutReplacesOnlyThisFirmsLayoutForTheBank()
        {
            Given.Prepare();

            string result = new bllPrePrintedChqSetupWin(Given.User()).SaveChequeSetupWin(
                new PrePrintedChqWinSC { cBankCode = "HDFC", BRANCHCODE = "01" }, new List<PrePrintedChqWinSC>(), new List<PrePrintedChqWinSC>(), false);

            Assert.Equal("Y", result);
            string[] texts = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            int delete = Array.FindIndex(texts, t => t.StartsWith("Delete from LD_PREPRINTEDCHEQUESETUP"));
            int insert = Array.FindIndex(texts, t => t.StartsWith("INSERT INTO LD_PREPRINTEDCHEQUESETUP"));
            Assert.Contains("AND NFIRMNO = '1001'", texts[delete]);
            Assert.True(delete >= 0 && insert > delete && Array.IndexOf(texts, "COMMIT", insert) > insert);
        }
    }
}
