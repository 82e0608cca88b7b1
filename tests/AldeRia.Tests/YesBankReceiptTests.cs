/*
 * Drives bllYesBankReceipt through its three paths against OracleStandIn: listing one client's
 * bank accounts, reading the bank's deposit file through the Yesbank procedure, and adding
 * receipts that each get a token. Each test calls Given.Prepare first and then loads canned tables
 * or output parameter values. It calls one method, then checks either the rows unpacked from the
 * returned clsZipFile or the fields of the returned receipt list. Where the call itself matters,
 * it also checks the parameters recorded in OracleStandIn.Runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Yes Bank receipts: the client bank accounts, the bank's deposit file and the receipt tokens.</summary>
    [Collection("OracleStandIn")]
    public class YesBankReceiptTests
    {
        // One client's accounts (the "XXXXXXXXX" query) are mapped to account number, client and bank code.
        [Fact]
        public void OneClientsAccountsAreListedWithTheirBankCode()
        {
            Given.Prepare();
            // The canned table answers only a command containing the WHERE clause for C001, so the
            // call below must pass that same client code.
            OracleStandIn.Load("where StrCod='C001'", Given.Table(new[] { "StrCod", "StrNam", "BkAcAcNo", "Crbank_nm", "Acbkcd" },
                new object[] { "C001", "Asha Traders - 7", "004512345", "YES BANK", "YB01" }));

            clsZipFile zip = new bllYesBankReceipt(Given.User()).GetAccountNumber("C001", "XXXXXXXXX", "VIEW", out string[] roles);

            modYesBankAccountNumber account = Given.Unpack<modYesBankAccountNumber>(zip).Single();
            Assert.Equal("004512345", account.AccountNumber);
            Assert.Equal("YB01", account.BankCode);
            // The client name keeps its " - 7" suffix exactly as loaded, so the mapping copies the
            // StrNam column unchanged.
            Assert.Equal("Asha Traders - 7", account.ClientName);
        }

        // The bank's deposit file, as the Yesbank procedure reads it, comes back one deposit a row.
        [Fact]
        public void DepositFileRowsAreMappedToDeposits()
        {
            Given.Prepare();
            // Dates arrive as DateTime while the deposit number and amount arrive as strings, so
            // the mapping must convert "17" to 17 and "2500.50" to 2500.50.
            DataTable file = Given.Table(new[] { "ccorporationcode", "cfirmcode", "cpickuplocationcode", "npickuppointcode", "cproductcode",
                    "cproductdescription", "ndepositnumber", "requestdate", "chequeno", "datadegpaydate", "requestamount", "bankaccountnumber",
                    "cdrawerdescription", "clocationdescription", "cdraweeacctno", "StrCod", "StrNam", "icbranchcode", "BkAcAcNo", "clicbkcode",
                    "clocationname" },
                new object[] { "CORP1", "F1", "PL1", "4", "CMS", "Cheque collection", "17", new DateTime(2026, 4, 2), "000123",
                    new DateTime(2026, 4, 3), "2500.50", "YESB0000001", "Asha", "Fort", "004512345", "C001", "Asha Traders", "B01",
                    "004512345", "YB01", "" });
            // This table answers the Yesbank procedure whatever file name is passed to YesBank
            // below.
            OracleStandIn.Load("Yesbank", file);

            clsZipFile zip = new bllYesBankReceipt(Given.User()).YesBank("deposits.txt");

            modYesBank deposit = Given.Unpack<modYesBank>(zip).Single();
            Assert.Equal(17, deposit.NDEPOSITNUMBER);
            Assert.Equal(2500.50, deposit.NINSTRUMENTAMOUNT);
            // The deposit date comes from requestdate, not from datadegpaydate, which is a day
            // later in the same row.
            Assert.Equal(new DateTime(2026, 4, 2), deposit.DDEPOSITDATE);
            Assert.Equal("C001", deposit.CCLIENTCODE);
            // CBRCODE is filled from the icbranchcode column.
            Assert.Equal("B01", deposit.CBRCODE);
        }

        // Each receipt gets its token from the token procedure, and its narration placeholders are filled from the row.
        [Fact]
        public void ReceiptTokensFillTheNarrations()
        {
            Given.Prepare();
            // The token procedure hands back 41 through its @nToken output.
            OracleStandIn.LoadOutput("SP_INSERT_TOKEN_SCRECEIPTTOKEN", "@nToken", 41);
            var receipt = new ScReciptImport { idVoucherDate = new DateTime(2026, 4, 2), icclientcode = "C001", icReChqNum = "000123", inAmount = 2500.5,
                lcAcBkCode = "YB01", icAccountNumber = "004512345", icBankName = "YES BANK", icVoucherNo = "RC/1",
                icnarration1 = "Chq [CHEQUENO] of [CLIENTCODE]", icnarration2 = "[BANKDESC] [BANKACCNO]", icnarration3 = "[ACCCODE]", icnarration4 = "Token [TOKENNO]" };

            ScReciptImport row = new bllYesBankReceipt(Given.User()).ExportYesBankAdd(new List<ScReciptImport> { receipt }).Single();

            // [CHEQUENO] takes icReChqNum and [CLIENTCODE] takes icclientcode, so "Chq [CHEQUENO]
            // of [CLIENTCODE]" becomes "Chq 000123 of C001". Likewise [BANKDESC] and [BANKACCNO]
            // come from icBankName and icAccountNumber, [ACCCODE] comes from lcAcBkCode, and
            // [TOKENNO] comes from the 41 returned.
            Assert.Equal("Chq 000123 of C001", row.icnarration1);
            Assert.Equal("YES BANK 004512345", row.icnarration2);
            Assert.Equal("YB01", row.icnarration3);
            Assert.Equal("Token 41", row.icnarration4);
            // The command text is compared whole, so the procedure is called by its bare name, and
            // its @cClientCode parameter must be the receipt's client.
            OracleRun token = OracleStandIn.Runs.Single(r => r.CommandText == "SP_INSERT_TOKEN_SCRECEIPTTOKEN");
            Assert.Equal("C001", token.Parameters.Single(p => p.ParameterName == "@cClientCode").Value);
        }

        // A receipt the token procedure refuses through its error output keeps no token and carries the refusal.
        [Fact]
        public void ReceiptTheTokenProcedureRefusesCarriesItsError()
        {
            Given.Prepare();
            OracleStandIn.LoadOutput("SP_INSERT_TOKEN_SCRECEIPTTOKEN", "@nToken", 41);
            // Both outputs are loaded, so a token of 41 is available, yet the error message must
            // take precedence.
            OracleStandIn.LoadOutput("SP_INSERT_TOKEN_SCRECEIPTTOKEN", "@cErrormsg", "Cheque 000123 already entered");
            var receipt = new ScReciptImport { idVoucherDate = new DateTime(2026, 4, 2), icclientcode = "C001", icReChqNum = "000123", inAmount = 2500.5,
                lcAcBkCode = "YB01", icAccountNumber = "004512345", icBankName = "YES BANK", icVoucherNo = "RC/1",
                icnarration1 = "", icnarration2 = "", icnarration3 = "", icnarration4 = "Token [TOKENNO]" };

            ScReciptImport row = new bllYesBankReceipt(Given.User()).ExportYesBankAdd(new List<ScReciptImport> { receipt }).Single();

            Assert.Equal("Cheque 000123 already entered", row.icCheckedExist);
            // The result is 0 rather than 41, which shows the returned token is not kept once the
            // procedure reports an error.
            Assert.Equal(0, row.inTokenNumber);
        }
    }
}
