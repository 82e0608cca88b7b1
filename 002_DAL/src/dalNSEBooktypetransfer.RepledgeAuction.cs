/*
 * Data-access routines that move files between the application's download folder and the database
 * server and run Oracle queries and stored procedures against them. Every method works through the
 * shared goloadfile object, which holds the open connection, firm and year details, and the
 * running error text in gcErrormessage. The usual sequence is: record an option-history entry,
 * upload a file, run a stored procedure inside a transaction, then read gcErrormessage through
 * ErrorHelper.HasError and throw if it reports a problem. Most methods call
 * DBConnection.Kill(goloadfile) in a finally block, so the shared connection is torn down after
 * each call whether it succeeds or fails.
 */
using System;
using Ldcommon;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using Model;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// Shared connection, settings and error channel for every method here; whatever text one
        /// step leaves in its gcErrormessage is what the next HasError check reads.
        /// </summary>
        ldclasslibrary goloadfile;
        /// <summary>
        /// Supplies the firm number, financial year and user context used in SQL text, procedure
        /// parameters and dalLDClassLibrary calls.
        /// </summary>
        private modUser muser;

        /// <summary>
        /// Returns loDataTable and sets mResult and loResponse to empty values before the try
        /// block. Any exception is logged, the transaction opened here is rolled back, and the
        /// error is rethrown.
        /// </summary>
        public DataTable getimportSLBMOpening(string tcFilename, string OptionName, GetDirPath tcOutputlocation, DateTime dtTrans, string tcpledgeedpid, string tcpledgeedpcode, int lnclearingtype, int tnCommRepledge, out string mResult, out DataTable loResponse, modSelectioncmmon mselection)
        {
            mResult = string.Empty;
            string lccomma = string.Empty;
            string lnscripcodes = string.Empty;
            string lnscripcode = string.Empty;
            string Settlement = string.Empty;
            OracleTransaction loAggTrans = null;
            // The transaction is started before the try, so a failure in BeginTransaction
            // propagates directly and skips the logging, rollback and Kill in the handlers below.
            loAggTrans = goloadfile.gcConn.BeginTransaction();
            DataTable loDataTable = new DataTable();
            loResponse = new DataTable();
            try
            {


            }
            catch (Exception ex)
            {
                int lnerrorline = 0;
                // Recovers a line number from the stack trace only when the pattern matches at a
                // position past the start; otherwise lnerrorline stays 0.
                if (Regex.IsMatch(ex.StackTrace.ToString(), A.StringTable.Get(10378)))
                {
                    if (Regex.Match(ex.StackTrace.ToString(), A.StringTable.Get(10378)).Index > 0)
                    {
                        // Takes everything from six characters past the marker's start to the end
                        // of the trace, so Convert.ToInt32 only succeeds when that remainder is
                        // purely numeric.
                        lnerrorline = Convert.ToInt32(ex.StackTrace.ToString().Substring(ex.StackTrace.ToString().IndexOf(A.StringTable.Get(10389), 0) + 6));
                    }
                }

                goloadfile.gcErrormessage = A.StringTable.Get(10402) + (ex.Message + (Environment.NewLine + (A.StringTable.Get(10449) + (System.Reflection.MethodBase.GetCurrentMethod().Name + (A.StringTable.Get(15719) + lnerrorline.ToString())))));
                goloadfile.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, "", goloadfile.gcErrormessage, goloadfile.gcFirmnumber, lccomma);
                // Rolls back only while the transaction still has a connection; a transaction that
                // was already completed or detached is left alone.
                if ((loAggTrans != null) && (loAggTrans.Connection != null))
                {
                    loAggTrans.Rollback();
                }
                // Only the message text is carried forward, so callers lose the original exception
                // type and stack trace.
                throw new Exception(ex.Message);

            }
            finally
            {
                DBConnection.Kill(goloadfile);
            }
            
            
            return loDataTable;
            
        }
        /// <summary>
        /// Fills a table from one stored query text. There is no catch block, so adapter errors
        /// reach the caller unchanged, while the finally block still kills the connection.
        /// </summary>
        private DataTable getRepledgeCommquery()

        {
            DataTable loDataTable = new DataTable();
            string commands = string.Empty;
            string errmsg = string.Empty;
            try
            {
                commands = A.StringTable.Get(1978630);
                goloadfile.moDataadapter = new OracleDataAdapter(commands, goloadfile.gcConn);
                goloadfile.moDataadapter.Fill(loDataTable);
                // Fill does not write gcErrormessage, so this check only sees text left in it by
                // earlier operations on goloadfile.
                errmsg = goloadfile.gcErrormessage;
                if (ErrorHelper.HasError(errmsg))
                {
                    throw (new Exception(errmsg));
                }

            }
            finally
            {
                DBConnection.Kill(goloadfile);
            }
            return loDataTable;
        }

        /// <summary>
        /// Assembles one query from stored text fragments, in order, and fills a table with it.
        /// Fragment order matters because each piece is appended directly to the end of the
        /// previous one.
        /// </summary>
        private DataTable getDelearwiseRepledgeCommquery()
        {

            DataTable loDataTable = new DataTable();
            string commands = string.Empty;
            string errmsg = string.Empty;
            try
            {

                commands = A.StringTable.Get(1978784);
                commands = commands + A.StringTable.Get(635250);
                commands = commands + A.StringTable.Get(1978829);
                commands = commands + A.StringTable.Get(1978924);
                commands = commands + A.StringTable.Get(1979009);
                // The firm number is placed into the SQL text as a literal between two fragments,
                // not bound as a parameter; it is inserted the same way again further down.
                commands = commands + (A.StringTable.Get(1979044) + (muser.FirmNumber + A.StringTable.Get(15714)));
                commands = commands + A.StringTable.Get(1979115);
                commands = commands + A.StringTable.Get(1979140);
                commands = commands + A.StringTable.Get(1979185);
                commands = commands + A.StringTable.Get(1979266);
                commands = commands + A.StringTable.Get(1979343);
                commands = commands + A.StringTable.Get(1979448);
                commands = commands + A.StringTable.Get(1979541);
                commands = commands + A.StringTable.Get(1979636);
                commands = commands + A.StringTable.Get(1979749);
                commands = commands + A.StringTable.Get(1979784);
                commands = commands + A.StringTable.Get(1979857);
                commands = commands + A.StringTable.Get(1979950);
                commands = commands + A.StringTable.Get(1980029);
                commands = commands + (A.StringTable.Get(1980130) + (muser.FirmNumber + A.StringTable.Get(15714)));
                commands = commands + A.StringTable.Get(1980193);
                commands = commands + A.StringTable.Get(1980262);

                goloadfile.moDataadapter = new OracleDataAdapter(commands, goloadfile.gcConn);
                // Fill returns the number of rows added, so lnrecords is 0 when the query matches
                // nothing and the caller receives an empty table.
                int lnrecords = goloadfile.moDataadapter.Fill(loDataTable);
                errmsg = goloadfile.gcErrormessage;
                if (ErrorHelper.HasError(errmsg))
                {
                    throw (new Exception(errmsg));
                }

            }
            finally
            {
                DBConnection.Kill(goloadfile);
            }
            return loDataTable;

        }

        /// <summary>
        /// Logs an option-history entry for the transaction date and then pushes the adjusted
        /// position file to the server through CopyTradeFiletoServer. The DataTable returned is the
        /// empty one created below.
        /// </summary>
        public DataTable GetAutoStrikemodification(DateTime tdTransactiondate, string tcExistingpositionfile, string tcAdjustedpositionfile, string tcSymbol, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcParentbroker, int inMethodtype)
        {
            tranpluspos.tranposplus loServices = new tranpluspos.tranposplus();
            try
            {
                // The transaction date is formatted with a stored format string and wrapped
                // between two fixed fragments to build the history criteria.
                string lccriteria = A.StringTable.Get(1980323) + (tdTransactiondate.ToString(A.StringTable.Get(290632)) + A.StringTable.Get(1980471));
                new dalLDClassLibrary(muser).OptionHistory(A.StringTable.Get(13321), lccriteria, 21783, A.StringTable.Get(211785), "", "", 0, true, 1);
                string lcErrormsg = string.Empty;
                Ldcommon.ldclasslibrary loComm = new Ldcommon.ldclasslibrary();

                DataTable loDataTable = new DataTable();
                bool breturn = false;
                string BackupDir = bllBase.getDownloadPath();

                // The full path is built by plain string concatenation rather than Path.Combine,
                // so the download directory must already end with a separator for the file to be
                // found.
                breturn = CopyTradeFiletoServer(tcSymbol, goloadfile, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, BackupDir + tcAdjustedpositionfile, tcParentbroker, inMethodtype);

                // Success is judged from gcErrormessage rather than from breturn, so a false
                // result only raises an error here if the failing path also left error text in
                // goloadfile.
                lcErrormsg = goloadfile.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw (new Exception(lcErrormsg));
                }

                return loDataTable;
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
            finally
            {
                DBConnection.Kill(goloadfile);
                // Disposed in finally so the service object is released even when the upload or
                // the error check throws.
                loServices.Dispose();
                loServices = null;
            }

        }

        /// <summary>
        /// Uploads a local file under a random server name and then runs a stored procedure that
        /// takes that name, inside its own transaction. Failures are reported by returning false
        /// and writing to the error log rather than by throwing.
        /// </summary>
        public bool CopyTradeFiletoServer(string tcSymbol, ldclasslibrary loldclasslibrary, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, string tcFilename, string tcParentbroker, int tnMethodtype)
        {
            OracleTransaction lotransaction = null;
            try
            {

                // GetRandomFileName returns a random 8.3-style name such as "k3x9qz2m.w1a", and
                // the stored suffix is appended after it, so separate uploads do not overwrite
                // each other's files on the server.
                string lcServerfile = System.IO.Path.GetRandomFileName() + A.StringTable.Get(343004);
                ftpservertransfer.WebRequestput.Serverfileupload("", tcFilename, lcServerfile, loldclasslibrary);
                // The upload reports its outcome through gcErrormessage. Only a matching
                // two-character prefix continues; a message shorter than two characters makes
                // Substring throw, which lands in the general catch.
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != A.StringTable.Get(1763))
                {
                    return false;
                }

                OracleCommand loCommd = new OracleCommand();
                loCommd.CommandText = A.StringTable.Get(1980486);
                loCommd.CommandType = CommandType.StoredProcedure;
                loCommd.Connection = loldclasslibrary.gcConn;
                // The transaction begins only after a successful upload, so a failed transfer
                // never leaves an open transaction behind.
                lotransaction = loldclasslibrary.gcConn.BeginTransaction();
                loCommd.Transaction = lotransaction;
                // OracleCommand binds by position unless BindByName is set, so these ten
                // parameters must stay in the order the procedure declares them; the Char sizes
                // cap the firm number at 10, the year at 9, the exchange at 4 and the book type at
                // 2.
                OracleParameter loParam = new OracleParameter(A.StringTable.Get(10783), OracleDbType.Char, 10);
                loParam.Value = loldclasslibrary.gcFirmnumber;
                loCommd.Parameters.Add(loParam);
                OracleParameter loParam1 = new OracleParameter(A.StringTable.Get(10808), OracleDbType.Char, 9);
                loParam1.Value = loldclasslibrary.gcFinancialyear;
                loCommd.Parameters.Add(loParam1);
                OracleParameter loParam2 = new OracleParameter(A.StringTable.Get(1959943), OracleDbType.Char, 4);
                loParam2.Value = tcExchangecode;
                loCommd.Parameters.Add(loParam2);
                OracleParameter loParam3 = new OracleParameter(A.StringTable.Get(450961), OracleDbType.Char, 2);
                loParam3.Value = tcBooktypecode;
                loCommd.Parameters.Add(loParam3);
                OracleParameter loParam4 = new OracleParameter(A.StringTable.Get(1980527), OracleDbType.Int32, 4);
                loParam4.Value = tnVallan;
                loCommd.Parameters.Add(loParam4);
                OracleParameter loParam5 = new OracleParameter(A.StringTable.Get(1449420), OracleDbType.Char);
                // The date is sent as text in the same stored format used elsewhere in this class,
                // not as an Oracle DATE.
                loParam5.Value = tdTransactiondate.ToString(A.StringTable.Get(290632));
                loCommd.Parameters.Add(loParam5);
                OracleParameter loParam6 = new OracleParameter(A.StringTable.Get(462348), OracleDbType.Char);
                // lcServerfile has no directory part, so GetFileName returns it unchanged and the
                // procedure receives exactly the name that was uploaded.
                loParam6.Value = System.IO.Path.GetFileName(lcServerfile);
                loCommd.Parameters.Add(loParam6);
                OracleParameter loParam7 = new OracleParameter(A.StringTable.Get(11049), OracleDbType.Char, 100);
                loParam7.Value = loldclasslibrary.gcOracledmpdir;
                loCommd.Parameters.Add(loParam7);
                OracleParameter loParam8 = new OracleParameter(A.StringTable.Get(1980564), OracleDbType.Char, 10);
                loParam8.Value = tcParentbroker;
                loCommd.Parameters.Add(loParam8);
                OracleParameter loParam9 = new OracleParameter(A.StringTable.Get(1980593), OracleDbType.Int32, 1);
                loParam9.Value = tnMethodtype;
                loCommd.Parameters.Add(loParam9);
                loCommd.ExecuteNonQuery();
                lotransaction.Commit();
                // Replaces the upload's message with the procedure-success text, so callers
                // checking gcErrormessage afterwards see this final state.
                loldclasslibrary.gcErrormessage = A.StringTable.Get(1980618);

                return true;
            }
            catch (OracleException oraex)
            {
                // Combines the Oracle error code and message for the log entry only;
                // gcErrormessage is not updated in this branch and keeps its earlier value.
                string lcErrmsg = A.StringTable.Get(1980665) + (oraex.ErrorCode.ToString() + (A.StringTable.Get(1980678) + oraex.Message));
                if (lotransaction != null)
                {
                    lotransaction.Rollback();
                }
                // Closes the shared connection after rollback, so later calls on the same object
                // must reopen it before use.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                Ldcommon.ldclasslibrary loCommon = new Ldcommon.ldclasslibrary();
                loldclasslibrary.WriteToErrorLog(A.StringTable.Get(1980699), oraex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcErrmsg);
                return false;

            }
            catch (Exception ex)
            {
                // Here the text after the marker is kept as a string rather than converted to a
                // number, so an unusual stack trace cannot cause a second conversion failure
                // inside the handler.
                string lcErrmsg = String.Empty;
                if (Regex.IsMatch(ex.StackTrace.ToString(), A.StringTable.Get(10378)))
                {
                    if (Regex.Match(ex.StackTrace.ToString(), A.StringTable.Get(10378)).Index > 0)
                    {
                        lcErrmsg = Convert.ToString(ex.StackTrace.ToString().Substring(ex.StackTrace.ToString().IndexOf(A.StringTable.Get(10389), 0) + 6));
                    }
                }
                // Unlike the Oracle branch, this branch writes the composed error into
                // gcErrormessage, so callers that check it will see the failure.
                loldclasslibrary.gcErrormessage = A.StringTable.Get(10402) + (ex.Message + (Environment.NewLine + (A.StringTable.Get(10449) + (System.Reflection.MethodBase.GetCurrentMethod().Name + (A.StringTable.Get(10468) + lcErrmsg)))));

                if (lotransaction != null)
                {
                    lotransaction.Rollback();
                }
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                loldclasslibrary.WriteToErrorLog(A.StringTable.Get(1980699), ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, (loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress), "");
                return false;
            }
        }

        /// <summary>
        /// Resolves the input file names against the download folder, passes everything to
        /// DematInsert.NseAuctionFileconversion, and returns its two result tables in one named
        /// DataSet. tcFilename is filled in by that conversion call.
        /// </summary>
        public DataSet NseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, string tcReportfile, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, double tnPenaltyamount, int tnCsvfile, int tnFtpfileselection, double tnSttcharges, out string tcFilename, int tnAddDollar, string tcFobgfile, int tnCommonfileformat)
        {
            try
            {
                string lcErrmsg = string.Empty;
                string lcErrormsg = string.Empty;
                DataSet dsNSEList = new DataSet();
                DataTable loDataTable = new DataTable();
                DataTable loDataTablee = new DataTable();
                Ldcommon.ldclasslibrary loldclasslibrary = new Ldcommon.ldclasslibrary();

                int lncolor = 0;
                string BackupDir = string.Empty;
                string lccriteria = A.StringTable.Get(1980790) + (tdTransactiondate.ToString(A.StringTable.Get(290632)) + A.StringTable.Get(343688));
                new dalLDClassLibrary(muser).OptionHistory(A.StringTable.Get(13321), lccriteria, 21783, A.StringTable.Get(211785), "", "", 0, true, 1);
                BackupDir = bllBase.getDownloadPath();
                // lcErrormsg is reused to hold the download path used as the prefix for the file
                // names below.
                lcErrormsg = (bllBase.getDownloadPath());

                // Only non-blank names get the prefix; for example, "auction.csv" becomes the
                // download path followed by "auction.csv", while an empty name is passed through
                // unchanged.
                if (!string.IsNullOrWhiteSpace(tcAuctionfile))
                { tcAuctionfile = (lcErrormsg + tcAuctionfile); }
                if (!string.IsNullOrWhiteSpace(tcReportfile)) tcReportfile = lcErrormsg + tcReportfile;
                if (!string.IsNullOrWhiteSpace(tcFobgfile)) tcFobgfile = lcErrormsg + tcFobgfile;
                DematInsertion.DematInsert loCommon = new DematInsertion.DematInsert();

                // Two library objects are passed: goloadfile and a fresh loldclasslibrary. Only
                // goloadfile's message is checked afterwards, so errors reported only through the
                // fresh object are not caught here.
                loDataTable = loCommon.NseAuctionFileconversion(lncolor, tcExchangecode, tcBooktypecode, tnSettlement, goloadfile, tcAuctionfile, tcReportfile, tdTransactiondate, BackupDir, A.StringTable.Get(11384), tcBooktype, tcExchangeOperation, loldclasslibrary, tnCreditcloseout, tnPenaltyamount, tnCsvfile, tnFtpfileselection, tnSttcharges, out loDataTablee, out tcFilename, tnAddDollar, tcFobgfile, tnCommonfileformat);
                lcErrmsg = goloadfile.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmsg)) throw new Exception(lcErrmsg);
                // Insertion order fixes the indexes: the main table is Tables[0] and the second
                // output is Tables[1]. A DataTable can belong to only one DataSet, so Add throws
                // if either table is already in another DataSet.
                dsNSEList.Tables.Add(loDataTable);
                loDataTable.TableName = A.StringTable.Get(1980940);
                dsNSEList.Tables.Add(loDataTablee);
                loDataTablee.TableName = A.StringTable.Get(1980961);
                return dsNSEList;


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                DBConnection.Kill(goloadfile);
            }

        }

        /// <summary>
        /// Uploads the named file from the download folder, runs a stored procedure that returns a
        /// response file name, a numeric code and a second file name, downloads the returned files,
        /// and finally builds the result table for the date range and client through
        /// genfunction.ItrAis.
        /// </summary>
        public DataTable ItrAis(string tcAuctionfile, DateTime tdStartdate, DateTime tdEnddate, GetDirPath tcOutputlocation, string tcClientcode)
        {
            string lcErrmessage = string.Empty;
            DataTable loDataTable = new DataTable();
            try
            {
                new dalLDClassLibrary(muser).OptionHistory(A.StringTable.Get(1980978), A.StringTable.Get(1980999), 3110, A.StringTable.Get(13356), "", "", 0, true, 1);
                // The server copy keeps the same name as the local file, and that name is also
                // passed to the procedure below.
                ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + tcAuctionfile, tcAuctionfile, goloadfile);
                lcErrmessage = goloadfile.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmessage))
                {
                    throw (new Exception(lcErrmessage));
                }

                Oracle.ManagedDataAccess.Client.OracleCommand loCommand = new Oracle.ManagedDataAccess.Client.OracleCommand();
                Oracle.ManagedDataAccess.Client.OracleTransaction loTrans = null;

                loTrans = goloadfile.gcConn.BeginTransaction();
                loCommand = goloadfile.gcConn.CreateCommand();
                loCommand.CommandText = A.StringTable.Get(1981084);
                loCommand.CommandType = CommandType.StoredProcedure;
                loCommand.Transaction = loTrans;
                loCommand.Parameters.Add(new OracleParameter(A.StringTable.Get(10808), OracleDbType.Char, 100)).Value = muser.FinancialYear;
                loCommand.Parameters.Add(new OracleParameter(A.StringTable.Get(372638), OracleDbType.Char, 100)).Value = tcAuctionfile;
                loCommand.Parameters.Add(new OracleParameter(A.StringTable.Get(372663), OracleDbType.Char, 100)).Value = tcOutputlocation.DirPath;
                // Three output parameters follow the three inputs; with positional binding their
                // order must match the procedure signature.
                OracleParameter loParam = new OracleParameter(A.StringTable.Get(481402), OracleDbType.Char, 2000);
                loParam.Direction = ParameterDirection.Output;
                loCommand.Parameters.Add(loParam);
                OracleParameter loParam1 = new OracleParameter(A.StringTable.Get(481419), OracleDbType.Int32, 2000);
                loParam1.Direction = ParameterDirection.Output;
                OracleParameter loParam2 = loCommand.Parameters.Add(loParam1);
                OracleParameter loParam3 = new OracleParameter(A.StringTable.Get(481448), OracleDbType.Char, 2000);
                loParam3.Direction = ParameterDirection.Output;
                loCommand.Parameters.Add(loParam3);
                int lnnooftranserecords = loCommand.ExecuteNonQuery();
                // Committed immediately after execution; the output values below were already
                // filled by ExecuteNonQuery.
                loTrans.Commit();
                int lnerrorcode = 0;
                string lcreponsefilename = Convert.ToString(loParam.Value).Trim();
                // TryParse leaves lnerrorcode at 0 when the output is null or not numeric, so a
                // missing code looks the same as a zero code.
                bool result = int.TryParse(Convert.ToString(loParam1.Value), out lnerrorcode);
                string lcerrmsg = Convert.ToString(loParam3.Value).Trim();
                if (!string.IsNullOrWhiteSpace(lcreponsefilename))
                {
                    lcErrmessage = new dalLDClassLibrary(muser).DowenloadDataServer(lcreponsefilename);
                    // The blank check runs first so Substring is never called on null or empty
                    // text; the second file is fetched only when the first download reports the
                    // success prefix.
                    if (!string.IsNullOrWhiteSpace(lcErrmessage) && lcErrmessage.Substring(0, 2) == A.StringTable.Get(1763))
                    {
                        lcErrmessage = new dalLDClassLibrary(muser).DowenloadDataServer(lcerrmsg);
                        if (ErrorHelper.HasError(lcErrmessage)) throw new Exception(lcErrmessage);
                    }
                    else lcreponsefilename = "";
                    // Overwrites gcErrormessage with a fixed value after the download step, so
                    // text left by the downloads does not affect the final check; when no response
                    // file is returned, the upload's message is kept.
                    goloadfile.gcErrormessage = A.StringTable.Get(10371);
                }
                genericfunctions.genfunction loServices = new genericfunctions.genfunction();
                // goloadfile is shared with the helper, which reports problems through
                // gcErrormessage; the check that follows relies on that.
                loDataTable = loServices.ItrAis(tdStartdate, tdEnddate, goloadfile, tcClientcode);
                lcErrmessage = goloadfile.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmessage)) throw new Exception(lcErrmessage);

                return loDataTable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(goloadfile);
            }



        }
    }
}
