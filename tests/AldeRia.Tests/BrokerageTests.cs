/*
 * Tests the brokerage screens' business and data classes against OracleStandIn. The delivery check
 * is run under a firm setting that chooses the settlement table. Several saves are then checked:
 * address and dormant-charge saves, which read a compressed list from the download folder, nil
 * brokerage, delivery and turnover brokerage, and the remissier pass-on list and upload. Each test
 * checks the command chosen, its text or parameters, and the reply or records handed back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The brokerage screens: delivery brokerage check and save, nil brokerage, order pass-on variation and the turnover brokerage save.</summary>
    [Collection("OracleStandIn")]
    public class BrokerageTests
    {
        /// <summary>
        /// Clears OracleStandIn and resets AppSettings to an empty collection before loading
        /// anything, so no earlier test's tables or settings leak in. It loads the firm behaviour
        /// row whose NCCLPOSTING selects the settlement table, then one delivery check row.
        /// </summary>
        private static void PrepareFirm(int cclPosting)
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            DataTable firm = new DataTable();
            firm.Columns.Add("NCCLPOSTING", typeof(int));
            firm.Rows.Add(cclPosting);
            OracleStandIn.Load("from MyFirmSoftwareBehaviour", firm);

            DataTable rows = new DataTable();
            foreach (string column in new[] { "oOWNCODE", "cExchCode", "cBookType", "cLIENTNAME", "COMPCODE", "COMPANYNAME", "CTERMCODE", "BRCODE", "cFAMILY", "CSUBCODE", "CSUBFAMILY", "CDEALERCODE", "cTeamLeader", "cIntroducerCode", "cRelationshipCode", "cBuySellIndicator", "cDelivery", "ActiveFlag", "cFII", "CINSTITUTE", "CWAREHOUSING", "cNoDelivery" })
                rows.Columns.Add(column, typeof(string));
            rows.Columns.Add("nSETTLEMENT", typeof(int));
            rows.Columns.Add("NPRODUCTCODE", typeof(int));
            rows.Columns.Add("DELIVERYQTY", typeof(double));
            rows.Columns.Add("nDelAppQty", typeof(double));
            rows.Columns.Add("MISMATCHQTY", typeof(double));
            DataRow row = rows.NewRow();
            // Every text column is set to an empty string first, so columns left unset below are
            // empty rather than null when the row is mapped.
            foreach (DataColumn column in rows.Columns)
                if (column.DataType == typeof(string)) row[column] = "";
            row["oOWNCODE"] = " C100 ";
            row["cExchCode"] = "NSE";
            row["nSETTLEMENT"] = 2026123;
            row["NPRODUCTCODE"] = 1;
            row["DELIVERYQTY"] = 150d;
            row["nDelAppQty"] = 100d;
            row["MISMATCHQTY"] = 50d;
            rows.Rows.Add(row);
            OracleStandIn.Load("deliverybrokeragecheck", rows);
        }

        // With clearing-level posting the check reads the second settlement table, and the
        // filter's exchange placeholders are spelled out for it; each row comes back as a record.
        [Fact]
        public void DeliveryCheckWithClearingPostingReadsTheClearingSettlements()
        {
            PrepareFirm(1);

            List<SCDelChk> list = Given.Unpack<SCDelChk>(new BLLDelChk(Given.User()).getDeliverybrokeragecheck("#EXCLRNGDET# = 12"));

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "deliverybrokeragecheck");
            Assert.Equal(2, Convert.ToInt32(run["tnAngleselection"]));
            // With NCCLPOSTING 1 the #EXCLRNGDET# marker in the filter is replaced by
            // [Exch.ExClrngSettlementNo] before the filter is sent, and the angle sent is 2.
            Assert.Equal("[Exch.ExClrngSettlementNo] = 12", run["tcSettlementfilter"]);
            SCDelChk check = Assert.Single(list);
            // ' C100 ' is trimmed. DELIVERYQTY lands in DELQTY and MISMATCHQTY lands in
            // NMISMATCHQTY, so the column names and the field names differ.
            Assert.Equal("C100", check.OOWNCODE);
            Assert.Equal(2026123, check.NSETTLEMENT);
            Assert.Equal(150d, check.DELQTY);
            Assert.Equal(50d, check.NMISMATCHQTY);
        }

        // Without it the plain settlement table is read and the filter goes through as given.
        [Fact]
        public void DeliveryCheckWithoutClearingPostingKeepsTheFilter()
        {
            PrepareFirm(0);

            new BLLDelChk(Given.User()).getDeliverybrokeragecheck("#EXCLRNGDET# = 12");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "deliverybrokeragecheck");
            Assert.Equal(1, Convert.ToInt32(run["tnAngleselection"]));
            Assert.Equal("#EXCLRNGDET# = 12", run["tcSettlementfilter"]);
        }

        // The remissier pass-on screen gets each client with the share passed on to each of
        // its four sub-brokers.
        [Fact]
        public void OrderPassonVariationListsSubBrokerShares()
        {
            Given.Prepare();
            string[] columns = { "CCLIENTCODE", "CCLIENTNAME", "CFAMILY", "CBRANCHCODE", "CSUBFAMILY", "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE", "CRELATIONSHIPCODE",
                "CSUBBROKER1", "CSUBROKERNAME1", "NORDERPASSON1", "CSUBBROKER2", "CSUBROKERNAME2", "NORDERPASSON2",
                "CSUBBROKER3", "CSUBROKERNAME3", "NORDERPASSON3", "CSUBBROKER4", "CSUBROKERNAME4", "NORDERPASSON4" };
            // The table is loaded as text, so the pass-on shares must be parsed: '40' becomes
            // 40.0, '10.5' becomes 10.5, and the unused '0' becomes 0.0.
            OracleStandIn.Load("USP_GET_REMISSIERORDERPASSON", Given.TextTable(columns,
                new object[] { "C001", "Asha Traders", "F1", "B01", "", "D1", "T1", "I1", "R1", "SB1", "First Sub", "40", "SB2", "Second Sub", "10.5", "", "", "0", "", "", "0" }));

            List<ModOrderPassonVariation> list = Given.Unpack<ModOrderPassonVariation>(new bllOrderPassonVariation(Given.User()).Remissierorderpasson());

            ModOrderPassonVariation client = Assert.Single(list);
            Assert.Equal("C001", client.CCLIENTCODE);
            Assert.Equal("SB2", client.CSUBBROKER2);
            Assert.Equal(40.0, client.NORDERPASSON1);
            Assert.Equal(10.5, client.NORDERPASSON2);
            Assert.Equal(0.0, client.NORDERPASSON3);
        }

        // An uploaded pass-on list is written out under the upload's name, which the upload
        // procedure is given.
        [Fact]
        public void RemissierOrderUploadWritesTheListUnderTheUploadsName()
        {
            Given.Prepare();
            // The upload is read from a zip in the download folder that holds one entry containing
            // the serialized list.
            byte[] list = Serialization.Server.Serialize(new List<ModOrderPassonUpload> { new ModOrderPassonUpload { CCLIENTCODE = "C001", NORDERPASSON1 = 40 } });
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(global::BLL.bllBase.getDownloadPath("", false) + "remi.zip")))
            {
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("remi.dat"));
                zip.Write(list, 0, list.Length);
            }

            // The first argument names both the text file written and the file name given to
            // USP_UPLOAD_REMIORDERPASSON.
            new bllOrderPassonVariation(Given.User()).RemissierOrderUpload("remi.txt", "remi.xls");

            // Each client becomes a pipe-separated line: the code, then the four pass-on shares,
            // with unset shares written as 0.
            Assert.StartsWith("C001|40|0|0|0|", File.ReadAllText(global::BLL.bllBase.getDownloadPath("", false) + "remi.txt"));
            OracleRun upload = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_UPLOAD_REMIORDERPASSON");
            Assert.Equal("remi.txt", Convert.ToString(upload["ICFILENAME"]));
        }

        // The client screens hand their edits to the save as a zipped list in the download folder.
        private static string SaveFile(string name, List<ModMarginMoneySC> clients)
        {
            // The list is serialized and then compressed, and written where SaveActiveflag reads
            // it; the returned name is what the save is handed.
            File.WriteAllBytes(global::BLL.bllBase.getDownloadPath("") + name, Compressor.GetCompressedByteArray(Serialization.Server.Serialize(clients)));
            return name;
        }

        // A full address save stores the correspondence city in the city column and the state in
        // the state column.
        [Fact]
        public void FullAddressSaveStoresTheCorrespondenceCityAndStateInTheirColumns()
        {
            Given.Prepare();
            ModMarginMoneySC client = new ModMarginMoneySC
            {
                CCLIENTCODE = "C001", CADDRESS1 = "12 Hill Road", CADDRESS2 = "Bandra", CADDRESS3 = "", CCITY = "Mumbai", CSTATE = "Maharashtra", CCOUNTRY = "INDIA",
                TEL1 = "", TEL2 = "", TEL3 = "", FAX = "", MOBILE = "9820012345", PAGER = "", REFERRED = "", CSTDNO = "022",
                CCORRADDRESS1 = "4 Lake View", CCORRADDRESS2 = "Baner", CCORRADDRESS3 = "", CCORRCITY = "Pune", CCORRSTATE = "Maharashtra", CCORRCOUNTRY = "INDIA"
            };

            // The three save tests differ only in the file's name and its contents, and
            // SaveActiveflag issues a different statement for each name.
            new BLLDelChk(Given.User()).SaveActiveflag(SaveFile("ClientFull_address", new List<ModMarginMoneySC> { client }));

            OracleRun update = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("update cloud_hk_clientmaster"));
            // The correspondence state and city go into their own columns, separate from the
            // permanent address's city and state.
            Assert.Contains("cCorrState = 'Maharashtra'", update.CommandText);
            Assert.Contains("cCorrCity = 'Pune'", update.CommandText);
        }

        // An address save stores the address lines as typed, hyphens and all.
        [Fact]
        public void AddressSaveKeepsTheHyphensOfTheAddressLines()
        {
            Given.Prepare();
            ModMarginMoneySC client = new ModMarginMoneySC
            {
                CCLIENTCODE = "C001", CADDRESS1 = "Flat 12-B", CADDRESS2 = "Sector 17-C", CADDRESS3 = "", CCITY = "Chandigarh", CSTATE = "Punjab", CCOUNTRY = "INDIA"
            };

            new BLLDelChk(Given.User()).SaveActiveflag(SaveFile("ClientAdd_address", new List<ModMarginMoneySC> { client }));

            OracleRun update = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("update cloud_hk_clientmaster"));
            // The address lines are placed in the update text exactly as typed, and the trailing
            // comma shows that more columns follow.
            Assert.Contains("cAddress1 ='Flat 12-B',cAddress2 ='Sector 17-C',", update.CommandText);
        }

        // A dormant client with a brokerage transaction number gets its charge saved by one
        // well-formed call of the dormant charges procedure.
        [Fact]
        public void DormantChargeSaveCallsTheChargesProcedureWithItsArguments()
        {
            Given.Prepare();
            ModMarginMoneySC client = new ModMarginMoneySC
            {
                CCLIENTCODE = "C001", CEXCHCODE = "NSE", CBOOKTYPECODE = "N", ChargeCode = "DRM", dvalidupto = new DateTime(2026, 12, 31), nbroktranno = 7
            };

            new BLLDelChk(Given.User()).SaveActiveflag(SaveFile("ClientDormant_charges", new List<ModMarginMoneySC> { client }));

            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("exec LD_CLIENTMASTER_DormantCharges"));
            // The call is built as literal text: the charge code, the validity date in
            // year-month-day form, the firm number twice, then client, exchange and book type. The
            // transaction number comes last, unquoted.
            Assert.Equal("exec LD_CLIENTMASTER_DormantCharges'DRM','2026-12-31','1001','1001','C001','NSE','N',7", save.CommandText);
        }

        /// <summary>
        /// A day count of 0 picks SPSERVICENILBROKERAGEYEAR with only firm and financial year, no
        /// NDAYS parameter, and the days procedure never runs.
        /// </summary>
        [Fact]
        public void NilBrokerageForTheYearRunsTheYearProcedureWithoutDays()
        {
            OracleStandIn.Clear();

            string result = new dalOffsetDrCr(Given.User()).NilBrokerage("0");

            Assert.Equal("EXECUTED PROCEDURE", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "SPSERVICENILBROKERAGEYEAR");
            Assert.Equal("1001", run["ICFIRMNUMBER"]);
            Assert.Equal("2026", run["ICFINANCIALYEAR"]);
            Assert.DoesNotContain(run.Parameters, p => p.ParameterName == "NDAYS");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "SPSERVICENILBROKERAGEDAYS");
        }

        [Fact]
        public void NilBrokerageForSomeDaysSendsTheDaysToTheDaysProcedure()
        {
            OracleStandIn.Clear();

            // Any other count runs SPSERVICENILBROKERAGEDAYS instead, with the count sent as the
            // string it was given.
            string result = new dalOffsetDrCr(Given.User()).NilBrokerage("15");

            Assert.Equal("EXECUTED PROCEDURE", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "SPSERVICENILBROKERAGEDAYS");
            Assert.Equal("15", run["NDAYS"]);
        }

        /// <summary>
        /// The action and the option together choose the procedure: strAddOnBrokerage gives the
        /// general one and DEVICE gives the device one. VIEW is not a save, so its reply differs
        /// from INFO001.
        /// </summary>
        [Fact]
        public void DeliveryBrokerageSavePicksTheGeneralOrTheDeviceProcedure()
        {
            DeliveryBrokerageParam param = new DeliveryBrokerageParam { icbrokcode = "B1", icuseraction = "A", icdevice = "D9", incontractbrok = "0" };
            OracleStandIn.Clear();

            string general = new dalDeliveryBrokerage(Given.User()).GetDeliveryBrokerageUpdate(param, LdConstants.ADD, LdConstants.strAddOnBrokerage);
            string device = new dalDeliveryBrokerage(Given.User()).GetDeliveryBrokerageUpdate(param, LdConstants.EDIT, "DEVICE");

            Assert.Equal(LdMessage.strINFO001, general);
            Assert.Equal(LdMessage.strINFO001, device);
            Assert.Equal("B1", OracleStandIn.Runs.Single(r => r.CommandText == "AldeRia.PROC_GENERAL_BROKERAGE_UPDATION")["icbrokcode"]);
            Assert.Equal("D9", OracleStandIn.Runs.Single(r => r.CommandText == "AldeRia.PROC_DEVICE_BROKERAGE_UPDATION")["icdevice"]);
            Assert.NotEqual(LdMessage.strINFO001, new dalDeliveryBrokerage(Given.User()).GetDeliveryBrokerageUpdate(param, "VIEW", ""));
        }

        // The device brokerage view's first load hands back the highest default rate of the
        // firm's device rates, fraction and all, not the normal brokerage's maximum.
        [Fact]
        public void DeviceBrokerageViewHandsBackTheHighestDeviceDefaultRate()
        {
            Given.Prepare();
            // The device maximum and the normal maximum are loaded with different values, so a
            // result of 2.5 rather than 9 shows which query feeds maxBrokerage.
            OracleStandIn.Load("select MAX(TB_DEFAULTBROK) from AldeRia.TB_ADDONDEVICZALRIFENAGE", Given.Table(new[] { "MAXBROK" }, new object[] { 2.5m }));
            OracleStandIn.Load("Select Maxnormalbrok from firmdetails", Given.Table(new[] { "MAXNORMALBROK" }, new object[] { 9m }));
            OracleStandIn.Load("Select TB_BROKCODE,TB_DEVICE", Given.TextTable(new[] { "TB_BROKCODE", "TB_DEVICE" }, new object[] { "12", "D1" }));
            int count;
            double maxBrokerage;

            new dalDeliveryBrokerage(Given.User()).GetDeliveryDeviczalriFenageView(null, false, false, "", "", out count, out maxBrokerage);

            Assert.Equal(2.5, maxBrokerage);
        }

        /// <summary>
        /// With the Device option, LD_USP_TurnOverBrokerageUpdate_Device runs with the scheme's
        /// code and the plain procedure does not run at all. The reply is compared exactly as it is
        /// spelled.
        /// </summary>
        [Fact]
        public void TurnoverBrokerageSaveRunsTheDeviceProcedureOnlyForTheDeviceOption()
        {
            TurnOverBrokerageMasterParam scheme = new TurnOverBrokerageMasterParam { icbrokcode = "TB01", icbrokname = "Slab", icfirmnumber = "1001", icuseraction = "Add" };
            OracleStandIn.Clear();

            string done = new dalTurnOverBrokerage(Given.User()).GetTurnOverBrokerageUpdate(scheme, "Add", "Device");

            Assert.Equal("Completed Sucessfully...", done);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "LD_USP_TurnOverBrokerageUpdate_Device");
            Assert.Equal("TB01", save["@icbrokcode"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "LD_USP_TurnOverBrokerageUpdate");
        }
    }
}
