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
    /// <summary>BLL screens brought in by s8b1 (exchange-wise setup parameters, derivative margins) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8b1Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        // The screens hand back a zip holding a list of containers, each one list of rows.
        private static List<T> Unpack<T>(clsZipFile zip, int container)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                List<ListContainer> containers = Compressor.DecompExecute<List<ListContainer>>(entry.ToArray());
                return Compressor.ProtoBufDeserial<List<T>>(containers[container].ListItem);
            }
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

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
            Prepare();
            DataTable setup = Columns(typeof(ColumnNames.ExcWiseSetupParam));
            DataRow row = setup.NewRow();
            row[ColumnNames.ExcWiseSetupParam.CEXCHANGECODE] = "NSE";
            row[ColumnNames.ExcWiseSetupParam.COPERATION] = "CM";
            row[ColumnNames.ExcWiseSetupParam.CSEBIREGISTRATIONNUMBER] = "INZ000123";
            row[ColumnNames.ExcWiseSetupParam.NSERVICETAX] = "18";
            setup.Rows.Add(row);
            OracleStandIn.Load("select * from exchangemaster", Exchanges());
            OracleStandIn.Load("exchwisesetupparam", setup);

            clsZipFile zip = new bllExcWiseSetupParam(User()).GetExcWiseSetupParam("", "");

            Assert.Equal(new[] { "NSE", "BSE" }, Unpack<getExchangemaster>(zip, 0).Select(e => e.CODE).ToArray());
            GetExcWiseSetupParam line = Assert.Single(Unpack<GetExcWiseSetupParam>(zip, 1));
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
            Prepare();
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
            clsZipFile zip = new bllDerivativeMVM(User()).GetbllDerivativeMVMLoad(null, true, "DERIVATIVE MVM", "NSE", out count, out roles);

            GetDerivativeMVM margin = Assert.Single(Unpack<GetDerivativeMVM>(zip, 0));
            Assert.Equal("INFY", margin.SecurityCode);
            Assert.Equal(12.5, margin.Margin);
            Assert.Equal(new DateTime(2026, 4, 6), margin.ApplicableDate);
            Assert.Equal(2, Unpack<getExchangemaster>(zip, 1).Count);
            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("CMBDATA.SECURITIES"));
            Assert.Contains("PARTNER_CODE ='1001'", query.CommandText);
            OracleRun history = OracleStandIn.Runs.Single(r => r.CommandText.Contains("OPTIONHISTORY"));
            Assert.Contains(history.Parameters, p => Convert.ToString(p.Value) == "Derivative MVM (NSE)");
        }
    }
}
