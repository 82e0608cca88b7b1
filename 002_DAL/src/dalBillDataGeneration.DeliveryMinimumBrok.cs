/*
 * Runs the stored procedures for the brokerage stages of bill data generation: delivery brokerage,
 * option writer brokerage and minimum brokerage. Each public method builds a command from mvarDB
 * and fills firm number and financial year from _CurrentUser, plus exchange, book type, group code
 * and settlement from the entity. It then runs the command without reading a result set and
 * disposes of it in a finally block. Success returns "S" and any exception returns its message
 * instead of being thrown, so callers must compare the result against "S".
 */
namespace DAL
{
    #region NameSpaces
    using System;
    using System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using System.Data.Common;
    using Ldcommon;
    using System.Collections.Generic;
    #endregion
    #region  dalBillDataGeneration
    public partial class dalBillDataGeneration : DalDispose 
    {
        #region Functions
        /// <summary>
        /// Picks one of three procedures from ExchangeOperation and returns "S" or the error text.
        /// The comparisons are case-sensitive, which is why "nsefo" is listed beside "NSEFO". A
        /// value such as "Nsefo", or a null ExchangeOperation, matches neither list and falls to
        /// the last branch.
        /// </summary>
        public string Execute_DeliveryBrok(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string _Status = null ;
            DbCommand objDbCommand = null ;
            try
            {
                // Holds the chosen procedure name so that later steps can check which branch ran
                // and can log it.
                string strSPUpdate = string.Empty ;
                // "NSC" and "VSE" use the procedure outside the package. Its name differs from the
                // packaged one, so the extra parameter added further down is not sent for it.
                if (objBillDataGenerationEntity.ExchangeOperation == "NSC" | objBillDataGenerationEntity.ExchangeOperation == "VSE")
                {
                    objDbCommand = mvarDB.GetStoredProcCommand("PROC_BROKERAGECHARGECALNSX");
                    strSPUpdate = "PROC_BROKERAGECHARGECALNSX";
                }
                else if (objBillDataGenerationEntity.ExchangeOperation == "BSE" | objBillDataGenerationEntity.ExchangeOperation == "NSX" | objBillDataGenerationEntity.ExchangeOperation == "INX" | objBillDataGenerationEntity.ExchangeOperation == "NSEFO" | objBillDataGenerationEntity.ExchangeOperation == "nsefo" | objBillDataGenerationEntity.ExchangeOperation == "NSX0")
                {
                    // The regular-calculation procedure, used for the six listed exchange
                    // operation codes.
                    objDbCommand = mvarDB.GetStoredProcCommand("pack_brokeragecalaculation.PROC_BROKERAGECHARGECALNSREG");
                    strSPUpdate = "pack_brokeragecalaculation.PROC_BROKERAGECHARGECALNSREG";
                }
                else
                {
                    // Any other value, including null, reaches the packaged NSX procedure.
                    objDbCommand = mvarDB.GetStoredProcCommand("pack_brokeragecalaculation.PROC_BROKERAGECHARGECALNSX");
                    strSPUpdate = "pack_brokeragecalaculation.PROC_BROKERAGECHARGECALNSX";
                }
                mvarDB.AddInParameter(objDbCommand, "FIRMNO_I", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(objDbCommand, "FINYEAR_I", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(objDbCommand, "EXCHNAME_I", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(objDbCommand, "BOOKTYPE_I", DbType.String, objBillDataGenerationEntity.BookType);
                mvarDB.AddInParameter(objDbCommand, "GROUPCODED_I", DbType.String, objBillDataGenerationEntity.GroupCode);
                mvarDB.AddInParameter(objDbCommand, "SETTLEMENTNO_I", DbType.Int32, objBillDataGenerationEntity.Settlement);
                // Boolean options travel to the procedures as Int32 1 or 0, not as a
                // DbType.Boolean.
                mvarDB.AddInParameter(objDbCommand, "P_PROCDELSEPRECE_I", DbType.Int32, objBillDataGenerationEntity.DelBrokIgnoreScripSeperate ? 1 : 0);
                // Matches only the exact packaged name, so only the else branch sends
                // P_PROCINCCONDR, and it is always sent as an empty string.
                if (strSPUpdate == "pack_brokeragecalaculation.PROC_BROKERAGECHARGECALNSX")
                    mvarDB.AddInParameter(objDbCommand, "P_PROCINCCONDR", DbType.String, "");
                mvarDB.ExecuteNonQuery(objDbCommand);
                // Writes the procedure name in all six log fields, and only after ExecuteNonQuery
                // returns. A failed call is therefore not logged here; its message is returned
                // instead.
                objLDUtility.WriteToErrorLog(strSPUpdate, strSPUpdate, strSPUpdate, strSPUpdate, strSPUpdate, strSPUpdate);
                _Status = "S";
            }
            catch (Exception ex)
            {
                // If the entity is null, the exception comes before any command exists.
                // objDbCommand stays null, and the finally block skips disposal.
                _Status = ex.Message;
            }
            finally
            {
                // Runs on both paths, so the command is released whether the procedure succeeded
                // or threw.
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
            return _Status;
        }
        /// <summary>
        /// Calls one fixed delivery procedure for option writer brokerage. It passes IncludeBF and
        /// OptionPreCheck as 1 or 0 alongside the common parameters, and returns "S" or the
        /// exception message.
        /// </summary>
        public string Execute_OptionWriterBrok(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string _Status = null ;
            DbCommand objDbCommand = null ;
            try
            {
                objDbCommand = mvarDB.GetStoredProcCommand("Pack_DelInst_NEW.PROC_PRE_DELIVERYMSH_ALL");
                mvarDB.AddInParameter(objDbCommand, "FIRMNO_I", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(objDbCommand, "FINYEAR_I", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(objDbCommand, "EXCHNAME_I", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(objDbCommand, "BOOKTYPE_I", DbType.String, objBillDataGenerationEntity.BookType);
                mvarDB.AddInParameter(objDbCommand, "GROUPCODED_I", DbType.String, objBillDataGenerationEntity.GroupCode);
                mvarDB.AddInParameter(objDbCommand, "SETTLEMENTNO_I", DbType.Int32, objBillDataGenerationEntity.Settlement);
                // For example, IncludeBF true and OptionPreCheck false send P_INCLUDLDBF_I = 1 and
                // PP_NOPRECHECK_I = 0.
                mvarDB.AddInParameter(objDbCommand, "P_INCLDBF_I", DbType.Int32, objBillDataGenerationEntity.IncludeBF ? 1 : 0);
                mvarDB.AddInParameter(objDbCommand, "PP_NOPRECHECK_I", DbType.Int32, objBillDataGenerationEntity.OptionPreCheck ? 1 : 0);
                var recordsAffected = mvarDB.ExecuteNonQuery(objDbCommand);
                _Status = "S";
            }
            catch (Exception ex)
            {
                _Status = ex.Message;
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
            return _Status;
        }

        /// <summary>
        /// Logs the request first, then runs one of two minimum brokerage procedures chosen by
        /// GroupCode, and returns "S" or the exception message.
        /// </summary>
        public string Execute_MinimumBrok(BillDataGenerationEntity objBillDataGenerationEntity , System.Collections.Generic.List <FirmBehaviourEntity> _listFirmBehaviourEntity)
        {
            string _Status = null ;
            DbCommand objDbCommand = null ;
            try
            {
                // Writes firm number, financial year, exchange, book type, group code, settlement
                // and the three flags as one semicolon-joined string. The flags appear as "True"
                // or "False". This runs inside the try, so a failure here returns its message and
                // no procedure is run.
                bllBase.WriteLog("dalBillDataGeneration.Execute_MinimumBrok", "FirmNumber:" +_CurrentUser.FirmNumber + ";" +_CurrentUser.FinancialYear + ";" + objBillDataGenerationEntity.ExchangeName + ";" + objBillDataGenerationEntity.BookType + ";" + objBillDataGenerationEntity.GroupCode + ";" + objBillDataGenerationEntity.Settlement.ToString() + ";" + objBillDataGenerationEntity.MinBrokScripLevel.ToString() + ";" + objBillDataGenerationEntity.ChargeMinProsFees.ToString() + ";" + objBillDataGenerationEntity.IgnoreSEBIRule.ToString (), "Log/AddOn/BillUIHistory");
                // The first test already holds for every code except exactly "H", and "HA", "CS"
                // and "HF" all pass it as well. So only GroupCode "H" reaches the else branch, and
                // a null GroupCode goes to the first branch.
                if (objBillDataGenerationEntity.GroupCode != "H" | objBillDataGenerationEntity.GroupCode == "HA" | objBillDataGenerationEntity.GroupCode == "CS" | objBillDataGenerationEntity.GroupCode == "HF")
                {
                    // This branch sends the three user flags MinBrokScripLevel, ChargeMinProsFees
                    // and IgnoreSEBIRule, each as 1 or 0.
                    objDbCommand = mvarDB.GetStoredProcCommand("PACK_MINIMUMBROKERAGECHARGECAL_POA.PROC_BROKRSPLIT_MINIMUMB_NSE");
                    mvarDB.AddInParameter(objDbCommand, "FIRMNO_I", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(objDbCommand, "FINYEAR_I", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(objDbCommand, "EXCHNAME_I", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(objDbCommand, "BOOKTYPE_I", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(objDbCommand, "GROUPCODED_I", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(objDbCommand, "SETTLEMENTNO_I", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(objDbCommand, "MINBROKGENERIC_I", DbType.Int32, objBillDataGenerationEntity.MinBrokScripLevel ? 1 : 0);
                    mvarDB.AddInParameter(objDbCommand, "CHARGEMINPROSFEEA_I", DbType.Int32, objBillDataGenerationEntity.ChargeMinProsFees ? 1 : 0);
                    mvarDB.AddInParameter(objDbCommand, "P_NSEBSERULEIND_I", DbType.Int32, objBillDataGenerationEntity.IgnoreSEBIRule ? 1 : 0);
                    var recordsAffected = mvarDB.ExecuteNonQuery(objDbCommand);
                    _Status = "S";
                }
                else
                {
                    // Group "H" uses a different package that takes no user flags. Every option
                    // after settlement is a fixed constant.
                    objDbCommand = mvarDB.GetStoredProcCommand("PACK_BROKERAGECHARGECALNSCLNSX.PROC_BROKERAGECHARGECALMINBROK");
                    mvarDB.AddInParameter(objDbCommand, "FIRMNO_I", DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(objDbCommand, "FINYEAR_I", DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(objDbCommand, "EXCHNAME_I", DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(objDbCommand, "BOOKTYPE_I", DbType.String, objBillDataGenerationEntity.BookType);
                    mvarDB.AddInParameter(objDbCommand, "GROUPCODED_I", DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(objDbCommand, "SETTLEMENTNO_I", DbType.Int32, objBillDataGenerationEntity.Settlement);
                    // The numeric include options are all sent as 0, and the automatic options as
                    // "N". The declared DbType differs per parameter, String or Int32, and must
                    // match what the procedure expects.
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEGST_I", DbType.Int32, 0);
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEDGCHGS_I", DbType.Int32, 0);
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDECSTCHGS_I", DbType.Int32, 0);
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEOTHCHGS_I", DbType.Int32, 0);
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEGSTAUTOM_I", DbType.String, "N");
                    mvarDB.AddInParameter(objDbCommand, "p_ReCalcGSTAuto_I", DbType.String, "N");
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEDGSTAUTOM_I", DbType.Int32, 0);
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDECSTAUTOM_I", DbType.String, "N");
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEOTHAUTOM_I", DbType.String, "N");
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEGSTSALEAUTOM_I", DbType.Int32, 0);
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEGSTPURCHAUTOM_I", DbType.String, "N");
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEDGSTSALEAUTOM_I", DbType.String, "N");
                    // This is the only fixed value that is neither 0 nor "N", and it is passed as
                    // -1.
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDGSTFORDEL_I", DbType.Int32, -1);
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDEROUNDOFF_I", DbType.Int32, 0);
                    mvarDB.AddInParameter(objDbCommand, "P_INCLUDZALRIFENAGE_I", DbType.Int32, 0);
                    // V_INDICATOR_I is always sent as an empty string.
                    mvarDB.AddInParameter(objDbCommand, "V_INDICATOR_I", DbType.String, "");
                    var recordsAffected = mvarDB.ExecuteNonQuery(objDbCommand);
                    _Status = "S";
                }
            }
            catch (Exception ex)
            {
                _Status = ex.Message;
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
            return _Status;
        }

        private bool CheckIsNSEDerv(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            bool bIsNSEDerv = objBillDataGenerationEntity.GroupCode == "DB" | objBillDataGenerationEntity.GroupCode == "DBA" | objBillDataGenerationEntity.GroupCode == "DBB" | objBillDataGenerationEntity.GroupCode == "DBF" | objBillDataGenerationEntity.GroupCode == "DBG" | objBillDataGenerationEntity.GroupCode == "DBC" | objBillDataGenerationEntity.GroupCode == "DBD" | objBillDataGenerationEntity.GroupCode == "DBE" | objBillDataGenerationEntity.GroupCode == "DBH" | objBillDataGenerationEntity.GroupCode == "DBI" | objBillDataGenerationEntity.GroupCode == "DBJ" | objBillDataGenerationEntity.GroupCode == "D";
            return bIsNSEDerv;
        }
        #endregion
    }
    #endregion
}
