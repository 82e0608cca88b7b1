/*
 * Three lookups that read one client's records from Oracle back-office tables for the caller's
 * firm and return them as a DataTable. Each method follows the same sequence. It requires the
 * shared connection on loldclasslibrary to be open already, and refuses to run in a 32-bit process
 * on a 64-bit OS. It then binds the firm number and client code by name and fills the table
 * through the adapter stored on the shared object. The outcome is reported in gcErrormessage. A
 * null return means failure or no rows, with the reason in gcErrormessage; the connection is
 * closed on the bitness refusal and on an empty result but left open otherwise.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
	public partial class ldbackofficeclass : DalDispose
	{
		/// <summary>
		/// Returns the SMS feedback rows for one client, ordered by CREATED_DT descending; both
		/// dates come back as formatted text rather than date values.
		/// </summary>
		public DataTable getSmsGridInform(string tcClientCode, ldclasslibrary loldclasslibrary)
		{
			// The connection is never opened here, so callers must open gcConn first; this early
			// return leaves the connection untouched.
			if (loldclasslibrary.gcConn.State != ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage = CommonConstants.ERRCODE3;
				return null;
			}
			// Unlike the closed-connection case, this refusal also closes the connection, so a
			// caller retrying must reopen it.
			if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage = CommonConstants.ERRCODE5;
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			string sqlcmdtxt = string.Empty;
			DataTable dataTable = new DataTable();
			try
			{
				sqlcmdtxt = "select SMS_REF_NO,CLIENT_CODE,TO_CHAR(SMS_DATE,'DD/MM/YYYY') SMS_DATE,";
				sqlcmdtxt += "TO_CHAR(CREATED_DT,'DD/MM/YYYY HH:MI:SS AM') CREATED_DT,";
				sqlcmdtxt += "DELIVERED_CD,EXCH_CD,REMARKS, SMSPROVIDER  from SUR_BACK_OFFICE.BO_SMS_FEEDBACK";
				sqlcmdtxt += " where firm_no=:firmno";
				sqlcmdtxt += " and client_code=:clientcode";
				sqlcmdtxt += "  ORDER BY CREATED_DT DESC";
				OracleCommand oracleCommand = new OracleCommand(sqlcmdtxt, loldclasslibrary.gcConn);
				// Parameters bind by their :firmno and :clientcode names, so the order of the Add
				// calls does not matter.
				oracleCommand.BindByName = true;
				oracleCommand.Parameters.Add("firmno", OracleDbType.Char).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
				// A null client code is sent as SQL NULL, which matches no row under '=' and so
				// ends in the INFOCODE7 path below.
				oracleCommand.Parameters.Add("clientcode", OracleDbType.Char).Value = (object)tcClientCode ?? DBNull.Value;
				// The adapter is kept on the shared object, replacing whatever adapter an earlier
				// call left there.
				loldclasslibrary.moDataadapter = new OracleDataAdapter(oracleCommand);
				loldclasslibrary.moDataadapter.Fill(dataTable);
				// An empty result yields null rather than an empty table; callers tell it apart
				// from an exception only by the INFOCODE7 message.
				if (dataTable.Rows.Count == 0)
				{
					if (loldclasslibrary.gcConn.State == ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					loldclasslibrary.gcErrormessage = CommonConstants.INFOCODE7;
					return null;
				}
				// The count is appended with no separator, so three rows give "Records Fetched
				// Successfully.3".
				loldclasslibrary.gcErrormessage = "Records Fetched Successfully." + dataTable.Rows.Count;
				return dataTable;
			}
			catch (Exception ex)
			{
				// Any failure from building, binding or filling ends here with the exception text
				// in gcErrormessage and a null result.
				loldclasslibrary.gcErrormessage = ex.Message;
				int num = 0;
				if (Regex.IsMatch(ex.StackTrace, CommonConstants.REGEXPR1) && Regex.Match(ex.StackTrace, CommonConstants.REGEXPR1).Index > 0)
				{
					num = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(CommonConstants.REGEXSTRING, 0) + 6));
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the status row for one client, joining the client-status table to level details
		/// and status level on firm and status code.
		/// </summary>
		public DataTable getClientStatus(string tcClientCode, ldclasslibrary loldclasslibrary)
		{
			if (loldclasslibrary.gcConn.State != ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage = CommonConstants.ERRCODE3;
				return null;
			}
			if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage = CommonConstants.ERRCODE5;
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			string sqlcmdtxt = string.Empty;
			DataTable dataTable = new DataTable();
			try
			{
				sqlcmdtxt = "select CL_STATUS,Status_Description,";
				// The status table's slab columns are renamed to *_CALC_PER, while further down
				// the level-details columns take the *_SLAB_PERC names, so result column names do
				// not match source column names.
				sqlcmdtxt += " TM_SLAB_PERC TM_CALC_PER, ";
				sqlcmdtxt += " ST_SLAB_PERC ST_CALC_PER, ";
				sqlcmdtxt += " NS_SLAB_PERC NS_CALC_PER, ";
				sqlcmdtxt += " SMS_CALC_PERC SMS_CALC_PER, ";
				sqlcmdtxt += " ACCESS_CALC_PERC ACCESS_CALC_PER, ";
				sqlcmdtxt += " syscl.TURNOVER_SLAB_PERC TM_SLAB_PERC,";
				sqlcmdtxt += " syscl.SERVICE_SLAB_PERC ST_SLAB_PERC,";
				sqlcmdtxt += " syscl.NSE_DEL_SLAB_PERC NS_SLAB_PERC,";
				sqlcmdtxt += " syscl.SMS_SLAB_PERC SMS_SLAB_PERC,";
				sqlcmdtxt += " syscl.NSE_SLAB_PERC NSE_SLAB_PERC,";
				sqlcmdtxt += " syscl.MCX_SLAB_PERC MCX_SLAB_PERC,";
				sqlcmdtxt += " syscl.NCDEX_SLAB_PERC NCDEX_SLAB_PERC,";
				sqlcmdtxt += " syscl.ACCESS_CTL_SLAB_PERC ACCESS_CTL_SLAB_PERC,";
				sqlcmdtxt += " syscl.USER_BINARY_MULTI USER_BINARY_MULTI,";
				sqlcmdtxt += " syscl.USER_FTP ALLOW_FTP,";
				sqlcmdtxt += " syscl.USER_SMS ALLOW_SMS,";
				sqlcmdtxt += " syscl.ALLOW_LIMIT LIMIT_SETTING,";
				sqlcmdtxt += " syscl.VALIDATE_LIMIT VALIDATE_LIMIT,";
				sqlcmdtxt += " syscl.TRANSTAT_MSG LIMIT_QCPASS,";
				sqlcmdtxt += " syscl.PROHIBIT_BUYSALE BUY_PROHIBIT,";
				sqlcmdtxt += " syscl.PROHIBIT_APPRVDT PROHIBIT_APPRDT,";
				sqlcmdtxt += " syscl.SELECTED_FOR_DEL DELIVERY_ONLY,";
				// SPECIFIC_PROD comes from the outer-joined level table and is null when no level
				// row exists for the status.
				sqlcmdtxt += " lvl.SECURITY_SPECIFIC SPECIFIC_PROD,";
				sqlcmdtxt += " syscl.SEGMENT_OUT_ALLOW SEG_EXPOSURE ";
				sqlcmdtxt += " from ";
				sqlcmdtxt += " sur_back_office.bo_client_status cl LEFT OUTER JOIN sur_back_office.bo_client_status_level lvl ON cl.firm_no=lvl.firm_no and  cl.cl_status=lvl.status_code ";
				// This join is inner, so a client whose status has no level-details row returns
				// nothing and is reported as INFOCODE7.
				sqlcmdtxt += " INNER JOIN sur_back_office.bo_client_level_details syscl ON cl.firm_no=syscl.firm_no and cl.cl_status=syscl.status_code";
				sqlcmdtxt += " where cl.firm_no=:firmno";
				// The stored client code is trimmed before comparison here, unlike the other two
				// queries, which compare cl_code as stored.
				sqlcmdtxt += " and trim(cl_code)=:clientcode";
				OracleCommand oracleCommand = new OracleCommand(sqlcmdtxt, loldclasslibrary.gcConn);
				oracleCommand.BindByName = true;
				oracleCommand.Parameters.Add("firmno", OracleDbType.Char).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
				oracleCommand.Parameters.Add("clientcode", OracleDbType.Char).Value = (object)tcClientCode ?? DBNull.Value;
				loldclasslibrary.moDataadapter = new OracleDataAdapter(oracleCommand);
				loldclasslibrary.moDataadapter.Fill(dataTable);
				if (dataTable.Rows.Count == 0)
				{
					if (loldclasslibrary.gcConn.State == ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					loldclasslibrary.gcErrormessage = CommonConstants.INFOCODE7;
					return null;
				}
				loldclasslibrary.gcErrormessage = "Records Fetched Successfully." + dataTable.Rows.Count;
				return dataTable;
			}
			catch (Exception ex)
			{
				loldclasslibrary.gcErrormessage = ex.Message;
				int num = 0;
				if (Regex.IsMatch(ex.StackTrace, CommonConstants.REGEXPR1) && Regex.Match(ex.StackTrace, CommonConstants.REGEXPR1).Index > 0)
				{
					num = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(CommonConstants.REGEXSTRING, 0) + 6));
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the master details of one client from the level-details table, including
		/// contact, branch, introducer and depository fields.
		/// </summary>
		public DataTable getBasicDataIV(string tcClientCode, ldclasslibrary loldclasslibrary)
		{
			if (loldclasslibrary.gcConn.State != ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage = CommonConstants.ERRCODE3;
				return null;
			}
			if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage = CommonConstants.ERRCODE5;
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			string sqlcmdtxt = string.Empty;
			DataTable dataTable = new DataTable();
			try
			{
				sqlcmdtxt = "select cl_code CLIENT_CODE, long_name LONG_NAME, short_name SHORT_NAME,";
				sqlcmdtxt += " cl_type CL_TYPE, blin_reln_no BLIN_RELN_NO,";
				sqlcmdtxt += " to_char(BLIN_ENTD_ON,'DD/MM/YYYY') AS BLIN_ENTD_ON,";
				sqlcmdtxt += " proc_branch_cd, branch_cd, sub_broker_cd,";
				sqlcmdtxt += " introducer_cat, introducer_cd, res_phone1,";
				sqlcmdtxt += " res_phone2,  off_phone1,";
				sqlcmdtxt += " off_phone2, fax1, fax2, email1, sl_starting_date,";
				// briefDesc looks up a memo keyed by firm number followed by the client code
				// right-padded with spaces to 10 characters; firm "01" and client "AB12" give
				// "01AB12" plus six spaces. Line feeds and carriage returns are replaced by spaces
				// so the memo reads as one line. If the key matched more than one memo row, Oracle
				// would raise an error, handled by the catch below.
				sqlcmdtxt += " active_cl_yn,REMISIER_CL_YN, FAMILY_CD, (select REPLACE(REPLACE(longmemo,CHR(10), ' '),CHR(13), ' ') from sur_back_office.bo_gen_longmemo where  gen_key='M~I~S' and glmkey = cl.firm_no||rpad(cl_code,10,' ')) as  briefDesc, ";
				sqlcmdtxt += " trim(prod_basic_cd) PROD_BASIC_CD, pan_gir_no, EFFECTIVE_FROM, UCC_CD, ac_exec_yn,";
				sqlcmdtxt += " custodial_cl_yn, clearing_margin_yn, dp_internal_code,";
				sqlcmdtxt += " default_dp, dp_type, dp_id, beneficiary_acct_no,";
				// The two formatted dates differ: BLIN_ENTD_ON uses DD/MM/YYYY, DEFAULT_CONFIG_DT
				// uses DD-MON-YYYY, and sl_starting_date and EFFECTIVE_FROM stay native dates.
				sqlcmdtxt += " CSDL_CLIENT_TYPE, to_char(DEFAULT_CONFIG_DT,'DD-MON-YYYY') AS DEFAULT_CONFIG_DT, DEALER_CD from sur_back_office.bo_client_level_details cl";
				sqlcmdtxt += " where cl.firm_no=:firmno";
				sqlcmdtxt += " and cl_code=:clientcode";
				OracleCommand oracleCommand = new OracleCommand(sqlcmdtxt, loldclasslibrary.gcConn);
				oracleCommand.BindByName = true;
				oracleCommand.Parameters.Add("firmno", OracleDbType.Char).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
				oracleCommand.Parameters.Add("clientcode", OracleDbType.Char).Value = (object)tcClientCode ?? DBNull.Value;
				loldclasslibrary.moDataadapter = new OracleDataAdapter(oracleCommand);
				loldclasslibrary.moDataadapter.Fill(dataTable);
				if (dataTable.Rows.Count == 0)
				{
					if (loldclasslibrary.gcConn.State == ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					loldclasslibrary.gcErrormessage = CommonConstants.INFOCODE7;
					return null;
				}
				loldclasslibrary.gcErrormessage = "Records Fetched Successfully." + dataTable.Rows.Count;
				return dataTable;
			}
			catch (Exception ex)
			{
				// Same handling as the other lookups: the message is recorded, the connection
				// state is left as it was, and null is returned.
				loldclasslibrary.gcErrormessage = ex.Message;
				int num = 0;
				if (Regex.IsMatch(ex.StackTrace, CommonConstants.REGEXPR1) && Regex.Match(ex.StackTrace, CommonConstants.REGEXPR1).Index > 0)
				{
					num = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(CommonConstants.REGEXSTRING, 0) + 6));
				}
				return null;
			}
		}
	}
}
