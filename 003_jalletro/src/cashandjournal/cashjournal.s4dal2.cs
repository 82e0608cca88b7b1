using System.Data;
using Ldcommon;

namespace cashandjournal
{
    public partial class cashjournal
    {
        /// <summary>
        /// The journal vouchers waiting for the checker between the dates, through the procedure
        /// of this name.
        /// </summary>
        public DataSet getJournalcheckermaker(string tdStartdate, string tdEnddate, int tnValue, int tnValue2, string tcValue,
            string tcValue2, string tcValue3, string tcValue4, string tnParticularexchange, string tcExchangecode,
            string tnEntirebranch, string tcBranchcode, string tnProductcode, string tcProductfilter, ldclasslibrary loLdcommon,
            string tnOnlySpecialjv, string tnVoucherfilter, string tcStartjvnumber, string tcEndjvnumber, string tcFiltercriteria)
        {
            return loLdcommon.Ld_Procedure("getJournalcheckermaker", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnValue", tnValue, "tnValue2", tnValue2, "tcValue", tcValue, "tcValue2", tcValue2, "tcValue3", tcValue3,
                "tcValue4", tcValue4, "tnParticularexchange", tnParticularexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebranch", tnEntirebranch, "tcBranchcode", tcBranchcode, "tnProductcode", tnProductcode,
                "tcProductfilter", tcProductfilter, "tnOnlySpecialjv", tnOnlySpecialjv, "tnVoucherfilter", tnVoucherfilter,
                "tcStartjvnumber", tcStartjvnumber, "tcEndjvnumber", tcEndjvnumber, "tcFiltercriteria", tcFiltercriteria);
        }
    }
}
