using System;
using System.Data;
using Ldcommon;

namespace dradebex
{
    /// <summary>
    /// The SEBI MTF OTP pledge and square-off jobs DAL runs: each hands its values to the database
    /// procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and gives back
    /// what the procedure answers.
    /// </summary>
    public partial class Transactiontransfer : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable getSebimtfOtpPledgeconfirmation(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdTranDate,
            DateTime tdT2date, int tcselection, int tnZeroBrokerage, DateTime tdTransactiondate, int tnIgnoreLMS, int tnIgnoreNRI,
            int tnIgnoreSEBIMTF, int tnIgnoreNRIUCC)
        {
            return loLdcommon.Ld_Procedure("getSebimtfOtpPledgeconfirmation", new string[0], "tnAngleselection", tnAngleselection,
                "tdTranDate", tdTranDate, "tdT2date", tdT2date, "tcselection", tcselection, "tnZeroBrokerage", tnZeroBrokerage,
                "tdTransactiondate", tdTransactiondate, "tnIgnoreLMS", tnIgnoreLMS, "tnIgnoreNRI", tnIgnoreNRI,
                "tnIgnoreSEBIMTF", tnIgnoreSEBIMTF, "tnIgnoreNRIUCC", tnIgnoreNRIUCC).Tables[0];
        }

        /// <summary>Posts the confirmed pledges of the trade file; gives back the procedure's first value.</summary>
        public string UpdateSebimtfotpPledge(ldclasslibrary loLdcommon, string tcTradexmlfile, string tcMachineIP, string tcDoneAt,
            int tnIncludeagreeno)
        {
            return ldclasslibrary.Ld_Firstvalue(loLdcommon.Ld_Procedure("UpdateSebimtfotpPledge", new string[0],
                "tcTradexmlfile", tcTradexmlfile, "tcMachineIP", tcMachineIP, "tcDoneAt", tcDoneAt,
                "tnIncludeagreeno", tnIncludeagreeno));
        }

        public DataTable Malphodoexport(ldclasslibrary loLdcommon, string tcXmlfile, string tcFilepath)
        {
            return loLdcommon.Ld_Procedure("Malphodoexport", new string[0], "tcXmlfile", tcXmlfile, "tcFilepath", tcFilepath).Tables[0];
        }

        public DataTable SebimtfOtpSquareoffposition(ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcCashsettlementfilter,
            int tnIgnoreOpening, DateTime tdSqOffDate, string tcStatuscheck)
        {
            return loLdcommon.Ld_Procedure("SebimtfOtpSquareoffposition", new string[0], "tdTransactiondate", tdTransactiondate,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tnIgnoreOpening", tnIgnoreOpening, "tdSqOffDate", tdSqOffDate,
                "tcStatuscheck", tcStatuscheck).Tables[0];
        }

        /// <summary>
        /// Posts the square-off journal; the file written comes back in tcOutputfile. True when
        /// the procedure ran.
        /// </summary>
        public bool SebiMtfOtpSqoffjv(DateTime tdLedgerdate, ldclasslibrary loLdcommon, int tnValue, string tcFilepath,
            string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2,
            ldclasslibrary loLdcommon2, string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount,
            ref string tcOutputfile, int tnProductcode, string tcStartvoucher, string tcXmlfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SebiMtfOtpSqoffjv", new[] { "tcOutputfile" }, "tdLedgerdate", tdLedgerdate,
                "tnValue", tnValue, "tcFilepath", tcFilepath, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4, "tcOffsetaccount", tcOffsetaccount,
                "tcOutputfile", tcOutputfile, "tnProductcode", tnProductcode, "tcStartvoucher", tcStartvoucher,
                "tcXmlfile", tcXmlfile);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return false;
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return true;
        }

        public DataTable SebimtfOtpTradeSquareoff(ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcCashsettlementfilter,
            string tcStatuscheck, string tcCashsettlementfilter1)
        {
            return loLdcommon.Ld_Procedure("SebimtfOtpTradeSquareoff", new string[0], "tdTransactiondate", tdTransactiondate,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcStatuscheck", tcStatuscheck,
                "tcCashsettlementfilter1", tcCashsettlementfilter1).Tables[0];
        }

        /// <summary>Saves the square-off trades of the file; gives back the procedure's first value.</summary>
        public string SebimtfOtpTradeSquareoffsave(ldclasslibrary loLdcommon, string tcTradexmlfile)
        {
            return ldclasslibrary.Ld_Firstvalue(loLdcommon.Ld_Procedure("SebimtfOtpTradeSquareoffsave", new string[0],
                "tcTradexmlfile", tcTradexmlfile));
        }
    }
}
