/*
 * Fetches report rows through the cross-month data layer and returns them either as a zipped
 * package or, when tcBackend is "XML", as zipped XML. getCrossmonth turns the product filter into
 * a quoted list. OptType then picks one fetch, an optional view sort and one or two Fill methods,
 * which map the sorted rows into typed lists. The steps always run in this order: fetch, sort the
 * DefaultView, copy it with ToTable, then either write XML and return or fill lists. All lists are
 * serialised into one package, and a schema XML of the fetched table is written beside the zip.
 */
#region USING

using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

#endregion USING

namespace BLL
{
    /// <summary>
    /// Builds the cross-month, instrument-turnover and open-interest comparison reports. Each
    /// report is returned as a compressed package, or as XML for the XML backend.
    /// </summary>
    public partial class BLLCrossMonth : BllDisposable
    {
        /// <summary>
        /// OptType chooses the grouping and data source. tcSorting "B" orders by login id within
        /// the group, and "C" orders by settlement date or scheme.
        /// </summary>
        public clsZipFile getCrossmonth(int tnEntireDate, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, string tcProductFilter, int tnInclstkprice, string tcSorting, string OptType)
        {
            // Exceptions from any step, whether the data layer, the Fill mapping or the file
            // writes, reach the caller; the catch only rethrows them.
            try
            {
                // When a crossmonth.Zip file already sits in the download folder, it is returned
                // as it is and none of the filters, OptType or sorting below are applied.
                if (File.Exists(bllBase.getDownloadPath("", false) + "crossmonth.Zip"))
                    return Compressor.FiletoClszip(bllBase.getDownloadPath("", false) + "crossmonth.Zip");

                // loDataTable starts as an empty table, so the schema step at the end always has a
                // table to copy, even for an unhandled OptType. dtdata holds the sorted copy that
                // the Fill methods and the XML writer read.
                DataTable loDataTable = new DataTable(), dtdata = new DataTable();
                // Each list starts empty rather than null, so every ExeByte call below receives a
                // real list whichever OptType ran. The Pet and get names pair up per grouping and
                // are filled by the two Fill variants of that grouping.
                List<getFamilyCrossMonth> PetBTFam = new List<getFamilyCrossMonth>(), getBTFam = new List<getFamilyCrossMonth>();
                List<getFamilyCrossMonth> PetBranchFam = new List<getFamilyCrossMonth>();
                List<getFamilyCrossMonth> PetClientWiseFam = new List<getFamilyCrossMonth>(),
                                                      getClientWiseFam = new List<getFamilyCrossMonth>();
                // The introducer pair is filled only by code 04, and it lands in two separate
                // slots of the package.
                List<getFamilyCrossMonth> PetIntroducerFam = new List<getFamilyCrossMonth>(),
                                                      getIntroducerFam = new List<getFamilyCrossMonth>();
                List<getFamilyCrossMonth> PetTeamFam = new List<getFamilyCrossMonth>(), getTeamFam = new List<getFamilyCrossMonth>();
                List<getFamilyCrossMonth> PetDealerFam = new List<getFamilyCrossMonth>(),
                                                      getDealerFam = new List<getFamilyCrossMonth>();
                List<getFamilyCrossMonth> PetRegionFam = new List<getFamilyCrossMonth>();
                List<getFamilyCrossMonth> PetZonalFam = new List<getFamilyCrossMonth>();
                // Filled only by code 12, through FillInstrumentTurn.
                List<getInstrumentTurn> getInstrument = new List<getInstrumentTurn>();
                // Shared by codes 18, 19 and 20, which all map their rows through FillDailyCom.
                List<ModDailyCumulativeCompSC> getDailyCumCompSC = new List<ModDailyCumulativeCompSC>();
                // The lists ending in 1 receive the output of the second Fill variant for branch,
                // region and zone, and take their own later slots in the package.
                List<getFamilyCrossMonth> PetBranchFam1 = new List<getFamilyCrossMonth>();
                List<getFamilyCrossMonth> PetRegionFam1 = new List<getFamilyCrossMonth>();
                List<getFamilyCrossMonth> PetZonalFam1 = new List<getFamilyCrossMonth>();
                // Stays empty when no product filter is given, and is passed to the data layer
                // unchanged in that case.
                string TotalProduct = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcProductFilter))
                {
                    // Split keeps empty entries, so "A,,B" gives three entries. The empty one adds
                    // "','" on its own, and after trimming the result is "A','','B'".
                    string[] Products = tcProductFilter.Split(',');
                    string P = string.Empty;
                    // The loop covers every entry, from index 0 to Count() - 1.
                    for (int i = 0; i <= Products.Count() - 1; i++)
                    {
                        string Single = String.Empty;
                        Single += Products[i];
                        // Each product entry keeps only the text before its first '-', with single
                        // quotes doubled, and is joined as a quoted list. For example "AB-1,C'D-2"
                        // becomes "AB','C''D','", and the substring below trims it to
                        // "AB','C''D'".
                        P += Single.Split('-')[0].Replace("'", "''") + "','";
                    }
                    // P is empty only when no product entry was split. Otherwise the last
                    // character is dropped, so one trailing quote and comma pair is left
                    // half-closed, for the data layer to complete.
                    if (P.Length > 0)
                    {
                        // Exactly one character is removed. For one entry "X-9", P is "X','" and
                        // becomes "X'".
                        TotalProduct = P.Substring(0, P.Length - 1);
                    }
                }
                // Zip is assigned only on the package path. Every XML branch returns before it is
                // set.
                Model.clsZipFile Zip;
                // The OptType codes are distinct, so at most one of these blocks runs per call.
                // Every list except the one or two it fills stays empty.
                if (OptType == "01")
                {
                    // OptType is passed through as well, so the same data-layer method serves all
                    // the grouping codes 01 to 09.
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                        tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                        tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                        tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                        tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // Only "B" and "C" set a sort. Any other tcSorting leaves the rows in the
                    // order the data layer returned them.
                    if (tcSorting == "B") loDataTable.DefaultView.Sort = "Mbfam , Prsnloginid";
                    else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Mbfam , settdate";
                    // ToTable copies the rows in the view's sort order, so dtdata is sorted while
                    // loDataTable keeps the fetched order. The Fill methods depend on that order.
                    dtdata = loDataTable.DefaultView.ToTable();
                    // The XML backend returns straight away, so the Fill lists and the package
                    // below are never built on this path.
                    if (tcBackend == "XML")
                    {
                        // A fresh GUID names the XML written for this call, and the same GUID
                        // tells ServerZip which data to pack, so concurrent calls do not share a
                        // file name.
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // Both mappers read the same sorted rows; their results go to the first and
                    // the eleventh slot of the package.
                    PetBTFam = FillFamilyCrossMonth(dtdata);
                    getBTFam = FillFamilyCrossMonth1(dtdata);
                }
                if (OptType == "02")
                {
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                       tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                       tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                       tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                       tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // Codes 02 and 04 sort on the same branch columns, so the data layer must
                    // return Branchcode, Prsnloginid and Settdate for both.
                    if (tcSorting == "B") loDataTable.DefaultView.Sort = "Branchcode , Prsnloginid ASC ";
                    else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Branchcode ASC , Settdate ASC";
                    dtdata = loDataTable.DefaultView.ToTable();
                    if (tcBackend == "XML")
                    {
                        loDataTable.TableName = "GeneralReport";
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // The branch results take the second slot and the seventeenth slot.
                    PetBranchFam = FillBranchCrossMonth(dtdata);
                    PetBranchFam1 = FillBranchCrossMonth1(dtdata);
                }
                if (OptType == "03")
                {
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                      tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                      tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                      tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                      tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // This branch writes the XML from the rows in the order they were fetched.
                    // SelectingSorting runs only on the package path below.
                    if (tcBackend == "XML")
                    {
                        // The name is set before the copy is made, and ToTable takes the source
                        // table's name, so the XML written here carries "GeneralReport".
                        loDataTable.TableName = "GeneralReport";
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(loDataTable.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // SelectingSorting is handed the table and tcSorting. The ToTable on the next
                    // line reads loDataTable.DefaultView, so any sort it leaves on that view
                    // decides the row order of dtdata.
                    SelectingSorting(loDataTable, tcSorting);
                    dtdata = loDataTable.DefaultView.ToTable();
                    // The name is set on the copy that feeds the two client mappers.
                    dtdata.TableName = "GeneralReport";
                    // getClientWiseFam goes to the third slot and PetClientWiseFam to the last
                    // slot, so the two are swapped relative to the Pet-first pattern of the other
                    // groupings.
                    getClientWiseFam = FillClientCrossMonth(dtdata);
                    PetClientWiseFam = FillClientCrossMonth1(dtdata);
                }
                if (OptType == "04")
                {
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                       tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                       tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                       tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                       tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // Although this code fills the introducer lists, it sorts on the branch
                    // columns, the same as code 02.
                    if (tcSorting == "B") loDataTable.DefaultView.Sort = "Branchcode , Prsnloginid ASC ";
                    else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Branchcode ASC , Settdate ASC";
                    dtdata = loDataTable.DefaultView.ToTable();
                    if (tcBackend == "XML")
                    {
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // The introducer results take the fourth slot and the fifteenth slot.
                    getIntroducerFam = FillIntroCrossMonth(dtdata);
                    PetIntroducerFam = FillIntroCrossMonth1(dtdata);
                }
                if (OptType == "05")
                {
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                           tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                           tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                           tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                           tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // Team rows are grouped on the prsn5 column, which must exist in the fetched
                    // table for the sort to work.
                    if (tcSorting == "B") loDataTable.DefaultView.Sort = "prsn5 , Prsnloginid ASC ";
                    else if (tcSorting == "C") loDataTable.DefaultView.Sort = "prsn5 ASC , Settdate ASC";
                    dtdata = loDataTable.DefaultView.ToTable();
                    if (tcBackend == "XML")
                    {
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // The team results take the fifth slot and the sixteenth slot.
                    PetTeamFam = FillTeamCrossMonth(dtdata);
                    getTeamFam = FillTeamCrossMonth1(dtdata);
                }
                if (OptType == "06")
                {
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                 tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                 tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                 tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                 tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // Dealer rows are grouped on the Dealer column before login id or settlement
                    // date.
                    if (tcSorting == "B") loDataTable.DefaultView.Sort = "Dealer , Prsnloginid ASC ";
                    else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Dealer ASC , Settdate ASC";
                    dtdata = loDataTable.DefaultView.ToTable();
                    if (tcBackend == "XML")
                    {
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // The dealer results take the sixth slot and the fourteenth slot.
                    PetDealerFam = FillDealerCrossMonth(dtdata);
                    getDealerFam = FillDealerCrossMonth1(dtdata);
                }
                if (OptType == "07")
                {
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                 tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                 tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                 tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                 tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // Region rows are grouped on the Region column; code 19 reuses these same sort
                    // columns.
                    if (tcSorting == "B") loDataTable.DefaultView.Sort = "Region , Prsnloginid ASC ";
                    else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Region ASC , Settdate ASC";
                    dtdata = loDataTable.DefaultView.ToTable();
                    if (tcBackend == "XML")
                    {
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // The region results take the seventh slot and the twelfth slot.
                    PetRegionFam = FillRegionCrossMonth(dtdata);
                    PetRegionFam1 = FillRegionCrossMonth1(dtdata);
                }
                if (OptType == "08")
                {
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                    tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                    tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                    tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                    tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // Zone rows are grouped on the Zone column; code 20 reuses these same sort
                    // columns.
                    if (tcSorting == "B") loDataTable.DefaultView.Sort = "Zone , Prsnloginid ASC ";
                    else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Zone ASC , Settdate ASC";
                    dtdata = loDataTable.DefaultView.ToTable();
                    if (tcBackend == "XML")
                    {
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // The zonal results take the eighth slot and the thirteenth slot.
                    PetZonalFam = FillZonalCrossMonth(dtdata);
                    PetZonalFam1 = FillZonalCrossMonth1(dtdata);
                }
                if (OptType == "09")
                {
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).getCrossmonth(tnEntireexchange, tcExchangecode,
                    tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                    tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                    tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone,
                    tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // Code 09 applies no sorting and has no XML branch, so it always produces the
                    // package. Only the zonal slot is filled.
                    PetZonalFam = FillZonalCrossMonth(loDataTable);
                }
                // Codes 12, 18, 19 and 20 read from Instrumentturn, which also takes tnEntireDate.
                // The cross-month codes 01 to 09 do not pass that value.
                if (OptType.Equals("12"))
                {
                    // Instrumentturn takes the same arguments as getCrossmonth plus tnEntireDate
                    // at the front.
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).Instrumentturn(tnEntireDate, tnEntireexchange, tcExchangecode, tnEntirebooktype,
                        tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
                        tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring,
                        tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter,
                        tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // The sort is applied before the XML check, so with code 12 both the XML
                    // output and the package see the rows in the same order.
                    SelectingSorting(loDataTable, tcSorting);
                    dtdata = loDataTable.DefaultView.ToTable();
                    if (tcBackend == "XML")
                    {
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);

                        return ServerZip.fnZipData(gui);
                    }
                    // The instrument results take the ninth slot, which every other code leaves
                    // empty.
                    getInstrument = FillInstrumentTurn(dtdata);
                }
                if (OptType.Equals("18") || OptType.Equals("19") || OptType.Equals("20"))
                {
                    // Only code 18 records an option-history entry. Codes 19 and 20 fetch the same
                    // kind of data without it.
                    if (OptType.Equals("18")) new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Report", "OutstandingReport", 1004, "OutstandingRepor", "", "", 0, true, 1);
                    // This single fetch serves all three codes; only the history entry and the
                    // sort columns differ.
                    loDataTable = new DAL.DALCrossMonth(CurrUserObj).Instrumentturn(tnEntireDate, tnEntireexchange, tcExchangecode, tnEntirebooktype,
                       tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
                       tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring,
                       tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter,
                       tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, TotalProduct, tnInclstkprice, OptType);
                    // The sort columns differ by code because each code returns a different column
                    // set. A column name missing from the table makes the Sort assignment throw.
                    if (OptType == "18")
                    {
                        // With "B", the rows run by login id and then through scheme and the
                        // instrument fields, ending with option type. With "C", scheme comes first
                        // in descending order, and login id is not a sort key.
                        if (tcSorting == "B") loDataTable.DefaultView.Sort = "prsnloginid , Scheme , GroupCode , Produce5 , SExpiryDate , SStrikePrice , SoptionType";
                        else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Scheme DESC , GroupCode , Produce5 , SExpiryDate,SStrikePrice , SoptionType";
                    }
                    else if (OptType == "19")
                    {
                        // Code 19 uses the region sort of code 07, so the Instrumentturn result
                        // for 19 must carry Region, Prsnloginid and Settdate.
                        if (tcSorting == "B") loDataTable.DefaultView.Sort = "Region , Prsnloginid ASC ";
                        else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Region ASC , Settdate ASC";
                    }
                    else if (OptType == "20")
                    {
                        // Code 20 uses the zone sort of code 08, so its result must carry Zone,
                        // Prsnloginid and Settdate.
                        if (tcSorting == "B") loDataTable.DefaultView.Sort = "Zone , Prsnloginid ASC ";
                        else if (tcSorting == "C") loDataTable.DefaultView.Sort = "Zone ASC , Settdate ASC";
                    }
                    dtdata = loDataTable.DefaultView.ToTable();
                    if (tcBackend == "XML")
                    {
                        string gui = "";
                        gui = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtdata.DefaultView.ToTable(), gui, true);
                        return ServerZip.fnZipData(gui);
                    }
                    // FillDailyCom reads a fixed column set, so all three codes must return every
                    // column it names, or the mapping throws. The result takes the tenth slot.
                    getDailyCumCompSC = FillDailyCom(dtdata);
                }
                // The empty list created here is replaced by the result of AddCollection on the
                // next statement.
                List<ListContainer> List = new List<ListContainer>();
                // The argument order fixes each list's position in the package. Every list is
                // always passed, so lists not built for this OptType still take their slot, empty.
                // Any reordering moves every later slot.
                List = Compressor.AddCollection(Compressor.ExeByte(PetBTFam, ""), Compressor.ExeByte(PetBranchFam, ""), Compressor.ExeByte(getClientWiseFam, ""),
                    Compressor.ExeByte(getIntroducerFam, ""), Compressor.ExeByte(PetTeamFam, ""), Compressor.ExeByte(PetDealerFam, ""),
                    Compressor.ExeByte(PetRegionFam, ""), Compressor.ExeByte(PetZonalFam, ""), Compressor.ExeByte(getInstrument, ""), Compressor.ExeByte(getDailyCumCompSC, ""),
                    Compressor.ExeByte(getBTFam, ""), Compressor.ExeByte(PetRegionFam1, ""), Compressor.ExeByte(PetZonalFam1, ""), Compressor.ExeByte(getDealerFam, ""),
                    Compressor.ExeByte(PetIntroducerFam, ""), Compressor.ExeByte(getTeamFam, ""), Compressor.ExeByte(PetBranchFam1, ""),
                    Compressor.ExeByte(PetClientWiseFam, ""));

                // The new instance is replaced by the one Compressor.Execute returns; only that
                // returned object reaches the caller.
                Zip = new clsZipFile();
                Zip = Compressor.Execute(List);
                // The schema comes from loDataTable as the last matching branch left it. For an
                // OptType outside the handled codes, that is the empty table created at the top.
                DataTable dtSchema = loDataTable.DefaultView.ToTable();
                // The copy is named "GeneralReport" before it is written with WriteSchema. The
                // path below needs a '.' in ZipName: with none, IndexOf gives -1 and Remove throws
                // ArgumentOutOfRangeException.
                dtSchema.TableName = "GeneralReport";
                // The schema file shares the zip's base name up to the first '.'. For example
                // "abc.zip" gives "abc.xml" in the same download folder.
                dtSchema.WriteXml((bllBase.getDownloadPath("", false) + Zip.ZipName.Remove(Zip.ZipName.IndexOf('.'))) + ".xml", XmlWriteMode.WriteSchema);
                // The caller gets the package; the schema XML is left behind as a separate file in
                // the download folder.
                return Zip;
            }
            catch (Exception e) { throw e; }
        }
        /// <summary>
        /// Maps each row to one ModDailyCumulativeCompSC, keeping the row order, so the sort set on
        /// the view is preserved. An empty table gives an empty list.
        /// </summary>
        public static List<ModDailyCumulativeCompSC> FillDailyCom(DataTable loDataTable)
        {
            // Returned as it is when the table has no rows, so callers always get a list, never
            // null.
            List<ModDailyCumulativeCompSC> DailyList = new List<ModDailyCumulativeCompSC>();
            // Exceptions from the mapping reach the caller unchanged; the finally block runs no
            // code.
            try
            {
                // Every named column must exist in the table, or the indexer throws. The decimal
                // and Int64 fields go through Convert, so a DBNull in those columns throws
                // InvalidCastException.
                DailyList = (from DataRow dr in loDataTable.Rows
                             select new ModDailyCumulativeCompSC()
                             {
                                 // Text fields use ToString, so a DBNull there becomes an empty
                                 // string. OIChangeQty, OIChangeValue, OIChangePer and the premium
                                 // fields take the raw cell object, DBNull included. Only the
                                 // decimal and Int64 fields convert, and those are the fields that
                                 // fail on DBNull.
                                 Branchcd = dr["Branchcd"].ToString(),
                                 LoginId = dr["Prsnloginid"].ToString(),
                                 Scheme = dr["Scheme"].ToString(),
                                 GroupCode = dr["GroupCode"].ToString(),
                                 Produce5 = dr["Produce5"].ToString(),
                                 Sexpirydate = dr["Sexpirydate"].ToString(),
                                 Sstrikeprice = dr["Sstrikeprice"].ToString(),
                                 Soptiontype = dr["Soptiontype"].ToString(),
                                 StLimit = Convert.ToDecimal(dr["StLimit"]),
                                 COIQty = Convert.ToDecimal(dr["COIQty"]),
                                 COIValue = Convert.ToDecimal(dr["COIValue"]),
                                 OldOIQty = Convert.ToDecimal(dr["OldOIQty"]),
                                 OldOIValue = Convert.ToDecimal(dr["OldOIValue"]),
                                 CurrOIQty = Convert.ToDecimal(dr["CurrOIQty"]),
                                 CurrOIValue = Convert.ToDecimal(dr["CurrOIValue"]),
                                 OIChangeQty = dr["OIChangeQty"],
                                 OIChangeValue = dr["OIChangeValue"],
                                 OIChangePer = dr["OIChangePer"],
                                 OldPremVal = dr["OldPremVal"],
                                 CurrPremVal = dr["CurrPremVal"],
                                 PremGain = dr["PremGain"],
                                 PremGainPer = dr["PremGainPer"],
                                 USTVal = Convert.ToInt64(dr["USTVal"]),
                                 USTQty = Convert.ToInt64(dr["USTQty"]),
                                 FIPrAmt = dr["Firsthalfamt"].ToString(),
                                 SIPrAmt = dr["secondhalfamt"].ToString(),
                                 TradePrAmt = dr["tradedpra"].ToString(), Exchangecds = dr["Exchangecd"].ToString(), SAvgPrem = dr["Avgprem"].ToString(), Sremprem = dr["Remprem"].ToString(), Scovprem = dr["Covprem"].ToString()
                             }).ToList();
            }
            finally
            {
            }
            // The list keeps the table's row order, so the sort applied to the view before ToTable
            // carries into the package.
            return DailyList;
        }
    }
}
