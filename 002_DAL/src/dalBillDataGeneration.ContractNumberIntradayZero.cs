/*
 * Generates contract numbers for one exchange, group and settlement, and runs the intraday bill
 * step, by calling stored procedures through the class's mvarDB database object. It binds values
 * from the BillDataGenerationEntity and the _CurrentUser firm and year. Execute_ContractNumber
 * chooses one of three procedures from the GenComContNo flag and the group code. Both public
 * methods return "Y" when the procedure runs and the exception message when it fails, so callers
 * must compare the result with "Y". Progress and failures go to BillGeneration.txt through
 * bllBase.FileWrite, and WriteToFile appends free text to a separate _Debug.txt.
 */
#region NameSpaces Reffered
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
#endregion

namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        #region public string Execute_ContractNumber(BillDataGenerationEntity objBillDataGenerationEntity)
        /// <summary>
        /// Runs exactly one contract-number procedure and returns "Y" or the caught exception's
        /// message. The opening log write sits outside the try, so a failure there reaches the
        /// caller as an exception rather than as a returned message.
        /// </summary>
        public string Execute_ContractNumber(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string Message = null;
            DbCommand dbCommand = null;
            Int32 rowsAffected = 0;
            // None of these locals is reassigned before binding, so every call sends 0 for gPosB,
            // chkrms and lclCon, -1 for dScripWiseBrok, and empty strings for the string values,
            // whichever branch runs.
            Int32 gPosB = 0;
            Int32 chkrms = 0;
            Int32 lclCon = 0;
            Int32 dScripWiseBrok = -1;
            string MarketID = "";
            string BrokTable = "";
            string sDepository = "";
            string sAutoSTT = "";
            string dGstAmount = "";
            // The dashed line separates one run from the next in the shared BillGeneration.txt
            // log.
            bllBase.FileWrite("BillGeneration.txt", "--------------------------------------------------------------------------");
            bllBase.FileWrite("BillGeneration.txt", "Start of Execute_ContractNumber- " + objBillDataGenerationEntity.ExchangeName + " "
                                                              + objBillDataGenerationEntity.GroupCode + " "
                                                              + objBillDataGenerationEntity.Settlement.ToString() + "   " + DateTime.Now.ToString() + Environment.NewLine);

            try
            {

                // Call the SPs used to Generate Bills.

                if (objBillDataGenerationEntity.GenComContNo)
                {
                    // The licence value picks the test procedure or the normal one. The two later
                    // checks of the same value leave out TypeOfUser, UserType,
                    // sAllowDaysOthSebiDis and sExportPath when the test procedure is chosen, so
                    // all three checks must stay in step.
                    if (_CurrentUser.lcLicVal == "50514102")
                        dbCommand = mvarDB.GetStoredProcCommand("spGenerateCommonContNumbersTestForGeneration");
                    else
                        dbCommand = mvarDB.GetStoredProcCommand("spGenerateCommonContNumbers");

                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.FIRMNO, DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.FINANCIALYEAR, DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.EXCDESC, DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.GROUP, DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.SETTLEMENTNO, DbType.Int32, objBillDataGenerationEntity.Settlement);
                    // Only group "C" sends TransactionDate. Any other group, for example "D",
                    // sends FromDate under the same parameter name.
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.TRANSACTIONDATE, DbType.Date, objBillDataGenerationEntity.GroupCode == "C" ? objBillDataGenerationEntity.TransactionDate : objBillDataGenerationEntity.FromDate);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.DISCLOSEPROFITTRADE, DbType.Int16, lclCon);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.REPDATE, DbType.String, MarketID);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.TRANTABLE, DbType.String, BrokTable);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.SUBPOSTING, DbType.String, gPosB);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.DEFAULTSUBBROKER, DbType.String, sDepository);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.BROKERACROSSSUBBROKERSORT, DbType.String, sAutoSTT);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.SCRIPWISEBROK, DbType.Int32, chkrms);
                    // This branch sends a literal 0 for chkSTTTime, while the spGenerateCntNos
                    // branch sends lclCon, which is also 0.
                    mvarDB.AddInParameter(dbCommand, "chkSTTTime", DbType.Int32, 0);
                    mvarDB.AddInParameter(dbCommand, "dGstAmount", DbType.String, dGstAmount);
                    mvarDB.AddInParameter(dbCommand, "dScripWiseBrok", DbType.Int32, dScripWiseBrok);
                    if (_CurrentUser.lcLicVal != "50514102")
                    {
                        mvarDB.AddInParameter(dbCommand, "TypeOfUser", DbType.Int32, 1);
                        mvarDB.AddInParameter(dbCommand, "UserType", DbType.Int32, 0);
                    }
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.SERVICETAXTYPE, DbType.Int32, 0);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.FROMDEPOSITORYWD, DbType.String, "");
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.ITTDSSETTINGS, DbType.Int32, 0);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.TODEPOSITORYWD, DbType.String, "");

                    mvarDB.AddInParameter(dbCommand, "sTodepository", DbType.String, "");

                    mvarDB.AddInParameter(dbCommand, "FadvertpastYear", DbType.Int32, 0);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.FROMDEPOSITORYWD, DbType.String, "");
                    if (_CurrentUser.lcLicVal != "50514102")
                    {
                        mvarDB.AddInParameter(dbCommand, "sAllowDaysOthSebiDis", DbType.Int32, 0);
                        mvarDB.AddInParameter(dbCommand, "sExportPath", DbType.String, "");
                    }

                    // The affected-row count is not checked. "Y" means only that the procedure ran
                    // without throwing.
                    int result = mvarDB.ExecuteNonQuery(dbCommand);
                    Message = "Y";
                } 
                else if (objBillDataGenerationEntity.GroupCode != "D" & objBillDataGenerationEntity.GroupCode != "F" & objBillDataGenerationEntity.GroupCode != "U" & objBillDataGenerationEntity.GroupCode != "V")
                {
                    // This branch is reached when GenComContNo is false and the group code is none
                    // of "D", "F", "U" and "V". The string comparison is case-sensitive, so "C" or
                    // a lowercase "d" lands here, while "F" goes to spGenerateCntNos.
                    dbCommand = mvarDB.GetStoredProcCommand("spGenerateContractNumberDR");
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.FIRMNO, DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.FINANCIALYEAR, DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.EXCDESC, DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.GROUP, DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.SETTLEMENTNO, DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.TRANSACTIONDATE, DbType.DateTime, objBillDataGenerationEntity.GroupCode == "C" ? objBillDataGenerationEntity.TransactionDate : objBillDataGenerationEntity.FromDate);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.DISCLOSEPROFITTRADE, DbType.Int32, lclCon);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.REPDATE, DbType.String, MarketID);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.TRANTABLE, DbType.String, BrokTable);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.SUBPOSTING, DbType.Int32, gPosB);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.DEFAULTSUBBROKER, DbType.String, sDepository);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.BROKERACROSSSUBBROKERSORT, DbType.String, sAutoSTT);
                    // This procedure gets a shorter list than the common-number one: no
                    // scrip-wise, STT-time or GST values, and only dScripWiseBrok among the named
                    // extras.
                    mvarDB.AddInParameter(dbCommand, "dScripWiseBrok", DbType.Int32, dScripWiseBrok);
                    int cm = mvarDB.ExecuteNonQuery(dbCommand);
                    Message = "Y";   
                }
                else
                {
                    // This branch handles groups "D", "F", "U" and "V" when GenComContNo is false.
                    // It always sends FromDate, with no TransactionDate choice, and names its
                    // parameters with the parm-prefixed BILLGENERATIONENTITY constants.
                    dbCommand = mvarDB.GetStoredProcCommand("spGenerateCntNos");
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.parmfirmno, DbType.String, _CurrentUser.FirmNumber);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.parmfinancialyear, DbType.String, _CurrentUser.FinancialYear);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.parmexchange, DbType.String, objBillDataGenerationEntity.ExchangeName);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.parmsegment, DbType.String, objBillDataGenerationEntity.GroupCode);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.parmsettno, DbType.Int32, objBillDataGenerationEntity.Settlement);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.parmFromdate, DbType.DateTime, objBillDataGenerationEntity.FromDate);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.DISCLOSEPROFITTRADE, DbType.Int32, lclCon);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.REPDATE, DbType.String, MarketID);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.BROKTABLE, DbType.String, BrokTable);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.SUBPOSTING, DbType.Int32, gPosB);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.DEFSUBBROKER, DbType.String, sDepository);
                    mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.AUTOSTT, DbType.String, sAutoSTT);
                    mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.SCRIPWISEBROK, DbType.Int32, chkrms);
                    // chkSTTTime takes lclCon here, which is 0 at this point.
                    mvarDB.AddInParameter(dbCommand, "chkSTTTime", DbType.Int32, lclCon);
                    mvarDB.AddInParameter(dbCommand, "dGstAmount", DbType.String, dGstAmount);
                    mvarDB.AddInParameter(dbCommand, "dScripWiseBrok", DbType.Int32, dScripWiseBrok);
                    int result = mvarDB.ExecuteNonQuery(dbCommand);
                    Message = "Y";
                }
                // The end entry is written only when the chosen procedure returns normally,
                // because an exception jumps straight to the catch.
                bllBase.FileWrite("BillGeneration.txt", "Excuted end Time Of spGenerateContractNo- " + objBillDataGenerationEntity.ExchangeName + " "
                                                              + objBillDataGenerationEntity.GroupCode + " "
                                                              + objBillDataGenerationEntity.Settlement.ToString() + "   " + DateTime.Now.ToString() + Environment.NewLine);

            }
            catch (Exception ex)
            {
                // The failure entry records exchange, group and settlement with the message and
                // stack trace, so a failed run can be matched to its inputs in the log.
                bllBase.FileWrite("BillGeneration.txt", objBillDataGenerationEntity.ExchangeName + " "
                                                        + objBillDataGenerationEntity.GroupCode + " "
                                                        + objBillDataGenerationEntity.Settlement.ToString() + "====" + ex.Message + Environment.NewLine + ex.StackTrace);
                // The message replaces any earlier "Y", so a failure in the end-of-run log write
                // is also reported as a failure.
                Message = ex.Message;
            }
            finally
            {
                // The command is null only if GetStoredProcCommand threw before assignment. The
                // check lets the finally block run in that case without throwing again.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return Message;
        }
        #endregion 

        #region public string Execute_Intradayzero(BillDataGenerationEntity objBillDataGenerationEntity)
        /// <summary>
        /// Runs spExecuteIntraDayBill with firm, exchange, group and settlement only, and no
        /// financial year or dates, then returns "Y" or the exception message. Unlike
        /// Execute_ContractNumber, it writes nothing to the log on failure.
        /// </summary>
        public string Execute_Intradayzero(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            string Message = null;
            DbCommand dbCommand = null;

            try
            {
                dbCommand = mvarDB.GetStoredProcCommand("spExecuteIntraDayBill");
                mvarDB.AddInParameter(dbCommand, ENTITYCONTROL.FIRMNO, DbType.String, _CurrentUser.FirmNumber);
                mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.EXCDESC, DbType.String, objBillDataGenerationEntity.ExchangeName);
                mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.GROUP, DbType.String, objBillDataGenerationEntity.GroupCode);
                mvarDB.AddInParameter(dbCommand, BILLGENERATIONENTITY.SETTLEMENTNO, DbType.Int32, objBillDataGenerationEntity.Settlement);
                mvarDB.ExecuteNonQuery(dbCommand);
                // "Y" is set before the log write. If that write throws, the catch replaces "Y"
                // with the error text even though the procedure has already run.
                Message = "Y";
                bllBase.FileWrite("BillGeneration.txt", "Excuted Execute_Intradayzero- " + objBillDataGenerationEntity.ExchangeName + " "
                                                                 + objBillDataGenerationEntity.GroupCode + " "
                                                                 + objBillDataGenerationEntity.Settlement.ToString());
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return Message;
        }
        #endregion

        #region private void WriteToFile(string strmsg)
        /// <summary>
        /// Appends one line to _Debug.txt in the download folder. The StreamWriter opens in append
        /// mode, creating the file if absent. The using block closes it after each line, so every
        /// call reopens the file.
        /// </summary>
        private void WriteToFile(string strmsg)
        {
            string filename = "_Debug.txt";
            // The download path and file name are joined by plain concatenation, so the folder
            // path must already end with a separator for the file to land inside it.
            string filepath = bllBase.getDownloadPath() + filename.ToString().Trim();

            using (System.IO.StreamWriter _tw = new System.IO.StreamWriter(filepath, true))
            {
                _tw.WriteLine(strmsg);
            }
        }
        #endregion
    }
}
