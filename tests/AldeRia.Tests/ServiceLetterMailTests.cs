using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The service's liquidation letter mail, through bllService1.</summary>
    [Collection("OracleStandIn")]
    public class ServiceLetterMailTests
    {
        // The letters' table and the liquidation list saved under the download folder are read,
        // the rows the screen's view picks are mailed client by client, and the job reports
        // that the mail went (the host's mail server, absent here, is only logged against).
        [Fact]
        public void LettersOfTheViewAreMailedAndTheJobReportsSuccess()
        {
            Given.Prepare();
            string folder = bllBase.getDownloadPath();
            DataTable letters = Given.TextTable(new[] { "strClientCode", "strClientEmailId", "strEmailIDsToSendEmailInLoop", "strApprovedChannel", "strConnectedEmail", "CHANNEL" },
                new object[] { "C001", "c001@example.com", "c001@example.com", "", "", "EMAIL" },
                new object[] { "C002", "c002@example.com", "c002@example.com", "", "", "POST" });
            letters.TableName = "LETTERS";
            DataSet letterSet = new DataSet();
            letterSet.Tables.Add(letters);
            letterSet.WriteXml(Path.Combine(folder, "letters.xml"), XmlWriteMode.WriteSchema);
            File.WriteAllBytes(folder + "liquidation.bin", Serialization.Client.Serialize(new List<Liquidation> { new Liquidation() }));

            string result = string.Empty;
            string answer = new bllService1(Given.User()).SendLiquidationLetterMail("letters.xml:L:1:CHANNEL = 'EMAIL':x:Liquidation:Your letter:liquidation.bin:x:desk@example.com", ref result);

            Assert.Equal("Successfully mail sent", answer);
            Assert.Equal(answer, result);
        }

        // The version the service reports is its business layer's own.
        [Fact]
        public void VersionIsTheBusinessLayersOwn()
        {
            Given.Prepare();
            string lcOut;
            Assert.Equal(typeof(bllService1).Assembly.GetName().Version.ToString(), new bllService1(Given.User()).GetVersion(out lcOut));
        }
    }
}
