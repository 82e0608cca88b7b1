using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace FTApiCall
{
    /// <summary>
    /// The front office's requests that DAL's client master export sends, over the connection the
    /// caller gives (loConnection). Each request runs the database procedure of its own name with
    /// the caller's values as parameters, and reads the front office's answer back from the
    /// procedure's tcResponse parameter.
    /// </summary>
    public class FTApiCallCls
    {
        public OracleConnection loConnection;

        /// <summary>
        /// Sends each client row of the table (its columns as parameters of their names) and puts the
        /// answer in the row's Response column. Returns the table.
        /// </summary>
        public DataTable ClientMasterExp(string tcProductcode, string tcUserid, string tcPassword, string tcCommandtype, DataTable toClients, string tcOptiontype, DataTable toBanks)
        {
            if (!toClients.Columns.Contains("Response"))
                toClients.Columns.Add("Response", typeof(string));
            foreach (DataRow loRow in toClients.Rows)
            {
                using (OracleCommand loCommand = Request("ClientMasterExp", tcProductcode, tcUserid, tcPassword, tcCommandtype))
                {
                    loCommand.Parameters.Add(new OracleParameter("tcOptiontype", tcOptiontype ?? (object)DBNull.Value));
                    foreach (DataColumn loColumn in toClients.Columns)
                        if (loColumn.ColumnName != "Response")
                            loCommand.Parameters.Add(new OracleParameter(loColumn.ColumnName, loRow[loColumn]));
                    loRow["Response"] = Send(loCommand);
                }
            }
            return toClients;
        }

        /// <summary>Sends the ad-hoc limit of the group for the segments given; returns the answer.</summary>
        public string LimitRequest(string tcProductcode, string tcUserid, string tcPassword, string tcCommandtype, string tcGroupid, string tcSegmentcode, string tcMobileno, double tnAdhoclimit)
        {
            using (OracleCommand loCommand = Request("LimitRequest", tcProductcode, tcUserid, tcPassword, tcCommandtype))
            {
                loCommand.Parameters.Add(new OracleParameter("tcGroupid", tcGroupid ?? (object)DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("tcSegmentcode", tcSegmentcode ?? (object)DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("tcMobileno", tcMobileno ?? (object)DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("tnAdhoclimit", tnAdhoclimit));
                return Send(loCommand);
            }
        }

        private OracleCommand Request(string tcProcedure, string tcProductcode, string tcUserid, string tcPassword, string tcCommandtype)
        {
            if (loConnection.State != ConnectionState.Open)
                loConnection.Open();
            OracleCommand loCommand = loConnection.CreateCommand();
            loCommand.CommandText = tcProcedure;
            loCommand.CommandType = CommandType.StoredProcedure;
            loCommand.BindByName = true;
            loCommand.Parameters.Add(new OracleParameter("tcProductcode", tcProductcode ?? (object)DBNull.Value));
            loCommand.Parameters.Add(new OracleParameter("tcUserid", tcUserid ?? (object)DBNull.Value));
            loCommand.Parameters.Add(new OracleParameter("tcPassword", tcPassword ?? (object)DBNull.Value));
            loCommand.Parameters.Add(new OracleParameter("tcCommandtype", tcCommandtype ?? (object)DBNull.Value));
            return loCommand;
        }

        private static string Send(OracleCommand loCommand)
        {
            OracleParameter loResponse = loCommand.CreateParameter();
            loResponse.ParameterName = "tcResponse";
            loResponse.OracleDbType = OracleDbType.Varchar2;
            loResponse.Size = 4000;
            loResponse.Direction = ParameterDirection.Output;
            loCommand.Parameters.Add(loResponse);
            loCommand.ExecuteNonQuery();
            return Convert.ToString(loResponse.Value);
        }
    }
}
