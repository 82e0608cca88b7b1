/*
 * Stores and reads the layout settings of pre-printed contract notes in table
 * SCOMMONCONTRACTSETUP, with one row per setting per target. Each save method turns a settings
 * object into an ordered list of strings. It repeats that list for every target: each branch under
 * exchange code "**" in global mode, otherwise every exchange × branch pair. Each value is split
 * into an integer column or a text column, and all rows are sent as one array-bound Oracle INSERT
 * over the connection held in dclass. getCommonContractSetup reads the rows back through the
 * Enterprise Library Database, and every method first writes an audit entry through
 * dalLDClassLibrary.OptionHistory.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

using System.Collections.Generic;
using System.Linq;
using System.Web;
using Model;

namespace DAL
{
	/// <summary>
	/// Holds one user's database handles, both built from currUser in the constructor. The save
	/// methods issue commands on dclass.gcConn, and the read method uses gcDatabase. Because every
	/// query embeds currUser.FirmNumber, an instance only ever touches the rows of that user's
	/// firm.
	/// </summary>
	public class DalPrePrintedCommonContract
	{
		#region Global declaration

		/// <summary>
		/// Enterprise Library handle obtained from DBHelper for the current user; only
		/// getCommonContractSetup runs queries through it.
		/// </summary>
		private Database gcDatabase;
		private string gcExceptionError;
		/// <summary>
		/// Connection holder prepared by DBConnection.Initconnection. Each save method creates its
		/// OracleCommand from dclass.gcConn and passes dclass to DBConnection.Kill in its finally
		/// block, so that step happens at the end of every save.
		/// </summary>
		private Ldcommon.ldclasslibrary dclass = null;
		/// <summary>
		/// Command of the latest getCommonContractSetup call, kept in a field and disposed in that
		/// call's finally block.
		/// </summary>
		private DbCommand gcCommand = null;
        /// <summary>
        /// Supplies the FirmNumber written into every inserted row and every read filter, and the
        /// user passed to dalLDClassLibrary for audit entries.
        /// </summary>
        private Model.modUser currUser = null;
		#endregion

		#region Constructor
        /// <summary>
        /// Order matters here: dclass must exist before Initconnection receives it, and
        /// this.currUser must be assigned before DBHelper.GetDatabase reads it.
        /// </summary>
        public DalPrePrintedCommonContract(Model.modUser currUser)
		{
			dclass = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;
            this.gcDatabase = DBHelper.GetDatabase(this.currUser);
            DBConnection.Initconnection(currUser, dclass, "");
		}
		#endregion
        /// <summary>
        /// Writes one SCOMMONCONTRACTSETUP row per setting per target. lst supplies the values, 73
        /// per element in the fixed order below, and lstBranch supplies branch codes. lstExch
        /// supplies exchange codes and is read only when isGlobalSetting is false. The method
        /// returns the resource success text unless ErrorHelper turns a caught exception into a new
        /// one.
        /// </summary>
        public string SaveCommonContractSetup(List<PrePrintedCommonContractSC> lst, List<PrePrintedCommonContractSC> lstExch, List<PrePrintedCommonContractSC> lstBranch, bool isGlobalSetting)
        {
            // dclass.gcConn must already be prepared by the constructor. The command is created
            // before the try block, so an error here reaches the caller directly, skipping both
            // the ErrorHelper handling and DBConnection.Kill.
            OracleCommand command = dclass.gcConn.CreateCommand();
            List<string> lstExchCodes = new List<string>();
            List<int> lstRecordStatus = new List<int>();
            // lstExchCode, lstBranchCode, lstMasterID, lstFieldValue and lstFieldText grow in
            // lockstep, one entry each per row. Index k of every list describes row k of the
            // array-bound INSERT, so any new branch of the loops must add to all five.
            List<string> lstExchCode = new List<string>();
            List<string> lstBranchCode = new List<string>();
            List<int> lstMasterID = new List<int>();
            List<int> lstFieldValue = new List<int>();
            List<string> lstFieldText = new List<string>();
            try
            {

                // The parameter names must match the placeholders in strQuery, because BindByName
                // is set before execution. The order in which the parameters are created has no
                // effect on binding.
                OracleParameter param1 = new OracleParameter(":pl_exch_codes", OracleDbType.Varchar2, 10);
                OracleParameter param2 = new OracleParameter(":pl_branch_codes", OracleDbType.Varchar2, 10);
                // Despite its name, this parameter fills NMASTERID. In the VALUES list it sits
                // fifth, after the literal 0 that goes to RecdStatus and after the firm number,
                // which lines up with NMASTERID in the column list.
                OracleParameter param3 = new OracleParameter(":pl_recdstatus", OracleDbType.Int32, 10);
                OracleParameter param4 = new OracleParameter(":pl_fieldvalue", OracleDbType.Int32, 10);
                OracleParameter param5 = new OracleParameter(":pl_fieldtext", OracleDbType.Varchar2, 10);

                dalLDClassLibrary clslddac = new dalLDClassLibrary(this.currUser);
                // Records the save under option 725 before any row is built. The call sits inside
                // the try, so an exception from it goes through the same ErrorHelper handling as
                // the insert.
                clslddac.OptionHistory(Model.LDOptions.IDS_ALL, "PrePrinted Common Contract Save", 725, Model.LDOptions.IDS_ADMIN, "", "",0, true);

                string strQuery = string.Empty;

                // Every row gets RecdStatus 0 and the current firm number as literal text in the
                // statement; only the five placeholders vary per array element.
                // getCommonContractSetup reads back only rows with recdStatus = 0.
                strQuery = "INSERT INTO SCOMMONCONTRACTSETUP(EXCHCODE, BRANCHCODE, RecdStatus, FirmNo, NMASTERID, NFIELDVALUE, CFIELDTEXT) ";
                strQuery = strQuery + " VALUES (:pl_exch_codes, :pl_branch_codes, 0, " + this.currUser.FirmNumber + ", ";
                strQuery += ":pl_recdstatus, :pl_fieldvalue, :pl_fieldtext)";

                int cColumn = 0;
                // The position of a value in this list becomes its NMASTERID, so the order of the
                // Add calls below defines which setting each master ID means. Inserting, removing
                // or reordering a line shifts every later ID relative to rows that were already
                // saved.
                List<string> lstFields = new List<string>();

                // Every element of lst appends to the same lstFields, which is never cleared. One
                // element yields 73 entries with master IDs 0 to 72, and two elements yield 146
                // entries with IDs 0 to 145.
                foreach (Model.PrePrintedCommonContractSC obj in lst)
                {                   
                    cColumn = 0;
                    // Numeric settings go through ToString, so they pass the integer test below.
                    // String settings, starting at cConsentNotePrinted, are added unchanged, null
                    // included.
                    lstFields.Add(obj.nLengthOfContract.ToString());
                    lstFields.Add(obj.nColOrdNo.ToString());
                    lstFields.Add(obj.nColNoOrdTime.ToString());
                    lstFields.Add(obj.nColNoTradeNo.ToString());
                    lstFields.Add(obj.nColNoTradeTime.ToString());
                    lstFields.Add(obj.nColNoQuantity.ToString());
                    lstFields.Add(obj.nColNoSecurity.ToString());
                    lstFields.Add(obj.nColNoPurchaseRate.ToString());
                    lstFields.Add(obj.nColNoBrokerage.ToString());
                    lstFields.Add(obj.nColNoRatzalriFenage.ToString());
                    lstFields.Add(obj.nColNoAmountMarket.ToString());
                    lstFields.Add(obj.nColNoClosingRate.ToString());
                    lstFields.Add(obj.nColNoNetTotal.ToString());
                    lstFields.Add(obj.nColNoBuySell.ToString());
                    lstFields.Add(obj.nNoOfLines.ToString());
                    lstFields.Add(obj.nFiller1.ToString());
                    lstFields.Add(obj.nFiller2.ToString());
                    lstFields.Add(obj.nTopLinesLeft.ToString());
                    lstFields.Add(obj.nLinesAfterBillHeader.ToString());
                    lstFields.Add(obj.nPageBreakLineNo.ToString());
                    lstFields.Add(obj.nPositionofContractNo.ToString());
                    lstFields.Add(obj.nPositionofContractDt.ToString());
                    lstFields.Add(obj.nPositionofSettlementNo.ToString());
                    lstFields.Add(obj.nPositionofSettlementPeriod.ToString());
                    lstFields.Add(obj.nColNoOfContractNo.ToString());
                    lstFields.Add(obj.nColNoOfContractDt.ToString());
                    lstFields.Add(obj.nColNoOfSettlementNo.ToString());
                    lstFields.Add(obj.nColNoOfSettlementPeriod.ToString());
                    lstFields.Add(obj.nLinesLeftYesNo.ToString());
                    lstFields.Add(obj.nSepServiceTaxCol.ToString());
                    lstFields.Add(obj.cConsentNotePrinted);
                    lstFields.Add(obj.nLinesConsentNote.ToString());
                    lstFields.Add(obj.nColNoMessersBeginAt.ToString());
                    lstFields.Add(obj.nColNoAddressBeginAt.ToString());
                    lstFields.Add(obj.cPrintEntireOrdNo);
                    lstFields.Add(obj.cPrintEntireTradeNo);
                    lstFields.Add(obj.cPrintAvgRateEndEveryScrip);
                    lstFields.Add(obj.cDoubleSidedContract);
                    lstFields.Add(obj.cPrintDPDetailsOnContract);
                    lstFields.Add(obj.cPrintBFDetailsContract);
                    lstFields.Add(obj.cPrintClientNameCondense);
                    lstFields.Add(obj.cPrintNoDelStatusContract);
                    lstFields.Add(obj.cConsentNoteHorizontalManner);
                    lstFields.Add(obj.cPrintFirmsAddTopContract);
                    lstFields.Add(obj.cPrintContractplusBillHeader);
                    lstFields.Add(obj.cSpecifyPrintNetTotalsConsentNote);
                    lstFields.Add(obj.cSpecifyDPDetailsPrintSideways);
                    lstFields.Add(obj.cSpecifyPayInAndPayout);
                    lstFields.Add(obj.cSpecifySideBoxPrintDates);
                    lstFields.Add(obj.nSpecifyColNoAddPrinted.ToString());
                    lstFields.Add(obj.cSpecifyTerminalCodePrinted);
                    lstFields.Add(obj.cSpecifyBrokTurnTotalPrinted);
                    lstFields.Add(obj.cSpecifyTaxPrintedContract);
                    lstFields.Add(obj.cSpecifyVallanPrintedDepository);
                    lstFields.Add(obj.cSpecifyComputerStationaryPrint);
                    lstFields.Add(obj.cSpecifyExtraLeviesPrinted);
                    lstFields.Add(obj.nSpecifyExtraLeviesLineLeftPrint.ToString());
                    lstFields.Add(obj.nLengthScripPurSide.ToString());
                    lstFields.Add(obj.nLengthScripSalesSide.ToString());
                    lstFields.Add(obj.cPrintCrDrAmountCol);
                    lstFields.Add(obj.cPrintSTTAnnexPartContract);
                    lstFields.Add(obj.cPrintImpInfoBold);
                    lstFields.Add(obj.cPrintNetAmtDelItem);
                    lstFields.Add(obj.nBuySellProblem.ToString());
                    lstFields.Add(obj.nBrokPerShareColumn.ToString());
                    lstFields.Add(obj.cTelNumbersContract);
                    lstFields.Add(obj.cPrintClientCodeInspite);
                    lstFields.Add(obj.cPrintExtraInformInstClients);
                    lstFields.Add(obj.cPrintOrdAnnexConsContract);                    
                    lstFields.Add(obj.nSpecifyColClientCodeConsentNote.ToString());
                    lstFields.Add(obj.nSpecifyColDateConsentNote.ToString());
                    lstFields.Add(obj.cCalBrokasPerMethod);
                    lstFields.Add(obj.nGrossRateForeignCurrency.ToString());
                }                

                // Global mode writes the full field list once per branch, always with exchange
                // code "**", and lstExch is not read. Example: 73 fields and 2 branches give 146
                // rows, with master IDs 0 to 72 appearing twice.
                if (isGlobalSetting)
			                {
                                    foreach (Model.PrePrintedCommonContractSC objBranch in lstBranch)
                                    {
                                        cColumn = 0;
                                        #region obj
                                        while (cColumn < lstFields.Count)
                                        {
                                            lstExchCode.Add("**");
                                            lstBranchCode.Add(objBranch.BRANCHCODE);
                                            lstMasterID.Add(cColumn);
                                            // This path has no blank check. An empty string fails
                                            // isNumeric and is stored as value 0 with empty text.
                                            // A null value also fails, so null goes into the text
                                            // array for that row.
                                            if (isNumeric(lstFields[cColumn], NumberStyles.Integer))
                                            {
                                                // Convert.ToInt32 parses with the current culture,
                                                // as isNumeric does. A digit string beyond Int32
                                                // range, such as 3000000000, still passes the
                                                // double-based check and then throws
                                                // OverflowException here, which lands in the catch
                                                // block.
                                                lstFieldValue.Add(Convert.ToInt32(lstFields[cColumn]));
                                                lstFieldText.Add("");
                                            }
                                            else
                                            {
                                                // A non-numeric value goes to CFIELDTEXT with
                                                // NFIELDVALUE 0, so a reader tells by master ID
                                                // which of the two columns holds a given setting.
                                                lstFieldValue.Add(0);
                                                lstFieldText.Add(lstFields[cColumn]);
                                            }

                                            cColumn = cColumn + 1;
                                        }
                                        #endregion obj
                                    }
			                }
			                else
			                {
                                    // Per-exchange mode writes the whole field list for every
                                    // pair, with the exchange loop outer and the branch loop
                                    // inner. Example: 2 exchanges, 3 branches and 73 fields give
                                    // 438 rows under one ArrayBindCount.
                                    foreach (Model.PrePrintedCommonContractSC objExch in lstExch)
                                    {
                                        foreach (Model.PrePrintedCommonContractSC objBranch in lstBranch)
                                        {
                                            cColumn = 0;
                                            #region obj
                                            while (cColumn < lstFields.Count)
                                            {
                                                lstExchCode.Add(objExch.cExchCode);
                                                lstBranchCode.Add(objBranch.BRANCHCODE);
                                                lstMasterID.Add(cColumn);
                                                // Null or whitespace values become 0 with empty text
                                                // before the numeric test, so unlike the global path
                                                // this path never puts null into the text array.
                                                if (String.IsNullOrWhiteSpace(lstFields[cColumn]))
                                                {
                                                    lstFieldValue.Add(0);
                                                    lstFieldText.Add("");
                                                }
                                                else
                                                {
                                                    if (isNumeric(lstFields[cColumn], NumberStyles.Integer))
                                                    {
                                                        lstFieldValue.Add(Convert.ToInt32(lstFields[cColumn]));
                                                        lstFieldText.Add("");
                                                    }
                                                    else
                                                    {
                                                        lstFieldValue.Add(0);
                                                        lstFieldText.Add(lstFields[cColumn]);
                                                    }
                                                }
                                                cColumn = cColumn + 1;
                                            }
                                            #endregion obj
                                        }
                                    }
			                }


                command.CommandText = strQuery; ;
                command.CommandType = CommandType.Text;
                // With BindByName, ODP.NET matches each parameter to the placeholder of the same
                // name rather than binding by the order of Add calls.
                command.BindByName = true;
                // ArrayBindCount makes ODP.NET execute the INSERT once per array element in a
                // single call. It must equal the length of each of the five arrays bound below,
                // which holds because the lists grew together in the loops above.
                command.ArrayBindCount = Convert.ToInt32(lstExchCode.Count);
                param1.Value = lstExchCode.ToArray();
                param2.Value = lstBranchCode.ToArray();
                param3.Value = lstMasterID.ToArray();
                param4.Value = lstFieldValue.ToArray();
                param5.Value = lstFieldText.ToArray();
                // Removes parameters left from any earlier use of the command before the five
                // arrays are attached.
                command.Parameters.Clear();
                OracleParameter p1 = command.Parameters.Add(param1);
                OracleParameter p2 = command.Parameters.Add(param2);
                OracleParameter p3 = command.Parameters.Add(param3);
                OracleParameter p4 = command.Parameters.Add(param4);
                OracleParameter p5 = command.Parameters.Add(param5);

                // All rows are sent in one ExecuteNonQuery; the affected-row count in i is not
                // compared with the number of rows built.
                int i = command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // ErrorHelper.HasError decides from the message whether to rethrow. When it
                // reports an error, a new Exception carrying only the translated text is thrown.
                // Otherwise the exception is dropped, and the method returns the success text as
                // if the insert had worked.
                string strLDRetMessage = string.Empty;
                bool isError = ErrorHelper.HasError(ex.Message, out strLDRetMessage);
                if (isError == true) throw new Exception(strLDRetMessage);
            }
            finally
            {
                // Runs after success and failure alike, including when the catch block has just
                // thrown.
                DBConnection.Kill(dclass);

            }

            // Returned whenever no exception escaped, which includes failures that ErrorHelper did
            // not classify as errors.
            return Resources.Resource.Succefully_Saved;
        }


        /// <summary>
        /// Uses the same row layout and target expansion as SaveCommonContractSetup, but takes the
        /// NCDEX settings model, which gives 45 fields per element. The audit entry goes under
        /// option 1188. Master IDs index this 45-field list, so ID 2 means nColNoTradeNo here but
        /// nColNoOrdTime in the 73-field list.
        /// </summary>
        public string SaveCommonContractNSDXSetup(List<PrePrintedCommonContractNCDEXSC> lst, List<PrePrintedCommonContractNCDEXSC> lstExch, List<PrePrintedCommonContractNCDEXSC> lstBranch, bool isGlobalSetting)
        {
            OracleCommand command = dclass.gcConn.CreateCommand();
            List<string> lstExchCodes = new List<string>();
            List<int> lstRecordStatus = new List<int>();
            List<string> lstExchCode = new List<string>();
            List<string> lstBranchCode = new List<string>();
            List<int> lstMasterID = new List<int>();
            List<int> lstFieldValue = new List<int>();
            List<string> lstFieldText = new List<string>();
            try
            {

                OracleParameter param1 = new OracleParameter(":pl_exch_codes", OracleDbType.Varchar2, 10);
                OracleParameter param2 = new OracleParameter(":pl_branch_codes", OracleDbType.Varchar2, 10);
                OracleParameter param3 = new OracleParameter(":pl_recdstatus", OracleDbType.Int32, 10);
                OracleParameter param4 = new OracleParameter(":pl_fieldvalue", OracleDbType.Int32, 10);
                OracleParameter param5 = new OracleParameter(":pl_fieldtext", OracleDbType.Varchar2, 10);

                dalLDClassLibrary clslddac = new dalLDClassLibrary(this.currUser);
                // Audit entry under option 1188 with the NCDEX label; getCommonContractSetup logs
                // reads of the same screen under the same ID.
                clslddac.OptionHistory(Model.LDOptions.IDS_ALL, "PrePrinted Common Contract NCDEX Save", 1188, Model.LDOptions.IDS_ADMIN, "", "", 0, true);

                string strQuery = string.Empty;

                strQuery = "INSERT INTO SCOMMONCONTRACTSETUP(EXCHCODE, BRANCHCODE, RecdStatus, FirmNo, NMASTERID, NFIELDVALUE, CFIELDTEXT) ";
                strQuery = strQuery + " VALUES (:pl_exch_codes, :pl_branch_codes, 0, " + this.currUser.FirmNumber + ", ";
                strQuery += ":pl_recdstatus, :pl_fieldvalue, :pl_fieldtext)";

                int cColumn = 0;
                List<string> lstFields = new List<string>();

                // Each element of lst appends 45 values to the shared lstFields, so master IDs run
                // 0 to 44 for one element and keep counting for further ones.
                foreach (Model.PrePrintedCommonContractNCDEXSC obj in lst)
                {
                    cColumn = 0;
                    lstFields.Add(obj.nLengthOfContract.ToString());
                    lstFields.Add(obj.nColOrdNo.ToString());
                    lstFields.Add(obj.nColNoTradeNo.ToString());
                    lstFields.Add(obj.nColNoTradeTime.ToString());
                    lstFields.Add(obj.nColNoBuyQuantity.ToString());
                    lstFields.Add(obj.nColNoPurchaseRate.ToString());
                    lstFields.Add(obj.nColNoPurchValue.ToString());
                    lstFields.Add(obj.nColNoBuyBrokerage.ToString());
                    lstFields.Add(obj.nColNoAmount.ToString());
                    lstFields.Add(obj.nColNoSellQuantity.ToString());
                    lstFields.Add(obj.nColNoOfSecurity.ToString());
                    lstFields.Add(obj.nColNoSaleRate.ToString());
                    lstFields.Add(obj.nColNoBuySell.ToString());
                    lstFields.Add(obj.nColNoSaleBrok.ToString());
                    lstFields.Add(obj.nColNoSaleAmt.ToString());                    
                    lstFields.Add(obj.nTopLinesLeft.ToString());
                    lstFields.Add(obj.nLinesAfterBillHeader.ToString());
                    lstFields.Add(obj.nPageBreakLineNo.ToString());
                    lstFields.Add(obj.nPositionofContractNo.ToString());
                    lstFields.Add(obj.nPositionofContractDt.ToString());
                    lstFields.Add(obj.nColNoofContractNo.ToString());
                    lstFields.Add(obj.nColNoofContractDt.ToString());
                    lstFields.Add(obj.nLinesLeftYesNo.ToString());
                    lstFields.Add(obj.nSepServiceTaxCol.ToString());
                    lstFields.Add(obj.cConsentNotePrinted.ToString());
                    lstFields.Add(obj.nLinesConsentNote.ToString());
                    lstFields.Add(obj.nColNoMessersBeginAt.ToString());
                    lstFields.Add(obj.nColNoAddressBeginAt.ToString());
                    lstFields.Add(obj.cPrintEntireOrdNo.ToString());
                    lstFields.Add(obj.cPrintEntireTradeNo.ToString());
                    lstFields.Add(obj.cPrintBFDetailsContract.ToString());
                    lstFields.Add(obj.cPrintClientNameCondense.ToString());
                    lstFields.Add(obj.cConsentNoteHorizontalManner.ToString());
                    lstFields.Add(obj.cPrintNetRateInsteadServiceTax.ToString());
                    lstFields.Add(obj.cPrintFullAmtinBrokCol.ToString());
                    lstFields.Add(obj.cPlusMinusColRightSide.ToString());
                    lstFields.Add(obj.cPrintTerminalCodeContract.ToString());
                    lstFields.Add(obj.cSpecifyBrokTurnPrinted.ToString());
                    lstFields.Add(obj.cSpecifyTaxShouldbePrinted.ToString());
                    lstFields.Add(obj.cPrintFirmAddressonTop.ToString());
                    lstFields.Add(obj.nSpecifyColNoAddPrinted.ToString());
                    // A null or whitespace cSpecifyDoubleSidedContract becomes the empty string
                    // here. Both target modes then store it as value 0 with empty text.
                    lstFields.Add(!string.IsNullOrWhiteSpace(obj.cSpecifyDoubleSidedContract) ? obj.cSpecifyDoubleSidedContract.ToString() : string.Empty);
                    lstFields.Add(obj.nColumnNoKindSecurity.ToString());
                    lstFields.Add(obj.cSpecifyCompGenStatPrinted.ToString());
                    lstFields.Add(obj.nColumnNoofSTT.ToString());
                }   

                // Global mode: every branch gets all fields under exchange code "**". Example: 45
                // fields and 4 branches give 180 rows.
                if (isGlobalSetting)
                {
                    foreach (Model.PrePrintedCommonContractNCDEXSC objBranch in lstBranch)
                    {
                        cColumn = 0;
                        #region obj
                        while (cColumn < lstFields.Count)
                        {
                            lstExchCode.Add("**");
                            lstBranchCode.Add(objBranch.BRANCHCODE);
                            lstMasterID.Add(cColumn);
                            // There is no blank check on this path, so a null value reaches the
                            // text array as null, while an empty string is stored as 0 with empty
                            // text.
                            if (isNumeric(lstFields[cColumn], NumberStyles.Integer))
                            {
                                lstFieldValue.Add(Convert.ToInt32(lstFields[cColumn]));
                                lstFieldText.Add("");
                            }
                            else
                            {
                                lstFieldValue.Add(0);
                                lstFieldText.Add(lstFields[cColumn]);
                            }

                            cColumn = cColumn + 1;
                        }
                        #endregion obj
                    }
                }
                else
                {
                    // Per-exchange mode: 2 exchanges × 2 branches × 45 fields give 180 rows, all
                    // grouped by exchange first.
                    foreach (Model.PrePrintedCommonContractNCDEXSC objExch in lstExch)
                    {
                        foreach (Model.PrePrintedCommonContractNCDEXSC objBranch in lstBranch)
                        {
                            cColumn = 0;
                            #region obj
                            while (cColumn < lstFields.Count)
                            {
                                lstExchCode.Add(objExch.cExchCode);
                                lstBranchCode.Add(objBranch.BRANCHCODE);
                                lstMasterID.Add(cColumn);
                                // Blank values are normalised to 0 and empty text before the
                                // numeric test.
                                if (String.IsNullOrWhiteSpace(lstFields[cColumn]))
                                {
                                    lstFieldValue.Add(0);
                                    lstFieldText.Add("");
                                }
                                else
                                {
                                    if (isNumeric(lstFields[cColumn], NumberStyles.Integer))
                                    {
                                        lstFieldValue.Add(Convert.ToInt32(lstFields[cColumn]));
                                        lstFieldText.Add("");
                                    }
                                    else
                                    {
                                        lstFieldValue.Add(0);
                                        lstFieldText.Add(lstFields[cColumn]);
                                    }
                                }
                                cColumn = cColumn + 1;
                            }
                            #endregion obj
                        }
                    }
                }


                command.CommandText = strQuery; ;
                command.CommandType = CommandType.Text;
                command.BindByName = true;
                // The bind count must equal the length of every bound array; all five lists were
                // filled together, so they share the row count.
                command.ArrayBindCount = Convert.ToInt32(lstExchCode.Count);
                param1.Value = lstExchCode.ToArray();
                param2.Value = lstBranchCode.ToArray();
                param3.Value = lstMasterID.ToArray();
                param4.Value = lstFieldValue.ToArray();
                param5.Value = lstFieldText.ToArray();
                command.Parameters.Clear();
                OracleParameter p1 = command.Parameters.Add(param1);
                OracleParameter p2 = command.Parameters.Add(param2);
                OracleParameter p3 = command.Parameters.Add(param3);
                OracleParameter p4 = command.Parameters.Add(param4);
                OracleParameter p5 = command.Parameters.Add(param5);

                // A single call inserts every row built above.
                int i = command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The exception is rethrown with translated text only when ErrorHelper reports an
                // error; otherwise execution falls through to the success return.
                string strLDRetMessage = string.Empty;
                bool isError = ErrorHelper.HasError(ex.Message, out strLDRetMessage);
                if (isError == true) throw new Exception(strLDRetMessage);
            }
            finally
            {
                // Hands the connection holder to DBConnection.Kill whether the insert succeeded or
                // not.
                DBConnection.Kill(dclass);

            }

            // Returns the resource success text unless an exception escaped the catch block.
            return Resources.Resource.Succefully_Saved;
        }


        /// <summary>
        /// Works like the NCDEX save, with the same 45-field order, but takes the MCX settings
        /// model. Its audit entry uses the same label text as SaveCommonContractSetup, while the
        /// option ID is 1190.
        /// </summary>
        public string SaveCommonContractMCXSetup(List<PrePrintedCommonContractMCXSC> lst, List<PrePrintedCommonContractMCXSC> lstExch, List<PrePrintedCommonContractMCXSC> lstBranch, bool isGlobalSetting)
        {
            OracleCommand command = dclass.gcConn.CreateCommand();
            List<string> lstExchCodes = new List<string>();
            List<int> lstRecordStatus = new List<int>();
            List<string> lstExchCode = new List<string>();
            List<string> lstBranchCode = new List<string>();
            List<int> lstMasterID = new List<int>();
            List<int> lstFieldValue = new List<int>();
            List<string> lstFieldText = new List<string>();
            try
            {

                OracleParameter param1 = new OracleParameter(":pl_exch_codes", OracleDbType.Varchar2, 10);
                OracleParameter param2 = new OracleParameter(":pl_branch_codes", OracleDbType.Varchar2, 10);
                OracleParameter param3 = new OracleParameter(":pl_recdstatus", OracleDbType.Int32, 10);
                OracleParameter param4 = new OracleParameter(":pl_fieldvalue", OracleDbType.Int32, 10);
                OracleParameter param5 = new OracleParameter(":pl_fieldtext", OracleDbType.Varchar2, 10);

                dalLDClassLibrary clslddac = new dalLDClassLibrary(this.currUser);
                // The option ID 1190 matches the one getCommonContractSetup logs for the MCX
                // label; the comment text does not distinguish this from the 725 save.
                clslddac.OptionHistory(Model.LDOptions.IDS_ALL, "PrePrinted Common Contract Save", 1190, Model.LDOptions.IDS_ADMIN, "", "", 0, true);

                string strQuery = string.Empty;

                strQuery = "INSERT INTO SCOMMONCONTRACTSETUP(EXCHCODE, BRANCHCODE, RecdStatus, FirmNo, NMASTERID, NFIELDVALUE, CFIELDTEXT) ";
                strQuery = strQuery + " VALUES (:pl_exch_codes, :pl_branch_codes, 0, " + this.currUser.FirmNumber + ", ";
                strQuery += ":pl_recdstatus, :pl_fieldvalue, :pl_fieldtext)";

                int cColumn = 0;
                List<string> lstFields = new List<string>();

                // The values are appended in the same order as the NCDEX list, so a given master
                // ID means the same setting in both.
                foreach (Model.PrePrintedCommonContractMCXSC obj in lst)
                {
                    cColumn = 0;
                    lstFields.Add(obj.nLengthOfContract.ToString());
                    lstFields.Add(obj.nColOrdNo.ToString());
                    lstFields.Add(obj.nColNoTradeNo.ToString());
                    lstFields.Add(obj.nColNoTradeTime.ToString());
                    lstFields.Add(obj.nColNoBuyQuantity.ToString());
                    lstFields.Add(obj.nColNoPurchaseRate.ToString());
                    lstFields.Add(obj.nColNoPurchValue.ToString());
                    lstFields.Add(obj.nColNoBuyBrokerage.ToString());
                    lstFields.Add(obj.nColNoAmount.ToString());
                    lstFields.Add(obj.nColNoSellQuantity.ToString());
                    lstFields.Add(obj.nColNoOfSecurity.ToString());
                    lstFields.Add(obj.nColNoSaleRate.ToString());
                    lstFields.Add(obj.nColNoBuySell.ToString());
                    lstFields.Add(obj.nColNoSaleBrok.ToString());
                    lstFields.Add(obj.nColNoSaleAmt.ToString());
                    lstFields.Add(obj.nTopLinesLeft.ToString());
                    lstFields.Add(obj.nLinesAfterBillHeader.ToString());
                    lstFields.Add(obj.nPageBreakLineNo.ToString());
                    lstFields.Add(obj.nPositionofContractNo.ToString());
                    lstFields.Add(obj.nPositionofContractDt.ToString());
                    lstFields.Add(obj.nColNoofContractNo.ToString());
                    lstFields.Add(obj.nColNoofContractDt.ToString());
                    lstFields.Add(obj.nLinesLeftYesNo.ToString());
                    lstFields.Add(obj.nSepServiceTaxCol.ToString());
                    lstFields.Add(obj.cConsentNotePrinted.ToString());
                    lstFields.Add(obj.nLinesConsentNote.ToString());
                    lstFields.Add(obj.nColNoMessersBeginAt.ToString());
                    lstFields.Add(obj.nColNoAddressBeginAt.ToString());
                    lstFields.Add(obj.cPrintEntireOrdNo.ToString());
                    lstFields.Add(obj.cPrintEntireTradeNo.ToString());
                    lstFields.Add(obj.cPrintBFDetailsContract.ToString());
                    lstFields.Add(obj.cPrintClientNameCondense.ToString());
                    lstFields.Add(obj.cConsentNoteHorizontalManner.ToString());
                    lstFields.Add(obj.cPrintNetRateInsteadServiceTax.ToString());
                    lstFields.Add(obj.cPrintFullAmtinBrokCol.ToString());
                    lstFields.Add(obj.cPlusMinusColRightSide.ToString());
                    lstFields.Add(obj.cPrintTerminalCodeContract.ToString());
                    lstFields.Add(obj.cSpecifyBrokTurnPrinted.ToString());
                    lstFields.Add(obj.cSpecifyTaxShouldbePrinted.ToString());
                    lstFields.Add(obj.cPrintFirmAddressonTop.ToString());
                    lstFields.Add(obj.nSpecifyColNoAddPrinted.ToString());
                    // A null or whitespace value becomes the empty string, which is stored as 0
                    // with empty text in either mode.
                    lstFields.Add(!string.IsNullOrWhiteSpace(obj.cSpecifyDoubleSidedContract) ? obj.cSpecifyDoubleSidedContract.ToString() : String.Empty);
                    lstFields.Add(obj.nColumnNoKindSecurity.ToString());
                    lstFields.Add(obj.cSpecifyCompGenStatPrinted.ToString());
                    lstFields.Add(obj.nColumnNoofSTT.ToString());
                }

                // Global mode: each branch gets all 45 fields under exchange code "**", so 3
                // branches give 135 rows.
                if (isGlobalSetting)
                {
                    foreach (Model.PrePrintedCommonContractMCXSC objBranch in lstBranch)
                    {
                        cColumn = 0;
                        #region obj
                        while (cColumn < lstFields.Count)
                        {
                            lstExchCode.Add("**");
                            lstBranchCode.Add(objBranch.BRANCHCODE);
                            lstMasterID.Add(cColumn);
                            if (isNumeric(lstFields[cColumn], NumberStyles.Integer))
                            {
                                lstFieldValue.Add(Convert.ToInt32(lstFields[cColumn]));
                                lstFieldText.Add("");
                            }
                            else
                            {
                                lstFieldValue.Add(0);
                                lstFieldText.Add(lstFields[cColumn]);
                            }

                            cColumn = cColumn + 1;
                        }
                        #endregion obj
                    }
                }
                else
                {
                    // Per-exchange mode writes every exchange × branch pair; 3 exchanges and 2
                    // branches give 270 rows.
                    foreach (Model.PrePrintedCommonContractMCXSC objExch in lstExch)
                    {
                        foreach (Model.PrePrintedCommonContractMCXSC objBranch in lstBranch)
                        {
                            cColumn = 0;
                            #region obj
                            while (cColumn < lstFields.Count)
                            {
                                lstExchCode.Add(objExch.cExchCode);
                                lstBranchCode.Add(objBranch.BRANCHCODE);
                                lstMasterID.Add(cColumn);
                                if (String.IsNullOrWhiteSpace(lstFields[cColumn]))
                                {
                                    lstFieldValue.Add(0);
                                    lstFieldText.Add("");
                                }
                                else
                                {
                                    if (isNumeric(lstFields[cColumn], NumberStyles.Integer))
                                    {
                                        lstFieldValue.Add(Convert.ToInt32(lstFields[cColumn]));
                                        lstFieldText.Add("");
                                    }
                                    else
                                    {
                                        lstFieldValue.Add(0);
                                        lstFieldText.Add(lstFields[cColumn]);
                                    }
                                }
                                cColumn = cColumn + 1;
                            }
                            #endregion obj
                        }
                    }
                }


                command.CommandText = strQuery; ;
                command.CommandType = CommandType.Text;
                command.BindByName = true;
                // All five arrays carry exactly this many elements, as the bind count requires.
                command.ArrayBindCount = Convert.ToInt32(lstExchCode.Count);
                param1.Value = lstExchCode.ToArray();
                param2.Value = lstBranchCode.ToArray();
                param3.Value = lstMasterID.ToArray();
                param4.Value = lstFieldValue.ToArray();
                param5.Value = lstFieldText.ToArray();
                command.Parameters.Clear();
                OracleParameter p1 = command.Parameters.Add(param1);
                OracleParameter p2 = command.Parameters.Add(param2);
                OracleParameter p3 = command.Parameters.Add(param3);
                OracleParameter p4 = command.Parameters.Add(param4);
                OracleParameter p5 = command.Parameters.Add(param5);

                // Every row is inserted in this one call.
                int i = command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The same ErrorHelper rule applies: rethrow with translated text when it reports
                // an error, otherwise continue to the success return.
                string strLDRetMessage = string.Empty;
                bool isError = ErrorHelper.HasError(ex.Message, out strLDRetMessage);
                if (isError == true) throw new Exception(strLDRetMessage);
            }
            finally
            {
                // Runs after every save attempt, successful or not.
                DBConnection.Kill(dclass);

            }

            // Success text, also returned when a caught failure was not classified as an error.
            return Resources.Resource.Succefully_Saved;
        }


        /// <summary>
        /// Treats a string as numeric when Double.TryParse accepts it under the given style and the
        /// current culture. With NumberStyles.Integer, which every caller passes, "12", " 12 " and
        /// "-3" pass, while "1.5", a letter, the empty string and null fail. Because the parse
        /// target is double, values outside Int32 range also pass.
        /// </summary>
        public bool isNumeric(string val, NumberStyles NumberStyle)
        {
            double result;
            return Double.TryParse(val, NumberStyle, System.Globalization.CultureInfo.CurrentCulture, out result);
        }


        /// <summary>
        /// Returns the current firm's rows with recdStatus 0 for one branch, optionally narrowed to
        /// an exchange. tcExchCode does two jobs. It first picks the audit label and option ID, and
        /// then it is bound as the exchange code in the filter.
        /// </summary>
        public DataTable getCommonContractSetup(string tcExchCode, string tcBranchCode)
        {
            // Cleared first so that the finally block disposes only a command created by this
            // call.
            gcCommand = null;
            DataSet lcDataSet = new DataSet();
            try
            {
                string strComment = string.Empty;
                int nOptionID = 0;
                // The label match is exact and case-sensitive. The two listed labels log under
                // 1188 and 1190, and anything else, blank included, logs under 725.
                if (tcExchCode == "PrePrinted Common Contract NCDEX")
                {
                    strComment = "PrePrinted Common Contract NCDEX with TradedDate WebView for record " + tcBranchCode + " opened.";
                    nOptionID = 1188;
                }
                else if (tcExchCode == "PrePrinted Common Contract MCX")
                {
                    strComment = "PrePrinted Common Contract MCX with TradedDate WebView for record " + tcBranchCode + " opened.";
                    nOptionID = 1190;
                }
                else
                {
                    strComment = "Common Contract Setup with TradedDate WebView for record " + tcBranchCode + " opened.";
                    nOptionID = 725;
                }
               

                dalLDClassLibrary clslddac = new dalLDClassLibrary(this.currUser);
                clslddac.OptionHistory(Model.LDOptions.IDS_ALL, strComment, nOptionID, Model.LDOptions.IDS_ADMIN, "", "", 0, true);

                // The value is copied before tcExchCode is overwritten with SQL text, because the
                // :exchcode parameter needs the value while the query needs the fragment.
                string strExchCode = tcExchCode;
                // With an exchange code, rows for that code and rows saved under the global code
                // '**' both match, so a branch gets its exchange rows together with its global
                // rows. With a blank code the filter is dropped, and rows of every exchange for
                // the branch are returned.
                if (!string.IsNullOrWhiteSpace(tcExchCode)) tcExchCode = " and exchcode in (:exchcode,'**')";
                string strQuery = string.Empty;
                strQuery = "Select EXCHCODE, BRANCHCODE, NMASTERID, NFIELDVALUE, CFIELDTEXT ";
                strQuery += "From scommoncontractsetup";
                strQuery = strQuery + " Where FirmNo = " + this.currUser.FirmNumber + " ";
                strQuery += tcExchCode;
                strQuery = strQuery + " and branchcode = :branchcode And recdStatus = 0";

                gcCommand = gcDatabase.GetSqlStringCommand(strQuery);
                // The parameter is added only when the fragment with :exchcode was appended, which
                // keeps parameters and placeholders in step.
                if (!string.IsNullOrWhiteSpace(strExchCode)) gcDatabase.AddInParameter(gcCommand, "exchcode", DbType.String, strExchCode);
                gcDatabase.AddInParameter(gcCommand, "branchcode", DbType.String, tcBranchCode);
                // ExecuteDataSet runs the query through the Enterprise Library handle, not through
                // dclass.gcConn, and this method does not call DBConnection.Kill.
                lcDataSet = gcDatabase.ExecuteDataSet(gcCommand);
            }
            catch (Exception ex)
            {
                string strLDRetMessage = string.Empty;
                bool isError = ErrorHelper.HasError(ex.Message, out strLDRetMessage);
                if (isError == true) throw new Exception(strLDRetMessage);
            }
            finally
            {
                // Disposes this call's command whether or not the query succeeded.
                if (gcCommand != null) gcCommand.Dispose();
            }
            // Tables[0] needs the query to have run; the DataSet created at the start holds no
            // tables when ExecuteDataSet did not complete.
            return lcDataSet.Tables[0];
        }
	}
}
