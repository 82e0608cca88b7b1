using System;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The saved screen settings the login hands the front end (bllBenToClient.getDefaultSetting).</summary>
    [Collection("OracleStandIn")]
    public class S4login2Tests
    {
        private static modUser User()
        {
            return new modUser { UserName = "CLERK", Password = "pw", FirmNumber = "00001", FinancialYear = "2024-2025", DataString = "ALDERIA" };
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

            byte[] result = new bllBenToClient(User()).getDefaultSetting(InterfaceNames.GLMarDefSet, new DateTime(2024, 3, 11));

            GlMarDefSet setting = (GlMarDefSet)Serialization.Server.Deserialize(result);
            Assert.Equal("20240311|20240311|", setting.DateSetting);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("Type='CLERK' and Sub_Sub_Type='GLMarDefSet'"));
        }

        // A user with no saved row for the option gets nothing back.
        [Fact]
        public void NoSavedRowGivesNull()
        {
            OracleStandIn.Clear();

            Assert.Null(new bllBenToClient(User()).getDefaultSetting(InterfaceNames.GLMarDefSet, new DateTime(2024, 3, 11)));
        }
    }
}
