using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The login: the user and company details, the password change, the licence activity, the saved screen settings and the machine settings.</summary>
    [Collection("OracleStandIn")]
    public class LoginTests
    {
        private static modUser Administrator()
        {
            return new modUser { UserName = "ADMIN", Password = "ADMIN", FirmNumber = "00001", FinancialYear = "2024-2025", CompanyName = "ALDERIA SECURITIES" };
        }

        private static DataTable LoginRows(params string[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "CFIRMNUMBER", "CFIRMCODE", "NSINGLELOGIN", "CLOGINCOMPUTER", "CLOGINCOMPUTERIP", "NWEBUSER", "CLICKEY", "NBRANCHUSER", "NFAMILYUSER" })
                table.Columns.Add(column);
            foreach (string[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static modUser LoginClerk()
        {
            return new modUser { UserName = "CLERK", Password = "pw", FirmNumber = "00001", FinancialYear = "2024-2025", DataString = "ALDERIA" };
        }

        private static DataTable AmountTable(Type numbers, string[] texts, string[] amounts)
        {
            DataTable table = new DataTable();
            foreach (string c in texts) table.Columns.Add(c, typeof(string));
            foreach (string c in amounts) table.Columns.Add(c, numbers);
            return table;
        }

        // The login (the company details the front end asks for once the user is known): the
        // user's row is read from the firm's user master, and a user found there goes through the
        // licence mapping, which refuses a firm it doesn't list, so the login is refused.
        [Fact]
        public void LoginReadsTheUserAndIsRefusedByTheLicenceMapping()
        {
            Directory.CreateDirectory(global::BLL.bllBase.getDownloadPath(""));
            Directory.CreateDirectory(AldeRia.Branch.bllBase.getDownloadPath());
            string[] user = { "00001", "AL", "N", "", "", "N", "KEY-1", "N", "N" };
            DataTable server = new DataTable();
            server.Columns.Add("SERVER_DATE");
            server.Columns.Add("DBNAME");
            server.Rows.Add("20240401", "ALDERIA");
            OracleStandIn.Clear();
            // The eight result sets of the company-details query, in its order.
            OracleStandIn.Load("SELECT * FROM LD_AC_USERM WHERE", LoginRows(), LoginRows(user), LoginRows(), LoginRows(user),
                LoginRows(), LoginRows(), LoginRows(), server);
            // The firm add-on read again on its own, and the user's branch map (option BOB).
            OracleStandIn.Load("amaid_code AS FIRM_NAME", LoginRows());
            DataTable count = new DataTable();
            count.Columns.Add("COUNT");
            count.Rows.Add("0");
            DataTable branches = new DataTable();
            branches.Columns.Add("PARVALUE");
            branches.Rows.Add("HO");
            OracleStandIn.Load("OPTION_NAME = 'BOB'", count, branches);

            bllUserConfig login = new bllUserConfig(Administrator());
            Exception refused = Assert.Throws<Exception>(() => login.GetCompanyMastertDetails());

            Assert.Contains("0xS3082", refused.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("FROM LD_AC_USERM WHERE  AMUID_CODE = '00001' AND Upper(AMUID_UID) = 'ADMIN'"));
        }

        // A saved date list is rebuilt against the transaction date: the first slot is the
        // transaction date, a slot at no distance from the first stays on it; the user's row is
        // looked up by user and option.
        [Fact]
        public void SavedDatesAreRebuiltAgainstTheTransactionDate()
        {
            OracleStandIn.Clear();
            DataTable saved = new DataTable();
            saved.Columns.Add("Value_data", typeof(byte[]));
            saved.Rows.Add(Serialization.Server.Serialize(new GlMarDefSet { DateSetting = "20240105|20240105" }));
            OracleStandIn.Load("Select Value_data from UserSetting", saved);

            byte[] result = new bllBenToClient(LoginClerk()).getDefaultSetting(InterfaceNames.GLMarDefSet, new DateTime(2024, 3, 11));

            GlMarDefSet setting = (GlMarDefSet)Serialization.Server.Deserialize(result);
            Assert.Equal("20240311|20240311|", setting.DateSetting);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("Type='CLERK' and Sub_Sub_Type='GLMarDefSet'"));
        }

        // A user with no saved row for the option gets nothing back.
        [Fact]
        public void NoSavedRowGivesNull()
        {
            OracleStandIn.Clear();

            Assert.Null(new bllBenToClient(LoginClerk()).getDefaultSetting(InterfaceNames.GLMarDefSet, new DateTime(2024, 3, 11)));
        }

        // An expired password's change: the new password comes base64-encoded, is stored decoded
        // for that user, and the user's database account is then unlocked.
        [Fact]
        public void ExpiredPasswordIsStoredDecodedAndTheAccountUnlocked()
        {
            OracleStandIn.Clear();
            string request = Convert.ToBase64String(Encoding.UTF8.GetBytes("N3wPass")) + "^$00001^$CLERK";

            string result = new dalGroupMenuRoleUser(LoginClerk(), "dd/MM/yyyy").UpdatePasswordExpired(request, "A", "A");

            Assert.Equal("Ok", result);
            OracleRun update = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("UPDATE USERSEC"));
            Assert.Equal("N3wPass", update["CCONFIRMPWD"]);
            Assert.Equal("CLERK", update["CUSERID"]);
            OracleRun unlock = OracleStandIn.Runs.Single(r => r.CommandText.Contains("ACCOUNT UNLOCK"));
            Assert.Equal("CLERK", unlock["CUSERID"]);
        }

        // The licence activity record the login writes: the bytes given are stored in the broker
        // setup's signature blob (the class opens the customer database named in the config).
        [Fact]
        public void LicenceActivityIsStoredInTheBrokerSetupBlob()
        {
            OracleStandIn.Clear();
            byte[] activity = { 1, 2, 3 };

            string error = new dalNSEBooktypetransfer(LoginClerk()).AddLicenseAct("", activity);

            Assert.Equal("", error);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("UPDATE LDBROKERSETUP"));
            Assert.Equal(activity, (byte[])run["file"]);
        }

        // The machine settings screen reads the operator's IEMACHINFO row, the operator given as
        // a parameter, and hands the sizes and versions back as numbers.
        [Fact]
        public void MachineSettingsReadTheOperatorsRowWithNumbers()
        {
            Given.Prepare();
            string[] texts = { "CFIRMNUMBER", "COPERATOR", "CCOMPUTERNAME", "CDNSSERVERIPADDRESS", "CMACADDRESS", "CFLOPPYDRIVENO",
                "CNETWORKCARDDESCRIPTION", "CBIOSVERSION", "CBIOSVENDOR", "DBIOSDATE", "CIPADDRESS", "CMOTHERBOARDMANUFACTURER",
                "CMAINBOARDNAME", "CMAINBOARDVERSION", "CMAINBOARDSERIALNO" };
            string[] amounts = { "NPROCESSORSPEED", "NLARGEDISKSPACE", "NMEMORYSIZE", "NOSTYPE", "NOSVERSION", "NOSBUILD", "NDRIVECAPACITY",
                "NLOGICALDRIVECAPACITY", "NCDROMPRESENT" };
            DataTable rows = AmountTable(typeof(decimal), texts, amounts);
            DataRow row = rows.NewRow();
            foreach (string c in texts) row[c] = "";
            foreach (string c in amounts) row[c] = 0m;
            row["COPERATOR"] = "DESK7"; row["CCOMPUTERNAME"] = "BRANCH-PC-07";
            row["NPROCESSORSPEED"] = 2400m; row["NMEMORYSIZE"] = 8192m; row["NOSVERSION"] = 10.5m;
            rows.Rows.Add(row);
            OracleStandIn.Load("FROM IEMACHINFO", rows);

            Machconfigure settings = Assert.Single(Given.Unpack<Machconfigure>(new bllBranchOpSecurity(Given.User()).GetMachconfigure("DESK7")));

            Assert.Equal("BRANCH-PC-07", settings.CCOMPUTERNAME);
            Assert.Equal(2400, settings.NPROCESSORSPEED);
            Assert.Equal(8192, settings.NMEMORYSIZE);
            Assert.Equal(10.5d, settings.NOSVERSION);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("FROM IEMACHINFO"));
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcoperator" && (string)p.Value == "DESK7");
        }
    }
}
