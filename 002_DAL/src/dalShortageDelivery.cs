/*
 * Partial DAL class over DalDispose that serves the probable-shortage, pledge-break,
 * shortage-summary and notional early-payin reports for one user. The constructor prepares a
 * shared connection helper, oLDCommon, through DBConnection.Initconnection. Each report method
 * logs an option-history entry keyed by a ReportPageIdEnum value and creates its own worker,
 * either ProbableShortage.ProbShortdel or Shortage.Shortdelivery. It sends an export or a query
 * through oLDCommon, then throws the helper's gcErrormessage unless ErrorHelper finds no error or
 * the text is a tolerated message. Their finally blocks dispose the per-call objects before
 * handing oLDCommon to DBConnection.Kill.
 */
using System;
using System.Data;
using System.Data.Odbc;
using Oracle.ManagedDataAccess.Client;
using System.Data.OleDb;

using Microsoft.Practices.EnterpriseLibrary.Data;

using System.Data.Common;
using Model;
using Shortage;


namespace DAL
{
    public partial class dalShortageDelivery : DalDispose
    {
        /// <summary>
        /// Resolved from the user at construction; only getShortageDelivery uses it.
        /// </summary>
        private Database _db;
        private modUser _CurrentUser;
        /// <summary>
        /// Shared helper for this instance. Every report method passes it as the connection
        /// argument, reads gcErrormessage from it afterwards and passes it to DBConnection.Kill in
        /// finally.
        /// </summary>
        Ldcommon.ldclasslibrary oLDCommon = null;
        /// <summary>
        /// The user is stored before DBHelper.GetDatabase and Initconnection use it. The alias
        /// string that Initconnection returns is kept only in a local.
        /// </summary>
        public dalShortageDelivery(modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            _db = DBHelper.GetDatabase(_CurrentUser);
            oLDCommon = new Ldcommon.ldclasslibrary();

            string gcalias = DBConnection.Initconnection(_CurrentUser, oLDCommon);
        }

        /// <summary>
        /// Returns the probable-shortage table for a query. For an X.CC-EXPORT request it returns
        /// null and puts the export result in tcExportFile instead. nAccessFrom defaults to 1 and
        /// is forwarded only to the option-history call.
        /// </summary>
        public DataTable getProbableShortage(ShortageDeliveryEntity param, out string tcExportFile, int nAccessFrom = 1)
        {
            DataTable dt = null;
            tcExportFile = string.Empty;
            // Both per-call objects are created before try, so the finally block can dispose them
            // without null checks.
            ProbableShortage.ProbShortdel objShortage = new ProbableShortage.ProbShortdel();
            Ldcommon.ldclasslibrary objLdCommon = new Ldcommon.ldclasslibrary();
            try
            {
                int nEventCode = 1234;
                // Logged under the ProbableShortageDelivery page id with event code 1234 before
                // any report work, so the entry exists even when the report fails.
                string sMsg = "TransferDate:" + param.TransferDt.ToString() + " After PayoutPeriodDate:" + param.PayoutDt.ToString() + " ";
                new dalLDClassLibrary(_CurrentUser).OptionHistory(((int)ReportPageIdEnum.ProbableShortageDelivery).ToString(), sMsg, nEventCode, 
                    modClient.StributaryDetailMember.glogin_yn, "", "", 0, true, nAccessFrom);

                if (param.OptionType == "X.CC-EXPORT")
                {
                    // Every ".zip" in the name becomes ".xlsx", and then the download path is
                    // prepended. For example, "short.zip" becomes the download path followed by
                    // "short.xlsx". The result is written back to param.
                    param.ZipFileName = bllBase.getDownloadPath() + param.ZipFileName.Replace(".zip", ".xlsx");
                    tcExportFile = objShortage.ProbableShortageExport(param.ZipFileName, oLDCommon, bllBase.getDownloadPath());
                }

                else
                {
                    // ShortageToFromExch of 0 gives 1 or 2, and any other value gives 3 or 4. The
                    // even number is used only when OperatorCriteria is exactly "IN". For example,
                    // 0 with "IN" gives 2, and 1 with "OUT" gives 3.
                    if(param.ShortageToFromExch == 0)
                        param.AngleSelection = param.OperatorCriteria != "IN" ? 1 : 2;
                    else
                        param.AngleSelection = param.OperatorCriteria != "IN" ? 3 : 4;

                    // The second argument is fixed at 1, the third is the glogin_yn flag and the
                    // next two are empty strings. oLDCommon carries the connection, while
                    // objLdCommon is a separate per-call helper. The trailing arguments pass the
                    // non-POA, market-hours payin and market date options from param.
                    dt = objShortage.ProbableShortagedeliveries(param.AngleSelection,
                                                                1,
                                                                modClient.StributaryDetailMember.glogin_yn,
                                                                                string.Empty,
                                                                                string.Empty,
                                                                                param.ExchangeCode,
                                param.BookType,
                                param.Settlement,
                                param.NodelFilter,
                                param.PhysicalFilter,
                                param.DematFilter,
                                oLDCommon, param.SettlementFilter,
                                objLdCommon, Convert.ToDateTime(param.TransferDt), Convert.ToDateTime(param.PayoutDt),
                                param.MrgnStk,
                                param.tcNbfcfirm,
                                param.tnIncludeNonPoastocks,
                                param.tnMarketHoursPayin,
                                param.tcPoatomarketpayinsettlementfilter,
                                param.tdMarketdate);
                }

                // Both branches report failure only through oLDCommon.gcErrormessage, so the check
                // follows either path.
                string lcMsg = oLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMsg))
                {
                    throw new Exception(lcMsg);
                }
                return dt;
            }
            finally
            {
                // The AldeRia helper and the report object are released before the connection is
                // ended. This happens on both the success path and the exception path.
                objLdCommon.Dispose();
                objLdCommon = null;
                objShortage.Dispose();
                objShortage = null;
                DBConnection.Kill(oLDCommon);
            }
           
        }

        /// <summary>
        /// Exchange pledge-break report. The X.CC-EXPORT branch sets AngleSelection itself (3, or 4
        /// when OperatorCriteria is "IN") and exports to ZipFileName_2 as .xlsx. The query branch
        /// uses AngleSelection as the caller set it.
        /// </summary>
        public DataTable getExchProbableBreak(ShortageDeliveryEntity param)
        {
            ProbableShortage.ProbShortdel objShortage = new ProbableShortage.ProbShortdel();
            Ldcommon.ldclasslibrary objLdCommon = new Ldcommon.ldclasslibrary();
            DataTable dt = null;
            try
            {
                int nEventCode = 1234;
                string sMsg = "TransferDate:" + param.TransferDt.ToString() + " After PayoutPeriodDate:" + param.PayoutDt.ToString() + " ";
                // Logged under the ProbExchBreak page id with event code 1234.
                new dalLDClassLibrary(_CurrentUser).OptionHistory(((int)ReportPageIdEnum.ProbExchBreak).ToString(), sMsg, nEventCode, modClient.StributaryDetailMember.glogin_yn, "", "", 0, true);
                if (param.OptionType == "X.CC-EXPORT")
                {
                    param.AngleSelection = param.OperatorCriteria != "IN" ? 3 : 4;
                    param.ZipFileName_2 = bllBase.getDownloadPath() + param.ZipFileName_2.Replace(".zip", ".xlsx");

                    // Along with the file name and transfer date, the export forwards the book
                    // type, settlement, add-back and repledge options and the file-format flags
                    // from param. The login computer comes from the current user.
                    dt = objShortage.PledgebreakExport(param.ZipFileName_2,
                                       oLDCommon,
                                       bllBase.getDownloadPath(), Convert.ToDateTime(param.TransferDt), 1,
                                      param.ExchangeCode,
                                      param.OperationName, modClient.StributaryDetailMember.glogin_yn,
                                       objLdCommon, param.AngleSelection, _CurrentUser.cLoginComputer,
                                        param.BookType,
                                        param.Settlement, param.tnAddbacktopoa, param.tdRepledgeexecutiondate,
                                        param.tnEncyrption, param.tnGrosslevelRRQ,
                                        param.tnInvokefileformat, param.tnTransnetformat, param.tnCommonfileformat, param.tnDirectPayin,param.tcPoadpid);
                }
                else
                {
                    // Adds the agreement-number, ordering and repledge-deduction options to the
                    // arguments the probable-shortage query uses.
                    dt = objShortage.Pledgebreakup(param.AngleSelection,
                                                                1,
                                                                modClient.StributaryDetailMember.glogin_yn,
                                                                                string.Empty,
                                                                    string.Empty,
                                                                    param.ExchangeCode,
                                param.BookType,
                                param.Settlement,
                                param.NodelFilter,
                                param.PhysicalFilter,
                                param.DematFilter,
                                                                    oLDCommon, param.SettlementFilter,
                                                                objLdCommon, Convert.ToDateTime(param.TransferDt), Convert.ToDateTime(param.PayoutDt),
                                                                param.MrgnStk,
                                                                param.tcNbfcfirm,
                                                                param.tnUseAgreementnumber,
                                                                param.tnAscendingOrder,
                                                                param.tnIncludeNonPoastocks,
                                                                param.tnMarketHoursPayin,
                                                                param.tcPoatomarketpayinsettlementfilter,
                                                                param.tlDeductrepledge);

                }
                string lcMsg = oLDCommon.gcErrormessage;
                // An error whose text contains "Content already present" is not raised, and dt is
                // returned as if the call had succeeded. Any other error text is thrown.
                if (ErrorHelper.HasError(lcMsg))
                {
                    if (!lcMsg.Contains("Content already present"))
                        throw new Exception(lcMsg);
                }

                return dt;
            }
            finally
            {
                objLdCommon.Dispose();
                objLdCommon = null;
                objShortage.Dispose();
                objShortage = null;
                DBConnection.Kill(oLDCommon);
            }
        }

        /// <summary>
        /// Pledge-break detail report shaped like getExchProbableBreak but logged under
        /// ProbPledgeBreakUp. The export uses ZipFileName_1 and sets AngleSelection to 1, or 2 when
        /// OperatorCriteria is "IN".
        /// </summary>
        public DataTable getshortagebrdetails(ShortageDeliveryEntity param)
        {
            DataTable dt = null;
            ProbableShortage.ProbShortdel objShortage = new ProbableShortage.ProbShortdel();
            Ldcommon.ldclasslibrary objLdCommon = new Ldcommon.ldclasslibrary();
            try
            {
                int nEventCode = 1234;
                string sMsg = "TransferDate:" + param.TransferDt.ToString() + " After PayoutPeriodDate:" + param.PayoutDt.ToString() + " ";
                new dalLDClassLibrary(_CurrentUser).OptionHistory(((int)ReportPageIdEnum.ProbPledgeBreakUp).ToString(), sMsg, nEventCode, modClient.StributaryDetailMember.glogin_yn, "", "", 0, true);
                if (param.OptionType == "X.CC-EXPORT")
                {
                    param.AngleSelection = param.OperatorCriteria != "IN" ? 1 : 2;
                    param.ZipFileName_1 = bllBase.getDownloadPath() + param.ZipFileName_1.Replace(".zip", ".xlsx");

                    bool isNseCommonDataphase = false;
                    if (isNseCommonDataphase)
                        dt = PledgebreakExport(param.ZipFileName_1,
                                               oLDCommon, bllBase.getDownloadPath(),
                                               Convert.ToDateTime(param.TransferDt), 1,
                                               param.ExchangeCode,
                                               param.OperationName, modClient.StributaryDetailMember.glogin_yn,
                                               objLdCommon, param.AngleSelection,
                                               _CurrentUser.cLoginComputer,
                                               param.BookType,
                                               param.Settlement, param.tnAddbacktopoa, param.tdRepledgeexecutiondate,
                                               param.tnEncyrption, param.tnGrosslevelRRQ, param.tnCommonfileformat, param.tnTransnetformat);
                    else
                        dt = objShortage.PledgebreakExport(param.ZipFileName_1,
                                               oLDCommon, bllBase.getDownloadPath(),
                                               Convert.ToDateTime(param.TransferDt), 1,
                                               param.ExchangeCode,
                                               param.OperationName, modClient.StributaryDetailMember.glogin_yn,
                                               objLdCommon, param.AngleSelection,
                                               _CurrentUser.cLoginComputer,
                                               param.BookType,
                                               param.Settlement, param.tnAddbacktopoa, param.tdRepledgeexecutiondate,
                                               param.tnEncyrption, param.tnGrosslevelRRQ,
                                               param.tnInvokefileformat, param.tnTransnetformat, param.tnCommonfileformat, param.tnDirectPayin, param.tcPoadpid);
                }
                else
                {
                    dt = objShortage.Pledgebreakup(param.AngleSelection,
                                                                1,
                                                                modClient.StributaryDetailMember.glogin_yn,
                                                                                string.Empty,
                                                                                string.Empty,
                                                                                param.ExchangeCode,
                                param.BookType,
                                param.Settlement,
                                param.NodelFilter,
                                param.PhysicalFilter,
                                param.DematFilter,
                                oLDCommon, param.SettlementFilter,
                                objLdCommon, Convert.ToDateTime(param.TransferDt), Convert.ToDateTime(param.PayoutDt),
                                param.MrgnStk,
                                param.tcNbfcfirm,
                                param.tnUseAgreementnumber,
                                param.tnAscendingOrder,
                                param.tnIncludeNonPoastocks,
                                param.tnMarketHoursPayin,
                                param.tcPoatomarketpayinsettlementfilter,
                                param.tlDeductrepledge);

                }
                string lcMsg = oLDCommon.gcErrormessage;
                // Same tolerance of "Content already present" as getExchProbableBreak; other error
                // text is thrown.
                if (ErrorHelper.HasError(lcMsg))
                {
                    if (!lcMsg.Contains("Content already present"))
                        throw new Exception(lcMsg);
                }

                return dt;
            }
            finally
            {
                objLdCommon.Dispose();
                objLdCommon = null;
                objShortage.Dispose();
                objShortage = null;
                DBConnection.Kill(oLDCommon);

            }
        }

        /// <summary>
        /// Shortage summary that forwards every argument to Shortdelivery.Shortagedeliveries,
        /// adding oLDCommon as the connection, objLdCommon and two empty strings. It logs with
        /// event code 295 under the ShortageAndObligations page id. The market date is written as
        /// two-digit day, abbreviated month and four-digit year.
        /// </summary>
        public DataTable getShoratgeDelivery(int tnAngleselection, int tnDatasessionid, string tcBackEnd,
                                       string tcMainstring, string tcSubstring,
                                       int tnOnlymismatch, string tcShortagecriteria,
                                       string tcExchangecode, string tcBooktypecode,
                                       int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter,
                                       string tcDematfilter, string tcSettlementfilter,
                                       string tcFirmfilter, string tcProductfilter,
                                       DateTime tdMarketdate)
        {
            DataTable dt = null;
            Shortage.Shortdelivery objShortage = new Shortage.Shortdelivery();
            Ldcommon.ldclasslibrary objLdCommon = new Ldcommon.ldclasslibrary();
            try
            {
                int nEventCode = 295;
                string sMsg = "LedgerDate  " + tdMarketdate.ToString("dd-MMM-yyyy") + " ";
                new dalLDClassLibrary(_CurrentUser).OptionHistory(((int)ReportPageIdEnum.ShortageAndObligations).ToString(), sMsg, nEventCode, modClient.StributaryDetailMember.glogin_yn, "", "", 0, true);
                dt = objShortage.Shortagedeliveries(tnAngleselection,
                                                                tnDatasessionid, tcBackEnd,
                                                                tcMainstring, tcSubstring,
                                                                tnOnlymismatch, tcShortagecriteria,
                                                                tcExchangecode, tcBooktypecode,
                                                                tnStartsettlement, tcNodelfilter, tcPhysicalfilter,
                                                                tcDematfilter, oLDCommon, tcSettlementfilter,
                                                                string.Empty, objLdCommon, string.Empty, tcFirmfilter, tcProductfilter,
                                                                tdMarketdate);

                string lcMsg = oLDCommon.gcErrormessage;
                // There is no tolerated message here: the method either throws the helper's error
                // text or returns the table.
                if (ErrorHelper.HasError(lcMsg))
                {
                    throw new Exception(lcMsg);
                }
                else
                {
                    return dt;
                }
            }
            finally
            {
                objLdCommon.Dispose();
                objLdCommon = null;
                objShortage.Dispose();
                objShortage = null;
                DBConnection.Kill(oLDCommon);
            }
        }

        /// <summary>
        /// Runs PKG_PROBABLESHPST.PRC_AUTOCALC through the Enterprise Library database instead of
        /// the helper, and returns the first table of its result.
        /// </summary>
        public System.Data.DataTable getShortageDelivery()
        {
            string lcErrorMsg = null;
            DbCommand com = null;
            DataSet ds = new DataSet();
            try
            {
                com = _db.GetStoredProcCommand("PKG_PROBABLESHPST.PRC_AUTOCALC");
                // The procedure's rows come back through this ref-cursor output parameter named
                // REF. The cast to OracleCommand requires _db to produce Oracle commands.
                var oparam = ((OracleCommand)com).Parameters.Add("REF", OracleDbType.RefCursor, ParameterDirection.Output);
                ds = _db.ExecuteDataSet(com);
                lcErrorMsg = "";
            }
            catch (Exception ex)
            {
                // The failure is passed on to the caller with its own message.
                lcErrorMsg = ex.Message;
                throw;
            }
            finally
            {
                if (com != null)
                    com.Dispose();
            }
            // Reached only when execution succeeded, because the catch rethrows.
            return ds.Tables[0];
        }

        /// <summary>
        /// Exchange pledge-break export with no query option: it always writes an .xlsx export from
        /// ZipFileName_2 and returns the worker's table. It builds no objLdCommon local, so its
        /// finally disposes only the worker before passing oLDCommon to DBConnection.Kill.
        /// </summary>
        public DataTable CcPledgebreakExport(ShortageDeliveryEntity param)
        {
            DataTable dt = null;
            ProbableShortage.ProbShortdel objShortage = new ProbableShortage.ProbShortdel();

            try
            {
                string sMsg = "TransferDate:" + param.TransferDt.ToString() + " After PayoutPeriodDate:" + param.PayoutDt.ToString()
                    + " ";

                int nEventCode = 1234;
                // Logged under the ProbExchBreak page id with event code 1234, the same as
                // getExchProbableBreak.
                new dalLDClassLibrary(_CurrentUser).OptionHistory(((int)ReportPageIdEnum.ProbExchBreak).ToString(), sMsg, nEventCode, modClient.StributaryDetailMember.glogin_yn,
                    "", "", 0, true);


                param.ZipFileName_2 = bllBase.getDownloadPath() + param.ZipFileName_2.Replace(".zip", ".xlsx");
                // A fresh AldeRia helper is built inline for this call. The tdPrevtransactiondate
                // field, not TransferDt, sets the export date.
                dt = objShortage.CcPledgebreakExport(param.ZipFileName_2,
                                                   oLDCommon, bllBase.getDownloadPath(), Convert.ToDateTime(param.tdPrevtransactiondate),
                                                param.ExchangeCode, param.OperationName, modClient.StributaryDetailMember.glogin_yn, new Ldcommon.ldclasslibrary(), 
                                                param.tnGrosslevelRRQ);


                // No message is tolerated here; any error text reported by ErrorHelper is thrown.
                string lcMsg = oLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMsg))
                {
                    throw new Exception(lcMsg);
                }


                return dt;
            }
            finally
            {
                objShortage.Dispose();
                objShortage = null;
                DBConnection.Kill(oLDCommon);
            }
        }

        /// <summary>
        /// Shortage export. It rewrites ZipFileName to .xlsx under the download path, exports with
        /// TransactionDate and OperationName, and throws on any helper error. Like
        /// getShoratgeDelivery, it logs event code 295 under ShortageAndObligations.
        /// </summary>
        public DataTable ExportShortage(ShortageDeliveryEntity param)
        {
            DataTable dt = null;
            ProbableShortage.ProbShortdel objShortage = new ProbableShortage.ProbShortdel();

            try
            {
                string sMsg = "TransferDate:" + param.TransferDt.ToString() + " After PayoutPeriodDate:" + param.PayoutDt.ToString()
                    + " ";

                int nEventCode = 295;
                new dalLDClassLibrary(_CurrentUser).OptionHistory(((int)ReportPageIdEnum.ShortageAndObligations).ToString(), sMsg, nEventCode, modClient.StributaryDetailMember.glogin_yn,
                    "", "", 0, true);

                param.ZipFileName = bllBase.getDownloadPath() + param.ZipFileName.Replace(".zip", ".xlsx");
                dt = objShortage.ExportShortage(oLDCommon, param.ZipFileName, bllBase.getDownloadPath(), Convert.ToDateTime(param.TransactionDate), param.OperationName);


                string lcMsg = oLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMsg))
                {
                    throw new Exception(lcMsg);
                }


                return dt;
            }
            finally
            {
                objShortage.Dispose();
                objShortage = null;
                DBConnection.Kill(oLDCommon);
            }
        }

        /// <summary>
        /// Notional early-payin export. Only an X.CC-EXPORT request calls the worker. For any other
        /// OptionType, dt stays null, but the error check still runs against the helper, and a
        /// history entry is still written before null is returned.
        /// </summary>
        public DataTable getnotionalearlyPayinexport(ShortageDeliveryEntity param)
        {
            DataTable dt = null;
            Shortage.Shortdelivery objShortage = new Shortage.Shortdelivery();
            Ldcommon.ldclasslibrary objLdCommon = new Ldcommon.ldclasslibrary();
            try
            {
                string sMsg = string.Empty;
                if (param.OptionType == "X.CC-EXPORT")
                {
                    int nEventCode = 1234;
                    sMsg = "TransferDate:" + param.TransferDt.ToString() + " After PayoutPeriodDate:" + param.PayoutDt.ToString() + " ";
                    new dalLDClassLibrary(_CurrentUser).OptionHistory(((int)ReportPageIdEnum.ProbPledgeBreakUp).ToString(), sMsg, nEventCode, modClient.StributaryDetailMember.glogin_yn,
                        "", "", 0, true);

                    // Only the extension changes here. The download path is not prepended to the
                    // name; it is passed separately as the third argument, and the rewritten name
                    // stays on param.
                    param.ZipFileName = param.ZipFileName.Replace(".zip", ".xlsx");
                    // The first date comes from tdPrevtransactiondate. TransactionDate is passed
                    // as a second date after a fixed 1, followed by tnProductbreakup.
                    dt = objShortage.NotionalEarlyPayinexport(param.ZipFileName, oLDCommon, bllBase.getDownloadPath(), Convert.ToDateTime(param.tdPrevtransactiondate), param.ExchangeCode,
                                                               param.OperationName, modClient.StributaryDetailMember.glogin_yn,
                                                               objLdCommon, 1, Convert.ToDateTime(param.TransactionDate),
                                                               param.tnProductbreakup);
                }

                string lcMsg = oLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMsg))
                {
                    if (!lcMsg.Contains("Content already present"))
                        throw new Exception(lcMsg);
                }

                // This entry is written on every path that does not throw, so an export request
                // logs the same text twice under ProbPledgeBreakUp with event code 1234.
                sMsg = "TransferDate:" + param.TransferDt.ToString() + " After PayoutPeriodDate:" + param.PayoutDt.ToString()+" ";
                new dalLDClassLibrary(_CurrentUser).OptionHistory(((int)ReportPageIdEnum.ProbPledgeBreakUp).ToString(), sMsg, 1234, modClient.StributaryDetailMember.glogin_yn,
                    "", "", 0, true);

                return dt;

            }
            finally
            {
                objLdCommon.Dispose();
                objLdCommon = null;
                objShortage.Dispose();
                objShortage = null;
                // As in the other report methods, the per-call objects are disposed before
                // oLDCommon goes to DBConnection.Kill.
                DBConnection.Kill(oLDCommon);

            }
        }

    }
}
