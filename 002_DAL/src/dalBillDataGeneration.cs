/*
 * Reads journal-voucher and firm option data for bill batches, and runs the chain of
 * stored-procedure steps that generate bill data for the current user's firm. ExecuteProcedures is
 * the coordinator. It loads firm settings through getFirmBehaviour and FillFirmBehaviour, then
 * calls the Execute_ steps in a fixed order. After each step it passes the text through
 * ClearSuccess, and it goes on only while that text is the empty string. Every query and procedure
 * call is scoped by the firm number and financial year of the user given to the constructor. All
 * commands are created from the one Database held in mvarDB.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;
using System.IO;

namespace DAL
{
    public partial class dalBillDataGeneration
    {
        /// <summary>
        /// Database obtained for the current user in the constructor; every SQL text and
        /// stored-procedure command in this class is created and run through it.
        /// </summary>
        private Database mvarDB;
        /// <summary>
        /// Backing field for _CurrentUser; its FirmNumber and FinancialYear are read by every query
        /// and procedure call.
        /// </summary>
        private modUser mvarUserObj = null;
        /// <summary>
        /// Utility instance handed to DBConnection.Initconnection and later used for
        /// WriteToErrorLog entries.
        /// </summary>
        ldclasslibrary objLDUtility = null;

        /// <summary>
        /// The user is stored first because DBHelper.GetDatabase and the connection setup both read
        /// _CurrentUser, so reordering these lines would pass null.
        /// </summary>
        public dalBillDataGeneration(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            this.mvarDB = DBHelper.GetDatabase(_CurrentUser);

            objLDUtility = new ldclasslibrary();

            string vRetMsg = DBConnection.Initconnection(_CurrentUser, objLDUtility, "");
        }

        /// <summary>
        /// Private wrapper over mvarUserObj; nothing outside the class can replace the user after
        /// construction.
        /// </summary>
        private modUser _CurrentUser
        {
            get { return mvarUserObj; }
            set { mvarUserObj = value; }
        }

        #region Bill Batch

        /// <summary>
        /// Returns one row per voucher line that joins to a party, excluding vouchers listed in
        /// MST_TRN_OLDPARTY for the firm. There is no catch here, so database errors reach the
        /// caller after the command is disposed.
        /// </summary>
        public DataTable getJVDetails(string _FilterCriteria)
        {
            string vQry = string.Empty;
            DataSet vDataSet = new DataSet();
            DbCommand vDBCommand = null;
            try
            {
                // The voucher date comes back as DD-MM-YYYY text, so callers receive a string
                // column, not a date.
                vQry = "SELECT TO_CHAR(MST_TRN_MAIN.JOURNALVOUCHER_DATE, 'DD-MM-YYYY') JVDATE, MST_TRN_MAIN.JOURNALVOUCHER_NUMBER,";
                vQry += "NVL(MST_TBLGRPHEADING.TBG_DESCRIPTION,'GENERAL') TBG_DESCRIPTION ,MST_TRN_MAIN.JOURNALVOUCHER_EXCHNAGE,MST_TRN_MAIN.JOURNALVOUCHER_BOOKTYPE ,MST_TRN_MAIN.JOURNALVOUCHER_SCRIPSETTALEMENT,MST_TRN_MAIN.JOURNALVOUCHER_GROUP ,MST_TRN_MAIN.JOURNALVOUCHER_REFERENCE";
                vQry += " FROM MST_TRN_MAIN,MST_TRN_SUB,MST_PARTY, MST_TBLGRPHEADING";
                vQry += " WHERE MST_TRN_MAIN.FIRM_NUMBER='" + _CurrentUser.FirmNumber + "'";
                vQry += " AND   MST_TRN_MAIN.JOURNALVOUCHER_NUMBER=MST_TRN_SUB.JOURNALVOUCHER_NUMBER AND MST_TRN_SUB.JOURNALVOUCHER_PARTICULARS=MST_PARTY.CMBP_NSEID ";
                vQry += " AND  MST_TRN_SUB.FIRM_NUMBER=MST_TRN_MAIN.FIRM_NUMBER AND MST_TRN_SUB.FIRM_NUMBER=MST_PARTY.FIRM_NUMBER";
                vQry += " AND  MST_TRN_MAIN.JOURNALVOUCHER_NUMBER NOT IN (SELECT JOURNALVOUCHER_NUMBER FROM MST_TRN_OLDPARTY WHERE FIRM_NUMBER='" + _CurrentUser.FirmNumber + "')";
                // The (+) makes the group-heading join an outer join, so vouchers with no matching
                // group still appear, and NVL labels them GENERAL. _FilterCriteria is appended as
                // raw SQL after the last condition, so it must begin with a space and a connective
                // such as AND.
                vQry += " AND   MST_TRN_MAIN.JOURNALVOUCHER_GROUP=MST_TBLGRPHEADING.TBG_GROUPCODE (+)" + _FilterCriteria;

                vDBCommand = mvarDB.GetSqlStringCommand(vQry);
                DBHelper.AddCursor(ref vDBCommand, "DefaultCursor");
                vDataSet = mvarDB.ExecuteDataSet(vDBCommand);             
            }
            finally
            {
                vDBCommand?.Dispose();
            }
            // Only reached when execution succeeded; the first table holds the rows for the single
            // DefaultCursor query.
            return vDataSet.Tables[0];
        }

        /// <summary>
        /// Builds two queries for one voucher number and returns both results in one DataSet. The
        /// first lists all sub-lines of the voucher. The second lists the same lines only when the
        /// voucher is recorded in MST_TRN_OLDPARTY for the firm and the financial year's first four
        /// characters.
        /// </summary>
        public DataSet getJVDetailsCount(string _FilterCriteria1, string _FilterCriteria2, string _JVNumber)
        {
            string vQry1 = string.Empty;
            string vQry2 = string.Empty;
            string vQry = string.Empty;
            DataSet vDataSet = new DataSet();
            DbCommand vDBCommand = null;
            try
            {
                // A null number becomes an empty string, and each single quote is doubled, so
                // "A'1" becomes "A''1" and the literal stays closed.
                _JVNumber = (_JVNumber ?? string.Empty).Replace("'", "''");
                vQry1 = "SELECT MST_TRN_SUB.CMBP_CODE,MST_PARTY.CMBP_NAME, MST_TRN_SUB.JOURNALVOUCHER_BROKAMT,MST_TRN_SUB.JOURNALVOUCHER_SERVICETAX,MST_TRN_SUB.JOURNALVOUCHER_PARTICULARS";
                vQry1 += " FROM MST_TRN_MAIN,MST_TRN_SUB,MST_PARTY";
                vQry1 += " WHERE MST_TRN_MAIN.FIRM_NUMBER='" + _CurrentUser.FirmNumber + "'";
                vQry1 += " AND   MST_TRN_MAIN.JOURNALVOUCHER_NUMBER='" + _JVNumber + "'";
                // _FilterCriteria1 is inserted raw between WHERE conditions, so it must start with
                // a connective such as AND.
                vQry1 += _FilterCriteria1;
                vQry1 += " AND   MST_TRN_MAIN.JOURNALVOUCHER_NUMBER=MST_TRN_SUB.JOURNALVOUCHER_NUMBER AND MST_TRN_SUB.JOURNALVOUCHER_PARTICULARS=MST_PARTY.CMBP_NSEID ";
                vQry1 += " AND   MST_TRN_SUB.FIRM_NUMBER=MST_TRN_MAIN.FIRM_NUMBER AND MST_TRN_SUB.FIRM_NUMBER=MST_PARTY.FIRM_NUMBER";
                vQry1 += " Order By MST_TRN_SUB.JOURNALVOUCHER_NUMBER";

                vQry2 = " SELECT MST_TRN_MAIN.JOURNALVOUCHER_DATE JVDATE, MST_TRN_MAIN.JOURNALVOUCHER_NUMBER,MST_TRN_SUB.CMBP_CODE,MST_PARTY.CMBP_NAME, ";
                vQry2 += "  MST_TRN_SUB.JOURNALVOUCHER_BROKAMT amt, ";
                vQry2 += "  MST_TRN_SUB.JOURNALVOUCHER_SERVICETAX, ";
                vQry2 += "  MST_TRN_SUB.JOURNALVOUCHER_PARTICULARS ";
                vQry2 += "  FROM ";
                vQry2 += " MST_TRN_MAIN,MST_TRN_SUB,MST_PARTY  ";
                vQry2 += " WHERE  ";
                // _FilterCriteria2 is appended here and again inside the subquery, so the same
                // text has to be valid SQL in both places.
                vQry2 += " MST_TRN_MAIN.FIRM_NUMBER='" + _CurrentUser.FirmNumber + "' AND    MST_TRN_MAIN.JOURNALVOUCHER_NUMBER='" + _JVNumber + "' " + _FilterCriteria2;
                vQry2 += "  AND   MST_TRN_MAIN.JOURNALVOUCHER_NUMBER=MST_TRN_SUB.JOURNALVOUCHER_NUMBER ";
                vQry2 += "  AND MST_TRN_SUB.JOURNALVOUCHER_PARTICULARS=MST_PARTY.CMBP_NSEID   AND MST_TRN_SUB.FIRM_NUMBER=MST_TRN_MAIN.FIRM_NUMBER ";
                vQry2 += "  AND MST_TRN_SUB.FIRM_NUMBER=MST_PARTY.FIRM_NUMBER AND MST_TRN_MAIN.JOURNALVOUCHER_NUMBER ";
                vQry2 += "  IN (SELECT JOURNALVOUCHER_NUMBER FROM MST_TRN_OLDPARTY WHERE FIRM_NUMBER='" + _CurrentUser.FirmNumber + "' ";
                // Substring(0,4) throws ArgumentOutOfRangeException when FinancialYear is shorter
                // than four characters.
                vQry2 += "  AND JV_FINYEAR='" + _CurrentUser.FinancialYear.Substring(0,4) + "'";
                vQry2 += "  AND JOURNALVOUCHER_NUMBER='" + _JVNumber + "' " + _FilterCriteria2 + ") ";
                vQry2 += "ORDER BY MST_TRN_SUB.JOURNALVOUCHER_NUMBER";

                // QueryCreator combines the two statements into the single command text executed
                // below.
                vQry = DBHelper.QueryCreator(new string[] { vQry1, vQry2 });

                vDBCommand = mvarDB.GetSqlStringCommand(vQry);
                DBHelper.AddCursor(ref vDBCommand, "DefaultCursor");
                // One cursor name is registered per query, in the same order as the array passed
                // to QueryCreator.
                DBHelper.AddCursor(ref vDBCommand, "TempCursor");
                vDataSet = mvarDB.ExecuteDataSet(vDBCommand);
            }
            finally
            {
                vDBCommand?.Dispose();
            }

            return vDataSet;
        }

        /// <summary>
        /// Reads the firm's option row from MST_TRN_OPTSETT. NVL gives RUNSEPARATEFORREGSTT a
        /// default of 1 and ADDSCRIPNAMEINPARTYTAG a default of 0 when they are null. The other
        /// columns come back as stored and may be DBNull.
        /// </summary>
        public DataTable getFirmBehaviour()
        {
            string vQry = string.Empty;
            DataSet vDataSet = new DataSet();
            DbCommand vDBCommand = null;
            try
            {
                vQry = "SELECT CURRENCYFU_MINIMUM, DERIVATIVEFU_MINIMUM, NVL(MST_TRN_OPTSETT.RUNSEPARATEFORREGSTT,1) RUNSEPARATEFORREGSTT,";
                vQry += "ADDSCRIPNAMEINCN,ADDSCRIPNAMEINPARTYBILL,";
                vQry += " SPLITSAUDABLEINCUSTAG,NVL(MST_TRN_OPTSETT.ADDSCRIPNAMEINPARTYTAG,0) ADDSCRIPNAMEINPARTYTAG ";
                vQry += " FROM MST_TRN_OPTSETT WHERE MST_TRN_OPTSETT.FIRM_NUMBER = '" + _CurrentUser.FirmNumber + "'";

                vDBCommand = mvarDB.GetSqlStringCommand(vQry);
                DBHelper.AddCursor(ref vDBCommand, "DefaultCursor");
                vDataSet = mvarDB.ExecuteDataSet(vDBCommand);
                
            }
            finally
            {
                vDBCommand?.Dispose();
            }
            return vDataSet.Tables[0];
        }

        /// <summary>
        /// Maps each option row to a FirmBehaviourEntity by unboxing every column with (int). A
        /// DBNull or any value not boxed as Int32, such as a decimal, throws InvalidCastException.
        /// The method is static and touches no instance state.
        /// </summary>
        public static List<FirmBehaviourEntity> FillFirmBehaviour(DataTable dt)
        {
            List<FirmBehaviourEntity> firmBehaviourEntityList = null;
            try
            {
                firmBehaviourEntityList = dt.Rows.Cast<DataRow>().Select(
                    r => new FirmBehaviourEntity
                    {
                        CurrencyMin = (int)r["CURRENCYFU_MINIMUM"],
                        RunSepformut = (int)r["RUNSEPARATEFORREGSTT"],
                        DerivativeMin = (int)r["DERIVATIVEFU_MINIMUM"],
                        ADDSCRIPNAMEINCN = (int)r["ADDSCRIPNAMEINCN"],
                        ADDSCRIPNAMEINPARTYBILL = (int)r["ADDSCRIPNAMEINPARTYBILL"],
                        ADDSCRIPNAMEINPARTYTAG = (int)r["ADDSCRIPNAMEINPARTYTAG"],
                        SPLITSAUDABLEINCUSTAG = (int)r["SPLITSAUDABLEINCUSTAG"]
                    }
                ).ToList();

                // With no option row for the firm, one entity with zero minimums and zero
                // RunSepformut is added, so the returned list is never empty.
                if (firmBehaviourEntityList.Count == 0)
                {
                    firmBehaviourEntityList.Add(new FirmBehaviourEntity()
                    {
                        CurrencyMin = 0,
                        RunSepformut = 0,
                        DerivativeMin = 0
                    });
                }
            }
            finally
            {
            }
            return firmBehaviourEntityList;
        }

        /// <summary>
        /// Runs the enabled bill steps in order and returns "" when all pass, or the first failing
        /// step's text. FinPosting false allows the contract-number step. FinPosting true is
        /// required for the two posting steps.
        /// </summary>
        public string ExecuteProcedures(BillDataGenerationEntity objBillDataGenerationEntity, Boolean FinPosting)
        {
            string ret = "";
            DbCommand vDBCommand = null;
            try
            {
                // Firm settings are loaded before any step; a failure here is caught below and no
                // step runs.
                DataTable dtFirmBehaviour = getFirmBehaviour();
                List<FirmBehaviourEntity> _FirmBehaviourEntity = FillFirmBehaviour(dtFirmBehaviour);

                bool vRunContractNo = false;
                // Equivalent to FinPosting == false.
                if (!FinPosting == true)
                {
                    if (objBillDataGenerationEntity.GenComContNo == true || objBillDataGenerationEntity.GenContNo == true)
                    {
                        // Contract numbers run only if at least one of these nine step flags is
                        // also set. For example, GenContNo true with all nine false gives
                        // vRunContractNo false and skips the step.
                        vRunContractNo = !(objBillDataGenerationEntity.RunOneSideBrok == false && objBillDataGenerationEntity.RunTurnBrok == false && objBillDataGenerationEntity.SubscriptionEnable == false
                            && objBillDataGenerationEntity.RunDelBrok == false && objBillDataGenerationEntity.RunOptWriteBrok == false
                            && objBillDataGenerationEntity.RunMinBrok == false && objBillDataGenerationEntity.ProceeBillData == false && objBillDataGenerationEntity.FinPostingEnable == false
                            && objBillDataGenerationEntity.PostingEnable == false);
                    }
                }

                if (vRunContractNo)
                {
                    ret += Execute_ContractNumber(objBillDataGenerationEntity);
                    // Every step is followed by ClearSuccess, and each later block checks ret ==
                    // "", so any other text stops the remaining steps and becomes the return
                    // value.
                    ret = ClearSuccess(ret);
                }

                if (ret == "")
                {
                    if (objBillDataGenerationEntity.RunOneSideBrok == true)
                    {
                        // The processing-fee step after it is called whatever the one-side result
                        // was, and its text is appended to ret.
                        ret += Execute_OneSideBrok(objBillDataGenerationEntity);
                        ret = ClearSuccess(ret);
                        ret += Execute_BrokProssingFees(objBillDataGenerationEntity);
                        ret = ClearSuccess(ret);
                    }
                    else
                    {
                        // Without a one-side run, processing fees still run for group codes IP and
                        // L3.
                        if (objBillDataGenerationEntity.GroupCode.Trim() == "IP" || objBillDataGenerationEntity.GroupCode == "L3")
                        {
                            ret += Execute_BrokProssingFees(objBillDataGenerationEntity);
                            ret = ClearSuccess(ret);
                        }
                    }
                }

                if (ret == "" && objBillDataGenerationEntity.RunTurnBrok == true)
                {
                    ret += Execute_TurnoverBrok(objBillDataGenerationEntity, _FirmBehaviourEntity);
                    ret = ClearSuccess(ret);
                }

                if (ret == "" && objBillDataGenerationEntity.SubscriptionEnable == true)
                {
                    ret += Execute_SubscriptionCharges(objBillDataGenerationEntity);
                    ret = ClearSuccess(ret);
                }

                if (ret == "" && objBillDataGenerationEntity.RunDelBrok == true)
                {
                    ret += Execute_DeliveryBrok(objBillDataGenerationEntity);
                    ret = ClearSuccess(ret);
                }

                if (ret == "" && objBillDataGenerationEntity.RunOptWriteBrok == true)
                {
                    ret += Execute_OptionWriterBrok(objBillDataGenerationEntity);
                    ret = ClearSuccess(ret);
                }

                // Runs only for these _gcLicval values, and only when delivery brokerage is
                // enabled. The group must then either be IP or L3, or else one-side brokerage must
                // also be enabled.
                if (ret == "" && (objBillDataGenerationEntity._gcLicval == "CC" || objBillDataGenerationEntity._gcLicval == "D5" || objBillDataGenerationEntity._gcLicval == "D1"
                    || objBillDataGenerationEntity._gcLicval == "D7" || objBillDataGenerationEntity._gcLicval == "C3"))
                {
                    if ((objBillDataGenerationEntity.RunDelBrok && objBillDataGenerationEntity.RunOneSideBrok && (objBillDataGenerationEntity.GroupCode.Trim() != "IP" && objBillDataGenerationEntity.GroupCode != "L3"))
                        || ((objBillDataGenerationEntity.RunDelBrok && (objBillDataGenerationEntity.GroupCode.Trim() == "IP" || objBillDataGenerationEntity.GroupCode == "L3"))))
                    {
                        ret += Execute_cashordforabml(objBillDataGenerationEntity);
                        ret = ClearSuccess(ret);
                    }
                }

                if (ret == "" && objBillDataGenerationEntity.RunMinBrok == true)
                {
                    ret += Execute_MinimumBrok(objBillDataGenerationEntity, _FirmBehaviourEntity);
                    ret = ClearSuccess(ret);
                }

                if (ret == "" && objBillDataGenerationEntity.IntradayzeroEnable)
                {
                    ret += Execute_Intradayzero(objBillDataGenerationEntity);
                    ret = ClearSuccess(ret);
                }

                // Global bill requires both global flags. Otherwise regular bill processing runs
                // only when ProceeGlobalBillData is false, so ProceeGlobalBillData true with
                // ProcessGlobalBillDone false runs neither.
                if (ret == "" && objBillDataGenerationEntity.ProceeGlobalBillData == true && objBillDataGenerationEntity.ProcessGlobalBillDone == true)
                {
                    ret += Execute_GlobalBill(objBillDataGenerationEntity);
                    ret = ClearSuccess(ret);
                    // The completion log entry is written whatever Execute_GlobalBill returned.
                    objLDUtility.WriteToErrorLog("Global Bill Completed", "", "", "", "", "");
                }
                else
                {
                    if (ret == "" && objBillDataGenerationEntity.ProceeBillData == true && objBillDataGenerationEntity.ProceeGlobalBillData == false)
                    {
                        ret += Execute_ProcessBillData(objBillDataGenerationEntity);
                        ret = ClearSuccess(ret);
                    }
                }

                // Both posting steps need the entity flag and the FinPosting argument; the
                // financial posting must return "" before sub-brokerage posting runs.
                if (ret == "" && objBillDataGenerationEntity.FinPostingEnable && FinPosting)
                {
                    ret += Execute_FinancialPosting(objBillDataGenerationEntity);
                    ret = ClearSuccess(ret);
                }

                if (ret == "" && (objBillDataGenerationEntity.PostingEnable && FinPosting))
                {
                    ret += Execute_SubBrokPosting(objBillDataGenerationEntity);
                    ret = ClearSuccess(ret);
                }

            }
            catch (Exception vEx)
            {
                // Exceptions not handled inside a step, including those from loading firm
                // settings, turn into the returned message. The message and stack trace are
                // appended to billCommonCall.txt under the download path.
                ret = vEx.Message;
                File.AppendAllText(bllBase.getDownloadPath() + "billCommonCall.txt", ret + vEx.StackTrace);
            }
            finally
            {
                if (vDBCommand != null) vDBCommand.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Calls BILL_GLOBAL.ExecuteBillGlobal with the firm, the full financial-year string and
        /// FromDate. It returns bllBase.strSuccessMessage on success or the exception message, and
        /// never throws to the caller.
        /// </summary>
        public string Execute_GlobalBill(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string ret = null;
            DbCommand vDBCommand = null;
            try
            {
                vDBCommand = mvarDB.GetStoredProcCommand("BILL_GLOBAL.ExecuteBillGlobal");
                mvarDB.AddInParameter(vDBCommand, "@A_FirmNumber", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(vDBCommand, "@A_FinYear", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(vDBCommand, "@A_DATE", DbType.DateTime, objBillDataGenerationEntity.FromDate);
                int vInt = mvarDB.ExecuteNonQuery(vDBCommand);
                ret = bllBase.strSuccessMessage;
            }
            catch (Exception vEx)
            {
                ret = vEx.Message;
            }
            finally
            {
                if (vDBCommand != null) vDBCommand.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Calls two procedures with identical parameters, and the second only after the first
        /// returns without error. Either failure is logged and its message returned. On success ret
        /// holds bllBase.strSuccessMessage from the second call.
        /// </summary>
        public string Execute_cashordforabml(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string ret = null;
            DbCommand vDBCommand = null;
            try
            {
                vDBCommand = mvarDB.GetStoredProcCommand("CASHorDFORABML.ExecuteCashordforabml");
                mvarDB.AddInParameter(vDBCommand, "@A_FirmNumber", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(vDBCommand, "@A_FinYear", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(vDBCommand, "@A_EXC_NAME", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(vDBCommand, "@A_BOOK_TYPE", DbType.String, objBillDataGenerationEntity.BookType);
                // PadRight(2) turns a one-character group such as "A" into "A "; longer codes pass
                // through unchanged.
                mvarDB.AddInParameter(vDBCommand, "@A_GROUP_CODE", DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2));
                mvarDB.AddInParameter(vDBCommand, "@A_SCRIP_SETTL", DbType.Int32, objBillDataGenerationEntity.Settlement);
                int vInt = mvarDB.ExecuteNonQuery(vDBCommand);
                ret = bllBase.strSuccessMessage;
                // Logs the exchange, padded group and settlement after the first procedure
                // succeeds.
                objLDUtility.WriteToErrorLog("CASHorDFORABML.ExecuteCashordforabml" + objBillDataGenerationEntity.ExchangeName + "','" + objBillDataGenerationEntity.GroupCode.PadRight(2)
                    + "','" + objBillDataGenerationEntity.Settlement, "", "", "", "", "");
                
                // The same parameter values are rebuilt on a new command for the second procedure.
                vDBCommand = mvarDB.GetStoredProcCommand("CASHorDFORABML.ExecuteCashordforabml1");
                mvarDB.AddInParameter(vDBCommand, "@A_FirmNumber", DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(vDBCommand, "@A_FinYear", DbType.String, _CurrentUser.FinancialYear);
                mvarDB.AddInParameter(vDBCommand, "@A_EXC_NAME", DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(vDBCommand, "@A_BOOK_TYPE", DbType.String, objBillDataGenerationEntity.BookType);
                mvarDB.AddInParameter(vDBCommand, "@A_GROUP_CODE", DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2));
                mvarDB.AddInParameter(vDBCommand, "@A_SCRIP_SETTL", DbType.Int32, objBillDataGenerationEntity.Settlement);
                vInt = mvarDB.ExecuteNonQuery(vDBCommand);
                ret = bllBase.strSuccessMessage;
            }
            catch (Exception vEx)
            {
                ret = vEx.Message;
                // The failure entry records the unpadded group code together with the exception
                // message and stack trace.
                objLDUtility.WriteToErrorLog("CASHorDFORABML.ExecuteCashordforabml" + objBillDataGenerationEntity.ExchangeName + 
                    "','" + objBillDataGenerationEntity.GroupCode + "','" + objBillDataGenerationEntity.Settlement + 
                    " ERROR " + vEx.Message + "','" + vEx.StackTrace , "", "", "", "", "");
            }
            finally
            {
                // Disposes whichever command was created last.
                vDBCommand?.Dispose();
            }
            return ret;
        }
        #endregion
    }
}
