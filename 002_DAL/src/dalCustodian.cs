/*
 * Data access for the custodian master. It builds a firm-scoped browse query and runs the
 * SP_PROC_CUSTODIANMAST stored procedure for add, modify and delete actions, and both paths write
 * an OptionHistory entry. The constructor stores the user before resolving the database and
 * connection, because both of those read it.
 */
#region using directives

using System;
using Model;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
#endregion

namespace DAL
{
    public partial class dalCustodian
    {
        #region Variables
        /// <summary>
        /// Oracle handle resolved from the current user; ExProcCustdionMast fetches it again before
        /// each call.
        /// </summary>
        private Database DataBaseOracle;
        private string StrMessage;
        private modUser gUser;

        /// <summary>
        /// Log object handed to DBConnection.Initconnection when the object is constructed.
        /// </summary>
        Ldcommon.ldclasslibrary CurrLog = null;
        #endregion

        public dalCustodian(modUser vCurrUserObj)
        {
            // Must be assigned first, since GetDatabase and Initconnection both read CurrUserObj.
            CurrUserObj = vCurrUserObj;
            CurrLog = new Ldcommon.ldclasslibrary();
            DataBaseOracle = DBHelper.GetDatabase(CurrUserObj);
            // The returned message is kept only in this local.
            string strMessage=DBConnection.Initconnection(CurrUserObj, CurrLog, "");
        }
        modUser CurrUserObj
        {
            get { return gUser; }
            set { gUser = value; }
        }
        #region Validate Combo ReSet
        /// <summary>
        /// Returns the SQL text without running it. Rows are limited to the user's firm and ordered
        /// by exchange, then custodian code.
        /// </summary>
        public string CustodianQuiry()
        {
            string sString = string.Empty;

        sString = "SELECT ICEXCHCODE, ICCUSTODIAN, ICTERMINALCODE, ICCUSTODIANCODE,ICCUSTODIANNAME ";
        sString = sString + "FROM CUSTODIAN_MAST WHERE ICFIRMNUMBER = '"+CurrUserObj.FirmNumber+"' ";
        sString = sString + "ORDER BY ICEXCHCODE, ICCUSTODIANCODE";
        
        // Records the query text in the option history under "Browser", using the same 1552 value
        // as ExProcCustdionMast.
        new dalLDClassLibrary(CurrUserObj).OptionHistory("Browser", sString, 1552, "B", "", "", 0, true);
            return sString;
        }
        #endregion

        #region Stored Procedure
        /// <summary>
        /// Returns "OK" on success, or the caught exception's message on failure, so callers must
        /// check the string.
        /// </summary>
        public string ExProcCustdionMast(CustodianParam vGetProcCustodianParam, string UserAction)
        {
            string strMessage = null;
            DataBaseOracle = DBHelper.GetDatabase(CurrUserObj);
            DbCommand DBCommandWrapper = null;
            try
            {
                if ((UserAction == "A" || UserAction == "E" || UserAction == "C"))
                {
                    string ipadd = "";
                    // With exchange NSE, code C1 and action "E", this gives " ICEXCHCODE = NSE,
                    // ICCUSTODIANCODE = C1, Action : 'Modified'". Action "C" falls through to
                    // 'Delete'.
                    ipadd = " ICEXCHCODE = " + vGetProcCustodianParam.icexchcode + ", ICCUSTODIANCODE = " + vGetProcCustodianParam.iccustodiancode + ", Action : " + ((UserAction == "A") ? "'ADD'" : ((UserAction == "E") ? "'Modified'" : "'Delete'"));
                    string companycode = "MASTERS";
                    int colorindex = 1552;
                    // The history entry is written before the procedure runs, so it is recorded
                    // even if execution then fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(companycode, ipadd, colorindex, "B", vGetProcCustodianParam.icexchcode, "", 0, true);
                    DBCommandWrapper = DataBaseOracle.GetStoredProcCommand("SP_PROC_CUSTODIANMAST");
                    DataBaseOracle.AddInParameter(DBCommandWrapper, "PICFIRMNUMBER", DbType.String, vGetProcCustodianParam.icfirmnumber);
                    DataBaseOracle.AddInParameter(DBCommandWrapper, "PICEXCHCODE", DbType.String, vGetProcCustodianParam.icexchcode);
                    DataBaseOracle.AddInParameter(DBCommandWrapper, "PICCUSTODIAN", DbType.String, vGetProcCustodianParam.iccustodian);
                    DataBaseOracle.AddInParameter(DBCommandWrapper, "PICTERMINALCODE", DbType.String, vGetProcCustodianParam.icterminalcode);
                    DataBaseOracle.AddInParameter(DBCommandWrapper, "PICCUSTODIANCODE", DbType.String, vGetProcCustodianParam.iccustodiancode);
                    DataBaseOracle.AddInParameter(DBCommandWrapper, "PICCUSTODIANNAME", DbType.String, vGetProcCustodianParam.iccustodianname);
                    // The procedure's action flag comes from the parameter object, not from the
                    // UserAction argument.
                    DataBaseOracle.AddInParameter(DBCommandWrapper, "PICUACT", DbType.String, vGetProcCustodianParam.icuact);
                }

                DataBaseOracle.ExecuteNonQuery(DBCommandWrapper);
                strMessage = "OK";
            }
            catch (Exception err)
            {
                strMessage = err.Message;
            }
            finally
            {
                // The command exists only when the action branch above created it.
                if(DBCommandWrapper!=null)
                DBCommandWrapper.Dispose();
            }

            return strMessage;
        }
        #endregion
    }
}
