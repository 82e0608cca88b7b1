using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The depository instruction slips printed for the DP: transfers, delivery-in, demat, early pay-in and pool to principal.</summary>
    [Collection("OracleStandIn")]
    public class DepositorySlipTests
    {
        private static string[] Lines(string file)
        {
            return File.ReadAllLines(bllBase.getDownloadPath("") + file);
        }

        // The transfer slip heads the serial with its NSE settlements, each with the year in front
        // and three digits after it.
        [Fact]
        public void ActualTransferSlipHeadsTheSerialWithItsSettlements()
        {
            Given.Prepare();
            var rows = new List<GetInterSettlementTransfer> { new GetInterSettlementTransfer { Serial = 11, CBookType = "N", Vallan = 5, Trfvallan = "12",
                Market2 = "N", POOLTOPOOL = "P", Exchcode = "NSE", NSDLClientID = "10000001", CCDSLPrincipalAccount = "", ICPREFIX = "", Givdepository = "NSDL",
                Isincode = "INE001A01011", Shortscrip = "SCRIP ONE", Givqty = 100 } };
            File.WriteAllBytes(bllBase.getDownloadPath("") + "actualtransfer.list", Compressor.ExeByte(Compressor.AddCollection(new byte[][] { Compressor.ExeByte(rows, "") }), ""));

            new dosActualTransfer { tcOutputfile = "depositoryslip_transfer.dat" }.PrintBody("actualtransfer.list", "NSDL DP|1 MAIN ROAD#FORT#MUMBAI#MH#400001#INDIA",
                "IN300001", new DateTime(2026, 4, 2), "ALPHA", "2026-2027", "No");

            Assert.Contains(Lines("depositoryslip_transfer.dat"), l => l.Contains("Transferee:" + "2627005".PadRight(30) + "Transferor:2627012"));
        }

        // Each delivery-in slip is headed with the client of its own rows.
        [Fact]
        public void NormalDepositorySlipsAreHeadedWithTheirOwnClient()
        {
            Given.Prepare();
            var rows = new List<GetInterSettlementTransfer>();
            foreach (int serial in new[] { 21, 22 })
                rows.Add(new GetInterSettlementTransfer { InterSerial = serial, NSDLClientID = "100000" + serial, Market1 = "N", Vallan = 101, Exchcode = "NSE", ICPREFIX = "",
                    CDPID = "IN300001", CDPCODE = "100000" + serial, ClientName = "CLIENT " + serial, Shortscrip = "SCRIP ONE", Isincode = "INE001A01011", Givqty = 10 });

            new dosNormalDepositoryInstruction(Given.User()) { tcOutputfile = "depositoryslip_normal.dat" }.PrintBody(rows, "02/04/2026", "IN300001", new DateTime(2026, 4, 2),
                "ALPHA", "2026-2027", "1 MAIN ROAD?FORT?MUMBAI?MH?400001?INDIA", "NSDL", "Delivery");

            Assert.Contains(Lines("depositoryslip_normal.dat"), l => l.Contains("FROM : 10000022"));
        }

        // The demat slip prints each serial's rows under its settlement, built from the year for
        // the operation that reshapes it.
        [Fact]
        public void ActualDematSlipPrintsTheRowsOfEachSerial()
        {
            Given.Prepare();
            var rows = new List<GetInterSettlementTransfer> { new GetInterSettlementTransfer { Serial = 1, InterSerial = 501, Vallan = 3, Exchcode = "NSE", CPrincipal = "1201",
                CMAINMEMBER = "N", Market1 = "N", ICPREFIX = "", Isincode = "INE001A01011", Shortscrip = "SCRIP ONE", Givqty = 25 } };

            new dosActualDematData.Ledger { tcOutputfile = "depositoryslip_demat.dat" }.PrintBody(rows, "NSDL", "IN300001", new DateTime(2026, 4, 2), "IN306114",
                "2026-2027", "ALPHA", false, "1 MAIN ROAD|FORT|MUMBAI|MH|400001|INDIA", "NSDL DP");

            string[] lines = Lines("depositoryslip_demat.dat");
            Assert.Contains(lines, l => l.Contains("2627003"));
            Assert.Contains(lines, l => l.Contains("INE001A01011"));
        }

        // With actual deliveries the slip prints the given quantities and totals them; the BSE
        // settlement is printed with the year and three digits.
        [Fact]
        public void EarlyPayInSlipTotalsTheGivenQuantitiesOfActualDeliveries()
        {
            Given.Prepare();
            var rows = new List<EarlyPayinSC> { new EarlyPayinSC { SERIAL = "31", CCMPOOLACCTID = "1201", CMAINMEMBER = "00000000000000", CMARKETTYPE = "N", NVALLAN = 7,
                COPERATION = "D", CEXCHCODE = "BSE", CPREFIX = "", ISINCODE = "INE001A01011", SHORTSCRIP = "SCRIP ONE", GIVQTY = 100, NSPLITQTY = 40 } };

            new dosEarlyPayIn { tcOutputfile = "depositoryslip_earlypayin.dat" }.PrintBody(rows, "NSDL", "IN300001", new DateTime(2026, 4, 2), "D", "2026-2027", "ALPHA", false,
                "1 MAIN ROAD#FORT#MUMBAI#MH#400001#INDIA", "NSDL DP", 1);

            string[] lines = Lines("depositoryslip_earlypayin.dat");
            Assert.Contains(lines, l => l.Contains("USER     : 2627007"));
            Assert.Contains(lines, l => l.Contains("GRAND TOTAL PAGE QUANTITY  : 100 "));
        }

        // A pool to principal run of one digit is printed with the year and three digits.
        [Fact]
        public void PoolToPrincipalSlipPrintsAOneDigitRun()
        {
            Given.Prepare();
            var rows = new List<PoolToPrincipal> { new PoolToPrincipal { Serial = 41, Vallan = 3, ICPREFIX = "", CMarkettype = "N", Shortscrip = "SCRIP ONE",
                Isincode = "INE001A01011", Givqty = 10 } };

            modUser user = Given.User();
            user.CompanyName = "ALPHA";
            new dosPoolToPrincipal(user) { tcOutputfile = "depositoryslip_pool.dat" }.PrintBody(rows, "POOL TO PRINCIPAL", "IN300001", new DateTime(2026, 4, 2), "ALPHA",
                "2026-2027", "1 MAIN ROAD?FORT?MUMBAI?MH?400001?INDIA", "CDSL", "12010900", "1201090000000001", "00000001", "Depository");

            Assert.Contains(Lines("depositoryslip_pool.dat"), l => l.Contains("2627003"));
        }
    }
}
