/*
 * Serves the bank receipt screens: it loads lookup lists, turns uploaded bank and payment-gateway
 * files into vouchers, and returns each result compressed as a clsZipFile. Every request builds a
 * DAL object from the stored user, and most steps pass through files in the download folder.
 * Import methods read a compressed upload, deserialize it into model rows and rewrite those rows
 * as an XML file under a fresh GUID name. They then hand that file's path to a DAL procedure and
 * map the returned DataTable into model lists. Voucher-creating calls also return the generated
 * voucher file, zipped, through out parameters.
 */
using DAL;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using static BLL.bllBase;


namespace BLL
{
    /// <summary>
    /// Holds only the calling user. Each public method creates its DAL objects on demand, so calls
    /// on one instance share no other state and can come in any order.
    /// </summary>
    public class bllYesBankReceipt : BllDisposable
    {
        /// <summary>
        /// The debugger hides this backing field and shows the currUserobj property instead; both
        /// hold the same reference.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser m_currUserobj;
        /// <summary>
        /// The user given here is passed to every dalLDClassLibrary and dalYesBankReceipt created
        /// below, so it must be set before any method runs.
        /// </summary>
        public bllYesBankReceipt(modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }

        public modUser currUserobj { get => m_currUserobj; set => m_currUserobj = value; }
        /// <summary>
        /// Both lookups run with the common narration purpose, and the two lists are packed into
        /// one container with the narration masters first and the client list second.
        /// </summary>
        public clsZipFile GetNarrationCode()
        {
            // The leading 1 and 0 arguments and the empty strings are passed positionally to the
            // DAL query. bllCommon then maps the resulting rows into typed objects.
            DataTable getNarrationmaster = new dalLDClassLibrary(currUserobj).GetNarrationDetails(1, 0, "", "", "", Common.PurposeDetails.Narration.Common());
            List<getNarrationmaster> getNarrationmasterSC = bllCommon.FillgetNarrationmasterSC(getNarrationmaster);

            // This uses the same purpose value as the narration query above, so both lists
            // describe the same screen context.
            DataTable getClientlisttable = new dalLDClassLibrary(currUserobj).getClientlisttable(2, 0, "", "", "", "", Common.PurposeDetails.Narration.Common(), "");
            List<getClientlisttable> getClientListTableSC = bllCommon.FillgetClientListTableSC(getClientlisttable);
            List<ListContainer> ListContainer = new List<ListContainer>();

            // Each list is serialized to bytes on its own before it is added. The container
            // therefore carries two independent payloads rather than one merged list.
            ListContainer = Compressor.AddCollection(getNarrationmasterSC.ExeByte(), getClientListTableSC.ExeByte());
            return ListContainer.Execute(true, false);
        }
        /// <summary>
        /// The lookup mode depends on AccountNumber: the All marker returns one row per client, and
        /// any other value returns full account rows. RoleButton is filled only when the option is
        /// Add and stays null otherwise.
        /// </summary>
        public clsZipFile GetAccountNumber(string ClientCode, string AccountNumber, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = null;
            // Role buttons are looked up only for the Add option, because only the add screen
            // needs them.
            if (tcOptionType == Common.Editbuttons.Add) RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck(Common.PurposeDetails.YesBankReceipt.Role, "", "");
            var dt = new dalYesBankReceipt(currUserobj).getAccountNumber(ClientCode, AccountNumber);
            List<modYesBankAccountNumber> listAccountNumber = new List<modYesBankAccountNumber>();
            // Both branches read only the first table of the DataSet that the DAL returns.
            if (AccountNumber == Common.Editbuttons.All)
            {
                listAccountNumber = FillClient(dt.Tables[0]);
            }
            else
            {
                listAccountNumber = FillAccountNumber(dt.Tables[0]);
            }
            return listAccountNumber.Execute(true, false);
        }
        /// <summary>
        /// The stored file is read as compressed bytes and decompressed straight into
        /// receipt-import rows. Those rows are then repacked with the same Execute flags that the
        /// other methods use.
        /// </summary>
        public clsZipFile PaymentImportData(string tcFilePaymentImport)
        {
            // The download path and the file name are joined by plain concatenation, not
            // PathCombine. The folder string must therefore already end with a separator for the
            // file to be found.
            byte[] b = Compressor.ConvertFileToByteArr(getDownloadPath("") + tcFilePaymentImport);
            List<ScReciptImport> listtemp = b.DecompExecute<List<ScReciptImport>>();
            return listtemp.Execute(true, false);
        }
        /// <summary>
        /// Keeps only the client code and name columns; the account and bank fields of each model
        /// stay unset. This is the shape used for the All lookup.
        /// </summary>
        public List<modYesBankAccountNumber> FillClient(DataTable dt)
        {
            List<modYesBankAccountNumber> listaccounttable = (from DataRow dr in dt.Rows
                                                              select new modYesBankAccountNumber()
                                                              {
                                                                  ClientCode = String(dr[Common.Settlementfundstransfer.clientcode]),
                                                                  ClientName = String(dr[Common.Settlementfundstransfer.clientname]),
                                                              }).ToList();
            return listaccounttable;
        }
        /// <summary>
        /// Maps every returned row into an account entry. The account number is read from the
        /// croworcharacter column, and the client and bank codes are read from their own columns.
        /// </summary>
        public List<modYesBankAccountNumber> FillAccountNumber(DataTable dt)
        {
            List<modYesBankAccountNumber> listaccounttable = new List<modYesBankAccountNumber>();
            listaccounttable = (from DataRow dr in dt.Rows
                                select new modYesBankAccountNumber()
                                {
                                    AccountNumber = String(dr[Common.Settlementfundstransfer.croworcharacter]),
                                    ClientCode = String(dr[Common.Settlementfundstransfer.clientcode]),
                                    ClientName = String(dr[Common.Settlementfundstransfer.clientname]),
                                    BankCode = String(dr[Common.Settlementfundstransfer.bankcode]),
                                }).ToList();

            return listaccounttable;
        }

        /// <summary>
        /// Returns the client list from the first query mode, filtered by the dailyimergingstatus
        /// value passed as the fourth argument, and compresses it for the caller.
        /// </summary>
        public clsZipFile GetClientCode()
        {
            DataTable getClientlisttable = new dalLDClassLibrary(currUserobj).getClientlisttable(
                 1, 0, "", Common.Settlementfundstransfer.dailyimergingstatus,
                  "", "", Common.PurposeDetails.Narration.Common(), "");
            var getClientlisttableSC = bllCommon.FillgetClientListTableSC(getClientlisttable);
            return getClientlisttableSC.Execute(true, false);
        }

        /// <summary>
        /// Ignores the row contents: it makes one model per row, each carrying the same ReturnValue
        /// constant. The result's length equals the row count.
        /// </summary>
        public List<modYesBank> Fill(DataTable dt)
        {
            List<modYesBank> list = new List<modYesBank>();
            list = (from DataRow dr in dt.Rows
                    select new modYesBank()
                    {
                        ReturnValue = Common.Editbuttons.ReturnValue,
                    }).ToList();
            return list;
        }
        /// <summary>
        /// Hands the uploaded file's full path to the DAL, which returns the parsed deposit rows.
        /// Those rows are mapped by FillGenerate and compressed.
        /// </summary>
        public clsZipFile YesBank(string tcYesbankfile)
        {
            var dt = new dalYesBankReceipt(currUserobj).YesBank(PathCombine(getDownloadPath(""), tcYesbankfile));
            return FillGenerate(dt).Execute(true, false);
        }
        /// <summary>
        /// The property names do not line up one to one with the column constants. DDEPOSITDATE
        /// comes from the requestdate column, DREQUESTDATE from datadegpaydate, CDRAWEEBANK from
        /// bankaccountnumber and CACCOUNTNUMBER from croworcharacter. CBRCODE is read by the
        /// literal column name icbranchcode, so the DAL result must contain that column.
        /// </summary>
        List<modYesBank> FillGenerate(DataTable dt)
        {
            List<modYesBank> vModyesbankValue = null;
            vModyesbankValue = (from DataRow dr in dt.Rows
                                select new modYesBank()
                                {
                                    CCORPORATIONCODE = String(dr[Common.Settlementfundstransfer.ccorporationcode]),
                                    CFIRMCODE = String(dr[Common.Settlementfundstransfer.cfirmcode]),
                                    CPICKUPLOCATIONCODE = String(dr[Common.Settlementfundstransfer.cpickuplocationcode]),
                                    NPICKUPPOINTCODE = String(dr[Common.Settlementfundstransfer.npickuppointcode]),
                                    CPRODUCTCODE = String(dr[Common.Settlementfundstransfer.cproductcode]),
                                    CPRODUCTDESCRIPTION = String(dr[Common.Settlementfundstransfer.cproductdescription]),
                                    NDEPOSITNUMBER = Int32(dr[Common.Settlementfundstransfer.ndepositnumber]),
                                    DDEPOSITDATE = DateTime(dr[Common.Settlementfundstransfer.requestdate]),
                                    CCHEQUENO = String(dr[Common.Settlementfundstransfer.chequeno]),
                                    DREQUESTDATE = DateTime(dr[Common.Settlementfundstransfer.datadegpaydate]),
                                    NINSTRUMENTAMOUNT = Double(dr[Common.Settlementfundstransfer.requestamount]),
                                    CDRAWEEBANK = String(dr[Common.Settlementfundstransfer.bankaccountnumber]),
                                    CDRAWERDESCRIPTION = String(dr[Common.Settlementfundstransfer.cdrawerdescription]),
                                    CLOCATIONDESCRIPTION = String(dr[Common.Settlementfundstransfer.clocationdescription]),
                                    CDRAWEEACCTNO = String(dr[Common.Settlementfundstransfer.cdraweeacctno]),
                                    CCLIENTCODE = String(dr[Common.Settlementfundstransfer.clientcode]),
                                    CCLIENTNAME = String(dr[Common.Settlementfundstransfer.clientname]),
                                    CBRCODE = String(dr["icbranchcode"]),
                                    CACCOUNTNUMBER = String(dr[Common.Settlementfundstransfer.croworcharacter]),
                                    CCLIBANKCODE = String(dr[Common.Settlementfundstransfer.clicbkcode]),
                                    CLOCATIONNAME = String(dr[Common.Settlementfundstransfer.clocationname]),
                                }).ToList();
            return vModyesbankValue;
        }
        #region Yesbank RealTime Insert Data

        /// <summary>
        /// Creates vouchers from an uploaded gateway list. For the Add option it deserializes the
        /// rows, writes them to XML, runs the DAL add and fills narration placeholders. For any
        /// other option the list stays empty, so ExportYesBankAdd raises its exception. tcFilepath
        /// is overwritten with the download folder, so the caller's value is never used.
        /// </summary>
        public clsZipFile AtomYesBankAdd(string tcXmlFile, string tcYesbankXmlfile,
            string tdVoucherdate, string tcSeriescode,
            string tcSeriestag, string Narration1, string Narration2, string Narration3,
            string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath,
            string tcYesbankcode, DateTime tdShortDate, string OptionName, out string tcVoucherfile, out clsZipFile vFileDetail, int tnPurpose)
        {
            // The out parameters need values on every path, so they start as null and are set only
            // in the Add branch.
            tcVoucherfile = null;
            vFileDetail = null;
            tcFilepath = getDownloadPath("");
            // The upload is read from the download folder and decompressed here.
            // Server.Deserialize then turns the bytes back into the list of objects.
            byte[] picturebyte = Compressor.ConvertFileToByteArr(getDownloadPath("") + tcXmlFile);
            byte[] desSerialize = Compressor.getUncompressByteArray(picturebyte);
            string tnFileName = string.Empty;
            List<ScReciptImport> listtemp = new List<ScReciptImport>();
            if (OptionName == Common.Editbuttons.Add)
            {
                // The "as" cast gives null if the payload is not a list of modAtomBankReceipt, and
                // the next line would then fail.
                List<modAtomBankReceipt> vModyesbankValue = Server.Deserialize(desSerialize) as List<modAtomBankReceipt>;
                DataTable _dt = vModyesbankValue.ListToDataTable();
                // Renames the cheque column so the exported XML carries the column name that the
                // DAL procedure expects. The table name is set before the export for the same
                // reason.
                _dt.Columns[Common.Settlementfundstransfer.atomchequecolumn].ColumnName = Common.Settlementfundstransfer.atomchequeno;
                _dt.TableName = Common.Settlementfundstransfer.yesbankatombanktable;
                // A fresh GUID in each file name keeps concurrent imports from overwriting each
                // other's XML. The DAL call is given the same name joined to the download folder.
                tnFileName = Common.Settlementfundstransfer.yesbank + Guid.NewGuid().ToString();
                DALHelper.DataTableToXml(tnFileName, _dt);
                // The DAL writes the generated voucher file's path into tcVoucherfile, and that
                // path is used right after for the zip step.
                var result = new dalYesBankReceipt(currUserobj).AtomExportbankadd(PathCombine(getDownloadPath(""), tnFileName), tdVoucherdate, tcSeriescode,
                    tcSeriestag, Narration1, Narration2, Narration3,
                    Narration4, tcCashbankcode, tcExchangecode, getDownloadPath(""),
                    tcYesbankcode, tdShortDate, tnPurpose, out tcVoucherfile);
                listtemp = FillGenerateAdd(result);
                // Strips the download-folder prefix and the XML extension constant from the
                // voucher path to leave the bare name. getZipData then rebuilds the file from that
                // name, the folder and the extension.
                var vleVoucherFileArr = tcVoucherfile.ToString().Replace(tcFilepath, "").Replace(Common.ExtentionUpload.XML, "");
                vFileDetail = bllCommon.getZipData(vleVoucherFileArr, tcFilepath, Common.ExtentionUpload.XML);
            }
            // Runs for every option. With an empty list it throws, so only a non-empty Add result
            // reaches Execute.
            listtemp = ExportYesBankAdd(listtemp);
            return listtemp.Execute(true, false);
        }

        /// <summary>
        /// Fetches token numbers for the imported rows through the DAL, then fills six placeholder
        /// markers in all four narration lines of each returned row. An empty input raises an
        /// exception carrying the VouchersCreated message instead of returning an empty list.
        /// </summary>
        public List<ScReciptImport> ExportYesBankAdd(List<ScReciptImport> _listtemp)
        {
            List<ScReciptImport> listtemp = new List<ScReciptImport>();
            if (_listtemp.Count > 0)
            {
                string lcAcBkCode = string.Empty;
                string lcClientCode = string.Empty;
                // The rows are rebuilt from the DAL's TokenNumber result, and only those rows are
                // edited and returned, not the caller's list.
                listtemp = new dalYesBankReceipt(currUserobj).TokenNumber(_listtemp);
                foreach (ScReciptImport row in listtemp)
                {


                    // Replace is called on each narration, so all four must be non-null.
                    // Convert.ToString turns a null field value into an empty string, so a missing
                    // value removes its marker.
                    row.icnarration1 = row.icnarration1.Replace(Common.Editbuttons.chequeNumber, Convert.ToString(row.icReChqNum));
                    row.icnarration2 = row.icnarration2.Replace(Common.Editbuttons.chequeNumber, Convert.ToString(row.icReChqNum));
                    row.icnarration3 = row.icnarration3.Replace(Common.Editbuttons.chequeNumber, Convert.ToString(row.icReChqNum));
                    row.icnarration4 = row.icnarration4.Replace(Common.Editbuttons.chequeNumber, Convert.ToString(row.icReChqNum));

                    row.icnarration1 = row.icnarration1.Replace(Common.Editbuttons.clientCode, Convert.ToString(row.icclientcode));
                    row.icnarration2 = row.icnarration2.Replace(Common.Editbuttons.clientCode, Convert.ToString(row.icclientcode));
                    row.icnarration3 = row.icnarration3.Replace(Common.Editbuttons.clientCode, Convert.ToString(row.icclientcode));
                    row.icnarration4 = row.icnarration4.Replace(Common.Editbuttons.clientCode, Convert.ToString(row.icclientcode));

                    row.icnarration1 = row.icnarration1.Replace(Common.Editbuttons.bankName, Convert.ToString(row.icBankName));
                    row.icnarration2 = row.icnarration2.Replace(Common.Editbuttons.bankName, Convert.ToString(row.icBankName));
                    row.icnarration3 = row.icnarration3.Replace(Common.Editbuttons.bankName, Convert.ToString(row.icBankName));
                    row.icnarration4 = row.icnarration4.Replace(Common.Editbuttons.bankName, Convert.ToString(row.icBankName));

                    row.icnarration1 = row.icnarration1.Replace(Common.Editbuttons.AccountNumber, Convert.ToString(row.icAccountNumber));
                    row.icnarration2 = row.icnarration2.Replace(Common.Editbuttons.AccountNumber, Convert.ToString(row.icAccountNumber));
                    row.icnarration3 = row.icnarration3.Replace(Common.Editbuttons.AccountNumber, Convert.ToString(row.icAccountNumber));
                    row.icnarration4 = row.icnarration4.Replace(Common.Editbuttons.AccountNumber, Convert.ToString(row.icAccountNumber));

                    // The bankCode marker takes lcAcBkCode, not icBankCode. In the Atom flow,
                    // FillGenerateAdd reads this value from the lcAcBkCode result column.
                    row.icnarration1 = row.icnarration1.Replace(Common.Editbuttons.bankCode, Convert.ToString(row.lcAcBkCode));
                    row.icnarration2 = row.icnarration2.Replace(Common.Editbuttons.bankCode, Convert.ToString(row.lcAcBkCode));
                    row.icnarration3 = row.icnarration3.Replace(Common.Editbuttons.bankCode, Convert.ToString(row.lcAcBkCode));
                    row.icnarration4 = row.icnarration4.Replace(Common.Editbuttons.bankCode, Convert.ToString(row.lcAcBkCode));

                    // The token number is the value that TokenNumber assigned above, so this
                    // replacement must stay after that DAL call.
                    row.icnarration1 = row.icnarration1.Replace(Common.Editbuttons.TokenNumber, Convert.ToString(row.inTokenNumber));
                    row.icnarration2 = row.icnarration2.Replace(Common.Editbuttons.TokenNumber, Convert.ToString(row.inTokenNumber));
                    row.icnarration3 = row.icnarration3.Replace(Common.Editbuttons.TokenNumber, Convert.ToString(row.inTokenNumber));
                    row.icnarration4 = row.icnarration4.Replace(Common.Editbuttons.TokenNumber, Convert.ToString(row.inTokenNumber));


                }
                return listtemp;
            }
            else
                throw new System.Exception(Common.Settlementfundstransfer.VouchersCreated);
        }
        /// <summary>
        /// Method for Yes Bank Receipt Add Data
        /// </summary>
        /// <param name="tcXmlFile"></param>
        /// <param name="tdVoucherdate"></param>
        /// <param name="tcSeriescode"></param>
        /// <param name="tcSeriestag"></param>
        /// <param name="Narration1"></param>
        /// <param name="Narration2"></param>
        /// <param name="Narration3"></param>
        /// <param name="Narration4"></param>
        /// <param name="tcCashbankcode"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tcFilepath"></param>
        /// <param name="tcYesbankcode"></param>
        /// <param name="tdShortDate"></param>
        /// <returns></returns>
        public clsZipFile YesBankAdd(string tcXmlFile, string tcYesbankXmlfile,
            DateTime tdVoucherdate, string tcSeriescode,
            string tcSeriestag, string Narration1, string Narration2, string Narration3,
            string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath,
            string tcYesbankcode, DateTime tdShortDate, string OptionName, int tnPurpose, out string tcVoucherfile, out clsZipFile vFileDetail)
        {
            tcVoucherfile = null;
            vFileDetail = null;
            tcFilepath = getDownloadPath("");
            byte[] picturebyte = Compressor.ConvertFileToByteArr(getDownloadPath("") + tcXmlFile);
            byte[] desSerialize = Compressor.getUncompressByteArray(picturebyte);
            string tnFileName = string.Empty;
            List<ScReciptImport> listtemp = new List<ScReciptImport>();
            // Only the non-Add path builds vouchers here.
            if (OptionName == Common.Editbuttons.Add)
            {

            }
            else
            {
                // The "as" cast gives null when the payload is not a list of modYesBank.
                List<modYesBank> vModyesbankValue = Server.Deserialize(desSerialize) as List<modYesBank>;
                // Keeps only rows whose CLOCATIONNAME is exactly the empty string. Rows with any
                // location name, or with a null one, are dropped before the export.
                vModyesbankValue = vModyesbankValue.Where(x => x.CLOCATIONNAME == "").ToList();
                DataTable _dt = vModyesbankValue.ListToDataTable();
                _dt.TableName = Common.Settlementfundstransfer.yesbankdatatable;
                // A yesbankfile prefix plus a GUID gives each export its own XML file in the
                // download folder.
                tnFileName = Common.Settlementfundstransfer.yesbankfile + Guid.NewGuid().ToString();
                DALHelper.DataTableToXml(tnFileName, _dt);
                //firm code
                DataTable dtFirmMaster = new dalLDClassLibrary(currUserobj).GetFirmMaster("");
                // Both firm master calls use the same empty filter. Only this second call's result
                // is mapped and searched.
                var GetGetFirmMaster = bllCommon.FillGetFirmMasterSC(new dalLDClassLibrary(currUserobj).GetFirmMaster(""));
                // Collects the NCOMMODITY values of the firm rows whose user firm code equals the
                // current user's FirmNumber. The first match is passed to the DAL, so if no firm
                // matches, reading optionCode[0] throws.
                var optionCode = GetGetFirmMaster.Where(x => x.CUSERFIRMCODE.Equals(currUserobj.FirmNumber)).Select(x => Convert.ToString(x.NCOMMODITY)).ToList();
                // The voucher date arrives here as a DateTime, unlike the string date taken by
                // AtomYesBankAdd. The generated voucher file path comes back through
                // tcVoucherfile.
                var result = new dalYesBankReceipt(currUserobj).Yesbankadd(PathCombine(getDownloadPath(""), tnFileName), tdVoucherdate,
                 tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3,
             Narration4, tcCashbankcode, tcExchangecode, getDownloadPath(""),
             tcYesbankcode, tdShortDate, optionCode[0], tnPurpose, out tcVoucherfile);
                listtemp = FillGenerateYesBankAdd(result);
            }
            // Derives the bare voucher file name exactly as AtomYesBankAdd does, by removing the
            // folder prefix and the XML extension, so getZipData can rebuild the full path.
            var vleVoucherFileArr = tcVoucherfile.ToString().Replace(tcFilepath, "").Replace(Common.ExtentionUpload.XML, "");
            vFileDetail = bllCommon.getZipData(vleVoucherFileArr, tcFilepath, Common.ExtentionUpload.XML);
            var ListContainer = new List<ListContainer>();
            // The result rows are serialized into one container entry before compression, unlike
            // AtomYesBankAdd, which executes the list directly.
            ListContainer = Compressor.AddCollection(listtemp.ExeByte());
            return ListContainer.Execute(true, false);
        }

        #endregion Saving Data

        #region Yesbank RealTime Insert Data

        /// <summary>
        /// Method for filling Realtime Yesbank insert data
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        List<ScReciptImport> FillGenerateAdd(DataTable dt)
        {
            // Maps the DAL's voucher rows into import rows. Both inAmount and inDepositamount come
            // from the requestamount column, so the two always hold the same value. The narration
            // columns come back still holding the markers that ExportYesBankAdd later fills.
            List<ScReciptImport> vModscReceiptImport = new List<ScReciptImport>();
            vModscReceiptImport = (from DataRow dr in dt.Rows
                                   select new ScReciptImport()
                                   {
                                       // These column names are mixed: some use constants and some
                                       // use literals such as lcAcBkCode and inChqBounStatus. The
                                       // DAL result must contain every one of them, or indexing
                                       // the DataRow throws.
                                       icVoucherNo = String(dr[Common.Settlementfundstransfer.voucherno]),
                                       idVoucherDate = DateTime(dr["idvoucherdate"]),
                                       icBankCode = String(dr["icbankcode"]),
                                       icExchange = String(dr["icexchange"]),
                                       icBranchCode = String(dr["icbranchcode"]),
                                       icReChqNum = String(dr[Common.Settlementfundstransfer.chequeno]),
                                       inAmount = Double(dr[Common.Settlementfundstransfer.requestamount]),
                                       icdrcrindicator = String(dr["icdrcrindicator"]),
                                       lcAcBkCode = String(dr["lcAcBkCode"]),
                                       icContraEntry = String(dr["icContraentry"]),
                                       iccrdrindicator = String(dr["iccrdrindicator"]),
                                       icclientcode = String(dr[Common.Settlementfundstransfer.clientcode]),
                                       inChqBounStatus = Int32(dr["inChqBounStatus"]),
                                       inDepositamount = Double(dr[Common.Settlementfundstransfer.requestamount]),
                                       icnarration1 = String(dr["icnarration1"]),
                                       icnarration2 = String(dr["icnarration2"]),
                                       icnarration3 = String(dr["icnarration3"]),
                                       icnarration4 = String(dr["icnarration4"]),
                                       icBankName = String(dr[Common.Settlementfundstransfer.cbankname]),
                                       icFiller = String(dr["icFiller"]),
                                       icFiller2 = String(dr["icFiller2"]),
                                       icAccountNumber = String(dr[Common.Settlementfundstransfer.croworcharacter]),
                                       inProdCode = Int32(dr["inprodcode"]),
                                       nPurposecode = Int32(dr["npurposecode"]),

                                   }).ToList();
            return vModscReceiptImport;

        }

        /// <summary>
        /// Shares the FillGenerateAdd mapping except that it sets no icBankName and parses the
        /// voucher date from text instead of using the DateTime helper.
        /// </summary>
        List<ScReciptImport> FillGenerateYesBankAdd(DataTable dt)
        {
            List<ScReciptImport> vModscReceiptImport = new List<ScReciptImport>();
            vModscReceiptImport = (from DataRow dr in dt.Rows
                                   select new ScReciptImport()
                                   {
                                       // ParseExact uses the d_M_yyyy format constant with en-GB
                                       // culture. A date string in any other layout raises
                                       // FormatException and stops the whole mapping.
                                       icVoucherNo = String(dr[Common.Settlementfundstransfer.voucherno]),
                                       idVoucherDate = System.DateTime.ParseExact(dt.Rows[0]["idvoucherdate"].ToString(), Common.Settlementfundstransfer.d_M_yyyy, new CultureInfo("en-GB")),
                                       icBankCode = String(dr["icbankcode"]),
                                       icExchange = String(dr["icexchange"]),
                                       icBranchCode = String(dr["icbranchcode"]),
                                       icReChqNum = String(dr[Common.Settlementfundstransfer.chequeno]),
                                       inAmount = Double(dr[Common.Settlementfundstransfer.requestamount]),
                                       icdrcrindicator = String(dr["icdrcrindicator"]),
                                       lcAcBkCode = String(dr["lcAcBkCode"]),
                                       icContraEntry = String(dr["icContraentry"]),
                                       iccrdrindicator = String(dr["iccrdrindicator"]),
                                       icclientcode = String(dr[Common.Settlementfundstransfer.clientcode]),
                                       inChqBounStatus = Int32(dr["inChqBounStatus"]),
                                       inDepositamount = Double(dr[Common.Settlementfundstransfer.requestamount]),
                                       icnarration1 = String(dr["icnarration1"]),
                                       icnarration2 = String(dr["icnarration2"]),
                                       icnarration3 = String(dr["icnarration3"]),
                                       icnarration4 = String(dr["icnarration4"]),
                                       icFiller = String(dr["icFiller"]),
                                       icFiller2 = String(dr["icFiller2"]),
                                       icAccountNumber = String(dr[Common.Settlementfundstransfer.croworcharacter]),
                                       inProdCode = Int32(dr["inprodcode"]),
                                       nPurposecode = Int32(dr["npurposecode"]),

                                   }).ToList();
            return vModscReceiptImport;

        }

        /// <summary>
        /// Builds receipt requests from deposit rows, with fixed values for the token number (0),
        /// request code (1), deposit mode, status and user action. Pif number and remark are left
        /// empty.
        /// </summary>
        List<ReceiptRequestEntity> FillReceiptRequest(DataTable dt)
        {
            List<ReceiptRequestEntity> listReceiptRequest = null;
            // Firmbank keeps at most the first 10 characters of the bankaccountnumber value, so a
            // 14-character value such as 12345678901234 becomes 1234567890. Chkimage loads the
            // cheque image through ByteImagedIsplay, which also rewrites that file on disk as JPEG
            // and gives null when the file is missing.
            listReceiptRequest = (from DataRow dr in dt.Rows
                                  select new ReceiptRequestEntity()
                                  {
                                      Tokennumber = 0,
                                      Requestdate = DateTime(dr[Common.Settlementfundstransfer.requestdate]),
                                      Clientcode = String(dr[Common.Settlementfundstransfer.clientcode]),
                                      Reqcode = 1,
                                      Depositmode = Common.ScReceipt.DepositMode,
                                      Chequeno = String(dr[Common.Settlementfundstransfer.chequeno]),
                                      Pifno = "",
                                      AmountRequested = Double(dr[Common.Settlementfundstransfer.requestamount]),
                                      BankAccountNumber = String(dr[Common.Settlementfundstransfer.croworcharacter]),
                                      Firmbank = String(dr[Common.Settlementfundstransfer.bankaccountnumber]).Length <= 10
                                          ? String(dr[Common.Settlementfundstransfer.bankaccountnumber])
                                          : String(dr[Common.Settlementfundstransfer.bankaccountnumber]).ToString().Substring(0, 10),
                                      Bankcode = String(dr[Common.Settlementfundstransfer.clicbkcode]),
                                      Remark = "",
                                      Status = Common.ScReceipt.Status,
                                      Chkimage = ByteImagedIsplay(String(dr[Common.Settlementfundstransfer.chequeimage])),
                                      UserAction = Common.ScReceipt.UserAction,
                                  }).ToList();
            return listReceiptRequest;
        }

        /// <summary>
        /// Parses a pipe-separated gateway settlement file into a 46-column table. It rewrites the
        /// fourth field as a shortened account number and appends BranchCode as the last column.
        /// The table is exported to XML and passed to the DAL with the third-party collection
        /// settings, and the returned rows are mapped and compressed.
        /// </summary>
        public clsZipFile AtomBankAdd(string tcAtombankfile, string BranchCode, int tnThirdpartycollection, string tcThirdPartyaccount)
        {
            // The columns must stay in this order because rows are added by position. Each file
            // line supplies fields 0 to 44, and BranchCode fills the 46th column. The CDTxnDate
            // column is typed DateTime, so field 7 must convert to a date or adding the row
            // throws.
            DataTable dt = new DataTable();
            dt.Columns.Add(Common.Settlementfundstransfer.cmerchantname, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.NMerchantID, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.CClientCode, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.CClientName, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.cmerchanttxnid, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.NINSTRUMENTAMOUNT, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield06, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.CDTxnDate, typeof(DateTime));
            dt.Columns.Add(Common.Settlementfundstransfer.Product, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.CTxnType, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.CBankName, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.Ctxnstatus, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.creconstatus, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.icbankcode, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield14, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.cAccountnumber, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.cifsccode, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.CSETTLEMENTDATE, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.CMERCHANTTYPE, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.CDISCRIMINATOR, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield20, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield21, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.cemitenure, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield23, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield24, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield25, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield26, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield27, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.ccardnumber, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield29, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield30, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield31, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield32, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield33, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield34, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield35, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield36, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield37, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield38, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield39, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield40, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield41, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield42, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield43, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.atomfield44, typeof(string));
            dt.Columns.Add(Common.Settlementfundstransfer.cBRCODE, typeof(string));
            // The file is read from the download folder by plain concatenation, so the folder
            // string must end with a separator.
            using (StreamReader r = new StreamReader(File.OpenRead(getDownloadPath("") + tcAtombankfile)))
            {
                // Lines are split on Environment.NewLine, so a file whose line breaks differ from
                // the server's would come through as a single line.
                string[] data = r.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                r.Close();
                // Starts at 1 to skip the header line and stops before the last element, which is
                // the empty text after a final line break. Each data line needs at least 45
                // pipe-separated fields, or the indexing below throws.
                for (int i = 1; i < data.Length - 1; i++)
                {
                    string subaccnum = string.Empty;
                    string subaccnums = string.Empty;
                    string[] fields = data[i].Split('|');
                    // A fourth field whose trimmed length is below 10 is kept exactly as it is,
                    // including any spaces.
                    if (fields[3].Trim().Length < 10)
                    {
                        subaccnums = fields[3];
                    }
                    else
                    {
                        // Longer values keep their last 10 characters, and the loop then strips
                        // leading zeros. For example, 1234500000012345 becomes 0000012345, which
                        // becomes 12345. A value starting with a nonzero digit, such as
                        // 9876543210, stays whole. All ten zeros leave an empty string.
                        subaccnum = fields[3].Substring(fields[3].Length - 10, 10);
                        // Each zero sets the result to the text after it. The first nonzero digit
                        // ends the loop, and it sets the whole value only if no zero came before
                        // it.
                        for (int k = 0; k < 10; k++)
                        {
                            if (subaccnum.Substring(k, 1) == "0")
                            {
                                subaccnums = subaccnum.Substring(k + 1);
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(subaccnums))
                                {
                                    subaccnums = subaccnum;
                                }
                                break;
                            }
                        }
                    }
                    // The shortened account value replaces field 3 in the fourth column. The
                    // remaining fields are copied in order, and BranchCode is added last to fill
                    // cBRCODE.
                    DataRow dr = dt.Rows.Add(fields[0], fields[1], fields[2], subaccnums, fields[4], fields[5], fields[6], fields[7], fields[8], fields[9], fields[10], fields[11], fields[12],
                        fields[13], fields[14], fields[15], fields[16], fields[17], fields[18], fields[19], fields[20], fields[21], fields[22], fields[23], fields[24], fields[25],
                        fields[26], fields[27], fields[28], fields[29], fields[30], fields[31], fields[32], fields[33], fields[34], fields[35], fields[36], fields[37], fields[38],
                        fields[39], fields[40], fields[41], fields[42], fields[43], fields[44], BranchCode);
                }
                // The table name is set before the XML export so the file carries the name the DAL
                // procedure reads.
                dt.TableName = Common.Settlementfundstransfer.atombanktable;
                string tnFileName = Common.Settlementfundstransfer.yesbank + Guid.NewGuid().ToString();
                DALHelper.DataTableToXml(tnFileName, dt);
                // The DAL is given the XML path, the download folder, and the third-party
                // collection flag and account, and it returns the processed rows.
                var result = new dalYesBankReceipt(currUserobj).atombankadd(PathCombine(getDownloadPath(""), tnFileName), getDownloadPath(""), tnThirdpartycollection, tcThirdPartyaccount);
                var listtemp = FillatombankaddExecute(result);
                var ListContainer = new List<ListContainer>();
                ListContainer = Compressor.AddCollection(listtemp.ExeByte());
                return ListContainer.Execute(true, false);
            }
        }

        /// <summary>
        /// For Filling List
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        List<modAtomBankReceipt> FillatombankaddExecute(DataTable dt)
        {
            // Maps the DAL result by literal column names. lcAcBkCode is filled from the same
            // icBankCode column as icBankCode, so the two always match. DTxnDate is kept as text,
            // although the upload table typed it as DateTime.
            List<modAtomBankReceipt> vModatomBank = null;
            vModatomBank = (from DataRow dr in dt.Rows
                            select new modAtomBankReceipt()
                            {
                                CMerchantName = String(dr["CMerchantName"]),
                                NMerchantID = Int32(dr["NMerchantID"]),
                                CClientCode = String(dr["CClientCode"]),
                                CClientName = String(dr["CClientName"]),
                                cChequeno = String(dr["cChequeno"]),
                                CMerchantTxnID = String(dr["CMerchantTxnID"]),
                                NINSTRUMENTAMOUNT = Double(dr["NINSTRUMENTAMOUNT"]),
                                DTxnDate = String(dr["DTxnDate"]),
                                Product = String(dr["Product"]),
                                CTxnType = String(dr["CTxnType"]),
                                CFileBankName = String(dr["CFileBankName"]),
                                CBankName = String(dr["CBankName"]),
                                CTxnStatus = String(dr["CTxnStatus"]),
                                CReconStatus = String(dr["CReconStatus"]),
                                icBankCode = String(dr["icBankCode"]),
                                cAccountnumber = String(dr["cAccountnumber"]),
                                lcAcBkCode = String(dr["icBankCode"]),
                                CIFSCCode = String(dr["CIFSCCode"]),
                                CSettlementDate = String(dr["CSettlementDate"]),
                                CMerchantType = String(dr["CMerchantType"]),
                                CDiscriminator = String(dr["CDiscriminator"]),
                                CEMITenure = String(dr["CEMITenure"]),
                                CCardNumber = String(dr["CCardNumber"]),
                                CBRCODE = String(dr["CBRCODE"]),

                            }).ToList();

            return vModatomBank;
        }
        #endregion

        /// <summary>
        /// Always returns a one-element list. It holds either the NOImage marker in ReturnValue or
        /// the image bytes. Reading the bytes also rewrites the file as JPEG.
        /// </summary>
        public clsZipFile GetYesBankImage(string ImageName)
        {
            List<modYesBank> list = new List<modYesBank>();
            // The existence check uses the same concatenated path that ByteImagedIsplay reads, so
            // both look at the same file.
            if (!File.Exists(getDownloadPath("") + ImageName))
            {
                list.Add(new modYesBank { ReturnValue = Common.ScReceipt.NOImage });
            }
            else
            {
                list.Add(new modYesBank { image = ByteImagedIsplay(ImageName) });
            }
            return list.Execute(true, false);
        }
        /// <summary>
        /// Reads the file at Path plus Name, decodes it, and saves it back over the same path in
        /// PNG format, then returns that path. A file that is not a valid image makes
        /// Image.FromStream throw.
        /// </summary>
        public string CreateImage(string Path, string Name)
        {
            byte[] data = File.ReadAllBytes(Path + Name);
            string tchequeImagepath = string.Empty;
            byte[] chequeImageBlob = data;
            if (chequeImageBlob != null)
            {
                // The stream wraps the very buffer it is written from, so the Write copies the
                // bytes onto themselves and leaves the content unchanged.
                using (MemoryStream chequeImageStream = new MemoryStream(chequeImageBlob))
                {
                    chequeImageStream.Write(chequeImageBlob, 0, chequeImageBlob.Length);
                    // Write leaves the position at the end, so it is moved back to 0 for decoding
                    // to start at the first byte.
                    chequeImageStream.Position = 0;
                    tchequeImagepath = Path + Name;
                    var image = Image.FromStream(chequeImageStream, true);
                    image.Save(tchequeImagepath, ImageFormat.Png);
                }
            }
            return tchequeImagepath;
        }
        /// <summary>
        /// Returns null when the file is missing. Otherwise it decodes the image and saves it over
        /// the same file in JPEG format, then returns the bytes of that new file. The result is the
        /// JPEG encoding, not the original upload, and the original is lost.
        /// </summary>
        byte[] ByteImagedIsplay(string tcButtonTxtName)
        {
            if (File.Exists(getDownloadPath("") + tcButtonTxtName))
            {
                byte[] imageBytes = File.ReadAllBytes(getDownloadPath("") + tcButtonTxtName);
                // The bytes are read into memory first, so the image is decoded from a
                // MemoryStream and not from the file. Saving back to the same path can then go
                // ahead while the image object is still open.
                using (Image image = Image.FromStream(new MemoryStream(imageBytes)))
                {
                    image.Save(getDownloadPath("") + tcButtonTxtName, ImageFormat.Jpeg);
                }
                return File.ReadAllBytes(getDownloadPath("") + tcButtonTxtName);
            }
            else
                return null;
        }
        /// <summary>
        /// Maps voucher comparison rows, namely voucher, description, difference and voucher value
        /// as text, and the status as an integer through the Int32 helper.
        /// </summary>
        List<modYesBank> FitllData(DataTable dt)
        {
            List<modYesBank> list = null;
            list = (from DataRow dr in dt.Rows
                    select new modYesBank()
                    {
                        cVoucher = String(dr[Common.Settlementfundstransfer.cvoucher]),
                        cDescription = String(dr[Common.Settlementfundstransfer.cdescription]),
                        Difference = String(dr[Common.Settlementfundstransfer.difference]),
                        cVouchervalue = String(dr[Common.Settlementfundstransfer.cVouchervalue]),
                        CSTATUS = Int32(dr[Common.Settlementfundstransfer.cstatus]),
                    }).ToList();
            return list;
        }
        /// <summary>
        /// Makes one model per row carrying only the ReturnValue column.
        /// </summary>
        List<modYesBank> FitllDatays(DataTable dt)
        {
            List<modYesBank> vModyesbankValue = null;
            vModyesbankValue = (from DataRow dr in dt.Rows
                                select new modYesBank()
                                {
                                    // The text SUCCESS is used only when the String helper gives
                                    // null for the column. Any non-null result, including an empty
                                    // string, is passed through unchanged.
                                    ReturnValue = String(dr[Common.Settlementfundstransfer.ReturnValue]) != null ? String(dr[Common.Settlementfundstransfer.ReturnValue]) : "SUCCESS",
                                }).ToList();
            return vModyesbankValue;
        }
    }
}
