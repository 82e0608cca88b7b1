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
        /// <summary>The procedure's rows as a table of their own, which the caller gathers into its set.</summary>
        private static DataTable Rows(DataSet toResult)
        {
            DataTable loTable = toResult.Tables[0];
            toResult.Tables.Remove(loTable);
            return loTable;
        }

        public DataTable Futuresobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            string tcExchangeOperation, int tnAngleSelection)
        {
            return Rows(loLdcommon.Ld_Procedure("Futuresobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tcExchangeOperation", tcExchangeOperation, "tnAngleSelection", tnAngleSelection));
        }

        public DataTable Futuresobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, string tcOption)
        {
            return Rows(loLdcommon.Ld_Procedure("Futuresobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tcExchangeOperation", tcOption));
        }

        public DataTable bsemfobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon)
        {
            return Rows(loLdcommon.Ld_Procedure("bsemfobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate));
        }

        public DataTable Bseobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon)
        {
            return Rows(loLdcommon.Ld_Procedure("Bseobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate));
        }

        public DataTable Nseobligation(string tcExchange, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            int tnIncludeCustodian, int tnTransactiontype = 0)
        {
            return Rows(loLdcommon.Ld_Procedure("Nseobligation", new string[0], "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tnIncludeCustodian", tnIncludeCustodian, "tnTransactiontype", tnTransactiontype));
        }
    }
}
