/*
 * Builds a turnover-comparison DataTable for a date range. The constructor creates a connection
 * object and initialises it for the given user. getPercOfExchTurn then records the request in
 * option history and asks genfunction.Clientjobdelvolcomparision for the rows through that
 * connection. It throws if the connection reports an error message. The connection is killed in a
 * finally block once the query ends, so each instance is set up for a single query.
 */
using System;
using System.Data;
using System.Windows;
using AldeRia;
using Model;
using genericfunctions;

namespace DAL
{
    public class DALPercOfExchTurn
    {
        private Model.modUser CurrUserObj
        {
            get { return pCurrUser; }
            set { pCurrUser = value; }
        }
        private Model.modUser pCurrUser;
        private Ldcommon.ldclasslibrary objConnect = null;
        private string strErr = string.Empty;

        public DALPercOfExchTurn(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            objConnect = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, objConnect, "");
        }

        // Customer Surveillance - Summary % of NSE Equity Turnover
        public DataTable getPercOfExchTurn(DateTime ldStartDate, DateTime ldEndDate, string OptionName)
        {
            DataTable dt = new DataTable();
            try
            {
                int intFlag;
                string strClientGroupCode = "ALL";
                string strOptionPara = "";
                int intOptionCode = 981;
                // Only the exact text "Compare Industry" keeps option code 981 and the
                // percent-separated date parameter; any other value, null included, gets the
                // summary text and code 984.
                if (OptionName == "Compare Industry") { strOptionPara = " For Date %" + ldStartDate.ToString("dd MMM yyyy") + "%" + ldEndDate.ToString("dd MMM yyyy"); }
                else {
                    strOptionPara = "Summary % of NSE E TO as on " + ldStartDate.ToString("dd MMM yyyy") + " till " + ldEndDate.ToString("dd MMM yyyy");
                    intOptionCode = 984;
                }

                dalLDClassLibrary objInsertLog = new dalLDClassLibrary(this.CurrUserObj);
                objInsertLog.OptionHistory(strClientGroupCode, strOptionPara, intOptionCode, "", "", "", 0, true);

                // The same option test chooses the flag passed to the query: 1 for "Compare
                // Industry", 2 for anything else.
                if (OptionName == "Compare Industry") { intFlag = 1; } else { intFlag = 2; }

                genericfunctions.genfunction objgenfun = new genericfunctions.genfunction();
                dt = objgenfun.Clientjobdelvolcomparision(ldStartDate, ldEndDate, intFlag, objConnect);
                strErr = objConnect.gcErrormessage;
                // HasError also rewrites strErr with the message that is thrown.
                if (ErrorHelper.HasError(strErr, out strErr))
                    throw new Exception(strErr);
            }
            finally
            {
                // Kill runs whether the query succeeds or throws.
                DBConnection.Kill(objConnect);
            }
            return dt;
        }
    }
}
