/*
 * Lists and deletes demat stock transfers through Manualdemat.dematdetails. The constructor stores
 * the user, gets the Enterprise Library database for that user and opens a connection on an
 * ldclasslibrary object. Each public method first writes an option-history entry, then calls
 * dematdetails with that object and turns its gcErrormessage into an exception. In finally it
 * releases the connection and disposes the dematdetails instance.
 */
namespace DAL
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
    using Model;
    using System;
    using System.Data;
    /// <summary>
    /// Business Process Delete Stock Transfer
    /// </summary>
    public class dalDeleteStockTransfer : DalDispose
    {
        Database db;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        modUser _CurrUserObj;
        /// <summary>
        /// Holds the last error text read from the library by getDeleteStockTransfer.
        /// </summary>
        string errormsg;
        Ldcommon.ldclasslibrary objcls = null;


        public dalDeleteStockTransfer(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(this.CurrUserObj);
            this.objcls = new Ldcommon.ldclasslibrary();
            // The returned text is not inspected; errors surface only through gcErrormessage after
            // a call.
            string DbError = DBConnection.Initconnection(CurrUserObj, this.objcls);
        }

        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }


        #region Deletestockdetails
        /// <summary>
        /// Binding gridcontrol to delete  
        /// </summary>
        /// <param name="nAngleselection"></param>
        /// <param name="cDematsettlementfilter"></param>
        /// <param name="dStartdate"></param>
        /// <param name="dEnddate"></param>
        /// <param name="cScripfilter"></param>
        /// <returns></returns>
        public DataTable getDeleteStockTransfer(int nAngleselection, string cDematsettlementfilter, DateTime dStartdate, DateTime dEnddate, string cScripfilter)
        {
            dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(CurrUserObj);
            // This is written before the try block, so the history entry is recorded even when the
            // fetch later fails.
            dalldclasslibrary.OptionHistory(14790, 1336202, 822, "MM", "", "", 0, true, 1);
            Manualdemat.dematdetails dematdetails = new Manualdemat.dematdetails();
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                // The shared library object carries the connection in and the error text out.
                dt = dematdetails.getIntersettlefordelete(nAngleselection, cDematsettlementfilter, this.objcls, dStartdate, dEnddate, cScripfilter);
                this.errormsg = this.objcls.gcErrormessage;
                if (ErrorHelper.HasError(this.errormsg)) throw new Exception(this.errormsg);
            }
            finally
            {
                DBConnection.Kill(this.objcls);
                dematdetails.Dispose();
                dematdetails = null;
            }
            return dt;
        }

        /// <summary>
        /// Deleting Stock of selected line
        /// </summary>
        /// <param name="cTradexmlfile"></param>
        /// <param name="vError"></param>
        /// <returns></returns>
        public bool setDeleteStockTransfer(string cTradexmlfile, out string vError)
        {
            dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(CurrUserObj);
            dalldclasslibrary.OptionHistory(14790, 1336323, 822, "MM", "", "", 0, true, 1);
            Manualdemat.dematdetails dematdetails = new Manualdemat.dematdetails();
            bool result = false;
            try
            {
                // The outcome flag and the library message are read separately: an error message
                // throws even when the flag is true.
                result = dematdetails.setIntersettletradesfordelete(cTradexmlfile, this.objcls);
                vError = this.objcls.gcErrormessage;
                if (ErrorHelper.HasError(vError)) throw new Exception(vError);
                if (result == true)
                {
                    // On success, a message containing "Insettle !" is replaced with a plain
                    // confirmation; any other message goes back to the caller as it is.
                    if (vError.Contains("Insettle !")) vError = "Stock deleted successfully";
                }
            }
            finally
            {
                DBConnection.Kill(this.objcls);
                dematdetails.Dispose();
                dematdetails = null;
            }
            return result;
        }
        #endregion

    }
}
