using System;
using System.Data;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bank reco summary's sheet of the day's fund lines (bllBankRecoSummary.XlsxFileGenr).</summary>
    [Collection("OracleStandIn")]
    public class S71Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        // The summary reads its settings from the application's settings (none here) and the session.
        private static bllBankRecoSummary Summary()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            return new bllBankRecoSummary(User());
        }

        private static DataTable OneRow(int columns)
        {
            DataTable table = new DataTable();
            object[] row = new object[columns];
            for (int i = 0; i < columns; i++)
            {
                table.Columns.Add("C" + i, typeof(decimal));
                row[i] = 100m + i;
            }
            table.Rows.Add(row);
            return table;
        }

        // The first row's twelve columns become the twelve numbered lines, in column order, and
        // the three caption lines follow; a thirteenth column gets no line.
        [Fact]
        public void SheetNumbersTheFirstRowsTwelveColumnsAndAddsTheThreeCaptions()
        {
            DataTable sheet = Summary().XlsxFileGenr(OneRow(13));

            Assert.Equal(15, sheet.Rows.Count);
            Assert.Equal("1", sheet.Rows[0]["SrNo"]);
            Assert.Equal("Opening Balance ", sheet.Rows[0]["Particuler"]);
            Assert.Equal("100", sheet.Rows[0]["Amt"]);
            Assert.Equal("12", sheet.Rows[11]["SrNo"]);
            Assert.Equal("111", sheet.Rows[11]["Amt"]);
            Assert.Equal("Client Segrigation", sheet.Rows[13]["Particuler"]);
            Assert.Equal("Balance", sheet.Rows[14]["Particuler"]);
        }

        // An empty result has no first row to spread: the sheet is not built.
        [Fact]
        public void SheetOfAnEmptyResultThrows()
        {
            DataTable empty = OneRow(12);
            empty.Rows.Clear();

            Assert.Throws<IndexOutOfRangeException>(() => Summary().XlsxFileGenr(empty));
        }
    }
}
