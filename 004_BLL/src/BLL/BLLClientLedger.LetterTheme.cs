/*
 * Builds the data package for client collateral letters by gathering Word templates, the firm
 * logo, the client list and the annexure, adhoc-margin, bank-guarantee and collateral details,
 * then compressing them into one zip object for the caller. getLetterTheme first loads the letter
 * templates, either as one blob from tblCollateralsubstatemntemailformat or as serialized .docx
 * files from the document path. It then queries the client list and the fund/security annexure
 * dataset and maps named tables of that dataset into model lists. Along the way it starts two
 * background workers on a shared FinancialExportWorker and writes several intermediate XML files.
 * It finally packs the lists in a fixed positional order, adding two extra template groups for one
 * firm number. OptionHistory calls are made throughout with checkpoint labels.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public partial class BLLClientLedger : BllDisposable
    {
        /// <summary>
        /// Returns the compressed letter package and, through messageBody, the demat sub-statement
        /// text stored for the current firm. Most parameters are passed straight to
        /// fundsecannexure. A few also feed the client-list query or the FinancialExportWorker,
        /// sometimes under property names unrelated to the parameter names, such as tnBatchnumber
        /// becoming BranchId.
        /// </summary>
        public clsZipFile getLetterTheme(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, DateTime tdVoucherDate, short tnConsideralldone, int addCollateral, int benHolding, DateTime DematTranDate, out string messageBody, int tnLowestratefirst, bool tlFinanceIncludemarginaccount, int tnApplyhaircuttorelstock, int tnPrintFinStat, int tnPrintDematStat, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnIncludepreviousyear, int tnIgnoreAdhoc, DateTime tdSettlementdate, int tnIgnorespanmaster, int tnFastmethod, int tnProcessall, int tnOddlotnetoff, int tnIgnorecashmargin)
        {
            // The export worker is configured here but only used further down by the two
            // BackgroundWorker runs, which read these properties and fill its
            // FinancialStatementData and DematData.
            var financialExport = new FinancialExportWorker();
            financialExport.IsFinancialStatementRequested = tnPrintFinStat;
            financialExport.Owner = this;
            financialExport.FromDate = tdTodaydate;
            financialExport.ToDate = tdMaxdate;
            financialExport.ClientCodeFilter = tcDatacriteria;
            financialExport.ReportType = tnConsideralldone;
            financialExport.IncludeZeroBalances = tlFinanceIncludemarginaccount;
            financialExport.BranchId = tnBatchnumber;
            financialExport.UserId = tnIgnoreSebimtfproduct;
            financialExport.SegmentId = tnIncludepreviousyear;
            financialExport.IsDematRequested = tnPrintDematStat;
            financialExport.DematToDate = tdVoucherDate;
            // voucherdate is passed to fundsecannexure where the maxdate-style position would
            // otherwise sit, and again to FillAnnexureDetails, so the annexure is computed as of
            // the voucher date.
            var voucherdate = tdVoucherDate;
            string sFileName = "SERVER - getLetterTheme() - 3954";
            // Each OptionHistory call records a checkpoint labelled by sFileName under the same
            // option id and title, so the labels mark how far a run got.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);
            // bytes carries the main templates followed by the logo. bytes1 and additionalbytes
            // are only filled for one firm number and only sent in that firm's package.
            List<byte[]> bytes = new List<byte[]>();
            List<byte[]> bytes1 = new List<byte[]>();
            List<byte[]> additionalbytes = new List<byte[]>();
            DataTable dtCollateral = new DataTable();
            string sqry = "Select art_collateralsubstatement from tblCollateralsubstatemntemailformat";
            dtCollateral = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sqry, true);

            byte[] bytArr = null;
            // A stored template row takes priority over the .docx files on disk. Only the first
            // row is read, and the `as byte[]` cast yields null if the column is DBNull, in which
            // case null is still added to the list.
            if (dtCollateral != null && dtCollateral.Rows.Count != 0)
            {
                bytArr = dtCollateral.Rows[0]["art_collateralsubstatement"] as byte[];
                bytes.Add(bytArr);
            }
            else
            {
                // Fallback: the five SubStatement .docx files from the commodity-specific document
                // folder are read in order 1 to 5 and kept as separate entries of Old.
                var sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "SubStatement1.docx";
                List<byte[]> Old = new List<byte[]>();
                byte[] bytes1Arr = ConvertFileToByteArr(sImagePath);
                Old.Add(bytes1Arr);

                sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "SubStatement2.docx";
                bytes1Arr = ConvertFileToByteArr(sImagePath);
                Old.Add(bytes1Arr);

                sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "SubStatement3.docx";
                bytes1Arr = ConvertFileToByteArr(sImagePath);
                Old.Add(bytes1Arr);

                sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "SubStatement4.docx";
                bytes1Arr = ConvertFileToByteArr(sImagePath);
                Old.Add(bytes1Arr);

                sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "SubStatement5.docx";
                bytes1Arr = ConvertFileToByteArr(sImagePath);
                Old.Add(bytes1Arr);


                // The five files are serialized together into a single byte array, so bytes gets
                // one template entry either way, stored blob or file bundle.
                bytArr = Serialization.Server.Serialize<List<byte[]>>(Old);

                bytes.Add(bytArr);

                // This firm-specific block runs only inside the fallback branch, so those extra
                // templates are loaded only when no stored template row exists.
                if (CurrUserObj.FirmNumber == "I0699")
                {
                    // The five FINCOLLATERAL files are bundled the same way as the sub-statements,
                    // in order 1 to 5, and become the only entry of bytes1.
                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "FINCOLLATERAL_1.docx";
                    List<byte[]> O = new List<byte[]>();
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    O.Add(bytes1Arr);

                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "FINCOLLATERAL_2.docx";
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    O.Add(bytes1Arr);

                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "FINCOLLATERAL_3.docx";
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    O.Add(bytes1Arr);

                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "FINCOLLATERAL_4.docx";
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    O.Add(bytes1Arr);

                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "FINCOLLATERAL_5.docx";
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    O.Add(bytes1Arr);


                    bytArr = Serialization.Server.Serialize<List<byte[]>>(O);
                    bytes1.Add(bytArr);

                    // The five DEMAT_REQ files are bundled in order into one serialized entry and
                    // become the only entry of additionalbytes.
                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "DEMAT_REQ_1.docx";
                    List<byte[]> P_One = new List<byte[]>();
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    P_One.Add(bytes1Arr);

                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "DEMAT_REQ_2.docx";
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    P_One.Add(bytes1Arr);

                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "DEMAT_REQ_3.docx";
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    P_One.Add(bytes1Arr);

                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "DEMAT_REQ_4.docx";
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    P_One.Add(bytes1Arr);

                    sImagePath = bllBase.getDocumentPath(CurrUserObj.Commodity) + "DEMAT_REQ_5.docx";
                    bytes1Arr = ConvertFileToByteArr(sImagePath);
                    P_One.Add(bytes1Arr);

                    bytArr = Serialization.Server.Serialize<List<byte[]>>(P_One);
                    additionalbytes.Add(bytArr);
                }

            }


            var image = new System.IO.MemoryStream();
            string sContractheader = string.Empty;
            // GetContractLogo returns the firm's logo stream for the financial year, or null, and
            // also outputs a header string. That header string is not used further here.
            image = new bllContracts(CurrUserObj).GetContractLogo(CurrUserObj.FirmNumber, CurrUserObj.FinancialYear, out sContractheader);
            if (image != null)
            {

                // When a logo exists, it is decoded, resized to 76 by 56 through ImageEditor and
                // converted to bytes. It is appended after the template entry, so bytes then has
                // two entries with the logo second.
                System.Drawing.Image imgHeader = System.Drawing.Image.FromStream(image);

                System.Drawing.Image imgHeaderResize = ImageEditor.getResizeImage(imgHeader, 76, 56);
                var imgBase64Header = ImageEditor.imageToByteArray(imgHeaderResize);


                bytes.Add(imgBase64Header);

            }

            DataSet dsClientsList = new DataSet();

            // The client list is queried with the data criteria, today's date, the
            // consider-all-done flag, the batch number and the process-all flag, with the four
            // trailing string arguments left empty.
            dsClientsList = new DAL.DALClientLedger(CurrUserObj).qfomailmergeclientlist(tcDatacriteria, tdTodaydate, tnConsideralldone, tnBatchnumber, tnProcessall, "", "", "", "");

            // The full client dataset, including its schema, is written to the download folder as
            // an XML file with a fixed name, so each run overwrites the previous file.
            dsClientsList.WriteXml($@"{bllBase.getDownloadPath("", false)}tmp_cltdets_SCHEMA.xsd", System.Data.XmlWriteMode.WriteSchema);
            // Only the first table of the client dataset is turned into ClientDetails entries.
            List<ClientDetails> clsLedgerOpen = FillgetCleintDetails(dsClientsList.Tables[0]);

            List<ListContainer> lstListContainer = new List<ListContainer>();

            DataSet ds1 = new DataSet();
            // fundsecannexure receives almost all of the method's parameters in its own order and
            // returns a dataset whose named tables feed the lists below.
            ds1 = new DAL.DALClientLedger(CurrUserObj).fundsecannexure(tnDatasessionid, tcBackend,
                                                                                    tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate,
                                                                                    tnAngleselection, tcClientFilter, tcCollateralFilter,
                                                                                    tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange,
                                                                                    tdMarketdate, tdPoadate, voucherdate, tnIgnoreIlliquid,
                                                                                    tnCloseout, tnAdditionalmargin, tcDatacriteria,
                                                                                    tnChargeInterest, tnCreditInterest, tdIntstartdate,
                                                                                    tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, interestAbove,
                                                                                    tnIgnoreHaircut, tnConsideralldone, tdMaxdate, tnApplyhaircuttorelstock, tnBatchnumber,
                                                                                    tdIlliquiddate, tnIgnoreSebimtfproduct, tnIgnoreAdhoc, tdSettlementdate,
                                                                                    tnIgnorespanmaster, tnFastmethod, tnOddlotnetoff, tnIgnorecashmargin);

            // The annexure list comes from the tmp_clientannexdets table, using the voucher date,
            // the additional-margin figure and the settlement date.
            List<SebiAnnexure> lstDetails = FillAnnexureDetails(ds1.Tables["tmp_clientannexdets"], voucherdate, tnAdditionalmargin, tdSettlementdate);
            // No code here adds to listPayoutDetails, so its slot in the package always holds an
            // empty list.
            List<PayoutDetails> listPayoutDetails = new List<PayoutDetails>();

            // The annexure dataset is also written out with its schema, under a second fixed file
            // name in the download folder.
            ds1.WriteXml($@"{bllBase.getDownloadPath("", false)}tmp_cltdets_Schema.xsd", System.Data.XmlWriteMode.WriteSchema);
            sFileName = "SERVER - getLetterTheme() - 4011";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);

            List<Adhoc> lstadhoc = new List<Adhoc>();
            if (ds1.Tables["tmp_adhocmargindets"] != null)
            {
                lstadhoc = ds1.Tables["tmp_adhocmargindets"].Rows.Cast<DataRow>().Select(x => new Adhoc()
                {
                    AdhocMarCl = (long)(x["ltd_clcode"]),
                    AdhocMarCategory = (long?)(x["i_category"]),
                    AdhocMarDetails = Convert.ToString(x["c_adhocdetails"]),
                    AdhocMarVariable = Convert.ToDouble(x["n_variable"]),
                    AdhocMarFixed = Convert.ToDouble(x["n_fixed"])
                }).ToList();

            }

            List<BankGuarantee> lstBankguarantee = new List<BankGuarantee>();
            if (ds1.Tables["tmp_bankguaranteesdets"] != null)
            {
                // Bank-guarantee dates, amounts and identifiers are all carried as strings,
                // including the margin amount from n_marginamt.
                lstBankguarantee = ds1.Tables["tmp_bankguaranteesdets"].Rows.Cast<DataRow>().Select(x => new BankGuarantee()
                {
                    BG_partycode = (long)(x["ltd_clcode"]),
                    BG_Category = (long?)(x["i_category"]),
                    BG_issueddate = Convert.ToString(x["c_bg_issueddate"]),
                    BG_margindate = Convert.ToString(x["c_BG_marginAsonDate"]),
                    BG_SerialNo = Convert.ToString(x["c_bg_serial_no"]),
                    BG_Validity = Convert.ToString(x["c_bg_validity"]),
                    BG_Margin = Convert.ToString(x["n_marginamt"]),
                    BG_Party = Convert.ToString(x["c_bg_party"]),
                    BG_bank_guarantee_no = Convert.ToString(x["c_bank_guarantee_no"]),
                    BG_Qualified_Bank = Convert.ToString(x["c_qualified_bank"]),
                }).ToList();
            }

            List<ExchangeSetup> lstExchangeSetup = new List<ExchangeSetup>();
            if (ds1.Tables["tmp_collateraldets"] != null)
            {
                // Per-exchange collateral rows: the scrip value, rate and applied value are kept
                // as strings, the share count is unboxed as a double, the low-price-risk flag is
                // converted to an int, and both additional-margin amounts are converted to
                // doubles.
                lstExchangeSetup = ds1.Tables["tmp_collateraldets"].Rows.Cast<DataRow>().Select(x => new ExchangeSetup()
                {
                    EL_PartyCode = (long)(x["ltd_clcode"]),
                    EL_Category = (long?)(x["i_category"]),
                    EL_Exchange = Convert.ToString(x["c_ExchangeCode"]),
                    EL_Scripvalue = Convert.ToString(x["c_A10ScripVal"]),
                    EL_Scriprate = Convert.ToString(x["c_A15ScripRateasonondate"]),
                    EL_Marginvalue = Convert.ToString(x["c_A20ApprovedScripValueApplied"]),
                    EL_Scripposition = (double)(x["n_A30NoOfshares"]),
                    EL_Scrip_lowpricerisk = Convert.ToInt32(x["i_scriplowpricerisksminus"]),
                    EL_DataSource = Convert.ToString(x["ltc_collateraldatasource"]),
                    EL_DataSource_Value = Convert.ToString(x["ltc_datasourcevalue"]),
                    EL_DataValues = Convert.ToString(x["ltc_datavalues"]),
                    EL_AddlMarginReal = Convert.ToDouble(x["n_additionalmarginreal"]),
                    EL_AddlMarginCash = Convert.ToDouble(x["n_additionalmargincash"]),
                }).ToList();
            }

            DateTime ConditonlastdateofMonth;
            // For "MTD" the month is padded to two digits and parsed as MM-dd-yyyy with day 01.
            // For example, month 3 gives "03-01-" followed by the year, which is the first day of
            // that month. Any other criteria value uses GetQuarterStartDate instead.
            if (tcDatacriteria == "MTD")
                ConditonlastdateofMonth = DateTime.ParseExact(String.Format("{0}-01-{1}", tdTodaydate.Month < 10 ? "0" + tdTodaydate.Month.ToString() : tdTodaydate.Month.ToString(), tdTodaydate.Year), "MM-dd-yyyy", new System.Globalization.CultureInfo("en-US"));
            else
                ConditonlastdateofMonth = GetQuarterStartDate(tdTodaydate);


            sFileName = "SERVER - getLetterTheme() - 4070";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);

            // FetchFinancialStatement starts on a thread-pool thread and this method carries on
            // without waiting for it. Its output is not part of the returned package.
            financialExport.FinancialStatementData = new DataSet();
            var worker = new System.ComponentModel.BackgroundWorker();
            worker.DoWork += financialExport.FetchFinancialStatement;
            worker.RunWorkerAsync();

            sFileName = "SERVER - getLetterTheme() - 4086";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);
            sFileName = "SERVER - getLetterTheme() - 4090";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);
            // DematData is reset before the second worker starts, and FetchDematAndWriteXml then
            // runs on its own thread, concurrently with the first worker and with the rest of this
            // method.
            financialExport.DematData = new DataTable();

            var worker1 = new System.ComponentModel.BackgroundWorker();
            worker1.DoWork += financialExport.FetchDematAndWriteXml;
            worker1.RunWorkerAsync();

            sFileName = "SERVER - getLetterTheme() - 4096";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();
            if (ds.Tables.Contains("tmp_bankguaranteesdets"))
            {
                List<tblCollateralDet> lsttblCollateralDet = new List<tblCollateralDet>();

                if (ds.Tables["tmp_bankguaranteesdets"] != null && ds.Tables["tmp_bankguaranteesdets"].Rows.Count > 0)
                {
                    // Each collateral-detail column is read by name and converted to a string.
                    // Note that issuer is filled from the column named "issue".
                    lsttblCollateralDet = ds.Tables["tmp_bankguaranteesdets"].Rows.Cast<DataRow>().Select(x => new tblCollateralDet()
                    {
                        Bifdate = Convert.ToString(x["Bifdate"]),
                        Clscode = Convert.ToString(x["Clscode"]),
                        ExchangeCode = Convert.ToString(x["ExchangeCode"]),
                        DepType = Convert.ToString(x["DepType"]),
                        SecCode = Convert.ToString(x["SecCode"]),
                        NoInDlvry = Convert.ToString(x["NoInDlvry"]),
                        LtpScrip = Convert.ToString(x["LtpScrip"]),
                        ScripValue = Convert.ToString(x["ScripValue"]),
                        MarginValue = Convert.ToString(x["MarginValue"]),
                        Margin = Convert.ToString(x["Margin"]),
                        LeadmarginAppliedValue = Convert.ToString(x["LeadmarginAppliedValue"]),
                        ClearMarVal = Convert.ToString(x["ClearMarVal"]),
                        EntryOffMin = Convert.ToString(x["EntryOffMin"]),
                        VarMarginValue = Convert.ToString(x["VarMarginValue"]),
                        ELMargin = Convert.ToString(x["ELMargin"]),
                        FixedLoanMarginValue = Convert.ToString(x["FixedLoanMarginValue"]),
                        FixedLoanMargin = Convert.ToString(x["FixedLoanMargin"]),
                        LowValueMarginValue = Convert.ToString(x["LowValueMarginValue"]),
                        LowValueMargin = Convert.ToString(x["LowValueMargin"]),
                        VarMargin = Convert.ToString(x["VarMargin"]),
                        LongvarmarginValue = Convert.ToString(x["LongvarmarginValue"]),
                        AdditionalMarginReal = Convert.ToString(x["AdditionalMarginReal"]),
                        CollateralScrip = Convert.ToString(x["CollateralScrip"]),
                        CollateralSeries = Convert.ToString(x["CollateralSeries"]),
                        Datasource = Convert.ToString(x["Datasource"]),
                        Datavalues = Convert.ToString(x["Datavalues"]),
                        ColSrnKey = Convert.ToString(x["ColSrnKey"]),
                        dMinHcuttapl = Convert.ToString(x["dMinHcuttapl"]),
                        bAPPLMIN = Convert.ToString(x["bAPPLMIN"]),
                        ISIN = Convert.ToString(x["ISIN"]),
                        ScripType = Convert.ToString(x["ScripType"]),
                        issuer = Convert.ToString(x["issue"]),
                    }).ToList();
                }

            }

            // With benHolding set to 1, holding rows have the beneficiary holding netted out of
            // their contract value before they are written as XML.
            if (benHolding == 1)
            {
                if (ds.Tables.Contains("ciscbaudittmpholding"))
                {
                    sFileName = "SERVER - getLetterTheme() - 4125";
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);
                    dt = ds.Tables["ciscbaudittmpholding"];
                    // The scrip code column is renamed to NoInDlvry, so the XML written later
                    // carries that column name instead.
                    dt.Columns["ltd_scripcode"].ColumnName = "NoInDlvry";
                    for (int z = 0; z < dt.Rows.Count; z++)
                    {
                        // Blank or non-positive contract values are left untouched. For positive
                        // ones, the difference of absolute contract value and holding is computed.
                        // For example, contract 100 and holding 40 give 60, and the haircut and
                        // real value are reduced by the holding's haircut and value.
                        if (!string.IsNullOrWhiteSpace(Convert.ToString(dt.Rows[z]["n_contractvalue"])))
                        {
                            if (Convert.ToDouble(dt.Rows[z]["n_contractvalue"].ToString()) > 0)
                            {
                                double TempStrStatus = Math.Abs(Convert.ToDouble(dt.Rows[z]["n_contractvalue"])) - Math.Abs(Convert.ToDouble(dt.Rows[z]["n_holding"]));
                                if (TempStrStatus == 0)
                                {
                                    // Rows whose contract value equals the holding are left as
                                    // they are here and removed by the second pass.
                                    continue;
                                }
                                else
                                {

                                    var nha = Convert.ToDouble(dt.Rows[z]["n_haircutamount"]) - Convert.ToDouble(dt.Rows[z]["n_holdinghaircut"]);
                                    var nvr = Convert.ToDouble(dt.Rows[z]["n_valuereal"]) - Convert.ToDouble(dt.Rows[z]["n_holdingcalovervalue"]);
                                    dt.Rows[z]["n_contractvalue"] = TempStrStatus;
                                    dt.Rows[z]["n_valuereal"] = nvr;
                                    dt.Rows[z]["n_haircutamount"] = nha;
                                }
                            }
                        }
                    }
                    // AcceptChanges puts every row in the Unchanged state, so the Delete calls
                    // below only mark rows as deleted rather than removing them. Row indices
                    // therefore do not shift during the loop.
                    dt.AcceptChanges();

                    for (int a = 0; a < dt.Rows.Count; a++)
                    {
                        if (!string.IsNullOrWhiteSpace(Convert.ToString(dt.Rows[a]["n_contractvalue"])))
                        {
                            if (Convert.ToDouble(dt.Rows[a]["n_contractvalue"].ToString()) > 0)
                            {
                                // The second pass recomputes the difference from the
                                // already-updated contract value. A row with contract 80 and
                                // holding 40 becomes 40 in the first pass and reaches 0 here, so
                                // it is deleted as well.
                                double TempStrStatus1 = Math.Abs(Convert.ToDouble(dt.Rows[a]["n_contractvalue"])) - Math.Abs(Convert.ToDouble(dt.Rows[a]["n_holding"]));
                                if (TempStrStatus1 == 0)
                                {
                                    dt.Rows[a].Delete();
                                }
                            }
                        }
                    }

                }
                sFileName = "SERVER - getLetterTheme() - 4204";
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);
            }

            sFileName = "SERVER - getLetterTheme() - 4206";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);

            // The adjusted holding table is written as XML under the name tmpschemesforMQW only
            // when it has rows.
            if (dt != null && dt.Rows.Count > 0)
            {
                XmlFileWriter.DataTableToXml(dt, "tmpschemesforMQW", true);
            }


            sFileName = "SERVER - getLetterTheme() - 4221";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);
            DataTable dtDemat = new DataTable();
            // The demat sub-statement text is read for the current firm and financial year id 1,
            // with single quotes in the firm number doubled inside the literal.
            string sSqlqry1 = "SELECT art_dematsubstatement From tblCollateralsubstatemntemailformat where i_firm_num = '" + Convert.ToString(CurrUserObj.FirmNumber).Replace("'", "''") + "' and i_fin_year_id = 1;";
            dtDemat = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sSqlqry1, true);

            // messageBody is empty when no row is found. If the column holds DBNull, the `as
            // String` cast sets it to null instead.
            messageBody = "";
            if (dtDemat != null && dtDemat.Rows.Count != 0)
                messageBody = dtDemat.Rows[0]["art_dematsubstatement"] as String;


            if (CurrUserObj.FirmNumber == "I0699")
            {

                // Package entries are positional: bytes, clients, annexure, payouts, a null
                // interest list, adhoc, bank guarantees, exchange setup and a null
                // collateral-detail list. This firm's package adds the FINCOLLATERAL bundle and
                // the DEMAT_REQ bundle as entries ten and eleven.
                lstListContainer = Compressor.AddCollection(new byte[][]
                                                                {
                            Compressor.ExeByte<List<byte[]>>(bytes),
                            Compressor.ExeByte<List<ClientDetails>>(clsLedgerOpen),
                            Compressor.ExeByte<List<SebiAnnexure>>(lstDetails),
                            Compressor.ExeByte<List<PayoutDetails>>(listPayoutDetails),
                            Compressor.ExeByte<List<tblInterest>>(null),
                            Compressor.ExeByte<List<Adhoc>>(lstadhoc),
                            Compressor.ExeByte<List<BankGuarantee>>(lstBankguarantee),
                            Compressor.ExeByte<List<ExchangeSetup>>(lstExchangeSetup),
                            Compressor.ExeByte<List<tblCollateralDet>>(null),
                           Compressor.ExeByte<List<byte[]>>(bytes1),
                           Compressor.ExeByte<List<byte[]>>(additionalbytes)
                                                                });
            }
            else
            {
                // Every other firm gets the same nine entries in the same order, without the two
                // extra template bundles.
                lstListContainer = Compressor.AddCollection(new byte[][]
                                                                                    {
                            Compressor.ExeByte<List<byte[]>>(bytes),
                            Compressor.ExeByte<List<ClientDetails>>(clsLedgerOpen),
                            Compressor.ExeByte<List<SebiAnnexure>>(lstDetails),
                            Compressor.ExeByte<List<PayoutDetails>>(listPayoutDetails),
                            Compressor.ExeByte<List<tblInterest>>(null),
                            Compressor.ExeByte<List<Adhoc>>(lstadhoc),
                            Compressor.ExeByte<List<BankGuarantee>>(lstBankguarantee),
                            Compressor.ExeByte<List<ExchangeSetup>>(lstExchangeSetup),
                            Compressor.ExeByte<List<tblCollateralDet>>(null)
                                                                                    });

            }

            sFileName = "SERVER - getLetterTheme() - 4267";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", sFileName, 1833, "Server Ledger", "", "", 0, true);

            // The list of containers is passed to Compressor.Execute with true, and its result is
            // the clsZipFile returned to the caller.
            return Compressor.Execute<List<ListContainer>>(lstListContainer, true);
        }
    }
}
