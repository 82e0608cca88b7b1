/*
 * Packs intraday payout data into compressed bundles for a client screen, and turns uploaded
 * compressed client lists back into XML files for the data layer. The read methods call
 * dalIntraDayPayout or dalLDClassLibrary and map each returned DataTable to a list of model
 * objects. Each list is serialized with Compressor.ExeByte into a ListContainer, and the
 * containers are packed with Compressor.Execute or AddCollection, so the order in which containers
 * are added is the order the caller must unpack them. The write methods read a compressed file
 * from the download folder and deserialize it. They then write XML files named with the date and a
 * GUID and pass those names to the data layer. Every data-layer object is created with the user
 * held in CurrUserObj.
 */
using Model;
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using DAL;
namespace BLL
{
    public partial class bllIntraDayPayout : BllDisposable
    {
        /// <summary>
        /// The user passed in at construction; every DAL object created by this class receives it.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Only the user is stored; each method creates its own DAL instances, so calls share no
        /// other state.
        /// </summary>
        public bllIntraDayPayout(Model.modUser currUserObj)
        {
            CurrUserObj = currUserObj;
        }

        /// <summary>
        /// The bundle's content depends on the first character of tcFormstatus. The approved status
        /// adds client details and then the bank list. The pending status or "R" adds the pay
        /// request, client details and the bank list. Any other status adds no detail containers.
        /// The span-risk grid is always appended last, so it sits at position 3, 4 or 1
        /// respectively. tcFormstatus must be non-empty, because Substring(0, 1) throws on an empty
        /// string.
        /// </summary>
        public clsZipFile GetIntraDayPayRelease(String tcClientcode, string tcFormstatus)
        {
            List<ListContainer> FinalList = new List<ListContainer>();
            // Only the first character is compared, so any status string starting with the
            // Captions.Approved character takes this branch.
            if (tcFormstatus.Substring(0, 1) == Captions.Approved)
            {
                //Getting the Client
                DataSet ds = new dalIntraDayPayout(CurrUserObj).GetClientDetails(tcClientcode, tcFormstatus);
                // A null DataSet skips the detail containers but the grid is still added; table 0
                // is read as client rows and table 1 as bank rows.
                if (ds != null)
                {
                    var clientDetails = GetClientDetails(ds.Tables[0]);
                    var bankDetails = getBankDetails(ds.Tables[1]);
                    // When a table is empty the mapping helpers return null, and that null is what
                    // gets serialized into the container.
                    FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(clientDetails, "") });
                    FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(bankDetails, "") });

                }
            }
            else if (tcFormstatus.Substring(0, 1) == Captions.Pending || tcFormstatus.Substring(0, 1) == "R")
            {
                // In this DataSet the table order is 0 for the pay request, 1 for the client and 2
                // for the bank list, which differs from the approved layout.
                DataSet ds = new dalIntraDayPayout(CurrUserObj).GetClientDetailsPending(tcClientcode, tcFormstatus);
                if (ds != null)
                {
                    // getpaycliBank returns an object even for an empty table, so this container
                    // never carries null, unlike the two that follow.
                    var payRequest = getpaycliBank(ds.Tables[0]);
                    var clientDetails = GetClientDetails(ds.Tables[1]);
                    var bankDetails = getBankDetails(ds.Tables[2]);
                    FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(payRequest, "") });
                    FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(clientDetails, "") });
                    FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(bankDetails, "") });
                }
            }

            // Fetched for every status, including statuses that matched neither branch above.
            DataTable dtGridData = new dalIntraDayPayout(CurrUserObj).getGridPayoutDetails(tcClientcode);
            List<SpnRisk> objSpnRisk = FillSpanRiskGrid(dtGridData);
            FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(objSpnRisk, "") });
            return Compressor.Execute(FinalList);
        }

        /// <summary>
        /// Returns null rather than an empty list when the table has no rows; the list created
        /// first is discarded in both paths.
        /// </summary>
        private List<SpnRisk> FillSpanRiskGrid(DataTable dtGridData)
        {
            List<SpnRisk> data = new List<SpnRisk>();
            if (dtGridData.Rows.Count == 0)
                return null;
            else
            {
                // Column nNormalpoastock feeds Poastock, while nFreePoabvalue keeps its column
                // name as the property name; a missing column is handled by BLLConverter, not
                // here.
                data = dtGridData.Rows.Cast<DataRow>().Select(r => new Model.SpnRisk
                {
                    Clientcode = BLLConverter.GetString(r, "cClientcode"),
                    Clientname = BLLConverter.GetString(r, "cClientname"),
                    Ledgeramount = BLLConverter.GetNullableDouble(r, "nLedgeramount"),
                    Financeamount = BLLConverter.GetNullableDouble(r, "nFinanceamount"),
                    Benstock = BLLConverter.GetNullableDouble(r, "nBenstock"),
                    Poastock = BLLConverter.GetNullableDouble(r, "nNormalpoastock"),
                    nFreePoabvalue = BLLConverter.GetNullableDouble(r, "nFreePoabvalue"),
                    Margin = BLLConverter.GetNullableDouble(r, "nMargin"),
                    Foexposure = BLLConverter.GetNullableDouble(r, "nFoexposure"),
                    Ossale = BLLConverter.GetNullableDouble(r, "nOssale"),
                    Netmargin = BLLConverter.GetNullableDouble(r, "nNetmargin"),
                    Netmarginb = BLLConverter.GetNullableDouble(r, "nNetmarginb"),
                    Dpcharges = BLLConverter.GetNullableDouble(r, "nDpcharges")


                }
                        ).ToList();

                return data;


            }
        }

        /// <summary>
        /// For an empty table, returns a blank request with ClearBalance 0 and a null
        /// RequestedDate, so callers always get an instance.
        /// </summary>
        private PayReqCliBank getpaycliBank(DataTable dtGridData)
        {
            DateTime? datenul = null;
            PayReqCliBank data = new PayReqCliBank();
            if (dtGridData.Rows.Count == 0)
            {
                data.ClearBalance = 0;
                data.RequestedDate = datenul;
                return data;
            }
            else
            {
                // Only the first row is used. A RequestedDate equal to DateTime.MinValue becomes
                // null. An empty Remark becomes a single space. VoucherNumber and UserAction equal
                // to Captions.Zero become empty strings. AcceptedMode is filled from the same
                // PaymentMode column. ClearBalance is not set on this path.
                data = dtGridData.Rows.Cast<DataRow>().Select(r => new Model.PayReqCliBank
                {
                    Token = BLLConverter.GetInt32(r, "Token"),
                    Clientcode = BLLConverter.GetString(r, "Clientcode"),
                    ClientName = BLLConverter.GetString(r, "ClientName"),
                    RequestedDate = BLLConverter.GetDateTime(r, "RequestedDate") != DateTime.MinValue ?
                                                          BLLConverter.GetDateTime(r, "RequestedDate") : datenul,
                    UserID = BLLConverter.GetString(r, "UserID"),
                    ReceivedAmt = BLLConverter.GetDouble(r, "ReceivedAmt"),
                    Remark = BLLConverter.GetString(r, "Remark") == "" ? " " : BLLConverter.GetString(r, "Remark"),
                    Status = BLLConverter.GetString(r, "Status"),
                    BankCode = BLLConverter.GetString(r, "BankCode"),
                    BankName = BLLConverter.GetString(r, "BankName"),
                    PaymentMode = BLLConverter.GetString(r, "PaymentMode"),
                    BankAccountNumber = BLLConverter.GetString(r, "BankAccountNumber"),
                    FinYear = BLLConverter.GetInt32(r, "FinYear"),
                    IFSCCode = BLLConverter.GetString(r, "IFSCCode"),
                    VoucherNumber = BLLConverter.GetString(r, "VoucherNumber") == Captions.Zero ? "" : BLLConverter.GetString(r, "VoucherNumber"),
                    RealizationStatus = BLLConverter.GetString(r, "RealizationStatus"),
                    Entrydoneat = BLLConverter.GetString(r, "Entrydoneat"),
                    UserAction = BLLConverter.GetString(r, "UserAction") == Captions.Zero ? "" : BLLConverter.GetString(r, "UserAction"),
                    ApprovedBy = BLLConverter.GetString(r, "ApprovedBy"),
                    BranchCode = BLLConverter.GetString(r, "BranchCode"),
                    AcceptedMode = BLLConverter.GetString(r, "PaymentMode")

                }
                        ).FirstOrDefault();
                return data;
            }

        }

        /// <summary>
        /// Maps every bank row; returns null when the table is empty.
        /// </summary>
        private List<PayClientBank> getBankDetails(DataTable dtBank)
        {
            List<PayClientBank> objBank = new List<PayClientBank>();
            if (dtBank.Rows.Count == 0)
                return null;
            else
            {

                // BankAccNumberName joins account number and bank name with " - ", so account
                // "1234" at bank "ABC" gives "1234 - ABC", a ready-made display text.
                objBank = dtBank.Rows.Cast<DataRow>().Select(r => new Model.PayClientBank
                {
                    ClientCode = bllBase.String(r[Tapl.ClientCode], true),
                    BankCode = bllBase.String(r[Tapl.BankCode], true),
                    BankName = bllBase.String(r[Tapl.BankName], true),
                    PaymentMode = bllBase.String(r[Tapl.PaymentMode], true),
                    BankAccountNumber = bllBase.String(r[Tapl.BankAccountNumber], true),
                    BankAccNumberName = bllBase.String(r[Tapl.BankAccountNumber], true) + " - " + bllBase.String(r[Tapl.BankName], true),
                    IFSCCode = bllBase.String(r[Tapl.IFSCCode], true)
                }).ToList();
                return objBank;
            }
        }
        /// <summary>
        /// Maps only the first row. Clientcode and Clientname must exist, because the DataRow
        /// indexer throws ArgumentException for a missing column. Token, MaxPayout, LedgerBal and
        /// ClearBalance fall back to 0 when their column is absent, so tables of both status
        /// layouts can be passed in. Returns null for an empty table.
        /// </summary>
        private PaymentRequestEntity GetClientDetails(DataTable dtaClient)
        {

            PaymentRequestEntity data = new PaymentRequestEntity();
            if (dtaClient.Rows.Count == 0)
                return null;
            else
            {
                data = dtaClient.Rows.Cast<DataRow>().Select(r => new Model.PaymentRequestEntity
                {
                    Token = r.Table.Columns.Contains("Token") ? bllBase.Int32(r["Token"]) : 0,
                    Clientcode = bllBase.String(r["Clientcode"], true),
                    ClientName = bllBase.String(r["Clientname"], true),
                    MaxPayout = r.Table.Columns.Contains("MaxPayout") ? bllBase.Double(r["MaxPayout"]) : 0,
                    LedgerBal = r.Table.Columns.Contains("LedgerBal") ? bllBase.Double(r["LedgerBal"]) : 0,
                    ClearBalance = r.Table.Columns.Contains("ClearBalance") ? bllBase.Double(r["ClearBalance"]) : 0

                }

                        ).FirstOrDefault();
                return data;
            }
        }

        /// <summary>
        /// Containers are added in this order: verification rows, then the CEO, region, CRMC, stock
        /// and yes/no lists. If the first query returns null, the verification container is skipped
        /// and every combo list shifts up one position.
        /// </summary>
        public Model.clsZipFile GetIntraDayVerification()
        {
            DataTable dtGrid = new dalIntraDayPayout(CurrUserObj).GetIntraDayVerification();
            List<ListContainer> FinalList = new List<ListContainer>();
            List<IntraCliVeri> data = new List<IntraCliVeri>();
            if (dtGrid != null)
            {
                data = FillClientVerif(dtGrid);
                FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(data, "") });
            }

            // This empty table is immediately replaced by the head query's result.
            dtGrid = new DataTable();
            dtGrid = new dalIntraDayPayout(CurrUserObj).getApprovalHeadDetails();
            List<ComboBoxData> CEO = new List<ComboBoxData>();
            List<ComboBoxData> REGHEAD = new List<ComboBoxData>();
            List<ComboBoxData> BRCHEAD = new List<ComboBoxData>();
            List<ComboBoxData> BMHEAD = new List<ComboBoxData>();
            List<ComboBoxData> TemList = new List<ComboBoxData>();
            if (dtGrid != null)
            {
                // All four head lists read different columns of the same table, one item per row,
                // so blank or repeated names are kept as separate items.
                CEO = FillCombo(dtGrid, "CEO");
                REGHEAD = FillCombo(dtGrid, "REGIONHEAD");
                BRCHEAD = FillCombo(dtGrid, "CRMCHEAD");
                BMHEAD = FillCombo(dtGrid, "STOCKHEAD");
                // INTRAHEAD ignores the table and yields a fixed list.
                TemList = FillCombo(dtGrid, "INTRAHEAD");
                FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(CEO, "") });
                FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(REGHEAD, "") });
                FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(BRCHEAD, "") });
                FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(BMHEAD, "") });
                FinalList.Add(new ListContainer() { ListItem = Compressor.ExeByte(TemList, "") });

            }
            return Compressor.Execute(FinalList);
        }
        /// <summary>
        /// Builds list items whose display and value text are the same string. A tcName matching no
        /// case returns an empty list, not null.
        /// </summary>
        private List<ComboBoxData> FillCombo(DataTable dtGrid, string tcName)
        {
            List<ComboBoxData> data = new List<ComboBoxData>();
            switch (tcName)
            {
                case "CEO":
                    data = dtGrid.Rows.Cast<DataRow>().Select(
                          r => new Model.ComboBoxData
                          {
                              DisplayMember = bllBase.String(r["cCEOHEAD"], true),
                              CValueMember = bllBase.String(r["cCEOHEAD"], true)

                          }

                           ).ToList();
                    break;
                case "REGIONHEAD":
                    data = dtGrid.Rows.Cast<DataRow>().Select(
                          r => new Model.ComboBoxData
                          {
                              DisplayMember = bllBase.String(r["cREGIONHEAD"], true),
                              CValueMember = bllBase.String(r["cREGIONHEAD"], true)

                          }

                           ).ToList();
                    break;
                case "CRMCHEAD":

                    data = dtGrid.Rows.Cast<DataRow>().Select(
                          r => new Model.ComboBoxData
                          {
                              DisplayMember = bllBase.String(r["cCRMCHEAD"], true),
                              CValueMember = bllBase.String(r["cCRMCHEAD"], true)

                          }

                           ).ToList();
                    break;
                case "STOCKHEAD":
                    data = dtGrid.Rows.Cast<DataRow>().Select(
                          r => new Model.ComboBoxData
                          {
                              DisplayMember = bllBase.String(r["cSTOCKHEAD"], true),
                              CValueMember = bllBase.String(r["cSTOCKHEAD"], true)

                          }

                           ).ToList();
                    break;
                case "INTRAHEAD":
                    // Yes comes before No; the client sees them in this order.
                    data.Add(new Model.ComboBoxData { DisplayMember = Captions.Yes, CValueMember = Captions.Yes });
                    data.Add(new Model.ComboBoxData { DisplayMember = Captions.No, CValueMember = Captions.No });
                    break;

            }
            return data;
        }

        /// <summary>
        /// Every row starts with NSELECT false, so no row arrives preselected; any missing column
        /// throws, and an empty table gives an empty list.
        /// </summary>
        private List<IntraCliVeri> FillClientVerif(DataTable dtGrid)
        {
            List<IntraCliVeri> data = new List<IntraCliVeri>();
            data = dtGrid.Rows.Cast<DataRow>().Select(
                  r => new Model.IntraCliVeri
                  {
                      NSELECT = false,
                      NTOKEN = bllBase.Int32(r["NTOKEN"]),
                      CLIENTCODE = bllBase.String(r["CLIENTCODE"], true),
                      CLIENTNAME = bllBase.String(r["CLIENTNAME"], true),
                      CBRCODE = bllBase.String(r["CBRCODE"], true),
                      CCEOHEAD = bllBase.String(r["CCEOHEAD"], true),
                      CREGIONHEAD = bllBase.String(r["CREGIONHEAD"], true),
                      CRMCHEAD = bllBase.String(r["CRMCHEAD"], true),
                      CSTATUS = bllBase.String(r["CSTATUS"], true),
                      CSTOCKHEAD = bllBase.String(r["CSTOCKHEAD"], true),
                      NAMOUNTREQ = bllBase.Double(r["NAMOUNTREQ"]),
                      REQUESTEDBY = bllBase.String(r["REQUESTEDBY"], true),
                      MODEOFTRANSFER = bllBase.String(r["MODEOFTRANSFER"], true),
                      BANKACCOUNTNUMBER = bllBase.String(r["BANKACCOUNTNUMBER"], true),
                      BankName = bllBase.String(r["BankName"], true),
                      IFSCCODE = bllBase.String(r["IFSCCODE"], true),
                      cBankCode = bllBase.String(r["cBankCode"], true),
                      dRequestDate = bllBase.DateTime(r["dRequestDate"])
                  }).ToList();
            return data;
        }

        /// <summary>
        /// Reads a compressed, serialized list of verification rows, writes it to XML and asks the
        /// data layer to save it. The result is the string "TRUE" or "FALSE", and tnBatchNo comes
        /// from the data layer.
        /// </summary>
        public string IntraDaySave(string _XmlDocument, out int tnBatchNo)
        {
            // The name has ".xml" removed so the compressed file is looked up by its base name, so
            // "req1.xml" becomes "req1". GetDownloadFilePath throws if the name resolves outside
            // the download folder.
            byte[] byteArr = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath(), _XmlDocument.Replace(".xml", "")));
            byte[] decompressArr = Compressor.getUncompressByteArray(byteArr);
            // Dropped once decompressed so only the uncompressed copy stays referenced.
            byteArr = null;
            // The as-cast yields null instead of throwing when the payload is another type.
            List<IntraCliVeri> objVerif = (Serialization.Server.Deserialize(decompressArr) as List<IntraCliVeri>);
            // The GUID keeps two saves on the same day from overwriting each other's XML files
            // before they are handed to the data layer.
            string Filename = DateTime.Now.ToString("ddMMyyyy") + "_" + Guid.NewGuid().ToString();
            // The data layer receives this same base name with ".xml" appended.
            string tcsFile = @"PayRequest" + Filename;
            XmlFileWriter.ListToXml(objVerif, tcsFile);
            return new dalIntraDayPayout(CurrUserObj).IntraDayVeriSave(tcsFile + ".xml", out tnBatchNo) ? "TRUE" : "FALSE";
        }

        /// <summary>
        /// Returns four containers in a fixed order: series, exchange codes, default banks and
        /// narrations.
        /// </summary>
        public Model.clsZipFile GetBankChqDetails()
        {
            DataTable dt = null;
            DataSet ds = null;
            // Joins four exchange codes with "','" and ends with a single quote, so codes A, B, C
            // and D give A','B','C','D' with no opening quote.
            string tcSeries = Exch.CDS + "','" + Exch.OC + "','" + Exch.OF + "','" + Exch.CO + "'";
            // Fixed arguments shared by the series and narration queries; tnStatus is used only
            // for the exchange query.
            int lnMode = 1, lntoken = 0, tnStatus = 2;
            string tcDetail = string.Empty, tcEntryDoneFor = string.Empty, tcUserID = string.Empty, tcApprove = string.Empty;
            dt = new DAL.dalLDClassLibrary(CurrUserObj).getSeriesmaster(lnMode, lntoken, tcDetail,
                                                                    tcSeries, tcEntryDoneFor, tcApprove);
            List<Model.getSeriesmaster> data = bllCommon.FillgetSeriesmasterSC(dt);

            ds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(lntoken, tnStatus);
            // Only the first table of the exchange DataSet is used.
            List<getExchangemaster> SeriesList = FillExchangemasterSC(ds.Tables[0]);

            // The default bank is looked up for the first series only; an empty series list makes
            // data[0] throw ArgumentOutOfRangeException.
            dt = new DAL.dalLDClassLibrary(CurrUserObj).getDefaultBank(data[0].SERIESCODE);
            List<DefaultBankDetails> objBank = bllCommon.FillDefaultBankmasterSC(dt);

            dt = new DAL.dalLDClassLibrary(CurrUserObj).GetNarrationDetails(lnMode, lntoken, tcDetail,
                                                                 tcEntryDoneFor, tcUserID, tcApprove);
            List<getNarrationmaster> Narrdata = bllCommon.FillgetNarrationmasterSC(dt);
            List<ListContainer> FinalList = new List<ListContainer>();

            // AddCollection receives the four serialized lists in the order the client unpacks
            // them.
            FinalList = Compressor.AddCollection(Compressor.ExeByte(data, ""), Compressor.ExeByte(SeriesList, ""),
                                            Compressor.ExeByte(objBank, ""), Compressor.ExeByte(Narrdata, ""));

            return Compressor.Execute(FinalList);
        }

        /// <summary>
        /// Keeps rows whose BookType is "CD" or "OF" and maps their Nsebse value to CODE. For
        /// example, rows typed CD, XX and OF give two codes. No match gives an empty list. The try
        /// has no catch, so conversion errors propagate to the caller.
        /// </summary>
        public List<getExchangemaster> FillExchangemasterSC(DataTable vDataTable)
        {
            List<getExchangemaster> objgetExchangemaster = null;
            try
            {
                objgetExchangemaster = vDataTable.Rows.Cast<DataRow>().Where(
                                r => bllBase.String(r["BookType"], true) == "CD" ||
                                bllBase.String(r["BookType"], true) == "OF").Select(
                                    r => new Model.getExchangemaster
                                    {
                                        CODE = bllBase.String(r["Nsebse"], true)

                                    }).ToList();
            }
            finally { }
            return objgetExchangemaster;
        }

        /// <summary>
        /// Resolves fileName against basePath and rejects results outside it. With basePath
        /// "C:\dl\", the name "..\x" resolves to "C:\x", which does not start with "C:\dl\", so it
        /// throws. The name is appended without a separator, so basePath needs its trailing
        /// separator. A null or empty basePath makes the current directory the root.
        /// </summary>
        private static string GetDownloadFilePath(string basePath, string fileName)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." + Path.DirectorySeparatorChar : basePath);
            string fullPath = Path.GetFullPath((basePath ?? string.Empty) + fileName);
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("The file name is outside the download folder.");
            return fullPath;
        }

        /// <summary>
        /// Appends one line to ERROREXCEL.log in the download folder, creating the file if it is
        /// absent.
        /// </summary>
        private void IntraWriteErrorLog(string tcMessage)
        {
            string outLogpath = bllBase.getDownloadPath() + "ERROREXCEL.log";
            using (StreamWriter sw = new StreamWriter(outLogpath, true))
            {
                sw.WriteLine(tcMessage);
            }
        }

        /// <summary>
        /// Imports an uploaded bundle of three compressed lists, writes each list to an XML file,
        /// and lets the data layer produce a payout file. That file is returned zipped.
        /// Directrypath returns the download folder used.
        /// </summary>
        public Model.clsZipFile ProcessFilePayImport(string _XmlDocument, DateTime VoucherDate, String Exch, out string Directrypath)
        {
            string outLogpath = string.Format(@"{0}\FileWriter.log", bllBase.getDownloadPath());
            // Records the start of an import in FileWriter.log in the download folder, creating
            // the file if needed.
            File.AppendAllText(outLogpath, @"Started(INTRADAY):" + DateTime.Today.ToLongTimeString() + @"\n");
            string Directrypath1 = bllBase.getDownloadPath();
            Directrypath = Directrypath1;

            // Same lookup rule as IntraDaySave: ".xml" is removed and paths outside the download
            // folder throw.
            byte[] byteArr = Compressor.ConvertFileToByteArr(GetDownloadFilePath(Directrypath1, _XmlDocument.Replace(".xml", "")));
            byte[] decompressArr = Compressor.getUncompressByteArray(byteArr);
            byteArr = null;
            // All XML names below share one date-and-GUID suffix, so the files of one import can
            // be matched together.
            string Filename = DateTime.Now.ToString("ddMMyyyy") + "_" + Guid.NewGuid().ToString();
            string tcsFile = @"PayRequest" + Filename;
            string cdsFile = @"CDSPayRequest" + Filename;
            string banks = @"PayRequestBanks" + Filename;
            string chqNos = @"PayRequestQchq" + Filename;
            // Each container is compressed again on its own. Index 0 holds client rows, 1 holds
            // the CDS bank details and 2 holds the bank details. A bundle with fewer than three
            // containers throws.
            List<ListContainer> combine = (Serialization.Server.Deserialize(decompressArr) as List<ListContainer>);
            List<IntraCliVeri> objtcsfile = (Serialization.Server.Deserialize(Compressor.getUncompressByteArray(combine[0].ListItem)) as List<IntraCliVeri>);
            // The client XML is written before the empty check, so an empty list still leaves a
            // file behind before the exception.
            XmlFileWriter.ListToXml(objtcsfile, tcsFile);
            if (objtcsfile.Count == 0) { throw new Exception("No Data to Process!"); }
            List<DefaultBankDetails> objcdsfile = (Serialization.Server.Deserialize(Compressor.getUncompressByteArray(combine[1].ListItem)) as List<DefaultBankDetails>);
            XmlFileWriter.ListToXml(objcdsfile, cdsFile);
            List<DefaultBankDetails> objbankfile = (Serialization.Server.Deserialize(Compressor.getUncompressByteArray(combine[2].ListItem)) as List<DefaultBankDetails>);
            XmlFileWriter.ListToXml(objbankfile, banks);
            // The data layer returns a file path, and any non-empty value counts as success.
            string status_intrapay = new dalIntraDayPayout(CurrUserObj).getDataforPayOut(tcsFile + ".xml", cdsFile + ".xml", banks + ".xml", VoucherDate, Exch, Directrypath1);
            String Result = !string.IsNullOrEmpty(status_intrapay) ? "TRUE" : "FALSE";

            // Result is only ever "TRUE" or "FALSE", so this comparison depends on what
            // Captions.Zero holds; an empty status from the data layer yields "FALSE" and raises
            // an exception here.
            if (Result == "FALSE" || Result.Substring(0, 3).Equals(Captions.Zero))
            {
                throw new Exception(Result);
            }
            // Strips the directory and ".burse" from the returned path, so "D:\out\pay1.burse"
            // becomes "pay1". That name is passed to createZip with the full path as the single
            // file.
            string Status = Path.GetFileName(status_intrapay).Replace(".burse", "");
            return Compressor.createZip(Status, new string[] { status_intrapay });
        }
    }
}
