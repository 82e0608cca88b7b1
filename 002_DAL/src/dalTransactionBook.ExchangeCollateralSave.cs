/*
 * Saves a batch of exchange collateral charge rows by replacing matching CHARGES_STATUS rows in
 * one database transaction. SaveExchCollt runs a PL/SQL block with array binding. For each list
 * element the block copies the matching rows to CHARGES_STATUS_BKP, deletes them, and inserts the
 * new row. Every element is committed together or all are rolled back. The connection held in
 * _objLdcommon is shared: the transaction is opened on it, and it is handed to DBConnection.Kill
 * when the method finishes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalTransactionBook : DalDispose
    {
        /// <summary>
        /// Returns "Saved" on commit and otherwise throws, so the "Error-" text set in the catch
        /// block never reaches the caller. If two elements share settlement, exchange, party, entry
        /// type and pay/receive, the block runs in list order, so the later element's delete
        /// removes the row the earlier one inserted and only the last survives.
        /// </summary>
        public string SaveExchCollt(List<ModSubCharStatus> _List)
        {
            OracleTransaction objTRANS = null;
            // The transaction and command are created before the try, so a failure here skips both
            // the rollback and the Kill in finally.
            objTRANS = _objLdcommon.gcConn.BeginTransaction();
            OracleCommand objCmd = _objLdcommon.gcConn.CreateCommand();
            objCmd.Transaction = objTRANS;
            // Binding by name lets the same placeholder, such as :SETTLEMENT_NO, appear in all
            // three statements and take one value per execution.
            objCmd.BindByName = true;
            objCmd.CommandType = System.Data.CommandType.Text;
            string _SaveExchCollt = string.Empty;
            try
            {
                var _objBook = new dalLDClassLibrary(CurrUserObj);
                // Runs before the command is executed, so an exception here also reaches the catch
                // and rolls back the still-empty transaction.
                _objBook.OptionHistory("Collateral", "CHAR_ID", 2620, "SAVECHARGESDETAILS", "", "", 0, true, 1);
                // Each element first gets its current rows backed up, then deleted with the same
                // filter, then re-inserted from the bound values. The backup and delete must use
                // identical conditions so that only the rows being replaced are copied.
                string _Query = @"BEGIN INSERT INTO CHARGES_STATUS_BKP SELECT * FROM  CHARGES_STATUS WHERE SETTLEMENT_NO IN (:SETTLEMENT_NO)";
                _Query += @" and firm_number=:firm_number";
                _Query += @" and exchange=:exchange and party_code in (:party_code) AND ENTRY_TYPE IN (:ENTRY_TYPE)
                                 AND PAY_RECV IN (:PAY_RECV)";
                _Query += @" AND EXCHANGE IN (:EXCHANGE)";
                _Query += @"; DELETE CHARGES_STATUS WHERE SETTLEMENT_NO IN (:SETTLEMENT_NO)";
                _Query += @" and firm_number=:firm_number";
                _Query += @" and exchange=:exchange and party_code in (:party_code) AND ENTRY_TYPE IN (:ENTRY_TYPE)
                                 AND PAY_RECV IN (:PAY_RECV)";
                _Query += @" AND EXCHANGE IN (:EXCHANGE)";
                _Query += @"; INSERT INTO charges_status 
                                    (enter_by, exchange, settlement_no, party_code, trade_no, 
                                    trade_dt, entry_type, pay_recv, entry_ref_no, 
                                    ent_dt, mode_of_pay, amount, bank_code, tran_cat, auto_jv_tag) 
                                    VALUES (:enter_by, :exchange, :settlement_no, :party_code, :trade_no, :trade_dt, :entry_type, :pay_recv, :entry_ref_no, 
                                    :ent_dt, :mode_of_pay, :amount, :bank_code, :tran_cat, :auto_jv_tag); END;";
                objCmd.CommandText = _Query;
                // Sets how many times the block executes: one per list element, so a three-item
                // list runs it three times with the arrays' first, second and third values.
                objCmd.ArrayBindCount = Convert.ToInt32(_List.Select(W => W.SETTLEMENT_NO).ToArray().Count());
                OracleParameter param0 = new OracleParameter("settlement_no", OracleDbType.Varchar2, ParameterDirection.Input);
                OracleParameter param1 = new OracleParameter("exchange", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter param2 = new OracleParameter("party_code", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param3 = new OracleParameter("trade_no", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param4 = new OracleParameter("trade_dt", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param5 = new OracleParameter("entry_type", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param6 = new OracleParameter("pay_recv", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param7 = new OracleParameter("entry_ref_no", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param8 = new OracleParameter("ent_dt", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param9 = new OracleParameter("mode_of_pay", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param10 = new OracleParameter("amount", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param11 = new OracleParameter("bank_code", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param12 = new OracleParameter("tran_cat", OracleDbType.NChar, 1, ParameterDirection.Input);
                OracleParameter param13 = new OracleParameter("auto_jv_tag", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param14 = new OracleParameter("enter_by", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param15 = new OracleParameter("param15", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param16 = new OracleParameter("param16", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param17 = new OracleParameter("param17", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param18 = new OracleParameter("param18", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter param19 = new OracleParameter("param19", OracleDbType.NChar, 3, ParameterDirection.Input);
                OracleParameter paramFirm = new OracleParameter("firm_number", OracleDbType.Varchar2, ParameterDirection.Input);

                // Each parameter takes an array with one entry per list element, in list order,
                // which is how array binding pairs values with executions.
                param0.Value = _List.Select(W => W.SETTLEMENT_NO).ToArray();
                param1.Value = _List.Select(W => W.EXCHANGE).ToArray();
                param2.Value = _List.Select(W => W.PARTY_CODE).ToArray();
                param3.Value = _List.Select(W => W.TRADE_NO).ToArray();
                param4.Value = _List.Select(W => W.TRADE_DT).ToArray();
                param5.Value = _List.Select(W => W.ENTRY_TYPE).ToArray();
                param6.Value = _List.Select(W => W.PAY_RECV).ToArray();
                param7.Value = _List.Select(W => W.ENTRY_REF_NO).ToArray();
                param8.Value = _List.Select(W => W.ENT_DT).ToArray();
                param9.Value = _List.Select(W => W.MODE_OF_PAY).ToArray();
                param10.Value = _List.Select(W => W.AMOUNT).ToArray();
                param11.Value = _List.Select(W => W.BANK_CODE).ToArray();
                param12.Value = _List.Select(W => W.TRAN_CAT).ToArray();
                param13.Value = _List.Select(W => W.AUTO_JV_TAG).ToArray();
                param14.Value = _List.Select(W => W.ENTERED_BY).ToArray();
                // These five arrays are filled from the model but none of their names appears in
                // the SQL text.
                param15.Value = _List.Select(W => W.TURN_OVER).ToArray();
                param16.Value = _List.Select(W => W.TURN_OVER_T0).ToArray();
                param17.Value = _List.Select(W => W.NBFC).ToArray();
                param18.Value = _List.Select(W => W.CALC_TYPE).ToArray();
                param19.Value = _List.Select(W => W.ADDLCHGS_OWNER).ToArray();
                // The firm number is the same for every element, so it is repeated to the bind
                // count; with three elements the array is three copies of CurrUserObj.FirmNumber.
                paramFirm.Value = Enumerable.Repeat(Convert.ToString(CurrUserObj.FirmNumber), objCmd.ArrayBindCount).ToArray();
                objCmd.Parameters.Add(param0);
                objCmd.Parameters.Add(param1);
                objCmd.Parameters.Add(param2);
                objCmd.Parameters.Add(param3);
                objCmd.Parameters.Add(param4);
                objCmd.Parameters.Add(param5);
                objCmd.Parameters.Add(param6);
                objCmd.Parameters.Add(param7);
                objCmd.Parameters.Add(param8);
                objCmd.Parameters.Add(param9);
                objCmd.Parameters.Add(param10);
                objCmd.Parameters.Add(param11);
                objCmd.Parameters.Add(param12);
                objCmd.Parameters.Add(param13);
                objCmd.Parameters.Add(param14);
                objCmd.Parameters.Add(param15);
                objCmd.Parameters.Add(param16);
                objCmd.Parameters.Add(param17);
                objCmd.Parameters.Add(param18);
                objCmd.Parameters.Add(param19);
                objCmd.Parameters.Add(paramFirm);
                // One call performs every array-bound execution of the block; the returned count
                // is not used afterwards.
                int iCount = objCmd.ExecuteNonQuery();
                // The commit comes only after all executions succeed, so a failure on any element
                // leaves no backup, delete or insert in place.
                objTRANS.Commit();
                objCmd.Dispose();
                objCmd = null;
                objTRANS = null;
                _SaveExchCollt = "Saved";
            }
            catch (Exception _ex)
            {
                objTRANS.Rollback(); _SaveExchCollt = "Error-" + _ex.Message;
                // Only a message starting with this exact unique-constraint text is replaced by
                // the friendlier "Data Already Exists" error. Any other failure is rethrown as a
                // plain Exception carrying only the message, without the original type or stack
                // trace.
                if (_ex.Message.StartsWith("ORA-00001: unique constraint (PROD.TRANSFER_VOUCHER_ENTRY_BACK_PK) violated"))
                {
                    throw new Exception("ERROR : Data Already Exists");
                }
                else { throw new Exception(_ex.Message); }


            }
            finally
            {
                // Runs after a commit and after a rethrow alike, so the shared connection is
                // released on every path that gets past BeginTransaction.
                DBConnection.Kill(_objLdcommon);
            }

            return _SaveExchCollt;
        }
    }
}
