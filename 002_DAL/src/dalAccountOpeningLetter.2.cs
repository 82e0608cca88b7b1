using System;
using System.Data;
using Ldcommon;
using Model;
namespace DAL
{
	/// <summary>
	/// Builds account opening letters and client lists, writing an audit history entry for each
	/// letter run.
	/// </summary>
	public partial class dalAccountOpeningLetter : DalDispose
	{
		private readonly Microsoft.Practices.EnterpriseLibrary.Data.Database dbase;
		string errMsg;
		ldclasslibrary ld = null;
		private modUser user = null;
		public dalAccountOpeningLetter(modUser currUser)
		{
			ld = new ldclasslibrary();
			user = currUser;
			dbase = DBHelper.GetDatabase(user);
			string dbConn = DBConnection.Initconnection(currUser, ld, "");
		}

		/// <summary>
		/// tblDigibook always receives a new table before the library fills it by ref.
		/// </summary>
		public DataSet Openingletter(DateTime StartDate, DateTime EndDate, string JobExchange, string JobBookTypeCode, string DelExchange, string DelBookTypeCode, string FutJobExchange, string tcFutjobbooktypecode, string ClientFilter, string ClientNameStartFilter, string ClientNameEndFilter, string tcOptionSelected, out DataTable tblDigibook, string tcFilepath)
		{
			DataSet ds = new DataSet();
			try
			{
				int ModId = 1153;
				string LcHistory = string.Concat("Opening Letter From: ", tcOptionSelected, " Selection: REGENERATED ONLY OPENING LETTER, EXCEL DID YOU FORGOT TO ATTACH OPENING LETTER EXCEL.");
				dalLDClassLibrary objOptionHistory = new dalLDClassLibrary(user);
				// History is logged under module 1153 before generation, so a failed run still
				// leaves an entry.
				objOptionHistory.OptionHistory("OPEN LETTER", LcHistory, ModId, "", "", "", 0, true, 1);
				tblDigibook = new DataTable();
				global::Openingletter.Opening objAccountOpeningLetter = new global::Openingletter.Opening();
				ds = objAccountOpeningLetter.Openingletter(1, StartDate, EndDate, ld, JobExchange, JobBookTypeCode, DelExchange, DelBookTypeCode, FutJobExchange, tcFutjobbooktypecode, ClientFilter, ClientNameStartFilter, ClientNameEndFilter, ref tblDigibook, tcFilepath);
				// The data set is written to XML before the error check, so output is also saved
				// for a run that then throws.
				XmlFileWriter.DataSetToXml(ds, "AccountOpenningLetter");
				errMsg = ld.gcErrormessage;
				if (ErrorHelper.HasError(errMsg))
					throw new Exception(errMsg);
				return ds;
			}
			finally
			{
				DBConnection.Kill(ld);
			}
		}
		/// <summary>
		/// Each call kills the connection in its finally block, the same as Openingletter.
		/// </summary>
		public DataTable GetClientListTable(DateTime StartDate, DateTime EndDate)
		{
			try
			{
				global::Openingletter.Opening objtable = new global::Openingletter.Opening();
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
	}
}
