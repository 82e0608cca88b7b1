/*
 * Runs file-driven stored procedure jobs for basket breakup, havala copy and commodity delivery,
 * and builds the illiquid scrip or financial statement table. The three file methods first log the
 * option with OptionHistory. They then open the shared lcLdClassLib connection with Initconnection
 * and push input files to the server with Serverfileupload. After that they pick and run stored
 * procedures with the user's firm and financial year. Library calls report failure through
 * lcLdClassLib.gcErrormessage, which ErrorHelper.HasError turns into exceptions. getBasketBreakup
 * and IllquidScrip rethrow, while GetHavalaCopy and GetCommodityDelivery catch inside their try
 * and return the message text.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Shortage;
using genericfunctions;

namespace DAL
{
	/// <summary>
	/// Class Name : dalBasketBreakup
	/// Purpose    : To get Basket Breakup
	/// </summary>
	public partial class dalBasketBreakup : DalDispose
	{

		/// <summary>
		/// When tcinstfilebasket is "Upload", the uploaded basket file is read and then
		/// Uspgetbasketbreakupdtl runs through an OracleCommand. Any other value runs
		/// USPGETBASKETBREAKUPDTL, uspsecurecommoditydata and usppasstradesintoscbasketbreakup in
		/// that order through gcDataBase. Every path that returns leaves sRetMsg empty, so failures
		/// reach the caller only as exceptions.
		/// </summary>
		public string getBasketBreakup(string tcFilename, string tcPerFileName, string strExchange, string tcBookType, string tcBooktypeCode, Int32 tcSettlement, DateTime tdTransactionDate, string tcClientCode, Model.GetDirPath tcOutputlocation, string tcinstfilebasket, Int32 tnClearingmethod)
		{
			string vcReturnVals = string.Empty;
			String sRetMsg = string.Empty;
			String lcerrmsg = string.Empty;
			DbCommand oCmd = null;
			String _ErrorMesg = string.Empty;
			OracleTransaction vcTransaction = null;
			string lcguid = string.Empty;
			// Substring(3, 10) keeps characters 3 to 12 of the GUID text. For example,
			// "12345678-9abc-..." gives "45678-9abc.xls". The name is passed only as tcOutfilename
			// in the non-upload branch.
			lcguid = System.Guid.NewGuid().ToString().Substring(3, 10).ToLower() + ".xls";
			string downloadpath;
			downloadpath = bllBase.getDownloadPath();
			var ControllerName = "Book Basket";
			// The option is logged before any work, so a failed run is still recorded.
			new dalLDClassLibrary(lcCurrUserObj).OptionHistory("54", ControllerName, 21908, "Book Basket", "", "", 0.0, true, OptionCalled: 1);
			// The value returned here stays in lcerrmsg and is tested only at the end of the try,
			// unless the upload step replaces it.
			lcerrmsg = DBConnection.Initconnection(lcCurrUserObj, lcLdClassLib);
			if (tcinstfilebasket == "Upload")
			{
				if (!String.IsNullOrWhiteSpace(tcPerFileName))
				{
					// Only the bare file name is used, both for the server copy and later for
					// uspreadbasketbreakup. This upload must therefore happen before that
					// procedure reads it.
					ftpservertransfer.WebRequestput.Serverfileupload("", downloadpath + System.IO.Path.GetFileName(tcPerFileName), System.IO.Path.GetFileName(tcPerFileName), lcLdClassLib);
					lcerrmsg = lcLdClassLib.gcErrormessage;
					if (ErrorHelper.HasError(lcerrmsg))
						throw new Exception(lcerrmsg);
				}
			}
			string lcOutputPath = tcOutputlocation.DirPath;
			try
			{
				// The OracleCommand below is bound to this transaction and to the same gcConn
				// connection.
				vcTransaction = lcLdClassLib.gcConn.BeginTransaction();
				OracleCommand vcSqlCommand = new OracleCommand();
				vcSqlCommand.Parameters.Clear();
				vcSqlCommand.CommandType = CommandType.StoredProcedure;
				vcSqlCommand.Connection = lcLdClassLib.gcConn;
				vcSqlCommand.Transaction = vcTransaction;
				if (tcinstfilebasket == "Upload")
				{
					vcSqlCommand.CommandText = "uspreadbasketbreakup";
					// GetFileName strips any folder, so the procedure receives exactly the name
					// that was uploaded.
					vcSqlCommand.Parameters.Add(new OracleParameter("tcFilename", OracleDbType.Char)).Value = System.IO.Path.GetFileName(tcPerFileName);
					vcSqlCommand.Parameters.Add(new OracleParameter("tcFoldername", OracleDbType.Char)).Value = lcOutputPath;
					vcSqlCommand.ExecuteNonQuery();
					sRetMsg = "";
					vcSqlCommand.Parameters.Clear();
					vcSqlCommand.CommandType = CommandType.StoredProcedure;
					vcSqlCommand.CommandText = "Uspgetbasketbreakupdtl";
					vcSqlCommand.Parameters.Add(new OracleParameter("tcFirm", OracleDbType.Char)).Value = lcCurrUserObj.FirmNumber;
					vcSqlCommand.Parameters.Add(new OracleParameter("tcFinYear", OracleDbType.Char)).Value = lcCurrUserObj.FinancialYear;
					vcSqlCommand.Parameters.Add(new OracleParameter("tcExchange", OracleDbType.Char)).Value = strExchange;
					vcSqlCommand.Parameters.Add(new OracleParameter("tcBookType", OracleDbType.Char)).Value = tcBookType;
					vcSqlCommand.Parameters.Add(new OracleParameter("tcBooktypeCode", OracleDbType.Char)).Value = tcBooktypeCode;
					vcSqlCommand.Parameters.Add(new OracleParameter("tcSettNo", OracleDbType.NChar)).Value = tcSettlement;
					// Formatting to yyyy-MM-dd and converting back drops the time of day, which
					// leaves midnight of the same date.
					vcSqlCommand.Parameters.Add(new OracleParameter("tcTodate", OracleDbType.Date)).Value = Convert.ToDateTime(tdTransactionDate.ToString("yyyy-MM-dd"));
					vcSqlCommand.Parameters.Add(new OracleParameter("tnClearingmethod", OracleDbType.Char)).Value = tnClearingmethod;
					var vnretval = vcSqlCommand.ExecuteNonQuery();
					sRetMsg = "";
				}
				else
				{
					// The non-upload path runs three procedures one after another, each with its
					// own oCmd.
					oCmd = gcDataBase.GetStoredProcCommand("USPGETBASKETBREAKUPDTL");
					gcDataBase.AddInParameter(oCmd, "tcFirm", DbType.String, lcCurrUserObj.FirmNumber);
					gcDataBase.AddInParameter(oCmd, "tcFinYear", DbType.String, lcCurrUserObj.FinancialYear);
					gcDataBase.AddInParameter(oCmd, "tcExchange", DbType.String, strExchange);
					gcDataBase.AddInParameter(oCmd, "tcBookType", DbType.String, tcBookType);
					gcDataBase.AddInParameter(oCmd, "tcBooktypeCode", DbType.String, tcBooktypeCode);
					gcDataBase.AddInParameter(oCmd, "tcSettNo", DbType.Decimal, tcSettlement);
					gcDataBase.AddInParameter(oCmd, "tcTodate", DbType.DateTime, Convert.ToDateTime(tdTransactionDate.ToString("yyyy-MM-dd")));
					gcDataBase.AddInParameter(oCmd, "tcClientCode", DbType.String, tcClientCode);
					gcDataBase.AddInParameter(oCmd, "tcFilename", DbType.String, tcPerFileName);
					gcDataBase.AddInParameter(oCmd, "tcOutfilename", DbType.String, lcguid);
					gcDataBase.AddInParameter(oCmd, "tcFoldername", DbType.String, lcOutputPath);
					var vnRetVal = gcDataBase.ExecuteNonQuery(oCmd);
					sRetMsg = "";

					// The transaction and the command are committed or disposed and then replaced
					// between steps, so oCmd is free to hold the next procedure.
					vcTransaction.Commit();
					vcTransaction.Dispose();
					oCmd.Dispose();
					vcTransaction = lcLdClassLib.gcConn.BeginTransaction();
					vcSqlCommand = new OracleCommand();
					vcSqlCommand.Parameters.Clear();
					vcSqlCommand.CommandType = CommandType.StoredProcedure;
					vcSqlCommand.Connection = lcLdClassLib.gcConn;
					vcSqlCommand.Transaction = vcTransaction;
					// This step takes tcFilename rather than tcPerFileName, together with the
					// output folder.
					oCmd = gcDataBase.GetStoredProcCommand("uspsecurecommoditydata");
					gcDataBase.AddInParameter(oCmd, "tcFilename", DbType.String, tcFilename);
					gcDataBase.AddInParameter(oCmd, "tcFoldername", DbType.String, lcOutputPath);
					gcDataBase.ExecuteNonQuery(oCmd);
					sRetMsg = "";
					vcTransaction.Commit();
					vcTransaction.Dispose();
					oCmd.Dispose();
					vcTransaction = lcLdClassLib.gcConn.BeginTransaction();
					vcSqlCommand = new OracleCommand();
					vcSqlCommand.Parameters.Clear();
					vcSqlCommand.CommandType = CommandType.StoredProcedure;
					vcSqlCommand.Connection = lcLdClassLib.gcConn;
					vcSqlCommand.Transaction = vcTransaction;
					// This procedure repeats the first call's firm, year, exchange, book,
					// settlement, date and client values, but without file names.
					oCmd = gcDataBase.GetStoredProcCommand("usppasstradesintoscbasketbreakup");
					gcDataBase.AddInParameter(oCmd, "tcFirm", DbType.String, lcCurrUserObj.FirmNumber);
					gcDataBase.AddInParameter(oCmd, "tcFinYear", DbType.String, lcCurrUserObj.FinancialYear);
					gcDataBase.AddInParameter(oCmd, "tcExchange", DbType.String, strExchange);
					gcDataBase.AddInParameter(oCmd, "tcBookType", DbType.String, tcBookType);
					gcDataBase.AddInParameter(oCmd, "tcBooktypeCode", DbType.String, tcBooktypeCode);
					gcDataBase.AddInParameter(oCmd, "tcSettNo", DbType.Decimal, tcSettlement);
					gcDataBase.AddInParameter(oCmd, "tcTodate", DbType.DateTime, Convert.ToDateTime(tdTransactionDate.ToString("yyyy-MM-dd")));
					gcDataBase.AddInParameter(oCmd, "tcClientCode", DbType.String, tcClientCode);
					vnRetVal = gcDataBase.ExecuteNonQuery(oCmd);
				}
				// The procedure calls do not update lcerrmsg, so this tests the value left by
				// Initconnection or by the upload.
				if (ErrorHelper.HasError(lcerrmsg))
					throw new Exception(lcerrmsg);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Runs on every path. Kill closes the shared connection opened at the start.
				if (oCmd != null)
					oCmd.Dispose();
				DBConnection.Kill(lcLdClassLib);
			}
			return sRetMsg;
		}

		/// <summary>
		/// Uploads tcFilename, then picks one procedure from tcOpration, tcFileType and tcBookType
		/// and runs it once in a transaction. Returns "" on success or the exception message. An
		/// upload failure is thrown before the try, so that one reaches the caller as an exception.
		/// </summary>
		public string GetHavalaCopy(string tcOpration, string tcFilename, string tcFileType, string tcExchange, string tcBookType, string tcBooktypeCode, Int32 tcSettlement, double tnPurchaseMArgin, double tnSaleMargin, string lcmainfilename, DateTime tdTranDate, Model.GetDirPath tcOutputlocation, int tnCommonFileFormat)
		{
			string vcReturnVals = String.Empty;
			string sRetMsg = string.Empty;
			String lcerrmsg = string.Empty;
			String _ErrorMesg = string.Empty;
			DbCommand oCmd = null;
			String cCRYear = string.Empty;
			OracleTransaction vcTransaction = null;
			var downloadpath = bllBase.getDownloadPath();
			OracleParameter tcMarginER = null;
			OracleParameter tcMarginSR = null;
			var ControllerName = "Havala Copy";
			new dalLDClassLibrary(lcCurrUserObj).OptionHistory("77", ControllerName, 2406, "Havala Copy", "", "", 0.0, true, OptionCalled: 1);
			lcerrmsg = DBConnection.Initconnection(lcCurrUserObj, lcLdClassLib);
			// The same bare name is used for the upload, for FileWrite and for the tcFilename
			// parameter.
			tcFilename = System.IO.Path.GetFileName(tcFilename);
			ftpservertransfer.WebRequestput.Serverfileupload("", downloadpath + tcFilename, tcFilename, lcLdClassLib);
			bllBase.FileWrite("uploadfilename", tcFilename);
			lcerrmsg = lcLdClassLib.gcErrormessage;
			if (ErrorHelper.HasError(lcerrmsg))
				throw new Exception(lcerrmsg);
			string lcOutputPath = tcOutputlocation.DirPath;
			try
			{
				vcTransaction = lcLdClassLib.gcConn.BeginTransaction();
				// CSV is accepted only with operation "N". Any other operation combined with CSV
				// ends here, and this message is returned.
				if (tcFileType == "CSV" && tcOpration != "N")
					throw new Exception("CSV File not Supported");
				// For "N", an XLS file picks Uspgettctmcrnormal and a TXT file picks
				// Uspgettctmcrnormaltxt. Any unlisted file type falls through to
				// Uspgettctmcrnormalreg.
				if (tcOpration == "N")
				{
					if (tcFileType == "XLS")
						cCRYear = "Uspgettctmcrnormal";
					else if (tcFileType == "CSV")
						cCRYear = "Uspgettctmcrnormalcsv";
					else if (tcFileType == "TXT")
						cCRYear = "Uspgettctmcrnormaltxt";
					else
						cCRYear = "Uspgettctmcrnormalreg";
				}
				else if (tcOpration == "C")
				{
					cCRYear = "Uspgetcomplexspcrcspcr";
				}
				else if (tcOpration == "U")
				{
					cCRYear = "Uspgetstripedcr";
				}
				else if (tcOpration == "D")
				{
					cCRYear = "Uspgetnominee";
				}
				else if (tcOpration == "T")
				{
					cCRYear = "Uspgetimscr";
				}
				else if (tcOpration == "A")
				{
					// Any file type other than XLS selects the CSV variant of the procedure.
					if (tcFileType == "XLS")
						cCRYear = "USPGETATMCRTCTM";
					else
						cCRYear = "USPCSVGETATMCRTCTM";
				}
				else if (tcOpration == "P")
				{
					// Operation "P" chooses its procedure by book type, not by file type.
					if (tcBookType == "TCTM")
						cCRYear = "USPGETPPACRTCTM";
					else
						cCRYear = "USPGETPPACR";
				}
				else if (tcOpration == "TC1" || tcOpration == "TC2")
				{
					// TC1 and TC2 get a procedure only for XLS. Other file types leave cCRYear
					// empty and fail at the check below.
					if (tcFileType == "XLS")
						cCRYear = "USPGETTCCR";
				}
				// An operation not listed above also leaves cCRYear empty, so "Procedure Name is
				// Invalid" is returned.
				if (String.IsNullOrWhiteSpace(cCRYear))
					throw new Exception("Procedure Name is Invalid");
				else
				{
					oCmd = gcDataBase.GetStoredProcCommand(cCRYear);
					gcDataBase.AddInParameter(oCmd, "tcFirm", DbType.String, lcCurrUserObj.FirmNumber);
					// These three procedures take no tcFinYear, so the parameter list is built to
					// match each procedure.
					if (cCRYear != "Uspgettctmcrnormalcsv" && cCRYear != "Uspgetcomplexspcrcspcr" && cCRYear != "Uspgettctmcrnormaltxt")
					{
						gcDataBase.AddInParameter(oCmd, "tcFinYear", DbType.String, lcCurrUserObj.FinancialYear);
					}

					gcDataBase.AddInParameter(oCmd, "tcexchange", DbType.String, tcExchange);
					if (cCRYear == "USPGETTCCR")
					{
						// USPGETTCCR serves both TC1 and TC2 and tells them apart through tcOpr.
						gcDataBase.AddInParameter(oCmd, "tcOpr", DbType.String, tcOpration);
					}

					gcDataBase.AddInParameter(oCmd, "tcSeg", DbType.String, tcBooktypeCode);
					gcDataBase.AddInParameter(oCmd, "tcBookType", DbType.String, tcBookType);
					// Uspgetnominee takes no settlement parameter.
					if (cCRYear != "Uspgetnominee")
						gcDataBase.AddInParameter(oCmd, "tcSett", DbType.Decimal, tcSettlement);
				
					// .Date drops the time of day.
					gcDataBase.AddInParameter(oCmd, "tcTodate", DbType.Date, tdTranDate.Date);
					gcDataBase.AddInParameter(oCmd, "tcFilename", DbType.String, tcFilename);
					gcDataBase.AddInParameter(oCmd, "tcMainInsfileName", DbType.String, lcmainfilename);
					gcDataBase.AddInParameter(oCmd, "tcFolderName", DbType.String, lcOutputPath);
					gcDataBase.AddInParameter(oCmd, "tnoption", DbType.Decimal, tnCommonFileFormat);
					var vnitemp = gcDataBase.ExecuteNonQuery(oCmd);
					sRetMsg = "";

					// The commit happens only after the procedure returns. If the procedure
					// throws, control jumps to the catch and the commit is skipped.
					vcTransaction.Commit();
				}
				if (ErrorHelper.HasError(lcerrmsg))
					throw new Exception(lcerrmsg);
				vcTransaction.Dispose();
				oCmd.Dispose();
			}
			catch (Exception ex)
			{
				// The message is returned rather than thrown, so callers treat any non-empty
				// result as a failure.
				sRetMsg = ex.Message;
			}
			finally
			{
				if (oCmd != null)
					oCmd.Dispose();
				DBConnection.Kill(lcLdClassLib);
			}
			return sRetMsg;
		}
		/// <summary>
		/// Uploads downloadPath + fileName under the bare file name and turns any gcErrormessage
		/// into an exception.
		/// </summary>
		private void ServerFileUpload(string downloadPath, string fileName)
		{
			ftpservertransfer.WebRequestput.Serverfileupload("", downloadPath + fileName, fileName, lcLdClassLib);
			var lcerrmsg = lcLdClassLib.gcErrormessage;
			if (ErrorHelper.HasError(lcerrmsg))
				throw new Exception(lcerrmsg);
		}
		//To Get the CommodityDelivery File Details
		public string GetCommodityDelivery(string tcOpration, string tcSO3Filename, string tcSO3Filename1, string tcSO3Filename2, string tcSO3Filename3, string tcDeliveryFileName, string tcExchange, string tcBooktypeCode, string tcBookType, Int32 tcSettlement, double tnPurchaseMArgin, double tnSaleMargin, string tcmainfilename, Model.GetDirPath tcOutputlocation, DateTime ldTransactiondate)
		{
			string vcReturnVals = String.Empty;
			string sRetMsg = string.Empty;
			String lcerrmsg = string.Empty;
			String _ErrorMesg = string.Empty;
			DbCommand oCmd = null;
			String cCRYear = string.Empty;
			OracleTransaction vcTransaction = null;
			var downloadpath = bllBase.getDownloadPath();
			var ControllerName = "Commodity Delivery";
			new dalLDClassLibrary(lcCurrUserObj).OptionHistory("54", ControllerName, 2407, "Commodity Delivery", "", "", 0.0, true, OptionCalled: 1);
			lcerrmsg = DBConnection.Initconnection(lcCurrUserObj, lcLdClassLib);
			// Every name is reduced to its file part before it is checked, uploaded or passed to a
			// procedure.
			tcSO3Filename = System.IO.Path.GetFileName(tcSO3Filename);
			tcSO3Filename1 = System.IO.Path.GetFileName(tcSO3Filename1);
			tcSO3Filename2 = System.IO.Path.GetFileName(tcSO3Filename2);
			tcSO3Filename3 = System.IO.Path.GetFileName(tcSO3Filename3);
			tcDeliveryFileName = System.IO.Path.GetFileName(tcDeliveryFileName);
			// A file is uploaded only when it is named and exists in the download folder, so
			// absent optional files are skipped without error.
			if (!String.IsNullOrWhiteSpace(tcSO3Filename) && System.IO.File.Exists(downloadpath + tcSO3Filename))
				ServerFileUpload(downloadpath, tcSO3Filename);

			if (!String.IsNullOrWhiteSpace(tcDeliveryFileName) && System.IO.File.Exists(downloadpath + tcDeliveryFileName))
				ServerFileUpload(downloadpath, tcDeliveryFileName);

			if (!String.IsNullOrWhiteSpace(tcSO3Filename1) && System.IO.File.Exists(downloadpath + tcSO3Filename1))
				ServerFileUpload(downloadpath, tcSO3Filename1);

			if (!String.IsNullOrWhiteSpace(tcSO3Filename2) && System.IO.File.Exists(downloadpath + tcSO3Filename2))
				ServerFileUpload(downloadpath, tcSO3Filename2);

			if (!String.IsNullOrWhiteSpace(tcSO3Filename3) && System.IO.File.Exists(downloadpath + tcSO3Filename3))
				ServerFileUpload(downloadpath, tcSO3Filename3);

			string lcOutputPath = tcOutputlocation.DirPath;
			try
			{
				vcTransaction = lcLdClassLib.gcConn.BeginTransaction();
				OracleCommand vcSqlCommand = new OracleCommand();
				vcSqlCommand.Parameters.Clear();
				vcSqlCommand.CommandType = CommandType.StoredProcedure;
				vcSqlCommand.Connection = lcLdClassLib.gcConn;
				vcSqlCommand.Transaction = vcTransaction;
				// "U" returns "Upload", "Commodity Processing" returns an export summary, and any
				// other value returns "Invalid option Cs". Trim lets surrounding spaces still
				// match.
				if (tcOpration.Trim() == "U")
				{
					cCRYear = "USPGETCOMMDELIVERY";
					oCmd = gcDataBase.GetStoredProcCommand(cCRYear);
					gcDataBase.AddInParameter(oCmd, "tcFirm", DbType.String, lcCurrUserObj.FirmNumber);
					gcDataBase.AddInParameter(oCmd, "tcFinYear", DbType.String, lcCurrUserObj.FinancialYear);
					gcDataBase.AddInParameter(oCmd, "tcExchange", DbType.String, tcExchange);
					gcDataBase.AddInParameter(oCmd, "tcSeg", DbType.String, tcBooktypeCode);
					gcDataBase.AddInParameter(oCmd, "tcSett", DbType.Decimal, tcSettlement);
					gcDataBase.AddInParameter(oCmd, "tcSo3filename", DbType.String, tcSO3Filename);
					gcDataBase.AddInParameter(oCmd, "tcFilename", DbType.String, tcDeliveryFileName);
					gcDataBase.AddInParameter(oCmd, "tcMainInsfileName", DbType.String, tcmainfilename);
					gcDataBase.AddInParameter(oCmd, "tcFolderName", DbType.String, lcOutputPath);
					gcDataBase.AddInParameter(oCmd, "lcSO3Filename1", DbType.String, tcSO3Filename1);
					gcDataBase.AddInParameter(oCmd, "tcSO3Filename2", DbType.String, tcSO3Filename2);
					gcDataBase.AddInParameter(oCmd, "tcSO3Filename3", DbType.String, tcSO3Filename3);
					var vnitemp = gcDataBase.ExecuteNonQuery(oCmd);
					sRetMsg = "Upload";

				}
				else if (tcOpration.Trim().Equals("Commodity Processing"))
				{
					cCRYear = "uspGettradefilecommodity";
					oCmd = gcDataBase.GetStoredProcCommand(cCRYear);
					gcDataBase.AddInParameter(oCmd, "tcFirm", DbType.String, lcCurrUserObj.FirmNumber);
					gcDataBase.AddInParameter(oCmd, "tcFinYear", DbType.String, lcCurrUserObj.FinancialYear);
					gcDataBase.AddInParameter(oCmd, "tcExchange", DbType.String, tcExchange);
					gcDataBase.AddInParameter(oCmd, "tcSeg", DbType.String, tcBooktypeCode);
					gcDataBase.AddInParameter(oCmd, "tcSett", DbType.Decimal, tcSettlement);
					gcDataBase.AddInParameter(oCmd, "tcFilename", DbType.String, tcDeliveryFileName);
					gcDataBase.AddInParameter(oCmd, "tcMainInsfileName", DbType.String, tcmainfilename);
					gcDataBase.AddInParameter(oCmd, "tcFolderName", DbType.String, lcOutputPath);
					gcDataBase.AddInParameter(oCmd, "tdTransdate", DbType.Date, ldTransactiondate);
					// The three outputs are read back after ExecuteNonQuery. The two file names
					// are sized to 2000 characters.
					gcDataBase.AddOutParameter(oCmd, "tcOutFilename", DbType.AnsiString, 2000);
					gcDataBase.AddOutParameter(oCmd, "tnErrorCount", DbType.Int32, 500);
					gcDataBase.AddOutParameter(oCmd, "tcErrorFilename", DbType.AnsiString, 2000);
					var vnitemp = gcDataBase.ExecuteNonQuery(oCmd);
					var tcOutFilename = Convert.ToString(gcDataBase.GetParameterValue(oCmd, "tcOutFilename"));
					var tnErrorCount = Convert.ToInt32(gcDataBase.GetParameterValue(oCmd, "tnErrorCount"));
					var tcErrorFilename = Convert.ToString(gcDataBase.GetParameterValue(oCmd, "tcErrorFilename"));
					if (!String.IsNullOrWhiteSpace(tcOutFilename))
					{
						// The procedure's output file is fetched from the server into the local
						// download folder under the same name.
						ftpservertransfer.WebRequestput.Serverfiledownload("", tcOutFilename, "", bllBase.getDownloadPath() + tcOutFilename, lcLdClassLib);
						lcerrmsg = lcLdClassLib.gcErrormessage;
						// When the message after that download starts with "NO", the error file is
						// downloaded too, and a failure there throws. Otherwise tcOutFilename is
						// cleared, and the summary shows an empty path.
						if (!String.IsNullOrWhiteSpace(lcerrmsg) && lcerrmsg.Substring(0, 2) == "NO")
						{
							ftpservertransfer.WebRequestput.Serverfiledownload("", tcErrorFilename, "", bllBase.getDownloadPath() + tcErrorFilename, lcLdClassLib);
							lcerrmsg = lcLdClassLib.gcErrormessage;
							if (ErrorHelper.HasError(lcerrmsg))
								throw new Exception(lcerrmsg);
						}
						else
							tcOutFilename = "";
					}
					// For example, this yields "Exported to the File Path : out.xls Error Count :
					// 3 ErrorFilePath : err.xls".
					sRetMsg = "Exported to the File Path : " + tcOutFilename + " Error Count : " + tnErrorCount.ToString() + " ErrorFilePath : " + tcErrorFilename;
					// Returning from inside the try still runs the finally, which disposes oCmd.
					return sRetMsg;
				}
				else
					throw new Exception("Invalid option Cs");
				vcTransaction.Commit();
				if (ErrorHelper.HasError(lcerrmsg))
					throw new Exception(lcerrmsg);

				vcTransaction.Dispose();
				oCmd.Dispose();
			}
			catch (Exception ex)
			{
				// The exception text becomes the return value, so callers see errors as ordinary
				// strings.
				sRetMsg = ex.Message;
			}
			finally
			{
				if (oCmd != null)
					oCmd.Dispose();
			}
			return sRetMsg;
		}
		//To Get the No Delivery Details

		public DataTable IllquidScrip(DateTime tdStartDate, DateTime tdEndDate, string OptionName)
		{
			var ldt = new DataTable();
			string lcerrmsg0 = string.Empty;
			string lcerrmsg1 = string.Empty;
			Titan.Entireexport _Titansap = new Titan.Entireexport();

			try
			{
				// These start as the illiquid scrip values and switch to Download/Export values
				// only on the Select/Export path. They are logged at the end, only after success.
				int OptionCalled = 2432;
				var ControllerName = "Illiquid Scrip";
				// "Select" and any name containing "Export" go through the Titan exporter. Every
				// other value uses genfunction.IllquidScrip.
				if (OptionName == "Select" || OptionName.Contains("Export"))
				{
					string Reportname = "Financial Statement File Name: " + bllBase.getFileName() + ".xls";
					if (OptionName.Contains("Export"))
					{
						// An export name is expected in the form "Export|name". For example,
						// "Export|Q1" targets the download path + "Q1.xls", and ldt is filled
						// through ref.
						string[] _Splitreport = OptionName.Split('|');
						string lcTitanPath = bllBase.getDownloadPath() + _Splitreport[1] + ".xls";
						_Titansap.Titansapexport(bllBase.getDownloadPath(), ref ldt, Reportname, lcLdClassLib, lcTitanPath, tdEndDate);
					}
					else
					{
						// For "Select", ldt receives the financial statement for the date range.
						ldt = _Titansap.getFinancialstatement(tdStartDate, tdEndDate, lcLdClassLib, 0);
					}
					lcerrmsg1 = lcLdClassLib.gcErrormessage;
					ControllerName = "Download/Export";
					OptionCalled = 2945;
					// A message starting with "OK" counts as success even when HasError would flag
					// it.
					if (!lcerrmsg1.StartsWith("OK") && ErrorHelper.HasError(lcerrmsg1))
						throw new Exception(lcerrmsg1);
				}
				else
				{
					genericfunctions.genfunction _gefunction = new genericfunctions.genfunction();
					ldt = _gefunction.IllquidScrip(tdStartDate, tdEndDate, lcLdClassLib);
					lcerrmsg1 = lcLdClassLib.gcErrormessage;
					if (ErrorHelper.HasError(lcerrmsg1))
						throw new Exception(lcerrmsg1);
				}
				// Unlike the other methods, this one logs the option only after the work succeeds.
				new dalLDClassLibrary(lcCurrUserObj).OptionHistory("39", ControllerName, OptionCalled, "Download/Export", "", "", 0.0, true, OptionCalled: 1);
			}
			catch (Exception ex)
			{
				lcerrmsg0 = ex.Message;
				// lcerrmsg0 keeps the message, but the exception is still rethrown to the caller.
				throw ex;
			}
			finally
			{
				// The connection is closed and the Titan exporter is disposed on every path,
				// including failures.
				DBConnection.Kill(lcLdClassLib);
				_Titansap.Dispose();
				_Titansap = null;
			}
			return ldt;
		}

	}
}
