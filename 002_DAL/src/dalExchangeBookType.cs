/*
 * Reads and writes exchange book type rows for the current user's firm, through an Enterprise
 * Library Database chosen once in the constructor from that user. Reads build an anonymous PL/SQL
 * block that opens a cursor over T_EXCH_BOOKTYPE. The cursor covers rows with ISDELETED 'N' and
 * CLIENTIP either 'ALL' or the firm number. The block and a companion query go to
 * DBHelper.QueryCreator, and cursor parameters are bound before a DataSet is filled. Both the
 * paged read and the add/modify method write an option-history entry through dalLDClassLibrary
 * before the main statement runs.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalExchangeBookType
    {
        /// <summary>
        /// Connection for the user's database; every method builds its commands on it.
        /// </summary>
        private Database objDatabase;
        private modUser _CurrUserObj = null;

        /// <summary>
        /// The user must be stored before GetDatabase is called, because that call reads the
        /// CurrUserObj property.
        /// </summary>
        public dalExchangeBookType(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.objDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil; null comes back as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// With AllRecords true, returns every visible row ordered by CODE. Otherwise it returns
        /// one row chosen by position: RecordNum, or row 1 when RecordNum is null. Count is set to
        /// zero first so the out parameter is assigned on every path.
        /// </summary>
        public DataSet GetExchangeBookType(int? RecordNum, Boolean AllRecords,out int Count)
        {
            string strSql = string.Empty;
            DataSet dsResult = new DataSet();
            DbCommand cmd = null;
            Count = 0;
            try
            {
                if (AllRecords == true)
                {
                    // The block opens cursor cur and hands it back through the positional "? :=
                    // cur" output, which the cursor parameters added below receive.
                    strSql = "declare ";
                    strSql = strSql + "  cur RC9_RecordSet; ";
                    strSql = strSql + "begin ";
                    strSql = strSql + "  open cur for select EBOOKTYPEID, CODE,BOOKTYPE,GROUPCODE, GROUPBOOKTYPE,DOWNCODE,DOWNLOAD_CODE, BINARYDOWNCODE,  ";
                    strSql = strSql + "ENTRYAT,ENTRYBY,CLIENTIP,ISDELETED  from T_EXCH_BOOKTYPE WHERE   ISDELETED = 'N'  AND  CLIENTIP IN ('ALL','" + CurrUserObj.FirmNumber + "') ORDER BY CODE;";          
                    strSql = strSql + "  ? := cur; ";
                    strSql = strSql + "end;";
                    // QueryCreator gets the cursor block together with a query returning one row
                    // per visible record, filtered the same way.
                    strSql = DBHelper.QueryCreator(new string[] { strSql, "SELECT 1 Count  from T_EXCH_BOOKTYPE WHERE   ISDELETED = 'N'  AND  CLIENTIP IN ('ALL','" + CurrUserObj.FirmNumber + "')" });
                }
                else
                {

                    strSql = "declare ";
                    strSql = strSql + "  cur RC9_RecordSet; ";
                    strSql = strSql + "begin ";
                    strSql = strSql + "  open cur for select * from ( ";
                    // row_number numbers the visible rows from 1 in EBOOKTYPEID order. So
                    // RecordNum 3 selects the row with the third-lowest id, not id 3.
                    strSql = strSql + "SELECT  row_number() over (order by EBOOKTYPEID) RowNumber, EBOOKTYPEID, CODE,BOOKTYPE,GROUPCODE, GROUPBOOKTYPE,DOWNCODE,DOWNLOAD_CODE, BINARYDOWNCODE, ";
                    if (RecordNum == null)
                    {
                        // With no RecordNum, the always-true "1 = 1" lets the RowNumber=1
                        // condition be appended with "and", giving the first row.
                        strSql = strSql + "ENTRYAT,ENTRYBY,CLIENTIP,ISDELETED  from T_EXCH_BOOKTYPE WHERE   ISDELETED = 'N'  AND  CLIENTIP IN ('ALL','" + CurrUserObj.FirmNumber + "')) where 1 = 1";
                        if (AllRecords == false)
                        {
                            strSql = strSql + " and RowNumber=" + 1;
                        }
                        strSql = strSql + ";  ? := cur; ";
                        strSql = strSql + "end;";
                        strSql = DBHelper.QueryCreator(new string[] { strSql, "SELECT 1 Count  from T_EXCH_BOOKTYPE WHERE   ISDELETED = 'N'  AND  CLIENTIP IN ('ALL','" + CurrUserObj.FirmNumber + "')" });
                    }
                    else
                    {
                        // A RecordNum below 1 or beyond the visible row count matches nothing, so
                        // the cursor comes back empty.
                        strSql = strSql + "ENTRYAT,ENTRYBY,CLIENTIP,ISDELETED  from T_EXCH_BOOKTYPE WHERE   ISDELETED = 'N'  AND  CLIENTIP IN ('ALL','" + CurrUserObj.FirmNumber + "')) where RowNumber=" + RecordNum + ";";
                        strSql = strSql + "  ? := cur; ";
                        strSql = strSql + "end;";
                        strSql = DBHelper.QueryCreator(new string[] { strSql, "SELECT 1 Count  from T_EXCH_BOOKTYPE WHERE   ISDELETED = 'N'  AND  CLIENTIP IN ('ALL','" + CurrUserObj.FirmNumber + "')" });
                    }
                }
                // The full SQL text is written out under this label before it is executed.
                XmlFileWriter.FileWrite("GetExchBookTypeDet :", strSql);

                cmd = objDatabase.GetSqlStringCommand(strSql);

                // Two cursor parameters are bound in this order: RC9_RECORDSET, then
                // RC9_RECORDSET0.
                DBHelper.AddCursor(ref cmd, "RC9_RECORDSET");
                DBHelper.AddCursor(ref cmd, "RC9_RECORDSET0");
                string UserAction = "VIEW OPTION";
                Int16 SqlColumnIndex = 12;

                //LD Class DAL call
                DAL.dalLDClassLibrary DalObj = new dalLDClassLibrary(CurrUserObj);
                // The history entry, "VIEW OPTION" with column index 12, is written before the
                // query runs.
                DalObj.OptionHistory("", UserAction, SqlColumnIndex, "L", "", "", 0, true);

                dsResult = objDatabase.ExecuteDataSet(cmd);
            }
            finally
            {
                // There is no catch here, so query errors reach the caller; the command is still
                // disposed.
                if (cmd != null)
                    cmd.Dispose();
            }
            return dsResult;
        }

        /// <summary>
        /// Fetches CODE, audit columns and CLIENTIP from T_EXCH_MASTER through a single cursor,
        /// with no firm or deletion filter.
        /// </summary>
        public DataSet GetExchBookTypeLookup()
        {
            string strSql = string.Empty;
            DataSet dsResult = new DataSet();
            DbCommand cmd = null;
            try
            {
                strSql = "select CODE, ENTRYAT,ENTRYBY,ISDELETED ,UPDATEDAT,UPDATEDBY,CLIENTIP FROM T_EXCH_MASTER ";
                strSql = DBHelper.QueryCreator(new string[] { strSql });
                cmd = objDatabase.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref cmd, "RC9_RECORDSET");
                dsResult = objDatabase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dsResult;
        }

        /// <summary>
        /// Returns null when no exception occurs, otherwise an error text. "ADD" inserts through a
        /// stored procedure and "MODIFY" runs an UPDATE. Any other UserAction is labelled DELETE in
        /// the history text.
        /// </summary>
        public string GetExchangeBooktypeDetails(Model.getExchangeBooktype vExchParam,string UserAction)
        {

            string rscode = null;
            string strSql = string.Empty;
            DbCommand cmd = null;
            DataSet dsResult = new DataSet();
            try
            {
                // For CODE "X1", BOOKTYPE "B" and "ADD", the text becomes "CODE:X1, BOOKTYPE:B,
                // ACTION= INSERT".
                string userActHst = "CODE:" + vExchParam.CODE + ", ";
                userActHst = userActHst + "BOOKTYPE:" + vExchParam.BOOKTYPE + ", ";
                string TypeAction = UserAction == "ADD" ? "INSERT" : UserAction == "MODIFY" ? "UPDATE" : "DELETE";
                userActHst = userActHst + "ACTION= " + TypeAction + "";

                string Action = "FTW_CLS->dalClientLibrary";
                Int16 SqlColumnIndex = 12;
                //LD Class DAL call
                DAL.dalLDClassLibrary DalObj = new dalLDClassLibrary(CurrUserObj);
                // History is written before the data change, so the entry exists even if the
                // change then fails.
                DalObj.OptionHistory(Action, userActHst, SqlColumnIndex, "L", "", "", 0, true);
                if (UserAction == "ADD")
                {
                    // The firm number and financial year come from the user, and the rest from
                    // vExchParam. Note the mapping: DOWNCODE goes to P_DOWNLOAD_CODE,
                    // DEMATBOOKTYPE to P_BINARYDOWNCODE, and EXCHBROK to P_EXCHGSEGEMENT.
                    cmd = objDatabase.GetStoredProcCommand("LD_EXCHANGE_BOOKTYPE_GEN_INST");
                    objDatabase.AddInParameter(cmd, "P_CLIENTIP", DbType.String, CurrUserObj.FirmNumber);
                    objDatabase.AddInParameter(cmd, "P_FINYEAR", DbType.String, CurrUserObj.FinancialYear);
                    objDatabase.AddInParameter(cmd, "P_CODE", DbType.String, vExchParam.CODE);
                    objDatabase.AddInParameter(cmd, "P_BOOKTYPE", DbType.String, vExchParam.BOOKTYPE);
                    objDatabase.AddInParameter(cmd, "P_GROUPCODE", DbType.String, vExchParam.GROUPCODE);
                    objDatabase.AddInParameter(cmd, "P_DOWNLOAD_CODE", DbType.String, vExchParam.DOWNCODE);
                    objDatabase.AddInParameter(cmd, "P_BINARYDOWNCODE", DbType.String, vExchParam.DEMATBOOKTYPE);
                    objDatabase.AddInParameter(cmd, "P_CDSL_BOOKTYPE_CODE", DbType.String, vExchParam.CDSLBOOKTYP);
                    objDatabase.AddInParameter(cmd, "P_EQUIDERIVATIVE", DbType.String, vExchParam.EQUIDER);
                    objDatabase.AddInParameter(cmd, "P_EXCHGSEGEMENT", DbType.String, vExchParam.EXCHBROK);
                    objDatabase.AddInParameter(cmd, "P_BOOKTYPEBROK", DbType.String, vExchParam.BOOKTYPEBROK);
                    objDatabase.AddInParameter(cmd, "P_CLEARING_EXCHANGE", DbType.String, vExchParam.ClearingExchange);
                    objDatabase.AddInParameter(cmd, "P_CLEARING_BOOKTYPE", DbType.String, vExchParam.ClearingBooktype);
                    objDatabase.AddInParameter(cmd, "P_CLEARING_BOOKTYPECODE", DbType.String, vExchParam.ClearingBooktypecode);
                    int iResult = objDatabase.ExecuteNonQuery(cmd);
                }
                else if (UserAction == "MODIFY")
                {
                    // Only the download, CDSL, derivative and parent columns and UPDATEDAT change.
                    // CODE, BOOKTYPE and GROUPCODE together with the firm identify the rows, so
                    // MODIFY cannot alter those key values.
                    strSql = " UPDATE ONLINE.T_EXCH_BOOKTYPE SET BINARYDOWNCODE=:P_BINARYDOWNCODE,";
                    strSql = strSql + "CDSL_BOOKTYPE_CODE=:P_CDSL_BOOKTYPE_CODE,";
                    strSql = strSql + "EQUIDERIVATIVE=:P_EQUIDERIVATIVE,";
                    strSql = strSql + "PARENT_EXCHANGE=:P_PARENT_EXCHANGE,";
                    strSql = strSql + "PARENT_BOOKTYPE=:P_PARENT_BOOKTYPE,";
                    strSql = strSql + "PARENT_BOOKTYPECODE=:P_PARENT_BOOKTYPECODE";
                    strSql = strSql + ",UPDATEDAT=sysdate WHERE CLIENTIP=:P_CLIENTIP";
                    strSql = strSql + " AND CODE=:P_CODE";
                    strSql = strSql + " AND (BOOKTYPE =:P_BOOKTYPE)";
                    strSql = strSql + " AND GROUPCODE =:P_GROUPCODE";
                    cmd = objDatabase.GetSqlStringCommand(System.Convert.ToString(strSql));
                    objDatabase.AddInParameter(cmd, "P_BINARYDOWNCODE", DbType.String, vExchParam.DEMATBOOKTYPE);
                    objDatabase.AddInParameter(cmd, "P_CDSL_BOOKTYPE_CODE", DbType.String, vExchParam.CDSLBOOKTYP);
                    objDatabase.AddInParameter(cmd, "P_EQUIDERIVATIVE", DbType.String, vExchParam.EQUIDER);
                    // The clearing exchange, book type and code values fill the PARENT_* columns.
                    objDatabase.AddInParameter(cmd, "P_PARENT_EXCHANGE", DbType.String, vExchParam.ClearingExchange);
                    objDatabase.AddInParameter(cmd, "P_PARENT_BOOKTYPE", DbType.String, vExchParam.ClearingBooktype);
                    objDatabase.AddInParameter(cmd, "P_PARENT_BOOKTYPECODE", DbType.String, vExchParam.ClearingBooktypecode);
                    // CLIENTIP must equal the firm number exactly, so rows shared as 'ALL' are not
                    // touched by this update.
                    objDatabase.AddInParameter(cmd, "P_CLIENTIP", DbType.String, CurrUserObj.FirmNumber);
                    objDatabase.AddInParameter(cmd, "P_CODE", DbType.String, vExchParam.CODE);
                    objDatabase.AddInParameter(cmd, "P_BOOKTYPE", DbType.String, vExchParam.BOOKTYPE);
                    objDatabase.AddInParameter(cmd, "P_GROUPCODE", DbType.String, vExchParam.GROUPCODE);
                    int iResult = objDatabase.ExecuteNonQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                // The message is joined to the suffix with no separator. A non-null return tells
                // the caller the operation failed.
                rscode = ex.Message + "Data Updation failed!";
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return rscode;
        }
    }
}
