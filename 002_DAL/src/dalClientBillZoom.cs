using System.Data;

namespace DAL
{
    /// <summary>
    /// The client bill zoom: a client's bill transactions over a range of settlements, with their
    /// totals. The procedure and cursor names are not in the source and were written for this build.
    /// </summary>
    public class dalClientBillZoom : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalClientBillZoom(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Three tables: the transactions, the bill summary and the totals.</summary>
        public DataSet Olebilldisplay(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndSettlement, int tnIgnorefirmnumber, string tcMainstring, int tnIgnoreexchange,
            bool tlFullscripname, string tcClientcode, string tcOperationtype, string tcFirmValue)
        {
            return dalProcedure.Query(moDatabase, "USP_OLEBILLDISPLAY", new[] { "RESULT", "SUMMARY", "TOTALS" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "INENTIREEXCHANGE", tnEntireexchange, "ICEXCHANGECODE", tcExchangecode,
                "INENTIREBOOKTYPE", tnEntirebooktype, "ICBOOKTYPECODE", tcBooktypecode, "INSTARTSETTLEMENT", tnStartsettlement,
                "INENDSETTLEMENT", tnEndSettlement, "INIGNOREFIRMNUMBER", tnIgnorefirmnumber, "ICMAINSTRING", tcMainstring,
                "INIGNOREEXCHANGE", tnIgnoreexchange, "INFULLSCRIPNAME", tlFullscripname, "ICCLIENTCODE", tcClientcode,
                "ICOPERATIONTYPE", tcOperationtype, "ICFIRMVALUE", tcFirmValue);
        }
    }
}
