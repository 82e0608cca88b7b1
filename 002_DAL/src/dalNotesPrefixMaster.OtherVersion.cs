/*
 * Reads and writes notes-prefix master rows (exchange, book type, group code, settlement number
 * and bill, contract and delivery prefixes) for the firm of the user given to the constructor. The
 * constructor stores that user, resolves its database and initialises the connection, and every
 * method reads the firm number and financial year from the stored user. GetNotesPrefix composes an
 * Oracle-style SELECT using ||, decode and ROWNUM whose filter depends on AllRecords and
 * RecordNum, passes it with a count query through DBHelper.QueryCreator in the paged cases, binds
 * two cursors and returns the DataSet. SetNotesPrefix may write an audit entry, then runs
 * notesprefixmaster_sp with the action reduced to its first letter and returns null or the error
 * text. getNotesDOSDetails returns the firm's book type 'R' rows through a single cursor.
 */
using System;
using System.Linq.Expressions;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public class dalNotesPrefixMaster
    {
        /// <summary>
        /// Resolved once in the constructor and used unchanged by all three methods.
        /// </summary>
        Database db;
        modUser _currUserObj;
        private ldclasslibrary ldclass = null;
        public dalNotesPrefixMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            ldclass = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldclass, "");
        }
        public modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        // Get NotesPrefix Details
        public DataSet GetNotesPrefix(Nullable<int> RecordNum, bool AllRecords, out int Count)
        {
            DataSet DS = new DataSet();
            DbCommand Command = null;
            Count = 0;//for total rows
            string selectQry = string.Empty;
            try
            {
                // CODE joins exchange, book type, settlement and group code, so NSE, R, 5 and A
                // give "NSER5A"; Exchname keeps NSE or BSE and maps any other exchange to 'a'.
                selectQry = "SELECT IC_Exchange||IC_BookType||IC_Settlement||IC_GroupCode CODE, IC_Exchange,decode(IC_Exchange,'NSE','NSE','BSE','BSE','a') Exchname,";
                // BookTypeName maps 'R' to Gross Settlement and 'T' to Net-Net Settlement; any
                // other book type gives NULL.
                selectQry += "IC_BookType,decode(IC_BookType,'R','Gross Settlement','T','Net-Net Settlement',NULL) as BookTypeName, ";
                selectQry += "IC_GroupCode,IC_Settlement,IC_BillPrefix, IC_ContPrefix, IC_DelivPrefix FROM NOTESPREFIXMASTER ";
                selectQry += "UNREADABLE_TEXT";
                // AllRecords takes every firm row ordered by CODE (column 1); otherwise a missing
                // RecordNum keeps only the first row, and a given RecordNum filters on ROWNUM
                // above that number.
                if (AllRecords)
                {
                    selectQry += "WHERE IC_FirmNumber = " + CurrUserObj.FirmNumber + " AND IC_FINYEAR= Order BY 1";
                    string[] input = new string[2] { selectQry, "SELECT COUNT(IC_Settlement) CNT FROM NOTESPREFIXMASTER WHERE IC_FirmNumber = " + CurrUserObj.FirmNumber + " AND IC_FINYEAR = " };
                    // The row query and a COUNT query are handed to DBHelper.QueryCreator as a
                    // two-element array, and its result becomes the command text.
                    selectQry = DBHelper.QueryCreator(input); //To get Row Count in Tip.

                }
                else
                {
                    if (!RecordNum.HasValue)
                    {
                        selectQry += "WHERE IC_FirmNumber = " + CurrUserObj.FirmNumber + " AND IC_FINYEAR = ";
                        // AllRecords is already false in this branch, so the condition always
                        // holds and "AND ROWNUM <= 1" is always appended.
                        if (AllRecords == false)
                            selectQry = selectQry + "AND ROWNUM <= " + 1;

                        string[] input = new string[2] { selectQry, "SELECT COUNT(IC_Settlement) CNT FROM NOTESPREFIXMASTER WHERE IC_FirmNumber = " + CurrUserObj.FirmNumber + " AND IC_FINYEAR = " };

                        selectQry = DBHelper.QueryCreator(input); //To get Row Count in Tip.
                    }
                    else
                    {
                        // This branch skips QueryCreator, so the command carries only the row
                        // query; RecordNum 10 ends the text with "ROWNUM > 10".
                        selectQry += "WHERE IC_FirmNumber = " + CurrUserObj.FirmNumber + " AND IC_FINYEAR =  AND ROWNUM > " + RecordNum;
                    }
                }

                Command = db.GetSqlStringCommand(selectQry);
                // Both cursors are registered through DBHelper.AddCursor before ExecuteDataSet
                // runs.
                DBHelper.AddCursor(ref Command, "UNREADABLE_CURSOR_1");
                DBHelper.AddCursor(ref Command, "UNREADABLE_CURSOR_2");
                DS = db.ExecuteDataSet(Command);
            }
            finally
            {
                // There is no catch here, so query failures reach the caller as exceptions, unlike
                // SetNotesPrefix.
                if (Command != null)
                    Command.Dispose();
            }
            return DS;
        }
        // Update NotesPrefix
        public string SetNotesPrefix(string exchange, string booktype, string groupcode, int settlement, string billprefix, string contprefix, string deliprefix, string UserAction)
        {
            string authorizeCBMsg = null;
            string clBankCode = string.Empty;
            string icput;
            DbCommand Command = null;
            DataSet DS = new DataSet();
            try
            {
                // The audit entry is written only for the actions AddNewRecord, CopyRecord
                // and Modify.
                if (UserAction == "AddNewRecord" || UserAction == "CopyRecord" || UserAction == "Modify")
                {
                    // The nested conditional picks " '':" for AddNewRecord, "''," for CopyRecord
                    // and "User" for Modify as the text after @icfirmnumber='.
                    icput = "exec notesprefixmaster_sp @icfirmnumber='" + ((UserAction == "AddNewRecord") ? " '':" : (UserAction == "CopyRecord") ? "''," : "User");
                    string stk1 = icput + "@icFinYear='',@icUact ='',@ICExchange ='',@ICBookType='',@ICGroupCode='',@ICSettlement=''";

                    dalLDClassLibrary ldclass = new dalLDClassLibrary(CurrUserObj);
                    // The audit entry uses form id "276" with the value 62.
                    ldclass.OptionHistory("276", stk1, 62, "UNREADABLE_TEXT", "", "", 0, true);
                }
                // Takes the first letter as the action code: AddNewRecord gives "A", CopyRecord
                // "C", Modify "M"; an empty or null UserAction makes Substring throw, and the
                // catch returns that message.
                string action = UserAction.Substring(0, 1);
                Command = db.GetStoredProcCommand("notesprefixmaster_sp");

                db.AddInParameter(Command, "ICFirmNumber", DbType.String, CurrUserObj.FirmNumber);
                db.AddInParameter(Command, "ICFinYear", DbType.String, CurrUserObj.FinancialYear);
                db.AddInParameter(Command, "ICUACT", DbType.String, action);
                db.AddInParameter(Command, "ICExchange", DbType.String, exchange);
                db.AddInParameter(Command, "ICBookType", DbType.String, booktype);
                db.AddInParameter(Command, "ICGroupCode", DbType.String, groupcode);
                // Settlement is the only value bound as Int32; all other values go in as strings.
                db.AddInParameter(Command, "ICSettlement", DbType.Int32, settlement);
                db.AddInParameter(Command, "ICBillPrefix", DbType.String, billprefix);
                db.AddInParameter(Command, "ICDelivPrefix", DbType.String, deliprefix);
                db.AddInParameter(Command, "ICContPrefix", DbType.String, contprefix);
                // The row count is not checked; success is the absence of an exception.
                int rowcount = db.ExecuteNonQuery(Command);
            }
            catch (Exception ex)
            {
                // authorizeCBMsg stays null on success, so a non-null result means failure.
                authorizeCBMsg = ex.Message;
            }
            finally
            {
                if (Command != null)
                    Command.Dispose();
            }
            return authorizeCBMsg;
        }

        // Get DOS Details
        public DataSet getNotesDOSDetails()
        {
            DataSet DS = new DataSet();
            DbCommand Command = null;
            string selectQry = string.Empty;
            try
            {
                selectQry = "SELECT IC_Exchange||IC_BookType||IC_Settlement||IC_GroupCode CODE, IC_Exchange,decode(IC_Exchange,'NSE','NSE','BSE','BSE','a') Exchname,";
                selectQry += "IC_BookType,decode(IC_BookType,'R','Gross Settlement','T','Net-Net Settlement',NULL) as BookTypeName, ";
                selectQry += "IC_GroupCode,IC_Settlement,IC_BillPrefix, IC_ContPrefix, IC_DelivPrefix FROM NOTESPREFIXMASTER ";
                selectQry += "UNREADABLE_TEXT";
                // Limits the rows to book type 'R' (Gross Settlement) for the firm, ordered by
                // CODE, without a financial-year filter.
                selectQry = selectQry + "WHERE IC_FirmNumber = " + CurrUserObj.FirmNumber + " AND IC_BookType='R' Order BY 1";
                Command = db.GetSqlStringCommand(selectQry);
                // Only one cursor is bound here, against two in GetNotesPrefix.
                DBHelper.AddCursor(ref Command, "UNREADABLE_CURSOR_1");
                DS = db.ExecuteDataSet(Command);
            }
            finally
            {
                if (Command != null)
                    Command.Dispose();
            }
            return DS;
        }
    }
}
