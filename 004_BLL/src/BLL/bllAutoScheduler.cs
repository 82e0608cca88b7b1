/*
 * Passes a list of scheduler entries to the data layer for insertion, using the user given to the
 * constructor. It returns the data layer's result string, which is also kept in lcReturn.
 */
using System.Collections.Generic;
using Model;
using Newtonsoft.Json;


namespace BLL
{
    public class bllAutoScheduler : BllDisposable
    {
        private modUser CurrUserObj { get; set; }
        private string lcReturn = string.Empty;
        private string lcReturn1 = string.Empty;
        public bllAutoScheduler(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public string InsertData(List<ModelIequateScheduler> lstDetails)
        {
            this.lcReturn = new DAL.dalAutoScheduler(CurrUserObj).InsertData(lstDetails);
            return this.lcReturn;
        }

    }
}
