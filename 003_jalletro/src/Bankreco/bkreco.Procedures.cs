/*
 * Wraps four reconciliation and statement procedures. Every method packs its arguments as
 * name/value pairs into one Ld_Procedure call on the session passed in, and passes an empty array
 * because it declares no output parameters. Bankreco returns the whole answer; the other three
 * return a detached copy of its first table. The class keeps no state, so the methods can be
 * called in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace Bankreco
{
    /// <summary>
    /// The bkreco jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class bkreco : IDisposable
    {
        /// <summary>
        /// Releases nothing of its own and only tells the runtime not to finalize the instance. The
        /// session objects handed to the methods stay with their callers.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the DataSet from Ld_Procedure itself rather than a copied table, so every result
        /// table reaches the caller. A call that leaves out tnUsevaluedate sends the pair
        /// ("tnUsevaluedate", 0).
        /// </summary>
        public DataSet Bankreco(int tnDatasessionid, int tnAngleselection, string tcDbfalias,
            string tcBackend, string tcBankcode, DateTime tdOpendate, int tnRecomade, string tcCashbankfilter,
            string tcBankfilter, ldclasslibrary loLdcommon, int tnUsevaluedate = 0)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Bankreco", new string[0],
                "tnDatasessionid", tnDatasessionid, "tnAngleselection", tnAngleselection,
                "tcDbfalias", tcDbfalias, "tcBackend", tcBackend, "tcBankcode", tcBankcode,
                "tdOpendate", tdOpendate, "tnRecomade", tnRecomade, "tcCashbankfilter", tcCashbankfilter,
                "tcBankfilter", tcBankfilter, "tnUsevaluedate", tnUsevaluedate);
            return loResult;
        }

        public DataTable Bankrecosum(DateTime tdRecouptodate, int tnRecomade, ldclasslibrary loLdcommon,
            int tnUsevaluedate = 0)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Bankrecosum", new string[0],
                "tdRecouptodate", tdRecouptodate, "tnRecomade", tnRecomade, "tnUsevaluedate", tnUsevaluedate);
            // Copy() makes a table with the same schema and rows but no owning DataSet, so the
            // caller can add it to another DataSet. The indexer throws if the answer holds no
            // table at all.
            return loResult.Tables[0].Copy();
        }

        public DataTable Bankstmt(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon, double tnOpeningbalance)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Bankstmt", new string[0],
                "tcCashbankcode", tcCashbankcode, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnOpeningbalance", tnOpeningbalance);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes the same parameters as Bankstmt and sends them under the same names; only the
        /// procedure name differs.
        /// </summary>
        public DataTable CmsBankstmt(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon, double tnOpeningbalance)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("CmsBankstmt", new string[0],
                "tcCashbankcode", tcCashbankcode, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnOpeningbalance", tnOpeningbalance);
            return loResult.Tables[0].Copy();
        }
    }
}
