using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The exchange-wise setup parameters and derivative margins.</summary>
    [Collection("OracleStandIn")]
    public class ExchangeSetupTests
    {
        // A table with one column for each name constant of the given class, all text.
        private static DataTable Columns(Type names)
        {
            DataTable table = new DataTable();
            foreach (FieldInfo field in names.GetFields(BindingFlags.Public | BindingFlags.Static))
                table.Columns.Add((string)field.GetValue(null), typeof(string));
            return table;
        }

        private static DataTable Exchanges()
        {
            DataTable exchanges = new DataTable();
            exchanges.Columns.Add("CODE", typeof(string));
            exchanges.Columns.Add("OPERATION", typeof(string));
            exchanges.Rows.Add("NSE", "CM");
            exchanges.Rows.Add("BSE", "CM");
            return exchanges;
        }

        // With no exchange chosen, the setup screen opens on the first exchange of the list and
        // reads that exchange's parameters for the user's firm and year.
        [Fact]
        public void ExchangeSetupOpensOnTheFirstExchangeAndReadsItsParameters()
        {
            Given.Prepare();
            DataTable setup = Columns(typeof(ColumnNames.ExcWiseSetupParam));
            DataRow row = setup.NewRow();
            row[ColumnNames.ExcWiseSetupParam.CEXCHANGECODE] = "NSE";
            row[ColumnNames.ExcWiseSetupParam.COPERATION] = "CM";
            row[ColumnNames.ExcWiseSetupParam.CSEBIREGISTRATIONNUMBER] = "INZ000123";
            row[ColumnNames.ExcWiseSetupParam.NSERVICETAX] = "18";
            setup.Rows.Add(row);
            OracleStandIn.Load("select * from exchangemaster", Exchanges());
            OracleStandIn.Load("exchwisesetupparam", setup);

            clsZipFile zip = new bllExcWiseSetupParam(Given.User()).GetExcWiseSetupParam("", "");

            Assert.Equal(new[] { "NSE", "BSE" }, Given.Unpack<getExchangemaster>(zip, 0).Select(e => e.CODE).ToArray());
            GetExcWiseSetupParam line = Assert.Single(Given.Unpack<GetExcWiseSetupParam>(zip, 1));
            Assert.Equal("INZ000123", line.CSebiRegistrationNumber);
            Assert.Equal(18d, line.NServiceTax);
            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("exchwisesetupparam"));
            Assert.Equal("NSE", query["VCEXCHANGECODE"]);
            Assert.Equal("CM", query["VCOPERATION"]);
            Assert.Equal("1001", query["VCFIRMNUMBER"]);
            Assert.Equal("2026", query["VCFINANCIALYEAR"]);
        }

        // The derivative margin screen logs its view in the option history, reads the firm's
        // margins and sends them with the exchange list.
        [Fact]
        public void DerivativeMarginsAreListedWithTheExchangesAndTheViewIsLogged()
        {
            Given.Prepare();
            DataTable margins = Columns(typeof(getDerivativeMVM.ColumnNames));
            DataRow row = margins.NewRow();
            row[getDerivativeMVM.ColumnNames.Exchange] = "NSE";
            row[getDerivativeMVM.ColumnNames.SecurityCode] = "INFY";
            row[getDerivativeMVM.ColumnNames.SecurityName] = "INFOSYS";
            row[getDerivativeMVM.ColumnNames.ApplicableDate] = "2026-04-06";
            row[getDerivativeMVM.ColumnNames.Margin] = "12.5";
            row[getDerivativeMVM.ColumnNames.NROWNUMBER] = "1";
            margins.Rows.Add(row);
            OracleStandIn.Load("CMBDATA.SECURITIES", margins);
            OracleStandIn.Load("select * from exchangemaster", Exchanges());

            int count;
            string[] roles;
            clsZipFile zip = new bllDerivativeMVM(Given.User()).GetbllDerivativeMVMLoad(null, true, "DERIVATIVE MVM", "NSE", out count, out roles);

            GetDerivativeMVM margin = Assert.Single(Given.Unpack<GetDerivativeMVM>(zip, 0));
            Assert.Equal("INFY", margin.SecurityCode);
            Assert.Equal(12.5, margin.Margin);
            Assert.Equal(new DateTime(2026, 4, 6), margin.ApplicableDate);
            Assert.Equal(2, Given.Unpack<getExchangemaster>(zip, 1).Count);
            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("CMBDATA.SECURITIES"));
            Assert.Contains("PARTNER_CODE ='1001'", query.CommandText);
            OracleRun history = OracleStandIn.Runs.Single(r => r.CommandText.Contains("OPTIONHISTORY"));
            Assert.Contains(history.Parameters, p => Convert.ToString(p.Value) == "Derivative MVM (NSE)");
        }
    }
}
