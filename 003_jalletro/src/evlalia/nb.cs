using System;
using System.Data;
using Ldcommon;

namespace evlalia
{
    /// <summary>
    /// The franchisee and introducer MIS reports DAL runs: each hands its values to the database
    /// procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and gives back
    /// what the procedure answers.
    /// </summary>
    public partial class nb : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The brokerage month by month of the remisiers (franchisees).</summary>
        public DataTable Robrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchfilter, string tcProductfilter, ldclasslibrary loLdcommon, int tnInclstkprice)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Robrokmth", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchfilter", tcBranchfilter, "tcProductfilter", tcProductfilter, "tnInclstkprice", tnInclstkprice);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The franchisees' brokerage month by month, in the six brokerage slabs given.</summary>
        public DataTable Fambrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchfilter, string tcProductfilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Fambrokmth", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchfilter", tcBranchfilter, "tcProductfilter", tcProductfilter, "tnFirstbrok", tnFirstbrok, "tnSecondbrok", tnSecondbrok, "tnThirdbrok", tnThirdbrok, "tnFourthbrok", tnFourthbrok, "tnFifthbrok", tnFifthbrok, "tnSixthbrok", tnSixthbrok);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The franchisees' brokerage across the months of the period.</summary>
        public DataTable getFamilycrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchfilter, string tcProductfilter, ldclasslibrary loLdcommon, int tnInclstkprice)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getFamilycrossmonth", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchfilter", tcBranchfilter, "tcProductfilter", tcProductfilter, "tnInclstkprice", tnInclstkprice);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The break-up of the franchisees' brokerage month by month, in the six brokerage slabs given.</summary>
        public DataTable Fambreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchfilter, string tcProductfilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Fambreakupbrokmth", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchfilter", tcBranchfilter, "tcProductfilter", tcProductfilter, "tnFirstbrok", tnFirstbrok, "tnSecondbrok", tnSecondbrok, "tnThirdbrok", tnThirdbrok, "tnFourthbrok", tnFourthbrok, "tnFifthbrok", tnFifthbrok, "tnSixthbrok", tnSixthbrok);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The brokerage month by month of the introducers.</summary>
        public DataTable Introbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchfilter, string tcProductfilter, ldclasslibrary loLdcommon, int tnInclstkprice)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Introbrokmth", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchfilter", tcBranchfilter, "tcProductfilter", tcProductfilter, "tnInclstkprice", tnInclstkprice);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The introducers' brokerage month by month, in the six brokerage slabs given.</summary>
        public DataTable Introbrokcompmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchfilter, string tcProductfilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Introbrokcompmth", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchfilter", tcBranchfilter, "tcProductfilter", tcProductfilter, "tnFirstbrok", tnFirstbrok, "tnSecondbrok", tnSecondbrok, "tnThirdbrok", tnThirdbrok, "tnFourthbrok", tnFourthbrok, "tnFifthbrok", tnFifthbrok, "tnSixthbrok", tnSixthbrok);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The introducers' brokerage across the months of the period.</summary>
        public DataTable getIntrocrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchfilter, string tcProductfilter, ldclasslibrary loLdcommon, int tnInclstkprice)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getIntrocrossmonth", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchfilter", tcBranchfilter, "tcProductfilter", tcProductfilter, "tnInclstkprice", tnInclstkprice);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The break-up of the introducers' brokerage month by month, in the six brokerage slabs given.</summary>
        public DataTable Introbreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchfilter, string tcProductfilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Introbreakupbrokmth", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchfilter", tcBranchfilter, "tcProductfilter", tcProductfilter, "tnFirstbrok", tnFirstbrok, "tnSecondbrok", tnSecondbrok, "tnThirdbrok", tnThirdbrok, "tnFourthbrok", tnFourthbrok, "tnFifthbrok", tnFifthbrok, "tnSixthbrok", tnSixthbrok);
            return loResult.Tables[0].Copy();
        }
    }
}
