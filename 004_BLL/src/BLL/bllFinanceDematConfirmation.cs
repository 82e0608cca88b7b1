/*
 * Builds finance report payloads for the current user by fetching rows through data-layer classes,
 * narrowing and ordering them, and returning either compressed serialized lists or a zipped PDF
 * written by a ledger printer. Every data-layer, screen and ledger object is created per call with
 * the stored user object, so the class keeps no other state between calls. The list methods map
 * DataTable rows to model objects, serialize them with Compressor.ExeByte and package them with
 * Compressor.Execute. The print methods copy report settings onto a Ledger object, sort and filter
 * the default view by report type, call PrintBody, then zip tcOutputfile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
namespace BLL
{
	public class bllFinanceDematConfirmation : BllDisposable
	{
		/// <summary>
		/// The user passed at construction; every method forwards it to the objects it creates, and
		/// nothing here replaces it afterwards.
		/// </summary>
		private modUser CurrUserObj { get; set; }

		/// <summary>
		/// Stores the user as given; the constructor does no check of its own.
		/// </summary>
		public bllFinanceDematConfirmation(modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}

		/// <summary>
		/// Returns the exchange list ordered by exchange code as a compressed payload. The fixed
		/// firm number 0 and broker selection 2 are passed unchanged to GetExchangeDetails, and
		/// only the first table of the returned set is used, so a set with no tables throws at
		/// Tables[0].
		/// </summary>
		public clsZipFile GetFinanceDematConfDetails()
		{
			try
			{
				var lObjCommon = new bllCommon();
				var BrokerSelection = 2;
				int BalancedFirmNumber = 0;
				DataSet ds = null;
				ds = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(BalancedFirmNumber, BrokerSelection);
				System.Data.DataTable dtExchangeMaster = new System.Data.DataTable();

				// Setting Sort on the default view and then calling ToTable yields a new table
				// whose rows are stored in CODE order, so the mapped list and the payload keep
				// that order; codes B, A, C come out as A, B, C.
				ds.Tables[0].DefaultView.Sort = "CODE ASC";
				dtExchangeMaster = ds.Tables[0].DefaultView.ToTable();
				// Mapping goes through BLLTrialBalance.FillgetExchangemaster, not through this
				// class's own static FillgetExchangemaster.
				var dataList = BLLTrialBalance.FillgetExchangemaster(dtExchangeMaster);
				List<ListContainer> listArray = new List<ListContainer>();
				// The list is serialized to one byte array, which becomes the single entry of the
				// container list and is then compressed by Execute with the same flag values the
				// other list methods use.
				listArray = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(dataList, "") });
				return Compressor.Execute(listArray, true, false, "");
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}

		
		/// <summary>
		/// Has the data layer write the client filter file and returns it wrapped in a zip. The
		/// output folder is the download path unless tcFileLocation holds non-blank text, in which
		/// case that value wins; tcFileLocation is also passed on separately, and the trailing 0
		/// and empty string are fixed values.
		/// </summary>
		public clsZipFile Financedigitalclifilter(string tcClientFilter, int tnSortorder, DateTime tdStartdate, DateTime tdEnddate, int tnOnlyclients, int tnAngleselection, string tcClientnamefilter, string tcDigitalprovider, int tnMergeclientmargin, int tnPrintacctwithouttran, int tnIgnoreinactiveclient, string tcFileLocation = "")
		{
			string ldPath = bllBase.getDownloadPath("", false);

			if (!string.IsNullOrWhiteSpace(tcFileLocation))
				ldPath = tcFileLocation;

			var financeCliFile = new DAL.dalFinanceDematConfirmation(CurrUserObj).Financedigitalclifilter(tcClientFilter, tnSortorder, tdStartdate, tdEnddate, tnOnlyclients, tnAngleselection, tcClientnamefilter, tcDigitalprovider, ldPath, tnMergeclientmargin, tnPrintacctwithouttran, tnIgnoreinactiveclient, tcFileLocation, 0, "");
			// The zip is named after the written file's name with ".zip" removed, so a returned
			// path out\clients.zip gives the name clients; Replace removes every ".zip" in the
			// name, not only a trailing one.
			return Compressor.createZip(Path.GetFileName(financeCliFile).Replace(".zip",""), new string[] { financeCliFile });
		}

		/// <summary>
		/// Same folder choice and data-layer call as Financedigitalclifilter, but returns the
		/// written file's path instead of zipping it, for callers that handle the file themselves.
		/// </summary>
		public string GetFinancedigitalclifilter(string tcClientFilter, int tnSortorder, DateTime tdStartdate, DateTime tdEnddate, int tnOnlyclients, int tnAngleselection, string tcClientnamefilter, string tcDigitalprovider, int tnMergeclientmargin, int tnPrintacctwithouttran, int tnIgnoreinactiveclient, string tcFileLocation = "")
		{
			string ldPath = bllBase.getDownloadPath("", false);

			if (!string.IsNullOrWhiteSpace(tcFileLocation))
				ldPath = tcFileLocation;

			var financeCliFile = new DAL.dalFinanceDematConfirmation(CurrUserObj).Financedigitalclifilter(tcClientFilter, tnSortorder, tdStartdate, tdEnddate, tnOnlyclients, tnAngleselection, tcClientnamefilter, tcDigitalprovider, ldPath, tnMergeclientmargin, tnPrintacctwithouttran, tnIgnoreinactiveclient, tcFileLocation, 0, "");
			return financeCliFile;
		}

        /// <summary>
        /// Fetches client rows via bllFinanceScreen with an empty main string, maps them with
        /// FillClientPrintInformation and returns them compressed. The mapper reads fixed columns
        /// such as CCLIENTCODE and CFAMILY, so the query must return all of them or the row indexer
        /// throws.
        /// </summary>
        public clsZipFile getClientPrintInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularExchange, string tcExchangeName, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            DataTable dt = new System.Data.DataTable();          
			dt = (new bllFinanceScreen(CurrUserObj)).getClientprintinformation(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularExchange, tcExchangeName, "", tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);
			List<getClientlisttable> dataList = FillClientPrintInformation(dt);
			List<ListContainer> listArray = new List<ListContainer>();
			listArray = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(dataList, "") });
            return Compressor.Execute(listArray, true, false, "");           
        }

        /// <summary>
        /// Runs the same query with the same empty main string as getClientPrintInformation, but
        /// maps rows to email log entries and passes that list straight to Compressor.Execute,
        /// without the ExeByte and AddCollection step.
        /// </summary>
        public clsZipFile getClientEmailInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularExchange, string tcExchangeName, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            DataTable dt = new System.Data.DataTable();
			dt = (new bllFinanceScreen(CurrUserObj)).getClientprintinformation(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularExchange, tcExchangeName, "", tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);
			return Compressor.Execute(FillClientPrintEmailInformation(dt), true, false, "");
        }

        /// <summary>
        /// Returns the raw client table with no mapping or compression; unlike the print and email
        /// variants it forwards tcMainString to the query.
        /// </summary>
        public DataTable getClientFDInfo(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularExchange, string tcExchangeName, string tcMainString, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {

            return new bllFinanceScreen(CurrUserObj).getClientprintinformation(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularExchange, tcExchangeName, tcMainString, tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);
        }
        /// <summary>
        /// Records an option history entry before running the query, so the entry is written even
        /// if the fetch or the compression fails afterwards. Only the dates vary in the criteria
        /// text, formatted day/month/year; the client filter and client type parts are fixed text
        /// whatever arguments arrive, and the option reference 1635 is passed unchanged.
        /// </summary>
        public clsZipFile getClientFDInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularExchange, string tcExchangeName, string tcMainString, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            string lcStr = "Report Criteria \nClient Filter - All Period From [" + dtStartDate.ToString("dd/MM/yyyy") + "] To [" + dtEndDate.ToString("dd/MM/yyyy") + "]\nClient Type - 3[All]";
            string tcReportName = "Finance - Client Financial Details";
            int oOptionreference = 1635; 
			new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcReportName, lcStr, oOptionreference, "", "", "", 0, true, 1);
            DataTable dt = new System.Data.DataTable();
			dt = (new bllFinanceScreen(CurrUserObj)).getClientprintinformation(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularExchange, tcExchangeName, tcMainString, tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);
            // Rows become email log entries labelled "Client F & D Details" and are compressed the
            // same way as in getClientEmailInformation.
            return Compressor.Execute(FillClientPrintEmailInformation(dt), true, false, "");
        }

        /// <summary>
        /// Turns a client table into email log rows with an empty send status. A null table returns
        /// null rather than an empty list, and an empty table returns an empty list.
        /// </summary>
        public List<EmailLogGrid> FillClientPrintEmailInformation(System.Data.DataTable vDataTable)
        {
            List<EmailLogGrid> metaData = null;
            try
            {


                // Each field takes the first column present: code from CLICODE else CODE, name
                // from CLINAME else UNAME, branch from BRNCODE. A missing column gives an empty
                // string instead of an exception, so a table with only CODE and UNAME fills code
                // and name from those and leaves branch empty. The column checks run per row but
                // give the same answer for the whole table.
                if ((vDataTable) != null)
                    metaData =
                        vDataTable.Rows.Cast<DataRow>().Select(x => new EmailLogGrid
                        {
                            CCLIENTCODE = vDataTable.Columns.Contains("CLICODE") ? bllBase.StringWithoutTrim(x["CLICODE"], true) : vDataTable.Columns.Contains("CODE") ? bllBase.StringWithoutTrim(x["CODE"], true) : string.Empty,
                            CCLIENTNAME = vDataTable.Columns.Contains("CLINAME") ? bllBase.StringWithoutTrim(x["CLINAME"], true) : vDataTable.Columns.Contains("UNAME") ? bllBase.StringWithoutTrim(x["UNAME"], true) : string.Empty,
                            CSENDSTATUS = "",
                            OptionName = "Client F & D Details",
                            CBRANCHCODE = vDataTable.Columns.Contains("BRNCODE") ? bllBase.StringWithoutTrim(x["BRNCODE"], true) : ""
                        }).ToList();
            }
            finally
            {
            }
            return metaData;
        }
        /// <summary>
        /// Maps client rows into getClientlisttable; CCLIENTCODE goes to OOWNCODE and CCLIENTNAME
        /// to FIBSACCT. Unlike FillClientPrintEmailInformation it has no null check and no column
        /// fallback, so a null table or any missing column throws, while an empty table gives an
        /// empty list.
        /// </summary>
        public static List<getClientlisttable> FillClientPrintInformation(System.Data.DataTable vDataTable)
		{
			List<getClientlisttable> metaData = null;
			try
			{
				metaData = vDataTable.Rows.Cast<DataRow>().Select(x => new getClientlisttable
				{
					OOWNCODE = bllBase.String(x["CCLIENTCODE"], true),
					FIBSACCT = bllBase.String(x["CCLIENTNAME"], true),
					BRCODE = bllBase.String(x["CBRANCHCODE"], true),
					CTERMCODE = bllBase.String(x["CTERMCODE"], true),
					FAMILY = bllBase.String(x["CFAMILY"], true),
					SUBCODE = bllBase.String(x["CSUBCODE"], true),
					SUBFAMILY = bllBase.String(x["CSUBFAMILY"], true)
				}).ToList();
			}
			finally
			{
			}
			return metaData;
		}
		/// <summary>
		/// Maps exchange rows into getExchangemaster while keeping row order, so a caller that
		/// sorted the table first gets a sorted list. All four columns must exist, and a null table
		/// throws.
		/// </summary>
		public static List<getExchangemaster> FillgetExchangemaster(System.Data.DataTable vDataTable)
		{
			List<getExchangemaster> metaData = null;
			try
			{
				metaData = vDataTable.Rows.Cast<DataRow>().Select(x => new getExchangemaster
				{
					CODE = bllBase.String(x["CODE"], true),
					NPREFERENCE = bllBase.String(x["NPREFERENCE"], true),
					OPERATION = bllBase.String(x["OPERATION"], true),
					CSEGMENTPERMITTED = bllBase.String(x["CSEGMENTPERMITTED"], true),
				}).ToList();
			}
			finally
			{
			}
			return metaData;
		}

		
		/// <summary>
		/// Prints the exchange-wise debit and credit report to a PDF and returns it zipped.
		/// lcReportSelect picks the sort and filter below, while lcReportType is what the ledger
		/// receives as tcReportselect; the two are separate parameters and are never compared.
		/// </summary>
		public clsZipFile getExchangewisedrcrDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcFirstexchange, string tcSecondexchange, string tcThirdexchange, string tcFourthexchange, string tcFifthexchange, string tcSixthexchange, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchFilter,string ctxtFilename,int tnCopies, string gcCompanyName, string lcReportSelect , string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo , string _ChkBreakup,string lcReportType, int tnIgnoreSubBrok)
        {
			try
			{
                System.Data.DataTable dt = new System.Data.DataTable();

                List<getexchangwisedrcr> metaData =  new List<getexchangwisedrcr>();


                dt = new DAL.DALTrialBalance(CurrUserObj).getExchangewisedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, tcFirmFilter, tcProductfilter, tcFirstexchange, tcSecondexchange, tcThirdexchange, tcFourthexchange, tcFifthexchange, tcSixthexchange, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchFilter, tnIgnoreSubBrok, "");
                ExchangeBreakup.Ledger oExchangeBreakup = new ExchangeBreakup.Ledger(CurrUserObj);
                string lcType = lcReportSelect;
                oExchangeBreakup.lcReportNo = lcReportNo;
                // The zip step at the end reads this same property, so the ".pdf" name set here is
                // the file that PrintBody's output is zipped from.
                oExchangeBreakup.tcOutputfile = ctxtFilename + ".pdf";
                oExchangeBreakup.tnTotcopies = tnCopies;
                oExchangeBreakup.tcRegioncode = tcRegionFilter;
                oExchangeBreakup.tcZonecode = tcZoneFilter;
                oExchangeBreakup.tcReportselect = lcReportType;
                oExchangeBreakup.tcFirmCode = tcFirmFilter;
                oExchangeBreakup.gcSetUpRunDate = gcSetupDate;
                oExchangeBreakup.gcSetUpRunTime = gcSetupTime;
                oExchangeBreakup.gcFinancialyear = CurrUserObj.FinancialYear;
                oExchangeBreakup.gcFirmname = gcCompanyName;
                oExchangeBreakup.tdStartdate = tdStartdate;
                oExchangeBreakup.tdEnddate = tdEnddate;
                // The six exchange codes are joined in slot order with commas, empty slots
                // included, so A and B followed by four blanks give "A,B,,,,".
                oExchangeBreakup.tcExchangecode = tcFirstexchange + "," + tcSecondexchange + "," + tcThirdexchange + "," + tcFourthexchange + "," + tcFifthexchange + "," + tcSixthexchange;
                oExchangeBreakup.tcBalanceCheck = BalanceCheck;
                // Sort and RowFilter on the default view leave the table's stored rows untouched;
                // the later ToTable call copies only rows that pass the filter, in sort order.
                // "drcr", "balanceDrCr" and "tbagainst" keep positive amounts, the three
                // "tbcurrforthcoming" types keep negative amounts, and the type matches are exact
                // and case-sensitive.
                if (lcType == "drcr")
                {
                    dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
                    dt.DefaultView.RowFilter = "AMOUNT > 0";
                }
                else if (lcType == "balanceDrCr")
                {
                    dt.DefaultView.RowFilter = "AMOUNT > 0";
                    dt.DefaultView.Sort = "CLIENTCODE ASC";
                }
                else if (lcType == "tbagainst")
                {
                    dt.DefaultView.Sort = "CLIENTCODE ASC,EXCHANGECODE ASC";
                    dt.DefaultView.RowFilter = "AMOUNT > 0";
                }
                else if (lcType == "tbcurrforthcomingpenddet")
                {
                    dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
                    dt.DefaultView.RowFilter = "AMOUNT < 0";
                }
                else if (lcType == "tbcurrforthcoming")
                {
                    dt.DefaultView.RowFilter = "AMOUNT < 0";
                    dt.DefaultView.Sort = "CUSTODIAN ASC,BROKERNAME ASC";
                }
                else if (lcType == "tbcurrforthcomingpend")
                {
                    dt.DefaultView.Sort = "CLIENTCODE ASC,EXCHANGECODE ASC";
                    dt.DefaultView.RowFilter = "AMOUNT < 0";
                }
                else
                {
                    // In this method BalanceCheck is applied only in this fallback branch, so it
                    // has no effect on the named types above. It must equal "true" exactly, so
                    // "True" keeps all rows, and an unknown type without a balance check prints
                    // the whole table in its original order.
                    if (lcType == "tbagainstbro") dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
                    if (lcType == "tbagainstproduct") dt.DefaultView.Sort = "PRODUCT ASC,EXCHANGECODE ASC";
                    if (lcType == "TbexchangeClientwise") dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
                    if (BalanceCheck == "true") dt.DefaultView.RowFilter = "AMOUNT > 0";
                }
                DataTable dtReport = new System.Data.DataTable();
                dtReport = dt.DefaultView.ToTable();
                // Every ledger setting is assigned before this call, and the filtered, sorted copy
                // is what gets printed.
                oExchangeBreakup.PrintBody(dtReport);
                return ServerZip.fnZipData(oExchangeBreakup.tcOutputfile);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Prints the financial summary report as a zipped PDF. The trailing literal arguments to
		/// getFinancialsummary are fixed for this report, and the ledger also receives the
		/// exchange, branch and product codes, tnIgnoreExchange as tnEntireexchange, and the
		/// breakup choice.
		/// </summary>
		public clsZipFile getDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, string tcProductcode,string ctxtFilename,int tnCopies, string gcCompanyName,string lcReportSelect, string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo , string _ChkBreakup,string lcReportType)
		{
			try
			{
				System.Data.DataTable dt = new System.Data.DataTable();
				dt = new DAL.DALTrialBalance(CurrUserObj).getFinancialsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, "", 0, 0, 0, "", 0,1, 0);
				TrialBalanceDos.Ledger oTrialBalanceDos = new TrialBalanceDos.Ledger(CurrUserObj);
				string lcType = lcReportSelect;
				oTrialBalanceDos.lcReportNo = lcReportNo;
				oTrialBalanceDos.tcOutputfile = ctxtFilename + ".pdf";
				oTrialBalanceDos.tnTotcopies = tnCopies;
				oTrialBalanceDos.tcExchangecode = tcExchangecode;
				oTrialBalanceDos.tcRegioncode = tcRegionFilter;
				oTrialBalanceDos.tcZonecode = tcZoneFilter;
				oTrialBalanceDos.tcBranchcode = tcBranchcode;
				oTrialBalanceDos.tcProductcode = tcProductcode;
				oTrialBalanceDos.tcReportselect = lcReportType;
				oTrialBalanceDos.tnEntireexchange = tnIgnoreExchange;
				oTrialBalanceDos.tcFirmCode = tcFirmFilter;
				oTrialBalanceDos.gcSetUpRunDate = gcSetupDate;
				oTrialBalanceDos.gcSetUpRunTime = gcSetupTime;
				oTrialBalanceDos.gcFinancialyear = CurrUserObj.FinancialYear;
				oTrialBalanceDos.gcFirmname = gcCompanyName;
				oTrialBalanceDos.tdStartdate = tdStartdate;
				oTrialBalanceDos.tdEnddate = tdEnddate;
				oTrialBalanceDos.tcBalanceCheck = BalanceCheck;
				oTrialBalanceDos.chkbreakup = _ChkBreakup;
				if (lcType == "drcr")
				{
					dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
					dt.DefaultView.RowFilter = "AMOUNT > 0";
				}
				else if (lcType == "balanceDrCr")
				{
					dt.DefaultView.RowFilter = "AMOUNT > 0";
					dt.DefaultView.Sort = "CLIENTCODE ASC";
				}
				else if (lcType == "tbagainst")
				{
					dt.DefaultView.Sort = "CLIENTCODE ASC,EXCHANGECODE ASC";
					dt.DefaultView.RowFilter = "AMOUNT > 0";
				}
				else if (lcType == "tbcurrforthcomingpenddet")
				{
					dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
					dt.DefaultView.RowFilter = "AMOUNT < 0";
				}
				else if (lcType == "tbcurrforthcoming")
				{
                    dt.DefaultView.RowFilter = "AMOUNT < 0";
					dt.DefaultView.Sort = "CUSTODIAN ASC,BROKERNAME ASC";
				}
				else if (lcType == "tbcurrforthcomingpend")
				{
					dt.DefaultView.Sort = "CLIENTCODE ASC,EXCHANGECODE ASC";
					dt.DefaultView.RowFilter = "AMOUNT < 0";
				}
				else
				{
					if (lcType == "tbagainstbro")
					{
						dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
					}
					if (lcType == "tbagainstproduct")
					{
						dt.DefaultView.Sort = "PRODUCT ASC,EXCHANGECODE ASC";
					}
					// For "TbexchangeClientwise" this method sorts client first, whereas
					// getExchangewisedrcrDosFile sorts the same type exchange first.
					if (lcType == "TbexchangeClientwise")
					{
						dt.DefaultView.Sort = "CLIENTCODE ASC,EXCHANGECODE ASC";
					}
				}
				// This check runs after every branch, so an exact "true" replaces any filter
				// chosen above, including the AMOUNT < 0 filter of the three "tbcurrforthcoming"
				// types; "tbcurrforthcoming" with "true" keeps only positive amounts but still
				// sorts by custodian and broker.
				if (BalanceCheck == "true")
				{
					dt.DefaultView.RowFilter = "AMOUNT > 0";
				}
				// The view's filtered, sorted copy is printed, and the zip is then built from the
				// file named by tcOutputfile.
				oTrialBalanceDos.PrintBody(dt.DefaultView.ToTable(),"");
				return ServerZip.fnZipData(oTrialBalanceDos.tcOutputfile);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Prints the multi-firm trial report as a zipped PDF, using the same type-driven sort and
		/// filter and the same later BalanceCheck override as getDosFile. The having filter and the
		/// greater-than-zero flag go only to the query, so any narrowing they cause happens before
		/// the view filter below.
		/// </summary>
		public clsZipFile getMultiFirmDosFile(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcDbfalias, string tcBackend, string tcHavingfilter, int tnGreaterthanzero, string tcMainstring, string tcSubstring, string tcProductfilter, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchFilter,string ctxtFilename,int tnCopies, string gcCompanyName, string lcReportSelect, string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo , string _ChkBreakup,string lcReportType)
		{
			try
			{
				System.Data.DataTable dt = new System.Data.DataTable();
				dt = new DAL.DALTrialBalance(CurrUserObj).getMultiFirmTrial(tnDatasessionid, tdStartdate, tdEnddate, tnAngleselection, tcDbfalias, tcBackend, tcHavingfilter, tnGreaterthanzero, tcMainstring, tcSubstring, tcProductfilter, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchFilter, "");
				MultiFirmTrial.Ledger oMultiFirmTrial = new MultiFirmTrial.Ledger(CurrUserObj);
				string lcType = lcReportSelect;
				oMultiFirmTrial.lcReportNo = lcReportNo;
				oMultiFirmTrial.tcOutputfile = ctxtFilename + ".pdf";
				oMultiFirmTrial.tnTotcopies = tnCopies;
				oMultiFirmTrial.tcRegioncode = tcRegionFilter;
				oMultiFirmTrial.tcZonecode = tcZoneFilter;
                oMultiFirmTrial.tcReportselect = lcReportType;
                oMultiFirmTrial.tcFirmCode = tcFirmFilter;
				oMultiFirmTrial.gcSetUpRunDate = gcSetupDate;
				oMultiFirmTrial.gcSetUpRunTime = gcSetupTime;
				oMultiFirmTrial.gcFinancialyear = CurrUserObj.FinancialYear;
				oMultiFirmTrial.gcFirmname = gcCompanyName;
				oMultiFirmTrial.tdStartdate = tdStartdate;
				oMultiFirmTrial.tdEnddate = tdEnddate;
				oMultiFirmTrial.tcBalanceCheck = BalanceCheck;
				if (lcType == "drcr")
				{
					dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
					dt.DefaultView.RowFilter = "AMOUNT > 0";
				}
				else if (lcType == "balanceDrCr")
				{	
                    dt.DefaultView.RowFilter = "AMOUNT > 0";
					dt.DefaultView.Sort = "CLIENTCODE ASC";
				}
				else if (lcType == "tbagainst")
				{
					dt.DefaultView.Sort = "CLIENTCODE ASC,EXCHANGECODE ASC";
					dt.DefaultView.RowFilter = "AMOUNT > 0";
				}
				else if (lcType == "tbcurrforthcomingpenddet")
				{
					dt.DefaultView.Sort = "EXCHANGECODE ASC,CLIENTCODE ASC";
					dt.DefaultView.RowFilter = "AMOUNT < 0";
				}
				else if (lcType == "tbcurrforthcoming")
				{
					dt.DefaultView.RowFilter = "AMOUNT < 0";
					dt.DefaultView.Sort = "CUSTODIAN ASC,BROKERNAME ASC";
				}
				else if (lcType == "tbcurrforthcomingpend")
				{
					dt.DefaultView.Sort = "CLIENTCODE ASC,EXCHANGECODE ASC";
					dt.DefaultView.RowFilter = "AMOUNT < 0";
				}
				else
				{
					// Here "tbagainstbro" sorts client first, and "TbexchangeClientwise" sorts by
					// zone, region, branch and then exchange, unlike the other two print methods;
					// that sort needs ZONECODE, REGCODE and BRCODE columns in the table, or
					// setting Sort throws.
					if (lcType == "tbagainstbro")
					{
						dt.DefaultView.Sort = "CLIENTCODE ASC,EXCHANGECODE ASC";
					}

					if (lcType == "tbagainstproduct")
					{
						dt.DefaultView.Sort = "PRODUCT ASC,EXCHANGECODE ASC";
					}
					if (lcType == "TbexchangeClientwise")
					{
						dt.DefaultView.Sort = "ZONECODE ASC,REGCODE ASC,BRCODE ASC,EXCHANGECODE ASC";
					}
				}
				// As in getDosFile, an exact "true" replaces any filter set above with AMOUNT > 0.
				if (BalanceCheck == "true")
				{
					dt.DefaultView.RowFilter = "AMOUNT > 0";
				}
				oMultiFirmTrial.PrintBody(dt.DefaultView.ToTable());
				return ServerZip.fnZipData(oMultiFirmTrial.tcOutputfile);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Prints the current and forthcoming debit and credit report as a zipped PDF. tdLastdate,
		/// the segment selection and tnIncludeholidays go only to the query.
		/// </summary>
		public clsZipFile getCurForthDosFile(DateTime tdStartdate,DateTime tdEnddate,int tnIgnorefirmnumber,int tnAngleselection,int tnDatasessionid,string tcBackend,string tcDbfalias,string tcMainstring,string tcSubstring,DateTime tdLastdate,int tnIgnoreExchange,string tcSegmentselection,string tcFirmFilter,string tcProductfilter,int tnEntireZone,string tcZoneFilter,int tnEntireRegion,string tcRegionFilter,int tnEntirebranch,string tcBranchfilter,int tnEntireexchange,string tcExchangecode,string ctxtFilename,int tnCopies, string gcCompanyName, string lcReportSelect, string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo ,string lcReportType, int tnIncludeholidays, string PreFinancialYear)
		{
			try
			{
				System.Data.DataTable dt = new System.Data.DataTable();
				dt = new DAL.DALTrialBalance(CurrUserObj).getcurrentandfuturedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tdLastdate, tnIgnoreExchange, tcSegmentselection, tcFirmFilter, tcProductfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchfilter, tnEntireexchange, tcExchangecode, tnIncludeholidays, PreFinancialYear);
				CurrentForthcoming.Ledger oCurrentForthcoming = new CurrentForthcoming.Ledger(CurrUserObj);
				string lcType = lcReportSelect;
                oCurrentForthcoming.lcReportNo = lcReportNo;
				oCurrentForthcoming.tcOutputfile = ctxtFilename + ".pdf";
				oCurrentForthcoming.tnTotcopies = tnCopies;
				oCurrentForthcoming.tcExchangecode = tcExchangecode;
				oCurrentForthcoming.tcRegioncode = tcRegionFilter;
				oCurrentForthcoming.tcZonecode = tcZoneFilter;
				oCurrentForthcoming.tcBranchcode = tcBranchfilter;
				oCurrentForthcoming.tcProductcode = tcProductfilter;
				oCurrentForthcoming.tcReportselect = lcReportType;
				oCurrentForthcoming.tnEntireexchange = tnIgnoreExchange;
				oCurrentForthcoming.tcFirmCode = tcFirmFilter;
				oCurrentForthcoming.gcSetUpRunDate = gcSetupDate;
				oCurrentForthcoming.gcSetUpRunTime = gcSetupTime;
                // The financial year comes from the PreFinancialYear argument, which is also
                // passed to the query, rather than from the user object as in the other print
                // methods.
                oCurrentForthcoming.gcFinancialyear = PreFinancialYear;
                oCurrentForthcoming.gcFirmname = gcCompanyName;
				oCurrentForthcoming.tdStartdate = tdStartdate;
				oCurrentForthcoming.tdEnddate = tdEnddate;
				oCurrentForthcoming.tcBalanceCheck = BalanceCheck;
				// No view sort or filter is applied here, so rows reach PrintBody in the order the
				// query returned them, and lcReportSelect does not change which rows are printed.
				oCurrentForthcoming.PrintBody(dt);
				return ServerZip.fnZipData(oCurrentForthcoming.tcOutputfile);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
