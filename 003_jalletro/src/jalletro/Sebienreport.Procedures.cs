using System;
using System.Data;
using Ldcommon;

namespace jalletro
{
    /// <summary>
    /// The Sebienreport jobs DAL runs in forms no file holds a body for: each hands its values to the
    /// database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back what the procedure answers.
    /// </summary>
    public partial class Sebienreport : IDisposable
    {
        /// <summary>Sebienreport holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The depository (NSDL) downstream report between the dates, as at the DP date.</summary>
        public DataTable Downstream(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdDpcdate, DateTime tdEnddate, int tnConsolidate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Downstream", new string[0], "tdStartdate", tdStartdate, "tdDpcdate", tdDpcdate,
                "tdEnddate", tdEnddate, "tnConsolidate", tnConsolidate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The client funds held for margin up to the reconciliation date.</summary>
        public DataTable FundsforMarginpurpose(DateTime tdRecouptodate, int tnRecomade, ldclasslibrary loLdcommon, int tnAngleselection,
            int tnIncludebenmarginaccount, int tnReconciledbalanceonly, int tnIncludemarginaccount, int tnInExAsVal, int tnExcludecustodian, int tnMg13varfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("FundsforMarginpurpose", new string[0], "tdRecouptodate", tdRecouptodate, "tnRecomade", tnRecomade,
                "tnAngleselection", tnAngleselection, "tnIncludebenmarginaccount", tnIncludebenmarginaccount, "tnReconciledbalanceonly", tnReconciledbalanceonly,
                "tnIncludemarginaccount", tnIncludemarginaccount, "tnInExAsVal", tnInExAsVal, "tnExcludecustodian", tnExcludecustodian,
                "tnMg13varfile", tnMg13varfile);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The client funds used for the firm's own purpose up to the reconciliation date.</summary>
        public DataTable FundsforOwnpurpose(DateTime tdRecouptodate, int tnRecomade, ldclasslibrary loLdcommon, int tnAngleselection,
            int tnIncludebenmarginaccount, int tnInExAsVal, int tnExcludecustodian)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("FundsforOwnpurpose", new string[0], "tdRecouptodate", tdRecouptodate, "tnRecomade", tnRecomade,
                "tnAngleselection", tnAngleselection, "tnIncludebenmarginaccount", tnIncludebenmarginaccount, "tnInExAsVal", tnInExAsVal,
                "tnExcludecustodian", tnExcludecustodian);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The ledger balances up to the reconciliation date.</summary>
        public DataTable JalletroLedgerbalance(DateTime tdRecouptodate, int tnRecomade, ldclasslibrary loLdcommon, int tnAngleselection,
            int tnIncludemarginaccount, int tnReconciledbalanceonly)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("JalletroLedgerbalance", new string[0], "tdRecouptodate", tdRecouptodate, "tnRecomade", tnRecomade,
                "tnAngleselection", tnAngleselection, "tnIncludemarginaccount", tnIncludemarginaccount, "tnReconciledbalanceonly", tnReconciledbalanceonly);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The client assets for the BSE return up to the reconciliation date.</summary>
        public DataTable BseClientAssets(DateTime tdRecouptodate, ldclasslibrary loLdcommon, int tnRecomade, int tnIncludemarginaccount,
            int tnReconciledbalanceonly, int tnInExAsVal, int tnIncludebenmarginaccount, int tnAngleselection, int tnExcludecustodian, int tnExcludePro,
            int tnMg13varfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("BseClientAssets", new string[0], "tdRecouptodate", tdRecouptodate, "tnRecomade", tnRecomade,
                "tnIncludemarginaccount", tnIncludemarginaccount, "tnReconciledbalanceonly", tnReconciledbalanceonly, "tnInExAsVal", tnInExAsVal,
                "tnIncludebenmarginaccount", tnIncludebenmarginaccount, "tnAngleselection", tnAngleselection, "tnExcludecustodian", tnExcludecustodian,
                "tnExcludePro", tnExcludePro, "tnMg13varfile", tnMg13varfile);
            return loResult.Tables[0].Copy();
        }
    }
}
