using System.IO;
using System.Linq;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The Odin margin upload screen's grid files, through BLLFTOdinMarginUpload.</summary>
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
    }
}
