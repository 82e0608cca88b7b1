/*
 * Business-layer access to checker/maker exchange parameters. Two reads fetch a DataSet from
 * dalExchangeParameterCkrMkr, map its first table through bllCommon into
 * getExchangeParameterCheckerMaker objects, and return them compressed in a single-entry
 * container. The write passes a list of those objects to the same data layer and turns an error
 * reply other than "DONE" into an exception.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;

namespace BLL
{
    public class bllExchangeParameterCkrMkr : BllDisposable
    {
        #region GlobalVariable
        private modUser CurrUserObj { get; set; }
        #endregion
        #region Constructor

        public bllExchangeParameterCkrMkr(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion
        #region BLL GetExchangeParameterCode()
        public clsZipFile GetExchangeParameterCode(string vCriteria, out string mResult)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            mResult = null;
            List<ListContainer> lstMain = new List<ListContainer>();

            // The DataSet created above is replaced by the one the data layer returns, and mResult
            // carries its status text.
            ds = new dalExchangeParameterCkrMkr(CurrUserObj).GetExchangeParameterCode(vCriteria, out mResult);

            // With no tables, the empty container list is compressed and returned.
            if (ds.Tables.Count >= 1)
            {
                List<getExchangeParameterCheckerMaker> lstExchPramCkrMkr = bllCommon.FillExchangeParameterCodeSC(ds.Tables[0]);

                lstMain = Compressor.AddCollection(new[] { Compressor.ExeByte(lstExchPramCkrMkr) });
            }

            return Compressor.Execute(lstMain);
        }
        #endregion
        #region BLL GetExchangeParameterCkrMkr()
        public clsZipFile GetExchangeParameterCkrMkr(string vExchangecode, out string mResult)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            mResult = null;
            List<ListContainer> lstMain = new List<ListContainer>();

            ds = new dalExchangeParameterCkrMkr(CurrUserObj).GetExchangeParameterCkrMkr(vExchangecode, out mResult);

            if (ds.Tables.Count >= 1)
            {
                // Uses a different mapper from the code lookup, although both produce
                // getExchangeParameterCheckerMaker lists.
                List<getExchangeParameterCheckerMaker> lstExchPramCkrMkr = bllCommon.FillExchangeParameterCheckerMakerSC(ds.Tables[0]);

                lstMain = Compressor.AddCollection(new[] { Compressor.ExeByte(lstExchPramCkrMkr) });
            }

            return Compressor.Execute(lstMain);
        }
        #endregion
        #region BLL SetExchangeParameterCkrMkr()
        public string SetExchangeParameterCkrMkr(List<Model.getExchangeParameterCheckerMaker> vExchangeParameterCkrMkrList, string vCnvrtFlds_02YN, string vCnvrtFlds_YN20, int naspuniqueid ,out string gMessage)
        {
            gMessage = null;
            // gMessage first receives the data layer's out value and is then overwritten by the
            // returned string, so the caller sees the return value.
            gMessage = new dalExchangeParameterCkrMkr(CurrUserObj).SetExchangeParameterCkrMkr(vExchangeParameterCkrMkrList, vCnvrtFlds_02YN, vCnvrtFlds_YN20, naspuniqueid, out gMessage);
            string ExtraStrMsg = string.Empty;
            // A "DONE" reply skips HasError, so an empty string is returned. Any other reply
            // throws when HasError flags it, and otherwise returns what HasError wrote to
            // ExtraStrMsg.
            if (gMessage != "DONE" && ErrorHelper.HasError(gMessage, out ExtraStrMsg))
            { throw new Exception(ExtraStrMsg); }

            return ExtraStrMsg;
        }
        #endregion
    }
}
