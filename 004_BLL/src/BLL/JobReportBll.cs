/*
 * Turns data-layer results into model objects for scheduled mail jobs, contract notes, order and
 * UK/US reports and periodic statements, and works out the start date of a statement period. Every
 * method except the constructor and GetNewFromDate creates its own data-access object and passes
 * its arguments straight through. It then either returns the result as is or maps each row column
 * by column through the bllBase converters. The class keeps no state between calls, so its methods
 * can be called in any order. The list-returning methods give an empty list when the data layer
 * returns null or nothing to map. getContract, getContractFii and getStatement write any failure
 * to a file and then rethrow it.
 */
#region GetMailClinetParameters
using System.Collections.Generic;
using System.Data;
using System;
using System.Globalization;
using System.Linq;
using Model;
using DAL;
using System.Text;
using System.IO;
namespace BLL
{
    /// <summary>
    /// Holds no fields, and each method creates its data-access object locally, so one instance can
    /// serve any number of calls without being reset.
    /// </summary>
    public class JobReportBll : BllDisposable
    {
        public JobReportBll()
        {
        }

        /// <summary>
        /// Fetches the job configuration rows for the given job name, type, firm and financial year
        /// and maps each row to a MailClientParameter. The result is never null: it is an empty
        /// list when there is nothing to map. This method has no catch, so any failure converting a
        /// row escapes to the caller, such as an unknown job type or an IsSingle value that is not
        /// an integer.
        /// </summary>
        public List<MailClientParameter> chkJob(string UserName, string Password, string DataString, string JobName, string jobtype, string FirmNumber,int FinancialYear)
        {
            JobReportDal jr = new JobReportDal();
            List<MailClientParameter> Mailclintparameters = new List<MailClientParameter>();
            DataTable dtMailClinetParameters = jr.chkJob(UserName, Password, DataString, JobName, jobtype, FirmNumber, FinancialYear);
            // The null check covers the data layer returning no table at all; a table with zero
            // rows also leaves the preset empty list as the result.
            if (dtMailClinetParameters != null)
            {
                if (dtMailClinetParameters.Rows.Count > 0)
                {


                    // The column A.FinancialYear is looked up literally, dot included, so the
                    // query must return a column with exactly that name. JobTime is turned into
                    // the current culture's short time text, for example 09:30:45 becomes 09:30
                    // under an HH:mm pattern, which drops the seconds and the date. JobTime is
                    // reparsed from that text and JobStartTime keeps it as a string. jobtype is
                    // trimmed and matched to Model.JobType ignoring case, and Enum.Parse throws
                    // ArgumentException when no name matches. IsSingle is parsed as an integer
                    // first, so 0 gives false, any other number gives true, and text such as True
                    // throws.
                    Mailclintparameters = dtMailClinetParameters.Rows.Cast<DataRow>().Select(dr =>

                    new MailClientParameter
                    {
                        FinancialYear = bllBase.Int32(dr["A.FinancialYear"]),
                        FirmName = bllBase.String(dr["FirmName"], true),
                        Frequency = bllBase.String(dr["Frequency"], true),
                        Interval = bllBase.Int32(dr["Interval"]),
                        JobEndDate = bllBase.DateTime(dr["JobEndDate"]),
                        JobName = bllBase.String(dr["JobName"], true),
                        JobStartDate = bllBase.DateTime(dr["JobStartDate"]),
                        JobTime = bllBase.DateTime((Convert.ToDateTime(dr["JobTime"]).ToShortTimeString())),
                        JobStartTime = bllBase.String((Convert.ToDateTime(dr["JobTime"]).ToShortTimeString()), true),
                        SenderAddress = bllBase.String(dr["SenderAddress"], true),
                        TransReportDate = bllBase.DateTime(dr["TransReportDate"]),
                        TransReportPeriod = bllBase.String(dr["TransReportPeriod"], true),
                        MailBody = bllBase.String(dr["MailBody"], true),
                        MailSubject = bllBase.String(dr["MailSubject"], true),
                        jobType = (Model.JobType)Enum.Parse(typeof(Model.JobType), bllBase.String(dr["jobtype"], true).Trim(), true),
                        IsSingle = Convert.ToBoolean(int.Parse(dr["IsSingle"].ToString()))
                    }
                    ).ToList(); ;
                }
            }
            return Mailclintparameters;
        }
        #endregion



        #region getContract
        /// <summary>
        /// Reads contract-note rows for the firm, financial year and current date and maps the
        /// first table of the returned DataSet to Contract objects. The flag columns are grouped by
        /// their Client, SCB and Family prefixes into three Permissions blocks. Any further tables
        /// in the DataSet are ignored. A null DataSet, a DataSet with no tables, or a first table
        /// with no rows all give an empty list.
        /// </summary>
        public List<Contract> getContract(string UserName, string Password, string Datastring, string FirmNumber,
            DateTime currDate, int FinancialYear)
        {
            try
            {

                JobReportDal jr = new JobReportDal();
                // This empty DataSet is replaced by the data-layer result on the next line, so
                // ContractResult can still be null afterwards and is checked below.
                DataSet ContractResult = new DataSet();
                ContractResult = jr.getContractReport(UserName, Password, Datastring, currDate, FirmNumber, FinancialYear);
                List<Contract> Mailclintparameters = new List<Contract>();
                if (ContractResult != null)
                {
                    if (ContractResult.Tables.Count > 0)
                    {

                        // DescriptionPDF and DescriptionXLS arrive as byte arrays and are decoded
                        // as UTF-8 text. A DBNull value becomes an empty string rather than
                        // reaching the cast, while any other non-byte value throws
                        // InvalidCastException and ends up in the catch below.
                        UTF8Encoding encoding = new UTF8Encoding();


                        // Every column named here must exist in the first table, because the
                        // DataRow indexer throws ArgumentException for a missing name, which is
                        // then logged and rethrown. The Confirmation column feeds the property
                        // spelled COnfirmation, and names such as ClientFII, SCBFII and FamilyFII
                        // are split by prefix into the Client, SCB and Family Permissions objects.
                        Mailclintparameters = ContractResult.Tables[0].Rows.Cast<DataRow>().Select(dr =>
                            new Contract
                            {
                                BuySell = bllBase.String(dr["BuySell"], true),
                                ClientCode = bllBase.String(dr["ClientCode"], true),
                                ClientName = bllBase.String(dr["ClientName"], true),
                                ComponyAddress1 = bllBase.String(dr["ComponyAddress1"], true),
                                ComponyAddress2 = bllBase.String(dr["ComponyAddress2"], true),
                                ComponyAddress3 = bllBase.String(dr["ComponyAddress3"], true),
                                ComponyFax = bllBase.String(dr["ComponyFax"], true),
                                cClientdomicilecountry = bllBase.String(dr["cClientdomicilecountry"], true),
                                cFamilydomicilecountry = bllBase.String(dr["cFamilydomicilecountry"], true),
                                ComponyTelephone = bllBase.String(dr["ComponyTelephone"], true),
                                DescriptionPDF = dr["DescriptionPDF"] == DBNull.Value
                                ? ""
                                : encoding.GetString((Byte[])dr["DescriptionPDF"]),
                                DescriptionXLS = dr["DescriptionXLS"] == DBNull.Value
                                ? ""
                                : encoding.GetString((Byte[])dr["DescriptionXLS"]),
                                Exchange = bllBase.String(dr["Exchange"], true),
                                FamilyAddress1 = bllBase.String(dr["FamilyAddress1"], true),
                                FamilyAddress2 = bllBase.String(dr["FamilyAddress2"], true),
                                FamilyAddress3 = bllBase.String(dr["FamilyAddress3"], true),
                                FamilyFax = bllBase.String(dr["FamilyFax"], true),
                                FamilyName = bllBase.String(dr["FamilyName"], true),
                                FINAL_RAT4 = bllBase.Double(dr["FINAL_RAT4"]),
                                FamilyCode = bllBase.String(dr["FamilyCode"], true),
                                IndiaComponyAddress1 = bllBase.String(dr["IndiaComponyAddress1"], true),
                                IndiaComponyAddress2 = bllBase.String(dr["IndiaComponyAddress2"], true),
                                IndiaComponyAddress3 = bllBase.String(dr["IndiaComponyAddress3"], true),
                                IndiaComponyFax1 = bllBase.String(dr["IndiaComponyFax1"], true),
                                IndiaComponyTelephone1 = bllBase.String(dr["IndiaComponyTelephone1"], true),
                                IndiaComponyCity = bllBase.String(dr["IndiaComponyCity"], true),
                                IndiaComponyCountry = bllBase.String(dr["IndiaComponyCountry"], true),
                                IndiaComponyPinCode = bllBase.String(dr["IndiaComponyPinCode"], true),
                                IndiaComponyEmail1 = bllBase.String(dr["IndiaComponyEmail1"], true),
                                IndiaComponyEmail2 = bllBase.String(dr["IndiaComponyEmail2"], true),
                                SettlementNumber = bllBase.String(dr["SettlementNumber"], true),
                                ISIN = bllBase.String(dr["ISIN"], true),
                                CusipCOde = bllBase.String(dr["CusipCOde"], true),
                                GroupName = bllBase.String(dr["GroupName"], true),
                                GroupCode = bllBase.String(dr["GroupCode"], true),
                                FamilyEmailID = bllBase.String(dr["FamilyEmailID"], true),
                                OrderNumber = bllBase.String(dr["OrderNumber"], true),
                                OtherFees = bllBase.Double(dr["OtherFees"]),
                                PricePerUnit = bllBase.Double(dr["PricePerUnit"]),
                                Quantity = bllBase.Int32(dr["Quantity"]),
                                ScripCode = bllBase.String(dr["ScripCode"], true),
                                ScripName = bllBase.String(dr["ScripName"], true),
                                SecueritiesTransectionTax = bllBase.Double(dr["SecueritiesTransectionTax"]),
                                ServiceTax = bllBase.Double(dr["ServiceTax"]),
                                SettlementDate = bllBase.DateTime(dr["SettlementDate"]),
                                TradeNumber = bllBase.String(dr["TradeNumber"], true),
                                ScbEmailID = bllBase.String(dr["ScbEmailID"], true),
                                ClientEmailID = bllBase.String(dr["ClientEmailID"], true),
                                clientemailCC =  bllBase.String(dr["clientemailCC"], true),
                                clientemailbcc = bllBase.String(dr["clientemailbcc"], true),
                                Commission = bllBase.Double(dr["Commission"]),
                                GrossConsideration = bllBase.Double(dr["GrossConsideration"]),
                                NetAmount = bllBase.Double(dr["NetAmount"]),
                                SettlementAmount = bllBase.Double(dr["SettlementAmount"]),
                                Client = new Permissions
                                {
                                    FII = bllBase.Int32(dr["ClientFII"]),
                                    Petra = bllBase.Int32(dr["ClientPetra"]),
                                    UkUs = bllBase.Int32(dr["ClientUkUs"]),
                                    VerticalContract = bllBase.Int32(dr["ClientVerticalContract"]),
                                },
                                SCB = new Permissions
                                {
                                    FII = bllBase.Int32(dr["SCBFII"]),
                                    Petra = bllBase.Int32(dr["SCBPetra"]),
                                    UkUs = bllBase.Int32(dr["SCBUkUs"]),
                                    VerticalContract = bllBase.Int32(dr["SCBVerticalContract"]),
                                },
                                Family = new Permissions
                                {
                                    FII = bllBase.Int32(dr["FamilyFII"]),
                                    Petra = bllBase.Int32(dr["FamilyPetra"]),
                                    UkUs = bllBase.Int32(dr["FamilyUkUs"]),
                                    VerticalContract = bllBase.Int32(dr["FamilyVerticalContract"]),
                                },

                                ClientMailBody = bllBase.String(dr["ClientMailBody"], true),
                                ClientMailSubject = bllBase.String(dr["ClientMailSubject"], true),
                                FamilyMailBody = bllBase.String(dr["FamilyMailBody"], true),
                                FamilyMailSubject = bllBase.String(dr["FamilyMailSubject"], true),

                                ContractNo = bllBase.String(dr["ContractNo"], true),
                                OptOutFlag = bllBase.Int32(dr["OptOutFlag"]),
                                OptOutFlagFam = bllBase.Int32(dr["OptOutFlagFam"]),
                                ModeOfSettlement = bllBase.String(dr["ModeOfSettlement"], true),
                                BICCode = bllBase.String(dr["BICCode"], true),
                                RegAdd1 = bllBase.String(dr["RegAdd1"], true),
                                RegAdd2 = bllBase.String(dr["RegAdd2"], true),
                                RegAdd3 = bllBase.String(dr["RegAdd3"], true),
                                RegFax = bllBase.String(dr["RegFax"], true),
                                RegTel = bllBase.String(dr["RegTel"], true),
                                COnfirmation = bllBase.Int32(dr["Confirmation"]),
                                segmentFii = bllBase.String(dr["segmentFii"], true),
                                InstMarker = bllBase.Int32(dr["InstMarker"]),
                            }

                        ).ToList();


                    }
                }

                return Mailclintparameters;

            }
            catch (Exception ex)
            {
                // Appends the exception message, prefixed with Error -, to the file at the path
                // that bllBase.getDownloadPath returns for an empty name. If this write itself
                // throws, that new exception propagates instead of the original one.
                File.AppendAllText(string.Format("{0}", bllBase.getDownloadPath("", false)), "Error -" + ex.Message);
                // A bare throw rethrows the same exception with its stack trace intact, so the
                // caller still sees the failure after it has been logged.
                throw;
            }
        }
        #endregion

        #region getContractFII
        /// <summary>
        /// Maps rows in the same way as getContract, but from the data layer's FII query, which
        /// also takes a filter type, code and segment passed through unchanged. These rows set no
        /// Client, SCB or Family Permissions and no InstMarker. They do also read ClientTelephone
        /// and ClientFax, so the query behind this method must return those two columns. Null and
        /// empty results give an empty list, and failures are logged and rethrown exactly as in
        /// getContract.
        /// </summary>
        public List<Contract> getContractFii(string UserName, string Password, string Datastring, string FirmNumber,
           DateTime currDate, int FinancialYear,string filterType,string code,string segment)
        {
            try
            {
                JobReportDal jr = new JobReportDal();
                DataSet ContractResult = new DataSet();
                ContractResult = jr.getContractFii(UserName, Password, Datastring, currDate, FirmNumber, FinancialYear,filterType , code, segment);
                List<Contract> Mailclintparameters = new List<Contract>();
                if (ContractResult != null)
                {
                    if (ContractResult.Tables.Count > 0)
                    {
                        UTF8Encoding encoding = new UTF8Encoding();
                        Mailclintparameters = ContractResult.Tables[0].Rows.Cast<DataRow>().Select(dr =>
                            new Contract
                            {
                                BuySell = bllBase.String(dr["BuySell"], true)
                                , ClientCode = bllBase.String(dr["ClientCode"], true)
                                , ClientName = bllBase.String(dr["ClientName"], true),
                                ComponyAddress1 = bllBase.String(dr["ComponyAddress1"], true),
                                ComponyAddress2 = bllBase.String(dr["ComponyAddress2"], true),
                                ComponyAddress3 = bllBase.String(dr["ComponyAddress3"], true),
                                ComponyFax = bllBase.String(dr["ComponyFax"], true),
                                cClientdomicilecountry = bllBase.String(dr["cClientdomicilecountry"], true),
                                cFamilydomicilecountry = bllBase.String(dr["cFamilydomicilecountry"], true),
                                ComponyTelephone = bllBase.String(dr["ComponyTelephone"], true),
                                DescriptionPDF = dr["DescriptionPDF"] == DBNull.Value
                                ? ""
                                : encoding.GetString((Byte[])dr["DescriptionPDF"]),
                                DescriptionXLS = dr["DescriptionXLS"] == DBNull.Value
                                ? ""
                                : encoding.GetString((Byte[])dr["DescriptionXLS"]),
                                Exchange = bllBase.String(dr["Exchange"], true),
                                FamilyAddress1 = bllBase.String(dr["FamilyAddress1"], true),
                                FamilyAddress2 = bllBase.String(dr["FamilyAddress2"], true),
                                FamilyAddress3 = bllBase.String(dr["FamilyAddress3"], true),
                                FamilyFax = bllBase.String(dr["FamilyFax"], true),
                                FamilyName = bllBase.String(dr["FamilyName"], true),
                                FINAL_RAT4 = bllBase.Double(dr["FINAL_RAT4"]),
                                FamilyCode = bllBase.String(dr["FamilyCode"], true),
                                IndiaComponyAddress1 = bllBase.String(dr["IndiaComponyAddress1"], true),
                                IndiaComponyAddress2 = bllBase.String(dr["IndiaComponyAddress2"], true),
                                IndiaComponyAddress3 = bllBase.String(dr["IndiaComponyAddress3"], true),
                                IndiaComponyFax1 = bllBase.String(dr["IndiaComponyFax1"], true),
                                IndiaComponyTelephone1 = bllBase.String(dr["IndiaComponyTelephone1"], true),
                                IndiaComponyCity = bllBase.String(dr["IndiaComponyCity"], true),
                                IndiaComponyCountry = bllBase.String(dr["IndiaComponyCountry"], true),
                                IndiaComponyPinCode = bllBase.String(dr["IndiaComponyPinCode"], true),
                                IndiaComponyEmail1 = bllBase.String(dr["IndiaComponyEmail1"], true),
                                IndiaComponyEmail2 = bllBase.String(dr["IndiaComponyEmail2"], true),
                                SettlementNumber = bllBase.String(dr["SettlementNumber"], true),
                                ISIN = bllBase.String(dr["ISIN"], true),
                                CusipCOde = bllBase.String(dr["CusipCOde"], true),
                                GroupName = bllBase.String(dr["GroupName"], true),
                                GroupCode = bllBase.String(dr["GroupCode"], true),
                                FamilyEmailID = bllBase.String(dr["FamilyEmailID"], true),
                                OrderNumber = bllBase.String(dr["OrderNumber"], true),
                                OtherFees = bllBase.Double(dr["OtherFees"]),
                                PricePerUnit = bllBase.Double(dr["PricePerUnit"]),
                                Quantity = bllBase.Int32(dr["Quantity"]),
                                ScripCode = bllBase.String(dr["ScripCode"], true),
                                ScripName = bllBase.String(dr["ScripName"], true),
                                SecueritiesTransectionTax = bllBase.Double(dr["SecueritiesTransectionTax"]),
                                ServiceTax = bllBase.Double(dr["ServiceTax"]),
                                SettlementDate = bllBase.DateTime(dr["SettlementDate"]),
                                TradeNumber = bllBase.String(dr["TradeNumber"], true),
                                ScbEmailID = bllBase.String(dr["ScbEmailID"], true),
                                ClientEmailID = bllBase.String(dr["ClientEmailID"], true),
                                clientemailCC = bllBase.String(dr["clientemailCC"], true),
                                clientemailbcc = bllBase.String(dr["clientemailbcc"], true),
                                Commission = bllBase.Double(dr["Commission"]),
                                GrossConsideration = bllBase.Double(dr["GrossConsideration"]),
                                NetAmount = bllBase.Double(dr["NetAmount"]),
                                SettlementAmount = bllBase.Double(dr["SettlementAmount"]),
                                ClientMailBody = bllBase.String(dr["ClientMailBody"], true),
                                ClientMailSubject = bllBase.String(dr["ClientMailSubject"], true),
                                FamilyMailBody = bllBase.String(dr["FamilyMailBody"], true),
                                FamilyMailSubject = bllBase.String(dr["FamilyMailSubject"], true),
                                ContractNo = bllBase.String(dr["ContractNo"], true),
                                OptOutFlag = bllBase.Int32(dr["OptOutFlag"]),
                                OptOutFlagFam = bllBase.Int32(dr["OptOutFlagFam"]),
                                ModeOfSettlement = bllBase.String(dr["ModeOfSettlement"], true),
                                BICCode = bllBase.String(dr["BICCode"], true),
                                RegAdd1 = bllBase.String(dr["RegAdd1"], true),
                                RegAdd2 = bllBase.String(dr["RegAdd2"], true),
                                RegAdd3 = bllBase.String(dr["RegAdd3"], true),
                                RegFax = bllBase.String(dr["RegFax"], true),
                                RegTel = bllBase.String(dr["RegTel"], true),
                                COnfirmation = bllBase.Int32(dr["Confirmation"]),
                                segmentFii = bllBase.String(dr["segmentFii"], true),
                                ClientTelephone = bllBase.String(dr["ClientTelephone"], true),
                                ClientFax = bllBase.String(dr["ClientFax"], true),
                            }
                        ).ToList();
                    }
                }

                return Mailclintparameters;
            }
            catch (Exception ex)
            {
                // Same log file and message prefix as in getContract, followed by a rethrow that
                // keeps the original stack trace.
                File.AppendAllText(string.Format("{0}", bllBase.getDownloadPath("", false)), "Error -" + ex.Message);
                throw;
            }
        }
        #endregion
        #region UKUS
        /// <summary>
        /// Returns the order report table for one client exactly as the data layer gives it, with
        /// no mapping and no checks. When rptdate is omitted, null is passed on as the date;
        /// otherwise the unwrapped DateTime value is passed.
        /// </summary>
        public DataTable getOrderreport(string UserName, string Password, string DataString, string FirmNumber
                , string ClientCode, DateTime? rptdate = null)
        {
            JobReportDal jr = new JobReportDal();
            if (rptdate == null)
            {
                return jr.getOrderReport(UserName, Password, DataString, FirmNumber, ClientCode, null);
            }
            else
            {
                return jr.getOrderReport(UserName, Password, DataString, FirmNumber, ClientCode, rptdate.Value);
            }
        }
        #endregion

        /// <summary>
        /// Returns the data layer's DataSet of UK report conditions for the firm and date
        /// unchanged; the freshly created DataSet is simply overwritten by that result.
        /// </summary>
        public DataSet UkUSReportInitialData(string UserMame, string Password, string DataSting, string FirmNumber, DateTime currDate)
        {
            DataSet _ds = new DataSet();
            JobReportDal _DalJobReport = new JobReportDal();
            _ds = _DalJobReport.getUkReportConditions(UserMame, Password, DataSting, FirmNumber, currDate);
            return _ds;
        }

        /// <summary>
        /// Fetches the UK/US report for the given family and subgroup countries and returns only
        /// the first table of the result. It returns null, not an empty table, when the data layer
        /// returns null or a DataSet with no tables, so callers must check for null before reading
        /// rows.
        /// </summary>
        public DataTable getUkUsReport(string UserName, string Password, string DataString, string FirmNumber
                , string FamilyCountry, string SubgroupCountry, DateTime? rptdate = null)
        {
            JobReportDal jr = new JobReportDal();
            DataSet ukUsResult = new DataSet();
            if (rptdate == null)
            {
                ukUsResult = jr.getUkUsReport(UserName, Password, DataString, FirmNumber
                                                     , FamilyCountry, SubgroupCountry, null);
            }
            else
            {
                ukUsResult = jr.getUkUsReport(UserName, Password, DataString, FirmNumber
                                                     , FamilyCountry, SubgroupCountry, rptdate.Value);
            }

            if (ukUsResult != null)
            {
                if (ukUsResult.Tables.Count > 0)
                {
                    return ukUsResult.Tables[0];
                }

            }
            return null;

        }

        #region UpdatePrinted
        /// <summary>
        /// Hands the printed update for one contract to the data layer, identified by exchange,
        /// Egroup, vallan, client code, contract date and contract number. The catch only rethrows,
        /// so any failure reaches the caller unchanged and nothing is logged here.
        /// </summary>
        public void updateContract(modUser mmodeuser, String Exchange, string Egroup, int vallan, string ClientCode, DateTime ContraDate, int ContraNo)
        {
            try
            {
                JobReportDal jr = new JobReportDal();
                jr.updateContract(mmodeuser, Exchange, Egroup, vallan, ClientCode, ContraDate, ContraNo);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion


        #region Statement
        /// <summary>
        /// Builds the statement lines for the given user, issue date, frequency and financial year,
        /// starting from Fromdate when one is supplied. Through an out parameter the data layer
        /// also returns a date that decides the StatementDate stamped on every line. The result is
        /// an empty list when the data layer gives null or no rows. Any failure, including a date
        /// or quantity that will not parse, is logged and rethrown.
        /// </summary>
        public List<MonthlyTransectionDetail> getStatement(modUser mmodUser, DateTime issueDate, string Frequency,int FinYear, DateTime? Fromdate = null)
        {
            DataTable StatementResult = null;
            List<MonthlyTransectionDetail> Position = new List<MonthlyTransectionDetail>();
            try
            {
                DateTime StatementDate;
                JobReportDal jr = new JobReportDal();
                
                if (Fromdate == null)
                {
                    StatementResult = jr.getStatement(mmodUser, issueDate, Frequency, FinYear, out StatementDate, null);
                    // AddMonths clamps to the last valid day of the target month, so a date of 31
                    // January returned by the data layer becomes 29 February in a leap year.
                    StatementDate = StatementDate.AddMonths(1);
                }
                else
                {
                    StatementResult = jr.getStatement(mmodUser, issueDate, Frequency, FinYear, out StatementDate, Fromdate);

                    // When Fromdate is given, the out date from the data layer is discarded and
                    // the current local date and time of day are used instead.
                    StatementDate = System.DateTime.Now;
                }

                // Row dates are converted from their string form with this format info, so
                // Convert.ToDateTime reads the day before the month: 05/03/2024 becomes 5 March,
                // not 3 May.
                var dateFormatInfo = new DateTimeFormatInfo()
                {
                    ShortDatePattern = @"dd-MM-yyyy",
                    DateSeparator = "/"
                };


                if (StatementResult != null)
                {
                    if (StatementResult.Rows.Count > 0)
                    {
                        // Quantity goes through int.Parse on its string form, so an empty or
                        // fractional value such as 10.5 throws FormatException. The address
                        // columns are read under the names ClientAdress1 to ClientAdress3, and the
                        // dates under start_date, end_date and trade_date, so the query must use
                        // exactly these names. StatementDate and IssueDate both receive the same
                        // computed statement date.
                        Position = StatementResult.Rows.Cast<DataRow>().Select(dr =>


                            new MonthlyTransectionDetail
                            {
                                buySell = bllBase.String(dr["buySell"], true),
                                ClientAddress1 = bllBase.String(dr["ClientAdress1"], true),
                                ClientAddress2 = bllBase.String(dr["ClientAdress2"], true),
                                ClientAddress3 = bllBase.String(dr["ClientAdress3"], true),
                                ClientCode = bllBase.String(dr["ClientCode"], true),
                                ClientFax = bllBase.String(dr["ClientFax"], true),
                                ClientName = bllBase.String(dr["ClientName"], true),
                                ClientTelephone = bllBase.String(dr["ClientTelephone"], true),
                                ContractValue = bllBase.Double(dr["ContractValue"]),
                                IndiaComponyAddress1 = bllBase.String(dr["IndiaComponyAddress1"], true),
                                IndiaComponyAddress2 = bllBase.String(dr["IndiaComponyAddress2"], true),
                                IndiaComponyAddress3 = bllBase.String(dr["IndiaComponyAddress3"], true),
                                Matuerity = bllBase.String(dr["Matuerity"], true),
                                PricePerYeild = bllBase.Double(dr["PricePerYeild"]),
                                PrincipalAgent = bllBase.String(dr["PrincipalAgent"], true),
                                Quantity = int.Parse(bllBase.String(dr["Quantity"], true)),
                                SCBEntry = bllBase.String(dr["SCBEntry"], true),
                                SecuritiesDescription = bllBase.String(dr["SecuritiesDescription"], true),
                                ClientEmail = bllBase.String(dr["ClientEmail"], true),
                                ClientCC = bllBase.String(dr["ClientCC"], true),
                                ClientBCC = bllBase.String(dr["ClientBCC"], true),
                                FamEmail = bllBase.String(dr["FamEmail"], true),
                                SettlementDate = Convert.ToDateTime(dr["SettlementDate"].ToString(), dateFormatInfo),
                                StartDate = Convert.ToDateTime(dr["start_date"].ToString(), dateFormatInfo),
                                StatementDate = StatementDate,
                                TradeDate =Convert.ToDateTime(dr["trade_date"].ToString(), dateFormatInfo) ,
                                EndDate = Convert.ToDateTime(dr["end_date"].ToString(), dateFormatInfo),
                                IssueDate = StatementDate
                            }
                        ).ToList(); ;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged to the same download-path file as the contract methods, with the prefix
                // Error- written without a space, and then rethrown.
                File.AppendAllText(string.Format("{0}", bllBase.getDownloadPath("", false)), "Error-" + ex.Message);
                throw;
            }
            // Reached only when no exception occurred; Position is still the empty list if there
            // were no rows to map.
            return Position;
        }
        #endregion





        #region Last transection Date from datapetra
        /// <summary>
        /// Works out the first day of the statement period that ends the day before the latest
        /// issue day, counted back from today's date by Frequency. Only the day of issueDate is
        /// used; its month and year are ignored. Example: with today 15 March 2024, issue day 10
        /// and Monthly, the period ends on 9 March and the method returns 10 February.
        /// </summary>
        public DateTime GetNewFromDate(DateTime issueDate, string Frequency)
        {

            // If today's day of the month has reached the issue day, the latest issue day falls in
            // the current month; otherwise it falls in the previous month. In both branches the
            // value kept is one day before that issue day.
            if(System.DateTime.Now.Date.Day >= issueDate.Day)
            {
                // When the issue day does not exist in the target month, for example day 31 in a
                // 30-day month or day 30 in February, the last day of that month is used.
                issueDate = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, Math.Min(issueDate.Day, DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month))).AddDays(-1);
            }
            else
            {
                // Example for this branch: today 5 March 2024 with issue day 31 picks February
                // 2024, clamps the day to 29 February, then subtracts one day to give 28 February.
                issueDate = new DateTime(System.DateTime.Now.AddMonths(-1).Year, System.DateTime.Now.AddMonths(-1).Month, Math.Min(issueDate.Day, DateTime.DaysInMonth(System.DateTime.Now.AddMonths(-1).Year, System.DateTime.Now.AddMonths(-1).Month))).AddDays(-1);
            }
            DateTime LastTradedate;
            // Frequency is compared case-sensitively against the exact strings shown, including
            // the spelling Quaterly. Any other value, null included, falls back to the one-month
            // period.
            switch (Frequency)
            {
                case "Monthly":
                    // AddDays(1) moves back onto the issue day before stepping back. With a period
                    // end of 9 March 2024 this gives 10 February for Monthly, 10 December for
                    // Quaterly, 10 September for Half_Yearly and 10 March 2023 for Yearly.
                    LastTradedate = issueDate.AddDays(1).AddMonths(-1);
                    break;
                case "Quaterly":
                    LastTradedate = issueDate.AddDays(1).AddMonths(-3);
                    break;
                case "Half_Yearly":
                    LastTradedate = issueDate.AddDays(1).AddMonths(-6);
                    break;
                case "Yearly":
                    // AddYears keeps the same day where it exists, so a date of 29 February
                    // becomes 28 February of the previous year.
                    LastTradedate = issueDate.AddDays(1).AddYears(-1);
                    break;
                default:
                    LastTradedate = issueDate.AddDays(1).AddMonths(-1);
                    break;
            }
            return LastTradedate;
        }
        #endregion

        /// <summary>
        /// Asks PetraReportdl for the last trade date for the firm, relative to tradeDate, and
        /// returns it unchanged. Unlike the other methods, it uses that data class rather than
        /// JobReportDal.
        /// </summary>
        public DateTime getLastTrade(DateTime tradeDate, string UserName, string Password, string DataString, string FirmNumber)
        {
            PetraReportdl dl = new PetraReportdl();
            return dl.LastTradeDate(UserName, Password,DataString, tradeDate, FirmNumber);
        }
    }
}
