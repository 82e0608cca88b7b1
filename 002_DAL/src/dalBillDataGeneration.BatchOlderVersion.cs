/*
 * Runs bill generation for one exchange, group and settlement as a fixed series of steps, each
 * chosen by flags on the entity, by the licence value `_gcLicval` and by the first row of the firm
 * settings. Each step's returned text is appended to one message, and every "750" in it is then
 * removed. Most steps run only while that message is still empty, so the first step that leaves
 * other text stops the gated steps after it. The "BSECM" risk step is not gated this way. Some
 * branches overwrite GroupCode and BookType on the entity, and these may stay changed after the
 * method returns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        /// <summary>
        /// Returns the accumulated message, where empty means every step that ran returned nothing
        /// or only "750" text. FinPosting false allows the contract-number phase, and true allows
        /// the financial and sub-brokerage posting phases. All other steps ignore it.
        /// </summary>
        public string ExecuteProcedures(Model.BillDataGenerationEntity objBillDataGenerationEntity,bool FinPosting)
        {
            // Accumulator shared by all steps. An empty value is what lets each later gated step
            // run.
            string strExceMsg = "";

            DbCommand cmd = null;

            try
            {
                // Runs before any settings are read, and its result is ignored. An exception here
                // skips every step and goes straight to the catch.
                gfnNabroadonormaltransitems(objBillDataGenerationEntity);

                // Firm settings are read once and used by several later branches. Those branches
                // index element 0, so an empty list throws ArgumentOutOfRangeException, which the
                // catch turns into the returned message.
                DataTable dtFirmSettings = getFirmBehaviour();
                List<Model.FirmBehaviourEntity> listFirmSettings = FillFirmBehaviour(dtFirmSettings);

                // Contract numbers are generated only outside posting, when GenComContNo or
                // GenContNo is set and at least one processing flag is on. For example, FinPosting
                // false, GenContNo true and RunTurnBrok true runs it. FinPosting true never does.
                if (FinPosting == false && (objBillDataGenerationEntity.GenComContNo || objBillDataGenerationEntity.GenContNo) && (objBillDataGenerationEntity.RunOneSideBrok ||
                    objBillDataGenerationEntity.RunTurnBrok || objBillDataGenerationEntity.SubscriptionEnable || objBillDataGenerationEntity.RunDelBrok || objBillDataGenerationEntity.RunOptWriteBrok ||
                    objBillDataGenerationEntity.RunMinBrok || objBillDataGenerationEntity.ProceeBillData || objBillDataGenerationEntity.FinPostingEnable || objBillDataGenerationEntity.PostingEnable))
                {
                    bllBase.FileWrite("LogFile\\BillGenLog.txt", "Billdatagen contno subscription Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                    strExceMsg = strExceMsg + Execute_ContractNumber(objBillDataGenerationEntity);
                    // Replace strips every occurrence of "750", not only a whole message. "750"
                    // becomes "", but "Err 7501" becomes "Err 1", which still blocks later steps.
                    strExceMsg = strExceMsg.Replace("750", "");
                    bllBase.FileWrite("LogFile\\BillGenLog.txt", "Billdatagen contno subscription End " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                }
                if (strExceMsg == "")
                {
                    // With one-side brokerage on, processing fees run straight after it even if
                    // the one-side step returned an error. Both texts are concatenated.
                    if (objBillDataGenerationEntity.RunOneSideBrok)
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunOneSideBrok Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                        strExceMsg = strExceMsg + Execute_OneSideBrok(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");

                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_BrokProssingFees Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                        strExceMsg = strExceMsg + Execute_BrokProssingFees(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                    else if (objBillDataGenerationEntity.RunDelBrok && (objBillDataGenerationEntity.GroupCode.Trim() == "CLR" || objBillDataGenerationEntity.GroupCode.Trim() == "CLRFUT" || objBillDataGenerationEntity.GroupCode == "OPTSTO" || objBillDataGenerationEntity.GroupCode.Trim() == "OPTSTK"))
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_BrokProssingFees Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                        strExceMsg = strExceMsg + Execute_BrokProssingFees(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                }

                if (strExceMsg == "")
                {
                    if (objBillDataGenerationEntity.RunTurnBrok)
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunTurnBrok Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                        // Turnover brokerage is the first step here that receives the firm
                        // settings list.
                        strExceMsg = strExceMsg + Execute_TurnoverBrok(objBillDataGenerationEntity, listFirmSettings);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                }
                if (strExceMsg == "")
                {
                    if (objBillDataGenerationEntity.SubscriptionEnable)
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "SubscriptionEnable Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                        strExceMsg = strExceMsg + Execute_SubscriptionCharges(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                }
                if (strExceMsg == "")
                {
                    if (objBillDataGenerationEntity.RunDelBrok)
                    {
                        // For "BSECM" with ExchangeOperation "Debit" or "Credit", delivery
                        // brokerage is skipped here. It is run later inside the one-side block
                        // instead, after the order-plus-normal step.
                        if (objBillDataGenerationEntity._gcLicval == "BSECM" && (objBillDataGenerationEntity.ExchangeOperation == "Debit" || objBillDataGenerationEntity.ExchangeOperation == "Credit"))
                        {
                            // Keeps the message empty so the following gated steps still run.
                            strExceMsg = "";
                        }
                        else
                        {
                            bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunDelBrokStart " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                            strExceMsg = strExceMsg + Execute_DeliveryBrok(objBillDataGenerationEntity);
                            strExceMsg = strExceMsg.Replace("750", "");
                        }
                    }
                }

                if (strExceMsg == "")
                {
                    if (objBillDataGenerationEntity.RunOptWriteBrok)
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunOptWriteBrok Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());

                        strExceMsg = strExceMsg + Execute_OptionWriterBrok(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                }
                if (strExceMsg == "")
                {
                    // The cash-order step applies only to the listed licence values, or when
                    // myCondition is set.
                    if (objBillDataGenerationEntity._gcLicval == "DGCXX" || objBillDataGenerationEntity._gcLicval == "NDUX" || objBillDataGenerationEntity._gcLicval == "TGEX" ||
                        objBillDataGenerationEntity._gcLicval == "DGCX" || objBillDataGenerationEntity._gcLicval == "DGCXA" || objBillDataGenerationEntity._gcLicval == "CommodityX" ||
                        objBillDataGenerationEntity._gcLicval == "BSECOMM" || objBillDataGenerationEntity._gcLicval == "BSECM" || objBillDataGenerationEntity._gcLicval == "CommodityXC" || objBillDataGenerationEntity._gcLicval == "SeabirdX" ||
                       objBillDataGenerationEntity._gcLicval == "NBOT" || objBillDataGenerationEntity.myCondition)
                    {
                        // Two cases pass. The first is delivery plus one-side brokerage on, with a
                        // group outside CLR, CLRFUT, OPTSTO, OPTSTK and IND. The second is
                        // delivery brokerage on with a group inside the CLR set. For example,
                        // RunDelBrok true, RunOneSideBrok false and group "EQT" fails both cases.
                        if ((objBillDataGenerationEntity.RunDelBrok && objBillDataGenerationEntity.RunOneSideBrok && objBillDataGenerationEntity.GroupCode.Trim() != "CLR" && objBillDataGenerationEntity.GroupCode.Trim() != "CLRFUT" && objBillDataGenerationEntity.GroupCode != "OPTSTO" && objBillDataGenerationEntity.GroupCode.Trim() != "OPTSTK" && objBillDataGenerationEntity.GroupCode.Trim() != "IND") ||
                            (objBillDataGenerationEntity.RunDelBrok && (objBillDataGenerationEntity.GroupCode.Trim() == "CLR" || objBillDataGenerationEntity.GroupCode == "CLRFUT" || objBillDataGenerationEntity.GroupCode == "OPTSTO" || objBillDataGenerationEntity.GroupCode == "OPTSTK")))
                        {
                            bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunCashOrdForBrk Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                            // The first settings row supplies nOrderbrokacrosstran as the second
                            // argument.
                            strExceMsg = strExceMsg + Execute_cashordforabml(objBillDataGenerationEntity, listFirmSettings[0].nOrderbrokacrosstran);
                            strExceMsg = strExceMsg.Replace("750", "");
                        }
                    }
                }

                if (strExceMsg == "")
                {
                    // Minimum brokerage needs RunMinBrok plus one of these: nprocfeeacross 0,
                    // group IND or CURR, or nprocfeeacross 1 with EQT or CURR. For example,
                    // nprocfeeacross 1 with group DER is skipped, and nprocfeeacross 2 with EQT is
                    // also skipped.
                    if (objBillDataGenerationEntity.RunMinBrok && (listFirmSettings[0].nprocfeeacross == 0 || objBillDataGenerationEntity.GroupCode=="IND"
                        || objBillDataGenerationEntity.GroupCode == "CURR" || (listFirmSettings[0].nprocfeeacross == 1 && (objBillDataGenerationEntity.GroupCode == "EQT" || objBillDataGenerationEntity.GroupCode == "CURR"))))
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunMinBrok Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                        strExceMsg = strExceMsg + Execute_MinimumBrok(objBillDataGenerationEntity, listFirmSettings);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                }

                // Intraday processing is its own gate: an empty message and IntradayzeroEnable.
                if (strExceMsg == "" && objBillDataGenerationEntity.IntradayzeroEnable)
                {
                    bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunIntradayzero Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                    strExceMsg = strExceMsg + Execute_Intradayzero(objBillDataGenerationEntity);
                    strExceMsg = strExceMsg.Replace("750", "");
                }
                if (strExceMsg == "")
                {
                    // Requires one-side brokerage, a group of EQT, DER, FUT or CTD, and licence
                    // BSECOMM, BSECM or NDUX.
                    if (objBillDataGenerationEntity.RunOneSideBrok && (objBillDataGenerationEntity.GroupCode == "EQT" || objBillDataGenerationEntity.GroupCode == "DER" || objBillDataGenerationEntity.GroupCode == "FUT" || objBillDataGenerationEntity.GroupCode == "CTD") && (objBillDataGenerationEntity._gcLicval == "BSECOMM" || objBillDataGenerationEntity._gcLicval == "BSECM" || objBillDataGenerationEntity._gcLicval == "NDUX"))
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunForOrdplusnorbrok Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());

                        strExceMsg = strExceMsg + Execute_foordplusnorbrok(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");

                        // Pairs with the skip in the RunDelBrok step above. BSECM Debit or Credit
                        // delivery brokerage runs only here, only when this block's group and
                        // licence conditions hold, and even if the preceding step returned an
                        // error.
                        if (objBillDataGenerationEntity.RunDelBrok && objBillDataGenerationEntity._gcLicval == "BSECM" && (objBillDataGenerationEntity.ExchangeOperation == "Debit" ||objBillDataGenerationEntity.ExchangeOperation == "Credit"))
                        {
                            bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunDelBrokStart " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                            strExceMsg = strExceMsg + Execute_DeliveryBrok(objBillDataGenerationEntity);
                            strExceMsg = strExceMsg.Replace("750", "");
                        }
                    }
                }

                // Risk runs for every "BSECM" call, whatever earlier steps returned. Its text is
                // appended after any earlier error.
                if (objBillDataGenerationEntity._gcLicval == "BSECM")
                {
                    bllBase.FileWrite("LogFile\\BillGenLog.txt", "RunForRisk Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                    strExceMsg = strExceMsg + Execute_Risk(objBillDataGenerationEntity);
                    strExceMsg = strExceMsg.Replace("750", "");
                }

                // Minimum01 needs an empty message, bill or global-bill processing on, a matching
                // licence or myCondition, and either LastRecord or group IND.
                if (strExceMsg == "" && (objBillDataGenerationEntity.ProceeBillData || objBillDataGenerationEntity.ProceeGlobalBillData) &&
                    (objBillDataGenerationEntity._gcLicval == "BSECM" || objBillDataGenerationEntity._gcLicval == "BSEEQPLUS" ||
                    objBillDataGenerationEntity._gcLicval == "CURR" || objBillDataGenerationEntity.myCondition) && (objBillDataGenerationEntity.LastRecord || objBillDataGenerationEntity.GroupCode == "IND"))
                {
                    bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_Minimum01 Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                    strExceMsg = strExceMsg + Execute_Minimum01(objBillDataGenerationEntity);
                    strExceMsg = strExceMsg.Replace("750", "");
                }

                // Gender minimum runs whenever WomenSpl is set and the message is empty.
                if (strExceMsg == "" && objBillDataGenerationEntity.WomenSpl)
                {
                    bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_GenderMinimum01 Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                    strExceMsg = strExceMsg + Execute_GenderMinimum01(objBillDataGenerationEntity);
                    strExceMsg = strExceMsg.Replace("750", "");
                }

                // Global billing needs both ProceeGlobalBillData and ProcessGlobalBillDone. When
                // it runs, the success line is written to the error log whatever
                // Execute_GlobalBill returned.
                if (strExceMsg == "" && objBillDataGenerationEntity.ProceeGlobalBillData && objBillDataGenerationEntity.ProcessGlobalBillDone)
                {
                    bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_GlobalBill Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + ": " + DateTime.Now.ToString());
                    strExceMsg = strExceMsg + Execute_GlobalBill(objBillDataGenerationEntity);
                    strExceMsg = strExceMsg.Replace("750", "");
                    bllErrorLog.WriteToErrorLog("Global Partner Bill data created successfully...!", "", "", "", "", "");
                }
                else if (strExceMsg == "" && objBillDataGenerationEntity.ProceeBillData && objBillDataGenerationEntity.ProceeGlobalBillData == false)
                {
                    // A single bill-data run with the entity as it stands covers nprocfeeacross 0
                    // and any group other than IND, CURR or CTD. With nprocfeeacross 1 and group
                    // CTD, or with a value other than 0 or 1 and group IND or CURR, neither branch
                    // runs.
                    if (listFirmSettings[0].nprocfeeacross == 0 || (objBillDataGenerationEntity.GroupCode != "IND" && objBillDataGenerationEntity.GroupCode != "CURR" && objBillDataGenerationEntity.GroupCode != "CTD" && objBillDataGenerationEntity.GroupCode != "CURR"))
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_ProcessBillData Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + " " + DateTime.Now.ToString());
                        strExceMsg = strExceMsg + Execute_ProcessBillData(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                    else if (listFirmSettings[0].nprocfeeacross == 1 && (objBillDataGenerationEntity.GroupCode == "IND" || objBillDataGenerationEntity.GroupCode == "CURR"))
                    {
                        // With nprocfeeacross 1, both groups are processed in turn. For
                        // ExchangeName "MCD" the order is IND/CTD5 then CURR/CTDCUR; for others it
                        // is CURR/CTDCUR then IND/CTD5. GroupCode and BookType on the caller's
                        // entity end as the second pair.
                        objBillDataGenerationEntity.GroupCode = (objBillDataGenerationEntity.ExchangeName == "MCD" ? "IND" : "CURR");
                        objBillDataGenerationEntity.BookType = (objBillDataGenerationEntity.ExchangeName == "MCD" ? "CTD5" : "CTDCUR");

                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_ProcessBillData Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + " " + DateTime.Now.ToString());
                        // The first pass's text is appended, but the second pass below still runs
                        // regardless.
                        strExceMsg = strExceMsg + Execute_ProcessBillData(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");

                        objBillDataGenerationEntity.GroupCode = (objBillDataGenerationEntity.ExchangeName == "MCD" ? "CURR" : "IND");
                        objBillDataGenerationEntity.BookType = (objBillDataGenerationEntity.ExchangeName == "MCD" ? "CTDCUR" : "CTD5");

                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_ProcessBillData Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + objBillDataGenerationEntity.Settlement.ToString() + " " + DateTime.Now.ToString());
                        strExceMsg = strExceMsg + Execute_ProcessBillData(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                }

                // Posting needs FinPostingEnable, a true FinPosting argument and an empty message.
                if (strExceMsg == "" && objBillDataGenerationEntity.FinPostingEnable & FinPosting == true)
                {
                    // Because && binds tighter than ||, this holds in two cases. One is
                    // chkNormalOdd with group IND or CURR and both Normal_Flag and Odd_Flag set.
                    // The other is group CURR with both BSE_Depo and BSE_Odd set.
                    if (objBillDataGenerationEntity.chkNormalOdd && (objBillDataGenerationEntity.GroupCode == "IND" || objBillDataGenerationEntity.GroupCode == "CURR") && objBillDataGenerationEntity.Normal_Flag && objBillDataGenerationEntity.Odd_Flag || ((objBillDataGenerationEntity.GroupCode == "CURR" || objBillDataGenerationEntity.GroupCode == "CURR") && objBillDataGenerationEntity.BSE_Depo && objBillDataGenerationEntity.BSE_Odd))
                    {
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_GCashRoundoff Start " + objBillDataGenerationEntity.ExchangeName + " " + objBillDataGenerationEntity.GroupCode + " " + DateTime.Now.ToString());
                        // Roundoff runs once with the entity's current group, before both group
                        // postings.
                        strExceMsg = strExceMsg + Execute_GCashRoundoff(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");

                        // Same group and book ordering as the bill-data pair above. The entity
                        // keeps the second pair afterwards.
                        objBillDataGenerationEntity.GroupCode = (objBillDataGenerationEntity.ExchangeName == "MCD" ? "IND" : "CURR");
                        objBillDataGenerationEntity.BookType = (objBillDataGenerationEntity.ExchangeName == "MCD" ? "CTD5" : "CTDCUR");
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_GCashRoundoff Start " + objBillDataGenerationEntity.GroupCode + " " + DateTime.Now.ToString());
                        // Each posting runs on a new dalBillDataGeneration built with the same
                        // current user, not on this instance.
                        strExceMsg = strExceMsg + new dalBillDataGeneration(_CurrentUser).Execute_FinancialPosting(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");

                        objBillDataGenerationEntity.GroupCode = (objBillDataGenerationEntity.ExchangeName == "MCD" ? "CURR" : "IND");
                        objBillDataGenerationEntity.BookType = (objBillDataGenerationEntity.ExchangeName == "MCD" ? "CTDCUR" : "CTD5");
                        bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_GCashRoundoff Start " + objBillDataGenerationEntity.GroupCode + " " + DateTime.Now.ToString());
                        strExceMsg = strExceMsg + new dalBillDataGeneration(_CurrentUser).Execute_FinancialPosting(objBillDataGenerationEntity);
                        strExceMsg = strExceMsg.Replace("750", "");
                    }
                    else if (objBillDataGenerationEntity.chkNormalOdd == false)
                    {
                        // Without normal/odd handling, one posting runs on this instance with the
                        // group unchanged. When chkNormalOdd is true but the case above does not
                        // match, nothing is posted.
                        strExceMsg = strExceMsg + Execute_FinancialPosting(objBillDataGenerationEntity);
                    }
                    // This Replace also covers the single-posting path, which has none of its own.
                    strExceMsg = strExceMsg.Replace("750", "");
                }

                // Sub-brokerage posting runs only when the first settings row has
                // nGlobalsubposting 0, with posting enabled and FinPosting true.
                if (strExceMsg == "" && listFirmSettings[0].nGlobalsubposting == 0 && objBillDataGenerationEntity.PostingEnable & FinPosting == true)
                {
                    bllBase.FileWrite("LogFile\\BillGenLog.txt", "Execute_SubBrokPosting Start : " + DateTime.Now.ToString());
                    strExceMsg = strExceMsg + Execute_SubBrokPosting(objBillDataGenerationEntity);
                    strExceMsg = strExceMsg.Replace("750", "");
                }
            }
            catch (Exception ex)
            {
                // The exception message replaces any text already gathered, so earlier step errors
                // are not returned.
                strExceMsg = ex.Message;
                // The message and stack trace are appended with no separator to a file under the
                // download path. AppendAllText creates the file when it is missing.
                System.IO.File.AppendAllText((bllBase.getDownloadPath() + "BillProcErrorLog.txt"), strExceMsg + ex.StackTrace);
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Callers treat an empty string as success. Any other text is the concatenated output
            // of the steps that ran, or an exception message.
            return strExceMsg;
        }
    }
}
