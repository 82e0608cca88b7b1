using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>
    /// The demat instruction export jobs of the 003 library (dematInstructions.deminst), run for a
    /// logged-on user over the Oracle stand-in, with the files they write in a temporary folder.
    /// </summary>
    [Collection("OracleStandIn")]
    public class DematInstructionJobTests
    {
        // The inter internal DP export writes a header counting the rows, then one record per row
        // carrying its ISIN, and names the file it wrote.
        [Fact]
        public void InterInternalDpExportWritesAHeaderCountingTheRecordsAndEachRowsIsin()
        {
            ldclasslibrary session = LoggedOnSession();
            string[] columns = { "dpaccountnumber", "tobenefid", "dptype", "trnquantity", "trntype", "serialno", "isin", "trnno", "execno", "dpbenefid", "foliono" };
            DataTable rows = Given.Table(columns,
                new object[] { "A1", "T1", "2", 5d, "PO", 41, "INE002A01018", "N1", "E1", "D1", "F1" },
                new object[] { "A2", "T2", "2", 3d, "PO", 42, "INE009A01021", "N2", "E2", "D2", "F2" });

            DataTable result = new dematInstructions.deminst().cdslInterinternaldpexport("CDSL", rows, new DateTime(2019, 6, 3), 1, "",
                TempFolder() + Path.DirectorySeparatorChar, "IN301234", session);

            Assert.True(result != null, session.gcErrormessage);
            string[] lines = File.ReadAllText(Convert.ToString(result.Rows.Cast<DataRow>().Single()["savefilepath"])).Split('\n');
            Assert.StartsWith("000002", lines[0]);
            Assert.Contains("INE002A01018", lines[1]);
            Assert.Contains("INE009A01021", lines[2]);
        }

        // The pledge export names the file it wrote and gives each instruction record the
        // execution date with its month.
        [Fact]
        public void PledgeExportNamesItsFileAndDatesEachInstructionWithTheExecutionMonth()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from CL_DPINFO_VW", Given.Table(new[] { "dpseqno", "dpcode", "DPNAME" }, new object[] { 1, "12034500", "PLEDGEDP" }));
            OracleStandIn.Load("from poatonbfcben", Given.Table(new[] { "SEQNO" }, new object[] { 7 }));
            string[] columns = { "mdpcode", "mbenfclioent", "transactiondate", "VERIFIERACCTNO", "benfdpid", "SLIPNO", "isin", "rowno", "TRANSACTIONDP" };
            DataTable rows = Given.Table(columns,
                new object[] { "12034500", "1203450000001234", "03062019", "1203450000005678", "12034500", "991", "INE002A01018", "1", 25d });

            DataTable result = new dematInstructions.deminst().cdslpledge("CDSL", rows, new DateTime(2019, 6, 3), TempFolder(), "12034500", session, 1, new ldclasslibrary());

            Assert.True(result != null, session.gcErrormessage);
            string file = Convert.ToString(result.Rows.Cast<DataRow>().Single()["EXPORTFILENAME"]);
            Assert.Contains("00C030619", File.ReadAllText(file).Split('\n')[1]);
        }

        // The depository export counts its records in the header and gives each record its own
        // certificate number; a six-digit one keeps its last three digits after the year.
        [Fact]
        public void DepositoryExportCountsItsRecordsAndWritesEachRowsOwnCertificateNumber()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcFinancialyear = "2019-2020";
            OracleStandIn.Load("select * from", Given.Table(new[] { "POEXPORLOC", "POMSG", "CTLDESENO" }, new object[] { "", "", 42 }));
            string[] columns = { "CTLDESTYP", "PODELTYPE", "PODELBKNM", "POQUANTITY", "POISSUERMULTIPLIER", "PODPFolio", "CUSTODIANCODE", "PODELBKQ1", "PODELBKQ2", "POISCCDCSETLID", "PODPID", "ISECODE" };
            DataTable rows = Given.Table(columns,
                new object[] { "CR", "D", 123456, 4d, 1d, 301, "C1", "Q1", "Q2", "S1", "P1", "002A01018" },
                new object[] { "DK", "X", 11, 5d, 1d, 302, "C1", "Q1", "Q2", "S1", "P1", "002A01018" },
                new object[] { "DF", "X", 22, 6d, 1d, 303, "C1", "Q1", "Q2", "S1", "P1", "002A01018" });

            DataTable result = new dematInstructions.deminst().cdslexport("CDSL", rows, new DateTime(2019, 6, 3), 1, "", TempFolder(), "IN301234", session, 0, "", "", 0);

            Assert.True(result != null, session.gcErrormessage);
            string[] lines = File.ReadAllText(Convert.ToString(result.Rows[result.Rows.Count - 1]["POEXPORLOC"])).Split('\n');
            Assert.Equal("301234400001000003" + "00042" + "20190603", lines[0]);
            Assert.EndsWith("43011", lines[1]);
            Assert.EndsWith("43122", lines[2]);
            Assert.EndsWith("4011920456", lines[3]);
        }
    }
}
