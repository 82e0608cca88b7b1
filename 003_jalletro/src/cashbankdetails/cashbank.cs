using System;
using System.Data;
using Ldcommon;

namespace cashbankdetails
{
    /// <summary>
    /// The cashbank jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class cashbank
    {
        public DataTable getCashbanksummary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate,
            int tnAngleSelection, int tnDataSessId, string tcBackend, int tnParticularexchange,
            string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCashbanksummary", new string[0],
                "tcCashbankcode", tcCashbankcode, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnAngleSelection", tnAngleSelection, "tnDataSessId", tnDataSessId, "tcBackend", tcBackend,
                "tnParticularexchange", tnParticularexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebranch", tnEntirebranch, "tcBranchcode", tcBranchcode,
                "tnProductcode", tnProductcode, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The balance of the cash or bank account, for the operator who asks: the procedure's
        /// first value, 0 when it gives none.
        /// </summary>
        public double showcash(string tcOperator, string tcCashbankcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("showcash", new string[0], "tcOperator", tcOperator,
                "tcCashbankcode", tcCashbankcode);
            string lcBalance = ldclasslibrary.Ld_Firstvalue(loResult);
            return lcBalance == "" ? 0 : Convert.ToDouble(lcBalance);
        }
    }
}
