using System;
using System.Data;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>
    /// Bank payment jobs of the 003 library (dalvezo.rel), run on a logged-on session over the Oracle
    /// stand-in, with the bank file they read written to a temporary folder.
    /// </summary>
    [Collection("OracleStandIn")]
    public class BankPaymentJobTests
    {
        private static DataTable AtomExport(ldclasslibrary session, decimal accountNumber, params object[][] payments)
        {
            DateTime day = new DateTime(2019, 6, 3);
            OracleStandIn.Load("select tranunkid, srno from ivoucherseries", Given.Table(new[] { "TRANUNKID", "SRNO" }, new object[] { 7, 41 }));
            OracleStandIn.Load("masterType = 'CAMA'", Given.Table(new[] { "BENEFICIARYNAME", "BANKACCOUNTNUMBER" }, new object[] { "ACME", accountNumber }));
            OracleStandIn.Load("from sys.dual", Given.Table(new[] { "currentdate" }, new object[] { day }));
            string file = XmlFile(Given.Table(new[] { "INSTR_ID", "ACCOUNT_NO", "AMOUNT", "BENEFICIARY_ACCOUNT", "BENEFICIARY_NAME", "IFSC_CODE", "EMAIL_ID" }, payments), "payments");
            string traceFile;
            return new dalvezo.rel().AtomExportbankadd(file, session, session, session, "03-Jun-2019", "AB", "NEFT", "N1", "N2", "N3", "N4", "C1", "NSE",
                TempFolder(), day, out traceFile, 1);
        }

        // The series row is read again for each payment, so the run itself moves the number on.
        [Fact]
        public void AtomExportGivesEachPaymentOfTheFileItsOwnInstructionNumber()
        {
            ldclasslibrary session = LoggedOnSession();

            DataTable result = AtomExport(session, 1234m,
                new object[] { "P1", "111", 1500.5, "C001", "ANU", "IFSC0001", "a@x.in" },
                new object[] { "P2", "222", 200d, "C002", "RAVI", "IFSC0002", "r@x.in" });

            Assert.True(result != null, session.gcErrormessage);
            Assert.Equal(new[] { "NEFTAB   0000042", "NEFTAB   0000043" }, result.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["SRNO"])));
        }

        // A bank account number of the usual length does not stop the batch.
        [Fact]
        public void AtomExportPaysFromAMasterWithALongBankAccountNumber()
        {
            ldclasslibrary session = LoggedOnSession();

            DataTable result = AtomExport(session, 50100234567891m, new object[] { "P1", "111", 1500.5, "C001", "ANU", "IFSC0001", "a@x.in" });

            Assert.True(result != null, session.gcErrormessage);
            DataRow payment = result.Rows.Cast<DataRow>().Single();
            Assert.Equal("NSE", payment["YBVNARRATION"]);
        }
    }
}
