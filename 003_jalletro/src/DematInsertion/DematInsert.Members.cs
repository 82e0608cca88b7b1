/*
 * Each method here forwards its arguments to the database procedure of the same name through the
 * loLdcommon session's Ld_Procedure, passing every argument as a parameter-name string followed by
 * its value. DirectPayoutupload returns the procedure's first result table. SavePayinupload
 * discards the result and reports success from the session's error-message field, which
 * Ld_Procedure leaves behind.
 */
using System;
using System.Data;
using Ldcommon;

namespace DematInsertion
{
    /// <summary>
    /// The demat pay-out and pay-in jobs in the forms DAL's demat details screen calls them (the
    /// common file format and ASBA choice, the settlement filter and blocked records): each hands its
    /// values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class DematInsert
    {
        /// <summary>
        /// Returns a copy of the first table the procedure sends back. The parameter names sent are
        /// the C# argument names, so renaming an argument here does not change the call, but
        /// renaming a quoted name does.
        /// </summary>
        public DataTable DirectPayoutupload(int tnDatasessionid, string tcCashsettlementfilter,
            string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter,
            string tcExCashsettlementfilter, ldclasslibrary loLdcommon, string tcDematdetails, string tcFilename,
            string tcFileDirectory, ldclasslibrary loAldeRia, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcDepository, DateTime tdLedgerupto, string tcNodeliverysettlementfilter,
            string tcExchangeOperation, int tnNextSettlement, int tnSettlementtype, string tcMainFilename,
            DateTime tdTransactiondate, string tcFilelocation, int tnCommonFileformat, int tnAsbadetails)
        {
            // The empty string array goes in the second position, and the name/value pairs follow
            // in strict alternation; dropping one name or value shifts every later pair.
            DataSet loResult = loLdcommon.Ld_Procedure("DirectPayoutupload", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter, "tcDematsettlementfilter", tcDematsettlementfilter,
                "tcPayinpayoutsettlementfilter", tcPayinpayoutsettlementfilter,
                "tcExCashsettlementfilter", tcExCashsettlementfilter, "tcDematdetails", tcDematdetails,
                "tcFilename", tcFilename, "tcFileDirectory", tcFileDirectory, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcDepository", tcDepository,
                "tdLedgerupto", tdLedgerupto, "tcNodeliverysettlementfilter", tcNodeliverysettlementfilter,
                "tcExchangeOperation", tcExchangeOperation, "tnNextSettlement", tnNextSettlement,
                "tnSettlementtype", tnSettlementtype, "tcMainFilename", tcMainFilename,
                "tdTransactiondate", tdTransactiondate, "tcFilelocation", tcFilelocation,
                "tnCommonFileformat", tnCommonFileformat, "tnAsbadetails", tnAsbadetails);
            // Copy detaches the table from the local DataSet. If the procedure returns no tables,
            // Tables[0] throws, and nothing here catches it.
            return loResult.Tables[0].Copy();
        }

        /// <summary>Saves the pay-in file's records; true when the procedure reports it done.</summary>
        public bool SavePayinupload(int tnDatasessionid, string tcSource, ldclasslibrary loLdcommon,
            string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcDepository, DateTime tdTransactiondate, string tcPayinxmlfile, string tcFilepath,
            int tnHoldalwaysclear, ldclasslibrary loAldeRia, DateTime tdPayoutdate, DateTime tdDeliveryoutdate,
            string tcSettlementnofilter, int tnBlockrecord)
        {
            // The returned DataSet is ignored; only the message the session records is used.
            loLdcommon.Ld_Procedure("SavePayinupload", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcSource", tcSource, "tcFileDirectory", tcFileDirectory,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tcDepository", tcDepository, "tdTransactiondate", tdTransactiondate, "tcPayinxmlfile", tcPayinxmlfile,
                "tcFilepath", tcFilepath, "tnHoldalwaysclear", tnHoldalwaysclear, "tdPayoutdate", tdPayoutdate,
                "tdDeliveryoutdate", tdDeliveryoutdate, "tcSettlementnofilter", tcSettlementnofilter,
                "tnBlockrecord", tnBlockrecord);
            // Success means an exact match with the library's done constant; any other message,
            // including a partial or padded one, gives false.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }
    }
}
