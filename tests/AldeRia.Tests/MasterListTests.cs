/*
 * Checks that each master screen's business class maps the columns its query returns onto the
 * fields of its result rows. Most tests load a hand-built table under a fragment of the query text
 * and unpack the returned zip. Two tests instead call the screen once and read its column list
 * from the recorded SQL with Selected. They then build a row holding every one of those columns
 * with Row and call the screen again. The assertions compare single mapped fields, which shows how
 * each column name becomes a field name.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>
    /// The masters' lists, each through its screen over the columns its data layer's query
    /// selects: zonal, introducer, setup parameters, global charges, contract STP settings,
    /// operator profile, turnover brokerage browse, demat charges' exchanges and book types.
    /// </summary>
    [Collection("OracleStandIn")]
    public class MasterListTests
    {
        // The column names a query run through the stand-in selects (the last word of each item).
        private static string[] Selected(string fragment)
        {
            // The first recorded run containing the fragment is used, so the screen must already
            // have been called once.
            string sql = OracleStandIn.Runs.First(r => r.CommandText.Contains(fragment)).CommandText;
            // The lazy match takes the text between the first "select" and the next "from". Each
            // comma-separated item is trimmed and its last space-separated word kept, so "a.CCODE
            // as CODE" gives CODE and a bare "CCODE" gives CCODE.
            return Regex.Match(sql, @"select (.*?) from", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value
                .Split(',').Select(c => c.Trim().Split(' ').Last()).ToArray();
        }

        // One row holding every selected column: dates for D*/id*, numbers for N*/in*, else "".
        private static DataTable Row(string[] columns)
        {
            // The prefix checks are case sensitive: DSTART would be a date column, but dstart or
            // ID1 would be strings.
            Func<string, bool> date = c => c.StartsWith("D") || c.StartsWith("id");
            // A name such as INPROSPCLIENTPINCODE starts with "IN", not "in", so it becomes a
            // string column, not a number.
            Func<string, bool> number = c => c.StartsWith("N") || c.StartsWith("in");
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column, date(column) ? typeof(DateTime) : number(column) ? typeof(double) : typeof(string));
            // Every column gets one value of its own type: a fixed date, 0 or an empty string.
            table.Rows.Add(columns.Select(c => date(c) ? (object)new DateTime(2026, 4, 1) : number(c) ? (object)0d : "").ToArray());
            return table;
        }

        [Fact]
        public void ZonalListMapsTheZonalMasterColumns()
        {
            Given.Prepare();
            // The loaded columns use the master's own names, which differ from the result fields:
            // ZONALCODE maps to CZOCODE, ZONALNAME to CZONAME and ZONALADDRESS1 to CADDRESS1.
            OracleStandIn.Load("FROM ZONALMASTER", Given.Table(new[] { "FIRMNUMBER", "ZONALCODE", "ZONALNAME", "ZONALADDRESS1" },
                new object[] { "1001", "Z1", "West", "Fort" }));

            int count;
            // The out count is not checked; only the single mapped row is.
            ZonalMasterSC zone = Given.Unpack<ZonalMasterSC>(new bllZonalMaster(Given.User()).GetZonal(null, false, "Zonal", out count)).Single();

            Assert.Equal("Z1", zone.CZOCODE);
            Assert.Equal("West", zone.CZONAME);
            Assert.Equal("Fort", zone.CADDRESS1);
        }

        [Fact]
        public void IntroducerListMapsCodeAndName()
        {
            Given.Prepare();
            // Code and Name map to CCODE and CNAME, while CCITY keeps its own name.
            OracleStandIn.Load("FROM Lmanro lma", Given.Table(new[] { "Code", "Name", "CCITY" }, new object[] { "I01", "North Traders", "Pune" }));

            int count;
            FullIntroducerMaster introducer = Given.Unpack<FullIntroducerMaster>(
                new bllIntroducerMaster(Given.User()).GetIntroducerMaster(null, false, "", "Introducer", out count)).Single();

            Assert.Equal("I01", introducer.CCODE);
            Assert.Equal("North Traders", introducer.CNAME);
            Assert.Equal("Pune", introducer.CCITY);
        }

        [Fact]
        public void SetupParametersReadEveryColumnTheSetupQuerySelects()
        {
            Given.Prepare();
            int count; string[] roles;
            // The first call runs over placeholder tables only, so that Selected can read the
            // setup query's column list from the recorded SQL.
            OracleStandIn.Load(".LDSETUP", Given.Table(new[] { "X" }));
            OracleStandIn.Load("FROM LDBILLSTAXRATE", Given.Table(new[] { "X" }));
            new bllSetupParameters(Given.User()).GetSetupParameters(null, false, out count, out roles);
            // Row builds one row holding every selected column, and three string columns are then
            // given recognisable values.
            DataTable setup = Row(Selected(".LDSETUP"));
            setup.Rows[0]["CBACKUP_DRIVE"] = "E";
            setup.Rows[0]["CTRADE_TIME_PRINTING"] = "Y";
            setup.Rows[0]["CSTATEMENT2"] = "Margin note";
            // Clear is called before reloading, so the second call reads the full row and not the
            // placeholder.
            OracleStandIn.Clear();
            OracleStandIn.Load(".LDSETUP", setup);
            // The tax rate row's NAME is expected back as CExtracChgDescription in table 3.
            OracleStandIn.Load("FROM LDBILLSTAXRATE", Given.Table(new[] { "ID1", "CD1", "NAME" }, new object[] { "0", "ST", "ST - Service tax" }));

            var zip = new bllSetupParameters(Given.User()).GetSetupParameters(null, false, out count, out roles);
            GetSetupParameters stored = Given.Unpack<GetSetupParameters>(zip, 0).Single();

            Assert.Equal("E", stored.CBackupDrive);
            Assert.Equal("Y", stored.CTradeTimePrint);
            Assert.Equal("Margin note", stored.CMarStatement2);
            // Columns left at Row's defaults read back unchanged, as an empty string and as the
            // fixed date.
            Assert.Equal("", stored.CChequePath);
            Assert.Equal(new DateTime(2026, 4, 1), stored.DLDStartDate);
            // Table 1 is not filled from the loaded row: its third entry carries the backup drive
            // C: while the stored row says E.
            Assert.Equal("C:", Given.Unpack<GetSetupParameters>(zip, 1)[2].CBackupDrive);
            Assert.Equal("ST - Service tax", Given.Unpack<GetSetupParameters>(zip, 3).Single().CExtracChgDescription);
        }

        [Fact]
        public void GlobalChargesListTheClientsChargesAndItsGrid()
        {
            Given.Prepare();
            // The count and the client columns come in one row; cChargecode and cName map to
            // CCHARGECODE and CCHARGEDESC.
            OracleStandIn.Load("nchargedec FROM ICUCHARGESDTL", Given.Table(new[] { "CNT", "cCode", "cName", "cClientCode", "cChargecode", "cDefault" },
                new object[] { 1, "CL1", "Stamp duty", "CL1", "STMP", "Y" }));
            OracleStandIn.Load("CCODE || ' ' || CCLIENTCODE", Given.Table(new[] { "X" }));
            // The grid row's Cchargecode and IZonEPercentage map to CHARGECODE and NPER.
            OracleStandIn.Load("Tejext, LAction", Given.Table(new[] { "Charge", "Cchargecode", "IZonEPercentage" }, new object[] { "CL1 - CGST - 18 %", "CGST", 9d }));

            int count; string[] roles;
            var zip = new bllGlobalCharges(Given.User()).GetGlobalChargesDetails(null, false, "", "Global", out count, out roles);

            getglobalcharges charge = Given.Unpack<getglobalcharges>(zip, 0).Single();
            Assert.Equal("STMP", charge.CCHARGECODE);
            Assert.Equal("Stamp duty", charge.CCHARGEDESC);
            getglobalchargesgrid line = Given.Unpack<getglobalchargesgrid>(zip, 1).Single();
            Assert.Equal("CGST", line.CHARGECODE);
            Assert.Equal(9d, line.NPER);
            // The client code read by the first query is fed into a later query as a literal
            // filter on idtl.cClientcode.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("idtl.cClientcode = 'CL1'"));
        }

        [Fact]
        public void ContractStpSettingsMapTheClientsSettingColumns()
        {
            Given.Prepare();
            // The two fragments differ in the join and its double space; only the left-join query
            // carries data, and the inner-join one gets a placeholder table.
            OracleStandIn.Load("ContractSTP TI Left Join", Given.Table(new[] { "icOnwnCode", "icclientname", "ictermcode", "iclien1", "icstpprovider", "icmcxfocustodian" },
                new object[] { "C1", "Mehta Funds", "T9", "Line one", "NSDL", "MCXFO" }));
            OracleStandIn.Load("ContractSTP TI  Inner Join", Given.Table(new[] { "X" }));

            int count; string[] roles;
            getContractSTPSetting setting = Given.Unpack<getContractSTPSetting>(
                new bllContractSTPSetting(Given.User()).GetContractSTPDetails(null, false, "C1", out count, out roles), 0).Single();

            // The ic-prefixed columns map onto plain fields: icOnwnCode to CLIENTCODE, ictermcode
            // to CTERMINAL and iclien1 to LINE1.
            Assert.Equal("C1", setting.CLIENTCODE);
            Assert.Equal("Mehta Funds", setting.CLIENTNAME);
            Assert.Equal("T9", setting.CTERMINAL);
            Assert.Equal("Line one", setting.LINE1);
            Assert.Equal("NSDL", setting.STPPROVIDER);
            Assert.Equal("MCXFO", setting.MCXFOCUSTODIAN);
        }

        [Fact]
        public void OperatorProfileListReadsTheDefaultFlagAndChart()
        {
            Given.Prepare();
            // Pref_Csvalue2 becomes SetAsDefault and Pref_Name becomes cDisGrap.
            OracleStandIn.Load("From Profilesettings", Given.Table(new[] { "Pref_Name", "Pref_Csvalue2" }, new object[] { "Bar", "Checked" }));

            ModOperatorWiseProfileSetting profile = Given.Unpack<ModOperatorWiseProfileSetting>(
                new bllOperaoterwiseProfileSetting(Given.User()).getOperatorWiseProfileSetting(), 0).Single();

            Assert.Equal("Checked", profile.SetAsDefault);
            Assert.Equal("Bar", profile.cDisGrap);
        }

        [Fact]
        public void TurnoverBrokerageBrowseMapsTheSchemeColumns()
        {
            Given.Prepare();
            // The fragment keeps the (NOLOCK) hint exactly as the query text has it.
            OracleStandIn.Load("FROM turnovermaster (NOLOCK)", Given.Table(new[] { "Code", "BrokerCode", "BrokerName", "Default", "MonthlyCharges", "ChargesInterval",
                "FreeIntradayVolume", "FreeDeliveryVolume", "TurnSchemeType", "TurnInterval" }, new object[] { 1, "TB1", "Flat slab", "Y", 500d, "M", 0d, 0d, "T", "M" }));

            string error = "";
            GetTurnOverBrokerageBrowse scheme = Given.Unpack<GetTurnOverBrokerageBrowse>(new bllTurnOverBrokerage(Given.User())
                .GetTurnOverBrokerageBrowse("icbrokcode = 'TB1'", "", "TURNOVER BROKERAGE SCHEME", "All", ref error), 0).Single();

            Assert.Equal("TB1", scheme.BROKCODE);
            Assert.Equal("Flat slab", scheme.BROKNAME);
            Assert.Equal(1, scheme.NBROKDEFAULT);
            Assert.Equal(500d, scheme.MONTHLYCHARGES);
        }

        // Printing a device scheme reads the device browse, with the device slabs.
        [Fact]
        public void TurnoverBrokeragePrintingOfADeviceSchemeReadsTheDeviceBrowse()
        {
            Given.Prepare();
            // Passing the DEVICE scheme name must lead the print to the query naming
            // [inslab1equzerounits]; the single row's Device value shows that query was read.
            OracleStandIn.Load("[inslab1equzerounits]", Given.Table(new[] { "BrokerCode", "Device", "inslab1equzerounits" }, new object[] { "TB1", "M", 2.5 }));

            DataTable rows = new bllTurnOverBrokerage(Given.User()).getTurnOverBrokerageForPrinting("icbrokcode = 'TB1'", "", "TURNOVER BROKERAGE DEVICE");

            Assert.Equal("M", rows.Rows.Cast<DataRow>().Single()["Device"]);
        }

        [Fact]
        public void DematChargesListTheExchangesBookTypes()
        {
            Given.Prepare();
            // The cpt prefix is dropped in the mapping, so cptEXCHCODE becomes EXCHCODE and
            // cptBOOKTYPE becomes BOOKTYPE.
            OracleStandIn.Load("select * from exchangebooktype", Given.Table(new[] { "cptEXCHCODE", "cptBOOKTYPE", "cptGROUPCODE" },
                new object[] { "NSE", "Rolling", "EQ" }));

            getExchBookType bookType = Given.Unpack<getExchBookType>(new bllDematCharges(Given.User()).bllBenChargesFill(), 0).Single();

            Assert.Equal("NSE", bookType.EXCHCODE);
            Assert.Equal("Rolling", bookType.BOOKTYPE);
        }

        [Fact]
        public void BankMasterListGivesThePaymentModes()
        {
            Given.Prepare();
            // NotesPrefix maps to Oowncode in table 0.
            OracleStandIn.Load("FROM BANKMASTER A", Given.Table(new[] { "NotesPrefix" }, new object[] { "HD" }));

            int count; string[] roles;
            var zip = new bllBankMaster(Given.User()).GetNotesPrefix(null, false, "Bank", out count, out roles);

            Assert.Equal("HD", Given.Unpack<getBankmaster>(zip, 0).Single().Oowncode);
            // Table 1 lists six payment modes in a fixed order, and none of them come from loaded
            // rows.
            Assert.Equal(new[] { "RTGS", "NEFT", "FT", "CHQ", "RTGS&NEFT", "C-RTGS" }, Given.Unpack<getBankmaster>(zip, 1).Select(m => m.PaymentMode));
        }

        [Fact]
        public void BookTypeTurnoverListsTheFirmsExchanges()
        {
            Given.Prepare();
            // The exchanges come back in the loaded order, in the EXCHCODE field.
            OracleStandIn.Load("FROM bookdtl", Given.Table(new[] { "lccode" }, new object[] { "NSE" }, new object[] { "BSE" }));

            var exchanges = Given.Unpack<getSettlementMaster>(new BLLBookTypeTotTurn(Given.User()).getExchForBooktype());

            Assert.Equal(new[] { "NSE", "BSE" }, exchanges.Select(e => e.EXCHCODE));
        }

        [Fact]
        public void BrokerageSharingBrowseMapsTheSchemeColumns()
        {
            Given.Prepare();
            // The BMN_ columns map to BROK fields, and the lower-case bmn_schemetype still reaches
            // BROKSCHEMETYPE.
            OracleStandIn.Load("FROM misbmaster", Given.Table(new[] { "BMN_OWNCODE", "FSL_NAME", "BMN_BROKERATE", "BMN_BROKAMT", "bmn_schemetype" },
                new object[] { "BS1", "Share one", 0.25d, "R", "S" }));

            string error = "";
            GetBrokerageSharingBrowse scheme = Given.Unpack<GetBrokerageSharingBrowse>(
                new bllBrokerageSharing(Given.User()).GetBrokerageSharingBrowse("", "", "V|BROKERAGE", ref error), 0).Single();

            Assert.Equal("BS1", scheme.BROKCODE);
            Assert.Equal(0.25d, scheme.BROKRATE);
            Assert.Equal("S", scheme.BROKSCHEMETYPE);
        }

        [Fact]
        public void ClientScripBrokerageViewMapsTheClientAndScrip()
        {
            Given.Prepare();
            // An empty COREG lookup is loaded so that query finds no rows; the brokerage rows come
            // from the OwnCode query.
            OracleStandIn.Load("from lookupd where luh_type ='COREG'", Given.Table(new[] { "lua_code" }));
            OracleStandIn.Load("LDBRCL.CLIENTCODE as OwnCode", Given.Table(new[] { "OwnCode", "OwnName", "ScripCode", "ScripName" },
                new object[] { "C1", "Kapoor", "500325", "RELIANCE" }));

            int count; double maxBrok; string[] roles;
            // Table 0 holds the browse line and table 1 the client details, and both are filled
            // from the one loaded row.
            var zip = new bllClientScripBrokerage(Given.User()).GetClientScripView(null, false, false, "", "", "GEN", "R", out count, out maxBrok, out roles);
            GetClientScripBrokerage line = Given.Unpack<GetClientScripBrokerage>(zip, 0).Single();

            Assert.Equal("C1", line.CLIENTCODE);
            Assert.Equal("Kapoor", line.CLIENTNAME);
            Assert.Equal("RELIANCE", line.SCRIPNAME);
            Assert.Equal("C1", Given.Unpack<GetClientScripDetails>(zip, 1).Single().CLIENTCODE);
        }

        [Fact]
        public void CorporateDealerListMapsTheGroupAndSegmentCodes()
        {
            Given.Prepare();
            // The query is matched by its opening select. cgroupcode, ccodeoncltse and
            // ccodeoncltcurr become the group, dealer and currency dealer codes.
            OracleStandIn.Load("select co.ccodeoncltcrmjv", Given.Table(new[] { "cgroupcode", "ccodeoncltse", "ccodeoncltcurr" }, new object[] { "G1", "D01", "CD01" }));

            int count; string[] roles;
            ModCorporateELTALIODealer dealer = Given.Unpack<ModCorporateELTALIODealer>(
                new bllCorporateCtctlDealer(Given.User()).GetCorporateELTALIODealer(null, false, "V", out count, out roles)).Single();

            Assert.Equal("G1", dealer.ELTALIOGroupCode);
            Assert.Equal("D01", dealer.ELTALIODealerCode);
            Assert.Equal("CD01", dealer.ELTALIOCurrDealerCode);
        }

        [Fact]
        public void RiskTemplateListMapsTheRiskMasterColumns()
        {
            Given.Prepare();
            // The flags load as integers: RMT_AUTHORIZATION_TYPE 2 stays an int, while
            // strAgeingClient carries a loaded 1 as the string "1".
            OracleStandIn.Load("from LDRMS.FT_T_RMTM", Given.Table(new[] { "RMT_RISK_CODE", "RMT_RISK_NARRATION", "RMT_NRMLLMT_COMMOD", "RMT_NRMLLMT_APPLIC",
                "RMT_NRMLLMT_LASCLI", "RMT_NRMLLMT_NRICLI", "RMT_NRMLLMT_AGCLI", "RMT_FLTLLMT_MARGIN", "RMT_FLTLLMT_PTST", "RMT_MRGNPLUS", "RMT_INITIAL_MARGIN",
                "RMT_AUTHORIZATION_TYPE", "RMT_NPOA_BENEFIT" }, new object[] { "R1", "Cautious", 1, 1, 0, 0, 1, 0, 0, 0, 1, 2, 0 }));

            string[] roles;
            ModFTPrefRiskTemplate template = Given.Unpack<ModFTPrefRiskTemplate>(
                new bllFTPrefrenceRiskTempMaster(Given.User()).GetFTPrefrenceRiskTempMaster("V", out roles), 0).Single();

            Assert.Equal("R1", template.TemplateCode);
            Assert.Equal("Cautious", template.TemplateName);
            Assert.Equal(2, template.AuthorizationType);
            Assert.Equal("1", template.strAgeingClient);
        }

        [Fact]
        public void HsnListMapsTheCodeAndTaxRates()
        {
            Given.Prepare();
            // The code and rates load as strings and come out as doubles, so "997152" becomes
            // 997152 and "18" becomes 18.
            OracleStandIn.Load("from POSTOOB.vw_hsnmaster", Given.Table(new[] { "Code", "CGST", "SGST", "IGST", "UTGST" }, new object[] { "997152", "9", "9", "18", "0" }));

            string[] roles;
            getHSNMaster hsn = Given.Unpack<getHSNMaster>(new bllInstrumentMaster(Given.User()).getHSNDetails(out roles), 0).Single();

            Assert.Equal(997152d, hsn.NHSNCODE);
            Assert.Equal(9d, hsn.NCGSTPERCENT);
            Assert.Equal(18d, hsn.NIGSTPERCENT);
        }

        [Fact]
        public void ReceiptCodeListMapsTheCodeColumns()
        {
            Given.Prepare();
            // tccode, tcdesc and tnreprocess map to CDESCCODE, CDESCRIPTION and NREPROCESS.
            OracleStandIn.Load("select a.tccode, a.tcdesc", Given.Table(new[] { "tccode", "tcdesc", "tnreprocess", "tnhoreprocess" }, new object[] { "RC1", "Cheque", 1, 0 }));

            string[] roles;
            ReciptExsitingSC code = Given.Unpack<ReciptExsitingSC>(new bllReciptExsiting(Given.User()).getReciptExsitingDetails(out roles), 0).Single();

            Assert.Equal("RC1", code.CDESCCODE);
            Assert.Equal("Cheque", code.CDESCRIPTION);
            Assert.Equal(1, code.NREPROCESS);
        }

        [Fact]
        public void TurnoverStartDateJournalListsTheClientsStartDates()
        {
            Given.Prepare();
            // The fragment ends with a space, as the query text has it; cagcode maps to OOWNCODE
            // and cname to FIBSACCT.
            OracleStandIn.Load("Select DISTINCT A.cagcode,B.cname,A.dstartdate,C.clocation ", Given.Table(new[] { "cagcode", "cname", "dstartdate", "clocation" },
                new object[] { "C1", "Kapoor", new DateTime(2026, 4, 1), "PUNE" }));

            modTurnOverBrokStartDt line = Given.Unpack<modTurnOverBrokStartDt>(new bllTurnOverBrokStartDt(Given.User()).GetJournalDetail("J")).Single();

            Assert.Equal("C1", line.OOWNCODE);
            Assert.Equal("Kapoor", line.FIBSACCT);
            Assert.Equal(new DateTime(2026, 4, 1), line.DSTARTDATE);
        }
    
        [Fact]
        public void ProspectiveClientsMapTheColumnsTheirQuerySelects()
        {
            // A first call records the query, so its selected columns can be read and a row
            // carrying every one of them can be loaded.
            Given.Prepare();
            string[] roles;
            new bllProspClientMast(Given.User()).getProspClientDetails(out roles);
            DataTable rows = Row(Selected("FROM OCX.LDPROSPCLIENTMAST"));
            rows.Rows[0]["ICPROSPCLIENTCODE"] = "P2";
            // The first row is copied into a second one, and the copy is given code P1, so P1
            // comes after P2 in the loaded table.
            rows.Rows.Add(rows.Rows[0].ItemArray);
            rows.Rows[1]["ICPROSPCLIENTCODE"] = "P1";
            rows.Rows[1]["ICPROSPCLIENTNAME"] = "Shah";
            rows.Rows[1]["INPROSPCLIENTPINCODE"] = "395003";
            OracleStandIn.Load("FROM OCX.LDPROSPCLIENTMAST", rows);

            var clients = Given.Unpack<ProspClientMastSC>(new bllProspClientMast(Given.User()).getProspClientDetails(out roles), 0);

            // The result lists P1 before P2, the reverse of the loaded order.
            Assert.Equal(new[] { "P1", "P2" }, clients.Select(c => c.CPROSPCLIENTCODE));
            Assert.Equal("Shah", clients[0].CPROSPCLIENTNAME);
            // The pin code column is a string here, since Row types only lower-case "in" names as
            // numbers, and the string 395003 comes out as a long.
            Assert.Equal(395003L, clients[0].NPROSPCLIENTPINCODE);
        }

        [Fact]
        public void AppWebSettingsMapKeyValueAndDescription()
        {
            Given.Prepare();
            // The software type "1" comes out as nSoftwareType 1; CKEY, CVALUE and CDESCRIPTION
            // map to cKey, cValue and cDescription.
            OracleStandIn.Load("FROM SHDEFADMIN.SHDEFADMIN", Given.Table(new[] { "CSOFWARETYPE", "CKEY", "CVALUE", "CDESCRIPTION" },
                new object[] { "1", "LicUpdURL", "http://localhost/lic", "Licence update address" }));

            modAppWebConfig setting = Given.Unpack<modAppWebConfig>(new bllAppWebConfig(Given.User()).GetAppWebConfig(1, "")).Single();

            Assert.Equal("LicUpdURL", setting.cKey);
            Assert.Equal("http://localhost/lic", setting.cValue);
            Assert.Equal("Licence update address", setting.cDescription);
            Assert.Equal(1, setting.nSoftwareType);
        }
}
}
