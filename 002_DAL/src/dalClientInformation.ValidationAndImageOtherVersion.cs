/*
 * Holds data-access helpers for client records: storing an image file's bytes in an Oracle table,
 * looking up a bank code, converting Y/N flags, and saving client user-defined fields. InsertImage
 * reads a file from the folder given by bllBase.getDownloadPath and inserts or updates a row on
 * the caller's open connection; on failure it logs through objclasslib and closes that connection
 * instead of throwing. CheckIFSCCode reuses objclasslib's shared adapter field and connection.
 * updateCluserdefined records option history before calling a stored procedure and reports the
 * outcome as a returned string.
 */
using System;
using System.Linq;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

using Model;
using System.IO;
namespace DAL
{
	public partial class dalClientInformation
	{
		/// <summary>
		/// Returns only the first character; null, whitespace-only and one-character input come
		/// back unchanged, so "AB" gives "A" while "  " stays "  ".
		/// </summary>
		string Zero(string stringValue)
		{
			if (string.IsNullOrWhiteSpace(stringValue) || stringValue.Length <= 1)
				return stringValue;
			else
				return stringValue.Substring(0, 1);
		}

		/// <summary>
		/// UserAction "I" inserts a new row and "U" updates the image of an existing one; any other
		/// value still reads the file but writes nothing. The connection must already be open and
		/// stays owned by the caller, except that the error path closes it.
		/// </summary>
		public void InsertImage(string lcFileName, string lcInternalCode, string lcFirmNumber, string lcFinancialYear, string UserAction, OracleConnection Connection)
		{
			string SqlStr;
			OracleCommand moCommand;
			OracleParameter moParameter;
			byte[] FileArr;

			try
			{

				SqlStr = string.Empty;
				moCommand = new OracleCommand();

				moParameter = null;

				// Both the requested path and the base folder are resolved to full paths, and the
				// request must start with the base, compared case-insensitively. An empty download
				// path means the current directory, so a name like "..\x.jpg" resolves outside it
				// and throws; the catch below logs that rather than passing it on.
				var downloadPath = bllBase.getDownloadPath();
				var strPath = downloadPath + lcFileName;
				var baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(downloadPath) ? "." + Path.DirectorySeparatorChar : downloadPath);
				if (!Path.GetFullPath(strPath).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
					throw new UnauthorizedAccessException("File is outside the download folder: " + lcFileName);
				// The whole file is read into memory; a missing or unreadable file throws here and
				// goes to the same catch.
				FileArr = File.ReadAllBytes(strPath);

				if (UserAction == ("I"))
				{
					SqlStr = "";
					// Parameters are added in the order their placeholders appear. ODP.NET binds
					// by position unless BindByName is set, so reordering either the SQL or the
					// Add calls would pair values with the wrong columns.
					SqlStr = SqlStr + @"INSERT INTO MISATO_IMAGE (CM_CHECKING,CM_KEYNO,CM_IMAGE,CM_FINANCIALYEAR) VALUES ";
					SqlStr = SqlStr + @"(:pcCheckingValues,:lcInternalCode,:BLOBParameter,:pcFinancialYear)";
					moCommand = new OracleCommand(SqlStr, Connection);

					moParameter = new OracleParameter();
					moParameter.OracleDbType = OracleDbType.Char;
					moParameter.ParameterName = "pcCheckingValues";
					moParameter.Value = lcFirmNumber;
					moCommand.Parameters.Add(moParameter);

					moParameter = new OracleParameter();
					moParameter.OracleDbType = OracleDbType.Varchar2;
					moParameter.ParameterName = "lcInternalCode";
					moParameter.Value = lcInternalCode;
					moCommand.Parameters.Add(moParameter);

					//Storing image bytes
					moParameter = new OracleParameter();
					// The image bytes are sent as LongRaw.
					moParameter.OracleDbType = OracleDbType.LongRaw;
					moParameter.ParameterName = "BLOBParameter";
					moParameter.Value = FileArr;
					moCommand.Parameters.Add(moParameter);

					moParameter = new OracleParameter();
					moParameter.OracleDbType = OracleDbType.Int16;
					moParameter.ParameterName = "pcFinancialYear";
					// The financial year arrives as a string but is typed Int16, so it must hold a
					// value convertible to a 16-bit integer.
					moParameter.Value = lcFinancialYear;
					moCommand.Parameters.Add(moParameter);

					// ExecuteNonQuery returns the number of rows inserted; the result is not
					// checked.
					int count = moCommand.ExecuteNonQuery();
				}
				else if (UserAction == ("U"))
				{
					SqlStr = "";
					SqlStr = SqlStr + "UPDATE MISATO_IMAGE SET CM_IMAGE= ";
					SqlStr = SqlStr + " :BLOBParameter WHERE CM_CHECKING=:pcCheckingValues AND CM_KEYNO=:lcInternalCode";

					// The image comes first here because it is the first placeholder in the UPDATE
					// text. A null firm number or code becomes DBNull, and since "= NULL" matches
					// no row in SQL, the update then changes nothing.
					moCommand = new OracleCommand(SqlStr, Connection);

					//Storing image bytes
					moParameter = new OracleParameter();
					moParameter.OracleDbType = OracleDbType.LongRaw;
					moParameter.ParameterName = "BLOBParameter";
					moParameter.Value = FileArr;
					moCommand.Parameters.Add(moParameter);

					moParameter = new OracleParameter();
					moParameter.OracleDbType = OracleDbType.Varchar2;
					moParameter.ParameterName = "pcCheckingValues";
					moParameter.Value = (object)lcFirmNumber ?? DBNull.Value;
					moCommand.Parameters.Add(moParameter);

					moParameter = new OracleParameter();
					moParameter.OracleDbType = OracleDbType.Varchar2;
					moParameter.ParameterName = "lcInternalCode";
					moParameter.Value = (object)lcInternalCode ?? DBNull.Value;
					moCommand.Parameters.Add(moParameter);

					int count2 = moCommand.ExecuteNonQuery();
				}

			}

			catch (System.Exception ex)
			{
				// lnLineNo stays 0 unless the stack trace contains "line" after its first
				// character; in that case the text following that word is parsed as the line
				// number.
				int lnLineNo = 0;
				if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))

					if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
						lnLineNo = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line")).ToString().Substring(6));

				// The message goes into the shared objclasslib.gcErrormessage field, which is how
				// callers can learn of the failure, because the exception is not rethrown.
				objclasslib.gcErrormessage = "ErrorMessage :" + ex.Message + Environment.NewLine + "MethodName :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "line No: " + lnLineNo;
				Connection.Close();
				objclasslib.WriteToErrorLog(objclasslib.gcErrormessage, "", "InsertImage", objclasslib.gcFirmnumber, objclasslib.gcUserid, "");
			}



		}
		/// <summary>
		/// Returns Md_Micr from the first matching row, or an empty string when nothing matches.
		/// The column is upper-cased in SQL but the parameter is not, so a code passed in lower
		/// case finds no row. Assigning objclasslib.moDataadapter replaces the adapter stored in
		/// that shared field.
		/// </summary>
		public string CheckIFSCCode(string IfscCode, string cBankName)
		{
			string strsql = string.Empty; string ifsc = string.Empty;
			DataTable dt = new DataTable();
			strsql = " Select Md_Micr from MAD_RBIDATA Where Upper(Md_As_Bankcode)=:pcIfscCode and md_finyear=:pcFirmnumber";
			objclasslib.moDataadapter = new OracleDataAdapter(strsql, objclasslib.gcConn);
			objclasslib.moDataadapter.SelectCommand.Parameters.Add("pcIfscCode", OracleDbType.Varchar2).Value = (object)IfscCode ?? DBNull.Value;
			objclasslib.moDataadapter.SelectCommand.Parameters.Add("pcFirmnumber", OracleDbType.Varchar2).Value = (object)objclasslib.gcFirmnumber ?? DBNull.Value;
			objclasslib.moDataadapter.Fill(dt);
			if (dt != null && dt.Rows.Count > 0)
				ifsc = dt.Rows[0][0].ToString();
			return ifsc;

		}
		/// <summary>
		/// True only when the column exists and its value, read through bllBase.String, is exactly
		/// "Y" or "N"; a missing column or any other value, including "y", gives false.
		/// </summary>
		bool CheckNullPM(string cFldName, DataTable dtImport, DataRow dr)
		{
			// To check Y/N values
			if (dtImport.Columns.Contains(cFldName))
				if (bllBase.String(dr[cFldName]) == "Y" || bllBase.String(dr[cFldName]) == "N")
					return true;
			return false;
		}
		/// <summary>
		/// Maps true to "Y" and false to "N".
		/// </summary>
		string Check_Yes(bool bTest)
		{
			if (bTest == true) return "Y";
			return "N";
		}




		/// <summary>
		/// Only the exact string "Y" gives 1; "y", "N", null and everything else give 0.
		/// </summary>
		int Check_Zero(string bTest)
		{
			if (bTest == "Y") return 1;
			return 0;
		}
		/// <summary>
		/// Maps true to 1 and false to 0.
		/// </summary>
		int Check_YesNo(bool bTest)
		{
			if (bTest == true) return 1; ;
			return 0;
		}

		// Update client user-defined fields
		public string updateCluserdefined(string tcClientcode, Model.UserdefinedDetailsSC mUserdefined)
		{
			string lsreturn = null;
			DbCommand odbCommand = null;
			try
			{
				// The history entry is written before the procedure runs, and this method does not
				// undo it if the procedure fails.
				string cHistoryKey = "Clientcode = " + tcClientcode;
				string cOption = "Client Udf";
				int nOptionid = 2696;
				dalLDClassLibrary dalLd = new dalLDClassLibrary(CurrUserObj);
				dalLd.OptionHistory(cOption, cHistoryKey, nOptionid, "", "", "", 0, true);
				odbCommand = gDatabase.GetStoredProcCommand("usp_Update_Clientinformation_Userdefined");
				gDatabase.AddInParameter(odbCommand, "p_Firmnumber", DbType.String, CurrUserObj.FirmNumber);
				// Only the first four characters of the financial year are sent; a value shorter
				// than four characters or null throws here, and the catch returns that message.
				gDatabase.AddInParameter(odbCommand, "p_Finyear", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
				gDatabase.AddInParameter(odbCommand, "p_Clientcode", DbType.String, tcClientcode);
				// Null or empty user-defined values are sent as "-", so the procedure never
				// receives an empty string for them; the note further down is passed as given.
				gDatabase.AddInParameter(odbCommand, "p_Userdefine1", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine1) ? "-" : mUserdefined.Userdefine1));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine2", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine2) ? "-" : mUserdefined.Userdefine2));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine3", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine3) ? "-" : mUserdefined.Userdefine3));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine4", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine4) ? "-" : mUserdefined.Userdefine4));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine5", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine5) ? "-" : mUserdefined.Userdefine5));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine6", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine6) ? "-" : mUserdefined.Userdefine6));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine7", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine7) ? "-" : mUserdefined.Userdefine7));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine8", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine8) ? "-" : mUserdefined.Userdefine8));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine9", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine9) ? "-" : mUserdefined.Userdefine9));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine10", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine10) ? "-" : mUserdefined.Userdefine10));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine11", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine11) ? "-" : mUserdefined.Userdefine11));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine12", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine12) ? "-" : mUserdefined.Userdefine12));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine13", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine13) ? "-" : mUserdefined.Userdefine13));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine14", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine14) ? "-" : mUserdefined.Userdefine14));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine15", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine15) ? "-" : mUserdefined.Userdefine15));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine16", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine16) ? "-" : mUserdefined.Userdefine16));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine17", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine17) ? "-" : mUserdefined.Userdefine17));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine18", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine18) ? "-" : mUserdefined.Userdefine18));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine19", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine19) ? "-" : mUserdefined.Userdefine19));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine20", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine20) ? "-" : mUserdefined.Userdefine20));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine21", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine21) ? "-" : mUserdefined.Userdefine21));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine22", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine22) ? "-" : mUserdefined.Userdefine22));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine23", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine23) ? "-" : mUserdefined.Userdefine23));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine24", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine24) ? "-" : mUserdefined.Userdefine24));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine25", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine25) ? "-" : mUserdefined.Userdefine25));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine26", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine26) ? "-" : mUserdefined.Userdefine26));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine27", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine27) ? "-" : mUserdefined.Userdefine27));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine28", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine28) ? "-" : mUserdefined.Userdefine28));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine29", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine29) ? "-" : mUserdefined.Userdefine29));
				gDatabase.AddInParameter(odbCommand, "p_Userdefine30", DbType.String, (String.IsNullOrEmpty(mUserdefined.Userdefine30) ? "-" : mUserdefined.Userdefine30));
				gDatabase.AddInParameter(odbCommand, "p_Cluserdefined_Note", DbType.String, mUserdefined.clnote);
				// The affected-row count is not checked, so the success text is returned whenever
				// no exception occurs, even if no row was updated.
				int i = gDatabase.ExecuteNonQuery(odbCommand);
				lsreturn = "Update Successfully";
			}
			catch (Exception ex)
			{
				// Failures come back as the exception text, so callers tell outcomes apart only by
				// comparing against the success string.
				lsreturn = ex.Message;
			}
			finally
			{
				// Runs on both paths, so the command is disposed whether the update succeeded or
				// failed.
				if (odbCommand != null) odbCommand.Dispose();
			}



			return lsreturn;

		}

	}
}
