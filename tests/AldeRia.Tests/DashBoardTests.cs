/*
 * Tests bllDashBoard's dashboard methods over tables loaded into OracleStandIn under the name of
 * the procedure each one calls. Every method returns a clsZipFile whose numbered parts are
 * unpacked into the screen's models by Given.Unpack. The assertions join several fields into one
 * string, so a single comparison shows how each field was split, parsed, sorted, masked or
 * computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client dashboard: the NBFC control sheet's balances, the CDSL holding and transaction grids and the client information.</summary>
    [Collection("OracleStandIn")]
    public class DashBoardTests
    {
        // The delivery report keeps the text before '|' and the ledger balances; the smart position keeps the whole text and no balance.
        [Fact]
        public void ControlSheetSplitsTheDeliveryReportAndLeavesTheSmartPositionWithoutBalances()
        {
            Given.Prepare();
            // One row serves both grids. Its doc type and number hold a '|' and its COMPGL debit
            // and credit are integers, while the other amounts are doubles.
            OracleStandIn.Load("USP_DASH_NBFCCTRL", Given.Table(
                new[] { "NBFCRecType", "NBFCDocNo", "NbfcDocDate", "Debit", "Credit", "NbfcGlLedgerRefno", "NBFCLedgerBal", "COMPGLDebit", "COMPGLCredit", "COMPGLLedgerBal" },
                new object[] { "JV|NBFC", "D17|2", "2026-04-01", 500.0, 0.0, 7, -500.0, 0, 500, 250.0 }));

            // The three dates are the same day on purpose. The zip's part 0 is the delivery report
            // and part 1 the smart position, both built from the single loaded row.
            clsZipFile zip = new bllDashBoard(Given.User()).Nbfcctrl(1, 1, "1001", new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), 0, "A1");

            ModNBFCControlSheetSC delivery = Given.Unpack<ModNBFCControlSheetSC>(zip, 0).Single();
            ModNBFCControlSheetSC smart = Given.Unpack<ModNBFCControlSheetSC>(zip, 1).Single();
            // Trace: "JV|NBFC" keeps "JV" and "D17|2" keeps "D17". The NBFC ledger balance -500
            // and the company ledger balance 250 pass through, and the date text is parsed into
            // DocumentDate.
            Assert.Equal("JV D17 -500 250 2026-04-01", $"{delivery.DocType} {delivery.DocumentNo} {delivery.NBFCLedgerBal} {delivery.COMPGLLedgerBal} {delivery.DocumentDate:yyyy-MM-dd}");
            // The same row keeps its full text here, pipes included, and both balances come out
            // null rather than zero.
            Assert.Equal("JV|NBFC D17|2 True True", $"{smart.DocType} {smart.DocumentNo} {smart.NBFCLedgerBal == null} {smart.COMPGLLedgerBal == null}");
        }

        // The holding grid comes sorted by its notes; the transaction grid reads the instalment, overdue and net amounts as numbers.
        [Fact]
        public void CdslTransactionGivesTheSortedHoldingAndTheTransactionAmounts()
        {
            Given.Prepare();
            // The holding rows are loaded out of order, "Zinc 10" before "Alum 5", so the sort
            // shows in the result.
            OracleStandIn.Load("USP_DASH_CDSL_HOLDING", Given.Table(new[] { "vLedgerNotes", "vBOID" },
                new object[] { "Zinc 10", "1201" }, new object[] { "Alum 5", "1201" }));
            OracleStandIn.Load("USP_DASH_CDSL_TRANSACTION", Given.Table(
                new[] { "vFinYear", "mFinYear", "vInsType", "vInstalAmt", "vTranDate", "vNarration1", "vIntOverDueAmt", "vCrAmt", "vPartyName", "vParty2", "vDrAmt", "vNetAmt" },
                new object[] { 2026, "2026-27", "AMC", "1250.50", "2026-04-05", "Annual fee", "12.25", 1250.5, "1201", "ASHA", 0.0, -1250.5 }));

            // Part 0 of the zip is the holding grid and part 1 the transaction grid.
            clsZipFile zip = new bllDashBoard(Given.User()).GetCDSLTransaction(1001, "1201", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "2026", false);

            // The notes land in Description and come back in ascending order.
            Assert.Equal(new[] { "Alum 5", "Zinc 10" }, Given.Unpack<modGridDataSource>(zip, 0).Select(r => r.Description));
            modGridDataSource row = Given.Unpack<modGridDataSource>(zip, 1).Single();
            // Trace: SLNO takes vFinYear 2026. The text "1250.50" becomes InsAmount 1250.5 and
            // "12.25" becomes OverDue 12.25. Debit matches vCrAmt 1250.5 (vDrAmt is 0), and
            // Balance takes vNetAmt -1250.5.
            Assert.Equal("2026 AMC 1250.5 12.25 1250.5 -1250.5 2026-04-05", $"{row.SLNO} {row.InsType} {row.InsAmount} {row.OverDue} {row.Debit} {row.Balance} {row.TranDate:yyyy-MM-dd}");
        }

        // The CDSL client information reads the demand and the adjusted amount with their paise, and its balance is their difference.
        [Fact]
        public void CdslClientInformationKeepsThePaiseOfTheBalance()
        {
            Given.Prepare();
            OracleStandIn.Load("USP_DASH_CDSL_CLIENTINFORMATION", Given.Table(new[] { "InsNo", "DemandRef", "TranDate", "RefAmount", "Adjamt", "Narration" },
                new object[] { 1, "AMC", "2026-04-05", 1250.75, 500.5, "Annual fee" }));
            // The signature is an out value the call fills; this test does not inspect it.
            byte[] signature;

            clsZipFile zip = new bllDashBoard(Given.User()).CDSLClientInformation(1001, "1201", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "2026", false, out signature);

            modGridDataSource row = Given.Unpack<modGridDataSource>(zip, 0).Single();
            // Debit takes RefAmount 1250.75 and Credit takes Adjamt 500.5. Balance is 1250.75 -
            // 500.5 = 750.25, with no paise lost to rounding.
            Assert.Equal("1250.75 500.5 750.25", $"{row.Debit} {row.Credit} {row.Balance}");
        }

        // A client's documents are those of its own rows whose firm type is one of the row's firms.
        [Fact]
        public void ClientImagesKeepTheClientsRowsOfItsFirms()
        {
            Given.Prepare();
            // Only the first row survives. Its client is A1 and its FIRMTYPE 1002 is in
            // "1001,1002". The second row's 1003 is not in "1001", and the third belongs to client
            // B2.
            OracleStandIn.Load("USP_DASH_CLIENTIMAGES", Given.Table(new[] { "mFIRMNAME", "tcClient", "FIRMTYPE", "mFileName" },
                new object[] { "1001,1002", "A1", "1002", "pan.jpg" },
                new object[] { "1001", "A1", "1003", "old.jpg" },
                new object[] { "1001", "B2", "1001", "other.jpg" }));

            clsZipFile zip = new bllDashBoard(Given.User()).GetClientImages("A1", 1001, "", "LD");

            // _2FileNameOrApdID carries the file name of each kept row.
            Assert.Equal(new[] { "pan.jpg" }, Given.Unpack<modDashBoardImages>(zip).Select(i => i._2FileNameOrApdID));
        }

        // A user without the unmasked role sees the client's PAN, e-mail and mobile masked; the bank comes under the screen's names.
        [Fact]
        public void ClientInformationMasksThePanMailAndMobile()
        {
            Given.Prepare();
            var info = Given.TextTable(new[] { "CLIENT_NAME", "CLIENT_ADDRESS_1", "CLIENT_ADDRESS_2", "CLIENT_ADDRESS_3", "CLIENT_CITY", "CLIENT_STATE", "CLIENT_COUNTRY", "CLIENT_PIN",
                "CLIENT_PAN", "RELATIONSHIPMANAGER", "CLIENT_EMAIL_ID", "CLIENT_MOBILE_NO", "CLIENT_DP_TYPE", "CLIENT_FIRST_HOLDER", "CLIENT_FIRST_HOLDER_PAN", "CLIENT_FIRST_HOLDER_DOB",
                "CLIENT_SECOND_HOLDER", "CLIENT_SECOND_HOLDER_PAN", "CLIENT_CODE", "SUB_BROKER", "EXCHANGE", "SEGMENT", "SHORT_NAME", "CLIENT_CONSENT", "SETTLEMENT_MODE",
                "FIRST_AADHAAR_VIEW", "SECOND_AADHAAR_VIEW", "CLIENT_LANGUAGE_PREFERENCE", "CLIENT_STATUS", "BRANCH_CODE" },
                new object[] { "ASHA RAO", "1 MG Road", "", "", "PUNE", "MH", "IN", "411001", "ABCDE1234F", "RM1", "asha@x.in", "9876543210", "CDSL", "ASHA RAO", "ABCDE1234F", "01-01-1990",
                    "", "", "A1", "", "NSE", "CM", "ASHA", "Y", "Q", "", "", "EN", "ACTIVE", "B1" });
            var bank = Given.TextTable(new[] { "UCC_Code", "BANK_NAME", "ACCOUNT_NO", "ACCOUNT_TYPE", "IFS_CODE", "MICR_CODE" },
                new object[] { "A1", "SBI", "0012345", "SB", "SBIN0001", "411002" });
            // None gives an empty one-column table. It fills each result set of the procedure that
            // this test does not read.
            System.Data.DataTable None() => Given.TextTable(new[] { "NONE" });
            // The twelve tables answer the procedure's result sets in order. The client row is
            // first and the bank row third, which is why the bank list is read from zip part 2.
            OracleStandIn.Load("USP_DASH_CLIENTINFORMATION", info, None(), bank, None(), None(), None(), None(), None(), None(), None(), None(), None());

            clsZipFile zip = new bllDashBoard(Given.User()).GetClientInformation("A1", "view");

            modDashClInfo client = Given.Unpack<modDashClInfo>(zip, 0).Single();
            // Trace: the PAN keeps its last five characters behind five asterisks. The e-mail
            // keeps the first and last letters before the @ and the whole domain. The ten-digit
            // mobile keeps its last two digits, and the first holder's PAN keeps its last four.
            // The name is shown unchanged.
            Assert.Equal("ASHA RAO *****1234F a***a@x.in ********10 ******234F", $"{client.ClientName} {client.ClientPan} {client.ClientEmailId} {client.ClientMobNo} {client.ClientFaPanNo}");
            // BANK_NAME, ACCOUNT_NO and IFS_CODE arrive as BankName, BankAccount and BankIfscCode.
            // The account number keeps its leading zeros because the table holds it as text.
            Assert.Equal("SBI 0012345 SBIN0001", string.Join(" ", Given.Unpack<modDashClBnk>(zip, 2).Select(b => $"{b.BankName} {b.BankAccount} {b.BankIfscCode}")));
        }
    }
}
