using System;
using System.Data;
using DAL;
using Ldcommon;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace DAL
{
    /// <summary>
    /// Class for Group Menu Role User
    /// </summary>
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        private ldclasslibrary ldlib;

        private Model.modUser CurrUserObj { get; set; } 
        /// <summary>
        /// To get Disclaimer
        /// </summary>
        /// <returns></returns>
        public string getDisclaimer()
        {
            try
            {
                String LoginStamp = string.Empty;
                String qry = QRYClass.FetchData(QRY.GETSYSDISCLAIMER);
                OracleCommand cmd = new OracleCommand(qry, ldlib.gcConn);
                // Fetches the first part of the CLOB together with the row, so a short disclaimer
                // does not need another round trip.
                cmd.InitialLOBFetchSize = 8192;
                OracleDataReader reader = cmd.ExecuteReader();

                reader.Read();
                OracleClob lcDisclaimer = reader.GetOracleClob(0);
                // The whole CLOB is read into a string here, before the connection is closed
                // below.
                string aa = lcDisclaimer.Value;
                this.ldlib.gcConn.Close();
                cmd.Dispose();
                reader.Dispose();
                lcDisclaimer.Dispose();

                LoginStamp = string.Empty;
                return aa;



            }
            catch (Exception ex)
            {
                // Callers get a plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// writes progress file
        /// </summary>
        /// <param name="line"></param>
        public void writeProgresFile(string line)
        {
            string lcOperatingSystem = ldatabase.mcGetServerEnvironment().Trim();//This Function is used to Get the Operating System

            // The file sits in the Progress folder under the application directory, named after
            // the trimmed server environment value.
            String filePath = String.Format(@"{0}\\Progress\\{1}", AppDomain.CurrentDomain.BaseDirectory, "") + lcOperatingSystem.ToString().Trim();

            // Opening in append mode creates the file if it is absent, but the Progress folder
            // must already exist.
            using (StreamWriter sw = new StreamWriter(filePath, true))
            {
                sw.WriteLine(line);
            }
        }
        /// <summary>
        /// To Insert Chat Message
        /// </summary>
        public string InsertChatMessage(string lcMessage)
        {
            string lcResult = "";
            String DataString = CurrUserObj.DataString;
            String lcUsrnme = CurrUserObj.UserName;
            String lcPsswrd = CurrUserObj.Password;
            OracleTransaction lcOracleTransaction = null;
            lcOracleTransaction = ldlib.gcConn.BeginTransaction();

            OracleCommand lcOracleCommand = ldlib.gcConn.CreateCommand();
            lcOracleCommand.CommandType = CommandType.Text;

            lcOracleCommand.Transaction = lcOracleTransaction;
            // Parameters are matched by their :name, not by the order they are added.
            lcOracleCommand.BindByName = true;
            String lcInsertCommand = string.Empty;

            try
            {
                
                // This text must end so that the VALUES clause added below completes the insert.
                lcInsertCommand = QRYClass.FetchData(QRY.REGCHATMONITORSAVE);
                lcInsertCommand = lcInsertCommand + "" + " VALUES"
                                  + " ("
                                  + ":pChatDate"
                                  + ","
                                  + ":pUserName"
                                  + ","
                                  + ":pMessage"
                                  + ")";
                // The date is stored as text in local time, using the DATEFORMATYMD format.
                lcOracleCommand.Parameters.Add("pChatDate", OracleDbType.Varchar2).Value = DateTime.Now.ToString(ldmodular.DATEFORMATYMD);
                lcOracleCommand.Parameters.Add("pUserName", OracleDbType.Varchar2).Value = (object)CurrUserObj.UserName ?? DBNull.Value;
                lcOracleCommand.Parameters.Add("pMessage", OracleDbType.Varchar2).Value = (object)lcMessage ?? DBNull.Value;
                //commit it 
                lcOracleCommand.CommandText = lcInsertCommand;
                lcOracleCommand.ExecuteNonQuery();
                lcOracleTransaction.Commit();
                lcOracleCommand.Dispose();
                lcOracleCommand = null;
                lcOracleTransaction = null;
                lcResult = "Message Saved";

            }
            catch (Exception ex)
            {
                //rollback  
                lcOracleTransaction.Rollback();
                // Errors are returned as the result text instead of being thrown.
                lcResult = ex.Message;
            }
            finally
            {
                // Runs on both success and failure.
                DBConnection.Kill(ldlib);
            }
            return lcResult;
           
        }
    }
}
