/*
 * Wraps the turnover, bill-plus-finance and Sebimtf report libraries, passing each call the one
 * ldclasslibrary object opened for the current user in the constructor. Every method fetches,
 * copies gcErrormessage into the shared _ErrorMessage field and throws it when ErrorHelper flags
 * an error. Each method kills the connection in its finally block, and the Turnover and
 * BillFinance instances are disposed there too. Some methods also log a history entry with
 * OptionHistory, either before or after the fetch. The last method also writes the fetched table
 * to a .dat file whose path it builds and returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Model;
using Ldcommon;
using DAL;
using System.Collections.Generic;
using System.IO;
using Turnover=Turnoverdetails.Turnover;
using BillFinance = billplusfinance.billfinance;


namespace DAL
{
    public class dalTurnoverdetails : DalDispose
    {
        /// <summary>
        /// Hidden from debugger variable windows. It is read through the private CurrUserObj
        /// property for the login id, the firm number and the history loggers.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Overwritten by each method with the latest gcErrormessage, so it only reflects the most
        /// recent call.
        /// </summary>
        string _ErrorMessage;
        private Ldcommon.ldclasslibrary _LdClassLibrary = null;

        /// <summary>
        /// The library object is created first, then the user is stored, and only then is the
        /// connection opened for that user.
        /// </summary>
        public dalTurnoverdetails(Model.modUser vCurrUserObj)
        {
            _LdClassLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string error = DBConnection.Initconnection(CurrUserObj, _LdClassLibrary, "");
        }

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Forwards every filter unchanged, adding only the current user's login id and the
        /// computed isSummary flag. No history entry is written.
        /// </summary>
        public DataTable getClientTurnplusbrok(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, string tcFirmFilter, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireproduct, string tcProductfilter, string tcClientFilter,
            string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, int tnTurnonStrike)
        {
            DataTable loTable = null;
            Turnover Turnover = new Turnover();
            try
            {
                bool isSummary = false;
                // Summary mode needs both angle 1 and a blank client filter. Angle 1 with a null,
                // empty or all-space filter gives true, while angle 1 with a real filter, or any
                // other angle, gives false.
                if (tnAngleselection == 1 && string.IsNullOrWhiteSpace(tcClientFilter)) isSummary = true;
                loTable = Turnover.getClientTurnplusbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, CurrUserObj.LoginId, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, _LdClassLibrary, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tnEntireproduct, tcProductfilter, tcClientFilter,
                tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tnTurnonStrike, isSummary);
                _ErrorMessage = _LdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                    throw new Exception(_ErrorMessage);

                return loTable;

            }
            finally
            {
                // The connection is killed before the Turnover instance is disposed, on success
                // and on exception alike.
                DBConnection.Kill(_LdClassLibrary);
                Turnover.Dispose();
                Turnover = null;
            }
        }

        /// <summary>
        /// The history entry is written only after the fetch and the error check pass, so failed
        /// runs are not logged. nAccessFrom defaults to 1 and goes only to OptionHistory.
        /// </summary>
        public DataTable getBillplusfinance(DateTime tdCashpayindate, DateTime tdCashpayoutdate, DateTime tdFoPayindate, DateTime tdFopayoutdate, int tnEntireexchange, string tcExchangecode, int tnAngleselection, string tcMainstring, string tcSubstring, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, int nAccessFrom = 1)
        {
            BillFinance BillFinance = new BillFinance();
            try
            {
                DataTable loTable = new DataTable();
                // A fresh ldclasslibrary is passed next to _LdClassLibrary, but only the error
                // text of _LdClassLibrary is checked.
                loTable = BillFinance.getBillplusfinance(tdCashpayindate, tdCashpayoutdate, tdFoPayindate, tdFopayoutdate, tnEntireexchange, tcExchangecode, tnAngleselection, CurrUserObj.LoginId, tcMainstring, tcSubstring, tcClientfilter, _LdClassLibrary, new Ldcommon.ldclasslibrary(), tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);
                _ErrorMessage = _LdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
                string lsHistoryMessage = string.Empty;
                int lnHistoryProgramId = 0;
                // The message is three spaces plus the client filter, so a null filter leaves just
                // the spaces.
                lsHistoryMessage = "   " + Convert.ToString(tcClientfilter);
                lnHistoryProgramId = 1469;
                dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
                dalLD.OptionHistory("S O  U R C E", lsHistoryMessage, lnHistoryProgramId, "Reported", "", "", 0, true, nAccessFrom);
                return loTable;
            }
            finally
            {
                DBConnection.Kill(_LdClassLibrary);
                BillFinance.Dispose();
                BillFinance = null;
            }
        }

        /// <summary>
        /// Maps the angle to a history message and program id: 1 gives Client Codewise with 208, 2
        /// gives Client Namewise with 175, 3 gives Branchwise with 265 and 5 gives Settlementwise
        /// with 1469. Any other angle, such as 4, logs an empty message with program id 0.
        /// </summary>
        public DataTable getTurnovrClient(int tnAngleselection, string tcOrdercriteria,string tcStartclientcode,string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter)
        {
            DataTable loTable = null;
            Turnover turn = new Turnover();
            try
            {
                loTable = turn.getClientlisttable(tnAngleselection, 0, string.Empty, tcOrdercriteria, _LdClassLibrary, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter);

                string lsHistoryMessage = string.Empty;
                int lnHistoryProgramId = 0;
                if (tnAngleselection == 1)
                {
                    lsHistoryMessage = "   Client Codewise";
                    lnHistoryProgramId = 208;
                }
                else if (tnAngleselection == 2)
                {
                    lsHistoryMessage = "   Client Namewise";
                    lnHistoryProgramId = 175;
                }
                else if (tnAngleselection == 3)
                {
                    lsHistoryMessage = "   Branchwise";
                    lnHistoryProgramId = 265;
                }
                else if (tnAngleselection == 5)
                {
                    lsHistoryMessage = "   Settlementwise";
                    lnHistoryProgramId = 1469;
                }
                dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
                // The history is written before the error check, so a run is logged even when the
                // fetch reported an error and the next lines throw.
                dalLD.OptionHistory("S O  U R C E", lsHistoryMessage, lnHistoryProgramId, "Reported", "", "", 0, true, 1);
                _ErrorMessage = _LdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                    throw new Exception(_ErrorMessage);

                return loTable;

            }
            finally
            {
                DBConnection.Kill(_LdClassLibrary);
                turn.Dispose();
                turn = null;
            }
        }

        /// <summary>
        /// Fetches the Sebimtf client list with 0 and an empty string as the second and third
        /// arguments and the current login id. No history entry is written.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcFirmFilter, int tnEconfirmflag,int tnPrintonlybounced,int tnPrintonlyFailures,string tcClientfilter, string tcClientnamefilter, DateTime tdTransactiondate)
        {
            sebimtf.Sebimtfdetails Sebimtfclient = new sebimtf.Sebimtfdetails();
            try
            {
                DataTable loTable = null;
                loTable = Sebimtfclient.getClientlisttable(tnAngleselection, 0, string.Empty, tcOrdercriteria, tcMainstring, tcSubstring, CurrUserObj.LoginId, _LdClassLibrary, tcFirmFilter, tnEconfirmflag, tnPrintonlybounced, tnPrintonlyFailures, tcClientfilter, tcClientnamefilter,tdTransactiondate);
                _ErrorMessage = _LdClassLibrary.gcErrormessage;
                // The library reports a good run as "Returned Records: " and the count.
                if (!_ErrorMessage.StartsWith("Returned Records: ") && ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
                
                return loTable;
            }
            finally
            {
                DBConnection.Kill(_LdClassLibrary);
              
            }
        }

        /// <summary>
        /// Logs program 2680 with the start date, writes every report parameter to a file and then
        /// fetches the report as a DataSet. Both records exist before the fetch, so they remain
        /// even if it fails.
        /// </summary>
        public DataSet Sebimtfclientreport(ModTurnoverSC _Param)
        {
            sebimtf.Sebimtfdetails Sebimtfclient = new sebimtf.Sebimtfdetails();
            try
            {
                DataSet ds = null;
                // The hh in the format is the 12-hour clock, and the format has no AM or PM
                // marker, so the logged time carries none.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("S O U R C E", "   " + _Param.tdStartdate.ToString("dddd, dd MMMM yyyy hh:mm:ss"), 2680, "Reported", "", "", 0, true, 1);

                // Parameters are joined by & in the same order they are passed to
                // Sebimtfclientreport, each using its default ToString, under the name
                // Sebimtfdigitalclientreport.
                bllBase.FileWrite("Sebimtfdigitalclientreport", _Param.tnProductcode.ToString() + "&" + _Param.tcProducttype + "&" + _Param.tdStartdate.ToString() + "&" + _Param.tdEnddate.ToString() + "&" + _Param.tcClientFilter + "&" +
                _Param.tcStartclientcode + "&" + _Param.tcEndclientcode + "&" + _Param.tcStartclientname + "&" + _Param.tcEndclientname + "&" + _Param.tcFirmFilter + "&" +
                _Param.tnManualvalfactor.ToString() + "&" + _Param.tnRiskpercentage.ToString() + "&" + _Param.tdFoPayindate.ToString() + "&" + _Param.tnAngleselection.ToString() + "&" + _Param.tdFopayoutdate.ToString() + "&" + _Param.tnIncludefobalance.ToString() + "&" + _Param.tnIncludemarginaccount.ToString() + "&" + _Param.tnClearbalance.ToString() + "&" + _Param.tnTransfermodeclearance.ToString() + "&" +
                _Param.tnFundedstockatcost.ToString() + "&" + _Param.tnIgnoreelm.ToString() + "&" + _Param.tnUseAgreementnumber.ToString() + "&" + _Param.tnVaratlower.ToString() + "&" +
                _Param.tnCollatscripvalfactor.ToString() + "&" + _Param.tnMfvalfactor.ToString() + "&" + _Param.tnFundedstockatglobalval.ToString());

                ds = Sebimtfclient.Sebimtfclientreport(_LdClassLibrary, _Param.tnProductcode, _Param.tcProducttype, _Param.tdStartdate, _Param.tdEnddate, _Param.tcClientFilter, _Param.tcStartclientcode, _Param.tcEndclientcode, _Param.tcStartclientname, _Param.tcEndclientname, _Param.tcFirmFilter, _Param.tnManualvalfactor, _Param.tnRiskpercentage, _Param.tdFoPayindate, _Param.tnAngleselection, _Param.tdFopayoutdate, _Param.tnIncludefobalance, _Param.tnIncludemarginaccount, _Param.tnClearbalance, _Param.tnTransfermodeclearance, _Param.tnFundedstockatcost, _Param.tnIgnoreelm, _Param.tnUseAgreementnumber, _Param.tnVaratlower, _Param.tnCollatscripvalfactor, _Param.tnMfvalfactor, _Param.tnFundedstockatglobalval);
                _ErrorMessage = _LdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }
                return ds;
            }
            finally
            {
                DBConnection.Kill(_LdClassLibrary);

            }
        }

        /// <summary>
        /// Fetches the digital client filter table, chooses a .dat path for it, writes the table
        /// there through dalContracts.DigitalDatFile and returns the path.
        /// </summary>
        public string Sebimtfdigitalclifilter(ModTurnoverSC _Param,string DigitalFileName=null)
        {
            sebimtf.Sebimtfdetails Sebimtfclient = new sebimtf.Sebimtfdetails();
            try
            {
                DataTable ds = null;
               
                new dalLDClassLibrary(CurrUserObj).OptionHistory("S O U R C E", "   Firm Filter getting started.....", 2680, "Reported", "", "", 0, true, 1);
               
                // The cFiletyp value that later names the output folder is also passed to the
                // fetch, as its eighth argument.
                ds = Sebimtfclient.Sebimtfdigitalclifilter(_Param.tdStartdate, _LdClassLibrary, _Param.tnAngleselection, 0, string.Empty, string.Empty, string.Empty, _Param.cFiletyp, 0, 0, _Param.tcMainstring,string.Empty);

                _ErrorMessage = _LdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                {
                    throw new Exception(_ErrorMessage);
                }

                // The default path is under the download folder, named with a new GUID, or with
                // DigitalFileName when that is not blank. For example, a DigitalFileName of abc
                // gives the download path plus surv.sebireports/dalDigital/abc.dat.
                string fillocdigitalfirm = bllBase.getDownloadPath() + "surv.sebireports/dalDigital/" + Guid.NewGuid().ToString() + ".dat";
                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                {
                    fillocdigitalfirm = bllBase.getDownloadPath() + "surv.sebireports/dalDigital/" + DigitalFileName + ".dat";
                }

                // A non-blank cFiletyp is used as a folder: it is created if missing, and a path
                // inside it replaces the default. One firm number always gets a name built from
                // the start date's short date string with slashes turned into dashes. Other firms
                // use DigitalFileName or else a new GUID, as for the default path.
                if(!string.IsNullOrWhiteSpace(_Param.cFiletyp))
                {
                    if (!Directory.Exists(_Param.cFiletyp))
                        Directory.CreateDirectory(_Param.cFiletyp);
                    if (CurrUserObj.FirmNumber == "2001700")
                        fillocdigitalfirm = _Param.cFiletyp + "\\" + _Param.tdStartdate.ToShortDateString().Replace("/", "-") + ".dat";
                    else if (!string.IsNullOrWhiteSpace(DigitalFileName))
                        fillocdigitalfirm = _Param.cFiletyp + "\\" + DigitalFileName + ".dat";
                    else
                        fillocdigitalfirm = _Param.cFiletyp + "\\" + Guid.NewGuid().ToString() + ".dat";
                }

                    // When tnSEBIMTFPl equals 1, the option type and the flag value 1 are passed.
                    // Any other value passes an empty option type and 0.
                    if (_Param.tnSEBIMTFPl==1)
                    {
                        List<string> loFile = new dalContracts(CurrUserObj).DigitalDatFile(ds, fillocdigitalfirm, "", _Param.OptionTyp,0, _Param.tnSEBIMTFPl);
                    }
                    else
                    {
                        List<string> loFile = new dalContracts(CurrUserObj).DigitalDatFile(ds, fillocdigitalfirm, "", string.Empty, 0, 0);
                    }

                // The returned path is the one chosen last above, and it is the same path the
                // table was just written to.
                return fillocdigitalfirm;
            }
            finally
            {
                DBConnection.Kill(_LdClassLibrary);

            }
        }
    }
}
