/*
 * Builds plain-text trial-balance report files and returns each one zipped. Each public method
 * does the same steps in order. It creates a DALTrialBalance for the current user and fetches a
 * DataTable. It copies the report options onto a printer object and narrows the rows through the
 * table's DefaultView. It then prints to ctxtFilename plus ".txt" and passes that same path to
 * ServerZip.fnZipData. The DAL is kept in the shared trialBalanceDal field and released in each
 * method's finally block, so it is released on normal returns and on exceptions alike.
 */
using System;
using System.Data;

using BLL;
using Model;
using DAL;
using System.IO.Compression;

namespace BLL
{ 
    public partial class BLLTrialBalance:BllDisposable
    {
        #region TrialBalance using OleDb

        /// <summary>
        /// Prints the current and forthcoming debit/credit report. lcReportSelect picks the row
        /// filter and sort order. lcReportType is a separate value that goes to the printer's
        /// tcReportselect. A select code not matched below leaves the DefaultView as the DAL
        /// returned it.
        /// </summary>
        public Model.clsZipFile getCurForthDosFile(DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber,
             int tnAngleselection, int tnDatasessionid,
             string tcBackend, string tcDbfalias, string tcMainstring,
             string tcSubstring, DateTime tdLastdate, int tnIgnoreExchange,
            string tcSegmentselection, string tcFirmFilter, string tcProductfilter,
            int tnEntireZone, string tcZoneFilter,
            int tnEntireRegion, string tcRegionFilter, int tnEntirebranch,
            string tcBranchfilter, int tnEntireexchange, string tcExchangecode,
            string ctxtFilename, int tnCopies, string gcCompanyName, string lcReportSelect,
            string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo
            , string lcReportType, string StatusOrder, int tnIncludeholidays,
             string PreFinancialYear)
        {
            try
            {
                DataTable ldt_curforth = new DataTable();
                // Stored in the shared field rather than a local so that ReleaseDal in the finally
                // block can release it after the return value has been built.
                trialBalanceDal = new DALTrialBalance(CurrUserObj);

                {
                    ldt_curforth = trialBalanceDal.getcurrentandfuturedrcr(tdStartdate, tdEnddate,
                     tnIgnorefirmnumber,
                      tnAngleselection, tnDatasessionid,
                         tcBackend, tcDbfalias, tcMainstring,
                         tcSubstring, tdLastdate, tnIgnoreExchange,
                        tcSegmentselection, tcFirmFilter, tcProductfilter,
                        tnEntireZone, tcZoneFilter,
                        tnEntireRegion, tcRegionFilter, tnEntirebranch,
                        tcBranchfilter, tnEntireexchange, tcExchangecode,
                        tnIncludeholidays, PreFinancialYear);


                    CurrentForthcoming.Ledger objCurForth = new CurrentForthcoming.Ledger(CurrUserObj);
                    {
                        var selectReport = lcReportSelect;
                        objCurForth.lcReportNo = lcReportNo;
                        objCurForth.StatusOrder = StatusOrder;
                        // The printer writes to this path, and the same property is read again
                        // after printing as the file to zip, so the two must stay the same value.
                        objCurForth.tcOutputfile = ctxtFilename + ".txt";
                        objCurForth.tnTotcopies = tnCopies;
                        objCurForth.tcExchangecode = tcExchangecode;
                        objCurForth.tcRegioncode = tcRegionFilter;
                        objCurForth.tcZonecode = tcZoneFilter;
                        objCurForth.tcBranchcode = tcBranchfilter;
                        objCurForth.tcProductcode = tcProductfilter;
                        objCurForth.tcReportselect = lcReportType;
                        objCurForth.tnEntireexchange = tnIgnoreExchange;
                        objCurForth.tcFirmCode = tcFirmFilter;
                        objCurForth.gcSetUpRunDate = gcSetupDate;
                        objCurForth.gcSetUpRunTime = gcSetupTime;
                        // Uses the caller's earlier financial year when one is given, otherwise
                        // the user's current one; for example, null or "" falls back to
                        // CurrUserObj.FinancialYear.
                        objCurForth.gcFinancialyear = (!string.IsNullOrEmpty(PreFinancialYear)) ? PreFinancialYear : CurrUserObj.FinancialYear;
                        objCurForth.gcFirmname = gcCompanyName;

                        objCurForth.tdStartdate = tdStartdate;
                        objCurForth.tdEnddate = tdEnddate;
                        objCurForth.tcBalanceCheck = BalanceCheck;
                        // The exact, case-sensitive code chooses the view. TB is the CASH segment
                        // ordered by CODE, and FIE is CASH ordered by NAME. The A-suffixed
                        // variants add a dramount+cramount>0 condition to the same CASH filter.
                        if (selectReport == "TB")
                        {
                            ldt_curforth.DefaultView.Sort = "CODE";
                            ldt_curforth.DefaultView.RowFilter = "SEGMENT = 'CASH'";
                        }
                        else if (selectReport == "TBO")
                        {
                            // TBO is the only code here that selects the FO segment, and it orders
                            // those rows by DATE.
                            ldt_curforth.DefaultView.RowFilter = "SEGMENT = 'FO'";
                            ldt_curforth.DefaultView.Sort = "DATE";
                        }
                        else if (selectReport == "FIE")
                        {

                            ldt_curforth.DefaultView.Sort = "NAME";
                            ldt_curforth.DefaultView.RowFilter = "SEGMENT = 'CASH'";
                        }
                        else if (selectReport == "TBA")
                        {

                            ldt_curforth.DefaultView.Sort = "CODE";
                            // The added condition drops rows whose debit and credit sum to zero or
                            // less; for example, dr 0 and cr 0 give 0, so that row is excluded,
                            // while dr 150 and cr 0 give 150, so that row is kept.
                            ldt_curforth.DefaultView.RowFilter = "SEGMENT = 'CASH' and   dramount+cramount>0";

                        }
                        else if (selectReport == "TBOA")
                        {

                            // TBOA uses the CASH segment with the non-zero condition and orders by
                            // DATE.
                            ldt_curforth.DefaultView.RowFilter = "SEGMENT = 'CASH' and   dramount+cramount>0";
                            ldt_curforth.DefaultView.Sort = "DATE";

                        }
                        else if (selectReport == "FIEA")
                        {

                            ldt_curforth.DefaultView.Sort = "NAME";
                            ldt_curforth.DefaultView.RowFilter = "SEGMENT = 'CASH' AND   dramount+cramount>0";

                        }
                        else if (selectReport == "CFW")
                        {
                            // The CFW codes only set a sort and no RowFilter, so rows from every
                            // segment are printed, ordered by NAME, CODE or DATE.
                            ldt_curforth.DefaultView.Sort = "NAME";
                        }
                        else if (selectReport == "CFWH")
                        {
                            ldt_curforth.DefaultView.Sort = "CODE";
                        }
                        else if (selectReport == "CFWHO")
                        {
                            ldt_curforth.DefaultView.Sort = "DATE";
                        }
                        // ToTable copies only the rows that pass the filter, in the view's sort
                        // order, into a new table, so the printer receives the narrowed and
                        // ordered set rather than the whole fetched table.
                        objCurForth.PrintBody(ldt_curforth.DefaultView.ToTable());

                    }
                    // Zipping runs only after PrintBody has returned, so the text file it reads is
                    // complete.
                    return ServerZip.fnZipData(objCurForth.tcOutputfile);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after the zip result is built, or after an exception, so the DAL is
                // released on every path out of the method.
                ReleaseDal();
            }
        }

        #endregion

        #region fin_yr_end_blc_drcr

        /// <summary>
        /// Prints the financial-year-end balance report. Both branches fetch rows through
        /// getFinforsummary with the same arguments. OptType "FYEDW" sends the rows to
        /// StatementPrinter.PrintReport without any filter. Any other OptType sends them to
        /// FinanceBillDos.Ledger.PrintBody, with the optional balance filter applied.
        /// </summary>
        public Model.clsZipFile getFinsummaryDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
            string tcSubstring, int tnEntireexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode,
            string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter
            , DateTime tdCashBillDate, DateTime tdFoBillDate, string gcCompanyName,
            string lcReportSelect, string lcBalCheck, string lcReportNo, string lcReportType, string ctxtFilename, int tnCopies,
            bool gcSetupDate, bool gcSetupTime, string OptType)
        {
            try
            {
                DataTable ldt_fin_yr_end_blc_drcr = new DataTable();
                trialBalanceDal = new DALTrialBalance(CurrUserObj);
                // Always 0 in this method and passed unchanged to the DAL in both branches.
                int IsSegmentFlag = 0;
                #region  FinYrEndBlcDrcr  


                if (OptType == "FYEDW")
                {

                    ldt_fin_yr_end_blc_drcr = trialBalanceDal.getFinforsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                       tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                           tcSubstring, tnEntireexchange, tcExchangecode, tnEntirebranch, tcBranchcode,
                           tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter
                           , tdCashBillDate, tdFoBillDate, OptType, IsSegmentFlag);

                    // This branch prints a summary statement through a different printer class,
                    // which alone receives ReportCode and has no tcBalanceCheck set.
                    Reports.ReportHost.StatementPrinter objConsolidatedForSummary = new Reports.ReportHost.StatementPrinter(CurrUserObj);
                    {
                        var selectReport = lcReportSelect;
                        objConsolidatedForSummary.lcReportNo = lcReportNo;
                        objConsolidatedForSummary.tcOutputfile = ctxtFilename + ".txt";
                        objConsolidatedForSummary.tnTotcopies = tnCopies;
                        objConsolidatedForSummary.tcExchangecode = tcExchangecode;
                        objConsolidatedForSummary.tcRegioncode = tcRegionFilter;
                        objConsolidatedForSummary.tcZonecode = tcZoneFilter;
                        objConsolidatedForSummary.tcBranchcode = tcBranchcode;
                        // This method takes no product filter, so the printer's product code is
                        // set to empty.
                        objConsolidatedForSummary.tcProductcode = string.Empty;
                        objConsolidatedForSummary.tcReportselect = lcReportType;
                        objConsolidatedForSummary.tcFirmCode = tcFirmFilter;
                        objConsolidatedForSummary.gcSetUpRunDate = gcSetupDate;
                        objConsolidatedForSummary.gcSetUpRunTime = gcSetupTime;
                        // OptType is passed on so the printer knows which summary it is producing;
                        // here it is always "FYEDW".
                        objConsolidatedForSummary.ReportCode = OptType;
                        objConsolidatedForSummary.gcFinancialyear = CurrUserObj.FinancialYear;
                        objConsolidatedForSummary.gcFirmname = gcCompanyName;

                        objConsolidatedForSummary.tdStartdate = tdStartdate;
                        objConsolidatedForSummary.tdEnddate = tdEnddate;
                        // No RowFilter or Sort is set in this branch, so the printer gets the rows
                        // in the order the DAL returned them.
                        objConsolidatedForSummary.PrintReport(ldt_fin_yr_end_blc_drcr.DefaultView.ToTable());

                        // The return sits inside the if block, so the else branch is never reached
                        // after a summary has been printed.
                        return ServerZip.fnZipData(objConsolidatedForSummary.tcOutputfile);
                    }

                }
                #endregion
                else
                {

                    // The same query as the summary branch; only the printer and the filtering
                    // that follow differ.
                    ldt_fin_yr_end_blc_drcr = trialBalanceDal.getFinforsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                         tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                             tcSubstring, tnEntireexchange, tcExchangecode, tnEntirebranch, tcBranchcode,
                             tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter
                             , tdCashBillDate, tdFoBillDate, OptType, IsSegmentFlag);

                    #region fin_YrBlcDrcr
                    {
                        // The ledger-style printer handles every OptType other than "FYEDW".
                        FinanceBillDos.Ledger objFinanceBill = new FinanceBillDos.Ledger(CurrUserObj);
                        {
                            var selectReport = lcReportSelect;
                            objFinanceBill.lcReportNo = lcReportNo;
                            objFinanceBill.tcOutputfile = ctxtFilename + ".txt";
                            objFinanceBill.tnTotcopies = tnCopies;
                            objFinanceBill.tcExchangecode = tcExchangecode;
                            objFinanceBill.tcRegioncode = tcRegionFilter;
                            objFinanceBill.tcZonecode = tcZoneFilter;
                            objFinanceBill.tcBranchcode = tcBranchcode;
                            objFinanceBill.tcProductcode = string.Empty;
                            objFinanceBill.tcReportselect = lcReportType;
                            objFinanceBill.tcFirmCode = tcFirmFilter;
                            objFinanceBill.gcSetUpRunDate = gcSetupDate;
                            objFinanceBill.gcSetUpRunTime = gcSetupTime;
                            objFinanceBill.gcFinancialyear = CurrUserObj.FinancialYear;
                            objFinanceBill.gcFirmname = gcCompanyName;

                            objFinanceBill.tdStartdate = tdStartdate;
                            objFinanceBill.tdEnddate = tdEnddate;
                            // The balance option is both passed to the printer and used just below
                            // to narrow the rows before printing.
                            objFinanceBill.tcBalanceCheck = lcBalCheck;
                            // Only "D" filters. It keeps rows whose dramount+cramount is above
                            // zero, so dr 0 and cr 0 is dropped while dr 0 and cr 40 is kept. Any
                            // other value prints every fetched row.
                            if (lcBalCheck == "D")
                            {
                                ldt_fin_yr_end_blc_drcr.DefaultView.RowFilter = "   dramount+cramount>0";
                            } objFinanceBill.PrintBody(ldt_fin_yr_end_blc_drcr.DefaultView.ToTable());
                        }
                        // Zips the text file that PrintBody has just written at the path set from
                        // ctxtFilename.
                        return ServerZip.fnZipData(objFinanceBill.tcOutputfile);

                    }
                }

                    #endregion fin_YrBlcDrcr
                }

            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the DAL created at the start of the method, whichever branch ran and
                // whether or not an exception was thrown.
                ReleaseDal();
            }
        }

        #endregion fin_yr_end_blc_drcr
    }
}
