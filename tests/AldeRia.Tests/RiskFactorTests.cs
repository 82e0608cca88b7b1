/*
 * Checks that bllRelRiskFact.tblOssettle turns the rows OracleStandIn holds under tblEquitybasedDV
 * into tblOssettle items. Party_Code becomes CCLIENTCODE, Qty becomes NQUANTITY and Payin_Amt
 * becomes NFINAMT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The risk-factor screen's pending settlements, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class RiskFactorTests
    {
        // Two clients' pending settlements are listed with their quantities and amounts; with
        // nothing pending, the screen gives none.
        [Fact]
        public void PendingSettlementsAreListedAndNoneGivenWhenNothingPending()
        {
            Given.Prepare();
            // Every value is given as text, so the screen must turn "-5" into a quantity of -5 and
            // "25000" into an amount of 25000 itself.
            string[] columns = { "Party_Code", "Scrip_Cd", "ScripName", "Qty", "Marketype", "Book_Type", "Sett_No", "Scrip_Group", "Payin_Amt" };
            OracleStandIn.Load("tblEquitybasedDV", Given.TextTable(columns,
                new object[] { "C01", "RELIANCE", "Reliance Industries", "10", "NSE", "N", "2026240", "A", "25000" },
                new object[] { "C02", "INFY", "Infosys", "-5", "NSE", "N", "2026240", "A", "-7500" }));
            bllRelRiskFact screen = new bllRelRiskFact();

            List<tblOssettle> pending = screen.tblOssettle();

            Assert.Equal(new[] { "C01", "C02" }, pending.Select(p => p.CCLIENTCODE));
            Assert.Equal(-5, pending[1].NQUANTITY);
            Assert.Equal(25000, pending[0].NFINAMT);
            // The command text is exactly the name tblEquitybasedDV, not a SELECT statement built
            // around it.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "tblEquitybasedDV");
            OracleStandIn.Clear();
            // With no rows loaded the screen returns null, not an empty list, so callers must
            // check for null.
            Assert.Null(screen.tblOssettle());
        }
    }
}
