// The procedure names CreditorFundrelease and CuspaAgeing run are not in the source; they were written for this build.
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The ageing members of dalLDClassLibrary that the service's ageing export
    /// (bllService1.getDebtCredtAnalysis) calls and no piece holds, written as their siblings in
    /// dalLDClassLibrary.Members.cs are: the procedure under the member's own name, the caller's
    /// values as its parameters, the dates it hands back read from its output values.
    /// </summary>
    public partial class dalLDClassLibrary
    {
        /// <summary>The creditors' fund release ageing for the transaction date and angle; the SEBI ageing date it used comes back in tcSebiageingdate.</summary>
        public DataTable CreditorFundrelease(DateTime tdTransactiondate, int tnAngleselection, ref string tcSebiageingdate, int tnTransfermodeclearance, int tnTerminalcodejoin, int tnIncludesetupaccount, int tnAgeingonTransactiondate)
        {
            DataSet loResult = ProcedureSet("CreditorFundrelease", new string[] { "tcSebiageingdate" }, "tdTransactiondate", tdTransactiondate, "tnAngleselection", tnAngleselection, "tcSebiageingdate", tcSebiageingdate, "tnTransfermodeclearance", tnTransfermodeclearance, "tnTerminalcodejoin", tnTerminalcodejoin, "tnIncludesetupaccount", tnIncludesetupaccount, "tnAgeingonTransactiondate", tnAgeingonTransactiondate);
            tcSebiageingdate = Ldcommon.ldclasslibrary.Ld_Output<string>(loResult, "tcSebiageingdate") ?? tcSebiageingdate;
            return Ldcommon.ldclasslibrary.Ld_Table(loResult, 0);
        }

        /// <summary>The CUSPA ageing buckets in the service's form (its selections as values, the pay-in and SEBI ageing dates it used coming back by name); the library form with the session stays in dalLDClassLibrary.CuspaAgeing.cs.</summary>
        public DataTable CuspaAgeing(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, DateTime tdMarketdate, DateTime tdPoadate, string tcFirmfilter, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, int tnIncludepreviousyear, int tnIgnorebounced, int tnSebiAgeing, int tnExcludeInstitution, int tnonlyReconciledentries, int tnTerminalcodejoin, ref string tcCashpayindate, ref string tcFopayindate, int tnIncludesetupaccount, int tnAgeingonTransactiondate, string tcClientcode, int tnTplus2days, ref string tcSebiageingdate, int tnCreatedate, int tnEntirebranch, int tnEntireproduct, string tcBranchcode, string tcProductcode, string tcBeneficiarydpid, string tcBeneficiarydpcode, ref string tcSebiageingdateMalphodo, ref string tcCashpayindateMalphodo, ref string tcFopayindateMalphodo, int tnTransfermodeclearance, int tnAgeinginallbucket)
        {
            DataSet loResult = ProcedureSet("CuspaAgeing", new string[] { "tcCashpayindate", "tcFopayindate", "tcSebiageingdate", "tcSebiageingdateMalphodo", "tcCashpayindateMalphodo", "tcFopayindateMalphodo" }, "tnDatasessionid", tnDatasessionid, "tdTransactiondate", tdTransactiondate, "tcDatacriteria", tcDatacriteria, "tnTotaldays1", tnTotaldays1, "tnTotaldays2", tnTotaldays2, "tnTotaldays3", tnTotaldays3, "tcDbfalias", tcDbfalias, "tnAngleselection", tnAngleselection, "tnAmount", tnAmount, "tcBackend", tcBackend, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnTotaldays4", tnTotaldays4, "tnTotaldays5", tnTotaldays5, "tnTotaldays6", tnTotaldays6, "tdMarketdate", tdMarketdate, "tdPoadate", tdPoadate, "tcFirmfilter", tcFirmfilter, "tnTotaldays7", tnTotaldays7, "tnTotaldays8", tnTotaldays8, "tnTotaldays9", tnTotaldays9, "tnTotaldays10", tnTotaldays10, "tnTotaldays11", tnTotaldays11, "tnTotaldays12", tnTotaldays12, "tnIncludepreviousyear", tnIncludepreviousyear, "tnIgnorebounced", tnIgnorebounced, "tnSebiAgeing", tnSebiAgeing, "tnExcludeInstitution", tnExcludeInstitution, "tnonlyReconciledentries", tnonlyReconciledentries, "tnTerminalcodejoin", tnTerminalcodejoin, "tcCashpayindate", tcCashpayindate, "tcFopayindate", tcFopayindate, "tnIncludesetupaccount", tnIncludesetupaccount, "tnAgeingonTransactiondate", tnAgeingonTransactiondate, "tcClientcode", tcClientcode, "tnTplus2days", tnTplus2days, "tcSebiageingdate", tcSebiageingdate, "tnCreatedate", tnCreatedate, "tnEntirebranch", tnEntirebranch, "tnEntireproduct", tnEntireproduct, "tcBranchcode", tcBranchcode, "tcProductcode", tcProductcode, "tcBeneficiarydpid", tcBeneficiarydpid, "tcBeneficiarydpcode", tcBeneficiarydpcode, "tcSebiageingdateMalphodo", tcSebiageingdateMalphodo, "tcCashpayindateMalphodo", tcCashpayindateMalphodo, "tcFopayindateMalphodo", tcFopayindateMalphodo, "tnTransfermodeclearance", tnTransfermodeclearance, "tnAgeinginallbucket", tnAgeinginallbucket);
            tcCashpayindate = Ldcommon.ldclasslibrary.Ld_Output<string>(loResult, "tcCashpayindate") ?? tcCashpayindate;
            tcFopayindate = Ldcommon.ldclasslibrary.Ld_Output<string>(loResult, "tcFopayindate") ?? tcFopayindate;
            tcSebiageingdate = Ldcommon.ldclasslibrary.Ld_Output<string>(loResult, "tcSebiageingdate") ?? tcSebiageingdate;
            tcSebiageingdateMalphodo = Ldcommon.ldclasslibrary.Ld_Output<string>(loResult, "tcSebiageingdateMalphodo") ?? tcSebiageingdateMalphodo;
            tcCashpayindateMalphodo = Ldcommon.ldclasslibrary.Ld_Output<string>(loResult, "tcCashpayindateMalphodo") ?? tcCashpayindateMalphodo;
            tcFopayindateMalphodo = Ldcommon.ldclasslibrary.Ld_Output<string>(loResult, "tcFopayindateMalphodo") ?? tcFopayindateMalphodo;
            return Ldcommon.ldclasslibrary.Ld_Table(loResult, 0);
        }
    }
}
