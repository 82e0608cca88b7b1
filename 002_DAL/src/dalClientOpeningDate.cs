/*
 * Reads and writes client-related data for the current user's firm: client opening dates, probable
 * span margin, NAV rates and RM client messages. The constructor creates a
 * Ldcommon.ldclasslibrary, initialises its connection and obtains a Database from DBHelper. The
 * read methods log an option-history entry and run the query through a library routine or
 * dalLDClassLibrary. They turn error text from gcErrormessage into an exception and pass the
 * connection object to DBConnection.Kill in finally. InsertNavDetails opens its own Oracle
 * connection, array-binds the whole list in one transaction and returns a status string instead of
 * throwing; UpdateRecord runs one parameterised update on lcLdclass.gcConn.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.ServiceModel;
using System.Collections.Generic;

namespace DAL
{
    public partial class dalClientOpeningDate
    {
        private Model.modUser _CurrUserObj;
        private Ldcommon.ldclasslibrary lcLdclass = null;
        /// <summary>
        /// Result slot shared by the read methods; each replaces it with the table it is about to
        /// return.
        /// </summary>
        private DataTable ld_dt_tmp = new DataTable();
        private String lcErrorMessage = string.Empty;
        Database db;

        #region Constructor

        /// <summary>
        /// This method is used to call get database and inittconnection method.
        /// </summary>
        /// <param name="vCurrUserObj">Object that stores details associated to the User in the current session.</param>
        public dalClientOpeningDate(Model.modUser vCurrUserObj)
        {
            lcLdclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            var str = DBConnection.Initconnection(CurrUserObj, lcLdclass);
        }

        #endregion

        #region Get Set

        /// <summary>
        /// get and set the current user object.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion

        #region Get Client Opening DATE

        /// <summary>
        /// This method fetches the Client Opening Date and returns the same.
        /// </summary>
        /// <param name="tdStartDate">Represents the Start Date.</param>
        /// <param name="tdEndDate">Represents the End date which is formatted in dd/MM/yyyy.</param>
        /// <param name="tcStatus">Represents the  Client Status.</param>
        /// <returns> DataTable that stores the individual details associated with Client Opening Date .</returns>
        public DataTable GetClientOpeningDate(DateTime tdStartDate, DateTime tdEndDate, string tcStatus)
        {
            try
            {
                string lcOptionHistoryParams = "Start Date:" + tdStartDate.ToString("dd/MM/yyyy") + " End Date:" + tdEndDate.ToString("dd/MM/yyyy") + " ";
                string lcOptionType = "Client Detail";
                int optnnumber = 996;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcOptionType, lcOptionHistoryParams, optnnumber, "F");

                var clientopeningDate = new genericfunctions.genfunction();
                ld_dt_tmp = clientopeningDate.Clientopening(tdStartDate, tdEndDate, tcStatus, lcLdclass);
                lcErrorMessage = lcLdclass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
                // Returning inside try still runs the finally, so the connection object reaches
                // Kill after the table is produced.
                return ld_dt_tmp;
            }

            finally
            {
                DBConnection.Kill(lcLdclass);

            }
        }
        #endregion

        #region Get Probablespan Details

        /// <summary>
        /// This method gets Probable Span Details associated with the Client.
        /// </summary>
        /// <param name="tdStartDate">Represent the Start Date.</param>
        /// <param name="tdEndDate">Represent the end date.</param>
        /// <returns></returns>
        public DataTable GetProbablespanDetails(DateTime tdStartDate, DateTime tdEndDate)
        {
            try
            {
                string lcOptionHistoryParams = "Start Date:" + tdStartDate.ToString("dd/MM/yyyy") + " End Date:" + tdEndDate.ToString("dd/MM/yyyy") + " ";
                string lcOptionType = "Client Detail";
                int optnnumber = 564;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcOptionType, lcOptionHistoryParams, optnnumber, "F");

                var clientopeningDate = new spanmargin.exchangemargin();
                ld_dt_tmp = clientopeningDate.ProbableSpanmargin(tdStartDate, tdEndDate, 1, lcLdclass);
                lcErrorMessage = lcLdclass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage) == true)
                {
                    throw new Exception(lcErrorMessage);
                }
   
                // An empty result is treated as a failure: the caller gets a "No data is found"
                // exception instead of an empty table, and the Kill in finally still runs.
                if (ld_dt_tmp.Rows.Count == 0)
                    throw new Exception("No data is found"); 
            }
                
            finally
            {
                DBConnection.Kill(lcLdclass);
            }

            return ld_dt_tmp;
        }

        #endregion

        #region Get Nav Details
        /// <summary>
        /// This method gets Nav Details associated with the client
        /// </summary>
        /// <param name="tdStartDate">Start Date of the period for which Nav Details has to be retreived.</param>
        /// <param name="tdEndDate">End Date of the period for which Nav Details has to be retreived.</param>
        /// <returns>A DataTable containing the Clients Nav Details.</returns>
        public DataTable GetNavDetails(DateTime tdStartDate, DateTime tdEndDate)
        {
            DataTable dtNavDetails = null;
            string lcQuery = string.Empty;

            try
            {

                // Logged before the query is built, so the history entry is written even if the
                // query later fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Setup/NAV Rate", "Start Date:" + tdStartDate.ToString("dd/MM/yyyy") + " End Date:" + tdEndDate.ToString("dd/MM/yyyy") + " ", 2637, "F");


                // The schema name is ALDERIA followed by the first four characters of
                // FinancialYear. FinancialYear must hold at least four characters, or Substring
                // throws.
                lcQuery = "SELECT * ";
                lcQuery += "FROM ALDERIA";
                lcQuery = lcQuery + CurrUserObj.FinancialYear.Substring(0, 4) + ".CLIENTNAV ";
                lcQuery = lcQuery + "WHERE FIRM_NO='" + CurrUserObj.FirmNumber + "'";
                // The firm number and dates go into the SQL text as literals; TO_DATE without a
                // time gives midnight, so 01/04/2024 to 30/04/2024 keeps expiry dates from 1 April
                // 00:00 through 30 April 00:00 inclusive.
                lcQuery = lcQuery + " AND DEXPIRYDATE >= TO_DATE('" + tdStartDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
                lcQuery = lcQuery + " AND DEXPIRYDATE <= TO_DATE('" + tdEndDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
                // The query runs through a new dalLDClassLibrary, while the error check below
                // reads gcErrormessage from this class's lcLdclass.
                dtNavDetails = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                lcErrorMessage = lcLdclass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    // Errors surface here as a WCF FaultException, unlike the plain Exception used
                    // by the other read methods.
                    throw new FaultException(lcErrorMessage);
                }

                // No rows yields null, not an empty table and not an exception, so callers see
                // null for no data.
                if (dtNavDetails != null && dtNavDetails.Rows.Count > 0)
                    return dtNavDetails;

                return null;
            }
            finally
            {
                DBConnection.Kill(lcLdclass);
            }
        }


        /// <summary>
        /// This Method is used to Insert or update records into Clientnav table
        /// </summary>
        /// <param name="lstNav">Nav Details.</param>
        /// <returns>A string value to check whether the operation was successfull.</returns>

        public string InsertNavDetails(List<Model.NAVRateUpdateSC> lstNav)
        {
            string lcErrorMessage = string.Empty;
            string lcQuery = string.Empty;
            string lcConn = string.Empty;

            // Uses its own OracleConnection built from DBHelper.GetMyconn rather than lcLdclass,
            // and opens it before try, so a failure to open escapes as an exception instead of
            // coming back as text.
            lcConn = DBHelper.GetMyconn(CurrUserObj);

            OracleConnection myconn = new OracleConnection(lcConn);
            OracleTransaction myTran = null;
            myconn.Open();
            OracleCommand objCmd = new OracleCommand();
            objCmd.Connection = myconn;
            try
            {
                // Parallel column lists: index i of each list holds the value from lstNav[i],
                // which array binding needs so every row's values line up.
                List<string> cExchCode = new List<string>();
                List<string> cSymbol = new List<string>();
                List<string> cAction = new List<string>();
                List<DateTime> dNavDate = new List<DateTime>();
                List<double> nNavValue = new List<double>();
                List<string> cSeries = new List<string>();
                List<string> cISINCode = new List<string>();
                string lcAction = string.Empty;

                // The first item's CUSERACTION decides the action for the whole batch; an empty
                // list throws here and the catch returns that out-of-range message as the result.
                if (lstNav[0].CUSERACTION == "New")
                    lcAction = "Insert";
                else
                    lcAction = "Update";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Setup/NAV Rate", "Nav Rate " + lcAction, 2637, "F");

                myTran = myconn.BeginTransaction();
                objCmd.Transaction = myTran;
                foreach (var item in lstNav)
                {
                    cExchCode.Add(item.CEXCHCODE);
                    cSymbol.Add(item.CSTKCODE);
                    // The bind named cAction carries CSYMBOL values and cSymbol carries CSTKCODE,
                    // matching the column order in the INSERT and the SET clause below.
                    cAction.Add(item.CSYMBOL);
                    dNavDate.Add(item.DNAVDATE);
                    cSeries.Add(item.CSERIES);
                    nNavValue.Add(item.NNAVVALUE);
                    cISINCode.Add(item.CISINCODE);

                }

                // "New" inserts and "Edit" updates; an edit matches rows by firm, ISIN and
                // exchange code, so those fields are never changed by it.
                if (lstNav[0].CUSERACTION == "New")
                {
                    objCmd.CommandText = "INSERT INTO ALDERIA.CLIENTNAV ";
                    objCmd.CommandText += "(CEXCHCODE, CSTKCODE, CSYMBOL, CSERIES, DNAVDATE, NNAVVALUE, CISINCODE, FIRM_NO) ";
                    objCmd.CommandText += "VALUES(";
                    objCmd.CommandText = objCmd.CommandText + ":cExchCode, :cSymbol,:cAction,:cSeries,:dNavDate,:nNavValue,:cISINCode, '" + CurrUserObj.FirmNumber + "')";
                }

                else if (lstNav[0].CUSERACTION == "Edit")
                {
                    objCmd.CommandText = "UPDATE ALDERIA.CLIENTNAV";
                    objCmd.CommandText += " SET cstkcode=:cSymbol ,csymbol=:cAction ,cseries=:cSeries,dnavdate=:dNavDate,nnavvalue=:nNavValue ";
                    objCmd.CommandText = objCmd.CommandText + " WHERE FIRM_NO=" + CurrUserObj.FirmNumber + " and CISINCODE=:cISINCode and cexchcode=:cExchCode";
                }
                objCmd.CommandType = CommandType.Text;
                // BindByName matches parameters by name instead of by the order they are added;
                // ArrayBindCount set to the list length makes one ExecuteNonQuery run the
                // statement once per element, e.g. three NAV rows give three inserts in one round
                // trip.
                objCmd.BindByName = true;
                objCmd.ArrayBindCount = Convert.ToInt32(cISINCode.Count);

                OracleParameter banNo = new OracleParameter("cISINCode", OracleDbType.Char);
                OracleParameter banNam = new OracleParameter("cexchcode", OracleDbType.Char);
                OracleParameter banNam1 = new OracleParameter("cSymbol", OracleDbType.Char);
                OracleParameter banNam2 = new OracleParameter("cSeries", OracleDbType.Char);
                OracleParameter banNam3 = new OracleParameter("dNavDate", OracleDbType.Date);
                OracleParameter banBra = new OracleParameter("cAction", OracleDbType.Char);
                OracleParameter banDat = new OracleParameter("nNavValue", OracleDbType.NChar);

                banNo.Value = cISINCode.ToArray();
                banNam.Value = cExchCode.ToArray();
                banNam1.Value = cSymbol.ToArray();
                banNam2.Value = cSeries.ToArray();
                banNam3.Value = dNavDate.ToArray();
                banBra.Value = cAction.ToArray();
                banDat.Value = nNavValue.ToArray();

                objCmd.Parameters.Clear();
                OracleParameter bindbankNo = objCmd.Parameters.Add(banNo);
                OracleParameter bindbankNam = objCmd.Parameters.Add(banNam);
                OracleParameter bindbankNam1 = objCmd.Parameters.Add(banNam1);
                OracleParameter bindbankNam2 = objCmd.Parameters.Add(banNam2);
                OracleParameter bindbankNam3 = objCmd.Parameters.Add(banNam3);
                OracleParameter bindbankBra = objCmd.Parameters.Add(banBra);
                OracleParameter bindbankDat = objCmd.Parameters.Add(banDat);

                // rowcnt is the total affected across all array elements.
                int rowcnt = objCmd.ExecuteNonQuery();

                // Commit is reached only when the whole array executes; on any exception the catch
                // returns ex.Message instead of throwing and no commit happens.
                myTran.Commit();
                // Success is reported as the ErrorHelper.SCC value, so callers compare the
                // returned string with it.
                lcErrorMessage = ErrorHelper.SCC;
            }
            catch (Exception ex)
            {
                lcErrorMessage = ex.Message.ToString();
                myconn.Close();
            }
            finally
            {
                myconn.Close();
            }

            return lcErrorMessage;
        }
        #endregion

        #region RM Clientmessage

        /// <summary>
        /// This method gets RM Client details.
        /// </summary>
        /// <param name="tcStatus">status</param>
        /// <returns>Returns Client details.</returns>
        public DataTable GetRMClientDetails(string tcStatus)
        {
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ClientMessages", "RM Client", 2773, "F");

                var objRMClient = new genericfunctions.genfunction();
                ld_dt_tmp = objRMClient.Rmmessagerequest(tcStatus, lcLdclass);
                lcErrorMessage = lcLdclass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage) == true)
                {
                    throw new Exception(lcErrorMessage);
                }
                
                // A null and an empty result both become the "No data is found" exception.
                if ((ld_dt_tmp == null || ld_dt_tmp.Rows.Count == 0))
                    throw new Exception("No data is found");
                
            }

            finally
            {
                DBConnection.Kill(lcLdclass);
            }
            return ld_dt_tmp;
        }


        /// <summary>
        /// This method Updates the Client Messages.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public Model.RMClientResponse UpdateRecord(Model.RMClientResponse item)
        {
            DbCommand cmd = null;

            string lcErrorMessage = string.Empty;

            try
            {
                // The option-history entry is written before the command is built, so it exists
                // even when the update fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ClientMessages", "RM Client Update", 2773, "F");
                OracleCommand objCmd = null;
                OracleConnection myconn = new OracleConnection();
                string lcQuery = "";
                lcQuery += "UPDATE ALDERIA.CLIENTMESSAGEERSPONSE";
                lcQuery += " SET CRETURNMESSAGE=:CRETURNMESSAGE, PRETURNIMAGE=:PRETURNIMAGE";
                lcQuery += " WHERE FIRM_NO=:FIRM_NO";
                lcQuery += " AND NTOKENNUMBER=:NTOKENNUMBER";

                // Runs on the connection carried by lcLdclass; unlike the read methods, this one
                // does not pass lcLdclass to DBConnection.Kill.
                objCmd = new OracleCommand(lcQuery, lcLdclass.gcConn);

                // CRETURNMESSAGE is bound as VARCHAR2 and PRETURNIMAGE as a BLOB; the same
                // variable is reused for the second parameter after the first is added.
                OracleParameter lcCRETURNMESSAGE1 = null;
                lcCRETURNMESSAGE1 = new OracleParameter();
                lcCRETURNMESSAGE1.OracleDbType = OracleDbType.Varchar2;
                lcCRETURNMESSAGE1.ParameterName = "CRETURNMESSAGE";
                lcCRETURNMESSAGE1.Value = item.CRETURNMESSAGE;
                OracleParameter bindlcCRETURNMESSAGE1 = objCmd.Parameters.Add(lcCRETURNMESSAGE1);

                lcCRETURNMESSAGE1 = new OracleParameter();
                lcCRETURNMESSAGE1.OracleDbType = OracleDbType.Blob;
                lcCRETURNMESSAGE1.ParameterName = "PRETURNIMAGE";
                lcCRETURNMESSAGE1.Value = item.PRETURNIMAGE;
                OracleParameter bindlcCRETURNMESSAGE2 = objCmd.Parameters.Add(lcCRETURNMESSAGE1);

                objCmd.Parameters.Add(new OracleParameter("FIRM_NO", CurrUserObj.FirmNumber));
                // NTOKENNUMBER is sent as a string and FIRM_NO with the provider's inferred type;
                // every row matching both is updated.
                objCmd.Parameters.Add(new OracleParameter("NTOKENNUMBER", Convert.ToString(item.NTOKENNUMBER)));

                // The affected-row count is not checked, so a token with no matching row still
                // returns normally.
                int i = objCmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // Failures are rethrown as a plain Exception carrying only the message, so callers
                // see neither the original exception type nor its stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            // Returns the same object it received; nothing in it is refreshed from the database.
            return item;


        }
        #endregion
    }
}
