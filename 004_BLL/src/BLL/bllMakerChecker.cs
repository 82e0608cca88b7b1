/*
 * Builds and saves maker-checker payment data in two round trips. PaymentCheckerMaker fetches a
 * three-table DataSet from dalCheckerMaker, maps each table to ModMakerChecker lists, adds a fixed
 * two-entry list, and packs all four into a compressed clsZipFile. PaymentMakerCheckerSave takes
 * the file the client sends back, unpacks it from the download folder, writes the first three
 * lists to schema-bearing XML files, and hands their paths to the data layer. Both paths rely on
 * the same list order: index 0 individual accounts, 1 third-party cheques, 2 message-board
 * entries. Every data-layer object is built from currUserobj.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DAL;
using Model;



namespace BLL
{
    /// <summary>
    /// Derives from BllDisposable, which supplies the DisposeDataSet, DisposeDataTable and
    /// DisposeGenericList helpers called below to release data once results are built.
    /// </summary>
    public class bllMakerChecker : BllDisposable
    {
        /// <summary>
        /// Hidden from debugger views so only the public currUserobj property appears when
        /// inspecting the object.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _currUserobj;
        /// <summary>
        /// The user given here is passed to every dalCheckerMaker this class creates, so it must be
        /// set before any other call.
        /// </summary>
        public bllMakerChecker(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        public modUser currUserobj
        {
            get { return _currUserobj; }
            set { _currUserobj = value; }
        }

        /// <summary>
        /// Tables 0, 1 and 2 of the returned DataSet are read by position, so the data layer must
        /// return them in that order. The compressed object is built before any list is disposed,
        /// and only the clsZipFile survives the call.
        /// </summary>
        public clsZipFile PaymentCheckerMaker(DateTime tdEffectiveDate, DateTime tdLastDate, int IncludeFO, int ThisrPartyCheque, string OptioName)
        {
            dalCheckerMaker _dalCheckerMaker = new dalCheckerMaker(currUserobj);
            DataSet _ds = _dalCheckerMaker.PaymentCheckerMaker(tdEffectiveDate, tdLastDate, IncludeFO, ThisrPartyCheque, OptioName);
            // GetIndCommonCheques returns null when table 0 has no rows, so the first packed entry
            // can be null rather than an empty list.
            var _IND_ACCOUNTs = GetIndCommonCheques(_ds.Tables[0]);
            var _CPARTYCHEQUES = GetThirdPartyCheques(_ds.Tables[1]);
            var _CMSGENTRIES = GetMsgCommonCheques(_ds.Tables[2]);
            var _CCLEARENTRIES = PaymentCheckerMakerVoucherTypeList();
            List<ListContainer> vLstContainer = new List<ListContainer>();
            // The byte arrays are added in a fixed order; PaymentMakerCheckerSave later reads
            // entries 0 to 2 of the uploaded container in that same order.
            vLstContainer = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte<List<ModMakerChecker>>(_IND_ACCOUNTs, ""),
                Compressor.ExeByte<List<ModMakerChecker>>(_CPARTYCHEQUES, ""),
                Compressor.ExeByte<List<ModMakerChecker>>(_CMSGENTRIES, ""),
                Compressor.ExeByte<List<ModMakerChecker>>(_CCLEARENTRIES, "")});
            clsZipFile CompressedObj = Compressor.Execute(vLstContainer, true, false, "");
            DisposeDataSet(ref _ds);
            DisposeGenericList(ref _IND_ACCOUNTs);
            DisposeGenericList(ref _CPARTYCHEQUES);
            DisposeGenericList(ref _CMSGENTRIES);
            DisposeGenericList(ref _CCLEARENTRIES);
            DisposeGenericList(ref vLstContainer);
            return CompressedObj;
        }
        /// <summary>
        /// Yields two records that set only CCLEARENTRIES, from CLanguage.cC('a') and then
        /// CLanguage.cC('b'); every other field keeps its default.
        /// </summary>
        private List<ModMakerChecker> PaymentCheckerMakerVoucherTypeList()
        {
            ModMakerChecker objChDDptypes = new ModMakerChecker();
            objChDDptypes.CCLEARENTRIES = CLanguage.cC('a');
            List<ModMakerChecker> _List = new List<ModMakerChecker>();
            _List.Add(objChDDptypes);
            objChDDptypes = new ModMakerChecker();
            objChDDptypes.CCLEARENTRIES = CLanguage.cC('b');
            _List.Add(objChDDptypes);
            return _List;
        }
        /// <summary>
        /// Converts every text column with bllBase.String(..., true). NFINDRCR and NEFFDRCR repeat
        /// the NFINAMT and NEFFBALANCE values. cUtrnumber is padded and cut to exactly 40
        /// characters, so "UTR1" becomes "UTR1" plus 36 spaces and a 50-character value keeps its
        /// first 40.
        /// </summary>
        private List<ModMakerChecker> GetEachRowFromDataset_CCONTPARTY(DataTable _TableData)
        {
            List<ModMakerChecker> _List = _TableData.Rows.Cast<DataRow>().Select(reader => new ModMakerChecker()
            {
                OOWNCODE = bllBase.String(reader["OOWNCODE"], true),
                FIBSACCT = bllBase.String(reader["FIBSACCT"], true),
                EXCHANGE = bllBase.String(reader["EXCHANGE"], true),
                CSEGMENTPERMITTED = bllBase.String(reader["CSEGMENTPERMITTED"], true),
                NEFFBALANCE = bllBase.Double(reader["NEFFBALANCE"]),
                NFINAMT = bllBase.Double(reader["NFINAMT"]),
                CBRANCHCODE = bllBase.String(reader["CBRANCHCODE"], true),
                CDEALERCODE = bllBase.String(reader["CDEALERCODE"], true),
                CGROUPCODE = bllBase.String(reader["CGROUPCODE"], true),
                CTERMCODE = bllBase.String(reader["CTERMCODE"], true),
                CBDATE = cConvertDate(bllBase.String(reader["CBDATE"], true)),
                NVOUCHERAMT = bllBase.Double(reader["NVOUCHERAMT"]),
                CBANKCODE = bllBase.String(reader["CBANKCODE"], true),
                CCHEQUENO = bllBase.String(reader["CCHEQUENO"], true),
                CBANKNAME = bllBase.String(reader["CBANKNAME"], true),
                CRECBANKCODE = bllBase.String(reader["CRECBANKCODE"], true),
                CBANKACCOUNTNUMBER = bllBase.String(reader["CBANKACCOUNTNUMBER"], true),
                CLASTMODIFIEDBY = bllBase.String(reader["CLASTMODIFIEDBY"], true),
                NFINDRCR = bllBase.Double(reader["NFINAMT"]),
                NEFFDRCR = bllBase.Double(reader["NEFFBALANCE"]),
                CDESELECT = CLanguage.cC('m'),
                CCONTRA = bllBase.String(reader["CCONTRA"], true),
                CBNUMBER = bllBase.String(reader["CBNUMBER"], true),
                CDESCRIPT1 = bllBase.String(reader["CDESCRIPT1"], true),
                CDESCRIPT2 = bllBase.String(reader["CDESCRIPT2"], true),
                CDESCRIPT3 = bllBase.String(reader["CDESCRIPT3"], true),
                CDESCRIPT4 = bllBase.String(reader["CDESCRIPT4"], true),
                CBPOS = bllBase.String(reader["CBPOS"], true),
                NCASHBANKTYPE = bllBase.Int32(reader["NCASHBANKTYPE"]),
                NJORDER = bllBase.Int32(reader["NJORDER"]),
                TotalVoucherAmount = 0,
                CFAMILYCODE = bllBase.String(reader["CFAMILYCODE"], true),
                CSUBFAMILY = bllBase.String(reader["CSUBFAMILY"], true),
                CTEAMLEADER = bllBase.String(reader["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(reader["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(reader["CRELATIONSHIPCODE"], true),
                cUtrnumber = BLLConverter.GetString(reader, "cUtrnumber").PadRight(40, ' ').Substring(0, 40)
            }).ToList();
            return _List;
        }
        /// <summary>
        /// Returns null, not an empty list, when the table has no rows. CSUBGROUP, nVoucheramount,
        /// cVoucherposition and NPRODUCTCODE are optional columns. When a column is absent the
        /// record gets string.Empty, 0, "X" or 0, so result sets without them still map.
        /// CRECBANKCODE is padded to at least 10 characters ("AB" becomes "AB" plus 8 spaces) but
        /// never cut. cUtrnumber is fixed at 40 characters as in the mapper above.
        /// </summary>
        private List<ModMakerChecker> GetIndCommonCheques(DataTable _TableData)
        {
            if (_TableData.Rows.Count == 0) return null;
            List<ModMakerChecker> _List = _TableData.Rows.Cast<DataRow>().Select(reader => new ModMakerChecker()
            {
                OOWNCODE = BLLConverter.GetString(reader, "OOWNCODE"),
                FIBSACCT = BLLConverter.GetString(reader, "FIBSACCT"),
                EXCHANGE = BLLConverter.GetString(reader, "EXCHANGE"),
                CBRANCHCODE = BLLConverter.GetString(reader, "CBRANCHCODE"),
                CDEALERCODE = BLLConverter.GetString(reader, "CDEALERCODE"),
                CGROUPCODE = BLLConverter.GetString(reader, "CGROUPCODE"),
                CTERMCODE = BLLConverter.GetString(reader, "CTERMCODE"),
                CFAMILYCODE = BLLConverter.GetString(reader, "CFAMILYCODE"),
                CSUBGROUP = _TableData.Columns.Contains("CSUBGROUP") ? BLLConverter.GetString(reader, "CSUBGROUP") : string.Empty,
                CSUBFAMILY = BLLConverter.GetString(reader, "CSUBFAMILY"),
                CTEAMLEADER = BLLConverter.GetString(reader, "CTEAMLEADER"),
                CINTRODUCERCODE = BLLConverter.GetString(reader, "CINTRODUCERCODE"),
                CRELATIONSHIPCODE = BLLConverter.GetString(reader, "CRELATIONSHIPCODE"),
                CBDATE = cConvertDate(bllBase.String(reader["CBDATE"], true)),
                NVOUCHERAMT = BLLConverter.GetDouble(reader, "NVOUCHERAMT"),
                CBANKCODE = BLLConverter.GetString(reader, "CBANKCODE"),
                CCHEQUENO = BLLConverter.GetString(reader, "CCHEQUENO"),
                CBANKNAME = BLLConverter.GetString(reader, "CBANKNAME"),
                CRECBANKCODE = bllBase.String(reader["CRECBANKCODE"], true).PadRight(10),
                CBANKACCOUNTNUMBER = BLLConverter.GetString(reader, "CBANKACCOUNTNUMBER"),
                CLASTMODIFIEDBY = BLLConverter.GetString(reader, "CLASTMODIFIEDBY"),
                NFINDRCR = BLLConverter.GetDouble(reader, "NFINAMT"),
                NEFFDRCR = BLLConverter.GetDouble(reader, "NEFFBALANCE"),
                CCONTRA = BLLConverter.GetString(reader, "CCONTRA"),
                CBNUMBER = BLLConverter.GetString(reader, "CBNUMBER"),
                CDESCRIPT1 = BLLConverter.GetString(reader, "CDESCRIPT1"),
                CDESCRIPT2 = BLLConverter.GetString(reader, "CDESCRIPT2"),
                CDESCRIPT3 = BLLConverter.GetString(reader, "CDESCRIPT3"),
                CDESCRIPT4 = BLLConverter.GetString(reader, "CDESCRIPT4"),
                CBPOS = BLLConverter.GetString(reader, "CBPOS"),
                NCASHBANKTYPE = BLLConverter.GetInt32(reader, "NCASHBANKTYPE"),
                NJORDER = BLLConverter.GetInt32(reader, "NJORDER"),
                CDESELECT = CLanguage.cC('m'),
                TotalVoucherAmount = 0,
                CSEGMENTPERMITTED = BLLConverter.GetString(reader, "CSEGMENTPERMITTED"),
                CBANKGROUPCODE = BLLConverter.GetString(reader, "CBANKGROUPCODE"),
                CBANKFAMILYCODE = BLLConverter.GetString(reader, "CBANKFAMILYCODE"),
                CBANKSUBGROUP = BLLConverter.GetString(reader, "CBANKSUBGROUP"),
                nVoucheramount = _TableData.Columns.Contains("nVoucheramount") ? BLLConverter.GetDouble(reader, "nVoucheramount") : 0,
                cVoucherposition = _TableData.Columns.Contains("cVoucherposition") ? BLLConverter.GetString(reader, "cVoucherposition") : "X",
                NPRODUCTCODE = _TableData.Columns.Contains("NPRODUCTCODE") ? BLLConverter.GetInt32(reader, "NPRODUCTCODE") : 0,
                cUtrnumber = BLLConverter.GetString(reader, "cUtrnumber").PadRight(40, ' ').Substring(0, 40)
            }).ToList();
            return _List;
        }
        /// <summary>
        /// Each row yields a record holding only a bank code, a bank name and two amounts, taken
        /// from the OOWNCODE, FIBSACCT, CBRANCHCODE and CDEALERCODE columns. All other fields keep
        /// their defaults.
        /// </summary>
        private List<ModMakerChecker> GetThirdPartyCheques(DataTable _TableData)
        {
            List<ModMakerChecker> _List = _TableData.Rows.Cast<DataRow>().Select(reader => new ModMakerChecker()
            {
                CBANKCODE = bllBase.String(reader["OOWNCODE"], true),
                CBANKNAME = bllBase.String(reader["FIBSACCT"], true),
                NEFFBALANCE = bllBase.Double(reader["CBRANCHCODE"]),
                NFINAMT = bllBase.Double(reader["CDEALERCODE"])
            }).ToList();
            return _List;
        }
        /// <summary>
        /// Keeps three text fields per row. An empty table gives an empty list, not null.
        /// </summary>
        private List<ModMakerChecker> GetMsgCommonCheques(DataTable _TableData)
        {
            List<ModMakerChecker> _List = _TableData.Rows.Cast<DataRow>().Select(reader => new ModMakerChecker()
            {
                CLASTMODIFIEDBY = bllBase.String(reader["CLASTMODIFIEDBY"], true),
                CBRANCHCODE = bllBase.String(reader["CBRANCHCODE"], true),
                CCLEARENTRIES = bllBase.String(reader["CCLEARENTRIES"], true)
            }).ToList();
            return _List;
        }
        /// <summary>
        /// FileName is resolved inside the download folder before anything is read. The uploaded
        /// bytes are decompressed and deserialized as a ListContainerObj. Its entries are then cast
        /// with 'as', so an entry of another type becomes null.
        /// </summary>
        public string PaymentMakerCheckerSave(string FileName, string OptionName)
        {
            var _byte = Compressor.ConvertFileToByteArr(ResolveDownloadFile(FileName));
            var UncompressedByte = Compressor.getUncompressByteArray(_byte, "");
            ListContainerObj vListContainerObj = Serialization.Server.Deserialize(UncompressedByte) as ListContainerObj;
            #region Create Voucher IND_ACCOUNT List Compressed To XML File.
            var vSourceIND_ACCOUNTList = vListContainerObj[0] as List<ModMakerChecker>;
            DataTable dtIND_ACCOUNTs = XmlFileWriter.ListToDataTable(vSourceIND_ACCOUNTList);
            dtIND_ACCOUNTs.TableName = CLanguage.cC('c');
            // The text from CLanguage.cC('d') is the format string and the download path is its
            // argument. The new GUID gives each file a distinct name, so repeated or overlapping
            // saves do not overwrite one another.
            string IND_ACCOUNTFilePath = string.Format(CLanguage.cC('d') + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath("", false));
            // WriteSchema stores column types with the rows, so whoever reads the file gets typed
            // columns back rather than plain strings.
            dtIND_ACCOUNTs.WriteXml(IND_ACCOUNTFilePath, XmlWriteMode.WriteSchema);
            #endregion
            #region Create Third Party Cheque List Compressed To XML File.
            var vSourceCCONTPARTYList = vListContainerObj[1] as List<ModMakerChecker>;
            // The same DataTable variable is reused for each of the three lists, each time with
            // its own table name and file.
            dtIND_ACCOUNTs = XmlFileWriter.ListToDataTable(vSourceCCONTPARTYList);
            dtIND_ACCOUNTs.TableName = CLanguage.cC('e');
            string CCONTPARTYFilePath = string.Format(CLanguage.cC('f') + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath("", false));
            dtIND_ACCOUNTs.WriteXml(CCONTPARTYFilePath, XmlWriteMode.WriteSchema);
            #endregion
            #region Create Msg Board List Compressed To XML File
            var vSourceMsgBoardList = vListContainerObj[2] as List<ModMakerChecker>;
            dtIND_ACCOUNTs = XmlFileWriter.ListToDataTable(vSourceMsgBoardList);
            dtIND_ACCOUNTs.TableName = CLanguage.cC('g');
            string MsgBoardFilePath = string.Format(CLanguage.cC('h') + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath("", false));
            dtIND_ACCOUNTs.WriteXml(MsgBoardFilePath, XmlWriteMode.WriteSchema);
            #endregion
            dalCheckerMaker _DAL = new dalCheckerMaker(currUserobj);
            // The three XML paths are passed in the same order the files were written: accounts,
            // third-party cheques, message board. The string the data layer returns is this
            // method's result.
            string _Result = _DAL.PaymentCheckerMakerSave(IND_ACCOUNTFilePath, CCONTPARTYFilePath, MsgBoardFilePath, OptionName);
            // Local references are cleared only after the data-layer call, since the XML files it
            // reads were built from these lists.
            vListContainerObj.Clear();
            vListContainerObj = null;
            _DAL.Dispose();
            _DAL = null;
            _byte = null;
            UncompressedByte = null;
            DisposeDataTable(ref dtIND_ACCOUNTs);
            DisposeGenericList(ref vSourceIND_ACCOUNTList);
            DisposeGenericList(ref vSourceCCONTPARTYList);
            DisposeGenericList(ref vSourceMsgBoardList);
            return _Result;
        }
        /// <summary>
        /// Resolves a client-supplied name against the download folder and throws
        /// UnauthorizedAccessException if the result lies outside it. An empty or null base
        /// resolves the root against the current directory.
        /// </summary>
        private static string ResolveDownloadFile(string FileName)
        {
            string baseDir = bllBase.getDownloadPath("", false);
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator keeps a sibling folder that shares the prefix out. With root
            // "C:\dl\", the path "C:\dl2\x" fails the check, while "C:\dl\x" passes.
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                root += System.IO.Path.DirectorySeparatorChar;
            // baseDir and FileName are joined by plain concatenation, then normalised. With base
            // "C:\dl\" and name "..\x.zip", GetFullPath gives "C:\x.zip", which does not start
            // with root and is rejected.
            string fullPath = System.IO.Path.GetFullPath(baseDir + FileName);
            // The comparison ignores case, so "c:\DL\a" matches root "C:\dl\".
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("File name must refer to a file in the download folder.");
            return fullPath;
        }
        /// <summary>
        /// Passes the voucher numbers unchanged to a new dalCheckerMaker and returns its result
        /// string.
        /// </summary>
        public string PaymentCheckerMakerDelete(string[] VoucherNumber)
        {
            string _Result = new dalCheckerMaker(currUserobj).PaymentCheckerMakerDelete(VoucherNumber);
            return _Result;
        }
        /// <summary>
        /// Empty, null or whitespace input gives string.Empty. Other input is parsed by
        /// Convert.ToDateTime using the current culture, and text it cannot parse raises
        /// FormatException. The parsed date is then rewritten with the format from
        /// CLanguage.cC('i').
        /// </summary>
        private string cConvertDate(string pcInDate)
        {
            string pcOutDate = string.Empty;
            if (!string.IsNullOrWhiteSpace(pcInDate))
            {
                DateTime ldInDate = Convert.ToDateTime(pcInDate);
                pcOutDate = ldInDate.ToString(CLanguage.cC('i'));
            }
            return pcOutDate;
        }
    }
}
