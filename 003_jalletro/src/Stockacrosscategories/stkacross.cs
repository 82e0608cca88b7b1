/*
 * Wraps two stkacross database procedures as DataTable calls on a caller-supplied ldclasslibrary
 * session. Each method forwards its values as name and value pairs through Ld_Procedure under the
 * procedure's own name. It returns a detached copy of the first table of the reply, and neither
 * call reads an output value back.
 */
using System;
using System.Data;
using Ldcommon;

namespace Stockacrosscategories
{
    /// <summary>
    /// The stkacross jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class stkacross : IDisposable
    {
        /// <summary>
        /// Dispose only suppresses finalization for this object and releases no resource of its
        /// own.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable getStockLimitDetails(DateTime tdTransactionDate, ldclasslibrary loLdcommon,
            int tnAngleselection)
        {
            // Only the transaction date and the angle selection are sent. The empty string array
            // means no output value is read back.
            DataSet loResult = loLdcommon.Ld_Procedure("getStockLimitDetails", new string[0],
                "tdTransactionDate", tdTransactionDate, "tnAngleselection", tnAngleselection);
            return loResult.Tables[0].Copy();
        }

        public DataTable getStockacrosscategories(string tcExchangecode, string tcBendpcode, string tcBendpid,
            DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdMarketdate,
            string tcStartcode, string tcEndcode, string tcBackend, int tnAngleselection, int tnDatasessionid,
            string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, int tnEntiredp,
            int tnEntiredate, int tnEntireclients, int tnLasclients, int tnLastvaluation,
            int tnIlliquidpickup, DateTime tdIlliquiddate, string tcPerPoastring, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3, int tnEntirescrips,
            string tcStartscripcode, string tcEndscripcode, int tnEntireproduct, string tcProductcode,
            int tnSebimtfclients)
        {
            // The call runs on loLdcommon, and the session objects are not sent as values. The
            // pairs otherwise follow the parameter order, and the string before each value is the
            // name it is sent under.
            DataSet loResult = loLdcommon.Ld_Procedure("getStockacrosscategories", new string[0],
                "tcExchangecode", tcExchangecode, "tcBendpcode", tcBendpcode, "tcBendpid", tcBendpid,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tdPoadate", tdPoadate,
                "tdMarketdate", tdMarketdate, "tcStartcode", tcStartcode, "tcEndcode", tcEndcode,
                "tcBackend", tcBackend, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnEntireexchange", tnEntireexchange, "tnEntiredp", tnEntiredp,
                "tnEntiredate", tnEntiredate, "tnEntireclients", tnEntireclients,
                "tnLasclients", tnLasclients, "tnLastvaluation", tnLastvaluation,
                "tnIlliquidpickup", tnIlliquidpickup, "tdIlliquiddate", tdIlliquiddate,
                "tcPerPoastring", tcPerPoastring, "tnEntirescrips", tnEntirescrips,
                "tcStartscripcode", tcStartscripcode, "tcEndscripcode", tcEndscripcode,
                "tnEntireproduct", tnEntireproduct, "tcProductcode", tcProductcode,
                "tnSebimtfclients", tnSebimtfclients);
            // Copy detaches the first table from loResult so the caller can keep it. A reply
            // without any table makes Tables[0] throw.
            return loResult.Tables[0].Copy();
        }
    }
}
