/*
 * Stores and reads pre-printed bill layout settings for the current user's firm in the
 * TblProContSpec table. The two save methods work the same way. They flatten each setup object
 * into an ordered list of strings, where a value's index becomes its NPOSITIONIDNO. They repeat
 * that block for every branch (global setting) or for every exchange and branch pair, and split
 * each value into an integer or a text column. Everything is then sent as one array-bound MERGE
 * over the Oracle connection held by objclass, which is handed to DBConnection.Kill afterwards.
 * getBillSetup reads the rows for one exchange and branch through the Enterprise Library Database
 * resolved in the constructor.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

using System.Collections.Generic;
using System.Linq;
using System.Web;
using Alderia;
using ChilkatDotNet4;
using FTApiCall;
using LdCDSLSLDll;
using System.Globalization;
using System.ServiceModel;
using Model.BillPosting;
using Model.BillPosting.Demat;
using Model.BillPosting.Terminal;
using Model.BillPosting.OnLine;
using Model.BillPosting.OffLine;

namespace DAL
{
    /// <summary>
    /// Each instance is tied to the modUser passed to its constructor, and every statement built
    /// later uses that user's FirmNumber.
    /// </summary>
    public class dalPrePrintedBillSetup
    {
        /// <summary>
        /// Resolved for the current user in the constructor; only getBillSetup queries through it,
        /// while the save methods use objclass.gcConn.
        /// </summary>
        Database database;
        string sqlCommand;
        /// <summary>
        /// Used by getBillSetup, which resets it at the start of each call and disposes it in its
        /// finally block; the save methods declare a local OracleCommand with the same name that
        /// hides this field.
        /// </summary>
        DbCommand dbCommand = null;
        modUser currentUser = null;
        /// <summary>
        /// Carries the Oracle connection (gcConn) that both save methods create their commands
        /// from; it is prepared by DBConnection.Initconnection in the constructor and passed to
        /// DBConnection.Kill at the end of each save.
        /// </summary>
        ldclasslibrary objclass = null;
        public dalPrePrintedBillSetup(modUser currUser)
        {
            objclass = new ldclasslibrary();
            currentUser = currUser;

            database = (Database)DBHelper.GetDatabase(currentUser);


            // Prepares objclass for this user; both save methods call CreateCommand on
            // objclass.gcConn, so they rely on this step having run.
            string strIni = DBConnection.Initconnection(currUser, objclass, "");
        }
        /************ Save Bill Setup **************/
        public string SaveBillSetup(List<PrePrintedBillSetupSC> lst, List<PrePrintedBillSetupSC> lstExch, List<PrePrintedBillSetupSC> lstBranch, bool isGlobalSetting)
        {


            // The command is created from objclass's connection, so the MERGE runs outside the
            // Enterprise Library database field.
            OracleCommand dbCommand = objclass.gcConn.CreateCommand();

            List<string> lstSQL = new List<string>();
            List<int> lstGridPosition = new List<int>();
            // These five lists become the five bind arrays; every pass of the inner loops below
            // appends exactly one entry to each of them, so element k of every list describes the
            // same MERGE row.
            List<string> lstExchangeCode = new List<string>();
            List<string> lstBranchCode = new List<string>();
            List<int> lstPosition = new List<int>();
            List<int> lstNValue = new List<int>();
            List<string> lstCValue = new List<string>();


            try
            {
                // p1 to p5 match the :p1 to :p5 markers by name; exchange code, branch code and
                // text value are fixed-width Char, and position and numeric value are Int32.
                OracleParameter oraParam1 = new OracleParameter("p1", OracleDbType.Char, 10);
                OracleParameter oraParam2 = new OracleParameter("p2", OracleDbType.Char, 10);
                OracleParameter oraParam3 = new OracleParameter("p3", OracleDbType.Int32, 10);
                OracleParameter oraParam4 = new OracleParameter("p4", OracleDbType.Int32, 10);
                OracleParameter oraParam5 = new OracleParameter("p5", OracleDbType.Char, 10);

                string csqlComm = string.Empty;
                csqlComm = @"MERGE INTO TblProContSpec TBL ";
                // USING builds a one-row source from DUAL for each array element; the firm number
                // is written into the text as a quoted literal, while exchange, branch, position
                // and both values come from the bound arrays.
                csqlComm = csqlComm + @"USING (SELECT '" + currentUser.FirmNumber + @"' FIRMNO,:p1 EXCHCODE,:p2 BRANCHCODE,:p3 NPOSITIONIDNO,:p4 NNVALUE,:p5 CCVALUE FROM DUAL) SRC ";
                csqlComm += @"ON (TBL.FIRMNO=SRC.FIRMNO ";
                // Both sides are trimmed before comparing exchange codes, so a stored code padded
                // with spaces still matches a bound code made of the same characters.
                csqlComm += @"AND TRIM(TBL.CEXCHCODE)=TRIM(SRC.EXCHCODE) ";
                csqlComm += @"AND TBL.BRANCHCODE=SRC.BRANCHCODE ";
                csqlComm += @"AND TBL.NPOSITIONIDNO=SRC.NPOSITIONIDNO) ";
                // A row already present for firm, exchange, branch and position has both NNVALUE
                // and CCVALUE overwritten, so the column not used by the new value is reset to 0
                // or an empty string; a missing row is inserted with the same six values.
                csqlComm += @"WHEN MATCHED THEN ";
                csqlComm += @"UPDATE SET TBL.NNVALUE=SRC.NNVALUE,TBL.CCVALUE=SRC.CCVALUE ";
                csqlComm += @"WHEN NOT MATCHED THEN ";
                csqlComm += @"INSERT(FIRMNO,CEXCHCODE,BRANCHCODE,NPOSITIONIDNO,NNVALUE,CCVALUE) ";
                csqlComm += @"VALUES (SRC.FIRMNO,SRC.EXCHCODE,SRC.BRANCHCODE,";
                csqlComm += @"SRC.NPOSITIONIDNO,SRC.NNVALUE,";
                csqlComm += @"SRC.CCVALUE)";

                int contculmn = 0;
                // lstval is declared outside the loop and never cleared, so the values of every
                // item in lst are appended one after another. One item gives positions 0–40; two
                // items give 0–81.
                List<string> lstval = new List<string>();

                foreach (var v in lst)
                {
                    contculmn = 0;
                    // The order of these 41 Add calls fixes the position each setting is stored
                    // under. nLengthOfContract is 0, nColoftheBillDt is 1, and so on to
                    // nspecifycolnodateonconsent at 40. Inserting or moving a line shifts every
                    // later position, and rows saved earlier would no longer line up.
                    lstval.Add(v.nLengthOfContract.ToString());
                    lstval.Add(v.nColoftheBillDt.ToString());
                    lstval.Add(v.nColoftheCreditCol.ToString());
                    lstval.Add(v.nColoftheCreditQty.ToString());
                    lstval.Add(v.nColoftheCreditRate.ToString());
                    lstval.Add(v.nLenoftheScrip.ToString());
                    lstval.Add(v.nColPosofScrip.ToString());
                    lstval.Add(v.nColofMultiplier.ToString());
                    lstval.Add(v.nColoftheOptType.ToString());
                    lstval.Add(v.nColoftheStrikePrice.ToString());
                    lstval.Add(v.nColoftheExpiryDt.ToString());
                    lstval.Add(v.nColoftheDebitAmt.ToString());
                    lstval.Add(v.nColOfDebitQty.ToString());
                    lstval.Add(v.nColOfDebitRate.ToString());
                    lstval.Add(v.nColOfBeginCredit.ToString());
                    lstval.Add(v.nColOfBeginDebit.ToString());
                    lstval.Add(v.nhowmanytimesrepeated.ToString());
                    lstval.Add(v.ntoplinestobeleft.ToString());
                    lstval.Add(v.nposofthebillnumber.ToString());
                    lstval.Add(v.nposofthebilldate.ToString());
                    lstval.Add(v.ncolofthebillnumber.ToString());
                    lstval.Add(v.ncolofthebilldate.ToString());
                    lstval.Add(v.npagebreakatlinenumber.ToString());
                    lstval.Add(v.nlinesleftafterbillheader.ToString());
                    // String properties are added as they are, so a null property becomes a null
                    // entry; numeric properties go through ToString.
                    lstval.Add(v.clinesbetnumberdate);
                    lstval.Add(v.ncolnoofmessbeginat.ToString());
                    lstval.Add(v.ncolnoofaddressbeginat.ToString());
                    lstval.Add(v.ccharstringtobeused);
                    lstval.Add(v.crefnametobeprinted);
                    lstval.Add(v.cscripwisetottoappear);
                    lstval.Add(v.cprintexchtopbillnumber);
                    lstval.Add(v.cprintcompanynametopbill);
                    lstval.Add(v.cprintvbdetailsinbill);
                    lstval.Add(v.cconsentbillnotprinted);
                    lstval.Add(v.nlinestobeleftconsentnote.ToString());
                    lstval.Add(v.cprintpayinoutdateonbill);
                    lstval.Add(v.ctxtprintdtinfullbill);
                    lstval.Add(v.ncolofmarketrate.ToString());
                    lstval.Add(v.cprintconsentnotehorizontal);
                    lstval.Add(v.nspecifycolnoclientcode.ToString());
                    lstval.Add(v.nspecifycolnodateonconsent.ToString());
                }

                // Global setting: one full block of positions per branch, all under the fixed
                // exchange code "FFFFFFFFFF", and lstExch is not read. Example: one item and three
                // branches give 3 × 41 = 123 bound rows.
                if (isGlobalSetting == true)
                {
                    foreach (var b in lstBranch)
                    {
                        for (contculmn = 0; contculmn < lstval.Count; contculmn++)
                        {
                            lstExchangeCode.Add("FFFFFFFFFF");
                            lstBranchCode.Add(b.BRANCHCODE);
                            lstPosition.Add(contculmn);
                            // This path has no blank check. isNumeric returns false for null or
                            // whitespace-only text, so such a value is bound as text with NNVALUE
                            // 0: a null stays null and spaces stay spaces.
                            if (isNumeric(lstval[contculmn], System.Globalization.NumberStyles.Integer) == true)
                            {
                                // A digit string beyond the Int32 range still passes isNumeric,
                                // which parses as Double. Convert.ToInt32 then throws
                                // OverflowException, which ends the save in the catch block before
                                // anything is executed.
                                lstNValue.Add(Convert.ToInt32(lstval[contculmn]));
                                lstCValue.Add("");
                            }
                            else
                            {
                                lstNValue.Add(0);
                                lstCValue.Add(lstval[contculmn]);
                            }
                        }
                    }
                }
                else
                {
                    // Per-exchange setting: every exchange in lstExch is paired with every branch
                    // in lstBranch, and each pair receives the whole position block. Example: two
                    // exchanges, three branches and one item give 2 × 3 × 41 = 246 rows. An empty
                    // lstExch or lstBranch leaves all five lists empty.
                    foreach (var e in lstExch)
                    {
                        foreach (var b in lstBranch)
                        {
                            for (contculmn = 0; contculmn < lstval.Count; contculmn++)
                            {
                                lstExchangeCode.Add(e.CExchangeCode);
                                lstBranchCode.Add(b.BRANCHCODE);
                                lstPosition.Add(contculmn);
                                // Null, empty or whitespace-only values are stored as 0 with an
                                // empty CCVALUE and never reach isNumeric.
                                if (string.IsNullOrWhiteSpace(lstval[contculmn]))
                                {
                                    lstNValue.Add(0);
                                    lstCValue.Add("");
                                }
                                else
                                {
                                    if (isNumeric(lstval[contculmn], System.Globalization.NumberStyles.Integer) == true)
                                    {
                                        lstNValue.Add(Convert.ToInt32(lstval[contculmn]));
                                        lstCValue.Add("");
                                    }
                                    else
                                    {
                                        lstNValue.Add(0);
                                        lstCValue.Add(lstval[contculmn]);
                                    }
                                }
                            }
                        }
                    }
                }

                // BindByName makes the provider match parameters to :p1–:p5 by name rather than by
                // the order they are added.
                dbCommand.CommandText = csqlComm;
                dbCommand.CommandType = CommandType.Text;
                dbCommand.BindByName = true;
                // ArrayBindCount runs the MERGE once per array element; lstBranchCode has the same
                // length as the other four lists, so its count covers all of them.
                dbCommand.ArrayBindCount = Convert.ToInt32(lstBranchCode.Count);

                oraParam1.Value = lstExchangeCode.ToArray();
                oraParam2.Value = lstBranchCode.ToArray();
                oraParam3.Value = lstPosition.ToArray();
                oraParam4.Value = lstNValue.ToArray();
                oraParam5.Value = lstCValue.ToArray();

                // Clearing first leaves only the five array parameters attached to this command.
                dbCommand.Parameters.Clear();

                OracleParameter p1 = dbCommand.Parameters.Add(oraParam1);
                OracleParameter p2 = dbCommand.Parameters.Add(oraParam2);
                OracleParameter p3 = dbCommand.Parameters.Add(oraParam3);
                OracleParameter p4 = dbCommand.Parameters.Add(oraParam4);
                OracleParameter p5 = dbCommand.Parameters.Add(oraParam5);

                // One ExecuteNonQuery sends every array row; res holds the affected-row total, but
                // the returned text does not depend on it.
                int res = dbCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                string strErr = string.Empty;
                // An error that ErrorHelper recognises is rethrown as a new Exception carrying
                // ErrorHelper's message; any other exception is rethrown unchanged by the bare
                // throw, keeping its stack trace.
                if (ErrorHelper.HasError(ex.Message, out strErr) == true)
                    throw new Exception(strErr);
                throw;
            }
            finally
            {
                // Runs after success or failure alike, handing objclass, whose gcConn created the
                // command, to DBConnection.Kill.
                DBConnection.Kill(objclass);
            }
            // This fixed text is returned only when ExecuteNonQuery completed without throwing.
            return "Successfully Saved.";

        }
        /// <summary>
        /// Does the same flatten, expand and array-bound MERGE as SaveBillSetup, but over the cash
        /// setup fields and after recording an option-history entry.
        /// </summary>
        public string SaveBillSetupCash(List<PrePrintedBillSetupCashSC> lst, List<PrePrintedBillSetupCashSC> lstExch, List<PrePrintedBillSetupCashSC> lstBranch, bool isGlobalSetting)
        {


            OracleCommand dbCommand = objclass.gcConn.CreateCommand();

            List<string> lstSQL = new List<string>();
            List<int> lstGridPosition = new List<int>();
            List<string> lstExchangeCode = new List<string>();
            List<string> lstBranchCode = new List<string>();
            List<int> lstPosition = new List<int>();
            List<int> lstNValue = new List<int>();
            List<string> lstCValue = new List<string>();

            try
            {
                OracleParameter oraParam1 = new OracleParameter("p1", OracleDbType.Char, 10);
                OracleParameter oraParam2 = new OracleParameter("p2", OracleDbType.Char, 10);
                OracleParameter oraParam3 = new OracleParameter("p3", OracleDbType.Int32, 10);
                OracleParameter oraParam4 = new OracleParameter("p4", OracleDbType.Int32, 10);
                OracleParameter oraParam5 = new OracleParameter("p5", OracleDbType.Char, 10);

                // The history entry is written inside the try before the MERGE is built, so if
                // OptionHistory throws, nothing is merged and the error goes through the same
                // catch and finally.
                new dalLDClassLibrary(currentUser).OptionHistory(
                    "Update",
                    "User  updates the Bill Setup.",
                    733,
                    "",
                    "",
                    "",
                    0,
                    true);

                // The MERGE text and its match key are identical to SaveBillSetup's, so cash
                // settings are written to TblProContSpec under the same firm, exchange, branch and
                // position key as the settings saved by that method.
                string csqlComm = string.Empty;
                csqlComm = @"MERGE INTO TblProContSpec TBL ";
                csqlComm = csqlComm + @"USING (SELECT '" + currentUser.FirmNumber + @"' FIRMNO,:p1 EXCHCODE,:p2 BRANCHCODE,:p3 NPOSITIONIDNO,:p4 NNVALUE,:p5 CCVALUE FROM DUAL) SRC ";
                csqlComm += @"ON (TBL.FIRMNO=SRC.FIRMNO ";
                csqlComm += @"AND TRIM(TBL.CEXCHCODE)=TRIM(SRC.EXCHCODE) ";
                csqlComm += @"AND TBL.BRANCHCODE=SRC.BRANCHCODE ";
                csqlComm += @"AND TBL.NPOSITIONIDNO=SRC.NPOSITIONIDNO) ";
                csqlComm += @"WHEN MATCHED THEN ";
                csqlComm += @"UPDATE SET TBL.NNVALUE=SRC.NNVALUE,TBL.CCVALUE=SRC.CCVALUE ";
                csqlComm += @"WHEN NOT MATCHED THEN ";
                csqlComm += @"INSERT(FIRMNO,CEXCHCODE,BRANCHCODE,NPOSITIONIDNO,NNVALUE,CCVALUE) ";
                csqlComm += @"VALUES (SRC.FIRMNO,SRC.EXCHCODE,SRC.BRANCHCODE,";
                csqlComm += @"SRC.NPOSITIONIDNO,SRC.NNVALUE,";
                csqlComm += @"SRC.CCVALUE)";

                int contculmn = 0;
                // Each PrePrintedBillSetupCashSC adds 57 entries, nLenghtoftheBill at position 0
                // through cPrintCompGeneratedStationerySign at 56. As in SaveBillSetup, the list
                // is not cleared between items, so positions keep counting upward.
                List<string> lstval = new List<string>();

                foreach (var v in lst)
                {
                    contculmn = 0;
                    lstval.Add(v.nLenghtoftheBill.ToString());
                    lstval.Add(v.nPosofCrAmtCol.ToString());
                    lstval.Add(v.nPosofCrQtyCol.ToString());
                    lstval.Add(v.nPosofCrRateCol.ToString());

                    lstval.Add(v.nPosofCrDateCol.ToString());
                    lstval.Add(v.nPosofCrMktRateCol.ToString());
                    lstval.Add(v.nPosofCrBrokRateCol.ToString());
                    lstval.Add(v.nColof1stPos.ToString());

                    lstval.Add(v.nColof2ndPos.ToString());
                    lstval.Add(v.nColof3rdPos.ToString());
                    lstval.Add(v.nColof4thPos.ToString());
                    lstval.Add(v.nColof5thPos.ToString());
                    lstval.Add(v.nColOf6thPos.ToString());
                    lstval.Add(v.nLengthofScrip.ToString());
                    lstval.Add(v.nColPosofScrip.ToString());
                    lstval.Add(v.nPosofDrAmtCol.ToString());

                    lstval.Add(v.nPosofDrQtyCol.ToString());
                    lstval.Add(v.nPosofDrRateCol.ToString());
                    lstval.Add(v.nPosofDrDateCol.ToString());
                    lstval.Add(v.nPosofDrMktRateCol.ToString());
                    lstval.Add(v.nPosofDrBrokRateCol.ToString());
                    lstval.Add(v.nColof1stPosDr.ToString());
                    lstval.Add(v.nColof2ndPosDr.ToString());
                    lstval.Add(v.nColof3rdPosDr.ToString());
                    lstval.Add(v.nColof4thPosDr.ToString());

                    lstval.Add(v.nColof5thPosDr.ToString());
                    lstval.Add(v.nColof6thPosDr.ToString());
                    lstval.Add(v.nColofBeginatCredit.ToString());
                    lstval.Add(v.nColofBeginatDebit.ToString());
                    lstval.Add(v.nHowManyTimestobeRepeated.ToString());
                    lstval.Add(v.nTopHowManyLinestobeLeft.ToString());

                    lstval.Add(v.nPosoftheBillNumber.ToString());
                    lstval.Add(v.nPosoftheBillDate.ToString());
                    lstval.Add(v.nPosoftheStartDate.ToString());
                    lstval.Add(v.nPosoftheEndDate.ToString());
                    lstval.Add(v.nColoftheBillNumber.ToString());
                    lstval.Add(v.nColoftheBillDate.ToString());
                    lstval.Add(v.nColoftheStartDate.ToString());
                    lstval.Add(v.nColoftheEndDate.ToString());
                    lstval.Add(v.nPageBreakatLineNumber.ToString());
                    lstval.Add(v.nLinestobeLeftafterBillHeader.ToString());
                    lstval.Add(v.nLinesbetweenNumberDate.ToString());
                    lstval.Add(v.nColNoofMesserstoBeginAt.ToString());

                    lstval.Add(v.nColNoofAddresstoBeginAt.ToString());
                    lstval.Add(v.cCharacterStringsUsed);
                    lstval.Add(v.cReferenceNametoPrinted);
                    lstval.Add(v.cScripwiseTotalstoAppear);
                    lstval.Add(v.cPrintExchonTopBillNumber);
                    lstval.Add(v.cPrintCompanyNameTopofBill);
                    lstval.Add(v.cPrintVBDetails);
                    lstval.Add(v.cConsentBillNotetoPrinted);

                    lstval.Add(v.nLinestobeLeftforConsentNote.ToString());

                    lstval.Add(v.cPrintPayinPayoutDateonBill);
                    lstval.Add(v.cPrintDateinFullinBill);

                    lstval.Add(v.cPrintFullTotalsinConsolidatedBill);
                    lstval.Add(v.cPrintContractNoinsteadBillNumber);
                    lstval.Add(v.cPrintCompGeneratedStationerySign);
                }

                // Expansion follows SaveBillSetup exactly. With one item and two branches, the
                // global path binds 2 × 57 = 114 rows, all under exchange code "FFFFFFFFFF".
                if (isGlobalSetting == true)
                {
                    foreach (var b in lstBranch)
                    {
                        for (contculmn = 0; contculmn < lstval.Count; contculmn++)
                        {
                            lstExchangeCode.Add("FFFFFFFFFF");
                            lstBranchCode.Add(b.BRANCHCODE);
                            lstPosition.Add(contculmn);
                            if (isNumeric(lstval[contculmn], System.Globalization.NumberStyles.Integer) == true)
                            {
                                lstNValue.Add(Convert.ToInt32(lstval[contculmn]));
                                lstCValue.Add("");
                            }
                            else
                            {
                                lstNValue.Add(0);
                                lstCValue.Add(lstval[contculmn]);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var e in lstExch)
                    {
                        foreach (var b in lstBranch)
                        {
                            for (contculmn = 0; contculmn < lstval.Count; contculmn++)
                            {
                                lstExchangeCode.Add(e.CExchangeCode);
                                lstBranchCode.Add(b.BRANCHCODE);
                                lstPosition.Add(contculmn);
                                // Blank values become 0 and an empty string before isNumeric is
                                // consulted; only the per-exchange path does this.
                                if (string.IsNullOrWhiteSpace(lstval[contculmn]))
                                {
                                    lstNValue.Add(0);
                                    lstCValue.Add("");
                                }
                                else
                                {
                                    if (isNumeric(lstval[contculmn], System.Globalization.NumberStyles.Integer) == true)
                                    {
                                        lstNValue.Add(Convert.ToInt32(lstval[contculmn]));
                                        lstCValue.Add("");
                                    }
                                    else
                                    {
                                        lstNValue.Add(0);
                                        lstCValue.Add(lstval[contculmn]);
                                    }
                                }
                            }
                        }
                    }
                }

                dbCommand.CommandText = csqlComm;
                dbCommand.CommandType = CommandType.Text;
                dbCommand.BindByName = true;
                // One execution per array element; all five lists share this length because each
                // loop pass appends to every list once.
                dbCommand.ArrayBindCount = Convert.ToInt32(lstBranchCode.Count);

                oraParam1.Value = lstExchangeCode.ToArray();
                oraParam2.Value = lstBranchCode.ToArray();
                oraParam3.Value = lstPosition.ToArray();
                oraParam4.Value = lstNValue.ToArray();
                oraParam5.Value = lstCValue.ToArray();

                dbCommand.Parameters.Clear();

                OracleParameter p1 = dbCommand.Parameters.Add(oraParam1);
                OracleParameter p2 = dbCommand.Parameters.Add(oraParam2);
                OracleParameter p3 = dbCommand.Parameters.Add(oraParam3);
                OracleParameter p4 = dbCommand.Parameters.Add(oraParam4);
                OracleParameter p5 = dbCommand.Parameters.Add(oraParam5);

                dbCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                string strErr = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out strErr) == true)
                throw new Exception(strErr);
                throw;
            }
            finally
            {
                // Kill receives objclass after success or failure, as in SaveBillSetup.
                DBConnection.Kill(objclass);
            }
            return "Successfully Saved.";

        }


        /// <summary>
        /// Decides with Double.TryParse under the current culture and throws the parsed value away.
        /// With NumberStyles.Integer, " 42 " and "-7" pass, while "4.5", "1,000", "" and null do
        /// not.
        /// </summary>
        public bool isNumeric(string val, NumberStyles NumberStyle)
        {
            Double result;
            return Double.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// Logs a view entry through OptionHistory, then returns the stored TblProContSpec rows of
        /// the user's firm for one exchange and branch code.
        /// </summary>
        public DataTable getBillSetup(string tcExchCode, string tcBranchCode)
        {

            // Resetting the shared field means the finally block only disposes a command created
            // by this call.
            dbCommand = null;
            DataSet dataSet = new DataSet();
            string sqlCommand = "";
            try
            {

                new dalLDClassLibrary(currentUser).OptionHistory(
                    "Update",
                    "View permission given to   \n Bill Setup. \n Exchange code= " + tcExchCode + " \n  Branch code= " + tcBranchCode + ",",
                    733,
                    "",
                    "",
                    "",
                    0,
                    true);

                // An empty exchange code selects the global rows, which the save methods store
                // under "FFFFFFFFFF". That code already has ten characters, so PadRight(10) leaves
                // it unchanged.
                if (tcExchCode == "")
                    tcExchCode = "FFFFFFFFFF".PadRight(10);

                sqlCommand = string.Empty;
                sqlCommand = @"Select * from TblProContSpec";
                // Rows whose CFLAG is 'D' are left out. The stored exchange code is trimmed before
                // it is compared with the bound value, matching how the MERGE compares codes.
                sqlCommand += @" Where CFLAG<>'D'";
                sqlCommand = sqlCommand + " and firmno=:firmno";
                sqlCommand = sqlCommand + " and Trim(Cexchcode)=:cexchcode";
                sqlCommand = sqlCommand + " and branchCode=:branchcode";
                dbCommand = database.GetSqlStringCommand(sqlCommand);
                // Firm number and both codes are bound as fixed-length ANSI strings through the
                // Enterprise Library Database, not through objclass.gcConn.
                database.AddInParameter(dbCommand, "firmno", DbType.AnsiStringFixedLength, Convert.ToString(currentUser.FirmNumber));
                database.AddInParameter(dbCommand, "cexchcode", DbType.AnsiStringFixedLength, tcExchCode);
                database.AddInParameter(dbCommand, "branchcode", DbType.AnsiStringFixedLength, tcBranchCode);
                dataSet = database.ExecuteDataSet(dbCommand);

            }
            catch (Exception ex)
            {
                // Only errors that ErrorHelper recognises are rethrown from here.
                string strErrs = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out strErrs) == true)
                    throw new Exception(strErrs);
            }

            finally
            {
                // Disposes the command built by this call whether or not the query succeeded.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            // The caller receives the first table filled by ExecuteDataSet, holding the rows
            // selected above.
            return dataSet.Tables[0];


        }


    }
}
