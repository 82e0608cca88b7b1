using System.IO;
using System.Linq;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The Odin margin upload: the screen's grid files, through BLLFTOdinMarginUpload, and the direct deposit export.</summary>
    [Collection("OracleStandIn")]
    public class OdinMarginGridTests
    {
        // Each asked-for export is read from the download folder under its name without the
        // host's domain name (the host's setting), and handed back under the name asked for.
        [Fact]
        public void ExportsAreReadWithoutTheHostDomainNameAndKeepTheirNames()
        {
            Given.Prepare();
            global::BLL.ConfigurationManager.AppSettings["HostDomainName"] = "desk01.";
            File.WriteAllBytes(bllBase.getDownloadPath() + "odinmargin.zip", new byte[] { 80, 75, 5, 6 });

            clsZipFile grid = new BLLFTOdinMarginUpload(Given.User()).getOdinGridData(new[] { "desk01.odinmargin" }).Single();

            Assert.Equal("desk01.odinmargin", grid.ZipName);
            Assert.Equal(new byte[] { 80, 75, 5, 6 }, grid.ZipStream);
        }

        // The BOLTON direct deposit export keeps its client and amount lines in the direct
        // deposit file, and writes its PMEOMNI lines to a second file of their own.
        [Fact]
        public void BoltonDepositKeepsItsDirectDepositFileBesideThePmeomniFile()
        {
            Given.Prepare();
            modUser user = Given.User();
            string folder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "boltondeposit");
            Directory.CreateDirectory(folder);
            System.Data.DataTable margin = Given.Table(new[] { "customerid", "cl_code", "amount", "payout_amount", "grp_exg_indicator" }, new object[] { "C001", "C001", 100.0, 50.0, 0 });
            margin.TableName = "margin";
            string marginFile = Path.Combine(folder, "margin.xml");
            margin.WriteXml(marginFile, System.Data.XmlWriteMode.WriteSchema);
            Oracle.ManagedDataAccess.Client.OracleStandIn.Load("From tab4", Given.Table(new[] { "cnt" }, new object[] { 0 }));
            Oracle.ManagedDataAccess.Client.OracleStandIn.Load("ft_t_otoc", Given.Table(new[] { "customerid" }, new object[] { "C001" }));
            Oracle.ManagedDataAccess.Client.OracleStandIn.Load("From ftctl", Given.Table(new[] { "filetype", "fileoutput", "filecount" }));
            Ldcommon.ldclasslibrary session = new Ldcommon.ldclasslibrary();
            DAL.DBConnection.Initconnection(user, session);

            new DAL.DALFtOdinMarginUpload().Odindirectdeposit("'1001'", folder, out System.Data.DataTable files, session, marginFile, "deposit.txt", "BOLTON", new System.DateTime(2026, 12, 11), 1);

            Assert.Equal("", session.gcErrormessage);
            Assert.Equal(new[] { "C001,100" }, File.ReadAllLines(Path.Combine(folder, "deposit.txt")));
            Assert.Equal(new[] { "PMEOMNI,C001,150" }, File.ReadAllLines(Path.Combine(folder, "PMEOMNI_deposit.txt")));
        }

        // The ITMS margin files end each client's line with the transaction date.
        [Fact]
        public void ItmsFilesEndEachLineWithTheTransactionDate()
        {
            Given.Prepare();
            string folder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "itmsfiles");
            Directory.CreateDirectory(folder);
            string[] names = { "direct", "multi", "ageing", "gdirect", "gmulti", "gageing" };
            StreamWriter[] files = names.Select(n => new StreamWriter(Path.Combine(folder, n + ".txt"))).ToArray();
            System.Data.DataTable rows = Given.Table(new[] { "acctcode", "debit", "credit", "withouthaircut", "avghigh3to7", "yesterdayclosecall", "valuegreaterthan200", "tenthousandmargin", "hundredmargin", "agedays", "ecmfinalprice" },
                new object[] { "C001", 17, 16, 1, 12.5, 0, 0.0, 0.0, 40.0, 5, 9.5 });
            Ldcommon.ldclasslibrary session = new Ldcommon.ldclasslibrary();

            new DAL.DALFtOdinMarginUpload().Itmsfilewrite(session, rows, files[0], files[1], files[2], files[3], files[4], files[5], 30, 0, new System.DateTime(2026, 12, 11));

            Assert.Equal("ok", session.gcErrormessage);
            Assert.Equal(new[] { "C001,12.5,12.5,11-Dec-2026" }, File.ReadAllLines(Path.Combine(folder, "direct.txt")));
            Assert.Equal(new[] { "C001,40,11-Dec-2026" }, File.ReadAllLines(Path.Combine(folder, "multi.txt")));
        }
    }
}
