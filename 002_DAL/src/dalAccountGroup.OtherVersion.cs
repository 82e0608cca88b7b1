/*
 * Reads and writes account group records for the firm of the user passed to the constructor. The
 * read methods build XML fragments that describe tables, fields and WHERE parameters, and
 * DBHelper.QueryCreator turns them into SQL text. They then attach cursors through
 * DBHelper.AddCursor and return the DataSet from ExecuteDataSet, and any exception reaches the
 * caller. The write methods run a stored procedure or a parameterized UPDATE, returning null on
 * success and the exception message on failure. Every query and command is scoped by
 * CurrUserObj.FirmNumber.
 */
using System;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;
using System.Security;

namespace DAL
{
    public class dalAccountGroup : DalDispose
    {
        /// <summary>
        /// Database chosen for the current user in the constructor; every method builds its
        /// commands on it.
        /// </summary>
        Database db;
        /// <summary>
        /// User whose FirmNumber filters every query and command; hidden from the debugger's
        /// variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj { get; set; }

        // this is the Constructor declarion
        public dalAccountGroup(modUser vCurrUserObj)
        {
            // Must be assigned before the next line, because the database is looked up from this
            // user.
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
        }

        #region GetAccountGroupDetail
        /// <summary>
        /// Returns the firm's account group rows using one of three filters. AllRecords true: firm
        /// only, and RecordNum is ignored. AllRecords false with no RecordNum: firm plus a WHERE_OR
        /// block on upper(AG.VALIDADD). AllRecords false with RecordNum, e.g. 42: firm plus
        /// RECORDNO Value="42". Count is only ever assigned 0, so callers always receive 0.
        /// Exceptions are rethrown after the command is disposed.
        /// </summary>
        public DataSet GetAccountGroupDetail(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet dsResult = new DataSet();
            System.Data.Common.DbCommand dbCmd = null;
            Count = 0;
            string SqlString = string.Empty;

            try
            {
                if (AllRecords)
                {
                    // AG.FIRMNO gets the #FIRMNO# token while the plain FIRMNO param carries the
                    // real firm number; that same FIRMNO param is also passed as QueryCreator's
                    // second argument.
                    SqlString = "<WHERE>";
                    SqlString = SqlString + "<PARAM Name=\"AG.FIRMNO\" Value=\"#FIRMNO#\" Datatype=\"String\" Qual=\"=\"/>";
                    SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/></WHERE>";
                    SqlString = DBHelper.QueryCreator(SqlString, "<WHERE><PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>");

                }
                else
                {
                    SqlString = "<WHERE>";
                    SqlString = SqlString + "<PARAM Name=\"AG.FIRMNO\" Value=\"#FIRMNO#\" Datatype=\"String\" Qual=\"=\"/>";

                    if (!RecordNum.HasValue)
                    {
                        SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/></WHERE>";
                        // AllRecords is already false in this branch, so the WHERE_OR block is
                        // always added when RecordNum is null.
                        if (!AllRecords)
                        {
                            SqlString = SqlString + "<WHERE_OR>";
                            // Case-insensitive match: both sides are upper-cased, with #UPPER#
                            // left in the text as a token.
                            SqlString = SqlString + "<PARAM Name=\"upper(AG.VALIDADD)\" Value=\"UPPER(#UPPER#)\" Datatype=\"String\" Qual=\"=\"/>";
                            SqlString = SqlString + "</WHERE_OR>";
                        }
                        SqlString = DBHelper.QueryCreator(SqlString, "<WHERE><PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>");
                    }
                    else
                    {
                        // The nullable int is concatenated directly, so RecordNum 42 becomes
                        // Value="42" in the XML.
                        SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/><PARAM Name=\"RECORDNO\" Value=\"" + RecordNum + "\" Datatype=\"String\" Qual=\"=\"/></WHERE>";
                        SqlString = DBHelper.QueryCreator(SqlString, "<WHERE><PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>");

                    }
                }

                // The generated text runs as plain SQL. dbCmd is passed by ref to each AddCursor
                // call, so the command disposed in finally is whatever the helper leaves in the
                // variable.
                dbCmd = db.GetSqlStringCommand(SqlString);
                DBHelper.AddCursor(ref dbCmd, RecordCursor);
                DBHelper.AddCursor(ref dbCmd, RecordRelation);
                dsResult = db.ExecuteDataSet(dbCmd);
            }
            catch
            {
                // Rethrows with the original stack trace; the finally block still disposes the
                // command.
                throw;
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }

            return dsResult;
        }
        #endregion

        #region GetAccountTypeLookup
        /// <summary>
        /// Returns the account group type lookup for the user's firm. A named lookup key and a
        /// firm-only WHERE fragment are combined by QueryCreator, then two cursors are added as in
        /// GetAccountGroupDetail.
        /// </summary>
        public DataSet GetAccountTypeLookup()
        {
            DataSet dsResult = new DataSet();
            System.Data.Common.DbCommand dbCmd = null;
            string SqlString = string.Empty;
            string strQuery = string.Empty;
            string SqlQuery = string.Empty;


            try
            {


                // This is not XML: the name goes to QueryCreator as its first argument, with the
                // WHERE fragment as the second.
                SqlString = "ACCOUNTSUB_ACTGRP_TYPELOOKUP";
                strQuery = strQuery + "<WHERE>";
                strQuery = strQuery + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>";
                strQuery = strQuery + "</WHERE>";
                SqlQuery = DBHelper.QueryCreator(SqlString, strQuery);

                dbCmd = db.GetSqlStringCommand(SqlQuery);
                DBHelper.AddCursor(ref dbCmd, RecordCursor);
                DBHelper.AddCursor(ref dbCmd, RecordRelation);
                dsResult = db.ExecuteDataSet(dbCmd);

            }
            catch
            {
                throw;
            }
            finally
            {
                if (dbCmd != null) { dbCmd.Dispose(); }
            }

            return dsResult;
        }
        #endregion

        #region CheckGroupCode
        /// <summary>
        /// Collects active rows (SOFTDELETE = F) in the firm that carry this group code, in five
        /// table/filter blocks. The blocks cover the group row itself in ACTIVITYGROUP, its
        /// ACTIVITYACSUB rows, ACTIVITYTRN rows by ACTGROUPCODE, and other ACTIVITYGROUP rows that
        /// hold it as ACTCONTROLGROUPCODE or CONTROLLINGGROUPCODE. Only one cursor is added, unlike
        /// the detail and lookup reads.
        /// </summary>
        public DataSet CheckGroupCode(string _ActGroupCode)
        {
            DataSet dsResult = new DataSet();
            System.Data.Common.DbCommand dbCmd = null;
            string SqlString = string.Empty;
            string strQuery = string.Empty;
            string SqlQuery = string.Empty;

            try
            {

                // The code is escaped because it is placed inside an XML attribute. For example,
                // A&B becomes A&amp;B and a double quote becomes &quot;, so the query text stays
                // well formed.
                _ActGroupCode = SecurityElement.Escape(_ActGroupCode);

                // Each TABLE element names its table in override_table and lists FLD columns, and
                // the WHERE element after it carries that block's filters.
                SqlString = "<TABLE schema=\"signature\" override_table=\"ACTIVITYGROUP\">";
                SqlString = SqlString + "<FLD Name=\"ACCOUNTGROUPCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"STRUCTNO\"/>";
                SqlString = SqlString + "<FLD Name=\"LEVELNO\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTGROUPNAME\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTGROUPTYPE\"/>";
                SqlString = SqlString + "<FLD Name=\"MAINLEVELGROUPTYPE\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTCONTROLGROUP\"/>";
                SqlString = SqlString + "<FLD Name=\"CONTROLLINGGROUPCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"BALANCETYPE\"/>";
                SqlString = SqlString + "<FLD Name=\"ICUCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"SUBLEDGERCTRLACT\"/>";
                SqlString = SqlString + "<FLD Name=\"CONTROLGROUPACT\"/>";
                SqlString = SqlString + "<FLD Name=\"SOFTDELETE\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTCONTROLGROUPCODE\"/>";
                SqlString = SqlString + "</TABLE>";
                SqlString = SqlString + "<WHERE>";
                SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>";
                // The escaped code is reused in all five WHERE blocks, so escaping once above
                // covers each of them.
                SqlString = SqlString + "<PARAM Name=\"ACCOUNTGROUPCODE\" Value=\"" + _ActGroupCode + "\" Datatype=\"String\" Qual=\"=\"/>";

                SqlString = SqlString + "<PARAM Name=\"SOFTDELETE\" Value=\"F\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "</WHERE>";

                SqlString = SqlString + "<TABLE schema=\"signature\" override_table=\"ACTIVITYACSUB\">";
                SqlString = SqlString + "<FLD Name=\"ACCOUNTGROUPCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"ACCOUNTCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"ACCOUNTNO\"/>";
                SqlString = SqlString + "<FLD Name=\"SOFTDELETE\"/>";
                SqlString = SqlString + "</TABLE>";
                SqlString = SqlString + "<WHERE>";
                SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "<PARAM Name=\"ACCOUNTGROUPCODE\" Value=\"" + _ActGroupCode + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "<PARAM Name=\"SOFTDELETE\" Value=\"F\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "</WHERE>";

                SqlString = SqlString + "<TABLE schema=\"signature\" override_table=\"ACTIVITYTRN\">";
                SqlString = SqlString + "<FLD Name=\"ACTCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTGROUPCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"SOFTDELETE\"/>";
                SqlString = SqlString + "</TABLE>";
                SqlString = SqlString + "<WHERE>";
                SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "<PARAM Name=\"ACTGROUPCODE\" Value=\"" + _ActGroupCode + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "<PARAM Name=\"SOFTDELETE\" Value=\"F\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "</WHERE>";

                // This block and the next read ACTIVITYGROUP again, but they filter on the columns
                // through which other groups point at this code.
                SqlString = SqlString + "<TABLE schema=\"signature\" override_table=\"ACTIVITYGROUP\">";
                SqlString = SqlString + "<FLD Name=\"ACCOUNTGROUPCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"SOFTDELETE\"/>";
                SqlString = SqlString + "</TABLE>";
                SqlString = SqlString + "<WHERE>";
                SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "<PARAM Name=\"ACTCONTROLGROUPCODE\" Value=\"" + _ActGroupCode + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "<PARAM Name=\"SOFTDELETE\" Value=\"F\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "</WHERE>";
                SqlString = SqlString + "<TABLE schema=\"signature\" override_table=\"ACTIVITYGROUP\">";
                SqlString = SqlString + "<FLD Name=\"ACCOUNTGROUPCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"CONTROLLINGGROUPCODE\"/>";
                SqlString = SqlString + "<FLD Name=\"SOFTDELETE\"/>";
                SqlString = SqlString + "</TABLE>";
                SqlString = SqlString + "<WHERE>";
                SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "<PARAM Name=\"CONTROLLINGGROUPCODE\" Value=\"" + _ActGroupCode + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "<PARAM Name=\"SOFTDELETE\" Value=\"F\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "</WHERE>";
                // Single-argument QueryCreator: the whole string of TABLE/WHERE pairs is converted
                // at once.
                SqlQuery = DBHelper.QueryCreator(SqlString);

                dbCmd = db.GetSqlStringCommand(SqlQuery);
                DBHelper.AddCursor(ref dbCmd, RecordCursor);
                dsResult = db.ExecuteDataSet(dbCmd);

            }
            catch
            {
                throw;
            }
            finally
            {
                if (dbCmd != null) { dbCmd.Dispose(); }
            }

            return dsResult;
        }
        #endregion

        #region GetActGrpSearch
        /// <summary>
        /// Returns every account group of the firm, with columns aliased to the mixed-case names
        /// after 'as', e.g. ACTGROUPNAME comes back as AccountGroupName. No SOFTDELETE filter is
        /// applied, so soft-deleted rows are included along with their Softdelete value.
        /// </summary>
        public DataSet GetActGrpSearch()
        {
            DataSet dsResult = new DataSet();
            System.Data.Common.DbCommand dbCmd = null;
            string SqlString = string.Empty;
            string strQuery = string.Empty;
            string SqlQuery = string.Empty;

            try
            {

                SqlString = "<TABLE schema=\"signature\" override_table=\"ACTIVITYGROUP\">";
                SqlString = SqlString + "<FLD Name=\"ACCOUNTGROUPCODE as AccountGroupCode\"/>";
                SqlString = SqlString + "<FLD Name=\"STRUCTNO as StructNo\"/>";
                SqlString = SqlString + "<FLD Name=\"LEVELNO as LevelNo\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTGROUPNAME as AccountGroupName\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTGROUPTYPE as AccountGroupType\"/>";
                SqlString = SqlString + "<FLD Name=\"MAINLEVELGROUPTYPE as MainLevelGroupType\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTCONTROLGROUP as ActControlGroup\"/>";
                SqlString = SqlString + "<FLD Name=\"CONTROLLINGGROUPCODE as ControllingGroupCode\"/>";
                SqlString = SqlString + "<FLD Name=\"BALANCETYPE as BalanceType\"/>";
                SqlString = SqlString + "<FLD Name=\"ICUCODE as ICUCode\"/>";
                SqlString = SqlString + "<FLD Name=\"SUBLEDGERCTRLACT as SubLedgerCtrlAct\"/>";
                SqlString = SqlString + "<FLD Name=\"CONTROLGROUPACT as ControlGroupAct\"/>";
                SqlString = SqlString + "<FLD Name=\"SOFTDELETE as Softdelete\"/>";
                SqlString = SqlString + "<FLD Name=\"ACTCONTROLGROUPCODE as ActControlGroupCode\"/>";
                SqlString = SqlString + "</TABLE>";
                SqlString = SqlString + "<WHERE>";
                SqlString = SqlString + "<PARAM Name=\"FIRMNO\" Value=\"" + CurrUserObj.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + "</WHERE>";
                SqlQuery = DBHelper.QueryCreator(SqlString);

                dbCmd = db.GetSqlStringCommand(SqlQuery);
                DBHelper.AddCursor(ref dbCmd, RecordCursor);
                dsResult = db.ExecuteDataSet(dbCmd);

            }
            catch
            {
                throw;
            }
            finally
            {
                if (dbCmd != null) { dbCmd.Dispose(); }
            }

            return dsResult;
        }
        #endregion

        #region GetAccountGroupMaster
        /// <summary>
        /// Adds, updates or deletes one account group, returning null on success or the exception
        /// message on failure. Add and Update both call USP_SYS_ACTIVITYGROUP with the full set of
        /// values. Delete calls USP_SYS_ACTIVITYGROUP_DELETE with only the firm and code.
        /// </summary>
        public string GetAccountGroupMaster(getAccountGroup vExchParam, string UserAction)
        {
            string ErrMsg = null;
            string SqlString = string.Empty;
            System.Data.Common.DbCommand Cmd = null;
            DataSet dsUpdatePan = new DataSet();

            try
            {

                // The history text maps any action other than Add or Update to Delete, e.g.
                // UserAction "Remove" with code G1 logs "Action=Delete Code=G1". It is recorded
                // before the stored procedure runs, so the history call happens even when that
                // procedure fails.
                string strdevupdate = "Action=" + (UserAction == "Add" ? "Add" : UserAction == "Update" ? "Update" : "Delete") + " Code=" + vExchParam.ActGroupCode;
                dalLDClassLibrary objdal = new dalLDClassLibrary(CurrUserObj);
                objdal.OptionHistory("Account Sub Account", strdevupdate, 26, "AA", "", "", 0, true, 1);


                // A single | gives the same true/false result as ||; both comparisons are simply
                // always evaluated.
                if (UserAction == "Add" | UserAction == "Update")
                {

                    Cmd = db.GetStoredProcCommand("USP_SYS_ACTIVITYGROUP");

                    db.AddInParameter(Cmd, "FIRMNO", DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(Cmd, "ACTGROUPCODE", DbType.String, vExchParam.ActGroupCode);
                    db.AddInParameter(Cmd, "ACTGROUPNAME", DbType.String, vExchParam.ActGroupName);
                    db.AddInParameter(Cmd, "MAINLEVELGROUPTYPE", DbType.String, vExchParam.MainLevelGroupType);
                    db.AddInParameter(Cmd, "LEVELNO", DbType.Int16, vExchParam.lnLevelno);
                    db.AddInParameter(Cmd, "ICUACT", DbType.String, vExchParam.icuact);


                }
                else if (UserAction == "Delete")
                {

                    Cmd = db.GetStoredProcCommand("USP_SYS_ACTIVITYGROUP_DELETE");

                    db.AddInParameter(Cmd, "FIRMNO", DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(Cmd, "ACTGROUPCODE", DbType.String, vExchParam.ActGroupCode);

                }

                // For an action other than Add, Update or Delete, Cmd is still null at this point,
                // and any exception raised here becomes the returned message. The affected-row
                // count is not used.
                int retrun = db.ExecuteNonQuery(Cmd);

            }
            catch (Exception ex)
            {
                // Failures, including any from the history call, are returned as a message rather
                // than thrown.
                ErrMsg = ex.Message;
            }
            finally
            {
                if (Cmd != null) Cmd.Dispose();
            }


            return ErrMsg;

        }

        #endregion

        #region GetGroupCodeUpdate
        /// <summary>
        /// Renames a group: sets ACCOUNTGROUPCODE from vActGrpParam.code to
        /// vActGrpParam.ActGroupCode within the user's firm. For example, code "G1" with
        /// ActGroupCode "G2" rewrites every matching row to G2. Returns null on success or the
        /// exception message on failure; a code that matches no row also returns null.
        /// </summary>
        public string GetGroupCodeUpdate(getAccountGroup vActGrpParam, string UserAction)
        {
            string ErrMsg = null;
            string SqlString = string.Empty;
            System.Data.Common.DbCommand Cmd = null;
            DataSet dsUpdatePan = new DataSet();

            try
            {

                // BuildParameterName yields the provider's marker for each name, and the
                // AddInParameter names below must match these three exactly.
                SqlString = "update ACTIVITYGROUP SET ACCOUNTGROUPCODE = " + db.BuildParameterName("NEWGROUPCODE") + " ";
                SqlString = SqlString + "WHERE FIRMNO=" + db.BuildParameterName("FIRMNO") + " ";
                SqlString = SqlString + "and ACCOUNTGROUPCODE = " + db.BuildParameterName("OLDGROUPCODE") + " ";

                Cmd = db.GetSqlStringCommand(Convert.ToString(SqlString));
                db.AddInParameter(Cmd, "NEWGROUPCODE", DbType.String, vActGrpParam.ActGroupCode);
                db.AddInParameter(Cmd, "FIRMNO", DbType.String, CurrUserObj.FirmNumber);
                db.AddInParameter(Cmd, "OLDGROUPCODE", DbType.String, vActGrpParam.code);
                int retrun = db.ExecuteNonQuery(Cmd);

            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
            }
            finally
            {
                if (Cmd != null) { Cmd.Dispose(); }
            }

            return ErrMsg;

        }
        #endregion

    }

}
