/*
 * Checks how the cheque dishonour screen builds its exchange margin debit list from the
 * ExchangeSpandebit query. A ledger setting row with a zero consolidation flag is loaded first. A
 * single exchange whose operation is OPERATION_1 then decides which margin column feeds NNSEFMAR.
 */
using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The exchange margin debit list of the cheque dishonour screen.</summary>
    [Collection("OracleStandIn")]
    public class MarginDebitTests
    {
        // The margin figure is taken from the column the operation names; the span margin figure
        // from NSPANMARGIN and the penalty from PNYMASPAN.
        [Fact]
        public void MarginDebitRowsTakeTheOperationsMarginColumn()
        {
            Prepare();
            modUser user = User();
            // The branch ID is set on the user before the business class is built from it.
            user.BranchID = "BRHO";
            OracleStandIn.Load("From LEDGERUPDATESETINGS", Table(new[] { "LCONSOLIDATEEXSEGPRESCRIPTION" }, new object[] { 0 }));
            OracleStandIn.Load("ExchangeSpandebit", Table(
                new[] { "DT", "CCLIENTCODE", "CCLIENTNAME", "CFAMILY", "CBRANCHCODE", "CSUBFAMILY", "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE",
                        "CREALATIONSHIPCODE", "NCLRANK", "CMORE5", "CCONTI", "PNYMASPAN", "CEMAILID", "MAR_COLUMN_1", "MAR_COLUMN_2", "NSPANMARGIN" },
                new object[] { new DateTime(2026, 5, 4), "C1", "Asha", "F1", "B1", "S1", "D1", "T1", "I1", "R1", 1, "N", "N", 250, "a@x.in", 700, 900, 1500.5 }));
            // OPERATION_1 names MAR_COLUMN_1, so 700 is expected rather than the 900 in
            // MAR_COLUMN_2.
            var exchanges = new List<getExchangemaster> { new getExchangemaster { EXCHANGE = "NSE", OPERATION = "OPERATION_1", CSEGMENTPERMITTED = "" } };

            clsZipFile zip = new bllChequeDishonour(user).GetManualSpanJVDet(exchanges, new DateTime(2026, 5, 1), new DateTime(2026, 5, 4), "Span",
                "S1", "", "", "", "", "", "", 0);

            // The list is the zip's first table. NTOTALMARGIN takes the 1500.5 from NSPANMARGIN
            // and NPENALTY takes the 250 from PNYMASPAN.
            ManualSpanPnenatyJV row = Unpack<ManualSpanPnenatyJV>(zip, 0)[0];
            Assert.Equal(700, row.NNSEFMAR);
            Assert.Equal(1500.5, row.NTOTALMARGIN);
            Assert.Equal(250, row.NPENALTY);
        }
    }
}
