/*
 * Exports and calculates direct payouts. The public methods hand their work to a directpayout
 * object and a shared ldclasslibrary holder, then raise as an exception any error text that holder
 * leaves in gcErrormessage. ExportDirectpayout picks the new or the old export format.
 * getDirectPayoutddetails either prepares SMS/email data or runs the payout transfer calculation
 * with an OTP-aware filter, and both methods write an option-history entry first.
 * ExportDirectNewpayout reads external-transfer rows from Oracle and writes them into text files,
 * starting a new file whenever the transfer key changes. It marks transfers as file-submitted,
 * records file statistics and returns a table of the generated file names, reporting failure only
 * through gcErrormessage and a null result.
 */
using System;
using System.Data;
using Microsoft.VisualBasic;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using Model;
using directpayout;

namespace DAL
{
	///
	/// ''' Data Access Logic Component For dirct payout
	///
	///
	public partial class dalDirectPayout : DalDispose
	{


		/// <summary>
		/// Extra library instance passed through to Payouttransfer as one of its arguments.
		/// </summary>
		private Ldcommon.ldclasslibrary addtional = new Ldcommon.ldclasslibrary();

		/// <summary>
		/// Performs the export and payout calculations; it reports errors through gobjldcommon
		/// rather than as exceptions.
		/// </summary>
		directpayout.directpayout Sp = new directpayout.directpayout();

		/// <summary>
		/// Cleared at the start of each public call and then loaded from
		/// gobjldcommon.gcErrormessage once the work is done.
		/// </summary>
		private string errmsg = string.Empty;




		public DataTable ExportDirectpayout(Model.modDirectPayoutparam param, string path, out DataTable DtFile, int tnNewformat, DateTime tdTransactiondate)
		{
			errmsg = string.Empty;
			new dalLDClassLibrary(CurrUserObj).OptionHistory("DP-Memory-export-button-click", "", 2347, "", "", "", 0, true, 1);

			DataTable data = new DataTable();
			// Logs the cash settlement filter, path, transaction date and the three position flags
			// as one tab-separated line before the export.
			bllBase.WriteLog("Direct_Xcuration_Export_start", param.tcCashSettlementfilterExport + Constants.vbTab + path + Constants.vbTab + tdTransactiondate + Constants.vbTab + param.tnUseCommonScripMaster + Constants.vbTab + param.tnOnlyMTFPosition + Constants.vbTab + param.tnOnlyCUSPAposition, "log");

			bool isWindows = false;
			if (isWindows)
				data = this.ExportDirectNewpayout(gobjldcommon, param.tcCashSettlementfilterExport, path, out DtFile, tdTransactiondate, param.tnUseCommonScripMaster, param.tnOnlyMTFPosition, param.tnOnlyCUSPAposition);

			// Only tnNewformat equal to 1 chooses the new format, which also takes the transaction
			// date and the common-scrip, MTF and CUSPA flags. Any other value runs the older
			// export with just the filter and the path.
			if (tnNewformat == 1)
				data = Sp.ExportDirectNewpayout(gobjldcommon, param.tcCashSettlementfilterExport, path, out DtFile, tdTransactiondate, param.tnUseCommonScripMaster, param.tnOnlyMTFPosition, param.tnOnlyCUSPAposition);
			else
				data = Sp.ExportDirectpayout(gobjldcommon, param.tcCashSettlementfilterExport, path, out DtFile);

			// The export signals failure only through the shared holder's message, so the message
			// is checked here and raised as an exception; on success the table is returned as it
			// is.
			errmsg = gobjldcommon.gcErrormessage;
			if (ErrorHelper.HasError(errmsg))
				throw new Exception(errmsg);

			return data;
		}

		//'---------------------------------------------for direct Payout Branch-------------------


		public DataTable getDirectPayoutddetails(string BrchXmlFile, Model.modDirectPayoutparam param, out DataTable dtSendSMSemail)
		{
			errmsg = string.Empty;
			DataTable data = new DataTable();
			dtSendSMSemail = new DataTable();

			// Dates are logged in dd-MMM-yyyy form. Convert.ToDateTime throws if FromDate or
			// ToDate cannot be parsed, and this happens before any history is written.
			string strLog = "Requestparam: Fromdate:" + Convert.ToDateTime(param.FromDate).ToString("dd-MMM-yyyy") + " Todate:" + Convert.ToDateTime(param.ToDate).ToString("dd-MMM-yyyy");


			new dalLDClassLibrary(CurrUserObj).OptionHistory("DP-Memory-calulate-button-click", strLog + " isotpverified", 2347, "", "", "", 0, true, 1);

			// The OTP filter is the settlement filter after three exact, case-sensitive text
			// swaps; for example "and Z.COnfirmed ='P'" becomes "and Z.IsOtpverified <> 'V'". Text
			// that differs in spacing or case is left unchanged.
			param.tcOtpfilter = param.tcSettlementfilter.Replace("and Z.COnfirmed ='P'", "and Z.IsOtpverified <> 'V'").Replace("avail_ledbal_3", "AvailableLedgerBalance").Replace("CdsContractnote", "CdsContractnoteIsotpverified");
			// tnSMSemailsend equal to 1 only builds SMS/email data from the cash settlement filter
			// and FromDate. Otherwise the full payout transfer runs with the BSE exchange
			// selection, ledger and Dr/Cr dates, every filter and flag, the branch XML file and
			// the derived OTP filter.
			if (param.tnSMSemailsend == 1)
			{
				data = Sp.CuspaSmsemail(1, param.tcCashSettlementfilterExport, gobjldcommon, Convert.ToDateTime(param.FromDate));
			}
			else
			{
				data = Sp.Payouttransfer(1, param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPCODE, param.SelectedBseEXchItem.VALLAN, 1, Convert.ToDateTime(param.Ledger), Convert.ToDateTime(param.DrCr), param.tcDematfilter, "NONE", param.tnIgnorefirmnumber, param.tcFirmfilter, "", gobjldcommon, param.tnIncludemargin, param.tcSettlementfilter, addtional, Convert.ToDateTime(param.FromDate), Convert.ToDateTime(param.ToDate), param.tcNodelfilter, param.tcexSettlementfilter, param.tcPhysicalfilter, param.tnIntersettledetails, param.tnGrosspayout, param.tcDepository, param.tnPoaTransfer, BrchXmlFile, param.tnAcrossexchange, param.tnNewformat, param.tcOtpfilter, param.tlIgnoreOtpMtfstatus, param.tnIgnoreNriaccount, param.tnDisplayledgerbalance);
			}

			errmsg = gobjldcommon.gcErrormessage;
			if (ErrorHelper.HasError(errmsg))
				throw new Exception(errmsg);

			return data;

		}




		/// <summary>
		/// Requires loLdcommon.gcConn to be open on entry. The method closes that connection before
		/// it returns, so the holder needs a new open connection before the next call.
		/// </summary>
		public DataTable ExportDirectNewpayout(Ldcommon.ldclasslibrary loLdcommon, string tcCashsettlementfilter, string tcFilepath, out DataTable tblDisplay, DateTime tdTransactiondate, int tnUseCommonscripmaster, int tnOnlyMtfposition, int tnOnlyCuspaPosition)
		{
			tblDisplay = null;

			// A 32-bit process on a 64-bit OS is rejected with a message and a null result before
			// anything is queried.
			if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				loLdcommon.gcErrormessage = "Please start the application in Win64 mode from Project Properties Tab";
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return null;
			}
			if (loLdcommon.gcConn.State != ConnectionState.Open)
			{
				loLdcommon.gcErrormessage = "Backoffice Connectivity Problem";
				return null;
			}

			string SQLSTRING = string.Empty;
			System.IO.StreamWriter XCURATION_FILE = null;
			OracleCommand cmdDetails = loLdcommon.gcConn.CreateCommand();
			try
			{
				string Sfilepath = string.Empty;
				// A blank path falls back to the system temp folder. File names are appended
				// straight onto this string, so a supplied path needs its trailing directory
				// separator for the files to land inside that folder.
				if (tcFilepath.Trim() == "")
				{
					Sfilepath = Path.GetTempPath();
				}
				else
				{
					Sfilepath = tcFilepath.Trim();
				}

				// If the folder cannot be created, the method returns null without querying.
				if (!Directory.Exists(Sfilepath))
				{
					bool ok = loLdcommon.Createdirectory(Sfilepath);
					if (!ok)
					{
						return null;
					}
				}

				string TempFilePath1 = String.Empty, transfermode = String.Empty, firmnumber = String.Empty;
				int belongstos1number = 0;
				SQLSTRING = string.Empty;
				// The CTE reads the INTERNALGR delivery flag once, so the ACTIVITY expression can
				// test it for every row.
				SQLSTRING += "WITH IGR_POA_CONFIG AS ";
				SQLSTRING += "(SELECT POA_TRANSFERFLAG, DELIVERYFLAG FROM MTF_CONTROLPARAMS WHERE PARAMCODE = 'INTERNALGR') ";
				SQLSTRING += "SELECT EXT_TRANSFER_BY, ExchangeCode, MEMBERTYPE, FIRMNUMBER, BENFIRMNUMBER, INSTREFNUM, EXCHINSTREFNUM, ";
				// PARTY has ampersands, double quotes and single quotes removed, and its line
				// feeds become spaces.
				SQLSTRING += "REPLACE(REPLACE(REPLACE(REPLACE(PARTY, '&', ''), '\"', ''), '''', ''), CHR(10), ' ') PARTY, TRANSFERMODE, ";
				SQLSTRING += "DPID, CLIENTID, CDSCDELIVERYYNDIC, CDSCCOMP, ISIN, SECURITYDESC, ";
				// These CASE expressions rewrite CATEGORY, SCRIPTYPE, BELONGSCLIENTID and
				// BELONGSFEPID by TRANSFERMODE. For example, an 8-character BELONGSCLIENTID keeps
				// only characters 3 to 8, unless mode 1, or mode 3 with GS in the id, turns it
				// into null.
				SQLSTRING += "CASE WHEN TRANSFERMODE = '3' THEN '31' ELSE CATEGORY END CATEGORY, ";
				SQLSTRING += "CASE WHEN TRANSFERMODE = '3' THEN NULL ELSE SCRIPTYPE END SCRIPTYPE, ";
				SQLSTRING += "PRODUCTTYPE, CASE WHEN TRANSFERMODE = '1' THEN NULL WHEN TRANSFERMODE = '3' AND BELONGSCLIENTID LIKE '%GS%' THEN NULL  ELSE CASE WHEN LENGTH(BELONGSCLIENTID) = 8 Then SUBSTR(BELONGSCLIENTID, 3, 6) ELSE BELONGSCLIENTID END END BELONGSCLIENTID,  CASE WHEN TRANSFERMODE = '1' THEN SUBSTR(BELONGSFEPID, 1, 6) WHEN TRANSFERMODE = '3' THEN 'IN301774' ELSE NULL END BELONGSFEPID, ";
				SQLSTRING += "BELONGSDEPOSITORY, ";
				SQLSTRING += "BENEXCHANGE, CTCLID, SETTNO, ORDERREF, CONTRANO, ORDERPROCESSINGTIME, EXT_TRANSFER_NO, TRANSFER_CONFIRMEDON, ";
				SQLSTRING += "OTP, OTPCONFIRMATIONTIME, OTPTRIALS, CLOSINGBAL, CREDIT, CREDITONHOLD, DEBIT, DEBITONHOLD, ";
				SQLSTRING += "FREEZEBAL, PLEDGEBAL, CLEARBALANCE, PLEDGEINVOCATION, PLEDGESETUPFLAG, ";
				// ACTIVITY labels each row by BELONGSCLIENTID pattern and TRANSFERMODE. In the
				// first two file layouts below, rows whose ACTIVITY is empty are still counted but
				// are not written.
				SQLSTRING += "CASE WHEN (BELONGSCLIENTID LIKE '%GS%' OR BELONGSCLIENTID LIKE '%PS%' OR BELONGSCLIENTID LIKE '%I301774%') THEN CASE WHEN (TRANSFERMODE IN ('1', '3') AND (SELECT DELIVERYFLAG FROM IGR_POA_CONFIG) = 'Y' ) THEN 'DEMAT'  when (TRANSFERMODE = '3' AND DELIVERYFLAG = 'Y')  THEN 'DEMAT' ELSE CASE WHEN TRANSFERMODE = '2' THEN 'OFF-MMARKET' ELSE 'CDS-TRANSFER' END END WHEN TRANSFERMODE = '5' THEN 'MARGIN PLEDGE SETUP' ELSE CASE WHEN TRANSFERMODE = '1' THEN 'POA' ELSE CASE  WHEN TRANSFERMODE = '3' THEN 'COPB POA CONF ON STOCK' ELSE CASE WHEN (TRANSFERMODE = '4' AND SCRIPTYPE = 'OBRKG') THEN 'OFF-MARKET' WHEN (TRANSFERMODE = '4' AND SCRIPTYPE = 'PNLTY') THEN 'OFF-MARKET' ELSE CASE WHEN TRANSFERMODE = '0' THEN 'CDS-TRANSFER' ELSE TRANSFERMODE END END  END  END END ACTIVITY, ";
				SQLSTRING += "PARTYTYPE, ROMSINSTREFNUM, ROMSQUANTITY, ROMSORDERNUMBER, ROMSSTATUS, ROMSSETTELMENTNUMBER,";
				SQLSTRING += "MSEINSTREFNUM, MSEQUANTITY, MSEORDERNUMBER, MSESTATUS, MSESETTELMENTNUMBER,";
				SQLSTRING += "BENINSTREFNUM,TRANSFER_DATE, BENEXCHINSTREFNUM, BENQUANTITY, BENORDERNUMBER, BENSTATUS, BENSETTELMENTNUMBER, ";
				SQLSTRING += "NVL2(BENSQUANTITY, BENSETTELMENTNUMBER, NULL) BENSETTELMENTNUMBER, BENSORDERNUMBER, BENSQUANTITY, 'Y' BENSTATUS ";
				SQLSTRING += "FROM POST_SETTLEMENT_TEMP_VW ";
				SQLSTRING += "WHERE EXTERNAL_TYPE = 'MTF_EXTERNAL_TRANSFER' ";
				SQLSTRING += "AND NOTES IS NULL  ";
				// Firm, transaction date, financial year and the common-scrip flag come from the
				// holder and the arguments. Only rows with a positive closing balance on the XLF
				// or XFO benefit exchanges qualify.
				SQLSTRING = SQLSTRING + "AND FirmNumber = '" + loLdcommon.gcFirmnumber + "' ";
				SQLSTRING = SQLSTRING + "and to_date(TRANSFER_DATE,'dd-mon-rrrr') = to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-mon-rrrr') ";
				SQLSTRING = SQLSTRING + "AND NVL(COMMONSCRIPMASTER, 0) = " + tnUseCommonscripmaster.ToString() + " ";
				SQLSTRING += " AND ActivityType NOT IN ('CLIENT_SHORTAGE', 'BROKER_SHORTAGE', 'MTF_EXEMPT')  ";
				SQLSTRING += "AND ActivityType NOT LIKE '%EX-CURATION%' ";
				SQLSTRING += "AND ActivityType NOT LIKE '%COPB_RECEIVED%' ";
				SQLSTRING = SQLSTRING + "AND FINANCIALYEAR = '" + loLdcommon.gcFinancialyear + "' ";
				SQLSTRING += "AND BENEXCHANGE IN ('XLF', 'XFO')  ";
				SQLSTRING = SQLSTRING + "AND FIRMNUMBER = '" + loLdcommon.gcFirmnumber + "' ";
				SQLSTRING += "AND CLOSINGBAL > 0 ";
				// The caller's cash settlement filter is inserted inside this SETTNO subquery, so
				// it must be a fragment that continues that WHERE clause. The mode, cancellation,
				// activity, MTF and CUSPA conditions that follow also sit inside the subquery
				// until the bracket closed below, so they select settlements, not the outer rows
				// directly.
				SQLSTRING = SQLSTRING + "AND SETTNO IN (SELECT SETTNO FROM POST_SETTLEMENT_TEMP_VW WHERE FirmNumber = '" + loLdcommon.gcFirmnumber + "' " + tcCashsettlementfilter;
				SQLSTRING += " AND TRANSFERMODE IN ('2', '0', '2D', '4', '41') AND NVL(CANCELREC, 0) = 0 ";
				SQLSTRING += "AND (NOT (ActivityType = 'MTF_BILLING' OR ActivityType = 'MTF_CAPITALIZATION' OR ActivityType = 'MTF_BILLING_GST'))";

				if (tnOnlyMtfposition == 1)
				{
					SQLSTRING += " and MTF_PRODUCT = 'Y'";
				}
				if (tnOnlyCuspaPosition == 1)
				{
					SQLSTRING += " and Cuspa = 'Y'";
				}

				SQLSTRING += ") ";
				// Rows are sorted only by firm and benefit firm, so rows sharing a transfer mode
				// and depository need not be adjacent; each change in those values starts another
				// file.
				SQLSTRING += " ORDER BY FIRMNUMBER, BENFIRMNUMBER ";

				loLdcommon.moDataadapter = new OracleDataAdapter(SQLSTRING, loLdcommon.gcConn);
				DataTable dtTransfers = new DataTable();
				// rowsaffected holds the total row count and is passed unchanged to every
				// statistics call.
				int rowsaffected = loLdcommon.moDataadapter.Fill(dtTransfers);

				// An empty result is reported as "No Records Found." and returns null without
				// writing any file.
				if (dtTransfers.Rows.Count == 0)
				{
					loLdcommon.gcErrormessage = "No Records Found.";
					if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					dtTransfers.Dispose();
					dtTransfers = null;
					tblDisplay = null;
					return null;
				}

				SQLSTRING = string.Empty;
				DataTable nsdlshortfalldettails = new DataTable();
				// The TRA_SHARE_CONFIG rows form the returned table. Every file opened below adds
				// a row holding its path in MP_FILE_NAME, so the table must have that column.
				SQLSTRING = "SELECT * FROM TRA_SHARE_CONFIG";
				loLdcommon.moDataadapter = new OracleDataAdapter(SQLSTRING, loLdcommon.gcConn);
				loLdcommon.moDataadapter.Fill(nsdlshortfalldettails);

				int intcounters1 = 0;
				string TempFilePath = String.Empty;

				// One writer, the last transfer mode, firm and depository, and a running counter
				// are shared by all three branches. A row starts a new file when its key differs
				// from the last one seen, so rows with modes 2, 2, 0 produce two files.
				for (int TLR = 0, loopTo = dtTransfers.Rows.Count - 1; TLR <= loopTo; TLR++)
				{
					// Rows of the holder's own firm use the first layout, with one file for each
					// change of mode, firm or depository.
					if (Convert.ToString(dtTransfers.Rows[TLR]["FirmNumber"]).Trim().Equals(loLdcommon.gcFirmnumber))
					{
						if (transfermode != Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]) || firmnumber != Convert.ToString(dtTransfers.Rows[TLR]["FIRMNUMBER"]) || belongstos1number != Convert.ToInt32(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]))
						{
							// Before switching, the open file is closed and its size, write time
							// and line count are recorded through setUserImportFilesstat, and then
							// the counter restarts.
							if (!ReferenceEquals(XCURATION_FILE, null))
							{
								XCURATION_FILE.Close();
								if (!string.IsNullOrEmpty(TempFilePath1))
								{
									string OutNitem = loLdcommon.setUserImportFilesstat(DateTime.Now, "MTF_EXTERNALTRANSFER", TempFilePath1, transfermode, firmnumber, belongstos1number, rowsaffected, intcounters1, new FileInfo(TempFilePath1).Length, File.GetLastWriteTime(TempFilePath1), 0, 0d);
								}
								intcounters1 = 0;
							}

							transfermode = Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]);
							firmnumber = Convert.ToString(dtTransfers.Rows[TLR]["FIRMNUMBER"]);
							belongstos1number = Convert.ToInt32(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]);

							// All still-unsubmitted transfers for the firm and date are flagged
							// and committed together. Later file switches in the same run find
							// none left with BENFILESUBMITTED = 0 and update nothing.
							cmdDetails.Transaction = loLdcommon.gcConn.BeginTransaction();
							SQLSTRING = "UPDATE MTF_EXTERNAL_TRANSFER SET BENFILESUBMITTED = 1 ";
							SQLSTRING += "WHERE BENFILESUBMITTED = 0 ";
							SQLSTRING = SQLSTRING + "AND FIRMNUMBER = '" + loLdcommon.gcFirmnumber + "' AND to_date(TRANSFER_DATE,'dd-mon-rrrr') = to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-mon-rrrr') ";
							SQLSTRING = SQLSTRING + "AND EXT_TRANSFER_NO IN (SELECT EXT_TRANSFER_NO FROM POST_SETTLEMENT_TEMP_VW WHERE FirmNumber = '" + loLdcommon.gcFirmnumber + "' AND to_date(TRANSFER_DATE,'dd-mon-rrrr') = to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-mon-rrrr'))";

							cmdDetails.CommandText = SQLSTRING;
							cmdDetails.CommandType = CommandType.Text;
							cmdDetails.BindByName = true;
							cmdDetails.ArrayBindCount = 1;

							var indx = cmdDetails.ExecuteNonQuery();
							cmdDetails.Transaction.Commit();

							DataTable dt = new DataTable();
							// The file suffix is the sum of RECEIVERUSINGID over the firm's rows
							// for the date, padded to two digits, so 7 gives "07". The query takes
							// no value from the current row.
							SQLSTRING = "   SELECT sum(RECEIVERUSINGID) RECEIVERUSINGID ";
							SQLSTRING = SQLSTRING + "     FROM POST_SETTLEMENT_TEMP_VW WHERE FirmNumber = '" + loLdcommon.gcFirmnumber + "' ";
							SQLSTRING = SQLSTRING + "and to_date(TRANSFER_DATE,'dd-mon-rrrr') = to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-mon-rrrr')";
							loLdcommon.moDataadapter = new OracleDataAdapter(SQLSTRING, loLdcommon.gcConn);
							int rw = loLdcommon.moDataadapter.Fill(dt);
							string RECEIVERUSINGID = String.Empty;
							RECEIVERUSINGID = Convert.ToString(dt.Rows[0]["RECEIVERUSINGID"]).PadLeft(2, '0');

							// With mode 2, depository 1 and suffix 07, the name ends in _2.1_07
							// inside the chosen folder.
							TempFilePath1 = Sfilepath + "NSDL_MPAYOUT_" + Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]) + "." + Convert.ToString(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]) + "_" + RECEIVERUSINGID;
							XCURATION_FILE = new StreamWriter(TempFilePath1);
							dt.Dispose();
							dt = null;

							System.Data.DataRow newFilepath = nsdlshortfalldettails.NewRow();
							newFilepath["MP_FILE_NAME"] = TempFilePath1;
							nsdlshortfalldettails.Rows.Add(newFilepath);
						}

						// Rows with an empty ACTIVITY write nothing here but still add to the
						// counter. PARTYTYPE is written when present, otherwise ORDERREF.
						if (!string.IsNullOrEmpty(Convert.ToString(dtTransfers.Rows[TLR]["ACTIVITY"]).Trim()))
						{
							XCURATION_FILE.WriteLine(Convert.ToString(dtTransfers.Rows[TLR]["BENEXCHANGE"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["ORDERPROCESSINGTIME"]).Trim() + "," + (string.IsNullOrEmpty(Convert.ToString(dtTransfers.Rows[TLR]["PARTYTYPE"]).Trim()) ? Convert.ToString(dtTransfers.Rows[TLR]["ORDERREF"]).Trim() : Convert.ToString(dtTransfers.Rows[TLR]["PARTYTYPE"]).Trim()) + "," + Convert.ToString(dtTransfers.Rows[TLR]["CATEGORY"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["CLOSINGBAL"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["ACTIVITY"]).Trim() + ",");
						}
						intcounters1 = intcounters1 + 1;
					}
					else if (Convert.ToString(dtTransfers.Rows[TLR]["PRODUCTTYPE"]).Trim().Equals("MTFCASH"))
					{
						if (transfermode != Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]))
						{
							if (!ReferenceEquals(XCURATION_FILE, null))
							{
								XCURATION_FILE.Close();
								if (!string.IsNullOrEmpty(TempFilePath))
								{
									string OutNitem = loLdcommon.setUserImportFilesstat(DateTime.Now, "MTF_EXTERNALTRANSFER", TempFilePath, transfermode, firmnumber, belongstos1number, rowsaffected, intcounters1, new FileInfo(TempFilePath).Length, File.GetLastWriteTime(TempFilePath), 0, 0d);
								}
							}
							transfermode = Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]);

							cmdDetails.Transaction = loLdcommon.gcConn.BeginTransaction();
							SQLSTRING = "UPDATE MTF_EXTERNAL_TRANSFER SET BENFILESUBMITTED = 1 ";
							SQLSTRING += "WHERE BENFILESUBMITTED = 0 ";
							SQLSTRING = SQLSTRING + "AND FIRMNUMBER = '" + loLdcommon.gcFirmnumber + "' AND to_date(TRANSFER_DATE,'dd-mon-rrrr') = to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-mon-rrrr') ";
							SQLSTRING = SQLSTRING + "AND EXT_TRANSFER_NO IN (SELECT EXT_TRANSFER_NO FROM POST_SETTLEMENT_TEMP_VW WHERE FirmNumber = '" + loLdcommon.gcFirmnumber + "' AND to_date(TRANSFER_DATE,'dd-mon-rrrr') = to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-mon-rrrr'))";

							cmdDetails.CommandText = SQLSTRING;
							cmdDetails.CommandType = CommandType.Text;
							cmdDetails.BindByName = true;
							cmdDetails.ArrayBindCount = 1;

							var indx = cmdDetails.ExecuteNonQuery();
							cmdDetails.Transaction.Commit();

							DataTable dt = new DataTable();
							SQLSTRING = "   SELECT sum(RECEIVERUSINGID) RECEIVERUSINGID ";
							SQLSTRING = SQLSTRING + "     FROM POST_SETTLEMENT_TEMP_VW WHERE FirmNumber = '" + loLdcommon.gcFirmnumber + "' ";
							SQLSTRING = SQLSTRING + "and to_date(TRANSFER_DATE,'dd-mon-rrrr') = to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-mon-rrrr')";
							loLdcommon.moDataadapter = new OracleDataAdapter(SQLSTRING, loLdcommon.gcConn);
							int rw = loLdcommon.moDataadapter.Fill(dt);
							string RECEIVERUSINGID = String.Empty;
							// The suffix is padded to three digits here, so 7 gives "007". The
							// benefit exchange is left-padded to four characters with zeros, so
							// XLF becomes 0XLF in both the file name and the lines.
							RECEIVERUSINGID = Convert.ToString(dt.Rows[0]["RECEIVERUSINGID"]).PadLeft(3, '0');

							TempFilePath = Sfilepath + "MTF." + Convert.ToString(dtTransfers.Rows[TLR]["BENEXCHANGE"]).Trim().PadLeft(4, '0') + "." + Convert.ToString(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]) + "." + RECEIVERUSINGID;

							XCURATION_FILE = new StreamWriter(TempFilePath);

							System.Data.DataRow newFilepath = nsdlshortfalldettails.NewRow();
							newFilepath["MP_FILE_NAME"] = TempFilePath;
							nsdlshortfalldettails.Rows.Add(newFilepath);
						}

						if (!string.IsNullOrEmpty(Convert.ToString(dtTransfers.Rows[TLR]["ACTIVITY"]).Trim()))
						{
							// Each line starts with a 1-based sequence number taken from the
							// counter, which grows only when a line is actually written.
							XCURATION_FILE.WriteLine((intcounters1 + 1).ToString() + "," + Convert.ToString(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]) + "," + Convert.ToString(dtTransfers.Rows[TLR]["BENEXCHANGE"]).Trim().PadLeft(4, '0') + "," + Convert.ToString(dtTransfers.Rows[TLR]["BENEXCHANGE"]).Trim().PadLeft(4, '0') + "," + Convert.ToString(dtTransfers.Rows[TLR]["ORDERPROCESSINGTIME"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["BENFIRMNUMBER"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["CLOSINGBAL"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["ACTIVITY"]).Trim());
							intcounters1 = intcounters1 + 1;
						}
					}
					else
					{
						// Remaining rows use the third layout, and no BENFILESUBMITTED update is
						// made for their files. The file name carries mode, depository, benefit
						// exchange, user id and a dd-MMM-yyyy HH-mm-ss timestamp. A header line
						// with exchange, mode, depository, transfer number and instrument
						// reference comes before the detail lines.
						if (transfermode != Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]) || firmnumber != Convert.ToString(dtTransfers.Rows[TLR]["FIRMNUMBER"]) || belongstos1number != Convert.ToInt32(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]))
						{
							if (!ReferenceEquals(XCURATION_FILE, null))
							{
								XCURATION_FILE.Close();
								if (!string.IsNullOrEmpty(TempFilePath1))
								{
									loLdcommon.setUserImportFilesstat(DateTime.Now, "MTF_EXTERNALTRANSFER", TempFilePath1, transfermode, firmnumber, belongstos1number, rowsaffected, intcounters1, new FileInfo(TempFilePath1).Length, File.GetLastWriteTime(TempFilePath1), 0, 0d);
								}
								intcounters1 = 0;
							}

							transfermode = Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]);
							firmnumber = Convert.ToString(dtTransfers.Rows[TLR]["FIRMNUMBER"]);
							belongstos1number = Convert.ToInt32(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]);

							string[] filePathParts = new string[9];
							filePathParts[0] = Sfilepath;
							filePathParts[1] = "MTF.";
							filePathParts[2] = Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]);
							filePathParts[3] = Convert.ToString(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]);
							filePathParts[4] = Convert.ToString(dtTransfers.Rows[TLR]["BENEXCHANGE"]);
							filePathParts[5] = loLdcommon.gcUserid.Trim();
							filePathParts[6] = ".";
							filePathParts[7] = DateTime.Now.ToString("dd-MMM-yyyy HH-mm-ss");
							filePathParts[8] = ".txt";

							TempFilePath1 = string.Concat(filePathParts);
							XCURATION_FILE = new StreamWriter(TempFilePath1);
							XCURATION_FILE.WriteLine(Convert.ToString(dtTransfers.Rows[TLR]["BENEXCHANGE"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["TRANSFERMODE"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["BELONGSDEPOSITORY"]) + "," + Convert.ToString(dtTransfers.Rows[TLR]["EXT_TRANSFER_NO"]) + "," + Convert.ToString(dtTransfers.Rows[TLR]["BENINSTREFNUM"]));
							System.Data.DataRow newFilepath = nsdlshortfalldettails.NewRow();
							newFilepath["MP_FILE_NAME"] = TempFilePath1;
							nsdlshortfalldettails.Rows.Add(newFilepath);
						}

						// In this layout every row writes one detail line, whatever its ACTIVITY.
						XCURATION_FILE.WriteLine(Convert.ToString(dtTransfers.Rows[TLR]["FIRMNUMBER"]) + "," + Convert.ToString(dtTransfers.Rows[TLR]["BENFIRMNUMBER"]) + "," + Convert.ToString(dtTransfers.Rows[TLR]["ISIN"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["BELONGSCLIENTID"]).Trim() + "," + Convert.ToString(dtTransfers.Rows[TLR]["CLOSINGBAL"]));
						intcounters1 = intcounters1 + 1;
					}
				}

				// The last writer is closed here. Statistics are then recorded for the latest
				// first- or third-layout path and for the latest MTFCASH path, each with the final
				// counter value.
				if (!ReferenceEquals(XCURATION_FILE, null))
				{
					XCURATION_FILE.Close();
					if (!string.IsNullOrEmpty(TempFilePath1))
					{
						string OutNitem = loLdcommon.setUserImportFilesstat(DateTime.Now, "MTF_EXTERNALTRANSFER", TempFilePath1, transfermode, firmnumber, belongstos1number, rowsaffected, intcounters1, new FileInfo(TempFilePath1).Length, File.GetLastWriteTime(TempFilePath1), 0, 0d);
					}
					if (!string.IsNullOrEmpty(TempFilePath))
					{
						string OutNitem = loLdcommon.setUserImportFilesstat(DateTime.Now, "MTF_EXTERNALTRANSFER", TempFilePath, transfermode, firmnumber, belongstos1number, rowsaffected, intcounters1, new FileInfo(TempFilePath).Length, File.GetLastWriteTime(TempFilePath), 0, 0d);
					}
				}

				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}

				// The caller receives a copy of all queried rows through tblDisplay, while the
				// return value is the file-name table.
				tblDisplay = dtTransfers.Copy();
				dtTransfers.Dispose();
				dtTransfers = null;
				XCURATION_FILE.Dispose();
				XCURATION_FILE = null;
				SQLSTRING = null;
				cmdDetails.Dispose();
				cmdDetails = null;

				return nsdlshortfalldettails;
			}
			catch (Exception ex)
			{
				// The message names this method and a line number parsed from the stack trace when
				// the trace ends with a line marker, otherwise 0. The writer and connection are
				// then closed, and the last SQL text is written to the error log.
				int Linenumber = 0;
				if (Regex.IsMatch(ex.StackTrace, @":line\s+\d+$"))
					if (Regex.Match(ex.StackTrace, @":line\s+\d+$").Index > 0)
						Linenumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
				loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method : " + MethodBase.GetCurrentMethod().Name + " Line : " + Linenumber.ToString();
				if (!ReferenceEquals(XCURATION_FILE, null))
				{
					XCURATION_FILE.Close();
					XCURATION_FILE.Dispose();
					XCURATION_FILE = null;
				}
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, SQLSTRING);
				// Failures return null, and the message stays in gcErrormessage for the caller to
				// read.
				return null;
			}
			finally
			{
				// Disposes and clears the adapter and connection held by loLdcommon, so the holder
				// has neither afterwards.
				loLdcommon.moDataadapter.Dispose();
				loLdcommon.moDataadapter = null;
				loLdcommon.gcConn.Dispose();
				loLdcommon.gcConn = null;
			}
		}
	}
}
