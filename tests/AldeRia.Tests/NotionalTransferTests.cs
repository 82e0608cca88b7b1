using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The notional transfer of the normal inter-depository screen, over its data layer and the demat library's procedure.</summary>
    [Collection("OracleStandIn")]
    public class NotionalTransferTests
    {
        // The screen lists the transfer rows the conversion answers: the scrip code as it comes
        // (untrimmed) and the slip prefix from ICPREFIX.
        [Fact]
        public void NotionalTransferListsTheConversionsRows()
        {
            Prepare();
            OracleStandIn.Load("Notionalpooltopoolconversion",
                Table(new[] { "CCLIENTCODE" }, new object[] { "C001" }),
                Table(new[] { "CISINCODE", "CCDSCRIP", "CSCRIPNAME", "NQUANTITY", "ICPREFIX" },
                    new object[] { "INE002A01018", "RELIANCE ", "RELIANCE IND", 150.0, "NT" }));
            DateTime day = new DateTime(2026, 3, 31);
            string fileToImport;

            clsZipFile zip = new bllNormalInterDepository(User()).getNotionalTransfer("NSE", "N", 101, "rcbdl.txt", day, "N", "CDSL", "NSE",
                out fileToImport, 0, "", "", day, "TXT", 0);

            NotionalTransferSC row = Assert.Single(Unpack<NotionalTransferSC>(zip, 0));
            Assert.Equal("INE002A01018", row.CISINCODE);
            Assert.Equal("RELIANCE ", row.CSCRIPCODE);
            Assert.Equal(150.0, row.NQUANTITY);
            Assert.Equal("NT", row.CPREFIX);
        }
    }
}
