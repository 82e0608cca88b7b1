using System;
using System.Linq;
using System.Text;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Jobs of the login's DAL chain (password change, licence activity record), run as BLL runs them.</summary>
    [Collection("OracleStandIn")]
    public class S4loginTests
    {
        private static modUser User()
        {
            return new modUser { UserName = "CLERK", Password = "pw", FirmNumber = "00001", FinancialYear = "2024-2025", DataString = "ALDERIA" };
        }

        // An expired password's change: the new password comes base64-encoded, is stored decoded
        // for that user, and the user's database account is then unlocked.
        [Fact]
        public void ExpiredPasswordIsStoredDecodedAndTheAccountUnlocked()
        {
            OracleStandIn.Clear();
            string request = Convert.ToBase64String(Encoding.UTF8.GetBytes("N3wPass")) + "^$00001^$CLERK";

            string result = new dalGroupMenuRoleUser(User(), "dd/MM/yyyy").UpdatePasswordExpired(request, "A", "A");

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

            string error = new dalNSEBooktypetransfer(User()).AddLicenseAct("", activity);

            Assert.Equal("", error);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("UPDATE LDBROKERSETUP"));
            Assert.Equal(activity, (byte[])run["file"]);
        }
    }
}
