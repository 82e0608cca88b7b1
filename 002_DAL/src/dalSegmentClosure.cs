/*
 * Offers segment-closure lists, client lists, password generation, branch-shift export and e-mail
 * lookups for one user, on a class derived from DalDispose. Each method passes the instance's ld
 * state object to Openingletter.Opening or dalLDClassLibrary, checks ld.gcErrormessage through
 * ErrorHelper.HasError, and calls DBConnection.Kill(ld) in a finally block. As a result, the
 * connection opened in the constructor ends with the first method call. GenerateCliPwd uses
 * OptionName to choose between a branch-shift query, a branch-shift .dat export whose path comes
 * back through tcDATFileName, and password generation. The e-mail lookups build SQL text against
 * client tables and turn a missing address into an exception.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Sql;
using System.Windows;
using System.Data.SqlClient;
using System.Data.OleDb;
using Ldcommon;
using Model;
namespace DAL
{
	public class dalSegmentClosure : DalDispose
	{
		private readonly Microsoft.Practices.EnterpriseLibrary.Data.Database dbase;
		ldclasslibrary ld = null;
		private modUser user = null;
		private string errMsg = null;
		public dalSegmentClosure(modUser currUser)
		{
			// ld must exist before Initconnection receives it; the returned message is discarded.
			ld = new ldclasslibrary();
			user = currUser;
			dbase = DBHelper.GetDatabase(user);
			DBConnection.Initconnection(currUser, ld, "");
		}
		public DataTable GetSegmentClosureList(int tnEntireclient, string tcClientFilter, string tcstartClient, string tcEndClient, int tnEntiredate, DateTime tdStartClosedt, DateTime tdEndClosedt, string tcExchfilter, string tcSegmentfilter, bool tbAcclosure, string OptionName, string tcOptionType)
		{
			try
			{
				DataTable dt = new DataTable();
				Openingletter.Opening objSegmentClosure = new Openingletter.Opening();
				// Only "Segment Closure(AccountClosure)" writes the account-closure text with
				// tcOptionType and its own option id. Every other value writes the plain
				// segment-closure text.
				if (OptionName == "Segment Closure(AccountClosure)")
				{
					string lcHistory = "Special AC Closure Period From: " + tdStartClosedt.ToString("dd/MM/yyyy") + " To : " + tdEndClosedt.ToString("dd/MM/yyyy") + " Selection: " + tcOptionType + "-REGENERATED ONLY ACCOUNT CLOSURE PDF DID YOU FORGOT TO ATTACH AC CLOSURE PDF.";
					dalLDClassLibrary objOptionHistory = new dalLDClassLibrary(user);
					objOptionHistory.OptionHistory("regenerate", lcHistory, 1898, "AOL", "", "", 0, true, 1);
				}
				else
				{
					string lcHistory = "Segment Closure  From: " + tdStartClosedt.ToString("dd/MM/yyyy") + " To : " + tdEndClosedt.ToString("dd/MM/yyyy") + "";
					dalLDClassLibrary objOptionHistory = new dalLDClassLibrary(user);
					objOptionHistory.OptionHistory("regenerate", lcHistory, 1900, "AOL", "", "", 0, true, 1);
				}
				// The history entry is written before this call, so it remains even if the
				// business call fails.
				dt = objSegmentClosure.getClosingclients(ld, tnEntireclient, tcClientFilter, tcstartClient, tcEndClient, tnEntiredate, tdStartClosedt, tdEndClosedt, tcExchfilter, tcSegmentfilter, tbAcclosure);
				errMsg = ld.gcErrormessage;
				if (ErrorHelper.HasError(errMsg))
					throw new Exception(errMsg);
				return dt;
			}
			finally
			{
				DBConnection.Kill(ld);
			}
		}
		public DataTable GetClientListTable(DateTime StartDate, DateTime EndDate)
		{
			try
			{
				Openingletter.Opening objtable = new Openingletter.Opening();
				// Client list between the two dates, with the leading 1 and the shared ld.
				DataTable dt = objtable.getClientlisttable(1, ld, StartDate, EndDate);
				errMsg = ld.gcErrormessage;
				if (ErrorHelper.HasError(errMsg))
					throw new Exception(errMsg);
				return dt;
			}
			finally
			{
				DBConnection.Kill(ld);
			}
		}
		public DataTable GenerateCliPwd(
			int tnEntireclient, string tcStartclient, string tcEndclient,
			int tnTimeselection, DateTime tdStartDate, DateTime tdEndDate, int tnResetPwd, int tnCliCodeasPwd,
			string tcCliCodeSelection, int tnPwdLength, int tnLowercaseChar, int tnNumericChar, int tnUppercaseChar, int tnSpecialChar,
			string tcClientcodefilter, string OptionName, out string tcDATFileName)
		{
			// An out parameter must be assigned on every path. It stays empty unless the
			// BranchShiftDatExport branch completes.
			tcDATFileName = string.Empty;
			string strResult = string.Empty;

			// A new GUID in each call's file name keeps the appends below from mixing rows from
			// two exports. The path is built even when no file is written.
			string DATpath = bllBase.getDownloadPath() + "Client_Branchshift_" + Guid.NewGuid().ToString() + ".dat";

			DataTable dtbsresult = new DataTable();
			DataTable dtresult = new DataTable();
			try
			{
				Openingletter.Opening Gcliplock = new Openingletter.Opening();
				// History is written only for these two OptionName values, both with the same id.
				// Every other option runs without a history entry.
				if (OptionName == "Client Password Generation")
				{
					string lcHistory = "Client Period From: " + tdStartDate.ToString("dd/MM/yyyy") + " To : " + tdEndDate.ToString("dd/MM/yyyy") + "";
					dalLDClassLibrary objOptionHistory = new dalLDClassLibrary(user);
					objOptionHistory.OptionHistory("regenerate", lcHistory, 1451, "AOL", "", "", 0, true, 1);
				}
				else if (OptionName == "BranchShift")
				{
					string lcHistory = "Client Period From: " + tdStartDate.ToString("dd/MM/yyyy") + " To : " + tdEndDate.ToString("dd/MM/yyyy") + "";
					dalLDClassLibrary objOptionHistory = new dalLDClassLibrary(user);
					objOptionHistory.OptionHistory("regenerate", lcHistory, 1451, "AOL", "", "", 0, true, 1);
				}

				// This branch passes the client-code filter to Branchshift and fails only when the
				// returned table is null.
				if (OptionName == "ClientExportEmailToDAT")
				{
					dtresult = new dalLDClassLibrary(user).Branchshift(tdStartDate, ld, 1, tcStartclient, tcEndclient, tcClientcodefilter, out dtbsresult);
					errMsg = ld.gcErrormessage;
					if (ErrorHelper.HasError(errMsg))
						throw new Exception(errMsg);
					if (dtresult == null)
						throw new Exception("There is no record found!!!");
				}
				else if (OptionName == "BranchShiftDatExport")
				{
					// An empty filter is passed. This branch requires rows in the out table
					// dtbsresult, not in the returned dtresult.
					dtresult = new dalLDClassLibrary(user).Branchshift(tdStartDate, ld, 1, tcStartclient, tcEndclient, "", out dtbsresult);
					errMsg = ld.gcErrormessage;
					if (ErrorHelper.HasError(errMsg))
						throw new Exception(errMsg);
					if (dtbsresult.Rows.Count <= 0)
						throw new Exception("There is no record found!!!");
					// Each row becomes one line of 17 fields, each wrapped in ## and separated by
					// $$$; for example, values A and B give ##A##$$$##B##. Text fields are
					// trimmed, and OPENDATE is converted by bllBase.DateTime and written as
					// two-digit day, two-digit month and four-digit year.
					for (int i = 0; i <= dtbsresult.Rows.Count - 1; i++)
					{
						strResult = "##"
							+ dtbsresult.Rows[i]["CLICODE"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["NAME"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["GRPNAME"].ToString().Trim() + "##$$$"
							+ "##" + bllBase.DateTime(dtbsresult.Rows[i]["OPENDATE"]).ToString("dd/MM/yyyy") + "##$$$"
							+ "##" + dtbsresult.Rows[i]["ADDR1"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["ADDR2"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["ADDR3"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["ADDR4"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["CITY"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["PINCODE"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["PHONE1"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["PHONE2"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["FAXNO"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["MOBILE"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["EMAIL1"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["EMAIL2"].ToString().Trim() + "##$$$"
							+ "##" + dtbsresult.Rows[i]["PAN_NO"].ToString().Trim() + "##";
						// The file is reopened in append mode for every row, so lines accumulate
						// in the order of dtbsresult.
						using (StreamWriter sw = new StreamWriter(DATpath, true))
						{
							sw.WriteLine(strResult);
						}
					}
					// Set only after every row is written. An exception part-way through leaves
					// tcDATFileName empty.
					tcDATFileName = DATpath;
				}
				else
				{
					// Any OptionName not matched above, including the two history values,
					// generates passwords. The result is then written to XML under the name
					// GenerateCliPwd.
					dtresult = Gcliplock.generateclientpassword(ld, tnEntireclient, tcStartclient, tcEndclient,
							tnTimeselection, tdStartDate, tdEndDate, tnResetPwd, tnCliCodeasPwd, tcCliCodeSelection, tnPwdLength,
							tnLowercaseChar, tnNumericChar, tnUppercaseChar, tnSpecialChar, tcClientcodefilter);
					DALHelper.DataTableToXml("GenerateCliPwd", dtresult);
				}
				// Checks the error state left by whichever branch ran.
				errMsg = ld.gcErrormessage;
				if (ErrorHelper.HasError(errMsg))
					throw new Exception(errMsg);
			}
			finally
			{
				DBConnection.Kill(ld);
			}
			// For BranchShiftDatExport, this is Branchshift's returned table; the file holds the
			// rows of the out table.
			return dtresult;
		}
		public DataTable getEmailId(string tcClientCode)
		{
			DataTable dtresult = new DataTable();
			string lcsql = string.Empty;
			string strMessage = string.Empty;
			try
			{
				// The firm number is inserted into the text as it is. The client code first has
				// its single quotes doubled, with null treated as empty.
				lcsql = "SELECT cl.cli_code, nvl(EMAIL1,'') EMAIL1 ";
				lcsql = lcsql + "FROM CLIENT cl ";
				lcsql = lcsql + "where firm_cd  ='" + user.FirmNumber + "'";
				lcsql = lcsql + "and cl.cli_code ='" + (tcClientCode + "").Replace("'", "''") + "'";
				dtresult = new dalLDClassLibrary(user).LD_DataTable(lcsql, true);
				errMsg = ld.gcErrormessage;
				if (ErrorHelper.HasError(errMsg))
					throw new Exception(errMsg);
				// Returns only when the first row has a non-empty EMAIL1. Zero rows, a null table
				// or a blank EMAIL1 throw "Email ID is missing".
				if (dtresult != null && dtresult.Rows.Count > 0 && !String.IsNullOrEmpty(Convert.ToString(dtresult.Rows[0]["EMAIL1"])))
					return dtresult;
				else
				{
					strMessage = "Email ID is missing";
					if (ErrorHelper.HasError(strMessage))
						throw new Exception(strMessage);
				}
			}
			catch (Exception ex)
			{
				// Rethrows with the full ToString text of the caught exception as the message. If
				// HasError rejected it, dtresult would be returned.
				strMessage = ex.ToString();
				if (ErrorHelper.HasError(strMessage))
					throw new Exception(strMessage);
			}
			finally
			{
				DBConnection.Kill(ld);
			}
			return dtresult;
		}
		public string getFromEmailId(string tcClientCode)
		{
			DataTable dtresult = new DataTable();
			string lcsql = string.Empty;
			string strMessage = string.Empty;
			try
			{
				// Looks up email_id in clients, matching the current user's UserName against
				// psr_code within the firm.
				lcsql = "SELECT cl.cli_code, nvl(email_id,'') email_id ";
				lcsql = lcsql + "FROM clients cl ";
				lcsql = lcsql + "where firm_cd  ='" + user.FirmNumber + "'";
				lcsql = lcsql + "and cl.psr_code ='" + (user.UserName + "").Replace("'", "''") + "'";
				dtresult = new dalLDClassLibrary(user).LD_DataTable(lcsql, true);
				errMsg = ld.gcErrormessage;
				if (ErrorHelper.HasError(errMsg))
					throw new Exception(errMsg);
				// strMessage holds the address on success, or the error text on the failure path.
				if (dtresult != null && dtresult.Rows.Count > 0 && !string.IsNullOrWhiteSpace(Convert.ToString(dtresult.Rows[0]["email_id"])))

					strMessage = dtresult.Rows[0]["email_id"].ToString();
				else
				{
					strMessage = "Email ID is missing";

					if (ErrorHelper.HasError(strMessage))
						throw new Exception(strMessage);
				}
			}
			catch (Exception ex)
			{
				strMessage = ex.ToString();
				if (ErrorHelper.HasError(strMessage))
					throw new Exception(strMessage);
			}
			finally
			{
				DBConnection.Kill(ld);
			}

			// On success this is the email_id value. It could be another text only if HasError
			// rejected a message and nothing was rethrown.
			return strMessage;
		}

	}
}
