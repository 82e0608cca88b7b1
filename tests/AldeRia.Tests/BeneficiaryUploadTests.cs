using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary upload screen's client check and save, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryUploadTests
    {
        // The client codes found for the code checked come back with their names; two uploaded
        // holdings are handed to the beneficiary-to-client insert for their exchange and DP; an
        // upload named outside the download folder is refused.
        [Fact]
        public void ClientIsCheckedAndUploadedHoldingsSaved()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM client_master WHERE FIRM_NO", Given.TextTable(new[] { "cClientcode", "cClientname" }, new object[] { "C01", "Asha" }, new object[] { "C01A", "Asha (joint)" }));
            OracleStandIn.Load("bentocliinsert", Given.TextTable(new[] { "RESULT" }, new object[] { "00:Saved" }));
            List<Benlistcont> upload = new List<Benlistcont> { new Benlistcont { _Listben = new List<Beneficiaryupload> {
                new Beneficiaryupload { cClientcode = "C01", cIsincode = "INE002A01018", nQuantity = 10 },
                new Beneficiaryupload { cClientcode = "C01A", cIsincode = "INE009A01021", nQuantity = 5 } } } };
            File.WriteAllBytes(bllBase.getDownloadPath("") + "BENUPLOAD", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(upload)));
            List<BenExchlist> exchanges = new List<BenExchlist> { new BenExchlist { Code = "NSE", Booktypecode = "NC", CBENDPID = "IN300001", CBENDPCODE = "00012345", nProductcode = 1 } };
            bllBeneficiaryupload screen = new bllBeneficiaryupload(Given.User());

            List<Beneficiaryupload> clients = Given.Unpack<Beneficiaryupload>(screen.CheckClientcode("C01"));
            string saved = screen.Executebentoclinsert("BENUPLOAD", exchanges);

            Assert.Equal(new[] { "C01", "C01A" }, clients.Select(c => c.cClientcode));
            Assert.Equal("Asha (joint)", clients[1].cClientname);
            Assert.Equal("00:Saved", saved);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "bentocliinsert");
            Assert.Equal("IN300001", Convert.ToString(insert["tcBenID"]));
            Assert.Throws<ArgumentException>(() => screen.Executebentoclinsert("../BENUPLOAD", exchanges));
        }
    }
}
