using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cheque return audit, the audit journal and the brokerage sharing screens over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Bll4aTests
    {
        private static modUser User(string firm = "1001")
        {
            return new modUser { FirmNumber = firm, FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        // The screens hand back a zip holding a list of containers, each one list of rows.
        private static List<T> Unpack<T>(clsZipFile zip, int container = 0)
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

        // Asked for one client's cheque-return changes, the screen reads the firm's audit view for
        // that client only (quotes doubled) and returns the old and new values of each change.
        [Fact]
        public void ChequeReturnAuditReadsTheClientsChanges()
        {
            Prepare();
            DataTable rows = new DataTable();
            rows.Columns.Add("CCLIENTCODE", typeof(string));
            rows.Columns.Add("CCHEQUENO", typeof(string));
            rows.Columns.Add("COLDREASON", typeof(string));
            rows.Columns.Add("CNEWREASON", typeof(string));
            rows.Columns.Add("NVOUCHERAMOUNT", typeof(double));
            rows.Rows.Add("O'NEIL", "004512", "FUNDS INSUFFICIENT", "SIGNATURE DIFFERS", 2500.75d);
            OracleStandIn.Load("from VIEW_CHQRET_AUDIT_DETAILS", rows);

            clsZipFile zip = new bllChqRetAuditDetails(User()).getChqRetAuditDetails(new modChqRetDetailsparam { SelecnStatus = 2, ClCode = "O'NEIL" });

            modChqRetAuditDetails change = Assert.Single(Unpack<modChqRetAuditDetails>(zip));
            Assert.Equal("004512", change.CCHEQUENO);
            Assert.Equal("FUNDS INSUFFICIENT", change.COLDREASON);
            Assert.Equal("SIGNATURE DIFFERS", change.CNEWREASON);
            Assert.Equal(2500.75d, change.NVOUCHERAMOUNT);
            OracleRun query = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("VIEW_CHQRET_AUDIT_DETAILS"));
            Assert.Contains("where CFIRMNO = 1001", query.CommandText);
            Assert.Contains("AND CCLIENTCODE = 'O''NEIL'", query.CommandText);
        }

        // A cheque number search that finds nothing is reported as an error, not as an empty list.
        [Fact]
        public void ChequeReturnAuditWithNoRowsIsAnError()
        {
            Prepare();

            Exception error = Assert.ThrowsAny<Exception>(() => new bllChqRetAuditDetails(User()).getChqRetAuditDetails(new modChqRetDetailsparam { SelecnStatus = 3, ChqNo = "778899" }));

            Assert.Equal("Audit Details Not Found.", error.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("AND CCHEQUENO = '778899'"));
        }

        // The audit journal's added entries come back typed: amounts as decimals, dates as dates,
        // a missing user as "" and a missing amount as 0.
        [Fact]
        public void AuditJournalListsTheAddedEntries()
        {
            Prepare();
            DataTable rows = new DataTable();
            rows.Columns.Add("Entryno", typeof(int));
            foreach (string column in new[] { "Voucher", "AccountCode", "AccountTitle", "AddedBy", "ModifiedBy", "EntryDescription", "VoucherDescription" })
                rows.Columns.Add(column, typeof(string));
            rows.Columns.Add("Debit", typeof(decimal));
            rows.Columns.Add("Credit", typeof(decimal));
            foreach (string column in new[] { "EntryDate", "AddedOn", "ModifiedOn" })
                rows.Columns.Add(column, typeof(DateTime));
            rows.Rows.Add(7, "JV0007", "C1001", "RAVI TRADERS", DBNull.Value, "", "BILL", "JOURNAL", 1500.50m, DBNull.Value, new DateTime(2026, 4, 2), new DateTime(2026, 4, 2, 10, 30, 0), DBNull.Value);
            OracleStandIn.Load("getAuditJournal", rows);

            clsZipFile zip = new bllAuditAcGeneralDtls(User()).getAuditJournal(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, " ", 0, "", "", 0, 0, "Add");

            AuditJourAddSC entry = Assert.Single(Unpack<AuditJourAddSC>(zip));
            Assert.Equal(7, entry.Entryno);
            Assert.Equal("C1001", entry.AccountCode);
            Assert.Equal(1500.50m, entry.Debit);
            Assert.Equal(0m, entry.Credit);
            Assert.Equal(new DateTime(2026, 4, 2), entry.EntryDate);
            Assert.Equal("", entry.AddedBy);
            OracleRun call = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("getAuditJournal"));
            Assert.Equal("Add", Convert.ToString(call["tcOperation"]));
        }

        // The brokerage sharing screen checks its buttons against role 1831, the interest sharing
        // screen against role 3071, then lists the sharing schemes.
        [Theory]
        [InlineData("VIEW", "'1831'")]
        [InlineData("VIEW|INTEREST", "'3071'")]
        public void BrokerageSharingChecksTheScreensRole(string optionType, string role)
        {
            Prepare();
            DataTable schemes = new DataTable();
            foreach (string column in new[] { "BROKCODE", "BROKNAME", "CHARGESINTERVAL", "BROKSCHEMETYPE" })
                schemes.Columns.Add(column, typeof(string));
            schemes.Columns.Add("NROWNUMBER", typeof(int));
            schemes.Rows.Add("BS01", "BRANCH SHARE", "M", "F", 1);
            OracleStandIn.Load("FROM MISBMASTER", schemes);
            DataTable allowed = new DataTable();
            allowed.Columns.Add("MAXBROKALLOWED", typeof(double));
            allowed.Rows.Add(0.5d);
            OracleStandIn.Load("from lookupd where luh_type ='COREG'", allowed);
            int count;
            string[] buttons;

            clsZipFile zip = new bllBrokerageSharing(User("10010")).GetBrokerageSharingView(null, true, out count, false, "", optionType, out buttons);

            Assert.NotNull(zip);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("EXEC Ld_Checkviewallbuttons(" + role + ",'Client','frmClientMaster'"));
        }

        // The category master screen, asked for its categories by option name, lists the firm's
        // categories in the first slot and leaves the approved persons' slot empty.
        [Fact]
        public void CategoryMasterListsTheFirmsCategories()
        {
            Prepare();
            DataTable rows = new DataTable();
            foreach (string column in new[] { "CCATEGORYCODE", "CSUBCATEGORYCODE", "CSCHEME", "CCATEGORYDESCRIPTION" })
                rows.Columns.Add(column, typeof(string));
            rows.Rows.Add("RET", "R1", "GOLD", "RETAIL CLIENTS");
            OracleStandIn.Load("FROM TBL_CATEGORYMASTER", rows);
            string[] buttons;

            clsZipFile zip = new bllCategoryMaster(User()).getCategoryDetails(EnumMaster.CategoryMasterType.ExCategory.ToString(), out buttons);

            CategoryMasterSC category = Assert.Single(Unpack<CategoryMasterSC>(zip));
            Assert.Equal("RET", category.CCATEGORYCODE);
            Assert.Equal("RETAIL CLIENTS", category.CCATEGORYDESCRIPTION);
            Assert.Empty(Unpack<ModApprovedpersonSC>(zip, 1));
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("WHERE TBL_CATEGORYMASTER.CFIRMNUMBER ='1001'"));
        }
    }
}
