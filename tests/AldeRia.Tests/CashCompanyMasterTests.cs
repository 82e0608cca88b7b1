using System;
using System.Data;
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

        // A scrip searched by its code comes back with its place in the firm's list, and its
        // margins and book types are read by its internal code.
        [Fact]
        public void SearchedScripGivesItsRecordNumberAndItsMargins()
        {
            Given.Prepare();
            OracleStandIn.Load("as recordnumber", Given.Table(new[] { "recordnumber", "ICFirmNumber", "ICFinancialYear", "ICInternalScripCode" }, new object[] { 7, "1001", "2026", "INT0007" }));
            OracleStandIn.Load("FROM CashCompanyMargin WHERE ICFirmNumber = 1001  and ICInternalScripCode='INT0007'", Given.Table(new[] { "icinternalcode", "TradingMargin" }, new object[] { "INT0007", 20.0 }));
            int count, plusRecordNo, masterRecordNo;

            DataSet plus = new DAL.dalCashCompanyMaster(Given.User()).GetCashCompanyPlusBookTypeView(1, false, out count, true, "RELIANCE", out plusRecordNo);
            DataSet master = new DAL.dalCashCompanyMaster(Given.User()).GetCashCompanyMasterView(1, false, out count, true, "RELIANCE", out masterRecordNo);

            Assert.Equal(7, plusRecordNo);
            Assert.Equal(7, masterRecordNo);
            Assert.Equal(20.0, plus.Tables[0].Rows[0]["TradingMargin"]);
            Assert.Equal(20.0, master.Tables[0].Rows[0]["TradingMargin"]);
            Assert.Equal("INT0007", Convert.ToString(Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getScripexbooktype")["tcScripcode"]));
        }
    }
}
