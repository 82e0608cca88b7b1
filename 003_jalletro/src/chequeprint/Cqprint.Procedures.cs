/*
 * Wraps four cheque-printing database procedures on the caller's ldclasslibrary session, one
 * method per procedure of the same name. Each method passes its arguments as alternating name and
 * value pairs. It then copies out the first result table, reads back an output value, or reports
 * success from the session's status message.
 */
using System;
using System.Data;
using Ldcommon;

namespace chequeprint
{
    /// <summary>
    /// The Cqprint jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Cqprint : IDisposable
    {
        /// <summary>
        /// Holds nothing to release; Dispose only stops the garbage collector from finalizing the
        /// instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable ChequeIssuemaster(ldclasslibrary loLdcommon, long tnBatchnumber)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ChequeIssuemaster", new string[0],
                "tnBatchnumber", tnBatchnumber);
            // Copy detaches the rows from the returned DataSet, so the caller keeps them after the
            // set is gone; a result with no table makes Tables[0] throw.
            return loResult.Tables[0].Copy();
        }

        public DataTable Chequedetails(string tcStartchequeno, string tcEndchequeno,
            ldclasslibrary loLdcommon, string tcExportcriteria, DateTime tdStartdate, DateTime tdEnddate,
            string tnStartPhysicalno, string tcCashbankcode, string tcRtgsExportFormat, string tcAcceptedmode,
            int tnTnchqprintforreversal, int tnChequeOage, ref long tnTotalrecordstoexport)
        {
            // The string array names tnTotalrecordstoexport, the same parameter read back below,
            // so the incoming ref value is sent and then replaced by what the procedure sets.
            DataSet loResult = loLdcommon.Ld_Procedure("Chequedetails",
                new string[] { "tnTotalrecordstoexport" }, "tcStartchequeno", tcStartchequeno,
                "tcEndchequeno", tcEndchequeno, "tcExportcriteria", tcExportcriteria,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnStartPhysicalno", tnStartPhysicalno,
                "tcCashbankcode", tcCashbankcode, "tcRtgsExportFormat", tcRtgsExportFormat,
                "tcAcceptedmode", tcAcceptedmode, "tnTnchqprintforreversal", tnTnchqprintforreversal,
                "tnChequeOage", tnChequeOage, "tnTotalrecordstoexport", tnTotalrecordstoexport);
            tnTotalrecordstoexport = ldclasslibrary.Ld_Output<long>(loResult, "tnTotalrecordstoexport");
            return loResult.Tables[0].Copy();
        }

        public bool Updatefiledetails(ldclasslibrary loLdcommon, string tcXmlfilename,
            string tcExportfilename, string tcUsername, DateTime tdExportdate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Updatefiledetails", new string[0],
                "tcXmlfilename", tcXmlfilename, "tcExportfilename", tcExportfilename,
                "tcUsername", tcUsername, "tdExportdate", tdExportdate);
            // True only when the call left gcErrormessage equal to gcProcedureDone; any other
            // text, an error message included, gives false.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        public DataTable getBatchdetails(ldclasslibrary loLdcommon, int tnBatch)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBatchdetails", new string[0], "tnBatch", tnBatch);
            return loResult.Tables[0].Copy();
        }
    }
}
