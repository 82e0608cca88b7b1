/*
 * Reads holder and reporting details for one client from Oracle tables into DataTables, with one
 * public method for each of three holders and one for additional information. Each method takes
 * the client code and a shared ldclasslibrary object. That object supplies the open connection,
 * the firm number and the financial year, and it receives the data adapter and a status text in
 * gcErrormessage. Every method runs the same path: confirm the connection is open, refuse a 32-bit
 * process on a 64-bit OS, bind named parameters, then fill and return a new DataTable, or return
 * null with the reason in gcErrormessage. The methods don't call each other and can run in any
 * order while the connection stays open.
 */
using System;
using System.Web;
using System.Data;
using Ldcommon;
using System.Security.Cryptography;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Channels;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Net.Security;
using System.Diagnostics;
using System.ServiceModel.Security;

namespace DAL
{
	/// <summary>
	/// The class has no fields, so all input and output pass through the ldclasslibrary object
	/// given to each call.
	/// </summary>
	public class ldkraclass
	{
		public ldkraclass()
		{
		}
		/// <summary>
		/// Returns the rows of entpm_loop_dp_ref_dtl whose Unique_Client_Code equals tcClientCode
		/// and whose Client_Id equals the firm number, with the first holder's PAN and two scalar
		/// subqueries for the business rule and the reporting entity. It returns null when the
		/// connection is not open, in a 32-bit process on a 64-bit OS, or when the query throws.
		/// </summary>
		public DataTable getFirstHolder(string tcClientCode, ldclasslibrary loldclasslibrary)
		{
			string lcSqlStatement;
			DataTable loDatatable = new DataTable();

			// Checked first so that a closed connection gives a readable message instead of an
			// exception from the command.
			if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage = "Connection problem";
				return null;
			}

			// A 32-bit process on a 64-bit OS is refused. This branch also closes the caller's
			// connection, so every later call on the same ldclasslibrary stops at the connection
			// check above until the connection is reopened.
			if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage = "Please run on 64 bit Environment to avoid Ora-12154 error";
				if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			lcSqlStatement = string.Empty;

            loDatatable = new DataTable();

            // Named bind variables carry the client code and firm number, and :financialyear is
            // selected back as a constant column. The Business_rule_id subquery is limited to one
            // row by rownum=1. The reporting_entity_id subquery has no such limit, so more than
            // one distinct Client_Id makes Oracle raise an error, which ends in the catch block.
            lcSqlStatement = " select A.Klient_Id  as  informant_code, nvl(A.Loop_Dp_Id,' ') as depository_participant,A.Cl_Ac_No as account_number, A.Unique_Client_Code unique_client_code,A.Name as client_name, A.Firstholder_Pan_No as pan_of_first_holder,nvl(A.Sbu_Code,'') Scheme," +
" :financialyear FinancialYear,'NON DP' Program_Type,(select loop_dp_rule_id Business_rule_id from entpm_loop_dp_rule_dtl where loop_dp_cl_id=A.Agreement_No and inter_dpr_exchange_id=A.Agreement_Seq_No and client_id=:clientcode and rownum=1) Business_rule_id " +
" ,(select distinct nvl(Client_Id,'') informant_code from enttm_clients_detail where bulkupload_code=:clientcode and bulkupload_firm_id=:firmnumber and kra_flag='3' ) reporting_entity_id,'KRA' reporting_entity_name" +
" from entpm_loop_dp_ref_dtl A" +
" where A.Unique_Client_Code=:clientcode and A.Client_Id=:firmnumber";
        
            try
            {
				OracleCommand loCommand = new OracleCommand(lcSqlStatement, loldclasslibrary.gcConn);
				// Needed because :clientcode and :firmnumber each appear several times in the SQL.
				// With ODP.NET's default positional binding, the three parameters would be matched
				// to placeholders by order rather than by name.
				loCommand.BindByName = true;
				// Only the first four characters of gcFinancialyear are bound. A shorter value
				// makes Substring throw, and the catch turns that into a null result carrying the
				// exception message.
				loCommand.Parameters.Add(new OracleParameter("financialyear", loldclasslibrary.gcFinancialyear.Substring(0, 4)));
				loCommand.Parameters.Add(new OracleParameter("clientcode", tcClientCode));
				loCommand.Parameters.Add(new OracleParameter("firmnumber", Convert.ToString(loldclasslibrary.gcFirmnumber)));
				// The adapter is stored on the shared object, replacing whatever an earlier call
				// left there.
				loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
				Int16 lnReccount = (Int16)loldclasslibrary.moDataadapter.Fill(loDatatable);
				// The status message is set here on success; the catch block sets it to the
				// exception's message before returning null.
				loldclasslibrary.gcErrormessage = "Record count: " + loDatatable.Rows.Count.ToString();
				return loDatatable;
			}
			catch (Exception Ex)
			{
				// On failure the exception text replaces any earlier status in gcErrormessage and
				// the method returns null, so callers must test for null before using the table.
				loldclasslibrary.gcErrormessage = Ex.Message;
				Int32 lnOraErrorCode = 0;
				if (Regex.IsMatch(Ex.StackTrace, "ORA") == true)
				{
					if (Regex.Match(Ex.StackTrace, "ORA").Index > 0)
					{
						lnOraErrorCode = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf("ORA") + 6));
					}
				}
				return null;
			}

		}

		/// <summary>
		/// Same checks, query and binding as getFirstHolder, except that the PAN column comes from
		/// Secondholder_Pan_No as pan_of_second_holder.
		/// </summary>
		public DataTable getSecondHolder(string tcClientCode, ldclasslibrary loldclasslibrary)
		{
			string lcSqlStatement;
			DataTable loDatatable = new DataTable();

			if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage = "Connection problem";
				return null;
			}

			if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage = "Please run on 64 bit Environment to avoid Ora-12154 error";
				if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			lcSqlStatement = string.Empty;

            lcSqlStatement = " select A.Klient_Id as  informant_code, nvl(A.Loop_Dp_Id,' ') as depository_participant,A.Cl_Ac_No as account_number, A.Unique_Client_Code unique_client_code,A.Name as client_name, A.Secondholder_Pan_No as pan_of_second_holder,nvl(A.Sbu_Code,'') Scheme," +
" :financialyear FinancialYear,'NON DP' Program_Type,(select loop_dp_rule_id Business_rule_id from entpm_loop_dp_rule_dtl where loop_dp_cl_id=A.Agreement_No and inter_dpr_exchange_id=A.Agreement_Seq_No and client_id=:clientcode and rownum=1) Business_rule_id " +
" ,(select distinct nvl(Client_Id,'') informant_code from enttm_clients_detail where bulkupload_code=:clientcode and bulkupload_firm_id=:firmnumber and kra_flag='3' ) reporting_entity_id,'KRA' reporting_entity_name" +
" from entpm_loop_dp_ref_dtl A" +
" where A.Unique_Client_Code=:clientcode and A.Client_Id=:firmnumber";

            try
			{
				OracleCommand loCommand = new OracleCommand(lcSqlStatement, loldclasslibrary.gcConn);
				loCommand.BindByName = true;
				// Bound as in getFirstHolder: four characters of the financial year, and by name
				// because the client code and firm number repeat in the SQL.
				loCommand.Parameters.Add(new OracleParameter("financialyear", loldclasslibrary.gcFinancialyear.Substring(0, 4)));
				loCommand.Parameters.Add(new OracleParameter("clientcode", tcClientCode));
				loCommand.Parameters.Add(new OracleParameter("firmnumber", Convert.ToString(loldclasslibrary.gcFirmnumber)));
				loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
				Int16 lnReccount = (Int16)loldclasslibrary.moDataadapter.Fill(loDatatable);
				// The success status carries the row count, which is zero when no row matches the
				// client code and firm number.
				loldclasslibrary.gcErrormessage = "Record count: " + loDatatable.Rows.Count.ToString();
				return loDatatable;
			}
			catch (Exception Ex)
			{
				loldclasslibrary.gcErrormessage = Ex.Message;
				Int32 lnOraErrorCode = 0;
				if (Regex.IsMatch(Ex.StackTrace, "ORA") == true)
				{
					if (Regex.Match(Ex.StackTrace, "ORA").Index > 0)
					{
						lnOraErrorCode = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf("ORA") + 6));
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same as getSecondHolder but reads Thirdholder_Pan_No as pan_of_third_holder; the guards,
		/// null returns and status texts match getFirstHolder.
		/// </summary>
		public DataTable getThirdHolder(string tcClientCode, ldclasslibrary loldclasslibrary)
		{
			string lcSqlStatement;
			DataTable loDatatable = new DataTable();

			if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage = "Connection problem";
				return null;
			}

			if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage = "Please run on 64 bit Environment to avoid Ora-12154 error";
				if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}
			lcSqlStatement = string.Empty;

            lcSqlStatement = " select A.Klient_Id as  informant_code, nvl(A.Loop_Dp_Id,' ') as depository_participant,A.Cl_Ac_No as account_number, A.Unique_Client_Code unique_client_code,A.Name as client_name, A.Thirdholder_Pan_No as pan_of_third_holder,nvl(A.Sbu_Code,'') Scheme," +
" :financialyear FinancialYear,'NON DP' Program_Type,(select loop_dp_rule_id Business_rule_id from entpm_loop_dp_rule_dtl where loop_dp_cl_id=A.Agreement_No and inter_dpr_exchange_id=A.Agreement_Seq_No and client_id=:clientcode and rownum=1) Business_rule_id " +
" ,(select distinct nvl(Client_Id,'') informant_code from enttm_clients_detail where bulkupload_code=:clientcode and bulkupload_firm_id=:firmnumber and kra_flag='3' ) reporting_entity_id,'KRA' reporting_entity_name" +
" from entpm_loop_dp_ref_dtl A" +
" where A.Unique_Client_Code=:clientcode and A.Client_Id=:firmnumber";

            try
			{
				OracleCommand loCommand = new OracleCommand(lcSqlStatement, loldclasslibrary.gcConn);
				loCommand.BindByName = true;
				loCommand.Parameters.Add(new OracleParameter("financialyear", loldclasslibrary.gcFinancialyear.Substring(0, 4)));
				loCommand.Parameters.Add(new OracleParameter("clientcode", tcClientCode));
				loCommand.Parameters.Add(new OracleParameter("firmnumber", Convert.ToString(loldclasslibrary.gcFirmnumber)));
				loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
				Int16 lnReccount = (Int16)loldclasslibrary.moDataadapter.Fill(loDatatable);
				loldclasslibrary.gcErrormessage = "Record count: " + loDatatable.Rows.Count.ToString();
				return loDatatable;
			}
			catch (Exception Ex)
			{
				loldclasslibrary.gcErrormessage = Ex.Message;
				Int32 lnOraErrorCode = 0;
				if (Regex.IsMatch(Ex.StackTrace, "ORA") == true)
				{
					if (Regex.Match(Ex.StackTrace, "ORA").Index > 0)
					{
						lnOraErrorCode = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf("ORA") + 6));
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the inv_id rows of enttm_clients_detail for the client code and firm with
		/// kra_flag '3'. Each row is tagged with the client code, financial year, reporting entity
		/// and 'NON DP' program type, and the same guards and null returns apply as in the holder
		/// methods.
		/// </summary>
		public DataTable getAdditionalInformation(string tcClientCode, ldclasslibrary loldclasslibrary)
		{
			string lcSqlStatement;
			DataTable loDatatable = new DataTable();

			if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
			{
				loldclasslibrary.gcErrormessage = "Connection problem";
				return null;
			}

			if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
			{
				loldclasslibrary.gcErrormessage = "Please run on 64 bit Environment to avoid Ora-12154 error";
				if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				return null;
			}

			lcSqlStatement = string.Empty;
			// Built by appending to an empty string; the client code and financial year are echoed
			// back as constant columns.
			lcSqlStatement = lcSqlStatement + " select :clientcode Unique_Client_Code,inv_id,:financialyear FinancialYear ";
            // The reporting_entity_id subquery repeats the outer query's filter, so it yields the
            // same Client_Id on every row. Several distinct Client_Id values in that set would
            // make Oracle reject the scalar subquery.
            lcSqlStatement = lcSqlStatement + @"
            ,(select distinct nvl(Client_Id,'') informant_code from enttm_clients_detail where bulkupload_code=:clientcode and bulkupload_firm_id=:firmnumber and kra_flag='3' ) reporting_entity_id,'KRA' reporting_entity_name,'NON DP' Program_Type 
            from enttm_clients_detail where bulkupload_code=:clientcode and bulkupload_firm_id=:firmnumber and kra_flag='3' ";

			try
			{
				OracleCommand loCommand = new OracleCommand(lcSqlStatement, loldclasslibrary.gcConn);
				// Named binding is needed here too, because :clientcode and :firmnumber each
				// appear twice.
				loCommand.BindByName = true;
				loCommand.Parameters.Add(new OracleParameter("clientcode", tcClientCode));
				// Unlike the holder methods, the whole gcFinancialyear value is bound here rather
				// than its first four characters, so this FinancialYear column can differ in form
				// from the one in the holder tables.
				loCommand.Parameters.Add(new OracleParameter("financialyear", loldclasslibrary.gcFinancialyear));
				loCommand.Parameters.Add(new OracleParameter("firmnumber", Convert.ToString(loldclasslibrary.gcFirmnumber)));
				loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
				Int16 lnReccount = (Int16)loldclasslibrary.moDataadapter.Fill(loDatatable);
				loldclasslibrary.gcErrormessage = "Record count: " + loDatatable.Rows.Count.ToString();
				return loDatatable;
			}
			catch (Exception Ex)
			{
				loldclasslibrary.gcErrormessage = Ex.Message;
				Int32 lnOraErrorCode = 0;
				if (Regex.IsMatch(Ex.StackTrace, "ORA") == true)
				{
					if (Regex.Match(Ex.StackTrace, "ORA").Index > 0)
					{
						lnOraErrorCode = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf("ORA") + 6));
					}
				}
				return null;
			}
		}

	}
}
