/*
 * Builds the firm-number list for the inactive-client deletion work and passes deletion requests
 * to the data layer. getFirmNum reads firm master rows, maps each to a DelInactiveClients item and
 * returns the list compressed. The delete methods forward to GarreZoactiveClient with the
 * constructor's user.
 */
namespace BLL
{
    using DAL;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public class BLLDelInactiveClient : BllDisposable
    {
        public BLLDelInactiveClient(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        public clsZipFile getFirmNum()
        {
            DataTable dt = new DataTable();
            dt = new dalLDClassLibrary(this.CurrUserObj).GetFirmMaster("");
          
            List<DelInactiveClients> vSC = FillGetFirmMasterSC(dt);
            clsZipFile z = Compressor.Execute<List<DelInactiveClients>>(vSC, true, false, "");
            return z;
        }
        public static List<DelInactiveClients> FillGetFirmMasterSC(DataTable vDataTable)
        {
            List<DelInactiveClients> vSC = null;
            try
            {
                // Each row yields one item, with NSelect false so no firm starts selected.
                vSC = vDataTable.Rows.Cast<DataRow>().Select(r => new DelInactiveClients()
                {
                    lcFirmNum = bllBase.String(r["GCFirmno"], true),
                    NSelect = false,
                }).ToList();
            }
            finally
            {
            }
            return vSC;
        }
        public int delInactiveClient(string FirmNum)
        {
            GarreZoactiveClient db = new GarreZoactiveClient(this.CurrUserObj);
            return db.delInactiveClient(FirmNum);
        }
        public string delClientList(string cClientCode)
        {
         
            int screenid = 866;
            string type = "Delete Client List";
            dalLDClassLibrary var_ledger_dal = new dalLDClassLibrary(this.CurrUserObj);
            // The history entry for screen 866 is written before the delete is requested, so it is
            // recorded even if the delete then fails.
            var_ledger_dal.OptionHistory("", type, screenid, "", "", "", 0, true, 1);
            GarreZoactiveClient db = new GarreZoactiveClient(this.CurrUserObj);
            return db.delClientList(cClientCode);
        }

        #region private properties
        /// <summary>
        /// Set once by the constructor and passed to every data-layer object created here.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #endregion
    }
}
