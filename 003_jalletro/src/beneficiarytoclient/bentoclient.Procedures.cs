using System;
using Ldcommon;

namespace beneficiarytoclient
{
    /// <summary>
    /// The beneficiary-to-beneficiary members DAL asks bentoclient for that no file holds. Each runs
    /// the procedure of its name through the session (ldclasslibrary.Ld_Procedure); the status is
    /// left in the session's gcErrormessage.
    /// </summary>
    public partial class bentoclient
    {
        /// <summary>
        /// Adds the transfers chosen in the XML file, for the transfer and execution dates, with
        /// the reason and the settlement (exchange, group, number) they are booked under; entered
        /// per product when tlProductwiseentry is set. True when the procedure is done.
        /// </summary>
        public bool BentoBenAddition(ldclasslibrary loLdcommon, string tcXmlFile, DateTime tdTransferdate, DateTime tdExecutiondate,
            string tcReason, string tcExchcode, string tcGroupcode, string tcVallan, bool tlProductwiseentry)
        {
            loLdcommon.Ld_Procedure("BentoBenAddition", new string[0], "tcXmlFile", tcXmlFile, "tdTransferdate", tdTransferdate,
                "tdExecutiondate", tdExecutiondate, "tcReason", tcReason, "tcExchcode", tcExchcode, "tcGroupcode", tcGroupcode,
                "tcVallan", tcVallan, "tlProductwiseentry", tlProductwiseentry);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }
    }
}
