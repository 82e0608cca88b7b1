using System;
using System.Data;
using Ldcommon;

namespace Velvoro
{
    /// <summary>
    /// The NBFC ledger-and-stock report DAL asks Ashikadetails for. It runs the stored procedure
    /// of its name through the session (ldclasslibrary.Ld_Procedure) and returns the rows it
    /// gives; the status is left in the session's gcErrormessage.
    /// </summary>
    public class Ashikadetails : IDisposable
    {
        /// <summary>
        /// The NBFC firm's ledger balances and the security firm's stocks of its clients, as at
        /// the transaction date, over the financial year up to tdFinancialupto.
        /// </summary>
        public DataSet NbfcLedgerstock(string tdTransaction, string tdFinancialupto, string tcSecurityFirmnumber, string tcNbfcFirmnumber,
            ldclasslibrary loLdcommon, string tcIncludeMarginaccount, string tcClearbalance)
        {
            return loLdcommon.Ld_Procedure("NbfcLedgerstock", new string[0], "tdTransaction", tdTransaction, "tdFinancialupto", tdFinancialupto,
                "tcSecurityFirmnumber", tcSecurityFirmnumber, "tcNbfcFirmnumber", tcNbfcFirmnumber, "tcIncludeMarginaccount", tcIncludeMarginaccount,
                "tcClearbalance", tcClearbalance);
        }

        /// <summary>Ashikadetails holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
