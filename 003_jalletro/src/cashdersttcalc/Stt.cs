/*
 * Forwards each report request to the database procedure that shares the method's name, passing
 * the arguments through the session's Ld_Procedure call as alternating parameter-name and value
 * pairs after an empty string array, and hands back a copy of the first table in the returned
 * DataSet. The methods keep no state between calls; the session object passed in carries the
 * connection and is used the same way by every method.
 */
using System;
using System.Data;
using Ldcommon;

namespace cashdersttcalc
{
    /// <summary>
    /// The Stt jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Stt : IDisposable
    {
        /// <summary>
        /// Nothing is held by the class, so disposal only suppresses finalization and may be
        /// repeated without effect.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The name strings in the call must match the procedure's own parameter names; their order
        /// here follows the name/value pairs, not the method signature.
        /// </summary>
        public DataTable Form10dbDigitalfilter(ldclasslibrary loLdcommon, string tcValue,
            int tnAngleselection, int tnSortorder, string tcReportLocation, string tcDigitalprovider,
            DateTime tdEnddate, string tcExchangeOperation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Form10dbDigitalfilter", new string[0],
                "tcValue", tcValue, "tnAngleselection", tnAngleselection, "tnSortorder", tnSortorder,
                "tcReportLocation", tcReportLocation, "tcDigitalprovider", tcDigitalprovider,
                "tdEnddate", tdEnddate, "tcExchangeOperation", tcExchangeOperation);
            // Copy gives the caller a table that is not owned by loResult, so it can be added to
            // another DataSet; if the procedure returns no result set, Tables[0] throws.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcEndDate arrives as a string while tdStartDate is a DateTime; both are passed through
        /// unconverted.
        /// </summary>
        public DataTable Form10dbverification(string tcAngleSelection, string tcFirmNumber,
            DateTime tdStartDate, string tcEndDate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Form10dbverification", new string[0],
                "tcAngleSelection", tcAngleSelection, "tcFirmNumber", tcFirmNumber,
                "tdStartDate", tdStartDate, "tcEndDate", tcEndDate);
            return loResult.Tables[0].Copy();
        }

        public DataTable SttVerification(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SttVerification", new string[0],
                "tnAngleselection", tnAngleselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// loLdcommon sits in the middle of the signature but is the session, not a procedure
        /// argument; the other twenty-one values are sent in the order listed.
        /// </summary>
        public DataTable Sttcalculation(int tnAngleSelection, int tnBookselection, string tcCompanyname,
            string tcSubstring, string tcClientfilter, string tcSubstring2, int tnEntireexchange,
            string tcExchcode, int tnEntireBooktype, string tcBooktypecode, int tnStartVallan,
            int tnEndVallan, DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, string tcExchangeOperation, DateTime tdFoStartdate, DateTime tdFoenddate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Sttcalculation", new string[0],
                "tnAngleSelection", tnAngleSelection, "tnBookselection", tnBookselection,
                "tcCompanyname", tcCompanyname, "tcSubstring", tcSubstring, "tcClientfilter", tcClientfilter,
                "tcSubstring2", tcSubstring2, "tnEntireexchange", tnEntireexchange, "tcExchcode", tcExchcode,
                "tnEntireBooktype", tnEntireBooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartVallan", tnStartVallan, "tnEndVallan", tnEndVallan, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname, "tcExchangeOperation", tcExchangeOperation,
                "tdFoStartdate", tdFoStartdate, "tdFoenddate", tdFoenddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// All four values are sent as given; none is checked for null or range before the call.
        /// </summary>
        public DataTable getClientprintinformation(ldclasslibrary loLdcommon, string tcClientFilter,
            int tnAngleSelection, int tnSortingOrder, int tnIgnoreconfirm)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientprintinformation", new string[0],
                "tcClientFilter", tcClientFilter, "tnAngleSelection", tnAngleSelection,
                "tnSortingOrder", tnSortingOrder, "tnIgnoreconfirm", tnIgnoreconfirm);
            return loResult.Tables[0].Copy();
        }
    }
}
