/*
 * Runs the Realgeteachtranprofitloss procedure through the caller's session and returns its first
 * result table. Realglobaldetails keeps no state: each call turns its parameters into the
 * procedure's named arguments and hands them to ldclasslibrary.Ld_Procedure.
 */
using System;
using System.Data;
using Ldcommon;

namespace Realglobalreports
{
    /// <summary>
    /// The Real engine's per-transaction profit and loss that DAL runs: no file holds it, so it hands
    /// its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public class Realglobaldetails : IDisposable
    {
        /// <summary>
        /// There is nothing to release; the call only stops the runtime from finalizing the object.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every parameter except loLdcommon goes to the procedure under its own name, in
        /// declaration order.
        /// </summary>
        public DataTable Realgeteachtranprofitloss(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype,
            string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter,
            string tcSubstring, string tchavingfilter, ldclasslibrary loLdcommon, string tcFirmFilter, int tnMarkethistory,
            DateTime tdMarketdate, bool tlShowpendingtrades, string tcScripfilter, int tnStrikeprice, string tcOptiontype,
            string tcSortorder, int tnAscdesc)
        {
            // The arguments after the empty array are name-then-value pairs, so a renamed
            // parameter must keep its quoted name matching the procedure's.
            DataSet loResult = loLdcommon.Ld_Procedure("Realgeteachtranprofitloss", new string[0],
                "tnEntireExchange", tnEntireExchange, "tcEXchangeCode", tcEXchangeCode, "tnEntirebooktype", tnEntirebooktype,
                "tcBooktypeCode", tcBooktypeCode, "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend,
                "tcClientfilter", tcClientfilter, "tcSubstring", tcSubstring, "tchavingfilter", tchavingfilter,
                "tcFirmFilter", tcFirmFilter, "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate,
                "tlShowpendingtrades", tlShowpendingtrades, "tcScripfilter", tcScripfilter, "tnStrikeprice", tnStrikeprice,
                "tcOptiontype", tcOptiontype, "tcSortorder", tcSortorder, "tnAscdesc", tnAscdesc);
            // Copy gives the caller a table detached from loResult's DataSet.
            return loResult.Tables[0].Copy();
        }
    }
}
