using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cash company master's free internal codes and save, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class CashCompanyMasterTests
    {
        // The internal codes not yet given to a category are offered; an edited company is saved
        // through the company save procedure with the screen's values.
        [Fact]
        public void FreeInternalCodesAreOfferedAndACompanySaved()
        {
            Given.Prepare();
            Directory.CreateDirectory(Path.Combine(DAL.bllBase.getDownloadPath(), "tempFolder"));
            OracleStandIn.Load("AS ccode FROM CASHMASTER", Given.TextTable(new[] { "ccode" }, new object[] { "INT0001" }, new object[] { "INT0002" }));
            bllCashCompanyMaster screen = new bllCashCompanyMaster(Given.User());

            clsZipFile codes = screen.GetCashCompanyNewInternalCode();
            string saved = screen.GetCashCompanyMasterUpdate(new CashCompanyMasterParam { icfirmnumber = "1001", icscripcode = "RELIANCE", icinternalcode = "INT0001", iccompanyname = "Reliance Industries", icscriptype = "EQ" }, "Edit");

            Assert.Equal(new[] { "INT0001", "INT0002" }, Given.Unpack<ChargeLabelPair>(codes, 0).Select(c => c.Str1));
            Assert.Equal("", saved);
            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "OTS.SaveCashCompanyMaster");
            Assert.Equal("Reliance Industries", Convert.ToString(save["ICCompanyName"]));
            Assert.Equal("INT0001", Convert.ToString(save["icinternalscripcode"]));
        }
    }
}
