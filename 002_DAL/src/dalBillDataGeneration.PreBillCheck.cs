/*
 * Runs bill-generation steps against the database for one exchange, group code and settlement.
 * PreBillCheck counts transaction dates on or after the audited date of the matching entry-status
 * rows and throws if any exist. The Execute methods call stored procedures with the firm and
 * financial year of _CurrentUser plus fields of the entity. Execute_GCashRoundoff and
 * Execute_cashordforabml go through mvarDB, while Execute_foordplusnorbrok opens its own Oracle
 * connection and transaction. The Execute methods never throw to the caller: they return
 * Main_Constants.Success_Status or the exception message.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Model;
using DAL;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        /// <summary>
        /// Builds a count query and throws when the count is above zero. A null table, an empty
        /// table or a count of zero lets the method return normally.
        /// </summary>
        private void PreBillCheck(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string strSql = "";
            // UNION ALL keeps duplicate dates, so a date found in both tables is counted twice;
            // only zero versus non-zero matters below.
            strSql = " SELECT COUNT(*) CNT FROM(";
            strSql = strSql + " SELECT TRANSACT_DATE FROM DLYTRANSACT";
            strSql = strSql + " UNION ALL";
            strSql = strSql + " SELECT TRANSACT_DATE FROM DLYTRANSDESKDATE";
            strSql = strSql + " ) CN";
            strSql = strSql + " INNER JOIN";
            // The audited date is turned into text in year-month-day form before it is compared
            // with TRANSACT_DATE.
            strSql = strSql + " (SELECT NVL(TO_CHAR(AUDITED_DATE,'RRRR-MM-DD'),'') AUDITEDDATE FROM GCALENTRYSTATUS";
            // Single quotes are doubled so each value stays inside its SQL literal, and a null
            // firm number or exchange name becomes empty text. GroupCode is padded to two
            // characters, so "A" is matched as "A ". Settlement is written as a bare number.
            strSql = strSql + " WHERE GC_LICVAL = '" + (_CurrentUser.FirmNumber ?? "").Replace("'", "''") + "' AND EXCHANGE = '" + (objBillDataGenerationEntity.ExchangeName ?? "").Replace("'", "''") + "' AND CONSTITUENT_CODE = '" + objBillDataGenerationEntity.GroupCode.PadRight(2).Replace("'", "''") + "' AND SETTLEMENT = " + objBillDataGenerationEntity.Settlement.ToString() + ") DT ON CN.TRANSACT_DATE >= DT.AUDITEDDATE";
            DataTable dt = new dalLDClassLibrary(_CurrentUser).LD_DataTable(strSql, true);
            // Only the CNT column of the first row is read.
            if ((dt != null && dt.Rows.Count > 0) && (Convert.ToInt32(dt.Rows[0]["CNT"]) > 0))
            {
                // The query text is logged under the Execute_GCashRoundoff label before the
                // exception leaves the method.
                bllBase.WriteLog("Execute_GCashRoundoff", strSql, "Information");
                throw new Exception("Bill cannot be generated unless when pre-bill has been generated upon entry audit.");
            }
        }
        /// <summary>
        /// Runs the round-off procedure for the bill date once, with pRegenerate fixed at 0. An
        /// option-history entry is written before and after the call.
        /// </summary>
        public string Execute_GCashRoundoff(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string ReturnValue = null;
            DbCommand LdDbCommand = null;

            try
            {
                // FromDate.Date drops the time, but when it is concatenated it still prints with a
                // midnight time part.
                new dalLDClassLibrary(_CurrentUser).OptionHistory("STPROC-F_CB_GENERATE_ROUNDOFF", "codednarr1.F_CB_GENERATE_ROUNDOFF api " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.FromDate.Date + " 1 start", 292, "", "", "", 0, true, 1);

                LdDbCommand = mvarDB.GetStoredProcCommand("codednarr1.F_CB_GENERATE_ROUNDOFF");
                mvarDB.AddInParameter(LdDbCommand, "p_Exchange_Firm_Id", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(LdDbCommand, "p_FinancialYear", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(LdDbCommand, "pExchange", DbType.String, objBillDataGenerationEntity.ExchangeName);
                // .Date sends midnight of FromDate, whatever time the entity carries.
                mvarDB.AddInParameter(LdDbCommand, "pBillDate", DbType.DateTime, objBillDataGenerationEntity.FromDate.Date);
                mvarDB.AddInParameter(LdDbCommand, "pRegenerate", DbType.Int32, 0);

                Int32 rowsAffected = mvarDB.ExecuteNonQuery(LdDbCommand);
                ReturnValue = Main_Constants.Success_Status;
                // The end entry is written only after ExecuteNonQuery succeeds, so a failed run
                // leaves a start entry with no matching end entry.
                new dalLDClassLibrary(_CurrentUser).OptionHistory("STPROC-F_CB_GENERATE_ROUNDOFF", "codednarr1.F_CB_GENERATE_ROUNDOFF api " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.FromDate.Date + " 1 end", 292, "", "", "", 0, true, 1);
            }
            catch (Exception exg)
            {
                // Callers must compare the result with Main_Constants.Success_Status, because any
                // other text is an error message.
                ReturnValue = exg.Message;
            }
            finally
            {
                if (LdDbCommand != null) { LdDbCommand.Dispose(); }
            }
            return ReturnValue;
        }


        /// <summary>
        /// Runs two order procedures in a fixed order, then a third when nOrderbrokacrosstran is 1.
        /// All three get the same seven parameters. A failure at any step stops the chain.
        /// </summary>
        public string Execute_cashordforabml(BillDataGenerationEntity objBillDataGenerationEntity, int nOrderbrokacrosstran)
        {
            string ReturnValue = null;
            DbCommand LdDbCommand = null;
            int pSettlesMismatch = 0;

            // pSettlesMismatch is 1 for the three listed _gcLicval values or when myCondition is
            // true.
            if (objBillDataGenerationEntity._gcLicval == "0875" || objBillDataGenerationEntity._gcLicval == "D452" || objBillDataGenerationEntity._gcLicval == "D455" || objBillDataGenerationEntity.myCondition)
                pSettlesMismatch = 1;
            // This check runs after the first one, so "3ECA" yields 2 even when myCondition is
            // true. Every other case stays 0.
            if (objBillDataGenerationEntity._gcLicval == "3ECA")
                pSettlesMismatch = 2;

            try
            {
                LdDbCommand = mvarDB.GetStoredProcCommand("codednarr1.f_cash_ord_for_PRIDERA_PlusNORBrok");
                mvarDB.AddInParameter(LdDbCommand, "p_Exchange_Firm_Id", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(LdDbCommand, "p_FinancialYear", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(LdDbCommand, "p_EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(LdDbCommand, "p_BookType", DbType.String, objBillDataGenerationEntity.BookType);
                mvarDB.AddInParameter(LdDbCommand, "p_SegmentId", DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2));
                mvarDB.AddInParameter(LdDbCommand, "p_Settls_Number", DbType.Int32, objBillDataGenerationEntity.Settlement);
                mvarDB.AddInParameter(LdDbCommand, "p_SettlesMismatch", DbType.Int32, pSettlesMismatch);

                Int32 rowsAffected = mvarDB.ExecuteNonQuery(LdDbCommand);
                ReturnValue = Main_Constants.Success_Status;

                // Records the exchange name, padded group code, settlement and flag once the first
                // procedure has run.
                objLDUtility.WriteToErrorLog("p_Exchange_Firm_Id " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode.PadRight(2) + " " + objBillDataGenerationEntity.Settlement.ToString() + " " + pSettlesMismatch.ToString(), "", "", "", "", "");

                // The second procedure runs only if the first returned without an exception.
                LdDbCommand = mvarDB.GetStoredProcCommand("codednarr1.f_cash_ord_for_PRIDERA_NORBrok");
                mvarDB.AddInParameter(LdDbCommand, "p_Exchange_Firm_Id", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(LdDbCommand, "p_FinancialYear", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(LdDbCommand, "p_EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(LdDbCommand, "p_BookType", DbType.String, objBillDataGenerationEntity.BookType);
                mvarDB.AddInParameter(LdDbCommand, "p_SegmentId", DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2));
                mvarDB.AddInParameter(LdDbCommand, "p_Settls_Number", DbType.Int32, objBillDataGenerationEntity.Settlement);
                mvarDB.AddInParameter(LdDbCommand, "p_SettlesMismatch", DbType.Int32, pSettlesMismatch);
                rowsAffected = mvarDB.ExecuteNonQuery(LdDbCommand);
                ReturnValue = Main_Constants.Success_Status;

                // Any value other than 1 skips the third procedure.
                if (nOrderbrokacrosstran == 1)
                {
                    // Writes a marker with the unpadded group code and the current time before the
                    // third call.
                    bllBase.FileWrite(Main_Constants.TestDB_DataAccessLayer, "PreReq SegmentId " + objBillDataGenerationEntity.GroupCode + " " + DateTime.Now.ToString());

                    LdDbCommand = mvarDB.GetStoredProcCommand("codednarr1.F_Gen_Order_Broker_Cross_PreReq");
                    mvarDB.AddInParameter(LdDbCommand, "p_Exchange_Firm_Id", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(LdDbCommand, "p_FinancialYear", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(LdDbCommand, "p_EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(LdDbCommand, "p_BookType", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(LdDbCommand, "p_SegmentId", DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2));
                    mvarDB.AddInParameter(LdDbCommand, "p_Settls_Number", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(LdDbCommand, "p_SettlesMismatch", DbType.Int32, pSettlesMismatch);
                    rowsAffected = mvarDB.ExecuteNonQuery(LdDbCommand);
                    ReturnValue = Main_Constants.Success_Status;
                }

            }
            catch (Exception exg)
            {
                // No transaction wraps these calls, so a procedure that ran before the failing one
                // keeps its effect.
                ReturnValue = exg.Message;
                // Logs the unpadded group code together with the exception text and stack trace.
                objLDUtility.WriteToErrorLog("p_Exchange_Firm_Id " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + " " + exg.Message + " " + exg.StackTrace, "", "", "", "", "");
            }
            finally
            {
                if (LdDbCommand != null) { LdDbCommand.Dispose(); }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Calls the same first procedure as Execute_cashordforabml, but on objLDUtility.gcConn
        /// inside an explicit transaction. Here pSettlesMismatch is only ever 0 or 2.
        /// </summary>
        public string Execute_foordplusnorbrok(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string ReturnValue = null;
            DbCommand LdDbCommand = null;

            try
            {
                int pSettlesMismatch = 0;

                if (objBillDataGenerationEntity._gcLicval == "3ECA")
                    pSettlesMismatch = 2;

                // The start entry reuses the round-off option key while its text names this
                // procedure and its arguments.
                new dalLDClassLibrary(_CurrentUser).OptionHistory("STPROC-F_CB_GENERATE_ROUNDOFF", "codednarr1.f_cash_ord_for_PRIDERA_PlusNORBrok api " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + " " + pSettlesMismatch.ToString() + " api start", 292, "", "", "", 0, true, 1);

                // Called before gcConn is used, because the command and the transaction below are
                // created from that connection.
                DBConnection.Initconnection(_CurrentUser, objLDUtility, "");
                OracleCommand LdDbCommandNew = objLDUtility.gcConn.CreateCommand();

                OracleTransaction Mytransaction = null;
                Mytransaction = objLDUtility.gcConn.BeginTransaction();
                LdDbCommandNew.Transaction = Mytransaction;

                LdDbCommandNew.CommandType = CommandType.StoredProcedure;
                LdDbCommandNew.Connection = objLDUtility.gcConn;
                LdDbCommandNew.Transaction = Mytransaction;
                // ArrayBindCount 0 executes the procedure once with scalar values.
                LdDbCommandNew.ArrayBindCount = 0;
                // With BindByName false, parameters bind by position, so the order of the Add
                // calls below must match the procedure's parameter order.
                LdDbCommandNew.BindByName = false;
                LdDbCommandNew.CommandText = "codednarr1.f_cash_ord_for_PRIDERA_PlusNORBrok";

                LdDbCommandNew.Parameters.Add(new OracleParameter("p_Exchange_Firm_Id", OracleDbType.Char)).Value = _CurrentUser.FirmNumber;
                LdDbCommandNew.Parameters.Add(new OracleParameter("p_FinancialYear", OracleDbType.Char)).Value = _CurrentUser.FinancialYear;
                LdDbCommandNew.Parameters.Add(new OracleParameter("p_EXCHANGE", OracleDbType.Char)).Value = objBillDataGenerationEntity.ExchangeName;
                LdDbCommandNew.Parameters.Add(new OracleParameter("p_BookType", OracleDbType.Char)).Value = objBillDataGenerationEntity.BookType;
                // GroupCode is passed as it stands here, not padded to two characters as in the
                // other methods.
                LdDbCommandNew.Parameters.Add(new OracleParameter("p_SegmentId", OracleDbType.Char)).Value = objBillDataGenerationEntity.GroupCode;
                // Settlement and the mismatch flag are sent as NChar parameters, not as integers.
                LdDbCommandNew.Parameters.Add(new OracleParameter("p_Settls_Number", OracleDbType.NChar)).Value = objBillDataGenerationEntity.Settlement;
                LdDbCommandNew.Parameters.Add(new OracleParameter("p_SettlesMismatch", OracleDbType.NChar)).Value = pSettlesMismatch;

                // On failure the transaction is rolled back and the exception is rethrown to the
                // outer catch. Commit happens only after a successful call.
                try { LdDbCommandNew.ExecuteNonQuery(); }
                catch { Mytransaction.Rollback(); throw; }
                Mytransaction.Commit();
                ReturnValue = Main_Constants.Success_Status;

                // The end entry and the log line are written only after the commit.
                new dalLDClassLibrary(_CurrentUser).OptionHistory("STPROC-F_CB_GENERATE_ROUNDOFF", "codednarr1.f_cash_ord_for_PRIDERA_PlusNORBrok api " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + " " + pSettlesMismatch.ToString() + " api end", 292, "", "", "", 0, true, 1);

                objLDUtility.WriteToErrorLog("p_Exchange_Firm_Id " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode.PadRight(2) + " " + objBillDataGenerationEntity.Settlement.ToString() + " " + pSettlesMismatch.ToString(), "", "", "", "", "");
            }
            catch (Exception exg)
            {
                // A procedure failure arrives here after its rollback, and its message is
                // returned.
                ReturnValue = exg.Message;
            }
            finally
            {
                if (LdDbCommand != null) { LdDbCommand.Dispose(); }
            }
            return ReturnValue;
        }

    }
}
