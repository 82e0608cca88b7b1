/*
 * Fetches one client's snapshot DataSet from ClsClientSnapShot and appends a BSTOT summary table
 * computed from it. Both public snapshot methods pass the caller's credentials, the data-source
 * prefix joined to FMCode and the BranchCode field to the component. They write a '!'-joined
 * parameter record to Rakshak.txt under the download path and accept the result only when the
 * status message starts with "0". A non-null result goes through
 * Fn_Add_Section_VM_Columns_Rakshak, which reads tables 0, 4 and 5, and then through
 * DALHelper.RemoveSpaceFromColumnName. Failures are rethrown as a new Exception prefixed
 * GetClientSnapShot:, and GetRakshakMethodDataTable separately invokes a named method on a class
 * loaded by reflection.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using System.Net.Sockets;
using System.IO;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using LDRakshakDll.Apex.LDRakshak.Dll;

namespace DAL
{
    /// <summary>
    /// Rakshak Methods
    /// </summary>
    public class dalRakshak : DalDispose
    {
        /// <summary>
        /// User from the constructor, read only when GetClientSnapShotDetails creates
        /// dalLDClassLibrary instances.
        /// </summary>
        Model.modUser muser = null;
        string p_Error = string.Empty;
        string muserid = string.Empty;
        string ViewCode = "10559";
        /// <summary>
        /// FMCode is appended to the caller's vRakshakDatstring, and BranchCode is passed to the
        /// component just ahead of the caller's vBranchCode; both also appear in the log record.
        /// </summary>
        string FMCode = "NSECM";
        string BranchCode = "HO";
        string ExeBranchCode = "HO";
        /// <summary>
        /// Only stores the user; nothing is opened or fetched here.
        /// </summary>
        public dalRakshak(Model.modUser currUser)
        {
            muser = currUser;
        }
        /// <summary>
        /// Gets the client snap shot.
        /// </summary>
        /// <param name="vTransactionDate">The v transaction date.</param>
        /// <param name="vClientCode">The v client code.</param>
        /// <param name="vBranchCode">The v branch code.</param>
        /// <param name="vIncludespan">if set to <c>true</c> [v includespan].</param>
        /// <param name="vUseFoQuery">if set to <c>true</c> [v use fo query].</param>
        /// <param name="vRakshakUserName">Name of the v rakshak user.</param>
        /// <param name="vRakshakUserPassword">The v rakshak user password.</param>
        /// <param name="vRakshakDatstring">The v rakshak datstring.</param>
        /// <param name="vError">The v error.</param>
        /// <returns>Get Client Snapshot</returns>
        /// <exception cref="System.Exception">RakShak Error:  + ClientSnapShotErrorMessage</exception>
        public DataSet GetClientSnapShot(DateTime vTransactionDate, string vClientCode, string vBranchCode, bool vIncludespan, bool vUseFoQuery, string vRakshakUserName, string vRakshakUserPassword, string vRakshakDatstring, out string vError)
        {
            vError = string.Empty;
            DataSet ds = new DataSet();
            try
            {
                ClsClientSnapShot vSnapshot = new ClsClientSnapShot();
                // FMCode is joined to the data-source prefix with no separator, BranchCode and
                // vBranchCode fill consecutive slots, and the literal "!", -1 and false are the
                // same on every call.
                ds = vSnapshot.ClientSnapShot(vRakshakUserName, vRakshakUserPassword, vRakshakDatstring + FMCode, vTransactionDate, vClientCode, "",
                    BranchCode, vBranchCode, "!", vIncludespan, vUseFoQuery, -1, false);
                // Inputs are joined with '!', the date is formatted as dd-MMM-yyyy, the password
                // slot is written as ****, and the status message follows "Error:" at the end.
                string vsusername = vRakshakUserName + "!" + "****" + "!" + vRakshakDatstring + "!" + FMCode + "!" + vTransactionDate.ToString("dd-MMM-yyyy") + "!" + vClientCode + "!" +
                    BranchCode + "!" + vBranchCode + "!" + vIncludespan.ToString() + "!" + vUseFoQuery.ToString() + "!-1!Error:" + vSnapshot.ClientSnapShotErrorMessage;
                // WriteAllText overwrites the file, so it holds only this call's record until the
                // success line below replaces it.
                System.IO.File.WriteAllText(bllBase.getDownloadPath() + @"\Rakshak.txt", vsusername + Environment.NewLine);

                // Success requires the status message to start with "0"; any other text throws,
                // and a null message raises NullReferenceException, both handled by the catch.
                if (!vSnapshot.ClientSnapShotErrorMessage.StartsWith("0"))
                {
                    throw new Exception("RakShak Error: " + vSnapshot.ClientSnapShotErrorMessage);
                }

                // The summary step needs tables 0, 4 and 5; a null set skips it and goes straight
                // to the column-name step.
                if (ds != null)
                    Fn_Add_Section_VM_Columns_Rakshak(vClientCode, ref ds);

                // The XML copy named RakshakAPI is written after the summary, so it includes
                // BSTOT.
                XmlFileWriter.DataSetToXml(ds, "RakshakAPI");

                System.IO.File.WriteAllText(bllBase.getDownloadPath() + @"\Rakshak.txt", "Success");
            }
            catch (Exception ex)
            {
                // The status-check exception is caught here too, so its text reads
                // "GetClientSnapShot: RakShak Error: ..."; only a message containing the
                // exchange-settings text is swapped for the collateral-limit explanation.
                vError = "GetClientSnapShot: " + ex.Message;
                if (vError.Contains("Unable to get Exchange settings."))
                    vError = "Unable to fetch collateral limit.  Collateral limit is set to zero in Common Exposure Summary";
                throw new Exception(vError);
            }
            return DALHelper.RemoveSpaceFromColumnName(ds);
        }

        /// <summary>
        /// Gets the client snap shot details after resolving the party code of the client.
        /// </summary>
        /// <param name="vTransactionDate"></param>
        /// <param name="vClientCode"></param>
        /// <param name="vBranchCode"></param>
        /// <param name="vIncludespan"></param>
        /// <param name="vUseFoQuery"></param>
        /// <param name="vRakshakUserName"></param>
        /// <param name="vRakshakUserPassword"></param>
        /// <param name="vRakshakDatstring"></param>
        /// <param name="vError"></param>
        /// <returns></returns>
        public DataSet GetClientSnapShotDetails(DateTime vTransactionDate, string vClientCode, string vBranchCode, bool vIncludespan, bool vUseFoQuery, string vRakshakUserName, string vRakshakUserPassword, string vRakshakDatstring, out string vError)
        {
            vError = string.Empty;
            DataSet ds = new DataSet();
            try
            {
                // The history parameter string labels the client code, the date as dd-MMM-yyyy and
                // the source, each after a '#' marker.
                string param = " #Client_Code: " + vClientCode + " #Date: " + vTransactionDate.ToString("dd-MMM-yyyy") + " #Source: Rakshak";

                // Called before the client lookup and the component call, so it has already run
                // when either of them fails.
                new dalLDClassLibrary(muser).OptionHistory("Delete from optionhistory ", param, 2586, "Delete from optionhistory", "", "", 0, true, 1);

                // When the first row of the '#PartyHead:' lookup has a PRTY_CD column, that value
                // replaces vClientCode for the component call, the log record and the BSTOT Ucc
                // column; otherwise the caller's code is used.
                DataTable dt = new dalLDClassLibrary(muser).getClientlisttable(58, 0, "", "", " #PartyHead: " + vClientCode + "", "", "", "");
                if (dt != null && (dt.Rows.Count > 0 && dt.Columns.Contains("PRTY_CD")))
                {
                    vClientCode = Convert.ToString(dt.Rows[0]["PRTY_CD"]);
                }

                ClsClientSnapShot vSnapshot = new ClsClientSnapShot();
                ds = vSnapshot.ClientSnapShot(vRakshakUserName, vRakshakUserPassword, vRakshakDatstring + FMCode, vTransactionDate, vClientCode, "",
                    BranchCode, vBranchCode, "!", vIncludespan, vUseFoQuery, -1, false);
                string vsusername = vRakshakUserName + "!" + "****" + "!" + vRakshakDatstring + "!" + FMCode + "!" + vTransactionDate.ToString("dd-MMM-yyyy") + "!" + vClientCode + "!" +
BranchCode + "!" + vBranchCode + "!" + vIncludespan.ToString() + "!" + vUseFoQuery.ToString() + "!-1!Error:" + vSnapshot.ClientSnapShotErrorMessage;
                // Written without a newline and, unlike GetClientSnapShot, never replaced by
                // Success or followed by an XML copy.
                System.IO.File.WriteAllText(bllBase.getDownloadPath() + @"\Rakshak.txt", vsusername);

                if (!vSnapshot.ClientSnapShotErrorMessage.StartsWith("0"))
                {
                    throw new Exception("RakShak Error: " + vSnapshot.ClientSnapShotErrorMessage);
                }

                if (ds != null)
                    Fn_Add_Section_VM_Columns_Rakshak(vClientCode, ref ds);
            }
            catch (Exception ex)
            {
                // The prefix reads GetClientSnapShot here as well, so both methods report errors
                // with the same text.
                vError = "GetClientSnapShot: " + ex.Message;

                if (vError.Contains("Unable to get Exchange settings."))
                    vError = "Unable to fetch collateral limit.  Collateral limit is set to zero in Common Exposure Summary";
                throw new Exception(vError);
            }
            return DALHelper.RemoveSpaceFromColumnName(ds);
        }

        #region "Utility Methods"
        /// <summary>
        /// Fns the add section vm columns rakshak.
        /// </summary>
        /// <param name="vUCC">The v UCC.</param>
        /// <param name="dsresult">The dsresult.</param>
        private void Fn_Add_Section_VM_Columns_Rakshak(string vUCC, ref DataSet dsresult)
        {
            // Builds one BSTOT row from table 4 NETAMT figures, table 5 amounts and flags, and
            // table 0 margin sums. Fewer than six tables, a missing column or a DBNull value in a
            // converted cell makes it throw, and the catch passes on only the message.
            try
            {
                #region Add Section VM Columns in DataSet

                DataTable dtVmSection = null;
                dtVmSection = dsresult.Tables[5];

                double vNetValue = 0.00;
                double vActNetValue = 0.00;

                // With no table 5 rows the flags cannot be read, so vNetValue stays 0 even when
                // table 4 has rows.
                if (dtVmSection.Rows.Count > 0)
                {

                    // When CHG_SIGN_BY_BS and IS_EX_MGN_APPLICABLE are both 1, each table 4 row
                    // contributes NETAMT_NET_VARMRGN; in every other case it contributes NETAMT.
                    // Example: NETAMT 500 and 300 give 800.
                    if (Convert.ToDouble(dtVmSection.Rows[0]["CHG_SIGN_BY_BS"]) == 1)
                    {
                        for (int i = 0; i <= dsresult.Tables[4].Rows.Count - 1; i++)
                        {
                            if (Convert.ToDouble(dtVmSection.Rows[0]["IS_EX_MGN_APPLICABLE"]) == 1)
                                vNetValue = vNetValue + Convert.ToDouble(dsresult.Tables[4].Rows[i]["NETAMT_NET_VARMRGN"]);
                            else
                                vNetValue = vNetValue + Convert.ToDouble(dsresult.Tables[4].Rows[i]["NETAMT"]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i <= dsresult.Tables[4].Rows.Count - 1; i++)
                        {
                            vNetValue = vNetValue + Convert.ToDouble(dsresult.Tables[4].Rows[i]["NETAMT"]);
                        }
                    }

                }

                double vCashLien = 0;
                double vCashFID = 0;
                double vCashAdj = 0;

                // For each table 5 row one amount is chosen by the first row's CHG_SIGN_BY_BS:
                // Act_Amt when it is 0, Net_Amt otherwise. That amount adds to vCashLien, vCashFID
                // and vCashAdj and three times to vActNetValue, so one row of 10 gives each cash
                // total 10 and vActNetValue 30.
                for (int i = 0; i <= dtVmSection.Rows.Count - 1; i++)
                {
                    if (Convert.ToDouble(dtVmSection.Rows[0]["CHG_SIGN_BY_BS"]) == 0)
                    {
                        vCashLien = vCashLien + Convert.ToDouble(dtVmSection.Rows[i]["Act_Amt"]);
                        vActNetValue = vActNetValue + Convert.ToDouble(dtVmSection.Rows[i]["Act_Amt"]);
                    }
                    else
                    {
                        vCashLien = vCashLien + Convert.ToDouble(dtVmSection.Rows[i]["Net_Amt"]);
                        vActNetValue = vActNetValue + Convert.ToDouble(dtVmSection.Rows[i]["Net_Amt"]);
                    }

                    if (Convert.ToDouble(dtVmSection.Rows[0]["CHG_SIGN_BY_BS"]) == 0)
                    {
                        vCashFID = vCashFID + Convert.ToDouble(dtVmSection.Rows[i]["Act_Amt"]);
                        vActNetValue = vActNetValue + Convert.ToDouble(dtVmSection.Rows[i]["Act_Amt"]);
                    }
                    else
                    {
                        vCashFID = vCashFID + Convert.ToDouble(dtVmSection.Rows[i]["Net_Amt"]);
                        vActNetValue = vActNetValue + Convert.ToDouble(dtVmSection.Rows[i]["Net_Amt"]);
                    }

                    if (Convert.ToDouble(dtVmSection.Rows[0]["CHG_SIGN_BY_BS"]) == 0)
                    {
                        vCashAdj = vCashAdj + Convert.ToDouble(dtVmSection.Rows[i]["Act_Amt"]);
                        vActNetValue = vActNetValue + Convert.ToDouble(dtVmSection.Rows[i]["Act_Amt"]);
                    }
                    else
                    {
                        vCashAdj = vCashAdj + Convert.ToDouble(dtVmSection.Rows[i]["Net_Amt"]);
                        vActNetValue = vActNetValue + Convert.ToDouble(dtVmSection.Rows[i]["Net_Amt"]);
                    }
                }

                double vLedgerBal = 0;
                double vVaRBlock = 0;

                if (dsresult.Tables[0].Rows.Count > 0)
                    vVaRBlock = Convert.ToDouble(dsresult.Tables[0].Compute("Sum(COLLATERAL_MARGIN)", string.Empty));

                #endregion

                #region Campare Rakshak VaR and VaR Limit

                double vVaRCap = 0;

                if (dsresult.Tables[0].Rows.Count > 0)
                {
                    // The VaR cap adds the VARMARGIN_MARGIN and ELMMARGIN_MARGIN sums, e.g. 60 +
                    // 40 = 100, and stays 0 for an empty table.
                    vVaRCap = Convert.ToDouble(dsresult.Tables[0].Compute("Sum(VARMARGIN_MARGIN)", string.Empty)) + Convert.ToDouble(dsresult.Tables[0].Compute("Sum(ELMMARGIN_MARGIN)", string.Empty));
                }

                #endregion

                // Continuing the example: 800 - (10 + 10 + 10) = 770.
                vLedgerBal = vNetValue - (vCashLien + vCashAdj + vCashFID);
                // This rounded copy serves only as the zero test for the debit percentage.
                double vRoundNetValue = Math.Round(vNetValue, 2);
                double vEqtMgnPer = 0;
                double vDebtMgnPer = 0;

                // 80 * 100 / 770 = 10.39; a zero ledger balance gives 0 instead of dividing.
                if (vLedgerBal != 0)
                {
                    vEqtMgnPer = Math.Round((vVaRBlock * 100) / Math.Abs(vLedgerBal), 2);
                }
                else
                {
                    vEqtMgnPer = 0;
                }

                // 80 * 100 / 800 = 10; the divisor is the unrounded absolute net value.
                if (vRoundNetValue != 0)
                {
                    vDebtMgnPer = Math.Round((vVaRBlock * 100) / Math.Abs(vNetValue), 2);
                }
                else
                {
                    vDebtMgnPer = 0;
                }

                // EQT_VAR_MRG_INCLD_COL is added when it is neither null nor DBNull, after both
                // percentages are computed, so it affects only the total limit.
                if (dtVmSection.Rows.Count > 0)
                {
                    if (dtVmSection.Rows[0]["EQT_VAR_MRG_INCLD_COL"] != null && dtVmSection.Rows[0]["EQT_VAR_MRG_INCLD_COL"] != DBNull.Value)
                        vActNetValue = vActNetValue + Convert.ToDouble(dtVmSection.Rows[0]["EQT_VAR_MRG_INCLD_COL"]);
                }

                double vTotalLimit = 0;

                if (dtVmSection.Rows.Count > 0)
                {
                    // With table 5 rows, the total limit is (CSH_INC_COL_POS + VaR cap - VaR block
                    // - TOT_VAR_MGN_BLK) divided by |vNetValue - vActNetValue| and scaled to
                    // percent; e.g. (200 + 100 - 80 - 20) / |800 - 30| * 100 = 25.97 after
                    // rounding.
                    if (vNetValue + vActNetValue != 0)
                    {
                        vTotalLimit = (Convert.ToDouble(dtVmSection.Rows[0]["CSH_INC_COL_POS"]) + vVaRCap - vVaRBlock
                            - Convert.ToDouble(dtVmSection.Rows[0]["TOT_VAR_MGN_BLK"])) / (Math.Abs(vNetValue - vActNetValue)) * 100;
                    }
                    else
                    {
                        vTotalLimit = 0;
                    }
                }
                else
                {
                    if (vNetValue + vActNetValue != 0)
                    {
                        vTotalLimit = (vVaRCap - vVaRBlock) / (Math.Abs(vNetValue - vActNetValue)) * 100;
                    }
                    else
                    {
                        vTotalLimit = 0;
                    }

                }

                if (vTotalLimit != 0)
                {
                    vTotalLimit = Math.Round(vTotalLimit, 2);
                }

                // Adding BSTOT a second time to the same set throws, so this step runs once per
                // DataSet; its column names contain spaces and symbols, and the callers pass the
                // set through RemoveSpaceFromColumnName afterwards.
                DataTable dtNew = dsresult.Tables.Add("BSTOT");
                DataColumn Ucc_New = dsresult.Tables["BSTOT"].Columns.Add("Ucc");
                DataColumn Debit_Bal_New = dsresult.Tables["BSTOT"].Columns.Add("Debit Bal", typeof(double));
                DataColumn UBLimit_New = dsresult.Tables["BSTOT"].Columns.Add("UB Limit", typeof(double));
                DataColumn WithSectionVAR = dsresult.Tables["BSTOT"].Columns.Add("Section VAR", typeof(int));
                DataColumn EquityMarginPer = dsresult.Tables["BSTOT"].Columns.Add("Equity Margin (%)", typeof(double));
                DataColumn DebitMarginPer = dsresult.Tables["BSTOT"].Columns.Add("Debit Margin (%)", typeof(double));
                DataColumn TotalLimitPer = dsresult.Tables["BSTOT"].Columns.Add("Total Limit (%)", typeof(double));

                DataColumn NetValue = dsresult.Tables["BSTOT"].Columns.Add("Net Value", typeof(double));
                DataColumn VaRCap = dsresult.Tables["BSTOT"].Columns.Add("VaR Cap", typeof(double));
                DataColumn VaRBlock = dsresult.Tables["BSTOT"].Columns.Add("VaR Block", typeof(double));
                DataColumn CashLien = dsresult.Tables["BSTOT"].Columns.Add("Cash&Sec.Lein", typeof(double));

                // Rows.Add fills columns by position: Ucc gets vUCC, Debit Bal vNetValue, UB Limit
                // vActNetValue and Section VAR 1 when table 5 had rows. The three percentages
                // follow, then Net Value gets vNetValue again, then VaR Cap, VaR Block and
                // Cash&Sec.Lein vCashLien. Columns and values must be changed together.
                dsresult.Tables["BSTOT"].Rows.Add(vUCC, vNetValue, vActNetValue, dtVmSection.Rows.Count > 0 ? 1 : 0, vEqtMgnPer, vDebtMgnPer,
                    vTotalLimit, vNetValue, vVaRCap, vVaRBlock, vCashLien);
            }
            catch (Exception ex)
            {
                // Rethrown with the message only, so the original exception type and stack trace
                // are dropped before the caller wraps it again.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Loads vClassName from LDRakshakDll.dll through DALHelper.getAssemblyInstance, invokes
        /// its public method vMethodName with vParameters, then checks
        /// DALHelper.GetRakshakErrorString and throws whenever ErrorHelper.HasError reports an
        /// error.
        /// </summary>
        public static DataTable GetRakshakMethodDataTable(string vClassName, string vMethodName, object[] vParameters, out string p_Error)
        {
            DataTable dt = new DataTable();

            object oIns = DALHelper.getAssemblyInstance(@"LDRakshakDll.dll", vClassName, out p_Error);
            if (ErrorHelper.HasError(p_Error))
            { throw new Exception(p_Error); }

            Type type = oIns.GetType();
            // GetMethod by name returns null for an unknown name, so Invoke then throws
            // NullReferenceException; an overloaded name raises AmbiguousMatchException instead.
            MethodInfo method = type.GetMethod(vMethodName);
            // An exception thrown inside the invoked method arrives wrapped in
            // TargetInvocationException, before the error-string check runs.
            object ret = method.Invoke(oIns, vParameters);
            p_Error = DALHelper.GetRakshakErrorString(type, oIns, method);
            if (ErrorHelper.HasError(p_Error))
            {
                throw new Exception(p_Error);
            }

            // The cast throws for a non-DataTable return value; a null result passes through to
            // RemoveSpaceFromColumnName.
            dt = ((DataTable)(ret));

            return DALHelper.RemoveSpaceFromColumnName(dt);
        }

        #endregion
    }
}
