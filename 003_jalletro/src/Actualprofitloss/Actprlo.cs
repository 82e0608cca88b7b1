/*
 * Each method passes its arguments to the database procedure that shares its name, as alternating
 * parameter-name and value pairs through loLdcommon.Ld_Procedure. It then returns a detached copy
 * of the first result table, so the caller never holds the procedure's DataSet.
 */
using System;
using System.Data;
using Ldcommon;

namespace Actualprofitloss
{
    /// <summary>
    /// The Actprlo jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Actprlo : IDisposable
    {
        /// <summary>
        /// Dispose releases nothing itself; it only suppresses finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Actualprofitloss(int tnAngleselection, int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, string tcClientfilter,
            int tnFirmselection, string tcFirmFilter, string tcStartclientname, string tcEndclientname,
            string tcStartclientcode, string tcEndclientcode, DateTime tdTransdate)
        {
            // Every value follows its parameter name in the argument list. Adding, dropping or
            // reordering a parameter therefore means keeping each name right before its value,
            // matching the procedure's own parameter names.
            DataSet loResult = loLdcommon.Ld_Procedure("Actualprofitloss", new string[0],
                "tnAngleselection", tnAngleselection, "tnEntireexchange", tnEntireexchange,
                "tcExchangecode", tcExchangecode, "tnEntirebooktype", tnEntirebooktype,
                "tcBooktypecode", tcBooktypecode, "tnStartsettlement", tnStartsettlement,
                "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcClientfilter", tcClientfilter, "tnFirmselection", tnFirmselection,
                "tcFirmFilter", tcFirmFilter, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tdTransdate", tdTransdate);
            // Copy gives the caller a table detached from loResult. If the procedure returns no
            // table, indexing Tables[0] throws.
            return loResult.Tables[0].Copy();
        }

        public DataTable getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, string tcMainstring, string tcSubstring, string tcExchangecode,
            string tcFirmfilter, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, string tcStartclientname, string tcEndclientname)
        {
            // The procedure runs only on loLdcommon, and the pairs here carry ten of the method's
            // values.
            DataSet loResult = loLdcommon.Ld_Procedure("getFinancialsummary", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcExchangecode", tcExchangecode, "tcFirmfilter", tcFirmfilter,
                "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname);
            return loResult.Tables[0].Copy();
        }
    }
}
