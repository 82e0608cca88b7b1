/*
 * Checks the state-wise stamp duty screen both ways. BLLStateWiseStamp.getStateWiseStamp reads an
 * exchange's StateStampduty rows into StateWiseStampSC lines, and SetStateWiseStamp sends a
 * state's rates to PR_STATE_WISE_STAMP. The read test builds its table from the names held in
 * StateWiseStampSC.Fields, so every field the screen reads has a column.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The state-wise stamp duty screen.</summary>
    [Collection("OracleStandIn")]
    public class StateWiseStampTests
    {
        // The exchange's stamp duty rates come back one a state, the amounts as the text the
        // save hands back to the data layer.
        [Fact]
        public void StampDutyOfAnExchangeIsListedStateByState()
        {
            Given.Prepare();
            // Each public field of Fields holds a column name, and reflection reads their static
            // values, so the table follows the class when fields are added.
            string[] columns = typeof(StateWiseStampSC.Fields).GetFields().Select(f => (string)f.GetValue(null)).ToArray();
            DataTable rates = new DataTable();
            foreach (string column in columns)
                rates.Columns.Add(column, column.StartsWith("c") || column.StartsWith("C") ? typeof(string) : typeof(double));
            DataRow row = rates.NewRow();
            foreach (string column in columns)
                row[column] = rates.Columns[column].DataType == typeof(string) ? (object)"" : 0d;
            // The state code keeps its trailing space and the name is padded on both sides; the
            // asserts expect the code back as given and the name trimmed.
            row[StateWiseStampSC.Fields.Cstate] = "MH ";
            row[StateWiseStampSC.Fields.cStateName] = " MAHARASHTRA ";
            row[StateWiseStampSC.Fields.nJobstampcharges] = 0.003;
            row[StateWiseStampSC.Fields.ingstapplicable] = 1d;
            rates.Rows.Add(row);
            OracleStandIn.Load("StateStampduty", rates);

            clsZipFile zip = new BLLStateWiseStamp(Given.User()).getStateWiseStamp("NSE", "");

            StateWiseStampSC state = Assert.Single(Given.Unpack<StateWiseStampSC>(zip, 0));
            Assert.Equal("MH ", state.Cstate);
            Assert.Equal("MAHARASHTRA", state.cStateName);
            // The doubles 0.003 and 1 come back as the texts 0.003 and 1.
            Assert.Equal("0.003", state.nJobstampcharges);
            Assert.Equal("1", state.ingstapplicable);
            Assert.Equal("NSE", OracleStandIn.Runs.Single(r => r.CommandText == "StateStampduty")["tcExchCode"]);
        }

        // Saving a state sends each of its four bond rates to the stamp procedure.
        [Fact]
        public void SavingAStateSendsEachOfItsBondRates()
        {
            Given.Prepare();
            StateWiseStampSC state = new StateWiseStampSC { Cstate = "MH", cStateName = "MAHARASHTRA", nBondJobstampcharges = "0.1",
                nBondJobstampocharges = "0.2", nBondDeliverystampcharges = "0.3", nBondDeliverystampocharges = "0.4" };

            new BLLStateWiseStamp(Given.User()).SetStateWiseStamp(new List<StateWiseStampSC> { state }, "NSE", "");

            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PR_STATE_WISE_STAMP");
            // Each rate text must be the value of some parameter; the parameters' names are not
            // checked.
            foreach (string rate in new[] { "0.1", "0.2", "0.3", "0.4" })
                Assert.Contains(save.Parameters, p => rate.Equals(p.Value));
        }
    }
}
