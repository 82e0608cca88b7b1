/*
 * Opens and closes the Oracle connections held on the shared library object, and builds Enterprise
 * Library Database objects for data access. Initconnection passes the user's data source,
 * credentials, firm and financial year to the library's own Initconnection. Before that call it
 * sets security and audit flags for listed firm numbers. Afterwards it turns any reported error
 * into a FaultException and logs the failure. The two other Init methods open a connection
 * directly onto gcConn, and Kill closes and disposes whatever gcConn holds. The three GetDatabase
 * overloads all use the Oracle managed provider from GetDbProvider.
 */
using System;
using System.Data;
using System.Web;
using System.ServiceModel;
using System.Data.Common;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;


using Model;
using Ldcommon;

namespace DAL
{
	public sealed class DBConnection
	{
		public DBConnection()
		{
		}
		/// <summary>
		/// Closes gcConn if it is open and then disposes it; in any other state it only disposes
		/// it. A null gcConn is left alone, and any exception is caught here, so Kill does not pass
		/// errors on to its caller.
		/// </summary>
		public static void Kill(Ldcommon.ldclasslibrary LDClassLib)
		{
			try
			{
				if (LDClassLib.gcConn != null)
				{
					if (LDClassLib.gcConn.State == System.Data.ConnectionState.Open)
					{
                        LDClassLib.gcConn.Close();
                        LDClassLib.gcConn.Dispose();
					}
                    else if (LDClassLib.gcConn != null)
                    { LDClassLib.gcConn.Dispose(); }
				}
			}
			catch (Exception ex)
			{
			}
		}
		public static string Initconnection(modUser moduser, Ldcommon.ldclasslibrary LDClassLib, string Optionname = "")
		{
			string vmessage = string.Empty;
			try
			{
				string gcConnstring = "";
				string clogindate = "";

				// These locals go to the library's Initconnection with their starting values and
				// are not read again in this method.
				short inoofDigits = 0;
				string cconnName = string.Empty;
				var gloleClass = moduser.OleClass;
				// Only OLE-class users get a connection name, built from the branch id: branch
				// "07" gives "OLECONN_07". Other users pass an empty name.
				if (gloleClass)
				{
					cconnName = Convert.ToString("OLECONN_" + moduser.BranchID);
				}
				string cloginComputer = "";
				// The login computer is used only when it contains "##", and only the part before
				// the first separator is kept: "PC1##abc" gives "PC1". Without the separator an
				// empty string is passed.
				if (!string.IsNullOrWhiteSpace(moduser.cLoginComputer))
				{
					if (moduser.cLoginComputer.Contains("##"))
					{
						cloginComputer = moduser.cLoginComputer.Split(new string[] { "##" }, StringSplitOptions.None)[0];
					}
				}
				string vFirmNumber = moduser.FirmNumber;
				string vFinance = moduser.FinancialYear;
				// This restriction is switched on only for this firm number in these two financial
				// years; this method only ever sets it to true.
				if (vFirmNumber == "1000224" && (vFinance == "DC2020-21" || vFinance == "DC2021-22"))
				{
					LDClassLib.glRestrictAuditlogofLDBO = true;
				}

				DateTime dServerDateAndTime = System.DateTime.Today;
				int inofdaysinserver = 0;

				// Each listed firm number turns on glEnablesecurity. For any other firm the flag
				// keeps whatever value the library object already had.
				switch (moduser.FirmNumber)
				{
					case "1000131":
					case "1000132":
					case "1000133":
					case "1000134":
					case "1000135":
					case "1000136":
					case "1000137":
					case "1000138":
					case "1000139":
					case "1000140":
					case "1000141":
					case "1000142":
					case "1000143":
					case "1000144":
					case "1000145":
					case "1000146":
					case "1000147":
					case "1000148":
					case "1000149":
					case "1000150":
					case "1000151":
					case "1000152":
					case "1000153":
					case "1000154":
					case "1000155":
					case "1000156":
					case "1000157":
					case "1000158":
					case "1000159":
					case "1000160":
					case "1000161":
					case "1000162":
					case "1000163":
					case "1000164":
					case "1000165":
					case "1000166":
					case "1000167":
					case "1000233":
					case "1000234":
					case "1000236":
					case "1000237":
					case "1000240":
					case "1000241":
					case "1000244":
					case "1000245":
					case "1000272":
						LDClassLib.glEnablesecurity = true;
						break;
				}
				// Its return value is handed back to the caller, but success is judged by
				// gcErrormessage, which is checked below.
				vmessage = LDClassLib.Initconnection(moduser.DataString, moduser.UserName, moduser.Password, moduser.FirmNumber, moduser.FinancialYear, clogindate, gcConnstring, inoofDigits, dServerDateAndTime, cconnName, gloleClass, cloginComputer, inofdaysinserver);
				// The libraries tell a branch user's session from the head office's by its branch id.
				LDClassLib.gcBranchid = moduser.BranchID ?? "";

				if (ErrorHelper.HasError(LDClassLib.gcErrormessage))
				{
					throw new FaultException(LDClassLib.gcErrormessage);
				}

				return vmessage;
			}
			catch (Exception ex)
			{
                // The log entry records the option name and time with the password replaced by
                // "****". The exception message is then appended to the download-path file, and
                // the error is rethrown as a FaultException carrying only that message.
                bllBase.FileWrite("DBConnection_1", string.Format("moduser.DataString-->{0},moduser.UserName-->{1},moduser.Password-->{2},moduser.FirmNumber-->{3},moduser.FinancialYear-->{4},Optionname-->{5}, time-->{6}", moduser.DataString, moduser.UserName, "****", moduser.FirmNumber, moduser.FinancialYear, Optionname, DateTime.Now.ToShortTimeString()));
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + bllBase.getFileName(), string.Format("vmessage-->{0} ex.Message-->{1}", vmessage, ex.Message.Trim()));
				throw new FaultException(ex.Message);
			}
		}
		/// <summary>
		/// Clears gcErrormessage, then opens gcConn from the SingleSignConnectionString setting, so
		/// the value returned is that cleared message. Any failure becomes a FaultException.
		/// </summary>
		public static string InitconnectionABMSingleSign(Ldcommon.ldclasslibrary LDClassLib)
		{
			try
			{
				LDClassLib.gcErrormessage = "";
				string dataString = bllBase.WebConfigVal(null, "SingleSignConnectionString");
				LDClassLib.gcConn = new Oracle.ManagedDataAccess.Client.OracleConnection(dataString);
				LDClassLib.gcConn.Open();
				return LDClassLib.gcErrormessage;
			}
			catch (Exception ex)
			{
				throw new FaultException(ex.Message);
			}

		}
		/// <summary>
		/// Opens gcConn on the fixed LDABMCCM data source and returns an empty string; failures
		/// become a FaultException.
		/// </summary>
		public static string InitconnectionLDCCM(modUser moduser, Ldcommon.ldclasslibrary LDClassLib)
		{
			try
			{
				string gcConnstring = string.Empty;
				DateTime startDate = DateTime.Today;
				string DataStr = null;
				DataStr = "Data Source=LDABMCCM";
				LDClassLib.gcConn = new Oracle.ManagedDataAccess.Client.OracleConnection(DataStr);
				LDClassLib.gcConn.Open();
				return gcConnstring;
			}
			catch (Exception ex)
			{
				throw new FaultException(ex.Message);
			}


		}
		public static DbProviderFactory GetDbProvider()
		{
			return Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance;
		}
		/// <summary>
		/// AppendKeyValuePair escapes values that contain separators or quotes. Unicode and pool
		/// settings are appended afterwards: connections live 1200 seconds, and the pool starts at
		/// 10 and grows by 5.
		/// </summary>
		public static Database GetDatabase(modUser vUserSC)
		{
			string _ConnectionString = string.Empty;
			try
			{
				StringBuilder connBuilder = new StringBuilder();
				DbConnectionStringBuilder.AppendKeyValuePair(connBuilder, "Data Source", vUserSC.DataString);
				DbConnectionStringBuilder.AppendKeyValuePair(connBuilder, "User ID", vUserSC.UserName);
				DbConnectionStringBuilder.AppendKeyValuePair(connBuilder, "Password", vUserSC.Password);
				connBuilder.Append(";Unicode=True");
				_ConnectionString = connBuilder.ToString();
				_ConnectionString += ";Connection Lifetime=1200; Min Pool Size=10; Incr Pool Size=5; Decr Pool Size=0";

				return new
					Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase(_ConnectionString, GetDbProvider());
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}

		public static string getConnectionString()
		{
			return bllBase.WebConfigVal(null, "DBConnectionString");
		}

		/// <summary>
		/// ConnType is trimmed and its trailing '=' dropped to form the key, so the default "Data
		/// Source=" becomes "Data Source"; a null ConnType counts as empty. Unlike the modUser
		/// overload, any failure returns null instead of throwing.
		/// </summary>
		public static Database GetDatabase(string UserName, string Password, string DataString, string ConnType = "Data Source=")
		{

			try
			{

				string _ConnectionString;
				StringBuilder connBuilder = new StringBuilder();
				DbConnectionStringBuilder.AppendKeyValuePair(connBuilder, (ConnType ?? string.Empty).Trim().TrimEnd('=').Trim(), DataString);
				DbConnectionStringBuilder.AppendKeyValuePair(connBuilder, "User ID", UserName);
				DbConnectionStringBuilder.AppendKeyValuePair(connBuilder, "Password", Password);
				connBuilder.Append(";Pooling='true'; Min Pool Size= '80'; Incr Pool Size='60'; Connection Lifetime='1200';");
				_ConnectionString = connBuilder.ToString();

				return new Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase(_ConnectionString, GetDbProvider());
			}
			catch
			{
				return null;
			}

		}

		/// <summary>
		/// Wraps an already built connection string; a failure returns null, so callers must check
		/// the result.
		/// </summary>
		public static Database GetDatabase(string _ConnectionString)
		{

			try
			{
				return new Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase(_ConnectionString, GetDbProvider());
			}
			catch
			{
				return null;
			}

		}
	}
}
