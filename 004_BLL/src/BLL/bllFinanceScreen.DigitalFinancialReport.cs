/*
 * Produces the digital financial statement: it loads firm and setup data, fetches client rows and
 * statement rows with filters and angle codes derived from the criteria, renames their columns to
 * the report's upper-case names and hands them, with a segment-confirmation table, to
 * BuildVoucherFiles, which returns the generated file paths. An "LPR" option instead writes one
 * CSV per client, zips them and returns early. A "PRINT" option also returns an e-mail status list
 * through the out parameter. The filter objects passed in are changed along the way, and on
 * failure the error is logged and rethrown.
 */
#region USING
using Reports;
using DocumentFormat.OpenXml.Presentation;
using iTextSharp.text.pdf;
using Microsoft.VisualBasic;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Permissions;
using System.Web;

#endregion

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Returns the list of output files; _ClientDet holds the compressed print status list when
        /// print rows exist, otherwise an empty clsZipFile.
        /// </summary>
        public List<String> GetFinancialReportNameDig(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinanceGridCriteria, bool IsLedgerTableUsed, out Model.clsZipFile _ClientDet)
        {
            evviLorClassLibrary objbllLDClassLibrary;
            DAL.dalLDClassLibrary objdalLDClassLibrary;
            DataSet _ds = null;
            int _key = 0;
            try
            {
                // The out parameter is assigned first, so every normal return path leaves it set.
                _ClientDet = new Model.clsZipFile();

                string dirxmlname = string.Format("bllFinanceScreen_getFinancialReportName_{0}.xml", Guid.NewGuid());

                #region "Declaration"
                DataTable dtFinalData = new DataTable();
                string activeClientWhereCondition = string.Empty;
                DataSet ds = new DataSet();
                List<string> filepathshowinNew = new List<string>();
                DataTable dtclientdata = new DataTable();
                DataTable dtstatementdata = new DataTable();
                DataTable dtintlt = new DataTable();
                DataTable dtFirmData = new DataTable();
                DataTable dtschemaData = new DataTable();
                objbllLDClassLibrary = new evviLorClassLibrary(CurrUserObj); objdalLDClassLibrary = new DAL.dalLDClassLibrary(CurrUserObj);
                // Firm master and setup parameters are loaded up front; they are copied into the
                // FirmMaster and SetupParameters tables that go to BuildVoucherFiles.
                DataTable dtFirm = objbllLDClassLibrary.getFirmCreationMaster();
                DataTable dtschemaAdd = objbllLDClassLibrary.getsetupparameters(0, 1);
                string fnCMEBranchList = objdalLDClassLibrary.BranchFilter();
                DataTable dtclientprint = new DataTable();
                DataTable dtint = new DataTable();
                DataSet dsfinstatement = new DataSet();
                DataTable dtclientsegactivate = new DataTable();
                #endregion "Declaration"
                string firmcode = "";
                if (objFinanceFilterCriteria.EntireAccounts != 1)
                {
                    switch (1)
                    {
                        case 1:
                            // For a partial account selection the trimmed strSub also becomes
                            // firmcode, which is later appended to strMain and passed as the main
                            // filter of the client query.
                            firmcode = objFinanceGridCriteria.strSub.Trim();
                            break;
                    }
                    objFinanceGridCriteria.strSub = firmcode;
                }
                else if (objFinanceFilterCriteria.EntireAccounts == 1)
                {
                    // For all accounts the sub filter is cleared, firmcode takes the group name
                    // when group selection is on, and the statement angle becomes 9 without margin
                    // or 19 with margin.
                    objFinanceGridCriteria.strSub = "";
                    if (objFinanceFilterCriteria.GroupSelection == 1)
                        firmcode += objFinanceFilterCriteria.GroupName;
                    if ((objFinanceFilterCriteria.GroupSelection == 1 && objFinanceFilterCriteria.IncludeMargin == 0))
                        objFinanceGridCriteria.AngleSelection = 9;
                    else if ((objFinanceFilterCriteria.GroupSelection == 1 && objFinanceFilterCriteria.IncludeMargin == 1))
                        objFinanceGridCriteria.AngleSelection = 19;

                    if (objFinanceGridCriteria.OptionType == "DETAIL")
                    {
                        firmcode = firmcode.Replace(" Cli_AcTotal_Ac as Firm_Code ", " Cli_AcTotal_Ac as Firm_Code ");
                    }

                }
                // Margin forces the client angle to 3 before the detail mapping below reads it.
                if (objFinanceFilterCriteria.IncludeMargin == 1)
                    objFinanceFilterCriteria.AngleSelectionClient = 3;

                int intAngleSelection = objFinanceFilterCriteria.AngleSelectionClient;
                if (objFinanceGridCriteria.OptionType == "DETAIL")
                {
                    // Detail mode adds 100 to the known client angles, for example 3 becomes 103;
                    // any other angle is passed through unchanged.
                    switch (objFinanceFilterCriteria.AngleSelectionClient)
                    {
                        case 1:
                            intAngleSelection = 101;
                            break;
                        case 3:
                            intAngleSelection = 103;
                            break;
                        case 9:
                            intAngleSelection = 109;
                            break;
                        case 19:
                            intAngleSelection = 119;
                            break;
                    }
                    objFinanceGridCriteria.strSub = objFinanceGridCriteria.strSub.Replace(" and ", " and ");
                    firmcode = firmcode.Replace(" and ", " and ");
                }
                // Order flag is 0 when ReportOrderBy is "ACNTCODE" and 1 otherwise; firmcode is
                // sent as the main filter.
                dtclientprint = new bllFinanceScreen(CurrUserObj).getClientprintinformation(objFinanceGridCriteria.strSub, objFinanceGridCriteria.ReportOrderBy == "ACNTCODE" ? 0 : 1, objFinanceFilterCriteria.StartDate, objFinanceFilterCriteria.EndDate, objFinanceFilterCriteria.OnlyClient, intAngleSelection, objFinanceFilterCriteria.tnParticularExchange, objFinanceFilterCriteria.ExchangeName, firmcode, objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.tnEconfirmFlag, objFinanceGridCriteria.tnOnlyactiveclients);
                // Each rename drops the _PRINT form of an opening-balance column and is guarded,
                // so missing columns are simply skipped.
                if (dtclientprint.Columns.Contains("NET_BEGANTOT_PRINT"))
                {
                    dtclientprint.Columns["NET_BEGANTOT_PRINT"].ColumnName = "NET_BEGAN";
                }
                if (dtclientprint.Columns.Contains("PRES_BEGANTOT_PRINT"))
                {
                    dtclientprint.Columns["PRES_BEGANTOT_PRINT"].ColumnName = "PRES_BEGAN";
                }
                if (dtclientprint.Columns.Contains("MARG_BEGANTOT_PRINT"))
                {
                    dtclientprint.Columns["MARG_BEGANTOT_PRINT"].ColumnName = "MARG_BEGAN";
                }
                if (dtclientprint.Columns.Contains("IMPL_BEGANTOT_PRINT"))
                {
                    dtclientprint.Columns["IMPL_BEGANTOT_PRINT"].ColumnName = "PTS_BEGAN";
                }
                if (dtclientprint.Columns.Contains("BEGANTOT_ADJ_PRINT"))
                {
                    dtclientprint.Columns["BEGANTOT_ADJ_PRINT"].ColumnName = "BEGANTOT_ADJ";
                }
                if (dtclientprint.Columns.Contains("ARIMPLMTOT_BEG_PRINT"))
                {
                    dtclientprint.Columns["ARIMPLMTOT_BEG_PRINT"].ColumnName = "IMPOBLIGATION_BEGAN";
                }
                if (dtclientprint.Columns.Contains("BEGANTOT_PRINT"))
                {
                    dtclientprint.Columns["BEGANTOT_PRINT"].ColumnName = "BEGANTOT";
                }

                // The caller's original strMain is kept here before strMain is extended below; it
                // feeds the segment query in confirmation mode.
                string FirmCode = objFinanceGridCriteria.strMain;

                string searchstring = objFinanceGridCriteria.strSub;
                if (dtclientprint.Rows.Count > 0)
                {
                    // Only the PRINT option keeps a copy of the client rows for the e-mail status
                    // list built at the end.
                    if (objFinanceGridCriteria.OptionName == "PRINT")
                        dtFinalData.Merge(dtclientprint);

                    DataTable dtexchangesegment;
                    int ipagesize;
                    // For all accounts strMain becomes firmcode; otherwise firmcode is appended
                    // with its Firm_Code column written in the form the option type uses.
                    if (objFinanceFilterCriteria.EntireAccounts == 1)
                    {
                        objFinanceGridCriteria.strMain = firmcode;
                    }
                    else
                    {
                        string sreplace = string.Empty;
                        if (objFinanceGridCriteria.OptionType == "DETAIL")
                            sreplace = firmcode.Replace("Firm_Code", " Cli_AcTotal_Ac as Firm_Code ");
                        else
                            sreplace = firmcode.Replace(" Cli_AcTotal_Ac as Firm_Code ", "Firm_Code");
                        objFinanceGridCriteria.strMain += sreplace;
                    }

                    // The client-only condition uses Cli_Typ for angle 13 and Nfirmtype for other
                    // angles.
                    if (objFinanceFilterCriteria.OnlyClient == 1)
                    {
                        if (objFinanceGridCriteria.AngleSelection == 13)
                            objFinanceGridCriteria.strMain += " and Cli_Typ='C'  ";
                        else
                            objFinanceGridCriteria.strMain += " and Nfirmtype ='C' ";
                    }

                    // For a partial selection at angle 13 the transaction date column name is
                    // switched to Cli_Date.
                    if (objFinanceFilterCriteria.EntireAccounts == 0)
                    {
                        if (objFinanceGridCriteria.AngleSelection == 13)
                        {
                            objFinanceGridCriteria.strMain = objFinanceGridCriteria.strMain.Replace("Ttran_Date", "Cli_Date");
                            objFinanceGridCriteria.strMain = objFinanceGridCriteria.strMain.Replace("tt.Ttran_Date", "Cli_Date");
                        }
                    }

                    if (objFinanceGridCriteria.OptionType == "DETAIL")
                    {
                        // Detail mode maps statement angle 3 to 103 and 13 to 113; this runs after
                        // the checks against 13 above, which therefore still see the unmapped
                        // value.
                        switch (objFinanceGridCriteria.AngleSelection)
                        {
                            case 3:
                                objFinanceGridCriteria.AngleSelection = 103;
                                break;
                            case 13:
                                objFinanceGridCriteria.AngleSelection = 113;
                                break;
                        }
                    }

                    // A single space goes in the substring slot, and ShowLedgerDetails is passed
                    // through, unlike the other callers, which pass 0.
                    dsfinstatement = new bllFinanceScreen(CurrUserObj).getFinstatementWindow(objFinanceGridCriteria.StartDate, objFinanceGridCriteria.EndDate, objFinanceGridCriteria.IgnoreFirmNumber, objFinanceGridCriteria.AngleSelection, objFinanceGridCriteria.DataSessionID, objFinanceGridCriteria.strBackEnd, objFinanceGridCriteria.strDbFalias, objFinanceGridCriteria.strMain, " ", objFinanceGridCriteria.IgnoreStartDate, objFinanceGridCriteria.IgnoreExchange, objFinanceGridCriteria.PerticularExchange, objFinanceGridCriteria.ExchangeName, objFinanceGridCriteria.PerticularBranch, objFinanceGridCriteria.BranchCode, objFinanceGridCriteria.FirmCodes, objFinanceGridCriteria.tnEconfirmFlag, objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.PreFinancialYear, objFinanceFilterCriteria.ShowLedgerDetails);


                    // LPR output: for each client, the statement rows whose Cli_Code matches are
                    // written as a CSV in a folder named after the client code, all CSVs are
                    // zipped under one temporary name, and only the zip name is returned, so the
                    // renaming, confirmation and print-status steps below are skipped.
                    if (objFinanceGridCriteria.OptionName == "LPR")
                    {

                        string dirdownloadpath = bllBase.getDownloadPath("", false);
                        string tempfilename = bllBase.getFileName();
                        List<string> listFile = new List<string>();
                        foreach (DataRow dr in dtclientprint.Rows)
                        {
                            String ClientCode = Convert.ToString(dr["Cli_Code"]).Trim();
                            // The match uses trimmed codes on both sides; clients with no
                            // statement rows get no CSV.
                            var dttest = dsfinstatement.Tables[0].AsEnumerable().Where(r => Convert.ToString(r.Field<string>("Cli_Code")).Trim() == ClientCode).AsEnumerable();
                            if (dttest.ToList().Count > 0)
                            {
                                DataTable dtintmargindatatable = dttest.CopyToDataTable();

                                bool isCSV = true;
                                string sDelimiter = ",";
                                string sDateFormat = "ddMMyyyy";
                                string sDisplayDateFormat = "dd-MMMM-yyyy";
                                string sResFilePath = dirdownloadpath + ClientCode + @"\" + tempfilename + ".csv";

                                bllCommon.CreateCSVFile(dtintmargindatatable, "", sResFilePath, sDelimiter, sDateFormat, sDisplayDateFormat, "Quaderex", "Telvidex", isCSV, "", "", "", true, false, "", false);

                                listFile.Add(sResFilePath);
                            }
                        }

                        Model.clsZipFile crmt = Compressor.createZip(tempfilename, listFile.ToArray());
                        listFile = new List<string>();
                        listFile.Add(tempfilename + ".zip");
                        tempfilename = null;
                        dirdownloadpath = null;

                        //clearing objects
                        dtclientprint.Rows.Clear();
                        dtclientprint.Columns.Clear();
                        dtclientprint.Dispose();
                        dtclientprint = null;
                        return listFile;
                    }

                    // Every renamed column must exist in the statement result, since the indexer
                    // yields null for an unknown name and the assignment would then fail.
                    dsfinstatement.Tables[0].Columns["gen_amountop_dr"].ColumnName = "GEN_AMOUNT_OP_DR";
                    dsfinstatement.Tables[0].Columns["gen_amountop_cr"].ColumnName = "GEN_AMOUNT_OP_CR";
                    dsfinstatement.Tables[0].Columns["Scm_SchemaName"].ColumnName = "FIRMGROUP_CODE";
                    dsfinstatement.Tables[0].Columns["Exch_Prefix"].ColumnName = "EXCHANGE_PREFIX";
                    dsfinstatement.Tables[0].Columns["Brn_Code"].ColumnName = "BRANCH_CODE";
                    dsfinstatement.Tables[0].Columns["Scm_SetupType"].ColumnName = "SCM_SETUPTYPE";
                    dsfinstatement.Tables[0].Columns["Exch_ExchId"].ColumnName = "EXCHANGE_ID";
                    dsfinstatement.Tables[0].Columns["Exch_SegmentID"].ColumnName = "SEGMENT_ID";
                    dsfinstatement.Tables[0].Columns["segmentname"].ColumnName = "SEGMENT_NAME";
                    dsfinstatement.Tables[0].Columns["GEN_SEGMENTBROK_LMARGIN"].ColumnName = "GEN_SEGMENTBROK_LEDGER_LMARGIN";
                    dsfinstatement.Tables[0].Columns["Cli_RegAdd1"].ColumnName = "CLIENT_REGADDRESS1";
                    dsfinstatement.Tables[0].Columns["Cli_RegAdd2"].ColumnName = "CLIENT_REGADDRESS2";
                    dsfinstatement.Tables[0].Columns["Cli_Code"].ColumnName = "FIRM_CODE";

                    // The renamed tables are copied because the source tables belong to other
                    // DataSets; each copy is given the table name BuildVoucherFiles receives.
                    dtint = dsfinstatement.Tables[0].Copy();
                    dtclientprint.Columns["Cli_Code"].ColumnName = "CLIENT_CODE";
                    dtclientprint.Columns["Cli_Name"].ColumnName = "CLIENT_NAME";
                    dtclientprint.Columns["Cli_RegAdd3"].ColumnName = "CLIENT_REGADDRESS3";
                    dtclientprint.Columns["Cli_RegCity"].ColumnName = "CLIENT_REGCITY";
                    dtclientprint.Columns["Cli_RegPincode"].ColumnName = "CLIENT_REGPINCODE";
                    dtclientprint.Columns["Cli_RegState"].ColumnName = "CLIENT_REGSTATE";
                    dtclientdata = dtclientprint.Copy();
                    dtclientdata.TableName = "ClientDetails";
                    dtstatementdata = dtint.Copy();
                    dtstatementdata.TableName = "StatementDetails";
                    dtFirmData = dtFirm.Copy();
                    dtFirmData.TableName = "FirmMaster";
                    dtschemaData = dtschemaAdd.Copy();
                    dtschemaData.TableName = "SetupParameters";
                    // The second result table of the statement query supplies the exchange segment
                    // data.
                    dtexchangesegment = dsfinstatement.Tables[1].Copy();

                    // Confirmation mode fetches segment activation rows using a condition built
                    // from firmcode for all accounts or from the saved sub filter otherwise, with
                    // date column names adjusted to the angle.
                    if (System.Convert.ToInt16(objFinanceFilterCriteria.FinConfirmation) == 1)
                    {
                        string activeClientWhereCondition1 = string.Empty;
                        if (objFinanceFilterCriteria.EntireAccounts == 1)
                        {
                            activeClientWhereCondition1 = firmcode;
                            if (objFinanceFilterCriteria.OnlyClient == 1)
                                activeClientWhereCondition1 += " and Nfirmtype ='C' ";
                        }
                        else
                        {
                            if (activeClientWhereCondition.Length > 0)
                                activeClientWhereCondition1 = objFinanceGridCriteria.strMain.Replace(activeClientWhereCondition, " ");
                            else
                                activeClientWhereCondition1 = searchstring;

                            if (objFinanceGridCriteria.AngleSelection == 13)
                            {
                                activeClientWhereCondition1 = activeClientWhereCondition1.Replace("Cli_Date", "Cli_Date");
                                activeClientWhereCondition1 = activeClientWhereCondition1.Replace("ltClient_Ledger.Cli_Date", "tc.Cli_Date");
                            }
                            else
                                activeClientWhereCondition1 = activeClientWhereCondition1.Replace("Ttran_Date", "Cli_Date");
                        }

                        // This value is passed as the angle argument of getclientsegactivate: 2
                        // normally, 4 when margin is included.
                        int tnEconfirmFlag = 2;
                        if (objFinanceFilterCriteria.IncludeMargin == 1)
                            tnEconfirmFlag = 4;

                        // The saved main filter gets the tt. prefix on its date, has Cli_Typ 'T'
                        // turned into 'C', and is then emptied whenever the built condition has
                        // text, so only one of the two filters reaches the query.
                        FirmCode = FirmCode.Replace("Ttran_Date", "tt.Ttran_Date");
                        FirmCode = FirmCode.Contains("Cli_Typ = 'T'") ? FirmCode.Replace("Cli_Typ = 'T'", "Cli_Typ = 'C'") : FirmCode;
                        FirmCode = string.IsNullOrWhiteSpace(activeClientWhereCondition1) ? FirmCode : "";

                        dtclientsegactivate = new bllFinanceScreen(CurrUserObj).getclientsegactivate(tnEconfirmFlag, 0, " ", activeClientWhereCondition1, FirmCode, "TT_EXCH_CODE", objFinanceFilterCriteria.StartDate, objFinanceFilterCriteria.EndDate, objFinanceFilterCriteria.tnParticularExchange, objFinanceFilterCriteria.ExchangeName, objFinanceGridCriteria.tnEconfirmFlag, objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.tnOnlyactiveclients);
                        dtintlt = dtclientsegactivate.Copy();

                        dtintlt.TableName = "ClientSegmentFilter";
                    }
                    else
                    {
                        List<Model.ClientSegmentSC> ListClientSegment = new List<Model.ClientSegmentSC>();
                        // When confirmation is off an empty ClientSegmentSC list is turned into a
                        // table, so ClientSegmentFilter still exists with that model's columns and
                        // no rows.
                        DataTable dtlist = XmlFileWriter.ListToDataTable<Model.ClientSegmentSC>(ListClientSegment);
                        dtintlt = dtlist.Copy();

                        dtintlt.TableName = "ClientSegmentFilter";
                    }


                    // Page size defaults to 200; a non-blank FinStatementPageSize setting replaces
                    // it, and Convert.ToInt32 throws if that setting is not numeric.
                    ipagesize = 200;
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "FinStatementPageSize")))
                        ipagesize = System.Convert.ToInt32(bllBase.WebConfigVal(CurrUserObj, "FinStatementPageSize"));


                    // CLIENT_CODE and FIRM_CODE are the key columns renamed above, linking client
                    // details to statement rows.
                    filepathshowinNew = BuildVoucherFiles(ipagesize, dtstatementdata, dtintlt, dtFirmData, dtschemaData, dtclientdata, "CLIENT_CODE", "RPT_FINANCIALREPORT", "FIRM_CODE", bllBase.getFileName(), "LOGO", dtexchangesegment);

                }
                // The print rows are renamed to the column names fnEmailStatusSC is given, and its
                // status list is compressed into the out parameter.
                if (dtFinalData != null && dtFinalData.Rows.Count > 0)
                {
                    dtFinalData.Columns["Cli_Code"].ColumnName = "FIRM_CODE";
                    dtFinalData.Columns["Cli_Name"].ColumnName = "CLIENT_NAME";
                    dtFinalData.Columns["Cli_MobilePagerNo"].ColumnName = "CLIENT_MOBILE1";

                    List<Model.EmailLogGrid> ClientDet = new List<Model.EmailLogGrid>();

                    ClientDet = new bllIntialMarginStatement(CurrUserObj).fnEmailStatusSC(dtFinalData, "To Print Statements");
                    _ClientDet = Compressor.Execute<List<Model.EmailLogGrid>>(ClientDet, true, false, "");
                }

                /*clearing of objects*/
                ds.Clear();
                ds.Dispose();
                ds = null;
                // Every table is cleared, disposed and nulled before returning; dtFinalData is
                // still referenced here, so it must stay non-null on this path.
                dsfinstatement.Clear();
                dsfinstatement.Dispose();
                dsfinstatement = null;
                dtclientprint.Rows.Clear();
                dtclientprint.Columns.Clear();
                dtclientprint.Dispose();
                dtclientprint = null;
                dtFinalData.Rows.Clear();
                dtFinalData.Columns.Clear();
                dtFinalData.Dispose();
                dtFinalData = null;
                dtclientdata.Rows.Clear();
                dtclientdata.Columns.Clear();
                dtclientdata.Dispose();
                dtclientdata = null;
                dtstatementdata.Rows.Clear();
                dtstatementdata.Columns.Clear();
                dtstatementdata.Dispose();
                dtstatementdata = null;
                dtintlt.Rows.Clear();
                dtintlt.Columns.Clear();
                dtintlt.Dispose();
                dtintlt = null;
                dtFirmData.Rows.Clear();
                dtFirmData.Columns.Clear();
                dtFirmData.Dispose();
                dtFirmData = null;
                dtschemaData.Rows.Clear();
                dtschemaData.Columns.Clear();
                dtschemaData.Dispose();
                dtschemaData = null;
                dtFirm.Rows.Clear();
                dtFirm.Columns.Clear();
                dtFirm.Dispose();
                dtFirm = null;
                dtschemaAdd.Rows.Clear();
                dtschemaAdd.Columns.Clear();
                dtschemaAdd.Dispose();
                dtschemaAdd = null;
                dtint.Rows.Clear();
                dtint.Columns.Clear();
                dtint.Dispose();
                dtint = null;
                dtclientsegactivate.Rows.Clear();
                dtclientsegactivate.Columns.Clear();
                dtclientsegactivate.Dispose();
                dtclientsegactivate = null;

                // The parameters are nulled locally only; the caller's objects keep the changes
                // made above.
                objFinanceFilterCriteria = null;
                objFinanceGridCriteria = null;

                return filepathshowinNew;
            }
            catch (Exception ex)
            {
                // The log line holds the start and end dates, the message and the stack trace; _ds
                // is never assigned in this method, so the XML dump is skipped, and the exception
                // is rethrown.
                XmlFileWriter.FileWrite("getFinancialReportName", objFinanceFilterCriteria.StartDate.ToString() + "," + objFinanceFilterCriteria.EndDate.ToString() + "," + ex.Message + "," + ex.StackTrace);
                string dirname = string.Format("bllFinanceScreen_getFinancialReportName_{0}_{1}.xml", Convert.ToChar(_key), Guid.NewGuid());
                string dirxmlname = string.Format("{0}{1}", bllBase.getDownloadPath("", false), dirname);
                if (_ds != null)
                    _ds.WriteXml(dirxmlname, System.Data.XmlWriteMode.WriteSchema);
                throw ex;
            }
        }

        /// <summary>
        /// Returns a new table whose first column, IdCSV, numbers the merged rows 1, 2, 3 and so
        /// on, because the input lacks that column and the seed is 1; the input's columns follow
        /// it, and IdCSV is read-only.
        /// </summary>
        private DataTable AddRowNumber(DataTable inputDt)
        {
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("IdCSV", typeof(int));
            dt.Columns.Add(dc);
            dc.AutoIncrement = true;
            dc.AutoIncrementSeed = 1;
            dc.ReadOnly = true;
            dt.Merge(inputDt);
            return dt;
        }
    }
}
