/*
 * Fetches journal vouchers and budget details through library helpers, reads a voucher signature
 * and runs a budget import procedure for the current user. The constructor connects the shared
 * library object. The journal and budget methods log an OptionHistory entry, pass that object to a
 * helper, and rethrow any text left in gcErrormessage. In finally they release the connection with
 * DBConnection.Kill and dispose the helper. The signature read and the import build their own
 * commands on a Database from DBHelper. The import reports failure through its return value
 * instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
    public class dalJournalRegister : DalDispose
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database dbManager;
        Model.modUser CurrUserObj { get; set; }
        string gcDalerrmessage;
        /// <summary>
        /// The library object is created in the constructor and shared by every call. It carries
        /// the connection, the financial year and the last error message.
        /// </summary>
        Ldcommon.ldclasslibrary gundyyyyy_classlibraryObj = null;

        public dalJournalRegister(Model.modUser vCurrUserObj)
        {
            gundyyyyy_classlibraryObj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;            
            string lcstatus = DBConnection.Initconnection(CurrUserObj, gundyyyyy_classlibraryObj,"");
        }

        public DataTable getJournalvoucher(int tnAngleselection, string tcMainstring, string tcSubstring, string tcBackend, int tnIgnorestartdate, int tnIgnorefirmnumber, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangefilter, int tnParticularbranch, string tcBranchfilter, int tnSpecialjv, int tnDatasessionid, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcFirmfilter, string PreFinancialYear = "")
        {
            DataTable resultDataTable = null;
            // The helper is created outside the try so the finally block can always dispose it.
            cashandjournal.cashjournal cashjournalObj = new cashandjournal.cashjournal();
            // The current year is saved so both the user and the library object can be reset to it
            // afterwards.
            string gcemenci_currentownyear = CurrUserObj.FinancialYear;
            try
            {
                // Switching to an earlier year rewrites the shared user's FinancialYear and
                // reconnects, so the library object now points at that year's data. The saved year
                // is put back whether or not the fetch succeeds.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    DBConnection.Initconnection(CurrUserObj, gundyyyyy_classlibraryObj, "");
                }
                // The log entry records the requested range in dd/MM/yyyy form, e.g. "FROM:
                // 01/04/2023 TO:31/03/2024".
                new dalLDClassLibrary(CurrUserObj).OptionHistory("I", "FROM: " + tdStartdate.ToString("dd/MM/yyyy") + " TO:" + tdEnddate.ToString("dd/MM/yyyy"), 539, "JOURNAL REGISTER", "", "", 0, true, 1);
                // The fetch runs against whatever year the library object is connected to at this
                // point, which is the earlier year when one was switched in above.
                resultDataTable = cashjournalObj.getJournalvoucher(tnAngleselection, tcMainstring, tcSubstring, tcBackend, tnIgnorestartdate, tnIgnorefirmnumber, tdStartdate, tdEnddate, tnParticularexchange, tcExchangefilter, tnParticularbranch, tcBranchfilter, tnSpecialjv, tnDatasessionid, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcFirmfilter, gundyyyyy_classlibraryObj, tcSubstring);

                // Both the library's year and the user's year are restored before the error check,
                // so a library error still leaves the caller on its own year. An exception thrown
                // by the fetch itself is covered by the restore in the finally block.
                gundyyyyy_classlibraryObj.gcFinancialyear = gcemenci_currentownyear;
                CurrUserObj.FinancialYear = gcemenci_currentownyear;
                gcDalerrmessage = gundyyyyy_classlibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(gcDalerrmessage)) throw new Exception( gcDalerrmessage );

                return resultDataTable;
            }
            finally
            {
                gundyyyyy_classlibraryObj.gcFinancialyear = gcemenci_currentownyear;
                CurrUserObj.FinancialYear = gcemenci_currentownyear;
                // The helper is disposed before the connection is released.
                cashjournalObj.Dispose(); cashjournalObj = null;
                DBConnection.Kill(gundyyyyy_classlibraryObj);
            }
        }
		

		public DataTable  getBudgetDetails(int tnEntireexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnEntireProduct, string tcProductcode)
        {
            DataTable resultDataTable = null;
            // The helper is created outside the try so finally can dispose it even when logging
            // fails.
            genericfunctions.genfunction genfunctionObj = new genericfunctions.genfunction();
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Y", "", 1940, "BUDGET REPORT", tcExchangecode, "", 0, true, 1);
                // Single quotes in the exchange code are doubled before it reaches the helper.
                resultDataTable = genfunctionObj.getBudgetDetails(tnEntireexchange, tcExchangecode.Replace("'", "''"), tnEntirebranch, tcBranchcode, tnEntireProduct, tcProductcode, 1, gundyyyyy_classlibraryObj);
                gcDalerrmessage = gundyyyyy_classlibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(gcDalerrmessage)) throw new Exception(gcDalerrmessage);

                return resultDataTable;
            }
            finally
            {
                // The connection is released first, then the helper is disposed, whether the fetch
                // returned or threw.
                DBConnection.Kill(gundyyyyy_classlibraryObj); genfunctionObj.Dispose(); genfunctionObj = null;
            }
        }

        public byte[] GetVoucherSignature(string vVoucherNO)
        {
            byte[] VoucherSignature = null;
            try
            {
                string prefix = "LED";
                // A voucher starting "JV" reads the JOUR_ table and any other reads LED_. For
                // example, "JV0001" with firm number "01" targets JOUR_01. A number shorter than
                // two characters makes Substring throw.
                if (vVoucherNO.Substring(0, 2) == "JV")
                {
                    prefix = "JOUR";
                }
                string strsql = "";

                Microsoft.Practices.EnterpriseLibrary.Data.Database signatureDb = DBHelper.GetDatabase(CurrUserObj);
                // The firm number becomes part of the table name, while the voucher number and
                // year go in as bound parameters. BuildParameterName adds the provider's parameter
                // prefix.
                strsql = "SELECT Signature FROM " + prefix + "_" + CurrUserObj.FirmNumber + " WHERE VoucherNo = " + signatureDb.BuildParameterName("VoucherNo") + " and year =" + signatureDb.BuildParameterName("Year");

                DataTable dt = null;
                using (DbCommand signatureCommand = signatureDb.GetSqlStringCommand(strsql))
                {
                    signatureDb.AddInParameter(signatureCommand, "VoucherNo", DbType.String, vVoucherNO);
                    // Only the first four characters of the financial year are bound, so a year
                    // string beginning "2023" matches year 2023.
                    signatureDb.AddInParameter(signatureCommand, "Year", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    DataSet ds = signatureDb.ExecuteDataSet(signatureCommand);
                    // Only the first result table is read.
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        dt = ds.Tables[0];
                    }
                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    // The result is null when no row matches, or when the value is DBNull or not a
                    // byte array.
                    VoucherSignature = dt.Rows[0][0] as byte[]; //retrieve record array
                }

            }
            catch (Exception ex)
            {
                // Any failure from building or running the query goes back to the caller.
                throw (ex);
            }
            return VoucherSignature;
        }
		
		
		public string ExProcBudget(string icimportfile, string icfiledirectory, int inapplybudget, string icstartmonth)
		{
			string lcResult = null;
			// The Database is stored in the dbManager field but is only used within this call.
			dbManager = DBHelper.GetDatabase(CurrUserObj);
			System.Data.Common.DbCommand oDbCommand = null;
						
			try
			{
				oDbCommand = dbManager.GetStoredProcCommand("ANGBURDER.PROC_IMPORT_BUDGET");
				dbManager.AddInParameter(oDbCommand, "DBToFetch", DbType.String, CurrUserObj.FirmNumber);
				dbManager.AddInParameter(oDbCommand, "Year", DbType.String, CurrUserObj.FinancialYear);
				
				dbManager.AddInParameter(oDbCommand, "icimportfile", DbType.String, icimportfile);
				dbManager.AddInParameter(oDbCommand, "icfiledirectory", DbType.String, icfiledirectory);
				// The integer flag is passed with DbType.String.
				dbManager.AddInParameter(oDbCommand, "inapplybudget", DbType.String, inapplybudget);
				dbManager.AddInParameter(oDbCommand, "icstartmonth", DbType.String, icstartmonth);				
				
				int lnResult = dbManager.ExecuteNonQuery(oDbCommand);
				
				// An empty string means success. If the OptionHistory call that follows throws,
				// the catch returns its message even though the import already ran.
				lcResult = "";
				new dalLDClassLibrary(CurrUserObj).OptionHistory("Y", "", 1940, "", "", "", 0, true, 1);
			}
			catch (Exception ex)
			{
				lcResult = ex.Message;
			}
			finally 
			{ 
				// oDbCommand is null only when GetStoredProcCommand threw.
				if(oDbCommand != null) { oDbCommand.Dispose(); }
			}
			return lcResult;
		}
    }
}
