using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The normal brokerage screen's save of a brokerage scheme.</summary>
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
    }
}
