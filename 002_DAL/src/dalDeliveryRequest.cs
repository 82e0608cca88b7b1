/*
 * Reads the stock available for a client's delivery request, saves a batch of delivery request
 * lines, and lists a client's depository codes. Each method uses the user settings captured at
 * construction and writes audit entries through dalLDClassLibrary.OptionHistory where shown. The
 * constructor sets up connection state in _ld, and every method passes _ld to DBConnection.Kill in
 * its finally block. Saving opens its own connection from DBHelper.GetDatabase and runs all lines
 * in one transaction, committing only when the stored procedure reports success for every line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ldcommon;
using Model;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalDeliveryRequest
    {

        private Database _db;
        private modUser _currentUser;
        /// <summary>
        /// Connection and error state for the external stock routine; its error text is read after
        /// each call.
        /// </summary>
        private Ldcommon.ldclasslibrary _ld = null;

        public dalDeliveryRequest(modUser currUser)
        {
            _CurrentUser = currUser;
            _ld = new Ldcommon.ldclasslibrary();
            string _conn = DBConnection.Initconnection(_CurrentUser, _ld, "");

        }

        private modUser _CurrentUser
        {
            get { return _currentUser; }
            set { _currentUser = value; }
        }

        /// <summary>
        /// The external routine signals failure through _ld.gcErrormessage, and the history entry
        /// is written only when that message reports no error. Any exception is rethrown as a new
        /// one carrying only the original message.
        /// </summary>
        public DataSet getDeliveryRequest(string ClientCode,DateTime transactiondate,string PanNumber, int tnEntirerefno, string tcReferencenumber)
        {            
            DataSet dsStock = null;                        
            try
            {
                beneficiarytoclient.bentoclient _cs = new beneficiarytoclient.bentoclient();
                dsStock = _cs.Stockrelease(transactiondate, ClientCode, _ld,1,tnEntirerefno,tcReferencenumber);
                if (ErrorHelper.HasError(_ld.gcErrormessage))
                    throw new Exception(_ld.gcErrormessage);
                else
                {                    
                    string strModule = "View Delivery Request Details of client : " + Convert.ToString(ClientCode);
                    int iModId = 3;// Delivery_Request Module ID
                    dalLDClassLibrary _LD = new dalLDClassLibrary(_CurrentUser);
                    _LD.OptionHistory("FILTER", strModule, iModId, "VIEW", "", "", 0, true);
                }                
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_ld);
            }
            return dsStock;
               
        }

        /// <summary>
        /// Each element of deliveryList becomes one call to Btb_UpdDeliveryReq, while the trade
        /// date and client code come from deliveryRequest and are shared by all calls. An empty
        /// list commits an empty transaction, logs history and still returns SUCCESS.
        /// </summary>
        public string InsertUpdateDeliveryRequest(List<DeliveryRequestEntity> deliveryList, DeliveryRequestEntity deliveryRequest)
        {
            string result = string.Empty;
            try
            {
                _db = DBHelper.GetDatabase(_CurrentUser);
               using (DbConnection _conn = _db.CreateConnection())
                {
                    _conn.Open();
                    var trans = _conn.BeginTransaction();
                    try
                    {                        
                        foreach (DeliveryRequestEntity delivery in deliveryList)
                        {
                            // CombineDP holds the source and target DP client joined by '/', so
                            // "A/B" binds A as tcFromdpclient and B as tcTodpclient. A value
                            // without '/' makes SplitedCodes[1] throw, which rolls back the whole
                            // batch.
                            string[] SplitedCodes = delivery.CombineDP.Split('/');
                            DbCommand cmd = _db.GetStoredProcCommand("Btb_UpdDeliveryReq");
                            _db.AddInParameter(cmd, "tcFirmno", DbType.AnsiString, _CurrentUser.FirmNumber);
                            _db.AddInParameter(cmd, "tcFinyear", DbType.AnsiString, _CurrentUser.FinancialYear);
                            _db.AddInParameter(cmd, "tnTokenno", DbType.Int32, delivery.TokenNo);
                            // The date is sent as text in day, abbreviated month, four-digit year
                            // form, using the current culture's month names.
                            _db.AddInParameter(cmd, "tdTrdate", DbType.AnsiString, deliveryRequest.TransactionDate.ToString("dd/MMM/yyyy"));
                            _db.AddInParameter(cmd, "tcClient", DbType.AnsiString, deliveryRequest.ClientCode);
                            _db.AddInParameter(cmd, "tcScrip", DbType.AnsiString, delivery.ScripCode);
                            _db.AddInParameter(cmd, "tnBatchno", DbType.Int32, 0);
                            _db.AddInParameter(cmd, "tnAvlqty", DbType.Int32, delivery.AvailableQty);
                            _db.AddInParameter(cmd, "tnReqqty", DbType.Double, delivery.RequestQty);
                            _db.AddInParameter(cmd, "tnRate", DbType.Double, delivery.MarketRate);
                            _db.AddInParameter(cmd, "tcDpcode", DbType.AnsiString, delivery.dpcode);
                            _db.AddInParameter(cmd, "tcDpid", DbType.AnsiString, delivery.dpid);
                            _db.AddInParameter(cmd, "tcFromdpclient", DbType.AnsiString, SplitedCodes[0]);
                            _db.AddInParameter(cmd, "tcTodpclient", DbType.AnsiString, SplitedCodes[1]);
                            _db.AddInParameter(cmd, "tcErrormessage", DbType.AnsiString, "");
                            _db.AddInParameter(cmd, "tcLoginid", DbType.AnsiString, _CurrentUser.UserName);
                            _db.AddInParameter(cmd, "tcUserip", DbType.AnsiString, "0.0.0.0");
                            _db.AddInParameter(cmd, "tcRemark", DbType.AnsiString, delivery.Remark);
                            // Status must not be null, since ToUpper is called on it.
                            _db.AddInParameter(cmd, "tcStatus", DbType.AnsiString, delivery.Status.ToUpper());
                            // Only the exact string "Yes" maps to 0; any other value, including
                            // "yes" or null, sends 1.
                            _db.AddInParameter(cmd, "lcActive", DbType.Int16, delivery.ActiveFlag == "Yes" ? 0 : 1);
                            _db.AddOutParameter(cmd, "rcMsg", DbType.AnsiString, 50);
                            int i = _db.ExecuteNonQuery(cmd, trans);
                            // The procedure reports its outcome in the 50-character rcMsg. Any
                            // text not starting with SUCCESS aborts the batch, so one bad line
                            // undoes the lines already written in this transaction.
                            result = Convert.ToString(_db.GetParameterValue(cmd, "rcMsg"));
                            if (!result.StartsWith("SUCCESS"))
                            {
                                trans.Rollback();
                                _conn.Close();
                                throw new Exception("Error while updating delivery request!!");
                            }
                        }
                        // The commit happens only after every line has succeeded, and the history
                        // entry is written only after the commit.
                        trans.Commit();
                        string strModule = "Insert Delivery Request for client : " + Convert.ToString(deliveryRequest.ClientCode);
                        int iModId = 3;// Delivery_Request Module ID
                        dalLDClassLibrary _LD = new dalLDClassLibrary(_CurrentUser);
                        _LD.OptionHistory("FILTER", strModule, iModId, "VIEW", "", "", 0, true);
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        throw new Exception(ex.Message);
                    }
                    finally
                    {
                        _conn.Close();
                        _conn.Dispose();
                    }
                    // The caller receives the literal SUCCESS, not the procedure's own message.
                    return "SUCCESS";
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_ld);
            }
        }

        /// <summary>
        /// Returns the distinct DP code, id, type and name rows from msajag.ddpmast_vw for the
        /// user's firm and the given client, with both values bound as parameters.
        /// </summary>
        public DataTable getDPCodes(string ClientCode)
        {
            DataSet ds = null;
            StringBuilder query = new StringBuilder();
            try
            {
                _db = DBHelper.GetDatabase(_CurrentUser);
                Sydalia.utinew _utiNew = new Sydalia.utinew();
                
                query.AppendLine("SELECT distinct a.dpcode,a.dpid,a.dptype,a.dpname ");
                query.AppendLine("FROM msajag.ddpmast_vw a WHERE a.firmno=:pFirmno AND a.party_code=:pClient");

                string strQuery = Convert.ToString(query);
                DbCommand dbcmd = _db.GetSqlStringCommand(Convert.ToString(query));
                _db.AddInParameter(dbcmd, "pFirmno", DbType.AnsiString, _CurrentUser.FirmNumber);
                _db.AddInParameter(dbcmd, "pClient", DbType.AnsiString, ClientCode);
                ds = _db.ExecuteDataSet(dbcmd);
                dbcmd.Dispose();
                              
            }
            catch (OracleException ex)
            {
                // Only OracleException is rewrapped here; other exceptions propagate as they are,
                // and _ld is still passed to DBConnection.Kill.
                throw new Exception(ex.Message); 
            }
            finally
            {
                DBConnection.Kill(_ld);
            }

            // The first table of the result set is returned, and no matching rows give an empty
            // table.
            return ds.Tables[0];
        }
    }
}
