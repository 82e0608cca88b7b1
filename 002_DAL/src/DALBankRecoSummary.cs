/*
 * Produces one of several bank, fund, ledger-balance and daily-analysis reports, chosen by the
 * option code in tcOptiontyp, and returns it as a DataTable. Each branch calls one external report
 * routine with the shared ldLibrary object and then turns ldLibrary.gcErrormessage into an
 * exception through ErrorHelper.HasError. Most branches also write a start entry with
 * OptionHistory under category "BANC" or "INFO". Only the ODBAD branch switches the user's
 * financial year and reconnects. The finally block of BankrecoSummary restores the year and calls
 * DBConnection.Kill on every path. ExportExcBankAccBal writes a bank balance export into the
 * download folder and also kills the connection when done.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Web;
using System.Web.Security;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data.Common;


namespace DAL
{
    public partial class dalBankRecoSummary
    {
        #region Object Declaration
        string result;
        modUser objUser;
        #endregion





        /// <summary>
        /// bank reco summary
        /// </summary>
        public DataTable BankrecoSummary(DateTime tdRecouptodate, int tnRecomade, string tcOptiontyp,
                      int tnAngleselection,
                      int tnIncludemarginaccount,
                      int tnReconciledbalanceonly,
                      int tnIncludebenmarginaccount,
                      DateTime tdMarketdate, int tnInExAsVal,
                      string tcOperation, string tcReportingexchangecode, int tnExcludecustodian,
                      string tcReportingexchangesegment,
                      int tnIncludebentopoolstk, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, int tnIncludecashcollateral,
            int tnIncludeInstclient, int tnExcludebill, int tnExcludePro, string tcOtherchargecode, string tcClearingcode, string tcTurnovercode, string tcExchangefilter, int tnDaytodaypledge, string tcCommodityfirmnumber
            , string PreFinancialYear, int tnMg13varfile
            )
        {
            // An option code that matches no branch leaves this null, and null is what gets
            // returned.
            DataTable po_table_aRecords = null;
            // Saved before any branch runs so the finally block can restore it, whichever branch
            // ran and whether or not it threw.
            var l_cfinyear = this.CurrUserObj.FinancialYear;


            try
            {


                // The option codes are compared with string.Equals, which is ordinal and
                // case-sensitive, so "odre" or a code with surrounding spaces matches no branch.
                if (tcOptiontyp.Equals("ODRE"))
                {

                    // Dates in the log text use two-digit day and month and a four-digit year. In
                    // this branch tdBentopoolenddate serves as the report's end date.
                    var action = "Upto Date:" + tdRecouptodate.ToString("dd-MM-yyyy") + ";" + "Report  Upto Date:" + tdBentopoolenddate.ToString("dd-MM-yyyy");

                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, 2753, "Start", "", "", 0);

                    // Both dates are passed with .Date, so any time of day is dropped before the
                    // report runs.
                    po_table_aRecords = new Inspection.Inspectionofbooksofaccounts().Feesplusturnpluscharge(tdRecouptodate.Date, tdBentopoolenddate.Date, this.ldLibrary, tnIncludebenmarginaccount, tcReportingexchangecode, tnAngleselection, tcOtherchargecode, tcClearingcode, tcTurnovercode, tcExchangefilter);

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);
                }

                else if (tcOptiontyp.Equals("ODBAD"))
                {

                    #region PreFinYear

                    // Only this branch honours PreFinancialYear. The other options always run
                    // against the year the user is already on.
                    if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != this.CurrUserObj.FinancialYear)
                    {
                        var l_cDataString_local = this.CurrUserObj.DataString;
                        this.CurrUserObj.FinancialYear = PreFinancialYear;
                        DBConnection.Initconnection(this.CurrUserObj, ldLibrary);
                    }
                    #endregion

                    var action = "Open Upto Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, 1675, "Start", "", "", 0);

                    Bankreco.bkreco objbankreco = new Bankreco.bkreco();
                    po_table_aRecords = objbankreco.Bankrecosum(tdRecouptodate, tnRecomade, ldLibrary);

                    // The year is reset immediately after the call, before the error check, so a
                    // thrown error does not leave the user on the previous year.
                    ldLibrary.gcFinancialyear = l_cfinyear;

                    #region Prefinyear
                    this.CurrUserObj.FinancialYear = l_cfinyear;
                    #endregion

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);
                }

                else if (tcOptiontyp.Equals("ODBB"))
                {

                    po_table_aRecords = new Inspection.Inspectionofbooksofaccounts().bankbalancesummary(ldLibrary, tdRecouptodate);

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);
                }
                else if (tcOptiontyp.Equals("ODSFM") || tcOptiontyp.Equals("ODSFPr") || tcOptiontyp.Equals("ODSFO"))
                {
                    string action = string.Empty;
                    Int32 actioncode = 0;
                    // The log text and action code are filled in by whichever inner branch matches
                    // and are then used by the single OptionHistory call below.
                    jalletro.Sebienreport objrep = new jalletro.Sebienreport();
                    if (tcOptiontyp.Equals("ODSFM"))
                    {
                        po_table_aRecords = objrep.FundsforMarginpurpose(tdRecouptodate, tnRecomade, ldLibrary, tnAngleselection, tnIncludebenmarginaccount, tnReconciledbalanceonly, tnIncludemarginaccount, tnInExAsVal, tnExcludecustodian, tnMg13varfile);
                        action = "Open Upto Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                        actioncode = 2624;
                    }
                    else if (tcOptiontyp.Equals("ODSFPr"))
                    {
                        po_table_aRecords = objrep.FundsforProppurpose(tdRecouptodate, tnRecomade, ldLibrary, tnAngleselection, tnIncludebenmarginaccount, tnInExAsVal, tnIncludemarginaccount, tnExcludecustodian, tnMg13varfile);
                        action = "VaR as on:" + tdRecouptodate.ToString("dd-MM-yyyy");
                        actioncode = 2634;
                    }

                    else if (tcOptiontyp.Equals("ODSFO"))
                    {
                        po_table_aRecords = objrep.FundsforOwnpurpose(tdRecouptodate, tnRecomade, ldLibrary, tnAngleselection, tnIncludebenmarginaccount, tnInExAsVal, tnExcludecustodian);
                        action = "Total Pledge as on:" + tdRecouptodate.ToString("dd-MM-yyyy");
                        actioncode = 2623;
                    }

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);

                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, actioncode, "Start", "", "", 0);



                }

                else if (tcOptiontyp.Equals("ODBSEFB"))
                {
                    string action = "Reco Upto Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, 2627, "Start", "", "", 0);

                    jalletro.Sebienreport objsebienreport = new jalletro.Sebienreport();
                    po_table_aRecords = objsebienreport.JalletroLedgerbalance(tdRecouptodate, tnRecomade, ldLibrary, tnAngleselection, tnIncludemarginaccount, tnReconciledbalanceonly);

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);
                }
                else if (tcOptiontyp.Equals("ODDCBR"))
                {
                    string action = "Upto Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, 2692, "Start", "", "", 0);

                    jalletro.Sebienreport objsebienreport = new jalletro.Sebienreport();
                    po_table_aRecords = objsebienreport.DebtorCreditorLedgerbalance(tdRecouptodate, ldLibrary, tnAngleselection, tnIncludemarginaccount, tnExcludebill);

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);
                }
                else if (tcOptiontyp.Equals("ODBSECA"))
                {

                    string action = "Upto Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, 2632, "Start", "", "", 0);

                    jalletro.Sebienreport objsebienreport = new jalletro.Sebienreport();
                    po_table_aRecords = objsebienreport.BseClientAssets(tdRecouptodate, ldLibrary, tnRecomade, tnIncludemarginaccount, tnReconciledbalanceonly, tnInExAsVal, tnIncludebenmarginaccount, tnAngleselection, tnExcludecustodian, tnExcludePro, tnMg13varfile);

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);

                }
                else if (tcOptiontyp.Equals("ODBSECF"))
                {
                    string action = "Upto Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, 2633, "Start", "", "", 0);

                    jalletro.Sebienreport objsebienreport = new jalletro.Sebienreport();
                    po_table_aRecords = objsebienreport.BseClientFunds(tdRecouptodate, ldLibrary, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcOperation, tnRecomade, tnInExAsVal, tcReportingexchangecode
                  , tcReportingexchangesegment, tnIncludebentopoolstk, tdBentopoolstartdate, tdBentopoolenddate, tnIncludecashcollateral, tnIncludeInstclient, tnDaytodaypledge, tcCommodityfirmnumber);

                    result = ldLibrary.gcErrormessage;
                    // The text "Execution success" is excluded explicitly, so for this option that
                    // message never raises an exception, whatever HasError would say about it.
                    if (result != "Execution success" && ErrorHelper.HasError(result))
                        throw new Exception(result);


                }
                else if (tcOptiontyp.Equals("ODCFDEU"))
                {

                    string action = "Upto Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, 2665, "Start", "", "", 0);

                    jalletro.Sebienreport objsebienreport = new jalletro.Sebienreport();
                    po_table_aRecords = objsebienreport.CommodityClientFunds(tdRecouptodate, ldLibrary, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcOperation, tnRecomade, tnInExAsVal, tcReportingexchangecode
                        , tnIncludecashcollateral, tnExcludecustodian, tnIncludebentopoolstk, tdBentopoolstartdate, tdBentopoolenddate);


                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);


                    // This branch also saves the table as XML, named from tcOperation, "QIRCOM"
                    // and bllBase.getFileName(). The file is written only after the error check
                    // has passed.
                    XmlFileWriter.DataTableToXml(po_table_aRecords, tcOperation + "QIRCOM" + bllBase.getFileName(), true);
                }

                else if (tcOptiontyp.Equals("DIAEX"))
                {
                    // DIAEX and DIANSE call DailynoofUniqaccounts with identical arguments and
                    // differ only in the action code they log.
                    var action = "Downloaded Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("INFO", action, 2724, "Start", "", "", 0);

                    bitools.Bitools objBitool = new bitools.Bitools();
                    po_table_aRecords = objBitool.DailynoofUniqaccounts(tdRecouptodate, tdMarketdate, ldLibrary, tnIncludebenmarginaccount, tcReportingexchangecode, tnAngleselection);

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);

                    // The table is named from the angle selection; for example, tnAngleselection 2
                    // gives "NOUNIQACC2". The null check skips naming when the routine returned no
                    // table.
                    if (po_table_aRecords != null)
                        po_table_aRecords.TableName = "NOUNIQACC" + Convert.ToString(tnAngleselection);
                }
                else if (tcOptiontyp.Equals("DIANSE"))
                {
                    var action = "Downloaded Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("INFO", action, 2722, "Start", "", "", 0);

                    bitools.Bitools objBitool = new bitools.Bitools();
                    po_table_aRecords = objBitool.DailynoofUniqaccounts(tdRecouptodate, tdMarketdate, ldLibrary, tnIncludebenmarginaccount, tcReportingexchangecode, tnAngleselection);

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);


                    if (po_table_aRecords != null)
                        po_table_aRecords.TableName = "NOUNIQACC" + Convert.ToString(tnAngleselection);
                }
                else if (tcOptiontyp.Equals("DIAFO") || tcOptiontyp.Equals("DIAFR"))
                {

                    // DIAFO and DIAFR run the same DailyAnalysis call with all three dates
                    // stripped to the day. Only the log text and action code chosen afterwards
                    // differ.
                    po_table_aRecords = new bitools.Bitools().DailyAnalysis(tdRecouptodate.Date, tdBentopoolenddate.Date, tdMarketdate.Date, ldLibrary, tnIncludebenmarginaccount, tcReportingexchangecode, tnAngleselection);

                    result = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(result))
                        throw new Exception(result);
                    string action = string.Empty;
                    Int32 actioncode = 0;
                    if (tcOptiontyp.Equals("DIAFO"))
                    {
                        action = "Run/Out Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                        actioncode = 2729;
                    }
                    else if (tcOptiontyp.Equals("DIAFR"))
                    {
                        action = "Outward/Run Date:" + tdRecouptodate.ToString("dd-MM-yyyy");
                        actioncode = 2734;
                    }

                    // As with the fund options, the log entry is written only once the analysis
                    // has passed its error check.
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("INFO", action, actioncode, "Start", "", "", 0);


                }

                // A last check on the shared result field after whichever branch ran. It does not
                // apply the "Execution success" exemption used by ODBSECF.
                if (ErrorHelper.HasError(result))
                    throw new Exception(result);

                return po_table_aRecords;
            }
            finally
            {
                // The year switched by ODBAD is put back on a throw as well.
                ldLibrary.gcFinancialyear = l_cfinyear;
                this.CurrUserObj.FinancialYear = l_cfinyear;
                // Kill runs after every call, including the branches that never re-initialised the
                // connection.
                DBConnection.Kill(ldLibrary);
            }
        }

        /// <summary>
        /// Asks the inspection routine to export bank account balances for one transaction date
        /// into the download folder. It returns the file name that routine gives back, and
        /// ExportBank fills in both out parameters.
        /// </summary>
        public string ExportExcBankAccBal(DateTime tdTransactiondate, string tcFilename, out string tcExpfile, out string tcExportfile)
        {

            // Set before the try block so the parameter already holds an empty string before
            // ExportBank runs.
            tcExpfile = string.Empty;
            try
            {
                string outputFolder = bllBase.getDownloadPath();

                Inspection.Inspectionofbooksofaccounts objInspect = new Inspection.Inspectionofbooksofaccounts();
                DataTable po_table_aRecords = new DataTable();
                string returnFileName = string.Empty;
                // The target path is plain string concatenation, so tcFilename must be a bare file
                // name, and the path is only correct if getDownloadPath ends with a separator.
                returnFileName = objInspect.ExportBank(ldLibrary, outputFolder, outputFolder + tcFilename, out tcExpfile, out tcExportfile, tdTransactiondate);
                // As in the reports, failure is detected from the library's error text, and
                // HasError turns it into an exception.
                result = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(result))
                {
                    throw new Exception(result);
                }
                return returnFileName;
            }
            finally
            {
                // The connection is killed whether the export succeeds or throws.
                DBConnection.Kill(ldLibrary);
            }
        }



    }
}
