using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Velvoro
{
    /// <summary>
    /// The NBFC ledger-and-stock report DAL asks Ashikadetails for. It runs its stored procedure
    /// on the session's connection and returns the rows it gives (null when it fails); the status
    /// is left in the session's gcErrormessage.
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
            return oraprocedure.FillSet(loLdcommon, "pkg_ashikadetails.NbfcLedgerstock", 1, "p_transaction", tdTransaction, "p_financialupto", tdFinancialupto,
                "p_securityfirmnumber", tcSecurityFirmnumber, "p_nbfcfirmnumber", tcNbfcFirmnumber, "p_includemarginaccount", tcIncludeMarginaccount,
                "p_clearbalance", tcClearbalance);
        }

        /// <summary>Ashikadetails holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
