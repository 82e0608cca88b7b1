/*
 * Reads firm-level option flags from an Oracle database for a back-office client, through four
 * query methods on the partial class ldbackofficeclass. Each method takes the caller's
 * ldclasslibrary, which supplies the connection gcConn and the firm number gcFirmnumber, and gets
 * back the adapter in moDataadapter and a status text in gcErrormessage. Every call follows the
 * same path: refuse when the connection is not open or when a 32-bit process runs on a 64-bit
 * system, bind the client code and firm number by name, fill a new DataTable, and return it, or
 * return null when it has no rows or the query throws. The connection must be open before a call,
 * and the empty-result and 32-bit branches close it, so a later call on the same object fails
 * until the caller reopens it.
 */
using System;
using System.Runtime;
using System.Data;
using System.Web.Security;
using System.Text.RegularExpressions;
using LDIPOConst;
using Ldcommon;
using AldeRia.Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
	public partial class ldbackofficeclass
	{
        /// <summary>
        /// Returns the general option flags of LDFIRMGENOPT for gcFirmnumber, provided the given
        /// client code matches a back-office user. Status goes to gcErrormessage on every path,
        /// including success.
        /// </summary>
        public DataTable getGenOptionV(string tcClientCode,ldclasslibrary loldclasslibrary)
		{
			string lcQuery=string.Empty;
			DataTable loDataTable=new DataTable();
			int laErrorNo=0;
			// The connection is only checked here, never opened, so callers open gcConn first;
			// nothing is closed on this branch because the connection is already not open.
			if(loldclasslibrary.gcConn.State != ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.CONNECTION_FAILED_MSG;
				return null;
			}
			// Closing the shared connection in this refusal leaves the caller's gcConn closed
			// afterwards.
			if(Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.CONNECTION_FAILED_MSG_02; //This is a 32 bit application and will not run on a 64-bit operating system
				if(loldclasslibrary.gcConn.State==ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			try{
				// To_Char turns each flag into a string column, so readers of the returned table
				// get text such as "1" rather than a number.
				lcQuery="SELECT To_Char(A.LForceExit) as LForceExit,";
				lcQuery=lcQuery+"to_char(A.LTradeCache) as LTradeCache,";
				lcQuery=lcQuery+"to_char(A.LURLSecurity) as LURLSecurity,";
				lcQuery=lcQuery+"to_char(A.LEROSwitch) as LEROSwitch,";
				lcQuery=lcQuery+"to_char(A.LPCodeRestrict) as LPCodeRestrict,";
				lcQuery=lcQuery+"to_char(A.LAutoCAdd) as LAutoCAdd,";
				lcQuery=lcQuery+"to_char(A.LClBase) as LClBase,";
				lcQuery=lcQuery+"to_char(A.CORECCIOnTW) as CORECCIOnTW,";
				lcQuery=lcQuery+"to_char(A.CORECCIOnWeekday) as CORECCIOnWeekday,";
				lcQuery=lcQuery+"to_char(A.LEROSecurityLogState) as LEROSecurityLogState,";
				lcQuery=lcQuery+"to_char(A.LOnlineAllowed) as LOnlineAllowed,";
				lcQuery=lcQuery+"to_char(A.LEnhancedRegulation) as LEnhancedRegulation,";
				lcQuery=lcQuery+"to_char(A.LExemptTDS) as LExemptTDS,";
				lcQuery=lcQuery+"To_char(A.LCDSLClearTDP) as LCDSLClearTDP,to_char(A.LSlipPrintSwitch) as LSlipPrintSwitch ";
				// LDBACKOFFICEUSERS is listed without a join condition on LDFIRMGENOPT, so it only
				// gates the result: each firm option row comes back once for every user row whose
				// trimmed code matches, and none come back when no user matches.
				lcQuery=lcQuery+"FROM LDFIRMGENOPT A,LDBACKOFFICEUSERS B WHERE Trim(B.LClientCode)=:pClientCode";
				lcQuery=lcQuery+" AND TRIM(A.FirmNumber)=:pFirmNumber";
				loldclasslibrary.moDataadapter=new OracleDataAdapter(lcQuery,loldclasslibrary.gcConn);
				// With BindByName the parameters are matched to :pClientCode and :pFirmNumber by
				// name rather than by the order they are added.
				loldclasslibrary.moDataadapter.SelectCommand.BindByName=true;
				// A null client code or firm number is bound as an empty string, which Oracle
				// treats as NULL; a comparison with NULL is never true, so a null tcClientCode
				// yields zero rows and the NO_SEC_ROW_FOUND_MSG branch.
				loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pClientCode",(object)tcClientCode ?? string.Empty);
				loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pFirmNumber",(object)loldclasslibrary.gcFirmnumber ?? string.Empty);
				// moDataadapter is replaced on each call, so after the call it holds the adapter
				// of the latest query.
				int iMyInt=loldclasslibrary.moDataadapter.Fill(loDataTable);
				// An empty result is reported as null, not as an empty table, just like a failure;
				// only the text left in gcErrormessage tells the two apart.
				if (loDataTable.Rows.Count==0)
				{
					if(loldclasslibrary.gcConn.State==ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.NO_SEC_ROW_FOUND_MSG;
					return null;
				}
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.SEC_ROW_FOUND_MSG + loDataTable.Rows.Count.ToString();
				return loDataTable;
			}
			catch(Exception loException)
			{
				loldclasslibrary.gcErrormessage=loException.Message;
				laErrorNo=0;
				// The stack trace is scanned for a trailing ":line N", and N is parsed into
				// laErrorNo only when that text starts past the beginning of the trace.
				if(Regex.IsMatch(loException.StackTrace,@":line (\d+)$"))
				{
					if(Regex.Match(loException.StackTrace,@":line (\d+)$").Index>0)
					{
						laErrorNo=Convert.ToInt32(Regex.Match(loException.StackTrace,@":line (\d+)$").Groups[1].Value);
					}
				}
				// Any failure while building or running the query returns null with its message
				// in gcErrormessage.
				return null;
			}
		}


        /// <summary>
        /// Returns the valid back-office option rows (LValidFlag=1) of LDBACKOPTION for
        /// gcFirmnumber, gated on a matching client code as in getGenOptionV and following the same
        /// connection, status and null rules.
        /// </summary>
        public DataTable getGenOptionVGrid(string tcClientCode, ldclasslibrary loldclasslibrary)
		{
			string lcQuery=string.Empty;
			DataTable loDataTable=new DataTable();
			int laErrorNo=0;
			if(loldclasslibrary.gcConn.State != ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.CONNECTION_FAILED_MSG;
				return null;
			}
			if(Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.CONNECTION_FAILED_MSG_02; //This is a 32 bit application and will not run on a 64-bit operating system
				if(loldclasslibrary.gcConn.State==ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			try{
				lcQuery="SELECT To_Char(A.LCodeRestrict) as LCodeRestrict,";
				lcQuery=lcQuery+"To_Char(A.LClAveraging) as LClAveraging,";
				lcQuery=lcQuery+"To_Char(A.LIDEXAuto) as LIDEXAuto,";
				lcQuery=lcQuery+"To_Char(A.LLocked) as LLocked,";
				lcQuery=lcQuery+"To_Char(A.LRefresh) as LRefresh,";
				lcQuery=lcQuery+"To_Char(A.LAutoCAdd) as LAutoCAdd,";
				lcQuery=lcQuery+"To_Char(A.LShowDOT) as LShowDOT,";
				lcQuery=lcQuery+"To_Char(A.LShowIPO) as LShowIPO,";
				lcQuery=lcQuery+"To_Char(A.LClBase) as LClBase,";
				lcQuery=lcQuery+"To_Char(A.LPMode) as LPMode,";
				lcQuery=lcQuery+"To_Char(A.LOWNCLIENT) as LOWNCLIENT,";
				lcQuery=lcQuery+"To_Char(A.LLockBackDate) as LLockBackDate,";
				lcQuery=lcQuery+"To_Char(A.LShowRight) as LShowRight,";
				// ShowBenpos is selected without To_Char, so it keeps its database type in the
				// returned table while the other columns are strings.
				lcQuery=lcQuery+"A.ShowBenpos as ShowBenpos ";
				lcQuery=lcQuery+"FROM LDBACKOPTION A,LDBACKOFFICEUSERS B WHERE Trim(B.LClientCode)=:pClientCode";
				lcQuery=lcQuery+" AND TRIM(A.FirmNumber)=:pFirmNumber";
				// Sorting by LDataDateTime descending puts the newest valid row first, so a caller
				// reading Rows[0] gets the latest settings.
				lcQuery=lcQuery+" AND A.LValidFlag=1 ORDER BY A.LDataDateTime DESC";
				loldclasslibrary.moDataadapter=new OracleDataAdapter(lcQuery,loldclasslibrary.gcConn);
				loldclasslibrary.moDataadapter.SelectCommand.BindByName=true;
				loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pClientCode",(object)tcClientCode ?? string.Empty);
				loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pFirmNumber",(object)loldclasslibrary.gcFirmnumber ?? string.Empty);
				int iMyInt=loldclasslibrary.moDataadapter.Fill(loDataTable);
				if (loDataTable.Rows.Count==0)
				{
					if(loldclasslibrary.gcConn.State==ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.NO_SEC_ROW_FOUND_MSG;
					return null;
				}
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.SEC_ROW_FOUND_MSG + loDataTable.Rows.Count.ToString();
				return loDataTable;
			}
			catch(Exception loException)
			{
				loldclasslibrary.gcErrormessage=loException.Message;
				laErrorNo=0;
				if(Regex.IsMatch(loException.StackTrace,@":line (\d+)$"))
				{
					if(Regex.Match(loException.StackTrace,@":line (\d+)$").Index>0)
					{
						laErrorNo=Convert.ToInt32(Regex.Match(loException.StackTrace,@":line (\d+)$").Groups[1].Value);
					}
				}
				return null;
			}
		}

         /// <summary>
         /// Returns the general options, back-office flags and a message date in one row set. The
         /// general options and the valid back-office rows are both limited to gcFirmnumber.
         /// </summary>
         public DataTable getGenOptionVI(string tcClientCode,ldclasslibrary loldclasslibrary)
		{
			string lcQuery=string.Empty;
			DataTable loDataTable=new DataTable();
			int laErrorNo=0;
			if(loldclasslibrary.gcConn.State != ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.CONNECTION_FAILED_MSG;
				return null;
			}
			if(Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.CONNECTION_FAILED_MSG_02; //This is a 32 bit application and will not run on a 64-bit operating system
				if(loldclasslibrary.gcConn.State==ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			try{
				// The select merges general options from LDFIRMGENOPT (A), valid back-office
				// options from LDBACKOPTION (B) and MsgDate from LDINVOICEMESSAGES (D) into one
				// row shape.
				lcQuery="SELECT To_Char(D.MsgDate) as MsgDate,";
				lcQuery=lcQuery+"To_Char(A.LForceExit) as LForceExit,";
				lcQuery=lcQuery+"To_Char(A.LTradeCache) as LTradeCache,";
				lcQuery=lcQuery+"To_Char(A.LURLSecurity) as LURLSecurity,";
				lcQuery=lcQuery+"To_Char(A.LEROSwitch) as LEROSwitch,";
				lcQuery=lcQuery+"To_Char(A.LPCodeRestrict) as LPCodeRestrict,";
				lcQuery=lcQuery+"To_Char(A.LAutoCAdd) as LAutoCAdd,";
				lcQuery=lcQuery+"To_Char(A.LClBase) as LClBase,";
				lcQuery=lcQuery+"To_Char(A.LEROSecurityLogState) as LEROSecurityLogState,";
				lcQuery=lcQuery+"To_Char(A.LOnlineAllowed) as LOnlineAllowed,";
				lcQuery=lcQuery+"To_Char(A.LEnhancedRegulation) as LEnhancedRegulation,";
				lcQuery=lcQuery+"To_Char(A.LExemptTDS) as LExemptTDS,";
				lcQuery=lcQuery+"To_Char(A.LCDSLClearTDP) as LCDSLClearTDP,to_char(A.LSlipPrintSwitch) as LSlipPrintSwitch , ";
				// LAutoCAdd and LClBase are selected from both A and B under the same alias; when
				// filling, the data adapter gives the second of each a numbered name such as
				// LAutoCAdd1, so B's values are found under those names.
				lcQuery=lcQuery+"To_Char(B.LCodeRestrict) as LCodeRestrict,";
				lcQuery=lcQuery+"To_Char(B.LClAveraging) as LClAveraging,";
				lcQuery=lcQuery+"To_Char(B.LIDEXAuto) as LIDEXAuto,";
				lcQuery=lcQuery+"To_Char(B.LLocked) as LLocked,";
				lcQuery=lcQuery+"To_Char(B.LRefresh) as LRefresh,";
				lcQuery=lcQuery+"To_Char(B.LAutoCAdd) as LAutoCAdd,";
				lcQuery=lcQuery+"To_Char(B.LShowDOT) as LShowDOT,";
				lcQuery=lcQuery+"To_Char(B.LShowIPO) as LShowIPO,";
				lcQuery=lcQuery+"To_Char(B.LClBase) as LClBase,";
				lcQuery=lcQuery+"To_Char(B.LPMode) as LPMode,";
				lcQuery=lcQuery+"To_Char(B.LOWNCLIENT) as LOWNCLIENT,";
				lcQuery=lcQuery+"To_Char(B.LLockBackDate) as LLockBackDate,";
				lcQuery=lcQuery+"To_Char(B.LShowRight) as LShowRight,";
				lcQuery=lcQuery+"B.ShowBenpos as ShowBenpos ";
                // None of the four tables is joined to another, so the row count is the product of
                // the matching rows: 1 general option row, 2 valid back-office rows, 1 matching
                // user and 3 message rows give 6 rows, and any table with no match gives none.
                // LDINVOICEMESSAGES has no filter, so every message row multiplies the result.
                lcQuery = lcQuery + "FROM LDFIRMGENOPT A,LDBACKOPTION B,LDBACKOFFICEUSERS C,LDINVOICEMESSAGES D WHERE B.LValidFlag=1";
				lcQuery=lcQuery+" AND TRIM(A.FirmNumber)=:pFirmNumber";
				// :pFirmNumber appears twice, and BindByName lets the single pFirmNumber parameter
				// fill both places; bound by position, the second placeholder would receive the
				// client code instead.
				lcQuery=lcQuery+" AND TRIM(B.FirmNumber)=:pFirmNumber";
				lcQuery=lcQuery+" AND Trim(C.LClientCode)=:pClientCode";
				loldclasslibrary.moDataadapter=new OracleDataAdapter(lcQuery,loldclasslibrary.gcConn);
				loldclasslibrary.moDataadapter.SelectCommand.BindByName=true;
				loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pFirmNumber",(object)loldclasslibrary.gcFirmnumber ?? string.Empty);
				loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pClientCode",(object)tcClientCode ?? string.Empty);
				int iMyInt=loldclasslibrary.moDataadapter.Fill(loDataTable);
				// An empty product also ends here, so a firm with general options but no valid
				// back-office row returns null.
				if (loDataTable.Rows.Count==0)
				{
					if(loldclasslibrary.gcConn.State==ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.NO_SEC_ROW_FOUND_MSG;
					return null;
				}
				// On success gcErrormessage is set to SEC_ROW_FOUND_MSG followed by the row count,
				// so 6 rows give that message ending in "6".
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.SEC_ROW_FOUND_MSG + loDataTable.Rows.Count.ToString();
				return loDataTable;
			}
			catch(Exception loException)
			{
				loldclasslibrary.gcErrormessage=loException.Message;
				laErrorNo=0;
				if(Regex.IsMatch(loException.StackTrace,@":line (\d+)$"))
				{
					if(Regex.Match(loException.StackTrace,@":line (\d+)$").Index>0)
					{
						laErrorNo=Convert.ToInt32(Regex.Match(loException.StackTrace,@":line (\d+)$").Groups[1].Value);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the same columns as getGenOptionVGrid for valid back-office rows of
		/// gcFirmnumber, gated on a matching client code, but without an ORDER BY, so the row order
		/// is whatever Oracle returns and Rows[0] need not be the newest.
		/// </summary>
		public DataTable getGenOptionVIGridI(string tcClientCode,ldclasslibrary loldclasslibrary)
		{
			string lcQuery=string.Empty;
			DataTable loDataTable=new DataTable();
			int laErrorNo=0;
			if(loldclasslibrary.gcConn.State != ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.CONNECTION_FAILED_MSG;
				return null;
			}
			if(Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.CONNECTION_FAILED_MSG_02; //This is a 32 bit application and will not run on a 64-bit operating system
				if(loldclasslibrary.gcConn.State==ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			try{
				lcQuery="SELECT To_Char(A.LCodeRestrict) as LCodeRestrict,";
				lcQuery=lcQuery+"To_Char(A.LClAveraging) as LClAveraging,";
				lcQuery=lcQuery+"To_Char(A.LIDEXAuto) as LIDEXAuto,";
				lcQuery=lcQuery+"To_Char(A.LLocked) as LLocked,";
				lcQuery=lcQuery+"To_Char(A.LRefresh) as LRefresh,";
				lcQuery=lcQuery+"To_Char(A.LAutoCAdd) as LAutoCAdd,";
				lcQuery=lcQuery+"To_Char(A.LShowDOT) as LShowDOT,";
				lcQuery=lcQuery+"To_Char(A.LShowIPO) as LShowIPO,";
				lcQuery=lcQuery+"To_Char(A.LClBase) as LClBase,";
				lcQuery=lcQuery+"To_Char(A.LPMode) as LPMode,";
				lcQuery=lcQuery+"To_Char(A.LOWNCLIENT) as LOWNCLIENT,";
				lcQuery=lcQuery+"To_Char(A.LLockBackDate) as LLockBackDate,";
				lcQuery=lcQuery+"To_Char(A.LShowRight) as LShowRight,";
				lcQuery=lcQuery+"A.ShowBenpos as ShowBenpos ";
				lcQuery=lcQuery+"FROM LDBACKOPTION A,LDBACKOFFICEUSERS B WHERE ";
				lcQuery=lcQuery+"TRIM(A.FirmNumber)=:pFirmNumber";
				lcQuery=lcQuery+" AND Trim(B.LClientCode)=:pClientCode";
				lcQuery=lcQuery+" AND A.LValidFlag=1";
				loldclasslibrary.moDataadapter=new OracleDataAdapter(lcQuery,loldclasslibrary.gcConn);
				loldclasslibrary.moDataadapter.SelectCommand.BindByName=true;
				// The parameters are added firm number first, the reverse of getGenOptionVGrid;
				// with BindByName the order of the Add calls does not matter.
				loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pFirmNumber",(object)loldclasslibrary.gcFirmnumber ?? string.Empty);
				loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pClientCode",(object)tcClientCode ?? string.Empty);
				int iMyInt=loldclasslibrary.moDataadapter.Fill(loDataTable);
				// A client code with no matching user, or a firm with no row flagged valid, both
				// lead here and close the connection.
				if (loDataTable.Rows.Count==0)
				{
					if(loldclasslibrary.gcConn.State==ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.NO_SEC_ROW_FOUND_MSG;
					return null;
				}
				loldclasslibrary.gcErrormessage=LDIPORESOURCES.LDIPORESOURCES.SEC_ROW_FOUND_MSG + loDataTable.Rows.Count.ToString();
				return loDataTable;
			}
			catch(Exception loException)
			{
				// As in the other methods, the exception message replaces any earlier status in
				// gcErrormessage, and the method returns null without closing gcConn.
				loldclasslibrary.gcErrormessage=loException.Message;
				laErrorNo=0;
				if(Regex.IsMatch(loException.StackTrace,@":line (\d+)$"))
				{
					if(Regex.Match(loException.StackTrace,@":line (\d+)$").Index>0)
					{
						laErrorNo=Convert.ToInt32(Regex.Match(loException.StackTrace,@":line (\d+)$").Groups[1].Value);
					}
				}
				return null;
			}
		}



	}
}
