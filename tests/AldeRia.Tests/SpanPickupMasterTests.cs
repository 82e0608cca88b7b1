using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The SPAN pickup master's page of charge codes, its Excel list and its saves, through the screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class SpanPickupMasterTests
    {
        // The page lists the charge codes with their row numbers and the total count; the Excel
        // list also names each margin SPAN (0) or standalone and gives the exchange.
        [Fact]
        public void PageAndExcelListReadTheQuerysColumns()
        {
            Prepare();
            OracleStandIn.Load("select rnum RNO", TextTable(new[] { "RNO", "cExchid", "cChargecode", "nInitialMargin", "nMTMMargin", "urep", "drep" },
                    new object[] { "1", "NSE", "SP01", "0", "1", "", "" }, new object[] { "2", "BSE", "SP02", "1", "0", "", "" }),
                TextTable(new[] { "TOTAL" }, new object[] { "2" }));
            int count;

            var page = Unpack<SpanPickup>(new bllSpanPickupMaster(User()).SpanPickupData(null, false, out count), 0);
            var excel = Unpack<SpanPickup>(new bllSpanPickupMaster(User()).SpanPickupExcel(null, false, out count), 0);

            Assert.Equal(2, count);
            Assert.Equal(new[] { "SP01:1", "SP02:2" }, page.Select(p => p.cChargeCode + ":" + p.NROWNUMBER));
            Assert.Equal(new[] { "NSE SPAN STNDLONE", "BSE STNDLONE SPAN" }, excel.Select(p => p.EXCHCODE + " " + p.cInitialMargin + " " + p.cMTMMargin));
        }

        // Deleting a charge code removes the current firm's mapping only.
        [Fact]
        public void DeleteKeepsOtherFirmsMappings()
        {
            Prepare();

            new bllSpanPickupMaster(User()).ModifySpanData(new List<SpanPickup> { new SpanPickup { cChargeCode = "SP01" } }, "Delete", null);

            OracleRun delete = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("delete from con_SPANPICKUPMAST"));
            Assert.EndsWith("and FIRMNO=:FIRMNO", delete.CommandText);
            Assert.Equal("1001", delete["FIRMNO"]);
        }

        // Modifying an exchange's mapping changes the current firm's rows only.
        [Fact]
        public void ModifyKeepsOtherFirmsMappings()
        {
            Prepare();

            new bllSpanPickupMaster(User()).ModifySpanData(new List<SpanPickup> { new SpanPickup { cChargeCode = "SP01", EXCHCODE = "NSE" } }, "Modify", "SP00");

            Assert.EndsWith("where trim(cexchId)=:EXCHCODE and FIRMNO=:FIRMNO", Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("update con_SPANPICKUPMAST")).CommandText);
        }
    }
}
