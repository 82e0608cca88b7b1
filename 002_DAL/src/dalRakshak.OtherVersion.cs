/*
 * Fetches one client's snapshot DataSet from the external ClsClientSnapShot component and appends
 * a computed TransactionAlertTable summary to it. Both public snapshot methods pass the caller's
 * user name, password and data-source prefix joined to the RakshakDatabase field. They write a
 * comma-joined parameter record to ClientSnapShotLog.txt under the download path and accept the
 * result only when the component's status message starts with "1". A non-null result then goes
 * through FormatDataSet, which reads tables 0, 4 and 5, and finally through
 * DALHelper.RemoveSpaceFromColumnName. Any failure is rethrown as a new Exception with a fixed
 * prefix, while GetRakshakMethodDataTable separately invokes a named method on a class loaded by
 * reflection.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.Reflection;
using Microsoft.CSharp;
using Model;

#endregion

namespace DAL
{
    public class dalRakshak
    {
        #region DECLARATION
        /// <summary>
        /// User handed in by the constructor; in this class only GetClientSnapShotDetails reads it,
        /// to create the dalLDClassLibrary instances it calls.
        /// </summary>
        Model.modUser currUser = null;
        string vMessage = string.Empty;
        string vMessageType = string.Empty;
        private string RakshakUSER = @"RakNew";
        private string RAKSHAKUSER_PASSWORD = @"12345";
        /// <summary>
        /// RakshakServer and RakshakDatabase go into every ClientSnapShot call and every log
        /// record; the database name is appended straight onto the caller's vRakshakDatstring with
        /// no separator between them.
        /// </summary>
        private string RakshakServer = @"O1LDP";
        private string RakshakDatabase = @"sydeVex";
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Only stores the user; no connection or component is created until a snapshot method
        /// runs.
        /// </summary>
        public dalRakshak(Model.modUser currUser)
        {
            this.currUser = currUser;
        }
        #endregion


        #region ClientSnapShot

        #region ClientSnapShot
        /// <summary>
        /// Returns the snapshot for one client and date. On success the log file is left holding
        /// only the word Success and an XML copy of the formatted set is written; on failure the
        /// file keeps the parameter record ending in the component's status message.
        /// </summary>
        public DataSet GetClientSnapShot(DateTime vTransactionDate, string vClientCode, string vBranchCode, bool vIncludespan, bool vUseFoQuery, string vRakshakUserName, string vRakshakUserPassword, string vRakshakDatstring, out string vError)
        {
            vError = string.Empty;
            DataSet vDataSet = new DataSet();

            try
            {
                LDRakshakDll.Apex.LDRakshak.Dll.ClsClientSnapShot ClsClientSnapShot = new LDRakshakDll.Apex.LDRakshak.Dll.ClsClientSnapShot();
                // Arguments go by position: the joined data-source string, the date, the client
                // code, an empty string, the server field and the caller's branch, followed by the
                // literal ",", both flags, -1 and false, which are the same on every call.
                vDataSet = ClsClientSnapShot.ClientSnapShot(vRakshakUserName, vRakshakUserPassword, vRakshakDatstring + RakshakDatabase, vTransactionDate, vClientCode, "", RakshakServer, vBranchCode, ",", vIncludespan, vUseFoQuery, -1, false);
                
                // Log record of the inputs joined by commas, with the password slot written as
                // **** so the password value itself is not stored, then ';' and the component's
                // status message.
                string vErrorString = vRakshakUserName + "," + "****" + "," + vRakshakDatstring + "," + RakshakDatabase + "," + vTransactionDate.ToString("yyyy-MM-dd") + "," + vClientCode + "," + RakshakServer + "," + vBranchCode + "," + vIncludespan + "," + vUseFoQuery + ";" + ClsClientSnapShot.ClientSnapShotErrorMessage;
                // WriteAllText replaces the whole file, so it holds only this call's record; the
                // path is bllBase.getDownloadPath() followed by a backslash and the file name.
                System.IO.File.WriteAllText(bllBase.getDownloadPath() + @"\ClientSnapShotLog.txt", vErrorString + System.Environment.NewLine);

                // The call counts as successful only when ClientSnapShotErrorMessage begins with
                // "1"; any other text throws here, and a null message raises
                // NullReferenceException, both of which the catch below rewraps.
                if (!ClsClientSnapShot.ClientSnapShotErrorMessage.StartsWith("1"))
                {
                    throw new Exception("Error Occured when Rakshak Dll was called: "  + ClsClientSnapShot.ClientSnapShotErrorMessage);
                }
                // FormatDataSet needs tables 0, 4 and 5 in the set; a null result skips it and
                // goes straight to the column-name step.
                if (vDataSet != null)
                    FormatDataSet(vClientCode, ref vDataSet);

                // The XML copy is written after FormatDataSet, so it includes
                // TransactionAlertTable; an error while writing also ends in the catch.
                XmlFileWriter.DataSetToXml(vDataSet, @"ClientSnapShot");

                // Reached only after every earlier step succeeded, and it overwrites the parameter
                // record.
                System.IO.File.WriteAllText(bllBase.getDownloadPath() + @"\ClientSnapShotLog.txt", @"Success");
                
            }
            catch (Exception ex)
            {
                // Every exception, including the status-check one, becomes a plain Exception
                // carrying only message text. Any message containing "logon" is replaced by the
                // hint to check the login entry page.
                vError = @"Error Occured when Rakshak Dll was called:" + ex.Message;
                if (vError.Contains(@"logon"))
                {
                    vError = @"Error Occured when Rakshak Dll was called: Please check the Username or Password passed in Rakshak Login Entry Page";
                }
                throw new Exception(vError);
            }
            // The caller receives whatever DALHelper.RemoveSpaceFromColumnName returns for the
            // set, including a null set.
            return DALHelper.RemoveSpaceFromColumnName(vDataSet);
        }
        #endregion

        #region ClientSnapShotDetails
        /// <summary>
        /// Same flow as GetClientSnapShot, except it first calls OptionHistory and swaps the given
        /// code for the CLTCODE of the first matching client row. It writes no XML, and it leaves
        /// the parameter record, without a trailing newline, in the log file instead of replacing
        /// it with Success.
        /// </summary>
        public DataSet GetClientSnapShotDetails(DateTime vTransactionDate, string vClientCode, string vBranchCode, bool vIncludespan, bool vUseFoQuery, string vRakshakUserName, string vRakshakUserPassword, string vRakshakDatstring, out string vError)
        {
            vError = string.Empty;
            DataSet vDataSet = new DataSet();

            try
            {
                // The history parameter string is the client code, the date as yyyy-MM-dd and the
                // boolean true, which renders as True, joined by commas.
                string vParameters = vClientCode + "," + vTransactionDate.ToString("yyyy-MM-dd") + "," + true;

                // Runs before the client lookup and the component call, so it has already run when
                // a later step throws.
                new dalLDClassLibrary(currUser).OptionHistory(System.DateTime.Now, vParameters, 2586, "ClientSnapShot", "", "", 0, true);

                // Single quotes in the code are doubled before it is placed inside the
                // ClientCode='...' filter, so O'B becomes O''B; a null code becomes an empty
                // string.
                DataTable vDataTable = new dalLDClassLibrary(currUser).getClientlisttable(58, 0, "", "", "ClientCode='" + (vClientCode ?? string.Empty).Replace("'", "''") + "'", "", "", "");
                // The code is replaced only when a row exists and the table has a CLTCODE column;
                // the replaced value is the one sent to the component, logged and written into
                // TransactionAlertTable.
                if (vDataTable != null && vDataTable.Rows.Count > 0 && vDataTable.Columns.Contains("CLTCODE"))
                    vClientCode = Convert.ToString(vDataTable.Rows[0]["CLTCODE"]);

                LDRakshakDll.Apex.LDRakshak.Dll.ClsClientSnapShot ClsClientSnapShot = new LDRakshakDll.Apex.LDRakshak.Dll.ClsClientSnapShot();
                vDataSet = ClsClientSnapShot.ClientSnapShot(vRakshakUserName, vRakshakUserPassword, vRakshakDatstring + RakshakDatabase, vTransactionDate, vClientCode, "", RakshakServer, vBranchCode, ",", vIncludespan, vUseFoQuery, -1, false);

                string vErrorString = vRakshakUserName + "," + "****" + "," + vRakshakDatstring + "," + RakshakDatabase + "," + vTransactionDate.ToString("yyyy-MM-dd") + "," + vClientCode + "," + RakshakServer + "," + vBranchCode + "," + vIncludespan + "," + vUseFoQuery + ";" + ClsClientSnapShot.ClientSnapShotErrorMessage;
                System.IO.File.WriteAllText(bllBase.getDownloadPath() + @"\ClientSnapShotLog.txt",vErrorString);

                // Same success rule as the summary method: the status message must start with "1".
                if (!ClsClientSnapShot.ClientSnapShotErrorMessage.StartsWith("1"))
                {
                    throw new Exception("Error Occured when Rakshak Dll was called: " + ClsClientSnapShot.ClientSnapShotErrorMessage);
                }
                if (vDataSet != null)
                    FormatDataSet(vClientCode, ref vDataSet);
            }
            catch (Exception ex)
            {
                vError = @"Error Occured when Rakshak Dll was called:" + ex.Message;
                if (vError.Contains(@"logon"))
                    vError = @"Error Occured when Rakshak Dll was called: Please check the Username or Password passed in Rakshak Login Entry Page";

                throw new Exception(vError);
            }
            return DALHelper.RemoveSpaceFromColumnName(vDataSet);
        }
        #endregion



        #region FormatDataset
        /// <summary>
        /// Computes position totals and percentages from the component's tables and appends them as
        /// one row in a new TransactionAlertTable. Table 4 supplies NETQTY, table 5 supplies flags,
        /// per-row ESCROW, DELIVERINDEMAT and TRFINDEMAT and first-row alert columns, and table 0
        /// supplies balance sums. Fewer than six tables, a missing column or a DBNull value in a
        /// converted cell makes it throw. The ref set is never reassigned, only changed in place.
        /// </summary>
        private void FormatDataSet(string clientcode, ref DataSet vDataSet)
        {
            try
            {
                DataTable dtMainTable = null;

                #region Certified begin
                dtMainTable = vDataSet.Tables[5];
                double vAccuratePosition = 0;
                double vRoughPosition = 0;
                // With no rows in table 5 no flag can be read, so vAccuratePosition stays 0 even
                // when table 4 has rows.
                if (dtMainTable.Rows.Count > 0)
                {
                    // In every branch the result is the sum of NETQTY over all table 4 rows; the
                    // EQUALARCLPOS and ARCLEXCLALC flags only choose which loop runs. Example:
                    // NETQTY 100 and 50 give 150.
                    if (Convert.ToDouble(dtMainTable.Rows[0]["EQUALARCLPOS"]) == 1)
                    {
                        for (int i = 0; i <= vDataSet.Tables[4].Rows.Count - 1; i++)
                        {
                            if (Convert.ToDouble(dtMainTable.Rows[0]["ARCLEXCLALC"]) == 1)
                            {
                                vAccuratePosition = vAccuratePosition + Convert.ToDouble(vDataSet.Tables[4].Rows[i]["NETQTY"]);
                            }
                            else
                                vAccuratePosition = vAccuratePosition + Convert.ToDouble(vDataSet.Tables[4].Rows[i]["NETQTY"]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i <= vDataSet.Tables[4].Rows.Count - 1; i++)
                        {
                            vAccuratePosition = vAccuratePosition + Convert.ToDouble(vDataSet.Tables[4].Rows[i]["NETQTY"]);
                        }
                    }
                }
                #endregion

                double vEscrowTotal = 0;
                double vDeliverInDematTotal = 0;
                double vTrfInDematTotal = 0;

                #region REVISED CODE
                // Whatever the first-row EQUALARCLPOS flag holds, each table 5 row adds its
                // ESCROW, DELIVERINDEMAT and TRFINDEMAT to their own totals and all three to
                // vRoughPosition; one row of 10, 5, 5 gives totals 10, 5, 5 and a rough position
                // of 20.
                for (int i = 0; i <= dtMainTable.Rows.Count - 1; i++)
                {
                    if (Convert.ToDouble(dtMainTable.Rows[0]["EQUALARCLPOS"]) == 0)
                    {
                        vEscrowTotal = vEscrowTotal + Convert.ToDouble(dtMainTable.Rows[i]["ESCROW"]);
                        vRoughPosition = vRoughPosition + Convert.ToDouble(dtMainTable.Rows[i]["ESCROW"]);
                    }
                    else
                    {
                        vEscrowTotal = vEscrowTotal + Convert.ToDouble(dtMainTable.Rows[i]["ESCROW"]);
                        vRoughPosition = vRoughPosition + Convert.ToDouble(dtMainTable.Rows[i]["ESCROW"]);
                    }

                    if (Convert.ToDouble(dtMainTable.Rows[0]["EQUALARCLPOS"]) == 0)
                    {
                        vDeliverInDematTotal = vDeliverInDematTotal + Convert.ToDouble(dtMainTable.Rows[i]["DELIVERINDEMAT"]);
                        vRoughPosition = vRoughPosition + Convert.ToDouble(dtMainTable.Rows[i]["DELIVERINDEMAT"]);
                    }
                    else
                    {
                        vDeliverInDematTotal = vDeliverInDematTotal + Convert.ToDouble(dtMainTable.Rows[i]["DELIVERINDEMAT"]);
                        vRoughPosition = vRoughPosition + Convert.ToDouble(dtMainTable.Rows[i]["DELIVERINDEMAT"]);
                    }

                    if (Convert.ToDouble(dtMainTable.Rows[0]["EQUALARCLPOS"]) == 0)
                    {
                        vTrfInDematTotal = vTrfInDematTotal + Convert.ToDouble(dtMainTable.Rows[i]["TRFINDEMAT"]);
                        vRoughPosition = vRoughPosition + Convert.ToDouble(dtMainTable.Rows[i]["TRFINDEMAT"]);
                    }
                    else
                    {
                        vTrfInDematTotal = vTrfInDematTotal + Convert.ToDouble(dtMainTable.Rows[i]["TRFINDEMAT"]);
                        vRoughPosition = vRoughPosition + Convert.ToDouble(dtMainTable.Rows[i]["TRFINDEMAT"]);
                    }
                }
                #endregion

                double vFullPositionAvailable = 0;
                double vAvailableTransferPosition = 0;

                if (vDataSet.Tables[0].Rows.Count > 0)
                    vAvailableTransferPosition = Convert.ToDouble(vDataSet.Tables[0].Compute("SUM(CLTDPMLOKKCLBALPOS)", string.Empty));

                double vLockedEscrow = 0;
                if (vDataSet.Tables[0].Rows.Count > 0)
                {
                    // Adds the restricted-securities sum on top of the same balance sum used for
                    // the available transfer position, e.g. 26 + 14 = 40.
                    vLockedEscrow = Convert.ToDouble(vDataSet.Tables[0].Compute("SUM(CLTDPMLOKKCLBALPOS)", string.Empty)) + Convert.ToDouble(vDataSet.Tables[0].Compute("SUM(CLTDPMLOKKRESTRICSEC)", string.Empty));
                }

                // Continuing the example: 150 - (10 + 5 + 5) = 130.
                vFullPositionAvailable = vAccuratePosition - (vEscrowTotal + vTrfInDematTotal + vDeliverInDematTotal);
                // This rounded copy is used only for the zero test below, so an accurate position
                // such as 0.004, which rounds to 0, gives a T percentage of 0.
                double vTotalFullPO = Math.Round(vAccuratePosition, 2);
                double vApplicablePercentageA = 0;
                double vApplicablePercentageT = 0;
                // With an available transfer position of 26 and 130 left, 26 * 100 / 130 = 20; a
                // zero denominator gives 0 instead of dividing.
                if (vFullPositionAvailable != 0)
                {
                    vApplicablePercentageA = Math.Round((vAvailableTransferPosition * 100) / Math.Abs(vFullPositionAvailable), 2);
                }
                else
                {
                    vApplicablePercentageA = 0;
                }

                // The T percentage divides by the unrounded accurate position: 26 * 100 / 150 =
                // 17.33.
                if (vTotalFullPO != 0)
                {
                    vApplicablePercentageT = Math.Round((vAvailableTransferPosition * 100) / Math.Abs(vAccuratePosition), 2);
                }
                else
                {
                    vApplicablePercentageT = 0;
                }


                // TRFPOSITIONQTY from the first table 5 row is added only after both percentages
                // are computed, so it affects just the withholding figure.
                if (dtMainTable.Rows.Count > 0)
                {
                    if (dtMainTable.Rows[0]["TRFPOSITIONQTY"] != null)
                        vRoughPosition = vRoughPosition + Convert.ToDouble(dtMainTable.Rows[0]["TRFPOSITIONQTY"]);
                }

                double withholdingpercentage = 0;
                if (dtMainTable.Rows.Count > 0)
                {
                    // With table 5 rows, the numerator is WITHHOLDINGALERTLIMIT + vLockedEscrow -
                    // vAvailableTransferPosition - WITHHOLDINGALERTUNIT, divided by the absolute
                    // difference of the two positions and scaled to percent; e.g. (1000 + 40 - 26
                    // - 14) / |150 - 20| * 100 = 769.23 after rounding.
                    if ((vAccuratePosition + vRoughPosition) != 0)
                    {
                        withholdingpercentage = ((Convert.ToDouble(dtMainTable.Rows[0]["WITHHOLDINGALERTLIMIT"]) + vLockedEscrow - vAvailableTransferPosition - Convert.ToDouble(dtMainTable.Rows[0]["WITHHOLDINGALERTUNIT"]))) / Math.Abs(vAccuratePosition - vRoughPosition) * 100;
                    }
                    else
                    {
                        withholdingpercentage = 0;
                    }
                }
                else
                {
                    if ((vAccuratePosition + vRoughPosition) != 0)
                    {
                        withholdingpercentage = (vLockedEscrow - vAvailableTransferPosition) / Math.Abs(vAccuratePosition - vRoughPosition) * 100;
                    }
                    else
                    {
                        withholdingpercentage = 0;
                    }
                }

                if (withholdingpercentage != 0)
                {
                    withholdingpercentage = Math.Round(withholdingpercentage, 2);
                }

                // Tables.Add with a name throws if the set already holds TransactionAlertTable, so
                // this method can run only once per DataSet.
                DataTable dtTransactionAlert = vDataSet.Tables.Add(@"TransactionAlertTable");
                vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"Procedure");
                DataColumn dcAvailableTransferPosition = vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"AvailableTransferPosition", typeof(double));
                vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"AvailableTransferPositionPos", typeof(double));
                DataColumn dcResult = vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"Result", typeof(int));
                vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"ApplicablePercentageT", typeof(double));
                DataColumn dcVBivest = vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"ApplicablePercentageA", typeof(double));
                DataColumn dcVLockedEscrow = vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"ApplicablePercentage", typeof(double));
                DataColumn dcVSystemBalancePosition = vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"FullPositionAvailable", typeof(double));
                DataColumn dcVAccuratePosition = vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"VRepostitioned", typeof(double));
                DataColumn dcVRoughPosition = vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"VLockedEscrow", typeof(double));
                DataColumn dcVAvailAndCertifiedTotal = vDataSet.Tables[@"TransactionAlertTable"].Columns.Add(@"VAvailableTransferPosition", typeof(double));

                DataRowCollection vDataRowCollection = vDataSet.Tables[@"TransactionAlertTable"].Rows;
                // Values are matched to columns by position, not by name:
                // AvailableTransferPosition receives vAccuratePosition,
                // AvailableTransferPositionPos vRoughPosition, and Result is 1 when table 5 had
                // rows. The three percentages follow, then VRepostitioned the TRFINDEMAT total,
                // VLockedEscrow the locked escrow and VAvailableTransferPosition the available
                // transfer position. Columns and this array must be changed together.
                vDataRowCollection.Add(new object[] { clientcode, vAccuratePosition, vRoughPosition, dtMainTable.Rows.Count > 0 ? 1 : 0, vApplicablePercentageT, vApplicablePercentageA, withholdingpercentage, vFullPositionAvailable, vTrfInDematTotal, vLockedEscrow, vAvailableTransferPosition });
            }
            catch (Exception ex)
            {
                // Rethrows a new Exception with the message only, so the original type and stack
                // trace do not reach the caller, which then wraps it again.
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #endregion


        #region Miscellaneous Function
        #region Get Rakshak Method Datatable
        /// <summary>
        /// Creates vClassName through DALHelper.getAssemblyInstance from the assembly named in the
        /// call, invokes its public method vMethodName with vParameters, then asks
        /// DALHelper.GetRakshakErrorString for error text and throws whenever ErrorHelper.HasError
        /// reports one.
        /// </summary>
        public static DataTable GetRakshakMethodDataTable(string vClassName, string vMethodName, object[] vParameters, out string p_Error)
        {
            DataTable dt = new DataTable();
            var vObjRakshakBLL = DALHelper.getAssemblyInstance(@"TORMEREX.BLL.RakshakBLL", vClassName, out p_Error);
            if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

            Type objRType = vObjRakshakBLL.GetType();
            // GetMethod by name alone returns null for an unknown name, making the Invoke below
            // throw NullReferenceException, and it throws AmbiguousMatchException when the name is
            // overloaded.
            var get06sResults = objRType.GetMethod(vMethodName);
            var valData = get06sResults.Invoke(vObjRakshakBLL, vParameters);

            // The error-string check runs only after Invoke returns; an exception inside the
            // invoked method surfaces earlier, wrapped in TargetInvocationException.
            p_Error = DALHelper.GetRakshakErrorString(objRType, vObjRakshakBLL, get06sResults);

            if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

            // The direct cast throws InvalidCastException when the method returns anything other
            // than a DataTable; a null result passes through.
            dt = (System.Data.DataTable)valData;

            return DALHelper.RemoveSpaceFromColumnName(dt);
        }
        #endregion
        #endregion
    }
}
