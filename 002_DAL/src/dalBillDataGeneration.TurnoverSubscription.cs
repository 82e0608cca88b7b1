/*
 * Runs bill-data and subscription stored procedures through the Enterprise Library database object
 * mvarDB. Firm number and financial year come from _CurrentUser, and every other argument comes
 * from a BillDataGenerationEntity. Execute_TurnoverBrok chooses one of two generation procedures,
 * and the parameter set to send, from the group code and the first firm behaviour entry's
 * RunSepformut flag. Execute_SubscriptionCharges calls a single update procedure. Neither method
 * throws from inside its try block: each returns a fixed success text or the caught exception's
 * message, and it disposes its command in finally.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using Model;
using System.Security.Principal;
namespace DAL
{
    public partial class dalBillDataGeneration
    {
        #region "Export / Archive backup"

        /// <summary>
        /// Has three routes. A group code outside G15, G13, G75 and G113, with RunSepformut equal
        /// to 1 and the group in the listed set, calls V2 with ten parameters. Any other group code
        /// outside those four calls V3 with twenty parameters. The four listed groups call V3 with
        /// twenty-two parameters. For example, "G01" with RunSepformut 1 goes to V2, "G01" with
        /// RunSepformut 0 goes to the twenty-parameter V3, and "G13" goes to the
        /// twenty-two-parameter V3 without the list being read.
        /// </summary>
        public string Execute_TurnoverBrok(BillDataGenerationEntity objBillDataGenerationEntity, List<FirmBehaviourEntity> _listFirmBehaviourEntity)
        {
            // oCmd is declared outside the try so that the finally block can reach it. It is still
            // null there if an exception occurs before any command is built.
            string ReturnMsg = null; DbCommand oCmd = null;
            try
            {
                int pctratecode1;
                int minLotSize1;
                string prodBrkAccNew1;
                string bankBrkAccNew1;
                int pctSBracRateCode;
                string sbBrkAccNew;
                string sb2BrkAccNew;
                string sb1BrkAccNew;
                string sb1NewBrkAccNew;
                string sb3BrkAccNew;
                int jv1sbrokervalue;
                int sb1BrkercodeVal;
                int sb1Brokervalue;
                int sb1EdiRatecode;
                int SBEdiRateCode;
                // None of these locals is reassigned after this block. Every procedure call
                // therefore receives 0 for the integer values, an empty string for the account
                // values, and -1 for SBEdiRateCode.
                pctratecode1 = 0;
                minLotSize1 = 0;
                prodBrkAccNew1 = "";
                bankBrkAccNew1 = "";
                pctSBracRateCode = 0;
                sbBrkAccNew = "";
                sb2BrkAccNew = "";
                sb1BrkAccNew = "";
                sb1NewBrkAccNew = "";
                sb3BrkAccNew = "";
                jv1sbrokervalue = 0;
                sb1BrkercodeVal = 0;
                sb1Brokervalue = 0;
                sb1EdiRatecode = 0;
                SBEdiRateCode = -1;


                // The single & evaluates all four comparisons without short-circuiting, but it
                // gives the same result as &&. A null GroupCode matches none of the four codes and
                // goes to the inner branch.
                if (
                objBillDataGenerationEntity.GroupCode != "G15" &
                objBillDataGenerationEntity.GroupCode != "G13" &
                objBillDataGenerationEntity.GroupCode != "G75" &
                objBillDataGenerationEntity.GroupCode != "G113")
                {

                    // The list is read only on this path. An empty list makes index 0 throw
                    // ArgumentOutOfRangeException, and a null list throws NullReferenceException.
                    // Both are caught below and returned as the message. The | operators evaluate
                    // every comparison, which has no side effects here.
                    if (_listFirmBehaviourEntity[0].RunSepformut == 1
                       &
                        (
                        objBillDataGenerationEntity.GroupCode == "NEW" |
                        objBillDataGenerationEntity.GroupCode == "SAR" |
                        objBillDataGenerationEntity.GroupCode == "MUC" |
                        objBillDataGenerationEntity.GroupCode == "G01" |
                        objBillDataGenerationEntity.GroupCode == "G02" |
                        objBillDataGenerationEntity.GroupCode == "G03" |
                        objBillDataGenerationEntity.GroupCode == "G04" |
                        objBillDataGenerationEntity.GroupCode == "G05" |
                        objBillDataGenerationEntity.GroupCode == "G06" |
                        objBillDataGenerationEntity.GroupCode == "G07" |
                        objBillDataGenerationEntity.GroupCode == "G08" |
                        objBillDataGenerationEntity.GroupCode == "G09" |
                        objBillDataGenerationEntity.GroupCode == "G50"
                        )
                        )
                    {

                        // V2 receives only the ten common parameters and no broker account or
                        // broker code values.
                        oCmd = mvarDB.GetStoredProcCommand("Sproc_F_BillData_Generate_Term2_BSE_NSE_SQlV2");
                        mvarDB.AddInParameter(oCmd, "pcFirmNumber", DbType.String, _CurrentUser.FirmNumber);
                        mvarDB.AddInParameter(oCmd, "pcFinancialYear", DbType.String, _CurrentUser.FinancialYear);
                        mvarDB.AddInParameter(oCmd, "pcExchangeName", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        mvarDB.AddInParameter(oCmd, "pcBookType", DbType.String, objBillDataGenerationEntity.BookType);
                        mvarDB.AddInParameter(oCmd, "pcGroupCode", DbType.String, objBillDataGenerationEntity.GroupCode);
                        mvarDB.AddInParameter(oCmd, "pnSettlement", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        mvarDB.AddInParameter(oCmd, "pdFromDate", DbType.DateTime, objBillDataGenerationEntity.FromDate);
                        mvarDB.AddInParameter(oCmd, "pOptionPreCheck", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                        mvarDB.AddInParameter(oCmd, "pRebateRateCode", DbType.Int32, pctratecode1);
                        mvarDB.AddInParameter(oCmd, "pMinLotSize", DbType.Int32, minLotSize1);
                        // The affected-row count is ignored. The success text is assigned only
                        // after ExecuteNonQuery returns, so a failing procedure skips straight to
                        // the catch.
                        int i1 = mvarDB.ExecuteNonQuery(oCmd);
                        ReturnMsg = "Data generated Successfully..";
                    }
                    else
                    {
                        // Reached when RunSepformut is not 1, or when the group code is outside
                        // both the four-code set and the thirteen-code set. It sends the ten
                        // common parameters plus ten broker, rate and voucher values.
                        oCmd = mvarDB.GetStoredProcCommand("Sproc_F_BillData_Generate_Term2_BSE_NSE_SQlV3");
                        mvarDB.AddInParameter(oCmd, "pcFirmNumber", DbType.String, _CurrentUser.FirmNumber);
                        mvarDB.AddInParameter(oCmd, "pcFinancialYear", DbType.String, _CurrentUser.FinancialYear);
                        mvarDB.AddInParameter(oCmd, "pcExchangeName", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        mvarDB.AddInParameter(oCmd, "pcBookType", DbType.String, objBillDataGenerationEntity.BookType);
                        mvarDB.AddInParameter(oCmd, "pcGroupCode", DbType.String, objBillDataGenerationEntity.GroupCode);
                        mvarDB.AddInParameter(oCmd, "pnSettlement", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        mvarDB.AddInParameter(oCmd, "pdFromDate", DbType.DateTime, objBillDataGenerationEntity.FromDate);
                        mvarDB.AddInParameter(oCmd, "pOptionPreCheck", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                        mvarDB.AddInParameter(oCmd, "pRebateRateCode", DbType.Int32, pctratecode1);
                        mvarDB.AddInParameter(oCmd, "pMinLotSize", DbType.Int32, minLotSize1);
                        mvarDB.AddInParameter(oCmd, "pBankBrokerCodeVal", DbType.Int32, jv1sbrokervalue);
                        mvarDB.AddInParameter(oCmd, "pSTRateCode", DbType.Int32, pctSBracRateCode);
                        mvarDB.AddInParameter(oCmd, "pcBrokerAC", DbType.String, prodBrkAccNew1);
                        mvarDB.AddInParameter(oCmd, "pcBrokerNewAC", DbType.String, bankBrkAccNew1);
                        mvarDB.AddInParameter(oCmd, "pbsBrokerCode", DbType.Int32, sb1BrkercodeVal);
                        mvarDB.AddInParameter(oCmd, "pcBrokerAC1", DbType.String, sbBrkAccNew);
                        mvarDB.AddInParameter(oCmd, "pcBrokerNewAC1", DbType.String, sb2BrkAccNew);
                        mvarDB.AddInParameter(oCmd, "pbsBrokerCode1", DbType.Int32, sb1Brokervalue);
                        mvarDB.AddInParameter(oCmd, "pcBrokerAC2", DbType.String, sb1BrkAccNew);
                        mvarDB.AddInParameter(oCmd, "pcBrokerNewAC2", DbType.String, sb1NewBrkAccNew);
                        // SBEdiRateCode is -1 at this point, the only non-zero integer sent among
                        // these extra parameters.
                        mvarDB.AddInParameter(oCmd, "pSTipL", DbType.Int32, SBEdiRateCode);
                        // The voucher flag is always sent as the literal 0 in both V3 calls.
                        mvarDB.AddInParameter(oCmd, "pReptVoucher", DbType.Int32, 0);
                        int i1 = mvarDB.ExecuteNonQuery(oCmd);
                        ReturnMsg = "Data generated Successfully..";
                    }
                }
                else
                {
                    // The same V3 procedure as the else branch above. These four group codes add
                    // pbsBrokerCode2 and pcBrokerAC3, giving twenty-two parameters in total.
                    oCmd = mvarDB.GetStoredProcCommand("Sproc_F_BillData_Generate_Term2_BSE_NSE_SQlV3");
                    mvarDB.AddInParameter(oCmd, "pcFirmNumber", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(oCmd, "pcFinancialYear", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(oCmd, "pcExchangeName", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(oCmd, "pcBookType", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(oCmd, "pcGroupCode", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(oCmd, "pnSettlement", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(oCmd, "pdFromDate", DbType.DateTime, objBillDataGenerationEntity.FromDate);
                    mvarDB.AddInParameter(oCmd, "pOptionPreCheck", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    mvarDB.AddInParameter(oCmd, "pRebateRateCode", DbType.Int32, pctratecode1);
                    mvarDB.AddInParameter(oCmd, "pMinLotSize", DbType.Int32, minLotSize1);
                    mvarDB.AddInParameter(oCmd, "pBankBrokerCodeVal", DbType.Int32, jv1sbrokervalue);
                    mvarDB.AddInParameter(oCmd, "pSTRateCode", DbType.Int32, pctSBracRateCode);
                    mvarDB.AddInParameter(oCmd, "pcBrokerAC", DbType.String, prodBrkAccNew1);
                    mvarDB.AddInParameter(oCmd, "pcBrokerNewAC", DbType.String, bankBrkAccNew1);
                    mvarDB.AddInParameter(oCmd, "pbsBrokerCode", DbType.Int32, sb1BrkercodeVal);
                    mvarDB.AddInParameter(oCmd, "pcBrokerAC1", DbType.String, sbBrkAccNew);
                    mvarDB.AddInParameter(oCmd, "pcBrokerNewAC1", DbType.String, sb2BrkAccNew);
                    mvarDB.AddInParameter(oCmd, "pbsBrokerCode1", DbType.Int32, sb1Brokervalue);
                    mvarDB.AddInParameter(oCmd, "pcBrokerAC2", DbType.String, sb1BrkAccNew);
                    mvarDB.AddInParameter(oCmd, "pcBrokerNewAC2", DbType.String, sb1NewBrkAccNew);
                    // sb1EdiRatecode is still 0, and sb3BrkAccNew on the next line is still an
                    // empty string.
                    mvarDB.AddInParameter(oCmd, "pbsBrokerCode2", DbType.Int32, sb1EdiRatecode);
                    mvarDB.AddInParameter(oCmd, "pcBrokerAC3", DbType.String, sb3BrkAccNew);
                    mvarDB.AddInParameter(oCmd, "pSTipL", DbType.Int32, SBEdiRateCode);
                    mvarDB.AddInParameter(oCmd, "pReptVoucher", DbType.Int32, 0);

                    // As in the other branches, the return value is discarded and only an
                    // exception changes the outcome.
                    int i1 = mvarDB.ExecuteNonQuery(oCmd);
                    ReturnMsg = "Data generated Successfully..";
                }
            }
            catch (Exception ex)
            {
                // Callers tell failure from success only by comparing the returned text with the
                // success message. The exception type and stack trace are not passed on.
                ReturnMsg = ex.Message;
            }
            finally
            {
                // Runs on both success and failure, so the command is released even when a
                // procedure throws.
                if (oCmd != null) oCmd.Dispose();
            }
            // The result is either the success text or an exception message. ReturnMsg is set on
            // every path that reaches here.
            return ReturnMsg;
        }

        /// <summary>
        /// Sends the subscription code, series code, four narration lines and subscription date,
        /// together with the firm, year, exchange, book and group, to Sproc_F_UpdateSubscription.
        /// It uses the same success-text and error-message contract as Execute_TurnoverBrok. It has
        /// no branching, so every group code sends the same twelve parameters.
        /// </summary>
        public string Execute_SubscriptionCharges(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string ReturnMsg = null; DbCommand oCmd = null;
            try
            {
                oCmd = mvarDB.GetStoredProcCommand("Sproc_F_UpdateSubscription");
                mvarDB.AddInParameter(oCmd, "pcFirmNumber", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(oCmd, "pcFinancialYear", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(oCmd, "pcExchangeName", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(oCmd, "pcBookType", DbType.String, objBillDataGenerationEntity.BookType);
                mvarDB.AddInParameter(oCmd, "pcGroupCode", DbType.String, objBillDataGenerationEntity.GroupCode);
                // The entity's properties are passed as they are, with no null or empty checks.
                // How missing values are treated is left to the procedure.
                mvarDB.AddInParameter(oCmd, "pcSeriesCode", DbType.String, objBillDataGenerationEntity.SeriesCode);
                mvarDB.AddInParameter(oCmd, "pcTCodeSubscription", DbType.String, objBillDataGenerationEntity.SubscriptionCode);
                mvarDB.AddInParameter(oCmd, "pcNARRATION1", DbType.String, objBillDataGenerationEntity.SubNARRATION1);
                mvarDB.AddInParameter(oCmd, "pcNARRATION2", DbType.String, objBillDataGenerationEntity.SubNARRATION2);
                mvarDB.AddInParameter(oCmd, "pcNARRATION3", DbType.String, objBillDataGenerationEntity.SubNARRATION3);
                mvarDB.AddInParameter(oCmd, "pcNARRATION4", DbType.String, objBillDataGenerationEntity.SubNARRATION4);
                // The subscription date uses DbType.Date, whereas pdFromDate in the generation
                // calls uses DbType.DateTime.
                mvarDB.AddInParameter(oCmd, "pdSubsDate", DbType.Date, objBillDataGenerationEntity.SubscriptionDate);
                // The row count is not checked, so a call that updates no rows still returns the
                // success text.
                int i1 = mvarDB.ExecuteNonQuery(oCmd);
                ReturnMsg = "Data generated Successfully..";
            }
            catch (Exception ex)
            {
                // Any failure, including one raised by the database call, becomes the returned
                // message instead of propagating to the caller.
                ReturnMsg = ex.Message;
            }
            finally
            {
                // Disposes the command whether or not the procedure succeeded.
                if (oCmd != null) oCmd.Dispose();
            }
            return ReturnMsg;
        }
        #endregion
    }
}
