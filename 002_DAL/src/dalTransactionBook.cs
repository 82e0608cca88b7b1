/*
 * Serves report and register requests through a partial dalTransactionBook derived from
 * DalDispose, holding one ldclasslibrary in _objLdcommon that the constructor prepares with
 * DBConnection.Initconnection. Each method creates its business helper, sometimes writes a history
 * row with the action "WELVELIN", passes _objLdcommon to the helper and throws when
 * ErrorHelper.HasError finds an error in its gcErrormessage. The finally blocks pass _objLdcommon
 * to DBConnection.Kill; the helper is disposed there or right after its call. Pledgepoarecoadd and
 * getOtpnonconfirmationsqoff call Initconnection again before a second helper call.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using commonregister;
using contract;
using genericfunctions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using dradebex;
using Sydalia;
using System.IO;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using spanmargin;
using cashdersttcalc;
using Stampcharges;
using rmsfee;

#endregion

namespace DAL
{
    public partial class dalTransactionBook : DalDispose
    {
        /// <summary>
        /// Hidden from debugger variable windows; code reads it through CurrUserObj.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser currUserObj;
        private Database _vDatabase;
        /// <summary>
        /// Last error text copied from _objLdcommon after a helper call; it keeps that value after
        /// the exception is thrown.
        /// </summary>
        private string gcErrormessage;
        /// <summary>
        /// Shared by every helper call and passed to DBConnection.Kill when each method finishes.
        /// </summary>
        private Ldcommon.ldclasslibrary _objLdcommon = null;
        public OracleDataAdapter moDataadapter = new OracleDataAdapter();

        /// <summary>
        /// _objLdcommon is created before Initconnection because that call takes both the user and
        /// the helper state.
        /// </summary>
        public dalTransactionBook(modUser vCurrUserObj)
        {
             _objLdcommon = new Ldcommon.ldclasslibrary();

             this.CurrUserObj = vCurrUserObj;
             string connectivity = DBConnection.Initconnection(CurrUserObj, _objLdcommon,"");
        }

        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        #region "DataSet"
        #region "public DataTable Spanconcentration(DateTime tdStartdate,DateTime tdEnddate,int tnAngleselection,string tcOptiontype)"
        /// <summary>
        /// nAccessFrom defaults to 1 and is passed to every history row written here; the other
        /// methods in this file pass a fixed 1.
        /// </summary>
        public DataTable Spanconcentration(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcOptiontype, int nAccessFrom = 1)
        {
            exchangemargin objspanmargin = new exchangemargin();
            try
            {
                if (tnAngleselection == 1)
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("ABS_TransBook", "Ab_Spanconcentration_NSECM", 1154, "WELVELIN", "", "", 0, true, nAccessFrom);
                else if (tnAngleselection == 2)
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("ABS_TransBook", "Ab_Spanconcentration_NSEFO", 1156, "WELVELIN", "", "", 0, true, nAccessFrom);

                // "E" adds a third history row and switches the data source to Todaymargin; angle
                // 1 with "E" logs twice and runs Todaymargin, while angle 3 with any other type
                // logs nothing and runs Spanconcentration.
                if (tcOptiontype == "E")
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("ABS_TransBook", "Ab_Spanconcentration_NSECDS", 3016, "WELVELIN", "", "", 0, true, nAccessFrom);

                var ldInputTable = new DataTable();

                if (tcOptiontype == "E")
                    ldInputTable = objspanmargin.Todaymargin(tdStartdate, tdEnddate, tnAngleselection, string.Empty, string.Empty, _objLdcommon);
                else
                    ldInputTable = objspanmargin.Spanconcentration(tdStartdate, tdEnddate, tnAngleselection, string.Empty, string.Empty, _objLdcommon);
                 gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);

                return ldInputTable;
            }
            finally
            {
                // Kill and Dispose run even when the error check throws, and the helper reference
                // is cleared afterwards.
                DBConnection.Kill(_objLdcommon);
                objspanmargin.Dispose() ;
                objspanmargin = null;
            }
        }
        #endregion

        #region "public DataTable SttVerification(int tnAngleselection,DateTime tdStartdate,DateTime tdEnddate)"
        /// <summary>
        /// Logs with a fixed access value of 1 before calling the STT helper with the angle and
        /// date range.
        /// </summary>
        public DataTable SttVerification(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate)
        {
            Stt objStt = new Stt();

            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ABS_DynTransMIS", "Ab_SttVerification", 2402, "WELVELIN", "", "", 0, true, 1);

                var ldInputtable = new DataTable();
                ldInputtable = objStt.SttVerification(tnAngleselection, tdStartdate, tdEnddate, _objLdcommon);
                 gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                {
                    throw new Exception(gcErrormessage);
                }

                return ldInputtable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                objStt.Dispose();
                objStt = null;
            }
        }
        #endregion

        #region "public DataTable StampVerification(DateTime tdStartdate,DateTime tdEnddate)"
        public DataTable StampVerification(DateTime tdStartdate, DateTime tdEnddate)
        {
            // Created before the try so the finally block can always dispose it.
            stampcharge obj = new stampcharge();

            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ABS_DynTransMIS", "Ab_StampVerification", 2859, "WELVELIN", "", "", 0, true, 1);

                var ldInputtable = new DataTable();
                // The helper's first argument is fixed at 1.
                ldInputtable = obj.StampVerification(1, tdStartdate, tdEnddate, _objLdcommon);
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                {
                    throw new Exception(gcErrormessage);
                }
                return ldInputtable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region "public DataTable getSpanMargin(DateTime tdStartdate,DateTime tdEnddate) "
        /// <summary>
        /// Logs under ABS_DynTransMIS, then runs the span-margin verification with mode 1.
        /// </summary>
        public DataTable getSpanMargin(DateTime tdStartdate, DateTime tdEnddate)
        {
            exchangemargin obj = new exchangemargin();

            try
            {
                var scrp = "ABS_DynTransMIS";
                var forms = "Ab_SpanMarginVerification";
                var fomorderby = 2427;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(scrp, forms, fomorderby, "WELVELIN", "", "", 0, true, 1);
                var ldInputtable = new DataTable();
                ldInputtable = obj.getSpanmarginVerification(tdStartdate, tdEnddate, 1, _objLdcommon);
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                {
                    throw new Exception(gcErrormessage);
                }
                return ldInputtable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region "public DataTable RMSFeeVerification(DateTime tdStartdate,DateTime tdEnddate)"
        /// <summary>
        /// The RMS fee helper also takes a fixed mode of 1 before the date range.
        /// </summary>
        public DataTable RMSFeeVerification(DateTime tdStartdate, DateTime tdEnddate)
        {
            Rmsfeecalc obj = new Rmsfeecalc();

            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ABS_DynTransMIS", "Ab_RMSFeeVerification", 2403, "WELVELIN", "", "", 0, true, 1);

                var ldInputtable = new DataTable();
                ldInputtable = obj.RmsFeeverification(1, tdStartdate, tdEnddate, _objLdcommon);
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                return ldInputtable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region "public DataTable getCircularDetails(string tcOptionType)"
        /// <summary>
        /// "PWA" reads research details, "TC" reads trading-call details, and any other value, null
        /// included, reads circulars with mode 1.
        /// </summary>
        public DataTable getCircularDetails(string tcOptionType)
        {
            genfunction obj = new genfunction();

            try
            {
                var scrp = "ABS_DynTransMIS";
                var forms = "Ab_CircularView";
                var fomorderby = 2922;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(scrp, forms, fomorderby, "WELVELIN", "", "", 0, true, 1);
                var ldInputtable = new DataTable();
                if (tcOptionType == "PWA")
                    ldInputtable = obj.getResearchdetails(_objLdcommon);
                else if (tcOptionType == "TC")
                    ldInputtable = obj.getTradingcalldetails(_objLdcommon);
                else
                    ldInputtable = obj.getCirculardetails(1, _objLdcommon);

                 gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);

                return ldInputtable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region "public DataTable getMargindetails(DateTime tdStartdate,DateTime tdEnddate)"
        /// <summary>
        /// Calls the generic helper with mode 1 and empty strings for its three text arguments.
        /// </summary>
        public DataTable getMargindetails(DateTime tdStartdate, DateTime tdEnddate)
        {
            #region "Variable decleration"
            genfunction obj = new genfunction();
            #endregion

            try
            {
                var scrp = "ABS_TransBook";
                var forms = "Ab_Margin_details";
                var fomorderby = 559;

                #region "Load logfile"
                new dalLDClassLibrary(CurrUserObj).OptionHistory(scrp, forms, fomorderby, "WELVELIN", "", "", 0, true, 1);
                #endregion

                #region "Call BLL"
                var ldInputtable = new DataTable();
                ldInputtable = obj.getMargindetails(tdStartdate, tdEnddate, 1, string.Empty, string.Empty, string.Empty, _objLdcommon);
                 gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                {
                    throw new Exception(gcErrormessage);
                }
                #endregion

                return ldInputtable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region "public DataTable Basket(string tcExchgroupvallan,string tcClientfilter,DateTime tdTransactiondate)"
        /// <summary>
        /// The helper takes _objLdcommon first, then group, client filter and date.
        /// </summary>
        public DataTable Basket(string tcExchgroupvallan, string tcClientfilter, DateTime tdTransactiondate)
        {
            #region "Variable decleration"
            exchangecontract obj = new exchangecontract();
            #endregion

            try
            {
                #region "Load logfile"
                var scrp = "ABS_TransBook";
                var forms = "Ab_Basket";
                var fomorderby = 791;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(scrp, forms, fomorderby, "WELVELIN", "", "", 0, true, 1);
                #endregion

                #region "Call BLL"
                var ldInputtable = new DataTable();
                ldInputtable = obj.Basket(_objLdcommon, tcExchgroupvallan, tcClientfilter, tdTransactiondate);
                 gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                {
                    throw new Exception(gcErrormessage);
                }
                #endregion

                return ldInputtable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region "Commonregister"
        /// <summary>
        /// Writes no history row; tcTransactiontype goes to the helper after the end date.
        /// </summary>
        public DataTable getZeroBrokerage(int tnAngleselection, DateTime tdTransactiondate, int tnZeroBrokerage, DateTime tdEndTransactiondate, string tcTransactiontype)
        {
            #region "Variable decleration"
            Register objRegister = new Register();
            DataTable objDatatable= null;
            #endregion

            try
            {
                #region "Call BLL"
                objDatatable = objRegister.getBrokzeroregister(tnAngleselection, tdTransactiondate, _objLdcommon, tnZeroBrokerage, tdEndTransactiondate, tcTransactiontype);
                 gcErrormessage =  _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                #endregion

                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                objRegister.Dispose();
                objRegister = null;
            }
        }
        #endregion
        #region "public DataTable getpledgerepledgebalance(int tnAngleselection,DateTime tdTransactiondate)"
        /// <summary>
        /// No history row; the helper is disposed in finally after Kill.
        /// </summary>
        public DataTable getpledgerepledgebalance(int tnAngleselection, DateTime tdTransactiondate)
        {
            DataTable objDatatable = null;
            Register objRegister = new Register();
            try
            {
                #region "Call BLL"
                objDatatable = objRegister.getPledgerepledgebalance(tnAngleselection, tdTransactiondate, _objLdcommon);
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                #endregion
                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                objRegister.Dispose();
                objRegister = null;
            }
        }
        #endregion

        #region "public DataTable getPledgerepledgevalue(int tnAngleselection,DateTime tdStartdate,DateTime tdEnddate,DateTime tdMarketdate,int tnAddmethod,DateTime tdVardate)"
        /// <summary>
        /// A fixed false and two empty strings sit between tnAddmethod and tdVardate in the helper
        /// call.
        /// </summary>
        public DataTable getPledgerepledgevalue(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, int tnAddmethod, DateTime tdVardate)
        {
            #region "Variable decleration"
            DataTable objDatatable = null;
            Register objRegister = new Register();
            #endregion

            try
            {
                #region "Call BLL"
                objDatatable = objRegister.getPledgerepledgevalue(tnAngleselection, tdStartdate, tdEnddate, _objLdcommon, tdMarketdate, tnAddmethod, false,"","", tdVardate);
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                {
                    throw new Exception(gcErrormessage);
                }
                #endregion

                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                objRegister.Dispose();
                objRegister = null;
            }
        }
        #endregion

        #region "public DataTable DpTransaction(int tnAngleselection,DateTime tdTransactiondate,string tcIsincode,string tcClientdpid,string tcClientdpcode,string tcPsnnumber)"
        /// <summary>
        /// The helper takes _objLdcommon after the date and before the ISIN, DP id, DP code and PSN
        /// arguments.
        /// </summary>
        public DataTable DpTransaction(int tnAngleselection, DateTime tdTransactiondate, string tcIsincode, string tcClientdpid, string tcClientdpcode, string tcPsnnumber)
        {
            #region "Variable decleration"
            DataTable objDatatable = null;
            Register objRegister = new Register();
            #endregion

            try
            {
                #region "Call BLL"
                objDatatable = objRegister.DpTransaction(tnAngleselection, tdTransactiondate, _objLdcommon, tcIsincode, tcClientdpid, tcClientdpcode, tcPsnnumber);
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                #endregion

                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                objRegister.Dispose();
                objRegister = null;
            }
        }
        #endregion
        #region "public DataTable OurTransaction(int tnAngleselection,DateTime tdTransactiondate,string tcIsincode,string tcClientcode,string tcPsnnumber)"        
        /// <summary>
        /// Same pattern as DpTransaction, keyed on client code instead of DP id and code.
        /// </summary>
        public DataTable OurTransaction(int tnAngleselection, DateTime tdTransactiondate, string tcIsincode, string tcClientcode, string tcPsnnumber)        
        {
            #region "Variable decleration"
            DataTable objDatatable = null;
            Register objRegister = new Register();
            #endregion

            try
            {
                #region "Call BLL"
                objDatatable = objRegister.OurTransaction (tnAngleselection, tdTransactiondate,_objLdcommon, tcIsincode, tcClientcode, tcPsnnumber);
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                #endregion

                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                objRegister.Dispose();
                objRegister = null;
            }
        }
        #endregion

        #region "public void Pledgepoarecoadd(string tcInstructionxmlfile, DateTime tdTransactiondate)"
        /// <summary>
        /// Runs the reconciliation add from an XML file, then, when that file still exists, updates
        /// negative pledges from it; nothing is returned, so failure shows only as an exception.
        /// </summary>
        public void Pledgepoarecoadd(string tcInstructionxmlfile, DateTime tdTransactiondate)
        {
            Register objRegister = new Register();
            #region "Call BLL"
            try
            {
                // The path is the download path and file name joined without a separator, so one
                // of them must supply it.
                bool lbretval = objRegister.Pledgepoarecoadd(_objLdcommon, bllBase.getDownloadPath() + tcInstructionxmlfile, tdTransactiondate);
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);

                // Reconnects through Initconnection before the second helper call and records
                // LocalMacIp with the update.
                if (File.Exists(bllBase.getDownloadPath() + tcInstructionxmlfile))
                {
                    string connectivity = DBConnection.Initconnection(CurrUserObj, _objLdcommon, "");
                    objRegister.UpdateNegativePledge(_objLdcommon, bllBase.getDownloadPath() + tcInstructionxmlfile, CurrUserObj.LocalMacIp, tdTransactiondate);
                    gcErrormessage = _objLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage) == true)
                        throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                objRegister.Dispose();
                objRegister = null;
            }
            #endregion
        }
        #endregion

        #region "public DataTable getPledgePOAReconcilation(int tnAngleselection,DateTime tdTransactiondate,int tnOnlyError)"
        public DataTable getPledgePOAReconcilation(int tnAngleselection, DateTime tdTransactiondate, int tnOnlyError)
        {
            #region "Variable decleration"
            DataTable objDatatable = null;
            #endregion

            try
            {
                #region "Call BLL"
                Register objRegister = new Register();
                // 5 ignores tnAngleselection and asks for the break-up with a fixed 1; 99 uses the
                // utinew helper, which takes no error-only flag.
                if (tnOnlyError == 5)
                {
                    objDatatable = objRegister.PledgePoarecobreakup(1, tdTransactiondate, _objLdcommon, tnOnlyError);
                    objRegister.Dispose();
                    objRegister = null;
                }
                else if (tnOnlyError == 99)
                {
                    utinew objRegister1 = new utinew();                    
                    objDatatable = objRegister1.PledgePoareconcilation(tnAngleselection, tdTransactiondate, _objLdcommon);
                    objRegister1.Dispose();
                    objRegister1 = null;
                }
                else
                {
                    objDatatable = objRegister.PledgePoareconcilation(tnAngleselection, tdTransactiondate, _objLdcommon, tnOnlyError);
                    objRegister.Dispose();
                    objRegister = null;
                }           
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                #endregion

                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
        #endregion
        #region "public DataTable NegativePledgePoarecobreakup(int tnAngleselection,DateTime tdTransactiondate)"
        /// <summary>
        /// The helper is disposed right after its call, before the error check.
        /// </summary>
        public DataTable NegativePledgePoarecobreakup(int tnAngleselection, DateTime tdTransactiondate)
        {
            #region "Variable decleration"
            DataTable objDatatable = null;
            #endregion

            try
            {
                #region "Call BLL"
                Register objRegister = new Register();
                objDatatable = objRegister.NegativePledgePoarecobreakup(tnAngleselection, tdTransactiondate, _objLdcommon);
                objRegister.Dispose();
                objRegister = null;
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                #endregion

                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
        #endregion
        #region "public DataTable getSaudaregister(int tnAngleselection,string tcCashsettlementfilter,string tcFosettlementfilter,DateTime tdTransactiondate,int tnZeroBrokerage)"
        public DataTable getSaudaregister(int tnAngleselection,string tcCashsettlementfilter,string tcFosettlementfilter,DateTime tdTransactiondate,int tnZeroBrokerage)
        {
            #region "Variable decleration"
            DataTable objDatatable = null;
            #endregion

            try
            {
                #region "Call BLL"
                Register objRegister = new Register();
                Transactiontransfer objTransactiontransfer = new Transactiontransfer();

                // Disposed before the error check, so a throw below does not leave it undisposed.
                objDatatable = objRegister.getSaudaregister(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, tdTransactiondate, _objLdcommon, tnZeroBrokerage);
                objRegister.Dispose();
                objRegister = null;
                 gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                #endregion

                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
        #endregion

        #region "public DataTable getOtpnonconfirmationsqoff(string tcCashsettlementfilter,DateTime tdTransactiondate,string tcSeriescode)"
        /// <summary>
        /// Computes square-off positions, writes them to an XML file, and, when a series code is
        /// given, posts a journal from that file; tcOutputfile returns the journal output name.
        /// </summary>
        public DataTable getOtpnonconfirmationsqoff(string tcCashsettlementfilter, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount, out string tcOutputfile, int tnProductcode, DateTime dSqOffDate, int tnIgnoreOpening,string tcStatuscheck, DateTime tdLedgerPosting)
        {
            DataTable objDatatable = null;
            tcOutputfile = string.Empty;
            Transactiontransfer objTransactiontransfer = new Transactiontransfer();
            #region "Call BLL"

            try
            {
                objDatatable = objTransactiontransfer.SebimtfOtpSquareoffposition( _objLdcommon, tdTransactiondate, tcCashsettlementfilter, tnIgnoreOpening, dSqOffDate, tcStatuscheck);
                
                 gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);
                // The name is a fixed prefix plus bllBase.getFileName(); the journal step is given
                // the download path, this name and ".xml".
                string strFilename = "SqOffTrdExcel" + bllBase.getFileName() ;
                XmlFileWriter.DataTableToXml(objDatatable, strFilename, true);
                // A blank or null tcSeriescode stops after the XML export, leaving tcOutputfile
                // empty.
                if (!string.IsNullOrWhiteSpace(tcSeriescode))
                {
                    string connectivity = DBConnection.Initconnection(CurrUserObj, _objLdcommon, "");
                    // The journal posts on tdLedgerPosting, not on the square-off date;
                    // tcOutputfile is filled through the ref argument.
                    bool objjv = objTransactiontransfer.SebiMtfOtpSqoffjv(tdLedgerPosting, _objLdcommon, 0, bllBase.getDownloadPath(), tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, new Ldcommon.ldclasslibrary(), tcNarrationline3, tcNarrationline4, tcOffsetaccount, ref tcOutputfile, tnProductcode, "00000000", bllBase.getDownloadPath() + strFilename + ".xml");
                    gcErrormessage = _objLdcommon.gcErrormessage;

                    if (ErrorHelper.HasError(gcErrormessage) == true)
                    {
                        throw new Exception(gcErrormessage);
                    }
                }
                #endregion
                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                objTransactiontransfer.Dispose();
                objTransactiontransfer = null;
            }
        }
        #endregion

        #region "public DataTable SebimtfOtpTradeSquareoff(string tcCashsettlementfilter, DateTime tdTransactiondate, string tcStatuscheck)"
        public DataTable SebimtfOtpTradeSquareoff(string tcCashsettlementfilter, DateTime tdTransactiondate, string tcStatuscheck)
        {
            #region "Variable decleration"
            DataTable objDatatable = null;
            #endregion

            #region "Call BLL"

            try
            {
                // Strips four exact clauses to build a looser filter; "and Qtycl <> 0 and X=1"
                // becomes " and X=1". Both filters go to the helper.
                string tcCashsettlementfilter1 = tcCashsettlementfilter.Replace("and A.Processmethod in (2,123,1)", "").Replace("and A.Andorfilter in (97,2) ", "").Replace("and Qtycl <> 0", "").Replace("and A.Ledgerstatus in (0)", "");

                Transactiontransfer objTransactiontransfer = new Transactiontransfer();
                objDatatable = objTransactiontransfer.SebimtfOtpTradeSquareoff(_objLdcommon, tdTransactiondate, tcCashsettlementfilter, tcStatuscheck, tcCashsettlementfilter1);
                objTransactiontransfer.Dispose();
                objTransactiontransfer = null;
                 gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);

                #endregion

                return objDatatable;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
        #endregion

        #region "public string SebimtfOtpTradeSquareoff(string tcTradexmlfile)"
        /// <summary>
        /// Saves the square-off trade XML through the helper and returns the XML file name it
        /// reports.
        /// </summary>
        public string SebimtfOtpTradeSquareoff(string tcTradexmlfile)
        {

            #region "Variable decleration"
            string lcXMLFile = string.Empty;
            #endregion

            #region "Call BLL"
            
            try
            {
                Transactiontransfer objTransactiontransfer = new Transactiontransfer();
                lcXMLFile = objTransactiontransfer.SebimtfOtpTradeSquareoffsave( _objLdcommon, tcTradexmlfile);
                objTransactiontransfer.Dispose();
                objTransactiontransfer = null;
                 gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage) == true)
                    throw new Exception(gcErrormessage);

                #endregion

                return lcXMLFile;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
        #endregion
        #endregion

    }
}
