/*
 * Builds debtor and creditor ageing analyses for a chosen option. It returns them as grid data, as
 * a zip of files, or as the name of a file that is still being written in the background.
 * getDebtCredtAnalysis validates the firm, financial year, data string and credentials, then
 * records the option in option history. When a saved XML file name is given and that file exists,
 * it reloads the file and turns it into a zipped CSV instead of recomputing. Otherwise tcOption
 * selects a data-layer or library routine that fills the shared ExportContext holder table, and
 * getDrCranalysis may turn that table into GridData. A non-empty table is then written to a new
 * file by a BackgroundWorker; failures return null with a message in p_Error.
 */
namespace BLL
{
    using System;
    using System.Data;
    using Model;
    using System.IO;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    public partial class bllService1 : BllDisposable
    {
        /// <summary>
        /// The result depends on the path taken: a zip from a reused XML, a clsZipFile holding only
        /// the name of a file written asynchronously, or null. Null comes back on validation
        /// failure, on an empty table, on an exception, and also after a successful
        /// CREDITOR_FUNDRELEASE grid. Callers must therefore read GridData, ExportFile, p_Error and
        /// the date out parameters as well as the return value.
        /// </summary>
        public Model.clsZipFile getDebtCredtAnalysis(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection,
                                    double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8,
                                    int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, DateTime tdMarketDate, DateTime tdPoadate, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber,
                                    string tcFinancialyear, int tnAgeingasperLD, string tcOption, string tcBranchcode, string tcProductcode, string tcSegment, string lcXmlFileName, string tcFirmfilter, ref string p_Error, int tnIncludepreviousyear,
                                    out Model.clsZipFile ExportFile, int tnIgnorebounced, int tnSebiAgeing, int tnExcludeInstitution, int tnonlyReconciledentries, int tnTerminalcodejoin, out Model.clsZipFile GridData, out string tcCashpayindate, out string tcFopayindate, int tnIncludesetupaccount, int tnAgeingonTransactiondate, out string tcSebiageingdate,
                                    string tcBeneficiarydpid, string tcBeneficiarydpcode, out string tcSebiageingdateMalphodo, out string tcCashpayindateMalphodo, out string tcFopayindateMalphodo, out string tcMalphodoExpFile, string tcColumnHeader, string tcClientcode, int tnTplus2days, int tnCreatedate, int tnTransfermodeclearance, int tnAgeinginallbucket,
                                    int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4)
        {

            // The holder table is created up front so ReadXml further down has a table to load
            // into even when no option routine has run yet.
            DataTableHolder oRender_AgeingLogic = new DataTableHolder();
            oRender_AgeingLogic.Table = new DataTable();

            // Both out files are assigned before any return. C# requires definite assignment on
            // every exit, including the early validation returns and the catch block.
            ExportFile = new Model.clsZipFile();
            GridData = new Model.clsZipFile();




            string lcFunctionname = string.Empty;
            string lcRemarks = string.Empty;
            // Every string out parameter starts empty, so callers see empty strings rather than
            // nothing when an option never fills them.
            tcCashpayindate = string.Empty;
            tcFopayindate = string.Empty;
            tcSebiageingdate = string.Empty;
            tcCashpayindateMalphodo = string.Empty;
            tcFopayindateMalphodo = string.Empty;
            tcSebiageingdateMalphodo = string.Empty;
            tcMalphodoExpFile = string.Empty;

            // Stays at 9999 for options that have no branch in the option-history chain below,
            // such as AGEINGASON and CUSPA_AGEING.
            int lnOptionCode = 9999;
            // Stays an empty table for CROSSYEAR_AGEING and is only filled by the CUSPA_AGEING
            // branch, which passes it to getDrCranalysis as the bucket table.
            DataTable dtOutputbucketglob = new DataTable();

            // Starts as FILE_UPLOAD. Each validation message below is prepended to it, so the
            // error text reads as the specific message followed by this default.
            p_Error = FILE_UPLOAD;
            try
            {

                // The context bundles the holder table and the download directory so the
                // background writer can reach both after this method has returned.
                ExportContext GetDebtCredtAnalysis_Param = new ExportContext();
                GetDebtCredtAnalysis_Param.Holder = oRender_AgeingLogic;

                // This option runs before any validation or option-history logging. If its table
                // has rows, the grid is built and the method ends there. With no rows it falls
                // through and continues like the other options.
                if (tcOption == "CREDITOR_FUNDRELEASE")
                {
                    // The data-layer call fills tcSebiageingdate through ref, so that out value is
                    // set even on this early path.
                    GetDebtCredtAnalysis_Param.Holder.Table = new DAL.dalLDClassLibrary(this.CurrentUser).
                       CreditorFundrelease(tdTransactiondate, tnAngleselection, ref tcSebiageingdate, tnTransfermodeclearance, tnTerminalcodejoin, tnIncludesetupaccount, tnAgeingonTransactiondate);

                    if (GetDebtCredtAnalysis_Param.Holder.Table != null && GetDebtCredtAnalysis_Param.Holder.Table.Rows.Count > 0)
                    {
                        GridData = new BLL.evviLorClassLibrary(this.CurrentUser).getDrCranalysis(GetDebtCredtAnalysis_Param.Holder.Table, tcOption, null);
                        // Returns null on success by design of this branch; the result travels
                        // only in GridData.
                        return null;
                    }
                }

                // The blank checks run in this order and stop at the first failure. A null firm
                // number, year, data string, user name or password throws on Trim or ToString
                // instead, and is reported through the catch block.
                if (tcFirmnumber.Trim() == string.Empty)
                {
                    p_Error = CR_COMPANY_SELECTION_ERR + p_Error;
                    return null;
                }

                if (tcFinancialyear.Trim() == string.Empty)
                {
                    p_Error = CR_FY_SELECTION_ERR + p_Error;
                    return null;
                }

                if (tcDatastring.ToString().Trim() == string.Empty)
                {
                    p_Error = CR_INVALID_DATASTRING + p_Error;
                    return null;
                }

                if (p_UserName.ToString().Trim() == string.Empty)
                {
                    p_Error = CR_INVALID_USERNAME + p_Error;
                    return null;
                }

                if (p_Password.ToString().Trim() == string.Empty)
                {
                    p_Error = CR_INVALID_PASSWORD + p_Error;
                    return null;
                }

                // The download path is used three ways: to look up a saved XML, as the root for
                // the CSV folder, and for the background export.
                GetDebtCredtAnalysis_Param.DirectoryPath = bllBase.getDownloadPath("", false);


                // The chosen XML name only feeds the remark text logged to option history. The
                // date variant is picked whenever a saved file name was supplied.
                string cXmlFilename = CR_XML_NAME;
                if (lcXmlFileName != "")
                {
                    cXmlFilename = CR_XML_NAME_WITHDATE;
                }
                // The default function name holds for any option below that doesn't override it.
                lcFunctionname = CR_COMPANY_CSV_NAME;

                if (tcOption == "DEBTOR_MINIMUM_AGEING")
                {
                    lcRemarks = "Debtor Minimum Ageing export " + cXmlFilename + " file";
                    lnOptionCode = 1837;
                }
                else if (tcOption == "CROSSYEAR_AGEING")
                {
                    // With a client code, CROSSYEAR_AGEING is logged as a client-level report
                    // under its own code and function name. Without one, it uses the generic
                    // crossyear remark.
                    if (!string.IsNullOrWhiteSpace(tcClientcode))
                    {
                        lcFunctionname = "ClientAgeingReport";
                        lcRemarks = "Client Ageing export for clientcode " + tcClientcode;
                        lnOptionCode = 2775;
                    }
                    else
                    {
                        lcRemarks = "Ageing Crossyear export " + cXmlFilename + " file";
                        lnOptionCode = 1834;
                    }
                }
                else if (tcOption == "CROSSYEARAMOUNTFILTERDEBIT")
                {
                    lcFunctionname = "CrossyearAmountFilterDebit";
                    lcRemarks = "Crossyear Amount Filter Debit export " + cXmlFilename + " file";
                    lnOptionCode = 2573;
                }
                else if (tcOption == "CREDITOR_FUNDRELEASE")
                {
                    lcFunctionname = CR_COMPANY_CSV_NAME;
                    lcRemarks = "Creditor Fundrelease export";
                    lnOptionCode = 2968;
                }

                // Logging happens before any data is loaded. An option is therefore recorded even
                // if the later XML reuse or computation fails or returns null.
                new DAL.dalLDClassLibrary(this.CurrentUser).OptionHistory(lcFunctionname, lcRemarks, lnOptionCode, ConstValues.c_WEBSERVICE, "", "", 0, true, 1);

                if (lcXmlFileName != "")
                {
                    // The name is normalised by stripping the XML extension constant and every
                    // forward slash. For example, "a/b" plus the extension becomes "ab", and that
                    // is the name used for both the lookup and the output folder.
                    lcXmlFileName = lcXmlFileName.Replace(ConstValues.c_XMLEXTENSION, "");
                    lcXmlFileName = lcXmlFileName.Replace("/", "");
                    // Reuse needs three things: no invalid file-name characters, something left
                    // after trimming dots and spaces, and an existing file. Otherwise this block
                    // is skipped and the data is recomputed below.
                    if (lcXmlFileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && lcXmlFileName.Trim('.', ' ').Length > 0 &&
                        File.Exists(GetDebtCredtAnalysis_Param.DirectoryPath + lcXmlFileName + ConstValues.c_XMLEXTENSION))
                    {
                        // ReadXml loads the saved rows into the same holder table the final
                        // background export reads, so rows from here can still reach that export
                        // if the CSV step fails.
                        XmlReadMode xmlReadMode = GetDebtCredtAnalysis_Param.Holder.Table.ReadXml(GetDebtCredtAnalysis_Param.DirectoryPath + lcXmlFileName + ConstValues.c_XMLEXTENSION);

                        // An empty saved file produces no CSV, and execution continues to the
                        // normal computation for the option.
                        if (GetDebtCredtAnalysis_Param.Holder.Table.Rows.Count > 0)
                        {
                            // Three parallel asterisk-delimited strings describe the CSV. They
                            // hold header names, the source column or literal for each position,
                            // and the width for each position. Each string begins and ends with an
                            // asterisk.
                            string columnNames = "";
                            string columnValues = "";
                            string columnValuesWidth = "";
                            // AGEINGASON uses a fixed header and ignores tcColumnHeader entirely.
                            if (tcOption == "AGEINGASON")
                            {
                                columnNames = "tcCompanyfilter*" + Column_Header + "*Dp_Id*Autonumber*Account_Num*" + ConstValues.S_ALIAS_FOR_AS_ON_VIZ_COL_H + "*" + ConstValues.S_ALIAS_AS_DAYS +
                                    "*" + ConstValues.S_ALIAS_DCR_AMNT + "*Client_Name*Scheme_Details*Address1*Address2*Address3*Pincode*State_Code*City*BirthDate*Ph_Residence*Ph_Office*Ph_Mobile*Email*Acc_Open_Date*Acc_Close_Date*" +
                                    ConstValues.S_ALIAS_PNDNG_DVDND + "*" + ConstValues.S_ALIAS_PDUP_DVDND + "*" + ConstValues.S_ALIAS_AS_DAYS_DVDND + "*Transaction_Date*Transaction_CR_or_DR*Transaction_Cr_Amount*" +
                                    "Transaction_Dr_Amount*Transaction_Voucher*Transaction_Narration*Transaction_chq_no*Transaction_chq_clr_date*Transaction_chq_issue_date*Transaction_chq_bank_name*" +
                                    "Transaction_chq_branch_code*Transaction_Dr_Cr_Balance*BrokerCode*BranchCode*FamilyCode*ts_flag*id_flag*sa_flag*";

                                columnValues = "*" + ConstValues.FIRM_NO + "*P*" + ConstValues.ACCOUNT_NUM + "*" + ConstValues.FIRM_DATE +
                                    "*Session_Id*" + ConstValues.DCR_AMT + "*" + ConstValues.CLIENT_NAME + "*" + ConstValues.SCHEME_NAME + "*" + ConstValues.ADDRESS + "*" + ConstValues.ADDRESS_COMMON +
                                    "*" + ConstValues.ADDRESS_COMMON + "*" + ConstValues.PIN + "*" + ConstValues.STATE + "*" + ConstValues.CITY + "*" + ConstValues.CLIENT_BIRTHDATE + "*" + ConstValues.RES + "*" + ConstValues.OFF +
                                    "*" + ConstValues.MOB + "*" + ConstValues.EMAIL + "*" + ConstValues.TRANSACTION_DATE + "*" + ConstValues.CLOSE_DATE + "*" + ConstValues.TOTAL_PENDING_DVDND + "*" + ConstValues.TOTAL_PENDING_PAID_DVDND +
                                    "*" + ConstValues.PENDING_DVDND_DAYS + "*" + ConstValues.TRANSACTION_DATE + "*" + ConstValues.DC_FLAG + "*" + ConstValues.BCR_AMT + "*" + ConstValues.BDR_AMT + "*" + ConstValues.DOC_NUM +
                                    "*" + ConstValues.NARRATION_COMMON + "*" + ConstValues.CHECK_NUM + "*" + ConstValues.CLEARING_DATE + "*" + ConstValues.TRANSACTION_DATE + "*" + ConstValues.BANK_NAME + "*" +
                                    ConstValues.BRANCH + "*" + ConstValues.BDC_AMT + "*" + ConstValues.BRANCH_CODE + "*" + ConstValues.BRANCH_CODE + "*" + ConstValues.SUBBROKER_CODE + "*" + ConstValues.TS_FLAG +
                                    "*" + ConstValues.ID_FLAG + "*" + ConstValues.SA_FLAG + "*";


                                columnValuesWidth = "*15*200*30*15*15*0*15*20*75*75*75*75*15*15*15*15*15*15*15*15*50*15*15*0*15*15*15*75*20*20*20*20*100*15*15*15*30*0*0*0*0*0*0*0*0*";

                            }
                            else if (tcOption == "DEBTOR_MINIMUM_AGEING")
                            {
                                // A caller-supplied header replaces only the names. Values and
                                // widths stay fixed, so a custom header has to line up with them
                                // position by position.
                                if (tcColumnHeader != "")
                                {
                                    columnNames = tcColumnHeader;
                                }
                                else
                                {
                                    columnNames = ColCompanyFilter + ColFirmNumber + ColFirmDate + ColSessionId + ColDPNumber + ColDPAccountNumber + ColClientName + ColSchemeName + ColAmount + ColDebitBal + ColCreditBal + ColEmail +
                                                  ColMobile + ColPANNum + ColClientFamilyCode + ColFamilyName + ColBranchCode + ColBranchName + ColSubBrokerCode + ColSubBrokerName + ColItFlag + ColMfFlag +
                                                  ColAddress1 + ColAddress2 + ColAddress3 + ColCity + ColPin + ColState + ColAsondays + ColFlags + ColTermcode + ColFundtransferremark;
                                }
                                // The values and widths are identical to the
                                // CROSSYEARAMOUNTFILTERDEBIT branch below, so the two exports
                                // share one column layout.
                                columnValues = "*" + ConstValues.FIRM_NO + "*" + ConstValues.FIRM_DATE + "*Session_Id*000*9999999999999*MF-Source-Bank*MF Source Bank*0.00*0.00*0.00*" +
                                               "*9999999999*XXXXX9999X*A*General*1*General*A01*Branch A01*XXXX*Unknown*XXXXX9999X*" +
                                               ConstValues.MFBANKDETAILS + ConstValues.NSEBANKDETAILS + ConstValues.BSEBANKDETAILS + ConstValues.NSEFNOBANKDETAILS + ConstValues.CDSLBANKDETAILS + "*" +
                                               ConstValues.CITY + "*" + ConstValues.PIN + "*" + ConstValues.STATE + "*" + ConstValues.ASONDAYS + "*" + ConstValues.FLAGS + "*" + ConstValues.TERMINALCODENAME + "*" + ConstValues.FUNDTRANSFERREMARK + "*";


                                columnValuesWidth = "*15*20*25*0*70*100*150*15*15*0*15*15*15*15*0*0*0*15*0*30*75*75*75*20*15*20*20*120*15*100*192*200*200*200*200*0*0*0*0*55*26*65*100*";
                            }
                            else if (tcOption == "CROSSYEARAMOUNTFILTERDEBIT")
                            {
                                if (tcColumnHeader != "")
                                {
                                    columnNames = tcColumnHeader;
                                }
                                else
                                {
                                    columnNames = ColCompanyFilter + ColFirmNumber + ColFirmDate + ColSessionId + ColDPNumber + ColDPAccountNumber + ColClientName + ColSchemeName + ColAmount + ColDebitBal + ColCreditBal + ColEmail +
                                                  ColMobile + ColPANNum + ColClientFamilyCode + ColFamilyName + ColBranchCode + ColBranchName + ColSubBrokerCode + ColSubBrokerName + ColItFlag + ColMfFlag +
                                                  ColAddress1 + ColAddress2 + ColAddress3 + ColCity + ColPin + ColState + ColAsondays + ColFlags + ColTermcode + ColFundtransferremark;
                                }
                                columnValues = "*" + ConstValues.FIRM_NO + "*" + ConstValues.FIRM_DATE + "*Session_Id*000*9999999999999*MF-Source-Bank*MF Source Bank*0.00*0.00*0.00*" +
                                               "*9999999999*XXXXX9999X*A*General*1*General*A01*Branch A01*XXXX*Unknown*XXXXX9999X*" +
                                               ConstValues.MFBANKDETAILS + ConstValues.NSEBANKDETAILS + ConstValues.BSEBANKDETAILS + ConstValues.NSEFNOBANKDETAILS + ConstValues.CDSLBANKDETAILS + "*" +
                                               ConstValues.CITY + "*" + ConstValues.PIN + "*" + ConstValues.STATE + "*" + ConstValues.ASONDAYS + "*" + ConstValues.FLAGS + "*" + ConstValues.TERMINALCODENAME + "*" + ConstValues.FUNDTRANSFERREMARK + "*";


                                columnValuesWidth = "*15*20*25*0*70*100*150*15*15*0*15*15*15*15*0*0*0*15*0*30*75*75*75*20*15*20*20*120*15*100*192*200*200*200*200*0*0*0*0*55*26*65*100*";
                            }
                            else
                            {
                                // Covers CROSSYEAR_AGEING and every other option, including
                                // CUSPA_AGEING and CREDITOR_FUNDRELEASE. These get the generic
                                // header unless CROSSYEAR_AGEING picks its bank-detail layout.
                                if (tcColumnHeader != "")
                                {
                                    columnNames = tcColumnHeader;
                                }
                                else
                                {
                                    if (tcOption == "CROSSYEAR_AGEING")
                                    {
                                        columnNames = "tcCompanyfilter*Dp_Id*Account_Num*" + "Firm_Number*Firm_Date*Session_Id*Client_Name*Our_Bank_A/c_Name*Our_Bank_A/c_Num*Our_Bank_IFSC_Code*Our_Bank_Branch_Name*" +
                                                     "Client_Bank_A/c_Name*Client_Bank_A/c_Num*Client_Bank_IFSC_Code*Client_Bank_Branch_Name*Branch_Code*Branch_Name*Sub_Broker_Code*Sub_Broker_Name*Family_Code*Family_Name*BorrAcType*ad_flag*ra_flag*id_flag*" +
                                                    "Price*Pan_Num*Scheme_Details*Address1*Address2*Address3*Pincode*State_Name*City*BirthDate*Ph_Residence*Ph_Office*Ph_Mobile*Email*Acc_Open_Date*IT_Flag*MF_Flag*As_on_Days*SEBI*SEBI1*SEBI2*" +
                                                    "Angle_Selected*MK_FromDate*MK_Todate*PO_FromDate*PO_Todate*Amount*Dr_Cr_Flag*";
                                    }
                                    else
                                    {
                                        columnNames = "tcCompanyfilter*Dp_Id*Account_Num*" + "Firm_Number*Firm_Date*Session_Id*" + ConstValues.FIRM_AGEING_DATE_COL_H + "*DP_Id*Account_Num*" + ConstValues.ADDRESS_COLUMN_HEADER + "*" + ConstValues.CITY_COLUMN_HEADER + "*" + ConstValues.STATE_COLUMN_HEADER + "*" + ConstValues.PIN_COLUMN_HEADER + "*" + ConstValues.ADDRESS_COMMON_COLUMN_HEADER + "*" + ConstValues.CLIENT_NAME + "*" +
                                                     "BrokerCode*BranchCode*SubBrokerCode*FamilyCode*Scheme_Details*Ph_Residence*Ph_Office*Ph_Mobile*Email*SEBI_1*SEBI_2*SEBI_3*PAN*MF_Flag*IT_Flag*Acc_Open_Date*Acc_Close_Date*" + ConstValues.DIV_PENDING + "*Price*" + ConstValues.AS_DAYS + "*" + ConstValues.WEIGHT + "*" + ConstValues.DISC_AMT + "*";
                                    }
                                }

                                // Values and widths are picked by option alone, whether or not a
                                // custom header was supplied above.
                                if (tcOption == "CROSSYEAR_AGEING")
                                {
                                    columnValues = "*Dp_Id*Account_Num*" + ConstValues.FIRM_NO + "*" + ConstValues.FIRM_DATE + "*Session_Id*" + ConstValues.CLIENT_NAME + "*" + ConstValues.FIRM_NAME + "*" +
                                            ConstValues.FIRM_BANK_ACCT + "*" + ConstValues.FIRM_ACCT_NO + "*" + ConstValues.FIRM_IFSC + "*" + ConstValues.FIRM_BANK_BRANCH + "*" + ConstValues.CLIENT_BANK_NAME + "*" +
                                            ConstValues.CLIENT_BANK_ACCT + "*" + ConstValues.CLIENT_BANK_ACCOUNT_NO + "*" + ConstValues.CLIENT_BANK_IFSC + "*" + ConstValues.CLIENT_BANK_BRANCH + "*" + ConstValues.BRANCH_CODE +
                                            "*" + ConstValues.BRANCH_NAME + "*" + ConstValues.SUBBROKER_CODE + "*" + ConstValues.SUBBROKER_NAME + "*" + ConstValues.FAMILY_CODE + "*" + ConstValues.FAMILY_NAME + "*" + ConstValues.DC_FLAG + "*AD*RA*ID*" + ConstValues.BALANCE + "*" + ConstValues.PAN +
                                            "*" + ConstValues.SCHEME_NAME + "*" + ConstValues.ADDRESS + "*" + ConstValues.ADDRESS_COMMON + "*" + ConstValues.ADDRESS_COMMON + "*" + ConstValues.PIN + "*" + ConstValues.STATE + "*" +
                                            ConstValues.CITY + "*" + ConstValues.CLIENT_BIRTHDATE + "*" + ConstValues.RES + "*" + ConstValues.OFF + "*" + ConstValues.MOB + "*" + ConstValues.EMAIL + "*" + ConstValues.TRANSACTION_DATE +
                                            "*" + ConstValues.IT_FLAG + "*" + ConstValues.MF_FLAG + "*" + ConstValues.AS_DAYS + "*" + ConstValues.SEBI + "*" + ConstValues.SEBI1 + "*" + ConstValues.SEBI2 + "*" + ConstValues.ANGLE_SEL +
                                            "*" + ConstValues.MK_FROM_DATE + "*" + ConstValues.MK_TO_DATE + "*" + ConstValues.PO_FROM_DATE + "*" + ConstValues.PO_TO_DATE + "*" + ConstValues.AMT_FIL_FOR_CROSSYEAR + "*" + ConstValues.DC_FLAG + "*";
                                }
                                else
                                {
                                    columnValues = "*Dp_Id*Account_Num*" + ConstValues.FIRM_NO + "*" + ConstValues.FIRM_DATE + "*Session_Id*Payin_Date_FPAY*DPId*Account_Num*" + ConstValues.ADDRESS + "*" + ConstValues.CITY + "*" + ConstValues.STATE + "*" + ConstValues.PIN + "*" + ConstValues.ADDRESS_COMMON + "*" + ConstValues.CLIENT_NAME + "*" +
                                            ConstValues.BROKER_CODE + "*Branch_Code*SubBroker_Code*Family_Code*" + ConstValues.SCHEME_NAME + "*" + ConstValues.RES + "*" + ConstValues.OFF + "*" + ConstValues.MOB + "*" + ConstValues.EMAIL + "*NA*NA*NA*" + ConstValues.PAN + "*" +
                                            ConstValues.M_FLAG + "*" + ConstValues.I_FLAG + "*" + ConstValues.OPEN_DATE + "*" + ConstValues.CLOSE_DATE + "*" + ConstValues.TOTAL_PENDING_DVDND + "*NAV*" + ConstValues.AS_DAYS + "*Weight_FPAY*" + ConstValues.TOTAL_PENDING_PAID_DVDND + "*";
                                }

                                if (tcOption == "CROSSYEAR_AGEING")
                                {
                                    columnValuesWidth = "*0*25*20*15*15*0*100*100*15*15*15*100*15*15*15*15*30*15*30*15*100*15*50*0*0*0*0*0*0*0*0*10*0*100*75*75*75*20*20*20*20*100*15*15*20*30*20*0*0*0*0*0*0*0*0*0*";
                                }
                                else
                                {
                                    columnValuesWidth = "*0*25*20*15*15*0*0*25*25*100*35*15*15*15*87*50*50*0*50*50*50*50*50*75*15*15*50*20*100*100*100*100*10*15*0*75*30*30*";
                                }
                            }

                            // The CSV goes into a folder named after the saved file under the
                            // download path, and p_Error takes whatever status CreateCSVFile
                            // returns.
                            p_Error = CreateCSVFile(GetDebtCredtAnalysis_Param.Holder.Table, "", GetDebtCredtAnalysis_Param.DirectoryPath + lcXmlFileName + "/", columnNames, columnValues, columnValuesWidth, ConstValues.c_DELIMITED, ConstValues.c_CSV);
                            // Success is judged only by the first two characters of that status. A
                            // status shorter than two characters throws here and ends in the catch
                            // block.
                            if (p_Error.Substring(0, 2) == c_VAILDCHARS)
                            {
                                // The folder is zipped and returned immediately, so none of the
                                // option computation below runs when a saved XML was reused.
                                return Compressor.fnZipDataPath(lcXmlFileName, GetDebtCredtAnalysis_Param.DirectoryPath, "/");
                            }
                        }
                    }
                }

                // AGEINGASON fills only the holder table. No GridData is built, so its result
                // comes only from the background file.
                if (tcOption == "AGEINGASON")
                {
                    GetDebtCredtAnalysis_Param.Holder.Table = new evviLorClassLibrary(this.CurrentUser).Debtcredageing(
                                             tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tcDbfalias,
                                             tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5,
                                             tnTotaldays6, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12,
                                             tnAgeingasperLD, tcFirmfilter, out tcSebiageingdate, tnIncludepreviousyear);
                }
                else if (tcOption == "CROSSYEAR_AGEING")
                {
                    // Each flag is 1 when its code is blank and 0 when a code was supplied. Both
                    // flags are passed alongside the codes themselves.
                    int LnBrachWazeFlagForWs = string.IsNullOrWhiteSpace(tcBranchcode) ? 1 : 0;
                    int LnProdWazeFlagForWs = string.IsNullOrWhiteSpace(tcProductcode) ? 1 : 0;

                    GetDebtCredtAnalysis_Param.Holder.Table = new evviLorClassLibrary(this.CurrentUser).
                        Ageingacrossyear(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3,
                        tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4,
                        tnTotaldays5, tnTotaldays6, tdMarketDate, tdPoadate, tcFirmfilter, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10,
                        tnTotaldays11, tnTotaldays12, tnIncludepreviousyear, tnIgnorebounced, tnSebiAgeing, tnExcludeInstitution,
                        tnonlyReconciledentries, tnTerminalcodejoin, out tcCashpayindate, out tcFopayindate, tnIncludesetupaccount, tnAgeingonTransactiondate,
                            tcClientcode, tnTplus2days, out tcSebiageingdate, tnCreatedate,

                        LnBrachWazeFlagForWs, LnProdWazeFlagForWs, tcBranchcode, tcProductcode,
                        tcBeneficiarydpid, tcBeneficiarydpcode,
                        out tcSebiageingdateMalphodo, out tcCashpayindateMalphodo, out tcFopayindateMalphodo, tnTransfermodeclearance, tnAgeinginallbucket,
                        tnUserdefined1, tnUserdefined2, tnUserdefined3, tnUserdefined4);


                    // dtOutputbucketglob is still the empty table created at the top when it
                    // reaches getDrCranalysis here.
                    GridData = new BLL.evviLorClassLibrary(this.CurrentUser).getDrCranalysis(GetDebtCredtAnalysis_Param.Holder.Table, tcOption, dtOutputbucketglob);
                }
                else if (tcOption == "CUSPA_AGEING")
                {
                    // CuspaAgeing returns into dtOutputbucketglob, not the holder table. The
                    // holder table keeps whatever it already held: the fresh empty table, or rows
                    // from a saved XML whose CSV step did not return. It also passes the date
                    // strings by ref rather than out.
                    dtOutputbucketglob = new DAL.dalLDClassLibrary(this.CurrentUser).CuspaAgeing(
                                              tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3,
                                              tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring,
                                              tnTotaldays4, tnTotaldays5, tnTotaldays6, tdMarketDate, tdPoadate, tcFirmfilter,
                                              tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12,
                                              tnIncludepreviousyear, tnIgnorebounced, tnSebiAgeing, tnExcludeInstitution,
                                              tnonlyReconciledentries, tnTerminalcodejoin, ref tcCashpayindate, ref tcFopayindate,
                                              tnIncludesetupaccount, tnAgeingonTransactiondate, tcClientcode, tnTplus2days, ref tcSebiageingdate, tnCreatedate,

                                              string.IsNullOrWhiteSpace(tcBranchcode) ? 1 : 0,
                                               string.IsNullOrWhiteSpace(tcProductcode) ? 1 : 0, tcBranchcode, tcProductcode,
                                               tcBeneficiarydpid, tcBeneficiarydpcode, ref tcSebiageingdateMalphodo, ref tcCashpayindateMalphodo,
                                               ref tcFopayindateMalphodo, tnTransfermodeclearance, tnAgeinginallbucket);

                    // The grid is built from the holder table together with the bucket table just
                    // loaded.
                    GridData = new BLL.evviLorClassLibrary(this.CurrentUser).getDrCranalysis(GetDebtCredtAnalysis_Param.Holder.Table, tcOption, dtOutputbucketglob);
                }
                else if (tcOption == "DEBTOR_MINIMUM_AGEING")
                {
                    // Same blank-means-1 rule as the crossyear branch, recomputed under different
                    // names.
                    int lnBranchWiseFlag = string.IsNullOrWhiteSpace(tcBranchcode) ? 1 : 0;
                    int lnProductWiseFlag = string.IsNullOrWhiteSpace(tcProductcode) ? 1 : 0;

                    GetDebtCredtAnalysis_Param.Holder.Table = new evviLorClassLibrary(this.CurrentUser).
                        debtorminimumageing(lnBranchWiseFlag, lnProductWiseFlag, tcBranchcode, tcProductcode, tdTransactiondate,
                        tnTotaldays1, tnTotaldays2, tnTotaldays3, tnTotaldays4, tnTotaldays5, tnTotaldays6, tcSegment, tcDatastring, tcDatacriteria,
                        tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tnIgnorebounced, tnIncludepreviousyear);

                    GridData = new BLL.evviLorClassLibrary(this.CurrentUser).getDrCranalysis(GetDebtCredtAnalysis_Param.Holder.Table, tcOption, null);
                }
                else if (tcOption == "CROSSYEARAMOUNTFILTERDEBIT")
                {
                    // These locals exist only to feed AgeingBlockTemplate. It fills the summary
                    // and detail names through out parameters, and lbFlag is always passed as
                    // false.
                    bool lbFlag = false;
                    string lcSummaryName = string.Empty;
                    string lcDetailXml = string.Empty;

                    GetDebtCredtAnalysis_Param.Holder.Table = new evviLorClassLibrary(this.CurrentUser).
                        AgeingBlockTemplate(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3,
                        tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4,
                        tnTotaldays5, tnTotaldays6, tdMarketDate, tdPoadate, tcFirmfilter, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10,
                        tnTotaldays11, tnTotaldays12, tnIncludepreviousyear, lbFlag, out lcSummaryName, out lcDetailXml);

                    // The two file names from AgeingBlockTemplate are zipped into ExportFile under
                    // a name from getFileName. Its holder table can still trigger the background
                    // export below as well.
                    ExportFile = Compressor.createZip(bllBase.getFileName(), new string[] { lcSummaryName, lcDetailXml });
                }

                // This common tail runs for every option that reaches here. A non-empty holder
                // table always leads to a background write, whichever option filled it.
                if (GetDebtCredtAnalysis_Param.Holder.Table != null && GetDebtCredtAnalysis_Param.Holder.Table.Rows.Count > 0)
                {
                    ExportWorkerState Class_DoWork = new ExportWorkerState();
                    Class_DoWork.Context = GetDebtCredtAnalysis_Param;
                    // A fresh GUID after the fixed suffix keeps concurrent requests from writing
                    // to the same file name.
                    Class_DoWork.FileName = string.Concat(ConstValues.ZIP_FILE_NAME_SUFFIX, Guid.NewGuid().ToString());


                    // RunWorkerAsync returns at once, so this method returns before
                    // WriteTableToFile finishes. Exceptions raised inside that handler are not
                    // seen by the catch block below.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(Class_DoWork.WriteTableToFile);
                    worker.RunWorkerAsync();

                    // Resets the status, because a failed CSV attempt earlier may have left a
                    // different value in p_Error.
                    p_Error = FILE_UPLOAD;


                    // Only the name is returned: the suffix plus GUID plus the XML extension
                    // constant. The file may not exist yet when the caller receives it.
                    return new Model.clsZipFile { ZipName = string.Concat(Class_DoWork.FileName, ConstValues.c_XMLEXTENSION) };

                }
                else
                {
                    // An empty or missing table returns null even when GridData or ExportFile was
                    // filled above, as in the CUSPA_AGEING and CROSSYEARAMOUNTFILTERDEBIT paths.
                    return null;
                }

            }
            catch (Exception ex)
            {
                // The exception message goes between the log prefix and the previous p_Error text.
                // The error log records the method name, the data string and the user name.
                p_Error = CUSTOM_EXCPTN_LOGPREFIX + ex.Message + p_Error;
                WriteToErrorLog(ex.Message, ex.StackTrace, MethodBase.GetCurrentMethod().Name, tcDatastring, p_UserName);
                return null;
            }
        }
    }
}
