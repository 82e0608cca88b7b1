/*
 * Business-layer service for mail jobs and client confirmation files: each method creates its own
 * data-access object (dalSendMail, MailingReport or MailFactory) per call and reads DataTables or
 * DataSets. Results are returned as they are, mapped into model lists, or serialized to byte
 * arrays with Serialization.Server. GetFiiConfirmation fetches trade rows, filters and splits them
 * into named tables, then writes XLS, CSV or TXT files, taking names from GenerateFile and header
 * texts from GetReplacements. InsertJobMaster keeps a fixed order: save the job row, drop a
 * scheduled job of that name if one exists, then create it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Data;
using DAL;
using System.IO;
using SolvoRa.bll.Helper;
using System.Text;
using System.Web.Configuration;
using System.Windows.Forms;
using System.Web;
using AldeRia.bll;
using System.Drawing.Drawing2D;
using Model;
namespace BLL.Mailing
{
    /// <summary>
    /// Holds no data between calls apart from what the constructors store. Each public method
    /// builds fresh data-access objects, so instances can be reused for unrelated requests. Methods
    /// that build dalSendMail or MailFactory with CurrUserObj depend on which constructor was used;
    /// the others take credentials as parameters on every call.
    /// </summary>
    public class MailSending : BllDisposable
    {
        /// <summary>
        /// Passed into the dalSendMail and MailFactory constructors by several methods. Only the
        /// modUser constructor sets it; with the other two constructors it stays null and that null
        /// is what those methods pass on.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// This field and the four after it are assigned only by the five-argument constructor.
        /// </summary>
        private string UN;
        private string PW;
        private string DS;
        private string FN;
        private string FY;

        /// <summary>
        /// Keeps the caller's user object so that methods such as GetFirmDetails, InsertJobMaster,
        /// getJobMasterDetails, Getjobs and getJobMaster can hand it to the data layer.
        /// </summary>
        public MailSending(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            
        }

        /// <summary>
        /// Copies the five strings into the two-letter fields and leaves CurrUserObj null.
        /// </summary>
        public MailSending(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear)
        {
            UN = UserName;
            PW = Password;
            DS = DataString;
            FN = FirmNumber;
            FY = FinancialYear;
        }
        /// <summary>
        /// Leaves every field at its default, so CurrUserObj is null here as well.
        /// </summary>
        public MailSending()
        { 
        
        }
        /// <summary>
        /// Handler shape for CallBackHandler; subscribers receive a Model.MailViewDetails object.
        /// </summary>
        public delegate void MailNotify(Model.MailViewDetails mailViewDetails);

        public event MailNotify CallBackHandler;

        #region settlementMaster

        /// <summary>
        /// Reads settlement master rows for the given firm, year and date through a dalSendMail
        /// built without a user object, and maps each row into SettementDetails. Returns an empty
        /// list, never null, when the data layer returns null; an empty table also gives an empty
        /// list.
        /// </summary>
        public List<SettementDetails> getSettelmentMaster(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear, DateTime currDate)
        {
            // Starts as an empty list so that a null DataTable still yields an empty result for
            // the caller.
            List<SettementDetails> objSettlementMaster = new List<SettementDetails>();
            dalSendMail dalsendobj = new dalSendMail();
            DataTable dtSettlementMaster = dalsendobj.getSettlementMasterRecords(UserName, Password, DataString, FirmNumber, FinancialYear, currDate);
            if (dtSettlementMaster != null)
            {
                // One SettementDetails per row, in table order. FirmNumber is read from DPID and
                // Vallan from VLLN_NO, so a row with VLLN_NO 42 and SGMNT "CM" gives Vallan 42 and
                // Segment "CM", after bllBase conversion.
                objSettlementMaster = dtSettlementMaster.Rows.Cast<DataRow>().Select(row => new SettementDetails
                {
                    ExchangeCode = bllBase.String(row["XCHNG_CD"], true),
                    FirmNumber = bllBase.String(row["DPID"], true),
                    GroupCode = bllBase.String(row["EGRP_CD"], true),
                    GroupName = bllBase.String(row["FULL_EGRP_NAME"], true),
                    OPDate = bllBase.DateTime(row["OP_DT"]),
                    CLDate = bllBase.DateTime(row["CL_DT"]),
                    Vallan = bllBase.Int32(row["VLLN_NO"]),
                    Segment = bllBase.String(row["SGMNT"], true),

                }).ToList();
            }
            return objSettlementMaster;
        }
        #endregion

        #region getClientContractDetail

        /// <summary>
        /// Passes every argument to MailingReport.getClientContractDetail and returns its DataSet
        /// unchanged, null included.
        /// </summary>
        public DataSet getCLientContractDetail(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear, string clientcode, string Exchange, string EGroup, int SettlementNO,DateTime currDate)
        {
            MailingReport dalMailing = new MailingReport();
            DataSet contractDeails = dalMailing.getClientContractDetail(UserName, Password, DataString, FirmNumber,FinancialYear,clientcode, Exchange, EGroup, SettlementNO, currDate);
            return contractDeails;
        }


        /// <summary>
        /// Pass-through that takes no credentials, only the firm, exchange, group, settlement and
        /// client filters.
        /// </summary>
        public DataTable getUsMseXLS(string FirmNumber, 
                                     string ExchCode, 
                                     string Egroup, 
                                     int Settlement, 
                                     string ClientCode)
        {
            MailingReport dalMailing = new MailingReport();
            return dalMailing.getUsMseXLS(FirmNumber, ExchCode,Egroup,Settlement,ClientCode);
        }


        #endregion

        #region DailyReportUS
        /// <summary>
        /// Pass-through to MailingReport.getDailyReportUSDetail; the returned table is not altered.
        /// </summary>
        public DataTable getDailyReportUSDetail(string Username, string Password, string DataString, string FirmNumber, string ExchCode, string Egroup, int Settlement, string ClientCode, DateTime date)
        {
            MailingReport dalMailing = new MailingReport();
            return dalMailing.getDailyReportUSDetail(Username, Password, DataString, FirmNumber, ExchCode, Egroup, Settlement, ClientCode, date);
        }

        #endregion

        #region firmDetails
        /// <summary>
        /// Loads firm names and numbers, maps them into FirmDetails and returns the serialized
        /// list. A null table gives null, while an empty table gives a serialized empty list, so
        /// callers have to handle both.
        /// </summary>
        public byte[] GetFirmDetails(string UserName, string Password, string DataString)
        {
            dalSendMail dalsendobj = new dalSendMail(CurrUserObj);
            DataTable dtFirmDetails = dalsendobj.GetFirmDetails(UserName, Password, DataString);
            if (dtFirmDetails != null)
            {
                List<FirmDetails> lstFirmDetails = new List<FirmDetails>();
                lstFirmDetails = dtFirmDetails.Rows.Cast<DataRow>().Select(row => new FirmDetails
                {
                    FirmName =  bllBase.String(row["FIRMNAME"], true),
                    FirmNumber = bllBase.String(row["FIRMNUMBER"], true),
                }).ToList();
                // The byte array is what crosses to the caller; the list itself is not kept.
                return Serialization.Server.Serialize(lstFirmDetails);

            }
            // Reached only when the data layer returned no table at all.
            return null;
        }
        #endregion

        #region GetClientDetails
        /// <summary>
        /// Returns MailingReport.getClientDetails as is, with the date, settlement number, exchange
        /// and group as filters.
        /// </summary>
        public DataTable getClientDetails(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear, DateTime currDate, int vallan, string Exchange, string EGroup)
        {
            MailingReport dalMailing = new MailingReport();
            DataTable dts=dalMailing.getClientDetails(UserName, Password, DataString, FirmNumber,FinancialYear, currDate, vallan, Exchange, EGroup);
            return dts;
        }
        #endregion
       
        #region JobMaster
        /// <summary>
        /// Saves the job definition, then replaces the scheduled job of the same name. The message
        /// from the insert is returned whether or not the scheduling steps ran, and exceptions from
        /// MailFactory propagate to the caller.
        /// </summary>
        public string InsertJobMaster(modUser modUser,Model.MailClientParameter MailClientParameter)
        {
            dalSendMail dalsendobj = new dalSendMail(CurrUserObj);
            string succ_msg = dalsendobj.InsertJobMaster(modUser,MailClientParameter);
            // Success is recognised only by the case-sensitive substring "successfully" in the
            // data layer's message; any other text skips the scheduling steps and goes back to the
            // caller unchanged.
            if (succ_msg.Contains("successfully"))
            {
                DAL.MailFactory objMailFactory = new DAL.MailFactory(CurrUserObj);
                // Looks the job up by MailClientParameter.JobName, using the modUser argument
                // rather than CurrUserObj.
                DataTable dataTableJob = objMailFactory.checkJobExiste(modUser, MailClientParameter.JobName);
                if (dataTableJob != null)
                {
                    // Drops an existing job before CreateJob, so the new definition is built under
                    // the same name instead of alongside an older one. A null table or zero rows
                    // skips the drop.
                    if (dataTableJob.Rows.Count > 0)
                    {
                        objMailFactory.DropJob(modUser, MailClientParameter.JobName); 
                        
                    }
                }
                // The integer from CreateJob does not affect the returned message, which still
                // reflects only the insert.
                int results = objMailFactory.CreateJob(modUser, MailClientParameter);
            }
            return succ_msg;
        }

        /// <summary>
        /// Reads job rows filtered by name, type and firm, maps each into MailClientParameter and
        /// returns the serialized list, or null when the table is null. getJobMaster holds the same
        /// mapping, so a column change has to be made in both.
        /// </summary>
        public byte[] getJobMasterDetails(string UserName, string Password, string DataString, string JobName , string JobType , string FirmName)
        {
            dalSendMail dalsendobj = new dalSendMail(CurrUserObj);
            DataTable dtJobDetails = dalsendobj.GetjobDetails( UserName, Password, DataString,  JobName , JobType , FirmName);
            if (dtJobDetails != null)
            {
                List<MailClientParameter> lstJobDetails = new List<MailClientParameter>();
                // JOB_TYPE null falls back to "1"; Enum.Parse with ignoreCase true accepts either
                // a member name or a number, so "1" gives the member with value 1. JOB_STR_TIME
                // goes through Convert.ToDateTime and ToShortTimeString, which depends on the
                // current culture (14:30 shows as "2:30 PM" under en-US). GETCLIENTFILE is parsed
                // as an int, so "0" gives false and any other number true. A non-numeric value
                // throws here.
                lstJobDetails = dtJobDetails.Rows.Cast<DataRow>().Select(row => new MailClientParameter
                {
                    FinancialYear = bllBase.Int32(row["FIN_YEAR"]),
                    FirmName = bllBase.String(row["FIRM_NAME"], true),
                    Frequency = bllBase.String(row["MNTH_TYPE"], true),
                    Interval = bllBase.Int32(row["MNTH_VALUE"]),
                    JobEndDate = bllBase.DateTime(row["JOB_END_DATE"]),
                    JobName = bllBase.String(row["JOB_NAME"], true),
                    jobType = (Model.JobType)Enum.Parse(typeof(Model.JobType), (row["JOB_TYPE"] == DBNull.Value ? "1" : bllBase.String(row["JOB_TYPE"], true)), true),
                    JobStartDate = bllBase.DateTime(row["JOB_STR_DATE"]),
                    JobStartTime = bllBase.String(Convert.ToDateTime(row["JOB_STR_TIME"]).ToShortTimeString(), true),
                    SenderAddress = bllBase.String(row["SENDER_ADD"], true),
                    TransReportDate = bllBase.DateTime(row["REPORT_DATE"]),
                    TransReportPeriod = bllBase.String(row["REPORT_PERIOD"], true),
                    MailBody = bllBase.String(row["MAIL_BODY"], true),
                    MailSubject = bllBase.String(row["MAIL_SUB"], true),
                    FilePath = bllBase.String(row["FILE_PATH"], true),
                    IsSingle = Convert.ToBoolean(int.Parse(row["GETCLIENTFILE"].ToString()))

                }).ToList();
                // Serialization happens only after every row has mapped; one bad row fails the
                // whole call.
                return Serialization.Server.Serialize(lstJobDetails);

            }
            return null;
        }

        /// <summary>
        /// Deletes a scheduled job through a MailFactory built without CurrUserObj. The DAL call
        /// receives JobName before jobType, the reverse of this method's parameter order, and its
        /// message is returned unchanged.
        /// </summary>
        public string deleteJob(Model.modUser modUser ,string jobType,string JobName)
        {
            string succ_msg = string.Empty;
            DAL.MailFactory objMailFactory = new DAL.MailFactory();
            succ_msg = objMailFactory.deleteJob(modUser,JobName,jobType);
            return succ_msg;
        }

        /// <summary>
        /// Collects every JOB_NAME in row order and serializes the list. A null table gives a
        /// serialized empty list rather than null, unlike GetFirmDetails.
        /// </summary>
        public byte[] Getjobs(string UserName, string Password, string DataString)
        {
            dalSendMail dalsendobj = new dalSendMail(CurrUserObj);
            DataTable dtJobs = dalsendobj.Getjobs( UserName, Password, DataString);
            List<string> jobNames = new List<string>();
            if (dtJobs!=null)
            {
                foreach (DataRow row in dtJobs.Rows)
                {
                    // ToString on a DBNull cell gives an empty string, so a null job name appears
                    // as "" instead of failing.
                    jobNames.Add(row["JOB_NAME"].ToString());
                }
            }
            return Serialization.Server.Serialize(jobNames);
        }


        #endregion

        #region MailLog

        /// <summary>
        /// Writes one mail log entry and maps the rows the data layer returns into EmailLog
        /// objects. When that table is null, emailLogs stays null and null is what gets serialized.
        /// </summary>
        public byte[] insertMailLog(string UserName, string Password, string DataString,EmailLog emailLog,string FinYear)
        {
            List<EmailLog> emailLogs = null;
            dalSendMail dalsendmail = new dalSendMail();
            DataTable dtmailLogs = dalsendmail.InsertMailLog(UserName,Password,DataString,emailLog,FinYear);
            if (dtmailLogs != null)
            {
                try
                {
                    // MAIL_DT goes through a string before Convert.ToDateTime, so the parse
                    // follows the current culture's date format. MAIL_STS must hold an integer: 0
                    // maps to false, any other number to true. isResend is set to false for every
                    // row read here.
                    emailLogs = dtmailLogs.Rows.Cast<DataRow>().Select(row => new EmailLog
                    {
                        ClientName = Convert.ToString(row["PARTY_NAME"]),
                        ClientCode = Convert.ToString(row["PARTY_CODE"]),
                        EmailDate = Convert.ToDateTime(Convert.ToString(row["MAIL_DT"])),
                        ExchangeCode = Convert.ToString(row["EXCHG_CD"]),
                        JobName = Convert.ToString(row["JOB_NAME"]),
                        SettlementNo = Convert.ToInt32(row["SETTM_NO"]),
                        Status = Convert.ToBoolean(int.Parse(row["MAIL_STS"].ToString())),
                        JobType = Convert.ToString(row["JOB_TYPE"]),
                        isResend = false,
                        TransactionID = bllBase.String(row["TRANS_ID"],true),
                        Recipient = Convert.ToString(row["RECIPIENT"]),
                        ErrorCode = Convert.ToString(row["ERROR_CODE"]),

                    }).ToList();
                }
                catch (Exception ex)
                {

                    // Only the message text crosses the service boundary as a FaultException; the
                    // inner exception and its type are not carried.
                    throw new System.ServiceModel.FaultException(ex.Message.ToString());
                }
            }
            return Serialization.Server.Serialize(emailLogs);
        }
        #endregion

        #region FiiFile

        /// <summary>
        /// Builds confirmation files for one client or a list of clients and returns their full
        /// paths through path. Rows come from MailingReport.GetFiiConfirmation; the optional flags
        /// choose contract filtering, buy/sell and exchange splits, one file per table, header
        /// output and file type. XLS files go through ExcelGenerator; CSV and TXT are written here
        /// as delimited text.
        /// </summary>
        public void GetFiiConfirmation(string UserName, string Password, string DataString, string FirmNumber, int FinancialYear, int FormatNumber, ReplaceParams mReplaceParams, DateTime doftran, out List<string> path, out FiiXls outFiiXls,int XFieldNo, List<string> Clients = null,string Exchange="",bool ExchangeWiseSheets=false,bool IsBuySell = false,bool IsWithHeader=true,List<string> lstContractNos = null,bool IsSaperateFile = false)
        {
            // Holds the path of the file being written; file_paths gathers every path in write
            // order.
            string file_path = string.Empty;
            List<string> file_paths = new List<string>();
            try
            {
                string formatString = string.Empty;
                List<string> StaticColumns = new List<string>();
                List<string> DynamicColumns = new List<string>();
                MailingReport dalMailing = new MailingReport();
                // True whenever a Clients list is passed, even an empty one. GenerateFile then
                // uses FamilyCode instead of ClientCode in default file names.
                bool isClientsExist = (Clients == null ? false : true);
                DataSet dsResult = null;
                 
                // Along with the rows, the data layer fills formatString (a '|'-separated header
                // line), the static and dynamic header texts for Excel, and outFiiXls with the
                // file name pattern, separator, file type and grouping flags.
                dsResult = dalMailing.GetFiiConfirmation(UserName, 
                                                         Password, 
                                                         DataString, 
                                                         FirmNumber, 
                                                         FinancialYear,
                                                         mReplaceParams.ClientCode, 
                                                         FormatNumber, 
                                                         mReplaceParams.Segment, 
                                                         doftran,
                                                         out  formatString,
                                                         out StaticColumns,
                                                         out DynamicColumns,
                                                         out  outFiiXls,
                                                         Clients,
                                                         Exchange,
                                                         ExchangeWiseSheets,
                                                         IsBuySell);
                DataTable tempDataTable = new DataTable();
                DataSet NewdsResult = new DataSet();
                StringBuilder header = new StringBuilder();
                // A blank separator becomes ",", so CSV and TXT output always has a delimiter.
                if (string.IsNullOrWhiteSpace(outFiiXls.FileSpaerator))
                {
                    outFiiXls.FileSpaerator = ",";
                }
                if (dsResult != null)
                {
                    if (dsResult.Tables.Count > 0)
                    {
                        List<string> Tables = null;
                        if (lstContractNos != null)
                        {
                            // Each CONT_NO is trimmed and cut at the first '|', so "  C123|7 " is
                            // compared as "C123". The table is replaced only when at least one row
                            // matches; with no match the full table is kept, CONT_NO column
                            // included.
                            if (dsResult.Tables[0].AsEnumerable().Select(row => row).Where(row => lstContractNos.Contains(row.Field<string>("CONT_NO").ToString().Trim().Split('|')[0])).Count() > 0)
                            {
                                tempDataTable = dsResult.Tables[0].Clone();
                                // CopyToDataTable throws on an empty sequence, which is why the
                                // count check above runs first. CONT_NO is removed so it does not
                                // reach the output.
                                tempDataTable = dsResult.Tables[0].AsEnumerable()
                                    .Select(row => row)
                                    .Where(row => lstContractNos.Contains(row.Field<string>("CONT_NO").ToString().Trim().Split('|')[0]))
                                    .CopyToDataTable();
                                tempDataTable.Columns.Remove("CONT_NO");
                                // The new DataSet holds only the filtered table, so any further
                                // tables from the data layer are dropped from here on.
                                dsResult.Tables.RemoveAt(0);
                                dsResult = new DataSet();
                                dsResult.Tables.Add(tempDataTable);

                            }
                        }
                        // Keeps only the part of CPCM_CD before the first '|', after trimming: "
                        // CP01|77 " becomes "CP01".
                        if (dsResult.Tables[0].Columns.Contains("CPCM_CD"))
                        {
                            foreach (DataRow rw in dsResult.Tables[0].Rows)
                            {
                                rw["CPCM_CD"] = Convert.ToString(rw["CPCM_CD"]).Trim().Split('|')[0];
                            }
                        }
                        
                        Tables = null;

                        // Rows are split by BS_FLG, trimmed, into "B" and "S"; rows with any other
                        // flag land in neither table. Both start as empty clones of the source so
                        // the Rows.Count checks below work when a side has no rows.
                        if (IsBuySell)
                        {
                            DataTable dtBuyTransactions = new DataTable();
                            DataTable dtSellTransactions = new DataTable();
                            dtBuyTransactions = dsResult.Tables[0].Clone();
                            dtSellTransactions = new DataTable();
                            dtSellTransactions = dsResult.Tables[0].Clone();

                            if (dsResult.Tables[0].AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("BS_FLG").ToString().Trim() == "B").Count() > 0)
                            {
                                dtBuyTransactions = dsResult.Tables[0].AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("BS_FLG").ToString().Trim() == "B").CopyToDataTable();
                            }
                            if (dsResult.Tables[0].AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("BS_FLG").ToString().Trim() == "S").Count() > 0)
                            {
                                dtSellTransactions = dsResult.Tables[0].AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("BS_FLG").ToString().Trim() == "S").CopyToDataTable();
                            }
                            // One table per exchange and side, named like "Buy-NSE" or "Sell-BSE",
                            // with EXCH_CD and BS_FLG removed since the name already carries both.
                            if (ExchangeWiseSheets)
                            {
                                if (dtBuyTransactions.Rows.Count > 0)
                                {
                                    Tables = new List<string>();

                                    // Distinct works on the raw EXCH_CD values, while the matching
                                    // inside the loop compares trimmed values.
                                    dtBuyTransactions.AsEnumerable().Select(row => row.Field<string>("EXCH_CD")).Distinct().ToList<string>().ForEach(ce => Tables.Add(ce));
                                    foreach (var item in Tables)
                                    {
                                        // The name given here is lost when dt is replaced below,
                                        // which is why TableName is set again after the copy.
                                        DataTable dt = new DataTable(string.Format("{0}-{1}", "Buy", item));
                                        dt = dsResult.Tables[0].Clone();
                                        if (dtBuyTransactions.AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("EXCH_CD").ToString().Trim() == item.Trim()).Count() > 0)
                                        {
                                            dt = dtBuyTransactions.AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("EXCH_CD").ToString().Trim() == item.Trim()).CopyToDataTable();
                                            dt.Columns.Remove("EXCH_CD");
                                            dt.Columns.Remove("BS_FLG");
                                            dt.TableName = string.Format("{0}-{1}", "Buy", item);
                                            NewdsResult.Tables.Add(dt);
                                        }
                                    }
                                }
                                if (dtSellTransactions.Rows.Count > 0)
                                {
                                    Tables = new List<string>();
                                    dtSellTransactions.AsEnumerable().Select(row => row.Field<string>("EXCH_CD")).Distinct().ToList<string>().ForEach(ce => Tables.Add(ce));
                                    foreach (var item in Tables)
                                    {
                                        DataTable dt = new DataTable(string.Format("{0}-{1}", "Sell", item));
                                        dt = dsResult.Tables[0].Clone();
                                        if (dtSellTransactions.AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("EXCH_CD").ToString().Trim() == item.Trim()).Count() > 0)
                                        {
                                            dt = dtSellTransactions.AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("EXCH_CD").ToString().Trim() == item.Trim()).CopyToDataTable();
                                            dt.Columns.Remove("EXCH_CD");
                                            dt.Columns.Remove("BS_FLG");
                                            dt.TableName = string.Format("{0}-{1}", "Sell", item);
                                            NewdsResult.Tables.Add(dt);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without exchange sheets only BS_FLG is removed; EXCH_CD stays as
                                // a column in the "Buy" and "Sell" tables, and a side with no rows
                                // adds no table.
                                if (dtBuyTransactions.Rows.Count > 0)
                                {
                                    dtBuyTransactions.Columns.Remove("BS_FLG");
                                    dtBuyTransactions.TableName = "Buy";
                                    NewdsResult.Tables.Add(dtBuyTransactions);
                                }
                                if (dtSellTransactions.Rows.Count > 0)
                                {
                                    dtSellTransactions.Columns.Remove("BS_FLG");
                                    dtSellTransactions.TableName = "Sell";
                                    NewdsResult.Tables.Add(dtSellTransactions);
                                }
                            }
                        }
                        else
                        {
                            // One table per exchange, named with the bare exchange code, such as
                            // "NSE".
                            if (ExchangeWiseSheets)
                            {
                                Tables = new List<string>();
                                dsResult.Tables[0].AsEnumerable().Select(row => row.Field<string>("EXCH_CD")).Distinct().ToList<string>().ForEach(ce => Tables.Add(ce));
                                foreach (var item in Tables)
                                {
                                    DataTable dt = new DataTable(string.Format("{0}", item));
                                    dt = dsResult.Tables[0].Clone();
                                    if (dsResult.Tables[0].AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("EXCH_CD").ToString().Trim() == item.Trim()).Count() > 0)
                                    {
                                        dt = dsResult.Tables[0].AsEnumerable().Select(row => row).Where(ce => ce.Field<string>("EXCH_CD").ToString().Trim() == item.Trim()).CopyToDataTable();
                                        dt.Columns.Remove("EXCH_CD");
                                        dt.TableName = string.Format("{0}", item);
                                        NewdsResult.Tables.Add(dt);
                                    }
                                }
                            }
                            else
                            {
                                // The source DataSet is reused as is, so NewdsResult and dsResult
                                // are the same object and its first table is renamed "ALL".
                                NewdsResult = dsResult;
                                NewdsResult.Tables[0].TableName = "ALL";
                            }
                        }

                        // Tables[0] is read only after a count check. When every split above
                        // yields no tables, nothing is written.
                        if (NewdsResult.Tables.Count > 0 && NewdsResult.Tables[0].Rows.Count > 0)
                        {
                            //Get Extra User Defined Field
                            int AssignedDecimals = 0;
                            // AssignedDecimals sets how many places PRIC and BROK get in CSV and
                            // TXT output and is also passed to ExcelGenerator. A value of 0 leaves
                            // those two columns without rounding.
                            AssignedDecimals = dalMailing.GetXuserDefined(UserName, Password, DataString, FirmNumber, mReplaceParams.ClientCode,XFieldNo);

                            // Only XLS, CSV and TXT produce a file, in any letter case; any other
                            // type writes nothing and leaves file_paths empty.
                            switch (outFiiXls.Filetype.ToUpperInvariant())
                            {
                                case "XLS":
                                    // Sets the date that GetReplacements puts in place of
                                    // [SETTLEMENTDATE] in the Excel header texts. Only this branch
                                    // sets it.
                                    mReplaceParams.TradeDate = doftran;
                                    // When true, each table goes into its own workbook named
                                    // outFiiXls.FileName plus the table name, so "FII_" with a
                                    // table "Buy-NSE" gives "FII_Buy-NSE". Otherwise every table
                                    // is passed to ExcelGenerator in one call.
                                    if (IsSaperateFile)
                                    {
                                      
                                        // The array has one slot for each table in NewdsResult.
                                        // Copy() is used because a table cannot be added to a
                                        // second DataSet.
                                        DataSet[] dsResults = NewdsResult.Tables.Cast<DataTable>().Select(t => new DataSet()).ToArray();
                                        for (int i = 0; i < NewdsResult.Tables.Count; i++)
                                        {
                                            dsResults[i].Tables.Add(NewdsResult.Tables[i].Copy());
                                        }
                                        foreach (var item in dsResults)
                                        {
                                            if (item.Tables.Count > 0)
                                            {
                                                // Exchange is passed as "", so default names for XLS
                                                // never get an exchange suffix. A blank FileName
                                                // with separate files gives every workbook the same
                                                // default name.
                                                file_path = GenerateFile(mReplaceParams, "XLS", outFiiXls.FileName + item.Tables[0].TableName, isClientsExist, "");
                                                file_paths.Add(file_path);
                                                // The replaced lists are assigned back, so after the
                                                // first file the placeholders are already filled;
                                                // every later file gets the same texts, since
                                                // mReplaceParams does not change.
                                                DynamicColumns = DynamicColumns.Select(ch => GetReplacements(ch, mReplaceParams)).ToList();
                                                StaticColumns = StaticColumns.Select(ch => GetReplacements(ch, mReplaceParams)).ToList();
                                                // GroupbyTotal "1" gives true for the grouping
                                                // argument; the last argument is true only when
                                                // TradeWise and GroupbyTotal differ, e.g. "0" and
                                                // "1".
                                                new SolvoRa.bll.Helper.ExcelGenerator().Create(file_path, item, (outFiiXls.GroupbyTotal.Equals("1") ? true : false), formatString, DynamicColumns, StaticColumns, IsWithHeader, AssignedDecimals,(outFiiXls.TradeWise==outFiiXls.GroupbyTotal?false:true));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // One workbook for all tables of NewdsResult, named from
                                        // outFiiXls.FileName.
                                        file_path = GenerateFile(mReplaceParams, "XLS", outFiiXls.FileName, isClientsExist, "");
                                        file_paths.Add(file_path);
                                        DynamicColumns = DynamicColumns.Select(ch => GetReplacements(ch, mReplaceParams)).ToList();
                                        StaticColumns = StaticColumns.Select(ch => GetReplacements(ch, mReplaceParams)).ToList();
                                        new SolvoRa.bll.Helper.ExcelGenerator().Create(file_path, NewdsResult, (outFiiXls.GroupbyTotal.Equals("1") ? true : false), formatString, DynamicColumns, StaticColumns, IsWithHeader, AssignedDecimals, (outFiiXls.TradeWise == outFiiXls.GroupbyTotal ? false : true));
                                    }
                                    break;
                                case "CSV":

                                    // The delimited text is built from dsResult.Tables[0], not
                                    // from the split tables in NewdsResult; the splits above
                                    // decide only whether anything gets written. header collects
                                    // the header line and every data line, and the file is written
                                    // in one step.
                                    file_path = GenerateFile(mReplaceParams, "CSV", outFiiXls.FileName, isClientsExist, Exchange);
                                    file_paths.Add(file_path);
                                    if (IsWithHeader)
                                    {
                                        // formatString "Date|Qty|Price" with separator ";" gives
                                        // "Date;Qty;Price". Without formatString, the source
                                        // table's column names are used, in column order.
                                        if (!string.IsNullOrWhiteSpace(formatString))
                                        {
                                            header.AppendLine(string.Join(outFiiXls.FileSpaerator, formatString.Split('|').ToList()));
                                        }
                                        else
                                        {
                                            header.AppendLine(string.Join(outFiiXls.FileSpaerator, dsResult.Tables[0].Columns.Cast<DataColumn>().AsEnumerable().Select(ce => ce.ColumnName).ToList()));
                                        }
                                    }
                                    // A DataColumn's type can be changed only while its table
                                    // holds no data, so the numeric columns become strings on this
                                    // empty clone before any row is imported.
                                    tempDataTable = new DataTable();
                                    tempDataTable = dsResult.Tables[0].Clone();

                                    if (tempDataTable.Columns.Contains("PRIC"))
                                    {
                                        tempDataTable.Columns["PRIC"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("BROK"))
                                    {
                                        tempDataTable.Columns["BROK"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("CMIS_CHRG"))
                                    {
                                        tempDataTable.Columns["CMIS_CHRG"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("CMIN_CHRG"))
                                    {
                                        tempDataTable.Columns["CMIN_CHRG"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("DEPO_CHRG"))
                                    {
                                        tempDataTable.Columns["DEPO_CHRG"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("SERT_TAX"))
                                    {
                                        tempDataTable.Columns["SERT_TAX"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("STTX"))
                                    {
                                        tempDataTable.Columns["STTX"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("SEBI_TAX"))
                                    {
                                        tempDataTable.Columns["SEBI_TAX"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("OTHR_CHRG"))
                                    {
                                        tempDataTable.Columns["OTHR_CHRG"].DataType = typeof(string);
                                    }

                                    // ImportRow appends exactly one row per source row, so counter
                                    // indexes the copy of the row being processed.
                                    int counter = 0;
                                    foreach (DataRow row in dsResult.Tables[0].Rows)
                                    {
                                        tempDataTable.ImportRow(row);
                                        // PRIC and BROK are rounded only when AssignedDecimals is
                                        // non-zero. Math.Round uses banker's rounding by default:
                                        // with 3 places, 12.34567 gives 12.346 and formats with
                                        // "0.000" as "12.346", while 2.345 to 2 places gives 2.34.
                                        if (AssignedDecimals!=0)
                                        {
                                            if (dsResult.Tables[0].Columns.Contains("PRIC"))
                                            {
                                                if (dsResult.Tables[0].Columns.Contains("PRIC"))
                                                {
                                                    tempDataTable.Rows[counter]["PRIC"] = Math.Round(Convert.ToDecimal(row["PRIC"]), AssignedDecimals).ToString(GetFormatByPrecision(AssignedDecimals));
                                                }
                                            }
                                            if (dsResult.Tables[0].Columns.Contains("BROK"))
                                            {
                                                tempDataTable.Rows[counter]["BROK"] = Math.Round(Convert.ToDecimal(row["BROK"]), AssignedDecimals).ToString(GetFormatByPrecision(AssignedDecimals));
                                            }
                                        }
                                        // The charge columns have fixed precision: 2 places for
                                        // CMIS_CHRG, CMIN_CHRG, DEPO_CHRG, SERT_TAX and STTX, 4
                                        // for SEBI_TAX and 6 for OTHR_CHRG. A DBNull in any of
                                        // them makes Convert.ToDecimal throw.
                                        if (dsResult.Tables[0].Columns.Contains("CMIS_CHRG"))
                                        {
                                            tempDataTable.Rows[counter]["CMIS_CHRG"] = Math.Round(Convert.ToDecimal(row["CMIS_CHRG"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("CMIN_CHRG"))
                                        {
                                            tempDataTable.Rows[counter]["CMIN_CHRG"] = Math.Round(Convert.ToDecimal(row["CMIN_CHRG"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("DEPO_CHRG"))
                                        {
                                            tempDataTable.Rows[counter]["DEPO_CHRG"] = Math.Round(Convert.ToDecimal(row["DEPO_CHRG"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("SERT_TAX"))
                                        {
                                            tempDataTable.Rows[counter]["SERT_TAX"] = Math.Round(Convert.ToDecimal(row["SERT_TAX"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("STTX"))
                                        {
                                            tempDataTable.Rows[counter]["STTX"] = Math.Round(Convert.ToDecimal(row["STTX"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("SEBI_TAX"))
                                        {
                                            tempDataTable.Rows[counter]["SEBI_TAX"] = Math.Round(Convert.ToDecimal(row["SEBI_TAX"]), 4).ToString(GetFormatByPrecision(4));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("OTHR_CHRG"))
                                        {
                                            tempDataTable.Rows[counter]["OTHR_CHRG"] = Math.Round(Convert.ToDecimal(row["OTHR_CHRG"]), 6).ToString(GetFormatByPrecision(6));
                                        }
                                        counter++;
                                    }
                                    // Each line is the row's values in column order joined with
                                    // the separator; DBNull turns into an empty field, and values
                                    // are written without quoting.
                                    foreach (DataRow row in tempDataTable.Rows)
                                    {
                                        IEnumerable<string> result = row.ItemArray.Select(ce => ce.ToString());
                                        header.AppendLine(string.Join(outFiiXls.FileSpaerator, result));
                                    }
                                    // WriteAllText replaces any existing file at that path and
                                    // writes UTF-8 without a byte-order mark.
                                    File.WriteAllText(file_path, header.ToString());
                                    break;
                                // Same steps as the CSV branch except for the extension passed to
                                // GenerateFile, so a change to one branch usually belongs in the
                                // other too.
                                case "TXT":

                                    file_path = GenerateFile(mReplaceParams, "TXT", outFiiXls.FileName, isClientsExist, Exchange);
                                    file_paths.Add(file_path);
                                    if (IsWithHeader)
                                    {
                                        if (!string.IsNullOrWhiteSpace(formatString))
                                        {
                                            header.AppendLine(string.Join(outFiiXls.FileSpaerator, formatString.Split('|').ToList()));
                                        }
                                        else
                                        {
                                            header.AppendLine(string.Join(outFiiXls.FileSpaerator, dsResult.Tables[0].Columns.Cast<DataColumn>().AsEnumerable().Select(ce => ce.ColumnName).ToList()));
                                        }
                                    }
                                    tempDataTable = new DataTable();
                                    tempDataTable = dsResult.Tables[0].Clone();

                                    if (tempDataTable.Columns.Contains("PRIC"))
                                    {
                                        tempDataTable.Columns["PRIC"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("BROK"))
                                    {
                                        tempDataTable.Columns["BROK"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("CMIS_CHRG"))
                                    {
                                        tempDataTable.Columns["CMIS_CHRG"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("CMIN_CHRG"))
                                    {
                                        tempDataTable.Columns["CMIN_CHRG"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("DEPO_CHRG"))
                                    {
                                        tempDataTable.Columns["DEPO_CHRG"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("SERT_TAX"))
                                    {
                                        tempDataTable.Columns["SERT_TAX"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("STTX"))
                                    {
                                        tempDataTable.Columns["STTX"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("SEBI_TAX"))
                                    {
                                        tempDataTable.Columns["SEBI_TAX"].DataType = typeof(string);
                                    }
                                    if (tempDataTable.Columns.Contains("OTHR_CHRG"))
                                    {
                                        tempDataTable.Columns["OTHR_CHRG"].DataType = typeof(string);
                                    }

                                    int count = 0;
                                    foreach (DataRow row in dsResult.Tables[0].Rows)
                                    {
                                        tempDataTable.ImportRow(row);
                                        if (AssignedDecimals!=0)
                                        {
                                            if (dsResult.Tables[0].Columns.Contains("PRIC"))
                                            {
                                                if (dsResult.Tables[0].Columns.Contains("PRIC"))
                                                {
                                                    tempDataTable.Rows[count]["PRIC"] = Math.Round(Convert.ToDecimal(row["PRIC"]), AssignedDecimals).ToString(GetFormatByPrecision(AssignedDecimals));
                                                }
                                            }
                                            if (dsResult.Tables[0].Columns.Contains("BROK"))
                                            {
                                                tempDataTable.Rows[count]["BROK"] = Math.Round(Convert.ToDecimal(row["BROK"]), AssignedDecimals).ToString(GetFormatByPrecision(AssignedDecimals));
                                            }
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("CMIS_CHRG"))
                                        {
                                            tempDataTable.Rows[count]["CMIS_CHRG"] = Math.Round(Convert.ToDecimal(row["CMIS_CHRG"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("CMIN_CHRG"))
                                        {
                                            tempDataTable.Rows[count]["CMIN_CHRG"] = Math.Round(Convert.ToDecimal(row["CMIN_CHRG"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("DEPO_CHRG"))
                                        {
                                            tempDataTable.Rows[count]["DEPO_CHRG"] = Math.Round(Convert.ToDecimal(row["DEPO_CHRG"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("SERT_TAX"))
                                        {
                                            tempDataTable.Rows[count]["SERT_TAX"] = Math.Round(Convert.ToDecimal(row["SERT_TAX"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("STTX"))
                                        {
                                            tempDataTable.Rows[count]["STTX"] = Math.Round(Convert.ToDecimal(row["STTX"]), 2).ToString(GetFormatByPrecision(2));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("SEBI_TAX"))
                                        {
                                            tempDataTable.Rows[count]["SEBI_TAX"] = Math.Round(Convert.ToDecimal(row["SEBI_TAX"]), 4).ToString(GetFormatByPrecision(4));
                                        }
                                        if (dsResult.Tables[0].Columns.Contains("OTHR_CHRG"))
                                        {
                                            tempDataTable.Rows[count]["OTHR_CHRG"] = Math.Round(Convert.ToDecimal(row["OTHR_CHRG"]), 6).ToString(GetFormatByPrecision(6));
                                        }
                                        count++;
                                    }
                                    foreach (DataRow row in tempDataTable.Rows)
                                    {
                                        IEnumerable<string> result = row.ItemArray.Select(ce => ce.ToString());
                                        header.AppendLine(string.Join(outFiiXls.FileSpaerator, result));
                                    }
                                    File.WriteAllText(file_path, header.ToString());
                                    break;

                                // Types other than XLS, CSV and TXT skip file writing without an
                                // error.
                                default:
                                    break;
                            }
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // The error text is appended to ErrorLogger.txt in the download folder, without a
                // line break, and the exception is then thrown again, so path is never set on
                // failure.
                File.AppendAllText(string.Format(@"{0}\ErrorLogger.txt", bllBase.getDownloadPath("", false)), "Error from GenerateFile " + ex.Message.ToString());
                throw ex;
            }
            // A non-null but empty contract list makes path null, even though the contract filter
            // left the full table in place and files may already have been written. A null list
            // leaves the collected paths as they are.
            if (lstContractNos != null)
            {
                if (lstContractNos.Count == 0)
                {
                    file_paths = null;
                }
            }
            path = file_paths;
        }


        /// <summary>
        /// Returns the DataSet from MailingReport.GetFiiParams unchanged.
        /// </summary>
        public DataSet GetFiiParams(string UserName, string Password, string DataString, string FirmNumber, int FinancialYear, string ClientCode, int FormatNumber, string Segment)
        {
            MailingReport dalMailing = new MailingReport();
            DataSet dsResult = dalMailing.GetFiiParams(UserName, Password, DataString, FirmNumber, FinancialYear, ClientCode, FormatNumber, Segment);
            return dsResult;
        }

        /// <summary>
        /// Collects MFltNo from every row of the first table. A null DataSet or one with no tables
        /// gives an empty list, never null.
        /// </summary>
        public List<string> GetClientFormats(modUser mmodUser, string ClientCode, string Segment)
        {
            List<string> lstFormats = new List<string>();
            MailingReport dalMailing = new MailingReport();
            DataSet dsFormats = dalMailing.GetClientFormats(mmodUser, ClientCode, Segment);
            if (dsFormats != null)
            {
                if (dsFormats.Tables.Count > 0)
                {
                    foreach (var item in dsFormats.Tables[0].Rows)
                    {
                        DataRow row = (DataRow)item;
                        lstFormats.Add(bllBase.String(row["MFltNo"], true));
                    }
                }
            }
            return lstFormats;
        }


        /// <summary>
        /// Maps the first table's rows into FiiFormats with client code, format text and segment.
        /// Like GetClientFormats, missing data gives an empty list.
        /// </summary>
        public List<FiiFormats> GetFamilyFormats(modUser mmodUser, string FamCode)
        {
            List<FiiFormats> lstFormats = new List<FiiFormats>();
            MailingReport dalMailing = new MailingReport();
            DataSet dsFormats = dalMailing.GetFamilyFormats(mmodUser, FamCode);
            if (dsFormats != null)
            {
                if (dsFormats.Tables.Count > 0)
                {
                    lstFormats = dsFormats.Tables[0].Rows.Cast<DataRow>().Select(row => new FiiFormats
                    {

                        ClientCode = bllBase.String(row["PRTY_CD"], true),
                        Formats = bllBase.String(row["FORMATS"], true),
                        Segment = bllBase.String(row["PRDCT"], true)
                    }).ToList();
                }

            }
            return lstFormats;
        }

        #endregion

        #region ETLSchema


        /// <summary>
        /// Writes the ETL schema rows to path as XML with the schema embedded, so the file can be
        /// read back with its column types. Returns path only when at least one row was written;
        /// otherwise it returns an empty string and no file is created.
        /// </summary>
        public string GetETLSchema(string UserName, string Password, string DataString, string FirmNumber, string ExchangeCode, string ExchangeGroup,int vallan,string path)
        {
            string file_path = string.Empty;
            MailingReport dalMailing = new MailingReport();
            DataTable dtETLSchema = dalMailing.GetETLSchema(UserName, Password, DataString, FirmNumber, ExchangeCode, ExchangeGroup,vallan);
            if (dtETLSchema != null)
            {
                // The column is renamed before writing, so the XML element is SCHMA_XML rather
                // than SCHMA_DATA.
                dtETLSchema.Columns["SCHMA_DATA"].ColumnName = "SCHMA_XML";
                if (dtETLSchema.Rows.Count > 0)
                {

                    file_path = path;
                    dtETLSchema.WriteXml(path, XmlWriteMode.WriteSchema);
                }
                
            }
            return file_path;
        }

        #endregion

        #region Common

        /// <summary>
        /// Passes the credentials and firm number to MailingReport.getDetail and returns its table.
        /// </summary>
        public DataTable getDetail(string UserName, string Passwprd, string Datastring, String FirmNUmber) 
        {
            MailingReport dalMailing = new MailingReport();
            return dalMailing.getDetail(UserName, Passwprd, Datastring, FirmNUmber);
         
        }
        #endregion

        #region FiiMaster

        /// <summary>
        /// Same row mapping as getJobMasterDetails, filtered by firm number and financial year
        /// instead of job name and type. Any mapping error is rethrown as a FaultException with
        /// only the message; a null table returns null.
        /// </summary>
        public byte[] getJobMaster(string UserName, string Password, string DataString, string FirmNo,string finYear)
        {
            List<Model.MailClientParameter> _lstJobMaster = new List<MailClientParameter>();
            dalSendMail dalsendmail = new dalSendMail(CurrUserObj);
            DataTable dtJobMaster = dalsendmail.GetjobMaster(UserName, Password, DataString, FirmNo,finYear);
            try
            {
               
               
                if (dtJobMaster != null)
                {

                    _lstJobMaster = dtJobMaster.Rows.Cast<DataRow>().Select(row => new MailClientParameter
                    {
                        FinancialYear = bllBase.Int32(row["FIN_YEAR"]),
                        FirmName = bllBase.String(row["FIRM_NAME"], true),
                        Frequency = bllBase.String(row["MNTH_TYPE"], true),
                        Interval = bllBase.Int32(row["MNTH_VALUE"]),
                        JobEndDate = bllBase.DateTime(row["JOB_END_DATE"]),
                        JobName = bllBase.String(row["JOB_NAME"], true),
                        jobType = (JobType)Enum.Parse(typeof(JobType), (row["JOB_TYPE"] == DBNull.Value ? "1" : bllBase.String(row["JOB_TYPE"], true)), true),
                        JobStartDate = bllBase.DateTime(row["JOB_STR_DATE"]),
                        JobStartTime = bllBase.String(Convert.ToDateTime(row["JOB_STR_TIME"]).ToShortTimeString(), true),
                        SenderAddress = bllBase.String(row["SENDER_ADD"], true),
                        TransReportDate = bllBase.DateTime(row["REPORT_DATE"]),
                        TransReportPeriod = bllBase.String(row["REPORT_PERIOD"], true),
                        MailBody = bllBase.String(row["MAIL_BODY"], true),
                        MailSubject = bllBase.String(row["MAIL_SUB"], true),
                        FilePath = bllBase.String(row["FILE_PATH"], true),
                        IsSingle = Convert.ToBoolean(int.Parse(row["GETCLIENTFILE"].ToString()))




                    }).ToList();
                    return Serialization.Server.Serialize(_lstJobMaster);
                }
            }
            catch(Exception ex)
            {
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            
            return null;
        }
        #endregion
        #region stetFilename

        /// <summary>
        /// Builds the full output path in the download folder. A blank name pattern gives
        /// "FIX_&lt;code&gt;[_&lt;exchange&gt;].&lt;type&gt;", with FamilyCode when a client list
        /// was passed and ClientCode otherwise; a pattern has its placeholders replaced. Each
        /// branch appends the chosen name to ErrorLogger.txt.
        /// </summary>
        private string GenerateFile(ReplaceParams _ReplacesParams, string filetype, string FileFormat,bool isClientExist,string Exchange)
        {
            string FileName = string.Empty;
            FileName = FileFormat;
            if (string.IsNullOrWhiteSpace(FileName))
            {
                if (isClientExist)
                {
                    // The exchange suffix is added only when the Exchange argument is non-blank,
                    // but its text comes from _ReplacesParams.Exchange. ClientCode "C001" with a
                    // non-blank Exchange and params Exchange "NSE" gives "FIX_C001_NSE.CSV".
                    FileName = string.Format(@"{0}\FIX_{1}{2}.{3}",
                                             bllBase.getDownloadPath("", false),
                                             _ReplacesParams.FamilyCode.Trim(),
                                             (string.IsNullOrWhiteSpace(Exchange)?"": "_" + _ReplacesParams.Exchange.Trim()),
                                             filetype.Trim());
                    File.AppendAllText(string.Format(@"{0}\ErrorLogger.txt", bllBase.getDownloadPath("", false)), String.Format("FileName {0} and formated {1} ", FileName, ""));
                    return FileName;
                }
                else
                {
                    FileName = string.Format(@"{0}\FIX_{1}{2}.{3}",
                                             bllBase.getDownloadPath("", false),
                                             _ReplacesParams.ClientCode.Trim(),
                                             (string.IsNullOrWhiteSpace(Exchange) ? "" : "_" + _ReplacesParams.Exchange.Trim()),
                                             filetype.Trim());
                    File.AppendAllText(string.Format(@"{0}\ErrorLogger.txt", bllBase.getDownloadPath("", false)), String.Format("FileName {0} and formated {1} ", FileName, ""));
                    return FileName;
                }
            }
            else
            {
                // Replace with a null value removes the token, so an unset field shortens the name
                // instead of failing. Pattern "[PARTY_CODE][UDRSCR][XCHNG]" with "C001", "_" and
                // "NSE" gives "C001_NSE", then "<download>\C001_NSE.CSV". [TRNO_START_DT] uses
                // TransactionDate as given, unlike GetReplacements.
                FileName = FileName.Replace("[PARTY_CODE]", _ReplacesParams.ClientCode);
                FileName = FileName.Replace("[PARTY_NAME]", _ReplacesParams.ClientName);
                FileName = FileName.Replace("[FLE_FORMAT]", _ReplacesParams.FileFormat);
                FileName = FileName.Replace("[TRNO_START_DT]", _ReplacesParams.TransactionDate);
                FileName = FileName.Replace("[PDCT_CODE]", _ReplacesParams.Segment);
                FileName = FileName.Replace("[XCHNG]", _ReplacesParams.Exchange);
                FileName = FileName.Replace("[MRKT_TYPE]", _ReplacesParams.BookType);
                FileName = FileName.Replace("[FMLY_CD]", _ReplacesParams.FamilyCode);
                FileName = FileName.Replace("[FMLY_NAME]", _ReplacesParams.FamilyName);
                FileName = FileName.Replace("[UDRSCR]", _ReplacesParams.UnderScore);

                // Only the name is trimmed; the download folder and extension are added around it.
                FileName = string.Format(@"{0}\{1}.{2}", bllBase.getDownloadPath("", false), FileName.Trim(), filetype.Trim());
                File.AppendAllText(string.Format(@"{0}\ErrorLogger.txt", bllBase.getDownloadPath("", false)), String.Format("FileName {0} and formated {1} ", FileName, ""));
                return FileName;

            }


        }

        #endregion

        #region getFilename
        /// <summary>
        /// Fills placeholders in header texts for Excel output. Dates use "dd/MM/yyyy", where '/'
        /// becomes the current culture's date separator. Times use the 12-hour clock with AM/PM
        /// from DateTime.Now, so [TODAY] and the time tokens reflect the server's local clock when
        /// the text is built.
        /// </summary>
        private string GetReplacements(string FileFormat, ReplaceParams _ReplacesParams)
        {
            FileFormat = FileFormat.Replace("[FMLY_CD]", _ReplacesParams.FamilyCode);
            FileFormat = FileFormat.Replace("[FMLY_NAME]", _ReplacesParams.FamilyName);
            FileFormat = FileFormat.Replace("[PARTY_CODE]", _ReplacesParams.ClientCode);
            FileFormat = FileFormat.Replace("[PARTY_NAME]", _ReplacesParams.ClientName);
            // [TRNO_START_DT] is taken from NextDate here, while GenerateFile fills the same token
            // from TransactionDate.
            FileFormat = FileFormat.Replace("[TRNO_START_DT]", _ReplacesParams.NextDate.ToString("dd/MM/yyyy"));
            FileFormat = FileFormat.Replace("[TODAY]", DateTime.Now.Date.ToString("dd/MM/yyyy"));
            FileFormat = FileFormat.Replace("[CURRENT_TIME]", DateTime.Now.ToString("hh:mm:ss tt"));
            FileFormat = FileFormat.Replace("[CURRENT_DATE_TIME]", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss tt"));
            FileFormat = FileFormat.Replace("[TELEPHONE]", _ReplacesParams.Telephone);
            FileFormat = FileFormat.Replace("[FAX]", _ReplacesParams.Fax);
            FileFormat = FileFormat.Replace("[EMAIL]", _ReplacesParams.Email);
            FileFormat = FileFormat.Replace("[XCHNG]", _ReplacesParams.Exchange);
            FileFormat = FileFormat.Replace("[MRKT_TYPE]", _ReplacesParams.BookType);
            FileFormat = FileFormat.Replace("[STTLMNT]", _ReplacesParams.Settlement);
            // TradeDate is the value GetFiiConfirmation sets to the transaction date in its XLS
            // branch.
            FileFormat = FileFormat.Replace("[SETTLEMENTDATE]", _ReplacesParams.TradeDate.ToString("dd/MM/yyyy"));

            return FileFormat;
        }
        #endregion

        #region FiiStatus
        /// <summary>
        /// Reads FII status rows for the user's firm and transaction date and maps each to an
        /// EmailLog with client code, contract number, format number and segment. Returns null, not
        /// an empty list, when the table is null.
        /// </summary>
        public List<EmailLog> GetFiiStatus(modUser CurrUser, DateTime TranDate)
        {
            List<EmailLog> emailLogs = null;
            dalSendMail dalsensmail = new dalSendMail();
            // Only the part of FinancialYear before the first '-' is sent to the data layer.
            DataTable dtmailLogs = dalsensmail.getFIIStatus(CurrUser.UserName, CurrUser.Password, CurrUser.DataString, CurrUser.FirmNumber, CurrUser.FinancialYear.Split('-')[0], TranDate);
            if (dtmailLogs != null)
            {
                try
                {
                    emailLogs = dtmailLogs.Rows.Cast<DataRow>().Select(row => new EmailLog
                    {
                        ClientCode = Convert.ToString(row["PARTY_CODE"]),
                        ContractNo = Convert.ToString(row["CONT_NO"]),
                        FormatNo = Convert.ToString(row["formatno"]),
                        Segment = Convert.ToString(row["SGMNT"])
                    }).ToList();
                }
                catch (Exception ex)
                {
                    // Mapping errors become a FaultException holding only the message.
                    throw new System.ServiceModel.FaultException(ex.Message.ToString());
                }
            }
            return emailLogs;
        }
        #endregion

        #region GetNextTradeDate

        /// <summary>
        /// Asks the data layer for the next trade date after tranDate, with the fixed arguments 1
        /// and "MCX". The bare throw passes any exception on with its original stack trace.
        /// </summary>
        public DateTime GetNextTradeDate(DateTime tranDate, Model.modUser currUser)
        {
            DAL.dalSendMail dalreport = new DAL.dalSendMail();

            try
            {
                return dalreport.GetNextTradeDate(tranDate, currUser, 1, "MCX");
            }
            catch (Exception)
            {

                throw;
            }

        }

        #endregion

        #region GetFormatByPrecision

        /// <summary>
        /// Returns a .NET custom numeric format with exactly i decimal places for i from 1 to 10: 3
        /// gives "0.000", so 12.5m formats as "12.500". Any other value, including 0, negatives and
        /// numbers above 10, gives "0.00".
        /// </summary>
        public string GetFormatByPrecision(int i)
        {
            string format = string.Empty;
            switch (i)
            {
                case 1:
                    format = "0.0";
                    break;
                case 2:
                    format = "0.00";
                    break;
                case 3:
                    format = "0.000";
                    break;
                case 4:
                    format = "0.0000";
                    break;
                case 5:
                    format = "0.00000";
                    break;
                case 6:
                    format = "0.000000";
                    break;
                case 7:
                    format = "0.0000000";
                    break;
                case 8:
                    format = "0.00000000";
                    break;
                case 9:
                    format = "0.000000000";
                    break;
                case 10:
                    format = "0.0000000000";
                    break;
                // For an AssignedDecimals of 12, values are rounded to 12 places but shown through
                // this "0.00" format.
                default:
                    format = "0.00";
                    break;

            }

            return format;
        }

        #endregion
    }

}
