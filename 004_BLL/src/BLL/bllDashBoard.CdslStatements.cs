/*
 * Loads CDSL depository data through dalDashBoard and maps the returned DataTables into lists of
 * modGridDataSource rows. Two of the methods then pack those rows with Compressor into a
 * clsZipFile. GetCDSLFinancialStatement calls GetCDSLFinancialStatementList with the raise flag
 * off, so it always produces a zip, even an empty one. CDSLClientInformation builds three lists: a
 * main record, a second record assembled column by column from the first "BO" row, and a fee list.
 * It also hands back a signature image through an out parameter. In each method,
 * RaiseMessageForkNullData decides whether missing or empty data throws SelectDataMsgStr or yields
 * an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Model;
using System.Data;

namespace BLL
{
    /// <summary>
    /// Purpose   : Reporting Business Methodes Collection
    /// </summary>
    public partial class bllDashBoard : BllDisposable
    {
        #region "EnumVars"

        /// <summary>
        /// Values cast to int and passed as the identifier when CDSLClientInformation writes its
        /// option history entry.
        /// </summary>
        private enum EnumOptionHistoryIdentifier
        {
            CDSLClientInformation = 2775
        }

        #endregion END OF ENUM

        /// <summary>
        /// Returns the slip book rows for one client, or an empty list when the flag is off and
        /// nothing came back.
        /// </summary>
        public List<modGridDataSource> GetCDSLSlipBookDetailsList(int vFirmNumber, string vClientCode, bool RaiseMessageForkNullData)
        {
            try
            {
                List<modGridDataSource> LstModGrid = new List<modGridDataSource>();
                DataTable _dt = new dalDashBoard(CurrUserObj).GetCDSLSlipBookDetails(vFirmNumber, vClientCode);

                // A null table throws at once when the flag is on; a table with zero rows falls
                // through to the else-if branch below.
                if (RaiseMessageForkNullData && _dt == null) throw new Exception(SelectDataMsgStr);
                if (_dt != null && _dt.Rows.Count > 0)
                    LstModGrid = BuildGridData(_dt);
                else if (RaiseMessageForkNullData)
                {
                    // At this point the list is still the empty list created above, so with the
                    // flag on the Count check throws.
                    if (LstModGrid == null) throw new Exception(SelectDataMsgStr);
                    if (LstModGrid.Count == 0) throw new Exception(SelectDataMsgStr);
                }

                return LstModGrid;
            }
            catch (Exception ex)
            {
                // Every exception, including the ones thrown above, is logged and then rethrown as
                // a plain Exception carrying only the message, so callers lose the original type
                // and stack trace.
                bllBase.WriteLog("ClientFillingBLL", ">>GetCDSLSlipBookDetailsList<<" + ex.Message + ex.StackTrace, "AldeRia", true, true);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Financial Details written to a zip file
        /// </summary>
        /// <param name="vFirmNumber"></param>
        /// <param name="vClientCode"></param>
        /// <param name="vFromDate"></param>
        /// <param name="vToDate"></param>
        /// <param name="vFinancialYear"></param>
        /// <returns></returns>
        public clsZipFile GetCDSLFinancialStatement(int vFirmNumber, string vClientCode, DateTime vFromDate, DateTime vToDate, string vFinancialYear)
        {
            // The initial empty list is replaced by the result of the call below.
            List<modGridDataSource> LstModGrid = new List<modGridDataSource>();

            // Get Valid Data
            LstModGrid = GetCDSLFinancialStatementList(vFirmNumber, vClientCode, vFromDate, vToDate, vFinancialYear, false);

            // The flag is passed as false, so no data gives an empty list to pack rather than an
            // exception.
            return Compressor.Execute(LstModGrid, true);
        }

        /// <summary>
        /// Only the table named "AO" is mapped; any other tables in the set are ignored.
        /// </summary>
        public List<modGridDataSource> GetCDSLFinancialStatementList(int vFirmNumber, string vClientCode, DateTime vFromDate, DateTime vToDate, string vFinancialYear, bool RaiseMessageForkNullData)
        {
            List<modGridDataSource> LstModGrid = new List<modGridDataSource>();
            DataSet dsGrid = new dalDashBoard(CurrUserObj).GetCDSLFinancialStatement(vFirmNumber, vClientCode, vFromDate, vToDate, vFinancialYear);

            // When the flag is off and the data layer returns null, an empty list is returned.
            if (RaiseMessageForkNullData && dsGrid == null) throw new Exception(SelectDataMsgStr);
            if (dsGrid != null && dsGrid.Tables.Count > 0)
            {
                // If the set has tables but none named "AO", the empty list is returned even with
                // the flag on.
                if (dsGrid.Tables.Contains("AO"))
                {
                    // With the flag off, an "AO" table with zero rows is still mapped and gives
                    // whatever ToGridDataSource returns for no rows.
                    if (RaiseMessageForkNullData && dsGrid.Tables["AO"].Rows.Count == 0) throw new Exception(SelectDataMsgStr);
                    LstModGrid = ToGridDataSource(dsGrid.Tables["AO"]);
                }
            }
            else
            {
                // Reached when the set is null or has no tables; with the flag on and zero tables,
                // the Count check throws because the list is still empty.
                if (RaiseMessageForkNullData)
                {
                    if (LstModGrid == null) throw new Exception(SelectDataMsgStr);
                    if (LstModGrid.Count == 0) throw new Exception(SelectDataMsgStr);
                }
            }
            return LstModGrid;
        }
        /// <summary>
        /// Returns a zip of three serialised lists (main, sub, fees) and sets vSignature from the
        /// "Signature" table when one is present.
        /// </summary>
        public clsZipFile CDSLClientInformation(int vFirmNumber, string vClientCode, DateTime vFromDate, DateTime vToDate, string vFinancialYear, bool RaiseMessageForkNullData, out byte[] vSignature)
        {
            // The out parameter is set first so every return path has a value; it stays null
            // unless a non-null signature is found below.
            vSignature = null;
            List<ListContainer> LstRecords = new List<ListContainer>();
            List<modGridDataSource> LstMainCDSLList = new List<modGridDataSource>();
            List<modGridDataSource> LstSubCDSLList = new List<modGridDataSource>();
            List<modGridDataSource> LstFinalCDSLList = new List<modGridDataSource>();

            #region "DAL"

            /*Write Option History*/
            new dalLDClassLibrary(CurrUserObj).OptionHistory("ClientBackupBLL", (int)EnumOptionHistoryIdentifier.CDSLClientInformation, string.Empty);

            /*Execute DAL*/
            DataSet dsGrid = new dalDashBoard(CurrUserObj).GetCDSLClientInformation(vFirmNumber, vClientCode, vFromDate, vToDate, vFinancialYear);

            // With the flag off a null set is not caught here, and three empty lists are packed
            // below.
            if (RaiseMessageForkNullData && dsGrid == null) throw new Exception("Invalid Client");
            // The preceding line has already thrown for a null set when the flag is on; with the
            // flag off, the && short-circuits before Tables is touched.
            if (RaiseMessageForkNullData && dsGrid.Tables.Count == 0) throw new Exception("Invalid Client");

            // Without a "BO" table all three lists stay empty and three empty lists are packed.
            if (dsGrid != null && dsGrid.Tables.Contains("BO"))
            {
                LstMainCDSLList = GetGridDataByCode(dsGrid.Tables["BO"], vClientCode);

                // The extra tables are read only when the main list has a row and the set holds
                // more than one table. Each one present must have at least one row, since Rows[0]
                // is read directly.
                if (LstMainCDSLList != null && LstMainCDSLList.Count > 0 && dsGrid.Tables.Count > 1)
                {
                    // Dates are written as dd-MM-yyyy, e.g. 5 March 2020 becomes "05-03-2020"; a
                    // DBNull value formats to an empty string.
                    if (dsGrid.Tables.Contains("BO1")) LstMainCDSLList[0].CSTRING_27 = Convert.ToString(string.Format("{0:dd-MM-yyyy}", dsGrid.Tables["BO1"].Rows[0]["HolderSince"]));
                    if (dsGrid.Tables.Contains("BO2")) LstMainCDSLList[0].CSTRING_28 = Convert.ToString(string.Format("{0:dd-MM-yyyy}", dsGrid.Tables["BO2"].Rows[0]["PossessionOfbooks"]));
                    if (dsGrid.Tables.Contains("Signature")) LstMainCDSLList[0].CSTRING_29 = Convert.ToString(dsGrid.Tables["Signature"].Rows[0]["Instruction_By_AD"]);

                    if (dsGrid.Tables.Contains("AO1"))
                    {
                        // The end date is one day before the start date, e.g. a start of
                        // 01-04-2021 gives an end of 31-03-2021.
                        DateTime dtStartDt = Convert.ToDateTime(dsGrid.Tables["AO1"].Rows[0]["StartDate"]);
                        DateTime dtEndDt = dtStartDt.AddDays(-1);

                        LstMainCDSLList[0].CSTRING_30 = string.Format("{0:dd-MM-yyyy}", dtStartDt);
                        LstMainCDSLList[0].CSTRING_31 = string.Format("{0:dd-MM-yyyy}", dtEndDt);

                        // Built from the first "BO" row, whatever row GetGridDataByCode matched.
                        // Multi-part values are joined with single spaces, so empty parts leave
                        // runs of spaces, e.g. "A", "", "B" gives "A  B". CSTRING_14, 23 and 32
                        // are left for the block below.
                        LstSubCDSLList.Add(new modGridDataSource()
                        {
                            CSTRING_1 = string.Join(" ", new string[] { Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_Name1"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_Name2"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_Name3"]).Trim() }),
                            CSTRING_2 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_PAN"]),
                            CSTRING_3 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_Status"]),
                            CSTRING_4 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_Country"]),
                            CSTRING_5 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_Occupation"]),
                            CSTRING_6 = string.Format("{0:dd-MM-yyyy}", dsGrid.Tables["BO"].Rows[0]["Franct_DOB"]),

                            CSTRING_7 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_Line1"]).Trim(),
                            CSTRING_8 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_Line2"]).Trim(),
                            CSTRING_9 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_Line3"]).Trim(),
                            CSTRING_10 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_Pin"]).Trim() + " " + Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_City"]).Trim() + " " + Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_Country"]).Trim(),
                            CSTRING_11 = string.Join(" ", new string[] { Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_PhoneOffice"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_PhoneRes"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_PhoneMobile"]).Trim() }),
                            CSTRING_12 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_C_FAX"]),
                            CSTRING_13 = Convert.ToString(string.Format("{0:dd-MM-yyyy}", dsGrid.Tables["BO"].Rows[0]["Franct_C_DateOfChange"])),

                            CSTRING_15 = string.Join(" ", new string[] { Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_P_Line1"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_P_Line2"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Franct_P_Line3"]).Trim() }),
                            CSTRING_16 = string.Format("{0:dd-MM-yyyy}", dsGrid.Tables["BO"].Rows[0]["Franct_P_DateOfChange"]),

                            CSTRING_17 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Holder_PAN"]).Trim(),
                            CSTRING_18 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Holder_Status"]).Trim(),
                            CSTRING_19 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Holder_Country"]).Trim(),
                            CSTRING_20 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Holder_Occupation"]).Trim() + " " + Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Holder_HoldingNature"]).Trim() + " " + Convert.ToString(dsGrid.Tables["BO"].Rows[0]["HolderGroup"]).Trim(),
                            
                            CSTRING_21 = string.Join(" ", new string[] { Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Guardian_Name1"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Guardian_Name2"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Guardian_Name3"]).Trim() }),
                            
                            CSTRING_22 = Convert.ToString(string.Format("{0:dd-MM-yyyy}", dsGrid.Tables["BO"].Rows[0]["Guardian_DOB"])), 

                            CSTRING_24 = string.Join(" ", new string[] { Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Guardian_Line1"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Guardian_Line2"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["Guardian_Line3"]).Trim() }),
                            
                            CSTRING_25 = string.Format("{0:dd-MM-yyyy}", dsGrid.Tables["BO"].Rows[0]["Guardian_C_DateOfChange"]),
                            CSTRING_26 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["COMMODITY_INCOME"]).Trim(),
                            
                            CSTRING_27 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["SLIP_BOOK_HELD_PLACE"]).Trim(),
                            CSTRING_28 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["SLIP_BOOK_ISSUE_PLACE"]).Trim(),

                            CSTRING_29 = Convert.ToString(dsGrid.Tables["BO"].Rows[0]["JOB_PLACE"]).Trim() + " " + Convert.ToString(dsGrid.Tables["BO"].Rows[0]["BUSI_PLACE"]).Trim() + " " + Convert.ToString(dsGrid.Tables["BO"].Rows[0]["IS_CITIZEN"]).Trim(),

                            CSTRING_30 = string.Join(" ", new string[] { Convert.ToString(dsGrid.Tables["BO"].Rows[0]["NPI_STATE"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["NPI_COUNTRY"]).Trim(),
                                                                         Convert.ToString(dsGrid.Tables["BO"].Rows[0]["INCOME_NET_WORTH"]).Trim() }),

                            CSTRING_31 = Convert.ToString(string.Format("{0:dd-MM-yyyy}", dsGrid.Tables["BO"].Rows[0]["INCOME_NET_WORTH_DATE"])),
                        });
                        // The list has just had one record added, so this condition holds whenever
                        // it is reached.
                        if (LstSubCDSLList != null && LstSubCDSLList.Count > 0)
                        {
                            // Combined fields: 14 joins the correspondence lines with pin, city
                            // and country; 23 joins the holder fields; 32 joins the commodity
                            // income, slip book places and the job/business/citizen field. The
                            // first part of each is not re-trimmed here but was already trimmed
                            // when it was set.
                            LstSubCDSLList[0].CSTRING_14 = string.Join(" ", new string[] { LstSubCDSLList[0].CSTRING_7, LstSubCDSLList[0].CSTRING_8.Trim(), LstSubCDSLList[0].CSTRING_9.Trim(), LstSubCDSLList[0].CSTRING_10.Trim() });
                            LstSubCDSLList[0].CSTRING_23 = string.Join(" ", new string[] { LstSubCDSLList[0].CSTRING_17, LstSubCDSLList[0].CSTRING_18.Trim(), LstSubCDSLList[0].CSTRING_19.Trim(), LstSubCDSLList[0].CSTRING_20.Trim() });
                            LstSubCDSLList[0].CSTRING_32 = string.Join(" ", new string[] { LstSubCDSLList[0].CSTRING_26, LstSubCDSLList[0].CSTRING_27.Trim(), LstSubCDSLList[0].CSTRING_28.Trim(), LstSubCDSLList[0].CSTRING_29.Trim() });
                        }
                    }
                    // Signature

                    if (dsGrid.Tables.Contains("Signature"))
                    {
                        // DBNull is checked first; the as cast yields null if the column holds
                        // anything other than a byte array.
                        if (!DBNull.Value.Equals(dsGrid.Tables["Signature"].Rows[0]["Signature"]))
                            vSignature = dsGrid.Tables["Signature"].Rows[0]["Signature"] as byte[];
                    }

                    //DAL: Fees Details
                    DataSet ds = new dalDashBoard(CurrUserObj).GetCDSLFeesDetails(vClientCode, vFinancialYear, vFirmNumber);

                    // Fees are fetched only inside this branch and only from the first table; an
                    // empty or missing result leaves the fee list empty.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        LstFinalCDSLList = ToGridRowsSeven(ds.Tables[0]);

                }
            }
            #endregion

            // Each list is serialised separately and added in the fixed order main, sub, fees; any
            // list that was not filled is serialised as empty.
            LstRecords = Compressor.AddCollection(new byte[][]
                                                {
                                                 Compressor.ExeByte(LstMainCDSLList),
                                                 Compressor.ExeByte(LstSubCDSLList),
                                                 Compressor.ExeByte(LstFinalCDSLList)
                                                });
            return Compressor.Execute(LstRecords, true);
        }
    }
}
