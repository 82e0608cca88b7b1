/*
 * Reads and writes cheque-book records for the current user's firm. The constructor stores the
 * user, gets that user's database through DBHelper and initialises the connection, and every later
 * method reads the firm number from that user to filter its query. The read methods build SQL text
 * from tlhelp constants, register cursors on the command with DBHelper.AddCursor and return the
 * whole result as a DataSet. The one write method logs an option-history entry, then runs the
 * cheque-book stored procedure and returns an error message instead of throwing. Each method
 * creates and disposes its own command, so no command is shared between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;


namespace DAL
{
    public partial class dalChequeBookMaster
    {
        /// <summary>
        /// Database for the current user, set once in the constructor and used by every query
        /// method.
        /// </summary>
        private Database objDatabase;
        private modUser mvarCurrUserObj;
        /// <summary>
        /// Helper object created in the constructor and handed to DBConnection.Initconnection.
        /// </summary>
        private ldclasslibrary objLdcommon = null;

        public dalChequeBookMaster(modUser vCurrUserObj)
        {
            // The user must be stored first, because GetDatabase and Initconnection both read
            // CurrUserObj.
            CurrUserObj = vCurrUserObj;
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            objLdcommon = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, objLdcommon, "");
        }

        public modUser CurrUserObj
        {
            get { return mvarCurrUserObj; }
            set { mvarCurrUserObj = value; }
        }

        /// <summary>
        /// Returns cheque-book rows with their bank name and a per-cheque Doscount. AllRecords true
        /// filters only by firm; AllRecords false with no RecordNum adds an always-true term;
        /// AllRecords false with a RecordNum limits rows by srownum. Count is only ever set to zero
        /// here.
        /// </summary>
        public DataSet GetdalCHQBookLoad(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand objDbCommand = null;
            Count = 0;
            string sSql = string.Empty;
            try
            {
                sSql = tlhelp.tlhelp.sall + " ";
                sSql += tlhelp.tlhelp.sbankchqmaster + ".*, " + tlhelp.tlhelp.sBankCode + "," + tlhelp.tlhelp.sbank +
                        ".Bankname,Doscount";
                // HistStatus and HistIntroOn are returned under the aliases DOBankAccNum and
                // DOIFSCCode, so callers read them by those names.
                sSql += " ,HistStatus 'DOBankAccNum',HistIntroOn 'DOIFSCCode' ";
                sSql += " FROM " + tlhelp.tlhelp.sbankchqmaster + tlhelp.tlhelp.sleftouterjoin + tlhelp.tlhelp.sbank +
                        " ON " + tlhelp.tlhelp.sbank + "." + tlhelp.tlhelp.sBankCode + " = " +
                        tlhelp.tlhelp.sbankchqmaster + "." + tlhelp.tlhelp.sBankCode;
                // The subquery counts history rows whose CHQ_NUMBER is 'DOS' and HIST_STATUS is
                // below 100, one count per CHQ_NUMBER. Because the join is a left outer join,
                // cheque rows with no such history still appear, with a null Doscount.
                sSql += " LEFT OUTER JOIN (SELECT CHQ_NUMBER,Count(*) 'Doscount' FROM " + tlhelp.tlhelp.shistoption +
                        " WHERE CHQ_NUMBER = " + tlhelp.tlhelp.squote + "DOS" +
                        tlhelp.tlhelp.squote + " AND HIST_STATUS < 100 GROUP BY CHQ_NUMBER) " + tlhelp.tlhelp.shistoption
                        +
                        " ON " + tlhelp.tlhelp.shistoption + ".CHQ_NUMBER = " + tlhelp.tlhelp.sbankchqmaster +
                        ".CHQ_NUMBER";
                if (AllRecords == false)
                {
                    if (RecordNum == null)
                    {
                        sSql += tlhelp.tlhelp.swhere + tlhelp.tlhelp.ssysbankmaster + tlhelp.tlhelp.dot +
                                tlhelp.tlhelp.sfirmnumber + tlhelp.tlhelp.Equals + CurrUserObj.FirmNumber;
                        // Always true inside this branch, so the extra 1-equals-1 term is always
                        // added before QueryCreator sees the text.
                        if (AllRecords == false)
                        {
                            sSql += " " + tlhelp.tlhelp.sAnd + 1 + tlhelp.tlhelp.Equals + 1;
                        }
                        // QueryCreator receives the built text together with the firm condition,
                        // written this time with the firm number in quotes.
                        sSql = DBHelper.QueryCreator(sSql, tlhelp.tlhelp.ssysbankmaster + tlhelp.tlhelp.dot + tlhelp.tlhelp.sfirmnumber + tlhelp.tlhelp.Equals + "'" + CurrUserObj.FirmNumber + "'");
                    }
                    else
                    {
                        // When a record number is given, the text goes straight to the command
                        // without passing through QueryCreator.
                        sSql += tlhelp.tlhelp.swhere + tlhelp.tlhelp.ssysbankmaster + tlhelp.tlhelp.dot +
                                tlhelp.tlhelp.sfirmnumber + tlhelp.tlhelp.Equals + CurrUserObj.FirmNumber +
                                tlhelp.tlhelp.sAnd + tlhelp.tlhelp.srownum + tlhelp.tlhelp.Equals + RecordNum;
                    }
                }
                else
                {
                    // The all-records path uses the firm filter without the always-true term, then
                    // passes through QueryCreator like the null-RecordNum path.
                    sSql += tlhelp.tlhelp.swhere + tlhelp.tlhelp.ssysbankmaster + tlhelp.tlhelp.dot +
                            tlhelp.tlhelp.sfirmnumber + tlhelp.tlhelp.Equals + CurrUserObj.FirmNumber;
                    sSql = DBHelper.QueryCreator(sSql, tlhelp.tlhelp.ssysbankmaster + tlhelp.tlhelp.dot + tlhelp.tlhelp.sfirmnumber + tlhelp.tlhelp.Equals + "'" + CurrUserObj.FirmNumber + "'");
                }
                objDbCommand = objDatabase.GetSqlStringCommand(sSql);


                // Both cursors are added to the command before it runs, one unnamed and one named
                // Doscount, so they must stay ahead of ExecuteDataSet.
                DBHelper.AddCursor(ref objDbCommand);
                DBHelper.AddCursor(ref objDbCommand, "Doscount");

                ds = objDatabase.ExecuteDataSet(objDbCommand);
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Returns null on success and the exception message on any failure, so callers test the
        /// string instead of catching. Only the actions sA, sE and sD set up the command.
        /// </summary>
        public string GetdalChqBookDetails(GetChequeBookMaster param, string UserAction)
        {
            string FunctionReturnValue = null;
            string sSql = string.Empty;
            DbCommand objDbCommand = null;
            DataSet ds = new DataSet();
            try
            {
                if (UserAction == tlhelp.tlhelp.sA || UserAction == tlhelp.tlhelp.sE || UserAction == tlhelp.tlhelp.sD)
                {
                    // Builds a condition text from the bank code, the book number and the action.
                    // It is used only as the history entry passed to OptionHistory, not as a
                    // query.
                    sSql = tlhelp.tlhelp.sBankIFS + " " + tlhelp.tlhelp.Equals + " '" + param.BankCode + "' " + tlhelp.tlhelp.sAnd +
                            " " + tlhelp.tlhelp.sBankAccNum + " " +
                           tlhelp.tlhelp.Equals + " '" + param.BookNumber + "' " + tlhelp.tlhelp.sAnd + " " + tlhelp.tlhelp.socFcon + " " + tlhelp.tlhelp.Equals + " '" +
                            UserAction;
                    string sRCCR = "BANKCHQSUCCESS";
                    int iCustomerType = 1347;
                    dalLDClassLibrary objDalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                    // The history entry is written before the stored procedure runs, so it is
                    // recorded even if the procedure then fails.
                    objDalLDClassLibrary.OptionHistory(sRCCR, sSql, iCustomerType, "", "", "", 0, true);

                    objDbCommand = objDatabase.GetStoredProcCommand(tlhelp.tlhelp.SPGETCHEQUEBOOKMASTERINSERT);
                    // 1. Current Firm Number
                    objDatabase.AddInParameter(objDbCommand, tlhelp.tlhelp.sqpFirmNum, System.Data.DbType.String, CurrUserObj.FirmNumber);
                    // 3. Current Fin yr
                    objDatabase.AddInParameter(objDbCommand, tlhelp.tlhelp.sqpFinYear, System.Data.DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    // 4. BankCode
                    objDatabase.AddInParameter(objDbCommand, tlhelp.tlhelp.sqpBankIFSCode, System.Data.DbType.String, param.BankCode);
                    // 5.BookNumber
                    objDatabase.AddInParameter(objDbCommand, tlhelp.tlhelp.sqpBankAccNum, System.Data.DbType.Double, param.BookNumber);
                    // 6.StartNum
                    objDatabase.AddInParameter(objDbCommand, tlhelp.tlhelp.sqpChqStartNum, System.Data.DbType.Double, param.StartNum);
                    // 7.EndNum
                    objDatabase.AddInParameter(objDbCommand, tlhelp.tlhelp.sqpChqEndNum, System.Data.DbType.Double, param.EndNum);

                    // 11.Action Code
                    objDatabase.AddInParameter(objDbCommand, tlhelp.tlhelp.sqpActionCode, DbType.String, param.icuact);

                }
                // The affected-row count is discarded. Success is shown only by the absence of an
                // exception.
                int i = objDatabase.ExecuteNonQuery(objDbCommand);

            }
            catch (Exception ex)
            {
                FunctionReturnValue = ex.Message;
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
            return FunctionReturnValue;
        }

        /// <summary>
        /// Same bank-joined cheque-book listing for the firm as GetdalCHQBookLoad, but without the
        /// Doscount join or QueryCreator, and with a single cursor.
        /// </summary>
        public DataSet getWholeChequeBookdal()
        {
            DataSet ds = new DataSet();
            DbCommand objDbCommand = null;
            StringBuilder sSql = new StringBuilder();
            try
            {
                // Append returns the same builder, so every vstr variable refers to sSql and the
                // query is built in call order.
                StringBuilder vstr1 = sSql.Append(tlhelp.tlhelp.sall + " ");
                StringBuilder vstr = sSql.Append(tlhelp.tlhelp.sbankchqmaster + ".*, " + tlhelp.tlhelp.sBankCode + "," +
                                                 tlhelp.tlhelp.sbank + ".Bankname ");
                StringBuilder vstr31 = sSql.Append(" FROM " + tlhelp.tlhelp.sbankchqmaster + tlhelp.tlhelp.sleftouterjoin +
                                                   tlhelp.tlhelp.sbank + " ON " + tlhelp.tlhelp.sbank + "." +
                                                   tlhelp.tlhelp.sBankCode + " = " + tlhelp.tlhelp.sbankchqmaster + "." +
                                                   tlhelp.tlhelp.sBankCode);
                StringBuilder vstr2 = sSql.Append(tlhelp.tlhelp.swhere + tlhelp.tlhelp.ssysbankmaster + tlhelp.tlhelp.dot +
                                                  tlhelp.tlhelp.sfirmnumber + tlhelp.tlhelp.Equals +
                                                  CurrUserObj.FirmNumber);
                StringBuilder vstr3 = sSql.Append(" " + tlhelp.tlhelp.sAnd + 1 + tlhelp.tlhelp.Equals + 1);
                objDbCommand = objDatabase.GetSqlStringCommand(sSql.ToString());
                DBHelper.AddCursor(ref objDbCommand);
                ds = objDatabase.ExecuteDataSet(objDbCommand);
            }

            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Lists bank code and name for the current firm, sorted by bank name. There is no try
        /// block, so an exception from ExecuteDataSet reaches the caller.
        /// </summary>
        public DataSet getBankMaster(string lcFilter)
        {
            DataSet ds = new DataSet();
            DbCommand objDbCommand = null;
            StringBuilder sSql = new StringBuilder();
            StringBuilder str0 = sSql.Append(tlhelp.tlhelp.sall + " " + tlhelp.tlhelp.sBankCode + "," +
                                             tlhelp.tlhelp.sBankName + " ");
            StringBuilder sql1 = sSql.Append(" FROM " + tlhelp.tlhelp.sbank + " ");
            StringBuilder str1 = sSql.Append(tlhelp.tlhelp.swhere + tlhelp.tlhelp.sfirmnumber + tlhelp.tlhelp.Equals +
                                             CurrUserObj.FirmNumber + " ");
            StringBuilder sql2 = sSql.Append(" " + tlhelp.tlhelp.sorderby + tlhelp.tlhelp.sBankName);

            objDbCommand = objDatabase.GetSqlStringCommand(sSql.ToString());
            DBHelper.AddCursor(ref objDbCommand);
            ds = objDatabase.ExecuteDataSet(objDbCommand);
            if (objDbCommand != null)
                objDbCommand.Dispose();
            return ds;
        }

        /// <summary>
        /// Returns the socRecId of every history row whose CHQ_NUMBER is 'DOS' and whose
        /// HIST_STATUS is below 100. This is the same filter as the Doscount subquery, except that
        /// 100 is written here as a quoted literal.
        /// </summary>
        public DataSet getChequeDOSDetails()
        {
            DataSet ds = new DataSet();
            DbCommand objDbCommand = null;
            string sSql = string.Empty;
            try
            {
                sSql = tlhelp.tlhelp.sall + tlhelp.tlhelp.socRecId;
                sSql += " FROM " + tlhelp.tlhelp.shistoption + " Histoption1 " + tlhelp.tlhelp.swhere;
                sSql += " Histoption1.CHQ_NUMBER = 'DOS' ";
                sSql += tlhelp.tlhelp.sAnd + " Histoption1.HIST_STATUS < '100'";

                objDbCommand = objDatabase.GetSqlStringCommand(sSql);
                DBHelper.AddCursor(ref objDbCommand);

                ds = objDatabase.ExecuteDataSet(objDbCommand);
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
            return ds;
        }
    }
}
