/*
 * Serves the client payment desk: it reads Dalvezo documents, mappings, payment entries and
 * release data for one client, saves payment requests, clears the firm's staging rows and records
 * uploaded documents. The constructor opens the connection on gcLdClassLibrary, and every public
 * method passes that same object to DBConnection.Kill in its finally block without reopening it.
 * Work runs one of three ways: inline SQL through the Enterprise Library Database in gcDataBase, a
 * call on a helper object such as dalvezo.rel, or raw Oracle commands on gcLdClassLibrary.gcConn
 * inside a transaction. After the work, each method reads gcLdClassLibrary.gcErrormessage and
 * decides whether to throw. Most methods first log an option-history entry.
 */
#region

using System;
using System.Data;
using System.Linq;
using System.Text;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

#endregion

namespace DAL
{
    /// <summary>
    /// Data access for the client payment desk; queries embed the firm number and escaped client
    /// code as literals, while the document upload binds typed procedure parameters.
    /// </summary>
    public class dalPaymentDetail : DalDispose
    {
        /// <summary>
        /// Set in the constructor from the user; GetPaymentrelease and PaymentRequest_Save fetch it
        /// again from the same user before they use it.
        /// </summary>
        private Database gcDataBase;

        /// <summary>
        /// Supplies the firm number, financial year, user name and from-address used by every
        /// query, procedure parameter and helper call below.
        /// </summary>
        private modUser gcEntityUser = null;
        /// <summary>
        /// Shared connection and error holder: helpers and queries report through its
        /// gcErrormessage, and gcConn gives the raw Oracle connection for the transactional
        /// methods.
        /// </summary>
        private ldclasslibrary gcLdClassLibrary = null;
        /// <summary>
        /// Only GetAllRecord assigns this field; GetPaymentrelease declares a local variable of the
        /// same name that hides it.
        /// </summary>
        private System.Data.Common.DbCommand loDbCommand = null;

        /// <summary>
        /// Each instance opens its connection through gcLdClassLibrary here, and every public
        /// method calls DBConnection.Kill on it in its finally block.
        /// </summary>
        public dalPaymentDetail(modUser mUser)
        {
            gcEntityUser = mUser;
            gcLdClassLibrary = new ldclasslibrary();
            // Runs before any method can be called, since every method reads gcConn or
            // gcErrormessage from this object.
            DBConnection.Initconnection(gcEntityUser, gcLdClassLibrary, string.Empty);
            gcDataBase = DBHelper.GetDatabase(gcEntityUser);
        }

        /// <summary>
        /// Builds three SELECT statements for the client: Dalvezo documents of the current firm,
        /// the APRELI mapping row and the distinct payment entries. It joins them into one command
        /// text and fills a single DataSet with one ExecuteDataSet call.
        /// </summary>
        public DataSet GetAllRecord(string tcClientcode)
        {
            try
            {
                // The history entry is written before any query runs, so it is logged even when
                // the queries later fail.
                var lcRpt = "NWAPMO";
                int lcTreeNodeSelected = 6;
                new dalLDClassLibrary(gcEntityUser).OptionHistory(AppMessages.AP0023, lcRpt, lcTreeNodeSelected,
                    AppMessages.SystemInfo, string.Empty, string.Empty);

                var lccmdText = string.Empty;
                var lcErr = string.Empty;
                var lcSql = new StringBuilder();
                var lcSql1 = new StringBuilder();
                var lcSql2 = new StringBuilder();
                var loDs = new DataSet();

                lcSql.AppendLine(" SELECT ");
                lcSql.AppendLine(" id, title, to_Date(startdate) as startdate, to_Date(enddate) as enddate,");
                lcSql.AppendLine(" to_char(paymentdate,'DD-MM-YYYY') paymentdate,");
                // Joins the raw start, end and payment dates with '-' and '$'; it uses the payment
                // date column itself, not the formatted alias above.
                lcSql.AppendLine(" startdate || '-' ||enddate || '$' ||paymentdate  as PAYMENTMONTH   ");
                // The client code is escaped and quoted, while the firm number on the next line
                // goes in unquoted.
                lcSql.AppendLine($" FROM documentmaster where clientcode='{EscapeSqlText(tcClientcode)}' ");
                lcSql.AppendLine($"and firmno={gcEntityUser.FirmNumber} ");
                lcSql.AppendLine("and FormType='" + "Dalvezo" + "' ");
                lcSql.AppendLine("and deletionstatus='N' ");
                // Oracle date plus a number adds days, so the left side is two months after the
                // shifted end date and the right side adds addmonths days, floored at 1. For
                // enddate 31-03-2025 the shifted date is 31-03-2024, the left side is 31-05-2024,
                // and rows pass while the floored addmonths is at most 61.
                lcSql.AppendLine(
                    " and add_months(add_months(enddate,-12),2) >= add_months(enddate,-12)+ case when addMonths<1 then 1 else addmonths end");


                lcSql1.Append("SELECT MAP_VALUE,MAP_ID FROM  generalmapping WHERE MAP_CODE = " + "'APRELI'" + " ");
                // In generalmapping the firm number is matched against INSERTTYPE as a quoted text
                // value, unlike the unquoted firmno comparisons in the other queries.
                lcSql1.Append($" AND INSERTTYPE = '{gcEntityUser.FirmNumber}' ");
                lcSql1.Append($" AND CLIENTCODE = '{EscapeSqlText(tcClientcode)}' ");
                lcSql1.Append(" AND MAP_INDEX =1  AND DELETIONSTATUS = 'N' ORDER BY MAP_INDEX  ");


                // DISTINCT applies to the whole selected row, so an entry number with two
                // different created dates gives two rows.
                lcSql2.AppendLine(" SELECT distinct(entryno) as entryno,");
                lcSql2.AppendLine(" to_char(CREATEDDATE,'DD-MM-YYYY') AS CreatedDate");
                lcSql2.AppendLine(
                    $"FROM  PAYMENTMASTER WHERE FIRMNO={gcEntityUser.FirmNumber} and clientcode = '{EscapeSqlText(tcClientcode)}'");
                lcSql2.AppendLine("AND DELETIONSTATUS = 'N'");

                // The cursor names below are added in the same order as the three queries passed
                // here, so reordering or adding a query means changing both lists together.
                lccmdText = DBHelper.QueryCreator(new[] {lcSql.ToString(), lcSql1.ToString(), lcSql2.ToString()});

                loDbCommand = gcDataBase.GetSqlStringCommand(lccmdText);
                DBHelper.AddCursor(ref loDbCommand, "curResult");
                DBHelper.AddCursor(ref loDbCommand, "curResult1");
                DBHelper.AddCursor(ref loDbCommand, "curResult2");
                loDs = gcDataBase.ExecuteDataSet(loDbCommand);
                // Substring(0, 2) in the check below throws ArgumentOutOfRangeException when the
                // message has fewer than two characters; the catch block then rewraps that
                // exception like any other.
                lcErr = gcLdClassLibrary.gcErrormessage;
                // Error messages starting with "LD" skip the HasError check entirely; anything
                // else goes to HasError, whose result is not acted on here.
                if (gcLdClassLibrary.gcErrormessage.Substring(0, 2) != "LD")
                {
                    var hasErroExist = ErrorHelper.HasError(gcLdClassLibrary.gcErrormessage, out lcErr);
                }


                return loDs;
            }
            catch (Exception lcException)
            {
                // Only the message is rethrown, so the caller loses the original exception type
                // and stack trace.
                throw new Exception(lcException.Message);
            }
            finally
            {
                // Runs after loDs has been filled and chosen as the return value, so the caller
                // still gets the DataSet.
                DBConnection.Kill(gcLdClassLibrary);
            }
        }

        /// <summary>
        /// Logs the same NWAPMO history entry as GetAllRecord, then returns whatever
        /// Dalvezo_Client_Details gives for the client on the shared connection.
        /// </summary>
        public DataSet GetClientDetails(string tcClientcode)
        {
            var lcErr = string.Empty;
            var loDsResult = new DataSet();
            // Created before the try so the finally block can always dispose it, even when the
            // history call throws.
            var loDalLdClass = new dalvezo.rel();

            try
            {
                string lcRpt = "NWAPMO";
                int lcTreeNodeSelected = 6;
                new dalLDClassLibrary(gcEntityUser).OptionHistory(AppMessages.AP0023, lcRpt, lcTreeNodeSelected,
                    AppMessages.SystemInfo);

                loDsResult = loDalLdClass.Dalvezo_Client_Details(tcClientcode, gcLdClassLibrary);
                lcErr = gcLdClassLibrary.gcErrormessage;
                // Same two-character prefix test as GetAllRecord, with the same exception when the
                // message is shorter than two characters.
                if (gcLdClassLibrary.gcErrormessage.Substring(0, 2) != "LD")
                {
                    var hasErroExist = ErrorHelper.HasError(gcLdClassLibrary.gcErrormessage, out lcErr);
                }

                return loDsResult;
            }
            catch (Exception lcException)
            {
                // Only the message survives the rethrow, as in GetAllRecord.
                throw new Exception(lcException.Message);
            }
            finally
            {
                DBConnection.Kill(gcLdClassLibrary);
                loDalLdClass.Dispose();
                loDalLdClass = null;
            }
        }

        /// <summary>
        /// Reads a from date with an inline query, then calls Paymentrelease for the client and PAN
        /// number from that date up to today. Exceptions from either step pass up unchanged.
        /// </summary>
        public DataSet GetPaymentrelease(string tcClientcode, string tcPannumber)
        {
            ldclasslibrary tcLdClassLibrary = null;

            var loSql = new StringBuilder();

            var loDalLdClass = new dalvezo.rel();
            try
            {
                int tnEntirerefno = 0;
                var ldToDate = DateTime.Today;
                // The Database is fetched again from the user before the date query is built.
                gcDataBase = DBHelper.GetDatabase(gcEntityUser);


                loSql.AppendLine(" SELECT SYSDATE FROM DUAL ");
                loSql.AppendLine($"where firmno = {gcEntityUser.FirmNumber}");
                loSql.AppendLine($" and clientcode = '{EscapeSqlText(tcClientcode)}' ");

                // This local command hides the class field of the same name, so the field keeps
                // whatever value it had.
                var loDbCommand = gcDataBase.GetSqlStringCommand(Convert.ToString(loSql));
                var loDs = new DataSet();
                loDs = gcDataBase.ExecuteDataSet(loDbCommand);
                var lcErr = gcLdClassLibrary.gcErrormessage;
                // Here a reported error throws at once instead of going through the LD prefix test
                // that the other lookups use.
                if (ErrorHelper.HasError(lcErr))
                {
                    throw new Exception(lcErr);
                }


                // The DataSet is already filled, so disposing the command here does not affect the
                // rows read below.
                loDbCommand.Dispose();
                loDbCommand = null;

                // Today is never used as the from date: the branch below either overwrites it or
                // throws. An empty result table makes Rows[0] throw IndexOutOfRangeException
                // before that check runs.
                var ldFromDate = DateTime.Today;
                // The first column of the first row supplies the from date; an empty value stops
                // the method with "Release Date not available".
                if (!string.IsNullOrWhiteSpace(loDs.Tables[0].Rows[0][0].ToString()))
                    ldFromDate = Convert.ToDateTime(loDs.Tables[0].Rows[0][0]);
                else
                    throw new Exception("Release Date not available");

                // Paymentrelease runs on a second connection object, and its error message, not
                // the one from gcLdClassLibrary, decides whether to throw.
                tcLdClassLibrary = new ldclasslibrary();
                // Opened only after the from date is known, so a failed date lookup never creates
                // this second connection.
                DBConnection.Initconnection(gcEntityUser, tcLdClassLibrary, string.Empty);
                var loData = new DataSet();
                // The entry reference is always 0 here and the to date is today.
                loData = loDalLdClass.Paymentrelease(ldFromDate, tcClientcode, tcLdClassLibrary, tnEntirerefno, ldToDate,
                    tcPannumber);
                if (ErrorHelper.HasError(tcLdClassLibrary.gcErrormessage))
                    throw new Exception(tcLdClassLibrary.gcErrormessage);

                return loData;
            }
            finally
            {
                // The finally block runs whether or not the release call throws, since there is no
                // catch here; exceptions reach the caller unchanged.
                DBConnection.Kill(gcLdClassLibrary);
                // tcLdClassLibrary is still null when an exception came before it was created, so
                // only a second connection that was actually opened gets killed.
                if (tcLdClassLibrary != null)
                    DBConnection.Kill(tcLdClassLibrary);
                loDalLdClass.Dispose();
                loDalLdClass = null;
            }
        }

        /// <summary>
        /// Logs history tagged by client code when one is given, then returns the payment requests
        /// that Paymentrequest finds for the date range and filters.
        /// </summary>
        public DataTable GridLoad(DateTime FromDate, DateTime ToDate, string PendingStatus, string tcMainString,
            int tnEntirerefno, string tcReferencenumber, string tcClientcode)
        {
            // Starts as an empty table and is replaced by the Paymentrequest result.
            var loDt = new DataTable();
            var loDalLdClass = new dalvezo.rel();

            try
            {
                // With a client code, the history entry is tagged "CLIENT:" plus the code under
                // node 2775; without one, the same NWAPMO/6 entry as the other lookups is used.
                if (!string.IsNullOrWhiteSpace(tcClientcode))
                    new dalLDClassLibrary(gcEntityUser).OptionHistory(AppMessages.AP0021, "CLIENT:" + tcClientcode,
                        2775, AppMessages.SystemInfo);
                else
                {
                    var tcRpt = "NWAPMO";
                    int lcTreeNodeSelected = 6;
                    new dalLDClassLibrary(gcEntityUser).OptionHistory(AppMessages.AP0023, tcRpt, lcTreeNodeSelected,
                        AppMessages.SystemInfo);
                }

                // The 0 and the user's from-address are passed through unchanged along with the
                // caller's filters.
                loDt = loDalLdClass.Paymentrequest(FromDate, ToDate, gcLdClassLibrary, 0, PendingStatus, tcMainString,
                    tnEntirerefno, tcReferencenumber, gcEntityUser.FromEmailAddress, tcClientcode);
                var lcErr = gcLdClassLibrary.gcErrormessage;
                if (gcLdClassLibrary.gcErrormessage.Substring(0, 2) != "LD")
                {
                    // The one-argument HasError overload is used here, with no out message.
                    var hasErroExist = ErrorHelper.HasError(gcLdClassLibrary.gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(gcLdClassLibrary);
                loDalLdClass.Dispose();
                loDalLdClass = null;
            }

            // The return sits after the finally block, so it is reached only when no exception
            // escaped the try.
            return loDt;
        }

        /// <summary>
        /// Returns at most one row, the newest W2R Dalvezo start date for the client and firm in
        /// the user's financial year, with columns value, text and defaultyn. The table is empty
        /// when nothing matches.
        /// </summary>
        public DataTable UpdateQuery(string tcClientCode)
        {
            var loDt = new DataTable();
            try
            {
                var loSql = new StringBuilder();
                loSql.AppendLine(" SELECT");
                loSql.AppendLine(" to_char(startdate,'DD-MM-YYYY' ) as value,");
                loSql.AppendLine(" to_char(startdate,'DD-MM-YYYY' ) as text,");
                loSql.AppendLine(" '1'                         as defaultyn ");
                loSql.AppendLine(" FROM documentmaster ");
                loSql.AppendLine(" Where deletionstatus ='N' ");
                loSql.AppendLine(" AND TYPE='W2R' ");
                loSql.AppendLine(" AND FORMTYPE ='Dalvezo' ");
                // The first four characters of the financial year go into the SQL unquoted, so
                // "2024-2025" is compared as the number 2024; FinancialYear must have at least
                // four characters.
                loSql.AppendLine(" AND UPPER(FINANCIALYEAR)=" + gcEntityUser.FinancialYear.Substring(0, 4) + "");
                loSql.AppendLine(" AND DELETIONSTATUS = 'N'");
                // Only entries with no remittance mode and no service count.
                loSql.AppendLine(" AND REMITTANCEMODE is null");
                loSql.AppendLine(" AND SERVICE is null");
                loSql.AppendLine($" AND FIRMNO = {gcEntityUser.FirmNumber}");
                loSql.AppendLine($" AND clientcode = '{EscapeSqlText(tcClientCode)}'");
                // Newest start date first with a single row fetched, so the table holds at most
                // one row, with value and text both set to that date.
                loSql.AppendLine(" ORDER BY To_Date(startdate,'DD-MM-YYYY') desc ");
                loSql.AppendLine(" FETCH FIRST 1 ROWS ONLY ");


                // Runs through dalLDClassLibrary.LD_DataTable with true as its second argument
                // instead of gcDataBase, yet the error is still read from gcLdClassLibrary
                // afterwards.
                loDt = new dalLDClassLibrary(gcEntityUser).LD_DataTable(loSql.ToString(), true);
                var lcErr = gcLdClassLibrary.gcErrormessage;
                if (gcLdClassLibrary.gcErrormessage.Substring(0, 2) != "LD")
                {
                    var hasErroExist = ErrorHelper.HasError(gcLdClassLibrary.gcErrormessage, out lcErr);
                }

                return loDt;
            }
            finally
            {
                DBConnection.Kill(gcLdClassLibrary);
            }
        }

        /// <summary>
        /// Returns what Dalvezo_Client_Previous_PayDetails gives for the client and form status on
        /// the shared connection; no history entry is logged.
        /// </summary>
        public DataTable GetPreviousPayDetails(string tcClientcode, string Formstatus)
        {
            var loDt = new DataTable();
            var loDalLdClass = new dalvezo.rel();


            try
            {
                // "PD" is passed through as a fixed argument together with the caller's form
                // status.
                loDt = loDalLdClass.Dalvezo_Client_Previous_PayDetails(tcClientcode, Formstatus, "PD",
                    gcLdClassLibrary);
                var lcErr = gcLdClassLibrary.gcErrormessage;
                if (gcLdClassLibrary.gcErrormessage.Substring(0, 2) != "LD")
                {
                    var hasErroExist = ErrorHelper.HasError(gcLdClassLibrary.gcErrormessage, out lcErr);
                }

                return loDt;
            }
            finally
            {
                DBConnection.Kill(gcLdClassLibrary);
                loDalLdClass.Dispose();
                loDalLdClass = null;
            }
        }

        /// <summary>
        /// Logs history under node 2194, then passes the file path, entry method, requester and
        /// update type to Dalvezo_PaymentReq_Save and returns its boolean result.
        /// </summary>
        public bool paysave(string tcPaymentRequestXmlFile, string tcEntryMethod, string tcRequestedBy,
            string UpdateType,
            string tcOptionCalledFor)
        {
            var lcErr = string.Empty;
            // Read before the try, so an exception from getDownloadPath escapes without the
            // finally block running for it.
            var lcSaveXMLFile = bllBase.getDownloadPath();
            var loDalLdClass = new dalvezo.rel();
            try
            {
                // The report tag is "AP:" followed by the update type, e.g. "AP:N" for an update
                // type of "N"; a null type gives "AP:".
                var tcRpt = "AP:" + Convert.ToString(UpdateType);
                int tcTreeNodeSelected = 2194;

                // The comparison is exact and case-sensitive, so "client" or null falls to the
                // else branch and logs AP0023 with the AP: tag.
                if (tcOptionCalledFor == "Client")
                    new dalLDClassLibrary(gcEntityUser).OptionHistory(AppMessages.AP0001, AppMessages.AP00023,
                        tcTreeNodeSelected, AppMessages.SystemInfo);
                else
                    new dalLDClassLibrary(gcEntityUser).OptionHistory(AppMessages.AP0023, tcRpt, tcTreeNodeSelected,
                        AppMessages.SystemInfo);


                // The full path is built by plain concatenation, so any separator has to come from
                // the download path or from the file name.
                var lbSave = loDalLdClass.Dalvezo_PaymentReq_Save(lcSaveXMLFile + tcPaymentRequestXmlFile,
                    tcEntryMethod, tcRequestedBy, UpdateType, gcLdClassLibrary);
                lcErr = gcLdClassLibrary.gcErrormessage;
                if (gcLdClassLibrary.gcErrormessage.Substring(0, 2) != "LD")
                {
                    var hasErroExist = ErrorHelper.HasError(gcLdClassLibrary.gcErrormessage, out lcErr);
                }

                // The error check above does not change lbSave, so the save result is returned as
                // the helper gave it.
                return lbSave;
            }
            catch (Exception lcException)
            {
                throw new Exception(lcException.Message);
            }
            finally
            {
                DBConnection.Kill(gcLdClassLibrary);
                loDalLdClass.Dispose();
                loDalLdClass = null;
            }
        }

        /// <summary>
        /// Deletes the firm's TEMPPAYMENTMASTER rows in a transaction on gcConn and reports the
        /// outcome as a string: "True" on success, otherwise the message from HasError.
        /// </summary>
        public string PaymentRequest_Save()
        {
            var loSql = new StringBuilder();
            var ds = new DataSet();

            gcDataBase = DBHelper.GetDatabase(gcEntityUser);
            OracleTransaction loOraTrans = null;
            // Created before the try, so an exception from CreateCommand propagates directly and
            // the finally block below does not run for it.
            var loOraCmdSave = gcLdClassLibrary.gcConn.CreateCommand();
            loOraCmdSave.CommandType = CommandType.Text;

            var lcErr = string.Empty;

            try
            {
                loSql.Clear();
                // Removes every staging row for the current firm, regardless of client, inside a
                // single transaction.
                loSql.AppendLine(" DELETE FROM TEMPPAYMENTMASTER a");
                loSql.AppendLine(" WHERE a.firmno = " + gcEntityUser.FirmNumber + "");
                loSql.AppendLine("");

                // The transaction starts only after the command text is set, so the catch block
                // rolls back only when loOraTrans exists.
                loOraCmdSave.CommandText = Convert.ToString(loSql);
                loOraTrans = gcLdClassLibrary.gcConn.BeginTransaction();
                loOraCmdSave.Transaction = loOraTrans;
                loOraCmdSave.BindByName = true;
                loOraCmdSave.ExecuteNonQuery();
                lcErr = gcLdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErr))
                {
                    throw new Exception(lcErr);
                }
                // Success returns the string "True"; failure returns the message produced by
                // HasError instead of throwing.
                lcErr = "True";
                loOraCmdSave.Dispose();
                loOraTrans.Commit();
                loOraCmdSave = null;
                return lcErr;
            }
            catch (Exception lcException)
            {
                loOraCmdSave.Dispose();

                // HasError's out value becomes the method's return value at the end; the rollback
                // happens after the message is taken.
                var hasErroExist = ErrorHelper.HasError(lcException.Message, out lcErr);
                if (loOraTrans != null)
                    loOraTrans.Rollback();
                loOraCmdSave = null;
            }
            finally
            {
                DBConnection.Kill(gcLdClassLibrary);
            }
            // Reached only through the catch block; the success path returns inside the try.
            return lcErr;
        }

        /// <summary>
        /// Uploads the named file from the download folder, records it with
        /// insert_upload_document_payment inside a transaction, reads PAN and document details into
        /// a table, saves that table as XML and commits. The table is returned on success; on
        /// failure it throws.
        /// </summary>
        public DataTable CopytoServer(string tcFilename, GetDirPath tcOutputlocation, out string mResult)
        {
            mResult = string.Empty;
            try
            {
                var lcSql = string.Empty;
                var lcFileLocation = string.Empty;
                // The same download folder is used for the upload source here and for the XML
                // output written below.
                var lcSaveXMLFile = bllBase.getDownloadPath();

                var dtb = new DataTable();

                // The file is uploaded before any database work, so a later database failure does
                // not undo the upload.
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, lcSaveXMLFile + tcFilename,
                    tcFilename, gcLdClassLibrary);
                var lcErr = gcLdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErr))
                {
                    throw new Exception(lcErr);
                }

                lcFileLocation = tcOutputlocation.DirPath;

                //--Calling the Stored Procedure
                OracleCommand loOraComm;
                loOraComm = gcLdClassLibrary.gcConn.CreateCommand();
                OracleTransaction loOraTrans;
                // The transaction begins only after the upload succeeded, so a failed upload never
                // opens it.
                loOraTrans = gcLdClassLibrary.gcConn.BeginTransaction();
                lcSql = "insert_upload_document_payment";
                loOraComm.CommandText = lcSql;
                loOraComm.CommandType = CommandType.StoredProcedure;
                loOraComm.Transaction = loOraTrans;


                // Parameters are bound by the procedure's argument names, and each value is set on
                // the parameter that Add returns.
                var loPar1 = new OracleParameter("firm_no", OracleDbType.Char, 10);
                loOraComm.Parameters.Add(loPar1).Value = gcEntityUser.FirmNumber;
                // The year is bound as CHAR(9), which fits a value such as "2024-2025"; the firm
                // number is bound as CHAR(10).
                var loPar2 = new OracleParameter("year1", OracleDbType.Char, 9);
                loOraComm.Parameters.Add(loPar2).Value = gcEntityUser.FinancialYear;
                var loPar3 = new OracleParameter("file_name", OracleDbType.Char, 100);
                loOraComm.Parameters.Add(loPar3).Value = tcFilename;
                var loPar4 = new OracleParameter("path", OracleDbType.Char, 100);
                // The output location's DirPath is sent as the path argument.
                loOraComm.Parameters.Add(loPar4).Value = tcOutputlocation.DirPath;
                var loPar5 = new OracleParameter("user_name", OracleDbType.Char, 100);
                loOraComm.Parameters.Add(loPar5).Value = gcEntityUser.UserName;
                //Executing the Procedure
                var lnRecords = loOraComm.ExecuteNonQuery();
                // The procedure's row count is not checked; success is decided only by the error
                // message.
                lcErr = gcLdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErr))
                {
                    throw new Exception(lcErr);
                }

                var lcSql2 = string.Empty;
                lcSql2 += " select dp.pan_no as PAN_NO,";
                lcSql2 += "  to_char(tp.transaction_date,'DD-MM-YYYY') as DOCUMENT_DATE,";
                lcSql2 += " dm.name as UPLOADED_BY";
                lcSql2 += " from rs_upload_document dp inner join rs_transaction_release_master tp on tp.firm_number=dp.firm_number and ";
                lcSql2 += "  tp.fy_year=dp.fy_year and tp.client_code=dp.client_code  and tp.version_number=dp.version_number and ";
                lcSql2 += "  tp.pan_number = dp.pan_no  inner join mm_documentmaster dm on dm.id=";

                // The adapter runs on the same connection that holds the open transaction.
                var loOraDa = new OracleDataAdapter(lcSql2, gcLdClassLibrary.gcConn);
                lnRecords = loOraDa.Fill(dtb);

                // lnRecords is overwritten with the row count of the filled table.
                lnRecords = dtb.Rows.Count;
                // Each call writes a new file under the download path, named by a fresh GUID and
                // holding the schema, with the table named PanDetails.
                var lcSaveLocation = $"{bllBase.getDownloadPath()}{Guid.NewGuid().ToString()}.XML";
                dtb.TableName = "PanDetails";
                dtb.WriteXml(lcSaveLocation, XmlWriteMode.WriteSchema);

                //--relist
                loOraDa = new OracleDataAdapter("LAPM_PAYMENT_ELIST", gcLdClassLibrary.gcConn);
                var dtb2 = new DataTable();
                // mResult is set only when the method reaches the end; on any exception it stays
                // empty and the exception is rethrown with the text from HasError.
                mResult = "ErrorCheck";
                // The commit comes after the procedure call, the query and the XML write, so an
                // exception in any of them skips it.
                loOraTrans.Commit();
                loOraComm.Dispose();
                return dtb;
            }
            catch (Exception lcException)
            {
                var lcErr = string.Empty;
                var hasErroExist = ErrorHelper.HasError(lcException.Message, out lcErr);
                // Rethrows with HasError's message, so the caller sees that text instead of the
                // original exception.
                throw new Exception(lcErr);
            }
            finally
            {
                DBConnection.Kill(gcLdClassLibrary);
            }
        }


        /// <summary>
        /// Any failure, including an error message from the register call, returns null rather than
        /// throwing, so callers must check for null.
        /// </summary>
        public DataTable getMutFundNotRegister()
        {
            var lcErr = string.Empty;
            try
            {
                var loDalMutFund = new commonregister.Register();
                // Passes 1 and the shared connection to getMutualfundNotionalregister and returns
                // its table as it comes back.
                var lcMutFund = loDalMutFund.getMutualfundNotionalregister(1, gcLdClassLibrary);
                lcErr = gcLdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErr))
                {
                    throw new Exception(lcErr);
                }

                return lcMutFund;
            }
            catch (Exception lcEx)
            {
                lcErr = "Not a valid Entry No - " + lcEx.Message;
                return null;
            }
            finally
            {
                // Runs on both the success path and the null-returning catch path.
                DBConnection.Kill(gcLdClassLibrary);
            }
        }

        /// <summary>
        /// Null becomes an empty string and every single quote is doubled, so O'Neil goes into the
        /// literal as O''Neil; every quoted client code in this class goes through here.
        /// </summary>
        private static string EscapeSqlText(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }
    }
}
