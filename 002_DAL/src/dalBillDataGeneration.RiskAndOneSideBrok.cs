/*
 * Runs several bill-generation steps against the database. Each public method builds one
 * stored-procedure command from the entity and from the current user's firm and year, executes it
 * with ExecuteNonQuery, and turns any exception into its message. Execute_Risk,
 * Execute_OneSideBrok and Execute_BrokProssingFees send TYP01, TYP05, EQ0020 and TYP10 to a second
 * procedure and every other group code to the first. The two minimum-parameter methods split on
 * TYP01 alone, write a history entry before executing, and pass only the firm and a bill date. All
 * methods use mvarDB and _CurrentUser from the class's other parts and dispose the command in
 * finally, so the caller reads the outcome from the returned string.
 */
using DAL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using Model;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        // Execute_Risk
        public string Execute_Risk(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // The result starts as null and becomes "S" only after ExecuteNonQuery returns, so a
            // caller sees "S" on success and an exception message on failure.
            string returnMsg = null;
            // The command is declared outside the try so that finally can dispose it; it stays
            // null if GetStoredProcCommand throws, which is why the disposal is guarded.
            DbCommand dbCommand = null;
            try
            {
                // The single & evaluates all four comparisons but gives the same result as &&
                // here. For example, "TYP02" passes every test and runs the report procedure,
                // while "TYP05" fails one and falls to the else. The comparison is ordinal and
                // case-sensitive, so "typ05" counts as unlisted, and a null GroupCode is unequal
                // to every literal and takes this branch.
                if (objBillDataGenerationEntity.GroupCode != "TYP01" & objBillDataGenerationEntity.GroupCode != "TYP05" & objBillDataGenerationEntity.GroupCode != "EQ0020" & objBillDataGenerationEntity.GroupCode != "TYP10")
                {
                    dbCommand = mvarDB.GetStoredProcCommand("ld_ProcessRiskParamReport");

                    // Firm and financial year come from the logged-in user rather than the entity,
                    // so the same entity run under different users can act on different data.
                    mvarDB.AddInParameter(dbCommand, "FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, "FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, "EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, "BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(dbCommand, "GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, "SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    // The flag is sent as an Int32 of 0 or 1 rather than as a boolean parameter.
                    mvarDB.AddInParameter(dbCommand, "IS_OPTION_PRE_CHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);

                    // The affected-row count is not inspected; any run that completes without an
                    // exception counts as success.
                    int value = mvarDB.ExecuteNonQuery(dbCommand);
                    returnMsg = "S";
                }
                else
                {
                    // This branch passes the same seven parameters in the same order, and only the
                    // procedure name differs from the report branch.
                    dbCommand = mvarDB.GetStoredProcCommand("ld_ProcessRiskUDF_User");

                    mvarDB.AddInParameter(dbCommand, "FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, "FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, "EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, "BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(dbCommand, "GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, "SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(dbCommand, "IS_OPTION_PRE_CHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);

                    int value = mvarDB.ExecuteNonQuery(dbCommand);
                    returnMsg = "S";
                }
            }
            catch (Exception ex)
            {
                // Only the message is returned, without the exception type or stack trace, and
                // finally still disposes the command.
                returnMsg = ex.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return returnMsg;
        }

        // Execute_Minimum01
        public string Execute_Minimum01(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // No path in this method assigns "S", so it returns null on success and the exception
            // message on failure. Callers must test for null here, not for "S".
            string returnMsg = null;
            DbCommand dbCommand = null;
            try
            {
                // Only TYP01 selects the report procedure, and every other code, including TYP05,
                // EQ0020 and TYP10, goes to the plain one. This is a narrower split than the
                // four-code test in Execute_Risk.
                if (objBillDataGenerationEntity.GroupCode == "TYP01")
                {
                    dbCommand = mvarDB.GetStoredProcCommand("ld_ProcessMinimumParam01Report");

                    // The history entry is written before the procedure runs, so it is recorded
                    // even if execution later fails. If OptionHistory itself throws, the procedure
                    // never runs and that exception's message is returned.
                    new dalLDClassLibrary(_CurrentUser).OptionHistory(Model.HistoryModuleName.BillProcessMiniParam01, "Process. Exch:" + objBillDataGenerationEntity.ExchangeName + " GrpCode: " + objBillDataGenerationEntity.GroupCode + " GrpCode: " + objBillDataGenerationEntity.Settlement.ToString() + " Date:", 292, "NSE", "", "", 0, true, 1);
                }
                else
                {
                    dbCommand = mvarDB.GetStoredProcCommand("ld_ProcessMinimumParam01");

                    // This call is identical to the one in the TYP01 branch, so the history entry
                    // does not show which procedure was chosen.
                    new dalLDClassLibrary(_CurrentUser).OptionHistory(Model.HistoryModuleName.BillProcessMiniParam01, "Process. Exch:" + objBillDataGenerationEntity.ExchangeName + " GrpCode: " + objBillDataGenerationEntity.GroupCode + " GrpCode: " + objBillDataGenerationEntity.Settlement.ToString() + " Date:", 292, "NSE", "", "", 0, true, 1);
                }

                // Parameters are added after the branch because both procedures take the same two
                // inputs.
                mvarDB.AddInParameter(dbCommand, "FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                // EQ0020 selects TransactionDate and any other code selects FromDate. Traced
                // through the earlier branch, TYP01 runs the report procedure with FromDate, while
                // EQ0020 runs the plain procedure with TransactionDate.
                mvarDB.AddInParameter(dbCommand, "BILLDATE", DbType.Date, (objBillDataGenerationEntity.GroupCode == "EQ0020") ? objBillDataGenerationEntity.TransactionDate : objBillDataGenerationEntity.FromDate);

                int value = mvarDB.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                returnMsg = ex.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return returnMsg;
        }

        // Execute_GenderMinimum01
        public string Execute_GenderMinimum01(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string returnMsg = null;
            DbCommand dbCommand = null;
            try
            {
                // This follows the same TYP01 split, logging and parameters as Execute_Minimum01
                // but targets the LD_PROCESS_MINIMUM_PARAM_01 pair. It logs under the same
                // BillProcessMiniParam01 module with the same text, so history cannot tell the two
                // methods apart.
                if (objBillDataGenerationEntity.GroupCode == "TYP01")
                {
                    dbCommand = mvarDB.GetStoredProcCommand("LD_PROCESS_MINIMUM_PARAM_01_SR");

                    new dalLDClassLibrary(_CurrentUser).OptionHistory(Model.HistoryModuleName.BillProcessMiniParam01, "Process. Exch:" + objBillDataGenerationEntity.ExchangeName + " GrpCode: " + objBillDataGenerationEntity.GroupCode + " GrpCode: " + objBillDataGenerationEntity.Settlement.ToString() + " Date:", 292, "NSE", "", "", 0, true, 1);
                }
                else
                {
                    dbCommand = mvarDB.GetStoredProcCommand("LD_PROCESS_MINIMUM_PARAM_01");

                    new dalLDClassLibrary(_CurrentUser).OptionHistory(Model.HistoryModuleName.BillProcessMiniParam01, "Process. Exch:" + objBillDataGenerationEntity.ExchangeName + " GrpCode: " + objBillDataGenerationEntity.GroupCode + " GrpCode: " + objBillDataGenerationEntity.Settlement.ToString() + " Date:", 292, "NSE", "", "", 0, true, 1);
                }

                mvarDB.AddInParameter(dbCommand, "FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                // The date rule matches Execute_Minimum01: TransactionDate for EQ0020 and FromDate
                // for every other code.
                mvarDB.AddInParameter(dbCommand, "BILLDATE", DbType.Date, (objBillDataGenerationEntity.GroupCode == "EQ0020") ? objBillDataGenerationEntity.TransactionDate : objBillDataGenerationEntity.FromDate);

                int value = mvarDB.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                // As in Execute_Minimum01, success leaves the result null because "S" is never
                // assigned.
                returnMsg = ex.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return returnMsg;
        }

        // Execute_OneSideBrok
        public string Execute_OneSideBrok(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string returnMsg = null;
            DbCommand dbCommand = null;
            try
            {
                // This is the same four-code test as Execute_Risk, so the two methods always take
                // matching branches for a given group code.
                if (objBillDataGenerationEntity.GroupCode != "TYP01" & objBillDataGenerationEntity.GroupCode != "TYP05" & objBillDataGenerationEntity.GroupCode != "EQ0020" & objBillDataGenerationEntity.GroupCode != "TYP10")
                {
                    dbCommand = mvarDB.GetStoredProcCommand("ld_ProcessOneSideBrokReport");

                    mvarDB.AddInParameter(dbCommand, "FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, "FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, "EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, "BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(dbCommand, "GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, "SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(dbCommand, "IS_OPTION_PRE_CHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    // The row count is ignored here as well; completion without an exception is
                    // the only success signal.
                    int value = mvarDB.ExecuteNonQuery(dbCommand);
                    returnMsg = "S";
                }
                else
                {
                    // Only this branch adds IS_INCLUDES_BROK_SLAB, so the report procedure
                    // receives seven parameters and this one eight. A change to the parameter list
                    // must be made in both branches where they overlap.
                    dbCommand = mvarDB.GetStoredProcCommand("ld_ProcessOneSideBrokUDF");

                    mvarDB.AddInParameter(dbCommand, "FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, "FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, "EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, "BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(dbCommand, "GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, "SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(dbCommand, "IS_OPTION_PRE_CHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    // IncludeBF is sent as 0 or 1, in the same way as the option pre-check flag.
                    mvarDB.AddInParameter(dbCommand, "IS_INCLUDES_BROK_SLAB", DbType.Int32, objBillDataGenerationEntity.IncludeBF ? 1 : 0);

                    int value = mvarDB.ExecuteNonQuery(dbCommand);
                    returnMsg = "S";
                }
            }
            catch (Exception ex)
            {
                returnMsg = ex.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return returnMsg;
        }

        // Execute_BrokProssingFees
        public string Execute_BrokProssingFees(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string returnMsg = null;
            DbCommand dbCommand = null;
            try
            {
                // The four-code split matches Execute_Risk and Execute_OneSideBrok, so unlisted
                // codes run ld_ProcessBrokProssingFees and listed ones run the UDF variant.
                if (objBillDataGenerationEntity.GroupCode != "TYP01" & objBillDataGenerationEntity.GroupCode != "TYP05" & objBillDataGenerationEntity.GroupCode != "EQ0020" & objBillDataGenerationEntity.GroupCode != "TYP10")
                {
                    dbCommand = mvarDB.GetStoredProcCommand("ld_ProcessBrokProssingFees");

                    mvarDB.AddInParameter(dbCommand, "FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, "FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, "EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, "BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(dbCommand, "GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, "SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(dbCommand, "IS_OPTION_PRE_CHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    // Unlike Execute_OneSideBrok, both branches pass IS_INCLUDES_CHG_ORDER from
                    // ChgOrderBrokProsFees, so the two procedures take the same eight parameters.
                    mvarDB.AddInParameter(dbCommand, "IS_INCLUDES_CHG_ORDER", DbType.Int32, objBillDataGenerationEntity.ChgOrderBrokProsFees ? 1 : 0);
                    int value = mvarDB.ExecuteNonQuery(dbCommand);
                    returnMsg = "S";
                }
                else
                {
                    dbCommand = mvarDB.GetStoredProcCommand("ld_ProcessBrokProssingFeesUDF");

                    mvarDB.AddInParameter(dbCommand, "FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, "FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, "EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, "BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(dbCommand, "GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, "SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(dbCommand, "IS_OPTION_PRE_CHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    // This repeats the report branch's change-order flag, so the same entity
                    // drives both procedures identically apart from the procedure name.
                    mvarDB.AddInParameter(dbCommand, "IS_INCLUDES_CHG_ORDER", DbType.Int32, objBillDataGenerationEntity.ChgOrderBrokProsFees ? 1 : 0);
                    int value = mvarDB.ExecuteNonQuery(dbCommand);
                    returnMsg = "S";
                }
            }
            catch (Exception ex)
            {
                // Errors from creating the command, adding parameters or executing all end here
                // and are returned as text rather than rethrown.
                returnMsg = ex.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            // The result is "S" on success or the captured message, and finally has disposed the
            // command by this point.
            return returnMsg;
        }
    }
}
