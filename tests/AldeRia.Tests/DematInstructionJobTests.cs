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
    }
}
