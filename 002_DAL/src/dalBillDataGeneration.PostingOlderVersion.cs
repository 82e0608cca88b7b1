/*
 * Posts generated bill data into the financial books by running Oracle stored procedures chosen by
 * the bill's group code, and copies debit and credit bill prefixes into the firm prefix table.
 * Execute_FinancialPosting reads the current bill prefix first, runs one of three posting
 * procedures, then calls UpdateBillPrefix. Execute_SubBrokPosting runs one of two posting
 * procedures on an explicit Oracle transaction, then calls Execute_UseSelectSeries with the same
 * command and transaction, and commits only after both finish. Every public method reports its
 * outcome as a string: "Success", an exception message, or null when nothing ran.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;


#endregion

namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        /// <summary>
        /// Returns null when the group check completes without error, and the exception message
        /// when it throws, for example when the entity is null.
        /// </summary>
        public string Execute_UnderProcessBillData(Model.BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // Callers read null as "no error reported", because this method never sets "Success".
            string ExRetMessage = null;
            DbCommand objCommand = default(DbCommand);

            try
            {
                // The single `|` evaluates both comparisons before combining them, which gives the
                // same result as `||` here because the operands have no side effects.
                if (objBillDataGenerationEntity.GroupCode == LDDalBase.cDESLSubBrokMapKey | objBillDataGenerationEntity.GroupCode == LDDalBase.cDESLBrokMapKey)
                {
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown, so the caller sees failure only through this
                // returned text.
                ExRetMessage = ex.Message;
            }
            finally
            {
                // The command is never assigned in this method, so this check normally finds null
                // and skips Dispose.
                if ((objCommand != null))
                    objCommand.Dispose();
            }

            return ExRetMessage;
        }

        /// <summary>
        /// This function used to Posting the bill data to financial 
        /// </summary>
        /// <param name="objBillDataGenerationEntity"></param>
        /// <returns></returns>
        public string Execute_FinancialPosting(Model.BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // Stays null if the prefix lookup returns no rows, so the caller gets null rather than
            // "Success" when nothing was posted.
            string ExRetMessage = null;
            DbCommand objCommand = default(DbCommand);
            // Holds the MAX_PREFIX value from the prefix lookup, and each posting procedure
            // receives it as bill_prefix.
            string GC_BILL_PRE = string.Empty;

            try
            {
                // Describes the table alias and column names that getQueryconditions uses to build
                // the filter passed to the prefix lookup.
                Model.QueryParam objQueryParam = new Model.QueryParam()
                {
                    TableAlias = "PTM",
                    ExchangeColumnName = "GC_PALACE",
                    GroupColumnName = "@PALACE",
                    SettleColumnName = "@PALACE"
                };
                // The filter built by getQueryconditions narrows the lookup to this entity's
                // selection.
                System.Data.DataTable dtGetBillPrefix = new dalLDClassLibrary(_CurrentUser).getBillprefix(2, 0, "", getQueryconditions(objQueryParam, objBillDataGenerationEntity), "");

                // Posting and the later prefix update both run only when at least one prefix row
                // exists.
                if (dtGetBillPrefix.Rows.Count > 0)
                {
                    // Only the first row is read; Convert.ToString turns a DBNull value into an
                    // empty string instead of throwing.
                    GC_BILL_PRE = Convert.ToString(dtGetBillPrefix.Rows[0]["MAX_PREFIX"]);

                    // Group codes outside all five listed keys go to client posting. The clear-log
                    // sub-broker key goes to the next branch, and the other four listed keys fall
                    // to the final else.
                    if (objBillDataGenerationEntity.GroupCode != LDDalBase.cDEClientBrokMapKey & objBillDataGenerationEntity.GroupCode != LDDalBase.cDEClientSubBrokMapKey & objBillDataGenerationEntity.GroupCode != LDDalBase.cDEClearLogSubBrokMapKey
                        & objBillDataGenerationEntity.GroupCode != LDDalBase.cDESLSubBrokMapKey & objBillDataGenerationEntity.GroupCode != LDDalBase.cDESLBrokMapKey)
                    {
                        objCommand = db.GetStoredProcCommand("Financialdb.SP_FIN_CL_POSTING");

                        db.AddInParameter(objCommand, "fm_firm_no", DbType.String, _CurrentUser.FirmNumber);
                        db.AddInParameter(objCommand, "fm_fin_yr", DbType.String, _CurrentUser.FinancialYear);
                        db.AddInParameter(objCommand, "gc_palace_name", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        db.AddInParameter(objCommand, "gc_book_type", DbType.String, objBillDataGenerationEntity.BookType);
                        db.AddInParameter(objCommand, "gc_group", DbType.String, objBillDataGenerationEntity.GroupCode);
                        db.AddInParameter(objCommand, "GC_SETT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        db.AddInParameter(objCommand, "bill_prefix", DbType.String, GC_BILL_PRE);
                        db.AddInParameter(objCommand, "bill_drpostingdate", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                        db.AddInParameter(objCommand, "bill_crpostingdate", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);
                        db.ExecuteNonQuery(objCommand);

                        ExRetMessage = "Success";
                    }
                    else if (objBillDataGenerationEntity.GroupCode == LDDalBase.cDEClearLogSubBrokMapKey)
                    {
                        // Same nine parameters as the client branch, in the same order, but sent
                        // to the sub-broker posting procedure.
                        objCommand = db.GetStoredProcCommand("Financialdb.SP_FIN_SUBBROK_POSTING");

                        db.AddInParameter(objCommand, "fm_firm_no", DbType.String, _CurrentUser.FirmNumber);
                        db.AddInParameter(objCommand, "fm_fin_yr", DbType.String, _CurrentUser.FinancialYear);
                        db.AddInParameter(objCommand, "gc_palace_name", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        db.AddInParameter(objCommand, "gc_book_type", DbType.String, objBillDataGenerationEntity.BookType);
                        db.AddInParameter(objCommand, "gc_group", DbType.String, objBillDataGenerationEntity.GroupCode);
                        db.AddInParameter(objCommand, "GC_SETT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        db.AddInParameter(objCommand, "bill_prefix", DbType.String, GC_BILL_PRE);
                        db.AddInParameter(objCommand, "bill_drpostingdate", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                        db.AddInParameter(objCommand, "bill_crpostingdate", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);
                        int IntResult = db.ExecuteNonQuery(objCommand);
                        ExRetMessage = "Success";
                    }
                    else
                    {
                        // Reached only for the client broker, client sub-broker, SL sub-broker and
                        // SL broker keys, and runs a procedure in a different schema.
                        objCommand = db.GetStoredProcCommand("GLItdb.SP_A_BILL_SBPOSTING_OUT");

                        db.AddInParameter(objCommand, "fm_firm_no", DbType.String, _CurrentUser.FirmNumber);
                        db.AddInParameter(objCommand, "fm_fin_yr", DbType.String, _CurrentUser.FinancialYear);
                        db.AddInParameter(objCommand, "gc_palace_name", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        db.AddInParameter(objCommand, "gc_book_type", DbType.String, objBillDataGenerationEntity.BookType);
                        db.AddInParameter(objCommand, "gc_group", DbType.String, objBillDataGenerationEntity.GroupCode);
                        db.AddInParameter(objCommand, "GC_SETT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        db.AddInParameter(objCommand, "bill_prefix", DbType.String, GC_BILL_PRE);
                        db.AddInParameter(objCommand, "bill_drpostingdate", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                        db.AddInParameter(objCommand, "bill_crpostingdate", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);
                        db.ExecuteNonQuery(objCommand);

                        ExRetMessage = "Success";
                    }

                    // Runs only after a posting procedure succeeded. UpdateBillPrefix catches its
                    // own errors and returns them as text, so a failed prefix update leaves this
                    // method's "Success" unchanged.
                    string Result = UpdateBillPrefix(objBillDataGenerationEntity); 
                }
            }
            catch (Exception ex)
            {
                // Any failure in the lookup or the posting replaces "Success" with the exception
                // message.
                ExRetMessage = ex.Message;
            }
            finally
            {
                if ((objCommand != null))
                    objCommand.Dispose();
            }

            return ExRetMessage;
        }


        /// <summary>
        /// This function used to UpdateBillPrefix 
        /// </summary>
        /// <param name="objBillDataGenerationEntity"></param>
        /// <returns></returns>
        public string UpdateBillPrefix(Model.BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // Returns "Success" even when the update matches zero rows, because the affected-row
            // count is not checked.
            string ExRetMessage = null;
            DbCommand objCommand = default(DbCommand);
            string strSql = "";

            try
            {
                // The correlated subquery copies both prefixes from the matching
                // FIRM_BBBILL_PREFIX_ONL row. If no such row exists, Oracle sets both columns to
                // NULL. If several rows match, Oracle raises an error that the catch below
                // returns.
                strSql = @"UPDATE FIRM_BBBILL_PREFIX  gl
                                                    SET (DR_PREFIX, CR_PREFIX) = ( SELECT DR_PREFIX, CR_PREFIX 
                                                                                   FROM   FIRM_BBBILL_PREFIX_ONL FBPO
                                                                                   WHERE  FBPO.GC_BILL_DATE     = :BILL_DATE_1
                                                                                   AND    FBPO.GC_SUBBROCKER    = :SUBBROK_DATE_1
                                                                                 )
                                                    WHERE   GC_BILL_DATE      = :BILL_DATE_2
                                                    AND     GC_SUBBROCKER     = :SUBBROK_DATE_2
                    ";

                // Limits the update to the current firm, exchange and group, so other firms'
                // prefixes are not overwritten.
                strSql += @" AND     FM_FIRM_NO        = :FIRM_NO
                                                    AND     PALACE_CODE       = :PALACE_CODE
                                                    AND     GC_GROUP          = :GC_GROUP
                                                
                    ";


                // Settlement is the last filter, bound as an integer to match the posting
                // procedures' GC_SETT parameter.
                strSql += @" AND     GC_SETT    = :GC_SETT
                    ";

                // Each placeholder appears once, so each gets its own parameter. The _1 and _2
                // pairs are bound to identical values.
                objCommand = db.GetSqlStringCommand(strSql);
                // The debit posting date fills the date filter, and the credit posting date fills
                // the GC_SUBBROCKER filter, in both the subquery and the outer WHERE.
                db.AddInParameter(objCommand, "BILL_DATE_1", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                db.AddInParameter(objCommand, "SUBBROK_DATE_1", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);
                db.AddInParameter(objCommand, "BILL_DATE_2", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                db.AddInParameter(objCommand, "SUBBROK_DATE_2", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);
                db.AddInParameter(objCommand, "FIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                db.AddInParameter(objCommand, "PALACE_CODE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                db.AddInParameter(objCommand, "GC_GROUP", DbType.String, objBillDataGenerationEntity.GroupCode);
                db.AddInParameter(objCommand, "GC_SETT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                // The row count is kept but not checked.
                int IntResult = db.ExecuteNonQuery(objCommand);

                ExRetMessage = "Success";
            }
            catch (Exception ex)
            {
                // SQL errors, including the multi-row subquery error, come back as the message
                // text rather than an exception.
                ExRetMessage = ex.Message;
            }
            finally
            {
                if ((objCommand != null))
                    objCommand.Dispose();
            }

            return ExRetMessage;
        }
    

        /// <summary>
        /// This function used to Posting the bill data to financial 
        /// </summary>
        /// <param name="objBillDataGenerationEntity"></param>
        /// <returns></returns>
        public string Execute_SubBrokPosting(Model.BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // Set to "Success" only after the posting procedure completes without error.
            string ExRetMessage = null;
            // Connection setup and BeginTransaction run outside the try, so a failure there
            // reaches the caller as an exception rather than a message.
            DBConnection.Initconnection(_CurrentUser, objLDClassLibrary, "");
            OracleCommand objCommand = objLDClassLibrary.gcConn.CreateCommand();
            OracleTransaction MyTrans = null;
            // The whole posting and the series step share this transaction, so they commit or roll
            // back together.
            MyTrans = objLDClassLibrary.gcConn.BeginTransaction();
            objCommand.Transaction = MyTrans;
            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.Connection = objLDClassLibrary.gcConn;
            objCommand.Transaction = MyTrans;
            // Zero turns off array binding, so each parameter sends a single value.
            objCommand.ArrayBindCount = 0;
            // Positional binding means the order of Parameters.Add calls must match the
            // procedure's parameter order. Names are not used to match them.
            objCommand.BindByName = false;

            // The bill prefix type "B" and the type 0 are fixed for every call of this method.
            string SubBrok_Type = "B";
            int InType = 0;

            try
            {
                //For Client Posting
                if (objBillDataGenerationEntity.GroupCode != LDDalBase.cDEClientBrokMapKey & objBillDataGenerationEntity.GroupCode != LDDalBase.cDEClientSubBrokMapKey & objBillDataGenerationEntity.GroupCode != LDDalBase.cDESLSubBrokMapKey & objBillDataGenerationEntity.GroupCode != LDDalBase.cDESLBrokMapKey)
                {
                    // Unlike Execute_FinancialPosting, this check does not exclude the clear-log
                    // sub-broker key, so that group is posted through the client procedure here.
                    objCommand.CommandText = "Financialdb.SP_FIN_CL_POSTING";
                    objCommand.Parameters.Add(new OracleParameter("fm_firm_no", OracleDbType.Char)).Value = _CurrentUser.FirmNumber;
                    objCommand.Parameters.Add(new OracleParameter("fm_fin_yr", OracleDbType.Char)).Value = _CurrentUser.FinancialYear;
                    objCommand.Parameters.Add(new OracleParameter("gc_palace_name", OracleDbType.Char)).Value = objBillDataGenerationEntity.ExchangeName;
                    objCommand.Parameters.Add(new OracleParameter("gc_book_type", OracleDbType.Char)).Value = objBillDataGenerationEntity.BookType;
                    objCommand.Parameters.Add(new OracleParameter("gc_group", OracleDbType.Char)).Value = objBillDataGenerationEntity.GroupCode;
                    objCommand.Parameters.Add(new OracleParameter("GC_SETT", OracleDbType.NChar)).Value = objBillDataGenerationEntity.Settlement;
                    objCommand.Parameters.Add(new OracleParameter("FROM_DATE", OracleDbType.Date)).Value = objBillDataGenerationEntity.FromDate;
                    // The client procedure gets an extra bill_drpostingdate argument, set to
                    // FromDate, which gives it eleven positional arguments against ten in the
                    // sub-broker branch.
                    objCommand.Parameters.Add(new OracleParameter("bill_drpostingdate", OracleDbType.Date)).Value = objBillDataGenerationEntity.FromDate;
                    objCommand.Parameters.Add(new OracleParameter("IN_TYPE", OracleDbType.NChar)).Value = InType;
                    objCommand.Parameters.Add(new OracleParameter("BILL_PREF", OracleDbType.Char)).Value = SubBrok_Type;
                    // The boolean is sent as 1 or 0 because the parameter is declared as a
                    // character type.
                    objCommand.Parameters.Add(new OracleParameter("REG_SUBBROK_ONLY", OracleDbType.NChar)).Value = objBillDataGenerationEntity.RegSubBrokOnly == true ? 1 : 0; 
                    objCommand.ExecuteNonQuery();
                    ExRetMessage = "Success";
                }
                else
                {
                    // Same argument order as the client branch, but without bill_drpostingdate.
                    objCommand.CommandText = "Financialdb.SP_FIN_SUBBROK_POSTING";
                    objCommand.Parameters.Add(new OracleParameter("fm_firm_no", OracleDbType.Char)).Value = _CurrentUser.FirmNumber;
                    objCommand.Parameters.Add(new OracleParameter("fm_fin_yr", OracleDbType.Char)).Value = _CurrentUser.FinancialYear;
                    objCommand.Parameters.Add(new OracleParameter("gc_palace_name", OracleDbType.Char)).Value = objBillDataGenerationEntity.ExchangeName;
                    objCommand.Parameters.Add(new OracleParameter("gc_book_type", OracleDbType.Char)).Value = objBillDataGenerationEntity.BookType;
                    objCommand.Parameters.Add(new OracleParameter("gc_group", OracleDbType.Char)).Value = objBillDataGenerationEntity.GroupCode;
                    objCommand.Parameters.Add(new OracleParameter("GC_SETT", OracleDbType.NChar)).Value = objBillDataGenerationEntity.Settlement;
                    objCommand.Parameters.Add(new OracleParameter("FROM_DATE", OracleDbType.Date)).Value = objBillDataGenerationEntity.FromDate;
                    objCommand.Parameters.Add(new OracleParameter("IN_TYPE", OracleDbType.NChar)).Value = InType;
                    objCommand.Parameters.Add(new OracleParameter("BILL_PREF", OracleDbType.Char)).Value = SubBrok_Type;
                    objCommand.Parameters.Add(new OracleParameter("REG_SUBBROK_ONLY", OracleDbType.NChar)).Value = objBillDataGenerationEntity.RegSubBrokOnly == true ? 1 : 0;
                    int IntResult = objCommand.ExecuteNonQuery();
                    ExRetMessage = "Success";
                }

                // The same command and transaction are handed over, so the series step runs inside
                // the uncommitted posting. Its returned text is not checked here.
                string Result = Execute_UseSelectSeries(objBillDataGenerationEntity, objCommand, MyTrans);

                // Commit happens only after both the posting and the series step return without
                // throwing.
                MyTrans.Commit();
            }
            catch (Exception ex)
            {
                // The message and stack trace are written to a log file before the rollback.
                bllBase.FileWrite(@"d:\Log.Txt", ex.Message + "\r\n" + ex.StackTrace);
                ExRetMessage = ex.Message;
                // Undoes the posting and any series work done on this transaction, so no partial
                // posting is committed.
                MyTrans.Rollback();
            }

            // Returns "Success" after commit, or the exception message after rollback.
            return ExRetMessage;
        }
    }

}
