/*
 * Builds the data behind an e-mail sending screen: lists of advice and statement reports or
 * branches, per-report body rows, recipient lists of clients and companies, client filtering, and
 * file upload to a server. Each query is built as SQL text, run through DAL.dalLDClassLibrary with
 * the current user, mapped row by row into model objects, and numbered with urowhandle from 0. The
 * lists are packed with Compressor.ExeByte and AddCollection and returned as a clsZipFile by
 * Compressor.Execute. Saves and uploads go through DAL.dalSendEmail, and any error string it
 * returns is raised as an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.UI.WebControls;
using static Model.CustomToString;

namespace BLL
{
	/// <summary>
	/// Holds no state besides the user it was built with, so any method can be called on its own
	/// and in any order.
	/// </summary>
	public class bllSendEmail : BllDisposable
	{
		/// <summary>
		/// Passed to every DAL object this class creates; its FirmNumber is written into the SQL
		/// text.
		/// </summary>
		private Model.modUser CurrUserObj { get; set; }

		public bllSendEmail(Model.modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}

		public Model.clsZipFile getreportdetails(string CalledFrom)
		{
			string lcSQL = string.Empty;
			List<Model.ListContainer> UncompressCollection = new List<Model.ListContainer>();
			// Only "Advice" and "Statement" get report lists; any other value, including null,
			// gets the branch list instead.
			if (CalledFrom == "Advice" || CalledFrom == "Statement")
			{
				// The outer select adds Send = 0 and places cReportCode in column 2 and
				// cReportName in column 3, so ORDER BY 3,2 sorts by name, then by code.
				lcSQL += @"SELECT Convert(bit,0) Send,First.cReportCode,First.cReportName, First.cRights,First.cStatus,First.rowstate
					,cast(0 AS INT) as urowhandle 
					FROM(";

				if (CalledFrom.Equals("Statement"))
				{
					lcSQL += @"SELECT cReportCode,ISNULL(cReportName,'') cReportName,cStatus,cast('' AS CHAR(3)) as cRights,'' rowstate
						FROM ENTMAST ";
					lcSQL += @"WHERE ReportType IN('EST')";
					// UNION, unlike UNION ALL, drops duplicate rows, so the fixed row is added
					// only once even if the same row already comes from ENTMAST.
					lcSQL += @"AND cStatus = 'A'  UNION 
                    SELECT 'D00041' cReportCode, 'Fund-Wise Abstract' cReportName, 'A' cStatus, cast('' AS CHAR(3)) as cRights, '' rowstate";
				}
				else
				{
					lcSQL += @"SELECT cReportCode,ISNULL(cReportName,'') cReportName,cStatus,cast('' AS CHAR(3)) as cRights,'' rowstate
						FROM ENTMAST ";
					lcSQL += @"WHERE ReportType in('EAD')";
					lcSQL += @"AND cStatus = 'A' ";
				}
				lcSQL += @") First 
					ORDER BY 3,2";

				System.Data.DataTable DT = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
				List<Model.ReportDetailsEmailSend> List1 = new List<Model.ReportDetailsEmailSend>();
				int _urowhandle = 0;
				// cRights and cStatus are set to "A" whatever the query returned. ToList runs the
				// lambda at once, so three rows get handles 0, 1 and 2 before the counter is reset
				// for the second list.
				List1 = DT.Rows.Cast<DataRow>().Select(odr =>
				{
					return new Model.ReportDetailsEmailSend
					{
						cReportCode = BLLConverter.GetString(odr, "cReportCode"),
						cReportName = BLLConverter.GetString(odr, "cReportName"),
						cRights = "A",
						cStatus = "A",
						RowState = Constants.RowState_Server_Safe_Unchanged,
						urowhandle = _urowhandle++
					};
				}).ToList();

				lcSQL = lcSQL.Replace("ORDER BY 1", "");
				List<Model.ReportDetailsEmailSend> List2 = new List<Model.ReportDetailsEmailSend>();
				// The same lcSQL text runs a second time, so List2 holds its own row objects with
				// their own handles starting at 0.
				DT = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
				_urowhandle = 0;
				List2 = DT.Rows.Cast<DataRow>().Select(odr =>
				{
					return new Model.ReportDetailsEmailSend
					{
						cReportCode = BLLConverter.GetString(odr, "cReportCode"),
						cReportName = BLLConverter.GetString(odr, "cReportName"),
						cRights = "A",
						cStatus = "A",
						RowState = Constants.RowState_Server_Safe_Unchanged,
						urowhandle = _urowhandle++
					};
				}).ToList();

				// Both lists go into one package in this order, List1 first, then List2.
				UncompressCollection = Compressor.AddCollection(new[]
										{
										Compressor.ExeByte(List1, ""),
										Compressor.ExeByte(List2, "")
									});
			}
			else
			{
				// The branch list comes from GetBranchMaster with the "SIGNATORY" argument and is
				// mapped by bllCommon.FillGetBranchMasterSC into a single packed list.
				var GetBranchList = bllCommon.FillGetBranchMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "SIGNATORY", "", "", null));
				UncompressCollection = Compressor.AddCollection(new[]
										{
										Compressor.ExeByte(GetBranchList, "")
									});
			}
			return Compressor.Execute(UncompressCollection, true);
		}

		public Model.clsZipFile getReportwiseBody(string RptCode = "")
		{
			System.Text.StringBuilder sbSQL = new StringBuilder();
			// A blank or whitespace code returns every active EAD and EST report plus the fixed
			// extra row; otherwise only the matching code is returned.
			if (string.IsNullOrWhiteSpace(RptCode))
			{

				sbSQL.AppendFormat(@"SELECT cReportCode, CAST(0 AS INT) urowhandle from ENTMAST
									WHERE ReportType IN('EAD','EST')
									AND cStatus = 'A'
									AND '{0}'='{0}' 
									UNION 
									SELECT 'D00041' cReportCode, CAST(0 AS INT) urowhandle", CurrUserObj.FirmNumber);
			}
			else
				sbSQL.AppendFormat(@"SELECT cReportCode, CAST(0 AS INT) urowhandle from ENTMAST
									WHERE ReportType IN('EAD','EST')
									AND cStatus = 'A'
									AND '{0}'='{0}' 
									AND cReportCode = '{1}'", CurrUserObj.FirmNumber, RptCode.Replace("'", "''"));


			List<Model.RptMailBody> listReportBody = new List<Model.RptMailBody>();
			System.Data.DataTable DT = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sbSQL.ToString(), true);
			// If nothing is found, an empty list is still packed and returned.
			if (DT != null && DT.Rows.Count > 0)
			{
				listReportBody = DT.Rows.Cast<DataRow>().Select(odr =>
			   {
				   return new Model.RptMailBody
				   {
					   cReportCode = BLLConverter.GetString(odr, "cReportCode"),
					   cReportBody = BLLConverter.GetString(odr, "cReportBody")
				   };
			   }).ToList();
			}

			List<Model.ListContainer> UncompressCollection = new List<Model.ListContainer>();
			UncompressCollection = Compressor.AddCollection(new[]
									{
										Compressor.ExeByte(listReportBody, "")
									});

			return Compressor.Execute(UncompressCollection, true);
		}

		public string SaveMailBody(List<Model.ReportDetailsEmailSend> listreports)
		{
			// The DAL call returns a result string, and ErrorHelper decides whether it holds an
			// error.
			var serverResult = new DAL.dalSendEmail(CurrUserObj).SaveMailBody(listreports);
			string lcErrorMessage = string.Empty;
			// An error result is raised as an exception carrying its message; otherwise the raw
			// result string is returned to the caller.
			if (DAL.ErrorHelper.HasError(serverResult, out lcErrorMessage)) throw new Exception(lcErrorMessage);
			return serverResult;
		}

		public Model.clsZipFile getClientdetails(string Calledfrom, string lcBranchfilter, string lcFamilyfilter, string lcClientfilter)
		{
			System.Text.StringBuilder sbSQL = new StringBuilder();

			// Both branches build nearly the same query. Client rows come with send = 1 and
			// company rows with send = 0, so only clients start out selected.
			if (Calledfrom == "email")
			{
				sbSQL.Append(@"SELECT Convert(bit,1) [send],Client_SUB.cClientCode,Client_SUB.cClientName, Client_SUB.cBranchCode,client_SUB.email,client_sub.EmailCC,client_sub.EmailBCC,cStatus,
									CAST(0 AS INT) as urowhandle FROM (");

				// The first half takes open clients, those whose close date equals the fixed
				// default date, with an e-mail containing '@'. The UNION ALL half adds closed
				// clients whose close date falls between the earliest and latest Transactions
				// dates.
				sbSQL.Append(@"SELECT cClientCode,cClientName, cBranchCode,CLIENT1.cEmail email,CLIENT1.cEmailCC EmailCC,CLIENT1.cEmailBCC EmailBCC,CLIENT1.cStatus,CLIENT3.dClsDate FROM CLIENT1 CLIENT1
									LEFT JOIN Client3 Client3 ON Client1.cClientCode=Client3.cClientCode WHERE CLIENT1.dClsDate='01/01/1900' and cemail like '%@%' ");

				sbSQL.Append(@"UNION ALL
							   SELECT cClientCode,cClientName, cBranchCode,CLIENT1.cEmail email,CLIENT1.cEmailCC EmailCC,CLIENT1.cEmailBCC EmailBCC,CLIENT1.cStatus,CLIENT3.dClsDate FROM CLIENT1 CLIENT1
									LEFT JOIN Client3 Client3 ON Client1.cClientCode=Client3.cClientCode WHERE CLIENT1.dClsDate<>'01/01/1900' and cemail like '%@%'
										AND clsdate BETWEEN (SELECT MIN(Transactions.ddate) FROM Transactions)AND(SELECT MAX(Transactions.ddate) FROM Transactions))AS Client_SUB
									JOIN Uservsclient On uservsclient.cclientcode=Client_SUB.cClientCode
									left Join Client3 On Client_SUB.cClientCode=Client3.cClientCode ");

				sbSQL.AppendFormat(@" WHERE '{0}'!=''", CurrUserObj.FirmNumber);
				// Rows are kept only where Uservsclient links the client to a UID equal to the
				// user's FirmNumber; the Client3 close date must also still be the default.
				sbSQL.AppendFormat(@" AND Uservsclient.UID='{0}'", CurrUserObj.FirmNumber);
				sbSQL.Append(@" AND client3.dClsDate='01/01/1900' ");

				// Each filter is inserted verbatim after AND and applies only to the client half,
				// not to the Company rows added by the following UNION ALL.
				if (!(string.IsNullOrWhiteSpace(lcBranchfilter))) sbSQL.AppendFormat(@" AND {0}", lcBranchfilter);
				if (!(string.IsNullOrWhiteSpace(lcFamilyfilter))) sbSQL.AppendFormat(@" AND {0}", lcFamilyfilter);
				if (!(string.IsNullOrWhiteSpace(lcClientfilter))) sbSQL.AppendFormat(@" AND {0}", lcClientfilter);

				sbSQL.Append(@" UNION ALL");

				// Company rows fill the client columns: cCompCode becomes the code, cBranchCode is
				// blank and cStatus is always 'A'.
				sbSQL.Append(@" SELECT Convert(bit,0) [send],company.cCompCode as cClientCode,company.cName as CLientName,'' as cBranchCode,
									Company.cEmailid as email,Company.cEmailidCc as EmailCc,Company.cEmailidBcc as EmailBcc,Convert(VARCHAR,'A') cStatus,      
									CAST(0 AS INT) as urowhandle FROM Company ");
				sbSQL.Append(@" WHERE cName<>'' and cEmailid <> '' ");
			}
			else
			{
				sbSQL.Append(@"SELECT Convert(bit,1) [send],Client_SUB.cClientCode, Client_SUB.cClientName,Client_SUB.cBranchCode,client_SUB.email,client_sub.EmailCC,
							client_sub.EmailBCC,cStatus, CAST(0 AS INT) as urowhandle FROM (");

				sbSQL.Append(@"SELECT cClientCode,cClientName, cBranchCode,CLIENT1.cEmail email,CLIENT1.cEmailCC EmailCC,CLIENT1.cEmailBCC EmailBCC,CLIENT1.cStatus,
							CLIENT3.dClsDate FROM CLIENT1 CLIENT1 LEFT JOIN Client3 Client3 ON Client1.cClientCode=Client3.cClientCode
							WHERE CLIENT1.dClsDate='01/01/1900' and cEmail like '%@%' ");

				sbSQL.Append(@"UNION ALL
							SELECT cClientCode,cClientName, cBranchCode,CLIENT1.cEmail email,CLIENT1.cEmailCC EmailCC,CLIENT1.cEmailBCC EmailBCC,CLIENT1.cStatus,
							CLIENT3.dClsDate FROM CLIENT1 CLIENT1 LEFT JOIN Client3 Client3 ON Client1.cClientCode=Client3.cClientCode WHERE CLIENT1.dClsDate<>'01/01/1900' and cEmail like '%@%'
							AND clsdate BETWEEN (SELECT MIN(Transactions.ddate) FROM Transactions)AND(SELECT MAX(Transactions.ddate) FROM Transactions))AS Client_SUB
							 JOIN Uservsclient On uservsclient.cclientcode=Client_SUB.cClientCode
							left Join Client3 On Client_SUB.cClientCode=Client3.cClientCode ");

				sbSQL.AppendFormat(@" WHERE '{0}'!=''", CurrUserObj.FirmNumber);
				sbSQL.AppendFormat(@" AND Uservsclient.UID='{0}'", CurrUserObj.FirmNumber);
				sbSQL.Append(@" AND client3.dClsDate='01/01/1900'");

				if (!(string.IsNullOrWhiteSpace(lcBranchfilter))) sbSQL.AppendFormat(@" AND {0}", lcBranchfilter);
				if (!(string.IsNullOrWhiteSpace(lcFamilyfilter))) sbSQL.AppendFormat(@" AND {0}", lcFamilyfilter);
				if (!(string.IsNullOrWhiteSpace(lcClientfilter))) sbSQL.AppendFormat(@" AND {0}", lcClientfilter);

				sbSQL.Append(@" UNION ALL");
				sbSQL.Append(@" SELECT Convert(bit,0) [send],company.cCompCode as cClientCode,company.cName as CLientName,'' as cBranchCode,
								Company.cEmailid as email,Company.cEmailidCc as EmailCc,Company.cEmailidBcc as EmailBcc, 'A' as cStatus,
								CAST(0 AS INT) as urowhandle FROM Company ");
				sbSQL.Append(@" WHERE cName<>'' and cEmailid <> '' ");
			}

			System.Data.DataTable DT = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sbSQL.ToString(), true);
			List<Model.SendEmailClientDetails> List1 = new List<Model.SendEmailClientDetails>();
			int _urowhandle = 0;
			// Clients and companies come back in one list, numbered with urowhandle in query
			// order.
			List1 = DT.Rows.Cast<DataRow>().Select(odr =>
			{
				return new Model.SendEmailClientDetails
				{
					cClientCode = BLLConverter.GetString(odr, "cClientCode"),
					cClientName = BLLConverter.GetString(odr, "cClientName"),
					cBranchCode = BLLConverter.GetString(odr, "cBranchCode"),
					Email = BLLConverter.GetString(odr, "email"),
					EmailCC = BLLConverter.GetString(odr, "EmailCC"),
					EmailBCC = BLLConverter.GetString(odr, "EmailBCC"),
					cStatus = BLLConverter.GetString(odr, "cStatus"),
					RowState = Constants.RowState_Server_Safe_Unchanged,
					urowhandle = _urowhandle++
				};
			}).ToList();

			List<Model.ListContainer> UncompressCollection = new List<Model.ListContainer>();
			UncompressCollection = Compressor.AddCollection(new[]
									{
										Compressor.ExeByte(List1, "")
									});

			return Compressor.Execute(UncompressCollection, true);
		}

		public Model.clsZipFile getClientFiltereddetails(string lcBranchfilter, string lcFamilyfilter, string lcClientfilter, List<Model.SendEmailClientDetails> listClients)
		{
			System.Data.DataTable dtClients = new System.Data.DataTable();
			string lcWhere = string.Empty;
			// The non-blank filters are joined in branch, family, client order with nothing added
			// between them, and the result is passed as the where text.
			if (!(string.IsNullOrWhiteSpace(lcBranchfilter))) lcWhere += lcBranchfilter;
			if (!(string.IsNullOrWhiteSpace(lcFamilyfilter))) lcWhere += lcFamilyfilter;
			if (!(string.IsNullOrWhiteSpace(lcClientfilter))) lcWhere += lcClientfilter;

			// Every client first becomes inactive and ignored; only those found in the filtered
			// table are set back below, so a client the filter rejects stays "I".
			listClients.ForEach(A => A.cStatus = "I");
			listClients.ForEach(A => A.RowState = Constants.RowState_Server_Ignore);

			dtClients = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(23, 0, "SIGNATORY", "CLIENT1", lcWhere, "", null, "");

			for (int i = 0; i < dtClients.Rows.Count; i++)
			{
				// Codes are compared on the first column after trimming both sides; for example,
				// list entries "C1 " and "C2" with a table row "C1" leave C1 active and unchanged
				// and C2 inactive and ignored.
				if (listClients.Any(A => A.cClientCode.Trim() == dtClients.Rows[i].ItemArray[0].ToString().Trim()))
				{
					// Only the first matching entry is restored, so a code listed twice keeps its
					// second copy inactive.
					var lnRow = listClients.IndexOf(listClients.FirstOrDefault(A => A.cClientCode.Trim() == dtClients.Rows[i].ItemArray[0].ToString().Trim()));
					listClients[lnRow].cStatus = "A";
					listClients[lnRow].RowState = Constants.RowState_Server_Safe_Unchanged;
				}
			}

			List<Model.ListContainer> UncompressCollection = new List<Model.ListContainer>();
			UncompressCollection = Compressor.AddCollection(new[]
									{
										Compressor.ExeByte(listClients, "")
									});
			// The same list objects that were passed in are changed in place and then packed.
			return Compressor.Execute(UncompressCollection, true);
		}

		public string Serverfileupload(string tcSourcefile, string tcFilename, Model.modSendEmail param)
		{
			string lcResult = string.Empty;
			string lcErrorMessage = string.Empty;

			bllOffsetDrCr bllOffsetDrCr = new bllOffsetDrCr(CurrUserObj);
			var GetDirPath = bllCommon.filedirectory(CurrUserObj);
			// The port is converted with Convert.ToInt32, so a non-numeric port throws before any
			// upload; the first argument is always empty.
			lcResult = new DAL.dalSendEmail(CurrUserObj).Serverfileuploadmain("", tcSourcefile, tcFilename, param.lcServeripaddress, param.lcUsername, param.lcUserpassword, Convert.ToInt32(param.lnPortnumber));

			// An error string from the upload is raised as an exception; otherwise the DAL result
			// is returned as it is.
			if (DAL.ErrorHelper.HasError(lcResult, out lcErrorMessage)) throw new Exception(lcErrorMessage);
			return lcResult;
		}
	}
}
