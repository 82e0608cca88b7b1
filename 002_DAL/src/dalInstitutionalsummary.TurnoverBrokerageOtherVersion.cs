/*
 * Two methods each run one stored procedure in the RiskReports schema, usp_cashturnbrok or
 * usp_foturnbrok. Each passes the caller's filters plus the firm number and financial year held in
 * objclslib. Before the database work, each method adds an option history entry through
 * dalLDClassLibrary when its menu option type is exactly "EQ" or "LU". Both then replace the
 * shared DB field for the current user, build and execute the command without reading any result,
 * and report the outcome as a string instead of throwing. The second method adds strike price and
 * option type parameters and also writes failures to the SQL log.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        /// <summary>
        /// Returns "Procedure Executed Successfully" or "Error:" followed by the exception message,
        /// so callers must test the returned string. tnOnlyFamily and tcStartfamily are accepted
        /// but never sent, because the family filter is always passed as off.
        /// </summary>
        public string ExecuteProcCashTurnbrok(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnSettlement, DateTime tdTrandate, int tnOptionpremiumcheck, int tnIgnorecustodiantrad, int tnManualoverride, int tnOnlyInst, int tnOnlyFamily, string tcStartfamily, int tnOnlyClient, string tcStartClient, int tnOnlyScrip, string tcStartscrip, int tnInstitutionalmarket, string tcOptionType)
        {
            string errmessage;

            // Only "EQ" and "LU" add history; null, blank or any other value, including lowercase
            // "eq", skip it. "EQ" writes Turnover=Cash with code 1435, and "LU" writes
            // Turnover=Turnover with code 1437.
            if (!String.IsNullOrWhiteSpace(tcOptionType) && (tcOptionType == "EQ" || tcOptionType == "LU"))
            {
                // The history step runs outside the try, so an exception here reaches the caller
                // and the procedure is never executed.
                dalLDClassLibrary hist = new dalLDClassLibrary(CurrUserObj);

                string lcMenuname, lcString;
                lcMenuname = "Institutional Trading Summary";
                // The summary joins the filters as Key=value pairs separated by " And ". For
                // example, exchange X, book B and settlement 5 start the text as "Exch=X And
                // Book=B And Running=5".
                lcString = "Exch=" + tcExchcode + " And Book=" + tcBooktypecode + " And Running=" + Convert.ToString(tnSettlement) + " And Client=" + tcStartClient + " And Scrip=" + tcStartscrip + " And Turnover=" + (tcOptionType == "EQ" ? "Cash" : "Turnover") + " And HuberIndiaOnly=" + Convert.ToString(tnInstitutionalmarket);

                hist.OptionHistory(lcMenuname, lcString, (tcOptionType == "EQ" ? 1435 : 1437), "OTHER", "", "", 0, true);
            }

            errmessage = null;
            // DB is an instance field replaced on every call, so this call uses the database
            // chosen for CurrUserObj now. This line is also outside the try, so a failure here
            // propagates rather than becoming an "Error:" string.
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand objDbCommand = null;
            try
            {
                objDbCommand = DB.GetStoredProcCommand("RiskReports.usp_cashturnbrok");
                // Firm and financial year come from objclslib, not from the arguments, so they
                // must be set before either method is called.
                DB.AddInParameter(objDbCommand, "p_firm", DbType.String, objclslib.gcFirmnumber);
                DB.AddInParameter(objDbCommand, "p_compcode", DbType.String, objclslib.gcFinancialyear);
                DB.AddInParameter(objDbCommand, "tcExchcode", DbType.String, tcExchcode);
                DB.AddInParameter(objDbCommand, "tcBooktype", DbType.String, tcBooktype);
                DB.AddInParameter(objDbCommand, "tcBooktypecode", DbType.String, tcBooktypecode);
                DB.AddInParameter(objDbCommand, "tnSettlement", DbType.Int32, tnSettlement);
                DB.AddInParameter(objDbCommand, "tdTrandate", DbType.Date, tdTrandate);
                DB.AddInParameter(objDbCommand, "tnOptionpremiumcheck", DbType.Int32, tnOptionpremiumcheck);
                DB.AddInParameter(objDbCommand, "tnIgnorecustodiantrad", DbType.Int32, tnIgnorecustodiantrad);
                DB.AddInParameter(objDbCommand, "tnManualoverride", DbType.Int32, tnManualoverride);
                DB.AddInParameter(objDbCommand, "tnOnlyInst", DbType.Int32, tnOnlyInst);
                // The family filter is forced off with empty start and end codes, whatever
                // tnOnlyFamily and tcStartfamily hold.
                DB.AddInParameter(objDbCommand, "tnOnlyFamily", DbType.Int32, 0);
                DB.AddInParameter(objDbCommand, "tcStartfamily", DbType.String, "");
                DB.AddInParameter(objDbCommand, "tcEndfamily", DbType.String, "");
                DB.AddInParameter(objDbCommand, "tnOnlyClient", DbType.Int32, tnOnlyClient);
                DB.AddInParameter(objDbCommand, "tcStartclient", DbType.String, tcStartClient);
                // The end client repeats the start client, so the client range covers a single
                // code; the scrip range below is built the same way.
                DB.AddInParameter(objDbCommand, "tcEndclient", DbType.String, tcStartClient);
                DB.AddInParameter(objDbCommand, "tnOnlyScrip", DbType.Int32, tnOnlyScrip);
                DB.AddInParameter(objDbCommand, "tcStartscrip", DbType.String, tcStartscrip);
                DB.AddInParameter(objDbCommand, "tcEndscrip", DbType.String, tcStartscrip);
                DB.AddInParameter(objDbCommand, "tnInstitutionalmarket", DbType.Int32, tnInstitutionalmarket);
                // tnOptionexcercise is always sent as 1, and callers cannot change it.
                DB.AddInParameter(objDbCommand, "tnOptionexcercise", DbType.Int32, 1);
                // The procedure's work stays in the database; the affected-row count is not used
                // to decide success.
                int val = DB.ExecuteNonQuery(objDbCommand);
                errmessage = "Procedure Executed Successfully";

            }
            catch (Exception err)
            {
                // Any exception from building or running the command is reduced to its message,
                // and this method writes no log entry.
                errmessage = "Error:" + err.Message;              
            }
            finally
            {
                // The null-conditional dispose covers the case where GetStoredProcCommand threw
                // before objDbCommand was assigned.
                objDbCommand?.Dispose();
            }
            return errmessage;
        }
        /// <summary>
        /// Follows the same flow as ExecuteProcCashTurnbrok. tcMenuOptionType decides the history
        /// entry, while tcOptiontype is only passed to the procedure as a parameter.
        /// </summary>
        public string ExecuteProcFOTurnbrok(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnSettlement, DateTime tdTrandate, int tnOptionpremiumcheck, int tnIgnorecustodiantrad, int tnManualoverride, int tnOnlyInst, int tnOnlyFamily, string tcStartfamily, int tnOnlyClient, string tcStartClient, int tnOnlyScrip, string tcStartscrip, int tnInstitutionalmarket, double tnStrikeprice, string tcOptiontype, string tcMenuOptionType)
        {
            string errmessage;

            // The same "EQ"/"LU" rule applies here, tested on tcMenuOptionType. For example, a
            // call with tcMenuOptionType "LU" records code 1437 whatever tcOptiontype is.
            if (!String.IsNullOrWhiteSpace(tcMenuOptionType) && (tcMenuOptionType == "EQ" || tcMenuOptionType == "LU"))
            {
                dalLDClassLibrary hist = new dalLDClassLibrary(CurrUserObj);

                string lcMenuname, lcString;
                lcMenuname = "Institutional Trading Summary";
                lcString = "Exch=" + tcExchcode + " And Book=" + tcBooktypecode + " And Running=" + Convert.ToString(tnSettlement) + " And Client=" + tcStartClient + " And Scrip=" + tcStartscrip + " And Turnover=" + (tcMenuOptionType == "EQ" ? "Cash" : "Turnover") + " And HuberIndiaOnly=" + Convert.ToString(tnInstitutionalmarket);

                hist.OptionHistory(lcMenuname, lcString, (tcMenuOptionType == "EQ" ? 1435 : 1437), "OTHER", "", "", 0, true);
            }

            errmessage = null;
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand objDbCommand = null;
            try
            {
                // This is the only procedure this method runs; its parameter list differs from the
                // cash one only by strike price and option type.
                objDbCommand = DB.GetStoredProcCommand("RiskReports.usp_foturnbrok");
                DB.AddInParameter(objDbCommand, "p_firm", DbType.String, objclslib.gcFirmnumber);
                DB.AddInParameter(objDbCommand, "p_compcode", DbType.String, objclslib.gcFinancialyear);
                DB.AddInParameter(objDbCommand, "tcExchcode", DbType.String, tcExchcode);
                DB.AddInParameter(objDbCommand, "tcBooktype", DbType.String, tcBooktype);
                DB.AddInParameter(objDbCommand, "tcBooktypecode", DbType.String, tcBooktypecode);
                DB.AddInParameter(objDbCommand, "tnSettlement", DbType.Int32, tnSettlement);
                DB.AddInParameter(objDbCommand, "tdTrandate", DbType.Date, tdTrandate);
                DB.AddInParameter(objDbCommand, "tnOptionpremiumcheck", DbType.Int32, tnOptionpremiumcheck);
                DB.AddInParameter(objDbCommand, "tnIgnorecustodiantrad", DbType.Int32, tnIgnorecustodiantrad);
                DB.AddInParameter(objDbCommand, "tnManualoverride", DbType.Int32, tnManualoverride);
                DB.AddInParameter(objDbCommand, "tnOnlyInst", DbType.Int32, tnOnlyInst);
                DB.AddInParameter(objDbCommand, "tnOnlyFamily", DbType.Int32, 0);
                DB.AddInParameter(objDbCommand, "tcStartfamily", DbType.String, "");
                DB.AddInParameter(objDbCommand, "tcEndfamily", DbType.String, "");
                DB.AddInParameter(objDbCommand, "tnOnlyClient", DbType.Int32, tnOnlyClient);
                DB.AddInParameter(objDbCommand, "tcStartclient", DbType.String, tcStartClient);
                DB.AddInParameter(objDbCommand, "tcEndclient", DbType.String, tcStartClient);
                DB.AddInParameter(objDbCommand, "tnOnlyScrip", DbType.Int32, tnOnlyScrip);
                DB.AddInParameter(objDbCommand, "tcStartscrip", DbType.String, tcStartscrip);
                DB.AddInParameter(objDbCommand, "tcEndscrip", DbType.String, tcStartscrip);
                // The strike price is sent as a Double and the option type is sent unchanged, with
                // no validation here.
                DB.AddInParameter(objDbCommand, "tnStrikeprice", DbType.Double, tnStrikeprice);
                DB.AddInParameter(objDbCommand, "tcOptiontype", DbType.String, tcOptiontype);
                DB.AddInParameter(objDbCommand, "tnInstitutionalmarket", DbType.Int32, tnInstitutionalmarket);
                DB.AddInParameter(objDbCommand, "tnOptionexcercise", DbType.Int32, 1);
                int val = DB.ExecuteNonQuery(objDbCommand);
                errmessage = "Procedure Executed Successfully";

            }
            catch (Exception err)
            {
                // Before building the return string, the arguments are written as
                // semicolon-separated name=value text with the error message and firm number, so
                // failed runs leave a record in the SQL log.
                objclslib.WriteToSqlLog("tcExchcode=" + objclslib.gcFirmnumber + ";tcMenuOptionType=" + objclslib.gcFinancialyear + "tcExchcode=" + tcExchcode + ";" + "tcBooktype=" + tcBooktype + ";" + "tcBooktypecode=" + tcBooktypecode + ";" + "tnSettlement=" + tnSettlement + ";" + "tdTrandate=" + tdTrandate + ";" + "tnOptionpremiumcheck=" + tnOptionpremiumcheck + ";" + "tnIgnorecustodiantrad=" + tnIgnorecustodiantrad + ";" + "tnManualoverride=" + tnManualoverride + ";" + "tnOnlyInst=" + tnOnlyInst + ";" + "tnOnlyFamily=" + tnOnlyFamily + ";" + "tcStartfamily=" + tcStartfamily + ";" + "tcStartfamily=" + tcStartfamily + ";" + "tnOnlyClient=" + tnOnlyClient + ";" + "tcStartClient=" + tcStartClient + ";" + "tcStartClient=" + tcStartClient + ";" + "tnOnlyScrip=" + tnOnlyScrip + ";" + "tcStartscrip=" + tcStartscrip + ";" + "tcStartscrip=" + tcStartscrip + ";" + "tnInstitutionalmarket=" + tnInstitutionalmarket, err.Message, "RiskReports.usp_cashturnbrok", objclslib.gcFirmnumber, "", "");
                errmessage = "Error:" + err.Message;
               
            }
            finally
            {
                // The command is disposed whether execution succeeded, failed, or was never
                // created.
                objDbCommand?.Dispose();
            }
            return errmessage;
        }
    }
}
