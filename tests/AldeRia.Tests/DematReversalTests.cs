/*
 * Tests bllContractRegister.Dematreversal. It builds a result table shaped like ModDematRevrseSC,
 * with two columns under the names the procedure returns, and checks the mapped holding and the
 * internal code the procedure was called with.
 */
using System;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The contract register's demat reversal list.</summary>
    [Collection("OracleStandIn")]
    public class DematReversalTests
    {
        // The reversal lists the internal code's holdings, the market rate read from the NSE rate,
        // for the internal code and dates the screen gives.
        [Fact]
        public void ReversalListsTheHoldingWithItsNseRate()
        {
            Given.Prepare();
            DataTable rows = new DataTable();
            foreach (var property in typeof(ModDematRevrseSC).GetProperties())
                rows.Columns.Add(property.Name == "Ncal_MktRate" ? "Nnseltp" : property.Name == "Niesettlementrecamt" ? "Niesettlementamt" : property.Name,
                    Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            DataRow row = rows.NewRow();
            // Only four cells are filled; every other cell stays DBNull.
            row["Cinternalcode"] = "INT1"; row["Cisin"] = "INE001A01036"; row["Nbuyargqty"] = 100.0; row["Nnseltp"] = 2500.0;
            rows.Rows.Add(row);
            OracleStandIn.Load("Dematreversal", rows);

            // The empty first two arguments and the three distinct dates keep the call to the
            // internal code filter.
            ModDematRevrseSC holding = Given.Unpack<ModDematRevrseSC>(new bllContractRegister(Given.User()).Dematreversal("", "", "INT1", new DateTime(2026, 4, 1),
                new DateTime(2026, 4, 2), new DateTime(2026, 4, 3)), 0).Single();

            Assert.Equal("INE001A01036", holding.Cisin);
            Assert.Equal(100.0, holding.Nbuyargqty);
            Assert.Equal(2500.0, holding.Ncal_MktRate);
            // A DBNull date column maps to a null date on the model rather than to a default date.
            Assert.Null(holding.Dsettle_Tr_Date);
            // The procedure is recorded under its bare name, and the internal code is bound as
            // tcInternalcode.
            Assert.Equal("INT1", OracleStandIn.Runs.Single(r => r.CommandText == "Dematreversal")["tcInternalcode"]);
        }
    }
}
