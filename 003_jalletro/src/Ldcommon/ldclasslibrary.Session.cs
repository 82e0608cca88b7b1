using System;
using System.IO;
using System.Linq;

namespace Ldcommon
{
	/// <summary>
	/// The session object that DAL and the calculation libraries pass around: who is logged in
	/// (firm, user, branch, financial year), which client filters apply to him, and the last
	/// error or warning text. The libraries report failure through gcErrormessage rather than by
	/// throwing.
	/// </summary>
	public partial class ldclasslibrary : IDisposable
	{
		// ---- who is logged in ----
		public string gcFirmnumber = "";
		public string gcFirmNo = "";
		public string gcFirmname = "";
		public string gcCompID = "";
		public string gcUserid = "";
		public string gcUsername = "";
		public string gcPassword = "";
		public string gcWindowsuser = "";
		public string gcMachinename = "";
		public string gcLoginipaddress = "";
		public string gcBranchid = "";
		public string gcBranchcode = "";
		public string gcHoid = "";
		public string gcAccount = "";
		public string gcExchangecode = "";

		// ---- financial year ----
		public string gcFinancialyear = "";
		public int gnFinancialyear;
		public string gcYear = "";
		public string gcFinancialyeardate = "";
		public string gcFinancialsorting = "";
		public string gcFinanceType = "";
		public DateTime gdSysdate = DateTime.Today;

		// ---- schemas, folders and formats ----
		public string gcSchemaname = "";
		public string gcFinancialmasterpath = "";
		public string gcRelease2006Schema = "";
		public string gcSpService = "";
		public string gcPLMaster = "";
		public string gcOracledmpdir = "";
		public string gcFrontoffice0 = "";
		public string gcFrontoffice33 = "";
		public string gcDateformat = "dd-MMM-yyyy";
		public string gcYmd = "yyyy-MM-dd";
		public string gcLocaldate = "";
		public string gcListseperator = ",";
		public string gcReportorder = "";
		public string gcRestrictrec = "0";

		// ---- the branches and client filters of the operator ----
		public string[] gaSubbranchcode = new string[0];
		public string[] gaSubbranchho = new string[0];
		public string[] gaSubbranchclient = new string[0];
		public int gnSubho;
		public int gnIndividuallogin;
		public int gnAccessControl;
		public int gnCloudcomputing;
		public int gnFamilyfilter;
		public int gnSubFamilyfilter;
		public int gnDealerfilter;
		public int gnCurDealerfilter;
		public int gnCrossdealerfilter;
		public int gnTeamleaderfilter;
		public int gnIntroducerfilter;
		public int gnRelationshipfilter;
		public int gnLenPadded;
		public int gnLenYear;
		public bool glEnablesecurity;
		public bool glRestrictAuditlogofLDBO;

		/// <summary>The name of the running program, which the option history records.</summary>
		public static readonly string SolutionName = AppDomain.CurrentDomain.FriendlyName;

		// ---- messages and counters of the running job ----
		public string gcErrormessage = "";
		public string gcWarningmessage = "";
		public int gnTotalrecords;
		public int gnRecordsover;
		public int gnErrorrecords;

		/// <summary>
		/// The SQL condition that limits a query to what the logged-in operator may see: with an
		/// individual login his own rows (tcTableName holds the operator column), else the rows
		/// of his sub-branches (tcBrCode holds the branch column). An operator with neither sees
		/// everything and gets "". With llAndCondition the condition starts with " and ".
		/// </summary>
		public string Loginoperatorfilter(string tcTableName, string tcBrCode, int tnSoftwareType = 1, bool llAndCondition = true)
		{
			string lcFilter;
			if (gnIndividuallogin == 1 && !string.IsNullOrEmpty(gcUserid))
			{
				lcFilter = tcTableName + "='" + gcUserid.Trim().Replace("'", "''") + "'";
			}
			else
			{
				string[] laCodes = (gaSubbranchcode ?? new string[0]).Where(c => !string.IsNullOrEmpty(c) && c.Trim() != "").ToArray();
				if (laCodes.Length == 0)
					return "";
				lcFilter = tcBrCode + " in (" + string.Join(",", laCodes.Select(c => "'" + c.Trim().Replace("'", "''") + "'")) + ")";
			}
			return (llAndCondition ? " and " : " ") + lcFilter + " ";
		}

		/// <summary>
		/// The clause number tnClause (counting from 1) of a filter whose clauses are joined by
		/// '~'; a clause that is not there gives "".
		/// </summary>
		public string Inputstringsplitter(string tcInputstring, int tnClause)
		{
			if (string.IsNullOrEmpty(tcInputstring) || tnClause < 1)
				return "";
			string[] laClauses = tcInputstring.Split('~');
			return tnClause <= laClauses.Length ? laClauses[tnClause - 1] : "";
		}

		/// <summary>The value as an SQL text literal, its quotes doubled.</summary>
		public string SQuote(string tcValue)
		{
			return "'" + (tcValue ?? "").Replace("'", "''") + "'";
		}

		/// <summary>
		/// A quantity in the first unit of measure converted to the second by the conversion
		/// factor; the same unit, or no factor, leaves it as it is.
		/// </summary>
		public double Qtytounitconversion(double tnQty, string tcUnit1, string tcUnit2, double tnFactor, string tcInstrument)
		{
			if (tnFactor == 0 || string.Equals((tcUnit1 ?? "").Trim(), (tcUnit2 ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
				return tnQty;
			return tnQty * tnFactor;
		}

		/// <summary>The reverse of Qtytounitconversion.</summary>
		public double UnittoQtyconversion(double tnUnits, string tcUnit1, string tcUnit2, double tnFactor, string tcInstrument)
		{
			if (tnFactor == 0 || string.Equals((tcUnit1 ?? "").Trim(), (tcUnit2 ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
				return tnUnits;
			return tnUnits / tnFactor;
		}

		/// <summary>Creates the folder (and its parents); a failure is put in gcErrormessage and gives false.</summary>
		public bool Createdirectory(string tcPath)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(tcPath))
					return false;
				Directory.CreateDirectory(tcPath);
				return true;
			}
			catch (Exception ex)
			{
				gcErrormessage = "Unable to create directory " + tcPath + " : " + ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Copies a file that a library wrote into the database server's folder (gcOracledmpdir),
		/// from where the server loads it, under its own name or tcServername. False, with the
		/// reason in gcErrormessage, when the folder is not set or the copy fails.
		/// </summary>
		public bool CopyFiletoServer(string tcFilename, string tcServername = "")
		{
			try
			{
				if (string.IsNullOrWhiteSpace(gcOracledmpdir))
				{
					gcErrormessage = "The server folder for " + tcFilename + " is not set";
					return false;
				}
				string lcTarget = Path.Combine(gcOracledmpdir, string.IsNullOrWhiteSpace(tcServername) ? Path.GetFileName(tcFilename) : tcServername.Trim());
				File.Copy(tcFilename, lcTarget, true);
				return true;
			}
			catch (Exception ex)
			{
				gcErrormessage = "Unable to copy " + tcFilename + " to the server : " + ex.Message;
				WriteToErrorLog("CopyFiletoServer", ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, "");
				return false;
			}
		}

		/// <summary>
		/// Appends an error to LogFiles/Error.Txt beside the program: title, message, stack trace,
		/// firm, user and the SQL that failed. Logging never throws.
		/// </summary>
		public void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode, string tcSqlstring = "")
		{
			WriteLog("Error.Txt", tcMessage, tcStkTrace, tcTitle, tcFirmnumber, tcClientcode, tcSqlstring);
		}

		/// <summary>As WriteToErrorLog, to LogFiles/Sql.Txt: the statements a job ran.</summary>
		public void WriteToSqlLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode, string tcSqlstring)
		{
			WriteLog("Sql.Txt", tcMessage, tcStkTrace, tcTitle, tcFirmnumber, tcClientcode, tcSqlstring);
		}

		private static readonly object moLogLock = new object();

		private void WriteLog(string tcFile, string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode, string tcSqlstring)
		{
			try
			{
				string lcPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogFiles");
				Directory.CreateDirectory(lcPath);
				string lcText = Environment.NewLine
					+ "Date & Time   : " + DateTime.Now + Environment.NewLine
					+ "Firm Number   : " + tcFirmnumber + Environment.NewLine
					+ "User / Client : " + tcClientcode + Environment.NewLine
					+ "Error Title   : " + tcTitle + Environment.NewLine
					+ "Error Message : " + tcMessage + Environment.NewLine
					+ "Stack Trace   : " + tcStkTrace + Environment.NewLine
					+ "Sql           : " + tcSqlstring + Environment.NewLine;
				lock (moLogLock)
					File.AppendAllText(Path.Combine(lcPath, tcFile), lcText);
			}
			catch (Exception)
			{
			}
		}

		public virtual void Dispose()
		{
			CloseConnection();
			GC.SuppressFinalize(this);
		}

		partial void CloseConnection();
	}
}
