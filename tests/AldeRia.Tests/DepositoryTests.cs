using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Depository jobs: stock transfers, delivery positions, pool transactions, pledge requests, beneficiary charges and demat requests.</summary>
    [Collection("OracleStandIn")]
    public class DepositoryTests
    {
        /// <summary>
        /// The firm number carries spaces on both sides, so a parameter equal to "1001" shows that
        /// it was trimmed.
        /// </summary>
        private static modUser UserWithTradeBranches(string tradeAllow)
        {
            return new modUser { FirmNumber = " 1001 ", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", TradeAllow = tradeAllow };
        }

        [Fact]
        public void BeneficiaryChargesExportRunsItsProcedureForTheTrimmedFirm()
        {
            OracleStandIn.Clear();

            // The full file path and the folder are both passed in. The result "ON" is asserted as
            // returned.
            string result = new dalBeneficaryCharges(UserWithTradeBranches("")).fnExecuteProcedure("/tmp/out/bencharges.txt", "DP", new GetDirPath { DirPath = "/tmp/out/" });

            Assert.Equal("ON", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "sps_exportworldspantoapollobeneficiarycharges");
            Assert.Equal(CommandType.StoredProcedure, run.CommandType);
            Assert.Equal("1001", run["amode"]);
            Assert.Equal("2026", run["financialyear"]);
            // Only the file name part of the path is bound; the folder goes separately in path1.
            Assert.Equal("bencharges.txt", run["_mfilen"]);
            Assert.Equal("/tmp/out/", run["path1"]);
        }

        // The turnover charges' "02" run hands back the tables it built, whatever file an earlier
        // run left in the download folder.
        [Fact]
        public void TurnoverChargesRunReturnsItsOwnTablesNotAnEarlierFile()
        {
            Given.Prepare();
            // A turnover file from an earlier run is placed in the download folder before the
            // call, and the finally block removes it whether or not the assertions pass.
            string earlier = DAL.bllBase.getDownloadPath() + "TurnOverCharges.xml";
            DataSet old = new DataSet();
            old.Tables.Add(Given.Table(new[] { "REMARKS" }, new object[] { "earlier run" }));
            old.Tables[0].TableName = "EarlierRun";
            old.WriteXml(earlier, XmlWriteMode.WriteSchema);
            try
            {
                // Option "02" is the run under test; the three out values are not checked.
                DataSet result = new dalBeneficaryCharges(Given.User()).dpcharges(new BenCharParam { tdStartdate = new DateTime(2026, 12, 1) }, "02", "1",
                    out string status, out string output, out string jv, new GetDirPath { DirPath = "/tmp/out/" });

                Assert.False(result.Tables.Contains("EarlierRun"));
                // The returned set holds tables named with "TurnOver_" and not the planted table.
                Assert.Contains(result.Tables.Cast<DataTable>(), t => t.TableName.Contains("TurnOver_"));
            }
            finally
            {
                File.Delete(earlier);
            }
        }

        // The demat request register is saved by its procedure for the user's firm and year into
        // the chosen folder.
        [Fact]
        public void DematRequestRegisterIsSavedByItsProcedure()
        {
            OracleStandIn.Clear();

            string message = new dalTransactionBook(Given.User()).SaveDematRequestRegister("demreq.txt", new GetDirPath { DirPath = "/tmp/out/" });

            // The message is compared exactly, so a change to its wording fails the test.
            Assert.Equal("Demat Request Register has been saved in folder - ", message);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "proc_demat_request_register");
            Assert.Equal(CommandType.StoredProcedure, run.CommandType);
            Assert.Equal("1001", run["in_firmname"]);
            // in_price_reference carries the user's financial year.
            Assert.Equal("2026", run["in_price_reference"]);
            Assert.Equal("demreq.txt", run["in_filename"]);
            Assert.Equal("/tmp/out/", run["in_output_location"]);
        }

        [Fact]
        public void BenToBenSaveAddsTheTransfersUnderTheChosenSettlement()
        {
            OracleStandIn.Clear();
            modNBFCtoPOAparam param = new modNBFCtoPOAparam
            {
                tcoption = "",
                Transferdt = "2026-04-06",
                Execdt = "2026-04-07",
                creason = "MARGIN",
                SelectedBseEXchItem = new getSettlementMaster { EXCHCODE = "BSE", GROUPCODE = "RL", VALLAN = "2026041" }
            };

            // The third argument true is what sets tlProductwiseentry to 1 below.
            string status = new dalNBFCtoPOA(Given.User()).SaveBentoBen("bentoben.xml", param, true);

            // The status text is asserted as returned.
            Assert.Equal("000:Done", status);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "BentoBenAddition");
            // Both screen dates are given as text and are bound as DateTime values. The settlement
            // is taken from the selected exchange item's VALLAN.
            Assert.Equal(new DateTime(2026, 4, 6), run["tdTransferdate"]);
            Assert.Equal(new DateTime(2026, 4, 7), run["tdExecutiondate"]);
            Assert.Equal("2026041", run["tcVallan"]);
            Assert.Equal(1, run["tlProductwiseentry"]);
        }

        [Fact]
        public void PledgeRequestHeldByTheExchangeGivesTheHoldMessageElseItsOtpReference()
        {
            Directory.CreateDirectory(DAL.bllBase.getDownloadPath());
            DataTable status = new DataTable();
            status.Columns.Add("crequeststatus");
            status.Columns.Add("creqotp");
            // Request status "R" with an OTP reference is the held case.
            status.Rows.Add("R", "OTP17");
            OracleStandIn.Clear();
            OracleStandIn.Load("SavePledgetoclient", status);

            DataTable extra;
            string held = new dalBenToClient(Given.User()).bentocliinsert("NSE", "CM", 2026041, new DateTime(2026, 4, 7), "MARGIN", new DateTime(2026, 4, 6),
                "", "pledge.xml", "clients.xml", "", out extra, "request.xml", "Pledge Request", true, false, "mtf.xml");

            // On "R" the hold message is returned and bentocliinsert never runs. The MTF pledge
            // file name is still passed to SavePledgetoclient.
            Assert.Equal("Request Hold.Please check with exchange", held);
            Assert.Equal("mtf.xml", OracleStandIn.Runs.Single(r => r.CommandText == "SavePledgetoclient")["tcMtfPledgeXmlFilename"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "bentocliinsert");

            // The same row with status "A" makes the call return the OTP reference instead.
            status.Rows[0]["crequeststatus"] = "A";
            OracleStandIn.Clear();
            OracleStandIn.Load("SavePledgetoclient", status);

            Assert.Equal("OTP17", new dalBenToClient(Given.User()).bentocliinsert("NSE", "CM", 2026041, new DateTime(2026, 4, 7), "MARGIN", new DateTime(2026, 4, 6),
                "", "pledge.xml", "clients.xml", "", out extra, "request.xml", "Pledge Request", true, false, "mtf.xml"));
        }

        // The delivery position logs the Excel run under the client filter, reads both positions
        // with the screen's filters and keeps, when asked, only what is pending to deliver.
        [Fact]
        public void DeliveryPositionKeepsOnlyWhatIsPendingToDeliver()
        {
            Given.Prepare();
            DataTable position = new DataTable();
            foreach (string column in new[] { "OOWNCODE", "CLIENTNAME", "I_ISIN", "SHORTSCRIP", "EXCHCODE", "CODE", "BOOKTYPE", "DIN", "ISINCODE", "CNDEL",
                "C_CLIENTCODE", "NPURCHQTY", "NPURCHVALUE", "NSALESQTY", "NSALESVALUE", "NNETQTY", "NNETVALUE", "NDELQTY", "NDELVALUE", "NPHYSICALRECQTY",
                "NNSDLRECQTY", "NCDSLRECQTY", "NRECTOTAL", "NPHYSICALGIVQTY", "NNSDLGIVQTY", "NCDSLGIVQTY", "NPAYTOTAL", "MOBILE", "CROCODE", "CRONAME",
                "CZOCODE", "CZONAME", "BRNAME", "BRCODE", "C_FAMILYNAME", "C_SUBFAMILYNAME", "C_DEALERNAME", "C_TEAMLEADERNAME", "C_INTRODUCERNAME",
                "C_RELATIONSHIPNAME", "C_NATIONALHEADCODE", "C_NATIONALHEADNAME", "C_REGIONALHEADCODE", "C_REGIONALHEADNAME", "C_REGIONALMANAGERCODE",
                "C_REGIONALMANAGERNAME", "C_AREAMANAGERCODE", "C_AREAMANAGERNAME", "C_BRANCHMANAGERCODE", "C_BRANCHMANAGERNAME", "C_CLUSTERHEADCODE",
                "C_CLUSTERHEADNAME", "C_TEAMMANAGERCODE", "C_TEAMMANAGERNAME" })
                position.Columns.Add(column, typeof(string));
            // Two clients, one with 5 still to deliver and one at -3. Every column is text, so the
            // quantity must be parsed.
            foreach (string[] line in new[] { new[] { "C1", "5" }, new[] { "C2", "-3" } })
            {
                DataRow row = position.NewRow();
                row["OOWNCODE"] = line[0];
                row["NDELQTY"] = line[1];
                position.Rows.Add(row);
            }
            OracleStandIn.Load("USP_DELIVERYPOSITION_R", position);

            string orderBy;
            // "S1" is the settlement filter, "C1" the client filter and "Excel" the option type.
            // The last argument asks for only what is pending to deliver.
            clsZipFile zip = new bllDeliveryPosition(Given.User()).DeliveryPosition("S1", "C1", "", "", "", "", "", "", "", "Excel", "", "", "", "", "", "", "", "",
                out orderBy, "Pending To Deliver");

            // Part 1 of the zip keeps C1, with its quantity parsed to 5, and drops C2 with -3.
            NotionalProfitLossDerEntity kept = Assert.Single(Given.Unpack<NotionalProfitLossDerEntity>(zip, 1));
            Assert.Equal("C1", kept.OOWNCODE);
            Assert.Equal(5d, kept.NDELQTY);
            OracleRun receivable = OracleStandIn.Runs.Single(r => r.CommandText == "USP_DELIVERYPOSITION_R");
            Assert.Equal("S1", receivable["ICDEMATSETTLEMENTFILTER"]);
            Assert.Equal("Excel", receivable["ICOPTIONTYPE"]);
            // The other position procedure also runs exactly once.
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_DELIVERYPOSITION");
            OracleRun history = OracleStandIn.Runs.Single(r => r.CommandText.Contains("OPTIONHISTORY"));
            // The option history records the client filter in brackets after "Period of Position
            // as on : ".
            Assert.Contains(history.Parameters, p => Convert.ToString(p.Value) == "Period of Position as on : [C1]");
        }

        [Fact]
        public void StockTransferListsTheManualInstructionsOfTheExchange()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("CEXCHCODE");
            rows.Columns.Add("CCLIENTCODE");
            rows.Columns.Add("NSETTLEMENT", typeof(int));
            rows.Columns.Add("NGIVQTY", typeof(double));
            rows.Rows.Add("BSE", "C042", 2026041, 150.5);
            OracleStandIn.Clear();
            // AppSettings is set to an empty collection, so settings left by another test cannot
            // change the call.
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            OracleStandIn.Load("MainualIntersettlementinstruction", rows);

            clsZipFile zip = new bllInsertStockTransfer(Given.User()).getInsertStockDetails(new InsertStockTransferparam { ExchCode = "BSE" });

            InsertStockDetails row = Given.Unpack<InsertStockDetails>(zip, 0).Single();
            Assert.Equal("C042", row.CCLIENTCODE);
            Assert.Equal(2026041, row.NSETTLEMENT);
            Assert.Equal(150.5, row.NGIVQTY);
            // The exchange code of the parameter is bound as tcExchangecode.
            Assert.Equal("BSE", OracleStandIn.Runs.Single(r => r.CommandText == "MainualIntersettlementinstruction")["tcExchangecode"]);
        }

        [Fact]
        public void PoolDetailsReportPassesTheFiltersToThePoolTransactionsAndReturnsThem()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("CSCRIPCODE");
            rows.Rows.Add("500325");
            OracleStandIn.Clear();
            OracleStandIn.Load("getPooltransaction", rows);
            PoolDetailsparam param = new PoolDetailsparam
            {
                Startdate = new DateTime(2026, 4, 1), Enddate = new DateTime(2026, 4, 30), cExchangecode = "NSE", nEntireexchange = 0,
                cTransactiontype = "R", cDepository = "NSDL", nIncludedirectpayout = 1, nEntirebranch = 1, nEntireregion = 1, nEntirezone = 1
            };

            DataTable result = new dalPoolDetails(Given.User()).getpooldetails(param);

            // The table returned by the procedure is handed back as it was loaded.
            Assert.Equal("500325", result.Rows[0]["CSCRIPCODE"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getPooltransaction");
            Assert.Equal("NSE", run["tcExchangecode"]);
            Assert.Equal(1, run["tnValue3"]);
            // The end date of the parameter is bound as tdEnddate.
            Assert.Equal(new DateTime(2026, 4, 30), run["tdEnddate"]);
        }
    }
}
