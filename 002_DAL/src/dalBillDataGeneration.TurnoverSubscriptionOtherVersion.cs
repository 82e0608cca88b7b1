/*
 * Runs two billing steps against the database through stored procedures and reports each outcome
 * as a string. Execute_TurnoverBrok picks one of three turnover brokerage procedures from the
 * group code and a firm behaviour flag, binds the current user's firm number and financial year
 * plus the settlement details from the entity, and executes it. Execute_SubscriptionCharges binds
 * subscription codes, narrations, a date and GST values and runs the subscription charges
 * procedure. Both methods share the class's database object and user context, create and dispose
 * their own command, and return "True" on success or the exception message on failure, so callers
 * must compare the text rather than catch exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Web;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        /// <summary>
        /// The GroupCode picks the procedure. NSEEQUITY, BSEEQUITY, MCX and BFO go to the equity
        /// procedure. Any other code goes to p_TurnoverBrok_New only when the first firm behaviour
        /// entry has RunSepformut equal to 1 and the code is in the listed set, and otherwise to
        /// P_TurnoverBrok. For example, MCXSX with RunSepformut 1 uses p_TurnoverBrok_New, MCXSX
        /// with RunSepformut 0 uses P_TurnoverBrok, and an unlisted code uses P_TurnoverBrok
        /// whatever the flag.
        /// </summary>
        public string Execute_TurnoverBrok(BillDataGenerationEntity objBillDataGenerationEntity, List<FirmBehaviourEntity> _listFirmBehaviourEntity)
        {
            // Set to "True" after a successful execute or to the exception message in the catch,
            // so every path through the try leaves it with a value.
            string strReturn = null;
            // Declared outside the try so the finally block can dispose whichever command was
            // created; it stays null if an exception occurs before GetStoredProcCommand returns,
            // which is why the finally checks for null.
            System.Data.Common.DbCommand dbCommand = null;
            try
            {
                // None of these locals is reassigned later in the method, so the procedures always
                // receive these starting values: zero for the integer flags and empty strings for
                // the codes and narrations.
                int p_SeatException = 0;
                int p_SeparateSettBrok = 0;
                string p_StrPCODE = "";
                string p_StrPCODE1 = "";

                int p_TradeSubCategoryException = 0;
                string p_GsttaxTradingCode = "";
                string p_GsttaxMasterCode = "";

                int p_Date_WiseBrok = 0;
                string p_StrPCODE_1 = "";
                string p_StrPCODE1_1 = "";

                int p_CheckChargedBrok = 0;

                int _GSTPclient = 0;

                int _TradeSplitScripException = 0;
                string _TradeSplitExchSegCode = "";

                // Starts at -1 rather than 0, and -1 is the value both full procedures receive as
                // @P_CONTRACTCONSTEXCEPTION.
                int _getContractConstituent = -1;

                // Uses the non-short-circuit & operator, so all four comparisons run; a null
                // GroupCode compares unequal to each literal and takes this branch rather than
                // throwing.
                if (objBillDataGenerationEntity.GroupCode != "NSEEQUITY" & objBillDataGenerationEntity.GroupCode != "BSEEQUITY" &
                    objBillDataGenerationEntity.GroupCode != "MCX" & objBillDataGenerationEntity.GroupCode != "BFO")
                {
                    // Both sides of & are evaluated, so _listFirmBehaviourEntity[0] is read for
                    // every non-equity group code, even one not in the list; a null or empty list
                    // then throws, and the catch returns that exception's message instead of
                    // running any procedure.
                    if (_listFirmBehaviourEntity[0].RunSepformut == 1 & (objBillDataGenerationEntity.GroupCode == "CSE(USE)EQUITY" |
                       objBillDataGenerationEntity.GroupCode == "CSE(USE)CUR" | objBillDataGenerationEntity.GroupCode == "MCXSX" |
                       objBillDataGenerationEntity.GroupCode == "NSE(NSX)EQUITY" |
                       objBillDataGenerationEntity.GroupCode == "NSE(NSX)CUR" | objBillDataGenerationEntity.GroupCode == "NSE(NSX)FUT" |
                       objBillDataGenerationEntity.GroupCode == "BSE(ISX)EQUITY" |
                       objBillDataGenerationEntity.GroupCode == "BSE(ISX)CUR" | objBillDataGenerationEntity.GroupCode == "BSE(ISX)FUT" |
                       objBillDataGenerationEntity.GroupCode == "NSEOTHER" |
                       objBillDataGenerationEntity.GroupCode == "BSEOTHER" | objBillDataGenerationEntity.GroupCode == "CSEOTHER" |
                       objBillDataGenerationEntity.GroupCode == "MCXBULLDEX"
                        ))
                    {
                        // This procedure receives only the ten common parameters; none of the
                        // seat, GST, narration or split-trade values bound in the other two
                        // branches are sent.
                        dbCommand = mvarDB.GetStoredProcCommand("p_TurnoverBrok_New");

                        mvarDB.AddInParameter(dbCommand, "@P_FIRMNO", DbType.String, this._CurrentUser.FirmNumber);
                        mvarDB.AddInParameter(dbCommand, "@P_FIN_YEAR", DbType.String, this._CurrentUser.FinancialYear);
                        mvarDB.AddInParameter(dbCommand, "@P_EXCSEGCODE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        mvarDB.AddInParameter(dbCommand, "@P_BOOK_TYPE", DbType.String, objBillDataGenerationEntity.BookType);
                        mvarDB.AddInParameter(dbCommand, "@P_SETT_NO_CAPTION", DbType.String, objBillDataGenerationEntity.GroupCode);
                        mvarDB.AddInParameter(dbCommand, "@P_SETT_NO", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        mvarDB.AddInParameter(dbCommand, "@P_BILLDATE", DbType.DateTime, objBillDataGenerationEntity.FromDate);

                        // The boolean option pre-check is converted to 1 or 0 because the
                        // parameter is bound as Int32.
                        mvarDB.AddInParameter(dbCommand, "@POTIONPRECHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                        mvarDB.AddInParameter(dbCommand, "@P_REVERSEFLAG", DbType.Int32, p_Date_WiseBrok);
                        mvarDB.AddInParameter(dbCommand, "@P_CHKPROVISIONBROKRATE", DbType.Int32, p_CheckChargedBrok);
                        // Success is reported whenever this call returns without throwing,
                        // regardless of how many rows it affects.
                        mvarDB.ExecuteNonQuery(dbCommand);

                        strReturn = "True";

                    }
                    else
                    {
                        // Used for unlisted group codes, and for listed codes when RunSepformut is
                        // not 1. It takes the common parameters followed by the exception, GST,
                        // narration and fixed trailing parameters.
                        dbCommand = mvarDB.GetStoredProcCommand("P_TurnoverBrok");

                        mvarDB.AddInParameter(dbCommand, "@P_FIRMNO", DbType.String, this._CurrentUser.FirmNumber);
                        mvarDB.AddInParameter(dbCommand, "@P_FIN_YEAR", DbType.String, this._CurrentUser.FinancialYear);
                        mvarDB.AddInParameter(dbCommand, "@P_EXCSEGCODE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        mvarDB.AddInParameter(dbCommand, "@P_BOOK_TYPE", DbType.String, objBillDataGenerationEntity.BookType);
                        mvarDB.AddInParameter(dbCommand, "@P_SETT_NO_CAPTION", DbType.String, objBillDataGenerationEntity.GroupCode);
                        mvarDB.AddInParameter(dbCommand, "@P_SETT_NO", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        mvarDB.AddInParameter(dbCommand, "@P_BILLDATE", DbType.DateTime, objBillDataGenerationEntity.FromDate);

                        mvarDB.AddInParameter(dbCommand, "@POTIONPRECHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                        mvarDB.AddInParameter(dbCommand, "@P_REVERSEFLAG", DbType.Int32, p_Date_WiseBrok);
                        mvarDB.AddInParameter(dbCommand, "@P_CHKPROVISIONBROKRATE", DbType.Int32, p_CheckChargedBrok);
                        mvarDB.AddInParameter(dbCommand, "@P_SEPARERATEBROKFLAG", DbType.Int32, p_SeparateSettBrok);

                        mvarDB.AddInParameter(dbCommand, "@P_SEATEXCEPTION", DbType.Int32, p_SeatException);
                        mvarDB.AddInParameter(dbCommand, "@P_STRPCODE1", DbType.String, p_StrPCODE);
                        mvarDB.AddInParameter(dbCommand, "@P_STRPCODE1_NEW", DbType.String, p_StrPCODE1);

                        mvarDB.AddInParameter(dbCommand, "@P_GSTTAXEXCEPTION", DbType.Int32, p_TradeSubCategoryException);
                        mvarDB.AddInParameter(dbCommand, "@P_GSTTAXTRADINGCODE", DbType.String, p_GsttaxTradingCode);
                        mvarDB.AddInParameter(dbCommand, "@P_GSTTAXMASTERCODE", DbType.String, p_GsttaxMasterCode);


                        mvarDB.AddInParameter(dbCommand, "@P_GSTPCLIENT", DbType.Int32, _GSTPclient);
                        mvarDB.AddInParameter(dbCommand, "@P_DEBIT_NARRATION", DbType.String, p_StrPCODE_1);
                        mvarDB.AddInParameter(dbCommand, "@P_CREDIT_NARRATION", DbType.String, p_StrPCODE1_1);
                        mvarDB.AddInParameter(dbCommand, "@P_CONTRACTCONSTEXCEPTION", DbType.Int32, _getContractConstituent);

                        // The test, main-bill account, GSTIN and split-trade parameters are always
                        // fixed literals here, zero or an empty string, whatever the entity holds.
                        mvarDB.AddInParameter(dbCommand, "@P_CONVERTED_TEST", DbType.Int32, 0);
                        mvarDB.AddInParameter(dbCommand, "@P_ACCCODE_FOR_TEST", DbType.Int32, 0);
                        mvarDB.AddInParameter(dbCommand, "@P_ACCCODE_FOR_MAINBILL", DbType.String, "");

                        mvarDB.AddInParameter(dbCommand, "@_GSTINTYPE", DbType.Int32, 0);
                        mvarDB.AddInParameter(dbCommand, "@_GSTINURL", DbType.String, "");

                        mvarDB.AddInParameter(dbCommand, "@_SPLITTRADE_SCRIP", DbType.Int32, 0);
                        mvarDB.AddInParameter(dbCommand, "@_SPLITTRADE_EXCSEGCODE", DbType.String, "");
                        mvarDB.AddInParameter(dbCommand, "@_GSTINCODE", DbType.String, "");

                        int returnValue = mvarDB.ExecuteNonQuery(dbCommand);

                        strReturn = "True";
                    }
                }
                else
                {
                    // Procedure for NSEEQUITY, BSEEQUITY, MCX and BFO. It binds the same set as
                    // P_TurnoverBrok plus @P_TRADESPLITSCRIP and @P_TRADESPLITEXCSEGCODE, so the
                    // parameter names here must match those the procedure declares.
                    dbCommand = mvarDB.GetStoredProcCommand("p_TurnoverBrok_New_Equity");

                    mvarDB.AddInParameter(dbCommand, "@P_FIRMNO", DbType.String, this._CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, "@P_FIN_YEAR", DbType.String, this._CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, "@P_EXCSEGCODE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, "@P_BOOK_TYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(dbCommand, "@P_SETT_NO_CAPTION", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, "@P_SETT_NO", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(dbCommand, "@P_BILLDATE", DbType.DateTime, objBillDataGenerationEntity.FromDate);
                    mvarDB.AddInParameter(dbCommand, "@POTIONPRECHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                    mvarDB.AddInParameter(dbCommand, "@P_REVERSEFLAG", DbType.Int32, p_Date_WiseBrok);
                    mvarDB.AddInParameter(dbCommand, "@P_CHKPROVISIONBROKRATE", DbType.Int32, p_CheckChargedBrok);
                    mvarDB.AddInParameter(dbCommand, "@P_SEPARERATEBROKFLAG", DbType.Int32, p_SeparateSettBrok);

                    mvarDB.AddInParameter(dbCommand, "@P_SEATEXCEPTION", DbType.Int32, p_SeatException);
                    mvarDB.AddInParameter(dbCommand, "@P_STRPCODE1", DbType.String, p_StrPCODE);
                    mvarDB.AddInParameter(dbCommand, "@P_STRPCODE1_NEW", DbType.String, p_StrPCODE1);

                    mvarDB.AddInParameter(dbCommand, "@P_GSTTAXEXCEPTION", DbType.Int32, p_TradeSubCategoryException);
                    mvarDB.AddInParameter(dbCommand, "@P_GSTTAXTRADINGCODE", DbType.String, p_GsttaxTradingCode);
                    mvarDB.AddInParameter(dbCommand, "@P_GSTTAXMASTERCODE", DbType.String, p_GsttaxMasterCode);

                    mvarDB.AddInParameter(dbCommand, "@P_GSTPCLIENT", DbType.Int32, _GSTPclient);
                    mvarDB.AddInParameter(dbCommand, "@P_DEBIT_NARRATION", DbType.String, p_StrPCODE_1);
                    mvarDB.AddInParameter(dbCommand, "@P_CREDIT_NARRATION", DbType.String, p_StrPCODE1_1);

                    // The trade-split values come from the locals set to 0 and an empty string,
                    // and this is the only branch that sends them.
                    mvarDB.AddInParameter(dbCommand, "@P_TRADESPLITSCRIP", DbType.Int32, _TradeSplitScripException);
                    mvarDB.AddInParameter(dbCommand, "@P_TRADESPLITEXCSEGCODE", DbType.String, _TradeSplitExchSegCode);

                    mvarDB.AddInParameter(dbCommand, "@P_CONTRACTCONSTEXCEPTION", DbType.Int32, _getContractConstituent);

                    mvarDB.AddInParameter(dbCommand, "@P_CONVERTED_TEST", DbType.Int32, 0);
                    mvarDB.AddInParameter(dbCommand, "@P_ACCCODE_FOR_TEST", DbType.Int32, 0);
                    mvarDB.AddInParameter(dbCommand, "@P_ACCCODE_FOR_MAINBILL", DbType.String, "");

                    mvarDB.AddInParameter(dbCommand, "@_GSTINTYPE", DbType.Int32, 0);
                    mvarDB.AddInParameter(dbCommand, "@_GSTINURL", DbType.String, "");

                    mvarDB.AddInParameter(dbCommand, "@_SPLITTRADE_SCRIP", DbType.Int32, 0);
                    mvarDB.AddInParameter(dbCommand, "@_SPLITTRADE_EXCSEGCODE", DbType.String, "");
                    mvarDB.AddInParameter(dbCommand, "@_GSTINCODE", DbType.String, "");

                    int returnValue = mvarDB.ExecuteNonQuery(dbCommand);

                    strReturn = "True";
                }

            }
            catch (Exception ex)
            {
                // Any failure, from a missing firm behaviour entry to a database error, is turned
                // into its message text. The caller can tell it apart from success only because
                // success is the exact string "True".
                strReturn = ex.Message;
            }
            finally
            { if (dbCommand != null) dbCommand.Dispose(); }


            // Returned after the command is disposed, so a database failure reaches the caller as
            // message text rather than as an exception.
            return strReturn;
        }

        /// <summary>
        /// Runs p_Subscription_Charges once with values taken straight from the entity: codes, four
        /// narration lines, the subscription date, the four GST component values and the apply-GST
        /// flag. It follows the same result contract as Execute_TurnoverBrok, returning "True" or
        /// the exception message.
        /// </summary>
        public string Execute_SubscriptionCharges(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string strReturn = null;
            System.Data.Common.DbCommand dbCommand = null;
            try
            {
                dbCommand = mvarDB.GetStoredProcCommand("p_Subscription_Charges");

                mvarDB.AddInParameter(dbCommand, "@P_FIRMNO", DbType.String, this._CurrentUser.FirmNumber);
                mvarDB.AddInParameter(dbCommand, "@P_FIN_YEAR", DbType.String, this._CurrentUser.FinancialYear);
                mvarDB.AddInParameter(dbCommand, "@P_EXCSEGCODE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(dbCommand, "@P_BOOK_TYPE", DbType.String, objBillDataGenerationEntity.BookType);
                mvarDB.AddInParameter(dbCommand, "@P_SETT_NO_CAPTION", DbType.String, objBillDataGenerationEntity.GroupCode);
                // SeriesCode is sent under the name @P_SERIAL_NO; the database matches the
                // procedure parameter name, not the entity property name.
                mvarDB.AddInParameter(dbCommand, "@P_SERIAL_NO", DbType.String, objBillDataGenerationEntity.SeriesCode);
                mvarDB.AddInParameter(dbCommand, "@P_SUBSCRIPTIONCODE", DbType.String, objBillDataGenerationEntity.SubscriptionCode);
                mvarDB.AddInParameter(dbCommand, "@P_NARRATION1", DbType.String, objBillDataGenerationEntity.SubNARRATION1);
                mvarDB.AddInParameter(dbCommand, "@P_NARRATION2", DbType.String, objBillDataGenerationEntity.SubNARRATION2);
                mvarDB.AddInParameter(dbCommand, "@P_NARRATION3", DbType.String, objBillDataGenerationEntity.SubNARRATION3);
                mvarDB.AddInParameter(dbCommand, "@P_NARRATION4", DbType.String, objBillDataGenerationEntity.SubNARRATION4);
                // Taking .Date drops the time of day before binding as DbType.Date; for example, a
                // SubscriptionDate with a time of 15:30 is sent as the same day at 00:00.
                mvarDB.AddInParameter(dbCommand, "@P_SUB_TRANS_DATE", DbType.Date, objBillDataGenerationEntity.SubscriptionDate.Date);
                // The CGST, SGST, IGST and UGST values are bound with DbType.String rather than a
                // numeric type.
                mvarDB.AddInParameter(dbCommand, "@P_CGST", DbType.String, objBillDataGenerationEntity.SubscriptionCGST);
                mvarDB.AddInParameter(dbCommand, "@P_SGST", DbType.String, objBillDataGenerationEntity.SubscriptionSGST);
                mvarDB.AddInParameter(dbCommand, "@P_IGST", DbType.String, objBillDataGenerationEntity.SubscriptionIGST);
                mvarDB.AddInParameter(dbCommand, "@P_UGST", DbType.String, objBillDataGenerationEntity.SubscriptionUGST);
                // Unlike the four GST values before it, the apply-GST flag is bound as an Int32.
                mvarDB.AddInParameter(dbCommand, "@P_APPLYGST", DbType.Int32, objBillDataGenerationEntity.SubscriptionApplyGST);
                int returnValue = mvarDB.ExecuteNonQuery(dbCommand);

                strReturn = "True";
            }
            catch (Exception ex)
            {
                // Exceptions, including a null entity or a failing procedure, become the returned
                // message, in the same way as in the turnover method.
                strReturn = ex.Message;
            }
            finally
            { if (dbCommand != null) dbCommand.Dispose(); }

            // Returns either "True" or the captured exception message; an exception from the
            // database call never reaches the caller.
            return strReturn;
        }
    }
}
