/*
 * Wraps the Manualdemat.dematdetails routines that list and delete inter-settlement stock
 * transfers, and ties them to the current user's connection. The constructor sets up the database
 * and runs DBConnection.Initconnection on the shared ldclasslibrary. Each method reads that
 * object's gcErrormessage after its call and throws it as an exception when ErrorHelper.HasError
 * flags it.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public class dalDeleteStockTransfer
    {
        Database db;
        string errstr;
        private modUser CurrUserobj;
        ldclasslibrary objclscommon = null;

        /// <summary>
        /// Goes through the CurrUserObj property, so the database lookup and the connection set-up
        /// use the same user object.
        /// </summary>
        public dalDeleteStockTransfer(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
           
            objclscommon = new ldclasslibrary();
            string rValue = DBConnection.Initconnection(CurrUserObj, objclscommon);

        }

        public modUser CurrUserObj
        {
            get { return CurrUserobj; }
            set { CurrUserobj = value; }
        }

        public DataTable getDeleteStockTransfer(int nAngleselection, string cDematsettlementfilter, DateTime dStartdate, DateTime dEnddate, string cScripfilter)
        {
           
            DataTable lDTable = new DataTable();
            Manualdemat.dematdetails lobj = new Manualdemat.dematdetails();

            lDTable = lobj.getIntersettlefordelete(nAngleselection, cDematsettlementfilter, objclscommon, dStartdate, dEnddate, cScripfilter);
            errstr = objclscommon.gcErrormessage;
            if (ErrorHelper.HasError(errstr))
                throw new Exception(errstr);

            return lDTable;
        }

        /// <summary>
        /// vError carries gcErrormessage back to the caller, and is only returned, not thrown, when
        /// HasError does not flag it.
        /// </summary>
        public bool setDeleteStockTransfer(string cTradexmlfile,out string vError)
        {
            bool isSuccess=false;
            Manualdemat.dematdetails lobj = new Manualdemat.dematdetails();

            isSuccess = lobj.setIntersettletradesfordelete(cTradexmlfile, objclscommon);
            vError = objclscommon.gcErrormessage;
            if (ErrorHelper.HasError(vError))
                throw new Exception(vError);

            // Reached only when HasError let the message through; a successful run whose message
            // contains ORA-20001 is reported with an empty error.
            if (isSuccess && vError.Contains("ORA-20001"))
                vError = "";

            return isSuccess;
        }
    }
}
