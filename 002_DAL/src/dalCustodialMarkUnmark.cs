/*
 * Reads and saves custodial mark/unmark data for one user through an exchange-contract component,
 * with a shared Ldcommon library object carrying the connection and the error state. The
 * constructor must run first: it sets the user, resolves the database and initialises ld's
 * connection. Each public method writes an option-history entry, calls the contract with ld, then
 * reads ld.gcErrormessage and turns any reported error into an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic;

namespace DAL
{
    public partial class dalCustodialMarkUnmark
    {
        #region Object declarations
       
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        private string mStrlicensekey;
        private modUser _CurrUserObj;
        /// <summary>
        /// Passed to every contract call; its gcErrormessage is read after each call to detect
        /// failures.
        /// </summary>
        private Ldcommon.ldclasslibrary ld = null;
        #endregion

        #region Constructor
       
        public dalCustodialMarkUnmark(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            ld = new Ldcommon.ldclasslibrary();
            // Initconnection comes after ld is created because it is handed ld and sets up its
            // connection for the current user.
            string msg = DBConnection.Initconnection(CurrUserObj, ld, "");
        }
        #endregion
               
          #region Properties

        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion

         public DataTable getCustodialMarkupdetails(Model.modCustodialMarkUnmarkparam param)
         {          
             // Only angle selections 1 and 2 are logged, each under its own log id (1146 or 1952);
             // any other value skips the history entry but still runs the query.
             if (param.tnAngleselection == 1)
             {
                 dalLDClassLibrary libaryobj = new dalLDClassLibrary(CurrUserObj);
                 libaryobj.OptionHistory("30002", "Validating Filters CustMarkTotrEx"
                            + Convert.ToDateTime(param.Trasdt).ToString("yyyy/MM/dd"), 1146, "Success", "", "", 0, true);
             }
             else if (param.tnAngleselection == 2)
             {
                 dalLDClassLibrary libaryobj = new dalLDClassLibrary(CurrUserObj);
                 libaryobj.OptionHistory("30002", "Validating Filters CustMarkTotrEx"
                            + Convert.ToDateTime(param.Trasdt).ToString("yyyy/MM/dd"), 1952, "Success", "", "", 0, true);
             }

            string GstrError = string.Empty;
            contract.exchangecontract objcontract = new contract.exchangecontract();
            System.Data.DataTable dt;
            // Trasdt is converted twice and passed as both the start and the end date, so the
            // query covers that single transaction date.
            dt = objcontract.getCustmarkup(ld, Convert.ToDateTime(param.Trasdt), Convert.ToDateTime(param.Trasdt), param.tcCashsettlementfilter
                , param.tcFosettlementfilter, param.tcTrantype, param.ClientCode, param.ScripCode, param.tnAngleselection);
            // The error is read from ld after the call; if HasError reports one, the table is
            // discarded and the message is thrown as a plain Exception.
            GstrError = ld.gcErrormessage;  
            if (ErrorHelper.HasError(GstrError)) { throw new Exception(GstrError); }
            return dt;
         }
         public string SaveCustodialMark(String xmlFileName, Model.modCustodialMarkUnmarkparam param)
         {
             // Same angle-selection logging rule as the read method, with a message for the
             // update.
             if (param.tnAngleselection == 1)
             {
                 dalLDClassLibrary libaryobj = new dalLDClassLibrary(CurrUserObj);
                             libaryobj.OptionHistory("30002", "Updating Custodial Mark in TrEx"
                                                            + Convert.ToDateTime(param.Trasdt).ToString("yyyy/MM/dd"), 1146, "Success", "", "", 0, true);
             }
             else if (param.tnAngleselection == 2)
             {
                 dalLDClassLibrary libaryobj = new dalLDClassLibrary(CurrUserObj);
                             libaryobj.OptionHistory("30002", "Updating Custodial Mark in TrEx"
                                                            + Convert.ToDateTime(param.Trasdt).ToString("yyyy/MM/dd"), 1952, "Success", "", "", 0, true);
             }

             string GstrError = string.Empty;
             contract.exchangecontract objcontract = new contract.exchangecontract();
             string mlMarkup;
             // xmlFileName is handed to the contract as is; the returned string reaches the caller
             // only when ld reports no error.
             mlMarkup = objcontract.UpdateCustmarkunmark(ld, Convert.ToDateTime(param.Trasdt), param.tcTrantype, xmlFileName);
             GstrError = ld.gcErrormessage;              
             if (ErrorHelper.HasError(GstrError)) { throw new Exception(GstrError); }
             return mlMarkup;
         }
    }
}
