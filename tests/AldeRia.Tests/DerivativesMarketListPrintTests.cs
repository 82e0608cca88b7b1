using System.IO;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The derivatives market list print (the screen's DOS option).</summary>
    [Collection("OracleStandIn")]
    public class DerivativesMarketListPrintTests
    {
        // The column heading names the fields a row prints, each over its own column.
        [Fact]
        public void ColumnHeadingLinesUpWithTheRowsColumns()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM DERSCRIP,SCRIPCLIENT", Given.TextTable(
                new[] { "CODE", "FIBSACCT", "CSHORTNAME", "OOWNCODE", "Demattyp", "demtinstrtyp", "Derivative_Category", "GDMULTIPLIER", "GDEXPIRYDATE", "Fopseries", "Cashcode",
                    "GDISSUESIZE", "CUNITOFMEASURE", "Unitoftrading", "CBONDSCRIP", "Commodity_T2T", "RssChargableTP", "gdexcludeSTT", "nutradablelots", "npricnum", "npricdeno",
                    "ngennum", "ngendeno", "BLOOMBCODE", "CUSIPCODE", "SEDOLCODE", "RUTERCODE", "commoditygrp", "ownbrokgrp", "extoken", "CBSETRADINGCODE", "RowNumber" },
                new object[] { "501", "NIFTY", "NIFTY FUT", "OWN1", "D", "FUTIDX", "F", "50", "2026-12-31", "3", "NIFTYC", "75", "LOT", "UNITS", "0", "N", "N", "N", "1", "1", "1",
                    "1", "1", "B", "C", "S", "R", "A", "G", "T", "BT", "1" }));

            new bllDerivativesMarket(Given.User()).getbllDerivativeDosFile("derivativesmarket_list|N|N", "D", 1, "ALDERIA", "501", 0);

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "derivativesmarket_list.xls");
            string heading = lines.Single(l => l.Contains("SHORT NAME")).TrimStart('\x0F');
            string row = lines.Single(l => l.Contains("NIFTY FUT"));
            Assert.StartsWith("|OWNCODE    FIBSACCT", heading);
            Assert.Equal(Enumerable.Range(0, row.Length).Where(i => row[i] == '|'), Enumerable.Range(0, heading.Length).Where(i => heading[i] == '|'));
        }
    }
}
