using System.Data;

namespace DAL
{
    /// <summary>
    /// Delivery position of the firm: the demat instructions (getDeliveryPosition) and the
    /// deliverable / receivable position per client and scrip (getDeliveryPositionR), under the
    /// screen's settlement, client and scrip filters, plus the firm's print order.
    /// </summary>
    public class dalDeliveryPosition
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalDeliveryPosition(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// The firm's print order for the position: "2" sorts by name, any other value by code.
        /// Empty when the firm has none set.
        /// </summary>
        public string getOrderby()
        {
            DataTable dt = dalProcedure.Table(moDatabase, "USP_GET_DELPOSITION_ORDERBY", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
            return dt.Rows.Count > 0 ? bllBase.String(dt.Rows[0][0]) : string.Empty;
        }

        /// <summary>Demat instructions of the selected settlements (RTACODE, DEMATNO, EXCODE, ...).</summary>
        public DataTable getDeliveryPosition(string tcDematsettlementfilter, string tcClientfilter, string tcScripfilter, string tcMainstring, string tcSubstring, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcOptionType, string tcStartclientname, string tcEndclientname, string tcStartclientcode, string tcEndclientcode, string tcStartscripcode, string tcEndscripcode, string tcStartscripname, string tcEndscripname)
        {
            return GetPosition("USP_DELIVERYPOSITION", tcDematsettlementfilter, tcClientfilter, tcScripfilter, tcMainstring, tcSubstring, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcOptionType, tcStartclientname, tcEndclientname, tcStartclientcode, tcEndclientcode, tcStartscripcode, tcEndscripcode, tcStartscripname, tcEndscripname);
        }

        /// <summary>Deliverable (NDELQTY above 0) and receivable (below 0) position per client and scrip.</summary>
        public DataTable getDeliveryPositionR(string tcDematsettlementfilter, string tcClientfilter, string tcScripfilter, string tcMainstring, string tcSubstring, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcOptionType, string tcStartclientname, string tcEndclientname, string tcStartclientcode, string tcEndclientcode, string tcStartscripcode, string tcEndscripcode, string tcStartscripname, string tcEndscripname)
        {
            return GetPosition("USP_DELIVERYPOSITION_R", tcDematsettlementfilter, tcClientfilter, tcScripfilter, tcMainstring, tcSubstring, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcOptionType, tcStartclientname, tcEndclientname, tcStartclientcode, tcEndclientcode, tcStartscripcode, tcEndscripcode, tcStartscripname, tcEndscripname);
        }

        private DataTable GetPosition(string vProcedure, params string[] vFilters)
        {
            string[] lcNames = { "ICDEMATSETTLEMENTFILTER", "ICCLIENTFILTER", "ICSCRIPFILTER", "ICMAINSTRING", "ICSUBSTRING", "ICNODELFILTER", "ICPHYSICALFILTER", "ICDEMATFILTER", "ICSETTLEMENTFILTER", "ICOPTIONTYPE", "ICSTARTCLIENTNAME", "ICENDCLIENTNAME", "ICSTARTCLIENTCODE", "ICENDCLIENTCODE", "ICSTARTSCRIPCODE", "ICENDSCRIPCODE", "ICSTARTSCRIPNAME", "ICENDSCRIPNAME" };
            object[] loParameters = new object[2 * lcNames.Length + 2];
            loParameters[0] = "ICFIRMNUMBER";
            loParameters[1] = CurrUserObj.FirmNumber;
            for (int i = 0; i < lcNames.Length; i++)
            {
                loParameters[2 * i + 2] = lcNames[i];
                loParameters[2 * i + 3] = vFilters[i];
            }
            return dalProcedure.Table(moDatabase, vProcedure, loParameters);
        }
    }
}
