/*
 * Deletes inactive clients of a firm and financial year through the CLRDEL procedure, and removes
 * a single client through WEBDCLIRET once a qualifying account code is found for it. Both methods
 * build their command in the shared cmdTmp field and dispose it in finally, so an instance should
 * not serve two calls at the same time.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System.Web.Configuration;
using System.Web.UI;


namespace DAL
{
    public class GarreZoactiveClient
    {
        Database oDB;
        Model.modUser CurrUserObj;
        private DataSet DSobj = null;
        private string cSqlQuery = string.Empty;
        private DbCommand cmdTmp = null;
        private string cFillText = null;

        public GarreZoactiveClient(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            oDB = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Runs CLRDEL with the firm and financial year and returns the outporc output, read as up
        /// to 10 characters and converted to int. When ErrorHelper.HasError recognises an
        /// exception, it is rethrown with the mapped message. Any other exception is swallowed, and
        /// 0 or the value already read is returned.
        /// </summary>
        public int delInactiveClient(String FirmNum)
        {
            string reqError = string.Empty;
            int rowsAffected = 0;
            cmdTmp = null;
            try
            {
                cmdTmp = oDB.GetStoredProcCommand("CLRDEL");
                oDB.AddInParameter(cmdTmp, "firmnumber", DbType.String, FirmNum);
                oDB.AddInParameter(cmdTmp, "finyear", DbType.String, CurrUserObj.FinancialYear);
                oDB.AddOutParameter(cmdTmp, "outporc", DbType.String, 10);
                int retvalue = oDB.ExecuteNonQuery(cmdTmp);
                // Non-numeric output text throws here, and the catch below handles it.
                rowsAffected = Convert.ToInt32(DBHelper.GetParameterValue(oDB, cmdTmp, "outporc"));
            }
            catch (Exception ex)
            {
                if (ErrorHelper.HasError(ex.ToString(), out reqError))
                {
                    throw new Exception(reqError);
                }
            }
            finally
            {
                if (cmdTmp != null)
                    cmdTmp.Dispose();
            }
            return rowsAffected;
        }

        /// <summary>
        /// Looks for one account1 code, other than the trimmed client code, whose voucher date is
        /// after the client master's to_date1. If one is found, it calls WEBDCLIRET with the client
        /// and that code as cacy and returns "S". It returns "NA" when nothing matches, and returns
        /// the exception message instead of throwing.
        /// </summary>
        public string delClientList(string cClientCode)
        {
            string msg = string.Empty;
            cmdTmp = null;
            try
            {
                cSqlQuery = string.Empty; cmdTmp = null; cSqlQuery = string.Empty;
                cSqlQuery += " SELECT a1.cl_code FROM account1 AS a1  LEFT OUTER JOIN client_master AS cm on (cm.firmno = a1.firmno and a1.cl_code = cm.cl_code)";
                cSqlQuery += " WHERE cm.firmno = " + CurrUserObj.FirmNumber + "";
                // Filtering on cm.firmno drops account rows that had no client master match, even
                // though the join is outer.
                cSqlQuery += " AND TRIM(A1.CL_CODE) != " + oDB.BuildParameterName("clcode") + " and cm.to_date1 <  a1.voudate LIMIT 1";
                cmdTmp = oDB.GetSqlStringCommand(cSqlQuery);
                oDB.AddInParameter(cmdTmp, "clcode", DbType.String, cClientCode.Trim());
                DSobj = oDB.ExecuteDataSet(cmdTmp);
                if (DSobj != null)
                {
                    if (DSobj.Tables[0].Rows.Count > 0)
                    {
                        if (DSobj.Tables[0].Rows[0]["cl_code"].ToString() != "")
                        {
                            cmdTmp = oDB.GetStoredProcCommand("WEBDCLIRET");
                            oDB.AddInParameter(cmdTmp, "firmnumber", DbType.String, CurrUserObj.FirmNumber);
                            // FinancialYear needs at least four characters. A shorter value
                            // throws, and the message is returned.
                            oDB.AddInParameter(cmdTmp, "finyear", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                            oDB.AddInParameter(cmdTmp, "clcd", DbType.String, cClientCode);
                            oDB.AddInParameter(cmdTmp, "cacy", DbType.String, DSobj.Tables[0].Rows[0]["cl_code"].ToString());
                            int retvalue = oDB.ExecuteNonQuery(cmdTmp);

                            // "S" is set whatever count ExecuteNonQuery reports.
                            msg = "S";
                        }
                        else
                            msg = "NA";
                    }
                    else
                        msg = "NA";

                }
                else
                    msg = "NA";
            }
            catch (Exception excep)
            {
                return excep.Message;
            }
            finally
            {
                if (cmdTmp != null)
                    cmdTmp.Dispose();
            }
            return msg;
        }
    }
}
