using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The user's firms, listed and saved through the append-information screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class FirmListTests
    {
        // The user's two firms are listed with their codes and levels; a save updates the firm
        // and, with a new logo, the logo too.
        [Fact]
        public void FirmsAreListedAndAFirmAndItsLogoSaved()
        {
            Given.Prepare();
            OracleStandIn.Load("from LDMASTER WHERE CUSERNAME", Given.TextTable(new[] { "CFIRMCODE", "CFIRMNAME", "NCOMMODITY", "NCLIENTLEVEL" },
                new object[] { "1001", "Alde Broking", "0", "1" }, new object[] { "1002", "Alde Commodities", "1", "2" }));
            bllAppendInformation screen = new bllAppendInformation(Given.User());

            List<AppendInformationSC> firms = Given.Unpack<AppendInformationSC>(screen.GetFirmList());
            string saved = screen.SaveFirmList(new AppendInformationSC { CUSERFIRMCODE = "1002", CADDRESS1 = "Fort", NCLIENTLEVEL = 2, ISLOGOUPDATED = true, CCOMPANYLOGO = new byte[] { 1, 2 } });

            Assert.Equal(new[] { "1001", "1002" }, firms.Select(f => f.CFIRMCODE));
            Assert.Equal("1002", firms[1].CUSERFIRMCODE);
            Assert.Equal(1, firms[1].NCOMMODITY);
            Assert.Equal("Record Updated Successfully", saved);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("UPDATE LDMASTER SET CADDRESS1='Fort'"));
            OracleRun logo = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("Update LDMASTER Set Logo"));
            Assert.Equal("1002", Convert.ToString(logo["CFIRMCODE"]));
        }

        // A new firm's logo is stored in its LOGO column; the broker letter stays empty.
        [Fact]
        public void ANewFirmsLogoIsStoredAsItsLogo()
        {
            Given.Prepare();
            byte[] logo = { 7, 8 };

            new bllAppendInformation(Given.User()).CreateFirm(new AppendInformationSC { CFIRMCODE = "1003", CUSERFIRMCODE = "1003", CCOMPANYLOGO = logo });

            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO LDMASTER"));
            Assert.Equal(logo, insert["LOGO"]);
            Assert.Null(insert["CBROKERLETTER"]);
        }

        // A save updates the firm whose code it carries, whatever its client level.
        [Fact]
        public void ASaveUpdatesTheFirmOfItsCode()
        {
            Given.Prepare();

            new bllAppendInformation(Given.User()).SaveFirmList(new AppendInformationSC { CUSERFIRMCODE = "1002", CADDRESS1 = "Fort", NCLIENTLEVEL = 2 });

            OracleRun update = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("UPDATE LDMASTER SET"));
            Assert.EndsWith("where CUSERFIRMCODE='1002'", update.CommandText);
        }
    }
}
