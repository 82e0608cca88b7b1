/*
 * Runs the RMS fee jobs, where each method calls the database procedure of its own name through
 * the caller's ldclasslibrary session. The import job spreads the result over two ref tables and
 * reports success by comparing the session message with gcProcedureDone. Verification returns a
 * copy of the first table. The refund job also reads back an output file name. The class holds no
 * state of its own between calls.
 */
using System;
using System.Data;
using Ldcommon;

namespace rmsfee
{
    /// <summary>
    /// The Rmsfeecalc jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Rmsfeecalc : IDisposable
    {
        /// <summary>
        /// There are no fields to free, so disposing only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public bool ImportRmsfeeexchangemargin(ldclasslibrary loLdcommon, string tcExchange,
            string tcBooktypecode, string tcNSettlement, string tcOperation, DateTime tdFrmDate,
            string tcValue, int tcPostingsno, ref DataTable toTblExchRmsImport, ref DataTable toTblRmsLevied,
            ldclasslibrary loLdcommon2, string tcMainFilename, string tcValue2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ImportRmsfeeexchangemargin", new string[0],
                "tcExchange", tcExchange, "tcBooktypecode", tcBooktypecode, "tcNSettlement", tcNSettlement,
                "tcOperation", tcOperation, "tdFrmDate", tdFrmDate, "tcValue", tcValue,
                "tcPostingsno", tcPostingsno, "tcMainFilename", tcMainFilename, "tcValue2", tcValue2);
            // The tables at positions 1 and 2 of the result replace whatever the caller passed in,
            // while position 0 is not taken. Both assignments happen before success is checked, so
            // the ref tables are overwritten even when the procedure fails.
            toTblExchRmsImport = ldclasslibrary.Ld_Table(loResult, 1);
            toTblRmsLevied = ldclasslibrary.Ld_Table(loResult, 2);
            // Returns true only when the session's message is exactly gcProcedureDone after the
            // call. Any other message means failure.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        public DataTable RmsFeeverification(int tnValue, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("RmsFeeverification", new string[0],
                "tnValue", tnValue, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            // Only a copy of the first table is returned. No message is checked here, so an error
            // shows only in the session's gcErrormessage.
            return loResult.Tables[0].Copy();
        }

        public DataTable Turnchargerefund(string tdStartdate, string tdEnddate, ldclasslibrary loLdcommon,
            string tnDatasessionid, string tnRefundamount, string tcOutputfile, string tcSeriescode,
            string tcSeriestag, string tcExchangecode, string tcNarrationline1, string tcNarrationline2,
            string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount,
            string tdJournaldate, string tcSpecialbooktypecode, string tnSpecialvallan,
            ref string tcOutputfile2, string tcExchangeoperation, string tcSegmentpermitted)
        {
            // Dates and amounts are passed as strings here. Naming tcOutputfile2 in the array
            // marks it as an output, so its current value goes in and the procedure's value is
            // read back below.
            DataSet loResult = loLdcommon.Ld_Procedure("Turnchargerefund", new string[] { "tcOutputfile2" },
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnDatasessionid", tnDatasessionid,
                "tnRefundamount", tnRefundamount, "tcOutputfile", tcOutputfile, "tcSeriescode", tcSeriescode,
                "tcSeriestag", tcSeriestag, "tcExchangecode", tcExchangecode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcSpecialjv", tcSpecialjv, "tcOffsetaccount", tcOffsetaccount,
                "tdJournaldate", tdJournaldate, "tcSpecialbooktypecode", tcSpecialbooktypecode,
                "tnSpecialvallan", tnSpecialvallan, "tcOutputfile2", tcOutputfile2,
                "tcExchangeoperation", tcExchangeoperation, "tcSegmentpermitted", tcSegmentpermitted);
            // The ref argument is overwritten with the output value named tcOutputfile2, taken
            // from the same result whose first table is returned.
            tcOutputfile2 = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile2");
            return loResult.Tables[0].Copy();
        }
    }
}
