/*
 * Tests the operator-rights code in the BLL and DAL layers against OracleStandIn. Each test loads
 * result rows under a piece of the SQL it expects, calls one screen or data method, and then
 * asserts on the returned value and on the text and bound parameters of the recorded commands. It
 * covers the RolesCheck button gate, broker lists limited by branch, mapping of operator-wise
 * security rows, profile read and merge, chat insert, and the approval and deletion paths of
 * bllGroupMenuRoleUser. The approval tests write their input as a zip in the download path but
 * pass the matching .txt name to the code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Operators' rights: the role check every screen runs, branch operator security, operator-wise security, profiles and the menu/role chat.</summary>
    [Collection("OracleStandIn")]
    public class RoleAndProfileTests
    {
        /// <summary>
        /// TradeAllow is a list of branch codes wrapped in commas. ",B01,B02," becomes the IN list
        /// ('B01','B02'), and "," on its own counts as no branches, as the two broker tests show.
        /// </summary>
        private static modUser UserWithTradeBranches(string tradeAllow)
        {
            return new modUser { FirmNumber = " 1001 ", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", TradeAllow = tradeAllow };
        }

        /// <summary>
        /// Builds the LIV_UMas rows that RolesCheck reads: user_new holds each role code the user
        /// has, and p is always "*".
        /// </summary>
        private static DataTable Roles(params string[] codes)
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("user_new");
            rows.Columns.Add("p");
            foreach (string code in codes) rows.Rows.Add(code, "*");
            return rows;
        }

        // Operator-wise security rows keep the client code untrimmed; a right the table has no
        // column for comes out as a single space, not as empty or null.
        [Fact]
        public void OperatorWiseSecurityFillsMissingRightsWithASpace()
        {
            // Only restrictionadd and restrictionview exist, so edit, delete and branch code fall
            // to the single-space rule.
            DataTable rows = Given.TextTable(new[] { "oowncode", "clientname", "restrictionadd", "restrictionview", "OperatorName" },
                new object[] { "C001 ", "Asha Traders", "Y", "N", "clerk" });

            List<getOperatorWiseSecurity> list = new bllOperatorWiseSecurity(Given.User()).getOperatorWiseSecurity(rows);

            getOperatorWiseSecurity row = Assert.Single(list);
            Assert.Equal("C001 ", row.cclientcode);
            Assert.Equal("Y", row.restrictadd);
            Assert.Equal(" ", row.restrictedit);
            Assert.Equal(" ", row.restrictdelete);
            Assert.Equal("N", row.restrictview);
            Assert.Equal(" ", row.branchcode);
            Assert.Equal("clerk", row.coperator);
        }

        [Fact]
        public void BrokerListOfAnOperatorWithTradeBranchesIsLimitedToThoseBranches()
        {
            // Clearing first leaves only this call's commands in Runs, so Single finds exactly one
            // clbrokmst query.
            OracleStandIn.Clear();

            new dalBranchOpSecurity(UserWithTradeBranches(",B01,B02,")).GetBrokMast("OP1");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("clbrokmst"));
            // The same branch list limits three places: the login limits, the broker permissions
            // and the group limit code.
            Assert.Contains("ccndycloginlmt.cbranchcode in ('B01','B02')", run.CommandText);
            Assert.Contains("brokpermission.cbranchcode in ('B01','B02')", run.CommandText);
            Assert.Contains("AND (clgrplmt.cgrouplimitcode in ('B01','B02')))", run.CommandText);
            // When the operator has branches, Master and Administrator are left out; without
            // branches, only they are listed (see the next test).
            Assert.Contains("cname not in ('Master','Administrator')", run.CommandText);
            // The operator code is bound as the tcoperator parameter, not written into the SQL
            // text.
            Assert.Equal("OP1", run["tcoperator"]);
        }

        [Fact]
        public void BrokerListOfAnOperatorWithoutTradeBranchesIsForMasterAndAdministratorOnly()
        {
            OracleStandIn.Clear();

            new dalBranchOpSecurity(UserWithTradeBranches(",")).GetBrokMast("OP1");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("clbrokmst"));
            // "," has no branch code, so no IN list is built at all.
            Assert.DoesNotContain("cbranchcode in (", run.CommandText);
            Assert.Contains("cname in ('Master','Administrator')", run.CommandText);
        }

        [Fact]
        public void RolesCheckClearsOnlyTheRolesTheUserHolds()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("from LIV_UMas", Roles("ADDCLI", "DELCLI"));

            // RolesCheck returns one entry for each requested role, in the same order: "" if the
            // user holds it, "/roleError" if not. Here ADDCLI and DELCLI are held and EDT'CLI is
            // not.
            string[] buttons = new dalLDClassLibrary(Given.User()).RolesCheck("ADDCLI", "EDT'CLI", "DELCLI");

            Assert.Equal(new[] { "", "/roleError", "" }, buttons);
            // Role codes are written into the SQL in quotes, with an inner single quote doubled
            // ('EDT''CLI'), and '*' comes first in the list.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("User_Code in ('*','ADDCLI','EDT''CLI','DELCLI')"));
        }

        [Fact]
        public void RolesCheckGivesEveryButtonToAUserWithTheAllRolesMark()
        {
            OracleStandIn.Clear();
            // A row with the code Y grants every requested role, whatever their names.
            OracleStandIn.Load("from LIV_UMas", Roles("Y"));

            Assert.Equal(new[] { "", "", "" }, new dalLDClassLibrary(Given.User()).RolesCheck("ADDCLI", "EDTCLI", "DELCLI"));
        }

        [Fact]
        public void RolesCheckRefusesEveryButtonWhenNoRoleMatches()
        {
            OracleStandIn.Clear();

            // Nothing is loaded, so no role matches and every button gets "/roleError".
            Assert.Equal(new[] { "/roleError", "/roleError", "/roleError" }, new dalLDClassLibrary(Given.User()).RolesCheck("ADDCLI", "EDTCLI", "DELCLI"));
        }

        [Fact]
        public void ProfileListReadsTheUsersZbRowsOfTheFirm()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("Pref_Name");
            rows.Columns.Add("Pref_Csvalue2");
            rows.Rows.Add("Ledger", "Checked");
            OracleStandIn.Clear();
            OracleStandIn.Load("From Profilesettings", rows);

            DataTable list = new dalOperaoterwiseProfileSetting(Given.User()).GetOperatorWiseProfileSetting();

            // The profile list returns the loaded rows unchanged as a DataTable.
            Assert.Equal("Ledger", list.Rows.Cast<DataRow>().Single()["Pref_Name"]);
            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("From Profilesettings"));
            // Convert.ToString is used so the check does not depend on the parameter's .NET type.
            // The firm and user come from Given.User.
            Assert.Equal("1001", Convert.ToString(query["FirmNo"]));
            Assert.Equal("clerk", Convert.ToString(query["UserCode"]));
        }

        [Fact]
        public void ProfileSaveMergesTheZbRowAndCommits()
        {
            OracleStandIn.Clear();
            // XpTheme is null on purpose, to check how a missing value is bound.
            ModOperatorWiseProfileSetting setting = new ModOperatorWiseProfileSetting { ClientCode = "C042", Exchange = "NSE", SetAsDefault = "1", XpTheme = null };

            string result = new dalOperaoterwiseProfileSetting(Given.User()).SaveOperatorWiseProfileSetting(setting);

            Assert.Equal("Save record successfully", result);
            OracleRun merge = OracleStandIn.Runs.Single(r => r.CommandText.Contains("MERGE INTO PROFILESETTINGS"));
            Assert.Equal("C042", Convert.ToString(merge["CLIENTCODE"]));
            Assert.Equal("clerk", Convert.ToString(merge["USERCODE"]));
            // A null property is bound as DBNull.Value; it is still bound, not left out.
            Assert.Equal(DBNull.Value, merge["XPTHEME"]);
            // The save issues its own COMMIT after the MERGE.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "COMMIT");
        }

        [Fact]
        public void ChatMessageIsInsertedUnderTheSenderAndCountsAsSaved()
        {
            OracleStandIn.Clear();

            // The message is given with spaces before and after.
            string status = new global::BLL.bllGroupMenuRoleUser(Given.User()).GetChatMessage("  market opens late  ");

            // "00" is the status that counts as saved.
            Assert.Equal("00", status);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("INSERT INTO HPS_CHAT_MESSAGES"));
            Assert.Equal("clerk", run["Sender"]);
            // The text is trimmed before insert, and the sender is the logged-in user name.
            Assert.Equal("market opens late", run["MessageText"]);
        }

        // For the master firm the approval list holds the users awaiting approval; when every user
        // is approved it comes back empty.
        [Fact]
        public void MasterFirmApprovalListIsEmptyWhenNoUserAwaitsApproval()
        {
            Given.Prepare();
            OracleStandIn.Load("from alderia.dbo.users", Given.TextTable(new[] { "CUSERID", "CAPPROVED" }, new object[] { "clerk", "A" }));
            modUser master = Given.User();
            // Setting FirmNumber to 999999 takes the master-firm path.
            master.FirmNumber = "999999";

            clsZipFile zip = new global::BLL.bllGroupMenuRoleUser(master).getUserAprrovDetails();

            // The result is a clsZipFile; entry 0 unpacks to the GroupUserDetailSC list, which is
            // empty here because the only user is marked A.
            Assert.Empty(Given.Unpack<GroupUserDetailSC>(zip, 0));
        }

        // Approving a pending user who has request history moves his menu role rows under the
        // firm code they were stored with.
        [Fact]
        public void UserApprovalKeepsTheMenuRolesFirmCode()
        {
            Given.Prepare();
            // U7 is pending: CAPPROVED is "0", and its own firm code is 1001.
            List<GroupUserDetailSC> users = new List<GroupUserDetailSC> { new GroupUserDetailSC { CUSERID = "U7", CUSERFIRMCODE = "1001", CAPPROVED = "0", CPSWDEXPIRED = "X", CUSERLOCK = "X" } };
            // The list is serialized, compressed and written as approve.zip in the download path,
            // while the call passes the name approve.txt.
            File.WriteAllBytes(global::BLL.bllBase.getDownloadPath("") + "approve.zip", global::BLL.Compressor.GetCompressedByteArray(Serialization.Server.Serialize(users)));
            // A count of 1 from THM gives U7 a request history.
            OracleStandIn.Load("SELECT COUNT(CREQID) FROM THM", Given.Table(new[] { "N" }, new object[] { 1 }));
            OracleStandIn.Load("SELECT COUNT(CUSERID) FROM FW_MENUROLES", Given.Table(new[] { "N" }, new object[] { 1 }));
            // The stored menu-role row has firm F01, which differs from the 1001 in the approval
            // list.
            OracleStandIn.Load("SELECT CUSERFIRMCODE FROM FW_MENUROLES", Given.TextTable(new[] { "CUSERFIRMCODE" }, new object[] { "F01" }));

            modUser clerk = Given.User();
            clerk.CompanyName = "Alderia Broking";

            string result = new global::BLL.bllGroupMenuRoleUser(clerk).UpdateUserApproval("approve.txt", "Modify Users");

            Assert.Equal("SUCCESS", result);
            // The new menu-role row takes menuFirmCode F01 from the stored row, not 1001 from the
            // user list.
            Assert.Equal("F01", OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO FW_MENUROLES"))["menuFirmCode"]);
        }

        // Approving a group flagged T links the users of that group to it, and to no other group.
        [Fact]
        public void GroupApprovalLinksTheGroupsUsersToThatGroup()
        {
            Given.Prepare();
            // Two user-group rows for asha: G1 with a null USER_GROUP and G2 with USER_GROUP 1.
            OracleStandIn.Load("END AS RESULT", Given.TextTable(new[] { "GROUP_ID", "USER_NAME", "RESULT", "USER_GROUP" },
                new object[] { "G1", "asha", "ABC", null }, new object[] { "G2", "asha", "PQR", "1" }));
            OracleStandIn.Load("SELECT USER_ID,group_id from user_master", Given.TextTable(new[] { "USER_ID", "GROUP_ID" }, new object[] { "7", "G1" }));

            // The first StringArr holds the group ids and the second holds the flag; T asks for
            // the group's users to be linked.
            List<StringArr> groups = new List<StringArr> { new StringArr { strArr = new List<string> { "G1" } }, new StringArr { strArr = new List<string> { "T" } } };
            // Here the archive is built directly with SharpZipLib, with one entry named after the
            // .txt file that is passed in.
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(global::BLL.bllBase.getDownloadPath("") + "groups.zip")))
            {
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("groups.txt"));
                byte[] body = Serialization.Server.Serialize(groups);
                zip.Write(body, 0, body.Length);
            }

            string result = new global::BLL.bllGroupMenuRoleUser(Given.User()).UpdateUserApproval("groups.txt", "GROUP PARAMETER SETUP");

            Assert.Equal("Completed", result);
            // The insert is array-bound: :UGroupID carries one value per row, and both are G1,
            // with no G2.
            Assert.Equal(new[] { "G1", "G1" }, (string[])OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO USER_GROUP"))[":UGroupID"]);
            // The approval ends with COMMIT as its last command.
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText);
        }

        // Deleting a user removes all his menu rights, however many rows he has.
        [Fact]
        public void UserDeletionRemovesEveryMenuRightsRow()
        {
            Given.Prepare();
            // A count of 3 rows means the user has several menu-rights rows to remove.
            OracleStandIn.Load("select count(*) from GroupMenurole", Given.Table(new[] { "N" }, new object[] { 3 }));

            // The arguments are positional; the "Delete" action decides the path, with U7 as the
            // user and 1001 as the firm.
            string result = new global::BLL.bllGroupMenuRoleUser(Given.User()).UserDetailsUpdate("U7", "Asha", "", "N", "", "G1", "N", "", "", "", "", "", "", "", "", "Delete", "1001", 0, "N", "");

            Assert.Equal("Successfully Updated of Data", result);
            // A single DELETE covers all of the user's rows, not one per row counted.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("DELETE FROM GroupMenurole"));
        }
    }
}
