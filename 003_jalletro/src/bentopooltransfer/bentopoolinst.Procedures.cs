/*
 * Forwards four bentopool jobs to the database procedures of the same names through the caller's
 * ldclasslibrary session, passing every argument as a name-value pair whose name matches the C#
 * parameter. Results come back in one of three shapes: the raw DataSet plus an output string, a
 * standalone copy of the first result table, or a bool that is true only when the session's
 * gcErrormessage equals gcProcedureDone after the call. The session carries both the database work
 * and the error state, so each bool is read from it immediately after Ld_Procedure returns.
 */
using System;
using System.Data;
using Ldcommon;

namespace bentopooltransfer
{
    /// <summary>
    /// The bentopoolinst jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class bentopoolinst
    {
        /// <summary>
        /// Runs Bentopoolinstruction and returns its DataSet as given, without comparing
        /// gcErrormessage, so whether the procedure succeeded has to be judged from the session by
        /// the caller. tnUccInstruction defaults to 0 when omitted, and that 0 is still sent to the
        /// procedure.
        /// </summary>
        public DataSet Bentopoolinstruction(int tnDatasessionid, string tcCashsettlementfilter,
            string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdHoldingupto,
            string tcDpid, int tnProductpickup, int tnNotionalentries, string tcDepository, string tcFilepath,
            DateTime tdDate, string tcTransfercritieria, string tcFirmNumber, DateTime tdDate2,
            ldclasslibrary loLdcommon, string tcClientCategory, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, out string tcTblInstruction, int tnIgnoreSpanclient,
            int tnOfferforbuy, string tcScripcode, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, int tnIgnorePledgeqty, DateTime tdPledgedate, int tnCusaaccount,
            int tnUccInstruction = 0)
        {
            // tcTblInstruction is named in the output array and also passed with a null value; its
            // value is read back from the result by that same name, so the three spellings must
            // stay identical.
            DataSet loResult = loLdcommon.Ld_Procedure("Bentopoolinstruction",
                new string[] { "tcTblInstruction" }, "tnDatasessionid", tnDatasessionid,
                "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter,
                "tcDematsettlementfilter", tcDematsettlementfilter, "tdHoldingupto", tdHoldingupto,
                "tcDpid", tcDpid, "tnProductpickup", tnProductpickup, "tnNotionalentries", tnNotionalentries,
                "tcDepository", tcDepository, "tcFilepath", tcFilepath, "tdDate", tdDate,
                "tcTransfercritieria", tcTransfercritieria, "tcFirmNumber", tcFirmNumber, "tdDate2", tdDate2,
                "tcClientCategory", tcClientCategory, "tcTblInstruction", null,
                "tnIgnoreSpanclient", tnIgnoreSpanclient, "tnOfferforbuy", tnOfferforbuy,
                "tcScripcode", tcScripcode, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tnIgnorePledgeqty", tnIgnorePledgeqty, "tdPledgedate", tdPledgedate,
                "tnCusaaccount", tnCusaaccount, "tnUccInstruction", tnUccInstruction);
            tcTblInstruction = ldclasslibrary.Ld_Output<string>(loResult, "tcTblInstruction");
            return loResult;
        }

        /// <summary>
        /// Runs Bentopoolinstructiongenerate and reports success as a bool, handing back the
        /// tcTblBentopoolfile output through the out parameter whether or not the success check
        /// passes.
        /// </summary>
        public bool Bentopoolinstructiongenerate(int tnNotionalentries, string tcBentopoolxmlfile,
            string tcInstxmlfile, string tcFilepath, DateTime tdDate, string tcBackend, DateTime tdDate2,
            ldclasslibrary loLdcommon, string tcDepository, string tcTransfercritieria,
            out string tcTblBentopoolfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Bentopoolinstructiongenerate",
                new string[] { "tcTblBentopoolfile" }, "tnNotionalentries", tnNotionalentries,
                "tcBentopoolxmlfile", tcBentopoolxmlfile, "tcInstxmlfile", tcInstxmlfile,
                "tcFilepath", tcFilepath, "tdDate", tdDate, "tcBackend", tcBackend, "tdDate2", tdDate2,
                "tcDepository", tcDepository, "tcTransfercritieria", tcTransfercritieria,
                "tcTblBentopoolfile", null);
            tcTblBentopoolfile = ldclasslibrary.Ld_Output<string>(loResult, "tcTblBentopoolfile");
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Runs Export with no output names and returns a copy of the first result table;
        /// DataTable.Copy gives a table with the same schema and rows that belongs to no DataSet.
        /// Tables[0] throws when the result holds no table. tnUccFormat and tnBlockwithearlypayin
        /// default to 0 and are always sent.
        /// </summary>
        public DataTable Export(string tcFirmNumber, string tcCertificatesubject, string tcDpcode,
            int tnDirectexport, int tnTndatasessionid, string tcFilepath, string tcBseXmlfile,
            string tcBentopoolXmlfile, DateTime tdDate, string tcOperation, string tcTransfercriteria,
            int tnEdpmversion, ldclasslibrary loLdcommon, int tnSpeedeexport, ldclasslibrary loLdcommon2,
            int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer,
            int tnOfferforbuy, int tnCusaaccount, string tcNseXmlfile, int tnEasiformat, int tnUccFormat = 0,
            int tnBlockwithearlypayin = 0)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Export", new string[0], "tcFirmNumber", tcFirmNumber,
                "tcCertificatesubject", tcCertificatesubject, "tcDpcode", tcDpcode,
                "tnDirectexport", tnDirectexport, "tnTndatasessionid", tnTndatasessionid,
                "tcFilepath", tcFilepath, "tcBseXmlfile", tcBseXmlfile,
                "tcBentopoolXmlfile", tcBentopoolXmlfile, "tdDate", tdDate, "tcOperation", tcOperation,
                "tcTransfercriteria", tcTransfercriteria, "tnEdpmversion", tnEdpmversion,
                "tnSpeedeexport", tnSpeedeexport, "tnPrefixformat", tnPrefixformat,
                "tcTransferreasoncode", tcTransferreasoncode, "tcTransferreason", tcTransferreason,
                "tnPhysicaltransfer", tnPhysicaltransfer, "tnOfferforbuy", tnOfferforbuy,
                "tnCusaaccount", tnCusaaccount, "tcNseXmlfile", tcNseXmlfile, "tnEasiformat", tnEasiformat,
                "tnUccFormat", tnUccFormat, "tnBlockwithearlypayin", tnBlockwithearlypayin);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Runs bentopoolnotional for its effect only: the DataSet it returns is never read, and
        /// the bool is just the gcProcedureDone comparison.
        /// </summary>
        public bool bentopoolnotional(string tcFilename, ldclasslibrary loLdcommon,
            string tcBentopoolFilename, string tcBentopoolsettlementfilter, string tcDpid)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("bentopoolnotional", new string[0],
                "tcFilename", tcFilename, "tcBentopoolFilename", tcBentopoolFilename,
                "tcBentopoolsettlementfilter", tcBentopoolsettlementfilter, "tcDpid", tcDpid);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }
    }
}
