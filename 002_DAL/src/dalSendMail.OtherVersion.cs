/*
 * Reads firm, client, settlement, mail-job, FII and holiday data from Oracle and writes mail jobs
 * and mail-log rows through stored procedures. getClientDetails and getSettlementMasterRecords
 * open their own OracleConnection from the string RegistrationDataString builds. Every other
 * method asks DBConnection.GetDatabase for an Enterprise Library Database, stores it in the
 * thread-static _database and builds its command on it. GetFirmDetails, GetjobDetails, Getjobs and
 * GetjobMaster read CurrUser, which only the modUser constructor sets. InsertJobMaster,
 * GetjobDetails, Getjobs, InsertMailLog, GetjobMaster and getFIIStatus wrap failures in
 * FaultException, while the two connection-string methods append the error to Log.txt under the
 * download path.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Ldcommon;

#endregion

namespace DAL
{
    public class dalSendMail
    {
        private string _CraccMapping;
        #region Public Constructors

        /// <summary>
        /// Because this field is thread-static, each thread has its own Database. Each
        /// method sets it just before use, and currentDatabase returns whichever value was set
        /// last on the calling thread.
        /// </summary>
        [ThreadStatic]
        private static Database _database;
        /// <summary>
        /// Created in the modUser constructor and passed to DBConnection.Initconnection.
        /// </summary>
        ldclasslibrary _ldClassLibrary = null;
        /// <summary>
        /// Session user whose UserName and FinancialYear shape several queries; it stays null after
        /// the parameterless constructor.
        /// </summary>
        modUser CurrUser = null;
        /// <summary>
        /// Keeps currUser for the query methods and runs DBConnection.Initconnection with it, a
        /// fresh ldclasslibrary and an empty third argument.
        /// </summary>
        public dalSendMail(modUser currUser)
        {
            _ldClassLibrary = new ldclasslibrary();
            CurrUser = currUser;
            string conn = DBConnection.Initconnection(currUser, _ldClassLibrary, "");

        }

        /// <summary>
        /// Leaves CurrUser null, so GetFirmDetails, GetjobDetails, Getjobs and GetjobMaster fail
        /// when they read it; the other methods take everything they need as arguments.
        /// </summary>
        public dalSendMail()
        {
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Reads and writes the same thread-static field the methods assign, so after a call on
        /// this thread it returns the Database that call used.
        /// </summary>
        public static Database currentDatabase
        {
            get { return _database; }
            set { _database = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns TYPE_MASTER book-type rows with their depository ids and slip columns, for a
        /// connection made from the three credential strings. The SQL is assembled as text, four
        /// values are bound, and an adapter fills a DataSet whose first table is returned.
        /// </summary>
        public DataTable getClientDetails(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear,
            DateTime currDate, int vallan, string Exchange, string EGroup)
        {
            using (OracleConnection pSQLC = new OracleConnection(RegistrationDataString(UserName, Password, DataString)))
            {
                using (OracleCommand pSQLCOMMAND = new OracleCommand())
                {
                    DataSet retrieveTranReport = new DataSet();
                    OracleDataAdapter daHNews = new OracleDataAdapter();
                    pSQLCOMMAND.Connection = pSQLC;
                    StringBuilder _Query = new StringBuilder();
                    _Query.Append(@" SELECT DISTINCT
                                    BOOK_TYPE_CODE AS BCODE
                                    ,  BOOK_TYPE_DESCP AS  BTYPE
                                    ,  CDSL_DPID AS DPID
                                    , CDSL_CLSID AS CSID
                                    , NSDL_DPID AS NSDLDPID
                                    , NSDL_CLSID AS NSDLCLID
                                    , NSDL_IN_SLIP AS NSDLSLIP
                                    , NSDL_OUT_SLIP AS NSDLOUTSLIP
                                    , CDSL_IN_SLIP AS CDSLSLIP
                                    , CDSL_OUT_SLIP AS CDSLOUTSLIP,
                                TYPE_MASTER.* FROM TYPE_MASTER 
                                WHERE  TYPE_SR = '001' ");
                    // The fixed filters here and below keep group MGRTP and record type D, drop
                    // code RGBCC, description TRADING and any QDP remark, and keep only short
                    // names RG, PC, PG and BC.
                    _Query.Append(@" AND TYPE_GROUP = 'MGRTP' ");
                    _Query.Append(@" AND TYPE_REC_TYPE = 'D' ");
                    _Query.Append(@" AND TYPE_CD <> 'RGBCC' ");
                    _Query.Append(@" AND TYPE_CD_DESC <> 'TRADING' ");
                    // NVL swaps a null bind value for the column itself, so LIKE '%'||column||'%'
                    // holds for every non-null column value and that filter is off. With
                    // FirmNumber set to "01", only firm numbers containing 01 remain.
                    _Query.Append(" AND BOOK_TYPE_FIRM_NO LIKE '%'||NVL(:FirmNumber,BOOK_TYPE_FIRM_NO)||'%' ");
                    _Query.Append(" AND TYPE_CD_DESC LIKE '%'||NVL(:Exchange,TYPE_CD_DESC)||'%'    ");
                    _Query.Append(" AND TYPE_CD_DESC LIKE '%'||NVL(:EGroup,TYPE_CD_DESC)||'%'  ");
                    _Query.Append(" AND TYPE_CD LIKE '%'||NVL(:Vallan,TYPE_CD)||'%'  ");
                    _Query.Append(" AND ebill_poa_remark not like '%QDP%'  ");
                    _Query.Append(@" AND BOOK_TYPE_SHORT_NAME IN ('RG', 'PC','PG','BC') ");
                    // Drops rows whose Family_Code is the TYPE_SR of a GRHDRM/FAMILY entry of the
                    // same firm with RECORD_IS_LIVE false.
                    _Query.Append(
                    @"  
                                -- Excluding closed family groups.     
                                    AND Family_Code NOT IN (SELECT TYPE_SR
                                    FROM TYPE_MASTER check_grp
                                    WHERE check_grp.TYPE_FIRM_NO = TYPE_MASTER.TYPE_FIRM_NO
                                    AND check_grp.TYPE_GROUP = 'GRHDRM'
                                    AND check_grp.TYPE_CD = 'FAMILY'
                                    AND RECORD_IS_LIVE = FALSE)
            ");
                    // OracleCommand binds by position unless BindByName is set, so these Add calls
                    // must stay in the order the placeholders appear in the text: FirmNumber,
                    // Exchange, EGroup, Vallan.
                    pSQLCOMMAND.Parameters.Add("FirmNumber", FirmNumber);
                    pSQLCOMMAND.Parameters.Add("Exchange", Exchange);
                    pSQLCOMMAND.Parameters.Add("EGroup", EGroup);
                    // vallan goes in as text, so the TYPE_CD filter is a substring match: 3
                    // becomes "3" and keeps every code containing 3.
                    pSQLCOMMAND.Parameters.Add("Vallan", Convert.ToString(vallan));
                    try
                    {
                        pSQLCOMMAND.CommandText = Convert.ToString(_Query);
                        pSQLCOMMAND.CommandType = CommandType.Text;
                        daHNews.SelectCommand = pSQLCOMMAND;
                        // The connection was never opened, so Fill opens it for the query and
                        // closes it afterwards.
                        int iRecs = daHNews.Fill(retrieveTranReport);
                    }
                    catch (Exception ex)
                    {
                        // A failed query is only logged; execution continues to the return below.
                        File.AppendAllText(String.Format(@"{0}\Log.txt", bllBase.getDownloadPath()), "Failed at Query, Exception: " + ex.Message);
                    }
                    return retrieveTranReport.Tables[0];
                }
            }
        }
        /// <summary>
        /// Lists distinct settlement type and number pairs for the financial year whose from/till
        /// window contains currDate, with types limited to the firm's SETTYPE entries of code ON,
        /// TC or TW and description NSE, CDSL or NSDL, ordered by type then number.
        /// </summary>
        public DataTable getSettlementMasterRecords(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear, DateTime currDate)
        {
            string sMdCode = string.Empty;
            DataTable retData = new DataTable();
            try
            {
                using (var pSQLC = new OracleConnection(RegistrationDataString(UserName, Password, DataString)))
                {
                    using (var pSQLCOMMAND = new OracleCommand())
                    {
                        var sdaHNews = new OracleDataAdapter();
                        pSQLCOMMAND.Connection = pSQLC;
                        // Opened here, so Fill leaves it open and the using block closes it.
                        pSQLC.Open();
                        StringBuilder sb = new StringBuilder(@"");

                        sb.Append(@" select distinct SETT_TYPE, SETT_NO  FROM curr_settlement_master_swap 
                                 where 
                                  sett_type in
                                (select type_sr from type_master where type_firm_no = :FirmNumber and type_group = 'SETTYPE'
                                and (type_cd = 'ON' or type_cd = 'TC' or type_cd = 'TW') and type_cd_desc in ('NSE', 'CDSL', 'NSDL')) ");
                        sb.Append(@" and fin_year = :FinancialYear ");
                        // currDate is written into the text rather than bound, formatted with the
                        // invariant culture to fit the dd/mm/yyyy mask. trunc drops the time from
                        // both stored dates, so a window ending on currDate at any hour still
                        // matches.
                        sb.Append(string.Format(@" and trunc(sett_from_date) <= to_date('{0}', 'dd/mm/yyyy')
                        and trunc(sett_till_date) >= to_date('{0}', 'dd/mm/yyyy') ", currDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)));
                        sb.Append(@" order by sett_type, sett_no   ");

                        pSQLCOMMAND.CommandType = CommandType.Text;
                        // Positional binding again: :FirmNumber occurs before :FinancialYear in
                        // the text, and the parameters are added in that order.
                        pSQLCOMMAND.Parameters.Add("FirmNumber", FirmNumber);
                        pSQLCOMMAND.Parameters.Add("FinancialYear", FinancialYear);
                        pSQLCOMMAND.CommandText = Convert.ToString(sb);
                        sdaHNews.SelectCommand = pSQLCOMMAND;
                        sdaHNews.Fill(retData);
                        return retData;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including opening the connection, is appended to Log.txt and the
                // possibly empty table is returned instead of an exception.
                File.AppendAllText(String.Format(@"{0}\Log.txt", bllBase.getDownloadPath()), "METARx exception at GetRetrieveQueue" + ex.Message);
            }
            return retData;
        }
        #endregion


        /// <summary>
        /// Builds a pooled connection string allowing 2 to 1000 pooled connections; calls with
        /// identical credentials and data source share one pool.
        /// </summary>
        private String RegistrationDataString(string sUserID, string sPassword, string sDataSource)
        {
            return String.Format("Data Source={0};Pooling=true;Min Pool Size=2;Max Pool Size=1000;User ID={1};Password={2}", sDataSource, sUserID, sPassword);
        }

        #region "CDSL EMAIL" FOR ONLINE

        /// <summary>
        /// The three arguments only choose the database; the filter values come from CurrUser,
        /// whose UserName is matched against TYPE_FIRM_NO. Returns the matching distinct firm
        /// numbers, or an empty table when none match. With no try block, provider errors reach the
        /// caller unchanged.
        /// </summary>
        public DataTable GetFirmDetails(string UserName, string Password, string DataString)
        {
            DataSet retData = null;
            StringBuilder _query = new StringBuilder();
            _database = DBConnection.GetDatabase(UserName, Password, DataString,"ENTPRISE");
            _query=_query.Append("select distinct TYPE_FIRM_NO from TYPE_MASTER WHERE TYPE_FIRM_NO=:UserName AND FIN_YEAR = :FinancialYear");
            DbCommand pCOMMAND = _database.GetSqlStringCommand(Convert.ToString(_query));
            _database.AddInParameter(pCOMMAND, "UserName", DbType.String, CurrUser.UserName);
            _database.AddInParameter(pCOMMAND, "FinancialYear", DbType.String, CurrUser.FinancialYear);
            retData = _database.ExecuteDataSet(pCOMMAND);
            return retData.Tables[0];
        }

        /// <summary>
        /// Runs SPS_ADDON_MAILER_INSERT_JOB with the job settings from MailClientParameter on
        /// modUser's database and returns the POutError output value as text, up to 500 characters.
        /// </summary>
        public String InsertJobMaster(modUser modUser, MailClientParameter MailClientParameter)
        {

            DbCommand dbCommandWrapper = null;

            string _sJob_id = null;
            try
            {
                _database = DBConnection.GetDatabase(modUser);
                dbCommandWrapper = _database.GetStoredProcCommand("SPS_ADDON_MAILER_INSERT_JOB");
                _database.AddInParameter(dbCommandWrapper, "FirmNumber", DbType.String, MailClientParameter.FirmName);
                _database.AddInParameter(dbCommandWrapper, "FinancialYear", DbType.Int32, MailClientParameter.FinancialYear);
                _database.AddInParameter(dbCommandWrapper, "JobType", DbType.String, Convert.ToString(MailClientParameter.jobType).Trim());
                _database.AddInParameter(dbCommandWrapper, "JobName", DbType.String, MailClientParameter.JobName);
                _database.AddInParameter(dbCommandWrapper, "SenderAddress", DbType.String, MailClientParameter.SenderAddress);                
                _database.AddInParameter(dbCommandWrapper, "JobStartDate", DbType.DateTime, MailClientParameter.JobStartDate);
                // JobStartTime is converted to DateTime, formatted with the current culture and
                // parsed again with the same culture; the result, holding date and time, is
                // written back into MailClientParameter.JobTime before it is bound.
                MailClientParameter.JobTime = Convert.ToDateTime(String.Format("{0}", Convert.ToDateTime(MailClientParameter.JobStartTime)));
                _database.AddInParameter(dbCommandWrapper, "JobTime", DbType.DateTime, MailClientParameter.JobTime);
                _database.AddInParameter(dbCommandWrapper, "JobEndDate", DbType.DateTime, MailClientParameter.JobEndDate);
                _database.AddInParameter(dbCommandWrapper, "Frequency", DbType.String, MailClientParameter.Frequency);
                _database.AddInParameter(dbCommandWrapper, "Interval", DbType.String, MailClientParameter.Interval);
                _database.AddInParameter(dbCommandWrapper, "TransReportDate", DbType.DateTime, MailClientParameter.TransReportDate);
                _database.AddInParameter(dbCommandWrapper, "TransReportPeriod", DbType.String, MailClientParameter.TransReportPeriod);
                _database.AddInParameter(dbCommandWrapper, "UserAction", DbType.String, MailClientParameter.UserAction);
                _database.AddInParameter(dbCommandWrapper, "MailBody", DbType.AnsiString, MailClientParameter.MailBody);
                _database.AddInParameter(dbCommandWrapper, "MailSubject", DbType.AnsiString, MailClientParameter.MailSubject);
                _database.AddInParameter(dbCommandWrapper, "FilePath", DbType.AnsiString, MailClientParameter.FilePath);
                // IsSingle is sent as 1 or 0.
                _database.AddInParameter(dbCommandWrapper, "IsSingle1", DbType.Int16, MailClientParameter.IsSingle ? 1 : 0);
                _database.AddOutParameter(dbCommandWrapper, "POutError", DbType.AnsiString, 500);
                int i = _database.ExecuteNonQuery(dbCommandWrapper);
                _sJob_id = Convert.ToString(_database.GetParameterValue(dbCommandWrapper, "POutError"));
                
            }
            catch (Exception faultException)
            {
                // Every failure reaches the service caller as a FaultException holding only the
                // original message.
                throw new FaultException(faultException.Message.ToString());
            }
            finally
            {
                // Runs on success and failure alike, so the command is disposed however the try
                // block ends.
                if (dbCommandWrapper != null)
                {
                    dbCommandWrapper.Dispose();
                }
            }
            return _sJob_id;
        }

        /// <summary>
        /// Reads every row for the job name, type and firm from the mm_ table named by the first
        /// four characters of CurrUser.FinancialYear, so a FinancialYear of "1112" selects mm_1112.
        /// Rows come with IS_SINGLE descending, then FROM_DATE ascending. A FinancialYear shorter
        /// than four characters makes Substring throw inside the try, so it surfaces as
        /// FaultException.
        /// </summary>
        public DataTable GetjobDetails(string UserName, string Password, string DataString, string JobName,string  JobType,string FirmNo)
        {
            DataSet retData = null;
            StringBuilder _query = new StringBuilder();

            try
            {
                _database = DBConnection.GetDatabase(UserName, Password, DataString, "ENTPRISE");
                _query = _query.Append("select * from mm_"+CurrUser.FinancialYear.Substring(0,4)+ " WHERE JOB_NAME = :JobName AND FIRM_NO = :FirmNo AND JOB_TYPE = :JobType ORDER BY IS_SINGLE DESC,FROM_DATE ASC");
                DbCommand pCOMMAND = _database.GetSqlStringCommand(Convert.ToString(_query));
                _database.AddInParameter(pCOMMAND, "JobName", DbType.String, JobName);
                _database.AddInParameter(pCOMMAND, "FirmNo", DbType.String, FirmNo);
                _database.AddInParameter(pCOMMAND, "JobType", DbType.String, JobType);
                retData = _database.ExecuteDataSet(pCOMMAND);
            }
            catch (Exception faultException)
            {
                throw new FaultException(faultException.Message.ToString());
            }

            return retData.Tables[0];
        }


        /// <summary>
        /// Returns the distinct job names of the year's mm_ table in ascending order; String.Format
        /// here has no placeholders and returns its text unchanged.
        /// </summary>
        public DataTable Getjobs(string UserName, string Password, string DataString)
        {
            DataSet retData = null;
            StringBuilder _query = new StringBuilder();
            try
            {
                _database = DBConnection.GetDatabase(UserName, Password, DataString, "ENTPRISE");
                _query.Append(String.Format("select distinct job_name from mm_"+CurrUser.FinancialYear.Substring(0,4)+" order by job_name asc"));
                DbCommand pCOMMAND = _database.GetSqlStringCommand(Convert.ToString(_query));
                retData = _database.ExecuteDataSet(pCOMMAND);
            }
            catch (Exception faultException)
            {
                throw new FaultException(faultException.Message.ToString());
            }
            return retData.Tables[0];
        }


        #endregion

        #region "CDSL EMAIL" FOR ONLINE

        /// <summary>
        /// Runs SPS_EMAIL_LOG_INSERT with the log fields and returns the first table the RES cursor
        /// yields, or null when UserAction is "I". Dates are sent as strings in
        /// Constants.DateFormat, and FirmNumber, FinancialYear and JobName are trimmed, so none of
        /// them may be null. The Oracle-specific parameters need the Database to hand out an
        /// OracleCommand; any other command type fails the cast and comes back as FaultException.
        /// </summary>
        public DataTable InsertMailLog(string UserName, string Password, string DataString, EmailLog emailLog,string FinancialYear)
        {
          
              DbCommand dbCommandWrapper = null;
              DataSet retData = null;
               try
                {
                    _database = DBConnection.GetDatabase(UserName, Password, DataString, "ENTPRISE");
                    dbCommandWrapper = _database.GetStoredProcCommand("SPS_EMAIL_LOG_INSERT");
                    _database.AddInParameter(dbCommandWrapper, "FirmNumber",DbType.String, emailLog.FirmNumber.Trim());
                    _database.AddInParameter(dbCommandWrapper, "FinancialYear",DbType.String, FinancialYear.Trim());
                    _database.AddInParameter(dbCommandWrapper, "JobType",DbType.String, emailLog.JobType);
                    _database.AddInParameter(dbCommandWrapper, "JobName",DbType.String, emailLog.JobName.Trim());
                    _database.AddInParameter(dbCommandWrapper, "ExchangeCode",DbType.String, emailLog.ExchangeCode);
                    _database.AddInParameter(dbCommandWrapper, "BookTypeCode",DbType.String, emailLog.BookTypeCode);
                    _database.AddInParameter(dbCommandWrapper, "SettlementNo",DbType.String, emailLog.SettlementNo);
                    _database.AddInParameter(dbCommandWrapper, "EmailDate",DbType.String, emailLog.EmailDate.ToString(Constants.DateFormat));
                    _database.AddInParameter(dbCommandWrapper, "ToDt1",DbType.String, emailLog.ToDate.ToString(Constants.DateFormat));
                    _database.AddInParameter(dbCommandWrapper, "ClientCode",DbType.String, emailLog.ClientCode);
                    _database.AddInParameter(dbCommandWrapper, "Status",DbType.Int32, emailLog.Status ? 1 : 0);
                    _database.AddInParameter(dbCommandWrapper, "FamilyCode",DbType.String, emailLog.FamilyCode);
                    _database.AddInParameter(dbCommandWrapper, "Recipient",DbType.String, emailLog.Recipient);
                    _database.AddInParameter(dbCommandWrapper, "TradeDate",DbType.String, emailLog.TradeDate.ToString(Constants.DateFormat));
                    _database.AddInParameter(dbCommandWrapper, "TransactionID",DbType.String, emailLog.TransactionID);
                    _database.AddInParameter(dbCommandWrapper, "ErrorCode",DbType.String, emailLog.ErrorCode);
                    _database.AddInParameter(dbCommandWrapper, "ContractNo",DbType.String, emailLog.ContractNo);
                    _database.AddInParameter(dbCommandWrapper, "FormatNo",DbType.String, emailLog.FormatNo);
                    _database.AddInParameter(dbCommandWrapper, "Segment",DbType.String, emailLog.Segment);
                    _database.AddInParameter(dbCommandWrapper, "UserAction",DbType.String, emailLog.UserAction);

                        // A null Data is bound as DBNull so the blob argument is still supplied.
                        if (emailLog.Data == null)
                            {
                                ((OracleCommand)dbCommandWrapper).Parameters.Add("", OracleDbType.Blob, DBNull.Value, ParameterDirection.Input);
                            }
                            else
                            {
                                ((OracleCommand)dbCommandWrapper).Parameters.Add("", OracleDbType.Blob, emailLog.Data, ParameterDirection.Input);
                            }

                    
                    ((OracleCommand)dbCommandWrapper).Parameters.Add("RES", OracleDbType.RefCursor, ParameterDirection.Output);
                    _database.AddOutParameter(dbCommandWrapper, "POutError", DbType.AnsiString, 500);
                    // ExecuteDataSet reads the RES ref cursor into the DataSet, which supplies the
                    // table returned below.
                    retData = _database.ExecuteDataSet(dbCommandWrapper);
                    // With UserAction "I" the procedure still runs, but the caller gets null
                    // instead of a table.
                    if (emailLog.UserAction == "I")
                        return null;
                }
            
                catch (Exception faultException)
                {
                    throw new FaultException(faultException.Message.ToString());
                }

                return retData.Tables[0];
        }

         /// <summary>
         /// Returns all job rows for FirmNo and finYear, sorted by job type, job name, IS_SINGLE,
         /// FROM_DATE, ENTRY_ID descending and LAST_UPDATE_ON. The table name comes from
         /// CurrUser.FinancialYear while the filter uses finYear, so the two can name different
         /// years.
         /// </summary>
         public DataTable GetjobMaster(string UserName, string Password, string DataString, string FirmNo, string finYear)
        {
            DataSet retData = null;
            StringBuilder _query = new StringBuilder();

            try
            {
                _database = DBConnection.GetDatabase(UserName, Password, DataString, "ENTPRISE");
                _query = _query.Append("select * from mm_" + CurrUser.FinancialYear.Substring(0, 4) + " WHERE firm_no = :FirmNo and fin_year = :FinYear Order by JOB_TYPE, JOB_NAME,IS_SINGLE,FROM_DATE, ENTRY_ID desc, LAST_UPDATE_ON");
                DbCommand pCOMMAND = _database.GetSqlStringCommand(Convert.ToString(_query));
                _database.AddInParameter(pCOMMAND, "FirmNo", DbType.String, FirmNo);
                _database.AddInParameter(pCOMMAND, "FinYear", DbType.String, finYear);
                retData = _database.ExecuteDataSet(pCOMMAND);
            }
            catch (Exception faultException)
            {
                throw new FaultException(faultException.Message.ToString());
            }

            return retData.Tables[0];
        }

         /// <summary>
         /// Reads distinct BILLING_PARTY_CODE values from the rows the isource.Fecth_Client table
         /// function returns for firm, year and TranDate, cast to PT_REPORT_RECORDS, keeping only
         /// book types FNO and SLBM. TranDate is bound as a string in Constants.DateFormat.
         /// </summary>
         public DataTable getFIIStatus(string UserName, string Password, string DataString, string FirmNo, string finYear,DateTime TranDate)
         {
             DataSet retData = null;
             StringBuilder _query = new StringBuilder();

             try
             {
                 _database = DBConnection.GetDatabase(UserName, Password, DataString, "ENTPRISE");
                 _query = _query.Append(@"SELECT distinct BILLING_PARTY_CODE FROM table(cast(isource.Fecth_Client(:FirmNo, :FinYear, :TranDate) as PT_REPORT_RECORDS))
                      WHERE BOOK_TYPE_CODE LIKE '%'||nvl('',BOOK_TYPE_CODE)||'%' AND BOOK_TYPE_CODE IN ('FNO', 'SLBM') AND FAMILY_CODE LIKE '%'||nvl('',FAMILY_CODE)||'%'");
                 DbCommand pCOMMAND = _database.GetSqlStringCommand(Convert.ToString(_query));
                 _database.AddInParameter(pCOMMAND, "FirmNo", DbType.String, FirmNo);
                 _database.AddInParameter(pCOMMAND, "FinYear", DbType.String, finYear);
                 _database.AddInParameter(pCOMMAND, "TranDate", DbType.String, TranDate.ToString(Constants.DateFormat));
                 retData = _database.ExecuteDataSet(pCOMMAND);
             }
             catch (Exception faultException)
             {
                 throw new FaultException(faultException.Message.ToString());
             }

             return retData.Tables[0];

         }

      

        /// <summary>
        /// Moves dt by NofDay, then keeps moving it by NofDay while it falls on a Saturday, a
        /// Sunday or a listed holiday, and returns the first date that is none of these. With
        /// NofDay 1, a Friday and an empty holiday list give Saturday, Sunday, then Monday.
        /// "HOLIDAY" reads exchange_holiday_master rows of type E for the firm, and "HOLIDAY
        /// SETTLEMENT" reads curr_settlement_type_details.
        /// </summary>
        public DateTime GetNextTradeDate(DateTime dt, modUser currUser, int NofDay = 1, string HolidayType = "HOLIDAY")
        {
            //If output is saturday or sunday or holiday then return adjust date nofday
               File.AppendAllText(String.Format(@"{0}\Log.txt", bllBase.getDownloadPath()), "and Date :" + dt);
               // The first step is taken before any check, so the passed date itself is never
               // returned, even on a working day.
               dt = dt.AddDays(NofDay);
            try
            {
                DataSet retrieveTranReport = null;
                StringBuilder _Query = new StringBuilder();
                _database = DBConnection.GetDatabase(currUser.UserName, currUser.Password, currUser.DataString, "ENTPRISE");
                if (HolidayType == "HOLIDAY")
                {
                    _Query.Append(@"select * from  exchange_holiday_master WHERE HOL_TYPE='E' and
                              FIRM_NO = :FirmNo ");
                }
                else if (HolidayType == "HOLIDAY SETTLEMENT")
                {
                    _Query.Append(@"SELECT   SETT_FROM_DATE CURR_SETT_FROM DATE,
                                       SETT_TILL_DATE CURR_SETT_TILL DATE FROM    curr_settlement_type_details
                                       WHERE                 settlement_type <> 'SPLBUY'
                                        and settlement_type <> 'SPLSELL'
                                        and settlement_type <> 'ON'
                                        AND (SETT_TYPE < '900' OR SETT_TYPE >= 'CNS')
                                       AND firm_no = :FirmNo ");
                }
                // Another holiday type reads no holiday list, and only weekends are skipped.
                DbCommand pCOMMAND = (_Query.Length > 0) ? _database.GetSqlStringCommand(Convert.ToString(_Query)) : null;
                if (pCOMMAND != null)
                    _database.AddInParameter(pCOMMAND, "FirmNo", DbType.String, currUser.FirmNumber.ToUpperInvariant());
                // Without a query, a DataSet holding one empty table lets Tables[0] below be read.
                retrieveTranReport = (pCOMMAND != null) ? _database.ExecuteDataSet(pCOMMAND) : new DataSet { Tables = { new DataTable() } };
                if (retrieveTranReport != null)
                {
                    DataTable retData = retrieveTranReport.Tables[0];
                    // && binds tighter than ||, so the holiday test applies only when rows exist
                    // while the weekend tests always apply. The holiday match compares whole
                    // DateTime values, so a dt carrying a time of day matches only a HOL_DATE with
                    // the same time.
                    while (retData.Rows.Count>0 && (retData.AsEnumerable().Any(x => dt == x.Field<DateTime>("HOL_DATE"))) || dt.DayOfWeek == DayOfWeek.Sunday || dt.DayOfWeek == DayOfWeek.Saturday)
                    {
                        dt = dt.AddDays(NofDay);
                    }
                }
                File.AppendAllText(String.Format(@"{0}\Log.txt", bllBase.getDownloadPath()), "GetNextTradeDate End :" + dt);
                return dt;
            }

            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the message.
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
