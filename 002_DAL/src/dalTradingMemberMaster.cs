/*
 * Handles trading member data for the current user's firm and financial year. The constructor
 * stores the user and creates an Ldcommon.ldclasslibrary instance. It then resolves the database
 * and passes the user and that instance to DBConnection.Initconnection before any method runs.
 * getTradingmemberdetails only builds and returns SQL text for the caller to run, and logs the
 * request. ExProcTradingmemberMast logs the action, runs a single stored procedure for every
 * action, and returns a status string instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using System.Web.Configuration;

using System.Web.UI;
using System.Web.UI.WebControls;
using Model;
namespace DAL
{
    public class dalTradingMemberMaster
    {
        private Database database = null;
        string strQry = string.Empty;
        modUser _modUser = null;
        Ldcommon.ldclasslibrary objLdClass = null;
        public dalTradingMemberMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objLdClass = new Ldcommon.ldclasslibrary();
            database = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, objLdClass, "");
        }
        private modUser CurrUserObj
        {
            set { _modUser = value; }
            get { return _modUser; }
        }

        /// <summary>
        /// Returns the query text without executing it. The query lists each distinct COUTPUTMDBDB
        /// of active exchanges in the year table that also has a matching CODE in
        /// SHAREDB.CHECKEXCH, e.g. EXCHANGEMASTER2023 for year "20232024".
        /// </summary>
        public string getTradingmemberdetails()
        {
            string strQry = "";
            strQry = strQry + "SELECT DISTINCT(E.COUTPUTMDBDB) ";
            strQry = strQry + " FROM EXCHANGEMASTER" + CurrUserObj.FinancialYear.Substring(0, 4) + " E, ";
            strQry = strQry + " SHAREDB.CHECKEXCH C ";
            strQry = strQry + " WHERE E.CINACTIVE='F' ";
            // The firm filter goes through SHAREDB.CUSTOMER_FIRMDETAILS, so a firm number absent
            // from that table returns no rows; the firm number is quoted as a string literal.
            strQry = strQry + " AND E.CFIRMNUMBER = (SELECT ORGNETH_UM.CFIRMNUMBER FROM SHAREDB.CUSTOMER_FIRMDETAILS ORGNETH_UM WHERE ORGNETH_UM.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "') ";
            strQry = strQry + " AND C.CODE = E.COUTPUTMDBDB ";

            // History code 1538 is written each time the query text is built, even though nothing
            // is executed here.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(Modules.Get.ToString(), "getTradingmemberdetails", 1538, "", "", "", 0, true);

            return strQry;
        }

        public string ExProcTradingmemberMast(Model.TradingMemberParam vGetProcsTradingParam, string UserAction)
        {
            string strOutPut = null;
            // The database is resolved again from the current user on each call, replacing the one
            // set in the constructor.
            database = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommand = null;
            try
            {

                // Update and Delete map to their ModuleActivity names, and any other action is
                // logged as Insert. For example, exchange E1, member T1 and client C1 on Update
                // give "EXCE1TMCODET1TMCLIC1ACTUpdate".
                string strTransaDesc = "EXC" + vGetProcsTradingParam.icExchcode + "TMCODE" + vGetProcsTradingParam.icTmcode + "TMCLI" + vGetProcsTradingParam.icTmclicode + "ACT" + (UserAction == Modules.Update.ToString() ? ModuleActivity.Update.ToString() : (UserAction == Modules.Delete.ToString() ? ModuleActivity.Delete.ToString() : ModuleActivity.Insert.ToString()));
                string struppEconstants = "1538";
                // icuact must be non-empty because its first letter goes to the history call; a
                // null or empty value fails inside the try and comes back as the returned message.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(struppEconstants, strTransaDesc, 1538, vGetProcsTradingParam.icuact.Substring(0, 1), vGetProcsTradingParam.icExchcode, "", 0, true);


                // Every action sends the same procedure the same parameters. UserAction only
                // shapes the history text, and pcuser carries icuact.
                dbCommand = database.GetStoredProcCommand("SP_TRADINGACCOUNTMASTER");
                database.AddInParameter(dbCommand, "pcfirmnumber", DbType.String, vGetProcsTradingParam.icfirmnumber);
                database.AddInParameter(dbCommand, "pcfinancialyear", DbType.String, vGetProcsTradingParam.inFinancialyear);
                database.AddInParameter(dbCommand, "pcexchcode", DbType.String, vGetProcsTradingParam.icExchcode);
                database.AddInParameter(dbCommand, "pctmcode", DbType.String, vGetProcsTradingParam.icTmcode);
                database.AddInParameter(dbCommand, "pctmclicode", DbType.String, vGetProcsTradingParam.icTmclicode);
                database.AddInParameter(dbCommand, "pcclientcode", DbType.String, vGetProcsTradingParam.icClientcode);
                database.AddInParameter(dbCommand, "pcuser", DbType.String, vGetProcsTradingParam.icuact);

             
                int i = database.ExecuteNonQuery(dbCommand);

                strOutPut = "Sucessfully Complete Process!";

            }
            catch (Exception ex)
            {
                // Errors are returned as text rather than thrown, so a caller sees either this
                // message or the success string.
                strOutPut = ex.Message;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return strOutPut;
        }
    }
}
