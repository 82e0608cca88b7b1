/*
 * Turns uploaded files for margin pledge requests into XML files in the download folder, passes
 * their paths to dalPoaMArginPledgeRequest or dalTransactionBook, and packs the returned rows into
 * compressed byte payloads. Each uploaded file is resolved through GetDownloadFilePath, then read,
 * decompressed and deserialized into a typed list. XmlFileWriter writes that list under a name
 * built from a new GUID, and the data layer is given the download-folder path of that name plus
 * .xml. getPoatoMarginPledge uses the option text to pick which rows come back and how they are
 * shaped, mapping DataTable rows to PledgeAddmodify or PoaMarginPledgeRequestSC objects. The only
 * shared state is the current user and the directory info computed once in the constructor, and
 * both go to every data-layer call.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using Model;
using Serialization;
using DAL;

namespace BLL
{
    /// <summary>
    /// Each instance is bound to one user, and the same user object is handed to every data-layer
    /// object it creates.
    /// </summary>
    public class bllPoaMarginPledgeRequest : BllDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Directory info from bllCommon.filedirectory for the current user; the constructor sets
        /// it once and it is passed unchanged to every getPoatoMarginPledge data-layer call.
        /// </summary>
        Model.GetDirPath dirpath = null;

        public bllPoaMarginPledgeRequest(Model.modUser currUserObj)
        {
            this.CurrUserObj = currUserObj;
            // Must run after CurrUserObj is assigned, because filedirectory is given the user read
            // back from it.
            dirpath = bllCommon.filedirectory(CurrUserObj);
        }

        private Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }

        public string getPledgeExecutiondt()
        {
            return new dalPoaMArginPledgeRequest(CurrUserObj).getPledgeExecutiondt();
        }

        /// <summary>
        /// Builds the returned path by plain string concatenation of the download folder and the
        /// name, but checks the fully resolved form against the folder root and throws
        /// ArgumentException when it lies outside. For example, a name such as "..\x.txt" resolves
        /// to the parent folder and is rejected. The unresolved concatenation is returned, not the
        /// full path.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath("");
            string filePath = basePath + fileName;
            // For a base path that ends in a separator, appending "_" and taking the directory
            // part yields the download folder itself.
            string root = Path.GetDirectoryName(Path.GetFullPath(basePath + "_"));
            // A trailing separator is forced onto the root so that a sibling folder whose name
            // only begins with the same text fails the prefix test.
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("File name is outside the download folder.", "fileName");
            }
            return filePath;
        }

        public string getClientImp(string tcXmlfile)
        {
            tcXmlfile = GetDownloadFilePath(tcXmlfile);
            System.Data.DataTable dtClientdt = new System.Data.DataTable();
            var lines = File.ReadAllLines(tcXmlfile);
            dtClientdt.Columns.Add(new DataColumn("cClientcode", typeof(string)));
            dtClientdt.Columns.Add(new DataColumn("cIsincode", typeof(string)));
            dtClientdt.Columns.Add(new DataColumn("nStock", typeof(double)));
            foreach (var variable in lines)
            {
                if (!string.IsNullOrWhiteSpace(variable))
                {
                    // Lines with fewer than three fields are skipped, so split[2] always exists
                    // below; fields after the third are ignored.
                    if (variable.Split(Convert.ToChar('|')).Length > 2)
                    {
                        var split = variable.Split(Convert.ToChar('|'));
                        var drnew = dtClientdt.NewRow();
                        drnew["cClientcode"] = split[0];
                        drnew["cIsincode"] = split[1];
                        drnew["nStock"] = !string.IsNullOrWhiteSpace(split[2]) ? (Convert.ToDouble(split[2])) : 0;
                        dtClientdt.Rows.Add(drnew);
                    }
                }
            }
            // The XML is named after the input file without its extension, and the third argument
            // is passed as true.
            XmlFileWriter.DataTableToXml(dtClientdt, Path.GetFileNameWithoutExtension(tcXmlfile), true);
            // The returned path is the download folder plus the input's base name plus .xml, so an
            // input "clients.txt" yields the download folder followed by "clients.xml".
            return (bllBase.getDownloadPath("") + Path.GetFileNameWithoutExtension(tcXmlfile) + ".xml");
        }



        /// <summary>
        /// Branches on tcOptiontype. "Download" and "UnPledge" zip the files listed in the FILENAME
        /// column of the returned rows. "AddAllClient" and "ModifyAllClient" return PledgeAddmodify
        /// objects. Any other value returns chunked PoaMarginPledgeRequestSC lists, shaped
        /// according to tnAngleselection. Every branch wraps its bytes in ListContainer items and
        /// compresses them with Compressor.Execute. When no rows come back, the payload holds
        /// either the freshly constructed clsZipFile's ZipStream or a null list.
        /// </summary>
        public clsZipFile getPoatoMarginPledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter, DateTime tdMarketdate, string tcPledgeedpcode, string tcPledgeedpid, int tnAngleselection, string tcOptiontype, string tcXmlfile, DateTime tdFromdte, DateTime tdTodate)
        {
            List<ListContainer> Listreturn = new List<ListContainer>();
            List<ListContainer> ListreturnByte = new List<ListContainer>();
            clsZipFile clsZipFile = new clsZipFile();
            string path = string.Empty;
            List<Model.PledgeAddmodify> PledgeAdd = null;

            if (tcOptiontype == "Download")
            {
                List<getotpnonconfirmationsqoff> lstgetotpnonconfirmationsqoff = new List<getotpnonconfirmationsqoff>();
                // The upload is compressed serialized data; the as-cast below yields null if the
                // payload holds a different type.
                byte[] ComprData = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfile));
                byte[] UncomprData = Compressor.getUncompressByteArray(ComprData, "");
                lstgetotpnonconfirmationsqoff = Serialization.Server.Deserialize(UncomprData) as List<getotpnonconfirmationsqoff>;
                string guid = Guid.NewGuid().ToString();
                path = string.Empty;
                // A new GUID in the name keeps separate requests from writing to the same XML
                // file.
                path = "PoaPersistance" + guid;
                XmlFileWriter.ListToXml<getotpnonconfirmationsqoff>(lstgetotpnonconfirmationsqoff, path);
                string Savepath = bllBase.getDownloadPath("");

                var dal = new dalPoaMArginPledgeRequest(CurrUserObj);
                // The data layer gets the download-folder path of the XML just written, together
                // with the filters and the user's directory info.
                var dt = dal.getPoatoMarginPledge(tdPoadate, tcScripfilter, tcClientfilter, tdMarketdate, tcPledgeedpcode, tcPledgeedpid, tnAngleselection, bllBase.getDownloadPath("") + path + ".xml", tcOptiontype,dirpath, tdFromdte, tdTodate);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // File names taken from the FILENAME column are bundled into one zip, named by
                    // bllBase.getFileName.
                    clsZipFile = Compressor.createZip(bllBase.getFileName(), dt.AsEnumerable().Select((row => (string)row["FILENAME"])).ToArray());
                }
                ListreturnByte = Compressor.AddCollection(new byte[][] { clsZipFile.ZipStream });
            }
            else if (tcOptiontype == "UnPledge")
            {
                string origPath = bllBase.getDownloadPath("");
                // Unlike Download, this option reads no uploaded file, so the rows depend only on
                // the filter arguments.
                var dal = new dalPoaMArginPledgeRequest(CurrUserObj);
                var dt = dal.getPoatoMarginPledge(tdPoadate, tcScripfilter, tcClientfilter, tdMarketdate, tcPledgeedpcode, tcPledgeedpid, tnAngleselection, bllBase.getDownloadPath("") + path + ".xml", tcOptiontype, dirpath, tdFromdte, tdTodate);

                if (dt != null && dt.Rows.Count > 0)
                {
                    clsZipFile = Compressor.createZip(bllBase.getFileName(), dt.AsEnumerable().Select((row => (string)row["FILENAME"])).ToArray());
                }
                ListreturnByte = Compressor.AddCollection(new byte[][] { clsZipFile.ZipStream });
            }
            else if (tcOptiontype == "AddAllClient" || tcOptiontype == "ModifyAllClient")
            {

                var dal = new dalPoaMArginPledgeRequest(CurrUserObj);
                // tcXmlfile is passed through exactly as received, without GetDownloadFilePath or
                // conversion.
                var dt = dal.getPoatoMarginPledge(tdPoadate, tcScripfilter, tcClientfilter, tdMarketdate, tcPledgeedpcode, tcPledgeedpid, tnAngleselection, tcXmlfile, tcOptiontype, dirpath, tdFromdte, tdTodate);
                List<PoaMarginPledgeRequestSC> listPoaMarginPledgeRequestSC = null;

                if (dt != null && dt.Rows.Count > 0)
                {
                    // PledgeAdd stays null when no rows come back, and that null is what gets
                    // passed to Compressor.ExeByte.
                    PledgeAdd = ListCreatePledgeMstAdd(dt);
                }
                ListreturnByte = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(PledgeAdd) });

            }
            else
            {
                // An uploaded client file is converted by getClientImp first, so the data layer
                // receives the XML path rather than the pipe-delimited text file.
                if (!string.IsNullOrWhiteSpace(tcXmlfile))
                {
                    tcXmlfile = getClientImp(tcXmlfile);
                }

                var dal = new dalPoaMArginPledgeRequest(CurrUserObj);
                var dt = dal.getPoatoMarginPledge(tdPoadate, tcScripfilter, tcClientfilter, tdMarketdate, tcPledgeedpcode, tcPledgeedpid, tnAngleselection, tcXmlfile, tcOptiontype, dirpath, tdFromdte, tdTodate);
                List<PoaMarginPledgeRequestSC> listPoaMarginPledgeRequestSC = new List<PoaMarginPledgeRequestSC>();
                List<PoaMarginPledgeRequestSC> listPoaMarginPledgeRequestSCs = new List<PoaMarginPledgeRequestSC>();

                List<Model.clsZipFile> zipdatasq = null;
                List<Model.clsZipFile> zipdatara = null;

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // A value of 2 uses the request and status mapping in
                        // listPoaMarginPledgeRequestSc; any other value uses the holding and
                        // valuation mapping in ListPoaMarginPledgeRequestSC.
                        if (tnAngleselection == 2)
                        {
                            listPoaMarginPledgeRequestSCs = listPoaMarginPledgeRequestSc(dt);
                            // Lists are cut into chunks of 50000 items before serialization, so
                            // 120000 rows become chunks of 50000, 50000 and 20000.
                            var chunks = Compressor.SplitIntoChunks(listPoaMarginPledgeRequestSCs, 50000);
                            zipdatara = Compressor.SerializeLargeData(ref chunks, "Approved", true);
                        }

                        else
                        {
                            listPoaMarginPledgeRequestSC = ListPoaMarginPledgeRequestSC(dt);
                            var chunks = Compressor.SplitIntoChunks(listPoaMarginPledgeRequestSC, 50000);
                            zipdatasq = Compressor.SerializeLargeData(ref chunks, "Approved", true);
                        }
                    }
                }
                // The three containers keep a fixed order (zipdatasq, zipdatara, PledgeAdd) and
                // are read by position. Only one of the first two is filled, and PledgeAdd is
                // never assigned on this path, so null entries are normal.
                Listreturn.Add(new ListContainer() { ListItem = Compressor.ExeByte(zipdatasq) });
                Listreturn.Add(new ListContainer() { ListItem = Compressor.ExeByte(zipdatara) });
                Listreturn.Add(new ListContainer() { ListItem = Compressor.ExeByte(PledgeAdd) });
                return Compressor.Execute(Listreturn, true);
            }
            // Download, UnPledge and the Add/Modify options all end here with a single-item
            // collection.
            return Compressor.Execute(ListreturnByte, true);
        }

        /// <summary>
        /// Value equals quantity times market rate times valuation factor. For example, 100 × 250.5
        /// × 0.8 gives 20040, and a zero in any factor gives 0.
        /// </summary>
        double Newenteredvalue(double nNewenteredqty, double nMarketrate, double nValfactor )
        {
            double returnvalue = 0.0;


            // Calculate the entered value using the formula
            returnvalue = nNewenteredqty * nMarketrate * nValfactor;
            return returnvalue;
        }
        /// <summary>
        /// Maps each row to PledgeAddmodify through BLLConverter using upper-case column names, and
        /// returns null rather than an empty list for a table with no rows. CSEGMENTID is derived
        /// from NSEGMENTID by GetSegment. All three enable flags test the sign of
        /// NREQUESTEDQUANTITY and differ only in the mode letter.
        /// </summary>
        private List<PledgeAddmodify> ListCreatePledgeMstAdd(System.Data.DataTable dt)
        {
            if (dt.Rows.Count == 0) return null;
            var returnList = dt.AsEnumerable().Select(row => new PledgeAddmodify
            {
                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                CISINCODE = BLLConverter.GetString(row, "CISINCODE"),
                CPOADPCODE = BLLConverter.GetString(row, "CPOADPCODE"),
                CPOADPID = BLLConverter.GetString(row, "CPOADPID"),
                DTRANSACTIONDATE = BLLConverter.GetDateTime(row, "DTRANSACTIONDATE"),
                CPLEDGEDPCODE = BLLConverter.GetString(row, "CPLEDGEDPCODE"),
                CPLEDGEDPID = BLLConverter.GetString(row, "CPLEDGEDPID"),
                NREQUESTEDQUANTITY = BLLConverter.GetDouble(row, "NREQUESTEDQUANTITY"),
                NACCEPTEDQUANTITY = BLLConverter.GetDouble(row, "NACCEPTEDQUANTITY"),
                NRETURNEDQUANTITY = BLLConverter.GetDouble(row, "NRETURNEDQUANTITY"),
                CPRFNUMBER = BLLConverter.GetInt64(row, "CPRFNUMBER"),

                DRETURNEDDATE =BLLConverter.GetDateTime(row, "DRETURNEDDATE"),
                NSEGMENTID = BLLConverter.GetInt64(row, "NSEGMENTID"),
                CSEGMENTID = GetSegment(BLLConverter.GetInt64(row, "NSEGMENTID")),
                CSTATUS = BLLConverter.GetString(row, "CSTATUS"),
                NUNPLEDGECOUNTER = BLLConverter.GetInt64(row, "NUNPLEDGECOUNTER"),
                NDPTRANSACTIONNO = BLLConverter.GetInt64(row, "NDPTRANSACTIONNO"),
                NMAINDPTRANSACTIONNO = BLLConverter.GetInt64(row, "NMAINDPTRANSACTIONNO"),
                NTRANSACTIONNO = BLLConverter.GetInt64(row, "NTRANSACTIONNO"),
                NSUBTRANSACTIONNO = BLLConverter.GetInt64(row, "NSUBTRANSACTIONNO"),
                NMASTERTRANSACTIONNO = BLLConverter.GetInt64(row, "NMASTERTRANSACTIONNO"),
                NMASTERSUBTRANSACTIONNO = BLLConverter.GetInt64(row, "NMASTERSUBTRANSACTIONNO"),
                NREPLEDGEMAINDPTRANSACTIONNO = BLLConverter.GetInt64(row, "NREPLEDGEMAINDPTRANSACTIONNO"),

                IsAcceptedqtyenable = (IsColumnEnabled("NREQUESTEDQUANTITY", dt, row, "E")),
                IsReturnedqtyenabled = (IsColumnEnabled("NREQUESTEDQUANTITY", dt, row, "D")),
                IsReturneddtenable = (IsColumnEnabled("NREQUESTEDQUANTITY", dt, row, "N")),

                NGROSSQTY = BLLConverter.GetDouble(row, "NGROSSQTY"),
                NAVAILABLEQTY = BLLConverter.GetDouble(row, "NAVAILABLEQTY"),
                CAGREEMENTNO = BLLConverter.GetString(row, "CAGREEMENTNO"),

                CCLIENTMATCHED = BLLConverter.GetString(row, "CCLIENTMATCHED"),
                CISINMATCHED = BLLConverter.GetString(row, "CISINMATCHED"),
                DREQUESTDATE = BLLConverter.GetDateTime(row, "DREQUESTDATE")

            }).ToList();
            return returnList;

        }
        /// <summary>
        /// Maps segment numbers 0 to 7 to one-letter codes, so 2 gives "D" and 7 gives "G"; any
        /// other number, including negatives, gives an empty string.
        /// </summary>
        string GetSegment(long segment)
        {
            if (segment == 0)
                return "N";
            if (segment == 1)
                return "C";
            if (segment == 2)
                return "D";
            if (segment == 3)
                return "F";
            if (segment == 4)
                return "O";
            if (segment == 5)
                return "Y";
            if (segment == 6)
                return "B";
            if (segment == 7)
                return "G";
            return "";
        }


        /// <summary>
        /// Derives a flag from the sign of the column value and the mode letter. With the column
        /// present, a value of zero or more gives true only for "E", and a negative value gives
        /// true for every mode except "E". When the column is missing, every mode gives true.
        /// Example: a requested quantity of 5 enables the accepted quantity and disables the
        /// returned quantity and date, while -5 gives the reverse.
        /// </summary>
        private bool IsColumnEnabled(string columnname, DataTable dbSetvalue, DataRow drparameters, string convert)
        {
            if (dbSetvalue.Columns.Contains(columnname) && (bllBase.Double((drparameters)[columnname])) >= 0)
            {
                if (convert == "E")
                    return true;
                else
                    return false;
            }
            else if (dbSetvalue.Columns.Contains(columnname) && (bllBase.Double((drparameters)[columnname])) < 0)
            {
                if (convert == "E")
                    return false;
                else
                    return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Builds request records in parallel with PLINQ, and AsOrdered keeps the output in the
        /// table's row order. Every column other than nPoastock, nReturnedQty and NSHORTAGE must
        /// exist, because the DataRow indexer throws for an unknown name. Mixed-case names such as
        /// "ccLientName" still resolve, because DataTable falls back to a case-insensitive column
        /// match. Returns null for an empty table.
        /// </summary>
        private List<PoaMarginPledgeRequestSC> listPoaMarginPledgeRequestSc(DataTable dt)
        {
            if (dt.Rows.Count == 0) return null;
            var returnComments = dt.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(row => new Model.PoaMarginPledgeRequestSC
            {

                DREQUESTDATE = bllBase.DateTime(row["dRequestdate"]),
                CCLIENTCODE = bllBase.String(row["CCLIENTCODE"]),
                CCLIENTNAME = bllBase.String(row["ccLientName"]),
                CSCRIPCODE = bllBase.String(row["cscriptCode"]),
                CSCRIPNAME = bllBase.String(row["cscriptname"]),
                DTRANSACTIONDATE = bllBase.DateTime(row["dtransactiondate"]),
                NREQUESTEDQTY = bllBase.Double(row["nrequestedqty"]),
                NACCEPETEDQTY = bllBase.Double(row["naccepetedqty"]),
                CPRFNUMBER = bllBase.String(row["cprfnumber"]),
                DENTRYDONEDATE = bllBase.DateTime(row["dentrydonedate"]),
                DCLOSUREDATE = bllBase.DateTime(row["dclosuredate"]),
                CSEGMENTTYPE = bllBase.String(row["csegmenttype"]),
                NERRORCODE = bllBase.Int32(row["nerrorcode"]),
                CERRORMESSAGE = bllBase.String(row["cerrormessage"]),
                CSTATUS = bllBase.String(row["cstatus"]),
                CENTRYDONEAT = bllBase.String(row["centrydoneat"]),
                CUSERNAME = bllBase.String(row["cusername"]),
                CMACHINEIP = bllBase.String(row["cmachineip"]),
                cDpid = bllBase.String(row["cdpid"]),
                cDpcode = bllBase.String(row["cdpcode"]),
                cPledgeedpid = bllBase.String(row["cpledgeedpid"]),
                cPledgordpcode = bllBase.String(row["cpledgordpcode"]),
                nPoastock = dt.Columns.Contains("nPoastock") ? bllBase.Int32(row["nPoastock"]) : 0,
                nReturnedqty = (double)(dt.Columns.Contains("nReturnedQty") ? (bllBase.Double(row["nReturnedQty"])) : (0)),
                NSHORTAGE = BLLConverter.GetDouble(row, "NSHORTAGE")




            }).ToList();
            return returnComments;
        }

        /// <summary>
        /// Uses the same ordered parallel mapping for holding rows. NNEWENTEREDVALUE is computed
        /// from nenteredqty, nmarketrate and nvalfactor through Newenteredvalue rather than read
        /// from the table. When their columns are absent, nPoastock defaults to 0 and cPoaaccount
        /// to an empty string. Returns null for an empty table.
        /// </summary>
        private List<PoaMarginPledgeRequestSC> ListPoaMarginPledgeRequestSC(DataTable dt)
        {
            if (dt.Rows.Count == 0) return null;
            var returnComments = dt.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(row => new Model.PoaMarginPledgeRequestSC
            {
                CCLIENTCODE = bllBase.String(row["CCLIENTCODE"]),
                CBRANCHCODE = bllBase.String(row["CBRANCHCODE"]),
                CTERMINALCODE = bllBase.String(row["CTERMINALCODE"]),
                CCLIENTNAME = bllBase.String(row["CCLIENTNAME"]),
                CSCRIPCODE = bllBase.String(row["CSCRIPCODE"]),
                CISINCODE = bllBase.String(row["ciSincode"]),
                CSCRIPNAME = bllBase.String(row["CSCRIPNAME"]),
                CPOADPCODE = bllBase.String(row["CPOADPCODE"]),
                CPOADPID = bllBase.String(row["CPOADPID"]),
                DTRANSACTIONDATE = bllBase.DateTime(row["DTRANSACTIONDATE"]),
                NFREEQUANTITY = bllBase.Double(row["NFREEQUANTITY"]),
                NPRODCTCODE = bllBase.Int32(row["NPRODCTCODE"]),
                NEARMARKQUANTITY = bllBase.Double(row["NEARMARKQUANTITY"]),
                NALLOWABLE = bllBase.Double(row["nAllowable"]),
                NVALFACTOR = bllBase.Double(row["nvalfactor"]),
                NMARKETRATE = bllBase.Double(row["nmarketrate"]),
                NEARMARKVALUE = bllBase.Double(row["NEARMARKVALUE"]),
                NENTEREDQUANTITY = bllBase.Double(row["nenteredqty"]),
                nPoastock = dt.Columns.Contains("nPoastock") ? (bllBase.Int32(row["nPoastock"])) : (0),
                cPoaaccount = (dt.Columns.Contains("cPoaAccount") ? (bllBase.String(row["cPoaAccount"])) : ""),
                NNEWENTEREDVALUE = Newenteredvalue(bllBase.Double(row["nenteredqty"]), bllBase.Double(row["nmarketrate"]), bllBase.Double(row["nvalfactor"]))
            }).ToList();
            return returnComments;
        }


        /// <summary>
        /// tcPledgeeDpid also acts as a mode switch. One particular id value deserializes
        /// BTSTInfoSC items, "AddPledge" and "ModifyPledge" deserialize PledgeAddmodify, and
        /// anything else deserializes PoaMarginPledgeRequestSC. The list is written to XML under a
        /// prefix chosen by the same switch plus a new GUID. That path goes to the data layer, and
        /// its result string is returned unchanged.
        /// </summary>
        public string UpdatePoatoMarginPledge(string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachinIP, string tcEntryDoneAt, DateTime tdExecutiondate, int tnProductcode)
        {
            List<BTSTInfoSC> lstbtstinfo = new List<BTSTInfoSC>();
            List<PoaMarginPledgeRequestSC> lstPoaMarginPledgeRequest = new List<PoaMarginPledgeRequestSC>();
            List<PledgeAddmodify> lstpledgeAdd = new List<PledgeAddmodify>();
            byte[] ComprData = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcMarginreqfile));
            byte[] UncomprData = Compressor.getUncompressByteArray(ComprData, "");
            // Drops the reference to the compressed buffer before deserializing, so only the
            // uncompressed copy is still held.
            ComprData = null;
            if (tcPledgeeDpid == "1301090000001208")
            {

                lstbtstinfo = Serialization.Server.Deserialize(UncomprData) as List<BTSTInfoSC>;

            }
            else if (tcPledgeeDpid == "AddPledge" || tcPledgeeDpid == "ModifyPledge")
            {
                lstpledgeAdd = Serialization.Server.Deserialize(UncomprData) as List<PledgeAddmodify>;
            }
            else
            {
                lstPoaMarginPledgeRequest = Serialization.Server.Deserialize(UncomprData) as List<PoaMarginPledgeRequestSC>;
            }
            string guid = Guid.NewGuid().ToString();
            string path = string.Empty;
            if (tcPledgeeDpid == "1301090000001208")
            {
                path = "BtstMarginPersistance" + guid;
            }
            else if (tcPledgeeDpid == "AddPledge")
            {
                path = "PoaAddmodifyPersistance" + guid;
                // For Add and Modify, the entry-point text is replaced by the mode name itself
                // before the data-layer call.
                tcEntryDoneAt = tcPledgeeDpid;
            }
            else if (tcPledgeeDpid == "ModifyPledge")
            {
                path = "PoaAddmodifymdfyPersistance" + guid;
                tcEntryDoneAt = tcPledgeeDpid;
            }
            else
                path = "PoaMarginPersistance" + guid;

            if (tcPledgeeDpid == "1301090000001208")
            {
                XmlFileWriter.ListToXml<BTSTInfoSC>(lstbtstinfo, path);
            }
            else if (tcPledgeeDpid == "AddPledge" || tcPledgeeDpid == "ModifyPledge")
            {
                XmlFileWriter.ListToXml<PledgeAddmodify>(lstpledgeAdd, path);
            }
            else
                XmlFileWriter.ListToXml<Model.PoaMarginPledgeRequestSC>(lstPoaMarginPledgeRequest, path);
            // The path sent to the data layer is this folder plus the prefix-and-GUID name chosen
            // above plus .xml.
            string Savepath = bllBase.getDownloadPath("");
            string result = new dalPoaMArginPledgeRequest(CurrUserObj).UpdatePoatoMarginPledge(tcPledgeeDpcode, tcPledgeeDpid, Savepath + path + ".xml", tcMachinIP, tcEntryDoneAt, tdExecutiondate, tnProductcode);
            return result;
        }

        /// <summary>
        /// Product type "L" passes the named file, with .xml appended, straight to
        /// dalTransactionBook.SebimtfOtpTradeSquareoff and returns its result. Other types
        /// deserialize the uploaded compressed file, turn it into a DataTable named
        /// OTP_NON_CONFIRM_SQ_OFF, write it to a GUID-named file and pass that file to the data
        /// layer. If ErrorHelper.HasError reports an error in the result, its message is thrown as
        /// an Exception; otherwise the message that HasError extracted is returned.
        /// </summary>
        public string OTPNonConfSqOffsave(string tcSebimtfxmlfile, string tcProducttype, DateTime tdTransactiondate, int tnProductcode, string tcSqExchangecode, string tcSqBooktype, string tcSqBooktypecode, int tnSqSettlement, string tcSqExchangeOperation)
        {
            string origPath = bllBase.getDownloadPath("");
            if (tcProducttype == "L")
            {
                return new dalTransactionBook(CurrUserObj).SebimtfOtpTradeSquareoff(GetDownloadFilePath(tcSebimtfxmlfile + ".xml"));
            }
            else
            {
                var dt = new System.Data.DataTable();
                string rtnmsg = string.Empty;
                byte[] ComprData = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcSebimtfxmlfile));
                byte[] UncomprData = Compressor.getUncompressByteArray(ComprData, "");
                List<getotpnonconfirmationsqoff> lstgetotpnonconfirmationsqoff = Serialization.Server.Deserialize(UncomprData) as List<getotpnonconfirmationsqoff>;
                dt = XmlFileWriter.ListToDataTable<getotpnonconfirmationsqoff>(lstgetotpnonconfirmationsqoff);
                dt.TableName = "OTP_NON_CONFIRM_SQ_OFF";
                var strXmlFile = bllBase.getDownloadPath("") + "OTPnonconfirmSQParams" + Guid.NewGuid().ToString();
                // WriteSchema embeds the column definitions in the file, so it can be read back
                // with the same structure and types.
                dt.WriteXml(strXmlFile, XmlWriteMode.WriteSchema);
                string result = new dalPoaMArginPledgeRequest(CurrUserObj).OTPNonConfSqOffsave(Path.Combine(origPath, strXmlFile), origPath, tcProducttype, tdTransactiondate, tnProductcode, tcSqExchangecode, tcSqBooktype, tcSqBooktypecode, tnSqSettlement, tcSqExchangeOperation);
                if (DAL.ErrorHelper.HasError(result, out rtnmsg))
                {
                    throw new Exception(rtnmsg);
                }
                return rtnmsg;
            }
        }
    }
}
