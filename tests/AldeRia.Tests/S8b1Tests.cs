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

        // The delivery position logs the Excel run under the client filter, reads both positions
        // with the screen's filters and keeps, when asked, only what is pending to deliver.
        [Fact]
        public void DeliveryPositionKeepsOnlyWhatIsPendingToDeliver()
        {
            Prepare();
            DataTable position = new DataTable();
            foreach (string column in new[] { "OOWNCODE", "CLIENTNAME", "I_ISIN", "SHORTSCRIP", "EXCHCODE", "CODE", "BOOKTYPE", "DIN", "ISINCODE", "CNDEL",
                "C_CLIENTCODE", "NPURCHQTY", "NPURCHVALUE", "NSALESQTY", "NSALESVALUE", "NNETQTY", "NNETVALUE", "NDELQTY", "NDELVALUE", "NPHYSICALRECQTY",
                "NNSDLRECQTY", "NCDSLRECQTY", "NRECTOTAL", "NPHYSICALGIVQTY", "NNSDLGIVQTY", "NCDSLGIVQTY", "NPAYTOTAL", "MOBILE", "CROCODE", "CRONAME",
                "CZOCODE", "CZONAME", "BRNAME", "BRCODE", "C_FAMILYNAME", "C_SUBFAMILYNAME", "C_DEALERNAME", "C_TEAMLEADERNAME", "C_INTRODUCERNAME",
                "C_RELATIONSHIPNAME", "C_NATIONALHEADCODE", "C_NATIONALHEADNAME", "C_REGIONALHEADCODE", "C_REGIONALHEADNAME", "C_REGIONALMANAGERCODE",
                "C_REGIONALMANAGERNAME", "C_AREAMANAGERCODE", "C_AREAMANAGERNAME", "C_BRANCHMANAGERCODE", "C_BRANCHMANAGERNAME", "C_CLUSTERHEADCODE",
                "C_CLUSTERHEADNAME", "C_TEAMMANAGERCODE", "C_TEAMMANAGERNAME" })
                position.Columns.Add(column, typeof(string));
            foreach (string[] line in new[] { new[] { "C1", "5" }, new[] { "C2", "-3" } })
            {
                DataRow row = position.NewRow();
                row["OOWNCODE"] = line[0];
                row["NDELQTY"] = line[1];
                position.Rows.Add(row);
            }
            OracleStandIn.Load("USP_DELIVERYPOSITION_R", position);

            string orderBy;
            clsZipFile zip = new bllDeliveryPosition(User()).DeliveryPosition("S1", "C1", "", "", "", "", "", "", "", "Excel", "", "", "", "", "", "", "", "",
                out orderBy, "Pending To Deliver");

            NotionalProfitLossDerEntity kept = Assert.Single(Unpack<NotionalProfitLossDerEntity>(zip, 1));
            Assert.Equal("C1", kept.OOWNCODE);
            Assert.Equal(5d, kept.NDELQTY);
            OracleRun receivable = OracleStandIn.Runs.Single(r => r.CommandText == "USP_DELIVERYPOSITION_R");
            Assert.Equal("S1", receivable["ICDEMATSETTLEMENTFILTER"]);
            Assert.Equal("Excel", receivable["ICOPTIONTYPE"]);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_DELIVERYPOSITION");
            OracleRun history = OracleStandIn.Runs.Single(r => r.CommandText.Contains("OPTIONHISTORY"));
            Assert.Contains(history.Parameters, p => Convert.ToString(p.Value) == "Period of Position as on : [C1]");
        }
    }
}
