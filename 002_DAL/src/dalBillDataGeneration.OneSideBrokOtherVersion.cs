/*
 * Assigns one-side brokerage and brokerage/processing fees to bill data by running stored
 * procedures. Each method sends four listed group codes to one procedure and every other code,
 * null included, to its cash variant. It binds firm and financial year from _CurrentUser and the
 * other values from the entity, then runs the procedure without reading any rows. Neither method
 * throws: both return an empty string on success or the exception message on failure, so callers
 * must check the string. The two methods share only the class members MsSQLdatabase and
 * _CurrentUser, and neither calls the other.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public partial class dalBillDataGeneration
    {
        /// <summary>
        /// Returns "" once the procedure has run, or the caught exception's message. For example,
        /// GroupCode "013" runs USP_BILLDATA_ASSIGN_ONESIDEBRK, while "014" runs the _CASH
        /// procedure.
        /// </summary>
        public string Execute_OneSideBrok(Model.BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string Msg = null;
            System.Data.Common.DbCommand MsSQLCommand = null;
            try
            {

                // The string equality is ordinal and case-sensitive, so "007b" or " 007" takes the
                // cash branch. A null GroupCode also falls through to the else branch and is bound
                // as the @GROUPCODE value there.
                if (objBillDataGenerationEntity.GroupCode == "007" || objBillDataGenerationEntity.GroupCode == "007B" || objBillDataGenerationEntity.GroupCode == "013" || objBillDataGenerationEntity.GroupCode == "LDLTS")
                {
                    MsSQLCommand = MsSQLdatabase.GetStoredProcCommand("USP_BILLDATA_ASSIGN_ONESIDEBRK");
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@FIRMID", DbType.String, _CurrentUser.FirmNumber);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    // The entity flag is a bool but the parameter is declared Int32, so it is sent
                    // as 1 or 0.
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@OptionPreCheck", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck? 1 :0);                    
                    // The affected-row count is not used. Success depends only on whether
                    // ExecuteNonQuery throws, so updating zero rows still returns "".
                    int rowsUpdated = MsSQLdatabase.ExecuteNonQuery(MsSQLCommand);
                    Msg = "";
                }

                else
                {
                    MsSQLCommand = MsSQLdatabase.GetStoredProcCommand("USP_BILLDATA_ASSIGN_ONESIDEBRK_CASH");
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@FIRMID", DbType.String, _CurrentUser.FirmNumber);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@OptionPreCheck", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    // Only the cash procedure gets @IncludeBF, so IncludeBF has no effect for the
                    // four listed group codes.
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@IncludeBF", DbType.Int32, objBillDataGenerationEntity.IncludeBF ? 1 : 0);
                    int rowsUpdated = MsSQLdatabase.ExecuteNonQuery(MsSQLCommand);
                    Msg = "";
                }
            }
            catch (Exception ex)
            {
                // Every exception, including connection or parameter errors, is caught here and
                // returned as text instead of being rethrown.
                Msg = ex.Message;
            }
            finally
            {
                // The command is disposed on success and on failure. It is still null if
                // GetStoredProcCommand threw before the assignment.
                if (MsSQLCommand != null) MsSQLCommand.Dispose();
            }
            return Msg;
        }



        public string Execute_BrokProssingFees(Model.BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string Msg = null;
            System.Data.Common.DbCommand MsSQLCommand = null;
            try
            {

                // This list of group codes must match the one in Execute_OneSideBrok. Otherwise a
                // group could use the non-cash brokerage procedure but the cash fee procedure, or
                // the other way round.
                if (objBillDataGenerationEntity.GroupCode == "007" || objBillDataGenerationEntity.GroupCode == "007B" || objBillDataGenerationEntity.GroupCode == "013" || objBillDataGenerationEntity.GroupCode == "LDLTS")
                {
                    MsSQLCommand = MsSQLdatabase.GetStoredProcCommand("USP_BILLDATA_ASSIGN_BrokProssingFees");
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@FIRMID", DbType.String, _CurrentUser.FirmNumber);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@OptionPreCheck", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    // The bool is sent as 1 or 0 to match the Int32 parameter type.
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@ChgOrderBrokProsFees", DbType.Int32, objBillDataGenerationEntity.ChgOrderBrokProsFees ? 1 : 0);
                    int rowsUpdated = MsSQLdatabase.ExecuteNonQuery(MsSQLCommand);
                    Msg = "";
                }

                else
                {
                    MsSQLCommand = MsSQLdatabase.GetStoredProcCommand("USP_BILLDATA_ASSIGN_BrokProssingFees_Cash");
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@FIRMID", DbType.String, _CurrentUser.FirmNumber);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@SETTLEMENT", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@OptionPreCheck", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    MsSQLdatabase.AddInParameter(MsSQLCommand, "@ChgOrderBrokProsFees", DbType.Int32, objBillDataGenerationEntity.ChgOrderBrokProsFees ? 1 : 0);
                    // As above, the row count is ignored and only an exception changes the
                    // returned message.
                    int rowsUpdated = MsSQLdatabase.ExecuteNonQuery(MsSQLCommand);
                    Msg = "";
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed and its message becomes the return value, so callers
                // see a failure only if they test for a non-empty string.
                Msg = ex.Message;
            }
            finally
            {
                if (MsSQLCommand != null) MsSQLCommand.Dispose();
            }
            return Msg;
        }
    }
}
