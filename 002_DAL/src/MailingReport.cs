/*
 * Reads Oracle data for client mailing reports and FII confirmation files and returns it to
 * callers as DataTables and DataSets. Most methods build a connection string from the caller's
 * credentials, open their own connection, run a stored procedure or bound SQL, and fill an
 * adapter; a few go through an Enterprise Library Database obtained from DBConnection instead.
 * GetFiiConfirmation is the main path: it reads one per-client format row from FII_HEADER, builds
 * and runs a query for each client, merges the rows, adds two brokerage lookup tables and passes
 * the set to PrepareLevelDataSet for per-row numbering, rounding and value mapping. Failures are
 * appended to MailingReportErrorLog.txt under the download path; some methods then return null or
 * an empty table, and others rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.IO;
using Model;
using System.Data.Common;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace DAL
{
    /// <summary>
    /// Each public method takes its own credentials or user object and opens its own connection, so
    /// an instance keeps no open connection between calls and the methods can be called in any
    /// order.
    /// </summary>
    public class MailingReport
    {
        /// <summary>
        /// Set only by the user constructor, where it is passed to DBConnection.Initconnection
        /// together with the user.
        /// </summary>
        ldclasslibrary objDBComm = null;
        /// <summary>
        /// Holds the user given to the constructor; the parameterless constructor leaves it null.
        /// </summary>
        modUser objModUser = null;
        /// <summary>
        /// Static, so one Database instance is shared by every MailingReport object and every
        /// thread in the process.
        /// </summary>
        private static Microsoft.Practices.EnterpriseLibrary.Data.Database mCurGenDB;
        string scon;

        /// <summary>
        /// Stores the user and prepares the connection settings through
        /// DBConnection.Initconnection, with an empty last argument, before any query runs.
        /// </summary>
        public MailingReport(modUser currUser)
        {
            objDBComm = new ldclasslibrary();
            objModUser = currUser;
            DBConnection.Initconnection(currUser, objDBComm, "");
        }

        /// <summary>
        /// Leaves objDBComm and objModUser null; callers that use this form pass credentials to
        /// each method instead.
        /// </summary>
        public MailingReport()
        {

        }
        /// <summary>
        /// Joins the three values into a key/value connection string, so "db", "u" and "p" give
        /// "Data Source=db;User ID=u;Password=p". The values are inserted as they are, with no
        /// quoting.
        /// </summary>
        private string getOracleConnectionString(string UserName, string Password, string DataString)
        {
            string Connstring = "";
            Connstring = "Data Source=" + DataString + ";User ID=" + UserName + ";Password=" + Password + "";
            return Connstring;
        }


        /// <summary>
        /// Static accessor for mCurGenDB; a set from any instance replaces the Database that all
        /// other instances see.
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.Database currentDatabase
        {
            set
            {
                mCurGenDB = value;
            }
            get
            {
                return mCurGenDB;
            }
        }

        /// <summary>
        /// Runs LD_GETCLIENTCONTRACTPRAC, then reuses the same command and transaction for two
        /// selects over ldf_getclientcontractprac. It returns a DataSet whose table 0 holds the
        /// grouped trade and charge rows and whose table 1 holds DP charges summed per contract
        /// number. If any step throws, it rolls back, logs the error and returns null.
        /// </summary>
        public DataSet getClientContractDetail(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear, string clientcode, string Exchange, string EGroup, int SettlementNO, DateTime currDate)
        {
            // The using block closes the connection on every exit, including the return from the
            // catch.
            using (OracleConnection OraConn = new OracleConnection(getOracleConnectionString(UserName, Password, DataString)))
            {
                OracleTransaction objTransaction;
                DataTable dt;
                DataTable dt2;
                OracleCommand objCmd;
                OraConn.Open();
                // Both selects share this transaction, which is committed on success and rolled
                // back in the catch.
                objTransaction = OraConn.BeginTransaction();
                dt = new DataTable();
                dt2 = new DataTable();
                objCmd = new OracleCommand();
                try
                {
                    objCmd.Transaction = objTransaction;
                    OracleDataAdapter adp = new OracleDataAdapter();
                    objCmd.Connection = OraConn;
                    objCmd.CommandText = "LD_GETCLIENTCONTRACTPRAC";
                    objCmd.CommandType = CommandType.StoredProcedure;
                    // BindByName is still false here, so these parameters bind by position and
                    // their order must match the procedure's parameter list.
                    objCmd.Parameters.Add("SEXCH_SEG", OracleDbType.Varchar2).Value = FirmNumber;
                    objCmd.Parameters.Add("SFIN_YEAR", OracleDbType.Varchar2).Value = FinancialYear;
                    objCmd.Parameters.Add("SFAXYEAR", OracleDbType.Varchar2).Value = FinancialYear;
                    objCmd.Parameters.Add("currdate_", OracleDbType.Decimal).Value = "";
                    objCmd.Parameters.Add("sExchange", OracleDbType.Varchar2).Value = Exchange;
                    objCmd.Parameters.Add("sEgroup", OracleDbType.Varchar2).Value = EGroup;
                    objCmd.Parameters.Add("Startvalun", OracleDbType.Decimal).Value = SettlementNO;
                    objCmd.Parameters.Add("Dofcontsdt", OracleDbType.Date).Value = currDate;
                    objCmd.Parameters.Add("scode", OracleDbType.Varchar2).Value = clientcode;
                    objCmd.Parameters.Add("sclient_id", OracleDbType.Varchar2).Value = clientcode;
                    // ExecuteScalar executes the procedure through this command before the command
                    // is switched to text mode.
                    var Familycode = objCmd.ExecuteScalar();
                    // Switching the type and clearing the old parameters lets the same command
                    // object carry the text queries; without Clear, the procedure's ten parameters
                    // would still be attached.
                    objCmd.CommandType = CommandType.Text;
                    objCmd.Parameters.Clear();
                    // BindByName makes :FirmNumber bind by its name rather than by position, which
                    // the text queries need because they use named placeholders.
                    objCmd.BindByName = true;
                    objCmd.Parameters.Add("FirmNumber", OracleDbType.Varchar2).Value = FirmNumber;
                    StringBuilder strSelquery1 = new StringBuilder("");
                    strSelquery1.Append(" SELECT A.family, A.group_name, A.sett_no, A.sett_type, A.Exch_Seg, A.Exch, A.Trade_No, ");
                    strSelquery1.Append(" A.Trade_Date, A.S_B, A.Marketrate, A.quantity, A.Par_Value, ");
                    // Rows are filtered to s_type TURN with trade_brokerage TRUE. They are grouped
                    // on every selected column, so identical rows collapse into one, and ordered
                    // by family and then by trade date.
                    strSelquery1.Append(" A.b_baseserviceTax, A.b_brokernote, A.b_dpcharges, A.b_exchangetransactioncharges, A.b_otheradvalorem, A.b_saucharges, A.b_sebiturnovercharges, A.b_sebturntaxcharges, A.b_stampduty, A.b_taxonotherexp, A.b_taxonbrok, A.b_taxontransaction, A.b_basicserviceTax, A.Maximum_Brokrage, A.Minimum_Brokrage, A.Brokpaisequr, A.brokpaisecurtype, A.Trade_Brokerage ,A.Outstanding_date FROM table(ldf_getclientcontractprac(:FirmNumber , '1/APR/2014', 20142015, 1, 'CDS', 'NA', 'OTH','520480' , '07/JAN/2015' ,'520480')) A WHERE A.s_type = 'TURN' AND A.trade_brokerage = 'TRUE' GROUP BY A.family, A.group_name, A.sett_no, A.sett_type, A.Exch_Seg, A.Exch, A.Trade_No, A.Trade_Date, A.S_B, A.Marketrate, A.quantity, A.Par_Value, A.b_baseserviceTax, A.b_brokernote, A.b_dpcharges, A.b_exchangetransactioncharges, A.b_otheradvalorem, A.b_saucharges, A.b_sebiturnovercharges, A.b_sebturntaxcharges, A.b_stampduty, A.b_taxonotherexp, A.b_taxonbrok, A.b_taxontransaction, A.b_basicserviceTax, A.Maximum_Brokrage, A.Minimum_Brokrage,A.Brokpaisequr, A.brokpaisecurtype, A.Trade_Brokerage,A.Outstanding_date ORDER BY A.family, to_date(A.Trade_date) ");
                    objCmd.CommandText = Convert.ToString(strSelquery1);
                    objCmd.Connection = OraConn;
                    adp.SelectCommand = objCmd;
                    // The adapter uses objCmd as it stands, so the query runs on the already open
                    // connection under objTransaction.
                    var affect1 = adp.Fill(dt);
                    // Only CommandText is replaced, so the :FirmNumber parameter bound for the
                    // first select is reused here. nvl turns a contract whose DP charges sum to
                    // null into 0.00.
                    objCmd.CommandText = "SELECT nvl(sum(A.b_dpcharges),0.00) dpcharges,A.contno FROM table(ldf_getclientcontractprac(:FirmNumber , '1/APR/2014', 20142015, 1, 'CDS', 'NA', 'OTH','520480' , '07/JAN/2015' ,'520480')) A GROUP BY A.contno ORDER BY A.contno";
                    objCmd.Connection = OraConn;
                    adp.SelectCommand = objCmd;
                    var lresult = adp.Fill(dt2);

                    // Commit runs before the DataSet is built, so a failure during commit lands in
                    // the catch and the method returns null.
                    objTransaction.Commit();
                    OraConn.Close();
                    // The two filled tables are attached in order, so callers find the detail rows
                    // at index 0 and the per-contract totals at index 1.
                    DataSet dsnew = new DataSet();
                    dsnew.Tables.Add(dt);
                    dsnew.Tables.Add(dt2);
                    return dsnew;
                }
                catch (Exception ex)
                {
                    // Rollback happens before the log write, so an error while writing the log
                    // cannot leave the transaction open.
                    objTransaction.Rollback();
                    OraConn.Close();
                    File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "Error From getClientContractDetail:  " + ex.Message);
                    return null;
                }
                finally
                {
                    // Disposes the command on both the success path and the error path.
                    if (objCmd != null)
                    {
                        objCmd.Dispose();
                    }
                }
            }

        }
        /// <summary>
        /// Selects every reporting column from CM_MARGIN_SPAN for rows whose CLNT_CD equals
        /// FirmNumber. On error it logs and returns the table as far as it was filled, usually
        /// empty, rather than null or an exception.
        /// </summary>
        public DataTable getDetail(string UserName, string Password, string Datastring, string FirmNumber)
        {
            StringBuilder strSelquery = new StringBuilder();
            strSelquery.Append("  SELECT FAMILY , GROUP_NAME , SETT_NO , SETT_TYPE , Exch_Seg , Exch , Trade_No , Order_No , Trade_Time , ");
            strSelquery.Append("  Order_Time , Trade_Date , S_B , Sell_Buy , Sauda_Date , Status , au_pr_flag , Market_Type , Mkt_Rate ,");
            strSelquery.Append("  total_brokerage , total_taxonbrok , b_stampduty , b_samatrax , b_taxontransaction , b_sebistax , b_saucharges , b_sebiturnovercharges , b_taxonotherexp , ");
            strSelquery.Append("  b_brokernote , b_exchangetransactioncharges , b_internetorphonetrading , b_realizedprofit ,  b_clearence ,   ");
            strSelquery.Append("  b_taxonclearence , b_otheradvalorem , b_sttchrs , b_trantaxnotincbrok , b_incomtaxonbrok , b_recofeeonbrok , b_cessonincmtaxBRO , b_serviceonrecofee , ");
            strSelquery.Append("  b_edultaxonservicetax , b_shecessonservicetax , b_advancetax27onBRO , b_educationcessonitaxBRO , b_shecessonitaxBRO , b_basicserviceTax , ");
            strSelquery.Append("  b_servicecharges , b_exgstampduty , b_cmdttax , b_cmdtotoregcharges , b_otheradvaloremchrs , b_upcustdutychrs , b_cmdtturnovertax , b_mktrate , b_eduservicecharges , ");
            strSelquery.Append("  b_levycessonservicetax , b_swachhbharattaxonserchrg , b_krushikalyantaxonserchrg , totalsttaxnsc , totalstnsc , totaltransncharges , totalserncharges , stt_rate ,");
            strSelquery.Append("  b_brokernoteExchCM , b_SEBITaxCM , b_TransactionChargesCM , b_clearingCharges , b_CMTTaxCM , b_STTCM , b_StdTaxTransNotToIncomTax , ");
            strSelquery.Append("  b_IncomeTaxwithheldued , b_EduCesswithheld , b_SHECesswithheld , b_MarketType , b_RecofeeWithServicetaxbookdin , b_RecofeeBookedinBRO , b_OtherTaxLevybookedinbro , ");
            strSelquery.Append("  b_CMCompCharges , b_BrokEduCess , b_BrokSheCess , b_CustomDuty , b_CMTCompCharges , b_CMTRecofeeEduCess , b_CMTRecofeeSheCess , b_SwachhBharatBrok , b_SwachhBharatCMT , ");
            strSelquery.Append("  b_KrishiKalyankarBrok , b_KrishiKalyanCMT , b_ActualComAmt , b_BaseServTax , b_ActualComAmt_spl , b_InclusiveComAmt , b_BrokerageRate , b_ExposureBrok , ");
            strSelquery.Append("  b_ExposureCMT , b_UserGroup , b_NetTradeMargin , b_BrokerageRate_Relative , b_ActalBrok_before_Revision , b_BaseServTax_BeforeRevision ,");
            strSelquery.Append("   b_User_Description , b_User_Category , b_SwachhBharatNotToIncludeTax , b_SwachhBharatIncludeIntax , b_KrushiKalyankarIncludeInTax , c_SwachhBharatSTT , ");
            // TO_CHAR turns these numeric columns into strings, so the resulting DataTable types
            // them as text rather than as decimal.
            strSelquery.Append("  c_SwachhBharatBrokerage , c_KrushiKalyanSTT , c_KrushiKalyanBrokerage , b_SEBITax , b_TransactionCharges , b_CMTax , b_CMCharges , TO_CHAR(b_STT) AS b_STT , b_StdTaxTransToIncomTax , ");
            strSelquery.Append("  TO_CHAR(b_IncomeTaxWithheld) AS b_IncomeTaxWithheld , TO_CHAR(b_EduCessWithHeld) AS b_EduCessWithHeld , TO_CHAR(b_SheCessWithHeld) AS b_SheCessWithHeld , TO_CHAR(b_RecofeeWithServiceTaxBooke) AS b_RecofeeWithServiceTaxBooke , ");
            strSelquery.Append("  TO_CHAR(b_RecofeeBookedInBRO) AS b_RecofeeBookedInBRO , b_StatutoryLevyBookedInBro , TO_CHAR(b_Bro_EduCess) AS b_Bro_EduCess , ");
            strSelquery.Append("  TO_CHAR(b_Bro_SheCess) AS b_Bro_SheCess , TO_CHAR(b_CMT_EduCess) AS b_CMT_EduCess , TO_CHAR(b_CMT_SheCess) AS b_CMT_SheCess , TO_CHAR(b_CMT_RecofeeEduCess) AS b_CMT_RecofeeEduCess , ");
            strSelquery.Append("  TO_CHAR(b_CMT_RecofeeSheCess) AS b_CMT_RecofeeSheCess , TO_CHAR(b_SwBh_Bro) AS b_SwBh_Bro , TO_CHAR(b_SwBh_Tr) AS b_SwBh_Tr , TO_CHAR(b_KK_Bro) AS b_KK_Bro , ");
            // EXH holds the exchange code when PAGE_BREAK is EXCHANGE and the literal 'dummy'
            // otherwise, because both branches of the inner DECODE return the same value.
            strSelquery.Append("  TO_CHAR(b_KK_Tr) AS b_KK_Tr , b_BROKTAXGROUP ,DECODE(PAGE_BREAK,'EXCHANGE',EXH_CODE,DECODE(last_page,1,'dummy','dummy')) EXH FROM CM_MARGIN_SPAN WHERE CLNT_CD = :FirmNumber");
            DataTable dt = new DataTable();
            try
            {
                // The connection is opened explicitly and disposed in the finally below, which
                // also discards the transaction that is never committed.
                OracleConnection OraConn = new OracleConnection(getOracleConnectionString(UserName, Password, Datastring));
                OracleTransaction objTransaction;
                OracleCommand objCmd;
                try
                {
                    OraConn.Open();
                    objTransaction = OraConn.BeginTransaction();
                    DataTable dt2 = new DataTable();
                    using (objCmd = new OracleCommand())
                    {
                        OracleDataAdapter adp = new OracleDataAdapter();
                        objCmd.Connection = OraConn;
                        objCmd.CommandType = CommandType.Text;
                        objCmd.CommandText = Convert.ToString(strSelquery);
                        objCmd.BindByName = true;
                        // This Add overload takes a name and a value, and ODP.NET infers the
                        // Oracle type from the .NET string.
                        objCmd.Parameters.Add("FirmNumber", FirmNumber);
                        adp.SelectCommand = objCmd;
                        // The query has no ORDER BY, so rows arrive in whatever order the database
                        // returns them.
                        var lresult = adp.Fill(dt);
                    }

                }
                finally
                {
                    if (OraConn != null)
                    {
                        OraConn.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "Error From Method getDetail:  " + ex.Message);
            }
            // dt is created before the try, so this line never returns null.
            return dt;
        }

        /// <summary>
        /// Appends lcQuery as a single line to ExceptionLog.txt in the application's base
        /// directory, creating the file first if it does not exist.
        /// </summary>
        public void Writelog(string lcQuery)
        {
            string machinename;
            Int32 cores;
            string OSVERSION;
            Int64 WorkingSet;
            Boolean HasShutValue;
            string viewUser;

            FileStream lFs = null;
            StreamWriter lSw = null;
            String projectforlder = System.AppDomain.CurrentDomain.BaseDirectory.ToString();
            // Opening with OpenOrCreate and closing at once makes sure the file exists before the
            // append below.
            FileStream fsNew = new FileStream(projectforlder + "ExceptionLog.txt", FileMode.OpenOrCreate,
                                   FileAccess.ReadWrite);
            StreamWriter swNew = new StreamWriter(fsNew);
            swNew.Close();
            fsNew.Close();

            machinename = Environment.MachineName;
            cores = Environment.ProcessorCount;
            OSVERSION = Environment.OSVersion.ToString();
            WorkingSet = Environment.WorkingSet;
            HasShutValue = Environment.HasShutdownStarted;
            viewUser = Environment.UserName.ToString();
            // FileMode.Append with write-only access places the stream at the end, so each call
            // adds one line after the existing text.
            lFs = new FileStream(projectforlder + "ExceptionLog.txt", FileMode.Append, FileAccess.Write);
            lSw = new StreamWriter(lFs);
            lSw.WriteLine(lcQuery);
            // Closing the writer also flushes it and closes lFs; without this, the line could stay
            // in the buffer.
            lSw.Close();
            return;
        }

        /// <summary>
        /// Uses the same column list as getDetail, narrowed by exchange segment, group and
        /// settlement number. There is no catch, so connection and query errors reach the caller;
        /// the using blocks dispose the connection and command on every exit.
        /// </summary>
        public DataTable getClientDetails(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear, DateTime currDate, Int32 vallan, string Exchange, string EGroup)
        {
            using (OracleConnection ora = new OracleConnection(getOracleConnectionString(UserName, Password, DataString)))
            {
                using (OracleCommand objCmd = new OracleCommand())
                {
                    // The connection is never opened here; Fill opens a closed connection for the
                    // duration of the query and closes it again.
                    OracleDataAdapter adp = new OracleDataAdapter();
                    objCmd.Connection = ora;
                    StringBuilder strSelquery = new StringBuilder();
                    strSelquery.Append(" SELECT FAMILY , GROUP_NAME , SETT_NO , SETT_TYPE , Exch_Seg , Exch , Trade_No , Order_No , Trade_Time , ");
                    strSelquery.Append(" Order_Time , Trade_Date , S_B , Sell_Buy , Sauda_Date , Status , au_pr_flag , Market_Type , Mkt_Rate ,");
                    strSelquery.Append(" total_brokerage , total_taxonbrok , b_stampduty , b_samatrax , b_taxontransaction , b_sebistax , b_saucharges , b_sebiturnovercharges , b_taxonotherexp , ");
                    strSelquery.Append(" b_brokernote , b_exchangetransactioncharges , b_internetorphonetrading , b_realizedprofit ,  b_clearence ,  ");
                    strSelquery.Append(" b_taxonclearence , b_otheradvalorem , b_sttchrs , b_trantaxnotincbrok , b_incomtaxonbrok , b_recofeeonbrok , b_cessonincmtaxBRO , b_serviceonrecofee , ");
                    strSelquery.Append(" b_edultaxonservicetax , b_shecessonservicetax , b_advancetax27onBRO , b_educationcessonitaxBRO , b_shecessonitaxBRO , b_basicserviceTax , ");
                    strSelquery.Append(" b_servicecharges , b_exgstampduty , b_cmdttax , b_cmdtotoregcharges , b_otheradvaloremchrs , b_upcustdutychrs , b_cmdtturnovertax , b_mktrate , b_eduservicecharges , ");
                    strSelquery.Append(" b_levycessonservicetax , b_swachhbharattaxonserchrg , b_krushikalyantaxonserchrg , totalsttaxnsc , totalstnsc , totaltransncharges , totalserncharges , stt_rate ,");
                    strSelquery.Append(" b_brokernoteExchCM , b_SEBITaxCM , b_TransactionChargesCM , b_clearingCharges , b_CMTTaxCM , b_STTCM , b_StdTaxTransNotToIncomTax , ");
                    strSelquery.Append(" b_IncomeTaxwithheldued , b_EduCesswithheld , b_SHECesswithheld , b_MarketType , b_RecofeeWithServicetaxbookdin , b_RecofeeBookedinBRO , b_OtherTaxLevybookedinbro , ");
                    strSelquery.Append(" b_CMCompCharges , b_BrokEduCess , b_BrokSheCess , b_CustomDuty , b_CMTCompCharges , b_CMTRecofeeEduCess , b_CMTRecofeeSheCess , b_SwachhBharatBrok , b_SwachhBharatCMT , ");
                    strSelquery.Append(" b_KrishiKalyankarBrok , b_KrishiKalyanCMT , b_ActualComAmt , b_BaseServTax , b_ActualComAmt_spl , b_InclusiveComAmt , b_BrokerageRate , b_ExposureBrok , ");
                    strSelquery.Append(" b_ExposureCMT , b_UserGroup , b_NetTradeMargin , b_BrokerageRate_Relative , b_ActalBrok_before_Revision , b_BaseServTax_BeforeRevision , ");
                    strSelquery.Append(" b_User_Description , b_User_Category , b_SwachhBharatNotToIncludeTax , b_SwachhBharatIncludeIntax , b_KrushiKalyankarIncludeInTax , c_SwachhBharatSTT , ");
                    strSelquery.Append(" c_SwachhBharatBrokerage , c_KrushiKalyanSTT , c_KrushiKalyanBrokerage , b_SEBITax , b_TransactionCharges , b_CMTax , b_CMCharges , TO_CHAR(b_STT) AS b_STT , b_StdTaxTransToIncomTax , ");
                    strSelquery.Append(" TO_CHAR(b_IncomeTaxWithheld) AS b_IncomeTaxWithheld , TO_CHAR(b_EduCessWithHeld) AS b_EduCessWithHeld , TO_CHAR(b_SheCessWithHeld) AS b_SheCessWithHeld , TO_CHAR(b_RecofeeWithServiceTaxBooke) AS b_RecofeeWithServiceTaxBooke , ");
                    strSelquery.Append(" TO_CHAR(b_RecofeeBookedInBRO) AS b_RecofeeBookedInBRO , b_StatutoryLevyBookedInBro , TO_CHAR(b_Bro_EduCess) AS b_Bro_EduCess , ");
                    strSelquery.Append(" TO_CHAR(b_Bro_SheCess) AS b_Bro_SheCess , TO_CHAR(b_CMT_EduCess) AS b_CMT_EduCess , TO_CHAR(b_CMT_SheCess) AS b_CMT_SheCess , TO_CHAR(b_CMT_RecofeeEduCess) AS b_CMT_RecofeeEduCess , ");
                    strSelquery.Append(" TO_CHAR(b_CMT_RecofeeSheCess) AS b_CMT_RecofeeSheCess , TO_CHAR(b_SwBh_Bro) AS b_SwBh_Bro , TO_CHAR(b_SwBh_Tr) AS b_SwBh_Tr , TO_CHAR(b_KK_Bro) AS b_KK_Bro , ");
                    strSelquery.Append(" TO_CHAR(b_KK_Tr) AS b_KK_Tr , b_BROKTAXGROUP ,DECODE(PAGE_BREAK,'EXCHANGE',EXH_CODE,DECODE(last_page,1,'dummy','dummy')) EXH FROM CM_MARGIN_SPAN WHERE CLNT_CD = :FirmNumber AND Exch_Seg = :Exchange AND E_GROUP = :EGroup AND Sett_No = :vallan ");

                    objCmd.CommandText = Convert.ToString(strSelquery);
                    objCmd.CommandType = CommandType.Text;
                    objCmd.BindByName = true;
                    // With BindByName, each value is matched to its :name placeholder, so the
                    // order of these Add calls does not matter; vallan is bound as an int against
                    // Sett_No.
                    objCmd.Parameters.Add("FirmNumber", FirmNumber);
                    objCmd.Parameters.Add("Exchange", Exchange);
                    objCmd.Parameters.Add("EGroup", EGroup);
                    objCmd.Parameters.Add("vallan", vallan);
                    adp.SelectCommand = objCmd;
                    DataSet ds = new DataSet();
                    var affect = adp.Fill(ds);
                    DataTable dttable = new DataTable();
                    // Fill adds a table for the select's result, so index 0 holds the matching
                    // rows, which may be none.
                    return ds.Tables[0];
                }
            }
        }

        /// <summary>
        /// Calls LD_GETMARGINRMSCRIPTMSENEW through the Enterprise Library Database built for the
        /// given credentials and returns the first result table. Any exception is caught and null
        /// is returned, so callers must check for null.
        /// </summary>
        public DataTable getDailyReportUSDetail(string Username, string Password, string dataString, string FirmNumber, string ExchangeCode, string Egroup, int Vallan, string ClientCode, DateTime date)
        {
            try
            {
                DataTable dt = new DataTable();
                Microsoft.Practices.EnterpriseLibrary.Data.Database objconn = DBConnection.GetDatabase(Username, Password, dataString, "");
                DbCommand objDbCommand = objconn.GetStoredProcCommand("LD_GETMARGINRMSCRIPTMSENEW");
                // The ref cursor output is added directly to the underlying OracleCommand because
                // DbType has no cursor type. The cast assumes the Database produces OracleCommand
                // objects; if it does not, the cast throws and the catch returns null.
                OracleParameter objOraPara2 = ((OracleCommand)objDbCommand).Parameters.Add("p_cur", OracleDbType.RefCursor, ParameterDirection.Output);
                objconn.AddInParameter(objDbCommand, "p_client", DbType.String, FirmNumber);
                // date.Date drops the time of day, so any time on the same day passes the same
                // value.
                objconn.AddInParameter(objDbCommand, "p_date", DbType.Date, date.Date);
                objconn.AddInParameter(objDbCommand, "p_clientcode", DbType.String, ClientCode);
                // The rows read from the p_cur ref cursor arrive as the first table of the
                // returned set.
                DataSet dsdetail = objconn.ExecuteDataSet(objDbCommand);
                if (dsdetail != null)
                    dt = dsdetail.Tables[0];
                // If ExecuteDataSet returns null, dt is still the empty table created above rather
                // than null.
                return dt;
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// Runs LD_GETMARGINRMSNEW with all five filters and returns its first result table, or
        /// null if anything throws.
        /// </summary>
        public DataTable getUsMseXLS(string FirmNumber, string ExchangeCode, string Egroup, Int32 Vallan, string ClientCode)
        {
            try
            {
                DataTable dt = new DataTable();
                // Unlike getDailyReportUSDetail, this builds a GenericDatabase from the connection
                // string and provider held by DBConnection, so no per-call credentials are
                // involved.
                Microsoft.Practices.EnterpriseLibrary.Data.Database objconn = new Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase(DBConnection.getConnectionString(), DBConnection.GetDbProvider());
                DbCommand objDbCommand = objconn.GetStoredProcCommand("LD_GETMARGINRMSNEW");
                // As in getDailyReportUSDetail, the cursor parameter is added on the OracleCommand
                // itself, which requires the cast to succeed.
                OracleParameter objOraPara2 = ((OracleCommand)objDbCommand).Parameters.Add("p_cur", OracleDbType.RefCursor, ParameterDirection.Output);
                objconn.AddInParameter(objDbCommand, "p_client", DbType.String, FirmNumber);
                objconn.AddInParameter(objDbCommand, "p_ExchSeg", DbType.String, ExchangeCode);
                objconn.AddInParameter(objDbCommand, "p_egroup", DbType.String, Egroup);
                objconn.AddInParameter(objDbCommand, "p_vallan", DbType.Int32, Vallan);
                objconn.AddInParameter(objDbCommand, "p_clientcode", DbType.String, ClientCode);
                DataSet dsdetail = objconn.ExecuteDataSet(objDbCommand);
                if (dsdetail != null)
                {
                    dt = dsdetail.Tables[0];
                }
                return dt;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the FII confirmation data for one client format. It reads the format row, returns
        /// its layout through the out parameters, runs the configured query once per client, merges
        /// the rows, appends the BROK and BROK_SERVICE_TAX lookup tables and post-processes the set
        /// with PrepareLevelDataSet. Errors are logged and rethrown.
        /// </summary>
        public DataSet GetFiiConfirmation(string UserName, string Password, string DataString, string FirmNumber, Int32 FinancialYear, string ClientCode, int FormatNumber, string Segment, DateTime doftran, out string Header, out List<string> lstHeader, out List<string> lstFooter, out FiiXls outFiiXls, List<string> Clients = null, string Exchange = "", bool ExchangeWiseSheets = false, bool IsBuySell = false)
        {
            DataSet ds = null;
            DataSet ds2 = null;
            DataRow drModule;
            StringBuilder strSql = null;
            String sHeader = string.Empty;

            // The lists are created up front, so callers get empty, non-null lists when no format
            // row exists.
            lstHeader = new List<string>();
            lstFooter = new List<string>();
            FiiXls mFiiXls = null;
            DataTable dtMain = null;

            try
            {
                // ClientCode, FormatNumber and Segment together select the format rows; only the
                // first matching row is used below.
                String sQueryClientformat = @"SELECT * FROM FII_HEADER WHERE CLIENT_CODE = :ClientCode AND ROWNO = :FormatNumber AND SEGMENT = :Segment";

                strSql = new StringBuilder(sQueryClientformat);
                using (OracleConnection OraConn = new OracleConnection(getOracleConnectionString(UserName, Password, DataString)))
                {
                    // The adapter opens and closes the connection around each Fill, so each of the
                    // fills below runs on its own open.
                    OracleDataAdapter adp = new OracleDataAdapter(strSql.ToString(), OraConn);
                    adp.SelectCommand.BindByName = true;
                    adp.SelectCommand.Parameters.Add("ClientCode", ClientCode);
                    adp.SelectCommand.Parameters.Add("FormatNumber", FormatNumber);
                    adp.SelectCommand.Parameters.Add("Segment", Segment);
                    ds = new DataSet();
                    DataTable dt = new DataTable();

                    var count = adp.Fill(ds);
                    // If no row matches, the method skips to the end and returns this DataSet with
                    // its empty FII_HEADER table, a null FiiXls and an empty Header.
                    if (ds != null) dt = ds.Tables[0];

                    if (dt.Rows.Count > 0)
                    {
                        drModule = dt.Rows[0];
                        // Each value is read with Convert.ToString, which turns DBNull into an
                        // empty string rather than null; the later check of TradeWise against ""
                        // relies on this.
                        mFiiXls = new FiiXls
                        {
                            EmailBody = Convert.ToString(drModule["EMAIL_BODY"])
                                    ,
                            EmailID = Convert.ToString(drModule["EMAILID"])
                                    ,
                            EmailSubject = Convert.ToString(drModule["EMAIL_SUBJECT"])
                                    ,
                            FileName = Convert.ToString(drModule["FILE_NAME"])
                                    ,
                            FileSpaerator = Convert.ToString(drModule["FILE_SPAERATOR"])
                                    ,
                            Filetype = Convert.ToString(drModule["FILE_TYPE"])
                                    ,
                            GroupbyTotal = Convert.ToString(drModule["GROUPBY_TOTAL"])
                                    ,
                            TradeWise = Convert.ToString(drModule["TRADE_WISE_PNL"]),
                            VerticalContract = Convert.ToString(drModule["VERTICAL_CONTRACT"])
                        };

                        //Header rows
                        for (int i = 1; i <= 13; i++)
                        {
                            // Always reads HEADERROW1 to HEADERROW13 and FOOTERROW1 to
                            // FOOTERROW13. Both lists therefore end up with exactly 13 entries,
                            // and FII_HEADER must have all 26 columns or the indexer throws.
                            lstHeader.Add(Convert.ToString(drModule["HEADERROW" + i]));
                            lstFooter.Add(Convert.ToString(drModule["FOOTERROW" + i]));
                        }

                        sHeader = Convert.ToString(drModule["HEADERCOLUMNS"]);

                        string sColumnNames = Convert.ToString(drModule["COLUMNNAMES"]);
                        string sTable = Convert.ToString(drModule["TABLENAME"]);
                        string sWhere = Convert.ToString(drModule["WHERECONDITION"]);
                        string sSortOrder = Convert.ToString(drModule["SORTORDER"]);
                        // NSE is mapped to NSEFO for the query filters; every other segment is
                        // used unchanged.
                        string sExchanage = Segment.Equals("NSE") ? "NSEFO" : Segment;
                        ds = new DataSet();
                        // When no explicit list is given, the single ClientCode is used, so the
                        // loop below still runs once.
                        if (Clients == null)
                        {
                            var lstClients = new List<string>();
                            lstClients.Add(ClientCode);
                            Clients = lstClients;
                        }
                        // dtMain starts empty, so if no client query runs, the returned set still
                        // holds an empty first table.
                        dtMain = new DataTable();
                        bool bIsClonned = false;
                        // Each pass builds the query text, binds the current client to :Client and
                        // adds that client's rows to dtMain.
                        foreach (var client in Clients)
                        {
                            strSql = new StringBuilder(string.Empty);

                            if (!string.IsNullOrWhiteSpace(sColumnNames))
                            {
                                // BFO expands to the two exchange segments BSE and BSXCUR; any
                                // other value, such as NSEFO, becomes UPPER(EXCH_SEG) IN
                                // ('NSEFO').
                                string sExchangeCond = sExchanage.ToUpperInvariant().Equals("BFO") ? string.Format(" UPPER(EXCH_SEG) IN ('BSE','BSXCUR')") : string.Format(" UPPER(EXCH_SEG) IN ('{0}')", sExchanage);
                                // The CASE relabels BSE and BSXCUR rows as BFO and gives every
                                // other row the mapped segment name, so the output's EXCH_SEG
                                // carries one label per report.
                                string sExchSegCol = sExchangeCond + string.Format(" , CASE when UPPER(EXCH_SEG) IN ('BSE','BSXCUR') then 'BFO' else '{0}' end as EXCH_SEG", sExchanage);

                                sColumnNames = sColumnNames + sExchSegCol;

                                //To repeat each row for ExchageWise Seg else single row
                                if (ExchangeWiseSheets)
                                {
                                    // Rows that meet the exchange condition get the segment name
                                    // in IS_EXCHANGE_WISE_COLUMN; all other rows get an empty
                                    // string.
                                    sColumnNames = string.Format("{0},(CASE WHEN {1} THEN '{2}' else '' END) IS_EXCHANGE_WISE_COLUMN", sColumnNames, sExchangeCond, sExchanage);
                                }

                                //To repeat each row for Buy Sell loop else single row
                                if (IsBuySell)
                                {
                                    // Builds IS_BUY_SELL_COLUMN the same way, keyed on TRADE.S_B
                                    // being BUY or SELL in any letter case.
                                    sColumnNames = string.Format("{0},(CASE WHEN {1} THEN '{2}' else '' END) IS_BUY_SELL_COLUMN", sColumnNames, "UPPER(TRADE.S_B) IN ('BUY','SELL')", sExchanage);
                                }

                                string sContractCondition = string.Format("UPPER(Daytype) = 'CONTRACT' AND FINYEAR = " + FinancialYear + " AND SEGMENT='{0}'", sExchanage);
                                sColumnNames = string.Format("", sColumnNames, sContractCondition);
                            }

                            if (!string.IsNullOrWhiteSpace(sWhere))
                            {
                                if (ExchangeWiseSheets)
                                {
                                    sWhere = string.Format("{0},(CASE WHEN {1} THEN '{2}' else '' END) IS_EXCHANGE_WISE_COLUMN", sWhere, "", sExchanage);
                                }

                                if (IsBuySell)
                                {
                                    sWhere = string.Format("{0},(CASE WHEN {1} THEN '{2}' else '' END) IS_BUY_SELL_COLUMN", sWhere, "", sExchanage);
                                }

                                string sGrossAmoutCondition = string.Format(" UPPER(Daytype) = 'GROSS' AND FINYEAR = " + FinancialYear + " AND SEGMENT='{0}'", sExchanage);
                                sWhere = string.Format("", sWhere, sGrossAmoutCondition);
                            }

                            // A query runs only when both the column list and the table name are
                            // present; otherwise this client adds no rows.
                            if (!(string.IsNullOrWhiteSpace(sColumnNames) || string.IsNullOrWhiteSpace(sTable)))
                            {
                                string sSegment = string.Empty;
                                strSql = new StringBuilder(string.Format("SELECT {0} FROM {1}", sColumnNames, sTable));
                                sSegment = Segment.Equals("NSE") ? "NSEFO" : Segment;
                                // The Exchange argument chooses the last condition. A blank value
                                // gives 1=1; any other value adds BTRADE rows, or TURN rows for
                                // the bound segment and BRK_TRD value. SAUDA_DATE is compared with
                                // the transaction date as text: the day, the abbreviated month
                                // name in the current culture and a two-digit year.
                                strSql.Append(string.Format("{0} WHERE TRADE.CLNT_CD = :Client AND ({1}) AND TRADE.SAUDA_DATE = '{2}' AND {3} ", FirmNumber, sSegment, doftran.ToString("dd-MMM-yy"), string.IsNullOrWhiteSpace(Exchange) ? " 1=1 " : " TRADE.S_TYPE= 'BTRADE' OR ( UPPER(S_TYPE) = 'TURN' AND TRADE.EXCH_SEG = :ExchSegment AND UPPER(BRK_TRD)=:Exchange) "));
                                if (!string.IsNullOrWhiteSpace(sWhere))
                                {
                                    // With an empty TRADE_WISE_PNL, the where text is appended as
                                    // it is. Otherwise it is followed by UNION for NSE, which
                                    // drops duplicate rows, or by UNION ALL for other segments,
                                    // which keeps them.
                                    strSql.Append(mFiiXls.TradeWise.Equals("") ? sWhere : sWhere + (Segment.Equals("NSE") ? "\nUNION\n" : "\nUNION ALL\n"));
                                }

                                // The final SQL is written to the log before it runs, so the text
                                // of a failing query can be read from the log afterwards.
                                File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", Environment.NewLine + strSql.ToString() + ";\n\n");

                                adp = new OracleDataAdapter(strSql.ToString(), OraConn);
                                adp.SelectCommand.BindByName = true;
                                adp.SelectCommand.Parameters.Add("Client", client);
                                // The two extra parameters are bound only when Exchange is
                                // non-blank, matching the placeholders that exist only in that
                                // branch of the query text.
                                if (!string.IsNullOrWhiteSpace(Exchange))
                                {
                                    adp.SelectCommand.Parameters.Add("ExchSegment", sSegment);
                                    adp.SelectCommand.Parameters.Add("Exchange", Exchange);
                                }
                                ds2 = new DataSet();
                                var res = adp.Fill(ds2);

                                if (ds2 != null && ds2.Tables.Count > 0)
                                {
                                    // The first result that comes back supplies the schema through
                                    // Clone. Rows from that client and from every later client are
                                    // then copied into the clone with ImportRow, which keeps both
                                    // their values and their row state.
                                    if (!bIsClonned)
                                    {
                                        dtMain = ds2.Tables[0].Clone();
                                    }
                                    bIsClonned = true;

                                    foreach (DataRow row in ds2.Tables[0].Rows)
                                        dtMain.ImportRow(row);
                                }

                            }
                        }
                        // Table order matters: index 0 is the merged rows, index 1 is BROK and
                        // index 2 is BROK_SERVICE_TAX, and PrepareLevelDataSet reads the lookup
                        // tables by these positions.
                        ds.Tables.Add(dtMain);

                        // :FirmNumber appears twice; with BindByName, one parameter fills both,
                        // and the subquery picks the firm's latest CLM_SYSTEMDATE.
                        string strbrok = @"SELECT SQ_PARBILL_BRKSBRSUBSB AS Brok FROM MANGESBROK WHERE CLM_BRKGCODE = :FirmNumber AND CLM_SYSTEMDATE = (select max(clm_systemdate) from mangesbrok where CLM_BRKGCODE = :FirmNumber)";

                        adp = new OracleDataAdapter(strbrok, OraConn);
                        adp.SelectCommand.BindByName = true;
                        adp.SelectCommand.Parameters.Add("FirmNumber", FirmNumber);
                        // Naming the table lets callers reach it by name as well as by position.
                        DataTable dtbrok = new DataTable("BROK");
                        adp.Fill(dtbrok);
                        if (dtbrok != null) ds.Tables.Add(dtbrok);

                        // Uses the same latest-date lookup and reads the service tax value under
                        // the alias APPLY_SERVICETAXSP.
                        string sbrkstax = @"SELECT SQ_BRKSERVICETAX APPLY_SERVICETAXSP FROM MANGESBROK WHERE CLM_BRKGCODE = :FirmNumber AND CLM_SYSTEMDATE = (select max(clm_systemdate) from mangesbrok where CLM_BRKGCODE = :FirmNumber)";

                        adp = new OracleDataAdapter(sbrkstax, OraConn);
                        adp.SelectCommand.BindByName = true;
                        adp.SelectCommand.Parameters.Add("FirmNumber", FirmNumber);
                        DataTable dtbrokST = new DataTable("BROK_SERVICE_TAX");
                        var aa = adp.Fill(dtbrokST);
                        if (dtbrokST != null) ds.Tables.Add(dtbrokST);

                        ds2 = new DataSet();
                        if (ds != null)
                        {
                            if (ds.Tables.Count > 0)
                            {
                                // PrepareLevelDataSet edits the tables of ds in place and returns
                                // the same instance, so the ds returned below carries its changes.
                                ds2 = PrepareLevelDataSet(ds, sSortOrder);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "Error From GetFiiConfirmation:  " + ex.Message.ToString());
                throw;
            }
            // Header and outFiiXls are assigned only here, after the try, so they receive values
            // only on a normal return.
            outFiiXls = mFiiXls;
            Header = sHeader;
            return ds;
        }
        /// <summary>
        /// Reads the FII_PARAM rows for the same client, format number and segment keys used for
        /// FII_HEADER and returns them unchanged. Errors are logged and rethrown; the finally
        /// disposes the connection whether or not the fill succeeds.
        /// </summary>
        public DataSet GetFiiParams(string UserName, string Password, string DataString, string FirmNumber, Int32 FinancialYear, string ClientCode, int FormatNumber, string Segment)
        {
            DataSet ds = null;
            StringBuilder strSql = null;
            try
            {

                String sQueryClientformat = @"SELECT * FROM FII_PARAM WHERE CLIENT_CODE = :ClientCode AND ROWNO = :FormatNumber AND SEGMENT = :Segment";
                strSql = new StringBuilder(sQueryClientformat);
                OracleConnection OraConn = new OracleConnection(getOracleConnectionString(UserName, Password, DataString));
                try
                {
                    OracleDataAdapter adp = new OracleDataAdapter(strSql.ToString(), OraConn);
                    adp.SelectCommand.BindByName = true;
                    adp.SelectCommand.Parameters.Add("ClientCode", ClientCode);
                    adp.SelectCommand.Parameters.Add("FormatNumber", FormatNumber);
                    adp.SelectCommand.Parameters.Add("Segment", Segment);
                    ds = new DataSet();
                    // Fill opens the closed connection itself and closes it when done.
                    var count = adp.Fill(ds);
                }
                finally
                {
                    if (OraConn != null)
                    {
                        OraConn.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "Error From GetFiiParams:  " + ex.Message.ToString());
                throw;
            }

            // This line is reached only after a successful fill, because the catch rethrows.
            return ds;

        }

        /// <summary>
        /// Lists the client's FII_HEADER formats for the given segment, excluding MCX, for the
        /// user's starting financial year.
        /// </summary>
        public DataSet GetClientFormats(modUser mmodUser, string ClientCode, string Segment)
        {

            DataSet ds = null;
            StringBuilder strSql = new StringBuilder();
            // A single :Year parameter fills both ROWNO and the YEAR lower bound, so only rows
            // whose ROWNO equals that year and whose YEAR is at least that year match. Passing MCX
            // as Segment returns no rows.
            String sQueryClientformat = @"SELECT * FROM FII_HEADER WHERE CLIENT_CODE = :ClientCode AND SEGMENT = :Segment AND SEGMENT != 'MCX' AND ROWNO = :Year AND YEAR >= :Year";

            // Takes the text before the first hyphen of FinancialYear; a value without a hyphen is
            // used whole.
            string sYear = mmodUser.FinancialYear.Split('-')[0].ToString();
            strSql = new StringBuilder(sQueryClientformat);
            try
            {

                using (OracleConnection OraConn = new OracleConnection(getOracleConnectionString(mmodUser.UserName, mmodUser.Password, mmodUser.DataString)))
                {
                    OracleDataAdapter adp = new OracleDataAdapter(strSql.ToString(), OraConn);
                    adp.SelectCommand.BindByName = true;
                    adp.SelectCommand.Parameters.Add("ClientCode", ClientCode);
                    adp.SelectCommand.Parameters.Add("Segment", Segment);
                    adp.SelectCommand.Parameters.Add("Year", sYear);
                    ds = new DataSet();

                    var count = adp.Fill(ds);
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "Error From GetClientFormats:  " + ex.Message.ToString());
                throw;
            }

            return ds;

        }
        /// <summary>
        /// Returns every non-MCX FII_HEADER row whose client_code equals FamCode and whose family
        /// equals the user's FirmNumber, in a fixed segment order. Errors are logged and rethrown.
        /// </summary>
        public DataSet GetFamilyFormats(modUser mmodUser, string FamCode)
        {

            DataSet ds = null;
            StringBuilder strSql = new StringBuilder();
            // Rows are sorted by rowno, then in the order NSE, NSX, BSE, BSX and all others.
            // Within MCD and NSX rows, clnt_cd sorts descending; for other segments that key is
            // null and leaves their order to the earlier keys. MCX is already excluded, so the MCX
            // case never applies.
            strSql = new StringBuilder(
                         "select * from fii_header WHERE client_code = :FamCode AND   family=:FirmNumber and segment!='MCX' " +
                         " order by rowno,  case when segment ='NSE' then 1 when segment = 'NSX' then 2  When Segment='BSE' then 3  " +
                         " When Segment ='BSX' THEN 4  ELSE 5  END,  CASE when segment IN ('MCX','MCD','NSX') THEN clnt_cd END   DESC");
            try
            {
                using (OracleConnection OraConn = new OracleConnection(getOracleConnectionString(mmodUser.UserName, mmodUser.Password, mmodUser.DataString)))
                {
                    OracleDataAdapter adp = new OracleDataAdapter(strSql.ToString(), OraConn);
                    adp.SelectCommand.BindByName = true;
                    adp.SelectCommand.Parameters.Add("FamCode", FamCode);
                    adp.SelectCommand.Parameters.Add("FirmNumber", mmodUser.FirmNumber);
                    ds = new DataSet();

                    var count = adp.Fill(ds);
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "Error From GetClientFormats:  " + ex.Message.ToString());
                throw;
            }

            return ds;

        }

        public DataTable GetETLSchema(string UserName, string Password, string DataString, string FirmNumber, string ExchangeCode, string ExchangeGroup, Int32 vallan)
        {

            DataTable oTable = null;
            DataSet dsResult = null;
            StringBuilder strSql = null;
            try
            {
                strSql = new StringBuilder();
                strSql.Append(@"To be defined");
                OracleConnection OraConn = new OracleConnection(getOracleConnectionString(UserName, Password, DataString));
                try
                {
                    OracleDataAdapter adp = new OracleDataAdapter(strSql.ToString(), OraConn);
                    dsResult = new DataSet();
                    adp = new OracleDataAdapter(strSql.ToString(), OraConn);
                    dsResult = new DataSet();
                    oTable = new DataTable();
                    var count = adp.Fill(dsResult);
                    if (dsResult != null) oTable = dsResult.Tables[0];
                }
                finally
                {
                    if (OraConn != null)
                    {
                        OraConn.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return oTable;
        }

        /// <summary>
        /// Returns the integer stored in column X&lt;XFieldNo&gt; of xgenmstcl for the firm and
        /// client; for example, XFieldNo 5 reads column X5. A missing row or a blank value gives 0.
        /// Text that is not a whole number makes Int32.Parse throw, and that error is logged and
        /// rethrown.
        /// </summary>
        public Int32 GetXuserDefined(string UserName, string Password, string DataString, string FirmNumber, string ClientCode, Int32 XFieldNo)
        {
            try
            {
                Int32 XColumn = 0;
                OracleConnection OraConn = new OracleConnection(getOracleConnectionString(UserName, Password, DataString));
                try
                {
                    // Column names cannot be bind variables, so the field number is formatted into
                    // the SQL while the firm and client codes stay bound.
                    var sSql = string.Format(@"SELECT X{0} FROM xgenmstcl WHERE COL_COMPANYCODE = :FirmNumber AND COL_CLIENTCODE = :ClientCode", Convert.ToString(XFieldNo));
                    // Logs the query text before it runs.
                    File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "\n\n" + sSql.ToString());
                    OracleDataAdapter adp = new OracleDataAdapter(sSql, OraConn);
                    adp.SelectCommand.BindByName = true;
                    adp.SelectCommand.Parameters.Add("FirmNumber", FirmNumber);
                    adp.SelectCommand.Parameters.Add("ClientCode", ClientCode);
                    DataSet ds = new DataSet();
                    var count = adp.Fill(ds);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // The same X<n> name is rebuilt to read the column; Convert.ToString
                            // turns DBNull into an empty string, so the blank check also covers
                            // null values.
                            string sHeader = Convert.ToString(ds.Tables[0].Rows[0][string.Format("X{0}", Convert.ToString(XFieldNo))]);
                            if (!string.IsNullOrWhiteSpace(sHeader))
                            {
                                XColumn = Int32.Parse(sHeader);
                            }
                        }
                    }
                }
                finally
                {
                    if (OraConn != null)
                    {
                        OraConn.Dispose();
                    }
                }
                return XColumn;
            }
            catch (Exception ex)
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "Error From GetXuserDefined:  " + ex.Message.ToString());
                throw;
            }
        }

        /// <summary>
        /// Post-processes the first table row by row. It numbers rows in SLNO, rounds and signs
        /// PRICE_AMOUNT, derives SERVICE_TAX_ROUNDED, rounds LOOKUP_RESULT and STT_RATE, maps
        /// LEVEL1 and AMOUNTLEVEL1 through tables 1 and 2, and rewrites FILTER_CONDITION from
        /// col_order_by. It then drops five helper columns and returns the same DataSet it
        /// received; errors are logged and rethrown.
        /// </summary>
        private DataSet PrepareLevelDataSet(DataSet ds, string col_order_by)
        {
            // Columns.Contains ignores letter case, while the Regex checks below are
            // case-sensitive, so a column is processed in the loop only when its name is exactly
            // in upper case.
            bool bIsLevel1Available = ds.Tables[0].Columns.Contains("LEVEL1");
            bool bIsAMOUNTLEVEL1Available = ds.Tables[0].Columns.Contains("AMOUNTLEVEL1");

            bool bIsSERVICE_TAX_RATEAvailable = ds.Tables[0].Columns.Contains("SERVICE_TAX_RATE");



            bool bIsAMOUNT_2Available = ds.Tables[0].Columns.Contains("AMOUNT_2");
            bool bIsAMOUNT_3Available = ds.Tables[0].Columns.Contains("AMOUNT_3");

            bool bIsSlLNOAvailable = ds.Tables[0].Columns.Contains("SLNO");

            bool bIsAMOUNTAvailable = ds.Tables[0].Columns.Contains("AMOUNT");

            bool bIsAMOUNT_ROUNDEDAvailable = ds.Tables[0].Columns.Contains("AMOUNT_ROUNDED");

            bool bIsPRICE_AMOUNTAvailable = ds.Tables[0].Columns.Contains("PRICE_AMOUNT");

            bool bIsLONG_DESCRIPTIONAvailable = ds.Tables[0].Columns.Contains("LONG_DESCRIPTION");

            bool bIsROUNDINGAvailable = ds.Tables[0].Columns.Contains("ROUNDING");

            bool bIsLOOKUPRESULTAvailable = ds.Tables[0].Columns.Contains("LOOKUP_RESULT");

            bool bIsSERVICERESULTAvailable = ds.Tables[0].Columns.Contains("SERVICE_TAX_ROUNDED");

            bool bIsADDITIONAL_FEE_2STAvailable = ds.Tables[0].Columns.Contains("ADDITIONAL_FEE_2ST");

            bool bIsFILTER_CONDITIONAvailable = ds.Tables[0].Columns.Contains("FILTER_CONDITION");

            // Trim removes outer spaces from the whole mapping string, not from the individual
            // pairs inside it.
            if (col_order_by != null) col_order_by = col_order_by.Trim();
            try
            {
                Int32 SLNO = 1;
                // SLNO counts rows in table order starting at 1, so the third row gets 3 whatever
                // its other values are.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Columns are visited in table order, so a column handled earlier in a row
                    // affects those handled after it. For instance, SERVICE_TAX_ROUNDED divides an
                    // already rounded and signed PRICE_AMOUNT only if PRICE_AMOUNT comes first.
                    foreach (DataColumn dc in ds.Tables[0].Columns)
                    {
                        if (Regex.IsMatch(dc.ColumnName, "^SLNO$"))
                            dr[dc] = SLNO;

                        if (Regex.IsMatch(dc.ColumnName, "^PRICE_AMOUNT$"))
                        {
                            if (bIsADDITIONAL_FEE_2STAvailable && bIsPRICE_AMOUNTAvailable)
                            {
                                dr[dc] = Convert.ToString(dr["ADDITIONAL_FEE_2ST"]).Equals("CR") ? (Math.Round(Convert.ToDouble(dr["PRICE_AMOUNT"]) * -1.0, 2)) : (Math.Round(Convert.ToDouble(dr["PRICE_AMOUNT"]), 2));
                            }
                            else
                            {
                                // Without ADDITIONAL_FEE_2ST, rounding still applies when
                                // SERVICE_TAX_RATE exists; with neither column, the value is left
                                // untouched.
                                if (bIsSERVICE_TAX_RATEAvailable && bIsPRICE_AMOUNTAvailable)
                                {
                                    dr[dc] = Math.Round(Convert.ToDouble(dr["PRICE_AMOUNT"]), 2);
                                }
                            }
                        }

                        if (Regex.IsMatch(dc.ColumnName, "^SERVICE_TAX_ROUNDED$"))
                        {
                            if (bIsAMOUNT_2Available && bIsPRICE_AMOUNTAvailable && bIsROUNDINGAvailable)
                            {
                                // The quotient is rounded to two places, so PRICE_AMOUNT 100 and
                                // ROUNDING 3 give 33.33; the guard also requires an AMOUNT_2
                                // column, which is not read.
                                dr[dc] = Math.Round(Convert.ToDouble(dr["PRICE_AMOUNT"]) / Convert.ToDouble(dr["ROUNDING"]), 2);
                            }
                        }

                        if (Regex.IsMatch(dc.ColumnName, "^LOOKUP_RESULT$"))
                        {
                            // Rounds LOOKUP_RESULT to two decimals in place.
                            dr[dc] = Math.Round(Convert.ToDouble(dr["LOOKUP_RESULT"]), 2);
                        }

                        if (Regex.IsMatch(dc.ColumnName, "^LEVEL1$"))
                        {
                            if (bIsLONG_DESCRIPTIONAvailable && bIsSERVICERESULTAvailable)
                            {
                                string sDescription = Convert.ToString(dr["LONG_DESCRIPTION"]);
                                // Finds the first row in table 1 whose SERIES equals the
                                // description and takes its Status; no match, or a blank Status,
                                // leaves LEVEL1 unchanged.
                                var sResult = ds.Tables[1].AsEnumerable().Where(c => sDescription == c.Field<string>("SERIES")).Select(c => c.Field<string>("Status")).FirstOrDefault();
                                if (!string.IsNullOrWhiteSpace(sResult))
                                {
                                    dr[dc] = sResult;
                                }
                            }
                        }

                        if (Regex.IsMatch(dc.ColumnName, "^AMOUNTLEVEL1$"))
                        {
                            if (bIsADDITIONAL_FEE_2STAvailable && bIsSERVICERESULTAvailable)
                            {
                                string sCode = Convert.ToString(dr[dc]);
                                // Uses the cell's own value as a code, finds the first table 2 row
                                // with that par_CODE and replaces the cell with its PAR_RATE;
                                // codes with no match stay as they were.
                                var sResult = ds.Tables[2].AsEnumerable().Where(c => sCode == c.Field<String>("par_CODE")).Select(c => c.Field<string>("PAR_RATE")).FirstOrDefault();
                                if (!string.IsNullOrWhiteSpace(sResult))
                                {
                                    dr[dc] = sResult;
                                }
                            }
                        }

                        if (Regex.IsMatch(dc.ColumnName, "^FILTER_CONDITION$"))
                        {
                            if (!string.IsNullOrWhiteSpace(col_order_by))
                            {
                                foreach (string sStr in col_order_by.Split(';'))
                                {
                                    // Each pair has the form key=value, and a key equal to the
                                    // trimmed cell replaces it, so "A=1;B=2" turns a cell "A "
                                    // into "1". Pairs are tried in order against the updated cell,
                                    // so "A=B;B=C" turns "A" into "C", and a pair such as "=X"
                                    // fills blank cells with X.
                                    if (sStr.Split('=')[0] == (string.IsNullOrWhiteSpace(Convert.ToString(dr[dc])) ? string.Empty : Convert.ToString(dr[dc]).Trim()))
                                    {
                                        dr[dc] = sStr.Split('=')[1];
                                    }
                                }
                            }
                        }

                        if (Regex.IsMatch(dc.ColumnName, "^STT_RATE$"))
                        {
                            // STT_RATE keeps four decimals, so 0.123456 gives 0.1235.
                            dr[dc] = Math.Round(Convert.ToDouble(dr["STT_RATE"]), 4);
                        }
                    }
                    // Incremented once per row, after all its columns are handled, so every cell
                    // in a row sees the same number.
                    SLNO++;
                }
                // Columns.Remove throws when a name is absent, so the first table must contain all
                // five columns; "Rounding" still finds ROUNDING because the name lookup falls back
                // to ignoring case.
                ds.Tables[0].Columns.Remove("STT_RATE");
                ds.Tables[0].Columns.Remove("PRICE_AMOUNT");
                ds.Tables[0].Columns.Remove("ADDITIONAL_FEE_2ST");
                ds.Tables[0].Columns.Remove("FILTER_CONDITION");
                ds.Tables[0].Columns.Remove("Rounding");
            }
            catch (Exception ex)
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MailingReportErrorLog.txt", "Error From PrepareLevelDataSet:   \n" + ex.Message.ToString());
                throw;
            }

            return ds;
        }
    }
}
