/*
 * Saves and loads the layout settings of pre-printed contract notes, one database row per setting,
 * for a firm's branches and exchanges. Each save method turns a settings object into an ordered
 * list of strings and repeats it for every target: one shared exchange code per branch in global
 * mode, otherwise every exchange × branch pair. Each value is split into an integer array or a
 * text array, and all rows are sent as one array-bound Oracle command over the connection prepared
 * in the constructor. SQL text, parameter names and audit labels come from
 * Resources.ClsCommonMessage.GetSystemMessage, with the firm number spliced into the queries.
 * getCommonContractSetup builds its query the same way and runs it through the Enterprise Library
 * Database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;
using Model;


namespace DAL
{
    /// <summary>
    /// Holds one user's handles, created in the constructor. The save methods use
    /// ldclsLibrary.gcConn, and getCommonContractSetup uses dbLdOracle.
    /// </summary>
    public class DalPrePrintedCommonContract : DalDispose
    {

        #region declaration
        /// <summary>
        /// Enterprise Library handle from DBHelper for dalUser; only getCommonContractSetup queries
        /// through it.
        /// </summary>
        Database dbLdOracle;
        string strConnection;
        /// <summary>
        /// Prepared by DBConnection.Initconnection in the constructor and passed to
        /// DBConnection.Kill at the end of every save method.
        /// </summary>
        ldclasslibrary ldclsLibrary = null;
        /// <summary>
        /// Command of the latest getCommonContractSetup call, disposed in that call's finally
        /// block.
        /// </summary>
        System.Data.Common.DbCommand dbcmd = null;
        /// <summary>
        /// Supplies the FirmNumber spliced into every statement and the user for audit entries.
        /// </summary>
        modUser dalUser = null;
        /// <summary>
        /// ldclsLibrary must exist before Initconnection receives it, and dalUser must be stored
        /// before DBHelper.GetDatabase reads it. The name returned by Initconnection is kept only
        /// in a local.
        /// </summary>
        public DalPrePrintedCommonContract(modUser currUser)
        {
            ldclsLibrary = new ldclasslibrary();
            dalUser = currUser;
            dbLdOracle = DBHelper.GetDatabase(dalUser);
            String tcDefaultDBName = DBConnection.
                Initconnection(currUser, ldclsLibrary);
        }
        /// <summary>
        /// This Method sets up the Pre printed contract setup
        /// </summary>

        public string SaveCommonContractSetup(List<Model.PrePrintedCommonContractSC> lst,
            List<Model.PrePrintedCommonContractSC> lstExch,
            List<Model.PrePrintedCommonContractSC> lstBranch, bool isGlobalSetting)
        {
            // Saves one row per setting per target: lst gives the values (73 per element),
            // lstBranch the branch codes, and lstExch the exchange codes, which are read only when
            // isGlobalSetting is false. The command is created before the try, so a failure here
            // reaches the caller without ErrorHelper handling and without the Kill call in
            // finally.
            OracleCommand cmd = ldclsLibrary.gcConn.CreateCommand();
            List<string> strValues = new List<string>();
            List<int> intValues = new List<int>();
            // cmpCode, brCode, strCol, intVal and strVal grow in lockstep, one entry each per row.
            // Index k of each list forms row k of the array-bound statement, so every path below
            // adds to all five.
            List<string> cmpCode = new List<string>();
            List<string> brCode = new List<string>();
            List<int> strCol = new List<int>();
            List<int> intVal = new List<int>();
            List<string> strVal = new List<string>();
            try
            {
                // Each parameter name comes from a system message and must match a placeholder in
                // sqlstmt, because BindByName is set before execution. Codes and text are bound as
                // Char, and the column index and numeric value as Int32.
                OracleParameter bindCompId = new OracleParameter
                                ((Resources.ClsCommonMessage.GetSystemMessage("8000141")),
                                OracleDbType.Char, 10);
                OracleParameter bindBrCode = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000171")),
                    OracleDbType.Char, 10);
                OracleParameter bindStrCol = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000212")),
                    OracleDbType.Int32, 10);
                OracleParameter bindIntVal = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000242")),
                    OracleDbType.Int32, 10);
                OracleParameter bindStrVal = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000277")),
                    OracleDbType.Char, 10);

                dalLDClassLibrary dalLDClassLibrary = new dalLDClassLibrary(dalUser);

                // Writes the audit entry under option 725 inside the try, so a failure here is
                // handled like a failure of the insert.
                dalLDClassLibrary.OptionHistory(Resources.ClsCommonMessage.GetSystemMessage("8000456"),
                    Resources.ClsCommonMessage.GetSystemMessage("8000487"), 725, Resources.ClsCommonMessage.GetSystemMessage("8000021"),
                    string.Empty, string.Empty, 0, true);

                string sqlstmt = string.Empty;
                // The statement is assembled from system message fragments in this fixed order.
                // dalUser.FirmNumber is the only piece not read from a message; it is spliced in
                // as text between two fragments.
                sqlstmt = Resources.ClsCommonMessage.GetSystemMessage("8000490");
                sqlstmt = sqlstmt +
                Resources.ClsCommonMessage.GetSystemMessage("8000059") + dalUser.FirmNumber +
                Resources.ClsCommonMessage.GetSystemMessage("8000491");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000177");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000492");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8001962");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000493");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000494");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8001963");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000495");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000015");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000496");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000497");

                int valCounter = 0;
                // The position of a value in this list becomes its strCol value, so the order of
                // the Add calls below defines what each column index means; moving a line shifts
                // every later index relative to rows already saved.
                List<string> lstVal = new List<string>();

                // Every element of lst appends to the same lstVal without clearing it. One element
                // gives 73 values, indexed 0 to 72, and a second element continues from 73.
                foreach (Model.PrePrintedCommonContractSC tPrePrintedCommonContract in lst)
                {
                    valCounter = 0;

                    lstVal.Add(tPrePrintedCommonContract.nLengthOfContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColOrdNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoOrdTime.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoTradeNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoTradeTime.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoQuantity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSecurity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoPurchaseRate.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoBrokerage.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoRatzalriFenage.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoAmountMarket.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoClosingRate.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoNetTotal.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoBuySell.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nNoOfLines.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nFiller1.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nFiller2.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nTopLinesLeft.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLinesAfterBillHeader.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPageBreakLineNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPositionofContractNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPositionofContractDt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPositionofSettlementNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPositionofSettlementPeriod.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoOfContractNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoOfContractDt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoOfSettlementNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoOfSettlementPeriod.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLinesLeftYesNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nSepServiceTaxCol.ToString());
                    // String settings are added unchanged, null included, while numeric settings
                    // go through ToString and later parse back as integers.
                    lstVal.Add(tPrePrintedCommonContract.cConsentNotePrinted);
                    lstVal.Add(tPrePrintedCommonContract.nLinesConsentNote.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoMessersBeginAt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoAddressBeginAt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintEntireOrdNo);
                    lstVal.Add(tPrePrintedCommonContract.cPrintEntireTradeNo);
                    lstVal.Add(tPrePrintedCommonContract.cPrintAvgRateEndEveryScrip);
                    lstVal.Add(tPrePrintedCommonContract.cDoubleSidedContract);
                    lstVal.Add(tPrePrintedCommonContract.cPrintDPDetailsOnContract);
                    lstVal.Add(tPrePrintedCommonContract.cPrintBFDetailsContract);
                    lstVal.Add(tPrePrintedCommonContract.cPrintClientNameCondense);
                    lstVal.Add(tPrePrintedCommonContract.cPrintNoDelStatusContract);
                    lstVal.Add(tPrePrintedCommonContract.cConsentNoteHorizontalManner);
                    lstVal.Add(tPrePrintedCommonContract.cPrintFirmsAddTopContract);
                    lstVal.Add(tPrePrintedCommonContract.cPrintContractplusBillHeader);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyPrintNetTotalsConsentNote);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyDPDetailsPrintSideways);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyPayInAndPayout);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifySideBoxPrintDates);
                    lstVal.Add(tPrePrintedCommonContract.nSpecifyColNoAddPrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyTerminalCodePrinted);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyBrokTurnTotalPrinted);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyTaxPrintedContract);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyVallanPrintedDepository);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyComputerStationaryPrint);
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyExtraLeviesPrinted);
                    lstVal.Add(tPrePrintedCommonContract.nSpecifyExtraLeviesLineLeftPrint.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLengthScripPurSide.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLengthScripSalesSide.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintCrDrAmountCol);
                    lstVal.Add(tPrePrintedCommonContract.cPrintSTTAnnexPartContract);
                    lstVal.Add(tPrePrintedCommonContract.cPrintImpInfoBold);
                    lstVal.Add(tPrePrintedCommonContract.cPrintNetAmtDelItem);
                    lstVal.Add(tPrePrintedCommonContract.nBuySellProblem.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nBrokPerShareColumn.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cTelNumbersContract);
                    lstVal.Add(tPrePrintedCommonContract.cPrintClientCodeInspite);
                    lstVal.Add(tPrePrintedCommonContract.cPrintExtraInformInstClients);
                    lstVal.Add(tPrePrintedCommonContract.cPrintOrdAnnexConsContract);
                    lstVal.Add(tPrePrintedCommonContract.nSpecifyColClientCodeConsentNote.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nSpecifyColDateConsentNote.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cCalBrokasPerMethod);
                    lstVal.Add(tPrePrintedCommonContract.nGrossRateForeignCurrency.ToString());
                }

                // Global mode uses one exchange code, read from a system message, for every row
                // and does not read lstExch. Example: 73 values and 3 branches give 219 rows.
                if (isGlobalSetting)
                {
                    foreach (Model.PrePrintedCommonContractSC item in lstBranch)
                    {
                        Model.PrePrintedCommonContractSC tPrePrintedCommonContract = item;
                        valCounter = 0;
                        while (valCounter < lstVal.Count)
                        {
                            cmpCode.Add(Resources.ClsCommonMessage.GetSystemMessage("8000017"));
                            brCode.Add(tPrePrintedCommonContract.BRANCHCODE);
                            strCol.Add(valCounter);

                            // This path has no blank check. An empty string fails isNumeric and is
                            // stored as 0 with empty text, and a null value also fails and goes
                            // into strVal as null.
                            if (isNumeric(lstVal[valCounter], NumberStyles.Integer))
                            {
                                // Convert.ToInt32 can still throw OverflowException for a digit
                                // string beyond Int32 range, such as 3000000000, because isNumeric
                                // parses into double; the exception lands in the catch block.
                                intVal.Add(Convert.ToInt32(lstVal[valCounter]));
                                strVal.Add(string.Empty);
                            }
                            else
                            {
                                // A non-numeric value is kept only in the text array with integer
                                // 0, so the column index alone tells a reader which array holds a
                                // given setting.
                                intVal.Add(0);
                                strVal.Add(lstVal[valCounter]);
                            }
                            valCounter = valCounter + 1;
                        }

                    }
                }
                else
                {
                    // Per-exchange mode writes the full value list for every pair, exchange outer
                    // and branch inner. Example: 2 exchanges, 2 branches and 73 values give 292
                    // rows.
                    foreach (Model.PrePrintedCommonContractSC tsPrePrintedCommonContract in lstExch)
                    {
                        foreach (Model.PrePrintedCommonContractSC tsPrintPrePrintedCommonContract in lstBranch)
                        {
                            valCounter = 0;
                            while (valCounter < lstVal.Count)
                            {
                                cmpCode.Add(tsPrePrintedCommonContract.cExchCode);
                                brCode.Add(tsPrintPrePrintedCommonContract.BRANCHCODE);
                                strCol.Add(valCounter);
                                // Null or whitespace values become 0 with empty text before the
                                // numeric test, so this path never puts null into strVal.
                                if (string.IsNullOrWhiteSpace(lstVal[valCounter]))
                                {
                                    intVal.Add(0);
                                    strVal.Add(string.Empty);
                                }
                                else
                                {
                                    if (isNumeric(lstVal[valCounter], NumberStyles.Integer))
                                    {
                                        intVal.Add(Convert.ToInt32(lstVal[valCounter]));
                                        strVal.Add(string.Empty);
                                    }
                                    else
                                    {
                                        intVal.Add(0);
                                        strVal.Add(lstVal[valCounter]);
                                    }
                                }
                                valCounter = valCounter + 1;
                            }

                        }
                    }
                }

                cmd.CommandText = sqlstmt;
                cmd.CommandType = CommandType.Text;
                // With BindByName, ODP.NET matches parameters to placeholders by name instead of
                // by the order they are added.
                cmd.BindByName = true;

                // ArrayBindCount makes ODP.NET execute the statement once per array element in one
                // call. It must equal each array's length, which holds because all five lists grew
                // together.
                cmd.ArrayBindCount = Convert.ToInt32(cmpCode.Count);

                bindCompId.Value = cmpCode.ToArray();
                bindBrCode.Value = brCode.ToArray();
                bindStrCol.Value = strCol.ToArray();
                bindIntVal.Value = intVal.ToArray();
                bindStrVal.Value = strVal.ToArray();

                // Removes parameters left from an earlier use of the command before the five
                // arrays are attached.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(bindCompId);
                cmd.Parameters.Add(bindBrCode);
                cmd.Parameters.Add(bindStrCol);
                cmd.Parameters.Add(bindIntVal);
                cmd.Parameters.Add(bindStrVal);

                // All rows are sent in one call; iRowAffected is not compared with the number of
                // rows built.
                int iRowAffected = cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // ErrorHelper.HasError decides from the message whether to rethrow. When it
                // reports an error, a new Exception with its translated text is thrown. Otherwise
                // the exception is dropped, and the method returns the success message.
                string ErroMsg = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out ErroMsg))
                    throw new Exception(ErroMsg);
            }
            finally
            {
                // Runs after success and failure alike, including after the catch block throws.
                DBConnection.Kill(ldclsLibrary);

            }
            // The result text is read from a system message and is returned whenever no exception
            // escaped.
            return Resources.ClsCommonMessage.GetSystemMessage("8001041");

        }

        /// <summary>
        /// This Method sets up the NSDX Pre printed contract setup
        /// </summary>

        public string SaveCommonContractNSDXSetup(List<Model.PrePrintedCommonContractNCDEXSC> lst,
            List<Model.PrePrintedCommonContractNCDEXSC> lstExch,
            List<Model.PrePrintedCommonContractNCDEXSC> lstBranch, bool isGlobalSetting)
        {
            // Uses the same flow as SaveCommonContractSetup, but takes the NCDEX model, which
            // gives 45 values per element, and audits under option 1188. Column indices refer to
            // this 45-value order, so index 2 means nColNoTradeNo here but nColNoOrdTime in the
            // 73-value list.
            OracleCommand cmd = ldclsLibrary.gcConn.CreateCommand();
            List<string> strValues = new List<string>();
            List<int> intValues = new List<int>();
            List<string> cmpCode = new List<string>();
            List<string> brCode = new List<string>();
            List<int> strCol = new List<int>();
            List<int> intVal = new List<int>();
            List<string> strVal = new List<string>();
            try
            {
                OracleParameter bindCompId = new OracleParameter
                               ((Resources.ClsCommonMessage.GetSystemMessage("8000141")),
                               OracleDbType.Char, 10);
                OracleParameter bindBrCode = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000171")),
                    OracleDbType.Char, 10);
                OracleParameter bindStrCol = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000212")),
                    OracleDbType.Int32, 10);
                OracleParameter bindIntVal = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000242")),
                    OracleDbType.Int32, 10);
                OracleParameter bindStrVal = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000277")),
                    OracleDbType.Char, 10);


                dalLDClassLibrary dalLDClassLibrary = new dalLDClassLibrary(dalUser);
                // Audits under option 1188 with its own pair of system messages;
                // getCommonContractSetup logs reads of the NCDEX screen under the same ID.
                dalLDClassLibrary.OptionHistory(Resources.ClsCommonMessage.GetSystemMessage("8001964"),
                    Resources.ClsCommonMessage.GetSystemMessage("8001965"), 1188, Resources.ClsCommonMessage.GetSystemMessage("8000021"),
                    string.Empty, string.Empty, 0, true);

                string sqlstmt = string.Empty;

                // Same statement assembly as the other save methods, so all three write the same
                // columns and differ only in the values and targets.
                sqlstmt = Resources.ClsCommonMessage.GetSystemMessage("8000490");
                sqlstmt = sqlstmt +
                Resources.ClsCommonMessage.GetSystemMessage("8000059") + dalUser.FirmNumber +
                Resources.ClsCommonMessage.GetSystemMessage("8000491");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000177");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000492");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8001962");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000493");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000494");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8001963");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000495");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000015");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000496");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000497");

                int valCounter = 0;
                List<string> lstVal = new List<string>();
                // Each element appends 45 values to the shared lstVal, indexed 0 to 44 for the
                // first element.
                foreach (Model.PrePrintedCommonContractNCDEXSC tPrePrintedCommonContract in lst)
                {

                    valCounter = 0;
                    lstVal.Add(tPrePrintedCommonContract.nLengthOfContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColOrdNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoTradeNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoTradeTime.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoBuyQuantity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoPurchaseRate.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoPurchValue.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoBuyBrokerage.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoAmount.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSellQuantity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoOfSecurity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSaleRate.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoBuySell.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSaleBrok.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSaleAmt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nTopLinesLeft.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLinesAfterBillHeader.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPageBreakLineNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPositionofContractNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPositionofContractDt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoofContractNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoofContractDt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLinesLeftYesNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nSepServiceTaxCol.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cConsentNotePrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLinesConsentNote.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoMessersBeginAt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoAddressBeginAt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintEntireOrdNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintEntireTradeNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintBFDetailsContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintClientNameCondense.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cConsentNoteHorizontalManner.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintNetRateInsteadServiceTax.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintFullAmtinBrokCol.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPlusMinusColRightSide.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintTerminalCodeContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyBrokTurnPrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyTaxShouldbePrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintFirmAddressonTop.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nSpecifyColNoAddPrinted.ToString());
                    // A null or whitespace cSpecifyDoubleSidedContract becomes the empty string,
                    // which both target modes store as 0 with empty text.
                    lstVal.Add(string.IsNullOrWhiteSpace(tPrePrintedCommonContract.cSpecifyDoubleSidedContract) ? string.Empty :
                        tPrePrintedCommonContract.cSpecifyDoubleSidedContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColumnNoKindSecurity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyCompGenStatPrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColumnNoofSTT.ToString());

                }

                // Global mode: 45 values and 4 branches give 180 rows, all with the exchange code
                // read from the system message.
                if (isGlobalSetting)
                {
                    foreach (Model.PrePrintedCommonContractNCDEXSC tPrintPrePrintedCommonContract in lstBranch)
                    {

                        valCounter = 0;
                        while (valCounter < lstVal.Count)
                        {
                            cmpCode.Add(Resources.ClsCommonMessage.GetSystemMessage("8000017"));
                            brCode.Add(tPrintPrePrintedCommonContract.BRANCHCODE);
                            strCol.Add(valCounter);

                            // There is no blank check here, so a null value reaches strVal as
                            // null.
                            if (isNumeric(lstVal[valCounter], NumberStyles.Integer))
                            {
                                intVal.Add(Convert.ToInt32(lstVal[valCounter]));
                                strVal.Add(string.Empty);
                            }
                            else
                            {
                                intVal.Add(0);
                                strVal.Add(lstVal[valCounter]);
                            }
                            valCounter = valCounter + 1;
                        }

                    }
                }
                else
                {
                    // Per-exchange mode: 2 exchanges × 3 branches × 45 values give 270 rows.
                    foreach (Model.PrePrintedCommonContractNCDEXSC tsPrePrintedCommonContract in lstExch)
                    {
                        foreach (Model.PrePrintedCommonContractNCDEXSC tsPrintPrePrintedCommonContract in lstBranch)
                        {
                            valCounter = 0;
                            while (valCounter < lstVal.Count)
                            {
                                cmpCode.Add(tsPrePrintedCommonContract.cExchCode);
                                brCode.Add(tsPrintPrePrintedCommonContract.BRANCHCODE);
                                strCol.Add(valCounter);
                                // Blank values are normalised before the numeric test.
                                if (string.IsNullOrWhiteSpace(lstVal[valCounter]))
                                {
                                    intVal.Add(0);
                                    strVal.Add(string.Empty);
                                }
                                else
                                {
                                    if (isNumeric(lstVal[valCounter], NumberStyles.Integer))
                                    {
                                        intVal.Add(Convert.ToInt32(lstVal[valCounter]));
                                        strVal.Add(string.Empty);
                                    }
                                    else
                                    {
                                        intVal.Add(0);
                                        strVal.Add(lstVal[valCounter]);
                                    }
                                }
                                valCounter = valCounter + 1;
                            }

                        }
                    }
                }



                cmd.CommandText = sqlstmt;
                cmd.CommandType = CommandType.Text;
                cmd.BindByName = true;

                // The bind count equals the shared length of the five arrays built above.
                cmd.ArrayBindCount = Convert.ToInt32(cmpCode.Count);

                bindCompId.Value = cmpCode.ToArray();
                bindBrCode.Value = brCode.ToArray();
                bindStrCol.Value = strCol.ToArray();
                bindIntVal.Value = intVal.ToArray();
                bindStrVal.Value = strVal.ToArray();

                cmd.Parameters.Clear();
                cmd.Parameters.Add(bindCompId);
                cmd.Parameters.Add(bindBrCode);
                cmd.Parameters.Add(bindStrCol);
                cmd.Parameters.Add(bindIntVal);
                cmd.Parameters.Add(bindStrVal);

                // Inserts every row in one call.
                int iRowAffected = cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // Rethrows with translated text only when ErrorHelper reports an error; otherwise
                // execution continues to the success return.
                string ErroMsg = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out ErroMsg))
                    throw new Exception(ErroMsg);
            }
            finally
            {
                // Passes the connection holder to DBConnection.Kill after every attempt.
                DBConnection.Kill(ldclsLibrary);

            }
            // Success message returned when no exception escaped.
            return Resources.ClsCommonMessage.GetSystemMessage("8001041");

        }

        /// <summary>
        /// This Method sets up the MCX Pre printed contract setup
        /// </summary>

        public string SaveCommonContractMCXSetup(List<Model.PrePrintedCommonContractMCXSC> lst,
            List<Model.PrePrintedCommonContractMCXSC> lstExch,
            List<Model.PrePrintedCommonContractMCXSC> lstBranch, bool isGlobalSetting)
        {
            // Uses the same flow and the same 45-value order as the NCDEX save, but takes the MCX
            // model and audits under option 1190. A given column index therefore means the same
            // setting for both models.
            OracleCommand cmd = ldclsLibrary.gcConn.CreateCommand();
            List<string> strValues = new List<string>();
            List<int> intValues = new List<int>();
            List<string> cmpCode = new List<string>();
            List<string> brCode = new List<string>();
            List<int> strCol = new List<int>();
            List<int> intVal = new List<int>();
            List<string> strVal = new List<string>();
            try
            {
                OracleParameter bindCompId = new OracleParameter
                               ((Resources.ClsCommonMessage.GetSystemMessage("8000141")),
                               OracleDbType.Char, 10);
                OracleParameter bindBrCode = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000171")),
                    OracleDbType.Char, 10);
                OracleParameter bindStrCol = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000212")),
                    OracleDbType.Int32, 10);
                OracleParameter bindIntVal = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000242")),
                    OracleDbType.Int32, 10);
                OracleParameter bindStrVal = new OracleParameter
                    ((Resources.ClsCommonMessage.GetSystemMessage("8000277")),
                    OracleDbType.Char, 10);


                dalLDClassLibrary dalLDClassLibrary = new dalLDClassLibrary(dalUser);
                // Uses the same first message as the NCDEX save, but with a different label
                // message and option 1190, which matches the ID getCommonContractSetup logs for
                // the MCX screen.
                dalLDClassLibrary.OptionHistory(Resources.ClsCommonMessage.GetSystemMessage("8001964"), Resources.ClsCommonMessage.GetSystemMessage("8001966"),
                    1190, Resources.ClsCommonMessage.GetSystemMessage("8000021"),
                    string.Empty, string.Empty, 0, true);

                string sqlstmt = string.Empty;

                // Same assembled statement as the other two save methods.
                sqlstmt = Resources.ClsCommonMessage.GetSystemMessage("8000490");
                sqlstmt = sqlstmt +
                Resources.ClsCommonMessage.GetSystemMessage("8000059") + dalUser.FirmNumber +
                Resources.ClsCommonMessage.GetSystemMessage("8000491");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000177");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000492");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8001962");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000493");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000494");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8001963");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000495");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000015");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000496");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8000497");

                int valCounter = 0;
                List<string> lstVal = new List<string>();

                // Values are appended in the NCDEX order; one element gives indices 0 to 44.
                foreach (Model.PrePrintedCommonContractMCXSC tPrePrintedCommonContract in lst)
                {
                    valCounter = 0;

                    lstVal.Add(tPrePrintedCommonContract.nLengthOfContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColOrdNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoTradeNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoTradeTime.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoBuyQuantity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoPurchaseRate.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoPurchValue.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoBuyBrokerage.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoAmount.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSellQuantity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoOfSecurity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSaleRate.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoBuySell.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSaleBrok.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoSaleAmt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nTopLinesLeft.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLinesAfterBillHeader.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPageBreakLineNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPositionofContractNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nPositionofContractDt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoofContractNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoofContractDt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLinesLeftYesNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nSepServiceTaxCol.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cConsentNotePrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nLinesConsentNote.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoMessersBeginAt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColNoAddressBeginAt.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintEntireOrdNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintEntireTradeNo.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintBFDetailsContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintClientNameCondense.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cConsentNoteHorizontalManner.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintNetRateInsteadServiceTax.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintFullAmtinBrokCol.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPlusMinusColRightSide.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintTerminalCodeContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyBrokTurnPrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyTaxShouldbePrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cPrintFirmAddressonTop.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nSpecifyColNoAddPrinted.ToString());
                    // A null or whitespace value becomes the empty string and is stored as 0 with
                    // empty text.
                    lstVal.Add(string.IsNullOrWhiteSpace(tPrePrintedCommonContract.cSpecifyDoubleSidedContract) ? string.Empty :
                        tPrePrintedCommonContract.cSpecifyDoubleSidedContract.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColumnNoKindSecurity.ToString());
                    lstVal.Add(tPrePrintedCommonContract.cSpecifyCompGenStatPrinted.ToString());
                    lstVal.Add(tPrePrintedCommonContract.nColumnNoofSTT.ToString());

                }

                // Global mode writes all 45 values per branch under the shared exchange code; 2
                // branches give 90 rows.
                if (isGlobalSetting)
                {
                    foreach (Model.PrePrintedCommonContractMCXSC tPrintPrePrintedCommonContract in lstBranch)
                    {
                        valCounter = 0;
                        while (valCounter < lstVal.Count)
                        {
                            cmpCode.Add(Resources.ClsCommonMessage.GetSystemMessage("8000017"));
                            brCode.Add(tPrintPrePrintedCommonContract.BRANCHCODE);
                            strCol.Add(valCounter);
                            // There is no blank check here, so a null value reaches strVal as
                            // null.
                            if (isNumeric(lstVal[valCounter], NumberStyles.Integer))
                            {
                                intVal.Add(Convert.ToInt32(lstVal[valCounter]));
                                strVal.Add(string.Empty);
                            }
                            else
                            {
                                intVal.Add(0);
                                strVal.Add(lstVal[valCounter]);
                            }
                            valCounter = valCounter + 1;
                        }

                    }
                }
                else
                {
                    // Per-exchange mode writes every exchange × branch pair; 3 exchanges and 3
                    // branches give 405 rows.
                    foreach (Model.PrePrintedCommonContractMCXSC tsPrePrintedCommonContract in lstExch)
                    {
                        foreach (Model.PrePrintedCommonContractMCXSC tsPrintPrePrintedCommonContract in lstBranch)
                        {

                            valCounter = 0;
                            while (valCounter < lstVal.Count)
                            {
                                cmpCode.Add(tsPrePrintedCommonContract.cExchCode);
                                brCode.Add(tsPrintPrePrintedCommonContract.BRANCHCODE);
                                strCol.Add(valCounter);

                                // Blank values are stored as 0 and empty text before the numeric
                                // test.
                                if (string.IsNullOrWhiteSpace(lstVal[valCounter]))
                                {
                                    intVal.Add(0);
                                    strVal.Add(string.Empty);
                                }
                                else
                                {
                                    if (isNumeric(lstVal[valCounter], NumberStyles.Integer))
                                    {
                                        intVal.Add(Convert.ToInt32(lstVal[valCounter]));
                                        strVal.Add(string.Empty);
                                    }
                                    else
                                    {
                                        intVal.Add(0);
                                        strVal.Add(lstVal[valCounter]);
                                    }
                                }
                                valCounter = valCounter + 1;
                            }

                        }
                    }
                }

                cmd.CommandText = sqlstmt;
                cmd.CommandType = CommandType.Text;
                cmd.BindByName = true;

                // The bind count must equal the length of every bound array, which the lockstep
                // filling above guarantees.
                cmd.ArrayBindCount = Convert.ToInt32(cmpCode.Count);

                bindCompId.Value = cmpCode.ToArray();
                bindBrCode.Value = brCode.ToArray();
                bindStrCol.Value = strCol.ToArray();
                bindIntVal.Value = intVal.ToArray();
                bindStrVal.Value = strVal.ToArray();

                cmd.Parameters.Clear();
                cmd.Parameters.Add(bindCompId);
                cmd.Parameters.Add(bindBrCode);
                cmd.Parameters.Add(bindStrCol);
                cmd.Parameters.Add(bindIntVal);
                cmd.Parameters.Add(bindStrVal);

                // Sends every row in one call.
                int iRowAffected = cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // Same ErrorHelper rule as the other saves: rethrow with translated text when an
                // error is reported, otherwise fall through to the success return.
                string ErroMsg = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out ErroMsg))
                    throw new Exception(ErroMsg);
            }
            finally
            {
                // Runs after every save attempt.
                DBConnection.Kill(ldclsLibrary);
            }
            // Success message, also returned when a caught failure was not classified as an error.
            return Resources.ClsCommonMessage.GetSystemMessage("8001041");

        }

        /// <summary>
        /// This method is used to check whether the value is numeric
        /// </summary>

        public bool isNumeric(String val, NumberStyles NumberStyle)
        {
            // Double.TryParse with the caller's style and the current culture decides the answer.
            // Under NumberStyles.Integer, which every caller passes, "7", " 7 " and "-7" pass,
            // while "7.5", a letter, the empty string and null fail. Because the parse target is
            // double, values beyond Int32 range still pass.
            Double result;
            return Double.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// To get the pre printed contract details of a selected exchange and branch,
        /// recording the OptionHistory Module Session details
        /// </summary>

        public DataTable getCommonContractSetup(string tcExchCode, string tcBranchCode)
        {
            // Cleared first so the finally block disposes only a command created by this call.
            // tcExchCode does two jobs: it selects the audit label and module ID, and then, when
            // not blank, it becomes the exchange filter.
            dbcmd = null;
            DataSet dsCompany = new DataSet();
            try
            {
                string OldValues = string.Empty;
                int ModuleID = 0;
                // The comparison is exact and case-sensitive against two system messages, giving
                // 1188 or 1190; any other value, blank included, gives 725.
                if (tcExchCode == Resources.ClsCommonMessage.GetSystemMessage("8001967"))
                {
                    OldValues = Resources.ClsCommonMessage.GetSystemMessage("8001968") +
                         tcBranchCode + Resources.ClsCommonMessage.GetSystemMessage("8000624");
                    ModuleID = 1188;
                }
                else if (tcExchCode == Resources.ClsCommonMessage.GetSystemMessage("8001959"))
                {
                    OldValues = Resources.ClsCommonMessage.GetSystemMessage("8001969") + tcBranchCode +
                        Resources.ClsCommonMessage.GetSystemMessage("8000624");
                    ModuleID = 1190;
                }
                else
                {
                    OldValues = Resources.ClsCommonMessage.GetSystemMessage("8001970") +
                        tcBranchCode + Resources.ClsCommonMessage.GetSystemMessage("8000624");
                    ModuleID = 725;
                }

                // The audit entry is written before the query runs, so it is recorded even when
                // the query later fails.
                dalLDClassLibrary dalLDClassLibrary = new dalLDClassLibrary(dalUser);
                dalLDClassLibrary.OptionHistory(Resources.ClsCommonMessage.GetSystemMessage("8000456"),
                    OldValues, ModuleID, Resources.ClsCommonMessage.GetSystemMessage("8000021"),
                    string.Empty, string.Empty, 0, true);

                // Every single quote in the value is doubled before it is spliced between two
                // message fragments; for example A'B becomes A''B. A blank value leaves tcExchCode
                // unchanged and adds no exchange filter.
                if (!string.IsNullOrWhiteSpace(tcExchCode))
                    tcExchCode = Resources.ClsCommonMessage.GetSystemMessage("8000628") +
                    tcExchCode.Replace("'", "''") + Resources.ClsCommonMessage.GetSystemMessage("8000273");
                string sqlstmt = string.Empty;
                sqlstmt = Resources.ClsCommonMessage.GetSystemMessage("8001971");
                sqlstmt += Resources.ClsCommonMessage.GetSystemMessage("8001972");
                // The firm number is spliced in as text between message fragments, so only the
                // current firm's rows are selected.
                sqlstmt = sqlstmt +
                    Resources.ClsCommonMessage.GetSystemMessage("8000625") +
                    dalUser.FirmNumber + Resources.ClsCommonMessage.GetSystemMessage("8000273");
                sqlstmt += tcExchCode;
                // A null branch code becomes the empty string before its quotes are doubled, so
                // the query is still built.
                sqlstmt = sqlstmt + Resources.ClsCommonMessage.GetSystemMessage("8000629") +
                    (tcBranchCode ?? string.Empty).Replace("'", "''") + Resources.ClsCommonMessage.GetSystemMessage("8001973");
                // No parameters are added, because every value is already part of the statement
                // text.
                dbcmd = dbLdOracle.GetSqlStringCommand(sqlstmt);
                dsCompany = dbLdOracle.ExecuteDataSet(dbcmd);

            }

            catch (Exception ex)
            {
                // Rethrows with translated text only when ErrorHelper reports an error.
                string ErroMsg = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out ErroMsg))
                    throw new Exception(ErroMsg);
            }
            finally
            {
                // Disposes this call's command whether or not the query succeeded.
                if (dbcmd != null)
                    dbcmd.Dispose();
            }

            // Tables[0] needs the query to have run; the DataSet created at the start holds no
            // tables when ExecuteDataSet did not complete.
            return dsCompany.Tables[0];

        }

    }
    #endregion
}
