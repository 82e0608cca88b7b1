/*
 * Serves shortage-allocation screens by loading shortage rows through dalShortageAllocation,
 * mapping each DataTable row into a ShortageAllocation and returning the lists serialized and
 * compressed as a clsZipFile via Compressor. The two listing methods first record the option use
 * and fetch the role buttons, then query with three filters derived from one settlement filter.
 * The export methods read a previously downloaded file back from the download folder and
 * deserialize it. They then either write per-group text files or write an XML file for the data
 * layer, and finally zip the resulting paths. Every data-layer call is built from currUserobj, so
 * the constructor must have set it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DAL;
using Model;
using Microsoft.VisualBasic;
using System.Data.SqlClient;
using System.IO;

namespace BLL
{
    using Reports;

    /// <summary>
    /// Business object for shortage allocation; each method creates fresh data-layer objects bound
    /// to the current user instead of keeping a connection across calls.
    /// </summary>
    public class bllShortageAllocation : BllDisposable
    {
        /// <summary>
        /// Static, so a single DataSet is shared by every instance of this class rather than held
        /// per user.
        /// </summary>
        public static System.Data.DataSet DataPreview;
        /// <summary>
        /// Stores the user whose identity every later OptionHistory, RolesCheck and
        /// dalShortageAllocation call is constructed with.
        /// </summary>
        public bllShortageAllocation(Model.modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser m_currUserobj;

        /// <summary>
        /// Changing the user after construction affects only data-layer objects created by later
        /// calls.
        /// </summary>
        public Model.modUser currUserobj
        {
            get { return this.m_currUserobj; }
            set { this.m_currUserobj = value; }
        }

        /// <summary>
        /// Builds the internal shortage screen data: it logs option 1143, returns the role buttons
        /// through the out parameter, runs two queries and packs both result lists into one
        /// compressed container, with the internal shortage list first and the deliveries list
        /// second.
        /// </summary>
        public Model.clsZipFile InternalMarketShortage(String SettlementFilter, String Exchange, String BookType, int Settlement, int AllowReduction, String InternalCode, String tcProductfilter, DateTime tdMarketdate, out String[] RoleButton)
        {
            int Options = 1143;
            String strOptions = StringTable.Get(230331);
            DAL.dalLDClassLibrary objDAL = new DAL.dalLDClassLibrary(this.currUserobj);
            objDAL.OptionHistory(StringTable.Get(193927), strOptions, Options, StringTable.Get(11423), Exchange, BookType, Settlement, true, 1);
            RoleButton = null;
            // The same role key is checked here and in getInterMktShort, so both screens get the
            // same button set.
            RoleButton = new DAL.dalLDClassLibrary(this.currUserobj).RolesCheck(StringTable.Get(230456), "", "");
            String filterScrip = SettlementFilter;
            // Each of the three filters starts again from the raw SettlementFilter and applies the
            // same three search strings with different replacements, turning one user filter into
            // three column-specific forms; because ToUpper runs before every Replace, matching
            // works on uppercased text and each derived filter comes back uppercase.
            filterScrip = filterScrip.ToUpper().Replace(StringTable.Get(230501), StringTable.Get(230542));
            filterScrip = filterScrip.ToUpper().Replace(StringTable.Get(230575), StringTable.Get(230624));
            filterScrip = filterScrip.ToUpper().Replace(StringTable.Get(230657), StringTable.Get(230694));
            String filterSettlement = SettlementFilter;
            filterSettlement = filterSettlement.ToUpper().Replace(StringTable.Get(230501), StringTable.Get(230723));
            filterSettlement = filterSettlement.ToUpper().Replace(StringTable.Get(230575), StringTable.Get(230758));
            filterSettlement = filterSettlement.ToUpper().Replace(StringTable.Get(230657), StringTable.Get(230789));
            String filterShortage = SettlementFilter;
            filterShortage = filterShortage.ToUpper().Replace(StringTable.Get(230501), StringTable.Get(230820));
            filterShortage = filterShortage.ToUpper().Replace(StringTable.Get(230575), StringTable.Get(230849));
            filterShortage = filterShortage.ToUpper().Replace(StringTable.Get(230657), StringTable.Get(230874));

            List<ListContainer> lsContainer = new List<ListContainer>();
            // The three derived filters go to the data layer alongside the untouched raw filter,
            // so it can use whichever form a given clause needs.
            System.Data.DataTable dtShortage = new dalShortageAllocation(this.currUserobj).InternalMarketShortage(filterScrip, filterSettlement, filterShortage, SettlementFilter, Exchange, BookType, Settlement, AllowReduction, InternalCode, 1);

            List<ShortageAllocation> lstShort = new List<ShortageAllocation>();
            // A null or empty table leaves an empty list, so the container still gets an entry at
            // this position and the client's indexes stay fixed.
            if (dtShortage != null && dtShortage.Rows.Count > 0)
                lstShort = FillInternalShortage(dtShortage);

            // SettlementFilter is rewritten only after the first query, so only the deliveries
            // query sees the replaced form; the three derived filters were computed earlier and
            // are unchanged.
            SettlementFilter = SettlementFilter.Replace(StringTable.Get(201273), StringTable.Get(230899));
            dtShortage = new dalShortageAllocation(this.currUserobj).ShortageDeliveries(filterScrip, filterSettlement, filterShortage, SettlementFilter, Exchange, BookType, Settlement, AllowReduction, InternalCode, tcProductfilter, tdMarketdate);
            List<ShortageAllocation> lstMarketShort = new List<ShortageAllocation>();
            if (dtShortage != null && dtShortage.Rows.Count > 0)
                lstMarketShort = FillShortageDeliveries(dtShortage);

            // Argument order fixes the container layout: index 0 holds the internal shortage list
            // and index 1 the deliveries list, which GetShortageXMLFile relies on when it reads
            // the first entry.
            lsContainer = Compressor.AddCollection(Compressor.ExeByte(lstShort), Compressor.ExeByte(lstMarketShort));

            return Compressor.Execute<List<ListContainer>>(lsContainer, true);
        }

        /// <summary>
        /// Builds the inter-market shortage screen data: the same logging, role check and filter
        /// derivation as InternalMarketShortage, but under option 1129 and with a single query
        /// whose rows are mapped by FillMarketShortage.
        /// </summary>
        public Model.clsZipFile getInterMktShort(String SettlementFilter, String Exchange, String BookType, int Settlement, out String[] RoleButton)
        {
            int Options = 1129;
            String strOptions = StringTable.Get(230914);
            DAL.dalLDClassLibrary objDAL = new DAL.dalLDClassLibrary(this.currUserobj);
            objDAL.OptionHistory(StringTable.Get(98017), strOptions, Options, StringTable.Get(11423), Exchange, BookType, Settlement, true, 1);
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(this.currUserobj).RolesCheck(StringTable.Get(230456), "", "");
            String filterScrip = SettlementFilter;
            filterScrip = filterScrip.ToUpper().Replace(StringTable.Get(230501), StringTable.Get(230542));
            filterScrip = filterScrip.ToUpper().Replace(StringTable.Get(230575), StringTable.Get(230624));
            filterScrip = filterScrip.ToUpper().Replace(StringTable.Get(230657), StringTable.Get(230694));
            String filterSettlement = SettlementFilter;
            filterSettlement = filterSettlement.ToUpper().Replace(StringTable.Get(230501), StringTable.Get(230723));
            filterSettlement = filterSettlement.ToUpper().Replace(StringTable.Get(230575), StringTable.Get(230758));
            filterSettlement = filterSettlement.ToUpper().Replace(StringTable.Get(230657), StringTable.Get(230789));
            String filterShortage = SettlementFilter;
            filterShortage = filterShortage.ToUpper().Replace(StringTable.Get(230501), StringTable.Get(230820));
            filterShortage = filterShortage.ToUpper().Replace(StringTable.Get(230575), StringTable.Get(230849));
            filterShortage = filterShortage.ToUpper().Replace(StringTable.Get(230657), StringTable.Get(230874));

            List<ListContainer> lsContainer = new List<ListContainer>();
            System.Data.DataTable dtShortage = new dalShortageAllocation(this.currUserobj).getInterMktShort(filterScrip, filterSettlement, filterShortage, SettlementFilter, Exchange, BookType, Settlement);

            List<ShortageAllocation> lstShort = new List<ShortageAllocation>();
            if (dtShortage != null && dtShortage.Rows.Count > 0)
                lstShort = FillMarketShortage(dtShortage);

            // A one-element container, so the client reads the shortage list at index 0.
            lsContainer = Compressor.AddCollection(Compressor.ExeByte(lstShort));

            return Compressor.Execute<List<ListContainer>>(lsContainer, true);
        }

        /// <summary>
        /// Exports the inter-market shortage list the client previously received: it logs under
        /// option 1129 with empty exchange and book type and a zero settlement, loads the named
        /// file from the download folder, uncompresses it and expects a bare List of
        /// ShortageAllocation rather than a container; with any other content the as-cast yields
        /// null.
        /// </summary>
        public clsZipFile ExportIntMktShort(String FileName)
        {
            String strOptions = StringTable.Get(231031);
            DAL.dalLDClassLibrary objDAL = new DAL.dalLDClassLibrary(this.currUserobj);
            objDAL.OptionHistory(StringTable.Get(98017), strOptions, 1129, StringTable.Get(11423), "", "", 0, true, 1);

            byte[] bytes = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FileName));
            byte[] byt = Compressor.getUncompressByteArray(bytes, "");
            List<ShortageAllocation> lstshort = Serialization.Server.Deserialize(byt) as List<ShortageAllocation>;

            clsZipFile objZip = ExportIntMktFunc(lstshort);
            return objZip;
        }

        /// <summary>
        /// Resolves a client-supplied file name against the download folder. Both the folder and
        /// the joined path are expanded with Path.GetFullPath, and the name is rejected unless the
        /// expanded path starts with the folder plus a separator, compared case-insensitively. For
        /// example, with folder D:\dl\ the name ..\x.txt expands to D:\x.txt and throws. An empty
        /// name also throws. The returned value is the plain concatenation, not the expanded path.
        /// </summary>
        private static string GetDownloadFilePath(string FileName)
        {
            string basePath = bllBase.getDownloadPath("", false) ?? string.Empty;
            string filePath = basePath + FileName;
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // Forcing a trailing separator stops a sibling folder from passing the prefix test,
            // e.g. D:\dl2\a.txt would otherwise match base D:\dl.
            if (string.IsNullOrEmpty(basePath) || !fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(string.IsNullOrEmpty(filePath) ? "." : filePath);
            if (string.IsNullOrEmpty(FileName) || !fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name.");
            return filePath;
        }

        /// <summary>
        /// Writes exchange upload text files from shortage rows. It groups them by exchange, book
        /// type and nVallan, lets the group's first row decide the operation and therefore the file
        /// name and line layout, and writes only positive nIntSell rows. It then zips every written
        /// path. When several groups produce the same path, their lines end up appended into one
        /// file.
        /// </summary>
        public clsZipFile ExportIntMktFunc(List<ShortageAllocation> lstShortage)
        {
            string FileContent = string.Empty;
            string companyCode = string.Empty;
            string TransactionCode = string.Empty;
            string ValAllocationOrder = string.Empty;

            System.Data.DataTable dtTransCode = null;
            string finalPath = string.Empty;
            List<string> lstFiles = new List<string>();

            // GroupBy keeps groups in order of first appearance, and First gives the
            // representative whose cOperation and keys drive the whole group.
            IEnumerable<ShortageAllocation> qry = from shortage in lstShortage
                                                  group shortage by new { shortage.cExchcode, shortage.cBooktypecode, shortage.nVallan } into ReqGroup
                                                  select ReqGroup.First();

            // Fetched once and used as the prefix for every file name built below.
            string path = bllBase.getDownloadPath("", false);

            foreach (ShortageAllocation item in qry)
            {
                // finalPath and FileContent are cleared per group, so a group writes only its own
                // lines and a group without company data still gets a freshly built name rather
                // than the previous group's.
                companyCode = finalPath = FileContent = string.Empty;
                // Only the two recognised operations produce content; any other writes no file.
                if (item.cOperation.Trim() == StringTable.Get(207291) || item.cOperation.Trim() == StringTable.Get(32440))
                {
                    // Re-selects from the full list the rows matching the representative's three
                    // keys, i.e. the members of the current group.
                    var ShortList = lstShortage.Where(g => g.cExchcode.Equals(item.cExchcode) && g.cBooktypecode.Equals(item.cBooktypecode) && g.nVallan.Equals(item.nVallan)).ToList();
                    // Exchange parameters are looked up per group for that group's exchange and
                    // operation; only the first returned row is used.
                    dtTransCode = new dalLDClassLibrary(currUserobj).getExchangeparameter(1, 0, string.Empty, string.Empty, StringTable.Get(10962), string.Empty, item.cExchcode, item.cOperation);

                    // Company code is trimmed and left-padded to four digits, e.g. 57 becomes
                    // 0057; with no parameter rows it stays empty and the file name simply lacks
                    // it.
                    if (dtTransCode != null && dtTransCode.Rows.Count > 0)
                        companyCode = Convert.ToString(dtTransCode.Rows[0][StringTable.Get(231146)]).Trim().PadLeft(4, '0').Trim();

                    // Padded to three digits, and the Substring below keeps only the last three:
                    // nVallan 7 gives 007, while 1234 gives 1234 and then 234.
                    ValAllocationOrder = Convert.ToString(item.nVallan).PadLeft(3, '0');

                    // For the first operation the name is prefix + company code + three-digit
                    // nVallan + suffix, so two groups sharing the company code and the last three
                    // nVallan digits share one file.
                    finalPath = path + StringTable.Get(12564) + companyCode + ValAllocationOrder.Substring(ValAllocationOrder.Length - 3) + StringTable.Get(231169);

                    // For the second operation the name comes from the payout date of the first
                    // row of the whole list, not of the group, so every group of this operation in
                    // one export writes to the same file.
                    if (item.cOperation.Trim() == StringTable.Get(32440))
                        finalPath = path + StringTable.Get(231178) + lstShortage[0].tdPayoutDate.ToString(StringTable.Get(231191)) + StringTable.Get(231208);

                    foreach (var i in ShortList)
                    {
                        // Rows with zero or negative nIntSell add no line; a group with none still
                        // creates or appends nothing to its file and that path is still zipped.
                        if (i.nIntSell > 0)
                        {
                            if (item.cOperation.Trim() == StringTable.Get(207291))
                            {
                                // The quantity is left-padded to eight digits, e.g. 150 becomes
                                // 00000150, to form a fixed-width record after the company code
                                // and download code.
                                TransactionCode = Convert.ToString(i.nIntSell).Trim().PadLeft(8, '0');
                                // FileContent is reset per group, so each write carries only the
                                // lines of its own group.
                                FileContent = FileContent + companyCode + StringTable.Get(231223) + i.cBsedownloadcode.Trim() + TransactionCode + Environment.NewLine;
                            }
                            else if (item.cOperation.Trim() == StringTable.Get(32440))
                            {
                                // Builds a delimited record from nVallan, symbol, series, two
                                // parameter columns and the quantity; it reads
                                // dtTransCode.Rows[0], so the parameter lookup must have returned
                                // at least one row for this operation.
                                FileContent = FileContent + StringTable.Get(231234) + i.nVallan.ToString() + StringTable.Get(12527) + i.cNsesymbol + StringTable.Get(12527) + i.cNseseries + StringTable.Get(12527) + Convert.ToString(dtTransCode.Rows[0][StringTable.Get(231239)]).Trim() + StringTable.Get(12527) + Convert.ToString(dtTransCode.Rows[0][StringTable.Get(231258)]).Trim() + StringTable.Get(231281) + i.nIntSell.ToString() + Environment.NewLine;
                            }
                        }
                    }
                }

                // A file is written only when a path was built; the lines of a group whose path an
                // earlier group already wrote are added to that file.
                if (!String.IsNullOrWhiteSpace(finalPath))
                {
                    // Appends only when this call already wrote the path; the first write of a
                    // path in an export overwrites any file of that name left by an earlier
                    // export.
                    StreamWriter objSW = new StreamWriter(finalPath, lstFiles.Contains(finalPath));
                    Byte[] FileInBytes = System.Text.Encoding.UTF8.GetBytes(FileContent);
                    objSW.Write(FileContent);

                    lstFiles.Add(finalPath);
                    objSW.Close();
                }
            }

            dtTransCode = null;
            FileContent = null;
            companyCode = null;
            TransactionCode = null;
            clsZipFile objCz = new clsZipFile();
            // The zip gets a name from bllBase.getFileName and contains every path written above,
            // in write order.
            return objCz = Compressor.createZip(bllBase.getFileName(), lstFiles.ToArray());
        }

        /// <summary>
        /// Maps each row to a ShortageAllocation with the exchange-level fields used by
        /// ExportIntMktFunc; every listed column must exist, or the DataRow indexer throws, and
        /// properties not listed keep their defaults.
        /// </summary>
        private List<ShortageAllocation> FillMarketShortage(DataTable dtTransaction)
        {
            List<ShortageAllocation> List = null;
            List = (from DataRow dr in dtTransaction.Rows
                    select new ShortageAllocation
                    {
                        cScripcode = bllBase.String(dr[StringTable.Get(204161)], true),
                        cExchcode = bllBase.String(dr[StringTable.Get(1118335)], true),
                        BookType = bllBase.String(dr[StringTable.Get(204071)], true),
                        cBooktypecode = bllBase.String(dr[StringTable.Get(204090)], true),
                        nVallan = bllBase.Int32(dr[StringTable.Get(205014)]),
                        ScripName = bllBase.String(dr[StringTable.Get(204140)], true),
                        ProductCode = bllBase.Int32(dr[StringTable.Get(483689)]),
                        nIntSell = bllBase.Int32(dr[StringTable.Get(1118354)]),
                        nMarketsell = bllBase.Int32(dr[StringTable.Get(1118371)]),
                        cOperation = bllBase.String(dr[StringTable.Get(205958)], true),
                        cBsedownloadcode = bllBase.String(dr[StringTable.Get(1118394)], true),
                        cNsesymbol = bllBase.String(dr[StringTable.Get(215885)], true),
                        cNseseries = bllBase.String(dr[StringTable.Get(215906)], true)
                    }).ToList();
            return List;
        }


        /// <summary>
        /// Maps the internal shortage rows, adding client, buy quantities and the hierarchy codes;
        /// those codes go into the upper-case properties such as FAMILY and SUBFAMILY, while
        /// FillShortageDeliveries fills the mixed-case Family and SubFamily instead.
        /// </summary>
        private List<ShortageAllocation> FillInternalShortage(DataTable dtTransaction)
        {
            List<ShortageAllocation> List = null;
            List = (from DataRow dr in dtTransaction.Rows
                    select new ShortageAllocation
                    {
                        cClientcode = bllBase.String(dr[StringTable.Get(31232)], true),
                        cScripcode = bllBase.String(dr[StringTable.Get(204161)], true),
                        cExchcode = bllBase.String(dr[StringTable.Get(1118335)], true),
                        BookType = bllBase.String(dr[StringTable.Get(204071)], true),
                        cBooktypecode = bllBase.String(dr[StringTable.Get(204090)], true),
                        nVallan = bllBase.Int32(dr[StringTable.Get(205014)]),
                        ScripName = bllBase.String(dr[StringTable.Get(204140)], true),
                        ClientName = bllBase.String(dr[StringTable.Get(31255)], true),
                        ProductCode = bllBase.Int32(dr[StringTable.Get(483689)]),
                        nIntSell = bllBase.Int32(dr[StringTable.Get(1118354)]),
                        nMarketsell = bllBase.Int32(dr[StringTable.Get(1118371)]),
                        nIntBuy = bllBase.Int32(dr[StringTable.Get(1118427)]),
                        nMarketBuy = bllBase.Int32(dr[StringTable.Get(1118442)]),
                        cOperation = bllBase.String(dr[StringTable.Get(205958)], true),
                        cBsedownloadcode = bllBase.String(dr[StringTable.Get(1118394)], true),
                        cNsesymbol = bllBase.String(dr[StringTable.Get(215885)], true),
                        CTERMCODE = bllBase.String(dr[StringTable.Get(193189)], true),
                        cNseseries = bllBase.String(dr[StringTable.Get(215906)], true),
                        FAMILY = bllBase.String(dr[StringTable.Get(257063)], true),
                        BranchCode = bllBase.String(dr[StringTable.Get(107871)], true),
                        SUBFAMILY = bllBase.String(dr[StringTable.Get(193492)], true),
                        DEALERCODE = bllBase.String(dr[StringTable.Get(193145)], true),
                        CTEAMLEADER = bllBase.String(dr[StringTable.Get(193513)], true),
                        CINTRODUCERCODE = bllBase.String(dr[StringTable.Get(193536)], true),
                        CRELATIONSHIPCODE = bllBase.String(dr[StringTable.Get(193567)], true),
                        LASClient = bllBase.String(dr[StringTable.Get(1118463)], true)
                    }).ToList();
            return List;
        }

        /// <summary>
        /// Maps delivery rows with client contact, inward and outward quantities and mismatch; all
        /// columns are required except the last three.
        /// </summary>
        private List<ShortageAllocation> FillShortageDeliveries(DataTable dtTransaction)
        {
            List<ShortageAllocation> List = null;
            List = (from DataRow dr in dtTransaction.Rows
                    select new ShortageAllocation
                    {
                        cExchcode = bllBase.String(dr[StringTable.Get(1118335)], true),
                        BookType = bllBase.String(dr[StringTable.Get(204071)], true),
                        nVallan = bllBase.Int32(dr[StringTable.Get(286157)]),
                        cClientcode = bllBase.String(dr[StringTable.Get(31232)], true),
                        cScripcode = bllBase.String(dr[StringTable.Get(204161)], true),
                        ScripName = bllBase.String(dr[StringTable.Get(204140)], true),
                        ClientName = bllBase.String(dr[StringTable.Get(31255)], true),
                        CTERMCODE = bllBase.String(dr[StringTable.Get(193189)], true),
                        IsinCode = bllBase.String(dr[StringTable.Get(204532)], true),
                        Family = bllBase.String(dr[StringTable.Get(257063)], true),
                        BranchCode = bllBase.String(dr[StringTable.Get(107871)], true),
                        SubFamily = bllBase.String(dr[StringTable.Get(193492)], true),
                        DealerCode = bllBase.String(dr[StringTable.Get(193145)], true),
                        TeamLeader = bllBase.String(dr[StringTable.Get(193513)], true),
                        IntroducerCode = bllBase.String(dr[StringTable.Get(193536)], true),
                        RelationShipCode = bllBase.String(dr[StringTable.Get(193567)], true),
                        LASClient = bllBase.String(dr[StringTable.Get(228185)], true),
                        Mobile = bllBase.String(dr[StringTable.Get(291608)], true),
                        Indicator = bllBase.String(dr[StringTable.Get(1051151)], true),
                        Value = bllBase.String(dr[StringTable.Get(1035522)], true),
                        STDNo = bllBase.String(dr[StringTable.Get(480707)], true),
                        TEL1 = bllBase.String(dr[StringTable.Get(480646)], true),
                        TEL2 = bllBase.String(dr[StringTable.Get(480657)], true),
                        City = bllBase.String(dr[StringTable.Get(278138)], true),
                        State = bllBase.String(dr[StringTable.Get(303512)], true),
                        BuySell = bllBase.String(dr[StringTable.Get(1104333)], true),
                        PowerOfAttorney = bllBase.String(dr[StringTable.Get(1118515)], true),
                        SMSMessage = bllBase.String(dr[StringTable.Get(956975)], true),
                        ProductCode = bllBase.Int32(dr[StringTable.Get(483689)]),
                        DeliveryQty = bllBase.Int32(dr[StringTable.Get(1104303)]),
                        InwardP = bllBase.Int32(dr[StringTable.Get(1104348)]),
                        InwardD = bllBase.Int32(dr[StringTable.Get(1104363)]),
                        TotalIn = bllBase.Int32(dr[StringTable.Get(1104378)]),
                        OutwardP = bllBase.Int32(dr[StringTable.Get(1104422)]),
                        OutwardD = bllBase.Int32(dr[StringTable.Get(1104439)]),
                        TotalOut = bllBase.Int32(dr[StringTable.Get(1104456)]),
                        MisMatch = bllBase.Int32(dr[StringTable.Get(1118548)]),
                        cNseseries = dtTransaction.Columns.Contains(StringTable.Get(216097)) ? bllBase.String(dr[StringTable.Get(216097)], true) : "",
                        cNsesymbol = dtTransaction.Columns.Contains(StringTable.Get(216076)) ? bllBase.String(dr[StringTable.Get(216076)], true) : "",
                        cBsecode = dtTransaction.Columns.Contains(StringTable.Get(216059)) ? bllBase.String(dr[StringTable.Get(216059)], true) : ""
                    }).ToList();
            return List;
        }

        /// <summary>
        /// Turns a previously downloaded shortage list into exchange files: it logs option 1143
        /// with the internal code, loads and uncompresses the named file, writes the list as an XML
        /// file with schema, has the data layer process that file, and zips the file paths the data
        /// layer returns.
        /// </summary>
        public clsZipFile GetShortageXMLFile(string FileName, string FilePath, string FilterCriteria, string tcInternalcode,DateTime tdPayoutdate)
        {
            String strOptions = StringTable.Get(231286) + System.Convert.ToString(tcInternalcode);
            DAL.dalLDClassLibrary objDAL = new DAL.dalLDClassLibrary(this.currUserobj);
            objDAL.OptionHistory(StringTable.Get(193927), strOptions, 1143, StringTable.Get(11423), "", "", 0,true,1);

            byte[] bytes = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FileName));
            byte[] byt = Compressor.getUncompressByteArray(bytes, "");
            List<ShortageAllocation> lstInwards = new List<ShortageAllocation>();
            List<ShortageAllocation> lstInwardsItr = new List<ShortageAllocation>();

            // FilePath acts as a mode switch here: the matching value means the file holds the
            // container from InternalMarketShortage, otherwise a bare list.
            if (FilePath == StringTable.Get(103029))
            {
                List<ListContainer> lstserver = Serialization.Server.Deserialize(byt) as List<ListContainer>;
                // The first container entry is the internal shortage list, as placed there by
                // InternalMarketShortage.
                lstInwards = Serialization.Server.Deserialize(lstserver[0].ListItem) as List<ShortageAllocation>;
            }
            else
                lstInwards = Serialization.Server.Deserialize(byt) as List<ShortageAllocation>;

            DataTable dt = XmlFileWriter.ListToDataTable(lstInwards);
            dt.TableName = StringTable.Get(231440);
            // The download path is supplied as the format argument and a new GUID is embedded in
            // the name, so each call writes its own XML file.
            FileName = String.Format(StringTable.Get(231463) + System.Guid.NewGuid().ToString() + StringTable.Get(14615), bllBase.getDownloadPath("", false));
            // WriteSchema stores the column definitions with the data so the reader can rebuild
            // the table with its types.
            dt.WriteXml(FileName, System.Data.XmlWriteMode.WriteSchema); 

            // The data layer receives the path of the XML file just written and returns a table
            // whose rows name the files to ship.
            dt = new dalShortageAllocation(this.currUserobj).GetShortageXMLFile(FileName, FilePath,string.Empty, tcInternalcode,tdPayoutdate);
            List<ListContainer> objListContainer = new List<ListContainer>();
            clsZipFile objZFile = new clsZipFile();

            if (dt != null && dt.Rows.Count > 0)
            {
                // Each returned row contributes one file path to the zip.
                string[] paths = dt.AsEnumerable().Select(pr => (string)pr[StringTable.Get(65798)]).ToArray();
                objZFile = Compressor.createZip(bllBase.getFileName(), paths);
            }

            // When no rows come back, the empty clsZipFile's ZipStream is packed as it stands.
            objListContainer = Compressor.AddCollection(objZFile.ZipStream);

            return Compressor.Execute<List<ListContainer>>(objListContainer, true);
        }

        /// <summary>
        /// Looks up internal-code details and returns the mapped list compressed directly, without
        /// wrapping it in a ListContainer; only the first table of the returned DataSet is used.
        /// </summary>
        public Model.clsZipFile GetInternalCode(String InternalCode)
        {
            System.Data.DataSet dsScripcode = new dalShortageAllocation(this.currUserobj).GetInternalCode(InternalCode);
            List<ShortageAllocation> list = ListInternalCode(dsScripcode.Tables[0]);
            return Compressor.Execute<List<ShortageAllocation>>(list, true);
        }

        /// <summary>
        /// Public mapper for internal-code rows; NSTOCKEXCHANGE is converted to an integer and
        /// every other field is read as a string.
        /// </summary>
        public List<ShortageAllocation> ListInternalCode(DataTable dt)
        {
            List<ShortageAllocation> List = null;
            List = (from DataRow dr in dt.Rows
                    select new ShortageAllocation
                    {
                        CODE = bllBase.String(dr[StringTable.Get(198022)], true),
                        OOWNCODE = bllBase.String(dr[StringTable.Get(132611)], true),
                        FIBSACCT = bllBase.String(dr[StringTable.Get(107743)], true),
                        FIBSTYPE = bllBase.String(dr[StringTable.Get(1025034)], true),
                        BRCODE = bllBase.String(dr[StringTable.Get(198031)], true),
                        FAMILY = bllBase.String(dr[StringTable.Get(203447)], true),
                        SUBCODE = bllBase.String(dr[StringTable.Get(996285)], true),
                        GROUPCODE = bllBase.String(dr[StringTable.Get(477273)], true),
                        CTERMCODE = bllBase.String(dr[StringTable.Get(193189)], true),
                        CRESTRICT = bllBase.String(dr[StringTable.Get(1045509)], true),
                        SUBFAMILY = bllBase.String(dr[StringTable.Get(1071636)], true),
                        DEALERCODE = bllBase.String(dr[StringTable.Get(1071655)], true),
                        CTEAMLEADER = bllBase.String(dr[StringTable.Get(193513)], true),
                        CINTRODUCERCODE = bllBase.String(dr[StringTable.Get(193536)], true),
                        CRELATIONSHIPCODE = bllBase.String(dr[StringTable.Get(193567)], true),
                        NSTOCKEXCHANGE = bllBase.Int32(dr[StringTable.Get(477002)]),
                        CINVESTORGROUP = bllBase.String(dr[StringTable.Get(1118486)], true),
                        CCURDEALERCODE = bllBase.String(dr[StringTable.Get(1066182)], true)
                    }).ToList();
            return List;
        }
    }

}
