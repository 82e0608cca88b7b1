/*
 * Uploads mutual fund trade files by FTP and registers each selected settlement item through
 * usp_add_mutual_trades inside one Oracle transaction, then returns the matching
 * MUTUAL_TRADES_UPLOAD rows per item. The constructor creates the shared library object and sets
 * up the connection for the current user. getMutualTrades opens its own connection and
 * transaction, then loops over the items: it uploads files, runs the procedure and queries the
 * rows back, then commits once and writes an audit entry. The OPERATION value changes only how the
 * follow-up query is filtered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;

namespace DAL
{
    /// <summary>
    /// Firm number and financial year for every procedure call and query always come from the user
    /// given at construction.
    /// </summary>
    public class dalMutualTradesUpload : DalDispose
    {
        //for the assignment of the database object
        Microsoft.Practices.EnterpriseLibrary.Data.Database dbSQLServer;

        //for the assignment of the user object
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        //for the assignment of the error message
        private string _ErrorMessage;
        /// <summary>
        /// Shared by DBConnection.Initconnection and every FTP upload; an upload signals failure by
        /// setting gcErrormessage on this object rather than by throwing.
        /// </summary>
        Ldcommon.ldclasslibrary ldComm = null;


        // for the initialization of the user object and the database connection
        // 1 param is for the user object like firm number, branch code and other details
        public dalMutualTradesUpload(Model.modUser vCurrUserObj)
        {
            ldComm = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, ldComm, "");
        }

        // assigining the usr object value to the private value for further initialization
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        //public function to upload the mutual trade files and call the mutual trades stored procedures
        public DataSet getMutualTrades(string tcFirmnumber, List<Model.getSettlementMaster> _objSelectionDetail, DateTime ldTransactiondate, string tcImportFile, string tcRedmptionFile, string lcFileDirectory, int lnProvisiontrade, Model.GetDirPath tcFileDirectory, int lnallotmenttrade)
        {            
            string lcResult = string.Empty;

            // Gets one DataTable per item in _objSelectionDetail, added in list order. An empty
            // list returns an empty DataSet, after an empty commit and the audit call.
            DataSet lDs = new DataSet();
            // getting the database connections
            dbSQLServer = DBHelper.GetDatabase(CurrUserObj);

            DbCommand lDbc = null;
            string myConnection = DBHelper.GetMyconn(CurrUserObj);
            // Opened outside the try, so a failure in Open or BeginTransaction reaches the caller
            // unwrapped, and the catch and finally do not run for it.
            OracleConnection myCon = new OracleConnection(myConnection);
            myCon.Open(); // Open Connection

            OracleTransaction myTran = null;
            myTran = myCon.BeginTransaction(); // Begin a transaction

            string lcFilepath;
            // Each file name is concatenated directly onto this path, with no separator added.
            lcFilepath = bllBase.getDownloadPath();
            try
            {
               
                for (int recFetch = 0; recFetch < _objSelectionDetail.Count; recFetch++)
                {
                    DataTable ldt = new DataTable();

                    // A new command for each item starts with an empty parameter list. BindByName
                    // is not set on it, so parameters bind by position and the Add order below
                    // must follow the procedure's parameter order.
                    OracleCommand IdbCmd = new OracleCommand();
                    IdbCmd.Connection = myCon;  // Assign Connection
                    IdbCmd.CommandType = CommandType.StoredProcedure; // Set Command type
                    IdbCmd.Transaction = myTran; // Assign transaction

                    if (!string.IsNullOrWhiteSpace(_objSelectionDetail[recFetch].MUTFILE))
                    {
                        // A blank name skips the upload but is still passed to the procedure. A
                        // failed upload throws before this item touches the database and aborts
                        // the remaining items; earlier items' database work is rolled back, but
                        // their files stay on the server.
                        ftpservertransfer.WebRequestput.Serverfileupload("", lcFilepath + _objSelectionDetail[recFetch].MUTFILE, _objSelectionDetail[recFetch].MUTFILE, ldComm);

                        _ErrorMessage = ldComm.gcErrormessage ;

                        if (ErrorHelper.HasError(_ErrorMessage))
                            throw new Exception(_ErrorMessage);

                    }

                    if (!string.IsNullOrWhiteSpace(_objSelectionDetail[recFetch].REDMFILE))
                    {
                        ftpservertransfer.WebRequestput.Serverfileupload("", lcFilepath + _objSelectionDetail[recFetch].REDMFILE, _objSelectionDetail[recFetch].REDMFILE, ldComm);

                        _ErrorMessage = ldComm.gcErrormessage;

                        if (ErrorHelper.HasError(_ErrorMessage))
                            throw new Exception(_ErrorMessage);

                    }
                    {

                        // The match is exact and case-sensitive: only ADD takes this branch, and
                        // anything else, null included, takes the else branch. Both branches run
                        // the same procedure with identical parameters and differ only in the
                        // filter of the read-back query.
                        if (_objSelectionDetail.ElementAt(recFetch).OPERATION == "ADD")
                        {
                          
                            IdbCmd.CommandText = "usp_add_mutual_trades";

                            IdbCmd.Parameters.Add(new OracleParameter("in_firmnumber", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                            IdbCmd.Parameters.Add(new OracleParameter("in_finyear", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                            IdbCmd.Parameters.Add(new OracleParameter("in_exchange", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).EXCHCODE;
                            IdbCmd.Parameters.Add(new OracleParameter("in_group_name", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).GROUPNAME;
                            IdbCmd.Parameters.Add(new OracleParameter("in_group_code", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).GROUPCODE;
                            IdbCmd.Parameters.Add(new OracleParameter("in_nNse_Val", OracleDbType.Int32)).Value = _objSelectionDetail.ElementAt(recFetch).VALLAN;
                            IdbCmd.Parameters.Add(new OracleParameter("in_Tradedate", OracleDbType.Date)).Value = ldTransactiondate;
                            IdbCmd.Parameters.Add(new OracleParameter("in_mutfile", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).MUTFILE;
                            IdbCmd.Parameters.Add(new OracleParameter("in_redmfile", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).REDMFILE;
                            IdbCmd.Parameters.Add(new OracleParameter("in_Filepath", OracleDbType.Char)).Value = tcFileDirectory.DirPath;
                            IdbCmd.Parameters.Add(new OracleParameter("inn_pro_trade_flag", OracleDbType.Char)).Value = lnProvisiontrade;
                            IdbCmd.Parameters.Add(new OracleParameter("ou_mutualtrade", OracleDbType.Char)).Value = lnallotmenttrade;
                                                    

                            int n = IdbCmd.ExecuteNonQuery();

                            string selcmd = string.Empty;
                            // The read uses the same connection, and so the same session, so rows
                            // the procedure has just written are visible before the commit. The
                            // trade date parameter is compared with SETTDATE.
                            selcmd = "SELECT MUTTRADEREF,TRANSACTIONDATE,TRANSACTIONTYPE,INVNAME,UNITS,NAV,TRANAMOUNT ";
                            selcmd += " FROM MUTUAL_TRADES_UPLOAD ";
                            selcmd += " WHERE FIRMNUMBER = :in_firmnumber AND FINYEAR = :in_finyear AND EXCHCODE = :in_exchange  AND GROUPNAME = :in_group_name AND GROUPCODE = :in_group_code AND SETTDATE = :in_Tradedate and PRO_TRADE_FLAG = :inn_pro_trade_flag";

                            OracleDataAdapter daa = new OracleDataAdapter(selcmd, myCon);
                            // With BindByName set, each :name placeholder takes the parameter of
                            // the same name, so the Add order below need not follow the
                            // placeholder order in the text.
                            daa.SelectCommand.BindByName = true;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_firmnumber", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_finyear", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_exchange", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).EXCHCODE;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_group_name", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).GROUPNAME;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_group_code", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).GROUPCODE;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_Tradedate", OracleDbType.Date)).Value = ldTransactiondate;
                            // Only this branch also filters on PRO_TRADE_FLAG. For example, with
                            // lnProvisiontrade = 1, only rows flagged 1 for this firm, year,
                            // exchange, group and date come back.
                            daa.SelectCommand.Parameters.Add(new OracleParameter("inn_pro_trade_flag", OracleDbType.Char)).Value = lnProvisiontrade;
                            int p = daa.Fill(ldt);


                        }

                        else
                        {
                            IdbCmd.CommandText = "usp_add_mutual_trades";

                            IdbCmd.Parameters.Add(new OracleParameter("in_firmnumber", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                            IdbCmd.Parameters.Add(new OracleParameter("in_finyear", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                            IdbCmd.Parameters.Add(new OracleParameter("in_exchange", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).EXCHCODE;
                            IdbCmd.Parameters.Add(new OracleParameter("in_group_name", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).GROUPNAME;
                            IdbCmd.Parameters.Add(new OracleParameter("in_group_code", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).GROUPCODE;
                            IdbCmd.Parameters.Add(new OracleParameter("in_nNse_Val", OracleDbType.Int32)).Value = _objSelectionDetail.ElementAt(recFetch).VALLAN;
                            IdbCmd.Parameters.Add(new OracleParameter("in_Tradedate", OracleDbType.Date)).Value = ldTransactiondate;                                                    
                            IdbCmd.Parameters.Add(new OracleParameter("in_mutfile", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).MUTFILE;
                            IdbCmd.Parameters.Add(new OracleParameter("in_redmfile", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).REDMFILE;
                            IdbCmd.Parameters.Add(new OracleParameter("in_Filepath", OracleDbType.Char)).Value = tcFileDirectory.DirPath;
                            IdbCmd.Parameters.Add(new OracleParameter("inn_pro_trade_flag", OracleDbType.Char)).Value = lnProvisiontrade;
                            IdbCmd.Parameters.Add(new OracleParameter("ou_mutualtrade", OracleDbType.Char)).Value = lnallotmenttrade;


                            int n = IdbCmd.ExecuteNonQuery();

                            string selcmd = string.Empty;
                            selcmd = "SELECT MUTTRADEREF,TRANSACTIONDATE,TRANSACTIONTYPE,INVNAME,UNITS,NAV,TRANAMOUNT ";
                            selcmd += " FROM MUTUAL_TRADES_UPLOAD ";
                            // Same query without the PRO_TRADE_FLAG condition, so rows for this
                            // firm, year, exchange, group and date come back whatever their flag
                            // value.
                            selcmd += " WHERE FIRMNUMBER = :in_firmnumber AND FINYEAR = :in_finyear AND EXCHCODE = :in_exchange  AND GROUPNAME = :in_group_name AND GROUPCODE = :in_group_code AND SETTDATE = :in_Tradedate ";

                            OracleDataAdapter daa = new OracleDataAdapter(selcmd, myCon);
                            daa.SelectCommand.BindByName = true;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_firmnumber", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_finyear", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_exchange", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).EXCHCODE;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_group_name", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).GROUPNAME;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_group_code", OracleDbType.Char)).Value = _objSelectionDetail.ElementAt(recFetch).GROUPCODE;
                            daa.SelectCommand.Parameters.Add(new OracleParameter("in_Tradedate", OracleDbType.Date)).Value = ldTransactiondate;
                            daa.Fill(ldt);
                        }

                        // Added even when it has no rows, so table positions stay aligned with
                        // item positions.
                        lDs.Tables.Add(ldt);
                        var t = ldt.Rows.Count;
                    }
                }

                // A single commit after every item has succeeded; a throw anywhere earlier leaves
                // the transaction uncommitted for the finally block.
                myTran.Commit();
                lcResult = "TradeTrace";
                // The audit entry is written after Commit, so an exception here reaches the caller
                // even though the trades are already committed.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("usp_updshowposition", "Mutual Trade Upload Date. Transdate = " + ldTransactiondate.ToString("dd-MMM-yyyy"), 2336, "P", "", "", 0, true, 1);                
            }
            catch (Exception ex)
            {
                // The exception is rewrapped as a plain Exception that keeps only the original
                // message.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (lDbc != null)
                    lDbc.Dispose();
                // Disposing an uncommitted transaction rolls it back.
                if (myTran != null)
                    myTran.Dispose();
                // Disposed without a null check because the connection was created and opened
                // before the try began.
                myCon.Dispose();
            }
            return lDs;
        }



    }
}
