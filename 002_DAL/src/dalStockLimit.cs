/*
 * Wraps the stock-limit and inspection library calls for one user on the _ldCommon context, which
 * is connected in the constructor. Option-history entries are logged with numeric codes and braced
 * criteria strings. Stock limit details are fetched in mode 2 or mode 1, and the choice is
 * reported through tckotak. The inspection query can switch the user's financial year and switch
 * it back. The export overload here rewrites a saved XML table as a pipe-delimited text file with
 * a timestamped name.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using stkacross = Stockacrosscategories.stkacross;
using DAL;
namespace DAL
{
	/// <summary>
	/// getStockLimitDetails and the string-path ExportInspBookofAccounts both pass _ldCommon to
	/// DBConnection.Kill in their finally blocks. Every later call on the same instance therefore
	/// runs on a context that has already been killed.
	/// </summary>
	public class dalStockLimit : DalDispose
	{
		private Ldcommon.ldclasslibrary _ldCommon = null;
		public dalStockLimit(Model.modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
			_ldCommon = new Ldcommon.ldclasslibrary();
			// result is not checked here. Connection failures surface later, through
			// gcErrormessage or the connection state.
			string result = DBConnection.Initconnection(CurrUserObj, _ldCommon, "");
		}

		public Model.modUser CurrUserObj { get; set; }

		public static Microsoft.Practices.EnterpriseLibrary.Data.Database currentDatabase { get; set; }
		public static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase currentOracleDatabase { get; set; }

		public DataTable getStockLimitDetails(DateTime tdTransactionDate, out string lcXmlFileName, out string tckotak)
		{
			DataTable ldt = new DataTable();
			stkacross objbll = new stkacross();
			try
			{
				// tckotak stays "" unless the branch below chooses mode 2.
				tckotak = "";
				// The "/" in the custom format is the culture's date separator, so this text
				// depends on the current culture.
				var lcFromDate = "edmy{" + tdTransactionDate.ToString("dd/MMM/yyyy") + "}";
				new dalLDClassLibrary(CurrUserObj).OptionHistory("4519", lcFromDate, 2418, "DAL", "", "", 0, true, 1);
				var objalderia = new Ldcommon.ldclasslibrary();
				var objldmasters = new Ldcommon.ldclasslibrary();
				// Either an access-control value of 1 or the firm number "FIRM01" selects mode 2.
				// tckotak = "1" tells the caller that this branch was taken.
				if (_ldCommon.gnAccessControl == 1 || CurrUserObj.FirmNumber == "FIRM01")
				{
					tckotak = "1";
					ldt = objbll.getStockLimitDetails(tdTransactionDate, _ldCommon, 2);
				}
				else
					ldt = objbll.getStockLimitDetails(tdTransactionDate, _ldCommon, 1);
				var exmsg = _ldCommon.gcErrormessage;
				if (ErrorHelper.HasError(exmsg))
					throw new Exception(exmsg);
				// lcXmlFileName receives "xmlfilename_" followed by a new GUID, with no folder or
				// extension.
				var fnm = "xmlfilename_" + Guid.NewGuid().ToString();
				var lcPath = bllBase.getDownloadPath();
				lcXmlFileName = fnm;
				return ldt;
			}
			finally
			{
				// This runs on success as well as failure. It kills the context and disposes the
				// stkacross object.
				DBConnection.Kill(_ldCommon);
				objbll.Dispose();
				objbll = null;
			}
		}

		public DataTable getInspBookofAccounts(DateTime tdStartDate, DateTime tdEndDate, string PreFinancialYear)
		{
			DataTable ldt = new DataTable();
			try
			{
				string lcFromDate = "efdmy{" + tdStartDate.ToString("dd/MMM/yyyy") + "}";
				string lcToDate = "etdmy{" + tdEndDate.ToString("dd/MMM/yyyy") + "}";
				// The two braced date criteria are concatenated into a single history argument.
				new dalLDClassLibrary(CurrUserObj).OptionHistory("14937", lcFromDate + lcToDate, 4, "DAL", "", "", 0, true, 1);
				string lcFY = CurrUserObj.FinancialYear;
				// A non-blank year that differs from the current one reconnects _ldCommon for that
				// year. If the switch fails, the year is restored and reconnected before throwing.
				if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
				{
					var databaseName = CurrUserObj.DataString;
					CurrUserObj.FinancialYear = PreFinancialYear;
					string result = DBConnection.Initconnection(CurrUserObj, _ldCommon, "");
					if (ErrorHelper.HasError(result))
					{
						CurrUserObj.FinancialYear = lcFY;
						_ldCommon.gcFinancialyear = lcFY;
						DBConnection.Initconnection(CurrUserObj, _ldCommon, "");
						throw new Exception(result);
					}
				}
				var objInspection = new Inspection.Inspectionofbooksofaccounts();
				ldt = objInspection.getCashBankRegister(tdStartDate, tdEndDate, _ldCommon);
				_ldCommon.gcFinancialyear = lcFY;
				CurrUserObj.FinancialYear = lcFY;
				string exmsg = _ldCommon.gcErrormessage;
				// lcFY is compared here because the user's year has already been restored. The
				// original year is reconnected only when a switch happened.
				if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != lcFY)
					DBConnection.Initconnection(CurrUserObj, _ldCommon, "");
				// A message that begins with the "Successfully Completed..." record-count text
				// counts as success. Any other text goes through HasError.
				if (!exmsg.StartsWith("Successfully Completed. Number of Records Retrieved : ") && ErrorHelper.HasError(exmsg))
					throw new Exception(exmsg);
				return ldt;
			}
			finally
			{
			}
		}

		public string ExportInspBookofAccounts(string tcFilepath, string tcxmlfilename, out string tcBookAcFile)
		{
			string lcfil = string.Empty;
			try
			{
				string lcaFromDate = "eFY{}";
				new dalLDClassLibrary(CurrUserObj).OptionHistory("14937", lcaFromDate, 4, "DAL", "", "", 0, true, 1);
				var objInspection = new Inspection.Inspectionofbooksofaccounts();

				lcfil = objInspection.ExportInspBookofAccounts(_ldCommon, tcFilepath, tcxmlfilename, out tcBookAcFile);
				string exmsg = _ldCommon.gcErrormessage;
				if (ErrorHelper.HasError(exmsg))
				{
					throw new Exception(exmsg);
				}
				return lcfil;
			}
			finally
			{
				// The context is killed even when the export succeeds.
				DBConnection.Kill(_ldCommon);
			}
		}

		public string ExportInspBookofAccounts(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, out string tcExportfile)
		{
			// Each failure path returns null, leaves tcExportfile null, and puts the reason in
			// gcErrormessage.
			tcExportfile = null;
			DataTable ldt = new DataTable();
			StreamWriter w = null;
			try
			{
				string defaultpath;
				if (loLdcommon.gcConn.State != ConnectionState.Open)
				{
					loLdcommon.gcErrormessage = "DB Connection is fail";
					return null;
				}
				if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
				{
					loLdcommon.gcErrormessage = "Sitintrlib lib is not register for 32 bit, please login with 64 bit login";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				if (File.Exists(tcXmlfilename) == false)
				{
					loLdcommon.gcErrormessage = "File not found " + tcXmlfilename.Trim() + ", please check";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				XmlReadMode xXmlReadmode = ldt.ReadXml(tcXmlfilename);
				if (tcFilepath.Trim() == "")
				{
					defaultpath = Path.GetTempPath();
				}
				else
				{
					defaultpath = tcFilepath.Trim();
				}
				// A backslash is inserted before the name, so tcFilepath does not need a trailing
				// separator. The timestamp uses hyphens and a 24-hour clock, so the file name
				// contains no colons.
				var lcFilename = defaultpath + "\\Inspectionofbooksofaccounts_" + loLdcommon.gcUserid.Trim() + "_(" + DateTime.Now.ToString("dd-MM-yyyyTHH-mm-ss") + ").txt";
				w = new StreamWriter(lcFilename);
				// Each row becomes fifteen pipe-separated fields, with dates written as
				// dd-MMM-yyyy. An empty or DBNull INVOICEDT becomes an empty field. The four
				// numeric columns are converted through double.
				for (int i = 0; i <= ldt.Rows.Count - 1; i++)
				{
					w.WriteLine((Convert.ToDateTime(ldt.Rows[i]["VOUCHERDT"]).ToString("dd-MMM-yyyy").Trim()) + "|" +
								(string.IsNullOrEmpty(Convert.ToString(ldt.Rows[i]["INVOICEDT"])) == true ? string.Empty : Convert.ToDateTime(ldt.Rows[i]["INVOICEDT"]).ToString("dd-MMM-yyyy").Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["VOUCHERNO"]).Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["INVOICENO"]).Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["VOUCHERTYPE"]).Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["VOUCHERSTART"]).Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["VOUCHERREMARKS"]).Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["VOUCHERACCODE"]).Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["VOUCHERACNAME"]).Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["GRPNAME"]).Trim()) + "|" +
								(Convert.ToString(ldt.Rows[i]["NARRATION"]).Trim()) + "|" +
								(Convert.ToDouble(ldt.Rows[i]["TRANDEBIT"]).ToString().Trim()) + "|" +
								(Convert.ToDouble(ldt.Rows[i]["TRANCREDIT"]).ToString().Trim()) + "|" +
								(Convert.ToDouble(ldt.Rows[i]["SRNO"]).ToString().Trim()) + "|" +
								(Convert.ToDouble(ldt.Rows[i]["CASHSRNO"]).ToString().Trim()));

				}
				if (w != null)
				{
					w.Close();
				}
				tcExportfile = lcFilename;
				// "1" is returned only after every row has been written and the file closed.
				return "1";
			}
			catch (Exception ex)
			{
				// The writer is closed here as well, which releases the partially written file
				// before the error is reported.
				if (w != null)
				{
					w.Close();
				}
				var lnLineNumber = 0;
				if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
				{
					if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
					{
						// 6 is the length of ":line ". The number is read from the text after the
						// first occurrence, and it stays 0 when the trace has no line information.
						lnLineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line ", 0) + 6));
					}
				}
				// The "Oracle ERROR:" prefix is added to every exception caught here, whatever its
				// type.
				loLdcommon.gcErrormessage = "Oracle ERROR: " + ex.Message + Environment.NewLine + "METHOD NAME: " + MethodBase.GetCurrentMethod().Name + ", LINE NUMBER: " + lnLineNumber.ToString();

				loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return null;
			}
		}
	}
}
