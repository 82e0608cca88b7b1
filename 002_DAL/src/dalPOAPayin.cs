/*
 * Wraps the external POA instruction component for the data layer, building market instructions,
 * exporting them, updating payout and OFS status, and listing companies. The constructor prepares
 * one shared connection object that every public method passes into a newly created
 * poainstructions object. After each call, the connection's error message is checked and an
 * exception is raised if it reports an error. Each public method hands the connection to
 * DBConnection.Kill in its finally block, whether it returns or throws. Successful instruction and
 * export results are also written to an XML file under a Pdf folder.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Net.Mail;
using System.Web;
using Poatoobligation;

namespace DAL
{
	public partial class dalPOAPayin : DalDispose
	{
		/// <summary>
		/// Shared by all public methods; created and initialised in the constructor, and its
		/// gcErrormessage is how the external calls report failures back here.
		/// </summary>
		Ldcommon.ldclasslibrary dbconnection = null;
        /// <summary>
        /// Kept so that option-history entries can be written for the same user the connection was
        /// initialised with.
        /// </summary>
        Model.modUser currentUser = null;
		
        /// <summary>
        /// Creates the connection object before passing it to DBConnection.Initconnection, so the
        /// methods below always see an initialised connection object for this user.
        /// </summary>
        public dalPOAPayin(Model.modUser currUser)
		{
            dbconnection = new Ldcommon.ldclasslibrary();
            currentUser = currUser;
            DBConnection.Initconnection(currUser, dbconnection, "");
		}
        /// <summary>
        /// Returns true when the file type contains any of the listed names anywhere, using
        /// case-sensitive ordinal matching; a null argument throws rather than returning false.
        /// </summary>
        private bool isAllProcess(string tcFileType)
        {
            String[] Processnames = {"LD.FO.Expiry.00", "LD.Coll.Equi.0", "D.FOEquity.Recon", "D.EODEquity00", "LD.EqAllTrans00",
                                        "D.FOTransactio","D.AGRIALLTRANSA", "D.RISSAllTransac", "D.CURAllTransac", "D.COMAllTransac",
                                        "D.IRDAllTransac", "LD.Equi.Transac", "LD.CashSettleme", "LD.Cash.Settleme", "LD.Cash.Pay.Rec",
                                        "LD.Bill.Generat", "LD.Equity.Pay.In", "LD.Equity.Pay.Ou", "LD.DPPayoutMax.", "LD.FOMTM.Comput"
                                        };
            foreach (var process in Processnames)
            {
                if (tcFileType.Contains(process))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Same substring test as isAllProcess against a second list; poatomarketinstruction
        /// rejects a filter only when it matches both lists.
        /// </summary>
        private bool isHoProcess(string tcFileType)
        {
            String[] HoProcessnames = {"LD.Backdoorscripm","LD.EquitytoFOObl","LD.AgriToObligati","LD.FOOFSProcess",
                                          "D.Marginmailrek", "LD.MarginHoutput"
                                        };
            foreach (var process in HoProcessnames)
            {
                if (tcFileType.Contains(process))
                    return true;
            }
            return false;
        }
		/// <summary>
		/// Dispatches on OptionName: "Cash" runs the market instruction build and "NBFCFO" runs the
		/// NBFC variant. Any other value leaves an empty table, process id 0 and a blank log
		/// detail, yet still writes the XML file and the history entry.
		/// </summary>
		public System.Data.DataTable poatomarketinstruction(int tnDatasessionid, string tcCashsettlementfilter, 
			string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdPoadate, string tcDpid, 
			int tnProductpickup, string tcDepository, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, 
			int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorenbfcfirm, string tcNbfcFirmnumber, 
			int tnOnlylasclient, int tnSpicepoa, int tnCheckholding, int multiDP, string tcResponseFile, int tnPoainNbfc, 
			string tcSecuritiesFirmnumber, string OptionName, int tnOfferforbuy, string tcExchangecode, string tcBooktype, 
			string tcBooktypecode, int tnSettlement, string tcOperation, int tnIgnoreSpanclient, DateTime tdTransactiondate, 
			string tcScripfilter, string tcPoadpid, string tcPoadpcode, int tnOnlyFinance, DateTime tdFinancedate, 
			int tnUseallPoaid, string tcEarlyPayinsettlement, int tnNonpoastocks, int tnUsedeemedpayin, int tnUseonlyunpledge, 
			int tnChecksegment, int tnMarketHoursPayin, int tnOtprejectedrecords, DateTime tdOtpdate, int tnIncludepledgestocks, 
			int tnNoTradeupload, string tcFilename, int tnOnlydefaultproduct)
        {
            // Created outside the try so that the finally block can dispose it on every path.
            Poatoobligation.poainstructions lobjPoainstructions = new poainstructions();
			try
			{
				int tnProcessid = 0;
				string lcLogdetail = "";
				System.Data.DataTable dtInstruction = new System.Data.DataTable();
                if (OptionName == "Cash")
                {
                        bool lcAllProcess = isAllProcess(tcCashsettlementfilter);
                        // Strips the two prefixes wherever they occur; for example
                        // "Rss.IISXTABLE.LD.Bill.Generat" becomes "LD.Bill.Generat". The stripped
                        // value travels as a separate argument, and the original filter is still
                        // passed unchanged.
                        String contain1 = tcCashsettlementfilter.Replace("Rss.IISXTABLE.", "").Replace("FO.FPAExpiry.Settle*.", "");
                        // Starts false, so it becomes true only through the isHoProcess check
                        // below, and only when isAllProcess has already matched.
                        bool tcChkTODSInFolder = false;
                        if (lcAllProcess)
                        {
                            if (!tcChkTODSInFolder)
                                tcChkTODSInFolder = isHoProcess(tcCashsettlementfilter);
                        }
                        // Throws before any process id is set, anything is logged or any data is
                        // touched.
                        if (tcChkTODSInFolder)
                            throw new Exception("Process not Allowed in CMT!..Kindly restart the application and process in HO");
                        else
                        {
                            tnProcessid = 1458;
                            lcLogdetail = "POA Payout for DPID" + Convert.ToString(tcDpid);
                            // A bare file name is prefixed with the download path only when trade
                            // upload is skipped; a blank name is passed through as given.
                            if (tnNoTradeupload == 1 && !string.IsNullOrWhiteSpace(tcFilename))
                                tcFilename = bllBase.getDownloadPath() + tcFilename;
                            // Besides the shared connection, two fresh ldclasslibrary objects are
                            // passed as further arguments; the isAllProcess result is also
                            // forwarded.
                            dtInstruction = lobjPoainstructions.poatomarketinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
                            tcDematsettlementfilter, tdPoadate, tcDpid, tnProductpickup, tcDepository, tcTransfercritieria,
                            tcBackend, tdExecutiondate, dbconnection, tnTimeselection, tdStartdate, tdEnddate, tnIgnorenbfcfirm,
                            tcNbfcFirmnumber, tnOnlylasclient, tnSpicepoa, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(),
                            tnCheckholding, multiDP, tcResponseFile, tnOfferforbuy, tcExchangecode, tcBooktype, tcBooktypecode,
                            tnSettlement, tcOperation, tnIgnoreSpanclient, tdTransactiondate, tcScripfilter, tcPoadpid, tcPoadpcode,
                            tnOnlyFinance, tdFinancedate, tnUseallPoaid, tcEarlyPayinsettlement, tnNonpoastocks, tnUsedeemedpayin,
                            tnUseonlyunpledge, lcAllProcess, tnChecksegment, tnMarketHoursPayin, contain1, tnOtprejectedrecords, tdOtpdate, tnIncludepledgestocks,
                            tnNoTradeupload, tcFilename, tnOnlydefaultproduct);
                        }
                }
                else if (OptionName == "NBFCFO")
				{
					tnProcessid = 1460;
					lcLogdetail = "NBFC POA Payout for DPID" + Convert.ToString(tcDpid);
                    
                    // Takes far fewer options than the Cash path; tnPoainNbfc and
                    // tcSecuritiesFirmnumber are used only here.
                    dtInstruction = lobjPoainstructions.NbfcPoatomarketinstruction(tnDatasessionid, tcCashsettlementfilter, 
						tcPhysicalsettlementfilter, tcDematsettlementfilter, tdPoadate, tcDpid, tnProductpickup, tcDepository, 
						tcTransfercritieria, tcBackend, tdExecutiondate, dbconnection, tnPoainNbfc, tcSecuritiesFirmnumber, 
						tnOnlylasclient, tnSpicepoa, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnCheckholding, 
						multiDP, tcResponseFile);
				}
				
				// Checked after either branch, so errors reported by both external calls surface
				// here as exceptions before anything is written or logged.
				if (ErrorHelper.HasError(dbconnection.gcErrormessage))
				{
					throw new Exception(dbconnection.gcErrormessage);
				}
				// A new GUID in each name keeps repeated runs from overwriting earlier XML files;
				// the path is relative.
				DALHelper.DataTableToXml(string.Format(@"Pdf\SettlementInfo_{0}.xml", Guid.NewGuid().ToString()), dtInstruction);
				// History is written only after a successful build, using the process id and
				// detail chosen in the branch above.
				new dalLDClassLibrary(currentUser).OptionHistory("POA PAYOUT", lcLogdetail, tnProcessid, "", "", "", 0, true, 1);
				return dtInstruction;
			}
			finally
			{
				// Runs on success and on exception, including the exception for a rejected filter.
				DBConnection.Kill(dbconnection);
                if (lobjPoainstructions != null)
                {
                    lobjPoainstructions.Dispose();
                }
			}
		}
        public string setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate)
        {
            Poatoobligation.poainstructions lobjPoainstructions = new poainstructions();
            try
            {
                int tnProcessid = 1458;
                string OptionName = "POA PAYOUT";
                string lcLogdetail = "";
                // The log detail carries the payout date formatted as day, abbreviated month and
                // four-digit year.
                lcLogdetail = "SET POAPAYOUT STATUS DATE:" + tdPoadate.ToString("dd-MMM-yyyy");
                // History is written before the update runs, so an entry exists even when the
                // update then fails or is not supported.
                new dalLDClassLibrary(currentUser).OptionHistory(OptionName, lcLogdetail, tnProcessid, "", "", "", 0, true, 1);
                bool lcIsupdated = lobjPoainstructions.setPoastkupdate(tcPoaxmlfile, dbconnection, tdPoadate, 1);
                // A reported connection error takes precedence over the update flag; a false flag
                // with no error yields the format message instead of an exception.
                if (ErrorHelper.HasError(dbconnection.gcErrormessage))
                    throw new Exception(dbconnection.gcErrormessage);
                else if (lcIsupdated)
                {
                    return "Transaction Updated Successfully....!";
                }
                else
                    return "Set POAPayout Status Format not supported";
            }
            finally
            {
                DBConnection.Kill(dbconnection);
                if(lobjPoainstructions != null)
                {
                    lobjPoainstructions.Dispose();
                }
            }
        }
        public string setOFSstatusupdate(string tcPoaxmlfile, DateTime tdPoadate, int tnOptionselected, string tcOption)
        {
            try
            {
                int tnProcessid = 0;
                string lcLogdetail = string.Empty;
                // Option 1 adds nothing to the log text and any other value adds "N"; for example,
                // option 2 with "Update Execute Transaction" logs "Update OFS Status for Executed
                // InstructionsNN".
                string lcStatus = tnOptionselected == 1 ? "" : "N";
                // Only this exact option text selects process id 2713; any other text, including
                // null, falls to 1458.
                if (tcOption == "Update Execute Transaction")
                {
                    tnProcessid = 2713;
                    lcLogdetail = "Update OFS Status for Executed Instructions" + lcStatus + "N";
                }
                else
                {
                    tnProcessid = 1458;
                    lcLogdetail = "Update OFS Status for POA instructions" + lcStatus + "N";
                }
                new dalLDClassLibrary(currentUser).OptionHistory("POA PAYOUT", lcLogdetail, tnProcessid, "", "", "", 0, true, 1);
                Poatoobligation.poainstructions lobjPoainstructions = new poainstructions();
                bool lcIsupdated = lobjPoainstructions.setOFSstatusupdate(tcPoaxmlfile, dbconnection, tdPoadate, tnOptionselected);
                // When the update returns false without an error, control leaves the try, runs the
                // finally block, and returns the connection's error message below.
                if (ErrorHelper.HasError(dbconnection.gcErrormessage))
                    throw new Exception(dbconnection.gcErrormessage);
                else if (lcIsupdated)
                    return "Transaction Updated Successfully....!";
            }
            finally
            {
                DBConnection.Kill(dbconnection);
            }
            return dbconnection.gcErrormessage;
        }
        public System.Data.DataTable poaExport(int tnDatasessionid, string tcCertificateSubject, string tcDpid, long tnChequeno, int tnLasclients,
           string tcBackend, int tnHoldingbalance, string tcPoaFile, DateTime tdExecutiondate, int tnSpicePoa, string tcFilepath, int tnMultidp,
           int tnDirectexport, int tnNsdledpm, int tnSettlementPocket, string tcTransferto, string tcDepository, int tnPrefixformat,
           int tnReasoncode, string tcReasondesc, int tnPhysicaltransfer, string tcPoadpid, string tcPoadpcode, string tcPrefix,
           int tnBatchnumber, int tnOfferforbuy, int tnEasiformat, int tnNonpoastocks, int tnTransnetformat, int tnEdisnsdlearlypayin,
           int tnMarketHoursPayin, string tcExchangeOperation, string tcDdpiPoaid, string tcDdpiPoacode, int tnUccCompulsory, int tnCommonformat)
        {
            try
            {
                // Blank POA DP id and code are sent as "0" rather than empty strings.
                if (string.IsNullOrWhiteSpace(tcPoadpid))
                    tcPoadpid = "0";
                if (string.IsNullOrWhiteSpace(tcPoadpcode))
                    tcPoadpcode = "0";
                Poatoobligation.poainstructions lobjPoainstructions = new poainstructions();
                System.Data.DataTable dtpoa = new System.Data.DataTable();
                // The Easi format flag is passed twice: once as the int and once as a bool that is
                // true only for the value 1.
                dtpoa = lobjPoainstructions.poaExport(tnDatasessionid, dbconnection, tcCertificateSubject, new Ldcommon.ldclasslibrary(), 
                    new Ldcommon.ldclasslibrary(), tcDpid, tnChequeno, tnLasclients, tcBackend, tnHoldingbalance, tcPoaFile, tdExecutiondate, 
                    tnSpicePoa, tcFilepath, tnMultidp, tnDirectexport, tnNsdledpm, tnSettlementPocket, tcTransferto, tcDepository, 
                    tnPrefixformat, tnReasoncode, tcReasondesc, tnPhysicaltransfer, tcPoadpid, tcPoadpcode, tcPrefix, tnBatchnumber, 
                    tnOfferforbuy, tnEasiformat, tnNonpoastocks, tnTransnetformat, tnEdisnsdlearlypayin, tnMarketHoursPayin, tnEasiformat == 1 ? true : false, 
                    tcExchangeOperation, tcDdpiPoaid, tcDdpiPoacode, tnUccCompulsory, tnCommonformat);
                // An empty or null result is treated as an error, telling the user to preview
                // first, so callers never receive an empty table from this method.
                if (ErrorHelper.HasError(dbconnection.gcErrormessage))
                    throw new Exception(dbconnection.gcErrormessage);
                else if (dtpoa == null || dtpoa.Rows.Count == 0)
                    throw new Exception("Kindly press preview button to see the data in grid!!");
                DALHelper.DataTableToXml(string.Format(@"Pdf\SettlementInfo_{0}.xml", Guid.NewGuid().ToString()), dtpoa);
                return dtpoa;
            }
            finally
            {
                DBConnection.Kill(dbconnection);
            }
        }
        public System.Data.DataTable getCompanylist(int tnAngleselection, DateTime tdTransaction, string tcMainstring, string tcSubstring)
        {
            // Starts as an empty table, and the result of the external call replaces it on
            // success.
            System.Data.DataTable dtCompanyList = new System.Data.DataTable();
            try
            {
                Poatoobligation.poainstructions lobjPoainstructions = new poainstructions();
                // The second argument is fixed at 0, and the date is passed last.
                dtCompanyList = lobjPoainstructions.getCompanyListtable(tnAngleselection, 0, tcMainstring, tcSubstring, dbconnection, tdTransaction);
                if (ErrorHelper.HasError(dbconnection.gcErrormessage))
                    throw new Exception(dbconnection.gcErrormessage);
            }
            finally
            {
                DBConnection.Kill(dbconnection);
            }
            return dtCompanyList;
        }
	}
}
