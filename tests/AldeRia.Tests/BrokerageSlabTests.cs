/*
 * Tests BLLClientBrokerageSlabDetail.getclientbrokslabdtl over the getClientBrokslabdtl procedure.
 * The result is unpacked twice: first the zip yields a byte array, then a protobuf list of slab
 * rows. The test checks how the row's text columns are mapped and which exchange code the
 * procedure was sent.
 */
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client brokerage slab detail, through its screen over the brokerage library's procedure.</summary>
    [Collection("OracleStandIn")]
    public class BrokerageSlabTests
    {
        [Fact]
        public void SlabBrowseMapsTheClientsSlabRows()
        {
            Given.Prepare();
            var rows = Given.Table(new[] { "CCLIENTCODE", "CEXCHCODE", "CCLIENTNAME", "CBROKCODE", "NJOBBTURN", "NJOBBBROK", "NAVGBRKG", "NAVGTO",
                "NINCDCRBRKG", "NINCDCRTO", "NNOOFDAYS", "DSTARTDATE", "DVALIDUPTO" },
                new object[] { " C7 ", "NSE ", "Iyer", "B1", 1000d, 2.5d, 0.02d, 5000d, 0d, 0d, 3d, new System.DateTime(2026, 4, 1), new System.DateTime(2026, 4, 30) });
            OracleStandIn.Load("getClientBrokslabdtl", rows);

            var param = new ClientBrokerageSlabDetailParamSC { OptOption = 2, DSTARTDATE = "01/04/2026", DENDDATE = "30/04/2026", CEXCHANGECODE = "NSE" };
            ClientBrokerageSlabDetailSC slab = Compressor.ProtoBufDeserial<System.Collections.Generic.List<ClientBrokerageSlabDetailSC>>(
                Given.UnpackAs<byte[]>(new BLLClientBrokerageSlabDetail(Given.User()).getclientbrokslabdtl(param))).Single();

            // The client code ' C7 ' comes back trimmed, while the exchange 'NSE ' keeps its
            // trailing space, so only some columns are trimmed.
            Assert.Equal("C7", slab.CCLIENTCODE);
            Assert.Equal("NSE ", slab.CEXCHCODE);
            Assert.Equal("B1", slab.CBROKCODE);
            // The exchange code from the parameter object is what reaches the procedure as
            // tcCEXCHANGECODE.
            Assert.Equal("NSE", OracleStandIn.Runs.First(r => r.CommandText == "getClientBrokslabdtl")["tcCEXCHANGECODE"]);
        }
    }
}
