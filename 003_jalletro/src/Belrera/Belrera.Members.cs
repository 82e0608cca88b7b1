/*
 * Runs one procedure whose answer carries three tables and one output value, and hands them out to
 * the caller's variables. The first table comes back as a detached copy, the second and third land
 * in tblClientmaster and tblPool, and the output parameter named in the array is read back into
 * tcOutputfile. The class holds no state between calls.
 */
using System;
using System.Data;
using Ldcommon;

namespace Belrera
{
    /// <summary>
    /// The span interest calculation with GST in the form DAL's span interest screen calls it: it
    /// hands its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers; the journal file
    /// comes back in tcOutputfile, the client master and pool rows in the tables given.
    /// </summary>
    public partial class Belrera
    {
        /// <summary>
        /// The two ref tables only receive results: their incoming values are never sent to the
        /// procedure and are replaced after the call. tcOutputfile works both ways: the caller's
        /// current value goes out with the other pairs, and the procedure's value then overwrites
        /// it.
        /// </summary>
        public DataTable Interestcalculation_gst(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            int tnDatasessionid, string tcFilepath, string tcSeriescode, string tcSeriestag, string tcExchcode,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
            string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate, string tcSpecialbooktypecode,
            int tnSpecialvallan, int tnAngleselection, ref string tcOutputfile, short tnActiveclients,
            string tcCgstoffsetaccount, string tcSgstoffsetaccount, string tcIgstoffsetaccount, string tcUgstoffsetaccount,
            int tnApplygst, double tnChargeabove, string tcServicestate, string tcIncomeIntoffsetaccount,
            short tnIncludePeak, ref DataTable tblClientmaster, int tnNetMethod, ref DataTable tblPool,
            string tcValue1, string tcValue2, string tcValue3, string tcValue4, string tcValue5, string tcValue6,
            string tcValue7, string tcValue8, string tcValue9, string tcValue10)
        {
            // The array names the pairs to read back after the call. Each name must match its
            // pair's name exactly, because Ld_Output below looks the value up by that same string.
            DataSet loResult = loLdcommon.Ld_Procedure("Interestcalculation_gst", new string[] { "tcOutputfile" },
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnDatasessionid", tnDatasessionid,
                "tcFilepath", tcFilepath, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4, "tcSpecialjv", tcSpecialjv,
                "tcOffsetaccount", tcOffsetaccount, "tdJournaldate", tdJournaldate,
                "tcSpecialbooktypecode", tcSpecialbooktypecode, "tnSpecialvallan", tnSpecialvallan,
                "tnAngleselection", tnAngleselection, "tcOutputfile", tcOutputfile, "tnActiveclients", tnActiveclients,
                "tcCgstoffsetaccount", tcCgstoffsetaccount, "tcSgstoffsetaccount", tcSgstoffsetaccount,
                "tcIgstoffsetaccount", tcIgstoffsetaccount, "tcUgstoffsetaccount", tcUgstoffsetaccount,
                "tnApplygst", tnApplygst, "tnChargeabove", tnChargeabove, "tcServicestate", tcServicestate,
                "tcIncomeIntoffsetaccount", tcIncomeIntoffsetaccount, "tnIncludePeak", tnIncludePeak,
                "tnNetMethod", tnNetMethod, "tcValue1", tcValue1, "tcValue2", tcValue2, "tcValue3", tcValue3,
                "tcValue4", tcValue4, "tcValue5", tcValue5, "tcValue6", tcValue6, "tcValue7", tcValue7,
                "tcValue8", tcValue8, "tcValue9", tcValue9, "tcValue10", tcValue10);
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // Tables are chosen by position, not by name. Index 1 is taken as the client master
            // set and index 2 as the pool set, so a procedure answering in another order would
            // swap what the caller receives.
            tblClientmaster = ldclasslibrary.Ld_Table(loResult, 1);
            tblPool = ldclasslibrary.Ld_Table(loResult, 2);
            // Copy() detaches the returned table from loResult, so it can join another DataSet.
            // The two ref tables come from Ld_Table and are not copied here.
            return loResult.Tables[0].Copy();
        }
    }
}
