/*
 * Checks that bllUserConfig.GetUserDetails, given a user id and a firm number, maps the columns of
 * the LD_USER_MASTER row it reads onto the returned user's fields.
 */
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The forgotten-password look-up of bllUserConfig over the user master.</summary>
    [Collection("OracleStandIn")]
    public class UserConfigTests
    {
        [Fact]
        public void ForgottenPasswordReadsTheUserFromTheUserMasterColumns()
        {
            Given.Prepare();
            // The rows are loaded against a fragment of the query's text rather than a procedure
            // name.
            OracleStandIn.Load("FROM lddata.LD_USER_MASTER", Given.Table(
                new[] { "USER_ID", "USER_NAME", "PASSWORD", "EMAIL_ID", "MOBILE_NO", "FASCIA" },
                new object[] { "U7", "Asha Rao", "pw7", "asha@example.com", "9800000007", "02104" }));

            var user = new bllUserConfig(Given.User()).GetUserDetails("U7", "02104");

            Assert.Equal("U7", user.cUserID);
            Assert.Equal("Asha Rao", user.cUserName);
            Assert.Equal("asha@example.com", user.cEmailID);
            Assert.Equal("9800000007", user.cMobileNo);
            // The firm number comes from the FASCIA column.
            Assert.Equal("02104", user.cFirmNumber);
        }
    }
}
