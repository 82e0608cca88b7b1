/*
 * Produces client pledge report data through the external Sebienreport API and logs each run to
 * the option history first. Both report methods pass the shared library instance created in the
 * constructor to the API, then read its gcErrormessage to detect failure, because the API reports
 * errors there rather than by throwing. getClientPledgeDet also returns the export file names
 * through out parameters and treats an empty result as an error. GetDatFileDet returns whatever
 * table the API produces, without checking whether it is empty.
 */
#region NameSpaces...
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
#endregion


namespace DAL
{
    public class dalClientPledgeRpt
    {
        #region Variable Declaration

        Database gDatabase;
        string gcError;
        Model.modUser modUserObj;
        /// <summary>
        /// Shared with every API call below: the constructor initializes its connection, and after
        /// each call its gcErrormessage is the only failure signal that is checked.
        /// </summary>
        Ldcommon.ldclasslibrary oClsLdclasslibrary = null;
        DbCommand gcmd = null;
        string gcResult = string.Empty;
        string gcParam = string.Empty;
        #endregion

        #region Variable Declaration
        private Model.modUser CurrUserObj
        {
            get { return modUserObj; }
            set { modUserObj = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Resolves the Enterprise Library database for the user and initializes the shared
        /// library's connection; the string returned by Initconnection is kept only in a local.
        /// </summary>
        public dalClientPledgeRpt(Model.modUser vCurrUserObj)
        {
            oClsLdclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            gDatabase = DBHelper.GetDatabase(CurrUserObj);
            string lcErrormsg = DBConnection.Initconnection(CurrUserObj, oClsLdclasslibrary, string.Empty);
        }
        #endregion
        
        #region Generate ClientPledge Det
        public DataTable getClientPledgeDet(DateTime tdTransactiondate, int tnIncludemarginaccount, int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, DateTime tdSpanDate, int tnRecomade, int tnEntireClientDetails, string tcFilepath, out string tcExportfile, int tnSegmentactivation, string tcOperation, DateTime tdHoldingdate, int tnIncludebentopoolstk, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, int tnFutureflag, DateTime tdFuturedate, int tnIgnoreeconfirm, int tnAngleselection, int tnExcludesebiexceptional, int tnDaytodaypledge, out string tcBlankexportfile)
        {
            string lcErrormsg = string.Empty;
            string lcParam = string.Empty;
            DataTable dt = new DataTable();
            // Both out parameters get a value up front, so they are assigned even when the catch
            // path returns without the API having set them.
            tcBlankexportfile = tcExportfile = string.Empty;
            try
            {
                //Event History
                lcParam = "Process date : " + tdTransactiondate.ToString("dd/MM/yyyy") + "\n";
                // Event 2640 records the process date under the client/demat pledge reports option
                // before the report runs.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Reports --->", lcParam, 2640, "Pledge -- Client/Demat Pledge Reports", "", "", 0, true);

                //Call API

				jalletro.Sebienreport oSebienReport = new jalletro.Sebienreport();

                // The API fills tcExportfile and tcBlankexportfile itself and signals failure
                // through oClsLdclasslibrary.gcErrormessage rather than by throwing.
                dt = oSebienReport.ClientPledgereport(tdTransactiondate, oClsLdclasslibrary, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tdSpanDate, tnRecomade, tnEntireClientDetails, tcFilepath, out tcExportfile, tnSegmentactivation, tcOperation, tdHoldingdate, tnIncludebentopoolstk, tdBentopoolstartdate, tdBentopoolenddate, tnFutureflag, tdFuturedate, tnIgnoreeconfirm, tnAngleselection, tnExcludesebiexceptional, tnDaytodaypledge, out tcBlankexportfile);

                // The library's error message is promoted to a FaultException here, and a null or
                // zero-row table is turned into a "No records found" error.
                lcErrormsg = oClsLdclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg)) 
                    throw new System.ServiceModel.FaultException(lcErrormsg);
                //Validate

                if (dt == null || dt.Rows.Count <= 0) throw new Exception("No records found");
            }
            catch (Exception tException)
            {
                // Every failure, including the FaultException and the empty-result case, is
                // rethrown as a plain Exception carrying the same message; if ErrorHelper.HasError
                // does not treat the message as an error, it is swallowed and dt is returned as it
                // stands.
                lcErrormsg = tException.Message;
                if (ErrorHelper.HasError(lcErrormsg)) 
                    throw new Exception(lcErrormsg);
            }
            return dt;
        }
        #endregion

        #region Generate Dat File
        public DataTable GetDatFileDet(DateTime tdTransactiondate, int tnIncludemarginaccount, int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcFilePath, DateTime tdSpandate, int tnRecomade, int tnIgnoreeconfirm, int tnDaytodaypledge, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, int tnSegmentactivation, string tcOperation, DateTime tdFuturedate, int tnEntireClientDetails, int tnExcludesebiexceptional, int tnFutureflag, DateTime tdHoldingdate, int tnIncludebentopoolstk)
        {
            // A second, fresh library instance is passed to the API alongside the shared one, but
            // the error check below reads only the shared instance.
            Ldcommon.ldclasslibrary loClasslib = new Ldcommon.ldclasslibrary();

            //Event History
            string tcParam = "";
            // Logged as event 9999 with empty parameter text, so no report settings are recorded.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Reports --->", tcParam, 9999, "Pledge -- Client/Demat Pledge Reports", "", "", 0, true);


            //Call API
			jalletro.Sebienreport oSebienReport = new jalletro.Sebienreport();
			DataTable tdTable = new DataTable();
            // The UCC argument is always empty here.
            string tcUcc = "";
            tdTable = oSebienReport.Sebipledgedigitalclifilter(tdTransactiondate, oClsLdclasslibrary, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcUcc, tcFilePath, loClasslib, tdSpandate, tnRecomade, tnIgnoreeconfirm, tnDaytodaypledge, tdBentopoolstartdate, tdBentopoolenddate, tnSegmentactivation, tcOperation, tdFuturedate, tnEntireClientDetails, tnExcludesebiexceptional, tnFutureflag, tdHoldingdate, tnIncludebentopoolstk); ;

            //Validate
            string lcError = oClsLdclasslibrary.gcErrormessage;
            // Unlike getClientPledgeDet, there is no try/catch and no empty check: exceptions from
            // the API propagate unchanged, and a null or empty table reaches the caller.
            if (ErrorHelper.HasError(lcError)) 
                throw new System.ServiceModel.FaultException(lcError);

            return tdTable;
        }
        #endregion
    }
}
