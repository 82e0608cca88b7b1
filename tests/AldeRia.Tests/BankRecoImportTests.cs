using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bank statement import screen: the list of own bank accounts to import for.</summary>
    [Collection("OracleStandIn")]
    public class BankRecoImportTests
    {
        // Accounts come sorted by their account code, each with today's statement file of its own
        // code attached; an account without a bank of its own is listed under "BANKNAME".
        [Fact]
        public void ListSortsTheAccountsAndAttachesTodaysStatementFile()
        {
            Given.Prepare();
            OracleStandIn.Load("select * from clientmaster", Given.Table(new[] { "cownname", "cabccode" },
                new object[] { "HDFC01", "B200" }, new object[] { "ICIC01", "A100" }));
            OracleStandIn.Load("select * from exchfilenames", Given.Table(new[] { "cownname", "NEWFILENAME", "CATYPE" },
                new object[] { "HDFC01 ", "hdfc_stmt.xls ", "EXCEL" }));

            List<BankRecoImportSC> accounts = Given.Unpack<BankRecoImportSC>(new bllBankRecoImport(Given.User()).getBankrecoimportDetail("PHILIPPINES"), 0);

            Assert.Equal(new[] { "ICIC01", "HDFC01" }, accounts.Select(a => a.OOWNCODE).ToArray());
            Assert.Equal("hdfc_stmt.xls", accounts[1].CFILENAME);
            Assert.Null(accounts[0].CFILENAME);
            Assert.All(accounts, a => Assert.Equal("BANKNAME", a.CBANKNAME));
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("FROM BANKRECOLOOKUP WHERE CCOUNTRY <> 'TURKEY'"));
        }

        // Accounts whose bank column holds the bank's name, or nothing, are listed under that
        // name or "BANKNAME".
        [Fact]
        public void ListNamesEachAccountsOwnBank()
        {
            Given.Prepare();
            OracleStandIn.Load("select * from clientmaster", Given.Table(new[] { "cownname", "cabccode", "FIBSACCT" },
                new object[] { "HDFC01", "B200", "HDFC Bank" }, new object[] { "ICIC01", "A100", DBNull.Value }));

            List<BankRecoImportSC> accounts = Given.Unpack<BankRecoImportSC>(new bllBankRecoImport(Given.User()).getBankrecoimportDetail("PHILIPPINES"), 0);

            Assert.Equal(new[] { "ICIC01", "HDFC01" }, accounts.Select(a => a.OOWNCODE).ToArray());
            Assert.Equal(new[] { "BANKNAME", "HDFC Bank" }, accounts.Select(a => a.CBANKNAME).ToArray());
        }

        // A bank whose routines are chosen by file type stops on a file type it has none for,
        // with that reason, before the file is copied to the server.
        [Fact]
        public void ImportStopsOnAFileTypeTheBankHasNoRoutineFor()
        {
            Given.Prepare();
            File.WriteAllText(bllBase.getDownloadPath("") + "bdo_stmt.xls", "");
            string error;

            new bllBankRecoImport(Given.User()).Bankstmtimpo(new List<BankRecoImportSC> { new BankRecoImportSC { OOWNCODE = "BDO01", CBANKNAME = "BDO",
                NEWFILENAME = "bdo_stmt.xls", CACCOUNTNO = "123", DBANKRECOIMPORTDATE = new DateTime(2026, 4, 30), CMSFlag = "N" } }, out error);

            Assert.Equal("Imported FileBDO01 - Unsupported Filetype check bank code :BDO", error);
        }
    }
}
