/*
 * Maps DataTables returned by the data layer into model lists and routes save requests for this
 * part of bllTerminal to the data layer. The To...List methods turn each DataRow into a model
 * object through bllBase converters. getrmschildcat passes one such list through the Compressor
 * chain to build a clsZipFile. setrmscatlookup and setrmschildcat pick a DAL call from the
 * request's tcoptname. The SAVE_RMSSCAN branch first reads a compressed, serialized file from the
 * download folder, with its path checked by GetDownloadFilePath, and hands the records to
 * XmlFileWriter. RowMapperCache holds row-mapping methods whose column names come from
 * StringTable, plus static delegate fields and one shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using Model;
using Reports;

namespace BLL
{
    public partial class bllTerminal : BllDisposable
    {
        /// <summary>
        /// Builds one scPledgeeMst for each row, reading columns by their ColumnCollection names.
        /// An empty table gives an empty list, never null, because rslt is assigned before it is
        /// returned. A column absent from the table makes the DataRow indexer throw, and the whole
        /// conversion fails rather than returning part of a list.
        /// </summary>
        private List<Model.scPledgeeMst> ToPledgeeList(System.Data.DataTable data)
        {
            List<Model.scPledgeeMst> rslt = null;

            try
            {
                rslt = (from ro in data.Rows.Cast<System.Data.DataRow>()
                        select new Model.scPledgeeMst
                        {
                            nPLEDGEECODE = bllBase.String(ro[ColumnCollection.clmNPLEDGEECODE], true),
                            CPLEDGEENAME = bllBase.String(ro[ColumnCollection.clmCPLEDGEENAME], true),
                            CPLEDGEEADD1 = bllBase.String(ro[ColumnCollection.clmCPLEDGEEADD1], true),
                            CPLEDGEEADD2 = bllBase.String(ro[ColumnCollection.clmCPLEDGEEADD2], true),
                            CPLEDGEEADD3 = bllBase.String(ro[ColumnCollection.clmCPLEDGEEADD3], true),
                            CPLEDGEECITY = bllBase.String(ro[ColumnCollection.clmCPLEDGEECITY], true),
                            CPLEDGEESTATE = bllBase.String(ro[ColumnCollection.clmCPLEDGEESTATE], true),
                            NPLEDGEEPINCODE = bllBase.Int32(ro[ColumnCollection.clmNPLEDGEEPINCODE]),
                            CPLEDGEEAADHAARNO = bllBase.String(ro[ColumnCollection.clmCPLEDGEEAADHAARNO], true),
                            pannumber = bllBase.String(ro[ColumnCollection.clmPANNUMBER], true),
                            CPLEDGEEPHONE1 = bllBase.String(ro[ColumnCollection.clmCPLEDGEEPHONE1], true),
                            CPLEDGEEPHONE2 = bllBase.String(ro[ColumnCollection.clmCPLEDGEEPHONE2], true),
                            CPLEDGEEEMAIL = bllBase.String(ro[ColumnCollection.clmCPLEDGEEEMAIL], true),
                            CPLEDGEEMOBILENO = bllBase.String(ro[ColumnCollection.clmCPLEDGEEMOBILENO], true),
                            nSTSLSLIMIT = bllBase.Int64(ro[ColumnCollection.clmNSTSLSLIMIT]),
                            CPLEDGEETYPEDESC = bllBase.String(ro[ColumnCollection.clmCPLEDGEETYPEDESC], true),
                            cREGISTRATIONNO = bllBase.String(ro[ColumnCollection.clmCREGISTRATIONNO], true),
                            cINTRODUCERNAME = bllBase.String(ro[ColumnCollection.clmCINTRODUCERNAME], true),
                        }).ToList();
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so the caller sees the same exception
                // the mapping raised.
                throw;
            }

            return rslt;
        }

        /// <summary>
        /// Maps each row to an rmscatlookup. Most column names come from ColumnCollection, but
        /// CODE, CFIRMNO, COALLOWSHARE and CUSERID are literal strings, so a renamed column in the
        /// query must be changed here as well.
        /// </summary>
        private List<Model.rmscatlookup> ToRmsCatLookupList(System.Data.DataTable data)
        {
            List<Model.rmscatlookup> rslt = null;

            try
            {
                rslt = (from ro in data.Rows.Cast<System.Data.DataRow>()
                        select new Model.rmscatlookup
                        {
                            cVersion = bllBase.String(ro[ColumnCollection.clmCVERSION], true),
                            ndocid = bllBase.Int32(ro[ColumnCollection.clmNDOCID]),
                            cocode = bllBase.String(ro["CODE"], true),
                            cofirmno = bllBase.String(ro["CFIRMNO"], true),
                            coallowshare = bllBase.Int32(ro["COALLOWSHARE"]),
                            nunitdocID = bllBase.Int32(ro[ColumnCollection.clmNUNITDOCID]),
                            ndpid = bllBase.Int32(ro[ColumnCollection.clmNDPID]),
                            cchequeno = bllBase.String(ro[ColumnCollection.clmCCHEQUENO], true),
                            cchequebarcode = bllBase.String(ro[ColumnCollection.clmCCHEQUEBARCODE], true),
                            cchequedepoid = bllBase.String(ro[ColumnCollection.clmCCHEQUEDEPOID], true),
                            chandovercode = bllBase.String(ro[ColumnCollection.clmCHANDOVERCODE], true),
                            chrkfile = bllBase.String(ro[ColumnCollection.clmCHRKFILE], true),
                            tdscandate = bllBase.DateTime(ro[ColumnCollection.clmTDSCANDATE]),
                            Offilecomplete = bllBase.String(ro[ColumnCollection.clmOFFILECOMPLETE], true),
                            ncontractno = bllBase.String(ro[ColumnCollection.clmNCONTRACTNO], true),
                            ccontractno = bllBase.String(ro[ColumnCollection.clmCCONTRACTNO], true),
                            cuserid = bllBase.String(ro["CUSERID"], true),
                        }).ToList();
            }
            catch (Exception)
            {
                throw;
            }

            return rslt;
        }
        /// <summary>
        /// Saves an RMS category lookup through dalTerminal and returns that call's string result.
        /// Only the SAVE_RMSSCAN option (an exact, case-sensitive match) does work before the save.
        /// In that case tcoldchequeno must hold a file name inside the download folder, and the
        /// value is replaced by the XML path before the DAL sees it.
        /// </summary>
        public string setrmscatlookup(Model.rmscatlookup rmscat, string tcUseraction, List<Model.rmscatlookup> listselected)
        {
            string rslt = string.Empty;
            List<Model.rmscatlookup> list = new List<Model.rmscatlookup>();

            if (rmscat.tcoptname == "SAVE_RMSSCAN")
            {
                DataTable data = new DataTable();
                List<Model.regofsec> scanRecords = new List<Model.regofsec>();
                // The file is read, then decompressed, then deserialized, in that order. A bad
                // name, or a path that leaves the download folder, throws from GetDownloadFilePath
                // before any file is opened.
                byte[] byteArrFile = Compressor.ConvertFileToByteArr(GetDownloadFilePath(rmscat.tcoldchequeno));
                byte[] uncompressedByteArr = Compressor.getUncompressByteArray(byteArrFile);
                // The cast uses "as", so content of any other type leaves scanRecords null rather than
                // throwing.
                scanRecords = Serialization.Server.Deserialize(uncompressedByteArr) as List<Model.regofsec>;
                // The path is built by plain string concatenation with a forward slash. It is the
                // value the DAL receives in place of the original file name.
                string scanXmlPath = bllBase.getDownloadPath() + "/testdocGetscan.xml";
                XmlFileWriter.ListToXml<Model.regofsec>(scanRecords, "testdocGetscan");
                // rmscat is changed in place, so after this call the object passed to
                // setrmscatlookup carries the XML path rather than the scan file name.
                rmscat.tcoldchequeno = scanXmlPath;
                rslt = new DAL.Masters.dalTerminal(CurrUserObj).setrmscatlookup(rmscat, tcUseraction, listselected);
            }
            else
            {
                // Every other option goes straight to the DAL with the request unchanged.
                rslt = new DAL.Masters.dalTerminal(CurrUserObj).setrmscatlookup(rmscat, tcUseraction, listselected);
            }

            return rslt;
        }
        /// <summary>
        /// Resolves fileName against the download folder and rejects any result that falls outside
        /// it. Worked example: with base /data/dl, the name a.bin gives /data/dl/a.bin and passes.
        /// The name ../x resolves to /data/x and throws ArgumentException. A rooted name such as
        /// /etc/x also fails, because Path.Combine returns a rooted second argument unchanged.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath();
            // The root is normalized and ends in exactly one separator. Without that separator,
            // /data/dl2/x would match the prefix /data/dl. An empty or null base falls back to the
            // current directory, which is the same folder Path.Combine resolves against in that
            // case.
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The file name is joined to the base path with a separator between them.
            // Path.GetFullPath then collapses any relative segments before the check.
            string fullPath = Path.GetFullPath(Path.Combine(basePath ?? string.Empty, fileName));
            // The comparison ignores case, so a name differing only in letter case from the root
            // still passes on file systems that are case-sensitive.
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The file must be located in the download folder.", "fileName");
            return fullPath;
        }
        /// <summary>
        /// Loads the RMS child category table from dalTerminal, maps it with ToRmsChildCatList, and
        /// packs the list by calling Compressor.ExeByte, AddCollection and Execute in turn. An
        /// empty table still goes through the chain as an empty list.
        /// </summary>
        public clsZipFile getrmschildcat()
        {
            DataTable data = new DataTable();

            List<Model.rmschildcat> list = new List<Model.rmschildcat>();
            data = new DAL.Masters.dalTerminal(CurrUserObj).getrmschildcat();
            List<Model.ListContainer> columnlist = new List<Model.ListContainer>();

            List<Model.rmschildcat> rmschildcatDeserialized = ToRmsChildCatList(data);
            columnlist = Compressor.AddCollection(Compressor.ExeByte(rmschildcatDeserialized));

            return Compressor.Execute(columnlist);
        }
        /// <summary>
        /// Maps each row to an rmschildcat with the same rules as the other converters: an empty
        /// table gives an empty list, and a missing column throws.
        /// </summary>
        private List<Model.rmschildcat> ToRmsChildCatList(System.Data.DataTable data)
        {
            List<Model.rmschildcat> rslt = null;

            try
            {
                rslt = (from ro in data.Rows.Cast<System.Data.DataRow>()
                        select new Model.rmschildcat
                        {
                            // The dates go through bllBase.DateTime and nQuantity through
                            // bllBase.Double. Not every property is filled from a column of the
                            // same name: cAccountCode reads clmCCODE and cFIrmCode reads
                            // clmCIFIRMCODE.
                            cOrderId = bllBase.String(ro[ColumnCollection.clmCORDERID], true),
                            cOrderTransDate = bllBase.DateTime(ro[ColumnCollection.clmCORDERTRANSDATE]),
                            cDate = bllBase.DateTime(ro[ColumnCollection.clmCDATE]),
                            CPRODUCTCODE = bllBase.String(ro[ColumnCollection.clmCPRODUCTCODE], true),
                            cScripCode = bllBase.String(ro[ColumnCollection.clmCSCRIPCODE], true),
                            nQuantity = bllBase.Double(ro[ColumnCollection.clmNQUANTITY]),
                            cLedgerCode = bllBase.String(ro[ColumnCollection.clmCLEDGERCODE], true),
                            cPAN = bllBase.String(ro[ColumnCollection.clmCPAN], true),
                            cAccountCode = bllBase.String(ro[ColumnCollection.clmCCODE], true),
                            cFIrmCode = bllBase.String(ro[ColumnCollection.clmCIFIRMCODE], true),
                            cTPSource = bllBase.String(ro[ColumnCollection.clmCTPSOURCE], true),
                            cTPSEntryDetails = bllBase.String(ro[ColumnCollection.clmCTPSENTRYDETAILS], true),
                            cStatus = bllBase.String(ro[ColumnCollection.clmCSTATUS], true),
                        }).ToList();
            }
            catch (Exception)
            {
                throw;
            }

            return rslt;
        }
        /// <summary>
        /// Dispatches on rmschild.tcoptname using exact string comparison and returns the chosen
        /// DAL call's string. SAVE_POA sends only product description, segment and transaction date
        /// to setpoa. SAVE_UCCRECO and SEARCH_UCCRECO both call dalmutualfundSM.setUccreco with the
        /// cheque number and the option name itself, so that method is told which of the two was
        /// asked for. Anything else, including a null option, falls through to
        /// dalTerminal.setrmschildcat with tcUseraction.
        /// </summary>
        public string setrmschildcat(Model.rmschildcat rmschild, string tcUseraction)
        {
            string rslt = string.Empty;

            if (rmschild.tcoptname == "SAVE_POA")
                rslt = new DAL.Masters.dalTerminal(CurrUserObj).setpoa(rmschild.CPRODUCTDESCRIPTION, rmschild.CSEGMENT,rmschild.dTransactionDate);
            else if (rmschild.tcoptname == "SAVE_UCCRECO" || rmschild.tcoptname == "SEARCH_UCCRECO")
                rslt = new DAL.dalmutualfundSM(CurrUserObj).setUccreco(rmschild.tcchequeno,rmschild.tcoptname);
            else
                rslt = new DAL.Masters.dalTerminal(CurrUserObj).setrmschildcat(rmschild, tcUseraction);

            return rslt;
        }

        [Serializable]
        private sealed partial class RowMapperCache
        {
            /// <summary>
            /// Public static delegate slots, one for each mapped entity type. Being static, each
            /// slot is shared by all code that uses this class.
            /// </summary>
            public static Func<DataRow, Model.TerminalEntity> FirmTerminalMapper;
            public static Func<DataRow, Model.ExchangeMaster> ExchangeMasterMapper;
            public static Func<DataRow, Model.ProductMaster> ProductMasterMapper;
            public static Func<DataRow, Model.TerminalEntity> TerminalEntityMapper;
            public static Func<DataRow, Model.ClientDetailsForSearch> ClientSearchMapper;
            public static Func<DataRow, Model.ClientDetailsForSearch> ClientSearchCodeMapper;
            public static Func<DataRow, Model.TerminalEntity> TerminalNameMapper;
            public static Func<DataRow, Model.SearchPAN> SearchPanMapper;
            public static Func<DataRow, Model.TerminalEntity> TerminalClientCodeMapper;
            public static Func<DataRow, Model.LoginMessageMaster> LoginMessageMapper;
            public static Func<DataRow, Model.filedirectory> FileDirectoryMapper;
            public static Func<DataRow, Model.generalsplitmodify> GeneralSplitMapper;
            public static Func<DataRow, Model.generalsplitmodify> GeneralSplitModifyMapper;
            public static Func<DataRow, Model.filedirectory> FileDirectoryUserMapper;
            public static Func<DataRow, Model.ProxyLookup> ProxyLookupMapper;
            public static Func<DataRow, Model.TcsTradeTransmit> TcsTradeTransmitMapper;
            public static Func<DataRow, Model.scPledgeeMst> PledgeeMapper;
            /// <summary>
            /// Single shared instance through which the internal Map... methods below are reached,
            /// since they are instance members.
            /// </summary>
            public static readonly RowMapperCache Instance = new RowMapperCache();

            /// <summary>
            /// Column names come from StringTable.Get with numeric keys, so a wrong key reads a
            /// different column or throws from the DataRow indexer. Key 483689 fills
            /// ProductDescription as an Int32 here and NPRODUCTCODE in MapProduct. Key 317136 fills
            /// ProductName here and CPRODUCTDESCRIPTION there.
            /// </summary>
            internal Model.TerminalEntity MapFirmTerminal(DataRow row) => new Model.TerminalEntity
            {
                FirmNumber = bllBase.String(row[StringTable.Get(615812)], true),
                Exchange = bllBase.String(row[StringTable.Get(193059)], true),
                TerminalName = bllBase.String(row[StringTable.Get(1225455)], true),
                ClientCode = bllBase.String(row[StringTable.Get(502110)], true),
                LeftChar = bllBase.Int32(row[StringTable.Get(1225468)]),
                RightChar = bllBase.Int32(row[StringTable.Get(1225487)]),
                ProClientCode = bllBase.String(row[StringTable.Get(1225508)], true),
                IncludeExclude = bllBase.String(row[StringTable.Get(1225529)], true),
                TransactionBeginWith = bllBase.String(row[StringTable.Get(1225546)], true),
                Character = bllBase.String(row[StringTable.Get(1225561)], true),
                AppearanceString = bllBase.String(row[StringTable.Get(1225582)], true),
                DeliveryClientCode = bllBase.String(row[StringTable.Get(1225601)], true),
                PerticularProduct = bllBase.String(row[StringTable.Get(1225618)], true),
                ProductDescription = bllBase.Int32(row[StringTable.Get(483689)]),
                IntenalTerminal = bllBase.String(row[StringTable.Get(1225655)], true),
                NROWNUMBER = bllBase.Int32(row[StringTable.Get(1073215)]),
                ProductName = bllBase.String(row[StringTable.Get(317136)], true)
            };

            internal Model.ExchangeMaster MapExchange(DataRow row) => new Model.ExchangeMaster
            {
                CODE = bllBase.String(row[StringTable.Get(198022)], true),
                OPERATION = bllBase.String(row[StringTable.Get(132565)], true)
            };

            /// <summary>
            /// Shares its two column keys with MapFirmTerminal, so both mappers read the same
            /// product columns.
            /// </summary>
            internal Model.ProductMaster MapProduct(DataRow row) => new Model.ProductMaster
            {
                NPRODUCTCODE = bllBase.Int32(row[StringTable.Get(483689)]),
                CPRODUCTDESCRIPTION = bllBase.String(row[StringTable.Get(317136)], true)
            };

            /// <summary>
            /// Mixes the two converter styles: bllBase.String takes the indexed cell, while
            /// BLLConverter.GetString takes the row and the column name.
            /// </summary>
            internal Model.TerminalEntity MapClientNameTerminal(DataRow row) => new Model.TerminalEntity
            {
                ClientName = bllBase.String(row[StringTable.Get(257042)], true),
                brcode = BLLConverter.GetString(row, StringTable.Get(53403))
            };

            /// <summary>
            /// Uses the same keys for client code and family (132611 and 203447) that
            /// MapGeneralSplit uses for OOWNCODE and FAMILY.
            /// </summary>
            internal Model.ClientDetailsForSearch MapClientDetails(DataRow row) => new Model.ClientDetailsForSearch
            {
                ClientCode = bllBase.String(row[StringTable.Get(132611)], true),
                ClientName = bllBase.String(row[StringTable.Get(107743)], true),
                BranchCode = bllBase.String(row[StringTable.Get(198031)], true),
                TermCode = bllBase.String(row[StringTable.Get(193189)], true),
                Family = bllBase.String(row[StringTable.Get(203447)], true)
            };

            internal Model.ClientDetailsForSearch MapClientCode(DataRow row) => new Model.ClientDetailsForSearch
            {
                ClientCode = bllBase.String(row[StringTable.Get(31232)], true)
            };

            internal Model.TerminalEntity MapTerminalClient(DataRow row) => new Model.TerminalEntity
            {
                ClientCode = bllBase.String(row[StringTable.Get(152269)], true),
                ClientName = bllBase.String(row[StringTable.Get(279643)], true)
            };

            internal Model.SearchPAN MapPan(DataRow row) => new Model.SearchPAN
            {
                ClientCode = bllBase.String(row[StringTable.Get(1081021)], true),
                ClientName = bllBase.String(row[StringTable.Get(1218596)], true),
                Cpan = bllBase.String(row[StringTable.Get(1225690)], true),
                BranchCode = bllBase.String(row[StringTable.Get(746586)], true),
                TermCode = bllBase.String(row[StringTable.Get(1112214)], true)
            };

            internal Model.TerminalEntity MapTerminalCode(DataRow row) => new Model.TerminalEntity
            {
                ClientCode = bllBase.String(row[StringTable.Get(1095063)], true)
            };

            /// <summary>
            /// Every field goes through BLLConverter, which takes the row and the column name,
            /// rather than bllBase on an indexed cell.
            /// </summary>
            internal Model.LoginMessageMaster MapLoginMessage(DataRow row) => new Model.LoginMessageMaster
            {
                tcFirm = BLLConverter.GetString(row, StringTable.Get(106666)),
                tdStartdt = BLLConverter.GetDateTime(row, StringTable.Get(1138626)),
                tdEnddt = BLLConverter.GetDateTime(row, StringTable.Get(1138647)),
                LoginMessage = BLLConverter.GetString(row, StringTable.Get(1225699)),
                cLoginmessageFor = BLLConverter.GetString(row, StringTable.Get(1225730))
            };

            internal Model.filedirectory MapFileDirectory(DataRow row) => new Model.filedirectory
            {
                cFirmnumber = bllBase.String(row[StringTable.Get(1065332)], true),
                tcoperator = bllBase.String(row[StringTable.Get(1225763)], true),
                callowclient = bllBase.Int32(row[StringTable.Get(1225782)]),
                NALLOWUSERTOSAVE = bllBase.Int32(row[StringTable.Get(1225805)]),
                NALLOWREGISTEREDLOGIN = bllBase.Int32(row[StringTable.Get(1225838)]),
                CREGISTEREDNUMBER = bllBase.String(row[StringTable.Get(1225881)], true),
                CDEVICEINFO = bllBase.String(row[StringTable.Get(1225916)], true)
            };

            /// <summary>
            /// Built in two steps: an initializer for the two fields shared with MapClientDetails,
            /// then one assignment per remaining column. The result is the same as a single
            /// initializer, and one column that fails to convert aborts the whole mapping.
            /// </summary>
            internal Model.generalsplitmodify MapGeneralSplit(DataRow row)
            {
                Model.generalsplitmodify split = new Model.generalsplitmodify
                {
                    OOWNCODE = bllBase.String(row[StringTable.Get(132611)], true),
                    FAMILY = bllBase.String(row[StringTable.Get(203447)], true)
                };
                split.SUBGROPCODE = bllBase.String(row[StringTable.Get(1225939)], true);
                split.DEALERCODE = bllBase.String(row[StringTable.Get(1071655)], true);
                split.CTEAMLEADER = bllBase.String(row[StringTable.Get(193513)], true);
                split.CINTRODUCERCODE = bllBase.String(row[StringTable.Get(193536)], true);
                split.CRELATIONSHIPCODE = bllBase.String(row[StringTable.Get(193567)], true);
                split.CINVESTORGROUP = bllBase.String(row[StringTable.Get(1118486)], true);
                split.CCURDEALERCODE = bllBase.String(row[StringTable.Get(1066182)], true);
                split.CREFERREDBY = bllBase.String(row[StringTable.Get(608024)], true);
                split.CPOSTMARGINTOMARGINACCOUNT = bllBase.String(row[StringTable.Get(1225962)], true);
                split.CREALFAMILYCODE = bllBase.String(row[StringTable.Get(1226015)], true);
                // The freeze flag becomes a bool that is true only when the Int16 value equals 1.
                // For example, 1 gives true, while 0 or 2 give false.
                split.nFreezeaccount = BLLConverter.GetInt16(row, StringTable.Get(540115)) == 1;
                return split;
            }

            /// <summary>
            /// Reads the client's personal and registration columns. CINCOME and nisdnumber are
            /// read as Int64, NNETWORTH as Double and DDATEOFBIRTH as DateTime, so a column holding
            /// a value those converters cannot read makes the whole row fail.
            /// </summary>
            internal Model.generalsplitmodify MapGeneralSplitClient(DataRow row) => new Model.generalsplitmodify
            {
                CLIENTCODE = bllBase.String(row[StringTable.Get(562226)], true),
                CINCOME = bllBase.Int64(row[StringTable.Get(1053845)]),
                CGENDER = bllBase.String(row[StringTable.Get(608260)], true),
                DDATEOFBIRTH = bllBase.DateTime(row[StringTable.Get(607970)]),
                nisdnumber = bllBase.Int64(row[StringTable.Get(1226046)]),
                _Telphone1cor = bllBase.String(row[StringTable.Get(1226067)], true),
                CUCCSERVICEREQUIRED = bllBase.String(row[StringTable.Get(1147940)], true),
                CREFERREDCODE1 = bllBase.String(row[StringTable.Get(1066290)], true),
                NOOFDIRECTORS = bllBase.Int32(row[StringTable.Get(1066240)]),
                CUCCCLIENTCATEGORY = bllBase.String(row[StringTable.Get(228206)], true),
                CFATHERHUSBANDNAME = bllBase.String(row[StringTable.Get(1042687)], true),
                COCCUPATION = bllBase.String(row[StringTable.Get(608422)], true),
                CMARITALSTATUS = bllBase.String(row[StringTable.Get(607995)], true),
                NNETWORTH = bllBase.Double(row[StringTable.Get(1053860)]),
                CNATIONALITYCODE = bllBase.String(row[StringTable.Get(1040755)], true),
                PANGIR = bllBase.String(row[StringTable.Get(290674)], true),
                CUNIQUEIDENTIFICATION = bllBase.String(row[StringTable.Get(1040821)], true)
            };

            /// <summary>
            /// Fills only the operator and user name of a filedirectory. The other properties keep
            /// their defaults, unlike MapFileDirectory, which fills the firm and permission fields.
            /// </summary>
            internal Model.filedirectory MapFileDirectoryUser(DataRow row) => new Model.filedirectory
            {
                tcoperator = bllBase.String(row[StringTable.Get(1226076)], true),
                CUSERNAME = bllBase.String(row[StringTable.Get(1226091)], true)
            };

            /// <summary>
            /// Maps the proxy lookup code as an Int32 and the relationship as a string, both read
            /// from StringTable-named columns.
            /// </summary>
            internal Model.ProxyLookup MapProxyLookup(DataRow row) => new Model.ProxyLookup
            {
                nproxycodelookup = bllBase.Int32(row[StringTable.Get(1226108)]),
                cproxyuserrelationship = bllBase.String(row[StringTable.Get(1226129)], true)
            };
        }
    }
}
