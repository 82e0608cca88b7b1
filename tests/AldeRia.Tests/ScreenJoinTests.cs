using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Screens that reach their result through the data layer and session they are built with.</summary>
    [Collection("OracleStandIn")]
    public class ScreenJoinTests
    {
        [Fact]
        public void StockRegisterFiltersByTheSignedInUsersFirm()
        {
            Given.Prepare();
            modUser user = Given.User();
            user.BranchID = "0000";

            List<string> files;
            Exception empty = Assert.Throws<Exception>(() => new bllStockReg(user).StockRegisterData(1, 1, 1, "", "", "", "", "", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "", 1, "", out files));

            Assert.Equal("Records Returned = 0", empty.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("client_list_debit.firm_Number = ( :pFirm )"));
        }

        [Fact]
        public void CustodianDvpListReadsClientsThenScripsByTheirAngles()
        {
            Given.Prepare();
            OracleStandIn.Load("getClientlisttable", new DataTable());

            clsZipFile zip = new bllCustodianDVPTradeBreakup(Given.User()).getCustodialClientlisttable("C", "F", 1, 2);

            Assert.Empty(Given.Unpack<Scriplist>(zip, 1));
            Assert.Equal(new object[] { 1, 2 }, OracleStandIn.Runs.Where(r => r.CommandText == "getClientlisttable").Select(r => r["tnAngleselection"]).ToArray());
        }

        [Fact]
        public void MasterFileTransmissionListsTheTransmittedRows()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM NETTRF.IC_RDM_MONEYTRANSMIN", Given.Table(new[] { "IN_TRANSMITID", "IN_SERIALNO", "IN_APPLICANTNO", "IC_PANNO", "ID_BALDATE", "IC_REMARK" },
                new object[] { 7m, 1m, 11m, "ABCDE1234F", new DateTime(2026, 4, 1), " SENT " }));

            clsZipFile zip = new bllMasterFileTransmission(Given.User()).GetMasterFileTransmissionUpdate(new MasterFileTransmissionPara { icfirmnumber = "1001", icfinancialyear = "2026", icchecktransmission = "Y" });

            ModMasterFileTransaction row = Given.Unpack<ModMasterFileTransaction>(zip, 0).Single();
            Assert.Equal(7, row.SUBCODE);
            Assert.Equal("SENT", row.OPERATIONNAME);
            Assert.Equal(new DateTime(2026, 4, 1), row.STARTTIME);
        }
    }
}
