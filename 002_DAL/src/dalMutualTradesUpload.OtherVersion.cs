/*
 * Uploads mutual fund trade files by FTP and runs a database procedure for each selected
 * settlement item, all inside one Oracle transaction, then returns one result table per item. The
 * constructor creates the shared library object and sets up the connection for the given user.
 * getMutualTrades handles each item in turn: it pushes any named files, checks the library's error
 * message, calls the upload or the reverse procedure depending on OPERATION, and reads TBLVALIDRES
 * back into a DataTable. Every item commits together only after the loop, and an audit entry is
 * written after the commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Model;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Firm number and financial year for every procedure call are always read from the user passed
    /// to the constructor.
    /// </summary>
    public class dalMutualTradesUpload
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database _db;
        string _errorMsg;
        modUser _objCurrUser;
        /// <summary>
        /// Passed both to the connection setup and to every FTP upload; the upload reports failure
        /// by setting gcErrormessage on this object instead of throwing.
        /// </summary>
        ldclasslibrary objlibrary = null;



        /// <summary>
        /// The library object and the user must be assigned before Initconnection runs, because
        /// that call receives both of them.
        /// </summary>
        public dalMutualTradesUpload(modUser vCurrUserObj)
        {
            objlibrary = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, objlibrary, "");

        }

        modUser CurrUserObj
        {
            set { _objCurrUser = value; }
            get { return _objCurrUser; }
        }

        /// <summary>
        /// Returns a DataSet with one table per entry of _objSelectionDetail, in list order, so
        /// table i belongs to item i. An empty list yields an empty DataSet, but the empty
        /// transaction is still committed and the audit entry still written.
        /// </summary>
        public DataSet getMutualTrades(string tcFirmnumber, List<getSettlementMaster> _objSelectionDetail, DateTime ldTransactiondate, string tcImportFile, string tcRedmptionFile, string lcFileDirectory, int lnProvisiontrade, GetDirPath tcFileDirectory, int lnallotmenttrade)
        {
            string lcResult = string.Empty;
            DataSet loDataSet1 = new DataSet();

            _db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            string cn_string = DBHelper.GetMyconn(CurrUserObj);
            // Connection and transaction are opened before the try, so a failure to open reaches
            // the caller directly, without the message-only rewrap in the catch.
            Oracle.ManagedDataAccess.Client.OracleConnection cn = new Oracle.ManagedDataAccess.Client.OracleConnection(cn_string);
            cn.Open();
            Oracle.ManagedDataAccess.Client.OracleTransaction trans = null;
            trans = cn.BeginTransaction();

            // Each file name is appended straight onto this path, with no separator added in
            // between.
            string loTxtStreamMut = bllBase.getDownloadPath();
            try
            {
                for (int lnCounterRed = 0; lnCounterRed < _objSelectionDetail.Count; lnCounterRed++)
                {
                    DataTable tblresult = new DataTable();
                    // A new command per item means parameters from earlier items never pile up on
                    // it.
                    Oracle.ManagedDataAccess.Client.OracleCommand lcmd = new Oracle.ManagedDataAccess.Client.OracleCommand();
                    lcmd.Connection = cn;
                    lcmd.CommandType = System.Data.CommandType.StoredProcedure;
                    lcmd.Transaction = trans;
                    if (!string.IsNullOrWhiteSpace(_objSelectionDetail[lnCounterRed].MUTFILE) )
                    {
                        #region ftp Put Webrequest per file
                     

                        // A blank or whitespace name skips the upload but is still passed to the
                        // procedure below. The error message is checked right after the upload, so
                        // a failed upload stops the whole batch before this item reaches the
                        // database; files already sent for earlier items stay on the server.
                        ftpservertransfer.WebRequestput.Serverfileupload("", loTxtStreamMut + _objSelectionDetail[lnCounterRed].MUTFILE, _objSelectionDetail[lnCounterRed].MUTFILE, objlibrary);
                        _errorMsg = objlibrary.gcErrormessage; if (ErrorHelper.HasError(_errorMsg)) { throw new Exception(_errorMsg); }

                        #endregion

                    }
                    if (!string.IsNullOrWhiteSpace(_objSelectionDetail[lnCounterRed].REDMFILE) )
                    {
                        #region ftp Put Webrequest per file
                        

                        ftpservertransfer.WebRequestput.Serverfileupload("", loTxtStreamMut + _objSelectionDetail[lnCounterRed].REDMFILE, _objSelectionDetail[lnCounterRed].REDMFILE, objlibrary);
                        _errorMsg = objlibrary.gcErrormessage; if (ErrorHelper.HasError(_errorMsg)) { throw new Exception(_errorMsg); }

                        #endregion
                    }

                    // Only the exact, case-sensitive value UPLOAD selects P_MFTRADESUPLOAD; any
                    // other value, null included, runs P_REVERSETRADES. BindByName is left at its
                    // default, so parameters bind by position and the Add order must match the
                    // procedure's parameter list.
                    if (_objSelectionDetail.ElementAt(lnCounterRed).OPERATION == "UPLOAD")
                    {
                        lcmd.CommandText = "P_MFTRADESUPLOAD";
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PFIRMNO", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PFINYR", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PEXCHCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).EXCHCODE;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PGROUPNAM", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).GROUPNAME;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PGROUPCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).GROUPCODE;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PVALLAN", Oracle.ManagedDataAccess.Client.OracleDbType.Int32)).Value = _objSelectionDetail.ElementAt(lnCounterRed).VALLAN;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PTRDATE", Oracle.ManagedDataAccess.Client.OracleDbType.Date)).Value = ldTransactiondate;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PMUTFILE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).MUTFILE;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PREDMFILE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).REDMFILE;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PPATH", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = tcFileDirectory.DirPath;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PPROVRCD", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = lnProvisiontrade;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PALLRCD", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = lnallotmenttrade;
                        lcmd.ExecuteNonQuery();

                        // Reads TBLVALIDRES with no firm, item or date filter, leaving out rows
                        // whose pheader is null. It runs on the same connection, and so in the
                        // same session, as the procedure, which lets it see that call's
                        // uncommitted writes.
                        string sqlTrdPrefOut = string.Empty;
                        sqlTrdPrefOut += " SELECT V1, v2,v3, v4, V5,";
                        sqlTrdPrefOut += " v6";
                        sqlTrdPrefOut += " FROM TBLVALIDRES";
                        sqlTrdPrefOut += " where pheader is not null";
                        sqlTrdPrefOut += " order by pheader";

                        Oracle.ManagedDataAccess.Client.OracleDataAdapter loCmd = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(sqlTrdPrefOut, cn);
                        int n = loCmd.Fill(tblresult);
                    }
                    else
                    {
                        lcmd.CommandText = "P_REVERSETRADES";
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PFIRMNO", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PFINYR", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PEXCHCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).EXCHCODE;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PGROUPNAM", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).GROUPNAME;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PGROUPCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).GROUPCODE;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PVALLAN", Oracle.ManagedDataAccess.Client.OracleDbType.Int32)).Value = _objSelectionDetail.ElementAt(lnCounterRed).VALLAN;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PTRDATE", Oracle.ManagedDataAccess.Client.OracleDbType.Date)).Value = ldTransactiondate;
                        // PPROVRCD is added here before PMUTFILE, unlike in the upload branch;
                        // with positional binding this order must follow P_REVERSETRADES's own
                        // parameter list.
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PPROVRCD", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = lnProvisiontrade;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PMUTFILE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).MUTFILE;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PREDMFILE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(lnCounterRed).REDMFILE;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PPATH", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = tcFileDirectory.DirPath;
                        lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("PALLRCD", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = lnallotmenttrade;
                        lcmd.ExecuteNonQuery();

                        string sqlTrdPrefOut = string.Empty;
                        sqlTrdPrefOut += " SELECT V1, v2,v3, v4, V5,";
                        sqlTrdPrefOut += " v6";
                        sqlTrdPrefOut += " FROM TBLVALIDRES";
                        sqlTrdPrefOut += " where pheader is not null";
                        sqlTrdPrefOut += " order by pheader";

                        Oracle.ManagedDataAccess.Client.OracleDataAdapter loCmd = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(sqlTrdPrefOut, cn);
                        int n = loCmd.Fill(tblresult);
                    }

                    // The table is added even when it has no rows, so table positions keep
                    // matching item positions.
                    loDataSet1.Tables.Add(tblresult);                
                    int x = tblresult.Rows.Count;
                }

                // A single commit after all items have succeeded makes the batch all or nothing on
                // the database side.
                trans.Commit();
                lcResult = "Trade files Uploaded successfully";
                dalLDClassLibrary objAuditlog = new dalLDClassLibrary(CurrUserObj);
                // The audit call runs after Commit, so if it throws, the caller gets an exception
                // even though the trades are already committed.
                objAuditlog.OptionHistory("F951A3C7-8EF1-42BB-A0DD-3D4DC5115406", "'for date '" + ldTransactiondate.ToString("dd MMM yyyy"), 2336, "AUDITPROC", "", "", 0, true);
            }
            catch (Exception ex)
            {
                // The exception is rewrapped as a plain Exception that carries the same message.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
                // On the failure path trans is disposed without a Commit, which rolls back the
                // database work of every item processed so far.
                if (trans != null) trans.Dispose();
                if (cn != null) cn.Dispose();
            }
            return loDataSet1;

        }
    }
}
