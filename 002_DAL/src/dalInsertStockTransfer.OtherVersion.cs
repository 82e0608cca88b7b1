/*
 * Runs two stock-transfer operations over one Ldcommon.ldclasslibrary session. One loads a
 * DataTable for an exchange code. The other saves a transfer described by two XML file names and
 * the selected exchange item. The constructor stores the user, gets the Enterprise Library
 * database and opens the session with DBConnection.Initconnection. Each public method records an
 * option-history entry, then calls Intersettle.HoldandIntersettle and turns an error reported in
 * gcErrormessage into an exception. In finally it passes the session to DBConnection.Kill, whether
 * or not the call failed.
 */
namespace DAL
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
    using Model;
    using System;
    using System.Data;
    /// <summary>
    /// Business Process Insert Stock Transfer
    /// </summary>
    public class dalInsertStockTransfer : DalDispose
    {
        Database db;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        modUser _CurrUserObj;
        string errormsg;
        /// <summary>
        /// The constructor and both methods share this session object. Each method's finally block
        /// hands it to DBConnection.Kill.
        /// </summary>
        Ldcommon.ldclasslibrary objcls = null;


        public dalInsertStockTransfer(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(this.CurrUserObj);
            this.objcls = new Ldcommon.ldclasslibrary();
            string DbError = DBConnection.Initconnection(CurrUserObj, this.objcls);
        }

        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Fetching Items stock movements details
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataTable getInsertStockDetails(InsertStockTransferparam param)
        {
            dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(CurrUserObj);
            dalldclasslibrary.OptionHistory(14790, 1336501, 818, "MM", "", "", 0, true, 1);
            DataTable dt = new DataTable();
            try
            {
                Intersettle.HoldandIntersettle holdandIntersettle = new Intersettle.HoldandIntersettle();
                dt = holdandIntersettle.MainualIntersettlementinstruction(0, param.ExchCode, objcls);
                // The library reports failure through gcErrormessage instead of throwing. The text
                // is read after each call and, when ErrorHelper.HasError accepts it, rethrown as
                // an Exception.
                errormsg = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormsg)) throw new Exception(errormsg);
            }
            finally
            {
                DBConnection.Kill(this.objcls);
            }
            return dt;
        }

        /// <summary>
        /// Save Stock movement details
        /// </summary>
        /// <param name="tcSummXmlFilename"></param>
        /// <param name="tcStockxmlfile"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public string SaveInsertStockDetails(string tcSummXmlFilename, string tcStockxmlfile, InsertStockTransferparam param)
        {
            dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(CurrUserObj);
            dalldclasslibrary.OptionHistory(14790, 1336622, 818, "MM", "", "", 0, true, 1);
            Intersettle.HoldandIntersettle clshandItnersettle = new Intersettle.HoldandIntersettle();
            string ReturnValue = string.Empty;
            try
            {
                ReturnValue = clshandItnersettle.Savestocktransfer(objcls, tcSummXmlFilename, tcStockxmlfile, Convert.ToDateTime(param.TransDate), param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPNAME, param.SelectedBseEXchItem.GROUPCODE, param.SelectedBseEXchItem.VALLAN, Convert.ToDouble(param.Qty));
                errormsg = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormsg)) throw new Exception(errormsg);
            }
            finally
            {
                DBConnection.Kill(this.objcls);
            }
            return ReturnValue;
        }


    }
}
