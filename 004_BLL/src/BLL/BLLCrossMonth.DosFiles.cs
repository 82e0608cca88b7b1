/*
 * Builds printable DOS report files for cross-month turnover and extra-charges reports and returns
 * each one zipped. getCorssMonthDosFile splits the comma-separated product filter into two lists,
 * then chooses a path by OptType: the instrument types go through Instrumentturn and FillDailyCom
 * into a DosCumulativeTurnover printer, "StockReport" goes through Instrumentturn into an
 * InstrumentTurn ledger, and any other value, or an instrument type whose FillDailyCom result is
 * null, goes through getCrossmonth into a CrossmonthDosPrinting ledger. getExtraChargesDosFile
 * follows the same filter, fetch, configure, sort and print sequence with getExtraCharges and the
 * ExtraChargesLevies ledger, and leaves the sort choice to SelectingSorting. On every path the
 * sort is set on the table's DefaultView and copied out with ToTable before PrintBody, and the
 * output path, ctxtFileName plus ".dos", is the path handed to the zipper.
 */
using BLL;
using Reports;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        /// <summary>
        /// Cross month getting DOS file converted data
        /// </summary>
        public Model.clsZipFile getCorssMonthDosFile(
           int tnEntireDate,
           int tnEntireexchange,
           string tcExchangecode,
           int tnEntirebooktype,
           string tcBooktypecode,
           int tnStartsettlement,
           int tnEndsettlement,
           DateTime tdStartdate,
           DateTime tdEnddate,
           int tnIgnorefirmnumber,
           int tnAngleselection,
           int tnDatasessionid,
           string tcBackend,
           string tcDbfalias,
           string tcMainstring,
           string tcSubstring,
           int tnIgnoreexchange,
           int tnSebiturnover,
           int tnAdjustrefund,
           int tnPreviousyear,
           int tnEntireZone,
           string tcZonefilter,
           int tnEntireregion,
           string tcRegionfilter,
           int tnEntirebranch,
           string tcBranchfilter,
           string tcFirmFilter,
           string tcProductFilter,
           int tnInclstkprice,
            string p_XmlFileName,
            string ctxtFileName,
            int tnCopies,
            int lnOption,
            string gcCompanyName,
            bool gcSetupDate,
            bool gcSetupTime,
            string lcClientCode,
            string lcClientName,
            string OptType,
            string tnReportOutput)
        {
            // The catch block only rethrows, so any exception from the data layer, the filter
            // parsing, the printers or the zipping reaches the caller.
            try
            {
                // This empty table is replaced by every data-layer call below, and whichever path
                // runs uses the table returned by that call.
                DataTable loDataTable = new DataTable();
                // Holds the first halves of the product filter entries. Every DAL query in this
                // method receives this string in place of the raw tcProductFilter.
                string lcProductColFormat = string.Empty;
                string lcProductcodecol = string.Empty;
                string lcProductcode = string.Empty;
                // Builds up the second halves of the entries. After trimming, this becomes
                // lcProductcode, which goes to the printers as tcProductcode rather than to the
                // queries.
                string lcProductColcode = string.Empty;

                //Product Filter
                if (!string.IsNullOrWhiteSpace(tcProductFilter))
                {
                    // No trimming is done, so spaces around commas stay in the codes. An entry
                    // with no hyphen makes Split('-')[1] throw an IndexOutOfRangeException, and an
                    // entry with more than one hyphen keeps only its first two parts. An empty or
                    // whitespace filter skips this block and leaves both lists empty.
                    string[] values = tcProductFilter.Split(',');
                    // Each entry is split on '-', and each half is appended to its own list
                    // followed by the separator '','' (two quotes, a comma, two quotes). For
                    // example, the filter "A-1,B-2" gives A'',''B'','' in the first list and
                    // 1'',''2'','' in the second.
                    for (int i = 0; i <= values.Count() - 1; i++) { var Result = string.Empty; Result += values[i]; lcProductcodecol = lcProductcodecol + Result.Split('-')[0] + "'',''"; lcProductColcode = lcProductColcode + Result.Split('-')[1] + "'',''"; }
                    if (lcProductcodecol.Length > 0)
                    {
                        // Only the last character is removed, so in the example above the results
                        // are A'',''B'',' and 1'',''2'',' and each keeps part of the final
                        // separator.
                        lcProductColFormat = lcProductcodecol.Substring(0, lcProductcodecol.Length - 1); lcProductcode = lcProductColcode.Substring(0, lcProductColcode.Length - 1);
                    }
                }

                // This block always returns after printing the instrument report, even when
                // FillDailyCom yields no rows.
                if (OptType == "Stock" || OptType == "Item" || OptType == "CommonInstru")
                {
                    // The instrument query receives the full set of filters and the tnEntireDate
                    // flag. The getCrossmonth call further down does not take that flag.
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).Instrumentturn(tnEntireDate: tnEntireDate,
                                            tnEntireexchange: tnEntireexchange,
                                            tcExchangecode: tcExchangecode,
                                            tnEntirebooktype: tnEntirebooktype,
                                            tcBooktypecode: tcBooktypecode,
                                            tnStartsettlement: tnStartsettlement,
                                            tnEndsettlement: tnEndsettlement,
                                            tdStartdate: tdStartdate,
                                            tdEnddate: tdEnddate,
                                            tnIgnorefirmnumber: tnIgnorefirmnumber,
                                            tnAngleselection: tnAngleselection,
                                            tnDatasessionid: tnDatasessionid,
                                            tcBackend: tcBackend,
                                            tcDbfalias: tcDbfalias,
                                            tcMainstring: tcMainstring,
                                            tcSubstring: tcSubstring,
                                            tnIgnoreexchange: tnIgnoreexchange, 
                                            tnSebiturnover: tnSebiturnover,
                                            tnAdjustrefund: tnAdjustrefund,
                                            tnPreviousyear: tnPreviousyear,
                                            tnEntireZone: tnEntireZone, 
                                            tcZonefilter: tcZonefilter,
                                            tnEntireregion: tnEntireregion,
                                            tcRegionfilter: tcRegionfilter,
                                            tnEntirebranch: tnEntirebranch,
                                            tcBranchfilter: tcBranchfilter,
                                            tcFirmFilter: tcFirmFilter,
                                            tcProductFilter: lcProductColFormat,
                                            tnInclstkprice: tnInclstkprice, OptType: OptType);


                    // The sort depends on both OptType and tnReportOutput. Any tnReportOutput
                    // value that none of these tests match leaves Sort unset, so the rows keep the
                    // order the query returned.
                    if (OptType == "Stock")
                    {
                        // The Broker layout sorts by company, exchange and firm before book type
                        // and symbol. The Client layout puts book type first and ends with the
                        // client code.
                        if (tnReportOutput == "Broker") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CFIRMNAME,FIRMCODE,CBOOKTYPECODE,CSYMBOL";
                        else if (tnReportOutput == "Client") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME,CCLIENTCODE";
                    }
                    else if (OptType == "Item")
                    {
                        // String equality in C# is case-sensitive, so the Item layouts match only
                        // "BROKER" and "CLIENT" in upper case, while the Stock and CommonInstru
                        // tests match "Broker" and "Client".
                        if (tnReportOutput == "BROKER") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CFIRMNAME,FIRMCODE,CBOOKTYPECODE,CSERIES,CYEAR,CMONTH,CCONTRACTCODE";
                        else if (tnReportOutput == "CLIENT") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME,CCLIENTCODE";
                    }
                    else if (OptType == "CommonInstru")
                    {
                        // This layout matches the Stock broker order except that the last key is
                        // CPRODUCTCODE instead of CSYMBOL.
                        if (tnReportOutput == "Broker") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CFIRMNAME,FIRMCODE,CBOOKTYPECODE,CPRODUCTCODE";
                        else if (tnReportOutput == "Client") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME,CCLIENTCODE";
                    }

                    #region DosFile
                    // ToTable copies the rows in the view's sort order, so FillDailyCom receives
                    // sorted rows. If it returns null, the test below fails and this block exits
                    // without returning. Control then skips the "StockReport" test and enters the
                    // getCrossmonth branch with the same instrument OptType.
                    var loData = FillDailyCom(loDataTable.DefaultView.ToTable());

                    // A zero count still prints and zips an empty report and returns here.
                    if (loData != null)
                    {
                        // Unlike the two ledger paths below, this printer is not given
                        // tnOptionselect, and OptType is passed straight to its PrintBody.
                        DosCumulativeTurnover lo = new DosCumulativeTurnover(CurrUserObj);
                        lo.tcClientcode = lcClientCode;
                        lo.tcClientName = lcClientName;

                        // The report selection comes from p_XmlFileName in this method.
                        // getExtraChargesDosFile uses lcReportType instead.
                        lo.tcReportselect = p_XmlFileName;
                        lo.tcExchangecode = tcExchangecode;

                        lo.tcExchangecode = tcExchangecode;
                        lo.tcZonecode = tcZonefilter;
                        lo.tcRegioncode = tcRegionfilter;
                        lo.tcBranchcode = tcBranchfilter;
                        lo.tcFirmCode = tcFirmFilter;
                        // The printer receives the second halves of the product filter entries,
                        // while the query received the first halves.
                        lo.tcProductcode = lcProductcode;
                        lo.tcBooktypecode = tcBooktypecode;
                        // The same property is later read back as the path to zip. For example,
                        // ctxtFileName "turn01" produces "turn01.dos".
                        lo.tcOutputfile = ctxtFileName + ".dos";
                        lo.tnTotcopies = tnCopies;
                        lo.tnSettleFrom = tnStartsettlement;
                        lo.tnSettleTo = tnEndsettlement;
                        lo.tnEntireexchange = tnEntireexchange;
                        // The financial year comes from the current user object, not from a
                        // parameter.
                        lo.gcFinancialyear = CurrUserObj.FinancialYear;
                        lo.gcFirmname = gcCompanyName;
                        lo.tdStartdate = tdStartdate;
                        lo.tdEnddate = tdEnddate;
                        lo.gcSetUpRunDate = gcSetupDate;
                        lo.gcSetUpRunTime = gcSetupTime;

                        // Every header property is assigned before this call, and the zip call
                        // after it reads tcOutputfile from the same printer object.
                        lo.PrintBody(loData, OptType);
                        // The zip result for the output path is the method's return value on this
                        // path.
                        return ServerZip.fnZipData(lo.tcOutputfile);

                    }
                    #endregion
                }
                // This branch is reached only for "StockReport".
                if(OptType == "StockReport")
                {
                    // This query is identical to the instrument query above, including the
                    // formatted product list and the same OptType.
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).Instrumentturn(tnEntireDate: tnEntireDate,
                                            tnEntireexchange: tnEntireexchange,
                                            tcExchangecode: tcExchangecode,
                                            tnEntirebooktype: tnEntirebooktype,
                                            tcBooktypecode: tcBooktypecode,
                                            tnStartsettlement: tnStartsettlement,
                                            tnEndsettlement: tnEndsettlement,
                                            tdStartdate: tdStartdate,
                                            tdEnddate: tdEnddate,
                                            tnIgnorefirmnumber: tnIgnorefirmnumber,
                                            tnAngleselection: tnAngleselection,
                                            tnDatasessionid: tnDatasessionid,
                                            tcBackend: tcBackend,
                                            tcDbfalias: tcDbfalias,
                                            tcMainstring: tcMainstring,
                                            tcSubstring: tcSubstring,
                                            tnIgnoreexchange: tnIgnoreexchange,
                                            tnSebiturnover: tnSebiturnover,
                                            tnAdjustrefund: tnAdjustrefund,
                                            tnPreviousyear: tnPreviousyear,
                                            tnEntireZone: tnEntireZone,
                                            tcZonefilter: tcZonefilter,
                                            tnEntireregion: tnEntireregion,
                                            tcRegionfilter: tcRegionfilter,
                                            tnEntirebranch: tnEntirebranch,
                                            tcBranchfilter: tcBranchfilter,
                                            tcFirmFilter: tcFirmFilter,
                                            tcProductFilter: lcProductColFormat,
                                            tnInclstkprice: tnInclstkprice, OptType: OptType);

                    // The ledger is created before the sort is chosen. The order has no effect
                    // because the sort is applied to the table, not to the printer.
                    InstrumentTurn.Ledger lo = new InstrumentTurn.Ledger(CurrUserObj);

                    // The four stock layouts are chosen by tnReportOutput. For example,
                    // "StockPerCompany" sorts by company, exchange, month, year and symbol. Any
                    // other value leaves the rows unsorted.
                    if (OptType == "StockReport")
                    {
                        if (tnReportOutput == "StockPerBroker") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CFIRMNAME,FIRMCODE,CBOOKTYPECODE,CSYMBOL";
                        else if (tnReportOutput == "StockPerCompany") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CMONTH,CYEAR,CSYMBOL";
                        else if (tnReportOutput == "StockPerSymbol") loDataTable.DefaultView.Sort = "CSYMBOL,CEXCHANGECODE,CCOMPANYCODE,CSERIES,CMONTH,CYEAR";
                        else if (tnReportOutput == "StockPerSymbolGroup") loDataTable.DefaultView.Sort = "CSYMBOL,CPRODUCTCODE,CEXCHANGECODE,CCOMPANYCODE,CSERIES,CMONTH,CYEAR";
                    }

                    lo.tcClientcode = lcClientCode;
                    lo.tcClientName = lcClientName;

                    lo.tcReportselect = p_XmlFileName;
                    lo.tcExchangecode = tcExchangecode;

                    // lnOption reaches the ledger as tnOptionselect on this path and on the
                    // cross-month path, but not on the instrument-printer path.
                    lo.tnOptionselect = lnOption;
                    lo.tcExchangecode = tcExchangecode;
                    lo.tcZonecode = tcZonefilter;
                    lo.tcRegioncode = tcRegionfilter;
                    lo.tcBranchcode = tcBranchfilter;
                    lo.tcFirmCode = tcFirmFilter;
                    lo.tcProductcode = lcProductcode;
                    lo.tcBooktypecode = tcBooktypecode;
                    lo.tcOutputfile = ctxtFileName + ".dos";
                    lo.tnTotcopies = tnCopies;
                    lo.tnSettleFrom = tnStartsettlement;
                    lo.tnSettleTo = tnEndsettlement;
                    lo.tnEntireexchange = tnEntireexchange;
                    lo.gcFinancialyear = CurrUserObj.FinancialYear;
                    lo.gcFirmname = gcCompanyName;
                    lo.tdStartdate = tdStartdate;
                    lo.tdEnddate = tdEnddate;
                    lo.gcSetUpRunDate = gcSetupDate;
                    lo.gcSetUpRunTime = gcSetupTime;
                    // The sorted copy is taken only after the sort is set at the top of this
                    // block, so the ledger prints rows in the chosen order.
                    var ToExceldata = loDataTable.DefaultView.ToTable();

                    lo.PrintBody(ToExceldata);
                    // On this path, too, the zipped file is the .dos path set on the ledger.
                    return ServerZip.fnZipData(lo.tcOutputfile);

                }
                else
                {
                    // Every OptType other than the instrument types and "StockReport" lands here,
                    // including unknown values. getCrossmonth takes no tnEntireDate.
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange: tnEntireexchange,
                                          tcExchangecode: tcExchangecode,
                                          tnEntirebooktype: tnEntirebooktype,
                                          tcBooktypecode: tcBooktypecode,
                                          tnStartsettlement: tnStartsettlement,
                                          tnEndsettlement: tnEndsettlement,
                                          tdStartdate: tdStartdate,
                                          tdEnddate: tdEnddate,
                                          tnIgnorefirmnumber: tnIgnorefirmnumber,
                                          tnAngleselection: tnAngleselection,
                                          tnDatasessionid: tnDatasessionid,
                                          tcBackend: tcBackend,
                                          tcDbfalias: tcDbfalias,
                                          tcMainstring: tcMainstring,
                                          tcSubstring: tcSubstring,
                                          tnIgnoreexchange: tnIgnoreexchange, tnSebiturnover: tnSebiturnover,
                                          tnAdjustrefund: tnAdjustrefund,
                                          tnPreviousyear: tnPreviousyear,
                                          tnEntireZone: tnEntireZone, tcZonefilter: tcZonefilter,
                                          tnEntireregion: tnEntireregion,
                                          tcRegionfilter: tcRegionfilter, tnEntirebranch: tnEntirebranch,
                                          tcBranchfilter: tcBranchfilter,
                                          tcFirmFilter: tcFirmFilter, tcProductFilter: lcProductColFormat, tnInclstkprice: tnInclstkprice, OptType: OptType);



                    // Both the "CrossMonth" case and the default case create the same ledger type,
                    // so lo is always assigned before the property setup below, whatever OptType
                    // is.
                    CrossmonthDosPrinting.Ledger lo;
                    switch (OptType)
                    {
                        case "CrossMonth":
                            lo = new CrossmonthDosPrinting.Ledger(CurrUserObj);
                            break;
                        default:
                            lo = new CrossmonthDosPrinting.Ledger(CurrUserObj);
                            break;
                    }

                    // These assignments mirror those on the StockReport path, including
                    // tnOptionselect, so the three printers receive the same header fields apart
                    // from the noted differences.
                    lo.tcClientcode = lcClientCode;
                    lo.tcClientName = lcClientName;

                    lo.tcReportselect = p_XmlFileName;
                    lo.tcExchangecode = tcExchangecode;

                    lo.tnOptionselect = lnOption;
                    lo.tcExchangecode = tcExchangecode;
                    lo.tcZonecode = tcZonefilter;
                    lo.tcRegioncode = tcRegionfilter;
                    lo.tcBranchcode = tcBranchfilter;
                    lo.tcFirmCode = tcFirmFilter;
                    lo.tcProductcode = lcProductcode;
                    lo.tcBooktypecode = tcBooktypecode;
                    lo.tcOutputfile = ctxtFileName + ".dos";
                    lo.tnTotcopies = tnCopies;
                    lo.tnSettleFrom = tnStartsettlement;
                    lo.tnSettleTo = tnEndsettlement;
                    lo.tnEntireexchange = tnEntireexchange;
                    lo.gcFinancialyear = CurrUserObj.FinancialYear;
                    lo.gcFirmname = gcCompanyName;
                    lo.tdStartdate = tdStartdate;
                    lo.tdEnddate = tdEnddate;
                    lo.gcSetUpRunDate = gcSetupDate;
                    lo.gcSetUpRunTime = gcSetupTime;

                    #region ReportOption
                    // The sort is chosen here, after the ledger is set up but before ToTable, so
                    // the copy passed to PrintBody carries the chosen order.
                    if (OptType == "CrossMonth")
                    {
                        // CrossMonth's Broker layout starts with book type. Margin, Premium and
                        // Levies put book type after firm and end with DBILLDATE.
                        if (tnReportOutput == "Broker") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME";
                        else if (tnReportOutput == "Client") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME,CCLIENTCODE";
                    }
                    else if (OptType == "Margin")
                    {
                        if (tnReportOutput == "Broker") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CFIRMNAME,FIRMCODE,CBOOKTYPECODE,DBILLDATE";
                        else if (tnReportOutput == "Client") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME,CCLIENTCODE";
                    }
                    else if (OptType == "Premium")
                    {
                        if (tnReportOutput == "Broker") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CFIRMNAME,FIRMCODE,CBOOKTYPECODE,DBILLDATE";
                        else if (tnReportOutput == "Client") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME,CCLIENTCODE";
                    }
                    else if (OptType == "Levies")
                    {
                        if (tnReportOutput == "Broker") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CFIRMNAME,FIRMCODE,CBOOKTYPECODE,DBILLDATE";
                        else if (tnReportOutput == "Client") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME,CCLIENTCODE";
                    }
                    else if (OptType == StringTable.Get(713950))
                    {
                        // In this test and the next two, the OptType and tnReportOutput values and
                        // the sort string all come from StringTable, so what each branch matches
                        // and how it sorts are set by those entries and not by literals in this
                        // method.
                        if (tnReportOutput == StringTable.Get(713973)) loDataTable.DefaultView.Sort = StringTable.Get(713994);
                        else if (tnReportOutput == StringTable.Get(714025)) loDataTable.DefaultView.Sort = StringTable.Get(714054);
                    }
                    else if (OptType == StringTable.Get(714145))
                    {
                        if (tnReportOutput == StringTable.Get(714174)) loDataTable.DefaultView.Sort = StringTable.Get(714193);
                        else if (tnReportOutput == StringTable.Get(714232)) loDataTable.DefaultView.Sort = StringTable.Get(714259);
                    }
                    else if (OptType == StringTable.Get(714300))
                    {
                        if (tnReportOutput == StringTable.Get(714325)) loDataTable.DefaultView.Sort = StringTable.Get(714342);
                        else if (tnReportOutput == StringTable.Get(714381)) loDataTable.DefaultView.Sort = StringTable.Get(714406);
                    }
                    else if (OptType == StringTable.Get(714116))
                    {
                        // This branch takes its OptType value and the broker sort from
                        // StringTable, but uses the same literal layouts as the StockReport path
                        // for the other three outputs.
                        if (tnReportOutput == "StockPerBroker") loDataTable.DefaultView.Sort = StringTable.Get(715219);
                        else if (tnReportOutput == "StockPerCompany") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CMONTH,CYEAR,CSYMBOL";
                        else if (tnReportOutput == "StockPerSymbol") loDataTable.DefaultView.Sort = "CSYMBOL,CEXCHANGECODE,CCOMPANYCODE,CSERIES,CMONTH,CYEAR";
                        else if (tnReportOutput == "StockPerSymbolGroup") loDataTable.DefaultView.Sort = "CSYMBOL,CPRODUCTCODE,CEXCHANGECODE,CCOMPANYCODE,CSERIES,CMONTH,CYEAR";
                    }
                    #endregion

                    // The table created here is replaced at once by the sorted copy on the next
                    // line. loDataTable itself stays in query order.
                    DataTable ToExcelSummary = new DataTable();
                    ToExcelSummary = loDataTable.DefaultView.ToTable();
                    lo.PrintBody(ToExcelSummary);
                    // The zip of the ledger's .dos path is returned. This is the only return on
                    // the fallback path.
                    return ServerZip.fnZipData(lo.tcOutputfile);
                }

            }
            catch (Exception ex)
            {
                // The exception is rethrown unchanged to the caller. No cleanup or logging happens
                // here.
                throw ex;
            }
        }





        /// <summary>
        /// Extra charges data getting
        /// </summary>
        public Model.clsZipFile getExtraChargesDosFile(int tnEntireexchange,
         string tcExchangecode,
         int tnEntirebooktype,
         string tcBooktypecode,
         int tnStartsettlement,
         int tnEndsettlement,
         DateTime tdStartdate,
         DateTime tdEnddate,
         int tnIgnorefirmnumber,
         int tnAngleselection,
         int tnDatasessionid,
         string tcBackend,
         string tcDbfalias,
         string tcMainstring,
         string tcSubstring,
         int tnEntireZone,
         string tcZonefilter,
         int tnEntireregion,
         string tcRegionfilter,
         int tnEntirebranch,
         string tcBranchfilter,
         string tcFirmFilter,
         string ctxtFileName,
         int tnCopies,
         int lnOption,
         string gcCompanyName,
         bool gcSetupDate,
         bool gcSetupTime,
         string lcClientCode,
         string lcClientName,
         string OptType,
         string tnReportOutput,
         int tnEntireproduct,
         string tnProductcode,
         string tcBookTypeName,string        lcReportType)
        {

            // Like the cross-month method, any failure in parsing, querying, printing or zipping
            // is rethrown to the caller.
            try
            {
                DataTable loDataTable = new DataTable();
                string lcProductColFormat = string.Empty;
                string lcProductcodecol = string.Empty;
                string lcProductcode = string.Empty;
                string lcProductColcode = string.Empty;
                //Product Filter
                if (!string.IsNullOrWhiteSpace(tnProductcode))
                {
                    // The product filter is parsed the same way as in getCorssMonthDosFile. For
                    // example, "X-9" gives X'',' for the query and 9'',' for the printer, and an
                    // entry without a hyphen throws.
                    string[] values = tnProductcode.Split(',');
                    for (int i = 0; i <= values.Count() - 1; i++) { var Result = string.Empty; Result += values[i]; lcProductcodecol = lcProductcodecol + Result.Split('-')[0] + "'',''"; lcProductColcode = lcProductColcode + Result.Split('-')[1] + "'',''"; }
                    if (lcProductcodecol.Length > 0)
                    {
                        lcProductColFormat = lcProductcodecol.Substring(0, lcProductcodecol.Length - 1); lcProductcode = lcProductColcode.Substring(0, lcProductColcode.Length - 1);
                    }
                }



                // getExtraCharges receives tnEntireproduct along with the formatted product list.
                // Unlike the cross-month queries, it takes no Sebi, refund, previous-year,
                // stock-price or OptType argument.
                loDataTable = new DAL.DALCrossMonth(CurrUserObj).getExtraCharges(tnEntireexchange: tnEntireexchange,
                                          tcExchangecode: tcExchangecode,
                                          tnEntirebooktype: tnEntirebooktype,
                                          tcBooktypecode: tcBooktypecode,
                                          tnStartsettlement: tnStartsettlement,
                                          tnEndsettlement: tnEndsettlement,
                                          tdStartdate: tdStartdate,
                                          tdEnddate: tdEnddate,
                                          tnIgnorefirmnumber: tnIgnorefirmnumber,
                                          tnAngleselection: tnAngleselection,
                                          tnDatasessionid: tnDatasessionid,
                                          tcBackend: tcBackend,
                                          tcDbfalias: tcDbfalias,
                                          tcMainstring: tcMainstring,
                                          tcSubstring: tcSubstring,
                                          tnEntireZone: tnEntireZone,
                                          tcZonefilter: tcZonefilter,
                                          tnEntireregion: tnEntireregion,
                                          tcRegionfilter: tcRegionfilter,
                                          tnEntirebranch: tnEntirebranch,
                                          tcBranchfilter: tcBranchfilter,
                                          tcFirmFilter: tcFirmFilter,
                                          tnEntireproduct: tnEntireproduct,
                                          tnProductcode: lcProductColFormat);



                // This ledger is the only printer in this method, so tnReportOutput affects only
                // the sort order, not which printer is used.
                ExtraChargesLevies.Ledger lo = new ExtraChargesLevies.Ledger(CurrUserObj);

                lo.tcClientcode = lcClientCode;
                lo.tcClientName = lcClientName;
                lo.tcProductcode = lcProductcode;
                lo.tcExchangecode = tcExchangecode;

                // The report selection comes from lcReportType here, not from an XML file name.
                lo.tcReportselect = lcReportType;
                lo.tnOptionselect = lnOption;
                lo.tcExchangecode = tcExchangecode;
                lo.tcZonecode = tcZonefilter;
                lo.tcRegioncode = tcRegionfilter;
                lo.tcBranchcode = tcBranchfilter;
                lo.tcFirmCode = tcFirmFilter;
                // The book-type field on this ledger is given the book type name parameter, not
                // the code that was passed to the query.
                lo.tcBooktypecode = tcBookTypeName;

                lo.tcOutputfile = ctxtFileName + ".dos";
                lo.tnTotcopies = tnCopies;
                lo.tnSettleFrom = tnStartsettlement;
                lo.tnSettleTo = tnEndsettlement;
                lo.tnEntireexchange = tnEntireexchange;
                lo.gcFinancialyear = CurrUserObj.FinancialYear;
                lo.gcFirmname = gcCompanyName;
                lo.tdStartdate = tdStartdate;
                lo.tdEnddate = tdEnddate;
                lo.gcSetUpRunDate = gcSetupDate;
                lo.gcSetUpRunTime = gcSetupTime;

                // SelectingSorting sets the sort on the same DefaultView in place, so it must run
                // before the ToTable copy below for the order to take effect.
                SelectingSorting(loDataTable, tnReportOutput);


                DataTable loSortedData = new DataTable();
                loSortedData = loDataTable.DefaultView.ToTable();
                // PrintBody here also receives tnAngleselection, the same value that was passed to
                // getExtraCharges.
                lo.PrintBody(loSortedData, tnAngleselection);
                // The zip of ctxtFileName plus ".dos" is returned. This is the only return in this
                // method.
                return ServerZip.fnZipData(lo.tcOutputfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets the DefaultView sort on the table passed in and returns nothing, so the caller sees
        /// the effect only through that table's DefaultView. An unmatched or null tnReportOutput
        /// leaves any existing sort as it was.
        /// </summary>
        public void SelectingSorting(DataTable loDataTable, string tnReportOutput)
        {
            // The match is case-sensitive. "Defaulter" sorts by client code only. The Client and
            // Broker orders here differ from the cross-month ones: Client sorts by company,
            // exchange and firm and ends with DBILLDATE, and Broker starts with book type and ends
            // with the firm name.
            if (tnReportOutput == "Defaulter") loDataTable.DefaultView.Sort = "CCLIENTCODE";
            else if (tnReportOutput == "Summary") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME,CCLIENTCODE";
            else if (tnReportOutput == "Client") loDataTable.DefaultView.Sort = "CCOMPANYCODE,CEXCHANGECODE,CFIRMNAME,FIRMCODE,CBOOKTYPECODE,DBILLDATE";
            else if (tnReportOutput == "Broker") loDataTable.DefaultView.Sort = "CBOOKTYPECODE,CCOMPANYCODE,CEXCHANGECODE,FIRMCODE,CFIRMNAME";
        }
    }
}
