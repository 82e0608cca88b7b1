using System;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The audit reports (bllAuditBranchMaster): each old value beside its new one, with a changed flag.</summary>
    [Collection("OracleStandIn")]
    public class AuditReportTests
    {
        [Fact]
        public void BranchRequestAuditFlagsTheChangedClientName()
        {
            Given.Prepare();
            string[] columns = ("CReqFormNo,CClientCode,ccheckoutstatus,CNewCheck,CCheckOutEmp,CNewCheckEmp,cmachineip,CNewCheckMac,CSignStatus,CNewSignStatus,CSignCehckEmp," +
                "CNewSignCheckEmp,CSignCehckMac,CNewSignCheckMac,CClientName,CNewclientName,CAccountType,CNewAccountType,CImageCeckEmp,CNewImageCheckEmp,CImageCehckMac," +
                "CNewImageCheckMac,CRealisationStautus,CNewRealisationStatus,CVoucherName,CNewVoucherName,CRejectReasonName,CNewRejectReasonName,CBookTypeName," +
                "CNewBookTypeName,COperatorName,CNewOperatorName,CAccountTypeName,CNewAccountTypeName,CSettlementName,CNewSettlementName,CInstActionName," +
                "CNewInstActionName,CSpeacialIndName,CNewSpcialIndName,CIndicatorFundRecdON,CNewIndicatorFundRecdOn,CFundRecdDate,CNewFundsRecdDate,CStatusName," +
                "CNewStatusName,CSendMode,CNewSendMode,CReqSendModePath,CNewRequestSendModePath,CSignImage,CnewSignImage,CBankBranch,CNewBankBranch,CMasterBankName," +
                "CNewMasterBankName,CBankName,CNewBankName,CBenfaryAc,CNewBankBenfaryAc,CAlterCCNo,CNewAlterCCNo,CNPAccno,CNewNPAccNo,CShowPRn,CNewShowPrn,NoOfCopies," +
                "NNEWNOOFCOPIES,CCITY,CNEWCITY,NPINCODE,NNEWPINCODE,CState,CNEWSTATE,CCOUNTRY,CNEWCOUNTRY,CMODULE,CINTERNALACTION,DMODDATE,CLASTMODIFIEDBY,CMACHINEIP").Split(',');
            Func<string, bool> date = c => c.Contains("Recd") || c == "DMODDATE";
            Func<string, bool> number = c => c.StartsWith("N");
            DataTable audit = new DataTable();
            foreach (string column in columns)
                audit.Columns.Add(column, date(column) ? typeof(DateTime) : number(column) ? typeof(double) : typeof(string));
            audit.Rows.Add(columns.Select(c => date(c) ? (object)new DateTime(2026, 4, 1) : number(c) ? (object)0d : "").ToArray());
            audit.Rows[0]["CClientCode"] = "C1";
            audit.Rows[0]["CClientName"] = "Rao";
            audit.Rows[0]["CNewclientName"] = "Rao & Sons";
            OracleStandIn.Load("AuditBranch", audit);

            getAuditBranchMaster line = Given.Unpack<getAuditBranchMaster>(
                new bllAuditBranchMaster(Given.User()).getAuditBranchMaster(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "", 1)).Single();

            Assert.Equal("C1", line.Str2);
            Assert.Equal("Rao", line.Str15);
            Assert.Equal("Rao & Sons", line.Str16);
            Assert.Equal(1, line.ConverterValue7);
            Assert.Equal(0, line.ConverterValue8);
        }
    }
}
