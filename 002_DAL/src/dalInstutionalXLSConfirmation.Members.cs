using System;
using System.Data;

namespace DAL
{
    public partial class dalInstutionalXLSConfirmation
    {
        /// <summary>
        /// The clients to confirm, with the screen's clearing method: hands on to the client list
        /// of the given filters.
        /// </summary>
        public DataTable InstXLSGetClient(string tcClientFilter, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcCashclientfilter, string tcfoclientfilter, int tnClearingmethod)
        {
            return InstXLSGetClient(tcClientFilter, tdTransactiondate, tnAnglselection, tcContractselfilter, tcCashclientfilter, tcfoclientfilter);
        }

        /// <summary>
        /// The confirmation rows of one client: runs InsertFIIXLSConfirmation with the client, the
        /// date, the selection, the filters and the clearing method as parameters and returns its
        /// tables; the session's error text is raised.
        /// </summary>
        public DataSet InsertFIIXLSConfirmation(string tcInternalcode, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcFamilyfilter, bool tlGenerate, string tcCashclientfilter, string tcfoclientfilter, string tcClientname, int tnClearingmethod)
        {
            try
            {
                DataSet loResult = gobjLibrary.Ld_Procedure("InsertFIIXLSConfirmation", new string[0],
                    "tcInternalcode", tcInternalcode, "tdTransactiondate", tdTransactiondate, "tnAnglselection", tnAnglselection,
                    "tcContractselfilter", tcContractselfilter, "tcFamilyfilter", tcFamilyfilter, "tlGenerate", tlGenerate,
                    "tcCashclientfilter", tcCashclientfilter, "tcfoclientfilter", tcfoclientfilter, "tcClientname", tcClientname,
                    "tnClearingmethod", tnClearingmethod);
                gcErrormessage = gobjLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                return loResult;
            }
            finally
            {
                DBConnection.Kill(gobjLibrary);
            }
        }
    }
}
