/*
 * Runs the bill-generation stored procedures for delivery brokerage, option writer brokerage and
 * minimum brokerage. Each method picks a procedure from the entity's exchange operation or group
 * code, then binds the firm number and financial year from _CurrentUser and the exchange, book
 * type, group code and settlement from the entity. It runs the procedure through objDBSCBO as a
 * non-query. Each returns "S" when the call completes, or the exception's message if anything
 * throws, and disposes the command in finally.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Model;
using System.Data.SqlClient;
using System.Resources;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalBillDataGeneration
    {
        /// <summary>
        /// Chooses the procedure by exact, case-sensitive match on ExchangeOperation: NSECASH and
        /// BSECASH use APP_GENDELBROK, the six listed futures and options operations use
        /// APP_GENBROKFNOEXPIRY, and any other value, null included, falls through to
        /// APP_GENBROKFNODETAIL.
        /// </summary>
        public string Execute_DeliveryBrok(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string strRetVal = null;
            DbCommand cmd = null;
            // Holds the chosen procedure name so the later steps can add the procedure-specific
            // parameter and write the name to the log.
            string strSPName = "";
            
            try
            {
                strSPName = "";
                
                if (objBillDataGenerationEntity.ExchangeOperation == "NSECASH" || objBillDataGenerationEntity.ExchangeOperation == "BSECASH")
                {
                    cmd = objDBSCBO.GetStoredProcCommand("APP_GENDELBROK");
                    strSPName = "APP_GENDELBROK";
                }
                else if (objBillDataGenerationEntity.ExchangeOperation == "NSEFUT" || objBillDataGenerationEntity.ExchangeOperation == "NSEOPT" || objBillDataGenerationEntity.ExchangeOperation == "BSEFUTIDX" || objBillDataGenerationEntity.ExchangeOperation == "BSEOPTIDX"
                    || objBillDataGenerationEntity.ExchangeOperation == "BSEFUTSTK" || objBillDataGenerationEntity.ExchangeOperation == "BSEOPTSTK")
                {
                    cmd = objDBSCBO.GetStoredProcCommand("APP_GENBROKFNOEXPIRY");
                    strSPName = "APP_GENBROKFNOEXPIRY";
                }
                else
                {
                    cmd = objDBSCBO.GetStoredProcCommand("APP_GENBROKFNODETAIL");
                    strSPName = "APP_GENBROKFNODETAIL";
                }

                // These seven parameters are bound the same way whichever procedure was chosen.
                objDBSCBO.AddInParameter(cmd, "@FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                objDBSCBO.AddInParameter(cmd, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                objDBSCBO.AddInParameter(cmd, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                objDBSCBO.AddInParameter(cmd, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                objDBSCBO.AddInParameter(cmd, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                objDBSCBO.AddInParameter(cmd, "@SETTNO", DbType.Int32, objBillDataGenerationEntity.Settlement);
                // The boolean flag is sent as an integer, 1 for true and 0 for false.
                objDBSCBO.AddInParameter(cmd, "@IGNORESCRIPSEPERATE", DbType.Int32, objBillDataGenerationEntity.DelBrokIgnoreScripSeperate ? 1 : 0);

                // Only APP_GENBROKFNODETAIL gets an eighth parameter, @MAXLOSS, always passed as
                // an empty string; the other two procedures get just the seven shared ones.
                if (strSPName == "APP_GENBROKFNODETAIL")
                    objDBSCBO.AddInParameter(cmd, "@MAXLOSS", DbType.String, "");

                // The affected-row count is stored but not used, so success depends only on the
                // call not throwing.
                int irowcount = objDBSCBO.ExecuteNonQuery(cmd);
                // Writes the procedure name into all six log arguments; this runs only after a
                // successful execute, because an exception jumps straight to the catch.
                objldCls.WriteToErrorLog(strSPName, strSPName, strSPName, strSPName, strSPName, strSPName);
                strRetVal = "S";
            }
            catch (Exception ex)
            {
                // Callers tell failure from success by comparing the result with "S"; any other
                // value is the error text.
                strRetVal = ex.Message;
            }
            finally
            {
                // cmd is still null if GetStoredProcCommand threw, hence the check before
                // disposing.
                if (cmd != null)
                    cmd.Dispose();
            }
            return strRetVal;
        }

        /// <summary>
        /// Always calls APP_GENOPTIONWRITERBROK with the six common parameters plus the IncludeBF
        /// and OptionPreCheck flags sent as 1 or 0; the result follows the same "S" or message
        /// convention.
        /// </summary>
        public string Execute_OptionWriterBrok(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string strRetVal = null;
            DbCommand cmd = null;

            try
            {
                cmd = objDBSCBO.GetStoredProcCommand("APP_GENOPTIONWRITERBROK");
                objDBSCBO.AddInParameter(cmd, "@FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                objDBSCBO.AddInParameter(cmd, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                objDBSCBO.AddInParameter(cmd, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                objDBSCBO.AddInParameter(cmd, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                objDBSCBO.AddInParameter(cmd, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                objDBSCBO.AddInParameter(cmd, "@SETTNO", DbType.Int32, objBillDataGenerationEntity.Settlement);
                objDBSCBO.AddInParameter(cmd, "@INCLUDEBF", DbType.Int32, objBillDataGenerationEntity.IncludeBF ? 1 : 0);
                objDBSCBO.AddInParameter(cmd, "@OPPRECHECK", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                
                int irowcount = objDBSCBO.ExecuteNonQuery(cmd);
                strRetVal = "S";
            }
            catch (Exception ex)
            {
                strRetVal = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return strRetVal;
        }

        /// <summary>
        /// Picks one of three minimum-brokerage procedures. The group code is tested first and wins
        /// over the exchange and firm settings. Only the first entry of _listFirmBehaviourEntity is
        /// read, and only when the group code does not match. A null or empty list then throws, and
        /// the exception message is returned.
        /// </summary>
        public string Execute_MinimumBrok(BillDataGenerationEntity objBillDataGenerationEntity, List<FirmBehaviourEntity> _listFirmBehaviourEntity)
        {
            string strRetVal = null;
            DbCommand cmd = null;
            try
            {
                // These four group codes are matched exactly and send the call to
                // APP_GENMINBROKBFBDG whatever the exchange operation.
                if (objBillDataGenerationEntity.GroupCode =="BFDG" || objBillDataGenerationEntity.GroupCode == "BFBDG" || objBillDataGenerationEntity.GroupCode == "BFCDOR" || objBillDataGenerationEntity.GroupCode == "GROUPCODE_4")
                {
                    cmd = objDBSCBO.GetStoredProcCommand("APP_GENMINBROKBFBDG");
                    objDBSCBO.AddInParameter(cmd, "@FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    objDBSCBO.AddInParameter(cmd, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    objDBSCBO.AddInParameter(cmd, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    objDBSCBO.AddInParameter(cmd, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    objDBSCBO.AddInParameter(cmd, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    objDBSCBO.AddInParameter(cmd, "@SETTNO", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    // The scrip-level, proportional-fees and SEBI-rule options are passed as 1 or
                    // 0 integers.
                    objDBSCBO.AddInParameter(cmd, "@SCRIPLEVELMIN", DbType.Int32, objBillDataGenerationEntity.MinBrokScripLevel ? 1 : 0);
                    objDBSCBO.AddInParameter(cmd, "@CHARGEMINPRORTIONFEES", DbType.Int32, objBillDataGenerationEntity.ChargeMinProsFees ? 1 : 0);
                    objDBSCBO.AddInParameter(cmd, "@IGNORESEBIRULE", DbType.Int32, objBillDataGenerationEntity.IgnoreSEBIRule ? 1 : 0);
                    
                    int irowcount = objDBSCBO.ExecuteNonQuery(cmd);
                    strRetVal = "S";
                }
                 else if ((_listFirmBehaviourEntity[0].CurrencyMin == 1 && (objBillDataGenerationEntity.ExchangeOperation == "CDXFUT" || objBillDataGenerationEntity.ExchangeOperation == "CDXOPT" || objBillDataGenerationEntity.ExchangeOperation == "CDXCASH")) 
                    || (_listFirmBehaviourEntity[0].DerivativeMin == 1 && (objBillDataGenerationEntity.ExchangeOperation != "CDXFUT" && objBillDataGenerationEntity.ExchangeOperation != "CDXOPT" &&         objBillDataGenerationEntity.ExchangeOperation != "CDXCASH"))
                    )
                {
                    // Reached when the firm enables minimum brokerage for this segment:
                    // CurrencyMin equal to 1 for CDXFUT, CDXOPT or CDXCASH, or DerivativeMin equal
                    // to 1 for any other operation. For example, NSEFUT with DerivativeMin 1 comes
                    // here, but with DerivativeMin 0 it goes to APP_GENMINBROKFNODETAIL.
                    cmd = objDBSCBO.GetStoredProcCommand("APP_GENMINBROKDETAIL");
                    objDBSCBO.AddInParameter(cmd, "@FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    objDBSCBO.AddInParameter(cmd, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    objDBSCBO.AddInParameter(cmd, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    objDBSCBO.AddInParameter(cmd, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    objDBSCBO.AddInParameter(cmd, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    objDBSCBO.AddInParameter(cmd, "@SETTNO", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    // @DIVIDE100 is fixed at 0 here and in the fallback branch.
                    objDBSCBO.AddInParameter(cmd, "@DIVIDE100", DbType.Int32, 0);
                    
                    int irowcount = objDBSCBO.ExecuteNonQuery(cmd);
                    strRetVal = "S";
                }
                else
                {
                    // Fallback when neither the group code nor the firm's flag for the segment
                    // selected another procedure. It takes the same parameters as the detail
                    // branch.
                    cmd = objDBSCBO.GetStoredProcCommand("APP_GENMINBROKFNODETAIL");
                    objDBSCBO.AddInParameter(cmd, "@FIRMNO", DbType.String, _CurrentUser.FirmNumber);
                    objDBSCBO.AddInParameter(cmd, "@FINYEAR", DbType.String, _CurrentUser.FinancialYear);
                    objDBSCBO.AddInParameter(cmd, "@EXCHANGE", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    objDBSCBO.AddInParameter(cmd, "@BOOKTYPE", DbType.String, objBillDataGenerationEntity.BookType);
                    objDBSCBO.AddInParameter(cmd, "@GROUPCODE", DbType.String, objBillDataGenerationEntity.GroupCode);
                    objDBSCBO.AddInParameter(cmd, "@SETTNO", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    objDBSCBO.AddInParameter(cmd, "@DIVIDE100", DbType.Int32, 0);

                    // The row count is discarded here, as in the other branches, so the result is
                    // "S" whenever the call does not throw.
                    objDBSCBO.ExecuteNonQuery(cmd);
                    strRetVal = "S";
                }
            }
            catch (Exception ex)
            {
                strRetVal = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return strRetVal;
        }
    }
}
