/*
 * Supports mapping a firm's exchange, branch and beneficiary codes to a DP ID and DP code. The two
 * query methods build SQL text with the user's firm number appended and return DataSets through
 * objDB. The third method stores a chosen mapping through SP_TI_SYVIRIO_BENEFICIARYCDSL, using the
 * firm number and financial year of the current user. Query failures propagate to the caller,
 * while the stored-procedure method returns the exception message instead of throwing.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Model;
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalBeneficiaryIDMap
    {

        private Database objDB;
        /// <summary>
        /// SetBeneFiciaryIDMap declares a local named str that hides this static field.
        /// </summary>
        public static String str;
        private Model.modUser gUsrObj;
        Ldcommon.ldclasslibrary LdAccess = null;

        /// <summary>
        /// CurrUserObj is assigned first because DBHelper.GetDatabase and Initconnection both read
        /// it; the string Initconnection returns is not examined.
        /// </summary>
        public dalBeneficiaryIDMap(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objDB = DBHelper.GetDatabase(CurrUserObj);
            LdAccess = new Ldcommon.ldclasslibrary();
            string output = DBConnection.Initconnection(CurrUserObj, LdAccess, "");
        }
        public Model.modUser CurrUserObj
        {
            get { return gUsrObj; }
            set { gUsrObj = value; }
        }

        /// <summary>
        /// Returns branch code and name for the user's firm, excluding status 'X'. FirmNumber is
        /// appended without quotes, so it must be numeric text for the SQL to parse.
        /// </summary>
        public DataSet getbranchmaster()
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;

            string strsql = string.Empty;
            try
            {

                strsql = "Select branchcode ,Name ";
                strsql = strsql + " From bsedb.scbbranchmaster  where status not in ('X')";
                strsql = strsql + " and firmcode = " + CurrUserObj.FirmNumber + " ";
                cmd = objDB.GetSqlStringCommand(strsql);
                DBHelper.AddCursor(ref cmd, "ReturnDataSet");

                ds = objDB.ExecuteDataSet(cmd);

            }
            finally
            {
                // There is no catch, so any query error reaches the caller; the command is still
                // disposed.
                if (cmd != null)
                    cmd.Dispose();


            }
            return ds;
        }

        /// <summary>
        /// Lists the firm's scbbrokerclientslave rows, with branch name, exchange name, DP id and
        /// DP code, that have no entry yet in scbbeneidmap.
        /// </summary>
        public DataSet GetDpIDDpCode()
        {	
           
            DataSet ds = new DataSet();
            DbCommand cmd = null;

            string strsql = string.Empty;
            try
            {
               
                strsql = "Select  a.Exchangecode , a.branchcode , a.benificiarycode, b.name , a.status, a.idno ,";
                strsql += "a.entrydate , c.name as exchangename , d.dpid , d.dpcode ";
                strsql += " from bsedb.scbbrokerclientslave a , bsedb.scbbranchmaster b , bsedb.tblexchanges c ";
                // Subquery d keeps scbclientheist rows whose bo_id is not '0' and equals
                // brokercode, exposing trimmed bo_id as dpid and cdslbook as dpcode; it joins on
                // firm and exchange.
                strsql += " , (Select firmno as firmcode , exchangecode , trim(bo_id) as dpid , cdslbook as dpcode from bsedb.scbclientheist ";
                strsql += " where bo_id <> '0' and brokercode=bo_id) d ";
                strsql += " where a.Firmcode = b.firmcode and a.Exchangecode = b.Exchangecode and a.Branchcode = b.Branchcode and b.status <> 'X'";
                strsql += " and a.Exchangecode = c.exchangecode and d.firmcode = a.Firmcode and d.exchangecode = a.Exchangecode ";
                // The three codes are concatenated with || on both sides before comparing, e.g.
                // exchange '01', branch '12' and beneficiary '345' compare as '0112345'.
                strsql += " and a.ExchangeCode||a.branchcode||a.benificiarycode not in (Select  exchangecode||branchcode||beneficiarycode from bsedb.scbbeneidmap)";
                strsql = strsql + " and a.firmcode = " + CurrUserObj.FirmNumber + " ";
                cmd = objDB.GetSqlStringCommand(strsql);
                DBHelper.AddCursor(ref cmd, "ReturnDataSet");

                ds = objDB.ExecuteDataSet(cmd);

            }


            finally
            {
                if (cmd != null)
                    cmd.Dispose();


            }
            return ds;
        }

        /// <summary>
        /// Returns null on success and the exception message on failure, so callers test the result
        /// instead of catching.
        /// </summary>
        public string SetBeneFiciaryIDMap(string ExchangeCode, string BranchCode, string DPID, string DPCODE)
        {	
         
            string strerrmsg = null;
            string str = string.Empty;
            DbCommand cmd = null;
            DataSet ds = new DataSet();
            try
            {
                cmd = objDB.GetStoredProcCommand("SP_TI_SYVIRIO_BENEFICIARYCDSL");

                objDB.AddInParameter(cmd, "VC_FIRMNO", DbType.String, CurrUserObj.FirmNumber);
                objDB.AddInParameter(cmd, "VC_FINYEAR", DbType.String, CurrUserObj.FinancialYear);
                objDB.AddInParameter(cmd, "VC_BRANCHCODE", DbType.String, BranchCode);
                objDB.AddInParameter(cmd, "VC_EXCHANGECODE", DbType.String, ExchangeCode);
                // DPCODE goes to the beneficiary branch-code parameter and DPID to the
                // VC_BENEFICIARYCDSL parameter.
                objDB.AddInParameter(cmd, "VC_BENEFICIARYCDSLBRANCHCODE", DbType.String, DPCODE);
                objDB.AddInParameter(cmd, "VC_BENEFICIARYCDSL", DbType.String, DPID);

                int ret = objDB.ExecuteNonQuery(cmd);


            }
            catch (Exception ex)
            {
                strerrmsg = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return strerrmsg;
        }
    }

}
