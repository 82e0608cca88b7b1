/*
 * Tests the contract register's business and data layers against tables loaded into OracleStandIn
 * under the command name or text they answer. The NBFC control sheet tests share LoadSheet, which
 * loads a single client row under "Nbfcctrl". The JV and shortfall tests instead write a
 * compressed, serialized sheet into the download folder and pass its file name to the call.
 * Results come back through Given.Unpack. The commands that ran are inspected through
 * OracleStandIn.Runs, by their text and by the parameter arrays they bound.
 */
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
    /// <summary>The contract register's NBFC control sheet: its list and its print.</summary>
    [Collection("OracleStandIn")]
    public class ContractRegisterTests
    {
        /// <summary>
        /// LoadSheet fills the row by position, so this order matters: index 0 is CCLIENTCODE, 1 is
        /// CCLIENTNAME, 17 is CUSTOMERNAME and 18 is CSCRIPNAME.
        /// </summary>
        private static readonly string[] Columns = { "CCLIENTCODE", "CCLIENTNAME", "CBRANCHCODE", "CFAMILY", "CTERMCODE", "CSUBFAMILY", "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE", "CRELATIONSHIPCODE",
            "Cdealername", "Cfamilyname", "Cintroducername", "Crelationshipname", "Csubfamilyname", "Cteamleadername", "Cnationalheadcode", "CUSTOMERNAME", "CSCRIPNAME",
            "NAPPEXPOSURE", "NAPPROVEDCOLLAT", "NCASHMARGIN", "NCLIAPPPOASTOCK", "NCLIUNAPPPOASTK", "NINTEREST", "NLOANUTILISED", "NNETLOANOS", "NSECAPPBENSTK", "NSECLEDBAL",
            "NSECUNAPPBENSTK", "NTOTALAPPSTK", "NTOTALEXPOSURE", "NTOTALLIMIT", "NTOTALSTK", "NTOTALUNAPPSTK", "NUNAPPROVEDCOLLAT", "NNBFCSECAPPBENSTK", "NNBFCSECUNAPPBENSTK", "NNBFCAPPROVEDCOLLAT", "NNBFCUNAPPROVEDCOLLAT" };

        private static void LoadSheet()
        {
            Given.Prepare();
            object[] row = new object[Columns.Length];
            // Every column starting with N gets a double zero and every other column an empty
            // string. Only the limit set below is non-zero, which lets the list test see how a
            // zero amount comes back.
            for (int i = 0; i < Columns.Length; i++)
                row[i] = Columns[i].StartsWith("N") ? (object)0.0 : "";
            row[0] = "C001"; row[1] = "ASHA RAO"; row[17] = "ASHA RAO"; row[18] = "INFY";
            // The limit is placed by looking up its column name, so it lands in NTOTALLIMIT even
            // if the column order changes.
            row[Array.IndexOf(Columns, "NTOTALLIMIT")] = 50000.0;
            OracleStandIn.Load("Nbfcctrl", Given.Table(Columns, row));
        }

        // The sheet's list shows the client with its limit, and an amount that reads zero shows empty.
        [Fact]
        public void ControlSheetListShowsTheLimitAndZeroAmountsEmpty()
        {
            LoadSheet();

            // Single requires the list to return exactly one row for the one client loaded.
            ModNBFCControlSheetSC row = Given.Unpack<ModNBFCControlSheetSC>(new bllContractRegister(Given.User()).Nbfcctrl(1, 1, "1001", "2001",
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), 0), 0).Single();

            Assert.Equal("C001", row.CCLIENTCODE);
            Assert.Equal(50000.0, row.NTOTALLIMIT);
            // NCASHMARGIN was loaded as 0.0 but must come back null; that null is the empty cell
            // the list shows for a zero amount.
            Assert.Null(row.NCASHMARGIN);
        }

        // The printed sheet shows the clear-stocks flag off and the clear-balance flag on, and the client's row with its limit.
        [Fact]
        public void ControlSheetPrintShowsTheFlagsAndTheClientsLimit()
        {
            LoadSheet();
            string outputType;
            // The print is checked through the text file named NBFCControl in the download folder,
            // read with the false overload of getDownloadPath. The zip it returns must only be
            // non-null.
            clsZipFile zip = new bllContractRegister(Given.User()).GetNbfcControlSheet(1, 0, "1001", "2001", new DateTime(2026, 4, 1), new DateTime(2026, 4, 1),
                new DateTime(2026, 4, 1), 3, 1, "", 1, out outputType, 0);
            Assert.NotNull(zip);
            string text = File.ReadAllText(bllBase.getDownloadPath("", false) + "NBFCControl");
            // In the print's header, the flag labelled "Region code" must read N and the one
            // labelled "Settlement no" must read Y.
            Assert.Contains("Region code  :N", text);
            Assert.Contains("Settlement no  :Y", text);
            // The client line is comma-separated with padded fields: the code, the name, any run
            // of blanks and commas for the empty and zero fields, and then the limit 50000.
            Assert.Matches(@"C001 *,ASHA RAO *,[ ,]*50000,", text);
        }

        // The register of processed contracts lists each contract with its trade date, quantity and rate.
        [Fact]
        public void RegisterListsTheProcessedContracts()
        {
            Given.Prepare();
            string[] columns = { "Cmasterid", "Dtrade_Date", "Dpayin_Date", "Cptcltradeno", "Cscrip_Cd", "Cbookcode", "Ctradeid", "Cactacname", "Nnetrate", "Ntradeqty", "Nnetqty",
                "Nsalvalue", "Nsalbillvalue", "Nsalval", "Cbktype", "Cscrip_Nse", "Cscrip_Bse", "Cscripname", "Cisin", "Cbranchid", "Cuserid", "Ccont_Code", "Dlasttrade", "Cusercode",
                "Ccontractno", "Cprotype", "CUSERREMARKS" };
            // Values follow the columns' order. Rate 1520.5 times quantity 10 gives the 15205.0
            // loaded into each value column.
            OracleStandIn.Load("Contractregister", Given.Table(columns, new object[] { "M1", new DateTime(2026, 4, 1), new DateTime(2026, 4, 2), "T1", "500209", "BK", "TR1", "ASHA RAO",
                1520.5, 10, 10, 15205.0, 15205.0, 15205.0, "N", "INFY", "500209", "INFOSYS", "INE009A01021", "B1", "U1", "C001", new DateTime(2026, 4, 1), "clerk", "CN0001", "P", "" }));

            ModContractRegSC row = Given.Unpack<ModContractRegSC>(new bllContractRegister(Given.User()).Contractregister(new DateTime(2026, 4, 1), new DateTime(2026, 4, 1),
                "ProcessContract", false, false), 0).Single();

            Assert.Equal("CN0001", row.Ccontractno);
            Assert.Equal(new DateTime(2026, 4, 1), row.Dtrade_Date);
            Assert.Equal(10, row.Ntradeqty);
            Assert.Equal(1520.5, row.Nnetrate);
        }

        // The reversal-finance JV hands the control sheet's rows to the data layer as BONDJV and lists the vouchers it makes.
        [Fact]
        public void ReversalFinanceJvListsTheVouchersOfTheControlSheet()
        {
            Given.Prepare();
            // The sheet carries only a client, a value and a payment date. It is serialized,
            // compressed and saved under the name ControlSheet, which is the file name passed as
            // the first argument of the JV call.
            List<ModNBFCControlSheetSC> sheet = new List<ModNBFCControlSheetSC> { new ModNBFCControlSheetSC { pptyclientid = "C001", pptyvalue = 2500m, paymentdate = new DateTime(2026, 4, 1) } };
            File.WriteAllBytes(bllBase.getDownloadPath("", false) + "ControlSheet", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(sheet)));
            string[] columns = { "CreationDateTime", "Slipnumber", "Seriesdesc", "Tradingdate", "Transactiondate", "Fromclientacctype", "Fromclientsubtype", "Fromclientcode", "Fromclientname",
                "Toclientacctype", "Toclientsubtype", "Toclientcode", "Toclientname", "Securitycode", "ISIN", "Security_Description", "Security_Category", "Rate", "Quantity", "Amount",
                "Systemrefno", "Client_refno", "Rate2", "Amount2", "Charges", "Intereset", "ClosingRate", "ClosingObligation", "Dailymarkettomarket", "Netclosingobligation",
                "Company_Bankacname", "Company_Bankacno", "Company_Bankname", "Company_IFSCCode" };
            // Every voucher field starts empty. The dates go at 0, 3 and 4, the slip number at 1,
            // the from-client code at 7 and the to-client code at 11.
            object[] voucher = columns.Select(c => (object)"").ToArray();
            voucher[0] = voucher[3] = voucher[4] = new DateTime(2026, 4, 1);
            voucher[1] = "JV0001"; voucher[7] = "C001"; voucher[11] = "MARGIN";
            // Fields 17 to 29 become decimal zero, except Systemrefno and Client_refno at 20 and
            // 21, which stay text. Amount, at 19, is then set to 2500.
            for (int i = 17; i <= 29; i++) if (i != 20 && i != 21) voucher[i] = 0m;
            voucher[19] = 2500m;
            OracleStandIn.Load("jvforreversalfinance", Given.Table(columns, voucher));
            string outputFile;

            ScJvImport row = Given.Unpack<ScJvImport>(new bllContractRegister(Given.User()).getJvdetaforreversalfin("ControlSheet", new DateTime(2026, 4, 1), "JV", "J", "NSE",
                "Reversal", "", "", "", "D001", 1, out outputFile, 0, "REVERSAL", 1, new DateTime(2026, 4, 2), 0, "", 0, 0, 0)).Single();

            Assert.Equal("JV0001", row.Slipnumber);
            Assert.Equal("MARGIN", row.Toclientcode);
            Assert.Equal(2500m, row.Amount);
            // The one run of jvforreversalfinance must bind tcXmlfile to an XML file path. Reading
            // that file back must show the sheet as a table named BONDJV whose first client is
            // C001.
            string bondFile = (string)Assert.Single(OracleStandIn.Runs, r => r.CommandText == "jvforreversalfinance").Parameters.Single(p => p.ParameterName == "tcXmlfile").Value;
            DataSet bond = new DataSet();
            bond.ReadXml(bondFile);
            Assert.Equal("C001", bond.Tables["BONDJV"].Rows[0]["pptyclientid"]);
        }

        // The register's summary print lists every contract of a client, whether or not its code
        // carries trailing spaces.
        [Fact]
        public void SummaryPrintListsEveryContractOfTheClient()
        {
            Given.Prepare();
            var contracts = new List<ModContractRegSC>();
            // The two contracts belong to the same client, but the second code carries two
            // trailing spaces; everything else about them is the same.
            foreach (string[] contract in new[] { new[] { "C001", "SCRIPONE" }, new[] { "C001  ", "SCRIPTWO" } })
                contracts.Add(new ModContractRegSC { CCLIENTCODE = contract[0], CSCRIPCODE = contract[1], CSCRIPNAME = contract[1], CEXCHCODE = "NSE", CBOOKTYPE = "N",
                    NVALLAN = 101, CCONTRACT = "CN1", NQUANTITY = 10, CBUYSELL = "B", NNETVALUE = 1000 });

            new DosContractReg(Given.User()) { tcOutputfile = "contractregister_summary.txt" }.PrintBody(contracts, null, LDConstant.Constants.LogConstants.ContRegSum);

            // Looks for SCRIPTWO, the scrip of the contract whose client code has the trailing
            // spaces.
            Assert.Contains(File.ReadAllLines(bllBase.getDownloadPath("") + "contractregister_summary.txt"), l => l.Contains("SCRIPTWO"));
        }

        // The MTF shortfall save writes each client's shortfall amount to its fund amount.
        [Fact]
        public void ShortfallSaveWritesTheShortfallAmountAsTheFundAmount()
        {
            Given.Prepare();
            // The shortfall amount 300 differs from the ledger balance 700 and the reverse
            // collateral 5, so the bound value shows which field was written.
            var sheet = new List<ModNBFCControlSheetSC> { new ModNBFCControlSheetSC { CCLIENTCODE = "C001", nReversecollateral = 5, NSHORTLEDBALANCE = 700, NSHORTFALLAMT = 300 } };
            File.WriteAllBytes(bllBase.getDownloadPath("", false) + "ShortfallSheet", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(sheet)));

            new bllContractRegister(Given.User()).SaveSebiMTFshortfall("ShortfallSheet", new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), 0, 0, 0, 0);

            // The update is found by its SET clause. Its openningdp parameter is an array holding
            // one value per client in the sheet.
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("fsebimtfundamt = :openningdp"));
            Assert.Equal(new[] { 300d }, (double[])run["openningdp"]);
        }

        // The MTF pay-in update matches each client's row by its beneficiary and agreement numbers.
        [Fact]
        public void PayinUpdateMatchesTheBeneficiaryAndAgreementNumbers()
        {
            Given.Prepare();
            string[] columns = { "CCLIENTCODE", "CDPBENEFINO", "CAGREEMENTNO", "NREVERSECOLLATERAL", "NSHORTDEMATSTK", "NSHORTFALLAMT", "NSHORTLEDBALANCE", "NSHORTPOASTOCK",
                "NMTFSHORTFALLPOASTOCK", "NSHORTMTFPOASTOCK", "NAVBLMTFPOASTOCK" };
            DataTable shortfall = Given.Table(columns, new object[] { "C001", "12345678", "AG1", 1, 2, 3, 4.5, 5, 6.5, 7.5, 8.5 });
            shortfall.TableName = "Shortfall";
            string file = bllBase.getDownloadPath("", false) + "MtfShortfall.xml";
            // Writing the schema with the data keeps each column's type when the file is read
            // back.
            shortfall.WriteXml(file, XmlWriteMode.WriteSchema);
            var session = new Ldcommon.ldclasslibrary();
            // The data layer is called directly, so the session's connection has to be set up for
            // the user first.
            DAL.DBConnection.Initconnection(Given.User(), session);

            Assert.Equal("OPERATION SUCCESSFULL", new DAL.dalContractRegister(Given.User()).UpdateSebimtfpayindet(new DateTime(2026, 4, 1), file, session));

            OracleRun run = OracleStandIn.Runs.First(r => r.CommandText.Contains("cdpbenefino = :masterdpam"));
            // The beneficiary number "12345678" must be bound with two trailing spaces and the
            // agreement "AG1" with one.
            Assert.Equal(new[] { "12345678  " }, (string[])run["masterdpam"]);
            Assert.Equal(new[] { "AG1 " }, (string[])run["waenrno"]);
        }
    }
}
