/*
 * Each public method first records an option-history entry through dalLDClassLibrary, with the
 * client code and the number 2707. It then calls dalderia with the shared ldclasslibrary object.
 * dalderia reports failure through that object's gcErrormessage, which the method turns into an
 * exception after the call.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldmasters;
using schilcustomization;
using Ldcommon;


namespace DAL
{
    /// <summary>
    /// Reads and saves receipt entry movements through dalderia, using the connection object opened
    /// in the constructor. Each public method passes that object to DBConnection.Kill when it
    /// finishes.
    /// </summary>
    public class dalRcptEntMvmt
    {
        private Database db;
        string errorMessage;
        modUser _CurrUserObj;
        Ldcommon.ldclasslibrary objAldeRia = null;
        DataTable dtBankEntries = null;

        //Constructors start here
        public dalRcptEntMvmt(modUser vCurrUserObj)
        {
            // The ldclasslibrary object must exist before Initconnection runs, because that call
            // receives it along with the user.
            objAldeRia = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            string Err = DBConnection.Initconnection(CurrUserObj, objAldeRia, "");
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable getReceiptEntryMovement(string vClientCode)
        {
            DataTable dt = new DataTable();
            // For client code C001 the history text is ClientCode:C001.
            string strHistory = "ClientCode:" + vClientCode;
            string objname = "ALDERIA";
            int scrno = 2707;
            try
            {
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dalobj.OptionHistory(objname, strHistory, scrno, " ", "", "", 0, true);
                dalderia schilobj = new dalderia();
                // The client's bank entries come back as a DataTable, and any failure is read from
                // objAldeRia afterwards instead of being caught here.
                dt = schilobj.getBankentries(vClientCode, objAldeRia);

                errorMessage = objAldeRia.gcErrormessage;
                // When ErrorHelper.HasError finds error text, the method throws, so a table is
                // never returned together with an error. Kill in the finally block still runs as
                // the exception leaves.
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
            }
            finally
            {
                DBConnection.Kill(objAldeRia);
            }
            return dt;

        }

        public Boolean setReceiptEntryMovement(string vReceiptSpanXmlFile, string vClientCode)
        {
            Boolean lReceiptSuccess = true;
            string strHistory = "ClientCode:" + vClientCode;
            string objname = "ALDERIA";
            int scrno = 2707;
            try
            {
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dalobj.OptionHistory(objname, strHistory, scrno, " ", "", "", 0, true);
                dalderia schilobj = new dalderia();
                // The boolean from SaveReceiptentries is returned only when gcErrormessage holds
                // no error, and vReceiptSpanXmlFile is passed straight through to dalderia.
                lReceiptSuccess = schilobj.SaveReceiptentries(objAldeRia, vReceiptSpanXmlFile);
                errorMessage = objAldeRia.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
            }
            finally
            {
                // Kill runs on success and on error alike. Nothing in the class calls
                // Initconnection again, so a later call on the same instance reuses the object
                // already passed to Kill.
                DBConnection.Kill(objAldeRia);
            }
            return lReceiptSuccess;
        }
    }
}
