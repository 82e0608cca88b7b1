using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client master's save: the screen's packed client record goes to the save procedure.</summary>
    [Collection("OracleStandIn")]
    public class ClientMasterSaveTests
    {
        // The front end packs the client record into the download folder's single-save file; the
        // screen sends it to the save procedure with the action, and a good save gives no error.
        private static string Save(string vClientCode, string vName)
        {
            string file = bllBase.getDownloadPath("", false) + DatabaseActions.SingleSave;
            List<ListContainer> sections = Compressor.AddCollection(Compressor.ExeByte(new ClientInformationSC { CLIENTCODE = vClientCode, LONGNAME = vName }));
            File.WriteAllBytes(file, Compressor.GetCompressedByteArray(Serialization.Server.Serialize(sections)));
            try
            {
                return new bllClientInformation(Given.User()).ClientMasterUpdate(DatabaseActions.SingleSave, DatabaseActions.SingleSave, false);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void EachClientGoesToTheSaveProcedure()
        {
            Given.Prepare();
            OracleStandIn.LoadOutput("ClientMasterUpdate", "ocresult", "00");

            Assert.Equal("", Save("C001", "ASHA RAO"));
            Assert.Equal("", Save("C002", "RAVI K"));
            Assert.Equal("", Save("", "NO CODE"));

            OracleRun[] saves = OracleStandIn.Runs.Where(r => r.CommandText == "ClientMasterUpdate").ToArray();
            Assert.Equal(3, saves.Length);
            Assert.Contains("<CLIENTCODE>C001</CLIENTCODE>", (string)saves[0]["ICXMLDATA"]);
            Assert.Contains("<LONGNAME>RAVI K</LONGNAME>", (string)saves[1]["ICXMLDATA"]);
            Assert.Contains("<CLIENTCODE />", (string)saves[2]["ICXMLDATA"]);
            Assert.Equal("SingleSave", saves[0]["ICUSERACTION"]);
            Assert.Equal("1001", saves[0]["ICFIRMNUMBER"]);
        }

        // The client's user-defined fields: the data layer reports a good save as "done", which
        // the screen accepts; a field left empty goes as "N".
        [Fact]
        public void UserDefinedFieldsAreSavedForTheClient()
        {
            Given.Prepare();

            string result = new bllClientInformation(Given.User()).UpdateCluserdefined("C001", new UserdefinedDetailsSC { Userdefine1 = "GOLD", clnote = "call first" });

            Assert.Equal("", result);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "INSUPR_CLUSERDEFINED");
            Assert.Equal("C001", save["CLTCODE"]);
            Assert.Equal("GOLD", save["USERDEFINE1"]);
            Assert.Equal("N", save["USERDEFINE2"]);
            Assert.Equal("call first", save["CLNOTE"]);
        }
    }
}
