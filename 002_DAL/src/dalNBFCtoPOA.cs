/*
 * Passes pledge and beneficiary-transfer requests from modNBFCtoPOAparam to external calculation
 * classes and returns their tables or data sets. The constructor initialises the connection once
 * on a shared library object. Each public method calls DBConnection.Kill on that object in a
 * finally block. Methods write option-history entries through dalLDClassLibrary, choose a branch
 * from tcoption, tnSebimtfshortageMovement or Formula, and rethrow any error text left in
 * gcErrormessage as an Exception. Option codes, history keys, date patterns and file-name parts
 * all come from A.StringTable; intermediate tables travel between stages as GUID-named XML files
 * in the download folder.
 */
using System;
using System.Data;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using beneficiarytoclient;
using pledgeholding;

namespace DAL
{
	public class dalNBFCtoPOA : DalDispose
	{
		private Database db;

		/// <summary>
		/// Hidden from debugger variable windows by DebuggerBrowsable(Never); the value stays
		/// reachable through CurrUserObj.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private modUser cmodUser;

		private string lcErrormessage;

		/// <summary>
		/// Passed to every downstream call as the carrier of the connection and of gcErrormessage.
		/// Because each method hands it to DBConnection.Kill when done, the constructor's
		/// Initconnection comes before the first call, and getBentoBendetails calls Initconnection
		/// again between its two stages.
		/// </summary>
		private Ldcommon.ldclasslibrary objclsLdClasslib = null;

		public modUser CurrUserObj
		{
			get
			{
				return cmodUser;
			}
			set
			{
				cmodUser = value;
			}
		}

		/// <summary>
		/// CurrUserObj must be set first because GetDatabase and Initconnection both read it, and
		/// the library object must exist before Initconnection receives it.
		/// </summary>
		public dalNBFCtoPOA(modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
			db = DBHelper.GetDatabase(CurrUserObj);
			objclsLdClasslib = new Ldcommon.ldclasslibrary();
			string connectionKey = DBConnection.Initconnection(CurrUserObj, objclsLdClasslib, "");
		}

		/// <summary>
		/// Each of the two exchange-pledge option codes writes its own history entry, with its own
		/// key and option number, and then both reach ExchangePledgemarkup. Any other tcoption
		/// writes a third history entry and runs NbfctoPoa. All history writes sit inside the try,
		/// so the finally block still runs if they fail.
		/// </summary>
		public DataTable getNBFCtoPOAdetails(modNBFCtoPOAparam param)
		{
			DataTable dataTable = new DataTable();
			// Created before the try even when the NbfctoPoa branch is taken, so the finally block
			// always has an object to dispose.
			pledge pledge = new pledge();
			try
			{
				if (param.tcoption == A.StringTable.Get(1336737))
				{
					dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
					string tcFormnm = A.StringTable.Get(469058);
					string tcKeys = A.StringTable.Get(1336770);
					// Convert.ToDateTime yields DateTime.MinValue for a null Trasdt instead of
					// throwing; the date is formatted with a pattern from the string table and
					// appended to the key.
					DateTime dateTime = Convert.ToDateTime(param.Trasdt);
					loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 2893, A.StringTable.Get(13356), "", "", 0, true, 1);
				}
				if (param.tcoption == A.StringTable.Get(1336918))
				{
					dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
					string tcFormnm = A.StringTable.Get(469058);
					string tcKeys = A.StringTable.Get(1336951);
					DateTime dateTime = Convert.ToDateTime(param.Trasdt);
					loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 2889, A.StringTable.Get(13356), "", "", 0, true, 1);
				}
				if (param.tcoption == A.StringTable.Get(1336918) || param.tcoption == A.StringTable.Get(1336737))
				{
					if (param.tcoption == A.StringTable.Get(1336737))
					{
						// Only this option code forces segment 1, overwriting the caller's
						// tnSegmentid before the markup call.
						param.tnSegmentid = 1;
					}
					// tdStartdate and tdEnddate are passed through .Date, so any time of day is
					// dropped before the calculation.
					dataTable = pledge.ExchangePledgemarkup(1, Convert.ToDateTime(param.Execdt), param.Marketdt, objclsLdClasslib, param.tcFromdpid, param.tcFromdpcode, param.tnPledgeamount, param.tnExchangepledge, param.tnSegmentid, param.tnTurnovermarkup, param.tdStartdate.Date, param.tdEnddate.Date, param.tnSpanmarkup, param.tnIgnoresebimtfclient, param.tcToPledgeedpid, param.tcToPledgeedpcode, param.tnSebimtfmarkup, param.tnApplyelmrate, param.tnReversemarkup, param.tcXmlfile, param.tnToSegmentid, param.tnAboveamount, param.tdPayoutdate, param.tnAdditionalpercentage, param.tnCompanyhaircut, param.tnExcluderepledge, param.tnUseAgreementnumber, param.tnUseMTFPledgeStk, param.tnspecialriskpolicy);
				}
				else
				{
					dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
					string tcFormnm = A.StringTable.Get(469058);
					string tcKeys = A.StringTable.Get(1337087);
					DateTime dateTime = Convert.ToDateTime(param.Trasdt);
					loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 1445, A.StringTable.Get(13356), "", "", 0, true, 1);
					Ldcommon.ldclasslibrary lapldcom = new Ldcommon.ldclasslibrary();
					Nbfccontrolsheet.Nbfc nbfc = new Nbfccontrolsheet.Nbfc();
					dataTable = nbfc.NbfctoPoa(1, 1, A.StringTable.Get(11384), "", "", param.tcNodelfilter, param.tcPhysicalfilter, param.tcDematfilter, objclsLdClasslib, param.tcSettlementfilter, lapldcom, Convert.ToDateTime(param.Transferdt), Convert.ToDateTime(param.Execdt), param.FirmCode, Convert.ToDateTime(param.PoaHldgdt), Convert.ToInt32(param.nPoawithnbfc), Convert.ToInt32(param.nIncludeExpectpayout), param.tcBeneficiaryfilter);
				}
				// Errors from either branch arrive only through gcErrormessage; the check turns
				// them into an exception that still passes through the finally block.
				lcErrormessage = objclsLdClasslib.gcErrormessage;
				if (ErrorHelper.HasError(lcErrormessage))
				{
					throw new Exception(lcErrormessage);
				}
			}
			finally
			{
				// The pledge object is disposed even on failure, through IDisposable.
				DBConnection.Kill(objclsLdClasslib);
				pledge.Dispose();
				pledge = null;
			}
			return dataTable;
		}

		/// <summary>
		/// The two exchange-pledge history entries are written before the try, so they run before
		/// the shared library object is used. The string returned is gcErrormessage after it has
		/// passed the error check.
		/// </summary>
		public string SaveNBFCtoPOA(string tcXmlFile, modNBFCtoPOAparam param)
		{
			if (param.tcoption == A.StringTable.Get(1336737))
			{
				dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
				string tcFormnm = A.StringTable.Get(469058);
				string tcKeys = A.StringTable.Get(1337233);
				DateTime dateTime = Convert.ToDateTime(param.Trasdt);
				loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 2893, A.StringTable.Get(13356), "", "", 0, true, 1);
			}
			if (param.tcoption == A.StringTable.Get(1336918))
			{
				dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
				string tcFormnm = A.StringTable.Get(469058);
				string tcKeys = A.StringTable.Get(1336951);
				DateTime dateTime = Convert.ToDateTime(param.Trasdt);
				loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 2889, A.StringTable.Get(13356), "", "", 0, true, 1);
			}
			string lcPledgeMessage = string.Empty;
			pledge pledge = new pledge();
			try
			{
				bool llAdded;
				Ldcommon.ldclasslibrary lapldcommon = new Ldcommon.ldclasslibrary();
				System.Data.DataTable lapdt = new System.Data.DataTable();
				if (param.tcoption == A.StringTable.Get(1336918) || param.tcoption == A.StringTable.Get(1336737))
				{
					// Compared with the fetch, the update also receives tnOnlyunpledge and
					// tnToSegmentid; its returned message is held in lcPledgeMessage.
					lcPledgeMessage = pledge.UpdateExchangeMarginPledge(objclsLdClasslib, tcXmlFile, param.tcMachinIP, param.tcEntryDoneAt, param.tcFromdpid, param.tcFromdpcode, param.tcToPledgeedpid, param.tcToPledgeedpcode, param.tnSegmentid, param.tnExchangepledge, param.tnSebimtfmarkup, param.tnReversemarkup, param.tnOnlyunpledge, param.tnToSegmentid);
				}
				else
				{
					dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
					string tcFormnm = A.StringTable.Get(469058);
					string tcKeys = A.StringTable.Get(1337375);
					DateTime dateTime = Convert.ToDateTime(param.Trasdt);
					loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 1445, A.StringTable.Get(13356), "", "", 0, true, 1);
					Nbfccontrolsheet.Nbfc nbfc = new Nbfccontrolsheet.Nbfc();
					// SelectedBseEXchItem must be non-null here, or reading its EXCHCODE throws
					// NullReferenceException before NbfctoPoaAddition is called.
					llAdded = nbfc.NbfctoPoaAddition(objclsLdClasslib, tcXmlFile, Convert.ToDateTime(param.Trasdt), Convert.ToDateTime(param.Execdt), param.creason, param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPCODE, param.SelectedBseEXchItem.VALLAN);
				}
				lcErrormessage = objclsLdClasslib.gcErrormessage;
				if (ErrorHelper.HasError(lcErrormessage))
				{
					throw new Exception(lcErrormessage);
				}
			}
			finally
			{
				// Runs whether the save succeeded or threw, so Kill follows every save on this
				// instance.
				DBConnection.Kill(objclsLdClasslib);
				pledge.Dispose();
				pledge = null;
			}
			return lcErrormessage;
		}

		/// <summary>
		/// One option code logs history under its own number keyed by Transferdt; every other
		/// tcoption logs under a second number keyed by Poadate.
		/// </summary>
		public DataTable getBentoBendetails(string tcBranchxmlfile, modNBFCtoPOAparam param)
		{
			if (param.tcoption == A.StringTable.Get(1337513))
			{
				dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
				string tcFormnm = A.StringTable.Get(469058);
				string tcKeys = A.StringTable.Get(1337524);
				DateTime dateTime = Convert.ToDateTime(param.Transferdt);
				loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 2744, A.StringTable.Get(13356), "", "", 0, true, 1);
			}
			else
			{
				dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
				string tcFormnm = A.StringTable.Get(469058);
				string tcKeys = A.StringTable.Get(1337674);
				DateTime dateTime = Convert.ToDateTime(param.Poadate);
				loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 1417, A.StringTable.Get(13356), "", "", 0, true, 1);
			}
			bentoclient bentoclient = new bentoclient();
			DataTable dataTable = new DataTable();
			try
			{
				Ldcommon.ldclasslibrary lpldcommon = new Ldcommon.ldclasslibrary();
				// A value of 1 runs a two-stage pipeline whose second stage replaces the table;
				// any other value, including 0, returns the transfer table as the query produced
				// it.
				if (param.tnSebimtfshortageMovement == 1)
				{
					// A status filter equal to the string-table entry at this key is sent as an
					// empty string; other values pass unchanged.
					string tcStatusfilter = (param.tcStatusfilter == A.StringTable.Get(363417)) ? "" : param.tcStatusfilter;
					// Trasdt is read with .Value, so a null Trasdt throws
					// InvalidOperationException before the query runs.
					dataTable = bentoclient.BentoBentransfer(1, 1, A.StringTable.Get(11384), "", "", param.tcNodelfilter, param.tcPhysicalfilter, param.tcDematfilter, objclsLdClasslib, param.tcSettlementfilter, lpldcommon, Convert.ToDateTime(param.PoaHldgdt), Convert.ToDateTime(param.Execdt), Convert.ToDateTime(param.Poadate), Convert.ToInt32(param.nIncludeExpectpayout), param.tcBeneficiaryfilter, Convert.ToInt32(param.tnNbfceligiblescrips), tcStatusfilter, param.tcBentransfertofilter, Convert.ToInt32(param.tnProductshortage), param.tnNormalTransfer, tcBranchxmlfile, param.Trasdt.Value, param.tnSebimtfshortage, param.tnSebimtfcredit, param.tdFinupto, param.tnSebimtfdisapprovedscrips, param.tnIgnoreelm, param.Marketdt, param.Vardt, param.tdPledgedate, param.tnDonotSquareoff);
					lcErrormessage = objclsLdClasslib.gcErrormessage;
					// Checked before the intermediate file is written, so a failed first stage
					// never reaches the movement formula.
					if (ErrorHelper.HasError(lcErrormessage))
					{
						throw new Exception(lcErrormessage);
					}
					// A new GUID keeps each request's file name distinct; the second stage opens
					// the file at getDownloadPath() plus this name plus the extension read from
					// the string table.
					string lcXmlFileName = A.StringTable.Get(1337836) + Guid.NewGuid().ToString();
					XmlFileWriter.DataTableToXml(dataTable, lcXmlFileName, true);
					// Initialises the connection again on the shared library object between the
					// two stages, before the movement formula uses it.
					string lcConnMessage = DBConnection.Initconnection(CurrUserObj, objclsLdClasslib, "");
					// The result is computed from the file with Trasdt, tnAdditionalpercentage and
					// tnReverseTransfer and replaces the first-stage table.
					dataTable = bentoclient.Bentobensebimtfmovementformula(bllBase.getDownloadPath() + lcXmlFileName + A.StringTable.Get(344098), objclsLdClasslib, param.Trasdt.Value, param.tnAdditionalpercentage, param.tnReverseTransfer);
					lcErrormessage = objclsLdClasslib.gcErrormessage;
					if (ErrorHelper.HasError(lcErrormessage))
					{
						throw new Exception(lcErrormessage);
					}
				}
				else
				{
					string tcStatusfilter = (param.tcStatusfilter == A.StringTable.Get(363417)) ? "" : param.tcStatusfilter;
					dataTable = bentoclient.BentoBentransfer(1, 1, A.StringTable.Get(11384), "", "", param.tcNodelfilter, param.tcPhysicalfilter, param.tcDematfilter, objclsLdClasslib, param.tcSettlementfilter, lpldcommon, Convert.ToDateTime(param.PoaHldgdt), Convert.ToDateTime(param.Execdt), Convert.ToDateTime(param.Poadate), Convert.ToInt32(param.nIncludeExpectpayout), param.tcBeneficiaryfilter, Convert.ToInt32(param.tnNbfceligiblescrips), tcStatusfilter, param.tcBentransfertofilter, Convert.ToInt32(param.tnProductshortage), param.tnNormalTransfer, tcBranchxmlfile, param.Trasdt.Value, param.tnSebimtfshortage, param.tnSebimtfcredit, param.tdFinupto, param.tnSebimtfdisapprovedscrips, param.tnIgnoreelm, param.Marketdt, param.Vardt, param.tdPledgedate, param.tnDonotSquareoff);
					lcErrormessage = objclsLdClasslib.gcErrormessage;
					if (ErrorHelper.HasError(lcErrormessage))
					{
						throw new Exception(lcErrormessage);
					}
				}
				lcErrormessage = objclsLdClasslib.gcErrormessage;
				if (ErrorHelper.HasError(lcErrormessage))
				{
					throw new Exception(lcErrormessage);
				}
			}
			finally
			{
				// Reached after either branch, whether it returned normally or threw.
				DBConnection.Kill(objclsLdClasslib);
			}
			return dataTable;
		}

		/// <summary>
		/// Logs history before the try, keyed by Transferdt for both option paths. It then saves
		/// tcXmlFile through BentoBenAddition with the selected exchange item's fields and
		/// tlProductwiseentry, and returns the checked gcErrormessage.
		/// </summary>
		public string SaveBentoBen(string tcXmlFile, modNBFCtoPOAparam param, bool tlProductwiseentry)
		{
			if (param.tcoption == A.StringTable.Get(1337513))
			{
				dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
				string tcFormnm = A.StringTable.Get(469058);
				string tcKeys = A.StringTable.Get(1337524);
				DateTime dateTime = Convert.ToDateTime(param.Transferdt);
				loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 2744, A.StringTable.Get(13356), "", "", 0, true, 1);
			}
			else
			{
				dalLDClassLibrary loHistory = new dalLDClassLibrary(CurrUserObj);
				string tcFormnm = A.StringTable.Get(469058);
				string tcKeys = A.StringTable.Get(1337875);
				DateTime dateTime = Convert.ToDateTime(param.Transferdt);
				loHistory.OptionHistory(tcFormnm, tcKeys + dateTime.ToString(A.StringTable.Get(470694)), 1417, A.StringTable.Get(13356), "", "", 0, true, 1);
			}
			bentoclient bentoclient = new bentoclient();
			bool llAdded = false;
			try
			{
				// A null SelectedBseEXchItem throws NullReferenceException here; the exception
				// still passes through the finally block.
				llAdded = bentoclient.BentoBenAddition(objclsLdClasslib, tcXmlFile, Convert.ToDateTime(param.Transferdt), Convert.ToDateTime(param.Execdt), param.creason, param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPCODE, param.SelectedBseEXchItem.VALLAN, tlProductwiseentry);
				lcErrormessage = objclsLdClasslib.gcErrormessage;
				if (ErrorHelper.HasError(lcErrormessage))
				{
					throw new Exception(lcErrormessage);
				}
			}
			finally
			{
				DBConnection.Kill(objclsLdClasslib);
			}
			return lcErrormessage;
		}

		/// <summary>
		/// The whole method, file writing included, is inside the try, so Kill runs even if writing
		/// the XML fails. Formula 1, 2 and 3 pick the general, exchange-pledge and
		/// exchange-unpledge formulas; any other value leaves the DataSet empty. Startdt and Enddt
		/// are read with .Value and throw if null.
		/// </summary>
		public DataSet getbenformula(DataTable dt, modNBFCtoPOAparam param)
		{
			DataSet dataSet = new DataSet();
			try
			{
				// The name is a string-table prefix plus a new GUID; each formula reads the file
				// back from getDownloadPath() with the string-table extension appended.
				string lcXmlFileName = A.StringTable.Get(1338037) + Guid.NewGuid().ToString();
				XmlFileWriter.DataTableToXml(dt, lcXmlFileName, true);
				bentoclient bentoclient = new bentoclient();
				if (param.Formula == 1)
				{
					dataSet = bentoclient.bentobenformula(param.Startdt.Value, param.Enddt.Value, param.tnIncludemargin, param.tnClearbalance, param.tdSpandate, param.tnIncludecashvar, param.Marketdt, param.tcPledgeecode, param.tcFromdpid, param.tcFromdpcode, param.tnPledgeamount, objclsLdClasslib, bllBase.getDownloadPath() + lcXmlFileName + A.StringTable.Get(344098), param.tdFinupto, param.tnMinimumamount, param.tnIncludebenmargin, param.tcIncludesebimtf);
				}
				else if (param.Formula == 2)
				{
					dataSet = bentoclient.bentobenexchangepledgeformula(param.Startdt.Value, param.Enddt.Value, param.Marketdt, param.tcPledgeecode, param.tcFromdpid, param.tcFromdpcode, param.tnPledgeamount, objclsLdClasslib, bllBase.getDownloadPath() + lcXmlFileName + A.StringTable.Get(344098), param.tnIncludebenmargin, param.tcIncludesebimtf, param.tdPledgedate);
				}
				else if (param.Formula == 3)
				{
					dataSet = bentoclient.bentobenexchangeunpledgeformula(param.Startdt.Value, param.Enddt.Value, param.Marketdt, param.tcPledgeecode, param.tcFromdpid, param.tcFromdpcode, param.tnPledgeamount, objclsLdClasslib, bllBase.getDownloadPath() + lcXmlFileName + A.StringTable.Get(344098), param.tnIncludebenmargin, param.tcIncludesebimtf, param.tdPledgedate);
				}
				lcErrormessage = objclsLdClasslib.gcErrormessage;
				if (ErrorHelper.HasError(lcErrormessage))
				{
					throw new Exception(lcErrormessage);
				}
			}
			finally
			{
				DBConnection.Kill(objclsLdClasslib);
			}
			return dataSet;
		}
	}
}
