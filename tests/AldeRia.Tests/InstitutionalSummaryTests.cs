using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The institutional summary's customer markup update.</summary>
    [Collection("OracleStandIn")]
    public class InstitutionalSummaryTests
    {
        // The uploaded trades go to the markup procedure as the exchange, book type and settlement
        // lists, the clients and scrips, and an XML file of the rows, with the clearing exchange.
        [Fact]
        public void MarkupUpdateHandsTheUploadedTradesAndClearingExchangeToTheProcedure()
        {
            Given.Prepare();
            List<Institutionalsumm> trades = new List<Institutionalsumm>
            {
                new Institutionalsumm { icClientcode = "C001", icExchCode = "NSE", icBooktypecode = "N", inVallan = 2026123, icScripcode = "ACME", icSaudaType = "B" },
                new Institutionalsumm { icClientcode = "C002", icExchCode = "BSE", icBooktypecode = "B", inVallan = 2026124, icScripcode = "BETA", icSaudaType = "B" }
            };
            File.WriteAllBytes(bllBase.getDownloadPath("", false) + "markup.zip", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(trades)));

            new bllInstitutionalsumm(Given.User()).UpdtCustMrksum("markup.xml", "B", new DateTime(2026, 12, 1), 1);

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "UpdateCustmakupsum");
            Assert.Equal("NSE,~,BSE", Convert.ToString(run["tcExchange"]));
            Assert.Equal("2026123,~,2026124", Convert.ToString(run["tnSettlement"]));
            Assert.Equal("C001,~,C002,~,", Convert.ToString(run["tcClientfilter"]));
            Assert.Equal(1, Convert.ToInt32(run["tnClearingexchange"]));
            Assert.Contains("<UD_ACSHORTNAME>C002</UD_ACSHORTNAME>", File.ReadAllText(Convert.ToString(run["tcXmlFilename"])));
        }

        // The rate update of the institutional option hands the trades to the rate procedure.
        [Fact]
        public void RateUpdateHandsTheTradesToTheRateProcedure()
        {
            Given.Prepare();
            var trades = new List<Institutionalsumm> { new Institutionalsumm { icClientcode = "C001", icExchCode = "NSE", icBooktypecode = "N", inVallan = 2026123, icScripcode = "ACME" } };

            new bllInstitutionalsumm(Given.User()).GetInstrateupdate(trades, new DateTime(2026, 12, 14), "E", 0, 0, 0, "", 0, "", 0, 0, 1, 0, "I", false, 1, 0, "", 0, false, false, "", "", 0, 0, 0);

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "setDerInstrateupdate");
            Assert.Contains("C001", Convert.ToString(run["tcCashsettlementfilter"]));
        }

        // The lot brokerage upload hands its products to the procedure as an XML file under the
        // procedure's column names.
        [Fact]
        public void LotBrokerageUploadWritesEachProductUnderItsColumnNames()
        {
            Given.Prepare();
            var products = new List<Institutionalsumm> { new Institutionalsumm { branch_code = "B1", family = "F1", exch = "NS", excd = "EQ", BUY = "0.05" } };
            File.WriteAllBytes(bllBase.getDownloadPath("", false) + "lots.xml", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(products)));
            OracleStandIn.Load("setLotwiszalrifenage", Given.Table(new[] { "RESULT" }, new object[] { "00 Saved" }));

            new bllInstitutionalsumm(Given.User()).setLotbrok("lots.xml", false, 1);

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "setLotwiszalrifenage");
            string xml = File.ReadAllText(Convert.ToString(run["tcContractxmlfile"]));
            Assert.Contains("<BRANCH_CODE>B1</BRANCH_CODE>", xml);
            Assert.Contains("<EXCH>NS</EXCH>", xml);
        }
    }
}
