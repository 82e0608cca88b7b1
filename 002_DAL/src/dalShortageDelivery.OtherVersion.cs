/*
 * Wraps the shortage-delivery and pledge-break report calls for one user. The constructor resolves
 * an Enterprise Library database and prepares a shared connection helper. Each report method
 * writes an option-history entry, builds a Shortage.Shortdelivery worker and sends either an
 * export or a data query through the shared helper. It then reads the helper's gcErrormessage and
 * throws when ErrorHelper reports an error. Every helper-based method hands the shared helper to
 * DBConnection.Kill in finally, whether it returned or threw. getShortageDelivery skips the helper
 * and runs a stored procedure directly through the Database object.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalShortageDelivery
    {
        /// <summary>
        /// Enterprise Library database resolved from the user at construction; only
        /// getShortageDelivery reads it.
        /// </summary>
        private Database db;
        private modUser currUserobj;

        /// <summary>
        /// Connection helper shared by all report methods of this instance. Each report call reads
        /// its error text from gcErrormessage after the work and passes the helper to
        /// DBConnection.Kill in finally.
        /// </summary>
        Ldcommon.ldclasslibrary p_objConn = null;
        /// <summary>
        /// The user is stored first because DBHelper.GetDatabase reads it back through the
        /// _CurrentUser property. Initconnection is then given the new helper, and the string it
        /// returns is kept only in a local.
        /// </summary>
        public dalShortageDelivery(modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            db = DBHelper.GetDatabase(_CurrentUser);
            p_objConn = new Ldcommon.ldclasslibrary();
            string p_cmessage = Data.DBConnection.Initconnection(_CurrentUser, p_objConn, "");
        }
        /// <summary>
        /// Private property over currUserobj; the methods reach the user only through it.
        /// </summary>
        private modUser _CurrentUser { get { return currUserobj; } set { currUserobj = value; } }

        /// <summary>
        /// Returns the probable-shortage table for a query. For an Export request it returns null
        /// and puts the worker's export result in tcExportFile instead. tcExportFile is set to
        /// empty first, so the out value is defined on every path, including the query path.
        /// </summary>
        public DataTable getProbableShortage(Model.ShortageDeliveryEntity param, out string tcExportFile)
        {
            DataTable DTProbableShort = null;
            tcExportFile = string.Empty;

            try
            {
                int logid;
                string logtext;
                logid = 1234;
                // The log text joins both dates with a fixed suffix. It is sent to OptionHistory
                // with event code 1234 before any report work, so the entry is written even if the
                // report later fails.
                logtext = "Transferdate :" + param.TransferDt + ",payoutdate  :" + param.PayoutDt + "testelave";

                dalLDClassLibrary objlog = new dalLDClassLibrary(_CurrentUser);
                objlog.OptionHistory("Software", logtext, logid, "Admin", "", "", 0, true);


                Shortage.Shortdelivery objprobshort = new Shortage.Shortdelivery();
                Ldcommon.ldclasslibrary objldclasslibrary = new Ldcommon.ldclasslibrary();


                if (param.OptionType == "Export")
                {
                    // Replaces a C:\Downloads\ prefix with C:\Download\ and then prepends the
                    // download path. The result is stored back on param, so the caller sees the
                    // full name.
                    param.ZipFileName = bllBase.getDownloadPath() + param.ZipFileName.Replace(@"C:\Downloads\", "C:\\Download\\");

                    tcExportFile = objprobshort.ProbableShortageExport(param.ZipFileName, p_objConn, bllBase.getDownloadPath());
                }
                else
                {
                    // AngleSelection is chosen from two values. ShortageToFromExch of 0 gives 1 or
                    // 2, and any other value gives 3 or 4. Within each pair the higher number is
                    // used only when OperatorCriteria is exactly "Product Selection". For example,
                    // 0 with "Product Selection" gives 2, and 5 with any other criteria gives 3.
                    if (param.ShortageToFromExch == 0)
                    {
                        if (param.OperatorCriteria != "Product Selection")
                        {
                            param.AngleSelection = 1;
                        }
                        else
                        {
                            param.AngleSelection = 2;
                        }
                    }
                    else
                    {


                        if (param.OperatorCriteria != "Product Selection")
                        {
                            param.AngleSelection = 3;
                        }
                        else
                        {
                            param.AngleSelection = 4;
                        }

                    }
                    // The second argument is fixed at 1 and the next three are empty strings.
                    // p_objConn carries the connection, while a separate local helper is passed as
                    // well.
                    DTProbableShort = objprobshort.ProbableShortagedeliveries(param.AngleSelection, 1, "", string.Empty, string.Empty, param.ExchangeCode, param.BookType, param.Settlement, param.NodelFilter, param.PhysicalFilter, param.DematFilter, p_objConn, param.SettlementFilter, objldclasslibrary, Convert.ToDateTime(param.TransferDt), Convert.ToDateTime(param.PayoutDt), param.MrgnStk, param.tcNbfcfirm);

                }
                // Either branch reports failure only through the helper's gcErrormessage, so this
                // check follows both the export and the query path.
                string err_msg = p_objConn.gcErrormessage;
                if (ErrorHelper.HasError(err_msg))
                {
                    throw new Exception(err_msg);
                }

                return DTProbableShort;
            }
            finally
            {
                // Runs on success and on exception alike, so the shared helper reaches Kill after
                // every call.
                Data.DBConnection.Kill(p_objConn);
            }
        }



        /// <summary>
        /// Runs the exchange pledge-break report. In Export the method sets AngleSelection itself:
        /// 3, or 4 when OperatorCriteria is "Product Selection". In the query branch it uses
        /// AngleSelection as the caller set it.
        /// </summary>
        public DataTable getExchProbableBreak(Model.ShortageDeliveryEntity param)
        {
            DataTable retailagreement = null;
            try
            {
                int logid;
                string logtext;
                logid = 1234;
                logtext = "Transferdate :" + param.TransferDt + ",payoutdate  :" + param.PayoutDt + "payoutchecking";

                dalLDClassLibrary objlog = new dalLDClassLibrary(_CurrentUser);
                objlog.OptionHistory("Software", logtext, logid, "Admin", "", "", 0, true);
                Shortage.Shortdelivery objprobshort = new Shortage.Shortdelivery();
                Ldcommon.ldclasslibrary objldclasslibrary = new Ldcommon.ldclasslibrary();


                if (param.OptionType == "Export")
                {

                    if (param.OperatorCriteria != "Product Selection")
                        param.AngleSelection = 3;
                    else
                        param.AngleSelection = 4;
                    param.ZipFileName_2 = bllBase.getDownloadPath() + param.ZipFileName_2.Replace(@"C:\Downloads\", @"C:\Downloads\");

                    // The export receives the transfer date, a fixed 1, an empty string and the
                    // user's login computer. Its table result becomes the method's return value.
                    retailagreement = objprobshort.PledgebreakExport(param.ZipFileName_2, p_objConn, bllBase.getDownloadPath(), Convert.ToDateTime(param.TransferDt), 1, param.ExchangeCode, param.OperationName, "", objldclasslibrary, param.AngleSelection, _CurrentUser.cLoginComputer);

                }
                else
                {

                    retailagreement = objprobshort.Pledgebreakup(param.AngleSelection, 1, "", string.Empty, string.Empty, param.ExchangeCode, param.BookType, param.Settlement, param.NodelFilter, param.PhysicalFilter, param.DematFilter, p_objConn, param.SettlementFilter, objldclasslibrary, Convert.ToDateTime(param.TransferDt), Convert.ToDateTime(param.PayoutDt), param.MrgnStk, param.tcNbfcfirm);

                }
                string err_msg = p_objConn.gcErrormessage;
                // When gcErrormessage contains the negative client balance text, no exception is
                // raised and the table is returned as if the call had succeeded. Any other error
                // text is thrown.
                if (ErrorHelper.HasError(err_msg))
                {
                    // HIDE CLIENT BALANCE ERROR MSG
                    if (!err_msg.Contains("Client(s) having negative client balance found !"))
                        throw new Exception(err_msg);
                }

                return retailagreement;
            }
            finally
            {
                Data.DBConnection.Kill(p_objConn);
            }
        }

        /// <summary>
        /// Pledge-break detail report with the same flow as getExchProbableBreak. The Export branch
        /// uses ZipFileName_1 and sets AngleSelection to 1, or 2 when OperatorCriteria is "Product
        /// Selection".
        /// </summary>
        public DataTable getshortagebrdetails(Model.ShortageDeliveryEntity param)
        {
            DataTable retailagreement = null;

            try
            {
                int logid;
                string logtext;
                logid = 1234;
                logtext = "Transferdate :" + param.TransferDt + ",payoutdate  :" + param.PayoutDt + "payoutchecking";

                dalLDClassLibrary objlog = new dalLDClassLibrary(_CurrentUser);
                objlog.OptionHistory("Software", logtext, logid, "Admin", "", "", 0, true);
                Shortage.Shortdelivery objprobshort = new Shortage.Shortdelivery();
                Ldcommon.ldclasslibrary objldclasslibrary = new Ldcommon.ldclasslibrary();

                if (param.OptionType == "Export")
                {
                    if (param.OperatorCriteria != "Product Selection")
                        param.AngleSelection = 1;
                    else
                        param.AngleSelection = 2;
                    param.ZipFileName_1 = bllBase.getDownloadPath() + param.ZipFileName_1.Replace(@"C:\Downloads\", @"C:\Downloads\");
                    retailagreement = objprobshort.PledgebreakExport(param.ZipFileName_1, p_objConn, bllBase.getDownloadPath(), Convert.ToDateTime(param.TransferDt), 1, param.ExchangeCode, param.OperationName, "", objldclasslibrary, param.AngleSelection, _CurrentUser.cLoginComputer);

                }
                else
                {
                    retailagreement = objprobshort.Pledgebreakup(param.AngleSelection, 1, "", string.Empty, string.Empty, param.ExchangeCode, param.BookType, param.Settlement, param.NodelFilter, param.PhysicalFilter, param.DematFilter, p_objConn, param.SettlementFilter, objldclasslibrary, Convert.ToDateTime(param.TransferDt), Convert.ToDateTime(param.PayoutDt), param.MrgnStk, param.tcNbfcfirm);
                }
                string err_msg = p_objConn.gcErrormessage;
                // Same tolerance as getExchProbableBreak: the negative client balance message
                // alone does not stop the table being returned.
                if (ErrorHelper.HasError(err_msg))
                {
                    // HIDE CLIENT BALANCE ERROR MSG
                    if (!err_msg.Contains("Client(s) having negative client balance found !"))
                        throw new Exception(err_msg);
                }



                return retailagreement; ;
            }
            finally
            {
                Data.DBConnection.Kill(p_objConn);
            }
        }

        /// <summary>
        /// Passes every argument straight through to Shortdelivery.Shortagedeliveries, inserting
        /// the shared helper and empty strings. It logs with event code 295 and the market date
        /// formatted dd/MM/yyyy.
        /// </summary>
        public DataTable getShoratgeDelivery(int tnAngleselection, int tnDatasessionid, string tcBackEnd, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcFirmfilter, string tcProductfilter, DateTime tdMarketdate)
        {
            DataTable retailagreement = null;

            try
            {
                int logid;
                string logtext;
                logid = 295;
                logtext = "ShortageSummary " + tdMarketdate.ToString("dd/MM/yyyy");

                dalLDClassLibrary objlog = new dalLDClassLibrary(_CurrentUser);
                objlog.OptionHistory("Software", logtext, logid, "Admin", "", "", 0, true);
                Shortage.Shortdelivery objprobshort = new Shortage.Shortdelivery();
                Ldcommon.ldclasslibrary objldclasslibrary = new Ldcommon.ldclasslibrary();

                retailagreement = objprobshort.Shortagedeliveries(tnAngleselection, tnDatasessionid, tcBackEnd, tcMainstring, tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, p_objConn, tcSettlementfilter, "", objldclasslibrary, "", tcFirmfilter, tcProductfilter, tdMarketdate);

                string err_msg = p_objConn.gcErrormessage;
                if (ErrorHelper.HasError(err_msg))
                { throw new Exception(err_msg); }

                return retailagreement;
            }
            finally
            {
                Data.DBConnection.Kill(p_objConn);
            }
        }

        /// <summary>
        /// Runs PKG_SECURITY_MANAGMENT.GETRECORDS directly through the Database object, not the
        /// helper. The procedure's rows come back through the C_CUR_RESULT ref-cursor output
        /// parameter. The cast to OracleCommand requires db to produce Oracle commands.
        /// </summary>
        public DataTable getShortageDelivery()
        {
            string listmessage = null;
            DbCommand dbCommand = null;
            DataSet ds = new DataSet();

            try
            {
                dbCommand = db.GetStoredProcCommand("PKG_SECURITY_MANAGMENT.GETRECORDS");
                Oracle.ManagedDataAccess.Client.OracleParameter o_result;
                o_result = ((Oracle.ManagedDataAccess.Client.OracleCommand)dbCommand).Parameters.Add("C_CUR_RESULT", Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor, System.Data.ParameterDirection.Output);
                ds = db.ExecuteDataSet(dbCommand);
                listmessage = "";
            }
            catch (Exception ex)
            {
                // The message is captured, and throw rethrows the original exception with its
                // stack trace. The command is still disposed in finally.
                listmessage = ex.Message;
                throw;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            // Reached only when execution succeeded, because the catch rethrows; returns the first
            // table of the data set.
            return ds.Tables[0];
        }

    }
}
