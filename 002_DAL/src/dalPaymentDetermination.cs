/*
 * Data access for bank-branch payment exceptions and exceptional dealer branch pairs, scoped to
 * the current user's firm. The constructor resolves a Database from the user object and
 * initialises the connection. The read methods build SQL text around the firm number and the
 * SYSTEMROWLIMIT option, register cursor parameters, and return the resulting DataSet, letting
 * exceptions reach the caller. The two Set methods write a history entry through
 * dalLDClassLibrary, then call a stored procedure with only the first character of the user
 * action, and return either null or the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;

namespace DAL
{
    public  class dalPaymentDetermination
    {
        /// <summary>
        /// Resolved once per instance from the user passed to the constructor and shared by every
        /// query and procedure call below.
        /// </summary>
        Database Db;
        Model.modUser privateuserobj;
        /// <summary>
        /// Handed to DBConnection.Initconnection at construction and later used by getBranchCode to
        /// build its branch filter.
        /// </summary>
        Ldcommon.ldclasslibrary ldCommon = null;

        public dalPaymentDetermination(Model.modUser vCurrUserObj)
        {
            // Assigned first because both GetDatabase and Initconnection read the user object.
            CurrUserObj = vCurrUserObj;
            Db = DBHelper.GetDatabase(CurrUserObj);
            ldCommon = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldCommon, "");
        }
        /// <summary>
        /// Every query reads FirmNumber through this property, so replacing the user after
        /// construction changes the firm filter but not the Db already resolved.
        /// </summary>
        public Model.modUser CurrUserObj
        {
            get { return privateuserobj; }
            set { privateuserobj = value; }
        }
        public DataSet getPaymentDetermination(int? RecordNum, bool AllRecords, out int Count)
        {

          
            DataSet dslist = new DataSet();
            DbCommand cmd = null;
            // Count is set to zero here and never updated, so callers always receive 0.
            Count = 0;
            string vQryStr = string.Empty;
            

            try
            {
                vQryStr = "SELECT COUNT(1) AS COUNT ";
                vQryStr += "FROM LD_BANK_BRANCH_EXP a ";
                // With AllRecords the count is capped by the firm's SYSTEMROWLIMIT option, then
                // QueryCreator joins it with a suffix that closes a derived table A, filters it on
                // FIRMNUMBER and orders by COUNT.
                if (AllRecords == true) 
                {
                    #region ALLRECORDS

                    vQryStr += "where ROWNUM <= (select TO_NUMBER(value) from ld_pmt_options("+CurrUserObj.FirmNumber+") where optionname= 'SYSTEMROWLIMIT')";
                    string[] vParam = { vQryStr, ") A WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ORDER BY COUNT" };
                    vQryStr = DBHelper.QueryCreator(vParam);
                    #endregion 
                }
                else if(RecordNum == null )
                {
                    #region RECORDSNUM

                    vQryStr += "WHERE ROWNUM <= (select TO_NUMBER(value) from ld_pmt_options(" + CurrUserObj.FirmNumber + ") where optionname= 'SYSTEMROWLIMIT')";
                    // This branch runs only when AllRecords is false, so the test always holds and
                    // " OFFSET 1" is always appended before QueryCreator wraps the text.
                    if (AllRecords == false)
                    {
                        vQryStr = vQryStr + " OFFSET " + 1;
                    }
                    string[] vParam = { vQryStr, ") A WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ORDER BY COUNT" };
                    vQryStr = DBHelper.QueryCreator(vParam);
                    #endregion 
                }
                else
                {
                    // With a page number the text is used directly, without QueryCreator; for
                    // example RecordNum 20 ends the query with "ORDER BY COUNT, ROWNUM DESC OFFSET
                    // 20".
                    vQryStr = vQryStr + "WHERE ROWNUM <= (select TO_NUMBER(value) from ld_pmt_options(" + CurrUserObj.FirmNumber + ") where optionname= 'SYSTEMROWLIMIT')" + " ORDER BY COUNT" + ", ROWNUM DESC" + " OFFSET " + RecordNum;
                }
                cmd = Db.GetSqlStringCommand(vQryStr);
                // Two cursor parameters are registered here, while getPaymentDOSDetails and
                // getPaymentSearch register only cCursor.
                DBHelper.AddCursor(ref cmd, DBConstants.cCursor);
                DBHelper.AddCursor(ref cmd, DBConstants.cCursor1);
                dslist = Db.ExecuteDataSet(cmd);

            }
            finally
            {
                // There is no catch, so database errors reach the caller, while the command is
                // still disposed.
                if (cmd != null)
                    cmd.Dispose();
            }
            return dslist;
        }
        public string SetPaymentDetermination(string BranchHOCode,string BankCode,string UserAction)
        {
            // Stays null on success; callers detect failure by a non-null return.
            string vErrMsg = null;
            string vQryStr = string.Empty;
            DbCommand cmd = null;
            DataSet dslist = new DataSet();
           
            try
            {
                // The history entry is written before the procedure runs, so it is recorded even
                // when the procedure later fails.
                if (UserAction == DBConstants.pub_UserAction_A || UserAction == DBConstants.pub_UserAction_U || UserAction == DBConstants.pub_UserAction_D)
                {
                    string vLog = "BranchHOCode=" + BranchHOCode + "BankCode=" + BankCode + "UserAction=" + UserAction;
                    string Htype = "Bank Branch ExptionExp";
                    int Queryid = 1603;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Htype, vLog, Queryid, DBConstants.gcHistoryServerName, "", "", 0, true);
                    // Only the first character of the action is sent to LD_BANK_BRANCH_EXP_MANAGE.
                    string userAction = UserAction.Substring(0, 1);
                    cmd = Db.GetStoredProcCommand("LD_BANK_BRANCH_EXP_MANAGE");
                    Db.AddInParameter(cmd, DBConstants.pub_FirmNumber, DbType.String, CurrUserObj.FirmNumber);
                    Db.AddInParameter(cmd, "BranchHOCode", DbType.String, BranchHOCode);
                    Db.AddInParameter(cmd, "BankCode", DbType.String, BankCode);
                    Db.AddInParameter(cmd, "UserAction", DbType.String, userAction);
                }
                int result = Db.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                // Any failure, including from the history write, is turned into its message
                // instead of being thrown.
                vErrMsg = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return vErrMsg;

        } 
        public DataSet getPaymentDOSDetails()
        {
            DataSet dslist = new DataSet();
            DbCommand cmd = null;
            string vQryStr = string.Empty;
            
            try
            {

                // Same capped count as the AllRecords path of getPaymentDetermination, but with no
                // firm wrapper, no offset and only one cursor.
                vQryStr = "SELECT COUNT(1) AS COUNT ";
                vQryStr += "FROM LD_BANK_BRANCH_EXP a ";
                vQryStr = vQryStr + "where ROWNUM <= (select TO_NUMBER(value) from ld_pmt_options(" + CurrUserObj.FirmNumber + ") where optionname= 'SYSTEMROWLIMIT')";
                cmd = Db.GetSqlStringCommand(vQryStr);
                DBHelper.AddCursor(ref cmd, DBConstants.cCursor);
                dslist = Db.ExecuteDataSet(cmd);
                
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dslist;
        }
        public DataSet getPaymentSearch(string SearchFilter)
        {
            DataSet dslist = new DataSet();
            DbCommand cmd = null;
            string vQryStr = string.Empty;
            string vQWhereCond = string.Empty;
            string vPmtTyepQryStr = string.Empty;
            try
            {

                // The query text is fixed: it counts every LD_BANK_BRANCH_EXP row with no row cap
                // or firm condition.
                vPmtTyepQryStr = "SELECT COUNT(1) AS COUNT FROM LD_BANK_BRANCH_EXP a";


                cmd = Db.GetSqlStringCommand(vPmtTyepQryStr);
                DBHelper.AddCursor(ref cmd, DBConstants.cCursor);
                dslist = Db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dslist;
        }
        /// <summary>
        /// Same paging rules as getPaymentDetermination, but applied to LD_FROMTOBRANCH. The offset
        /// branch orders by COUNT.
        /// </summary>
        public DataSet getExceptionalDealerBrach(int? RecordNum, bool AllRecords, out int Count)
        {


            DataSet dslist = new DataSet();
            DbCommand cmd = null;
            // As in getPaymentDetermination, Count is returned as 0.
            Count = 0;
            string vQryStr = string.Empty;


            try
            {
                vQryStr = "SELECT COUNT(1) AS COUNT ";
                vQryStr += "FROM LD_FROMTOBRANCH a ";
                if (AllRecords == true)
                {
                    #region ALLRECORDS

                    vQryStr += "where ROWNUM <= (select TO_NUMBER(value) from ld_pmt_options("+CurrUserObj.FirmNumber+") where optionname= 'SYSTEMROWLIMIT')";
                    string[] vParam = { vQryStr, ") A WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ORDER BY COUNT" };
                    vQryStr = DBHelper.QueryCreator(vParam);
                    #endregion
                }
                else if (RecordNum == null)
                {
                    #region RECORDSNUM

                    // Again reached only when AllRecords is false, so OFFSET 1 is always added.
                    vQryStr += "WHERE ROWNUM <= (select TO_NUMBER(value) from ld_pmt_options(" + CurrUserObj.FirmNumber + ") where optionname= 'SYSTEMROWLIMIT')";
                    if (AllRecords == false)
                    {
                        vQryStr = vQryStr + " OFFSET " + 1;
                    }
                    string[] vParam = { vQryStr, ") A WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ORDER BY COUNT" };
                    vQryStr = DBHelper.QueryCreator(vParam);
                    #endregion
                }
                else
                {
                    // For example RecordNum 40 ends the query with "ORDER BY COUNT, ROWNUM DESC
                    // OFFSET 40", with no QueryCreator wrapping.
                    vQryStr = vQryStr + "WHERE ROWNUM <= (select TO_NUMBER(value) from ld_pmt_options(" + CurrUserObj.FirmNumber + ") where optionname= 'SYSTEMROWLIMIT')" + " ORDER BY COUNT" + ", ROWNUM DESC" + " OFFSET " + RecordNum;
                }
                cmd = Db.GetSqlStringCommand(vQryStr);
                DBHelper.AddCursor(ref cmd, DBConstants.cCursor);
                DBHelper.AddCursor(ref cmd, DBConstants.cCursor1);
                dslist = Db.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dslist;
        }
        public DataSet getBranchCode()
        {
            DataSet dslist = new DataSet();
            DbCommand cmd = null;
            string vQryStr = string.Empty;
            string vQWhereCond = string.Empty;
            try
            {
                // Returns each branch code with its description and a ROWNUM-based RANK, limited
                // to the user's firm and ordered by description.
                vQryStr = "SELECT BRANCHCODE,ADESC ";
                vQryStr = vQryStr + ", ROWNUM AS RANK FROM LD_CODES WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " AND ";
                // The preceding text ends in "AND", so this call must supply the BRANCHCODE
                // condition that completes the WHERE clause.
                vQryStr =vQryStr+ ldCommon.Loginoperatorfilter(" BRANCHCODE", GlobalConstants.cstrCompareOperator, 1, true);
                vQryStr = vQryStr + " ORDER BY ADESC";
                cmd = Db.GetSqlStringCommand(vQryStr);
                DBHelper.AddCursor(ref cmd, DBConstants.cCursor);
                dslist = Db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dslist;
        }
        public string SetExceptionalDealerBranch(string FromBranch, string ToBranch,DateTime ValidityDate,string UserAction)
        {
            string vErrMsg = null;
            string vQryStr = string.Empty;
            DbCommand cmd = null;
            DataSet dslist = new DataSet();

            try
            {
                    // Unlike SetPaymentDetermination, no action check is made here; the log and
                    // procedure call run for any UserAction.
                    string vLog = "FromBrach=" + FromBranch + "ToBranch=" + ToBranch + "UserAction=" + UserAction;
                    string Htype = "EXCEPTIONAL List";
                    int Queryid = 2120;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Htype, vLog, Queryid, DBConstants.gcHistoryServerName, "", "", 0, true);
                    // A null or empty UserAction throws here, and the catch returns its message.
                    string userAction = UserAction.Substring(0, 1);
                    // The first four characters of FinancialYear must parse as an integer; a
                    // shorter or non-numeric value throws, and the catch returns that message.
                    int finact = Convert.ToInt32(CurrUserObj.FinancialYear.Substring(0, 4));
                    cmd = Db.GetStoredProcCommand("LD_BRANCH_EXCEPTIONAL_MNGMT" );
                    Db.AddInParameter(cmd, DBConstants.pub_FirmNumber, DbType.String, CurrUserObj.FirmNumber);
                    Db.AddInParameter(cmd, "FINYEAR", DbType.Int32, finact);
                    Db.AddInParameter(cmd, "FROMBRANCH", DbType.String, FromBranch);
                    Db.AddInParameter(cmd, "TOBRANCH", DbType.String, ToBranch);
                    // Passed as DbType.Date, so the procedure receives the date part of
                    // ValidityDate.
                    Db.AddInParameter(cmd, "VALIDITYDATE", DbType.Date, ValidityDate);
                    Db.AddInParameter(cmd, "UserAction", DbType.String, userAction);
                    int result = Db.ExecuteNonQuery(cmd);                    
            }
            catch (Exception ex)
            {
                // Errors from the history write, the year parse or the procedure all end up as
                // this returned message.
                vErrMsg = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return vErrMsg;

        } 
    }
}
