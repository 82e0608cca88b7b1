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
    /// <summary>The delivery brokerage check screen over its data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Bll6bTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static List<T> Unpack<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                return Compressor.DecompExecute<List<T>>(entry.ToArray());
            }
        }

        private static void Prepare(int cclPosting)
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
            Prepare(1);

            List<SCDelChk> list = Unpack<SCDelChk>(new BLLDelChk(User()).getDeliverybrokeragecheck("#EXCLRNGDET# = 12"));

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "deliverybrokeragecheck");
            Assert.Equal(2, Convert.ToInt32(run["tnAngleselection"]));
            Assert.Equal("[Exch.ExClrngSettlementNo] = 12", run["tcSettlementfilter"]);
            SCDelChk check = Assert.Single(list);
            Assert.Equal("C100", check.OOWNCODE);
            Assert.Equal(2026123, check.NSETTLEMENT);
            Assert.Equal(150d, check.DELQTY);
            Assert.Equal(50d, check.NMISMATCHQTY);
        }

        // Without it the plain settlement table is read and the filter goes through as given.
        [Fact]
        public void DeliveryCheckWithoutClearingPostingKeepsTheFilter()
        {
            Prepare(0);

            new BLLDelChk(User()).getDeliverybrokeragecheck("#EXCLRNGDET# = 12");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "deliverybrokeragecheck");
            Assert.Equal(1, Convert.ToInt32(run["tnAngleselection"]));
            Assert.Equal("#EXCLRNGDET# = 12", run["tcSettlementfilter"]);
        }

        private static DataTable Table(string[] columns, params object[] values)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column, values[Array.IndexOf(columns, column)].GetType());
            table.Rows.Add(values);
            return table;
        }

        // The demat screen finds the client by its code, then reads the client's demat master for
        // the client's group; the master row comes back with its grade, balance and product.
        [Fact]
        public void DematClientMasterDetailsReadsTheMasterForTheClientsGroup()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getClientlisttable", Table(new[] { "CCLIENTNAME", "CBRANCHCODE", "CGROUPCODE" }, "O'Neil Traders", "BR01", "G7"));
            string[] master = { "CDEMATGRADE", "FINBALANCE", "CPAYOUTSTATUS", "CPOAACCOUNT", "CBENDPCODE", "CBENDPID", "CGIVDEPOSITORY", "CCLIENTDPCODE", "CCLIENTDPID", "CCLIENTGIVDEPOSITORY", "NPRODUCTCODE" };
            OracleStandIn.Load("getClientmasterdetails", Table(master, "A", -2500.5d, "Y", "POA1", "IN300", "1234", "NSDL", "IN301", "5678", "CDSL", 3));

            ModDematDetails details = new bllDematDetails(User()).getClientmasterdetails("NSE", "O'NEIL", 1, "NSDL", new DateTime(2026, 12, 11));

            OracleRun lookup = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getClientlisttable");
            Assert.Equal("CCLIENTCODE='O''NEIL'", lookup["tcMainfilter"]);
            OracleRun read = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getClientmasterdetails");
            Assert.Equal("G7", read["tcInternalcode"]);
            Assert.Equal("O'Neil Traders", details.CCLIENTNAME);
            Assert.Equal("BR01", details.CBRANCHCODE);
            Assert.Equal("A", details.CDEMATGRADE);
            Assert.Equal(-2500.5d, details.FINBALANCE);
            Assert.Equal(3, details.NPRODUCTCODE);
        }

        // A code the client list does not know stops the screen before the master is read.
        [Fact]
        public void DematClientMasterDetailsRefusesAnUnknownClient()
        {
            OracleStandIn.Clear();
            DataTable none = new DataTable();
            foreach (string column in new[] { "CCLIENTNAME", "CBRANCHCODE", "CGROUPCODE" }) none.Columns.Add(column);
            OracleStandIn.Load("getClientlisttable", none);

            Exception error = Assert.Throws<Exception>(() => new bllDematDetails(User()).getClientmasterdetails("NSE", "X9", 1, "NSDL", DateTime.Today));

            Assert.Equal("Client Not Found", error.Message);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "getClientmasterdetails");
        }
    }
}
