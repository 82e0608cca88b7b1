/*
 * Saves one product master record through the data layer and fetches the product list as a
 * compressed payload. The fetch logs an option-history entry and reads a DataSet. It takes the
 * total count from a second table when present and maps the first table's rows, filling defaults
 * for any missing column. The save returns the data layer's message and throws only when that
 * message lacks the fixed success prefix and ErrorHelper flags it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllProductMaster
    {

        public bllProductMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private Model.modUser CurrUserObj { get; set; }


        /// <summary>
        /// gMessage is set to empty and is not filled here. A reply starting with "Successfully
        /// Record " skips the error check. A null reply throws NullReferenceException at
        /// StartsWith.
        /// </summary>
        public string SetProductMaster(Model.GetProductMaster vProductParam, string UserAction, out string gMessage)
        {
            string gErrorDesc = string.Empty;
            gMessage = string.Empty;
            string msg = new DAL.dalProductMaster(CurrUserObj).SetProductMaster(vProductParam, UserAction);
            if (!msg.StartsWith("Successfully Record ") && DAL.ErrorHelper.HasError(msg, out gErrorDesc))
            {
                throw new Exception(gErrorDesc);
            }
            return msg;
        }

        public Model.clsZipFile GetFullProductMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            string tcDescription = Reports.StringTable.Get(661034) + tcOptionType + Reports.StringTable.Get(66054);
            string tcOperation = Reports.StringTable.Get(107117);
            int tnOptionId = 1876;
            new DAL.dalBranoMex(CurrUserObj).OptionHistory(tcOperation, tcDescription, tnOptionId, Reports.StringTable.Get(11423), "", "", 0, true, 1);
            // vCount is reset here, then set by the data layer; a second table overrides it with
            // its first cell.
            vCount = 0;
            Model.ListContainer lstContainer = new Model.ListContainer();
            DataSet valDS = new DAL.dalProductMaster(CurrUserObj).GetFullProductMaster(vRecordnumber, AllRecords, out vCount);
            if (valDS.Tables.Count >= 0)
            {
                if (valDS.Tables.Count > 1)
                {
                    vCount = Convert.ToInt32(valDS.Tables[1].Rows[0][0]);
                }

            }

            // This mapper does not return null: an empty table gives an empty list, which is then
            // compressed.
            List<Model.GetProductMaster> data = GetProductMasterList(valDS.Tables[0]);


            return Compressor.Execute<List<Model.GetProductMaster>>(data, true, false, "");

        }



        /// <summary>
        /// Every field is read only when its column exists. Without it, numbers get 0 and text gets
        /// an empty string. Text that bllBase.String returns as null falls back to a string-table
        /// default instead.
        /// </summary>
        private List<Model.GetProductMaster> GetProductMasterList(DataTable DT)
        {
            List<Model.GetProductMaster> lstApps;

            // CASIANDRBALANCE comes from the same column as NASIANDRBALANCE: a value of 1 picks
            // one label, and any other value or a missing column picks the other. NROWNUMBER comes
            // from the row's position rather than any column, so the first row is 1 and the tenth
            // is 10.
            lstApps = DT.Rows.Cast<DataRow>().Select(dataRow => new Model.GetProductMaster
            {
                NPRODUCTCODE = DT.Columns.Contains(Reports.StringTable.Get(483689)) ? bllBase.Int32(dataRow[Reports.StringTable.Get(483689)]) : 0,
                CSEGMENT = DT.Columns.Contains(Reports.StringTable.Get(306270)) ? (bllBase.String(dataRow[Reports.StringTable.Get(306270)], true) ?? Reports.StringTable.Get(8730)) : "",
                CPRODUCTDESCRIPTION = DT.Columns.Contains(Reports.StringTable.Get(317136)) ? bllBase.String(dataRow[Reports.StringTable.Get(317136)], true)??Reports.StringTable.Get(8730) : "",
                CPRODTYPE = DT.Columns.Contains(Reports.StringTable.Get(1028000)) ? bllBase.String(dataRow[Reports.StringTable.Get(1028000)], true)??Reports.StringTable.Get(8730) : "",
                CFTFRONTENDPRODCODE = DT.Columns.Contains(Reports.StringTable.Get(1265548)) ? bllBase.String(dataRow[Reports.StringTable.Get(1265548)], true)??Reports.StringTable.Get(8730) : "",
                CASIANPROFILE = DT.Columns.Contains(Reports.StringTable.Get(1265587)) ? bllBase.String(dataRow[Reports.StringTable.Get(1265587)], true)??Reports.StringTable.Get(8730) : "",
                NASIANDRBALANCE = DT.Columns.Contains(Reports.StringTable.Get(1265614)) ? bllBase.Int32(dataRow[Reports.StringTable.Get(1265614)]) : 0,
                CASIANDRBALANCE = DT.Columns.Contains(Reports.StringTable.Get(1265614)) ? bllBase.Int32(dataRow[Reports.StringTable.Get(1265614)]) == 1 ? Reports.StringTable.Get(14870) : Reports.StringTable.Get(32440) : Reports.StringTable.Get(32440),
                NASIANSUFFIX = DT.Columns.Contains(Reports.StringTable.Get(1265639)) ? bllBase.Int32(dataRow[Reports.StringTable.Get(1265639)]) : 0,
                CTRADESUFFIX = DT.Columns.Contains(Reports.StringTable.Get(1265664)) ? bllBase.String(dataRow[Reports.StringTable.Get(1265664)], true)??Reports.StringTable.Get(8730) : "",
                NEQUATEFRONTENDCODE = DT.Columns.Contains(Reports.StringTable.Get(1265689)) ? bllBase.Int32(dataRow[Reports.StringTable.Get(1265689)]) : 0,
                NROWNUMBER = DT.Rows.IndexOf(dataRow) + 1,
            }).ToList();
            return lstApps;

        }


    }
}
