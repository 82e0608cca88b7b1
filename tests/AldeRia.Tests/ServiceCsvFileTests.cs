using System;
using System.Data;
using System.IO;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The service's CSV file writers, through bllService1 and its data layer.</summary>
    [Collection("OracleStandIn")]
    public class ServiceCsvFileTests
    {
        // The file starts with the row count and the captions; each row's columns, picked by
        // position, are written in the format asked for each (plain, quoted, a yyyyMMdd date).
        [Fact]
        public void RowsAreWrittenUnderTheirCaptionsInTheFormatsAsked()
        {
            Given.Prepare();
            DataTable trades = new DataTable();
            trades.Columns.Add("CODE");
            trades.Columns.Add("NAME");
            trades.Columns.Add("TRADEDATE", typeof(DateTime));
            trades.Rows.Add("C001", "ASHA", new DateTime(2026, 12, 14));
            trades.Rows.Add("C002", "RAVI", new DateTime(2026, 12, 15));
            string file = bllBase.getDownloadPath() + "trades.csv";

            string status = new bllService1(Given.User()).CreateCSVFile(trades, "", file, "Code,Name,Date,", "0,1,2", "0,2,3");

            Assert.Equal("", status);
            Assert.Equal(new[] { "2", "Code,Name,Date", "C001,\"ASHA\",20261214", "C002,\"RAVI\",20261215" }, File.ReadAllLines(file));
        }

        // An export that fails on a value leaves its file closed, so the next export to it is written.
        [Fact]
        public void AFailedExportLeavesItsFileFreeForTheNext()
        {
            Given.Prepare();
            DataTable codes = new DataTable();
            codes.Columns.Add("CODE");
            codes.Rows.Add("C001");
            string file = bllBase.getDownloadPath() + "codes.csv";
            DAL.dalService1 service = new DAL.dalService1(Given.User());

            Assert.NotEqual("", service.CreateCSVFile(codes, "", file, "Code|", "CODE|", "3|"));
            Assert.Equal("", service.CreateCSVFile(codes, "", file, "Code|", "CODE|", "0|"));
        }
    }
}
