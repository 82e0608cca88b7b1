/*
 * Tests automatic bank reconciliation with GetBankRecoDetails. One procedure answers with two
 * tables, the book entries and then the statement lines, and the screen returns them as zip parts
 * 0 and 1. While loading, the screen also rewrites each entry's narration and moves entries in
 * status 85 to status 11 through USP_UPDATETBLRECREQ. The test checks the narration, the
 * statement's bank code and the status move's parameters.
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
    /// <summary>Automatic bank reconciliation: the book entries and statement lines of a bank, read for matching.</summary>
    [Collection("OracleStandIn")]
    public class AutoReconciliationTests
    {
        // A receipt entry still in status 85 gets its narration placeholders filled from its own
        // row and is moved to status 11 as it is loaded.
        [Fact]
        public void ReceiptEntriesFillTheirNarrationAndMoveFrom85To11()
        {
            Given.Prepare();
            // The entry is a receipt (crecpay "R") still in status "85", with a narration holding
            // the [CHEQUENO], [ACCCODE] and [BANKDESC] placeholders.
            DataTable entries = Given.Table(new[] { "card1", "cVouchernumber", "cChequeno", "nCreditamt", "nDebitamt", "cDrcrindicator", "cContraIndication",
                    "nBankreco", "nFirmNo", "crecpay", "cAccountName", "cTermcode", "cFamily", "cSubcode", "cBranchcode", "cSubfamily", "cDealercode",
                    "cTeamleader", "cIntroducercode", "cRelationshipcode", "cAccountcode", "nEntrynumber", "cstatus", "narration1", "cBankName" },
                new object[] { new DateTime(2026, 4, 2), "RC/0000101", "000123", 500.0, 0.0, "C", "N", 0.0, "1001", "R", "Asha Traders", "T1", "F1", "",
                    "B01", "", "D1", "L1", "I1", "R1", "C001", 7.0, "85", "Chq [CHEQUENO] of [ACCCODE] at [BANKDESC]", "HDFC Bank" });
            DataTable statement = Given.Table(new[] { "transaction_date", "nEntrynumber", "cchequeno", "particulars", "nDebitamount", "nCreditamount",
                    "depositbranch", "nBankreco", "coldCheque" },
                new object[] { new DateTime(2026, 4, 2), 7.0, "000123", "CHQ DEP", 0.0, 500.0, "Fort", 0.0, "" });
            // The entries table must come before the statement table, matching the order the
            // screen unpacks them into parts 0 and 1.
            OracleStandIn.Load("USP_GETBANKRECODETAILS", entries, statement);

            clsZipFile zip = new BllAutoReconciliation(Given.User()).GetBankRecoDetails(
                new AutoBankRecoParam { cashBankCode = "HDFC", BankName = "HDFC Bank", isDebit = false }, "BANK");

            AutoBankReconcilation entry = Given.Unpack<AutoBankReconcilation>(zip, 0).Single();
            // Each placeholder is filled from the entry itself: cheque 000123 and account C001,
            // with the bank name given in place of [BANKDESC].
            Assert.Equal("Chq 000123 of C001 at HDFC Bank", entry.narration1);
            // Statement lines carry no bank code of their own; it comes from the parameter's
            // cashBankCode.
            Assert.Equal("HDFC", Given.Unpack<AutoBankStatement>(zip, 1).Single().bankCode);
            OracleRun move = OracleStandIn.Runs.Single(r => r.CommandText == "USP_UPDATETBLRECREQ");
            // The status move is identified by the receipt's voucher number, RC/0000101, and goes
            // from "85" to "11".
            Assert.Equal("85", move.Parameters.Single(p => p.ParameterName == "ICFROMSTATUS").Value);
            Assert.Equal("11", move.Parameters.Single(p => p.ParameterName == "ICTOSTATUS").Value);
            Assert.Equal("RC/0000101", move.Parameters.Single(p => p.ParameterName == "ICRECEIPTNO").Value);
        }
    }
}
