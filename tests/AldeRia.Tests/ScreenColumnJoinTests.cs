using System;
using System.Collections.Generic;
using BLL;
using BLL.Mailing;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>Screens that read the columns their data layer's query selects: the mailer's firm list and the inter-depository screen's client codes.</summary>
    [Collection("OracleStandIn")]
    public class ScreenColumnJoinTests
    {
        // The mailer lists the firms of the user's year by the firm master's name and number.
        [Fact]
        public void MailerListsTheFirmsByNameAndNumber()
        {
            Prepare();
            OracleStandIn.Load("FROM FIRMMASTER", Table(new[] { "FIRMNUMBER", "FINANCIALYEAR", "FIRMNAME" }, new object[] { "1001", "2026", "ALDERIA SECURITIES" }));

            byte[] list = new MailSending(User()).GetFirmDetails("clerk", "pw", "ALDERIA");

            FirmDetails firm = Assert.Single((List<FirmDetails>)Serialization.Server.Deserialize(list));
            Assert.Equal(new[] { "ALDERIA SECURITIES", "1001" }, new[] { firm.FirmName, firm.FirmNumber });
        }

        // The normal inter-depository list hands back, third, the exchange's client accounts.
        [Fact]
        public void NormalDepositoryListsTheExchangesClientAccounts()
        {
            Prepare();
            OracleStandIn.Load("FROM client2 cl2, client1 cm1", Table(new[] { "npsaccno" }, new object[] { "1203320000012345" }));
            DateTime day = new DateTime(2026, 3, 31);

            clsZipFile zip = new bllNormalInterDepository(User()).GetNormalDepository(0, "slips.xml", "12033200", "CDSL", 4, "NSE", day,
                1, 0, 0, "", "", 0, 0, "", 0, "NORMAL");

            GetInterSettlementTransfer account = Assert.Single(Unpack<GetInterSettlementTransfer>(zip, 2));
            Assert.Equal("1203320000012345", account.NSDLClientID);
        }
    }
}
