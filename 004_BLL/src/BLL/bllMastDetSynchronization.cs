/*
 * Business-layer wrapper whose data-layer calls are each built with the stored user: one method
 * turns firm master rows into a list and compresses it into a zip model, the other logs a
 * view-option history entry and then returns synchronization details.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;


namespace BLL
{
    public class bllMastDetSynchronization : BllDisposable
    {
        public string _OptionType = string.Empty;

        /// <summary>
        /// Every method builds its data-access objects from this user, so it must be set before
        /// they run.
        /// </summary>
        public bllMastDetSynchronization(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        Model.modUser CurrUserObj { get; set; }


        public Model.clsZipFile getFirm()
        {
            DataTable tbl = null;
            bllCommon commobj = new bllCommon();
            tbl = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            List<Model.GetFirmMaster> lstGetFirmMaster = bllCommon.FillGetFirmMasterSC(tbl);
            return Compressor.Execute(lstGetFirmMaster, true, false, "");
        }


        public Model.modMastDetSynch GetSynchDetails(string tcCompFilter, int tcncliadddet, int tcncliuccdet, int tcncliemaildet, int tcncliuserdeffield, int tcnclicontropt, int tcncliremissierdet)
        {
            string vKeyVal = "MastDetSynch";
            string vKeyDesc = "System:View Option";
            int vNetSalesProgID = 1379;
            (new DAL.dalLDClassLibrary(CurrUserObj)).OptionHistory(vKeyDesc, vKeyVal, vNetSalesProgID, "System:View Option", "", "", 0, true, 1);

            // The filter and flag values are passed through to the data layer unchanged.
            return new DAL.dalMastDetSynchronization(CurrUserObj).GetSynchDetails(tcCompFilter, tcncliadddet, tcncliuccdet, tcncliemaildet, tcncliuserdeffield,tcnclicontropt,tcncliremissierdet);
        }


    }
}
