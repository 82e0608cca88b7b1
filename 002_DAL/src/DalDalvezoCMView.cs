using System.Data;

namespace DAL
{
    /// <summary>
    /// Read-only client views of the partner (Dalvezo) client master: the client list and the
    /// detail row of one client. The firm comes from the current user.
    /// </summary>
    public class DalDalvezoCMView
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public DalDalvezoCMView(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Clients of the firm, CLIENT_CODE and CLIENT_NAME.</summary>
        public DataTable getClientView()
        {
            return dalProcedure.Table(moDatabase, "USP_DALVEZO_CLIENTVIEW", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>The master row of one client: branch, address, contact, PAN, DPC rates and status.</summary>
        public DataTable getClientDetailView(Model.ModClient client)
        {
            return dalProcedure.Table(moDatabase, "USP_DALVEZO_CLIENTDETAILVIEW", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", client.clientCode);
        }
    }
}
