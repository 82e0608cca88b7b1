using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Screens' jobs of the third BLL list over the Oracle stand-in, unpacked as a screen would.</summary>
    [Collection("OracleStandIn")]
    public class Bll4cTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static List<T> Unpack<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                return Compressor.DecompExecute<List<T>>(entry.ToArray());
            }
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        private static DataTable Table(params string[] columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            return table;
        }

        // The market rate screen: each price comes back rounded to two places, the symbol as sent
        // (untrimmed), and the scrip filter reaches the procedure.
        [Fact]
        public void MarketRateRoundsThePricesToTwoPlaces()
        {
            Prepare();
            // The prices come from the server as numbers, as Oracle's NUMBER columns do.
            DataTable rows = Table("SYMBOL", "SCRIPNAME", "OPTIONTYPE", "LMTIME", "INDEX_DATE");
            foreach (string column in new[] { "StrikePrice", "LAST_PRICE", "lastPrice", "lowerCircuitLimit", "upperCircuitLimit", "NOOFTRADES",
                "totalTradedVolume", "FIFTY_TWO_WEEK_LOW", "FIFTY_TWO_WEEK_HIGH", "FINALENDOFDAY" })
                rows.Columns.Add(column, typeof(double));
            DataRow row = rows.NewRow();
            row["SYMBOL"] = "INFY ";
            row["SCRIPNAME"] = "INFOSYS";
            row["OPTIONTYPE"] = "XX";
            row["LMTIME"] = "2026-12-11";
            row["INDEX_DATE"] = "2026-12-11";
            row["StrikePrice"] = 0d;
            row["LAST_PRICE"] = 1501.256d;
            row["lastPrice"] = 1499.5d;
            row["lowerCircuitLimit"] = 1350.123d;
            row["upperCircuitLimit"] = 1650d;
            row["NOOFTRADES"] = 42d;
            row["totalTradedVolume"] = 1000d;
            row["FIFTY_TWO_WEEK_LOW"] = 1200.004d;
            row["FIFTY_TWO_WEEK_HIGH"] = 1900.999d;
            row["FINALENDOFDAY"] = 1500d;
            rows.Rows.Add(row);
            OracleStandIn.Load("getMarketrate", rows);

            List<getMarketRateSC> list = Unpack<getMarketRateSC>(new bllMarketRate(User()).getMarketRate(new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), 1, "'INFY'"));

            getMarketRateSC rate = Assert.Single(list);
            Assert.Equal("INFY ", rate.CSCRIPCODE);
            Assert.Equal(1501.26d, rate.NMARKET);
            Assert.Equal(1350.12d, rate.NLOWERCIRCUITLIMIT);
            Assert.Equal(1901d, rate.N52WEEKHIGH);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getMarketrate");
            Assert.Equal("'INFY'", run["tcScripfilter"]);
        }

        private static DataTable TurnoverRows()
        {
            DataTable rows = Table("CLIENTCODE", "CLIENTNAME", "SCRIPTCODE", "SCRIPTNAME", "TRADEDQTY", "TRADEVALUE", "EXTRADEDQTY", "TRDPERC",
                "DELQTY", "DELVALUE", "DELPERC", "DTRDATE", "TOTALTURNOVER", "CEXCHANGE", "EXDELQTY", "CFAMILYCODE", "CSUBFAMILY", "CTEAMLEADER",
                "CINTRODUCERCODE", "CRELATIONSHIPCODE", "CTERMCODE", "CDEALERCODE", "CROCODE", "CRONAME", "CZOCODE", "CZONAME", "CBRANCHCODE", "CBRANCHNAME");
            rows.Rows.Add("C001", "ASHA", "500209", "INFOSYS", "100", "150000", "1000", "10", "40", "60000", "4", "2026-12-10", "2500000", "BSE", "400",
                "F1", "SF1", "TL1", "IN1", "RL1", "T01", "D01", "RO1", "NORTH", "Z1", "ZONE", "B01", "MAIN");
            return rows;
        }

        // % of exchange turnover, nationwide: the procedure runs for tenant 1, the trade date comes
        // back as day-month-year and the terminal code is the row's term code.
        [Fact]
        public void PercentOfExchangeTurnoverNationwideRunsForTenantOne()
        {
            Prepare();
            OracleStandIn.Load("Clientjobdelvolcomparision", TurnoverRows());

            List<PercOfExchTurnSC> list = Unpack<PercOfExchTurnSC>(
                new BLLPercOfExchTurn(User()).getPercOfExchTurn(new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), "PercentOfExchTurnNationwide"));

            PercOfExchTurnSC row = Assert.Single(list);
            Assert.Equal("C001", row.CLIENTCODE);
            Assert.Equal("10-Dec-2026", row.DTRDATE);
            Assert.Equal("T01", row.CTERMINALCODE);
            Assert.Equal(2500000d, row.TOTALTURNOVER);
            Assert.Equal("", row.Cfamilyname);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Clientjobdelvolcomparision");
            Assert.Equal(1, Convert.ToInt32(run["tnTenant"]));
        }

        // Any other option reads the whole-company turnover: tenant 2.
        [Fact]
        public void PercentOfExchangeTurnoverOfAllCompaniesRunsForTenantTwo()
        {
            Prepare();
            OracleStandIn.Load("Clientjobdelvolcomparision", TurnoverRows());

            new BLLPercOfExchTurn(User()).getPercOfExchTurn(new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), "PercentOfExchTurnAll");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Clientjobdelvolcomparision");
            Assert.Equal(2, Convert.ToInt32(run["tnTenant"]));
        }
    }
}
