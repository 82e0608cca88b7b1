/*
 * Fetches first-holder detail rows for one client code through the data layer, turns each row into
 * a FirstHolder model and passes the resulting list to Compressor.Execute. The clsZipFile that
 * call returns goes back to the caller. The user object given at construction is the one handed to
 * the data-layer call. getfirstholder is the public entry point, and ToFirstHolderList does the
 * row-to-model mapping.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
namespace BLL
{
    /// <summary>
    /// Business-layer wrapper that keeps the current user for the data-layer calls it makes; the
    /// disposal behaviour comes from BllDisposable.
    /// </summary>
    public class bllfirstholder : BllDisposable
    {
        /// <summary>
        /// Set once in the constructor and read only when getfirstholder creates the dalKRADetails
        /// instance.
        /// </summary>
        private Model.modUser currUserObj;
        public bllfirstholder(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj
        {get => currUserObj; set => currUserObj = value;}

        /// <summary>
        /// Maps a DataTable to FirstHolder objects, one per row and in row order, so a table with 3
        /// rows gives a list of 3 items. A null table skips the query and leaves the result at null
        /// rather than an empty list, while a table with zero rows gives an empty list.
        /// </summary>
        private System.Collections.Generic.List<Model.FirstHolder> ToFirstHolderList(System.Data.DataTable dtFirstHolder)
        {
            System.Collections.Generic.List<Model.FirstHolder> a = default(System.Collections.Generic.List<Model.FirstHolder>);
            try
            {
                if (dtFirstHolder != null)
                {
                    // Each column name is fetched from Reports.StringTable.Get by a numeric id, so
                    // the table must hold every one of those columns or the DataRow indexer throws
                    // for the missing name. Each cell value passes through bllBase.String with the
                    // same true argument before it is assigned.
                    a = (from row in dtFirstHolder.Rows.Cast<System.Data.DataRow>()
                         select new Model.FirstHolder()
                         {
                             cpostcode = bllBase.String(row[Reports.StringTable.Get(1245312)], true),
                             centitycode = bllBase.String(row[Reports.StringTable.Get(1042407)], true),
                             cappno = bllBase.String(row[Reports.StringTable.Get(1042453)], true),
                             cappnodt = bllBase.String(row[Reports.StringTable.Get(1042513)], true),
                             cidproof = bllBase.String(row[Reports.StringTable.Get(1043846)], true),
                             cpanenclose = bllBase.String(row[Reports.StringTable.Get(1042571)], true),
                             cispanexempt = bllBase.String(row[Reports.StringTable.Get(1042604)], true),
                             cexemptcat = bllBase.String(row[Reports.StringTable.Get(1042658)], true),
                             coccupation = bllBase.String(row[Reports.StringTable.Get(1042860)], true),
                             coccupationdet = bllBase.String(row[Reports.StringTable.Get(1059064)], true),
                             cnationality = bllBase.String(row[Reports.StringTable.Get(1040788)], true),
                             cothers = bllBase.String(row[Reports.StringTable.Get(1042796)], true),
                             cadharno = bllBase.String(row[Reports.StringTable.Get(1245329)], true),
                             centityregno = bllBase.String(row[Reports.StringTable.Get(1238316)], true),
                             ccorraddproof = bllBase.String(row[Reports.StringTable.Get(1043010)], true),
                             ccorraddproofdt = bllBase.String(row[Reports.StringTable.Get(1043205)], true),
                             ccorrRefid = bllBase.String(row[Reports.StringTable.Get(1043057)], true),
                             ccorrcountry = bllBase.String(row[Reports.StringTable.Get(1245360)], true),
                             ccorrstate = bllBase.String(row[Reports.StringTable.Get(1245391)], true),
                             cperaddproof = bllBase.String(row[Reports.StringTable.Get(1043137)], true),
                             cperaddproofdt = bllBase.String(row[Reports.StringTable.Get(1043164)], true),
                             cperRefid = bllBase.String(row[Reports.StringTable.Get(1043094)], true),
                             cpercountry = bllBase.String(row[Reports.StringTable.Get(1245412)], true),
                             cperstate = bllBase.String(row[Reports.StringTable.Get(1245441)], true),
                             cresistatus = bllBase.String(row[Reports.StringTable.Get(1042829)], true),
                             cnriresistate = bllBase.String(row[Reports.StringTable.Get(1043451)], true),
                             cannualincome = bllBase.String(row[Reports.StringTable.Get(1245468)], true),
                             cmaritalstatus = bllBase.String(row[Reports.StringTable.Get(1245483)], true),
                             cnetworth = bllBase.String(row[Reports.StringTable.Get(1053860)], true),
                             cnetworthdt = bllBase.String(row[Reports.StringTable.Get(1245520)], true),
                             cpoliticalconn = bllBase.String(row[Reports.StringTable.Get(1043784)], true),
                             cdocsubmitted = bllBase.String(row[Reports.StringTable.Get(1043320)], true),
                             ccompanystatus = bllBase.String(row[Reports.StringTable.Get(1043705)], true),
                             ccompanydt = bllBase.String(row[Reports.StringTable.Get(1245547)], true),
                             cfirstholderother = bllBase.String(row[Reports.StringTable.Get(1245582)], true),
                             cincorplace = bllBase.String(row[Reports.StringTable.Get(1042926)], true),
                             cincorothdet = bllBase.String(row[Reports.StringTable.Get(1042969)], true),
                             cinperverify = bllBase.String(row[Reports.StringTable.Get(1245611)], true),
                             cipvdt = bllBase.String(row[Reports.StringTable.Get(1041055)], true),
                             cnameofper = bllBase.String(row[Reports.StringTable.Get(1245634)], true),
                             cnameofdesig = bllBase.String(row[Reports.StringTable.Get(1245677)], true),
                             cnameoforg = bllBase.String(row[Reports.StringTable.Get(1245720)], true)
                         }).ToList<Model.FirstHolder>();
                }
            }
            finally
            {
            }
            // Still null here when the input table was null, so callers can receive null as well
            // as an empty list.
            return a;
        }
        /// <summary>
        /// Loads the holder data for tcClientCode, maps it, and returns the compressed result from
        /// Compressor.Execute.
        /// </summary>
        public Model.clsZipFile getfirstholder(string tcClientCode)
        {
            System.Data.DataTable a = new System.Data.DataTable();
            // The client code and the stored user go to the data layer unchanged, and whatever
            // table comes back, null included, is passed straight to the mapping step.
            a = new DAL.dalKRADetails(this.CurrUserObj).FirstHolderDetail(tcClientCode);
            // The mapped list, which may be null when the data layer gave no table, is passed
            // typed as List<FirstHolder> together with the fixed arguments true, false and an
            // empty string.
            return Compressor.Execute<List<FirstHolder>>(this.ToFirstHolderList(a), true, false, "");
        }
    }
}
