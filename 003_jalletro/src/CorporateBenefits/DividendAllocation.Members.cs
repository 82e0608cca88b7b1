using Ldcommon;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>
        /// The next voucher number of a series, as the database procedure of this name gives it
        /// through the session (ldclasslibrary.Ld_Procedure), like the other DividendAllocation jobs.
        /// </summary>
        private string getLastvouchernumber(ldclasslibrary loLdcommon, string tcSeriescode, string tcSeriestag)
        {
            return ldclasslibrary.Ld_Firstvalue(loLdcommon.Ld_Procedure("getLastvouchernumber", new string[0],
                "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag));
        }
    }
}
