/*
 * Imports payment, journal-voucher and receipt batches that arrive as compressed serialized lists,
 * and can also update statuses and save scanned vouchers for those batches. Selected rows are
 * written as comma-separated .dat files in the download folder and passed to
 * DALPaymentImport.CopytoServer. The resulting rows are returned as a compressed clsZipFile.
 * PaymentImport is the central path: OptionName picks the deserializer and the .dat writer
 * (GenerateDAT, GenerateJVDAT or GenerateRecpDAT), an optional detail file adds voucher series to
 * client rows, and FillPaymentStatus maps the DAL result. getRecReqMIS runs one query per request
 * item, built by QuiryRecReq, and maps the rows through DataTable2Collection. Every DAL object is
 * created with the user given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DAL;
using Model;
using System.Data;
using System.Web.Configuration;
using Serialization;
using System.ServiceModel.Security;

namespace BLL
{
    public class BLLPaymentImport: BllDisposable 
    {
       
        /// <summary>
        /// Hides the backing field from debugger variable windows, so only the CurrUserObj property
        /// shows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        List<ListContainer> _ListResults = new List<ListContainer>();
        /// <summary>
        /// Collects result containers for getRecReqMIS and is never cleared, so a second call on
        /// the same instance also returns the containers added by earlier calls.
        /// </summary>
        List<ListContainer> _ListResultsNSE = new List<ListContainer>();
        /// <summary>
        /// The user stored here is handed to every DALPaymentImport and dalLDClassLibrary created
        /// by this instance, and its firm number and financial year feed the query text.
        /// </summary>
        public BLLPaymentImport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private Model.modUser CurrUserObj
        {
            get
            {

                return _CurrUserObj;

            }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Reports the outcome as text and never throws. Success strings start with "Result: -" and
        /// failures with "Error: -". Any exception is caught and returned with its message and
        /// stack trace.
        /// </summary>
        public string PaymentImportApi(string tcFileName, string OptionName)
        {
            int nBatchNo = 0;
            string DownLoadFile = tcFileName;
            // This path passes no filtered client list, payment type or XML file name to
            // CopytoServer.
            List<PayDetFundTransBankSel> loFilteredLst = null;
            string paymentType = string.Empty;
            string tcPayxmlFile = string.Empty;
            try
            {
                // Base path that CopytoServer receives. A file with the same base name plus .txt
                // is checked after the call.
                string lcFileNameImport = bllBase.getDownloadPath("", false) + "" + bllBase.getFileName();
                DataTable loImportResult = new DAL.DALPaymentImport(CurrUserObj).CopytoServer(tcFileName, bllCommon.filedirectory(CurrUserObj), OptionName, out nBatchNo, DownLoadFile, loFilteredLst, paymentType, tcPayxmlFile, lcFileNameImport);
                // If CopytoServer left a .txt file next to the base path, its whole text becomes
                // the result and the returned table is not read.
                if (File.Exists(lcFileNameImport + ".txt"))
                    return "Result: - " + File.ReadAllText(lcFileNameImport + ".txt");
                // Only row 0 is read. CERROR gives the outcome and CMESSAGE the text. A null
                // table, an empty table or a table without CERROR gives the generic error.
                if (loImportResult != null && loImportResult.Rows.Count > 0 && loImportResult.Columns.Contains("CERROR"))
                {
                    // Needs an exact, case-sensitive match; any other CERROR value is reported as
                    // an error carrying the same CMESSAGE.
                    if (Convert.ToString(loImportResult.Rows[0]["CERROR"]) == "SUCCESS")
                        return "Result: -"+loImportResult.Rows[0]["CMESSAGE"]?.ToString() ;
                    
                    return "Error: -" + loImportResult.Rows[0]["CMESSAGE"]?.ToString();
                }
                else
                    return "Error: - Unknown, check error logs.";
            }
            catch (Exception e)
            {
                return "Error: -" + e.Message + "| Stackroot - " + e.StackTrace;
            }
        }
        /// <summary>
        /// mResult names the compressed input file in the download folder. The method returns null
        /// on the FundTrans path; every other path returns a compressed list of statuses or a
        /// voucher zip. nBatchNo is zero unless the DAL sets it.
        /// </summary>
        public Model.clsZipFile PaymentImport(string mResult, string OptionName, out int nBatchNo,string PayDetFileName,string icmainfilename,string tcPayxmlFile, bool lbReversalpayment = false,bool tbFileterd=false)
        {
            string strMessage = string.Empty;
            string lcFileName = string.Empty; string PaymentType = string.Empty;
            nBatchNo = 0;
            // Settlement payments go through the partial-payment branches from here on.
            // PaymentType keeps the settlement marker so that CopytoServer can still tell the two
            // apart.
            if (OptionName == Constants.SettlementPayment)
            {
                PaymentType = Constants.SettlementPayment;
                OptionName = Constants.PartialPayment;
            }
            // When a payment result file exists in the document path, it replaces both the input
            // file name and the detail file name, whatever the caller passed.
            if (File.Exists(bllBase.getDocumentPath(0) + Constants.PaymentResult))
            {
                mResult = Constants.PaymentResult;
                PayDetFileName = Constants.PaymentResultError;
            }
            // A download request whose FundTrans file is present skips deserialization and .dat
            // generation. The file goes straight to CopytoServer and null is returned, so callers
            // must handle a null result.
            if (mResult == Constants.DownloadReq && File.Exists(bllBase.getDownloadPath("", false) + Constants.FundTrans))
            {
                mResult = lcFileName = Constants.FundTrans;
                PayDetFileName = Constants.FundTrans;
                new DAL.DALPaymentImport(CurrUserObj).CopytoServer(lcFileName, bllCommon.filedirectory(CurrUserObj), OptionName, out nBatchNo, icmainfilename, null, PaymentType, tcPayxmlFile, "");
                return null;
            }
            // The three lists start empty rather than null, so later code that counts or searches
            // loPaymentlst still works when another branch did the import.
            List<SCPaymentImport> loPaymentlst = new List<SCPaymentImport>();
            List<ScJvImport> loJvImport = new List<ScJvImport>();
            List<ScReciptImport> loReceiptImport = new List<ScReciptImport>();


            // Every branch below deserializes these decompressed bytes, so the input file must
            // hold a compressed serialized list of the type the option expects.
            byte[] inputData = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + mResult);
            byte[] loUncompbytes = Compressor.getUncompressByteArray(inputData, "");
            // Status-update options expect a list of containers. Item 0 holds the compressed
            // SCRptstatus list and item 1 holds a compressed zip of scanned files. This branch
            // returns early and never calls CopytoServer.
            if (OptionName == "ImportStatusupdate " || OptionName == "UpdateNetBankStatus" || OptionName == "UpdateStatuswithDate")
            {
                List<ListContainer> loStatusContainer = Serialization.Server.Deserialize(loUncompbytes) as List<ListContainer>;
                List<SCRptstatus> loStatuslst = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(loStatusContainer[0].ListItem, "")) as List<SCRptstatus>;
                // The first cell of this table is part of the status query. When the table has no
                // rows, the statuses keep their deserialized values and only the scanned files are
                // saved.
                DataTable loSourceTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable("", true);
                if (loSourceTable != null && loSourceTable.Rows.Count > 0)
                {
                    // Single quotes in voucher numbers are doubled so they can sit inside SQL
                    // string literals. A null voucher number is treated as an empty one here.
                    string lcVoucherList = "" + string.Join("", loStatuslst.Select(x => (x.CVOUCHERNUMBER ?? string.Empty).Replace("'", "''")).ToList()) + "";
                    // The query joins the firm number, the lookup cell, the voucher list and the
                    // first four characters of the financial year. Substring throws if the
                    // financial year is shorter than four characters.
                    string lcStatusQuery = "" + CurrUserObj.FirmNumber + "" + loSourceTable.Rows[0][0]?.ToString() + "" + lcVoucherList + "" + CurrUserObj.FinancialYear.Substring(0, 4) + "";
                    if (OptionName == "ImportStatusupdate ")
                        lcStatusQuery = "" + CurrUserObj.FirmNumber + "" + loSourceTable.Rows[0][0]?.ToString() + "" + lcVoucherList + "" + CurrUserObj.FinancialYear.Substring(0, 4) + "";
                    DataTable loUpdatedVouchers = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcStatusQuery, true);
                    // Resets every flag first, so that only the vouchers found by the query are
                    // marked as updated.
                    loStatuslst.ForEach(x => x.SourceUpdate = false);
                    foreach (SCRptstatus loStatus in loStatuslst)
                    {
                        // A status counts as found when any returned row matches its voucher
                        // number after both sides are trimmed.
                        if (loUpdatedVouchers.AsEnumerable().Where(x => x.Field<string>("").ToString().Trim() == loStatus.CVOUCHERNUMBER.Trim()).Count() > 0)
                        {
                            loStatus.SourceUpdate = true;
                            loStatus.CSUCCESS = "";
                        }
                        else
                        {
                            loStatus.CSUCCESS = "";
                        }
                    }
                }
                // The scanned-file zip is written into the download folder and extracted. Each
                // extracted file is then read fully into memory, in the order the extractor lists
                // them, and saved together with the status list.
                string lcZipFile = bllBase.getFileName() + "";
                File.WriteAllBytes(bllBase.getDownloadPath("", false) + lcZipFile, Compressor.getUncompressByteArray(loStatusContainer[1].ListItem, ""));
                List<string> loExtractedFiles = Compressor.ExtractZipFile(bllBase.getDownloadPath("", false) + lcZipFile, "", "");
                List<byte[]> loScannedFiles = new List<byte[]>();
                foreach (string lcExtractedFile in loExtractedFiles)
                {
                    loScannedFiles.Add(File.ReadAllBytes(lcExtractedFile));
                }
                new DAL.DALPaymentImport(CurrUserObj).UpdateScannedVoucher(loStatuslst, loScannedFiles, OptionName);
                return Compressor.Execute<List<SCRptstatus>>(loStatuslst, true, false, "");
            }
            // Payment-style options deserialize SCPaymentImport rows. When OptionName matches none
            // of the three groups, no .dat is written and lcFileName keeps its initial value for
            // CopytoServer.
            if (OptionName == Constants.ImportNetbanking || OptionName == "CMSChqReissue" || OptionName == bllCommon.optPayment || OptionName == "CMSStopPmt")
            {
                loPaymentlst = (List<SCPaymentImport>)Server.Deserialize(loUncompbytes);
                lcFileName = GenerateDAT(loPaymentlst);
            }
            else if (OptionName == Constants.PartialPayment || OptionName == Constants.importjv || OptionName == Constants.JVonlPayment)
            {
                loJvImport = (List<ScJvImport>)Server.Deserialize(loUncompbytes);
                lcFileName = GenerateJVDAT(loJvImport);
            }
            else if (OptionName == Constants.ImportRecphase || OptionName == Constants.importReceipt)
            {
                loReceiptImport = (List<ScReciptImport>)Server.Deserialize(loUncompbytes);
                lcFileName = GenerateRecpDAT(loReceiptImport);
            }
            // Stays null when no detail file name is given, and CopytoServer then receives no
            // client list.
            List<PayDetFundTransBankSel> loFilteredclient = null;
            if (!string.IsNullOrWhiteSpace(PayDetFileName))
            {
                // A named detail file must already be in the download folder; a missing file
                // aborts the import before any DAL call.
                if (!File.Exists(bllBase.getDownloadPath("", false) + PayDetFileName))
                {
                    throw new Exception("Expected Encrypted Payment Detail file not received with the bulk settlement file");
                }
               
                // For JV online payments the detail file holds the PayDetFundTransBankSel list
                // directly, not wrapped in containers. Each client row takes the voucher number of
                // the first JV row with the same trimmed client code.
                if(OptionName== Constants.JVonlPayment)
                {
                    byte[] infundtransData = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + PayDetFileName);
                    byte[] infundtransloUncompbytes = Compressor.getUncompressByteArray(infundtransData, "");
                    loFilteredclient = Serialization.Server.Deserialize(infundtransloUncompbytes) as List<PayDetFundTransBankSel>;
                    loFilteredclient.ForEach(Item => {
                      ScJvImport Match =loJvImport.Where(x => x.icclientcode.Trim() == Item.CCLIENTCODE.Trim()).FirstOrDefault();
                            if (Match != null)
                            {
                                Item.CVOUCHERSERIES= Match.icvoucherno;
                            }
                     });
                }
                else if (tbFileterd)
                {
                    // Filtered mode reads the container-wrapped file. Matching happens only for
                    // rows with FILTERED set to Yes, and the list is then cut down to those rows.
                    // For example, with three client rows of which two are Yes, two rows go to the
                    // DAL, each with the voucher number of the first payment row for its client.
                    loFilteredclient = getLstFromBrFundtransFile(PayDetFileName);
                    loFilteredclient.ForEach(Item => {
                        SCPaymentImport Match = loPaymentlst.Where(x => x.icclientcode.Trim() == Item.CCLIENTCODE.Trim() && Item.FILTERED == Constants.Yes).FirstOrDefault();
                        if (Match != null)
                        {
                            Item.CVOUCHERSERIES = Match.icvoucherno;
                        }
                    });
                    List<PayDetFundTransBankSel> Filteredlistclientcode = loFilteredclient.Where(x => x.FILTERED == Constants.Yes).ToList();
                    loFilteredclient = new List<PayDetFundTransBankSel>(Filteredlistclientcode);
                }
                else
                {
                    // Unfiltered mode keeps every detail row. Rows with no matching payment client
                    // keep the CVOUCHERSERIES they arrived with.
                    loFilteredclient = getLstFromBrFundtransFile(PayDetFileName);                    
                loFilteredclient.ForEach(Item => {
                    SCPaymentImport Match = loPaymentlst.Where(x => x.icclientcode.Trim() == Item.CCLIENTCODE.Trim() ).FirstOrDefault();
                    if (Match != null)
                    {
                            Item.CVOUCHERSERIES = Match.icvoucherno;
                        }
                });
                }
            }

            // The main import call. nBatchNo comes back from the DAL and decides whether the
            // payment XML step below runs.
            DataTable ldtImportResult = new DAL.DALPaymentImport(CurrUserObj).CopytoServer(lcFileName, bllCommon.filedirectory(CurrUserObj), OptionName, out nBatchNo, icmainfilename, loFilteredclient, PaymentType, tcPayxmlFile, "");
            // Plain payments that produced a batch are also written as XML and saved through
            // PaymentReq_Save, which overwrites nBatchNo with its own out value.
            if (OptionName == bllCommon.optPayment && loPaymentlst.Count > 0 && nBatchNo > 0)
            {
                XmlFileWriter.ListToXml<SCPaymentImport>(loPaymentlst, "");
                string loTableName = "SCPYMNETBANK";
                int tnproductcode = loPaymentlst[0].lnSubProductcode;
                bool lbRetvalue = new DALPaymentImport(CurrUserObj).PaymentReq_Save(bllBase.getDownloadPath("", false) + Constants.PaymentUploadXML, tnproductcode, loTableName, out nBatchNo);
            }
            List<string> Fnames = new List<string>();
            byte[] voucherfiles = null;   
            List<ListContainer> loMergecompfile = new List<ListContainer>();
            // For partial payments, row 0's CVOUCHERNUMBER is pipe-separated. Segment 1, and
            // segment 3 when present, are file names in the download folder. For example,
            // "a|x.pdf|b|y.pdf" splits into four parts, so x.pdf and y.pdf are zipped. Without a
            // non-blank segment 1, the status list is returned instead.
            if (OptionName == Constants.PartialPayment && ldtImportResult.Columns.Contains("CVOUCHERNUMBER"))
            {
                if (!string.IsNullOrWhiteSpace(ldtImportResult.Rows[0]["CVOUCHERNUMBER"].ToString()) && ldtImportResult.Rows[0]["CVOUCHERNUMBER"].ToString().Contains("|") && ldtImportResult.Rows[0]["CVOUCHERNUMBER"].ToString().Split('|').Length>1 && !string.IsNullOrWhiteSpace(ldtImportResult.Rows[0]["CVOUCHERNUMBER"].ToString().Split('|')[1]))
               {
                    Fnames.Add(bllBase.getDownloadPath("", false) + ldtImportResult.Rows[0]["CVOUCHERNUMBER"].ToString().Split('|')[1]);
                    if (ldtImportResult.Rows[0]["CVOUCHERNUMBER"].ToString().Split('|').Length > 3)
                        Fnames.Add(bllBase.getDownloadPath("", false) + ldtImportResult.Rows[0]["CVOUCHERNUMBER"].ToString().Split('|')[3]);
                }
                if (Fnames != null && Fnames.Count > 0)
                {
                    // The voucher zip is wrapped as the single container of a compressed list and
                    // returned at once, so the reversal-status update below does not run on this
                    // path.
                    Model.clsZipFile clsvoucher = Compressor.createZip(bllBase.getFileName(), Fnames.ToArray());
                    voucherfiles = clsvoucher.ZipStream;
                    loMergecompfile = Compressor.AddCollection(new byte[][] { voucherfiles });
                    return Compressor.Execute<List<ListContainer>>(loMergecompfile, true, false, "");
                }
            }

            // The refund-status message is kept only in a local variable and is not part of the
            // returned result.
            if (lbReversalpayment)
            {
                strMessage = new DAL.DALPaymentImport(CurrUserObj).UpdateRefundstatusinCCM(loPaymentlst);
            }
            // Default result: every DAL row mapped to a status record, serialized and compressed.
            return Compressor.Execute<List<SCRptstatus>>(FillPaymentStatus(ldtImportResult), true, false, "");
        }

        /// <summary>
        /// The detail file decompresses to a list of containers, and the third one (index 2) holds
        /// the compressed client list. The method throws if the file holds fewer than three
        /// containers.
        /// </summary>
        private List<PayDetFundTransBankSel> getLstFromBrFundtransFile(string PayDetFileName)
        {
            byte[] infundtransData = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + PayDetFileName);
            byte[] infundtransloUncompbytes = Compressor.getUncompressByteArray(infundtransData, "");
            List<ListContainer> result = Serialization.Server.Deserialize(infundtransloUncompbytes) as List<ListContainer>;
            return Serialization.Server.Deserialize(Compressor.getUncompressByteArray(result[2].ListItem, "")) as List<PayDetFundTransBankSel>;
        }

        /// <summary>
        /// Writes one comma-separated line for each row with inSelected equal to 1, each line
        /// ending in a comma, with dates as yyyyMMdd. Fields are positional, so their order must
        /// stay as it is for the importer that reads the file. A blank ModeofTransfer is written as
        /// NA.
        /// </summary>
        public string GenerateDAT(List<SCPaymentImport> loPaymentlst)
        {
            string lcFileName = string.Empty;
            string exportStr = string.Empty;
            string paymentType = string.Empty;
            exportStr = string.Join(Environment.NewLine, loPaymentlst.Where(x => x.inSelected == 1).ToList().Select(p => p.icvoucherno + "," + p.idvoucherdate.ToString(@"yyyyMMdd") + "," + p.icbankcode + "," + p.icexchange + "," + p.icbranchcode + "," + p.icchequeno + "," + p.inamount + "," + p.icdrcrindicator + "," + p.iccontraentry + "," + p.icclientcode + ","
            + p.infundamount + "," + p.iccrdrindicator + "," + p.icnarration1 + "," + p.icnarration2 + "," + p.icnarration3 + "," + p.icnarration4 + "," + p.icbankreco + "," + p.iccFiller + "," + p.iccFiller1 + "," + p.iccFiller2 + "," + p.iccFiller3 + "," + p.iccFiller4 + "," + p.icbounce + "," + paymentType + "," + p.icproductindicator + "," + p.icentryindicator + "," + paymentType + "," + p.lnSubProductcode + "," + (string.IsNullOrWhiteSpace(p.ModeofTransfer) ? "NA" : p.ModeofTransfer) + "," + p.cUTRnumber + "," + p.nPurposecode + ",").ToArray());
            System.IO.FileStream loFileStr;
            System.IO.StreamWriter loStreamwrite;
            // The name comes from local time with a 12-hour hour and no AM/PM marker.
            // FileMode.Create truncates an existing file, so a second call in the same second, or
            // at the same clock time twelve hours apart, replaces the earlier file.
            lcFileName = System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".dat";
            loFileStr = new System.IO.FileStream(bllBase.getDownloadPath("", false) + lcFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            loStreamwrite = new System.IO.StreamWriter(loFileStr);
            // WriteLine adds a final newline, so a list with no selected rows still produces a
            // file containing one empty line.
            loStreamwrite.WriteLine(exportStr);
            loStreamwrite.Close();
            loFileStr.Close();
            return lcFileName;
        }
        /// <summary>
        /// Same file pattern as GenerateDAT, with journal-voucher fields including exchange,
        /// settlement, book type, print charges and the invoice number and date.
        /// </summary>
        public string GenerateJVDAT(List<ScJvImport> loJvImport)
        {
            string lcFileName = string.Empty;
            string exportStr = string.Empty;
            string spacelap = System.Environment.NewLine;
            exportStr = string.Join(spacelap, loJvImport.Where(x => x.inSelected == 1).ToList().Select(p =>
            p.icvoucherno + "," + p.idvoucherdate.ToString(@"yyyyMMdd") + "," + p.icexchange + "," + p.insettlement + "," + p.icBookTypecode + "," + p.icbranchcode + "," + p.icspecialjv + "," + p.icclientcode + "," + p.inamount + "," + p.icdrcrindicator + "," + p.icnarration1 + "," + p.icnarration2 + "," + p.icnarration3 + "," + p.icnarration4 + "," + p.inentryindicator + "," + p.inproductcode + "," + p.insubproductcode + "," + p.inPrintChrg1 + "," + p.inPrintChrg2 + "," + p.inPrintChrg3 + "," + p.icMakerChecker + "," + p.icInvoiceNumber + "," + p.idInvoiceDate.ToString(@"yyyyMMdd") + ","
            ).ToArray());
            System.IO.FileStream loFileStr;
            System.IO.StreamWriter loStreamwrite;
            lcFileName = System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".dat";
            loFileStr = new System.IO.FileStream(bllBase.getDownloadPath("", false) + lcFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            loStreamwrite = new System.IO.StreamWriter(loFileStr);
            loStreamwrite.WriteLine(exportStr);
            loStreamwrite.Close();
            loFileStr.Close();
            return lcFileName;
        }
        /// <summary>
        /// Same file pattern for receipts. The transfer-mode column is S for CMS rows; otherwise it
        /// is P when AtomBankupdate is set, else ModeofTransfer, with OTHERS for a blank value.
        /// </summary>
        private string GenerateRecpDAT(List<ScReciptImport> loRecpImport)
        {
            string lcFileName = string.Empty;
            string exportStr = string.Empty;
            string spacelap = System.Environment.NewLine;
            exportStr = string.Join(spacelap, loRecpImport.Where(x => x.inSelected == 1).ToList().Select(p =>
            p.icVoucherNo + "," + p.idVoucherDate.ToString(@"yyyyMMdd") + "," + p.icBankCode + "," + p.icExchange + "," + p.icBranchCode + "," + p.icFiller + "," + p.inAmount + "," + p.icdrcrindicator + "," + p.icContraEntry + "," + p.icclientcode + "," + p.inDepositamount + "," + p.iccrdrindicator + "," + p.icnarration1 + "," + p.icnarration2 + "," + p.icnarration3 + "," + p.icnarration4 + "," + p.inBankReco + "," + p.icFiller2 + "," + p.lcAcBkCode + "," + p.icFiller3 + "," + p.icAccountNumber + "," + p.icReChqNum + "," + p.inChqBounStatus + "," + p.inFiller4 + ","
            + p.inProdCode + "," + p.inEntryIndicator + "," + p.inEntryUID + "," + (!p.isCms ?(p.AtomBankupdate?"P":(string.IsNullOrWhiteSpace(p.ModeofTransfer)?"OTHERS": p.ModeofTransfer)): "S") + "," + p.cUtrnumber + "," + p.nPurposecode + ",").ToArray());
            System.IO.FileStream loFileStr;
            System.IO.StreamWriter loStreamwrite;
            lcFileName = System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".dat";
            loFileStr = new System.IO.FileStream(bllBase.getDownloadPath("", false) + lcFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            loStreamwrite = new System.IO.StreamWriter(loFileStr);
            loStreamwrite.WriteLine(exportStr);
            loStreamwrite.Close();
            loFileStr.Close();
            return lcFileName;
        }

        /// <summary>
        /// Only builds SELECT text made of literal columns; it does not run the query. The firm
        /// number is trimmed and the cheque number has its quotes doubled. The amount uses
        /// double.ToString in the current culture, so 1500.5 gives 1500.5 under an invariant or
        /// English culture.
        /// </summary>
        public string QuiryRecReq(string lcChequno, double lnAmt)
        {

            string lcApproveMesageReconnect = string.Empty;
            lcApproveMesageReconnect = lcApproveMesageReconnect + " SELECT '" + "02" + "' as NTRANTYPE, '" + "0110" + "' AS CMESGTYPE,";
            lcApproveMesageReconnect = lcApproveMesageReconnect + "'" + "383200" + "' as CPCODE, '" + "000000" + "' as CSTAN, '" + "00000000" + "' as CRETREFNUM,'" + "00" + "' as CRESPCODE,'" + "00" + "' as CFILLER";
            lcApproveMesageReconnect = lcApproveMesageReconnect + ",'"+ CurrUserObj.FirmNumber.Trim() + "' as CMERCHANTID";
            lcApproveMesageReconnect = lcApproveMesageReconnect + ",'"+ (lcChequno ?? string.Empty).Replace("'", "''") + "' AS CCUSTOMERID,'"+ lnAmt.ToString() + "' AS CTXNAMT";
            lcApproveMesageReconnect = lcApproveMesageReconnect + ",'" + "136" + "' AS INDUSTRYCODE,";
            lcApproveMesageReconnect = lcApproveMesageReconnect + "'" + "048.01" + "' AS MESSTOY,";
            lcApproveMesageReconnect = lcApproveMesageReconnect + "'" + "224" + "' AS CCURRENCYCODE";
            return lcApproveMesageReconnect;

        }
        /// <summary>
        /// Appends the query text to RecStatusupdate.txt in the download folder, then runs it. Any
        /// failure, including a query that returns no rows, returns a one-item list with the
        /// original request and the exception message in Error.
        /// </summary>
        private List<ModrecrequestImpSC> uploadrecmis(ModrecrequestImpSC item)
        {
            List<ModrecrequestImpSC> lstmodRecreq = new List<ModrecrequestImpSC>();
            DataTable dt = new DataTable();
            try
            {
                string lcApproveMesageReconnect = QuiryRecReq(item.CCHEQUENO, item.NAMOUNTREQUESTED);
                string lcFileNameImport = bllBase.getDownloadPath("", false) + "RecStatusupdate.txt";
                System.IO.StreamWriter loSW = new System.IO.StreamWriter(lcFileNameImport, true);
                loSW.WriteLine(lcApproveMesageReconnect);
                loSW.Close();
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcApproveMesageReconnect, true);

                if (dt != null && dt.Rows.Count > 0)
                {
                    lstmodRecreq = DataTable2Collection(dt, item.REEMARK1, item.REEMARK2, item.REEMARK3, item.REEMARK4);
                    
                   }
                else
                {
                    throw new Exception("Error");
                }
                return lstmodRecreq;
            }
            catch (Exception ex)
            {
                item.Error = ex.Message;
                lstmodRecreq.Add(item);
                return lstmodRecreq;
            }
        }
        /// <summary>
        /// Decompresses and deserializes the request list, then processes items one at a time.
        /// Failed and successful results are gathered in input order into one compressed container.
        /// </summary>
        public Model.clsZipFile getRecReqMIS(byte[] _RecMIS)
        {
            List<ModrecrequestImpSC> lstmod = new List<ModrecrequestImpSC>();
            List<ModrecrequestImpSC> lststatus = new List<ModrecrequestImpSC>();

            
            byte[] loUncompbytes = Compressor.getUncompressByteArray(_RecMIS, "");
            lstmod = Server.Deserialize(loUncompbytes) as List<ModrecrequestImpSC>;


            foreach (ModrecrequestImpSC item in lstmod)
            {
                lststatus.AddRange(uploadrecmis(item));
            }

            _ListResultsNSE.Add(new ListContainer { ListItem = Compressor.ExeByte<List<ModrecrequestImpSC>>(lststatus, "") });
            return Compressor.Execute<List<ListContainer>>(_ListResultsNSE, true, false, "");
        }
        /// <summary>
        /// Every column is optional: a missing column gives zero or an empty string. Dates that are
        /// missing or equal to the minimum date value become null. The four remarks from the
        /// request are copied onto every returned row, and each row's Error is set to Success.
        /// </summary>
        private List<ModrecrequestImpSC> DataTable2Collection(DataTable dataTable, string REEMARK1, string REEMARK2, string REEMARK3, string REEMARK4)
        {
            List<ModrecrequestImpSC> list = null;
            try
            {
                list = dataTable.AsEnumerable().Select(dataRow => new ModrecrequestImpSC
                {
                    NTOKENNUMBER = dataTable.Columns.Contains("NTOKENNUMBER") ? bllBase.Int64(dataRow["NTOKENNUMBER"]) : 0,
                    DREQUESTDATE = !dataTable.Columns.Contains("DREQUESTDATE") || bllBase.DateTime(dataRow["DREQUESTDATE"]) == Convert.ToDateTime("01-01-0001 00:00:00") ? (DateTime?)null : Convert.ToDateTime(dataRow["DREQUESTDATE"]),
                    CCLIENTCODE = dataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(dataRow["CCLIENTCODE"], true) : string.Empty,
                    NREQCODE = dataTable.Columns.Contains("NREQCODE") ? bllBase.Int32(dataRow["NREQCODE"]) : 0,
                    CDEPOSITMODE = dataTable.Columns.Contains("CDEPOSITMODE") ? bllBase.String(dataRow["CDEPOSITMODE"], true) : string.Empty,
                    CCHEQUENO = dataTable.Columns.Contains("CCHEQUENO") ? bllBase.String(dataRow["CCHEQUENO"], true) : string.Empty,
                    CPIFNO = dataTable.Columns.Contains("CPIFNO") ? bllBase.String(dataRow["CPIFNO"], true) : string.Empty,
                    NAMOUNTREQUESTED = dataTable.Columns.Contains("NAMOUNTREQUESTED") ? bllBase.Double(dataRow["NAMOUNTREQUESTED"]) : 0,
                    CBANKCODE = dataTable.Columns.Contains("CBANKCODE") ? bllBase.String(dataRow["CBANKCODE"], true) : string.Empty,
                    CFIRMBANK = dataTable.Columns.Contains("CFIRMBANK") ? bllBase.String(dataRow["CFIRMBANK"], true) : string.Empty,
                    CSTATUS = dataTable.Columns.Contains("CSTATUS") ? bllBase.String(dataRow["CSTATUS"], true) : string.Empty,
                    CMAKERCHEQUER = dataTable.Columns.Contains("CMAKERCHEQUER") ? bllBase.String(dataRow["CMAKERCHEQUER"], true) : string.Empty,
                    CENTRYDONEBY = dataTable.Columns.Contains("CENTRYDONEBY") ? bllBase.String(dataRow["CENTRYDONEBY"], true) : string.Empty,
                    DENTRYDONEON = !dataTable.Columns.Contains("DENTRYDONEON") || bllBase.DateTime(dataRow["DENTRYDONEON"]) == Convert.ToDateTime("01-01-0001 00:00:00") ? (DateTime?)null : Convert.ToDateTime(dataRow["DENTRYDONEON"]),
                    CENTRYMACHINEIP = dataTable.Columns.Contains("CENTRYMACHINEIP") ? bllBase.String(dataRow["CENTRYMACHINEIP"], true) : string.Empty,
                    CCHECKEDBY = dataTable.Columns.Contains("CCHECKEDBY") ? bllBase.String(dataRow["CCHECKEDBY"], true) : string.Empty,
                    DCHECKEDON = !dataTable.Columns.Contains("DCHECKEDON") || bllBase.DateTime(dataRow["DCHECKEDON"]) == Convert.ToDateTime("01-01-0001 00:00:00") ? (DateTime?)null : Convert.ToDateTime(dataRow["DCHECKEDON"]),
                    CCHECKEDMACHINEIP = dataTable.Columns.Contains("CCHECKEDMACHINEIP") ? bllBase.String(dataRow["CCHECKEDMACHINEIP"], true) : string.Empty,
                    CBANKACCOUNTNUMBER = dataTable.Columns.Contains("CBANKACCOUNTNUMBER") ? bllBase.String(dataRow["CBANKACCOUNTNUMBER"], true) : string.Empty,
                    NBANKRECO = dataTable.Columns.Contains("NBANKRECO") ? bllBase.Int32(dataRow["NBANKRECO"]) : 0,
                    NENTRYNUMBER = dataTable.Columns.Contains("NENTRYNUMBER") ? bllBase.Int64(dataRow["NENTRYNUMBER"]) : 0,
                    CSIGNSTATUS = dataTable.Columns.Contains("CSIGNSTATUS") ? bllBase.String(dataRow["CSIGNSTATUS"], true) : string.Empty,
                    CVOUCHER = dataTable.Columns.Contains("CVOUCHER") ? bllBase.String(dataRow["CVOUCHER"], true) : string.Empty,
                    CREJECTREASON = dataTable.Columns.Contains("CREJECTREASON") ? bllBase.String(dataRow["CREJECTREASON"], true) : string.Empty,
                    CIMAGECHECKEDBY = dataTable.Columns.Contains("CIMAGECHECKEDBY") ? bllBase.String(dataRow["CIMAGECHECKEDBY"], true) : string.Empty,
                    DIMAGECHECKEDON = !dataTable.Columns.Contains("DIMAGECHECKEDON") || bllBase.DateTime(dataRow["DIMAGECHECKEDON"]) == Convert.ToDateTime("01-01-0001 00:00:00") ? (DateTime?)null : Convert.ToDateTime(dataRow["DIMAGECHECKEDON"]),
                    CENTRYDONEAT = dataTable.Columns.Contains("CENTRYDONEAT") ? bllBase.String(dataRow["CENTRYDONEAT"], true) : string.Empty,
                    CREALIZATIONSTATUS = dataTable.Columns.Contains("CREALIZATIONSTATUS") ? bllBase.String(dataRow["CREALIZATIONSTATUS"], true) : string.Empty,
                    CCLIENTNAME = dataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(dataRow["CCLIENTNAME"], true) : string.Empty,
                    BRANCHCODE = dataTable.Columns.Contains("BRANCHCODE") ? bllBase.String(dataRow["BRANCHCODE"], true) : string.Empty,
                    CBANKNAME = dataTable.Columns.Contains("CBANKNAME") ? bllBase.String(dataRow["CBANKNAME"], true) : string.Empty,
                    CREQUESTTYPE = dataTable.Columns.Contains("CREQUESTTYPE") ? bllBase.String(dataRow["CREQUESTTYPE"], true) : string.Empty,
                    REEMARK1 = REEMARK1,
                    REEMARK2 = REEMARK2,
                    REEMARK3 = REEMARK3,
                    REEMARK4 = REEMARK4,
                    Error = "Success"
                }).ToList<ModrecrequestImpSC>();
            }
            finally
            {
            }
            return list;
        }
        /// <summary>
        /// Unlike DataTable2Collection, this requires all four columns, and indexing a missing one
        /// throws. DBNull values become an empty string or zero, and SourceUpdate always starts
        /// false.
        /// </summary>
        public List<SCRptstatus> FillPaymentStatus(DataTable vDataTable)
        {
            List<SCRptstatus> list = null;

            try
            {
                list = vDataTable.AsEnumerable().Select(dataRow => new SCRptstatus
                {
                    CVOUCHERNUMBER = dataRow["CVOUCHERNUMBER"] == System.DBNull.Value ? "" : bllBase.String(dataRow["CVOUCHERNUMBER"], true),
                    CDESCRIPTION = dataRow["CDESCRIPTION"] != System.DBNull.Value ? bllBase.String(dataRow["CDESCRIPTION"], true) : "",
                    CVALUE = dataRow["CVALUE"] != System.DBNull.Value ? bllBase.String(dataRow["CVALUE"], true) : "",
                    NSUCCESS = dataRow["NSUCCESS"] != System.DBNull.Value ? bllBase.Int32(dataRow["NSUCCESS"]) : 0,
                    SourceUpdate = false
                }).ToList();
            }
            finally
            {
            }
            return list;
        }
    }
}
