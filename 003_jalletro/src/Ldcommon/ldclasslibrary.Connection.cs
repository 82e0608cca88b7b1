using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace Ldcommon
{
	/// <summary>
	/// The session's database side: the connection that every library runs its commands on,
	/// the adapter they fill their tables with, and the few lookups the session answers itself.
	/// </summary>
	public partial class ldclasslibrary
	{
		public OracleConnection gcConn;
		public OracleDataAdapter moDataadapter;

		/// <summary>
		/// Logs the user on: keeps who he is and his financial year, and opens gcConn on the data
		/// source with his user name and password. Returns the status, also left in gcErrormessage:
		/// as everywhere in the libraries, one that starts with "00" means success.
		/// </summary>
		public string Initconnection(string tcDatasource, string tcUserid, string tcPassword, string tcFirmnumber, string tcFinancialyear,
			string tcLogindate, string tcConnstring, short tnDigits, DateTime tdServerdate, string tcDatadictionary, bool tlOleclass,
			string tcLogincomputer, int tnCommandtimeout)
		{
			gcErrormessage = "";
			try
			{
				gcUserid = tcUserid ?? "";
				gcPassword = tcPassword ?? "";
				gcFirmnumber = tcFirmnumber ?? "";
				gcFinancialyear = tcFinancialyear ?? "";
				Match loYear = Regex.Match(gcFinancialyear, @"\d{4}");
				gcYear = loYear.Success ? loYear.Value : "";
				gnFinancialyear = loYear.Success ? int.Parse(loYear.Value) : 0;
				gdSysdate = tdServerdate == DateTime.MinValue ? DateTime.Today : tdServerdate;
				gcMachinename = tcLogincomputer ?? "";

				DbConnectionStringBuilder loBuilder = new DbConnectionStringBuilder();
				loBuilder["Data Source"] = tcDatasource ?? "";
				loBuilder["User ID"] = gcUserid;
				loBuilder["Password"] = gcPassword;
				CloseConnection();
				gcConn = new OracleConnection(loBuilder.ConnectionString);
				gcConn.Open();
				gcErrormessage = "000:Connected";
				return gcErrormessage;
			}
			catch (Exception ex)
			{
				gcErrormessage = "Unable to connect to " + tcDatasource + " : " + ex.Message;
				return gcErrormessage;
			}
		}

		partial void CloseConnection()
		{
			if (gcConn != null)
			{
				if (gcConn.State == ConnectionState.Open)
					gcConn.Close();
				gcConn.Dispose();
				gcConn = null;
			}
		}

		private void OpenConnection()
		{
			if (gcConn.State != ConnectionState.Open)
				gcConn.Open();
		}

		/// <summary>
		/// The rows of a query on gcConn, with a "00" status in gcErrormessage; a failure gives an
		/// empty table, the message in gcErrormessage and a line in the error log.
		/// </summary>
		public DataTable Ld_Datatable(string tcSqlstring)
		{
			DataTable loTable = new DataTable();
			try
			{
				gcErrormessage = "";
				OpenConnection();
				moDataadapter = new OracleDataAdapter(tcSqlstring, gcConn);
				moDataadapter.Fill(loTable);
				gcErrormessage = "000:Done";
			}
			catch (Exception ex)
			{
				gcErrormessage = "Error : " + ex.Message;
				WriteToErrorLog("Ld_Datatable", ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, tcSqlstring);
			}
			return loTable;
		}

		/// <summary>The rows of a query on gcConn, as Ld_Datatable gives them.</summary>
		public DataTable LD_DataTable(string tcSqlstring, bool tlLogerror)
		{
			return Ld_Datatable(tcSqlstring);
		}

		/// <summary>
		/// Records a file that a job imported or wrote: when, what kind, its name, the exchange
		/// and reference it belongs to, the rows it had and the rows taken, its size and time.
		/// Returns "" when recorded, else the message (also left in gcErrormessage).
		/// </summary>
		public string setUserImportFilesstat(DateTime tdExecutiondate, string tcImporttype, string tcFilename, string tcExchangecode,
			string tcReference, int tnStatus, long tnTotalrecords, long tnImportedrecords, long tnFilesize, DateTime tdFiletime,
			int tnSettlement = 0, double tnOption = 0)
		{
			try
			{
				OpenConnection();
				using (OracleCommand loCommand = gcConn.CreateCommand())
				{
					loCommand.CommandType = CommandType.Text;
					loCommand.CommandText = "insert into userimportfilesstat (firmnumber, userid, executiondate, importtype, filename, exchangecode, reference, status, totalrecords, importedrecords, filesize, filetime, settlement, optionno) "
						+ "values (:firmnumber, :userid, :executiondate, :importtype, :filename, :exchangecode, :reference, :status, :totalrecords, :importedrecords, :filesize, :filetime, :settlement, :optionno)";
					loCommand.Parameters.Add(new OracleParameter("firmnumber", gcFirmnumber));
					loCommand.Parameters.Add(new OracleParameter("userid", gcUserid));
					loCommand.Parameters.Add(new OracleParameter("executiondate", tdExecutiondate));
					loCommand.Parameters.Add(new OracleParameter("importtype", tcImporttype));
					loCommand.Parameters.Add(new OracleParameter("filename", tcFilename));
					loCommand.Parameters.Add(new OracleParameter("exchangecode", tcExchangecode));
					loCommand.Parameters.Add(new OracleParameter("reference", tcReference));
					loCommand.Parameters.Add(new OracleParameter("status", tnStatus));
					loCommand.Parameters.Add(new OracleParameter("totalrecords", tnTotalrecords));
					loCommand.Parameters.Add(new OracleParameter("importedrecords", tnImportedrecords));
					loCommand.Parameters.Add(new OracleParameter("filesize", tnFilesize));
					loCommand.Parameters.Add(new OracleParameter("filetime", tdFiletime));
					loCommand.Parameters.Add(new OracleParameter("settlement", tnSettlement));
					loCommand.Parameters.Add(new OracleParameter("optionno", tnOption));
					loCommand.ExecuteNonQuery();
				}
				return "";
			}
			catch (Exception ex)
			{
				gcErrormessage = "Error : " + ex.Message;
				WriteToErrorLog("setUserImportFilesstat", ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, tcFilename);
				return gcErrormessage;
			}
		}

		/// <summary>
		/// 1 when entries of the given kind (tcFieldname: a voucher or module code) may still be
		/// made on tdFinancedate, 0 when that date is locked for them; the message then says so.
		/// tlFinance takes the finance locks, else the exchange/book type locks.
		/// </summary>
		public int checklockstatus(string tcFieldname, string tcExchange, string tcBooktypecode, int tnVallan, string tcDbfalias, DateTime tdFinancedate, bool tlFinance)
		{
			try
			{
				OpenConnection();
				using (OracleCommand loCommand = gcConn.CreateCommand())
				{
					loCommand.CommandType = CommandType.Text;
					loCommand.CommandText = "select count(*) from ldlockstatus where firmnumber = :firmnumber and lockfield = :lockfield and lockdate >= :lockdate"
						+ (tlFinance ? " and finance = 1" : " and nvl(exchangecode, ' ') = nvl(:exchangecode, ' ') and nvl(booktypecode, ' ') = nvl(:booktypecode, ' ')");
					loCommand.Parameters.Add(new OracleParameter("firmnumber", gcFirmnumber));
					loCommand.Parameters.Add(new OracleParameter("lockfield", tcFieldname));
					loCommand.Parameters.Add(new OracleParameter("lockdate", tdFinancedate.Date));
					if (!tlFinance)
					{
						loCommand.Parameters.Add(new OracleParameter("exchangecode", tcExchange));
						loCommand.Parameters.Add(new OracleParameter("booktypecode", tcBooktypecode));
					}
					object loCount = loCommand.ExecuteScalar();
					if (loCount != null && loCount != DBNull.Value && Convert.ToInt32(loCount) > 0)
					{
						gcErrormessage = "Entries of " + tcFieldname + " are locked on " + tdFinancedate.ToString("dd/MM/yyyy");
						return 0;
					}
				}
				return 1;
			}
			catch (Exception ex)
			{
				gcErrormessage = "Error : " + ex.Message;
				return 0;
			}
		}

		/// <summary>The firm's member code at the stock exchange; "" when it has none.</summary>
		public string getStockexchangecode(string tcExchangecode)
		{
			try
			{
				OpenConnection();
				using (OracleCommand loCommand = gcConn.CreateCommand())
				{
					loCommand.CommandType = CommandType.Text;
					loCommand.CommandText = "select membercode from exchangemembercode where firmnumber = :firmnumber and upper(exchangecode) = upper(:exchangecode)";
					loCommand.Parameters.Add(new OracleParameter("firmnumber", gcFirmnumber));
					loCommand.Parameters.Add(new OracleParameter("exchangecode", (tcExchangecode ?? "").Trim()));
					object loCode = loCommand.ExecuteScalar();
					return loCode == null || loCode == DBNull.Value ? "" : Convert.ToString(loCode).Trim();
				}
			}
			catch (Exception ex)
			{
				gcErrormessage = "Error : " + ex.Message;
				return "";
			}
		}
	}
}
