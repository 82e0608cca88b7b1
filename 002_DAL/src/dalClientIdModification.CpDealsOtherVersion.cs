/*
 * Two methods run a deal export through a fresh Exchangeexport instance and return the resulting
 * table. Each records an OptionHistory entry for some form types, calls one export routine chosen
 * by form type and flags, then reads gobjldcommon.gcErrormessage to decide between failing and
 * returning. On success the table is also written to XML under a name made from a format string
 * and a new GUID. The shared gobjldcommon object is passed into every export call, and the finally
 * block always closes its connection and disposes the exporter, whether the call succeeded or
 * threw.
 */
using System;
using System.Data;

namespace DAL
{
	public partial class dalClientIdModification : DalDispose
	{





		/// <summary>
		/// Processes counterparty, options or other deal files, depending on the form type and the
		/// mismatch flag. With the ELTALIO import form and tnCPMismatch 1, a library error is returned
		/// in lcError together with a null table instead of being thrown.
		/// </summary>
		public DataTable Cpdeals(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcTradefile, int tnTerminalfile, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype, int tnOddlotSettlement, string tcFilepath, out string tcClientcodeFiletoimport, Model.FormTypeName _FormTypeName, int tnNewformat, string tcExTradefile, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, int tnCPMismatch, bool lbFocalling, out string lcError, int tnClearingmethod)
		{
			// Created before the try so the finally block can always dispose it.
			Bse6a7a_Otr_cpdeals.Exchangeexport exchangeexport = new Bse6a7a_Otr_cpdeals.Exchangeexport();
			DataTable result;
			try
			{
				// The out parameter is set first so that every normal return has a defined value.
				// It stays empty unless the mismatch error path below fills it.
				lcError = "";
				if (_FormTypeName == Model.FormTypeName.EltalioImportForm && tnCPMismatch == 0)
				{
					// The four history calls differ only in the message key and the numeric code
					// (2355, 3011 or 2356). An ELTALIO form with tnCPMismatch of, say, 2 matches
					// neither ELTALIO branch and takes the 2356 else branch, as the OTR deals form
					// does.
					new dalLDClassLibrary(this.objCurruser).OptionHistory(StringPool.Store.Get(1415026), StringPool.Store.Get(4506788) + tdTransactiondate.ToString(StringPool.Store.Get(290632)) + StringPool.Store.Get(2453875), 2355, StringPool.Store.Get(13356), "", "", 0, true, 1);
				}
				else if (_FormTypeName == Model.FormTypeName.EltalioImportForm && tnCPMismatch == 1)
				{
					new dalLDClassLibrary(this.objCurruser).OptionHistory(StringPool.Store.Get(1415026), StringPool.Store.Get(4506895) + tdTransactiondate.ToString(StringPool.Store.Get(290632)) + StringPool.Store.Get(2453875), 2355, StringPool.Store.Get(13356), "", "", 0, true, 1);
				}
				else if (_FormTypeName == Model.FormTypeName.FtOptions)
				{
					new dalLDClassLibrary(this.objCurruser).OptionHistory(StringPool.Store.Get(1415026), StringPool.Store.Get(4507020) + tdTransactiondate.ToString(StringPool.Store.Get(290632)) + StringPool.Store.Get(2453875), 3011, StringPool.Store.Get(13356), "", "", 0, true, 1);
				}
				else
				{
					new dalLDClassLibrary(this.objCurruser).OptionHistory(StringPool.Store.Get(1415026), StringPool.Store.Get(4507145) + tdTransactiondate.ToString(StringPool.Store.Get(290632)) + StringPool.Store.Get(2453875), 2356, StringPool.Store.Get(13356), "", "", 0, true, 1);
				}
				DataTable dataTable = new DataTable();
				// Must be assigned here because the export calls take it by ref.
				tcClientcodeFiletoimport = string.Empty;
				// Only the ELTALIO import form and the OTR deals form load deals here. FtOptions and
				// any other form log history and then return an empty table.
				if (_FormTypeName == Model.FormTypeName.EltalioImportForm && tnCPMismatch == 0)
				{
					// Each export call gets two new ldclasslibrary instances. The mismatch
					// variants take no tnClearingmethod, and the Fo variant also drops the odd-lot
					// and T1 arguments.
					dataTable = exchangeexport.Cpdeals(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, this.gobjldcommon, tdTransactiondate, tcBooktype, tcExchangeOperation, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tcFilepath, ref tcClientcodeFiletoimport, tcT1booktypecode, tnT1Settlement, tcOddlotT1booktypecode, tnT1OddlotSettlement, tnClearingmethod);
				}
				else if (_FormTypeName == Model.FormTypeName.EltalioImportForm && tnCPMismatch == 1 && !lbFocalling)
				{
					dataTable = exchangeexport.Cpdeals_mismatch(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, this.gobjldcommon, tdTransactiondate, tcBooktype, tcExchangeOperation, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tcFilepath, ref tcClientcodeFiletoimport, tcT1booktypecode, tnT1Settlement, tcOddlotT1booktypecode, tnT1OddlotSettlement);
				}
				else if (_FormTypeName == Model.FormTypeName.EltalioImportForm && tnCPMismatch == 1 && lbFocalling)
				{
					dataTable = exchangeexport.FoCpdeals_mismatch(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, this.gobjldcommon, tdTransactiondate, tcBooktype, tcExchangeOperation, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tcFilepath, ref tcClientcodeFiletoimport);
				}
				else if (_FormTypeName == Model.FormTypeName.OtrDealsForm)
				{
					dataTable = exchangeexport.Otrdeals(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, this.gobjldcommon, tdTransactiondate, tcBooktype, tcExchangeOperation, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tcFilepath, ref tcClientcodeFiletoimport, tcT1booktypecode, tnT1Settlement, tcOddlotT1booktypecode, tnT1OddlotSettlement, tnClearingmethod);
				}
				// This check runs even when no export branch ran. A message already held in
				// gobjldcommon is then handled exactly like one set by the export.
				if (ErrorHelper.HasError(this.gobjldcommon.gcErrormessage))
				{
					// The ELTALIO mismatch case, with or without lbFocalling, reports the error
					// through lcError and returns null. Every other form throws, and the finally
					// block still runs before the exception leaves.
					if (_FormTypeName == Model.FormTypeName.EltalioImportForm && tnCPMismatch == 1)
					{
						lcError = this.gobjldcommon.gcErrormessage;
						result = null;
					}
					else
					{
						throw new Exception(this.gobjldcommon.gcErrormessage);
					}
				}
				else
				{
					// Runs only on success, so a form without a load branch still writes an empty
					// table. The GUID gives each call its own file name.
					DALHelper.DataTableToXml(string.Format(StringPool.Store.Get(4507254), Guid.NewGuid().ToString()), dataTable);
					result = dataTable;
				}
			}
			finally
			{
				// Runs on both return and throw, so the connection held by gobjldcommon is closed
				// on every path.
				DBConnection.Kill(this.gobjldcommon);
				exchangeexport.Dispose();
				exchangeexport = null;
			}
			return result;
		}

		/// <summary>
		/// Always calls Dvpdeals, and records history only for FtOptions. Unlike Cpdeals it has no
		/// error return through lcError: any error message causes a throw, so lcError is always
		/// empty on a normal return.
		/// </summary>
		public DataTable DVPTrades(Model.FormTypeName _FormTypeName, int tnDatasessionid, DateTime tdTransactiondate, string tcExchangeOperation, string tcExchangecode, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, string tcFoExchangecode, string tcFoBooktypecode, string tcFoBooktype, int tnFoSettlement, string tcFilepath, int tnCPMismatch, out string tcCSVFilePath, out string lcError, out DataTable tblFileName)
		{
			Bse6a7a_Otr_cpdeals.Exchangeexport exchangeexport = new Bse6a7a_Otr_cpdeals.Exchangeexport();
			DataTable result;
			try
			{
				lcError = "";
				if (_FormTypeName == Model.FormTypeName.FtOptions)
				{
					new dalLDClassLibrary(this.objCurruser).OptionHistory(StringPool.Store.Get(1415026), StringPool.Store.Get(4507020) + tdTransactiondate.ToString(StringPool.Store.Get(290632)) + StringPool.Store.Get(2453875), 3011, StringPool.Store.Get(13356), "", "", 0, true, 1);
				}
				DataTable dataTable = new DataTable();
				tcCSVFilePath = string.Empty;
				// Starts as an empty table and is passed by ref, so Dvpdeals may replace it or
				// fill it with the produced file names.
				tblFileName = new DataTable();
				dataTable = exchangeexport.Dvpdeals(tnDatasessionid, this.gobjldcommon, tdTransactiondate, tcExchangeOperation, tcExchangecode, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tcFilepath, ref tblFileName, tcT1booktypecode, tnT1Settlement, tcOddlotT1booktypecode, tnT1OddlotSettlement, tcFoExchangecode, tcFoBooktypecode, tnFoSettlement);
				if (ErrorHelper.HasError(this.gobjldcommon.gcErrormessage))
				{
					throw new Exception(this.gobjldcommon.gcErrormessage);
				}
				if (tblFileName != null && tblFileName.Rows.Count > 0)
				{
					// Takes only the first column of the first row. A null or empty table leaves
					// the path as string.Empty, and a DBNull cell also converts to an empty
					// string.
					tcCSVFilePath = Convert.ToString(tblFileName.Rows[0][0]);
				}
				// Reached only when no error was raised, so the XML copy always holds a table that
				// Dvpdeals produced.
				DALHelper.DataTableToXml(string.Format(StringPool.Store.Get(4507281), Guid.NewGuid().ToString()), dataTable);
				result = dataTable;
			}
			finally
			{
				// Same cleanup as Cpdeals: the connection is closed and the exporter disposed even
				// when the error check throws.
				DBConnection.Kill(this.gobjldcommon);
				exchangeexport.Dispose();
				exchangeexport = null;
			}
			return result;
		}
	}
}
