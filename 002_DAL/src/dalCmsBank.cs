/*
 * Reads, inserts, updates and deletes CMS bank rows linked to the bank master, and saves or
 * deletes introducer master records through stored procedures. Every query is scoped by the firm
 * number and financial year of the user passed to the constructor. Two data paths are used: the
 * Enterprise Library Database in cmGLDatabase serves the paged read and the introducer procedures,
 * while CMS bank writes go through an Oracle transaction on _ldLib.gcConn. Each write first logs
 * its parameters with dalLDClassLibrary.OptionHistory and then returns either a fixed success text
 * or the caught exception message.
 */
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace DAL
{
    public partial class dalCmsBank
    {
        /// <summary>
        /// Database built from the current user in the constructor; GetCMSBankDetails and
        /// SetIntroducerMaster run their commands through it.
        /// </summary>
        private Database cmGLDatabase;
        private string strSql;
        private modUser _CurrUserObj;
        /// <summary>
        /// Library instance handed to DBConnection.Initconnection in the constructor;
        /// AddUpdateDelOperation opens its transaction on this same instance's gcConn.
        /// </summary>
        ldclasslibrary _ldLib = null;

        public dalCmsBank(modUser vCurrUserObj)
        {
            // The user must be set first, because the next steps read it back through CurrUserObj.
            this.CurrUserObj = vCurrUserObj;
            _ldLib = new ldclasslibrary();
            cmGLDatabase = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, _ldLib, "");
        }
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Returns the DataSet filled from one built SQL statement, with 100 rows per page;
        /// vRecordnumber is the row offset, and Count is set to zero here and not changed later.
        /// FinancialYear must be at least four characters, or Substring throws before any query
        /// runs.
        /// </summary>
        public DataSet GetCMSBankDetails(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet dsresult = new DataSet();
            DbCommand dbCommand = null;
            string strSql = string.Empty;
            StringBuilder stringBuilder = new StringBuilder();
            Count = 0;
            try
            {
                // This path always returns the first 100 matches, filtered by firm and bank type
                // and not by financial year, and ignores vRecordnumber.
                if (AllRecords)
                {
                    stringBuilder.Append("SELECT /*+INDEX(CMSBANK) USE_HASH(CMSBANK BANKMASTER)*/ Count(*) OVER() AS TOTROWCOUNT,CMSBANK.CFIRMNUMBER,CMSBANK.CFINANCIALYEAR,CMSBANK.OOWNCODE,CMSBANK.CBANKTYPE,CMSBANK.CCMSBANKCODE,CMSBANK.NCMSTYPE,");
                    stringBuilder.Append(" BANKMASTER.CBANKNAME FROM CMSBANK INNER JOIN BANKMASTER ON ");
                    // Bank type is compared with the first four characters of the user's financial
                    // year, so a value "ABCD1234" gives CBANKTYPE='ABCD'.
                    stringBuilder.Append("CMSBANK.OOWNCODE=BANKMASTER.CBANKCODE  AND CMSBANK.CFIRMNUMBER=BANKMASTER.CFIRMNUMBER WHERE  CMSBANK.CBANKTYPE='" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ");
                    stringBuilder.Append(" AND CMSBANK.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'");
                    stringBuilder.Append("  OFFSET 0 ROWS FETCH NEXT 100 ROWS ONLY");
                    strSql = stringBuilder.ToString();
                    // The SQL and the firm filter clause go to DBHelper.QueryCreator, and its
                    // result is the text that runs.
                    strSql = DBHelper.QueryCreator(new string[] { strSql, "AND CMSBANK.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'" });
                }
                else
                {
                    // The outer Count(*) OVER() counts only the rows the outer query returns, so
                    // on this path TOTROWCOUNT is at most 100.
                    stringBuilder.Append("SELECT /*+ FIRST_ROWS(100) */  Count(*) OVER() AS TOTROWCOUNT,CFIRMNUMBER,CFINANCIALYEAR,OOWNCODE,CBANKTYPE,CCMSBANKCODE,NCMSTYPE,CBANKNAME FROM (");
                    stringBuilder.Append("SELECT /*+INDEX(CMSBANK) USE_HASH(CMSBANK BANKMASTER)*/ Count(*) OVER() AS TOTROWCOUNT,CMSBANK.CFIRMNUMBER,CMSBANK.CFINANCIALYEAR,CMSBANK.OOWNCODE,CMSBANK.CBANKTYPE,CMSBANK.CCMSBANKCODE,CMSBANK.NCMSTYPE,");
                    stringBuilder.Append(" BANKMASTER.CBANKNAME FROM CMSBANK INNER JOIN BANKMASTER ON ");
                    stringBuilder.Append("CMSBANK.OOWNCODE=BANKMASTER.CBANKCODE  AND CMSBANK.CFIRMNUMBER=BANKMASTER.CFIRMNUMBER WHERE  CMSBANK.CBANKTYPE='" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ");
                    stringBuilder.Append(string.Format(" AND CMSBANK.CFIRMNUMBER='{0}' AND CMSBANK.CFINANCIALYEAR='{1}' AND BANKMASTER.CFIRMNUMBER='{0}'", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4)));
                    // With no record number, the outer ROWNUM limit keeps the first 100 rows. With
                    // one, the inner query skips that many rows, so 200 returns matches 201 to
                    // 300, and the paren that closes the subquery comes after FETCH.
                    if (!vRecordnumber.HasValue)
                        stringBuilder.Append(" )  WHERE   ROWNUM <= 100 ");
                    else
                        stringBuilder.Append(string.Format(" OFFSET {0} ROWS FETCH NEXT 100 ROWS ONLY )", vRecordnumber));

                    strSql = stringBuilder.ToString();
                    strSql = DBHelper.QueryCreator(new string[] { strSql, "AND CMSBANK.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'" });
                }
                // Two cursor parameters named pout_cursor and pout_cursor_count are registered on
                // the command before it runs.
                dbCommand = cmGLDatabase.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbCommand, "pout_cursor");
                DBHelper.AddCursor(ref dbCommand, "pout_cursor_count");
                dsresult = cmGLDatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) { dbCommand.Dispose(); }
            }
            return dsresult;
        }

        /// <summary>
        /// UserAction chooses the statement: "S" inserts, "E" updates and "D" deletes. OOWNCODE and
        /// cbanktype must be non-null because Trim is called on them. The method returns
        /// "Introducer Data " plus the action plus " Successfully", for example "Introducer Data S
        /// Successfully", or the exception message after a rollback.
        /// </summary>
        public string AddUpdateDelOperation(modCMSBank mCMSData, string UserAction)
        {
            string strqry = null;
            string strCommandText = string.Empty;
            DataSet dsresult = new DataSet();
            DbCommand dbCommand = null;
            OracleTransaction _ObjTran = null;
            // The transaction starts before the try block, so a failure here reaches the caller
            // rather than the catch.
            _ObjTran = _ldLib.gcConn.BeginTransaction();
            OracleCommand _ObjCmd = _ldLib.gcConn.CreateCommand();
            _ObjCmd.CommandType = CommandType.Text;
            _ObjCmd.Transaction = _ObjTran;
            // Binding by name lets :pfirmnumber and :pcmsbankcode appear twice in one statement
            // while each is added only once.
            _ObjCmd.BindByName = true;
            string msglog = "CMSBankEntry parameters are:=BANKID" + mCMSData.OOWNCODE.Trim() + ",UserAction =" + UserAction;
            string uniqueid = "DAL_SETINTRODUCERMASTER";
            int progid = 2313;
            dalLDClassLibrary _dalLD = new dalLDClassLibrary(CurrUserObj);
            _dalLD.OptionHistory(uniqueid, msglog, progid, "LD", "", "", 0, true);
            // Only the string "1" maps to 1; null, "0" or any other text stores 0.
            int ncmstype = (mCMSData.ncmstype == "1") ? 1 : 0;
            try
            {
                if (UserAction == "S")
                {
                    strCommandText = "INSERT INTO CMSBANK";
                    strCommandText = strCommandText + " (CFIRMNUMBER, OOWNCODE, CBANKTYPE, NCMSTYPE, CCMSBANKCODE)";
                    strCommandText = strCommandText + " VALUES(:pfirmnumber, ";
                    strCommandText = strCommandText + " :powncode, ";
                    strCommandText = strCommandText + " :pbanktype, ";
                    strCommandText = strCommandText + " :pncmstype, :pcmsbankcode)";
                    _ObjCmd.Parameters.Add("pfirmnumber", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                    _ObjCmd.Parameters.Add("powncode", mCMSData.OOWNCODE.Trim());
                    _ObjCmd.Parameters.Add("pbanktype", mCMSData.cbanktype.Trim());
                    _ObjCmd.Parameters.Add("pncmstype", ncmstype);
                    _ObjCmd.Parameters.Add("pcmsbankcode", (object)mCMSData.ccmsbankcode ?? DBNull.Value);
                }
                else if (UserAction == "E")
                {
                    // The update keys on firm and the untrimmed OOWNCODE through :pwhereowncode,
                    // while the new values use trimmed codes.
                    strCommandText = "UPDATE CMSBANK";
                    strCommandText = strCommandText + " SET CFIRMNUMBER = :pfirmnumber";
                    strCommandText = strCommandText + " ,OOWNCODE = :powncode";
                    strCommandText = strCommandText + " ,CBANKTYPE = :pbanktype";
                    strCommandText = strCommandText + " ,NCMSTYPE = :pncmstype";
                    strCommandText = strCommandText + " ,CCMSBANKCODE = :pcmsbankcode";
                    strCommandText = strCommandText + " WHERE CFIRMNUMBER = :pfirmnumber";
                    strCommandText = strCommandText + " AND OOWNCODE = :pwhereowncode";
                    _ObjCmd.Parameters.Add("pfirmnumber", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                    _ObjCmd.Parameters.Add("powncode", mCMSData.OOWNCODE.Trim());
                    _ObjCmd.Parameters.Add("pbanktype", mCMSData.cbanktype.Trim());
                    _ObjCmd.Parameters.Add("pncmstype", ncmstype);
                    _ObjCmd.Parameters.Add("pcmsbankcode", (object)mCMSData.ccmsbankcode ?? DBNull.Value);
                    _ObjCmd.Parameters.Add("pwhereowncode", mCMSData.OOWNCODE);
                }
                else if (UserAction == "D")
                {
                    // The delete must match every stored column, and the last condition lets a
                    // null CCMSBANKCODE match a null parameter, since a plain equality never
                    // matches NULL.
                    strCommandText = "DELETE FROM CMSBANK";
                    strCommandText = strCommandText + " WHERE CFIRMNUMBER = :pfirmnumber";
                    strCommandText = strCommandText + " AND OOWNCODE = :powncode";
                    strCommandText = strCommandText + " AND CBANKTYPE = :pbanktype";
                    strCommandText = strCommandText + " AND NCMSTYPE = :pncmstype";
                    strCommandText = strCommandText + " AND (CCMSBANKCODE = :pcmsbankcode OR (CCMSBANKCODE IS NULL AND :pcmsbankcode IS NULL))";
                    _ObjCmd.Parameters.Add("pfirmnumber", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                    _ObjCmd.Parameters.Add("powncode", mCMSData.OOWNCODE.Trim());
                    _ObjCmd.Parameters.Add("pbanktype", mCMSData.cbanktype.Trim());
                    _ObjCmd.Parameters.Add("pncmstype", ncmstype);
                    _ObjCmd.Parameters.Add("pcmsbankcode", (object)mCMSData.ccmsbankcode ?? DBNull.Value);
                }
                // For an action other than S, E or D, no branch runs and the command text stays
                // empty.
                _ObjCmd.CommandText = strCommandText;
                int res = _ObjCmd.ExecuteNonQuery();
                // The commit follows one statement, so each call is its own transaction.
                _ObjTran.Commit();
                strqry = "Introducer Data " + UserAction + " Successfully";
                _ObjCmd.Dispose();
                _ObjCmd = null;
            }
            catch (Exception Ex)
            {
                // A failed statement is rolled back, and its message goes back to the caller in
                // place of the success text.
                strqry = Ex.Message;
                _ObjTran.Rollback();
            }
            finally
            {
                if (dbCommand != null) { dbCommand.Dispose(); }
            }
            return strqry;
        }

        /// <summary>
        /// "S" and "E" both call USP_SETINTRODUCERMASTER, which is told the action through paction;
        /// "D" calls USP_DELINTRODUCERMASTER with only the key fields. There is no explicit
        /// transaction. The firm and financial year come from the parameter object, not from the
        /// current user.
        /// </summary>
        public string SetIntroducerMaster(FullIntroducerMaster vIntroducerParam, string UserAction)
        {
            string datqry = null;
            DbCommand dbCommand = null;
            string msglog = "Introducer Master parameters are:=EDCODE" + vIntroducerParam.CCODE + ",UserAction =" + UserAction;
            short progid = 1539;
            dalLDClassLibrary _dalLD = new dalLDClassLibrary(CurrUserObj);
            _dalLD.OptionHistory("DAL_SETINTRODUCERMASTER", msglog, progid, "LD", "", "", 0, true);
            try
            {
                if (UserAction == "S" || UserAction == "E")
                {
                    dbCommand = cmGLDatabase.GetStoredProcCommand("USP_SETINTRODUCERMASTER");
                    cmGLDatabase.AddInParameter(dbCommand, "pfirmnumber", DbType.String, vIntroducerParam.CFIRMNUMBER);
                    cmGLDatabase.AddInParameter(dbCommand, "pfinancialyear", DbType.String, vIntroducerParam.CFINANCIALYEAR);
                    cmGLDatabase.AddInParameter(dbCommand, "pccode", DbType.String, vIntroducerParam.CCODE);
                    cmGLDatabase.AddInParameter(dbCommand, "pcname", DbType.String, vIntroducerParam.CNAME);
                    cmGLDatabase.AddInParameter(dbCommand, "pcaddress1", DbType.String, vIntroducerParam.CADDRESS1);
                    cmGLDatabase.AddInParameter(dbCommand, "pcaddress2", DbType.String, vIntroducerParam.CADDRESS2);
                    cmGLDatabase.AddInParameter(dbCommand, "pcaddress3", DbType.String, vIntroducerParam.CADDRESS3);
                    cmGLDatabase.AddInParameter(dbCommand, "pccity", DbType.String, vIntroducerParam.CCITY);
                    cmGLDatabase.AddInParameter(dbCommand, "pnpincode", DbType.String, vIntroducerParam.NPINCODE);
                    cmGLDatabase.AddInParameter(dbCommand, "pcstate", DbType.String, vIntroducerParam.CSTATE);
                    cmGLDatabase.AddInParameter(dbCommand, "pccountry", DbType.String, vIntroducerParam.CCOUNTRY);
                    // On this branch the action is "S" or "E", so its first character is the whole
                    // value.
                    cmGLDatabase.AddInParameter(dbCommand, "paction", DbType.String, UserAction.Substring(0, 1));
                }
                else if (UserAction == "D")
                {
                    // Delete needs only firm, financial year and code to find the introducer row.
                    dbCommand = cmGLDatabase.GetStoredProcCommand("USP_DELINTRODUCERMASTER");
                    cmGLDatabase.AddInParameter(dbCommand, "pfirmnumber", DbType.String, vIntroducerParam.CFIRMNUMBER);
                    cmGLDatabase.AddInParameter(dbCommand, "pfinancialyear", DbType.String, vIntroducerParam.CFINANCIALYEAR);
                    cmGLDatabase.AddInParameter(dbCommand, "pccode", DbType.String, vIntroducerParam.CCODE);
                }
                // For any other action dbCommand is still null here, and an exception raised by
                // this call is caught below.
                cmGLDatabase.ExecuteNonQuery(dbCommand);
                datqry = "Introducer Data " + UserAction + " Successfully";
            }
            catch (Exception Ex)
            {
                // Failures are not rethrown; the caller tells success from failure only by the
                // returned text.
                datqry = Ex.Message;

            }
            finally
            {
                if (dbCommand != null) { dbCommand.Dispose(); }
            }
            return datqry;
        }
    }
}
