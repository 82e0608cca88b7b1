/*
 * Fetches per-transaction profit and loss by sending every filter argument, each under its own
 * parameter name, to one database procedure through the first session object. It returns a copy of
 * the procedure's first result table. Adding a procedure parameter means extending both the method
 * signature and the name/value list, because nothing maps the two automatically.
 */
using System;
using System.Data;
using Ldcommon;

namespace costbasis
{
    /// <summary>
    /// The globalcostbasis jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class globalcostbasis : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// tcValue and tnValue are optional and default to an empty string and zero. They are still
        /// sent to the procedure when the caller leaves them out, so the procedure always receives
        /// all twenty-three named values.
        /// </summary>
        public DataTable geteachtranprofitloss(int tnEntireExchange, string tcEXchangeCode,
            int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring,
            string tcTchavingfilter, ldclasslibrary loLdcommon, string tcFirmFilter,
            ldclasslibrary loLdcommon2, int tnMarkethistory, DateTime tdMarketdate, bool tlTlontrade,
            string tcProductfilter, int tnShowpendingtrades, string tcValue = "", int tnValue = 0)
        {
            // After the empty string array, the arguments alternate between a parameter name and
            // its value, the same layout every call in this document uses.
            DataSet loResult = loLdcommon.Ld_Procedure("geteachtranprofitloss", new string[0],
                "tnEntireExchange", tnEntireExchange, "tcEXchangeCode", tcEXchangeCode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypeCode", tcBooktypeCode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcClientfilter", tcClientfilter, "tcSubstring", tcSubstring,
                "tcTchavingfilter", tcTchavingfilter, "tcFirmFilter", tcFirmFilter,
                "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate, "tlTlontrade", tlTlontrade,
                "tcProductfilter", tcProductfilter, "tnShowpendingtrades", tnShowpendingtrades,
                "tcValue", tcValue, "tnValue", tnValue);
            // Copy() returns a table separate from the data set the session gave back; if the
            // procedure yields no tables, Tables[0] throws instead of returning null.
            return loResult.Tables[0].Copy();
        }
    }
}
