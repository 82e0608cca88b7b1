/*
 * Tests the save of the demat share in/out edit screen. It sends one edited row and one deleted
 * row together with the selected holding and the screen's values, then reads the XML and the
 * parameters that Saveclientwisedematedit received.
 */
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The demat share in/out edit screen.</summary>
    [Collection("OracleStandIn")]
    public class DematShareEditTests
    {
        // A save sends the edited rows and then the deleted ones, marked as deleted, in one
        // file, with the quantity typed on the screen.
        [Fact]
        public void SaveSendsEditsThenDeletionsInOneFile()
        {
            Given.Prepare();
            DematshareInOutEditDet selected = new DematshareInOutEditDet { CCLIENTCODE = "C001", CEXCHCODE = "NSE", CBOOKTYPECODE = "N", NSETTLEMENT = "2026231", CSCRIPCODE = "RELI" };
            List<DematshareInOutEditDetZoom> edited = new List<DematshareInOutEditDetZoom> { new DematshareInOutEditDetZoom { CCLIENTCODE = "C001" } };
            List<DematshareInOutEditDetZoom> deleted = new List<DematshareInOutEditDetZoom> { new DematshareInOutEditDetZoom { CCLIENTCODE = "C002" } };
            // Qty is the text typed on the screen, and the save must bind it as a number.
            modDematshareInOutEdit screen = new modDematshareInOutEdit { TransDate = "2026-12-11", Qty = "10" };

            // The deleted list is the fourth argument, after the screen model.
            new bllDematshareInOutEdit(Given.User()).SaveDematShareEditionDet(selected, edited, screen, deleted);

            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "Saveclientwisedematedit");
            string xml = (string)save["tcXmlfilename"];
            // The edited client comes before the deleted one in the XML.
            Assert.True(xml.IndexOf("C001") < xml.IndexOf("C002"));
            Assert.Contains("<RowState>2</RowState>", xml);
            // Exactly one RowState of 2 appears, which marks the single deleted row; the edited
            // row carries some other state.
            Assert.Equal(1, xml.Split(new[] { "<RowState>2</RowState>" }, System.StringSplitOptions.None).Length - 1);
            // The text "10" is bound as the double 10. The scrip code comes from the selected row.
            Assert.Equal(10d, save["tnQuantity"]);
            Assert.Equal("RELI", save["tcScripcode"]);
        }
    }
}
