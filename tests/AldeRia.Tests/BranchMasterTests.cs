/*
 * Tests the data layer and business layer of the branch, regional and zonal masters against
 * OracleStandIn, which records each command run. Saves are checked through the stored procedure
 * chosen, the parameters it was sent and the reply text. The list is checked through the SQL text
 * it builds. Each test clears OracleStandIn first, so Single and DoesNotContain see only its own
 * runs.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The branch, regional and zonal masters' lists and saves over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BranchMasterTests
    {
        /// <summary>
        /// The branch code carries spaces on both sides, so the save test can show that it reaches
        /// the procedure untrimmed.
        /// </summary>
        private static BranchMasterParam Branch()
        {
            return new BranchMasterParam { icfirmnumber = "1001", icfinancialyear = "2026", icbranchcode = " B01 ", icbranchname = "MAIN", innoofcopies = 2 };
        }

        /// <summary>
        /// Only the zone varies between the regional tests; the region code and the action stay
        /// fixed.
        /// </summary>
        private static RegionalMasterParam Region(string zone)
        {
            return new RegionalMasterParam { icfirmnumber = "1001", infinancialyear = "2026", icregioncode = "R01", icregionname = "WEST", iczocode = zone, icuseraction = "A" };
        }

        /// <summary>
        /// Update goes to SP_ABRANCHMASTERUPDATE as a stored procedure and the call answers YES.
        /// The branch code keeps its spaces, and the copy count 2 arrives as a value equal to 2.0.
        /// </summary>
        [Fact]
        public void BranchMasterUpdateSavesThroughItsProcedureAndAnswersYes()
        {
            OracleStandIn.Clear();

            string result = new dalBranchMaster(Given.User()).GetBranchMasterUpdate(Branch(), "Update");

            Assert.Equal("YES", result);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "SP_ABRANCHMASTERUPDATE");
            Assert.Equal(CommandType.StoredProcedure, save.CommandType);
            Assert.Equal(" B01 ", save["@ICBRANCHCODE"]);
            Assert.Equal("MAIN", save["@ICBRANCHNAME"]);
            Assert.Equal(2d, Convert.ToDouble(save["@INNOOFCOPIES"]));
        }

        /// <summary>
        /// View is none of the three save actions, so no procedure runs and the reply is something
        /// other than YES.
        /// </summary>
        [Fact]
        public void BranchMasterActionOtherThanInsertUpdateDeleteSavesNothingAndReturnsTheFailure()
        {
            OracleStandIn.Clear();

            string result = new dalBranchMaster(Given.User()).GetBranchMasterUpdate(Branch(), "View");

            Assert.NotEqual("YES", result);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "SP_ABRANCHMASTERUPDATE");
        }

        /// <summary>
        /// With a null filter the list reads isbrmast for the session's firm, 1001, inline in the
        /// SQL. It pages with FETCH NEXT 200 ROWS ONLY, so at most the first 200 branches come
        /// back.
        /// </summary>
        [Fact]
        public void BranchMasterListReadsTheFirstPageOfTheFirmsBranches()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("icbranchcode");
            rows.Rows.Add("B01");
            OracleStandIn.Load("from isbrmast ob", rows);

            int count;
            DataSet list = new dalBranchMaster(Given.User()).GetBranchMasterView(null, false, out count, false, "");

            Assert.Equal("B01", list.Tables[0].Rows[0]["icbranchcode"]);
            OracleRun query = OracleStandIn.Runs.Last(r => r.CommandText.Contains("from isbrmast ob"));
            Assert.Contains("ob.ibfirmnumber='1001'", query.CommandText);
            Assert.Contains("FETCH NEXT 200 ROWS ONLY", query.CommandText);
        }

        /// <summary>
        /// A zone of only spaces is sent to spregionmaster as the word none rather than as blanks,
        /// and the call returns the text 1.
        /// </summary>
        [Fact]
        public void RegionalMasterSavesThroughSpregionmasterAndSendsABlankZoneAsNone()
        {
            OracleStandIn.Clear();

            string result = new dalRegionalMaster(Given.User()).ExProcRegionalMast(Region("  "), "A");

            Assert.Equal("1", result);
            OracleRun save = OracleStandIn.Runs.Last(r => r.CommandText == "spregionmaster");
            Assert.Equal(CommandType.StoredProcedure, save.CommandType);
            Assert.Equal("none", save["@czone"]);
            Assert.Equal("R01", save["@cRegioncode"]);
            Assert.Equal("A", save["@cUserAction"]);
        }

        /// <summary>
        /// Delete bypasses spregionmaster entirely and sends three parameters to
        /// spRegionmasterDelete, the region code among them.
        /// </summary>
        [Fact]
        public void RegionalMasterDeleteSendsOnlyTheRegionKeyToItsOwnProcedure()
        {
            OracleStandIn.Clear();

            string result = new dalRegionalMaster(Given.User()).ExProcRegionalMast(Region("Z1"), "D");

            Assert.Equal("1", result);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "spregionmaster");
            OracleRun delete = OracleStandIn.Runs.Single(r => r.CommandText == "spRegionmasterDelete");
            Assert.Equal("R01", delete["@cRegioncode"]);
            Assert.Equal(3, delete.Parameters.Count);
        }

        /// <summary>
        /// Both actions answer with an empty string when they succeed. Add sends the name and the
        /// user action to the record procedure, and delete sends only the zonal code to the delete
        /// procedure.
        /// </summary>
        [Fact]
        public void ZonalSaveAddsThroughOneProcedureAndDeletesByKeyAndSucceedsForItsScreen()
        {
            OracleStandIn.Clear();
            ZonalParam zone = new ZonalParam { iczonalcode = "Z1", icfirmnumber = "1001", icfinancialyear = "2026", iczonalname = "West", icuseraction = "A" };

            Assert.Equal("", new global::BLL.bllZonalMaster(Given.User()).GetZoneDetails(zone, Commandaction.Add));
            Assert.Equal("", new global::BLL.bllZonalMaster(Given.User()).GetZoneDetails(zone, Commandaction.Delete));

            OracleRun add = OracleStandIn.Runs.Single(r => r.CommandText == "USP_IUD_ZONALMASTER_RECORD");
            Assert.Equal("West", add["ICZONALNAME"]);
            Assert.Equal("A", add["ICUSERACTION"]);
            OracleRun delete = OracleStandIn.Runs.Single(r => r.CommandText == "USP_DELETE_ZONALMASTER_RECORD");
            Assert.Equal("Z1", delete["ICZONALCODE"]);
        }
    }
}
