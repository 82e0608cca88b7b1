/*
 * Removes inactive clients of a firm and financial year, and a single client's DP account, through
 * stored procedures run on a Database resolved from the logged-in user. Each method builds its
 * command in the shared dbcmd field and disposes it in finally, so calls on one instance must not
 * overlap. Failures are either mapped through ErrorHelper and rethrown, or returned as message
 * text.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public class GarreZoactiveClient : DalDispose
    {
        Database db;
        private modUser m_CurrUserObj;

        DataSet ds = null;
        string sqlCmd=string.Empty;

        DbCommand dbcmd =null;
        string strQry = null;
        //Constructor initialised with currently logged UserObj
        public GarreZoactiveClient(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
        }

        //Private property and getter to return Model.modUser
        private modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }

        #region Del inactive
        /// <summary>
        /// Runs PROCDELINACTIVECLIENTS and returns OUT_STATUS converted to int. An exception that
        /// ErrorHelper.HasError recognises is rethrown with the mapped message. Any other exception
        /// is swallowed, and b stays 0 if the failure came before it was set.
        /// </summary>
        public int  delInactiveClient(string FirmNum)
        {
            string strErrorMessage=string.Empty;
            int b = 0;
            dbcmd = null;
            try
            {
                dbcmd = db.GetStoredProcCommand("PROCDELINACTIVECLIENTS");
                 db.AddInParameter(dbcmd, "IN_FIRMID", DbType.String, FirmNum);
                 db.AddInParameter(dbcmd, "IN_FINYEAR", DbType.String, CurrUserObj.FinancialYear);
                 db.AddOutParameter(dbcmd, "OUT_STATUS", DbType.String, 10);
                 db.ExecuteNonQuery(dbcmd);
                b = Convert.ToInt32(db.GetParameterValue(dbcmd, "OUT_STATUS"));
                
            }
            catch (Exception ex)
            {
                if (ErrorHelper.HasError(ex.ToString(), out strErrorMessage))
                throw new Exception(strErrorMessage);
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return b;
        }

        /// <summary>
        /// Reads DETAIL_FOR from the client's DP account row, matching CLI_OR_HO 'C' and the firm,
        /// and passes that value to PROCLTCDSL_REMOVEVERIFIED as IN_DPTYPE. Returns "Sucessfully
        /// Deleted", the not-deleted message when the value is "Z", "No Data Found" when no row
        /// exists, or the exception message.
        /// </summary>
        public  string delClientList(string cClientCode)
        {
                 string strErrorMessage=string.Empty;
            dbcmd = null;
            try
            {
                    strQry = string.Empty; 
                    dbcmd = null;
                    strQry = string.Empty;

                    strQry += "SELECT DETAIL_FOR FROM CLT_DPACCOUNTS WHERE TRIM(CLI_OR_HO)='C' ";
                    strQry = strQry + " AND TRIM(FIRM_ID)='" + CurrUserObj.FirmNumber + "'";
                    // :CLTCODE is bound by name to the parameter added below. The firm number goes
                    // in as a quoted literal, compared against the trimmed FIRM_ID.
                    strQry = strQry + " AND CLTCODE=:CLTCODE";
                    dbcmd = db.GetSqlStringCommand(strQry);
                    db.AddInParameter(dbcmd, "CLTCODE", DbType.String, cClientCode.Trim());
                    ds = db.ExecuteDataSet(dbcmd);
                    if (ds != null)
                    {

                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row is checked. A null DETAIL_FOR prints as an empty
                            // string, so it is not "Z" and the deletion proceeds.
                            if (ds.Tables[0].Rows[0]["DETAIL_FOR"].ToString() != "Z")
                            {
                                dbcmd = db.GetStoredProcCommand("PROCLTCDSL_REMOVEVERIFIED");
                                db.AddInParameter(dbcmd, "IN_FIRMID", DbType.String, CurrUserObj.FirmNumber); 
                                // Only the first four characters of FinancialYear are passed. A
                                // shorter value throws, and the message is returned.
                                db.AddInParameter(dbcmd, "IN_FINYEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                                db.AddInParameter(dbcmd, "IN_CLTCODE", DbType.String, cClientCode);
                                db.AddInParameter(dbcmd, "IN_DPTYPE", DbType.String, ds.Tables[0].Rows[0]["DETAIL_FOR"].ToString());
                                int i = db.ExecuteNonQuery(dbcmd);
                                strErrorMessage = "Sucessfully Deleted";
                            }
                            else
                                strErrorMessage = "Client DP accounts are not deleted ";
                        }
                        else
                            strErrorMessage = "No Data Found";
                    }
                    else
                        strErrorMessage = "No Data Found";
                }
             
        
        catch (Exception ex)
            {
                return ex.Message;
            }

            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
   
            return strErrorMessage ;

        }
        #endregion
    }
}
