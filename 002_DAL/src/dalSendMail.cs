/*
 * Reads client, settlement, firm, mail-job, FII and holiday data from Oracle and records mail jobs
 * and mail-log rows through stored procedures. getClientDetails and getSettlementMasterRecords
 * open their own OracleConnection from DbConnectionString. Every other method fetches an
 * Enterprise Library Database with DBConnection.GetDatabase for the "online" source or the given
 * modUser, stores it in the thread-static currentDatabase and builds its command on it.
 * GetFirmDetails, GetjobDetails and GetjobMaster read userObj, which only the modUser constructor
 * sets. InsertJobMaster, GetjobDetails, Getjobs, InsertMailLog, GetjobMaster and getFIIStatus wrap
 * failures in FaultException; the two connection-string methods write errors to the download-path
 * file instead.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.IO;
using System.Data.Common;
using System.Globalization;
namespace DAL
{
    public class dalSendMail : DalDispose
    {
        #region private variable and Credential
        private string strSQL;
        /// <summary>
        /// Backing store for currentDatabase; each thread holds its own value, null until a method
        /// on that thread assigns it.
        /// </summary>
        [ThreadStatic]
        private static Database ObjDatabase;
        /// <summary>
        /// Passed to DBConnection.Initconnection by the modUser constructor.
        /// </summary>
        private ldclasslibrary objxml = null;
        /// <summary>
        /// Set only by the modUser constructor; GetFirmDetails, GetjobDetails and GetjobMaster read
        /// its UserName or FinancialYear, so they fail on an instance built without one.
        /// </summary>
        private modUser userObj = null;
        #endregion

        /// <summary>
        /// Stores currUser and runs DBConnection.Initconnection with it, a fresh ldclasslibrary and
        /// an empty third argument.
        /// </summary>
        public dalSendMail(modUser currUser)
        {
            objxml = new ldclasslibrary();
            userObj = currUser;
            string retstr = DBConnection.Initconnection(currUser, objxml, "");
        }
        public dalSendMail()
        {
        }

        #region "Public Property"
        /// <summary>
        /// Static per thread, so a value set through one instance is what every other instance on the same thread sees.
        /// </summary>
        public static Database currentDatabase
        {
            get
            {
                return ObjDatabase;
            }
            set
            {
                // Replaces the Database for the calling thread only; other threads keep theirs.
                ObjDatabase = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns client master columns for every client on the firm's RMSDAILYBSEFOLIORPT rows
        /// filed on currDate for the given exchange and market type, ordered by CL_CODE. The rows
        /// are gated by the refresh and constituent settings of the DP_BBL_MAILER_PARAM row with
        /// MP_SNO 1. currDate and vallan are written into the text as literals, while the firm,
        /// exchange and group are bound by name.
        /// </summary>
        public DataTable getClientDetails(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear, DateTime currDate,int vallan, string Exchange,string EGroup)
        {
            using (OracleConnection ORDBONLINE = new OracleConnection(DbConnectionString(UserName, Password, DataString)))
            {
                OracleCommand ORDBOnlineCmd = new OracleCommand();
                try
                {

                    DataSet dataset = new DataSet();
                    OracleDataAdapter dataAdapter = new OracleDataAdapter();

                    ORDBOnlineCmd.Connection = ORDBONLINE;
                    StringBuilder strQuery = new StringBuilder();
                    // AFI, FII and INS clients whose GR_CODE has 0001 or 0002 at characters 7 to
                    // 10 take the name from CL_CUST_NAME1; every other row takes GR_NAME.
                    strQuery.Append("SELECT DISTINCT CL.CL_CODE, GM.GR_NAME, CL.CL_TYPE,GM.GR_BROK_SCHEME,GM.GR_CODE, (case when cl_type in('AFI','FII','INS') and (substr(GM.GR_CODE,7,4)='0001' or substr(GM.GR_CODE,7,4)='0002' ) then CL.CL_CUST_NAME1 else GM.GR_NAME end) CL_CUST_NAME1,");
                    strQuery.Append("CL.CL_CUST_NAME2,CL.CL_CUST_NAME3,CL.CL_ADDR1,CL.CL_ADDR2,CL.CL_ADDR3,CL.CL_CITY,CL.CL_STATE,CL.CL_COUNTRY,CL.CL_ZIP,CL.CL_TAXSTATUS,CL.CL_PAN_NO,CL.CL_DATE_OF_BIRTH,");
                    strQuery.Append("CL.CL_PHONE1,CL.CL_PHONE2,CL.CL_PHONE3,CL.CL_FAX,CL.CL_RES_FAX1,CL.CL_MOBILE_PAGER,CL.CL_EMAIL1,CL.CL_CONT_PERSON,CL.CL_EMAIL2,CL.CL_AC_OPEN_DATE,");
                    strQuery.Append("CL.CL_AC_REF_OF_INTRODUCER,CL.CL_BANKER1NAME,CL.CL_BANKER2NAME,CL.CL_BANKER3NAME,CL.CL_BANK_ACC_NO1,CL.CL_BANK_ACC_NO2,CL.CL_BANK_ACC_NO3,CL.CL_CREDIT_WORTHINESS,");
                    strQuery.Append("CL.CL_OCCUPATION,CL.CL_FATHER_NAME,CL.CL_MOTHER_NAME,CL.CL_SPOUSE_NAME,CL.CL_ANNUAL_INCOME,CL.CL_POF,CL.CL_OTHERS,CL.CL_PASSPORT_NO,CL.CL_PASSPORT_ISS_DT,");
                    strQuery.Append("CL.CL_PASSPORT_ISS_PLACE,CL.CL_PASSPORT_EXP_DT,CL.CL_DRG_LIC_NO,CL.CL_LIC_ISS_DT,CL.CL_LIC_EXP_DT,CL.CL_LIC_ISS_PLACE,CL.CL_BANK1_ADDR1,CL.CL_BANK1_ADDR2,");
                    strQuery.Append("CL.CL_BANK1_ADDR3,CL.CL_BANK1_CITY,CL.CL_BANK1_STATE,CL.CL_BANK1_COUNTRY,CL.CL_BANK1_PINCODE,CL.CL_BANK2_ADDR1,CL.CL_BANK2_ADDR2,CL.CL_BANK2_ADDR3,CL.CL_BANK2_CITY,");
                    strQuery.Append("CL.CL_BANK2_STATE,CL.CL_BANK2_COUNTRY,CL.CL_BANK2_PINCODE,CL.CL_BANK3_ADDR1,CL.CL_BANK3_ADDR2,CL.CL_BANK3_ADDR3,CL.CL_BANK3_CITY,CL.CL_BANK3_STATE,CL.CL_BANK3_COUNTRY,");
                    strQuery.Append("CL.CL_BANK3_PINCODE,CL.CL_STANDING_INST,CL.CL_BENEF_ADDR1,CL.CL_BENEF_ADDR2,CL.CL_BENEF_ADDR3,CL.CL_BENEF_CITY,CL.CL_BENEF_STATE,CL.CL_BENEF_COUNTRY,CL.CL_BENEF_PINCODE,");
                    strQuery.Append("CL.CL_BENEF_ACCOUNT_NO,CL.CL_BENEF_PHONE_NO,CL.CL_BENEF_FAX_NO,CL.CL_BENEF_EMAIL_ID,CL.CL_BENEF_CONT_PERS,CL.CL_BANK_ADDR1,CL.CL_BANK_ADDR2,CL.CL_BANK_ADDR3,CL.CL_BANK_CITY,");
                    strQuery.Append("CL.CL_BANK_STATE,CL.CL_BANK_COUNTRY,CL.CL_BANK_PINCODE,CL.CL_BENEF_NAME,CL.CL_BENEF_BR_ID,CL.CL_BENEF_E_CODE,CL.CL_RESID_NO1,CL.CL_RESID_NO2,CL.CL_RESID_NO3,");
                    strQuery.Append("CL.CL_OFFI_NO1,CL.CL_OFFI_NO2,CL.CL_OFFI_NO3,CL.CL_OFFI_ADD1,CL.CL_OFFI_ADD2,CL.CL_OFFI_ADD3,CL.CL_OFFI_CITY,CL.CL_OFFI_STATE,CL.CL_OFFI_COUNTRY,");
                    strQuery.Append("CL.CL_OFFI_PINCODE,CL.CL_INTRODUCER1,CL.CL_INTRODUCER2,CL.CL_INTRODUCER3,CL.CL_INTRODUCER_REL1,CL.CL_INTRODUCER_REL2,CL.CL_INTRODUCER_REL3,");
                    strQuery.Append("CL.CL_REMARK1,CL.CL_REMARK2,CL.CL_REMARK3,CL.CL_AUTHORISED,CL.CL_DP_ID,CL.CL_AC_NUMBER,CL.CL_ACCOUNT_TYPE,CL.CL_FROM_DATE,CL.CL_TO_DATE,CL.CL_BANK_ACC_TYPE1,");
                    strQuery.Append("CL.CL_BANK_ACC_TYPE2,CL.CL_BANK_ACC_TYPE3,CL.CL_BANK_MICR,CL.CL_BANK_NEFT,CL.CL_BANK_RTGS,CL.CL_BANK_OPNDATE,CL.CL_BANK_CLSDATE,CL.CL_BENEF_ACC_TYPE,");
                    strQuery.Append("CL.CL_BENEF_MICR,CL.CL_BENEF_NEFT,CL.CL_BENEF_RTGS,CL.CL_BENEF_OPNDATE,CL.CL_BENEF_CLSDATE,CL.CL_BANK_FAX,CL.CL_BENEF_INTEREST,CL.CL_BANK_INTEREST,");
                    strQuery.Append("CL.CL_CUST_CLOSE_DT,CL.CL_CLOSE_REASON,CL.CL_CUST_STATUS,CL.CL_LCC_DT,CL.CL_RISK_FLAG,CL.CL_RISK_DATE,CL.CL_LAST_CHKDATE,CL.CL_CURR_CHKDATE,CL.CL_CHECK_CYCLE,");
                    strQuery.Append("CL.CL_RISK_CATEGORY,CL.CL_RISK_UAC,CL.CL_RISK_OF_CL_FREQ,CL.CL_INS_NAME,CL.CL_EARN,CL.CL_MOB_ALLOWED,CL.CL_ALLOWED_TERM,CL.CL_DOC_NAME,CL.CL_DOC_NO,");
                    strQuery.Append("CL.CL_DOC_DATE,CL.CL_VALID_FROM,CL.CL_VALIDTO,CL.CL_ISSUE_PLACE,CL.CL_WEALTH,CL.CL_RISK_PROFILE,CL.CL_RISK_SCORE,CL.CL_INSTITUTION,CL.CL_SALOON_NO,");
                    strQuery.Append("CL.CL_ACC_LOCKED,CL.CL_LOCK_USERID,CL.CL_LOCK_DATETIME,CL.CL_UPDATED_BY,CL.CL_UPDATED_ON,CL.CL_REMISER,CL.CL_PLACEOF_RES,CL.CL_DEC_SECRECY,");
                    strQuery.Append("(CASE WHEN CL_TYPE IN('OWN','CBL','COR','BCO','SCO') THEN 'I' ELSE (CASE WHEN GM.GR_BROK_SCHEME='1' THEN 'S' ELSE 'I' END) END) AS CL_MKT_ENUMERATION,CL.CL_USER2 ");
                    // The inline view limits folio rows to FILEDATE equal to currDate and the
                    // bound firm; the outer query joins them to customers on CL_CODE = GR_CODE.
                    strQuery.Append(" FROM DPMDATA.DP_BBL_MAILER_PARAM MP,GLOBALCUSTOMERMASTER CL, (SELECT * FROM RMSDAILYBSEFOLIORPT WHERE TO_DATE(FILEDATE,'DD/MM/YYYY')='" + currDate.ToString("dd/MM/yyyy") + "' AND FIRMNUMBER=:pFirmNumber) GM WHERE 1=1 AND MP.MP_SNO=1 AND CL.CL_CODE=GM.GR_CODE AND GM.MARKET_OR_EXCHANGE_TYPE_CODE=:pExchange AND GM.MARKET_TYPE_CODE = :pEGroup");
                    // Each refresh check yields 1 when its refresh mode is off or currDate matches
                    // the configured value, else 0, and must equal vallan compared as text. With
                    // vallan 1 and a monthly mode of '3', rows stay only when currDate's month
                    // name equals MP_REFRESH_MONTH; with vallan 0 they stay only when it differs.
                    strQuery.Append(" AND '" + vallan + "'=(CASE WHEN '3'=MP.MP_MONTHLY_REFRESH THEN DECODE(TRIM(TO_CHAR(TO_DATE('" + currDate.ToString("dd/MM/yyyy") + "'),'Month')),TRIM(MP.MP_REFRESH_MONTH),1,0) ELSE 1 END) ");
                    // The quarterly check applies when MP_QTLY_REFRESH is '2' and compares
                    // currDate with a date built from the month, MP_YESTERDAY and MP_REFRESH_DATE.
                    strQuery.Append("AND '" + vallan + "'=(CASE WHEN '2'=MP.MP_QTLY_REFRESH THEN DECODE('" + currDate.ToString("dd/MM/yyyy") + "',NEXT_DAY(LAST_DAY(ADD_MONTHS(TO_DATE('" + currDate.ToString("dd/MM/yyyy") + "'),DECODE(MOD(TO_NUMBER(TRIM(TO_CHAR(TO_DATE('" + currDate.ToString("dd/MM/yyyy") + "'),'MM'))),3),0,MOD(TO_NUMBER(TRIM(TO_CHAR('" + currDate.ToString("dd/MM/yyyy") + "'),'MM'))),TO_NUMBER(TO_CHAR('" + currDate.ToString("dd/MM/yyyy") + "')))))-MP.MP_YESTERDAY),TRIM(MP.MP_REFRESH_DATE),1,0) ELSE 1 END) ");
                    // The weekly check applies when MP_WEEKLY_REFRESH is '1' and compares
                    // currDate's trimmed day name with MP_REFRESH_WEEKDAY.
                    strQuery.Append("AND '" + vallan + "'=(CASE WHEN '1'=MP.MP_WEEKLY_REFRESH THEN DECODE(TRIM(TO_CHAR(TO_DATE('" + currDate.ToString("dd/MM/yyyy") + "'),'Day')),TRIM(MP.MP_REFRESH_WEEKDAY),1,0) ELSE 1 END)");
                    // COR, BID, CBL, OWN and BKC clients pass only when MP_Constituent is 'I'.
                    // Other types pass unless CLIENTCATEGORYMASTER has a row for the type whose
                    // indicator is neither C, S nor SBr.
                    strQuery.Append(" AND( (CL.CL_TYPE IN ('COR', 'BID', 'CBL', 'OWN', 'BKC') AND 'COR, BID, CBL, OWN, BKC'= (CASE WHEN MP.MP_Constituent = 'I' THEN 'COR, BID, CBL, OWN, BKC' END)) OR (CL.CL_TYPE NOT IN ('COR', 'BID', 'CBL', 'OWN', 'BKC') AND NOT EXISTS (" +
                                             "SELECT * FROM CLIENTCATEGORYMASTER CM WHERE CM.CM_CATEGORY = CL.CL_TYPE AND CM.CM_INDICATOR <> 'C' AND CM.CM_INDICATOR NOT IN('S','SBr')))) ");
                    strQuery.Append("AND 'I'=(CASE WHEN GM.GR_BROK_SCHEME='1' THEN 'I' ELSE 'S' END) ORDER BY CL_CODE");  
                    
                    try
                    {
                        ORDBOnlineCmd.CommandText = Convert.ToString(strQuery);
                        ORDBOnlineCmd.CommandType = CommandType.Text;
                        // Binding by name lets the three placeholders be added in any order.
                        ORDBOnlineCmd.BindByName = true;
                        // A null argument binds DBNull; the matching = comparison is then never
                        // true, so no rows come back.
                        ORDBOnlineCmd.Parameters.Add("pFirmNumber", OracleDbType.Varchar2).Value = (object)FirmNumber ?? DBNull.Value;
                        ORDBOnlineCmd.Parameters.Add("pExchange", OracleDbType.Varchar2).Value = (object)Exchange ?? DBNull.Value;
                        ORDBOnlineCmd.Parameters.Add("pEGroup", OracleDbType.Varchar2).Value = (object)EGroup ?? DBNull.Value;
                        dataAdapter.SelectCommand = ORDBOnlineCmd;
                        int iRecords = dataAdapter.Fill(dataset);
                    }
                    catch(Exception ex)
                    {
                        // Errors are appended to the file at the download path itself, and the
                        // method goes on to the return.
                        File.AppendAllText(String.Format("{0}", bllBase.getDownloadPath()), "Error: " + ex.Message);
                    }
                    return dataset.Tables[0];
                }
                finally
                {
                    // Only the command is disposed here; Fill opened and closed the connection on
                    // its own, and the using block disposes it.
                    if (ORDBOnlineCmd != null)
                        ORDBOnlineCmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Lists distinct SETTNO values from SETTLEMENTMASTER filed on or before currDate, leaving
        /// out categories F, SFO, CMSEKP and CMKP.
        /// </summary>
        public DataTable getSettlementMasterRecords(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear, DateTime currDate)
        {
            string strQry = string.Empty;
            DataTable dtSettlement = new DataTable();
            try
            {
                using (OracleConnection ORDBONLINE = new OracleConnection(DbConnectionString(UserName, Password, DataString)))
                {
                    OracleCommand ORDBOnlineCmd = new OracleCommand();
                    try
                    {
                        OracleDataAdapter dataAdapter = new OracleDataAdapter();
                        ORDBOnlineCmd.Connection = ORDBONLINE;
                        // Opened explicitly, so Fill leaves it open; the using block closes it
                        // when it disposes the connection.
                        ORDBONLINE.Open();

                        StringBuilder strbundSql = new StringBuilder("");
                        // The date is written with the invariant culture as day, then month, then
                        // year, to match the DD/MM/YYYY mask. All
                        // settlements filed on or before currDate are listed.
                        strbundSql.Append("SELECT DISTINCT SETTNO FROM SETTLEMENTMASTER WHERE FILEDATE <= TO_DATE('" + currDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "','DD/MM/YYYY') ");
                        strbundSql.Append("AND SETTCAT <> 'F' AND SETTCAT <> 'SFO'AND SETTCAT <> 'CMSEKP' AND SETTCAT <> 'CMKP'");

                        ORDBOnlineCmd.CommandType = CommandType.Text;
                        ORDBOnlineCmd.CommandText = Convert.ToString(strbundSql);
                        dataAdapter.SelectCommand = ORDBOnlineCmd;
                        int iiRecords = dataAdapter.Fill(dtSettlement);
                        return dtSettlement;
                    }
                    finally
                    {
                        if (ORDBOnlineCmd != null)
                            ORDBOnlineCmd.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including opening the connection, is appended to the download-path
                // file, and the table, possibly still empty, is returned.
                File.AppendAllText(String.Format("{0}", bllBase.getDownloadPath()), "Error: " + ex.Message);
            }
            return dtSettlement;
        }

        /// <summary>
        /// Builds a plain connection string with no pooling keywords, so the provider's pooling
        /// defaults apply.
        /// </summary>
        private string DbConnectionString(string userName, string passWord, string dataString)
        {
            return String.Format("DATA SOURCE={0};USER ID={1};PASSWORD={2};", dataString, userName, passWord);
        }

        /// <summary>
        /// Selects the FIRMMASTER row for userObj's UserName and FinancialYear; the three arguments
        /// pick the database only. With no try block, errors reach the caller unwrapped.
        /// </summary>
        public DataTable GetFirmDetails(string UserName, string Password, string DataString)
        {
            DataSet dsData = null;
            StringBuilder strBUILDER = new StringBuilder();
            // currentDatabase is static per thread and shared by every instance on that thread,
            // and each method sets it again before use.
            currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "online");
            strBUILDER.Append("SELECT FIRM.FIRMNUMBER,FIRM.FINANCIALYEAR,FIRM.FIRMNAME,FIRM.SEGMENT,FIRM.ADDRESS1,FIRM.ADDRESS2,FIRM.ADDRESS3,FIRM.CITY, ");
            strBUILDER.Append("FIRM.STATE, FIRM.COUNTRY, FIRM.PINCODE, FIRM.STATEALPHACODE, FIRM.CASTE, FIRM.TURNOVERREGIST, FIRM.TURNOVERPSBP, FIRM.PHONE1,FIRM.PHONE2,FIRM.FAX, ");
            strBUILDER.Append("FIRM.EMAIL,FIRM.TINNO,FIRM.TINISSUEDATE,FIRM.CSTNO,FIRM.CSTISSUEDATE,FIRM.FIRMTYPE,FIRM.DPBOID,FIRM.DPBROKERECODE,FIRM.DPBRANCHCODE,FIRM.DPPLACEOFBROKER, ");
            strBUILDER.Append("FIRM.DPSOURCEBANKNAME,FIRM.DPSOURCEBRANCH,FIRM.DPSOURCETYPEOFACCOUNT,FIRM.DPSOURCEACCOUNTNUMBER,FIRM.DPSOURCEBANKCODE,FIRM.DPSOURCEBANKBRANCHCODE FROM FIRMMASTER FIRM WHERE FIRM.USERNAME=:pUserName AND FIRM.FINANCIALYEAR=:pFinancialYear"); 
            DbCommand dbCommand = currentDatabase.GetSqlStringCommand(Convert.ToString(strBUILDER));
            currentDatabase.AddInParameter(dbCommand, "pUserName", DbType.String, userObj.UserName);
            currentDatabase.AddInParameter(dbCommand, "pFinancialYear", DbType.String, userObj.FinancialYear);
            dsData = currentDatabase.ExecuteDataSet(dbCommand);
            return dsData.Tables[0];
        }

        /// <summary>
        /// Calls PRSENDMAILINSERTDATA with the job settings on modUser's database and returns the
        /// vRETURNMESSAGE output as text, up to 500 characters.
        /// </summary>
        public string InsertJobMaster(modUser modUser, MailClientParameter MailClientParameter)
        {
            DbCommand dbCommand = null;
            string output ="";
            try
            {
                currentDatabase = DBConnection.GetDatabase(modUser);
                dbCommand = currentDatabase.GetStoredProcCommand("PRSENDMAILINSERTDATA");
                currentDatabase.AddInParameter(dbCommand, "pFirmNumber", DbType.String, MailClientParameter.FirmName);
                currentDatabase.AddInParameter(dbCommand, "PFinancialYear", DbType.Int32, MailClientParameter.FinancialYear);
                currentDatabase.AddInParameter(dbCommand, "pJobType", DbType.String, MailClientParameter.jobType.ToString().Trim());
                currentDatabase.AddInParameter(dbCommand, "pJobName", DbType.String, MailClientParameter.JobName);
                currentDatabase.AddInParameter(dbCommand, "pJobSenderAddress", DbType.String, MailClientParameter.SenderAddress);
                currentDatabase.AddInParameter(dbCommand, "pJobStartDate", DbType.DateTime, MailClientParameter.JobStartDate);
                // JobStartTime is parsed as is, so both its calendar date and its time of day
                // are stored.
                MailClientParameter.JobTime = Convert.ToDateTime(MailClientParameter.JobStartTime);
                currentDatabase.AddInParameter(dbCommand, "pJobTime", DbType.DateTime, MailClientParameter.JobTime);
                currentDatabase.AddInParameter(dbCommand, "pJobEndDate", DbType.DateTime, MailClientParameter.JobEndDate);
                currentDatabase.AddInParameter(dbCommand, "pJobFrequency", DbType.String, MailClientParameter.Frequency);
                currentDatabase.AddInParameter(dbCommand, "pJobInterval", DbType.String, MailClientParameter.Interval);
                currentDatabase.AddInParameter(dbCommand, "pReportFromDate", DbType.DateTime, MailClientParameter.TransReportDate);
                currentDatabase.AddInParameter(dbCommand, "pReportReportPeriod", DbType.String, MailClientParameter.TransReportPeriod);
                currentDatabase.AddInParameter(dbCommand, "PUserAction", DbType.String, MailClientParameter.UserAction);
                currentDatabase.AddInParameter(dbCommand, "pJobBody", DbType.AnsiString, MailClientParameter.MailBody);
                currentDatabase.AddInParameter(dbCommand, "pJobSubject", DbType.AnsiString, MailClientParameter.MailSubject);
                currentDatabase.AddInParameter(dbCommand, "pJobFilePath", DbType.AnsiString, MailClientParameter.FilePath);
                // IsSingle maps to 1 or 0 in an Int16.
                currentDatabase.AddInParameter(dbCommand, "pJobIsSingle", DbType.Int16, MailClientParameter.IsSingle == true? 1 : 0);
                currentDatabase.AddOutParameter(dbCommand, "vRETURNMESSAGE", DbType.AnsiString, 500);
                var iRecords = currentDatabase.ExecuteNonQuery(dbCommand);
                output = Convert.ToString(currentDatabase.GetParameterValue(dbCommand, "vRETURNMESSAGE"));
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a FaultException with only the message.
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            finally
            {
                // Disposes the command whether or not the call succeeded.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return output;
        }

        /// <summary>
        /// The first four characters of userObj.FinancialYear go straight before DPMDATA, so "1112"
        /// reads 1112DPMDATA.DP_BBL_MAILER_PARAM. Only MP_SNO 1 rows for the job name, firm and
        /// type are returned.
        /// </summary>
        public DataTable GetjobDetails(string UserName, string Password, string DataString, string JobName, string JobType, string FirmNo)
        {
            DataSet dsData = null;
            StringBuilder strBUILDER = new StringBuilder();
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "online");
                strBUILDER.Append("SELECT * FROM " + userObj.FinancialYear.Substring(0, 4) + "DPMDATA.DP_BBL_MAILER_PARAM WHERE MP_JOBNAME=:pJobName AND MP_FIRM_NO=:pFirmNo AND MP_JOB_TYPE=:pJobType AND MP_SNO=1 Order By MP_SNO ASC ");
                DbCommand dbCommand = currentDatabase.GetSqlStringCommand(Convert.ToString(strBUILDER));
                currentDatabase.AddInParameter(dbCommand, "pJobName", DbType.String, JobName);
                currentDatabase.AddInParameter(dbCommand, "pFirmNo", DbType.String, FirmNo);
                currentDatabase.AddInParameter(dbCommand, "pJobType", DbType.String, JobType);
                dsData = currentDatabase.ExecuteDataSet(dbCommand);
            }
            catch (Exception ex)
            {
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            return dsData.Tables[0];
        }

        /// <summary>
        /// Returns every MP_SNO 1 row of DPMDATA.DP_BBL_MAILER_PARAM, with no year prefix and no
        /// firm filter.
        /// </summary>
        public DataTable Getjobs(string UserName, string Password, string DataString)
        {
            DataSet dsData = null;
            StringBuilder strBUILDER = new StringBuilder();
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "online");
                strBUILDER.Append(string.Format("SELECT * FROM DPMDATA.DP_BBL_MAILER_PARAM WHERE MP_SNO=1 "));
                DbCommand dbCommand = currentDatabase.GetSqlStringCommand(Convert.ToString(strBUILDER));
                dsData = currentDatabase.ExecuteDataSet(dbCommand);
            }
            catch (Exception ex)
            {
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            return dsData.Tables[0];
        }

        /// <summary>
        /// Calls PRSENDMAILLOG with the log fields and returns the first table read from the
        /// vIREFCUR cursor, or null when UserAction is "DELETE". FirmNumber, FinancialYear and
        /// JobName are trimmed, so each must be non-null. The command must be an OracleCommand for
        /// the blob and cursor parameters to be added.
        /// </summary>
        public DataTable InsertMailLog(string UserName, string Password, string DataString, EmailLog emailLog,string FinancialYear)
        {
            DbCommand dbCommand = null;
            DataSet dsData = null;
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "online");
                dbCommand = currentDatabase.GetStoredProcCommand("PRSENDMAILLOG");
                currentDatabase.AddInParameter(dbCommand, "PFIRMNUMBER", DbType.String, emailLog.FirmNumber.Trim());
                currentDatabase.AddInParameter(dbCommand, "PFINANCIALYEAR", DbType.String, FinancialYear.Trim());
                currentDatabase.AddInParameter(dbCommand, "PJOBTYPE", DbType.String, emailLog.JobType);
                currentDatabase.AddInParameter(dbCommand, "PJOBNAME", DbType.String, emailLog.JobName.Trim());
                currentDatabase.AddInParameter(dbCommand, "PEXCHCODE", DbType.String, emailLog.ExchangeCode);
                currentDatabase.AddInParameter(dbCommand, "PSEGEMENT", DbType.String, emailLog.BookTypeCode);
                currentDatabase.AddInParameter(dbCommand, "PSETTNO", DbType.String, emailLog.SettlementNo);
                // Dates go as text with a 12-hour clock, an AM/PM designator and a month
                // abbreviated by the current culture: a time of 14:05:09 is written as 02:05:09
                // PM.
                currentDatabase.AddInParameter(dbCommand, "PEMAILDATE", DbType.String, emailLog.EmailDate.ToString("dd-MMM-yyyy hh:mm:ss tt"));
                currentDatabase.AddInParameter(dbCommand, "PTODATE", DbType.String, emailLog.ToDate.ToString("dd-MMM-yyyy hh:mm:ss tt"));
                currentDatabase.AddInParameter(dbCommand, "PCLIENTCODE", DbType.String, emailLog.ClientCode);
                currentDatabase.AddInParameter(dbCommand, "PSTATUS", DbType.Int32, (emailLog.Status ? 1 : 0));
                currentDatabase.AddInParameter(dbCommand, "PFAMILYCODE", DbType.String, emailLog.FamilyCode);
                currentDatabase.AddInParameter(dbCommand, "PRECIPIENT", DbType.String, emailLog.Recipient);
                currentDatabase.AddInParameter(dbCommand, "PTRADEDATE", DbType.String, emailLog.TradeDate.ToString("dd-MMM-yyyy hh:mm:ss tt"));
                currentDatabase.AddInParameter(dbCommand, "pTRANSACTION_ID", DbType.String, emailLog.TransactionID);
                currentDatabase.AddInParameter(dbCommand, "pERROR_CODE", DbType.String, emailLog.ErrorCode);
                currentDatabase.AddInParameter(dbCommand, "PCONTRACTNO", DbType.String, emailLog.ContractNo);
                currentDatabase.AddInParameter(dbCommand, "pFORMATNO", DbType.String, emailLog.FormatNo);
                currentDatabase.AddInParameter(dbCommand, "pSEGMENT", DbType.String, emailLog.Segment);
                currentDatabase.AddInParameter(dbCommand, "PUSERACTION", DbType.String, emailLog.UserAction);
                // A null Data is bound as DBNull so the blob argument is still supplied.
                if (emailLog.Data == null)
                    ((OracleCommand)dbCommand).Parameters.Add("", OracleDbType.Blob, System.DBNull.Value, ParameterDirection.Input);
                else
                    ((OracleCommand)dbCommand).Parameters.Add("", OracleDbType.Blob, emailLog.Data, ParameterDirection.Input);
                ((OracleCommand)dbCommand).Parameters.Add("vIREFCUR", OracleDbType.RefCursor, ParameterDirection.Output);
                currentDatabase.AddOutParameter(dbCommand, "vRETURNMESSAGE", DbType.AnsiString, 500);
                dsData = currentDatabase.ExecuteDataSet(dbCommand);
                // For DELETE the procedure still runs; only the returned table is withheld.
                if (emailLog.UserAction == "DELETE")
                    return null;
            }
            catch (Exception ex)
            {
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            return dsData.Tables[0];
        }

        /// <summary>
        /// Returns distinct job name and type pairs for FirmNo from rows with MP_SNO below 4, in
        /// the year-prefixed DPMDATA table named from userObj.FinancialYear.
        /// </summary>
        public DataTable GetjobMaster(string UserName, string Password, string DataString, string FirmNo, string finYear)
        {
            DataSet dsData = null;
            StringBuilder strBUILDER = new StringBuilder();
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "online");                
                strBUILDER.Append("SELECT DISTINCT(MP_JOBNAME),MP_JOB_TYPE FROM "+ userObj.FinancialYear.Substring(0, 4) + "DPMDATA.DP_BBL_MAILER_PARAM WHERE MP_FIRM_NO=:pFirmNo AND MP_SNO<4");
                DbCommand dbCommand = currentDatabase.GetSqlStringCommand(Convert.ToString(strBUILDER));
                currentDatabase.AddInParameter(dbCommand, "pFirmNo", DbType.String, FirmNo);
                dsData = currentDatabase.ExecuteDataSet(dbCommand);
            }
            catch (Exception ex)
            {
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            return dsData.Tables[0];
        }

        /// <summary>
        /// Returns ERRMSG rows for the firm and year with FUNCTION DTR and alert FII-S on TranDate;
        /// an empty table means no such alert. TranDate goes as dd/MM/yyyy text and TO_DATE reads
        /// it with the matching mask, so only the calendar day is compared.
        /// </summary>
        public DataTable getFIIStatus(string UserName, string Password, string DataString, string FirmNo, string finYear, DateTime TranDate)
        {
            DataSet dsData = null;
            StringBuilder strBUILDER = new StringBuilder();
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "online");
                strBUILDER.Append("SELECT FIRMNUMBER,FINANCIALYEAR,FUNCTION,TRANDATE,REPSTATUSALERT,UPDATEDBY,UPDATEDON FROM ERRMSG WHERE FIRMNUMBER=:pFirmNo AND FINANCIALYEAR=:pFinYear AND FUNCTION='DTR' AND TRANDATE=TO_DATE(:pTranDate,'DD/MM/YYYY') AND REPSTATUSALERT='FII-S'");
                DbCommand dbCommand = currentDatabase.GetSqlStringCommand(Convert.ToString(strBUILDER));
                currentDatabase.AddInParameter(dbCommand, "pFirmNo", DbType.String, FirmNo);
                currentDatabase.AddInParameter(dbCommand, "pFinYear", DbType.String, finYear);
                currentDatabase.AddInParameter(dbCommand, "pTranDate", DbType.String, TranDate.ToString("dd/MM/yyyy"));
                dsData = currentDatabase.ExecuteDataSet(dbCommand);
            }
            catch (Exception ex)
            {
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            return dsData.Tables[0];
        }

        #region "Calendar"
        /// <summary>
        /// Steps dt by NofDay once, then keeps stepping while it is a Saturday, a Sunday or a
        /// listed holiday. HolidayType "TRADE" or "EXCHANGE" loads that CALENDARHOLIDAY list for
        /// the firm. Any other value, the default "HOLIDAY" among them, loads none, so only
        /// weekends are skipped. With NofDay 1, a Friday with no holidays yields Saturday, Sunday,
        /// then Monday.
        /// </summary>
        public DateTime GetNextTradeDate(DateTime dt, modUser currUser, int NofDay = 1, string HolidayType = "HOLIDAY")
        {
            // The incoming date is appended to the download-path file here, and the result is
            // appended after the loop.
            File.AppendAllText(String.Format("{0}", bllBase.getDownloadPath()), "Passed Date: " + dt.ToString());
            // Taken before any check, so the passed date is never returned itself.
            dt= dt.AddDays(NofDay);
                        
            try
            {
                DataSet dsData = null;
                StringBuilder strBUILDER = new StringBuilder();
                string firmNo = null;
                currentDatabase = DBConnection.GetDatabase(currUser.UserName, currUser.Password, currUser.DataString, "online");

                if (HolidayType == "TRADE")
                {
                    firmNo = currUser.FirmNumber.ToUpperInvariant();
                    strBUILDER.Append("SELECT CLID_HOLIDAY,CLID_REASON FROM CALENDARHOLIDAY WHERE TYPEOFHOLIDAY='TRADE HOLIDAY' AND FIRM_NO=:pFirmNo");
                    
                }
                else if (HolidayType == "EXCHANGE")
                {
                    firmNo = currUser.FirmNumber.ToUpperInvariant();
                    strBUILDER.Append("SELECT CLID_HOLIDAY,CLID_REASON FROM CALENDARHOLIDAY WHERE TYPEOFHOLIDAY='EXCHANGE HOLIDAY' AND FIRM_NO=:pFirmNo");
                    
                }
                // All three checks read the builder's length, so they agree on whether a holiday
                // query exists.
                DbCommand dbCommand = (strBUILDER.Length > 0) ? currentDatabase.GetSqlStringCommand(Convert.ToString(strBUILDER)) : null;
                if (strBUILDER.Length > 0)
                    currentDatabase.AddInParameter(dbCommand, "pFirmNo", DbType.String, firmNo);
                if (strBUILDER.Length > 0)
                    dsData = currentDatabase.ExecuteDataSet(dbCommand);
                else
                {
                    // A DataSet holding one empty table keeps the Tables[0] read below valid when
                    // no list is loaded.
                    dsData = new DataSet();
                    dsData.Tables.Add();
                }
                if (dsData != null)
                {
                    DataTable dtHoliday = dsData.Tables[0];
                    // The ternary gives false for an empty list. The holiday match compares whole
                    // DateTime values, so a dt carrying a time of day matches only a CLID_HOLIDAY
                    // with the same time.
                    while (((dtHoliday.Rows.Count > 0) ? dtHoliday.AsEnumerable().Any(row => dt == row.Field<DateTime>("CLID_HOLIDAY")) : false) || dt.DayOfWeek == DayOfWeek.Sunday || dt.DayOfWeek == DayOfWeek.Saturday)
                        dt = dt.AddDays(NofDay);
                }
                File.AppendAllText(String.Format("{0}", bllBase.getDownloadPath()), "Passed Date: " + dt.ToString());
                return dt;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception with only the message.
                throw new Exception(ex.Message);
            }
        }
      
        #endregion
    }
}
