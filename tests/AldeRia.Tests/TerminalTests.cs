using System;
using System.Data;
using System.Globalization;
using System.Threading;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The terminal master screen: its list of the firm's terminal rules and their save.</summary>
    [Collection("OracleStandIn")]
    public class TerminalTests
    {
        // The printable list holds the signed-in firm's terminal rules as the query gives them.
        [Fact]
        public void ListHoldsTheFirmsTerminalRules()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM terminalmaster where firmnumber=", Given.TextTable(
                new[] { "FIRMNUMBER", "EXCHANGE", "TERMINALNAME", "CLIENTCODE" },
                new object[] { "1001", "NSE", "T100", "C001" },
                new object[] { "1001", "BSE", "T200", "C002" }));

            DataTable list = new bllTerminal(Given.User()).getTerminalDetailsForPrinting();

            Assert.Equal(2, list.Rows.Count);
            Assert.Equal("T200", list.Rows[1]["TERMINALNAME"]);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("firmnumber='1001'"));
        }

        // A new rule goes to the terminal master procedure with the screen's values, an edit to
        // the update procedure; both report a good save instead of an error.
        [Fact]
        public void AddedRuleIsSavedAndEditedRuleUpdated()
        {
            Given.Prepare();
            bllTerminal screen = new bllTerminal(Given.User());
            TerminalEntity rule = new TerminalEntity
            {
                FirmNumber = "1001", Exchange = "NSE", TerminalName = "T100", IntenalTerminal = "0", IncludeExclude = "I",
                TransactionBeginWith = "", ClientCode = "C001", Character = "", AppearanceString = "", DeliveryClientCode = "",
                PerticularProduct = "0", ProductDescription = 1, LeftChar = 2, RightChar = 3, ProClientCode = ""
            };

            Assert.Equal("Executed Successfully", screen.InsertTerminal(rule));
            rule.ClientCode = "C009";
            Assert.Equal("", screen.UpdateTerminal(rule));

            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PRCIUPDELTERMINALMASTER");
            Assert.Equal("T100", Convert.ToString(insert["P_TERMINALNAME"]));
            Assert.Equal("C001", Convert.ToString(insert["P_CLIENTCODE"]));
            OracleRun update = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "cps_updateTerminalWiseAddition");
            Assert.Equal("C009", Convert.ToString(update["pClientCode"]));
        }

        // The shortage lookup hands back the rows of the query it builds.
        [Fact]
        public void ShortageLookupReturnsItsRows()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM RMSLOOKUP", Given.TextTable(new[] { "ROWNO", "VAL" }, new object[] { "-1", "All" }, new object[] { "2", "NSE" }));

            DataTable rows = new DAL.Masters.dalTerminal(Given.User()).getrmscatlookup(new rmscatlookup { tcoptname = "SHORTAGES", userstate = "SELF" });

            Assert.Equal(2, rows.Rows.Count);
        }

        // A split save for a client with no gender given reaches the split procedure with "NULL"
        // for it, as for every other blank field.
        [Fact]
        public void SplitSaveWithoutGenderSendsNull()
        {
            Given.Prepare();

            string result = new bllTerminal(Given.User()).setTerm(new TerminalEntity(), "U", "webLogicSplit", new generalsplitmodify { CLIENTCODE = "C001" }, new LoginMessageMaster());

            Assert.Equal("Saved Successfully", result);
            OracleRun split = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "SP_WEBLOGIN_SPLIT_UPDATE");
            Assert.Equal("NULL", Convert.ToString(split["pGender"]));
        }

        // A login message for the 5th of January, saved where dates are written month first
        // without leading zeros, stores the day's date alone and no part of its time.
        [Fact]
        public void LoginMessageOfASingleDigitDayStoresItsDateAlone()
        {
            Given.Prepare();
            LoginMessageMaster message = new LoginMessageMaster { tdStartdt = new DateTime(2026, 1, 5), tdEnddt = new DateTime(2026, 1, 5), LoginMessage = "Holiday", cLoginmessageFor = "A" };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                new bllTerminal(Given.User()).setTerm(new TerminalEntity(), "A", "trailMsg", new generalsplitmodify(), message);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("Insert Into wltxnrimapping"));
            Assert.Equal("1/5/2026", Convert.ToString(insert["pStartDate"]));
        }

        // Saving an incentive level's slabs first removes that type's slabs of the signed-in firm
        // only, as the slabs put back are the firm's own.
        [Fact]
        public void IncentiveSlabsAreReplacedForTheFirmOnly()
        {
            Given.Prepare();
            var slabs = new System.Collections.Generic.List<rmscatlookup> { new rmscatlookup { STARTS = 0, ENDRS = 100000, Nincentiverate = 2 } };

            new bllTerminal(Given.User()).setrmscatlookup(new rmscatlookup { tcoptname = "Incentive Level", Cincentivetype = "INC1" }, "Save", slabs);

            OracleRun delete = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("DELETE FROM ApexRMSCATEGORYMAP"));
            Assert.Equal("1001", Convert.ToString(delete["pfirmnumber"]));
        }

        // A scan save reads the uploaded scan list and hands the data layer the XML file it wrote
        // of it.
        [Fact]
        public void ScanSaveHandsOnTheFileItWroteOfTheScans()
        {
            Given.Prepare();
            var scans = new System.Collections.Generic.List<regofsec> { new regofsec { CCLIENTCODE = "C001", ISINCODE = "INE001A01036", NDELQTY = 10 } };
            System.IO.File.WriteAllBytes(bllBase.getDownloadPath() + "scans.zip", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(scans)));
            rmscatlookup scan = new rmscatlookup { tcoptname = "SAVE_RMSSCAN", tcoldchequeno = "scans.zip" };

            new bllTerminal(Given.User()).setrmscatlookup(scan, "Save", new System.Collections.Generic.List<rmscatlookup>());

            Assert.Contains("INE001A01036", System.IO.File.ReadAllText(scan.tcoldchequeno));
        }

        // The terminal code screen asks for the super administrator's rights alone: a super
        // administrator gets its buttons.
        [Fact]
        public void TerminalCodeScreenGivesTheSuperAdministratorItsButtons()
        {
            Given.Prepare();
            OracleStandIn.Load("from LIV_UMas", Given.TextTable(new[] { "user_new", "p" }, new object[] { ObjGlobal.OptSuperadmin, "" }));
            string[] buttons;

            new bllTerminal(Given.User()).getTerm("", 0, "", out buttons, "TERMINAL_CODE");

            Assert.Equal(new[] { "", "", "" }, buttons);
        }
    }
}
