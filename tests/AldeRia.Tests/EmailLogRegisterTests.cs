using System;
using System.Data;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The mail register's print, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class EmailLogRegisterTests
    {
        // Printed without a file name, the register goes to its default file, each branch under
        // its own heading with the mailing date above its rows.
        [Fact]
        public void PrintWithoutAFileNameWritesTheRegisterByBranchToItsDefaultFile()
        {
            Given.Prepare();
            string[] columns = { "CEMAIL", "CEMAILBCC", "CEMAILCC", "cAreamanagercode", "cAreamanagername", "cBranchmanagercode", "cBranchmanagername", "cBranchname", "cBrcode",
                "cCategory", "cClientcode", "cClientname", "cClusterheadcode", "cClusterheadname", "cDealercode", "cDealername", "cFamily", "cFamilyname", "cFilename",
                "cIntroducercode", "cIntroducername", "cNationalheadcode", "cNationalheadname", "cRegionalheadcode", "cRegionalheadname", "cRegionalmanagercode",
                "cRegionalmanagername", "cRegionname", "cRelationshipcode", "cRelationshipname", "cReportcode", "cReportname", "cSender", "cSubFamily", "cSubFamilyname",
                "cSubcode", "cTeamleader", "cTeamleadername", "cTeammanagercode", "cTeammanagername", "cTermcode", "cZonalcode", "cZonalname", "dMailerdate", "dTransactiondate" };
            DataTable register = Given.Table(columns);
            foreach (string branch in new[] { "BR2", "BR1" })
            {
                DataRow row = register.NewRow();
                foreach (string column in columns) row[column] = "";
                row["cBrcode"] = branch;
                row["cClientcode"] = "C-" + branch;
                row["dMailerdate"] = "2026-12-01";
                register.Rows.Add(row);
            }
            OracleStandIn.Load("getEmailregister", register);

            string outputType;
            new bllEmailLogReg(Given.User()).dosEmailLogReg(new modSMSDetailReportparam
            {
                FromDate = new DateTime(2026, 12, 1), ToDate = new DateTime(2026, 12, 1), OptOption = 1, cFileName = "",
                nEntireClient = "1", nEntireBranch = "1", nEntireregion = "1", nEntirezone = "1"
            }, out outputType);

            string printed = File.ReadAllText(bllBase.getDownloadPath("") + "ZipEmailUnSendResport.pdf");
            int first = printed.IndexOf("Reports For The Entity:-BR1");
            Assert.True(first >= 0 && first < printed.IndexOf("Reports For The Entity:-BR2"));
            Assert.Contains("Transaction Date:-2026-12-01", printed);
        }

        // Each printed row starts with its serial number, under the heading's first column, and
        // the client code follows it.
        [Fact]
        public void PrintedRowsStartWithTheirSerialNumber()
        {
            Given.Prepare();
            string[] columns = { "CEMAIL", "CEMAILBCC", "CEMAILCC", "cAreamanagercode", "cAreamanagername", "cBranchmanagercode", "cBranchmanagername", "cBranchname", "cBrcode",
                "cCategory", "cClientcode", "cClientname", "cClusterheadcode", "cClusterheadname", "cDealercode", "cDealername", "cFamily", "cFamilyname", "cFilename",
                "cIntroducercode", "cIntroducername", "cNationalheadcode", "cNationalheadname", "cRegionalheadcode", "cRegionalheadname", "cRegionalmanagercode",
                "cRegionalmanagername", "cRegionname", "cRelationshipcode", "cRelationshipname", "cReportcode", "cReportname", "cSender", "cSubFamily", "cSubFamilyname",
                "cSubcode", "cTeamleader", "cTeamleadername", "cTeammanagercode", "cTeammanagername", "cTermcode", "cZonalcode", "cZonalname", "dMailerdate", "dTransactiondate" };
            DataTable register = Given.Table(columns);
            DataRow row = register.NewRow();
            foreach (string column in columns) row[column] = "";
            row["cBrcode"] = "BR1";
            row["cClientcode"] = "C-BR1";
            row["dMailerdate"] = "2026-12-01";
            register.Rows.Add(row);
            OracleStandIn.Load("getEmailregister", register);

            string outputType;
            new bllEmailLogReg(Given.User()).dosEmailLogReg(new modSMSDetailReportparam
            {
                FromDate = new DateTime(2026, 12, 1), ToDate = new DateTime(2026, 12, 1), OptOption = 1, cFileName = "",
                nEntireClient = "1", nEntireBranch = "1", nEntireregion = "1", nEntirezone = "1"
            }, out outputType);

            string printed = File.ReadAllText(bllBase.getDownloadPath("") + "ZipEmailUnSendResport.pdf");
            Assert.Contains("SRNO.  CODE", printed);
            Assert.Matches(@"(?m)^\d+ +C-BR1", printed);
        }
    }
}
