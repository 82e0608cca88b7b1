using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The reference master screen's list, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ReferenceMasterTests
    {
        // The list numbers the references in the order they come, masks each unique id for the
        // firm that masks them (first two and last four digits kept) and hands the fixed look-ups
        // after it.
        [Fact]
        public void ListNumbersTheReferencesMasksTheirIdsAndAddsTheLookUps()
        {
            Given.Prepare();
            modUser user = Given.User();
            user.FirmNumber = "5221";
            OracleStandIn.Load("type_code = 'REFERENCE'", Given.Table(new[] { "CCODE", "CNAME", "CUNIQUEID", "CAGEPROOF" },
                new object[] { "R1", "Asha", "123456789012", "" },
                new object[] { "R2", "Ravi", "", "" }));

            int count;
            string[] roles;
            clsZipFile zip = new bllReferenceMaster(user).GetReferenceMaster(null, true, "R1", out count, out roles);

            var references = Given.Unpack<getReferenceMaster>(zip, 0);
            Assert.Equal(new[] { 1, 2 }, references.Select(r => r.NROWNUMBER));
            Assert.Equal("12******9012", references[0].CMASKEDUNIQUEID);
            Assert.Equal("***********", references[1].CMASKEDUNIQUEID);
            Assert.Equal(new[] { "M", "F" }, Given.Unpack<modGender>(zip, 1).Select(g => g.Code));
        }
    }
}
