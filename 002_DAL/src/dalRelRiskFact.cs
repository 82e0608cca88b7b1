/*
 * Runs margin-funding risk-factor reports and a file-to-server copy for one user through a single
 * ldclasslibrary instance, cl, which holds the connection and the last error message. The
 * constructor opens the connection on cl and sets the shared database. Each public operation hands
 * cl to a riskinfo or upload call, then reads cl.gcErrormessage and throws if HasError reports an
 * error. RelRiskFact, RelRiskFactBreakup and CopytoServer release the connection through
 * DBConnection.Kill when they finish. Of these, only RelRiskFactBreakup opens the connection again
 * before doing its work.
 */
using Model;
using Ldcommon;
using riskdetails;
using LDRakshakDll;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using System.ServiceModel;
using Oracle.ManagedDataAccess.Client;
using System.Security.AccessControl;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace DAL
{
    /// <summary>
    /// Data-access wrapper whose connection state lives in the per-instance cl field, while the
    /// Database handles below are static.
    /// </summary>
    public class dalRelRiskFact
    {
    
        /// <summary>
        /// Static backing field, so every instance of this class reads and writes the same value.
        /// </summary>
        static Database _currentDatabase;
        static OracleDatabase _currentOracleDatabase;        
        /// <summary>
        /// Shared by every method of this instance. The downstream calls report failure by filling
        /// its gcErrormessage rather than by throwing, so each caller must check that field
        /// afterwards.
        /// </summary>
        private ldclasslibrary cl = null;
        private modUser currUser = null;
        /// <summary>
        /// Opens the connection on cl for this user, then stores the user's Database in the static
        /// property. Each new instance therefore replaces the Database seen by all existing
        /// instances.
        /// </summary>
        public dalRelRiskFact(modUser currUser)
        {
            cl = new ldclasslibrary();
            this.currUser = currUser;
            string dbConnection = DBConnection.Initconnection(currUser, cl);
            currentDatabase = DBHelper.GetDatabase(this.currUser);
        }
        public static Microsoft.Practices.EnterpriseLibrary.Data.Database currentDatabase
        {
            get
            {
                return _currentDatabase;
            }
            set
            {
                _currentDatabase = value;
            }
        }
        public static OracleDatabase currentOracleDatabase
        {
            get
            {
                return _currentOracleDatabase;
            }
            set
            {
                _currentOracleDatabase = value;
            }
        }
        /// <summary>
        /// Produces the risk-factor table by passing almost every argument straight to
        /// riskinfo.RelMarginFundingriskfactor, with cl and a few fixed values. Before the call it
        /// logs a start entry through OptionHistory and writes tnDelayedpaycharges to a file. After
        /// the call it checks cl for errors, rejects an empty table, writes the table to XML and
        /// logs a closing entry.
        /// </summary>
        public DataTable RelRiskFact(
            string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate
            , double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate
            , DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan
            , int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter
            , string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnClitypeusd
            , int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate
            , DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin
            , DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, string p_Opt, int tnDelayedpaycharges
            , int tnDpCharges, DateTime tdDpStartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate
            , int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnExcludepoa, out string lcXmlFileName
            , int tnLoginFirm = 0, int tnSpanchargecode = 0, int tnFuturereceipt = 0, DateTime tdSpandate = new DateTime(), int tnIgnorecusaaccount = 0
            , int tnIgnorePoabenefitflag = 0, int tnage = 0, int tnDeducttodayqty = 0)
        {
            DataTable dt = new DataTable();
            // The out parameter is set here and not assigned again in this method, so callers
            // receive an empty string.
            lcXmlFileName = string.Empty;
            int filesave = 0;
            try
            {
                string sql = string.Empty;
                string selectstatement = string.Empty;
                selectstatement = LogTime.GetLdMillisecond(1885455);
                new dalLDClassLibrary(currUser).OptionHistory(LogTime.GetLdMillisecond(725487)
                    , selectstatement
                    , 2015,
                    LogTime.GetLdMillisecond(2738),
                    string.Empty, string.Empty, 0, true);
                bllBase.FileWrite(LogTime.GetLdMillisecond(1885629), string.Format(LogTime.GetLdMillisecond(250452), tnDelayedpaycharges) + System.Environment.NewLine);
                riskinfo oDm = new riskinfo();
                // filesave (0), the sql string (empty), the literal false and the literal 0 are
                // fixed inputs that callers of this method cannot change.
                dt = oDm.RelMarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut,
                        tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate,
                        tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter,
                        tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnClitypeusd, tnProdtypeusd,
                        tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode,
                        tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, cl, tnDelayedpaycharges,
                        tnDpCharges, tdDpStartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnExcludepoa, filesave,
                        tnLoginFirm, false, tnSpanchargecode, tnFuturereceipt, tdSpandate, sql, tnIgnorecusaaccount, 0, tnage, tnDeducttodayqty);
                string lcerror = cl.gcErrormessage;
                // The error check has to follow the call, because the risk calculation signals
                // failure only through cl.gcErrormessage.
                if (lcerror.HasError())
                {
                    throw new Exception(lcerror);
                }


                // A zero-row result is turned into an exception. Callers therefore never receive
                // an empty table from this method; it either returns rows or throws.
                if (dt.Rows.Count <= 0)
                    throw new Exception(LogTime.GetLdMillisecond(492471));

                // The XML is written only after the error and empty-result checks have passed.
                DALHelper.DataTableToXml(LogTime.GetLdMillisecond(1885660), dt);

                selectstatement = LogTime.GetLdMillisecond(1885689);
                new dalLDClassLibrary(currUser).OptionHistory(LogTime.GetLdMillisecond(725487)
                    , selectstatement
                    , 2015,
                    LogTime.GetLdMillisecond(2738),
                    string.Empty, string.Empty, 0, true);
                return dt;
            }
            catch (Exception ex)
            {
                // Every failure, including the empty-result exception above, is rethrown as a
                // plain Exception. The new message keeps only the text from the fourth character
                // of the original onward.
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally { DBConnection.Kill(cl); }
        }
        /// <summary>
        /// Returns a breakup DataSet from riskinfo.RelMarginFundingbreakup, taking a client code
        /// and a branch code that the summary method does not. Unlike RelRiskFact, it does not
        /// reject an empty result.
        /// </summary>
        public DataSet RelRiskFactBreakup(string tcBackend
            , int tnDatasessionid
            , string tcDbfalias
            , double tnHaircut
            , DateTime tdStartdate
            , double tnlosspercentage
            , double tnProfitpercentage
            , int tnExcludevb
            , int tnAngleselection
            , DateTime tdCashpayindate
            , DateTime tdFopayindate
            , string tcMainstring
            , string tcSubstring
            , bool tlCategoryclient
            , int tnIgnorespan
            , int tnClearbalance
            , double tnOssalesper
            , int tnClearStocks
            , string tcFirmFilter
            , string tcExchangeFilter
            , string tcDatacriteria
            , string tcFirmnumber
            , int tnBalancemargin
            , int tnProductgroup
            , string tcClientcode
            , string tcBranchcode
            , DateTime tdCommoditydate
            , string tcComFirmnumber
            , int tnChargeInterest
            , int tnCreditInterest
            , DateTime tdIntstartdate
            , DateTime tdIntenddate
            , int tnExcludefo
            , int tnSetoff
            , string tcExchangecode
            , double tnChargeabove
            , int tnIncludemargin
            , DateTime tdSpandate
            , int tnIgnorecusaaccount
            , int tnAboveage
            , int tnIgnorePoabenefitflag
            )
        {
            try
            {
                string selectstatement = LogTime.GetLdMillisecond(1885871);
                // The start entry is logged before the connection is opened again on the next
                // lines.
                new dalLDClassLibrary(currUser).OptionHistory(LogTime.GetLdMillisecond(725487)
                    , selectstatement
                    , 2015,
                    LogTime.GetLdMillisecond(2738),
                    string.Empty, string.Empty, 0, true);
                DataSet ds = new DataSet();
                // The connection is initialised again here because another call on this instance
                // may already have released it through Kill. This method releases it on exit.
                string dbConnection = DBConnection.Initconnection(currUser, cl);
                riskinfo oDm = new riskinfo();

                ds = oDm.RelMarginFundingbreakup(tcBackend
                , tnDatasessionid
                , tcDbfalias
                , tnHaircut
                , tdStartdate
                , tnlosspercentage
                , tnProfitpercentage
                , tnExcludevb
                , tnAngleselection
                , tdCashpayindate
                , tdFopayindate
                , tcMainstring
                , tcSubstring
                , tlCategoryclient
                , tnIgnorespan
                , tnClearbalance
                , tnOssalesper
                , tnClearStocks
                , tcFirmFilter
                , tcExchangeFilter
                , tcDatacriteria
                , tcFirmnumber
                , tnBalancemargin
                , tnProductgroup
                , tcClientcode
                , tcBranchcode
                , cl
                , tdCommoditydate, tcComFirmnumber
                , tnChargeInterest
                , tnCreditInterest
                , tdIntstartdate
                , tdIntenddate,
                tnExcludefo
                , tnSetoff
                , tcExchangecode
                , tnChargeabove
                , tnIncludemargin
                , tdSpandate
                , tnIgnorecusaaccount
                , tnAboveage,
                tnIgnorePoabenefitflag
                );

                string lcerror = cl.gcErrormessage;

                // Errors reported through cl are turned into exceptions, which the catch below
                // then shortens in the same way as in RelRiskFact.
                if (lcerror.HasError())
                {
                    throw new Exception(lcerror);
                }
                return ds;
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally { DBConnection.Kill(cl); }
        }
        /// <summary>
        /// Fetches the export table from riskinfo using cl. It logs the request, checks cl for
        /// errors, then saves the table with its schema to a new file under the application's
        /// physical path. The returned table is the same object that was written.
        /// </summary>
        public DataTable Acceptexport(string tcFirmFilter)
        {

            DataTable dt = null;
            try
            {
                riskinfo oDm = new riskinfo();
                dt = oDm.CqAcceptexport(tcFirmFilter, cl);
                string selectstatement = LogTime.GetLdMillisecond(1886019);
                new dalLDClassLibrary(currUser).OptionHistory(LogTime.GetLdMillisecond(725487)
                    , selectstatement
                    , 2015,
                    LogTime.GetLdMillisecond(2738),
                    string.Empty, string.Empty, 0, true);
                string lcerror = cl.gcErrormessage;
                // The error check comes after OptionHistory, so the log entry is written even when
                // the export has failed.
                if (lcerror.HasError())
                {
                    throw new Exception(lcerror);
                }

                // A fresh GUID as the file name means repeated exports create separate files and
                // never overwrite one another.
                string filename = System.Guid.NewGuid().ToString();
                string serverpath = HostingEnvironment.ApplicationPhysicalPath + LogTime.GetLdMillisecond(633509);
                // The table name is set before WriteXml because WriteXml uses that name in the
                // output it produces.
                dt.TableName = LogTime.GetLdMillisecond(362005);
                dt.WriteXml(serverpath + filename + LogTime.GetLdMillisecond(293377), XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                // Only the message is carried over. Unlike the report methods, this one does not
                // shorten the text and does not release the connection on cl.
                throw new Exception(ex.Message);
            }
            return dt;
        }
        public string DirPath()
        {
            // Returns a fixed string taken from LogTime.GetLdMillisecond; no file system lookup is
            // done.
            string DirPath = LogTime.GetLdMillisecond(590658);
            return DirPath;
        }
        /// <summary>
        /// Resolves both paths to full form and accepts fileName only if it lies strictly below
        /// baseFolder. Example: base "C:\dl\" with "a.txt" gives "C:\dl\a.txt", which is accepted.
        /// "..\x.txt" gives "C:\x.txt", which is rejected. A null or empty fileName is rejected at
        /// once.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            // The trailing separator added below keeps a sibling such as "C:\dl2\..." from
            // matching the prefix "C:\dl".
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            // The name is appended by plain concatenation, so any separator between folder and
            // file has to come from baseFolder itself.
            string full = Path.GetFullPath((baseFolder ?? string.Empty) + fileName);
            // The length test rejects a name that resolves to the base folder itself. The prefix
            // comparison ignores case.
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase) && full.Length > baseFull.Length;
        }
        /// <summary>
        /// Reads row 0, column 0 of the table, so the table needs at least one row.
        /// </summary>
        private GetDirPath GetDirPath(DataTable dt)
        {
            GetDirPath cs = new GetDirPath();
            cs.DirPath = dt.Rows[0][0].ToString();
            return cs;
        }
        /// <summary>
        /// Checks that the file name stays inside the download folder, then uploads that file. It
        /// then runs a stored procedure with the firm number, start date, file name and output
        /// directory. On success it returns a fixed result string.
        /// </summary>
        public string CopytoServer(string tcFirmnumber, DateTime tdStartdate, string tcFilename, GetDirPath tcOutputlocation)
        {
            try
            {
                string lcresult = string.Empty, lcS911Out = string.Empty, lcS911OutTextBox = string.Empty;
                string lcdownloadpath = bllBase.getDownloadPath();
                if (!IsInsideFolder(lcdownloadpath, tcFilename))
                {
                    // This check runs before any upload, so a path that escapes the download
                    // folder never reaches the server transfer.
                    throw new Exception("Invalid file name.");
                }
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, lcdownloadpath + tcFilename, tcFilename, cl);
                string lcerror = cl.gcErrormessage;
                // The upload, like the risk calls, reports failure only through cl. The stored
                // procedure is not run if the upload failed.
                if (lcerror.HasError())
                {
                    throw new Exception(lcerror);
                }
                lcS911OutTextBox = tcOutputlocation.DirPath;
                lcS911Out = LogTime.GetLdMillisecond(1886173);
                // This relies on cl.gcConn still being open; no connection is opened in this
                // method before the command is created.
                OracleCommand cmd = cl.gcConn.CreateCommand();
                cmd.CommandText = lcS911Out;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new OracleParameter(LogTime.GetLdMillisecond(235), OracleDbType.Char)).Value = tcFirmnumber;
                // The date is formatted with a fetched pattern and parsed back before binding. Any
                // parts the pattern leaves out are dropped from the value that is sent.
                cmd.Parameters.Add(new OracleParameter(LogTime.GetLdMillisecond(467031), OracleDbType.Date)).Value = Convert.ToDateTime(tdStartdate.ToString(LogTime.GetLdMillisecond(278472)));
                cmd.Parameters.Add(new OracleParameter(LogTime.GetLdMillisecond(368512), OracleDbType.Char)).Value = tcFilename;
                cmd.Parameters.Add(new OracleParameter(LogTime.GetLdMillisecond(501), OracleDbType.Char)).Value = tcOutputlocation.DirPath;

                cmd.ExecuteNonQuery();
                lcresult = LogTime.GetLdMillisecond(1898);
                return lcresult;
            }
            catch (Exception ex)
            {
                if (ex.Message.HasError())
                {
                    // When HasError recognises the message, it is passed through
                    // ODBCError.ErrorList before being rethrown. Any other message is rethrown
                    // unchanged.
                    throw new Exception(ODBCError.ErrorList(ex.Message));
                }

                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after both success and failure, so every call ends with the connection on
                // cl released.
                DBConnection.Kill(cl);
            }
        }
    }
}
