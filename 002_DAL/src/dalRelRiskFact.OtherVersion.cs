/*
 * Runs margin-funding risk reports for one user by handing its many filter arguments to
 * riskdetails.riskinfo, then reads the error text that the shared ldclasslibrary object carries
 * back and raises it as an exception. The constructor opens the connection on that object and sets
 * a static database that every instance shares, so the most recently built instance decides what
 * currentDatabase returns. RelRiskFact and RelRiskFactBreakup record a start entry in the option
 * history before calling riskinfo, and only RelRiskFact also records an end entry. Acceptexport
 * saves its result as an XML file, and CopytoServer uploads a file by FTP and then registers it
 * through an Oracle stored procedure. RelRiskFact, RelRiskFactBreakup and CopytoServer call
 * DBConnection.Kill when they finish; RelRiskFactBreakup calls Initconnection again first, while
 * the others depend on the constructor's call.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Web;
using System.ServiceModel;
using System.Web.Configuration;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Model;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using Ldcommon;
using riskdetails;
using System.Diagnostics.Eventing.Reader;

namespace DAL
{
    /// <summary>
    /// Every report method works through objLdCommon, whose gcErrormessage is how riskinfo and the
    /// FTP helper report failures back to this class.
    /// </summary>
    public class dalRelRiskFact : DalDispose
    {
        /// <summary>
        /// Static backing field, so one value is shared by all instances in the process; it is
        /// hidden from the debugger's variable view.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Microsoft.Practices.EnterpriseLibrary.Data.Database i_oDatabase;
        /// <summary>
        /// Read and written only through currentOracleDatabase; nothing in this class assigns it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase _OracleDatabase;

        /// <summary>
        /// Holds the connection (gcConn) and the last error text (gcErrormessage) passed between
        /// this class and its helpers; one is created per instance.
        /// </summary>
        ldclasslibrary objLdCommon = null;
        Model.modUser currentUser = null;
        public dalRelRiskFact(modUser currUser)
        {

            objLdCommon = new ldclasslibrary();
            currentUser = currUser;
            // Opens the connection on objLdCommon that the report methods and CopytoServer later
            // use.
            string cErrormsg = DBConnection.Initconnection(currUser, objLdCommon, "");
            // Writes the static database, so the value changes for every existing instance too.
            currentDatabase = DBHelper.GetDatabase(currentUser);
        }
        #region "Database Property"
        /// <summary>
        /// Gets the _database which cur`rently referred/into memory
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.Database currentDatabase
        {
            get { return i_oDatabase; }
            set { i_oDatabase = value; }
        }

        /// <summary>
        /// Gets the _oracle database in memory.
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase currentOracleDatabase
        {

            get { return _OracleDatabase; }
            set { _OracleDatabase = value; }
        }
        #endregion
        /// <summary>
        /// Returns the table from riskinfo.RelMarginFundingriskfactor, forwarding the arguments in
        /// its own order together with objLdCommon, an option history of 0 and fixed false and 0
        /// flags. lcXmlFileName is set to an empty string and left that way.
        /// </summary>
        public System.Data.DataTable RelRiskFact(String tcBackend, Int32 tnDatasessionid, String tcDbfalias, Double tnHaircut, DateTime tdStartdate, Double tnlosspercentage, Double tnProfitpercentage, Int32 tnExcludevb, Int32 tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, String tcMainstring, String tcSubstring, Boolean tlCategoryclient, Int32 tnIgnorespan, Int32 tnClearbalance, Double tnOssalesper, Int32 tnClearStocks, String tcFirmFilter, String tcExchangeFilter, String tcDatacriteria, string tcFirmnumber, Int32 tnBalancemargin, Int32 tnProductgroup, Int32 tnClitypeusd, Int32 tnProdtypeusd, Int32 tnBdrcodeusd, Int32 tnClicatusd, Int32 tnChargeInterest, Int32 tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, Int32 tnExcludefo, Int32 tnSetoff, string tcExchangecode, Double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, string p_Opt, int tnDelayedpaycharges, int tnDpCharges, DateTime tdDpStartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnExcludepoa, out String lcXmlFileName, int tnLoginFirm, int tnSpanchargecode, int tnFuturereceipt, DateTime tdSpandate, int tnIgnorecusaaccount, int tnIgnorePoabenefitflag, int tnage, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin)
        {
            DataTable ldtTable = new DataTable();
            lcXmlFileName = string.Empty;
            Int32 tnOptionhistory = 0;
            try
            {
                String lcErrormsg = string.Empty;
                string lcOptioncode;
                // Marks the start of the MARGIN_FUNDING_WITH_SPAN run in the option history; the
                // matching call with the end code further down closes it.
                lcOptioncode = StringUtils.lcProcessModuleCode(Operation.MARGIN_FUNDING_WITH_SPAN.ToString());
                var dOpthistupdt = new dalLDClassLibrary(currentUser).OptionHistory(APIKey.Token, lcOptioncode, 2015, StringUtils.lcEmpty, "", "", LogLevel.ERROR, true, 1);
                // Writes the delayed-pay-charges setting to a log keyed by the start code before
                // the long riskinfo call.
                bllBase.FileWrite($"{lcOptioncode}_StartTime", $"Delayed Pay Charges : {tnDelayedpaycharges}" + Environment.NewLine);
                riskdetails.riskinfo objRelRiskFact = new riskdetails.riskinfo();
                ldtTable = objRelRiskFact.RelMarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate,
                    tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate,
                    tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks,
                    tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup,
                    tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest,
                    tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin,
                    tdCommoditydate, tcComFirmnumber, tnSchemeper, objLdCommon, tnDelayedpaycharges, tnDpCharges, tdDpStartdate, tdDpenddate,
                    tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter,
                    tnExcludepoa, tnOptionhistory, tnLoginFirm, false, tnSpanchargecode, tnFuturereceipt, tdSpandate, lcErrormsg,
                    tnIgnorecusaaccount, 0, tnage, tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod,tnIntradaymargin);
                // riskinfo reports failure through objLdCommon rather than by throwing, so the
                // message is read back here before the object is disposed.
                lcErrormsg = objLdCommon.gcErrormessage;
                objRelRiskFact.Dispose();
                objRelRiskFact = null;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
                // An empty result is treated as a failure, so callers never receive a zero-row
                // table.
                if (ldtTable.Rows.Count <= 0)
                {
                    throw new Exception("Opening balance not found");
                }
                // Reached only on success, so a failed run gets a start entry but no end entry.
                lcOptioncode = StringUtils.lcEndProcessModuleCode(Operation.MARGIN_FUNDING_WITH_SPAN.ToString());
                dOpthistupdt = new dalLDClassLibrary(currentUser).OptionHistory(APIKey.Token, lcOptioncode, 2015, StringUtils.lcEmpty, "", "", LogLevel.ERROR, true, 1);
                return ldtTable;
            }
            catch (Exception ex)
            {
                // The rethrown exception keeps only the message with its first three characters
                // removed, not the stack trace or inner exception. A message shorter than three
                // characters makes Substring throw ArgumentOutOfRangeException here instead.
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                // Runs whether the report succeeded or threw, including the exceptions raised
                // above.
                DBConnection.Kill(objLdCommon);
            }
        }
        /// <summary>
        /// Returns the DataSet from riskinfo.RelMarginFundingbreakup, which also takes client and
        /// branch codes; unlike RelRiskFact there is no empty-result check and no end entry in the
        /// option history.
        /// </summary>
        public System.Data.DataSet RelRiskFactBreakup(string tcBackend, Int32 tnDatasessionid, String tcDbfalias, Double tnHaircut, DateTime tdStartdate, Double tnlosspercentage, Double tnProfitpercentage, Int32 tnExcludevb, Int32 tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, String tcMainstring, String tcSubstring, Boolean tlCategoryclient, Int32 tnIgnorespan, Int32 tnClearbalance, Double tnOssalesper, Int32 tnClearStocks, String tcFirmFilter, String tcExchangeFilter, String tcDatacriteria, string tcFirmnumber, Int32 tnBalancemargin, Int32 tnProductgroup, String tcClientcode, String tcBranchcode, DateTime tdCommoditydate, string tcComFirmnumber, Int32 tnChargeInterest, Int32 tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, Int32 tnExcludefo, Int32 tnSetoff, string tcExchangecode, Double tnChargeabove, int tnIncludemargin, DateTime tdSpandate, int tnIgnorecusaaccount, int tnAboveage, Int32 tnIgnorePoabenefitflag, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnFastmethod)
        {
            try
            {
                string p_Opt;
                p_Opt = StringUtils.lcProcessModuleCode(Operation.MARGIN_FUNDING_WITH_SPAN.ToString());
                var dOpthistupdt = new dalLDClassLibrary(currentUser).OptionHistory(APIKey.Token, p_Opt, 2015, StringUtils.lcEmpty, "", "", LogLevel.ERROR, true, 1);
                DataSet ldsDataset = new DataSet();
                // Calls Initconnection again on objLdCommon, unlike the other methods, which
                // depend on the constructor's call; the returned text is replaced below by
                // gcErrormessage.
                string lcErrormsg = DBConnection.Initconnection(currentUser, objLdCommon, "");
                riskdetails.riskinfo objRelRiskFact = new riskdetails.riskinfo();
                ldsDataset = objRelRiskFact.RelMarginFundingbreakup(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate,
                    tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate,
                    tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks,
                    tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup,
                    tcClientcode, tcBranchcode, objLdCommon, tdCommoditydate, tcComFirmnumber, tnChargeInterest, tnCreditInterest,
                    tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin,
                    tdSpandate, tnIgnorecusaaccount, tnAboveage, tnIgnorePoabenefitflag, tdPoadate, tnIgnoreFundedstocks, tnFastmethod);
                // Errors come back through objLdCommon, as in RelRiskFact.
                lcErrormsg = objLdCommon.gcErrormessage;
                objRelRiskFact.Dispose();
                objRelRiskFact = null;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }

                return ldsDataset;
            }
            catch (Exception ex)
            {
                // Same three-character trim of the message as in RelRiskFact.
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                DBConnection.Kill(objLdCommon);
            }
        }
        /// <summary>
        /// Fetches the table for the firm filter and also saves it, schema included, as an XML file
        /// named by a new GUID under TempToClient/EFS in the application folder; the caller
        /// receives only the table.
        /// </summary>
        public DataTable Acceptexport(string tcFirmFilter)
        {
            DataTable dt = null;
            try
            {
                riskdetails.riskinfo oRelRiskFact = new riskdetails.riskinfo();
                dt = oRelRiskFact.CqAcceptexport(tcFirmFilter, objLdCommon);
                string lcErrorMsg = objLdCommon.gcErrormessage;
                oRelRiskFact.Dispose();
                oRelRiskFact = null;
                // The error check comes before the option history entry, so a failed export
                // records nothing there.
                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }
                string p_Opt;
                p_Opt = StringUtils.lcProcessModuleCode(Operation.MARGIN_FUNDING_WITH_SPAN.ToString());
                var dOpthistupdt = new dalLDClassLibrary(currentUser).OptionHistory(APIKey.Token, p_Opt, 2015, StringUtils.lcEmpty, "", "", LogLevel.ERROR, true, 1);
                string lcGuid = Guid.NewGuid().ToString();
                // WriteXml does not create folders, so TempToClient/EFS must already exist under
                // the application root.
                string path = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "TempToClient/EFS/";

                // DataTable.WriteXml refuses a table without a name, so one is set before writing.
                dt.TableName = "MFS";
                dt.WriteXml(path + lcGuid + ".xml", XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                // Only the message is kept, without the three-character trim used by the report
                // methods; this method does not call DBConnection.Kill.
                throw new Exception(ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// To get the download path
        /// </summary>
        public string DirPath()
        {
            return ApplicationSettings.Default.DOWNLOADPATH;
        }

        /// <summary>
        /// To include the download path in the GetDirPath class 
        /// </summary>
        GetDirPath returnDirPath(DataTable dt)
        {
            // Takes the first column of the first row; an empty table throws
            // IndexOutOfRangeException, and a DBNull cell becomes an empty string.
            GetDirPath ldirpath = new GetDirPath { DirPath = dt.Rows[0][0].ToString() };
            return ldirpath;
        }

        /// <summary>
        /// To copy FTP excel files to Ftp2Server
        /// </summary>
        public string CopytoServer(string tcFirmnumber, DateTime tdStartdate, String tcFilename, GetDirPath tcOutputlocation)
        {
            try
            {
                string lcErrormsg = string.Empty;
                string lcSqlstring = string.Empty;
                string lcDestinationpath = null;


                // The source is the download path joined directly to tcFilename, so that path must
                // already end with a separator.
                String lcVirtualPath = bllBase.getDownloadPath();
                // Upload failures arrive in objLdCommon.gcErrormessage, checked next, and stop the
                // method before the stored procedure runs.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcVirtualPath + tcFilename, tcFilename, objLdCommon);
                var lcErrorMsg = objLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }

                lcDestinationpath = tcOutputlocation.DirPath;
                lcSqlstring = "Ld_Ftpover_Server";
                // The command runs on the connection held by objLdCommon, set up by Initconnection
                // in the constructor.
                OracleCommand cmd = objLdCommon.gcConn.CreateCommand();
                cmd.CommandText = lcSqlstring;
                cmd.CommandType = CommandType.StoredProcedure;
                // Parameters are bound in this order; firm number, file name and destination path
                // go in as Oracle CHAR.
                cmd.Parameters.Add(new OracleParameter(pFIRMNO, OracleDbType.Char)).Value = tcFirmnumber;
                // Only the date part is passed, so 14:30 becomes midnight of the
                // same date.
                cmd.Parameters.Add(new OracleParameter("Adate", OracleDbType.Date)).Value = tdStartdate.Date;
                cmd.Parameters.Add(new OracleParameter(pFILENAME, OracleDbType.Char)).Value = tcFilename;
                cmd.Parameters.Add(new OracleParameter(pDESTINATIONPATH, OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                // Success is signalled only by returning STR_EMPTY; any failure leaves through an
                // exception.
                int rc = cmd.ExecuteNonQuery();
                lcErrormsg = STR_EMPTY;
                return lcErrormsg;
            }

            catch (Exception ex)
            {
                // Messages that ErrorHelper.HasError flags are translated through
                // ODBCError.ErrorList, and others are rethrown unchanged; either way the new
                // Exception holds only the message.
                if (ErrorHelper.HasError(ex.Message))
                {
                    throw new Exception(ODBCError.ErrorList((string.Concat(ex.Message))));
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                // Runs on success and failure alike, after the stored procedure call has returned
                // or thrown.
                DBConnection.Kill(objLdCommon);
            }
        }

    }
}
