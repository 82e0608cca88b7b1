/*
 * Runs the bill-processing and bill-posting steps as database stored procedures, choosing which
 * procedures to call from the entity's group code. Execute_UnderProcessBillData runs two
 * processing procedures for two group codes. Execute_FinancialPosting reads the bill series from
 * MST_PMS_BROKERNEW_SERIES, runs one of three posting procedures, and then calls UpdateBillPrefix
 * to stamp dates on that series. Execute_SubBrokPosting works on the shared Oracle connection
 * inside one transaction: it runs one of two procedures, then Execute_UseSelectSeries on the same
 * command and transaction, and then commits. Errors are not thrown to the caller; each method
 * returns _CurrentUser.DatabaseSuccess, the exception message, or null when no branch ran.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using Model;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
namespace DAL
{
    public partial class dalBillDataGeneration
    {
        #region All Bill Data Process - Menu
        /// <summary>
        /// Responsible for processing of all bill values
        /// </summary>
        public string Execute_UnderProcessBillData(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // Stays null when the group code matches neither group below, so the caller gets
            // neither success text nor an error message.
            string retVal = null;
            // Declared outside the try block so that the finally block can dispose whichever
            // command was assigned last.
            DbCommand cmdStoredProc = null;

            try
            {
                // Only these two group codes are processed; any other group code skips both
                // procedures.
                if (objBillDataGenerationEntity.GroupCode == GlobalVariable._GroupNSEFO || objBillDataGenerationEntity.GroupCode == GlobalVariable._GroupNSEDEFO)
                {
                    // Only this first procedure takes P_FROM_DATE; the second call has no date
                    // parameter.
                    cmdStoredProc = mvarDB.GetStoredProcCommand("P_UF_PROCESS_PI_STTWARRANT_DATA");
                    mvarDB.AddInParameter(cmdStoredProc, "P_FIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(cmdStoredProc, "P_FIN_YEAR", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(cmdStoredProc, "P_EXCHANGE_NAME", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(cmdStoredProc, "P_GROUP_CODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(cmdStoredProc, "P_SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(cmdStoredProc, "P_FROM_DATE", DbType.Date, objBillDataGenerationEntity.FromDate);

                    // The affected-row count is not examined; only an exception marks a failure.
                    int retValPIF = mvarDB.ExecuteNonQuery(cmdStoredProc);
                    // Success text is set after each procedure, so a full run returns a single
                    // DatabaseSuccess.
                    retVal = _CurrentUser.DatabaseSuccess;

                    // This second procedure is reached only if the first one returned without
                    // throwing.
                    cmdStoredProc = mvarDB.GetStoredProcCommand("P_UF_PROCESS_PBS_EXPSDELDIFF_DATA");
                    mvarDB.AddInParameter(cmdStoredProc, "P_FIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(cmdStoredProc, "P_FIN_YEAR", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(cmdStoredProc, "P_EXCHANGE_NAME", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(cmdStoredProc, "P_GROUP_CODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(cmdStoredProc, "P_SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);

                    int retValMBF = mvarDB.ExecuteNonQuery(cmdStoredProc);
                    retVal = _CurrentUser.DatabaseSuccess;
                }
            }
            catch (Exception ex)
            {
                // Callers detect failure by comparing the result with DatabaseSuccess. No
                // transaction wraps the two calls in this method, so a failure in the second call
                // leaves the first call's work as it was executed.
                retVal = ex.Message;
            }
            finally
            {
                // Only the command held in cmdStoredProc at this point is disposed.
                if (cmdStoredProc != null) cmdStoredProc.Dispose();
            }
            return retVal;
        }

        #endregion

        #region Financial Posting

        /// <summary>
        /// Responsible for posting of all bill values
        /// </summary>
        public string Execute_FinancialPosting(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // Stays null when no series row is found, because then nothing is posted.
            string retVal = null;
            DbCommand cmdStoredProc = null;
            string PrefixSeriesOld = string.Empty;
            QueryParam queryPrefix;
            DataTable dtResult;

            try
            {
                // The query parameters name the series table alias and its exchange, group and
                // settlement columns. GetWhereUsingFirmFinGrpSettlement builds the filter for
                // getBillprefix from them and from the entity.
                queryPrefix = new QueryParam();
                queryPrefix.TableAlias = "MST_PMS_BROKERNEW_SERIES";
                queryPrefix.ExchangeColumnName = "BROKER_EXCHANGENAME";
                queryPrefix.GroupColumnName = "BROKER_GROUPCODE";
                queryPrefix.SettleColumnName = "BROKER_SETTLEMENT";

                dtResult = new dalLDClassLibrary(_CurrentUser).getBillprefix((int)QueryList.GetPrefixByExchange, 0, "", GetWhereUsingFirmFinGrpSettlement(queryPrefix, objBillDataGenerationEntity), "");

                // Without a matching series row, no posting procedure runs and UpdateBillPrefix is
                // not called.
                if (dtResult.Rows.Count > 0)
                {
                    // Only the first row is read; its BROKER_BILLSERIES value is passed to every
                    // branch as P_BROK_PREFIX_SERIES.
                    PrefixSeriesOld = Convert.ToString(dtResult.Rows[0]["BROKER_BILLSERIES"]);

                    // Groups other than NSECAS, NSEFO, BSECM, BSEFO and NSECM use
                    // P_UF_GEN_PBS_COMM_BILL. BSECM alone uses the TEMP procedure, and the other
                    // four listed groups use the TEST procedure. All three procedures get the same
                    // nine parameters.
                    if (objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupNSECAS && objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupNSEFO && objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupBSECM && objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupBSEFO && objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupNSECM)
                    {
                        cmdStoredProc = mvarDB.GetStoredProcCommand("P_UF_GEN_PBS_COMM_BILL");
                        mvarDB.AddInParameter(cmdStoredProc, "P_FIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                        mvarDB.AddInParameter(cmdStoredProc, "P_FIN_YEAR", DbType.String, _CurrentUser.FinancialYear);
                        mvarDB.AddInParameter(cmdStoredProc, "P_EXCHANGE_NAME", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                        mvarDB.AddInParameter(cmdStoredProc, "P_GROUP_CODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                        mvarDB.AddInParameter(cmdStoredProc, "P_SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BROK_PREFIX_SERIES", DbType.String, PrefixSeriesOld);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BILL_DRPOST_DATE", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BILL_CRPOST_DATE", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);

                        int retValMBF = mvarDB.ExecuteNonQuery(cmdStoredProc);
                        retVal = _CurrentUser.DatabaseSuccess;
                    }
                    else if (objBillDataGenerationEntity.GroupCode == GlobalVariable._GroupBSECM)
                    {

                        // Reached only for the BSECM group.
                        cmdStoredProc = mvarDB.GetStoredProcCommand("P_UF_GEN_PBS_COMM_BILLTEMP"); 
                        mvarDB.AddInParameter(cmdStoredProc, "P_FIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                        mvarDB.AddInParameter(cmdStoredProc, "P_FIN_YEAR", DbType.String, _CurrentUser.FinancialYear);
                        mvarDB.AddInParameter(cmdStoredProc, "P_EXCHANGE_NAME", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                        mvarDB.AddInParameter(cmdStoredProc, "P_GROUP_CODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                        mvarDB.AddInParameter(cmdStoredProc, "P_SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BROK_PREFIX_SERIES", DbType.String, PrefixSeriesOld);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BILL_DRPOST_DATE", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BILL_CRPOST_DATE", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);

                        int retValMBF = mvarDB.ExecuteNonQuery(cmdStoredProc);
                        retVal = _CurrentUser.DatabaseSuccess;
                    }
                    else
                    {
                        // Reached for NSECAS, NSEFO, BSEFO and NSECM.
                        cmdStoredProc = mvarDB.GetStoredProcCommand("P_UF_GEN_PBS_COMM_BILLTEST");
                        mvarDB.AddInParameter(cmdStoredProc, "P_FIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                        mvarDB.AddInParameter(cmdStoredProc, "P_FIN_YEAR", DbType.String, _CurrentUser.FinancialYear);
                        mvarDB.AddInParameter(cmdStoredProc, "P_EXCHANGE_NAME", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                        mvarDB.AddInParameter(cmdStoredProc, "P_GROUP_CODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                        mvarDB.AddInParameter(cmdStoredProc, "P_SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BROK_PREFIX_SERIES", DbType.String, PrefixSeriesOld);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BILL_DRPOST_DATE", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                        mvarDB.AddInParameter(cmdStoredProc, "P_BILL_CRPOST_DATE", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);

                        int retValMBF = mvarDB.ExecuteNonQuery(cmdStoredProc);
                        retVal = _CurrentUser.DatabaseSuccess;
                    }

                    // Runs after whichever posting procedure ran, with its own command. Its
                    // returned text is ignored, so a failed update leaves retVal as success. If
                    // the posting procedure throws, this step is skipped.
                    string updatzalriFenSeries = UpdateBillPrefix(objBillDataGenerationEntity);
                }
            }
            catch (Exception ex)
            {
                // Replaces any success text with the exception message.
                retVal = ex.Message;
            }
            finally
            {
                if (cmdStoredProc != null) cmdStoredProc.Dispose();
            }
            return retVal;
        }

        /// <summary>
        /// Writes the debit posting date into BROKER_BILLDATE and the credit posting date into
        /// BROKER_PROCESSDATE. It does this on every series row matching firm, exchange, group and
        /// settlement. The filter has no financial-year condition. Returns DatabaseSuccess or the
        /// exception message.
        /// </summary>
        public string UpdateBillPrefix(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string result = null;
            System.Data.Common.DbCommand cmdSQL = null;
            string sqlInsertString = "";
            
            try
            {
               
                // The colon-prefixed placeholders are Oracle bind syntax; the AddInParameter calls
                // below give the same names without the colon.
                sqlInsertString = "Update MST_PMS_BROKERNEW_SERIES SET BROKER_BILLDATE=:P_BILLDATE, BROKER_PROCESSDATE =:P_PROCESSDATE";
                sqlInsertString += " WHERE BROKER_COMPANY_CODE = :P_FIRM_NO AND BROKER_EXCHANGENAME=:P_EXCHANGE_NAME AND BROKER_GROUPCODE=:P_GROUP_CODE ";
                sqlInsertString += " AND BROKER_SETTLEMENT=:P_SETTLEMENT";

                cmdSQL = mvarDB.GetSqlStringCommand(sqlInsertString);
                // The bill date comes from the debit posting date and the process date from the
                // credit posting date.
                mvarDB.AddInParameter(cmdSQL, "P_BILLDATE", DbType.Date, objBillDataGenerationEntity.BillDrPostingDate);
                mvarDB.AddInParameter(cmdSQL, "P_PROCESSDATE", DbType.Date, objBillDataGenerationEntity.BillCrPostingDate);
                mvarDB.AddInParameter(cmdSQL, "P_FIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(cmdSQL, "P_EXCHANGE_NAME", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(cmdSQL, "P_GROUP_CODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                mvarDB.AddInParameter(cmdSQL, "P_SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    
                // The affected-row count is not checked, so an update that matches zero rows still
                // returns DatabaseSuccess.
                int result1 = mvarDB.ExecuteNonQuery(cmdSQL);
                result = _CurrentUser.DatabaseSuccess;
              
            }
            catch (Exception ex)
            {
                                
                // The error text is returned as the result instead of being thrown.
                result = ex.Message;
            }
            finally
            {
                if (cmdSQL != null) cmdSQL.Dispose();
            }
            return result;
        }

        public string Execute_SubBrokPosting(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string result = null;
            // Uses objLDUtility.gcConn directly instead of mvarDB, and the connection must already
            // be open for BeginTransaction. The command and transaction are created before the try
            // block, so a failure here propagates to the caller instead of being returned as text.
            OracleCommand cmdOracle = objLDUtility.gcConn.CreateCommand();
            OracleTransaction oraTran = null;
            oraTran = objLDUtility.gcConn.BeginTransaction();
            cmdOracle.Transaction = oraTran;
            cmdOracle.CommandType = CommandType.StoredProcedure;
            cmdOracle.Connection = objLDUtility.gcConn;
            cmdOracle.Transaction = oraTran;
            // With BindByName false, Oracle binds parameters by position, so the order of the
            // Parameters.Add calls must match the procedure's argument order, not the names given.
            // ArrayBindCount 0 means a single execution rather than array binding.
            cmdOracle.ArrayBindCount = 0;
            cmdOracle.BindByName = false;

   
            // The NSEDEFO group code is what gets sent as P_USERID.
            string strCheckCustodianGroup = GlobalVariable._GroupNSEDEFO;
            int intHoldingSettlement;

            // The holding settlement is always sent as 0.
            intHoldingSettlement = 0;
            try
            {
                // Unlike Execute_FinancialPosting, this test does not exclude BSECM, so BSECM goes
                // to PPBS_OPENSUBBROK_BILLPOST. Only NSECAS, NSEFO, BSEFO and NSECM use the TEST
                // procedure.
                if (objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupNSECAS && objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupNSEFO && objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupBSEFO && objBillDataGenerationEntity.GroupCode != GlobalVariable._GroupNSECM)
                {
                    cmdOracle.CommandText = "PPBS_OPENSUBBROK_BILLPOST";
                    cmdOracle.Parameters.Add(new OracleParameter("P_FIRM_NO", OracleDbType.Char)).Value = _CurrentUser.FirmNumber;
                    cmdOracle.Parameters.Add(new OracleParameter("P_FIN_YEAR", OracleDbType.Char)).Value = _CurrentUser.FinancialYear;
                    cmdOracle.Parameters.Add(new OracleParameter("P_EXCHANGE_NAME", OracleDbType.Char)).Value = objBillDataGenerationEntity.ExchangeName;
                    cmdOracle.Parameters.Add(new OracleParameter("P_BOOKTYPE", OracleDbType.Char)).Value = objBillDataGenerationEntity.BookType;
                    cmdOracle.Parameters.Add(new OracleParameter("P_GROUP_CODE", OracleDbType.Char)).Value = objBillDataGenerationEntity.GroupCode;
                    cmdOracle.Parameters.Add(new OracleParameter("P_SETTLEMENT", OracleDbType.NChar)).Value = objBillDataGenerationEntity.Settlement;
                    cmdOracle.Parameters.Add(new OracleParameter("P_FROM_DATE", OracleDbType.Date)).Value = objBillDataGenerationEntity.FromDate;
                    // FromDate is sent a second time as the posting date. This makes 11 positional
                    // parameters in this branch.
                    cmdOracle.Parameters.Add(new OracleParameter("P_POSTINGDATE", OracleDbType.Date)).Value = objBillDataGenerationEntity.FromDate;
                    cmdOracle.Parameters.Add(new OracleParameter("P_HOLDINGSETTLEMENT", OracleDbType.NChar)).Value = intHoldingSettlement;
                    cmdOracle.Parameters.Add(new OracleParameter("P_USERID", OracleDbType.Char)).Value = strCheckCustodianGroup;
                    // The boolean flag is sent as 1 for true and 0 for false.
                    OracleParameter o = cmdOracle.Parameters.Add(new OracleParameter("P_REGSUBBROKONLY", OracleDbType.NChar));
                    o.Value = objBillDataGenerationEntity.RegSubBrokOnly ? 1 : 0;


                    int retValPBS = cmdOracle.ExecuteNonQuery();

                    result = _CurrentUser.DatabaseSuccess;
                }
                else
                {
                    // This branch has no P_POSTINGDATE, so it binds 10 positional parameters. Keep
                    // that in mind if arguments are reordered.
                    cmdOracle.CommandText = "PPBS_OPENSUBBROK_BILLPOSTTEST";
                    cmdOracle.Parameters.Add(new OracleParameter("P_FIRM_NO", OracleDbType.Char)).Value = _CurrentUser.FirmNumber;
                    cmdOracle.Parameters.Add(new OracleParameter("P_FIN_YEAR", OracleDbType.Char)).Value = _CurrentUser.FinancialYear;
                    cmdOracle.Parameters.Add(new OracleParameter("P_EXCHANGE_NAME", OracleDbType.Char)).Value = objBillDataGenerationEntity.ExchangeName;
                    cmdOracle.Parameters.Add(new OracleParameter("P_BOOKTYPE", OracleDbType.Char)).Value = objBillDataGenerationEntity.BookType;
                    cmdOracle.Parameters.Add(new OracleParameter("P_GROUP_CODE", OracleDbType.Char)).Value = objBillDataGenerationEntity.GroupCode;
                    cmdOracle.Parameters.Add(new OracleParameter("P_SETTLEMENT", OracleDbType.NChar)).Value = objBillDataGenerationEntity.Settlement;
                    cmdOracle.Parameters.Add(new OracleParameter("P_FROM_DATE", OracleDbType.Date)).Value = objBillDataGenerationEntity.FromDate;
                    cmdOracle.Parameters.Add(new OracleParameter("P_HOLDINGSETTLEMENT", OracleDbType.NChar)).Value = intHoldingSettlement;
                    cmdOracle.Parameters.Add(new OracleParameter("P_USERID", OracleDbType.Char)).Value = strCheckCustodianGroup;
                    cmdOracle.Parameters.Add(new OracleParameter("P_REGSUBBROKONLY", OracleDbType.NChar)).Value = (objBillDataGenerationEntity.RegSubBrokOnly) ? 1 : 0;



                    cmdOracle.ExecuteNonQuery();

                    result = _CurrentUser.DatabaseSuccess;


                }

                // Receives the same command, which still holds this branch's command text and
                // parameters, and the open transaction so its work joins the same unit. Its
                // returned text is ignored.
                string updateOpenSubBil = Execute_UseSelectSeries(objBillDataGenerationEntity, cmdOracle, oraTran);

                // Commits only after the bill-post procedure and the series step have both
                // finished without throwing; their work is committed together.
                oraTran.Commit();
            }
            catch (Exception ex)
            {
                // Writes the message and stack trace to the log file before rolling back.
                bllBase.FileWrite("Bill Generation Insert Error :", ex.Message + "StackTace:" + ex.StackTrace);
                result = ex.Message;
                // Undoes everything done through this transaction, including the work of
                // Execute_UseSelectSeries.
                oraTran.Rollback();
            }
            // Returns DatabaseSuccess when both steps committed, otherwise the exception message.
            return result;
        }

        #endregion
    }
}
