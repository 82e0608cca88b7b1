using System;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using A;
using Ldcommon;

namespace DAL
{
	/// <summary>
	/// Data access for custodial mark and unmark details.
	/// </summary>
	public partial class dalCustodialMarkUnmark: DalDispose
    {

        //*****Declaring Variables
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbLdDatabase;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Model.modUser mCurrUserObj;
		private string mDBSlip;
		ldclasslibrary uobjldclasslibrary = null;

		/// <summary>
		/// Gets the database for this user and opens a connection on a new ldclasslibrary; the load
		/// and save calls below run their back-end work through that object.
		/// </summary>
		public dalCustodialMarkUnmark(Model.modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
			dbLdDatabase = DBHelper.GetDatabase(CurrUserObj);
			uobjldclasslibrary = new ldclasslibrary();
			string strMsg = DBConnection.Initconnection(CurrUserObj, uobjldclasslibrary,"");
		}

		public Model.modUser CurrUserObj
		{
			get
			{
				return this.mCurrUserObj;
			}
			set
			{
				this.mCurrUserObj = value;
			}
		}

        /// <summary>
        /// Loads custodial mark/unmark details for the single trade date in param.Trasdt.
        /// </summary>
        public DataTable getCustodialMarkupdetails(Model.modCustodialMarkUnmarkparam param)
        {
            string errStr = string.Empty;
            DataTable dt = new DataTable();
            Custmarkunmark.Custodiantomarkorunmark GetCustodialMarkUnmarkData = new Custmarkunmark.Custodiantomarkorunmark();
            // Logs the view as equity cash (1) or equity derivatives (2); any other selection
            // value logs nothing but still runs the query.
            if (param.tnAngleselection == 1)
            {
                dalLDClassLibrary uobjDalWindowActivityLog = new dalLDClassLibrary(CurrUserObj);

                uobjDalWindowActivityLog.OptionHistory("CM", "Custodial Mark Unmark Details of Equity Cash from form : " + Convert.ToDateTime(param.Trasdt).ToString(c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(470694)), 116, "", "", "", 0, true, 1);
            }
            else if (param.tnAngleselection == 2) // equity derivative
            {

                dalLDClassLibrary uobjDalWindowActivityLog = new dalLDClassLibrary(CurrUserObj);

                uobjDalWindowActivityLog.OptionHistory("CM", "Custodial Mark Unmark Details of FO from form : " + Convert.ToDateTime(param.Trasdt).ToString(c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(470694)), 1952, "", "", "", 0, true, 1);
            }



            try
            {
                // The same date is passed as both range bounds, so only one day is returned.
                dt = GetCustodialMarkUnmarkData.getCustmarkup(uobjldclasslibrary, Convert.ToDateTime(param.Trasdt), Convert.ToDateTime(param.Trasdt), param.tcCashsettlementfilter, param.tcFosettlementfilter, param.tcTrantype, param.ClientCode, param.ScripCode ,param.tnAngleselection);
                // The back end reports failure through gcErrormessage rather than by throwing, so
                // it is checked after the call and raised as an exception.
                errStr = uobjldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(errStr))
                {
                    throw new Exception(errStr);
                }
            }
            finally
            {
                // Kills the connection whether or not the call failed, so any later call on this
                // instance would run after Kill.
                DBConnection.Kill(uobjldclasslibrary);
            }
            return dt;
        }

        /// <summary>
        /// Saves the marking prepared in xmlFileName for the trade date and returns the back end's
        /// result string.
        /// </summary>
        public string SaveCustodialMark(string xmlFileName, Model.modCustodialMarkUnmarkparam param)
        {
            string errStr = string.Empty;

            Custmarkunmark.Custodiantomarkorunmark SaveCustodialMarkUnmarkData = new Custmarkunmark.Custodiantomarkorunmark();
            string strResultString = string.Empty;

            if (param.tnAngleselection == 1)
            {

                dalLDClassLibrary uobjDalWindowActivityLog = new dalLDClassLibrary(CurrUserObj);

                uobjDalWindowActivityLog.OptionHistory("CM", "Custodial Mark Unmark Details of Equity Cash : " + Convert.ToDateTime(param.Trasdt).ToString(c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(470694)), 116, "", "", "", 0, true, 1);
            }
            else if (param.tnAngleselection == 2) // equity derivative
            {

                dalLDClassLibrary uobjDalWindowActivityLog = new dalLDClassLibrary(CurrUserObj);

                uobjDalWindowActivityLog.OptionHistory("CM", "Custodial Mark Unmark Details of Fo : " + Convert.ToDateTime(param.Trasdt).ToString(c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(470694)), 1952, "", "", "", 0, true, 1);
            }

           
            try
            {
                // Unlike the load, this passes no client, scrip or settlement filters.
                strResultString = SaveCustodialMarkUnmarkData.UpdateCustmarkunmark(uobjldclasslibrary, Convert.ToDateTime(param.Trasdt), param.tcTrantype, xmlFileName);
                errStr = uobjldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(errStr))
                {
                    throw new Exception(errStr);
                }
            }
            finally
            {
                DBConnection.Kill(uobjldclasslibrary);
            }
            

            return strResultString;
        }

    }
    
}
