using System;
using System.Data;
using System.IO;
using boltonweb;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client financial position file the boltonweb export writes.</summary>
    [Collection("OracleStandIn")]
    public class FinancialPositionExportTests
    {
        // Each position goes out as its line text, a caret and the amount with two decimals and
        // group separators, closed by a dollar; the export's status counts the positions.
        [Fact]
        public void FinancialPositionWritesALineAPosition()
        {
            ldclasslibrary session = JalletroJob.LoggedOnSession();
            session.gcBranchid = "HO";
            OracleStandIn.Load("select * from setupparameters", Given.Table(new[] { "bolt55", "bolt18" }, new object[] { "N", "" }));
            OracleStandIn.Load("from seed_table", Given.Table(new[] { "versiondate" }, new object[] { "2026-05-04" }));
            OracleStandIn.Load("from scripmaster where firmnumber", Given.Table(new[] { "scripid", "history" }, new object[] { "S1", 3 }));
            OracleStandIn.Load("from tbl_bpledge_master", Given.Table(new[] { "xmlstring", "transactionamt" },
                new object[] { "C001|INE001", -1234567.5 }));
            string folder = JalletroJob.TempFolder();
            string file;

            DataTable rows = new boltfreectcl().Financialposition(folder + Path.DirectorySeparatorChar, session, 1, "", 0, "", out file, "1",
                0, new DateTime(2026, 5, 4), "", 1, "", true, 0, new DateTime(2026, 5, 4), 0, 1, 0, 1);

            Assert.NotNull(rows);
            Assert.Equal(new[] { "C001|INE001^-1,234,567.50$" }, File.ReadAllLines(file));
            Assert.Equal("OK1", session.gcErrormessage);
        }
    }
}
