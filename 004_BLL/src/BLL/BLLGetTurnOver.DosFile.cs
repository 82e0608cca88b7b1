/*
 * Builds a zipped plain-text turnover report. The product filter is parsed first into a quoted
 * code list for the data-layer query and a description list for the printer's header. OptType then
 * chooses the data-layer call and one of several printer classes, and tnReportOutput chooses the
 * column the rows are sorted on inside that branch, with SelectingSorting handling any output
 * value a branch does not list. Every branch copies the same header fields onto its printer, turns
 * the sorted DefaultView into a new table, and calls PrintBody to write ctxtFileName + ".Prn". It
 * then returns ServerZip.fnZipData of that same path, so the file must be fully written before the
 * zip step runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public partial class BLLGetTurnOver : BLL.BllDisposable
    {
        /// <summary>
        /// Returns the zip of the .Prn file written by whichever printer OptType selects. Most
        /// filter arguments go both to the data-layer query and into the printer's header fields.
        /// OptType and tnReportOutput are compared as exact, case-sensitive strings, except in the
        /// STATEMENT-2 branch, which upper-cases tnReportOutput first; a null tnReportOutput throws
        /// there. A null ctxtFileName still yields the path ".Prn", because concatenating null with
        /// a string treats it as empty. A null tcProductFilter is allowed because it is tested with
        /// IsNullOrWhiteSpace before use.
        /// </summary>
        public Model.clsZipFile getTurnOverDosFile(int tnEntireexchange, string tcExchangecode, int
                 tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
                 DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
                 int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int
                 tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, string p_XmlFileName, string
                 ctxtFileName, int tnCopies, int lnOption, string gcCompanyName, bool gcSetupDate, bool
                 gcSetupTime, string tcFirmFilter, int tnEntireZone, string tcZonefilter, int
                 tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchFilter, string
                 OptType, string tnReportOutput, string tcProductFilter, int tnEntireProduct, int
                 tnIncludeotherincome, int tnTopXnumber, int tnMethodtype)
        // make sure for string variable you are passing value not null
        {
            // Placeholder only: both data-layer calls below replace it with the table they return.
            DataTable dsTab = new DataTable();
            // Collects product codes, each followed by the three characters quote, comma, quote.
            string sProductCodetopass = string.Empty;
            // The code list with its last character removed. It is the product argument passed to
            // GetClientScrip and GetTurnover, and it stays empty when no product filter is given.
            string trans = string.Empty;
            // Despite its name, this ends up holding product descriptions: it is UPPprodesc with
            // its last character removed.
            string UPPproCode = string.Empty;
            // Collects product descriptions with the same quote-comma-quote separator as the
            // codes.
            string UPPprodesc = string.Empty;
            // A null, empty or whitespace filter skips parsing, leaving trans, UPPproCode and
            // UPPprodesc all empty.
            if (!string.IsNullOrWhiteSpace(tcProductFilter))
            {
                // The filter is expected as comma-separated code-description pairs, for example
                // "A-Alpha,B-Beta".
                string[] genArr = tcProductFilter.Split(',');
                for (int i = 0; i <= genArr.Count() - 1; i++)
                {
                    // Concatenating onto null yields just the entry, so times equals genArr[i].
                    string times = null;
                    times += genArr[i];
                    // Only the first two parts are used, so "A-Alpha-X" gives code A and
                    // description Alpha. An entry with no '-' makes genNamearr1[1] throw
                    // IndexOutOfRangeException.
                    var genNamearr1 = times.Split('-');
                    // For "A-Alpha,B-Beta", the loop builds "A','B','" here and "Alpha','Beta','"
                    // on the next line.
                    sProductCodetopass = sProductCodetopass + genNamearr1[0] + "','";
                    UPPprodesc = UPPprodesc + genNamearr1[1] + "','";
                }
                // A non-blank filter always splits into at least one entry, and each entry adds
                // three characters, so this test is true whenever parsing ran.
                if (sProductCodetopass.Length > 0)
                {
                    // Removing one character drops only the closing quote: "A','B','" becomes
                    // "A','B',", and "Alpha','Beta','" becomes "Alpha','Beta',".
                    trans = sProductCodetopass.Substring(0, sProductCodetopass.Length - 1);
                    UPPproCode = UPPprodesc.Substring(0, UPPprodesc.Length - 1);
                }
            }

            // DATEWISE-CLIENTWISE is the only type read through GetClientScrip, with empty strings
            // in two argument slots. Every other type uses GetTurnover, which also receives
            // OptType, the trimmed code list and the income, top-X and method options.
            if (OptType == "DATEWISE-CLIENTWISE")
                dsTab = new DAL.DALTurnOver(this.CurrUserObj).GetClientScrip(tnEntireexchange, tcExchangecode,
                      tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate,
                      tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, "",
                      tcMainstring, tcSubstring, "", tnEntireZone, tcZonefilter, tnEntireregion,
                      tcRegionfilter, tnEntirebranch, tcBranchFilter, tcFirmFilter, OptType, trans);
            else
                dsTab = new DAL.DALTurnOver(this.CurrUserObj).GetTurnover(
                      tnEntireexchange, tcExchangecode,
                      tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                      tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring,
                      tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter,
                      tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter,
                      tnEntireProduct, trans, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");

            // The generic ClbrcompDosPrint branch takes every OptType except the eleven named
            // here. Six of those have their own branches below, and the other five (SUMMARY-1,
            // SUMMARY-3, SUMMARY-4, SUMMARY-6 and SEBI-NEW) reach the final else. A new type that
            // needs its own branch must be added to this list, or it will be handled here.
            if ((OptType != "SUMMARY-NCFM-SHARETECH" && OptType != "STATEMENT-RELIANCE-STYLE" && OptType != "SUMMARY-3" && OptType != "SEBI-July-2023" && OptType != "SUMMARY-4" && OptType != "SEBI-NEW" && OptType != "SUMMARY-6" && OptType != "SUMMARY" && OptType != "STATEMENT-DETAILED-BIFURCATION" && OptType != "CLIENT-SCRIP-YEAR" && OptType != "SUMMARY-1"))
            {
                // Printer for all the generic report types; its PrintBody takes only the table.
                var Print = new ClbrcompDosPrint.Ledger(this.CurrUserObj);
                // Each of these three renames only changes letter case. DataColumnCollection
                // lookup by name falls back to a case-insensitive match, so the rename fixes the
                // stored spelling as "Clientcode". If the data layer returns no such column, the
                // indexer returns null and the rename throws NullReferenceException.
                if (OptType == ("CLIENT-BIFURCATION"))
                    dsTab.Columns["clientcode"].ColumnName = "Clientcode";
                else if (OptType == ("DATEWISE-CLIENTWISE"))
                    dsTab.Columns["ClientCode"].ColumnName = "Clientcode";
                else if (OptType == ("OBRACE-->CLIENT-SCRIP-WITH-I1"))
                    dsTab.Columns["clientcode"].ColumnName = "Clientcode";
                // This block of header fields recurs in every branch, so a new header field must
                // be set in each branch separately.
                Print.tcReportselect = p_XmlFileName;
                Print.tcExchangecode = tcExchangecode;
                Print.tcZonecode = tcZonefilter;
                Print.tcRegioncode = tcRegionfilter;
                Print.tcBranchcode = tcBranchFilter;
                Print.tcFirmCode = tcFirmFilter;
                // This branch and the next two give the printer the trimmed description list
                // UPPproCode. The later branches pass UPPprodesc, which still ends in
                // quote-comma-quote.
                Print.tcProductcode = UPPproCode;
                Print.tcBooktypecode = tcBooktypecode;
                Print.tnOptionselect = lnOption;
                // PrintBody writes to this path and the final fnZipData call reads the same
                // property, so both always refer to one file.
                Print.tcOutputfile = ctxtFileName + ".Prn";
                Print.tnTotcopies = tnCopies;
                Print.tnEntireexchange = tnEntireexchange;
                // The financial year comes from the current user object rather than from an
                // argument.
                Print.gcFinancialyear = this.CurrUserObj.FinancialYear;
                Print.gcFirmname = gcCompanyName;
                Print.tdStartdate = tdStartdate;
                Print.tdEnddate = tdEnddate;
                Print.tnSettleFrom = tnStartsettlement;
                Print.tnSettleTo = tnEndSettlement;
                Print.gcSetUpRunDate = gcSetupDate;
                Print.gcSetUpRunTime = gcSetupTime;
                // The renames in this chain map each layout's key and amount columns onto
                // Clientcode and tcValue. They run before the sort is chosen because several sort
                // keys below name the renamed columns. STATEMENT, STRATEGIC-MIS, OBRACE-TURNOVER,
                // OBRACE-->CLIENT-SCRIP and SUMMARY-CLIENTSCRIP set no sort here, so their rows
                // keep the order the data layer returned.
                if (OptType == "STATEMENT")
                {
                    dsTab.Columns["tranno"].ColumnName = "Clientcode";
                    dsTab.Columns["value"].ColumnName = "tcValue";
                }
                else if (OptType == "OBRACE-->CLIENT-SCRIP" || OptType == "SUMMARY-CLIENTSCRIP")
                {
                    // For these two types, PARENT becomes the client column.
                    dsTab.Columns["PARENT"].ColumnName = "Clientcode";
                    dsTab.Columns["tcValue"].ColumnName = "tcValue";
                }
                else if (OptType == "STATEMENT-2")
                {
                    // STATEMENT-2 sorts on Clientcode and tcValue for some outputs, and those
                    // names exist only after these two renames.
                    dsTab.Columns["tnparty"].ColumnName = "Clientcode";
                    dsTab.Columns["tnSHARETransaction_VALUE"].ColumnName = "tcValue";
                    if (OptType == "STATEMENT-2")
                    {
                        // Only this branch upper-cases tnReportOutput, so "exp-client" matches
                        // here but would not elsewhere. Output values not listed leave Sort unset,
                        // because this chain has no SelectingSorting fallback.
                        if (tnReportOutput.ToUpper() == "EXP-CLIENT")
                            dsTab.DefaultView.Sort = "Clientcode";
                        else if (tnReportOutput.ToUpper() == "EXP-EXCHANGE")
                            dsTab.DefaultView.Sort = "scrip_code";
                        else if (tnReportOutput.ToUpper() == "EXP-TURNOVER")
                            dsTab.DefaultView.Sort = "tcValue";
                        else if (tnReportOutput.ToUpper() == "FUTURES-EXCHANGE")
                            dsTab.DefaultView.Sort = "capacity";
                        else if (tnReportOutput.ToUpper() == "BRANCH_CODE")
                            dsTab.DefaultView.Sort = "BRANCH_CODE";
                        else if (tnReportOutput.ToUpper() == "FUTURES-SCRIP")
                            dsTab.DefaultView.Sort = "scrip_code";
                        else if (tnReportOutput.ToUpper() == "INSTRUMENT")
                            dsTab.DefaultView.Sort = "INSTRUMENT";
                        else if (tnReportOutput.ToUpper() == "OPTIONS-CLIENT")
                            dsTab.DefaultView.Sort = "Clientcode";
                        else if (tnReportOutput.ToUpper() == "OPTIONS-EXCHANGE")
                            dsTab.DefaultView.Sort = "capacity";
                        else if (tnReportOutput.ToUpper() == "SECURITIES-CLIENT")
                            dsTab.DefaultView.Sort = "Clientcode";
                        else if (tnReportOutput.ToUpper() == "BOX_CODE")
                            dsTab.DefaultView.Sort = "BOX_CODE";
                        else if (tnReportOutput.ToUpper() == "SECURITIES-TURNOVER")
                            dsTab.DefaultView.Sort = "USER_CODE";
                        else if (tnReportOutput.ToUpper() == "COMMODITY_CODE")
                            dsTab.DefaultView.Sort = "qty";
                        else if (tnReportOutput.ToUpper() == "FUTURES-CLIENT")
                            dsTab.DefaultView.Sort = "ratetrdperunit";
                    }
                }
                else if (OptType == "STRATEGIC-MIS")
                {
                    // STRATEGIC-MIS maps timeframeflag and trdtimeframe onto the common names and
                    // chooses no sort.
                    dsTab.Columns["timeframeflag"].ColumnName = "Clientcode";
                    dsTab.Columns["trdtimeframe"].ColumnName = "tcValue";
                }
                else if (OptType == "OBRACE-TURNOVER")
                {
                    // CONFIRM_TIME becomes the client column and SHARE_QTY the value column; as
                    // with STRATEGIC-MIS, no sort is chosen.
                    dsTab.Columns["CONFIRM_TIME"].ColumnName = "Clientcode";
                    dsTab.Columns["SHARE_QTY"].ColumnName = "tcValue";
                }
                else if (OptType == "STATEMENT-4")
                {
                    // ACLASS becomes the client column. The comparisons below are exact-case, and
                    // unlisted outputs leave the view unsorted.
                    dsTab.Columns["ACLASS"].ColumnName = "Clientcode";
                    dsTab.Columns["tnSHARETransaction_VALUE"].ColumnName = "tcValue";
                    if (tnReportOutput == "CLIENT-CODE")
                        dsTab.DefaultView.Sort = "tcValue";
                    else if (tnReportOutput == "TRADE-DATE")
                        dsTab.DefaultView.Sort = "capacity";
                    else if (tnReportOutput == "SUB-BROKER")
                        dsTab.DefaultView.Sort = "Clientcode";
                    else if (tnReportOutput == "BRANCH-CODE")
                        dsTab.DefaultView.Sort = "UPP_CODE";
                }
                else if (OptType == "STATEMENT-3")
                {
                    // The renames are the same as STATEMENT-2's, but the sort keys below use
                    // columns that keep their own names.
                    dsTab.Columns["tnparty"].ColumnName = "Clientcode";
                    dsTab.Columns["tnSHARETransaction_VALUE"].ColumnName = "tcValue";
                    if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER")
                        dsTab.DefaultView.Sort = "instrument";
                    else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-WO_SUMMARY")
                        dsTab.DefaultView.Sort = "optionValue";
                    else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-WO_DETAILS")
                        dsTab.DefaultView.Sort = "uppcode";
                    else if (tnReportOutput == "CLIENT-SUMMARY")
                        dsTab.DefaultView.Sort = "returns";
                }
                else if (OptType == "OBRACE-->CLIENT-SCRIP-WITH-I1")
                {
                    // Uses the same output-to-column table as STATEMENT-3. The client column was
                    // already renamed before the header block, and unlisted outputs leave the view
                    // unsorted.
                    if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER")
                        dsTab.DefaultView.Sort = "instrument";
                    else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-WO_SUMMARY")
                        dsTab.DefaultView.Sort = "optionValue";
                    else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-WO_DETAILS")
                        dsTab.DefaultView.Sort = "uppcode";
                    else if (tnReportOutput == "CLIENT-SUMMARY")
                        dsTab.DefaultView.Sort = "returns";
                }
                else if (OptType == "CLIENT-SCRIP")
                {
                    // CLIENT-SCRIP falls back to SelectingSorting for unlisted outputs. Every type
                    // not named in this chain, such as CLIENT-BIFURCATION or DATEWISE-CLIENTWISE,
                    // gets its sort from SelectingSorting alone.
                    if (tnReportOutput == "FUTURES-CLIENT")
                        dsTab.DefaultView.Sort = "Clientcode";
                    else if (tnReportOutput == "FUTURES-EXCHANGE")
                        dsTab.DefaultView.Sort = "instrument";
                    else if (tnReportOutput == "FUTURES-BRANCH")
                        dsTab.DefaultView.Sort = "optionValue";
                    else if (tnReportOutput == "FUTURES-SCRIP")
                        dsTab.DefaultView.Sort = "Ref_No";
                    else
                        SelectingSorting(dsTab, tnReportOutput);
                }
                else
                    SelectingSorting(dsTab, tnReportOutput);

                // ToTable copies the rows, in the view's sort order, into a new table; this is how
                // the chosen Sort reaches the printer. The empty table created first is discarded.
                DataTable dt = new DataTable();
                dt = dsTab.DefaultView.ToTable();
                // PrintBody has to finish writing tcOutputfile before fnZipData reads it on the
                // next line.
                Print.PrintBody(dt);
                return ServerZip.fnZipData(Print.tcOutputfile);
            }
            else if (OptType == "SUMMARY-NCFM-SHARETECH")
            {
                // Placeholder replaced by the sorted copy further down.
                DataTable source = new DataTable();

                // These comparisons are exact-case, and unlisted outputs fall back to
                // SelectingSorting. The Sort must be set here, before the DefaultView is copied
                // below, or the copy keeps the unsorted order.
                if (tnReportOutput == "DATE-WISE")
                    dsTab.DefaultView.Sort = "Ref_No";
                else if (tnReportOutput == "SAUDA-WISE")
                    dsTab.DefaultView.Sort = "instrument";
                else if (tnReportOutput == "FUTURES-BRANCH")
                    dsTab.DefaultView.Sort = "tcValue";
                else if (tnReportOutput == "FUTURES-SCRIP")
                    dsTab.DefaultView.Sort = "capacity";
                else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER")
                    dsTab.DefaultView.Sort = "BRANCH_CODE";
                else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-WO_SUMMARY")
                    dsTab.DefaultView.Sort = "scrip_code";
                else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-WO_DETAILS")
                    dsTab.DefaultView.Sort = "INSTRUMENT";
                else if (tnReportOutput == "CLIENT-SUMMARY")
                    dsTab.DefaultView.Sort = "Clientcode";
                else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-SUMMARY")
                    dsTab.DefaultView.Sort = "productcode";
                else if (tnReportOutput == "SUMMARY-EXCHANGE_CLIENT_SCRIP")
                    dsTab.DefaultView.Sort = "SCRIP";
                else if (tnReportOutput == "SUMMARY-EXCHANGE_CLIENT_PRODUCT")
                    dsTab.DefaultView.Sort = "BOX_CODE";
                else if (tnReportOutput == "SUMMARY-EXCHANGE_SCRIP_PRODUCT")
                    dsTab.DefaultView.Sort = "USER_CODE";
                else if (tnReportOutput == "SUMMARY-CLIENT_SCRIP_PRODUCT")
                    dsTab.DefaultView.Sort = "COMMODITY_CODE";
                else if (tnReportOutput == "SUMMARY-SCRIP_PRODUCT_CLIENT")
                    dsTab.DefaultView.Sort = "undl_issue_desc";
                else if (tnReportOutput == "OPTIONS-BRANCH")
                    dsTab.DefaultView.Sort = "Clientcode";
                else if (tnReportOutput == "OPTIONS-CLIENT")
                    dsTab.DefaultView.Sort = "scrip_code";
                else
                    SelectingSorting(dsTab, tnReportOutput);

                // Unlike the other branches, this printer is fed a list of getTurnOver objects
                // rather than a table.
                DatewiseClientwiseDOS Print;
                source = dsTab.DefaultView.ToTable();
                // FillDateClientwiseTurnOver builds the list from the sorted copy, not from dsTab
                // itself.
                List<getTurnOver> jsonString = FillDateClientwiseTurnOver(source);
                // The printer is created only after the list is built, then given the same header
                // fields as every other branch.
                Print = new DatewiseClientwiseDOS(this.CurrUserObj);
                Print.tcReportselect = p_XmlFileName;
                Print.tcExchangecode = tcExchangecode;
                Print.tcZonecode = tcZonefilter;
                Print.tcRegioncode = tcRegionfilter;
                Print.tcBranchcode = tcBranchFilter;
                Print.tcFirmCode = tcFirmFilter;
                // Like the first branch, this one passes the trimmed description list UPPproCode.
                Print.tcProductcode = UPPproCode;
                Print.tcBooktypecode = tcBooktypecode;
                Print.tnOptionselect = lnOption;
                Print.tcOutputfile = ctxtFileName + ".Prn";
                Print.tnTotcopies = tnCopies;
                Print.tnEntireexchange = tnEntireexchange;
                Print.gcFinancialyear = this.CurrUserObj.FinancialYear;
                Print.gcFirmname = gcCompanyName;
                Print.tdStartdate = tdStartdate;
                Print.tdEnddate = tdEnddate;
                Print.tnSettleFrom = tnStartsettlement;
                Print.tnSettleTo = tnEndSettlement;
                Print.gcSetUpRunDate = gcSetupDate;
                Print.gcSetUpRunTime = gcSetupTime;
                // Prints the list along with tnReportOutput, then zips the file written to
                // tcOutputfile.
                Print.PrintBody(jsonString, tnReportOutput);
                return ServerZip.fnZipData(Print.tcOutputfile);

            }
            else if (OptType == "STATEMENT-RELIANCE-STYLE")
            {
                // Placeholder replaced by the sorted copy before printing.
                DataTable source = new DataTable();
                ClbrSegment.Ledger Print = new ClbrSegment.Ledger(this.CurrUserObj);
                // Fetches the turnover table again with the same arguments as the earlier
                // GetTurnover call and replaces dsTab. The Sort set below applies to this new
                // table.
                dsTab = new DAL.DALTurnOver(this.CurrUserObj).GetTurnover(
                     tnEntireexchange, tcExchangecode,
                     tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                     tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring,
                     tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter,
                     tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter,
                     tnEntireProduct, trans, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");

                // For the same output names, several keys here differ from those of other
                // branches; for example, DATE-WISE sorts on sort_case rather than Ref_No. Unlisted
                // outputs fall back to SelectingSorting.
                if (tnReportOutput == "DATE-WISE")
                    dsTab.DefaultView.Sort = "sort_case";
                else if (tnReportOutput == "SAUDA-WISE")
                    dsTab.DefaultView.Sort = "instrument";
                else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER")
                    dsTab.DefaultView.Sort = "instrument";
                else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-WO_SUMMARY")
                    dsTab.DefaultView.Sort = "optionValue";
                else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-WO_DETAILS")
                    dsTab.DefaultView.Sort = "uppcode";
                else if (tnReportOutput == "CLIENT-SUMMARY")
                    dsTab.DefaultView.Sort = "returns";
                else if (tnReportOutput == "CLIENT-BRANCH-SUB-BROKER-SUMMARY")
                    dsTab.DefaultView.Sort = "STOCK_SPLT_TRF";
                else if (tnReportOutput == "CLIENT-CODE")
                    dsTab.DefaultView.Sort = "parent";
                else if (tnReportOutput == "TRADE-DATE")
                    dsTab.DefaultView.Sort = "SBTagName";
                else if (tnReportOutput == "SUB-BROKER")
                    dsTab.DefaultView.Sort = "STTRate";
                else if (tnReportOutput == "BRANCH-CODE")
                    dsTab.DefaultView.Sort = "branch_code";
                else if (tnReportOutput == "SUMMARY-EXCHANGE_CLIENT_SCRIP")
                    dsTab.DefaultView.Sort = "client";
                else if (tnReportOutput == "SUMMARY-EXCHANGE_CLIENT_PRODUCT")
                    dsTab.DefaultView.Sort = "trdTimeframe";
                else if (tnReportOutput == "SUMMARY-EXCHANGE_SCRIP_PRODUCT")
                    dsTab.DefaultView.Sort = "trddate";
                else if (tnReportOutput == "SUMMARY-CLIENT_SCRIP_PRODUCT")
                    dsTab.DefaultView.Sort = "instrtype";
                else if (tnReportOutput == "SUMMARY-SCRIP_PRODUCT_CLIENT")
                    dsTab.DefaultView.Sort = "futurevalue";
                else if (tnReportOutput == "EXP-CLIENT")
                    dsTab.DefaultView.Sort = "optionvalue";
                else if (tnReportOutput == "EXP-EXCHANGE")
                    dsTab.DefaultView.Sort = "expirydate";
                else if (tnReportOutput == "EXP-TURNOVER")
                    dsTab.DefaultView.Sort = "controlind";
                else if (tnReportOutput == "SECURITIES-TURNOVER")
                    dsTab.DefaultView.Sort = "USER_CODE";
                else if (tnReportOutput == "SECURITIES-CLIENT")
                    dsTab.DefaultView.Sort = "short_name";
                else if (tnReportOutput == "SECURITIES-ASSET-CLASS")
                    dsTab.DefaultView.Sort = "ratetrdperunit";
                else
                    SelectingSorting(dsTab, tnReportOutput);

                Print.tcReportselect = p_XmlFileName;
                Print.tcExchangecode = tcExchangecode;
                Print.tcZonecode = tcZonefilter;
                Print.tcRegioncode = tcRegionfilter;
                Print.tcBranchcode = tcBranchFilter;
                Print.tcFirmCode = tcFirmFilter;
                Print.tcProductcode = UPPproCode;
                Print.tcBooktypecode = tcBooktypecode;
                Print.tnOptionselect = lnOption;
                Print.tcOutputfile = ctxtFileName + ".Prn";
                Print.tnTotcopies = tnCopies;
                Print.tnEntireexchange = tnEntireexchange;
                Print.gcFinancialyear = this.CurrUserObj.FinancialYear;
                Print.gcFirmname = gcCompanyName;
                Print.tdStartdate = tdStartdate;
                Print.tdEnddate = tdEnddate;
                Print.tnSettleFrom = tnStartsettlement;
                Print.tnSettleTo = tnEndSettlement;
                Print.gcSetUpRunDate = gcSetupDate;
                Print.gcSetUpRunTime = gcSetupTime;
                // The copy only has to follow the Sort choice above; the header fields do not
                // affect it.
                source = dsTab.DefaultView.ToTable();
                // ClbrSegment.Ledger also receives tnReportOutput along with the table.
                Print.PrintBody(source, tnReportOutput);
                return ServerZip.fnZipData(Print.tcOutputfile);
            }
            else if (OptType == "SUMMARY")
            {
                // SUMMARY, STATEMENT-DETAILED-BIFURCATION and CLIENT-SCRIP-YEAR all print through
                // ClbrSegment.Ledger with tnReportOutput, but each has its own sort table.
                ClbrSegment.Ledger Print = new ClbrSegment.Ledger(this.CurrUserObj);
                Print.tcReportselect = p_XmlFileName;
                Print.tcExchangecode = tcExchangecode;
                Print.tcZonecode = tcZonefilter;
                Print.tcRegioncode = tcRegionfilter;
                Print.tcBranchcode = tcBranchFilter;
                Print.tcFirmCode = tcFirmFilter;
                // From here on, branches pass UPPprodesc, the untrimmed description list, for
                // example "Alpha','Beta','".
                Print.tcProductcode = UPPprodesc;
                Print.tcBooktypecode = tcBooktypecode;
                Print.tnOptionselect = lnOption;
                Print.tcOutputfile = ctxtFileName + ".Prn";
                Print.tnTotcopies = tnCopies;
                Print.tnEntireexchange = tnEntireexchange;
                Print.gcFinancialyear = this.CurrUserObj.FinancialYear;
                Print.gcFirmname = gcCompanyName;
                Print.tdStartdate = tdStartdate;
                Print.tdEnddate = tdEnddate;
                Print.tnSettleFrom = tnStartsettlement;
                Print.tnSettleTo = tnEndSettlement;
                Print.gcSetUpRunDate = gcSetupDate;
                Print.gcSetUpRunTime = gcSetupTime;
                // Four outputs have fixed keys; any other value falls back to SelectingSorting.
                if (tnReportOutput == "SUMMARY-EXCHANGE_CLIENT_SCRIP") dsTab.DefaultView.Sort = "optionValue";
                else if (tnReportOutput == "SUMMARY-EXCHANGE_CLIENT_PRODUCT") dsTab.DefaultView.Sort = "Ref_No";
                else if (tnReportOutput == "FUTURES-CLIENT") dsTab.DefaultView.Sort = "Clientcode";
                else if (tnReportOutput == "FUTURES-EXCHANGE") dsTab.DefaultView.Sort = "instrument";
                else SelectingSorting(dsTab, tnReportOutput);
                // Copies the rows in sorted order for printing; the empty table is discarded.
                DataTable rpd = new DataTable();
                rpd = dsTab.DefaultView.ToTable();
                Print.PrintBody(rpd, tnReportOutput);
                return ServerZip.fnZipData(Print.tcOutputfile);
            }
            else if (OptType == "SEBI-July-2023")
            {
                // SEBI-July-2023 uses TerminalTurn.Ledger, whose PrintBody takes only the table,
                // so tnReportOutput acts here only through the sort.
                TerminalTurn.Ledger Print = new TerminalTurn.Ledger(this.CurrUserObj);
                Print.tcReportselect = p_XmlFileName;
                Print.tcExchangecode = tcExchangecode;
                Print.tcZonecode = tcZonefilter;
                Print.tcRegioncode = tcRegionfilter;
                Print.tcBranchcode = tcBranchFilter;
                Print.tcFirmCode = tcFirmFilter;
                Print.tcProductcode = UPPprodesc;
                Print.tcBooktypecode = tcBooktypecode;
                Print.tnOptionselect = lnOption;
                Print.tcOutputfile = ctxtFileName + ".Prn";
                Print.tnTotcopies = tnCopies;
                Print.tnEntireexchange = tnEntireexchange;
                Print.gcFinancialyear = this.CurrUserObj.FinancialYear;
                Print.gcFirmname = gcCompanyName;
                Print.tdStartdate = tdStartdate;
                Print.tdEnddate = tdEnddate;
                Print.tnSettleFrom = tnStartsettlement;
                Print.tnSettleTo = tnEndSettlement;
                Print.gcSetUpRunDate = gcSetupDate;
                Print.gcSetUpRunTime = gcSetupTime;
                // FUTURES-BRANCH is the only output mapped here, to WCCLIENT; every other value
                // goes to SelectingSorting.
                if (tnReportOutput == "FUTURES-BRANCH") dsTab.DefaultView.Sort = "WCCLIENT";
                else SelectingSorting(dsTab, tnReportOutput);
                // Copies the rows in sorted order for printing.
                DataTable rpd = new DataTable();
                rpd = dsTab.DefaultView.ToTable();
                Print.PrintBody(rpd);
                return ServerZip.fnZipData(Print.tcOutputfile);
            }
            else if (OptType == "STATEMENT-DETAILED-BIFURCATION")
            {
                // Same printer and header fields as SUMMARY; only the sort table differs.
                ClbrSegment.Ledger Print = new ClbrSegment.Ledger(this.CurrUserObj);
                Print.tcReportselect = p_XmlFileName;
                Print.tcExchangecode = tcExchangecode;
                Print.tcZonecode = tcZonefilter;
                Print.tcRegioncode = tcRegionfilter;
                Print.tcBranchcode = tcBranchFilter;
                Print.tcFirmCode = tcFirmFilter;
                Print.tcProductcode = UPPprodesc;
                Print.tcBooktypecode = tcBooktypecode;
                Print.tnOptionselect = lnOption;
                Print.tcOutputfile = ctxtFileName + ".Prn";
                Print.tnTotcopies = tnCopies;
                Print.tnEntireexchange = tnEntireexchange;
                Print.gcFinancialyear = this.CurrUserObj.FinancialYear;
                Print.gcFirmname = gcCompanyName;
                Print.tdStartdate = tdStartdate;
                Print.tdEnddate = tdEnddate;
                Print.tnSettleFrom = tnStartsettlement;
                Print.tnSettleTo = tnEndSettlement;
                Print.gcSetUpRunDate = gcSetupDate;
                Print.gcSetUpRunTime = gcSetupTime;
                // Three outputs map to fixed keys; any other value falls back to SelectingSorting.
                if (tnReportOutput == "SECURITIES-CLIENT") dsTab.DefaultView.Sort = "trdtimeframe";
                else if (tnReportOutput == "FUTURES-CLIENT") dsTab.DefaultView.Sort = "timeframeflag";
                else if (tnReportOutput == "FUTURES-EXCHANGE") dsTab.DefaultView.Sort = "accrual";
                else SelectingSorting(dsTab, tnReportOutput);
                // Copies the rows in sorted order for printing.
                DataTable rpd = new DataTable();
                rpd = dsTab.DefaultView.ToTable();
                Print.PrintBody(rpd, tnReportOutput);
                return ServerZip.fnZipData(Print.tcOutputfile);
            }
            else if (OptType == "CLIENT-SCRIP-YEAR")
            {
                // Same printer and header fields as SUMMARY, with its own sort table.
                ClbrSegment.Ledger Print = new ClbrSegment.Ledger(this.CurrUserObj);
                Print.tcReportselect = p_XmlFileName;
                Print.tcExchangecode = tcExchangecode;
                Print.tcZonecode = tcZonefilter;
                Print.tcRegioncode = tcRegionfilter;
                Print.tcBranchcode = tcBranchFilter;
                Print.tcFirmCode = tcFirmFilter;
                Print.tcProductcode = UPPprodesc;
                Print.tcBooktypecode = tcBooktypecode;
                Print.tnOptionselect = lnOption;
                Print.tcOutputfile = ctxtFileName + ".Prn";
                Print.tnTotcopies = tnCopies;
                Print.tnEntireexchange = tnEntireexchange;
                Print.gcFinancialyear = this.CurrUserObj.FinancialYear;
                Print.gcFirmname = gcCompanyName;
                Print.tdStartdate = tdStartdate;
                Print.tdEnddate = tdEnddate;
                Print.tnSettleFrom = tnStartsettlement;
                Print.tnSettleTo = tnEndSettlement;
                Print.gcSetUpRunDate = gcSetupDate;
                Print.gcSetUpRunTime = gcSetupTime;
                // Eight outputs map to fixed keys; any other value falls back to SelectingSorting.
                if (tnReportOutput == "DATE-WISE") dsTab.DefaultView.Sort = "Ref_No";
                else if (tnReportOutput == "SAUDA-WISE") dsTab.DefaultView.Sort = "Tcvalue";
                else if (tnReportOutput == "OPTIONS-BRANCH") dsTab.DefaultView.Sort = "BOX_CODE";
                else if (tnReportOutput == "OPTIONS-CLIENT") dsTab.DefaultView.Sort = "USER_CODE";
                else if (tnReportOutput == "OPTIONS-EXCHANGE") dsTab.DefaultView.Sort = "COMMODITY_CODE";
                else if (tnReportOutput == "SECURITIES-CLIENT") dsTab.DefaultView.Sort = "parent";
                else if (tnReportOutput == "SECURITIES-ASSET-CLASS") dsTab.DefaultView.Sort = "productcode";
                else if (tnReportOutput == "SECURITIES-TURNOVER") dsTab.DefaultView.Sort = "SCRIP";
                else SelectingSorting(dsTab, tnReportOutput);
                // Copies the rows in sorted order for printing.
                DataTable rpd = new DataTable();
                rpd = dsTab.DefaultView.ToTable();
                Print.PrintBody(rpd, tnReportOutput);
                return ServerZip.fnZipData(Print.tcOutputfile);
            }
            else
            {
                // Given the exclusion list at the top, the types that reach this branch are
                // SUMMARY-1, SUMMARY-3, SUMMARY-4, SUMMARY-6 and SEBI-NEW, all printed by
                // ClientBifurcation.Ledger.
                var Print = new ClientBifurcation.Ledger(this.CurrUserObj);
                Print.tcReportselect = p_XmlFileName;
                Print.tcExchangecode = tcExchangecode;
                Print.tcZonecode = tcZonefilter;
                Print.tcRegioncode = tcRegionfilter;
                Print.tcBranchcode = tcBranchFilter;
                Print.tcFirmCode = tcFirmFilter;
                Print.tcProductcode = UPPprodesc;
                Print.tcBooktypecode = tcBooktypecode;
                Print.tnOptionselect = lnOption;
                Print.tcOutputfile = ctxtFileName + ".Prn";
                Print.tnTotcopies = tnCopies;
                Print.tnEntireexchange = tnEntireexchange;
                Print.gcFinancialyear = this.CurrUserObj.FinancialYear;
                Print.gcFirmname = gcCompanyName;
                Print.tdStartdate = tdStartdate;
                Print.tdEnddate = tdEnddate;
                Print.tnSettleFrom = tnStartsettlement;
                Print.tnSettleTo = tnEndSettlement;
                Print.gcSetUpRunDate = gcSetupDate;
                Print.gcSetUpRunTime = gcSetupTime;
                // Each of these types maps the four FUTURES-* outputs to its own columns, except
                // SUMMARY-3, which has no map and goes straight to SelectingSorting.
                if (OptType == "SUMMARY-3" || OptType == "SUMMARY-4" || OptType == "SEBI-NEW" ||
                    OptType == "SUMMARY-6" || OptType == "SUMMARY-1")
                {
                    if (OptType == "SUMMARY-3" || OptType == "SUMMARY-4")
                    {
                        if (OptType == "SUMMARY-4")
                        {
                            // SUMMARY-4 map; any output other than the four FUTURES-* values falls
                            // back to SelectingSorting.
                            if (tnReportOutput == "FUTURES-CLIENT") dsTab.DefaultView.Sort = "tranno";
                            else if (tnReportOutput == "FUTURES-EXCHANGE") dsTab.DefaultView.Sort = "clientcontrolind";
                            else if (tnReportOutput == "FUTURES-BRANCH") dsTab.DefaultView.Sort = "value";
                            else if (tnReportOutput == "FUTURES-SCRIP") dsTab.DefaultView.Sort = "trdNature";
                            else SelectingSorting(dsTab, tnReportOutput);
                        }
                        else
                            SelectingSorting(dsTab, tnReportOutput);
                    }
                    else if (OptType == "SUMMARY-6")
                    {
                        // SUMMARY-6 map, with the same SelectingSorting fallback.
                        if (tnReportOutput == "FUTURES-CLIENT") dsTab.DefaultView.Sort = "Undl_Scrip_Code";
                        else if (tnReportOutput == "FUTURES-EXCHANGE") dsTab.DefaultView.Sort = "futurevalue";
                        else if (tnReportOutput == "FUTURES-BRANCH") dsTab.DefaultView.Sort = "expirydate";
                        else if (tnReportOutput == "FUTURES-SCRIP") dsTab.DefaultView.Sort = "optionvalue";
                        else SelectingSorting(dsTab, tnReportOutput);
                    }
                    else if (OptType == "SEBI-NEW")
                    {
                        // SEBI-NEW map, with the same SelectingSorting fallback.
                        if (tnReportOutput == "FUTURES-CLIENT") dsTab.DefaultView.Sort = "clientcode";
                        else if (tnReportOutput == "FUTURES-EXCHANGE") dsTab.DefaultView.Sort = "undl_scrip_code";
                        else if (tnReportOutput == "FUTURES-BRANCH") dsTab.DefaultView.Sort = "TERMINAL_ID";
                        else if (tnReportOutput == "FUTURES-SCRIP") dsTab.DefaultView.Sort = "INSTRUMENT";
                        else SelectingSorting(dsTab, tnReportOutput);
                    }
                    else
                    {
                        // The type remaining at this point is SUMMARY-1.
                        if (tnReportOutput == "FUTURES-CLIENT") dsTab.DefaultView.Sort = "instrtype";
                        else if (tnReportOutput == "FUTURES-EXCHANGE") dsTab.DefaultView.Sort = "trddate";
                        else if (tnReportOutput == "FUTURES-BRANCH") dsTab.DefaultView.Sort = "short_name";
                        else if (tnReportOutput == "FUTURES-SCRIP") dsTab.DefaultView.Sort = "controlind";
                        else SelectingSorting(dsTab, tnReportOutput);
                    }
                }
                else
                {
                    if ((OptType != "SUMMARY-3" && OptType != "SUMMARY-4" && OptType != "SEBI-NEW" && OptType != "SUMMARY-6" && OptType != "SUMMARY-1"))
                        SelectingSorting(dsTab, tnReportOutput);
                }
                // Copies the rows in sorted order for printing.
                DataTable rpd = new DataTable();
                rpd = dsTab.DefaultView.ToTable();
                // This PrintBody takes only the table, so tnReportOutput shapes this report only
                // through the sort order.
                Print.PrintBody(rpd);
                // Zips the file PrintBody just wrote and returns it to the caller.
                return ServerZip.fnZipData(Print.tcOutputfile);
            }
        }
    }
}
