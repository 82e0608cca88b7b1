/*
 * Fetches chart figures for DAL without local logic: getFirmTurnplusbrok forwards its filter
 * values unchanged to the database procedure through the caller's open ldclasslibrary session,
 * then detaches the first table of the answer for the caller.
 */
using System;
using System.Data;
using Ldcommon;

namespace graph
{
    /// <summary>
    /// The chart jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Graphdetails : IDisposable
    {
        public void Dispose()
        {
            // Dispose releases nothing here; it only tells the runtime not to run a finalizer for
            // this object.
            GC.SuppressFinalize(this);
        }

        public DataTable getFirmTurnplusbrok(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, ldclasslibrary loLdcommon, string tcFirmfilter,
            int tnEntireproduct, string tcProductfilter, int tnTurnonstrike, int tnValue)
        {
            // Arguments after the empty array alternate name then value, so adding or dropping a
            // filter means editing one name and value pair together.
            DataSet loResult = loLdcommon.Ld_Procedure("getFirmTurnplusbrok", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tcFirmfilter", tcFirmfilter,
                "tnEntireproduct", tnEntireproduct, "tcProductfilter", tcProductfilter,
                "tnTurnonstrike", tnTurnonstrike, "tnValue", tnValue);
            // Tables[0] needs the procedure to answer with at least one table; Copy returns a
            // table with the same columns and rows but outside loResult's DataSet.
            return loResult.Tables[0].Copy();
        }
    }
}
