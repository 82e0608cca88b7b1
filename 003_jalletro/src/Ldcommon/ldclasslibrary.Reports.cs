/*
 * Wraps a set of database procedures as typed methods on ldclasslibrary. Each method packs its
 * arguments into alternating name/value pairs, whose names copy the parameter names, and passes
 * them to Ld_Procedure along with the procedure name and an empty string array. Methods that take
 * a loLdcommon argument run the call on that instance when one is given and on the current one
 * when it is null, so the caller chooses whose session carries the call. Every method returns a
 * copy of the first table of the answer.
 */
using System;
using System.Data;

namespace Ldcommon
{
    /// <summary>
    /// The ldclasslibrary jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class ldclasslibrary
    {
        /// <summary>
        /// Returns the rows of the Billsummary procedure. The last three flags are optional: a call
        /// that stops at tdTransactiondate still compiles and sends 0 for each of them.
        /// </summary>
        public DataTable Billsummary(string tcBackend, int tnDatasessionid, string tcDbfalias,
            int tnIncludejv, int tnAngleselection, string tcBillsumfilter, string tcLedgersumfilter,
            DateTime tdLedgerdate, ldclasslibrary loLdcommon, int tnClearbalance, DateTime tdTransactiondate,
            int tnIncludefinancialbalance = 0, int tnIncludeMargin = 0, int tnIncludefomarginaccount = 0)
        {
            // With loLdcommon ?? this, a null loLdcommon falls back to this instance, and any
            // other value sends the call through that object's Ld_Procedure. loLdcommon itself is
            // never sent as a value.
            DataSet loResult = (loLdcommon ?? this).Ld_Procedure("Billsummary", new string[0],
                "tcBackend", tcBackend, "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias,
                "tnIncludejv", tnIncludejv, "tnAngleselection", tnAngleselection,
                "tcBillsumfilter", tcBillsumfilter, "tcLedgersumfilter", tcLedgersumfilter,
                "tdLedgerdate", tdLedgerdate, "tnClearbalance", tnClearbalance,
                "tdTransactiondate", tdTransactiondate,
                "tnIncludefinancialbalance", tnIncludefinancialbalance, "tnIncludeMargin", tnIncludeMargin,
                "tnIncludefomarginaccount", tnIncludefomarginaccount);
            // Tables[0] needs the answer to hold at least one table; an answer with none throws
            // here rather than returning null. Copy() builds a new DataTable with the same schema
            // and rows, no longer part of loResult.
            return loResult.Tables[0].Copy();
        }

        public DataTable ClientSecurity(DataTable tcCurdbfalias, int tnDatasessionid, int tnOperationtype,
            string tcCallingprogram, int tnAngleselection, string tcTcfieldname, bool tlJustdownload,
            int tnSeclevel, string tcAdditionalfilter)
        {
            // This method always runs on the current instance, unlike the methods that accept
            // loLdcommon.
            DataSet loResult = this.Ld_Procedure("ClientSecurity", new string[0],
                "tnDatasessionid", tnDatasessionid, "tnOperationtype", tnOperationtype,
                "tcCallingprogram", tcCallingprogram, "tnAngleselection", tnAngleselection,
                "tcTcfieldname", tcTcfieldname, "tlJustdownload", tlJustdownload, "tnSeclevel", tnSeclevel,
                "tcAdditionalfilter", tcAdditionalfilter);
            return loResult.Tables[0].Copy();
        }

        public DataTable Closingmarketrate(int tnValue, bool tlValue, int tnValue2)
        {
            // Sends three values under the names tnValue, tlValue and tnValue2, and passes the
            // bool through as it is.
            DataSet loResult = this.Ld_Procedure("Closingmarketrate", new string[0], "tnValue", tnValue,
                "tlValue", tlValue, "tnValue2", tnValue2);
            return loResult.Tables[0].Copy();
        }

        public DataTable beneficiaryholding(int tnValue, int tnValue2, string tcValue, string tcValue2,
            DateTime tdEnddate, string tcValue3, string tcValue4, string tcValue5, int tnValue3,
            string tcValue6, string tcMainstring, int tnValue4, string tcValue7, DateTime tdEnddate2,
            DateTime tdStartdate, ldclasslibrary loLdcommon, int tnEconfirmFlag)
        {
            // Sends sixteen name/value pairs. loLdcommon only selects which instance runs the
            // procedure and is not among them.
            DataSet loResult = (loLdcommon ?? this).Ld_Procedure("beneficiaryholding", new string[0],
                "tnValue", tnValue, "tnValue2", tnValue2, "tcValue", tcValue, "tcValue2", tcValue2,
                "tdEnddate", tdEnddate, "tcValue3", tcValue3, "tcValue4", tcValue4, "tcValue5", tcValue5,
                "tnValue3", tnValue3, "tcValue6", tcValue6, "tcMainstring", tcMainstring,
                "tnValue4", tnValue4, "tcValue7", tcValue7, "tdEnddate2", tdEnddate2,
                "tdStartdate", tdStartdate, "tnEconfirmFlag", tnEconfirmFlag);
            return loResult.Tables[0].Copy();
        }

        public DataTable getAccountaddress(int tnValue, string tcMainstring, string tcValue, int tnValue2,
            ldclasslibrary loLdcommon, string tcAccountFilter)
        {
            // Sends five values. tcAccountFilter goes last, after tnValue2, just as in the
            // signature.
            DataSet loResult = (loLdcommon ?? this).Ld_Procedure("getAccountaddress", new string[0],
                "tnValue", tnValue, "tcMainstring", tcMainstring, "tcValue", tcValue, "tnValue2", tnValue2,
                "tcAccountFilter", tcAccountFilter);
            return loResult.Tables[0].Copy();
        }

        public DataTable getBillsummaryInformation(int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan,
            int tnAngleSelection, int tnValue, string tcUCASHLINE, string tcValue, string tcMainString,
            ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate)
        {
            // The two dates come last in the pairs, after tcMainString. In the signature,
            // loLdcommon sits between tcMainString and the dates, but it is never passed as a
            // value.
            DataSet loResult = (loLdcommon ?? this).Ld_Procedure("getBillsummaryInformation", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartvallan", tnStartvallan, "tnEndvallan", tnEndvallan,
                "tnAngleSelection", tnAngleSelection, "tnValue", tnValue, "tcUCASHLINE", tcUCASHLINE,
                "tcValue", tcValue, "tcMainString", tcMainString, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate);
            return loResult.Tables[0].Copy();
        }

        public DataTable getClientSecurity(int tnValue, int tnValue2, string tcValue, int tnValue3,
            string tcValue2, bool tlValue, int tnValue4, string tcValue3)
        {
            // Follows the same shape as ClientSecurity, with generic names: eight values and no
            // instance override.
            DataSet loResult = this.Ld_Procedure("getClientSecurity", new string[0], "tnValue", tnValue,
                "tnValue2", tnValue2, "tcValue", tcValue, "tnValue3", tnValue3, "tcValue2", tcValue2,
                "tlValue", tlValue, "tnValue4", tnValue4, "tcValue3", tcValue3);
            return loResult.Tables[0].Copy();
        }

        public DataTable getCollateraldetails(int tdAngleselection, string tcValue, string tcValue2,
            string tcCollateralstatus, int tnEntireDates, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon)
        {
            // tdAngleselection is an int despite its prefix, and it is sent under that same name.
            DataSet loResult = (loLdcommon ?? this).Ld_Procedure("getCollateraldetails", new string[0],
                "tdAngleselection", tdAngleselection, "tcValue", tcValue, "tcValue2", tcValue2,
                "tcCollateralstatus", tcCollateralstatus, "tnEntireDates", tnEntireDates,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        public DataTable getderivunderlyingposlimit(ldclasslibrary loLdcommon, string tcExchange,
            DateTime tdExpiry)
        {
            // Sends only two values; tdExpiry goes through as a DateTime.
            DataSet loResult = (loLdcommon ?? this).Ld_Procedure("getderivunderlyingposlimit", new string[0],
                "tcExchange", tcExchange, "tdExpiry", tdExpiry);
            return loResult.Tables[0].Copy();
        }
    }
}
