using System.Data;

namespace DAL
{
    /// <summary>
    /// The scrip-wise markup screen's pick lists read through this class: clients (table 0) and
    /// scrips (table 1) for the two angles, as dalScripWiseDeliveryMarkup reads them, with no
    /// client range; and the release of the session's connection.
    /// </summary>
    public partial class dalTransactionDeletion : System.IDisposable
    {
        public DataSet getClientlisttable(int clientcodeAngle, int ScripCodeAngle, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend, string tcClientfilter)
        {
            using (dalScripWiseDeliveryMarkup loDal = new dalScripWiseDeliveryMarkup(CurrUserObj))
            {
                return loDal.getClientlisttable(clientcodeAngle, ScripCodeAngle, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring, tcFostring, tcBackend,
                    string.Empty, string.Empty, string.Empty, string.Empty, tcClientfilter);
            }
        }

        public void Dispose()
        {
            DBConnection.Kill(oLdClassPitch);
        }
    }
}
