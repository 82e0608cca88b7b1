using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The normal brokerage screen's save of a brokerage scheme and its DOS print.</summary>
    [Collection("OracleStandIn")]
    public class NormalBrokerageTests
    {
        // A scheme the firm does not hold yet is saved as an addition through the scheme
        // procedure, with the screen's code, name and order source, and the save reports success.
        [Fact]
        public void NewSchemeIsAddedThroughTheSchemeProcedure()
        {
            Given.Prepare();
            SourceNormalBrokerageParam scheme = new SourceNormalBrokerageParam
            {
                icbrokcode = "SCH1", icbrokname = "Retail", icbrokdetail = "D", inOrdersource = 1, icuseraction = "Save", icfirmnumber = "1001"
            };

            string result = new bllNormalBrokerage(Given.User()).GetSourceNormalDeliveryBrokerageUpdate(scheme, new SourceDeliveryBrokerageParam(),
                new SourceNormalBrokerageParam(), new SourceDeliveryBrokerageParam(), new SourceNormalBrokerageParam(), new SourceDeliveryBrokerageParam(),
                new SourceNormalBrokerageParam(), new SourceNormalBrokerageParam(), new SourceNormalBrokerageParam(), "Save", "");

            Assert.Equal("Saved Successfully...", result);
            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "ALDERIA.PR_U_BROKSETA");
            Assert.Equal("Add", Convert.ToString(save["PIC_USERACTION"]));
            Assert.Equal("SCH1", Convert.ToString(save["PIC_CODE"]));
            Assert.Equal("Retail", Convert.ToString(save["PIC_BROKNAME"]));
        }

        // A delivery slot is looked up under its own order source: on a save, the delivery
        // source the firm does not hold yet is added even though the normal source exists.
        [Fact]
        public void DeliverySourceNotHeldYetIsAdded()
        {
            Given.Prepare();
            OracleStandIn.Load("ICORDERSOURCE = 1 AND", Given.Table(new[] { "ICBROKCODE" }, new object[] { "SCH1" }));
            SourceNormalBrokerageParam scheme = new SourceNormalBrokerageParam
            {
                icbrokcode = "SCH1", icbrokname = "Retail", icbrokdetail = "D", inOrdersource = 1, icuseraction = "Save", icfirmnumber = "1001"
            };
            SourceDeliveryBrokerageParam delivery = new SourceDeliveryBrokerageParam
            {
                icbrokcode = "SCH1", icbrokname = "Retail", icbrokdetail = "D", inordersource = 2, icuseraction = "Save", icfirmnumber = "1001"
            };

            string result = new bllNormalBrokerage(Given.User()).GetSourceNormalDeliveryBrokerageUpdate(scheme, delivery,
                new SourceNormalBrokerageParam(), new SourceDeliveryBrokerageParam(), new SourceNormalBrokerageParam(), new SourceDeliveryBrokerageParam(),
                new SourceNormalBrokerageParam(), new SourceNormalBrokerageParam(), new SourceNormalBrokerageParam(), "Save", "");

            Assert.Equal("Saved Successfully...", result);
            Assert.Equal(new[] { "Save", "Add" }, OracleStandIn.Runs.Where(r => r.CommandText == "ALDERIA.PR_U_BROKSETA").Select(r => Convert.ToString(r["PIC_USERACTION"])));
        }

        // The periodical layout closes each product with the sums of its amounts, the last
        // product too.
        [Fact]
        public void PeriodicalPrintTotalsEachProduct()
        {
            Given.Prepare();
            DosNormalBrokerageMaster.Ledger report = new DosNormalBrokerageMaster.Ledger(Given.User()) { tcOutputfile = "normalbrokerage_print.frx" };
            DateTime day = new DateTime(2026, 12, 1);
            string[] columns = { "product", "stock", "trandate", "c3", "c4", "c5", "amount", "brokerage", "net", "c9", "c10", "rate", "c12", "c13", "c14" };

            report.PrintBody(Given.Table(columns,
                new object[] { "P1", "S1", day, "", "", "", 100d, 10d, 0d, "", "", 1d, "", "", "" },
                new object[] { "P1", "S1", day, "", "", "", 50d, 5d, 0d, "", "", 1d, "", "", "" },
                new object[] { "P2", "S2", day, "", "", "", 200d, 20d, 0d, "", "", 1d, "", "", "" }), "MasterBN (C)");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "normalbrokerage_print.frx");
            Assert.Contains("Total:" + new string('=', 66) + "150.00".PadLeft(12) + " " + "15.00".PadLeft(12) + ">", text);
            Assert.Contains("Total:" + new string('=', 66) + "200.00".PadLeft(12) + " " + "20.00".PadLeft(12) + ">", text);
        }

        // Interest slabs saved from a file are inserted with each slab's second segment.
        [Fact]
        public void InterestSlabsAreInsertedWithTheirSecondSegment()
        {
            Given.Prepare();
            System.Data.DataTable slabs = Given.TextTable(new[] { "SEG5", "SEG6", "NFROM", "NTO", "NPCT", "NEVENTTAX", "DAPPLICABLE", "DCLAUSE_DATE" },
                new object[] { "EQ", "NSE", "0", "1000", "1", "0", "2026-12-01", "2026-12-01" });
            slabs.TableName = "slab";
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "slabs.xml");
            slabs.WriteXml(file, System.Data.XmlWriteMode.WriteSchema);

            string result = new DAL.dalNormalBrokerage(Given.User()).Updateclientinterestmster(file, "I", "INT");

            Assert.Equal("OK", result);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("INTO SLABWISETRN"));
            Assert.Equal(new[] { "NSE" }, insert[":a2"]);
        }
    }
}
