/*
 * Checks the close-out list of bllImportExchange and two options of getImportExchangeTransdate.
 * The close-out test loads a 26-column settlement master row whose columns are named only C0 to
 * C25, so the screen must read by position. The option tests pass an option and an exchange joined
 * by ~ and check which command runs with which exchange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The exchange import: the close-out's settlement locations, read by position from the settlement master.</summary>
    [Collection("OracleStandIn")]
    public class ImportExchangeTests
    {
        [Fact]
        public void CloseOutListsTheSettlementLocationsOfTheDay()
        {
            Given.Prepare();
            // Every cell gets a distinct text, so a misread position would surface as a wrong
            // value. Positions 0, 2, 9, 10 and 19 carry the fields the assertions check.
            object[] row = Enumerable.Range(0, 26).Select(i => (object)("v" + i)).ToArray();
            row[0] = "NSE"; row[2] = "N"; row[9] = "2026101"; row[10] = "15-Dec-2026"; row[19] = "1";
            OracleStandIn.Load("from settlementmaster", Given.TextTable(Enumerable.Range(0, 26).Select(i => "C" + i).ToArray(), row));

            clsZipFile zip = new bllImportExchange(Given.User()).getCloseOutTranDate(new DateTime(2026, 12, 14), "", out List<ModSettleExchMast> parents);

            ExchSpanMarginSC location = Given.Unpack<ExchSpanMarginSC>(zip, 0).Single();
            Assert.Equal("NSE", location.FEXCHCD);
            Assert.Equal(2026101, location.VALLAN);
            // The transaction date comes from the argument passed in, while the process date is
            // parsed from the text in column 10.
            Assert.Equal(new DateTime(2026, 12, 14), location.DTRANSACTIONDATE);
            Assert.Equal(new DateTime(2026, 12, 15), location.DDPROCESSDATE);
            // ENABLE is read from the text "1" at position 19.
            Assert.Equal(1, location.ENABLE);
        }

        // The sample file option hands back the sample file types of the exchange it names.
        [Fact]
        public void SampleFileOptionHandsBackTheExchangesSampleFiles()
        {
            Given.Prepare();
            OracleStandIn.Load("getSampleFileType", Given.TextTable(new[] { "Description", "format", "name", "path", "sascode" }, new object[] { "Bhav copy", "csv", "bhav", "/imports", "B1" }));

            // With BP~NSE, the part after ~ becomes tcExchanges and the single list item holds the
            // sample files.
            List<ListContainer> bundle = new bllImportExchange(Given.User()).getImportExchangeTransdate("BP~NSE", new DateTime(2026, 12, 14));

            Assert.Equal("bhav", Compressor.ProtoBufDeserial<List<SampleFiles>>(bundle.Single().ListItem).Single().Name);
            Assert.Equal("NSE", Convert.ToString(Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getSampleFileType")["tcExchanges"]));
        }

        // The default setting option reads the user's setting for the exchange it names.
        [Fact]
        public void DefaultSettingOptionReadsTheNamedExchangesSetting()
        {
            Given.Prepare();

            // With Q~NSE no table is loaded; only the issued command text is checked for the
            // user-setting filter on NSE.
            new bllImportExchange(Given.User()).getImportExchangeTransdate("Q~NSE", new DateTime(2026, 12, 14));

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("from UserSetting") && r.CommandText.Contains("Sub_Sub_Type='NSE'"));
        }
    }
}
