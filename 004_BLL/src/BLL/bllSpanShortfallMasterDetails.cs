/*
 * Business-layer access to shortfall master records, each call building a
 * dalSpanShortfallMasterDetails for the user given to the constructor. Reads turn the returned
 * DataTable into ShortFallMasterSC objects and hand them back packed by Compressor. GetDetail
 * first writes an option-history entry and fetches role buttons, then loads the record.
 * SetSpanshortper hands the model and user action to the data layer and returns its string result.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;

namespace BLL
{
    public class bllSpanShortfallMasterDetails : BllDisposable
    {
        /// <summary>
        /// Stored once at construction and passed to every DAL object this class creates.
        /// </summary>
        private modUser currUserObj { get; set; }

        public bllSpanShortfallMasterDetails(modUser vCurrUserObj)
        {
            currUserObj = vCurrUserObj;
        }

        public clsZipFile Chargecodedet(String tcChargecode)
        {
            DataTable dt = new DAL.dalSpanShortfallMasterDetails(currUserObj).Chargecodedet(tcChargecode);

            // The list is compressed on its own here, without the ListContainer wrapping that
            // GetDetail uses.
            List<ShortFallMasterSC> lstShortFall = PopulateChargecodedet(dt);
            return Compressor.Execute(lstShortFall);
        }

        private List<ShortFallMasterSC> PopulateChargecodedet(DataTable dt)
        {
            List<ShortFallMasterSC> lstShortFall = null;
            try
            {
                // Only CCHARGECODE and CDESCRIPTION are mapped; an empty table gives an empty
                // list, and indexing a column that dt lacks throws.
                lstShortFall = dt.Rows.Cast<DataRow>().Select(x => new ShortFallMasterSC
                {
                    cChargeCode = bllBase.String(x["CCHARGECODE"], true),
                    cDescription = bllBase.String(x["CDESCRIPTION"], true)
                }).ToList();
            }
            finally { }
            return lstShortFall;
        }
        public Model.clsZipFile GetDetail(String tcChargeCode, double lnRecNo, string tcCalledFor, out String[] RoleButton)
        {
            Int32 liOption = 15;
            String tcOption = "Entered In " + tcCalledFor + " Screen";
            // Logs entry to the calling screen as an ADD operation under option 15, stamped with
            // the current time formatted as day/month/year and 24-hour time.
            new dalLDClassLibrary(currUserObj).OptionHistory(Convert.ToString((int)Enuoperationtype.ADD), tcOption, liOption, System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), string.Empty, string.Empty, 0, true, 1);
            RoleButton = null;
            // Role buttons are looked up for the Supervisor, RiskManager and Management roles
            // before the record is read.
            RoleButton = new dalLDClassLibrary(currUserObj).RolesCheck(Convert.ToString((int)LD.RolesMod.Supervisor), Convert.ToString((int)LD.RolesMod.RiskManager), Convert.ToString((int)LD.RolesMod.Management));

            DataTable dt = new DAL.dalSpanShortfallMasterDetails(currUserObj).GetDetail(tcChargeCode, lnRecNo);
            List<ShortFallMasterSC> lstShortFallMaster = PopulateShortFallMaster(dt);

            List<ListContainer> lstListContainer = new List<ListContainer>();
            // Wraps the single list as one collection so the result is a container of collections.
            lstListContainer = Compressor.AddCollection(Compressor.ExeByte(lstShortFallMaster));

            return Compressor.Execute(lstListContainer);
        }


        private List<ShortFallMasterSC> PopulateShortFallMaster(DataTable dt)
        {
            List<ShortFallMasterSC> lstShortFallMaster = null;
            try
            {
                // Column names here differ from those in PopulateChargecodedet, for example
                // CHARGECODE rather than CCHARGECODE.
                lstShortFallMaster = dt.Rows.Cast<DataRow>().Select(x => new ShortFallMasterSC
                {
                    cChargeCode = bllBase.String(x["CHARGECODE"], true),
                    nCashPercent = bllBase.Double(x["CASHPERCENT"]),
                    nCollatralPercent = bllBase.Double(x["COLLATRALPERCENT"]),
                    nIncludePOAStock = bllBase.Double(x["INCLUDEPOASTOCKS"])
                }).ToList();
            }
            finally { }
            return lstShortFallMaster;
        }
        public string SetSpanshortper(ShortFallMasterSC _List,string tcUseraction)
        {
            string lcResult = string.Empty;
            // The DAL string is returned unchanged, with no error check at this level.
            lcResult = new DAL.dalSpanShortfallMasterDetails(currUserObj).SetSpanshortper(_List,tcUseraction);
            return lcResult;
        }
    }
}
