using System;
using System.Data;
using Ldcommon;

namespace Obligation
{
    /// <summary>
    /// The exchange obligation library, which no file holds: each job hands its values to the
    /// database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back the rows it answers; the status is left in the session's gcErrormessage.
    /// </summary>
    public class Exchangeobligation
    {
        public DataTable Futuresobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            string tcExchangeOperation, int tnAngleSelection)
        {
            return loLdcommon.Ld_Procedure("Futuresobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tcExchangeOperation", tcExchangeOperation, "tnAngleSelection", tnAngleSelection).Tables[0];
        }

        public DataTable Futuresobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, string tcOption)
        {
            return loLdcommon.Ld_Procedure("Futuresobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tcExchangeOperation", tcOption).Tables[0];
        }

        public DataTable bsemfobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("bsemfobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate).Tables[0];
        }

        public DataTable Bseobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("Bseobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate).Tables[0];
        }

        public DataTable Nseobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            int tnIncludeCustodian, int tnTransactiontype = 0)
        {
            return loLdcommon.Ld_Procedure("Nseobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tnIncludeCustodian", tnIncludeCustodian, "tnTransactiontype", tnTransactiontype).Tables[0];
        }
    }
}
