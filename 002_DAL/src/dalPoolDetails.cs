/*
 * Fetches pool transaction details as a DataTable. The constructor stores the user, gets a
 * Database from DBHelper and initializes an ldclasslibrary connectivity object through
 * DBConnection.Initconnection. getpooldetails uses that same connectivity object. It first writes
 * an option-history entry, then passes every filter from PoolDetailsparam to
 * benholding.getPooltransaction. It then reads the object's gcErrormessage and throws if an error
 * was recorded.
 */
#region

using System;
using System.Data;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace DAL
{
    public partial class dalPoolDetails : DalDispose
    {
        private modUser mvarCurrUserObj;
        private Database ddbLoginDb;
        private string mvarErrorm;
        private ldclasslibrary objCurrentDbConnectivity = null;

        public dalPoolDetails(modUser vCurrUserObj)
        {
            // Assigning through the property sets mvarCurrUserObj before DBHelper.GetDatabase
            // reads it on the next line.
            this.CurrUserObj = vCurrUserObj;
            ddbLoginDb = DBHelper.GetDatabase(mvarCurrUserObj);
            objCurrentDbConnectivity = new ldclasslibrary();
            string vcMessage = DBConnection.Initconnection(CurrUserObj, objCurrentDbConnectivity);
        }

        #region Created Objects
        public modUser CurrUserObj
        {
            get { return mvarCurrUserObj; }
            set { mvarCurrUserObj = value; }
        }
        #endregion

        public DataTable getpooldetails(PoolDetailsparam param)
        {

            // Both dates are formatted as dd/MM/yyyy inside a fixed "POOL DETAIL" label.
            string vcMsg = "Option Name : - " + "POOL DETAIL" + " From Date:- " + param.Startdate.ToString("dd/MM/yyyy") + " To Date :- " + param.Enddate.ToString("dd/MM/yyyy") + " - " ;
            int vnMsgNo = 863;
            var objCommon3 = new dalLDClassLibrary(CurrUserObj);
            objCommon3.OptionHistory(CurrentDbConnection.Konnection, vcMsg, vnMsgNo, param.cExchangecode, "", "");


            var vcMsgno = string.Empty;
            var toDs = new DataTable();

            var lobjBenholding = new beneficiaryholding.benholding();
            toDs = lobjBenholding.getPooltransaction(1, param.nEntireexchange, param.cExchangecode,
                                                               param.cTransactiontype, param.Startdate, param.Enddate, objCurrentDbConnectivity, param.cDepository, param.nIncludedirectpayout, param.cScripfilter, param.cClientfilter,
                                                               param.nEntirebranch, param.cBranchfilter, param.nEntireregion, param.cRegionfilter, param.nEntirezone, param.cZonefilter);

            // The pool query reports failure through gcErrormessage rather than by throwing, so it
            // must be read after the call.
            vcMsgno = objCurrentDbConnectivity.gcErrormessage;
            if (ErrorHelper.HasError(vcMsgno)) throw new Exception(vcMsgno);
            return toDs;
        }
    }
}
