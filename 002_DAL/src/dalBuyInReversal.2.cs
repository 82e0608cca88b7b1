using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Windows.Forms;
using static DAL.OMS.DatabaseAccess;
using static DAL.DALConstants;
using Model;


namespace DAL
{
    /// <summary>
    /// Data access for buy-in reversals of short deliveries; each public call logs to option
    /// history, then calls the library, then kills the shared connection.
    /// </summary>
    public partial class dalBuyInReversal : DalDispose
    {

        #region Declaration

        private Database dbLD;

        string strMessage;
        Ldcommon.ldclasslibrary ObjLdctlib = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        #endregion Declaration

        public dalBuyInReversal(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // Assign the user first: GetDatabase reads the backing field, which is null until the
            // property setter has run.
            dbLD = DBHelper.GetDatabase(_CurrUserObj);
            ObjLdctlib = new Ldcommon.ldclasslibrary();
            // The connection is opened once here and killed in each method's finally block, so
            // each instance serves one library call.
            DBConnection.Initconnection(_CurrUserObj, ObjLdctlib, "");
        }


        public Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }
        public DataTable GetBuyInData(int angleselection, Model.BuyInReversalparam param)
        {
            string buyin = "Buy in Code:" + Convert.ToString(param.tcBuyincode);
            // The option history is written before the fetch runs, so a search that later fails is
            // still logged.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Transaction", buyin, 1145, "Search", "", "", 0, true, 1);
            DataTable dataTableBuyInData = null;
            try
            {

                AldeRia.ldclasslibrary ObjLd = new AldeRia.ldclasslibrary();
                dataTableBuyInData = new Shortage.Shortdelivery().Buyreversal(angleselection, 0, "ALL", "", "", (int)param.tnDratleastavg, ObjLdctlib, ObjLd, Convert.ToDouble(param.tnMarkuppercentage), Convert.ToDateTime(param.tdTransactiondate), Convert.ToDateTime(param.tdReversaldate), 0, 0, param.tcBuyincode, param.tcTerminalnumber,(int)param.tnReversalTime, Convert.ToDateTime(param.tcStartTime).ToString("hh:mm:ss tt"), Convert.ToDateTime(param.tcEndTime).ToString("hh:mm:ss tt"), param.tcNSETerminalnumber, param.tnInterexchangebuy);
                // The library reports failure through gcErrormessage instead of throwing, so this
                // must be read right after the call.
                strMessage = ObjLdctlib.gcErrormessage;
                if (ErrorHelper.HasError(strMessage))
                {
                    throw new Exception(strMessage);
                }
            }
            finally
            {
                // Runs on success and on failure, which leaves ObjLdctlib's connection closed for
                // any later call on this object.
                DBConnection.Kill(ObjLdctlib);
            }
            return dataTableBuyInData;
        }
        public string SaveBuyinReversal(string xmlfile, Model.BuyInReversalparam param)
        {
            string buyin = "Buy in Code:" + Convert.ToString(param.tcBuyincode);
            // Logged under the same option number and "Search" action as the fetch, so a save
            // shows in the history as a search.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Transaction", buyin, 1145, "Search", "", "", 0, true, 1);
            string result = string.Empty;
            string strMessage1 = string.Empty;
            try
            {

                AldeRia.ldclasslibrary ObjLd = new AldeRia.ldclasslibrary();
                // Only the date part of the reversal date is passed; any time of day is dropped.
                result = new Shortage.Shortdelivery().SaveBuyreversal(ObjLdctlib, xmlfile, Convert.ToDateTime(param.tdReversaldate).Date, param.tcBuyBooktypecode, ObjLd, param.tcBuyincode);
                strMessage1 = ObjLdctlib.gcErrormessage;
                if (ErrorHelper.HasError(strMessage1))
                {
                    throw new Exception(strMessage1);
                }
            }            
            finally
            {
                DBConnection.Kill(ObjLdctlib);
            }
            return result;
        }
    }
}
