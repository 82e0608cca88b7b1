/*
 * Runs one turnover report chosen by an OptType string and returns it as a compressed container of
 * typed lists. The method first splits the product filter into a code list, then the matching
 * OptType block queries a new DALTurnOver built with CurrUserObj. That block either zips the raw
 * rows at once when tcBackend is "file" or maps them with its own Fill… method into its own list.
 * All 27 lists, filled or not, are serialised in a fixed order and packed by Compressor. The
 * queried table is then written out twice as XML. All state is held in method locals, so calls do
 * not share data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO.Compression;
using System.Windows.Forms;
using DAL;
using BLL;
using System.Xml.Linq;
using Model;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Builds one turnover report selected by OptType. With tcBackend "file" most report types
        /// return early with a zip of the raw rows; otherwise the rows are mapped into typed lists
        /// and packed into a compressed container, and a copy of the rows is saved as XML. An
        /// OptType that matches no branch still returns a container, with every list empty and an
        /// empty saved table.
        /// </summary>
        public Model.clsZipFile GetTurnover(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, string tcFirmFilter, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchFilter, string tcDbfalias, string tcTransactiontype, string OptType, string tcSorting, string tcProductFilter, int tnEntrieProduct, int tnIncludeotherincome, int tnTopXnumber, int tnMethodtype, string tcClientCode)
        {
            // Parsing, querying, packing and file writing all run inside this one try. Nothing is
            // undone on failure: for example, if the final WriteXml throws, the container already
            // built by Compressor.Execute is dropped and only the exception reaches the caller.
            try
            {
                // Starts as an empty table, so the export at the end still runs when no OptType
                // branch assigns it.
                DataTable dtTurnover = new DataTable();
                // Every list starts empty because all of them are packed at the end, whichever
                // report ran. Only the list for the chosen OptType is filled.
                List<Model.getTurnOver> FillclientSC = new List<Model.getTurnOver>();
                // Declaration order differs from container order: this family list, filled by
                // byFamilyWise, is packed third, after the branch list.
                List<Model.getTurnOver> FillFamilySummarySC = new List<Model.getTurnOver>();
                // Filled only by byBranchWise through FillBranchwiseTurnOver, and packed second in
                // the container.
                List<Model.getTurnOver> FillBranchwiseSC = new List<Model.getTurnOver>();
                // Filled only by byScripWise, and packed fourth.
                List<Model.getTurnOver> FillScripwiseSC = new List<Model.getTurnOver>();
                // Filled by bySegmentWise. FillSegmentwiseTurnOver also fills the two scrip lists
                // below for other OptType values, so one mapper feeds three slots.
                List<Model.getTurnOver> FillSegmentwiseSC = new List<Model.getTurnOver>();
                // Filled only by byRegionWise, and packed sixth.
                List<Model.getTurnOver> FillRegionwiseSC = new List<Model.getTurnOver>();
                // Filled only by byZoneWise, and packed seventh.
                List<Model.getTurnOver> FillZonewiseSC = new List<Model.getTurnOver>();
                // Filled only by byUserWise through FillDealerwiseTurnOver, and packed eighth. It
                // is separate from FillDealerWiseTurnOverSC, the getDealerTurn list packed last.
                List<Model.getTurnOver> FillDealerwiseSC = new List<Model.getTurnOver>();
                // Filled only by byTeamleaderWise. It is packed 18th, after the four bifurcation
                // lists, not next to the other getTurnOver lists declared near it.
                List<Model.getTurnOver> FillTeamleaderSC = new List<Model.getTurnOver>();
                // Filled by bySegmentntradeid with segment-wise rows, and packed ninth.
                List<Model.getTurnOver> FillScripClientwiseSC = new List<Model.getTurnOver>();
                // Filled by bySegmentNSECM with segment-wise rows, and packed tenth.
                List<Model.getTurnOver> FillScripBranchwiseSC = new List<Model.getTurnOver>();
                // Filled only by byClientScripWise, whose rows come from GetClientScrip rather
                // than GetTurnover, and packed 11th.
                List<Model.getTurnOver> FillClientScripwiseSC = new List<Model.getTurnOver>();
                // Filled only by bySegmentBranchId through FillBranchSegmentwiseTurnOver, and
                // packed 12th.
                List<Model.getTurnOver> FillBranchSegmentwiseSC = new List<Model.getTurnOver>();
                // Filled only by byZoneSegmentWise, and packed 20th.
                List<Model.getTurnOver> FillZonalSegmentwiseSC = new List<Model.getTurnOver>();
                // Filled only by byRegionSegmentWise, and packed 21st.
                List<Model.getTurnOver> FillRegionSegmentwiseSC = new List<Model.getTurnOver>();
                // Filled only by byFirmDateWise, and packed 22nd.
                List<Model.getTurnOver> FillFirmDatewiseTurnOverSC = new List<Model.getTurnOver>();
                // Holds ClientBiFurcationSC items, not getTurnOver. It is filled by
                // byClientSegmentWise and packed 13th.
                List<Model.ClientBiFurcationSC> FillClientBiFurcationTurnOverSC = new List<Model.ClientBiFurcationSC>();
                // Also typed ClientBiFurcationSC. It is filled by byClearingWise through
                // FillClearingmemberTurnOver and packed 23rd, so its container entry must keep the
                // ClientBiFurcationSC generic type.
                List<Model.ClientBiFurcationSC> FillClearingmemberTurnOverSC = new List<Model.ClientBiFurcationSC>();
                // Filled only by byOnlyAlltSingleTerminmal, and packed 14th.
                List<Model.getTurnOver> FillTerminalTurnOverSC = new List<Model.getTurnOver>();
                // ClientBiFurcationSC list, filled by byScripBiFurcationWise and packed 15th.
                List<Model.ClientBiFurcationSC> FillScripBiFurcationTurnOverSC = new List<Model.ClientBiFurcationSC>();
                // ClientBiFurcationSC list, filled by byFamilyBiFurcationWise and packed 16th.
                // That block has no "file" early return.
                List<Model.ClientBiFurcationSC> FillFamilyBiFurcationTurnOverSC = new List<Model.ClientBiFurcationSC>();
                // ClientBiFurcationSC list, filled by bySubGroupBiFurcationWise and packed 17th.
                // That block also has no "file" early return.
                List<Model.ClientBiFurcationSC> FillSubGroupBiFurcationTurnOverSC = new List<Model.ClientBiFurcationSC>();
                // Filled only by byIntroducerWise, and packed 19th.
                List<Model.getTurnOver> FillIntroducerWiseTurnOverSC = new List<Model.getTurnOver>();
                // Filled only by byFamilySegmentWise, and packed 24th.
                List<Model.getTurnOver> FillFamilySegmentwiseTurnOverSC = new List<Model.getTurnOver>();
                // Filled only by byDateClientWise, and packed 25th.
                List<Model.getTurnOver> FillDateClientwiseTurnOverSC = new List<Model.getTurnOver>();
                // Filled only by bySegmentWiseDetails through FillSegmentwiseDetails, and packed
                // 26th.
                List<Model.getTurnOver> FillSegmentwiseDetailsSC = new List<Model.getTurnOver>();
                // The only getDealerTurn list. Both bySegmentDealerWise and
                // OnlyFamilyWiseBranchWise fill it, and it is packed last, 27th.
                List<Model.getDealerTurn> FillDealerWiseTurnOverSC = new List<Model.getDealerTurn>();
                // ProductFilter receives the part before '-' of each comma-separated product
                // entry; ProdncdexServer receives the part after it.
                string ProductFilter = string.Empty;
                // Collects the part before '-' of each entry, each followed by a comma, e.g.
                // "A,B," before trimming.
                string ProdsftServer = string.Empty;
                // Collects the part after '-' of each entry in the same comma-terminated form,
                // e.g. "X,Y,".
                string ProdhoServer = string.Empty;
                // Stays empty when tcProductFilter is blank, because the trimming below runs only
                // inside the non-blank branch.
                string ProdncdexServer = string.Empty;
                // A null, empty or whitespace filter leaves ProductFilter empty, and the DAL then
                // receives an empty string.
                if (!string.IsNullOrWhiteSpace(tcProductFilter))
                {
                    // Every entry must contain a '-': index [1] below throws
                    // IndexOutOfRangeException for an entry without one, and the catch block
                    // rethrows it.
                    string[] splitter = tcProductFilter.Split(new Char[] { ',' });
                    // Empty entries are not skipped. "A-X,,B-Y" or a trailing comma yields an
                    // entry "" whose split has no index [1], so the call throws. Entries are not
                    // trimmed either, so "A-X, B-Y" puts " B" into the filter with its leading
                    // space.
                    for (int cnt = 0; cnt <= splitter.Count() - 1; cnt++)
                    {
                        // Each iteration starts from an empty string, so str holds exactly the
                        // current entry.
                        string str = string.Empty;
                        // Appending to "" gives the entry text unchanged, so str equals
                        // splitter[cnt].
                        str += splitter[cnt];
                        // Each part is followed by a comma, so the trailing comma is cut off
                        // below. For example, "A-X,B-Y" gives ProductFilter "A,B" and
                        // ProdncdexServer "X,Y".
                        ProdsftServer = ProdsftServer + str.Split(new Char[] { '-' })[0] + ",";
                        // Only index [1] is kept, so an entry with more than one '-' loses the
                        // rest: "A-X-Z" contributes "X" and drops "Z".
                        ProdhoServer = ProdhoServer + str.Split(new Char[] { '-' })[1] + ",";
                    }

                    // This guard keeps Substring from getting a length of -1. It can only fail if
                    // the loop did not run.
                    if (ProdsftServer.Length > 0)
                    {
                        // Cuts only the last character, the trailing comma: "A,B," becomes "A,B",
                        // which is what the DAL receives as ProductFilter.
                        ProductFilter = ProdsftServer.Substring(0, ProdsftServer.Length - 1);
                        // This relies on ProdhoServer being non-empty whenever ProdsftServer is.
                        // That holds because every iteration appends to both before either is
                        // trimmed.
                        ProdncdexServer = ProdhoServer.Substring(0, ProdhoServer.Length - 1);
                    }
                }
                // The OptType values are distinct, so at most one of the following blocks matches
                // even though they are separate ifs. A second match would overwrite dtTurnover,
                // and the saved XML would reflect only the last query.
                if (OptType == "ClientWiseTurnover")
                {
                    // This call passes an empty final argument. Only byClientSegmentWise passes
                    // tcClientCode in that position.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                     , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                     , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    // The "file" backend returns a zip of the raw rows and skips both the
                    // compressed container and the saved XML copy below.
                    if (tcBackend == "file")
                    {
                        // The empty value is overwritten at once. tcGuid exists only to name the
                        // XML written below and to look up the zip by that same name.
                        string tcGuid = "";
                        // A new GUID names each export, so concurrent requests write to separate
                        // files.
                        tcGuid = Guid.NewGuid().ToString();

                        // DefaultView.ToTable() copies the rows in the view's current sort and
                        // filter order, not the table's own order.
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        // This return leaves the try normally, so the catch plays no part.
                        // ServerZip.fnZipData receives only the GUID, so it is found by the name
                        // XmlFileWriter was given.
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Reached only when tcBackend is not "file". The mapped list replaces the
                    // empty one and takes the first container slot.
                    FillclientSC = FillClientwiseTurnOver(dtTurnover);
                }
                // Two OptType values share this query and both fill the dealer list. OptType is
                // still passed through to the DAL, so the query can tell the two apart.
                if (OptType == "bySegmentDealerWise" || OptType == "OnlyFamilyWiseBranchWise")

                {
                    // Both OptType values build an identical argument list apart from OptType
                    // itself, so any difference in the result set must come from the DAL.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    // The comparison is exact and case-sensitive, so a backend of "File" or "file
                    // " skips this return and builds the container instead.
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // The getDealerTurn list is packed last, so either OptType here produces a
                    // container whose only non-empty entry is the 27th.
                    FillDealerWiseTurnOverSC = FillDealerWiseTOver(dtTurnover);
                }
                if (OptType == "byBranchWise")
                {
                    // Same call shape as the client-wise query, with an empty string in the
                    // client-code position.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                     , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                     , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the second container slot. The first slot stays empty for this report.
                    FillBranchwiseSC = FillBranchwiseTurnOver(dtTurnover);
                }
                // The second test matches "byFamilyWise " with a trailing space. That exact
                // string, space included, is what the DAL receives and what starts the XML file
                // name below.
                if (OptType == "byFamilyWise" || OptType == "byFamilyWise ")
                {
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                     , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                     , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // FillFamilywiseTurnOver fills FillFamilySummarySC, which is packed third.
                    FillFamilySummarySC = FillFamilywiseTurnOver(dtTurnover);
                }
                if (OptType == "byScripWise")
                {
                    // The scrip-wise query also passes ProductFilter, so scrip rows are limited to
                    // the parsed product codes when a filter was given.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the fourth container slot.
                    FillScripwiseSC = FillScripwiseTurnOver(dtTurnover);
                }
                if (OptType == "bySegmentWise")
                {
                    // A segment-wise query. Two more OptType values below reuse the same mapper
                    // but store its output in different slots.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the fifth slot. bySegmentntradeid and bySegmentNSECM produce the same
                    // item shape in slots nine and ten.
                    FillSegmentwiseSC = FillSegmentwiseTurnOver(dtTurnover);
                }
                if (OptType == "byRegionWise")
                {
                    // Region filters tnEntireregion and tcRegionfilter are passed to every query,
                    // not just this one, so they narrow the rows of any report.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the sixth slot.
                    FillRegionwiseSC = FillRegionwiseTurnOver(dtTurnover);
                }
                if (OptType == "byZoneWise")
                {
                    // Zone filters are likewise shared by all queries, and this OptType groups by
                    // zone.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the seventh slot.
                    FillZonewiseSC = FillZonewiseTurnOver(dtTurnover);
                }
                if (OptType == "byUserWise")
                {
                    // OptType "byUserWise" reaches the DAL as is. Its rows map through the
                    // dealer-wise mapper below.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Stored in FillDealerwiseSC, the eighth slot, not in the getDealerTurn list
                    // filled by bySegmentDealerWise.
                    FillDealerwiseSC = FillDealerwiseTurnOver(dtTurnover);
                }
                // This block has no "file" early return, so it always builds the container. Its
                // rows go through the segment-wise mapper and are stored in FillScripClientwiseSC,
                // which takes that list's slot in the container.
                if (OptType == "bySegmentntradeid")
                {
                    // tcBackend is still forwarded to the DAL even though this block never takes
                    // the "file" return.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    // Its segment-wise items go to the ninth slot.
                    FillScripClientwiseSC = FillSegmentwiseTurnOver(dtTurnover);
                }

                // This block also has no "file" early return. Its rows go through the segment-wise
                // mapper and are stored in FillScripBranchwiseSC.
                if (OptType == "bySegmentNSECM")
                {
                    // Like bySegmentntradeid, this passes tcBackend on but always continues to the
                    // container.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                  , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                  , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    // Its segment-wise items go to the tenth slot.
                    FillScripBranchwiseSC = FillSegmentwiseTurnOver(dtTurnover);
                }
                if (OptType == "byTeamleaderWise")
                {
                    // Team-leader rows come from the shared GetTurnover call. Only OptType
                    // distinguishes them.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 18th slot, after the bifurcation lists.
                    FillTeamleaderSC = FillTeamleaderTurnOver(dtTurnover);
                }
                if (OptType == "byIntroducerWise")
                {
                    // Introducer rows come from the shared GetTurnover call with an empty client
                    // code.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 19th slot.
                    FillIntroducerWiseTurnOverSC = FillIntroducerWiseTurnOver(dtTurnover);
                }
                // This is the only report that uses GetClientScrip. It takes tcDbfalias and
                // tcTransactiontype and omits the ignore-exchange, SEBI, refund, product-flag,
                // other-income, top-X and method-type arguments.
                if (OptType == "byClientScripWise")
                {
                    // ProductFilter comes last here, after OptType. The argument order differs
                    // from GetTurnover.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetClientScrip(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring
                    , tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tcFirmFilter, OptType, ProductFilter);
                    // The "file" return applies to GetClientScrip's table the same way, so this
                    // report can also come back as a raw zip.
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 11th slot as getTurnOver items, although the query differs from
                    // every other report.
                    FillClientScripwiseSC = FillClientScripwiseTurnOver(dtTurnover);
                }
                if (OptType == "bySegmentBranchId")
                {
                    // Branch-segment rows. FillBranchSegmentwiseTurnOver maps them into the 12th
                    // slot.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 12th slot. It sits before the bifurcation slot in the container,
                    // though this block runs earlier than byClientSegmentWise.
                    FillBranchSegmentwiseSC = FillBranchSegmentwiseTurnOver(dtTurnover);
                }
                if (OptType == "byZoneSegmentWise")
                {
                    // Zone-segment rows from the shared GetTurnover call.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 20th slot.
                    FillZonalSegmentwiseSC = FillZonalSegmentwiseTurnOver(dtTurnover);
                }
                if (OptType == "byRegionSegmentWise")
                {
                    // Region-segment rows from the shared GetTurnover call.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 21st slot.
                    FillRegionSegmentwiseSC = FillRegionSegmentwiseTurnOver(dtTurnover);
                }
                if (OptType == "byFirmDateWise")
                {
                    // Date-based rows. tdStartdate and tdEnddate, like the settlement range, are
                    // passed to every query, not only this one.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 22nd slot.
                    FillFirmDatewiseTurnOverSC = FillFirmDatewiseTurnOver(dtTurnover);
                }
                if (OptType == "byClientSegmentWise")
                {
                    // This is the only branch that forwards tcClientCode to the DAL. The other
                    // branches pass an empty string in that position.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, tcClientCode);
                    // With the "file" backend the zip holds only the rows for the requested client
                    // code, since that is what the query was given.
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Client bifurcation rows map to ClientBiFurcationSC rather than getTurnOver,
                    // and the container slot below must use the matching generic type.
                    FillClientBiFurcationTurnOverSC = FillClientBiFurcationTurnOver(dtTurnover);
                }
                if (OptType == "byClearingWise")
                {
                    // Clearing-member rows from the shared GetTurnover call.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Maps into ClientBiFurcationSC items for the 23rd slot, matching its
                    // ClientBiFurcationSC generic type.
                    FillClearingmemberTurnOverSC = FillClearingmemberTurnOver(dtTurnover);
                }
                // Matches only this exact spelling of the OptType string. Any other spelling falls
                // through every block and yields an empty container.
                if (OptType == "byOnlyAlltSingleTerminmal")
                {
                    // Terminal rows from the shared GetTurnover call.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 14th slot.
                    FillTerminalTurnOverSC = FillTerminalTurnOver(dtTurnover);
                }
                if (OptType == "byScripBiFurcationWise")
                {
                    // Scrip bifurcation rows. Unlike the family and sub-group bifurcations, this
                    // one honours the "file" backend.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                   , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                   , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 15th slot with ClientBiFurcationSC items.
                    FillScripBiFurcationTurnOverSC = FillScripBiFurcationTurnOver(dtTurnover);
                }
                // The family and sub-group bifurcation blocks have no "file" early return, so they
                // build the container even when tcBackend is "file".
                if (OptType == "byFamilyBiFurcationWise")
                {
                    // Family bifurcation rows. Nothing in this block checks tcBackend.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                   , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                   , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    // Fills the 16th slot.
                    FillFamilyBiFurcationTurnOverSC = FillFamilyBiFurcationTurnOver(dtTurnover);
                }
                if (OptType == "bySubGroupBiFurcationWise")
                {
                    // Sub-group bifurcation rows, again with no tcBackend check.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                   , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                   , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    // Fills the 17th slot.
                    FillSubGroupBiFurcationTurnOverSC = FillSubGroupBiFurcationTurnOver(dtTurnover);
                }
                if (OptType == "byFamilySegmentWise")
                {
                    // Family-segment rows from the shared GetTurnover call.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 24th slot.
                    FillFamilySegmentwiseTurnOverSC = FillFamilySegmentwiseTurnOver(dtTurnover);
                }
                if (OptType == "byDateClientWise")
                {
                    // Date-and-client rows. No client code is sent here, only in
                    // byClientSegmentWise.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 25th slot.
                    FillDateClientwiseTurnOverSC = FillDateClientwiseTurnOver(dtTurnover);
                }
                if (OptType == "bySegmentWiseDetails")
                {
                    // Segment detail rows, the last OptType checked. If an earlier block had
                    // matched, this one would overwrite dtTurnover.
                    dtTurnover = new DAL.DALTurnOver(CurrUserObj).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntrieProduct
                    , ProductFilter, OptType, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "");
                    if (tcBackend == "file")
                    {
                        string tcGuid = "";
                        tcGuid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTurnover.DefaultView.ToTable(), tcGuid, true);
                        return ServerZip.fnZipData(tcGuid);
                    }
                    // Fills the 26th slot through FillSegmentwiseDetails, not the plain
                    // segment-wise mapper.
                    FillSegmentwiseDetailsSC = FillSegmentwiseDetails(dtTurnover);
                }
                // The position of each entry in this array decides which slot each list occupies
                // in the container. Reordering, inserting or removing an entry shifts every later
                // slot. Each entry's generic type must match its list's element type.
                var listContainer = new List<Model.ListContainer>();
                // The argument is a byte[][], so each ExeByte call turns one list into a byte
                // array. All 27 are passed on every run, even the empty ones.
                listContainer = Compressor.AddCollection(new byte[][] {
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillclientSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillBranchwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillFamilySummarySC, "") ,
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillScripwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillSegmentwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillRegionwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillZonewiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillDealerwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillScripClientwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillScripBranchwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillClientScripwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillBranchSegmentwiseSC, ""),
                                                 Compressor.ExeByte<List<Model.ClientBiFurcationSC>>(FillClientBiFurcationTurnOverSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillTerminalTurnOverSC, ""),
                                                 Compressor.ExeByte<List<Model.ClientBiFurcationSC>> (FillScripBiFurcationTurnOverSC, ""),
                                                 Compressor.ExeByte<List<Model.ClientBiFurcationSC>> (FillFamilyBiFurcationTurnOverSC, ""),
                                                 Compressor.ExeByte<List<Model.ClientBiFurcationSC>> (FillSubGroupBiFurcationTurnOverSC, "") ,
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillTeamleaderSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillIntroducerWiseTurnOverSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>( FillZonalSegmentwiseSC,""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillRegionSegmentwiseSC, "") ,
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillFirmDatewiseTurnOverSC, "") ,
                                                 Compressor.ExeByte<List<Model.ClientBiFurcationSC>>(FillClearingmemberTurnOverSC, ""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillFamilySegmentwiseTurnOverSC,""),
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillDateClientwiseTurnOverSC, "") ,
                                                 Compressor.ExeByte<List<Model.getTurnOver>>(FillSegmentwiseDetailsSC, ""),
                                                 Compressor.ExeByte<List<Model.getDealerTurn>>(FillDealerWiseTurnOverSC, "")
                                                 
                                                     });
                // This instance is replaced by Compressor.Execute's result before it is read.
                Model.clsZipFile clsZip = new Model.clsZipFile();

                // The zip name produced here is reused below to name the downloadable XML copy.
                clsZip = Compressor.Execute(listContainer, true, false, "");

                // This copies the table so that renaming it does not affect dtTurnover. The table
                // name "TurnOver" becomes the root element name in the written XML.
                DataTable dt_excelList = dtTurnover.DefaultView.ToTable();
                // DataTable.WriteXml throws when TableName is empty. For an OptType that matched
                // nothing, dtTurnover is an unnamed new DataTable, so this assignment lets the
                // write below succeed.
                dt_excelList.TableName = "TurnOver";
                // One copy is named by OptType plus a generated file name. The next line writes a
                // second copy to the download folder.
                XmlFileWriter.DataTableToXml(dt_excelList, OptType + bllBase.getFileName() + ".xml", true);
                // The XML file takes the zip's base name, the part before the first '.', so
                // "abc.zip" becomes "abc.xml". A ZipName without '.' makes IndexOf return -1, and
                // Remove throws. WriteSchema embeds the column schema so the file can be read back
                // with types intact.
                dt_excelList.WriteXml(bllBase.getDownloadPath("", false) + clsZip.ZipName.Remove(clsZip.ZipName.IndexOf('.')) + ".xml", XmlWriteMode.WriteSchema);

                // The XML copies are side effects. The caller receives only the container, whose
                // ZipName shares its base name with the XML in the download folder.
                return clsZip;
            }
            catch (Exception ex)
            {
                // Every failure, including bad filter entries and DAL errors, reaches the caller
                // as an exception. No partial result is returned.
                throw ex;
            }

        }
    }// end of class
}
