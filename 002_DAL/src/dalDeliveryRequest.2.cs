using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System.Text;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    /// <summary>
    /// class for LD Desktop Delivery Request
    /// </summary>
    public partial class dalDeliveryRequest : DalDispose
    {
        Database database;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrentUser;
        private ldclasslibrary ldcl = null;
        public dalDeliveryRequest(modUser currUser)
        {
            _CurrentUser = currUser;
            ldcl = new ldclasslibrary();
            // The returned error text is kept in dberror but never checked, so a failed connection
            // setup only surfaces on the first call.
            string dberror = DBConnection.Initconnection(_CurrentUser, ldcl, "");
        }

        /// <summary>
        /// To get the delivery request
        /// </summary>
        /// <param name="ClientCode"></param>
        /// <param name="transactiondate"></param>
        /// <param name="PanNumber"></param>
        /// <param name="tnEntirerefno"></param>
        /// <param name="tcReferencenumber"></param>
        /// <returns></returns>
        public DataSet getDeliveryRequest(string ClientCode, DateTime transactiondate, string PanNumber, int tnEntirerefno, string tcReferencenumber)
        {
            DataSet dsReleaseStock = null;
            try
            {
                // Stockrelease reports problems through ldcl.gcErrormessage rather than by
                // throwing, so the message is checked right after the call.
                beneficiarytoclient.bentoclient ben = new beneficiarytoclient.bentoclient();
                dsReleaseStock = ben.Stockrelease(transactiondate, ClientCode, ldcl, 1, tnEntirerefno, tcReferencenumber);
                if (ErrorHelper.HasError(ldcl.gcErrormessage))
                    throw new Exception(ldcl.gcErrormessage);

                #region Audit Trail
                // No separator is added, so client code C001 is logged as "Getting delivery
                // requestC001".
                string HistoryText = "Getting delivery request" + Convert.ToString(ClientCode);
                int optionno = 2531;
                dalLDClassLibrary dallib = new dalLDClassLibrary(_CurrentUser);
                dallib.OptionHistory("Select", HistoryText, optionno, "View", "", "", 0, true, 1);
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs whether or not the fetch succeeded, so ldcl is killed after every call,
                // even though the constructor set it up only once.
                DBConnection.Kill(ldcl);
            }
            return dsReleaseStock;
        }

        /// <summary>
        /// to insert or to update the client delivery request
        /// </summary>
        /// <param name="deliveryList"></param>
        /// <param name="deliveryRequest"></param>
        /// <returns></returns>
        public string InsertUpdateDeliveryRequest(List<DeliveryRequestEntity> deliveryList, DeliveryRequestEntity deliveryRequest)
        {

            string errCode = string.Empty;
            string strProcedure = "AAA_IUPD_UPD_AOL_DELIVREQ";
            string[] arrDPAccountNo = null;
            try
            {
                database = DBHelper.GetDatabase(_CurrentUser);
                using (DbConnection cn = database.CreateConnection())
                {
                    cn.Open();
                    DbTransaction tran = cn.BeginTransaction();
                    try
                    {

                        // All rows run on one connection and one transaction; the first row whose
                        // errcode lacks the "SUCCESS:" prefix throws, and the rollback below
                        // undoes every row already written in this call.
                        foreach (DeliveryRequestEntity dr in deliveryList)
                        {
                            // CombineDP is expected as "dpcode-clientid", matching combine1 from
                            // getDPCodes; a value without a hyphen leaves arrDPAccountNo with one
                            // element and the index of 1 below throws, rolling back the batch.
                            arrDPAccountNo = dr.CombineDP.Split('-');
                            DbCommand dbCmd = database.GetStoredProcCommand(strProcedure);
                            database.AddInParameter(dbCmd, "pc_firmnumber", DbType.AnsiString, _CurrentUser.FirmNumber);
                            database.AddInParameter(dbCmd, "pc_financialyear", DbType.AnsiString, _CurrentUser.FinancialYear);
                            database.AddInParameter(dbCmd, "pn_tokennumber", DbType.Int32, dr.TokenNo);
                            // The date is sent as text in dd-MMM-yyyy form, e.g. 05-Mar-2024,
                            // rather than as a DbType.Date value.
                            database.AddInParameter(dbCmd, "pd_transactiondate", DbType.AnsiString, deliveryRequest.TransactionDate.ToString("dd-MMM-yyyy"));
                            // Transaction date and client code come from deliveryRequest and apply
                            // to every row; the other per-row values come from the list entry.
                            database.AddInParameter(dbCmd, "pc_clientcode", DbType.AnsiString, deliveryRequest.ClientCode);
                            database.AddInParameter(dbCmd, "pc_scripcode", DbType.AnsiString, dr.ScripCode);
                            database.AddInParameter(dbCmd, "pn_amount", DbType.Int32, 0);

                            database.AddInParameter(dbCmd, "pn_availableqty", DbType.Int32, dr.AvailableQty);
                            database.AddInParameter(dbCmd, "pn_requestqty", DbType.Double, dr.RequestQty);
                            database.AddInParameter(dbCmd, "pn_marketrate", DbType.Double, dr.MarketRate);

                            database.AddInParameter(dbCmd, "pc_dpcode", DbType.AnsiString, dr.dpcode);
                            database.AddInParameter(dbCmd, "pc_dpid", DbType.AnsiString, dr.dpid);
                            database.AddInParameter(dbCmd, "pc_toaccountdpid", DbType.AnsiString, arrDPAccountNo[0]);
                            database.AddInParameter(dbCmd, "pc_toaccountdpcltid", DbType.AnsiString, arrDPAccountNo[1]);
                            database.AddInParameter(dbCmd, "pc_dpreqimageid", DbType.AnsiString, null);
                            database.AddInParameter(dbCmd, "pc_userloginname", DbType.AnsiString, _CurrentUser.UserName);
                            database.AddInParameter(dbCmd, "pc_terminalid", DbType.AnsiString, "LDDESKTOP");
                            database.AddInParameter(dbCmd, "pc_remark", DbType.AnsiString, dr.Remark);
                            // Status is upper-cased before sending, so a null Status throws here.
                            database.AddInParameter(dbCmd, "pc_approvalstatus", DbType.AnsiString, dr.Status.ToUpper());
                            // Any ActiveFlag other than the exact string "No", including null or
                            // "no", is sent as 1.
                            database.AddInParameter(dbCmd, "pn_activeflag", DbType.Int16, (dr.ActiveFlag == "No" ? 0 : 1));
                            database.AddOutParameter(dbCmd, "errcode", DbType.AnsiString, 50);

                            int result = database.ExecuteNonQuery(dbCmd, tran);
                            // The procedure reports its outcome through errcode (up to 50
                            // characters) instead of raising, so the prefix check below decides
                            // success or failure.
                            errCode = Convert.ToString(database.GetParameterValue(dbCmd, "errcode"));
                            if (!errCode.StartsWith("SUCCESS:"))
                            {
                                throw new Exception(errCode);

                            }
                        }
                        // The commit comes before the audit entry, so a failure while writing the
                        // audit reaches the catch after the data is committed.
                        tran.Commit();

                        #region Audit Trail
                        string HistoryText = "DeliveryRequest For Client Code" + Convert.ToString(deliveryRequest.ClientCode);
                        int optionno = 2531;
                        dalLDClassLibrary dallib = new dalLDClassLibrary(_CurrentUser);
                        dallib.OptionHistory("Select", HistoryText, optionno, "View", "", "", 0, true, 1);
                        #endregion
                    }

                    catch (Exception ex)
                    {
                        // Rethrowing with only the message discards the original exception type
                        // and stack trace.
                        tran.Rollback();
                        throw new Exception(ex.Message);
                    }
                    finally
                    {
                        cn.Close();
                        cn.Dispose();
                    }
                }
                // Reached only when every row returned "SUCCESS:"; an empty deliveryList commits
                // an empty transaction and still returns this text.
                return "Save Request Successfully.";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcl);
            }
        }


        /// <summary>
        /// to get the DP codes of the client
        /// </summary>
        /// <param name="ClientCode"></param>
        /// <returns>common datatable</returns>
        public DataTable getDPCodes(string ClientCode)
        {
            DataSet dsDPCodes = null;
            Sydalia.utinew utinew = new Sydalia.utinew();
            StringBuilder sb = new StringBuilder();
            try
            {
                database = DBHelper.GetDatabase(_CurrentUser);
                sb.AppendLine("  /* AAA_SELD_DPCodes */ ");
                sb.AppendLine("  SELECT mm.shortname, ");
                // combine1 joins DP code and client id with a hyphen; InsertUpdateDeliveryRequest
                // splits CombineDP on this hyphen.
                sb.AppendLine("    ad.dpcode || '-' || ad.dpacccltid combine1, ");
                sb.AppendLine("    ad.dpcode, ");
                sb.AppendLine("    ad.dpacccltid ");
                sb.AppendLine("  FROM AOM_CDSLDPINTDTLS ad, ");
                sb.AppendLine("    mis.dpm_mstrdpm mm ");
                sb.AppendLine("  WHERE ad.dpcode          = mm.dpid ");
                // Both values are bound as parameters; rows are limited to the user's firm and to
                // accounts whose client id equals ClientCode.
                sb.AppendLine("  and ad.FIRMNUMBER=mm.fiRMNUMBER and ad.FIRMNUMBER= :firmnumber and  ad.dpacccltid=:clientcode");


                string Sql = Convert.ToString(sb);
                DbCommand dbSqlStringCommand = database.GetSqlStringCommand(Convert.ToString(sb));
                database.AddInParameter(dbSqlStringCommand, "firmnumber", DbType.AnsiString, _CurrentUser.FirmNumber);
                database.AddInParameter(dbSqlStringCommand, "clientcode", DbType.AnsiString, ClientCode);
                dsDPCodes = database.ExecuteDataSet(dbSqlStringCommand);
                dbSqlStringCommand.Dispose();
            }
            catch (OracleException OrEx)
            {
                throw new Exception(OrEx.Message);
            }
            finally
            {
                DBConnection.Kill(ldcl);
            }
            // ExecuteDataSet gives the query's single result table; a client with no DP accounts
            // gets an empty table.
            return dsDPCodes.Tables[0];
        }

    }
}
