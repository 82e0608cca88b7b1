/*
 * Loads district rows from a comma-separated file in the download folder into nnf_district_mast
 * with one array-bound Oracle MERGE inside a transaction, and reads one trimmed setting from the
 * MIS table for a key and the current user's firm. updateDistrictMaster works on the Oracle
 * connection held by gobjLDClassLibrary, which must already be open for BeginTransaction, and
 * always ends by passing that object to DBConnection.Kill. getExchOperation goes through the
 * Enterprise Library gobjDatabase instead and returns error text rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.IO;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        private Database gobjDatabase;
        private Ldcommon.ldclasslibrary gobjLDClassLibrary;
        /// <summary>
        /// Supplies FirmNumber for the MIS lookup.
        /// </summary>
        private Model.modUser gmodUser;

        public string updateDistrictMaster(string tcFilename)
        {
            OracleTransaction transLocal = null;
            OracleCommand transCommand = new OracleCommand();
            transCommand.Connection = this.gobjLDClassLibrary.gcConn;
            string retmsg = string.Empty;
            List<string> name = new List<string>();
            List<string> stateid = new List<string>();
            List<string> distid = new List<string>();
            List<string> distname = new List<string>();
            string line;
            string[] values;
            StreamReader objSR = null;
            try
            {
            objSR = File.OpenText(bllBase.getDownloadPath() + tcFilename);
            // The first line is a header and is discarded; a file with only a header gives zero
            // rows and an ArrayBindCount of 0.
            string lcheaderRow = objSR.ReadLine();
            while (!objSR.EndOfStream)
            {
                   line = objSR.ReadLine();
                    // Columns are positional: city name, state id, district name, district id; a
                    // line with fewer than four fields throws and ends in the catch below.
                    values = line.Split(',');
                    name.Add(values[0]);
                    stateid.Add(values[1]);
                    distname.Add(values[2]);
                    distid.Add(values[3]);
            }
            objSR.Close();
                transLocal = this.gobjLDClassLibrary.gcConn.BeginTransaction();
                transCommand.Transaction = transLocal;
                // Only inserts rows whose d_id is not yet in the table, so existing districts stay
                // unchanged; a file with d_id 5 and 6 where 5 exists inserts only 6.
                transCommand.CommandText = "MERGE INTO nnf_district_mast nd ";
                transCommand.CommandText = transCommand.CommandText + " using (select :cityname as cityname, :state_id as state_id, :d_name as d_name, :d_id as d_id from dual) temp ";
                transCommand.CommandText = transCommand.CommandText + " on temp.d_id=nd.d_id ";
                transCommand.CommandText = transCommand.CommandText + " WHEN NOT MATCHED THEN ";
                transCommand.CommandText = transCommand.CommandText + " INSERT  (nd.cityname, nd.state_id, nd.d_name, nd.d_id) ";
                transCommand.CommandText = transCommand.CommandText +"  VALUES(temp.cityname, temp.state_id, temp.d_name, temp.d_id)";
                transCommand.CommandType = CommandType.Text;
                transCommand.BindByName = true;
                // With ArrayBindCount set, each parameter value is an array and the statement runs
                // once per element in one call; the four lists are filled together, so their
                // lengths match.
                transCommand.ArrayBindCount = Convert.ToInt32(name.Count);
                OracleParameter par1 = new OracleParameter("cityname", OracleDbType.Varchar2);
                OracleParameter par2 = new OracleParameter("state_id", OracleDbType.Varchar2);
                OracleParameter par3 = new OracleParameter("d_name", OracleDbType.Varchar2);
                OracleParameter par4 = new OracleParameter("d_id", OracleDbType.Varchar2);
                par1.Value = name.ToArray();
                par2.Value = stateid.ToArray();
                par3.Value = distname.ToArray();
                par4.Value = distid.ToArray();
                transCommand.Parameters.Clear();
                transCommand.Parameters.Add(par1);
                transCommand.Parameters.Add(par2);
                transCommand.Parameters.Add(par3);
                transCommand.Parameters.Add(par4);
                transCommand.ExecuteNonQuery();
                // Commit happens only after every row has been merged.
                transLocal.Commit();
                retmsg = "1";
            }
            catch (Exception Ex)
            {
                retmsg =Ex.Message;
                // Rethrows with just the message, so callers get "1" on success or an exception,
                // never an error string.
                throw new Exception(retmsg);
            }
            finally
            {
                if (objSR != null)
                    objSR.Close();
                // Runs on success and failure alike, so the connection object is handed to
                // DBConnection.Kill either way.
                DBConnection.Kill(this.gobjLDClassLibrary);
            }
            return retmsg;
            
        }

        public string getExchOperation(string tcExch)
        {
            string value= string.Empty;
            DbCommand command = null;
            try
            {
              // Trimming firm_number lets padded stored values match the firm number.
              string lcSql = "SELECT trim(m_value) from MIS WHERE mis_key= :misKey and trim(firm_number)= :firmNumber ";
              command = gobjDatabase.GetSqlStringCommand(lcSql);
              gobjDatabase.AddInParameter(command, "misKey", DbType.String, tcExch);
              gobjDatabase.AddInParameter(command, "firmNumber", DbType.String, Convert.ToString(gmodUser.FirmNumber));
              // When no row matches, ExecuteScalar gives null and Convert.ToString turns it into
              // an empty string.
              value = Convert.ToString(gobjDatabase.ExecuteScalar(command));
            }
            catch (Exception Ex)
            {
                // Errors are returned as the message text in place of the setting value.
                value = Ex.Message.ToString();
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
            return value ;
        }
         
    }
}
