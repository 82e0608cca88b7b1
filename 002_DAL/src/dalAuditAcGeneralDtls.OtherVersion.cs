/*
 * Serves audit report data for one user as DataSet or DataTable results. The constructor creates a
 * shared ldclasslibrary instance, resolves an Enterprise Library Database for the user and calls
 * DBConnection.Initconnection with that instance. getAuditMasterDtls runs a configured query with
 * a cursor through the Database. Every other public method creates an Audit and passes it the
 * shared instance with the date range and filters. It then copies the instance's gcErrormessage
 * into lcErrorMsg and throws when ErrorHelper reports an error. Those methods call
 * DBConnection.Kill on the shared instance in a finally block, so the same instance is killed
 * after each call and handed to the next one.
 */
using System;
using System.Data;
using Ldcommon;
using Auditreports;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
namespace DAL
{
    /// <summary>
    /// Bound to one modUser for its lifetime: the fields are private and set only in the
    /// constructor, so a different user needs a new instance.
    /// </summary>
    public class dalAuditAcGeneralDtls
    {
        /// <summary>
        /// Used only by getAuditMasterDtls; every other method reaches the database through the
        /// shared library instance instead.
        /// </summary>
        Database loDb;
        /// <summary>
        /// Shared across methods and overwritten right before each error check, so it only reflects
        /// the most recent call.
        /// </summary>
        string lcErrorMsg;
        /// <summary>
        /// Passed to every Audit call and to DBConnection.Kill; its gcErrormessage property is how
        /// failures inside Audit reach this class.
        /// </summary>
        ldclasslibrary lladdonclsdb = null;
        /// <summary>
        /// User the instance was created for; passed to DBHelper.GetDatabase to pick the Database.
        /// </summary>
        modUser lmodUser = null;
        /// <summary>
        /// Order matters here: the library instance must exist before Initconnection receives it,
        /// and the Database is resolved from the same user.
        /// </summary>
        public dalAuditAcGeneralDtls(modUser currUser)
        {
            lladdonclsdb = new ldclasslibrary();
            lmodUser = currUser;
            loDb = DBHelper.GetDatabase(lmodUser);
            // The return value of Initconnection is discarded, so construction completes whatever
            // it returns; the empty third argument is passed as is.
            DBConnection.Initconnection(currUser, lladdonclsdb, "");
        }
        /// <summary>
        /// Turns a numeric key into query text through LiteralsConnections and wraps the text with
        /// DBHelper.QueryCreator. It then attaches a cursor named by LiteralsStored and fills the
        /// DataSet with ExecuteDataSet. No Audit object or DBConnection.Kill is involved, and
        /// exceptions reach the caller after the command is disposed.
        /// </summary>
        public DataSet getAuditMasterDtls()
        {
            DataSet loDs = new DataSet();
            DbCommand loCmd = null;
            string pcIds = string.Empty;
            try
            {
                // The key is not a query itself; GetConnectionVariable turns it into the text fed
                // to QueryCreator.
                pcIds = LiteralsConnections.GetConnectionVariable(1725938);
                loCmd = loDb.GetSqlStringCommand(DBHelper.QueryCreator(pcIds));
                // The command is passed by ref so AddCursor can change it in place; it has to run
                // before ExecuteDataSet so the cursor is part of the executed command.
                DBHelper.AddCursor(ref loCmd, LiteralsStored.GetLiterals(306894));
                loDs = loDb.ExecuteDataSet(loCmd);
            }
            finally
            {
                // loCmd is still null when resolving the key or creating the command throws, so
                // the check keeps the finally block from masking that exception with a
                // NullReferenceException.
                if (loCmd != null)
                {
                    loCmd.Dispose();
                }
            }
           
            return loDs;
        }
        /// <summary>
        /// Fetches the general options data by passing the five filters to
        /// Audit.getAuditclientgeneraloptions with an extra trailing argument. The dates, flag,
        /// account code and ignore flag go through unchanged; the date range is not validated here.
        /// </summary>
        public DataSet getAuditAcGeneralDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                // The trailing 0 is a fixed argument this method always supplies, so callers
                // cannot change it.
                ldsBr = l_objaudit.getAuditclientgeneraloptions(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, 0);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                // This uses the HasError overload with an out parameter, which writes back into
                // lcErrorMsg before the throw, so the exception message is whatever ErrorHelper
                // returns rather than the raw gcErrormessage text.
                if (ErrorHelper.HasError(lcErrorMsg,out lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                // Runs on success and on failure, so the shared instance is killed even when the
                // error check throws; the next method call reuses that same instance.
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// Client master data comes from Audit.getAuditAccEdit, not from an Audit method of the
        /// same name; the single-argument HasError check means the raw gcErrormessage becomes the
        /// exception text.
        /// </summary>
        public DataSet getAuditClientMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditAccEdit(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// Unlike its neighbours this takes no account-or-operator flag; only the dates, account
        /// code and ignore flag reach Audit.getAuditOffOrderentry.
        /// </summary>
        public DataSet getAuditOffOrderDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditOffOrderentry(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// Forwards the usual five filter arguments to Audit.getAuditSegActive, with the shared
        /// instance first.
        /// </summary>
        public DataSet getAuditSegmentActive(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditSegActive(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// Same pattern as the other five-filter methods, calling the Audit method of the same name
        /// and returning its DataSet.
        /// </summary>
        public DataSet getAuditPhyCertificate(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditPhyCertificate(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// Takes an operator number and account code with no ignore flag, matching the four filters
        /// Audit.getAuditFirmBehaviour accepts.
        /// </summary>
        public DataSet getAuditFirmBehaviour(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountcode)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditFirmBehaviour(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountcode);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// Forwards the five filters to Audit.getAuditFrontEndLimit and returns the DataSet it
        /// produces.
        /// </summary>
        public DataSet getAuditFrontEndLimit(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditFrontEndLimit(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }

            return ldsBr;
        }
        /// <summary>
        /// Passes the journal filters in declaration order: operator flag and code, voucher flag
        /// and range, voucher-date flag, sorting filter and operation text. Several arguments share
        /// a type, so any reordering of the parameters must be mirrored in the
        /// Audit.getAuditJournal call; a swap would still compile.
        /// </summary>
        public DataSet getAuditJournal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcOperatorCode, int tnVoucher, string tcVoucherFrom, string tcVoucherTo, int tnVoucherDate, int tnSortingFilter,string tcOperation)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditJournal(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnOperator, tcOperatorCode, tnVoucher, tcVoucherFrom, tcVoucherTo, tnVoucherDate, tnSortingFilter,tcOperation);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// Returns the client DP accounts DataSet from Audit.getAuditClientDpAccounts using the
        /// shared instance and the five filters.
        /// </summary>
        public DataSet getAuditClientDpAccounts(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsDp = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsDp = l_objaudit.getAuditClientDpAccounts(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsDp;
        }
        /// <summary>
        /// Arguments reach Audit.getAuditCashBank in exactly this order. tnOperator and
        /// tnAcctorOperator are both int, and lcVoucherFrom and lcVoucherTo are both string, so a
        /// reordering would compile and silently swap filters.
        /// </summary>
        public DataSet getAuditCashBank(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountFilter, int tnIgnoreacctopname, int tnAcctorOperator, int lnVoucher, string lcVoucherFrom, string lcVoucherTo,string tcOperation)
        {
            DataSet ldsDp = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsDp = l_objaudit.getAuditCashBank(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountFilter, tnIgnoreacctopname, tnAcctorOperator, lnVoucher, lcVoucherFrom, lcVoucherTo,tcOperation);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsDp;
        }
        /// <summary>
        /// Only the date range is supplied, and Audit.AuditUserModification takes the library
        /// instance as its last argument rather than its first.
        /// </summary>
        public DataTable getAuditUserModification(DateTime tdAuditstartdate, DateTime tdAuditenddate)
        {
            DataTable ldsDp = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsDp = l_objaudit.AuditUserModification(tdAuditstartdate, tdAuditenddate, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsDp;
        }
        /// <summary>
        /// Filters logons by date range and the tcOperator string, with the library instance passed
        /// last.
        /// </summary>
        public DataTable getAuditUserLogon(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcOperator)
        {
            DataTable ldsDp = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsDp = l_objaudit.AuditUserLogon(tdAuditstartdate, tdAuditenddate, tcOperator, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsDp;
        }
        /// <summary>
        /// Forwards ten filters, including the exchange, book type and settlement strings. As with
        /// cash and bank, neighbouring parameters of the same type make the argument order easy to
        /// break without a compile error.
        /// </summary>
        public DataSet getAuditDemat(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountFilter, int tnIgnoreacctopname , int tnAcctorOperator, string tcExchangefilter, string tcBooktypefilter, string tcSettlementfilter, string tcOperation)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditDemat(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountFilter, tnIgnoreacctopname,tnAcctorOperator,tcExchangefilter,tcBooktypefilter,tcSettlementfilter,tcOperation);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// Adds tnCollType to the usual five filters before calling Audit.getAuditCollateralDtls.
        /// </summary>
        public DataSet getAuditCollateralDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname , int tnCollType)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditCollateralDtls(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, tnCollType);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBr;
        }
        /// <summary>
        /// The data comes from Audit.getAuditFatcaGuardianpoa; the method name here does not match
        /// the Audit method it calls.
        /// </summary>
        public DataSet getAuditFatcaDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsBr = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBr = l_objaudit.getAuditFatcaGuardianpoa(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }

            return ldsBr;
        }

        /// <summary>
        /// Returns a DataTable from Audit.AuditJobbing, with dates, flag and account code first and
        /// the library instance last.
        /// </summary>
        public DataTable getAuditJobbingDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator , string tcAccountcode)
        {
            DataTable ldsJobbing = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsJobbing = l_objaudit.AuditJobbing(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsJobbing;
        }
        /// <summary>
        /// Forwards five filters to Audit.getAuditMFNotional and returns its DataSet.
        /// </summary>
        public DataSet getAuditMFNotional(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet ldsmfnotionalDtls = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsmfnotionalDtls = l_objaudit.getAuditMFNotional(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }

            return ldsmfnotionalDtls;
        }
        /// <summary>
        /// Delivery details come from Audit.getAuditDelivery as a single DataTable.
        /// </summary>
        public DataTable getAuditDeliveryDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode)
        {
            DataTable ldsDeliveryandTrasferDtls = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsDeliveryandTrasferDtls = l_objaudit.getAuditDelivery(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsDeliveryandTrasferDtls;
        }
        /// <summary>
        /// Same shape as getAuditDeliveryDtls but calls Audit.getAuditJobbingDevice.
        /// </summary>
        public DataTable getAuditJobbingDevice(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode)
        {
            DataTable ldsArdtl = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsArdtl = l_objaudit.getAuditJobbingDevice(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsArdtl;
        }
        /// <summary>
        /// Calls Audit.getAuditDelBrokDevice with four filters and the library instance last.
        /// </summary>
        public DataTable getAuditDelBrokDevice(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode)
        {
            DataTable ldsArdtl = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsArdtl = l_objaudit.getAuditDelBrokDevice(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsArdtl;
        }
        /// <summary>
        /// Calls Audit.getAuditTerminalBrok; the only filters are the date range, the flag and the
        /// account code.
        /// </summary>
        public DataTable getAuditTerminalBrok(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode)
        {
            DataTable ldsArdtl = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsArdtl = l_objaudit.getAuditTerminalBrok(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsArdtl;
        }
        /// <summary>
        /// Filters only by date range and account code; the result is a DataSet from
        /// Audit.getAuditStateDetails.
        /// </summary>
        public DataSet getAuditStateDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            DataSet ldsStateDtls = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsStateDtls = l_objaudit.getAuditStateDetails(tdAuditstartdate, tdAuditenddate, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsStateDtls;

        }
        /// <summary>
        /// Returns the DataTable from Audit.getAuditBenMaster for the date range and account code.
        /// </summary>
        public DataTable getAuditBenMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            DataTable mdTable = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                mdTable = l_objaudit.getAuditBenMaster(tdAuditstartdate, tdAuditenddate, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return mdTable;
        }

        /// <summary>
        /// Filtered only by date range and account code, with the library instance passed last to
        /// Audit.getAuditLockTable.
        /// </summary>
        public DataTable getAuditLockTable(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            DataTable ldsLocktable = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsLocktable = l_objaudit.getAuditLockTable(tdAuditstartdate, tdAuditenddate, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                // Uses the out overload like getAuditAcGeneralDtls, so the thrown message is the
                // text ErrorHelper writes back into lcErrorMsg.
                if (ErrorHelper.HasError(lcErrorMsg,out lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsLocktable;
        }
        /// <summary>
        /// Opening balance rows come from Audit.getAuditOpeningBal, with the library instance
        /// passed first.
        /// </summary>
        public DataTable getAuditOpeningBal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataTable ldsOpbalTable = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsOpbalTable = l_objaudit.getAuditOpeningBal(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsOpbalTable;
        }
        /// <summary>
        /// Calls Audit.getAuditHavala with the date range and account code only.
        /// </summary>
        public DataTable getAuditHavala(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            DataTable ldsBddettable = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBddettable = l_objaudit.getAuditHavala(tdAuditstartdate, tdAuditenddate, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBddettable;
        }
        /// <summary>
        /// Forwards the five filters to Audit.getAuditBillSum and returns its DataTable.
        /// </summary>
        public DataTable getAuditBillSum(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataTable ldsBddettable = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                ldsBddettable = l_objaudit.getAuditBillSum(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsBddettable;
        }
        /// <summary>
        /// Calls Audit.getAuditNoDelivery with the date range and account code only.
        /// </summary>
        public DataTable getAuditNoDelivery(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            DataTable mdTable = new DataTable();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                mdTable = l_objaudit.getAuditNoDelivery(tdAuditstartdate, tdAuditenddate, tcAccountcode, lladdonclsdb);
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return mdTable;
        }
        /// <summary>
        /// OptionType selects between two Audit queries that take identical arguments.
        /// </summary>
        public DataSet getHrtBlockAudit(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname, string OptionType)
        {
            DataSet ldsHrtBlock = new DataSet();
            Audit l_objaudit = null;
            try
            {
                l_objaudit = new Audit();
                // Ordinal, case-sensitive comparison: only the exact text "Block" picks
                // getHrtBlockAudit; "block", "B", an empty string or null all fall through to
                // getHrtEntryAudit.
                if (OptionType == "Block")
                {
                    ldsHrtBlock = l_objaudit.getHrtBlockAudit(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                }
                else
                {
                    ldsHrtBlock = l_objaudit.getHrtEntryAudit(lladdonclsdb, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                }
                // The error check runs after whichever branch was taken, so both queries share the
                // same failure handling.
                lcErrorMsg = lladdonclsdb.gcErrormessage;
                if(ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            finally
            {
                DBConnection.Kill(lladdonclsdb);
            }
            return ldsHrtBlock;
        }
    }
}
