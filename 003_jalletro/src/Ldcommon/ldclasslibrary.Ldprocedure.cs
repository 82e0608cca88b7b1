using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace Ldcommon
{
	/// <summary>
	/// The report and posting procedures the libraries run for DAL. A library method hands its
	/// work to the database procedure of its own name: each of its values goes in as a parameter of
	/// the method's parameter name, the rows come back through a ref cursor, and the values the
	/// method gives back by out or ref come back as parameters of their names (kept in the set's
	/// ExtendedProperties). The status is left in gcErrormessage: "000:Done", or the failure.
	/// </summary>
	public partial class ldclasslibrary
	{
		public const string gcProcedureDone = "000:Done";

		public DataSet Ld_Procedure(string tcProcedure, string[] taOutputs, params object[] taParameters)
		{
			DataSet loResult = new DataSet();
			try
			{
				gcErrormessage = "";
				OpenConnection();
				using (OracleCommand loCommand = gcConn.CreateCommand())
				{
					loCommand.CommandText = tcProcedure;
					loCommand.CommandType = CommandType.StoredProcedure;
					loCommand.BindByName = true;
					for (int lnParameter = 0; lnParameter + 1 < taParameters.Length; lnParameter += 2)
					{
						string lcName = (string)taParameters[lnParameter];
						object loValue = taParameters[lnParameter + 1];
						OracleParameter loParameter = loCommand.CreateParameter();
						loParameter.ParameterName = lcName;
						loParameter.Value = loValue is bool ? (bool)loValue ? 1 : 0 : (loValue ?? DBNull.Value);
						if (Array.IndexOf(taOutputs, lcName) >= 0)
						{
							loParameter.Direction = ParameterDirection.InputOutput;
							if (loValue == null || loValue is string)
							{
								loParameter.OracleDbType = OracleDbType.Varchar2;
								loParameter.Size = 4000;
							}
						}
						loCommand.Parameters.Add(loParameter);
					}
					OracleParameter loCursor = loCommand.CreateParameter();
					loCursor.ParameterName = "tcResultcursor";
					loCursor.OracleDbType = OracleDbType.RefCursor;
					loCursor.Direction = ParameterDirection.Output;
					loCommand.Parameters.Add(loCursor);

					moDataadapter = new OracleDataAdapter(loCommand);
					moDataadapter.Fill(loResult);
					foreach (string lcOutput in taOutputs)
						loResult.ExtendedProperties[lcOutput] = loCommand.Parameters[lcOutput].Value;
				}
				gcErrormessage = gcProcedureDone;
			}
			catch (Exception ex)
			{
				gcErrormessage = "Error : " + ex.Message;
				WriteToErrorLog(tcProcedure, ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, tcProcedure);
			}
			if (loResult.Tables.Count == 0)
				loResult.Tables.Add(new DataTable());
			return loResult;
		}

		/// <summary>A value the procedure gave back by name; the type's default when it gave none.</summary>
		public static T Ld_Output<T>(DataSet toResult, string tcName)
		{
			object loValue = toResult.ExtendedProperties[tcName];
			if (loValue == null || loValue is DBNull)
				return default(T);
			return (T)Convert.ChangeType(loValue, typeof(T));
		}

		/// <summary>The first value of the procedure's first row, "" when it gave no rows.</summary>
		public static string Ld_Firstvalue(DataSet toResult)
		{
			DataTable loTable = toResult.Tables[0];
			if (loTable.Rows.Count == 0 || loTable.Columns.Count == 0)
				return "";
			return Convert.ToString(loTable.Rows[0][0]);
		}

		/// <summary>The procedure's table at that place (its detail rows), free of the procedure's data set (a copy), empty when it gave none there.</summary>
		public static DataTable Ld_Table(DataSet toResult, int tnTable)
		{
			return toResult.Tables.Count > tnTable ? toResult.Tables[tnTable].Copy() : new DataTable();
		}

		/// <summary>
		/// Runs the procedure on the session's connection, in the transaction when one is given, with
		/// the values as its parameters in their order; gives back "000:Done", or the failure.
		/// </summary>
		public string LD_ExecProcedure(string tcProcedure, System.Collections.ArrayList taValues, int tnValue, OracleCommand toCommand, OracleTransaction toTransaction, ldclasslibrary loLdcommon)
		{
			ldclasslibrary loSession = loLdcommon ?? this;
			try
			{
				loSession.gcErrormessage = "";
				loSession.OpenConnection();
				OracleCommand loCommand = toCommand ?? new OracleCommand();
				loCommand.Connection = loSession.gcConn;
				loCommand.Transaction = toTransaction;
				loCommand.CommandText = tcProcedure;
				loCommand.CommandType = CommandType.StoredProcedure;
				loCommand.Parameters.Clear();
				for (int lnValue = 0; lnValue < taValues.Count; lnValue++)
					loCommand.Parameters.Add(new OracleParameter("p" + (lnValue + 1), taValues[lnValue] ?? DBNull.Value));
				loCommand.ExecuteNonQuery();
				loSession.gcErrormessage = gcProcedureDone;
			}
			catch (Exception ex)
			{
				loSession.gcErrormessage = "Error : " + ex.Message;
			}
			return loSession.gcErrormessage;
		}
	}
}
