/*
 * Builds downloadable, compressed lists of securities-shortage and pledge rows for the current
 * user, and saves edited lists sent back by the client. Each fetch follows the same path: call
 * dalNBFCtoPOA, stop with an error if no rows come back, map each DataRow to a model object, then
 * serialize and pack the list with Compressor into a clsZipFile. Each save runs the other way. It
 * reads and uncompresses a file from the download folder and deserializes it. It writes the list
 * from slot 0 to an XML file and hands that file's path, along with the parameter object from slot
 * 1, to the data layer. The option string decides which model type is built on fetch and which
 * type slot 0 is cast to on save, so both sides must agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO.Compression;
using System.IO;
using BLL;
using Model;
using DAL;


namespace BLL
{
    /// <summary>
    /// The instance holds only the current user. It passes that user to every data-layer object and
    /// helper it creates, so one instance can serve several fetch and save calls in turn.
    /// </summary>
    public class NbfcToPoa : BllDisposable
    {

        /// <summary>
        /// Current User Object.
        /// </summary>
        /// 
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NbfcToPoa"/> class.
        /// </summary>
        /// <param name="vCurrUserObj">Handler to User Object</param>
        public NbfcToPoa(modUser vCurrUserObj)
        {
            // Stored as given. A null user is not checked here and simply flows into each
            // dalNBFCtoPOA constructed later.
            CurrUserObj = vCurrUserObj;
        }


        /// <summary>
        /// Turns the client-supplied file name into a bare name that is safe to join to the
        /// download folder. It does this by cutting off the last dot and everything after it. For
        /// example, "report.zip" becomes "report". The name must contain a dot: with none,
        /// LastIndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetDownloadFileName(string fileName)
        {
            string name = fileName.Remove(fileName.LastIndexOf('.'));
            // This rejects names that could leave the download folder. "a/b.zip" gives "a/b",
            // whose Path.GetFileName is "b", so it throws. "..x" cuts to "." and ".x" cuts to the
            // empty string, and both also throw.
            if (name.Length == 0 || name == "." || name == ".." || Path.GetFileName(name) != name)
                throw new ArgumentException("Invalid file name.", "fileName");
            return name;
        }

        /// <summary>
        /// Fetches the detail rows for the given option and returns them packed as one serialized
        /// list. An empty or null result raises an exception instead of returning an empty archive.
        /// </summary>
        public clsZipFile getNBFCtoPOAdetails(modNBFCtoPOAparam param)
        {
            // Only for this one option is tcXmlfile rewritten before the query. The parameter
            // object is changed in place, so the caller sees the new value afterwards.
            if (param.tcoption == Reports.StringTable.Get(199276) )
            {
                // A blank or whitespace tcXmlfile is left untouched, and getClientImp is skipped.
                if (!string.IsNullOrWhiteSpace(param.tcXmlfile))
                    param.tcXmlfile = new bllPoaMarginPledgeRequest(CurrUserObj).getClientImp(param.tcXmlfile);
            }

            DataTable ds = new dalNBFCtoPOA(CurrUserObj).getNBFCtoPOAdetails(param);

            // Both a null table and a table with zero rows end here with the same message, so
            // callers cannot tell the two apart.
            if (ds == null || ds.Rows.Count == 0) { throw new Exception(Reports.StringTable.Get(10623)); }

                // This is an optional diagnostic dump of the raw table, gated by a global flag. It
                // does not affect the returned data.
                if (bllBase.WriteXmlFlag())
                    XmlFileWriter.DataTableToXml(ds, Reports.StringTable.Get(199309), true);

            // This initial list is replaced on either branch below.
            List<ListContainer> tb = new List<ListContainer>();

            // These two options produce ExchMargPledg rows, and every other option produces
            // modNBFCtoPOAdetails rows. SaveNBFCtoPOA repeats the same test to cast the list it
            // gets back, so a new option must be added in both places.
            if (param.tcoption == Reports.StringTable.Get(199276) || param.tcoption == Reports.StringTable.Get(199332))
                tb = Compressor.AddCollection(new byte[][] {Compressor.ExeByte(toExchMargPledg(ds),""),
                });
            else
                tb = Compressor.AddCollection(new byte[][] {Compressor.ExeByte(todt(ds),""),
                });

            // The archive holds a single serialized list, built from the one-element array passed
            // to AddCollection above.
            return Compressor.Execute(tb, true, false, "");

        }

        /// <summary>
        /// Maps each row of the pledge-style result to an ExchMargPledg. The rows are numbered in
        /// table order.
        /// </summary>
        List<ExchMargPledg> toExchMargPledg(DataTable dt)
        {

            // The LINQ query captures this counter, and ToList increments it once per row as it
            // enumerates. With three rows, Indexvalue comes out 0, 1 and 2.
            int Index = 0;

            List<ExchMargPledg> data = new List<ExchMargPledg>();

            // The query runs only when ToList enumerates it. So the Index side effect happens
            // exactly once per row, in DataTable row order.
            data = (from DataRow dr in dt.Rows
                    select new ExchMargPledg
                    {
                        
                    // Each property reads one column through BLLConverter, keyed by a string-table
                    // entry. NENTEREDVALUE is the only derived field. It multiplies the columns
                    // behind NENTEREDQTY, NVALFACTOR and MARKET, so entered quantity 100, factor
                    // 0.5 and market 200 give 10000. If any of those three is 0, the value is 0.
                    CCLIENTCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(31232)),

                    CCLIENTNAME =BLLConverter.GetString(dr, Reports.StringTable.Get(31255)),

                    CAGREEMENTNUMBER = BLLConverter.GetString(dr, Reports.StringTable.Get(805007)),
                    DTRANSACTIONDATE = BLLConverter.GetDateTime (dr, Reports.StringTable.Get(317026)),
                    CBRANCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(107871)),

                    CFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(257063)),

                    CSUBFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(193492)),

                    CDEALER = BLLConverter.GetString(dr, Reports.StringTable.Get(1035598)),

                    CTEAMLEADER = BLLConverter.GetString(dr, Reports.StringTable.Get(193513)),

                    CINTRODUCERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193536)),

                    CRELATIONSHIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193567)),

                    CSCRIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204161)),

                    CSCRIPNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(204140)),

                    CISINCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204532)),

                    nUnpledgecounter = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103092)),
                    NPLEDGEBLEQTY = BLLConverter.GetDouble(dr,Reports.StringTable.Get(1103125)),
                    NEXCHANGEPLEDGE = BLLConverter.GetDouble(dr,Reports.StringTable.Get(1103152)),
                    NGROSSQTY = BLLConverter.GetDouble(dr,Reports.StringTable.Get(1103183)),
                    NSEBIMTFPLEDGE = BLLConverter.GetDouble(dr,Reports.StringTable.Get(1103202)),
                    NRUNPLEDGEBLEQTY = BLLConverter.GetDouble(dr,Reports.StringTable.Get(1103231)),
                    CPRFNUMBER = BLLConverter.GetString(dr, Reports.StringTable.Get(291504)),
                    NTRANSACTIONNO = BLLConverter.GetDouble(dr,Reports.StringTable.Get(149230)),
                    NSUBTRANSACTIONNO = BLLConverter.GetDouble(dr,Reports.StringTable.Get(806801)),
                    NDPTRANSACTIONNO = BLLConverter.GetDouble(dr,Reports.StringTable.Get(1103264)),

                    NVALFACTOR = BLLConverter.GetDouble(dr, Reports.StringTable.Get(290209)),
                    NMAXLIMIT = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102238)),
                    MARKET = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102280)),
                    NSTKQTY1 = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103297)),
                    NMARKETVAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103314)),
                    NRUNMARKETVAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103335)),
                    NENTEREDQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103362)),
                    NENTEREDVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103362)) * BLLConverter.GetDouble(dr,Reports.StringTable.Get(290209)) * BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102280)),
                    NPICKUPVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103385)),
                    NMASTERTRANSACTIONNO = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103410)),
                    NMASTERSUBTRANSACTIONNO = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103451)),
                    NMAINDPTRANSACTIONNO = BLLConverter.GetDouble(dr, Reports.StringTable.Get(804709)),
                    CCLIENTDPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(256198)),
                    CCLIENTDPID = BLLConverter.GetString(dr, Reports.StringTable.Get(256225)),
                    CPLEDGEEDPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(288881)),
                    CPLEDGEEDPID = BLLConverter.GetString(dr, Reports.StringTable.Get(288856)),
                    nPayinshort = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103498)),

                    Indexvalue = Index++
                       
                    }).ToList();

            return data;
        }


        /// <summary>
        /// Maps each row of the non-pledge result to a modNBFCtoPOAdetails and numbers the rows
        /// from 0 in table order. Unlike toBentoBendetails, it reads NSETTLEMENT as a double.
        /// </summary>
        private List<modNBFCtoPOAdetails> todt(DataTable dt)
        {

            // The counter is captured by the query below and advanced once per row during ToList.
            int Index = 0;

            List<modNBFCtoPOAdetails> data = new List<modNBFCtoPOAdetails>();
          
            data = (from DataRow dr in dt.Rows
                    select new modNBFCtoPOAdetails
                    {
                        // Most columns are read unconditionally. Three are guarded by
                        // dt.Columns.Contains: NBENQTY, NBENALLOCATEQTY and CMARGINACCOUNT. When
                        // their column is absent, they default to 0 and an empty string, so result
                        // sets that lack those columns can still be mapped.
                        CCLIENTCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(31232)),
                        CSCRIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204161)),
                        CEXCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204031)),
                        CBOOKTYPE = BLLConverter.GetString(dr, Reports.StringTable.Get(204071)),
                        NSETTLEMENT = BLLConverter.GetDouble(dr, Reports.StringTable.Get(286157)),
                        CSCRIPNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(204140)),
                        CISINCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204532)),
                        CCLIENTNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(31255)),
                        CTERMCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193189)),
                        CFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(257063)),
                        CBRANCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(107871)),
                        CSUBFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(193492)),
                        CDEALERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193145)),
                        CTEAMLEADER = BLLConverter.GetString(dr, Reports.StringTable.Get(193513)),
                        CINTRODUCERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193536)),
                        CRELATIONSHIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193567)),
                        CMOBILE = BLLConverter.GetString(dr, Reports.StringTable.Get(291608)),
                        CSENDSMS = BLLConverter.GetString(dr, Reports.StringTable.Get(683053)),
                        CINDICATOR = BLLConverter.GetString(dr, Reports.StringTable.Get(1051151)),
                        NVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1035522)),
                        CSTDNO = BLLConverter.GetString(dr, Reports.StringTable.Get(480707)),
                        CTEL1 = BLLConverter.GetString(dr, Reports.StringTable.Get(480646)),
                        CTEL2 = BLLConverter.GetString(dr, Reports.StringTable.Get(480657)),
                        CCITY = BLLConverter.GetString(dr, Reports.StringTable.Get(278138)),
                        CSTATE = BLLConverter.GetString(dr, Reports.StringTable.Get(303512)),
                        NPRODUCTCODE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(483689)),
                        CBUYSELL = BLLConverter.GetString(dr, Reports.StringTable.Get(205829)),
                        NSOLDQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1015686)),
                        NSHORTQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102502)),
                        CPOWEROFATTORNEY = BLLConverter.GetString(dr, Reports.StringTable.Get(1078313)),
                        NSUMSHORTQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102521)),
                        NRUNSHORTQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102546)),
                        NBENQTY = (dt.Columns.Contains(Reports.StringTable.Get(1021169)) ? BLLConverter.GetDouble(dr, Reports.StringTable.Get(1021169)) : 0d),
                        NBENALLOCATEQTY = (dt.Columns.Contains(Reports.StringTable.Get(1103521)) ? BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103521)) : 0d),
                        NPOAQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102571)),
                        NPOAALLOCATEQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102586)),
                        CPOADPCODEID = BLLConverter.GetString(dr, Reports.StringTable.Get(1102617)),
                        NPAYOUTQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102642)),
                        NPAYOUTALLOCQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102663)),
                        CSMSMESSAGE = BLLConverter.GetString(dr, Reports.StringTable.Get(956975)),
                        NMISMATCHQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102694)),
                        NTOTALSHORTAGE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102817)),
                        NSTKAVAILABLE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(895907)),
                        CBENDPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(217059)),
                        CBENDPID = BLLConverter.GetString(dr, Reports.StringTable.Get(217080)),
                        CMARGINACCOUNT = ((dt.Columns.Contains(Reports.StringTable.Get(967988))) ? BLLConverter.GetString(dr, Reports.StringTable.Get(967988)) : string.Empty),
                        CPOACLIENTDPID = BLLConverter.GetString(dr, Reports.StringTable.Get(1102719)),
                        CPOACLIENTDPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1102748)),
                        CGIVDEPOSITORY = BLLConverter.GetString(dr, Reports.StringTable.Get(292897)),
                        NSTKPICKUP = BLLConverter.GetDouble(dr, Reports.StringTable.Get(260225)),
                        Indexvalue = Index++
                        
                    }).ToList();

            return data;
        }


        /// <summary>
        /// Saves a list the client uploaded after editing. The upload must be a compressed,
        /// serialized ListContainerObj with the data list in slot 0 and the modNBFCtoPOAparam in
        /// slot 1. The method returns the data layer's result string, and throws if ErrorHelper
        /// finds an error in it.
        /// </summary>
        public string SaveNBFCtoPOA(string fileName)
        {
            string getstr = string.Empty;
            // The name is checked by GetDownloadFileName first, so only a bare file name is
            // resolved against the download folder.
            byte[] serializedrec = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath(GetDownloadFileName(fileName)));

            // The bytes must be uncompressed before deserializing, which mirrors how the fetch
            // methods pack their archives.
            serializedrec = Compressor.getUncompressByteArray(serializedrec);


            List<ListContainer> tb = new List<ListContainer>();

            // The "as" cast yields null if the payload is not a ListContainerObj. The slot reads
            // below would then fail.
            ListContainerObj dt1 = Serialization.Server.Deserialize(serializedrec) as ListContainerObj;

            // The option inside this parameter object decides how slot 0 is cast below.
            modNBFCtoPOAparam param = dt1[1] as modNBFCtoPOAparam;

            string filename = string.Empty;
            // A fresh name from bllBase is used for each save, so separate saves write separate
            // XML files.
            filename = bllBase.getFileName();

            // The table prefix keeps this method's XML files apart from other files built on the
            // same generated name.
            string _fileName = Reports.StringTable.Get(199365) + filename  ;


            // This must match the test in getNBFCtoPOAdetails. If the option and the list type
            // disagree, the "as" cast gives null, and a null list is what gets written.
            if (param.tcoption == Reports.StringTable.Get(199276) || param.tcoption == Reports.StringTable.Get(199332))
            {
                List<ExchMargPledg> data = dt1[0] as List<ExchMargPledg>;
                XmlFileWriter.ListToXml(data, _fileName);
            }
            else
            {
                List<modNBFCtoPOAdetails> data = dt1[0] as List<modNBFCtoPOAdetails>;
                XmlFileWriter.ListToXml(data, _fileName);
            }


            // This is the folder the XML writer is expected to use. The existence check below
            // joins it with the name and the extension entry.
            string xmlfilePath = bllBase.getDownloadPath("", false);

            // The data layer is only called if the XML file is really on disk. Otherwise the
            // result is a fixed table string, which still goes through the error check below.
            if(File.Exists(xmlfilePath + _fileName + Reports.StringTable.Get(14615)))
            {
                getstr = new dalNBFCtoPOA(CurrUserObj).SaveNBFCtoPOA(xmlfilePath + _fileName + Reports.StringTable.Get(14615), param);
            }
            else
                getstr = Reports.StringTable.Get(125825);



            // ErrorHelper scans the result string. When it reports an error, the extracted message
            // is thrown, so callers only ever receive a success string.
            string strError = string.Empty;
            if (ErrorHelper.HasError(getstr, out strError))
            {
                throw new Exception(strError);
            }

            return getstr;
        }

        /// <summary>
        /// Fetches the rows for the given branch filter. The filter list is first written to an XML
        /// file, whose path is handed to the data layer. Two options return an archive with two
        /// lists: the detail rows, plus the formula rows, which stay empty for the first option.
        /// Every other option returns an archive with one list.
        /// </summary>
        public clsZipFile getBentoBendetails(List<BranchHoldDetails> filterBranchcode, modNBFCtoPOAparam param)
        {
            // These two options share the formula-capable path. Only the second one, checked
            // below, also runs getbenformula.
            if (param.tcoption == Reports.StringTable.Get(199384) || param.tcoption == Reports.StringTable.Get(199395))
            {
                string filename = string.Empty;
                filename = bllBase.getFileName();

                DataTable dt = new DataTable();
                // The filter list is written under the bare generated name, with no prefix. The
                // data layer gets that file's full path.
                XmlFileWriter.ListToXml(filterBranchcode, filename);
                DataSet dsbo = new DataSet();
                // This repeats the enclosing test, so the data-layer query runs for both options
                // on this path.
                if (param.tcoption == Reports.StringTable.Get(199384) || param.tcoption == Reports.StringTable.Get(199395))
                {
                    dt = new dalNBFCtoPOA(CurrUserObj).getBentoBendetails(bllBase.getDownloadPath("", false) + filename + Reports.StringTable.Get(14615), param);
                }
                // For the formula option, the first query's table is passed on to getbenformula.
                // If the returned DataSet has a first table, that table replaces dt. Otherwise dt
                // keeps the first query's rows.
                if (param.tcoption == Reports.StringTable.Get(199395))
                {
                    dsbo = new dalNBFCtoPOA(CurrUserObj).getbenformula(dt, param);
                    if (dsbo != null && dsbo.Tables.Count > 0 && dsbo.Tables[0] != null)
                        dt = dsbo.Tables[0];
                }
                // These start empty. For the first option, businessProDs stays empty but is still
                // packed as the second list, so the client always receives two entries on this
                // path.
                List<BentoBendetails> ds = new List<BentoBendetails>();
                List<exchben> businessProDs = new List<exchben>();
                
                // This check looks at dt, which for the formula option is the DataSet's first
                // table. The named tables mapped below are not checked for rows here.
                if (dt == null || dt.Rows.Count == 0) { throw new Exception(Reports.StringTable.Get(10623)); }

                // The first option maps the single query table directly.
                if (param.tcoption == Reports.StringTable.Get(199384))
                {
                    ds = toBentoBendetails(dt);
                }
                else
                {
                    // The formula option maps two named tables from the DataSet: one into
                    // BentoBendetails, the other into exchben rows. The layout of the exchben rows
                    // depends on param.Formula.
                    ds = toBentoBendetails(dsbo.Tables[Reports.StringTable.Get(199408)]);                
                    businessProDs = toBusinessPro(dsbo.Tables[Reports.StringTable.Get(199431)], param.Formula);
                }        

                List<ListContainer> tb1 = new List<ListContainer>();

                // The order matters: detail rows go in slot 0 and formula rows in slot 1.
                tb1 = Compressor.AddCollection(new byte[][] {Compressor.ExeByte(ds,""),
                    Compressor.ExeByte(businessProDs,"")
                });
                return Compressor.Execute(tb1, true, false, "");
            }
            else
            {
                // This path adds a table prefix to the generated name. That keeps its filter file
                // apart from the unprefixed one on the formula path.
                string filename = Reports.StringTable.Get(199458) + bllBase.getFileName();

                XmlFileWriter.ListToXml(filterBranchcode, filename);

                DataTable ds = new dalNBFCtoPOA(CurrUserObj).getBentoBendetails(bllBase.getDownloadPath("", false) + filename + Reports.StringTable.Get(14615), param);

                List<BentoBendetails> dt = new List<BentoBendetails>();

                // Null and empty results raise the same no-data message as the other fetch
                // methods.
                if (ds == null || ds.Rows.Count == 0) { throw new Exception(Reports.StringTable.Get(10623)); }

                dt = toBentoBendetails(ds);

                List<ListContainer> tb = new List<ListContainer>();

                // Only one list is packed here, so the archive has a single slot, unlike the
                // two-slot archive from the formula path.
                tb = Compressor.AddCollection(new byte[][] {Compressor.ExeByte(dt,""),

                });
                return Compressor.Execute(tb, true, false, "");
            }
        }

        /// <summary>
        /// Maps formula rows to exchben using one of three column layouts picked by formvalue: 1,
        /// 2, or any other value. Each layout fills a different subset of fields, and fields a
        /// layout does not set keep their defaults.
        /// </summary>
        private List<exchben> toBusinessPro(DataTable dt, int formvalue)
        {
            List<exchben> data = new List<exchben>();

            int Index = 0;

            // Layout 1 carries valuation fields such as factor, limits, market, stock value and
            // running totals, plus the client hierarchy codes.
            if (formvalue == 1)
            {
                data = (from DataRow dr in dt.Rows
                        select new exchben
                        {
                            COMPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(256575)),
                            DPID = BLLConverter.GetString(dr, Reports.StringTable.Get(290709)),
                            CLIENTOCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(502110)),
                            DPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(290696)),
                            CCLIENTDEPOSITORY = BLLConverter.GetString(dr, Reports.StringTable.Get(1102203)),
                            NBENSTOCK = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1033508)),
                            NLEDBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(478407)),
                            NVALFACTOR = BLLConverter.GetDouble(dr, Reports.StringTable.Get(290209)),
                            NMAXLIMIT = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102238)),
                            NMAXALLOWED = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102257)),
                            MARKET = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102280)),
                            NSTOCKVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1019882)),
                            NRUNQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1100501)),
                            NSUMSCRIP = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102293)),
                            NRUNVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1033413)),
                            CCLIENTNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(31255)),
                            CTERMCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193189)),
                            CFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(257063)),
                            CBRANCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(107871)),
                            CSUBFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(193492)),
                            CDEALERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193145)),
                            CTEAMLEADER = BLLConverter.GetString(dr, Reports.StringTable.Get(193513)),
                            CINTRODUCERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193536)),
                            CRELATIONSHIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193567)),
                            CSCRIPNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(204140)),
                        }).ToList();
            }
            else if (formvalue == 2)
            {
                // Layout 2 reads NBENSTOCK from a different column than layout 1. It adds pledge,
                // sell, free-quantity and running free-value fields. Three of these are read as
                // Int32: NSELLQTY, NFREEQTY and NSORTORD.
                data = (from DataRow dr in dt.Rows
                        select new exchben
                        {
                            CLIENTOCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(502110)),
                            COMPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(256575)),
                            DPID = BLLConverter.GetString(dr, Reports.StringTable.Get(290709)),
                            DPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(290696)),
                            CCLIENTDEPOSITORY = BLLConverter.GetString(dr, Reports.StringTable.Get(1102203)),
                            NBENSTOCK = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102312)),
                            NBANKPLEDGESTOCK = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102333)),
                            NSELLQTY = BLLConverter.GetInt32(dr, Reports.StringTable.Get(10516)),
                            NFREEQTY = BLLConverter.GetInt32(dr, Reports.StringTable.Get(770207)),
                            NEXCHMAXLIMIT = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102366)),
                            NFREEVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102393)),
                            NRUNSTOCK = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102414)),
                            NSORTORD = BLLConverter.GetInt32(dr, Reports.StringTable.Get(1102433)),
                            NRUNFREEVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102450)),
                        }).ToList();
            }
            else
            {
                // Every formvalue other than 1 or 2, including 0 and negatives, lands here. This
                // layout reads CCLIENTNAME, CBRANCHCODE and CSCRIPNAME from different column keys
                // than layout 1.
                data = (from DataRow dr in dt.Rows
                        select new exchben
                        {
                            CLIENTOCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(502110)),
                            COMPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(256575)),
                            DPID = BLLConverter.GetString(dr, Reports.StringTable.Get(290709)),
                            DPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(290696)),
                            CCLIENTDEPOSITORY = BLLConverter.GetString(dr, Reports.StringTable.Get(1102203)),
                            NBENSTOCK = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102312)),
                            CCLIENTNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(107743)),
                            CBRANCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(198031)),
                            CTERMCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193189)),
                            CSUBFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(193492)),
                            CDEALERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193145)),
                            CTEAMLEADER = BLLConverter.GetString(dr, Reports.StringTable.Get(193513)),
                            CINTRODUCERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193536)),
                            CRELATIONSHIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193567)),
                            CSCRIPNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(687371)),
                            NPLEDGESTOCK = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102477)),
                            NFREEQTY = BLLConverter.GetInt32(dr, Reports.StringTable.Get(770207)),
                        }).ToList();
            }

            return data;
           
        }

        /// <summary>
        /// Maps shortage-allocation rows to BentoBendetails and numbers them from 0 in table order.
        /// Unlike todt, it reads CMARGINACCOUNT without first checking that the column exists. It
        /// also reads NSETTLEMENT as Int32 and both product codes as Int16.
        /// </summary>
        private List<BentoBendetails> toBentoBendetails(DataTable dt)
        {
            // The counter is captured by the query and incremented once per row as ToList
            // enumerates.
            int Index = 0;

            List<BentoBendetails> data = new List<BentoBendetails>();

            data = (from DataRow dr in dt.Rows
                    select new BentoBendetails
                    {
                        // RowState is derived, not read. If either the POA client DP id column or
                        // the POA client DP code column holds non-whitespace text, the row gets
                        // one table state. Otherwise it gets the other. For example, an empty id
                        // with code "X1" takes the first state.
                        CCLIENTCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(31232)),
                        CSCRIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204161)),
                        CEXCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204031)),
                        CBOOKTYPE = BLLConverter.GetString(dr, Reports.StringTable.Get(204071)),
                        NSETTLEMENT = BLLConverter.GetInt32(dr, Reports.StringTable.Get(286157)),
                        CSCRIPNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(204140)),
                        CISINCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204532)),
                        CPAYOUTSTATUSQUO = BLLConverter.GetString(dr, Reports.StringTable.Get(1057767)),
                        CCLIENTNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(31255)),
                        CTERMCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193189)),
                        CFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(257063)),
                        CBRANCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(107871)),
                        CSUBFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(193492)),
                        CDEALERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193145)),
                        CTEAMLEADER = BLLConverter.GetString(dr, Reports.StringTable.Get(193513)),
                        CINTRODUCERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193536)),
                        CRELATIONSHIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193567)),
                        CMOBILE = BLLConverter.GetString(dr, Reports.StringTable.Get(291608)),
                        CSENDSMS = BLLConverter.GetString(dr, Reports.StringTable.Get(683053)),
                        CINDICATOR = BLLConverter.GetString(dr, Reports.StringTable.Get(1051151)),
                        NVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1035522)),
                        CSTDNO = BLLConverter.GetString(dr, Reports.StringTable.Get(480707)),
                        CTEL1 = BLLConverter.GetString(dr, Reports.StringTable.Get(480646)),
                        CTEL2 = BLLConverter.GetString(dr, Reports.StringTable.Get(480657)),
                        CCITY = BLLConverter.GetString(dr, Reports.StringTable.Get(278138)),
                        CSTATE = BLLConverter.GetString(dr, Reports.StringTable.Get(303512)),
                        CSMSMESSAGE = BLLConverter.GetString(dr, Reports.StringTable.Get(956975)),
                        NPRODUCTCODE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(483689)),
                        CBUYSELL = BLLConverter.GetString(dr, Reports.StringTable.Get(205829)),
                        NSOLDQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1015686)),
                        NSHORTQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102502)),
                        CPOWEROFATTORNEY = BLLConverter.GetString(dr, Reports.StringTable.Get(1078313)),
                        NSUMSHORTQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102521)),
                        NRUNSHORTQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102546)),
                        NPOAQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102571)),
                        NPOAALLOCATEQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102586)),
                        CPOADPCODEID = BLLConverter.GetString(dr, Reports.StringTable.Get(1102617)),
                        NPAYOUTQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102642)),
                        NPAYOUTALLOCQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102663)),
                        NMISMATCHQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102694)),
                        NSTKAVAILABLE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(895907)),
                        CBENDPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(217059)),
                        CBENDPID = BLLConverter.GetString(dr, Reports.StringTable.Get(217080)),
                        CMARGINACCOUNT = BLLConverter.GetString(dr, Reports.StringTable.Get(967988)),
                        CPOACLIENTDPID = BLLConverter.GetString(dr, Reports.StringTable.Get(1102719)),
                        CPOACLIENTDPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1102748)),
                        NPOAPRODUCTCODE = BLLConverter.GetInt16(dr, Reports.StringTable.Get(1102781)),
                        RowState = (!string.IsNullOrWhiteSpace(BLLConverter.GetString(dr, Reports.StringTable.Get(1102719))) ||
                        !string.IsNullOrWhiteSpace(BLLConverter.GetString(dr, Reports.StringTable.Get(1102748)))) ? Reports.StringTable.Get(109942) : Reports.StringTable.Get(1102812),
                        CGIVDEPOSITORY = BLLConverter.GetString(dr, Reports.StringTable.Get(292897)),
                        NTOTALSHORTAGE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102817)),
                        NSTKPICKUP = BLLConverter.GetDouble(dr, Reports.StringTable.Get(260225)),
                        CCLIENTDPID = BLLConverter.GetString(dr, Reports.StringTable.Get(1102846)),
                        CCLIENTDPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1102885)),
                        CCLIENTDEPOSITORY = BLLConverter.GetString(dr, Reports.StringTable.Get(1102928)),
                        NRECPRODUCTCODE = BLLConverter.GetInt16(dr, Reports.StringTable.Get(1102967)),
                        nMarketrate = BLLConverter.GetDouble(dr, Reports.StringTable.Get(211013)),
                        nValfactor = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1102998)),
                        nElmrate = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103019)),
                        nStkpickupvalue = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103036)),
                        nStkmovement = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1103067)),
                        NPLEDGEQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1095318)),
                        Indexvalue = Index++
                    }).ToList();

            return data;
        }

        /// <summary>
        /// Saves an edited BentoBendetails list uploaded by the client. The payload layout is the
        /// same as in SaveNBFCtoPOA: the list in slot 0 and the parameter object in slot 1. The
        /// product-wise flag is passed straight to the data layer. The method returns the
        /// data-layer result, or throws the error message extracted from it.
        /// </summary>
        public string SaveBentoBen(string fileName, bool tlProductwiseentry)
        {
            string getstr = string.Empty;
            // GetDownloadFileName strips the extension and rejects names with path parts before
            // the download path is built.
            byte[] serializedrec = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath(GetDownloadFileName(fileName)));
            serializedrec = Compressor.getUncompressByteArray(serializedrec);

            List<ListContainer> tb = new List<ListContainer>();

            ListContainerObj data = Serialization.Server.Deserialize(serializedrec) as ListContainerObj;

            // Slot 0 is always taken as BentoBendetails here, whatever the option. A payload of
            // another type makes the "as" cast null.
            List<BentoBendetails> valuesP = data[0] as List<BentoBendetails>;
            modNBFCtoPOAparam param = data[1] as modNBFCtoPOAparam;

            string filename = string.Empty;
            filename = bllBase.getFileName();

            // The prefix here differs from the one in SaveNBFCtoPOA, so the two save paths write
            // to distinct XML names.
            string _fileName = Reports.StringTable.Get(199483) + filename;
            XmlFileWriter.ListToXml(valuesP, _fileName);

            string xmlfilePath = bllBase.getDownloadPath("", false);
            // The data layer is called only once the XML file exists. Otherwise the fixed table
            // string becomes the result and is still checked for an error below.
            if (File.Exists(xmlfilePath + _fileName + Reports.StringTable.Get(14615)))
            {
                getstr = new dalNBFCtoPOA(CurrUserObj).SaveBentoBen(xmlfilePath + _fileName + Reports.StringTable.Get(14615), param, tlProductwiseentry);
            }
            else
                getstr = Reports.StringTable.Get(125825);


            // An error found in the result string is raised as an exception carrying only the
            // extracted message.
            string strError = string.Empty;
            if (ErrorHelper.HasError(getstr, out strError))
            {
                throw new Exception(strError);
            }

            return getstr;

        }
    }
    
}
