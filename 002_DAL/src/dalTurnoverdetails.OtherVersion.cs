/*
 * Thin data-access wrappers for the turnover and SEBI MTF reports; each method hands its arguments
 * to a report object from Turnoverdetails, globalreports or sebimtf, together with the shared
 * gobjLDcommonLib. After the call, each method copies the library's gcErrormessage and throws a
 * plain Exception if ErrorHelper reports an error, so a table or file is returned only on success.
 * Most methods also record an OptionHistory entry, some before the report runs and some after it
 * succeeds. Every method passes gobjLDcommonLib to DBConnection.Kill in finally. The constructor
 * must therefore have opened the connection before any call.
 */
#pragma warning disable 108,162
using System;
using System.Data;
using Model;
using Ldcommon;
using Turnoverdetails;

/* 
 =============================================================================
 Description	: This file is to handle Turn Over Details.(Reports > Turnover > Turnover Details > Each Exchange.)
 Module			: Reporting (Turn Over)
 =============================================================================
*/
namespace DAL
{
    public class dalTurnoverdetails
    {
        private Model.modUser CurrUserObj { get; set; } //Current User
        /// <summary>
        /// Copy of gobjLDcommonLib.gcErrormessage taken after the latest report call.
        /// </summary>
        private string gcErrormessage = null;
        /// <summary>
        /// One library object per instance; it is given to each report object and killed in each
        /// method's finally block.
        /// </summary>
        ldclasslibrary gobjLDcommonLib = null;

        public dalTurnoverdetails(modUser vCurrUserObj)
        {
            gobjLDcommonLib = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Opens the connection that every method passes to its report object.
            string tcErrormsg = DBConnection.Initconnection(CurrUserObj, gobjLDcommonLib, "");
        }

        /// <summary>
        /// Forwards every filter unchanged to Turnover.getClientTurnplusbrok, adding the user's
        /// DirectoryPath and the shared library, plus one flag worked out here.
        /// </summary>
        public DataTable getClientTurnplusbrok(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
                int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
                int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, int tnIgnoreexchange,
                int tnSebiturnover, int tnAdjustrefund, string tcFirmFilter,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireproduct, string tcProductfilter, string tcClientFilter,
            string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, int tnTurnonStrike)
        {
            DataTable tblRetTable = null;

            try
            {
                Turnover lobjbl = new Turnover();
                bool oNPcall = false;

                // oNPcall is true only for angle 1 with a blank client filter. Angle 1 with filter
                // "" gives true, angle 1 with a filled filter gives false, and angle 2 gives false
                // whatever the filter.
                if (tnAngleselection == 1 && string.IsNullOrWhiteSpace(tcClientFilter))
                    oNPcall = true;
                
                tblRetTable = lobjbl.getClientTurnplusbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                tnDatasessionid, Convert.ToString(CurrUserObj.DirectoryPath), tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover,
                tnAdjustrefund, gobjLDcommonLib, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tnEntireproduct, tcProductfilter,
                tcClientFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tnTurnonStrike, oNPcall);

                // Only the shared library's message is checked; on error the exception leaves
                // through finally, so the connection is killed before the caller sees it.
                gcErrormessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }

        public DataTable getBillplusfinance(DateTime tdCashpayindate, DateTime tdCashpayoutdate, DateTime tdFoPayindate,
            DateTime tdFopayoutdate, int tnEntireexchange, string tcExchangecode,
                int tnAngleselection, string tcMainstring, string tcSubstring, string tcClientfilter,string tcStartclientcode,string tcEndclientcode,string tcStartclientname,string tcEndclientname)
        {
            try
            {
                DataTable tblRetTable = new DataTable();
                globalreports.globaldetails lobjbl = new globalreports.globaldetails();

                // Two library objects are passed: the shared one, whose error text is checked
                // below, and a new ldclasslibrary created just for this call.
                tblRetTable = lobjbl.getBillplusfinance(tdCashpayindate, tdCashpayoutdate, tdFoPayindate,
            tdFopayoutdate, tnEntireexchange, tcExchangecode,
                tnAngleselection, Convert.ToString(CurrUserObj.DirectoryPath), tcMainstring, tcSubstring, tcClientfilter, gobjLDcommonLib, new Ldcommon.ldclasslibrary(), tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);

                gcErrormessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                #region gcHistory
                string gcHistory = string.Empty;
                int gnOptionid = 0;

                // History is written only after the error check passes. It records the client
                // filter text under option 1469, so a failed report leaves no entry.
                gcHistory = "Printed with Client Filter: " + Convert.ToString(tcClientfilter);
                gnOptionid = 1469;
                dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(CurrUserObj);
                lobjdalLDCommon.OptionHistory("A", gcHistory, gnOptionid, "M","","",0,true);

                #endregion gcHistory
                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }

        // Implementation of GetClientListTable
        public DataTable getTurnovrClient(int tnAngleselection, string tcOrdercriteria,
                                                  string tcStartclientcode, string tcEndclientcode,
                                       string tcStartclientname, string tcEndclientname, string tcClientfilter)
        {
            // Lists clients through Turnover.getClientlisttable with the second and third
            // arguments fixed at 0 and an empty string, then records which report option the user
            // opened.
            DataTable tblRetTable = null;

            try
            {
                Turnoverdetails.Turnover lobjdtl = new Turnoverdetails.Turnover();

                tblRetTable = lobjdtl.getClientlisttable(tnAngleselection,
                                                                        0,
                                                                        string.Empty,
                                                                        tcOrdercriteria,
                                                                        gobjLDcommonLib,
                                                                        tcStartclientcode,
                                                                        tcEndclientcode,
                                                                        tcStartclientname,
                                                                        tcEndclientname,
                                                                        tcClientfilter);

                #region ' *** Insert Into History  *** '
                string gcHistory = string.Empty;
                int gnOptionid = 0;

                // Chooses the history text and option id from the angle: 1 gives 208, 2 gives 175,
                // 3 gives 265 and 5 gives 1469. Any other angle, such as 4, leaves the text empty
                // and the id 0.
                if (tnAngleselection == 1) // "Turnover plus Brok"
                {
                    gcHistory = "User Clicks on Option Turnover Plus Brok..."; 
                    gnOptionid = 208;
                }
                else if (tnAngleselection == 2) // "Bill plus Finance"
                {
                    gcHistory = "User Clicks on Option Bill Plus Finance...";
                    gnOptionid = 175;
                }
                else if (tnAngleselection == 3) // "CashBill "
                {
                    gcHistory = "User Clicks on Option Cash Bills...";
                    gnOptionid = 265;
                }
                else if (tnAngleselection == 5) // "Brokerage "
                {
                    gcHistory = "User Clicks on Option Brokerage ...";
                    gnOptionid = 1469;
                }

                // Logged for every angle and before the error check, so a click is recorded even
                // when the list fetch reported an error.
                dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(CurrUserObj);
                lobjdalLDCommon.OptionHistory("A", gcHistory, gnOptionid, "M","","",0,true);

                #endregion

                gcErrormessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }

        /// <summary>
        /// Delegates to Sebimtfdetails.getClientlisttable with 0 and an empty string fixed and the
        /// user's DirectoryPath added. Errors are handled in the same way as the other methods.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, string tcOrdercriteria, string tcMainstring, string tcSubstring,
                                                string tcFirmFilter, int tnEconfirmflag, int tnPrintonlybounced, int tnPrintonlyFailures, string tcClientfilter,
                                                string tcClientnamefilter, DateTime tdTransactiondate)
        {
            try
            {
                DataTable tblRetTable = null;
                sebimtf.Sebimtfdetails lobjdal = new sebimtf.Sebimtfdetails();
                tblRetTable = lobjdal.getClientlisttable(tnAngleselection, 0, string.Empty, tcOrdercriteria,
                    tcMainstring, tcSubstring, Convert.ToString(CurrUserObj.DirectoryPath),
                    gobjLDcommonLib, tcFirmFilter, tnEconfirmflag, tnPrintonlybounced, tnPrintonlyFailures, tcClientfilter, tcClientnamefilter, tdTransactiondate);

                gcErrormessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }

        /// <summary>
        /// Unpacks the ModTurnoverSC fields into the positional arguments of
        /// Sebimtfdetails.Sebimtfclientreport and returns its DataSet.
        /// </summary>
        public DataSet Sebimtfclientreport(ModTurnoverSC _Param)
        {
            try
            {
                DataSet tblRetTable = null;
                dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(CurrUserObj);
                // History is logged before the report runs, with the start date formatted as
                // dd/MM/yyyy under option 2680.
                lobjdalLDCommon.OptionHistory("A", "User Clicks on Option SEBI MTF Client Report From Date: " + _Param.tdStartdate.ToString("dd/MM/yyyy"), 2680, "M","","",0,true);
                sebimtf.Sebimtfdetails tblRetTable1 = new sebimtf.Sebimtfdetails();
                tblRetTable = tblRetTable1.Sebimtfclientreport(gobjLDcommonLib, _Param.tnProductcode, _Param.tcProducttype, _Param.tdStartdate,
                    _Param.tdEnddate, _Param.tcClientFilter, _Param.tcStartclientcode, _Param.tcEndclientcode, _Param.tcStartclientname, _Param.tcEndclientname, _Param.tcFirmFilter, _Param.tnManualvalfactor,
                    _Param.tnRiskpercentage, _Param.tdFoPayindate, _Param.tnAngleselection, _Param.tdFopayoutdate,_Param.tnIncludefobalance,_Param.tnIncludemarginaccount,
                    _Param.tnClearbalance,_Param.tnTransfermodeclearance,_Param.tnFundedstockatcost);

                gcErrormessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }

        /// <summary>
        /// Builds the MTF digital client-filter table for the start date and writes it to a CSV
        /// file through dalContracts.DigitalDatFile. It returns the path that was written.
        /// </summary>
        public string Sebimtfdigitalclifilter(ModTurnoverSC _Param,string DigitalFileName = null)
        {
            try
            {
                DataTable tblRetTable = null;
                dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(CurrUserObj);
                lobjdalLDCommon.OptionHistory("A", "User Clicks Option Digital Client Filter", 2680, "M","","",0,true);
                sebimtf.Sebimtfdetails tblRetTable1 = new sebimtf.Sebimtfdetails();
                // cFiletyp is passed here as an argument and is used again below as the output
                // folder.
                tblRetTable = tblRetTable1.Sebimtfdigitalclifilter(_Param.tdStartdate, gobjLDcommonLib, _Param.tnAngleselection, 0
                   , string.Empty, string.Empty, string.Empty, _Param.cFiletyp, 0, 0, "", "");

                gcErrormessage = gobjLDcommonLib.gcErrormessage;
                
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                // The name is checked only after the data has been fetched. Any character from
                // GetInvalidFileNameChars, such as "/" in "a/b", raises ArgumentException before a
                // path is built.
                if (!string.IsNullOrWhiteSpace(DigitalFileName) && DigitalFileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                    throw new ArgumentException("Invalid file name.", "DigitalFileName");

                // By default the file goes to the download path with a new GUID as its name. A
                // non-blank DigitalFileName replaces the GUID, so "abc" gives download
                // path/abc.csv.
                string lcFilename = bllBase.getDownloadPath() + "/" + Guid.NewGuid().ToString() + ".csv";
                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                    lcFilename = bllBase.getDownloadPath() + "/" + DigitalFileName + ".csv";

                // A non-blank cFiletyp overrides the download path and is created as a directory
                // if it does not exist.
                if (!string.IsNullOrWhiteSpace(_Param.cFiletyp))
                {
                    if (!System.IO.Directory.Exists(_Param.cFiletyp))
                    {
                        System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(_Param.cFiletyp);
                    }
                    // For firm 6202 the name is fixed to MTFClients_ followed by the start date as
                    // ddMMyyyy, and DigitalFileName is ignored. For other firms, DigitalFileName
                    // "abc" with cFiletyp "X" gives X/MTFclients_abc.csv.
                    if (CurrUserObj.FirmNumber == "6202")
                    {
                        lcFilename = _Param.cFiletyp + "/MTFClients_" + _Param.tdStartdate.ToString("ddMMyyyy") + ".csv";
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(DigitalFileName))
                            lcFilename = _Param.cFiletyp + "/MTFclients_" + DigitalFileName + ".csv";
                        else
                            lcFilename = _Param.cFiletyp + "/MTFclients_" + Guid.NewGuid().ToString() + ".csv";
                    }
                }
                
                dalContracts lobjdalContracts = new dalContracts(CurrUserObj);
                // The table is written to the chosen path, and that path is returned to the
                // caller.
                lobjdalContracts.DigitalDatFile(tblRetTable, lcFilename, "", "");
                
                return lcFilename;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }
    }
}
