using System;
using System.Collections.Generic;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The book type transfer screen's PAN indicator rows.</summary>
    public class PanIndicatorTests
    {
        // Each client's indicator "status~segment~date" gives its record, the date from the third part.
        [Fact]
        public void IndicatorGivesTheClientsRecordAndDate()
        {
            List<modCitiBanPankSC> rows = new bllNSEBooktypetransfer(Given.User()).BanPankScriptrfSave(
                Given.TextTable(new[] { "Client Code", "Valid/Invalid PAN Indicator" }, new object[] { "C001", "E~NSE~2026-04-01" }));

            Assert.Equal("C001", rows[0].ClientCode);
            Assert.Equal(new DateTime(2026, 4, 1), rows[0].dcreatedate);
        }
    }
}
