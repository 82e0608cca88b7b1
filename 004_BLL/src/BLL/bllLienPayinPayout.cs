/*
 * Builds lien download, pay-in and payout outputs for the current user and returns them as
 * compressed packages. Asianlien and Hrrtlien each run a DAL routine that writes text files and
 * returns a DataTable. Each then zips those files together with a list mapped from that table.
 * Asianlien can also send the debit and credit files over ISO8583 and rebuild the receipt and
 * payment files from the approved responses, through LienVouchEntry, CreateVoucher and
 * generateNarrationcode. LienPayinPayoutDetails gathers lookup lists plus the per-user grid
 * settings that SaveLienGridValue writes to a .def file named by firm number and user name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic;

namespace BLL
{
    /// <summary>
    /// This is for various purpose of lien
    /// </summary>
    public class bllLienPayinPayout : BllDisposable
    {
        /// <summary>
        /// user object.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Initiliser for current user.
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public bllLienPayinPayout(Model.modUser vCurrUserObj)
        {
            // The stored user supplies the firm number, user name and financial year used in
            // setting file names and narration queries, and is handed to each DAL and BLL object
            // this class creates.
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// save (lien-payin-payout) grid settings choices in .def file
        /// </summary>       
        /// <param name="loParam">previouslly saved grid settings</param>
        public void SaveLienGridValue(List<Model.LienPayinPayoutSC> loParam)
        {
            // Ensures the LienPayinPayoutDefaultSetting folder exists under the application base
            // directory before the .def file is written.
            bllBase.FolderCreater(AppDomain.CurrentDomain.BaseDirectory + "\\Setting\\LienPayinPayoutDefaultSetting");
            // Clears the NSELECT flag on each item before serialising, so the stored settings
            // carry no row selection.
            loParam.ForEach(p => p.NSELECT = false);
            // Serialization.Server turns the whole list into one byte array;
            // LienPayinPayoutDetails reads it back with the matching Deserialize and casts it to
            // the same list type, so the element type must stay compatible with files already
            // saved.
            var serializeData = Serialization.Server.Serialize(loParam);
            // The file is named firm number, hyphen, user name, e.g. firm 01 and user admin give
            // 01-admin.def, so each user of a firm keeps one settings file and WriteAllBytes
            // replaces any earlier one.
            System.IO.File.WriteAllBytes(string.Format(@"{0}Setting\\LienPayinPayoutDefaultSetting\\{1}-{2}.def", bllBase.getDefSettingPath(), CurrUserObj.FirmNumber, CurrUserObj.UserName), serializeData);
        }

        /// <summary>
        /// Billing Lien download method.
        /// </summary>
        /// <param name="tcClientcode">client code</param>
        /// <param name="tdFinancestartdate">financial startdate</param>
        /// <param name="tdFinanceenddate"> financial todate</param>
        /// <param name="tdProjstartdate">projected startdate</param>
        /// <param name="tdProjenddate">projected todate</param>
        /// <param name="tdProj1startdate">projected 1 startdate</param>
        /// <param name="tdProj1enddate">projected 1 todate</param>
        /// <param name="tnEntirecompanies">evaluate entire company positions</param>
        /// <param name="tnIgnorecredit">0 or 1</param>
        /// <param name="tcBankcode">bank code</param>
        /// <param name="tcFilepath">file path</param>
        /// <param name="tcBankformat">bank format</param>
        /// <param name="tdTodaydate">today date</param>
        /// <param name="tcPayseries">payment series</param>
        /// <param name="tcExchangecode">exchange code</param>
        /// <param name="tcPaymentline1">payment line 1</param>
        /// <param name="tcPaymentline2">payment line 2</param>
        /// <param name="tcPaymentline3">payment line 3</param>
        /// <param name="tcPaymentline4">payment line 4</param>
        /// <param name="tdVoucherdate">voucher date</param>
        /// <param name="tcCashbankcode">cash bank code</param>
        /// <param name="tcTransferbankacctno">transfer bank account no</param>
        /// <param name="tcReceiptline1">receipt line 1</param>
        /// <param name="tcReceiptline2">receipt line 2</param>
        /// <param name="tcReceiptline3">receipt line 3</param>
        /// <param name="tcReceiptline4">receipt line 4</param>
        /// <param name="tcCompanybankacctno">company bank A/c No.</param>
        /// <param name="tcLoginname">login name</param>
        /// <param name="tcLoginpassword">login password</param>
        /// <param name="tcServername">server name</param>
        /// <param name="tcDatabasename">database name</param>
        /// <param name="tcRecseries">receiving series</param>
        /// <param name="tcLienfile">lien file</param>
        /// <param name="tcBankBranchcode">bank branch code</param>
        /// <param name="tnIgnoremarginac">ignore margin account</param>
        /// <param name="tcFirmFilter">firm filter</param>
        /// <param name="tcIpaddress">IP Address</param>
        /// <param name="tcPortnumber">port number</param>
        /// <param name="tnLientodebit">Debit the clients to the extent of their lien balances</param>
        /// <param name="mRecPayContainer"> The Receipt and payment Dataset records</param>
        /// <param name="tlISO8583">ISO8583</param>
        /// <param name="tcMarkLienFile">marklien file</param>
        /// <param name="lbBob">bob is from frm_billing from form load checkcontrol - getBobDetails()</param>
        /// <param name="lbSelveto">selveto is from frm_billing from form load checkcontrol - getBobDetails()</param>
        /// <param name="tnPurpose">Purpose of Recpayment id </param>
        /// <returns></returns>
        public Model.clsZipFile Asianlien(string tcClientcode, DateTime tdFinancestartdate, DateTime tdFinanceenddate, DateTime tdProjstartdate, DateTime tdProjenddate,
                                            DateTime tdProj1startdate, DateTime tdProj1enddate, int tnEntirecompanies, int tnIgnorecredit, string tcBankcode, string tcFilepath,
                                            string tcBankformat, DateTime tdTodaydate, string tcPayseries, string tcExchangecode, string tcPaymentline1,
                                            string tcPaymentline2, string tcPaymentline3, string tcPaymentline4, DateTime tdVoucherdate, string tcCashbankcode,
                                            string tcTransferbankacctno, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4,
                                            string tcCompanybankacctno, string tcLoginname, string tcLoginpassword, string tcServername, string tcDatabasename,
                                            string tcRecseries, string tcLienfile, string tcBankBranchcode, int tnIgnoremarginac, string tcFirmFilter, string tcIpaddress, string tcPortnumber, int tnLientodebit,
                                            out List<Model.ListContainer> mRecPayContainer, bool tlISO8583, string tcMarkLienFile, bool lbBob, bool lbSelveto, int tnPurpose,
                                            out string tcDebitfile, out string tcCreditfile, int tnPickupentirelien)
        {
            // Both paths are filled by the DAL call below and name the receipt and payment files
            // that go into the zip and into mRecPayContainer, and that LienVouchEntry rewrites on
            // the ISO8583 path.
            string lcTableRecFile;
            string lcTablePayFile;
            Model.clsZipFile oFile = new Model.clsZipFile();
            // The out parameters get a value up front; the DAL call later overwrites both with the
            // debit and credit file paths it produced.
            tcDebitfile = string.Empty;
            tcCreditfile = string.Empty;
            // The caller's file path argument is discarded here; the DAL is always given the
            // download folder instead.
            tcFilepath = bllBase.getDownloadPath("");
            // A supplied lien file name becomes a path inside the download folder, and
            // DownloadFilePath throws UnauthorizedAccessException if the name resolves outside it.
            if (!string.IsNullOrWhiteSpace(tcLienfile))
                tcLienfile = DownloadFilePath(tcLienfile);

            #region Lien-files incase of entire lien positions
            // When the entire lien is to be picked up and a mark lien file is given, a new lien
            // file is generated from it and replaces any lien file path resolved above.
            if (tnPickupentirelien == 1 && !string.IsNullOrWhiteSpace(tcMarkLienFile))
            {
                IEnumerable<string> lienFileObj = System.IO.File.ReadLines(DownloadFilePath(tcMarkLienFile));
                // The generated lien file gets a fresh name from getFileName in the Temp folder
                // under the download path.
                tcLienfile = bllBase.getDownloadPath("") + "\\Temp\\" + bllBase.getFileName() + ".txt";

                foreach (string item in lienFileObj)
                {
                    // Each line must have at least two comma-separated fields, or reading
                    // pmitem[1] throws IndexOutOfRangeException; fields after the second are
                    // ignored.
                    string[] pmitem = item.Split(',');
                    // Writes D followed by the first two fields with nothing between them, e.g.
                    // the line ABC,500 becomes DABC500; AppendAllText creates the file on the
                    // first line and appends after that.
                    System.IO.File.AppendAllText(tcLienfile, $"D{pmitem[0]}{pmitem[1]}{Environment.NewLine}");
                }
            }
            #endregion
            // The DAL routine gets the resolved lien file and the download path. It returns the
            // rows for the client list and hands back the receipt, payment, debit and credit file
            // paths through its out parameters.
            DataTable SegmentData = new DAL.dalLienPayinPayout(CurrUserObj).Asianlien(tcClientcode, tdFinancestartdate, tdFinanceenddate, tdProjstartdate, tdProjenddate,
                                                tdProj1startdate, tdProj1enddate, tnEntirecompanies, tnIgnorecredit, tcBankcode, tcFilepath,
                                                tcBankformat, tdTodaydate, tcPayseries, tcExchangecode, tcPaymentline1,
                                                tcPaymentline2, tcPaymentline3, tcPaymentline4, tdVoucherdate, tcCashbankcode,
                                                tcTransferbankacctno, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4,
                                                tcCompanybankacctno, tcLoginname, tcLoginpassword, tcServername, tcDatabasename,
                                                tcRecseries, tcLienfile, tcBankBranchcode, tnIgnoremarginac, tcFirmFilter, out lcTableRecFile, out lcTablePayFile,
                                                out tcDebitfile, out tcCreditfile, tcIpaddress, tcPortnumber, tnLientodebit, lbBob, lbSelveto, tnPurpose, tnPickupentirelien);

            // This path is always passed to the zip below, but only the ISO8583 branch hands it to
            // CreateCSVFile.
            var PathDesc = bllBase.getDownloadPath("") + "\\Temp\\" + bllBase.getFileName() + "_01.txt";

            #region ISO8583
            if (tlISO8583)
            {
                // The ISO8583 request file is named with a fresh getFileName value and a .DAT
                // extension under the ISO8583due Sent folder.
                var ISOReqFIleName = bllBase.getDirPath(@"\ISO8583due\Sent\") + "\\" + bllBase.getFileName() + ".DAT";
                // The mark lien file is resolved here independently of the pickup branch above; a
                // blank name skips the folder check and yields the download path itself.
                tcMarkLienFile = DownloadFilePath(tcMarkLienFile);
                // A blank port becomes 0; a non-numeric port makes Convert.ToInt32 throw
                // FormatException before get8583File is called.
                var vcPort = !string.IsNullOrWhiteSpace(tcPortnumber) ? Convert.ToInt32(tcPortnumber) : 0;
                DataTable ISOResponce = new DataTable();
                // get8583File gets the debit and credit files produced by the DAL and fills
                // ISOResponce through its out parameter; LienVouchEntry later needs ResponseCode,
                // BillSplitID and Amount columns in that table.
                new ISO8583().get8583File(tcDebitfile, tcCreditfile, tcIpaddress,
                    vcPort, tcMarkLienFile, ISOReqFIleName, out ISOResponce, tcBankformat);

                // Vouchers are rebuilt only when the request file exists after the call; otherwise
                // the receipt and payment files keep the content the DAL wrote.
                if (System.IO.File.Exists(ISOReqFIleName))
                {
                    // The response table is also passed to XmlFileWriter.DataTableToXml under the
                    // name ISO8583_Response.
                    XmlFileWriter.DataTableToXml(ISOResponce, "ISO8583_Response", true);
                    // Argument mapping: the debit file is read as the receipt source and the
                    // credit file as the payment source, while the DAL's receipt and payment table
                    // files are the ones overwritten.
                    LienVouchEntry(ISOReqFIleName, tcDebitfile, tcCreditfile, tcRecseries, tcPayseries, tcCashbankcode,
                                   tcExchangecode, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4,
                                   tcPaymentline1, tcPaymentline2, tcPaymentline3, tcPaymentline4, lcTableRecFile,
                                   lcTablePayFile, ISOResponce, tnPurpose);
                }

                // The same label fills three name arguments of CreateCSVFile, which is given the
                // response table together with PathDesc.
                var file = "CreditsFailedDueToIsoTrans";
                var csvfile = bllCommon.CreateCSVFile(ISOResponce, "", PathDesc, file,
                                                    file, file, "MobileNo", "Description", true,
                                                    "", "", "", true, false, "", false);
            }
            #endregion

            // The zip is built after LienVouchEntry, so on the ISO8583 path it takes the rewritten
            // receipt and payment files; createZip is given the receipt, payment, debit, credit
            // and PathDesc paths in that order.
            var zipData = new List<Model.clsZipFile>();
            var zipFile = Compressor.createZip(bllBase.getFileName(), new[]
                    {
                        lcTableRecFile, lcTablePayFile, tcDebitfile, tcCreditfile, PathDesc
                    });
            zipData.Add(zipFile);

            var clientDataset = new List<Model.ListContainer>();

            // The out list carries the raw bytes of the receipt file first and the payment file
            // second; like the zip, they are read after any ISO8583 rewrite.
            mRecPayContainer = new List<Model.ListContainer>();
            mRecPayContainer.Add(new Model.ListContainer()
            {
                ListItem = Compressor.ConvertFileToByteArr(lcTableRecFile)
            });
            mRecPayContainer.Add(new Model.ListContainer()
            {
                ListItem = Compressor.ConvertFileToByteArr(lcTablePayFile)
            });

            // The returned package combines the zip stream with the serialised list that
            // ConvertDatatableToListLienSC maps from the DAL rows.
            clientDataset = Compressor.AddCollection(zipFile.ZipStream,
                                                    Compressor.ExeByte(
                                                    ConvertDatatableToListLienSC(SegmentData), ""));

            return Compressor.Execute(clientDataset, true);
        }
        /// <summary>
        /// Rewrites the receipt and payment files from ISO8583 responses. All source lines are read
        /// first, then both output files are truncated. One voucher line is then written for each
        /// distinct BillSplitID whose rows have ResponseCode 000. Each line goes to the receipt
        /// output when the ID is found in the receipt source, or else to the payment output when
        /// found in the payment source.
        /// </summary>
        public void LienVouchEntry(string tcISOResFileName, string tcRecFile, string tcPayFile, string RecSeries,
                                    string PaySeries, string tcCashbankcode, string lcExchangecode, string tcReceiptline1,
                                    string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcPayline1, string tcPayline2,
                                    string tcPayline3, string tcPayline4, string lcReceiptfile, string lcPaymentfile, DataTable IsoData, int tnPurpose)
        {
            // Read the data from respective file and create string list out of it
            var lcFile = System.IO.File.ReadAllLines(tcISOResFileName);
            // Source lines are loaded completely before the writers below open, so a source and an
            // output path may even be the same file.
            var recList = System.IO.File.ReadAllLines(tcRecFile).ToList();
            var payList = System.IO.File.ReadAllLines(tcPayFile).ToList();

            //Remove the content of receipt and payment file 
            StreamWriter sWriterReceipt = null;
            StreamWriter sWriterPayment = null;
            // Opening each StreamWriter creates or truncates its file, so from here the old
            // receipt and payment content is gone even if a later step throws.
            sWriterReceipt = new StreamWriter(lcReceiptfile);
            sWriterPayment = new StreamWriter(lcPaymentfile);
            try
            {

            string Ssubbrokercode = string.Empty;
            // Only approved rows are kept. If none has ResponseCode 000, CopyToDataTable throws
            // InvalidOperationException, the finally block closes both writers, and both output
            // files are left empty.
            IsoData = (from p in IsoData.AsEnumerable()
                       where p.Field<string>("ResponseCode") == "000"
                       select p).CopyToDataTable<DataRow>();

            // ToTable with distinct set to true gives one row per BillSplitID value, so each ID
            // produces at most one voucher line however many response rows it has.
            foreach (var apc in new DataView(IsoData).ToTable(true, "BillSplitID").AsEnumerable())
            {
                var BillSplitID = apc["BillSplitID"].ToString();
                var rec = from p in IsoData.AsEnumerable()
                            where p.Field<string>("BillSplitID") == BillSplitID
                            select p;
                // Sums Amount over this ID's approved rows and divides by 100, e.g. rows of 12500
                // and 7500 give 20000 / 100 = 200; a null Amount makes Field<double> throw.
                double TotalAmount = (rec.Select(p => (double)p.Field<double>("Amount"))).Sum() / 100;

                // The first line in each file that holds the ID as one of its "~"-delimited fields
                // after the first is used, and the fields used depend on that layout.
                var getRecDetails = recList.Where(p => p.Split('~').Skip(1).Contains(BillSplitID)).FirstOrDefault();
                // Matching is on an exact field value, so an ID that only appears inside a longer
                // field does not match; when several lines match, only the first is used.
                var getPayDetails = payList.Where(p => p.Split('~').Skip(1).Contains(BillSplitID)).FirstOrDefault();

                // The receipt source is checked first: an ID found in both source files only
                // produces a receipt voucher, and an ID found in neither produces nothing.
                if (!string.IsNullOrWhiteSpace(getRecDetails))
                {
                    var recarr = getRecDetails.Split(new string[] { "~" }, StringSplitOptions.None);
                    // Field 1 of the matching receipt line becomes the voucher reference and field
                    // 7 its CBM mode; a line with fewer than eight fields throws
                    // IndexOutOfRangeException.
                    sWriterReceipt.WriteLine(CreateVoucher(recarr[1], TotalAmount, tcCashbankcode, lcExchangecode, recarr[7], RecSeries,
                        "Receipt", tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4, "", "", tnPurpose));
                }
                else if (!string.IsNullOrWhiteSpace(getPayDetails))
                {
                    var payarr = getPayDetails.Split(new string[] { "~" }, StringSplitOptions.None);
                    // The payment layout differs: field 1 is again the reference but the CBM mode
                    // comes from field 5, so a payment line needs at least six fields.
                    sWriterPayment.WriteLine(CreateVoucher(payarr[1], TotalAmount, tcCashbankcode, lcExchangecode, payarr[5], PaySeries,
                        "Payment", tcPayline1, tcPayline2, tcPayline3, tcPayline4, "", "", tnPurpose));
                }

            }
            }
            finally
            {
            // Closing flushes the buffered lines to disk. The Close calls run even when an
            // exception is thrown.
            sWriterPayment.Close();
            sWriterReceipt.Close();
            }
        }

        /// <summary>
        /// Joins the download folder and a file name by plain string concatenation, so the folder
        /// value must end with a separator or the name must start with one. For non-blank names,
        /// both paths are resolved with Path.GetFullPath and the result must start with the folder
        /// path, ignoring case. For folder C:\dl\, the name a.txt gives C:\dl\a.txt and passes,
        /// while ..\x.txt resolves to C:\x.txt and throws UnauthorizedAccessException.
        /// </summary>
        private static string DownloadFilePath(string fileName)
        {
            var basePath = bllBase.getDownloadPath("");
            var combined = basePath + fileName;
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                // An empty base path is treated as the current directory. Trimming trailing
                // separators and adding exactly one turns both C:\dl and C:\dl\ into C:\dl\, so a
                // sibling such as C:\dlx\file fails the prefix test.
                var root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                               .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var full = Path.GetFullPath(combined);
                if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    throw new UnauthorizedAccessException("The file name must refer to a file in the download folder.");
            }
            // The combined string is returned as built, not the normalised full path from the
            // check.
            return combined;
        }

        /// <summary>
        /// Builds a narration code as BankCode, then Segment padded with spaces to at least five
        /// characters, then a company code zero-padded on the left to at least seven. CreateVoucher
        /// passes the voucher type as BankCode and the series as Segment. For example, Receipt and
        /// HR1 with the fallback company code give ReceiptHR1  000D000. PadRight and PadLeft never
        /// shorten, so longer inputs keep their full length.
        /// </summary>
        string generateNarrationcode(string BankCode, string Segment)
        {
            // Single quotes in Segment and BankCode are doubled so each value stays inside its SQL
            // string literal, and a null value becomes an empty literal.
            string ssql1 = @"select NextNarrationcode='"
                                            + CurrUserObj.FirmNumber + @"'
                                            + right(c_fy,2)
                                            + '" + CurrUserObj.FinancialYear + @"'
                                            + right(c_fy,2)
                                            + '" + (Segment ?? string.Empty).Replace("'", "''") + @"'";
            ssql1 += ",cBankcode='" + (BankCode ?? string.Empty).Replace("'", "''") + "'";
            // From this result only the CMPCODE column of the first row is read.
            var dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(ssql1);
            // "D000" is the fallback company code when the query returns no row, no CMPCODE
            // column, or an empty CMPCODE.
            var cmpCode = "D000";
            if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("CMPCODE") && !string.IsNullOrWhiteSpace(Convert.ToString(dt.Rows[0]["CMPCODE"])))
                cmpCode = Convert.ToString(dt.Rows[0]["CMPCODE"]);

            return BankCode + Segment.PadRight(5, ' ') + cmpCode.PadLeft(7, '0');
        }

        /// <summary>
        /// Formats one voucher as a single line of 27 fields separated by ~. In order they are:
        /// narration code, today's date as yyyyMMdd, cash bank code, exchange code, CBM mode,
        /// amount, branch code, false, reference, amount again, VolDate and the four narration
        /// lines. Then come 0, four empty fields, Y, an empty field, 0, Y, an empty field, HR and
        /// the purpose id. Every field is fixed by position, so adding or removing a ~ shifts all
        /// later fields.
        /// </summary>
        string CreateVoucher(string eReference, double TotalAmount, string cCashbankcode, string cExcode,
                             string CBMMode, string tcseries, string VoucherType, string loRecSesLine1,
                             string loRecSesLine2, string loRecSesLine3, string loRecSesLine4,
                             string BranchCode, string VolDate, int tnPurpose)
        {
            // Each voucher runs one database query for its narration code, so a run with many
            // BillSplitIDs issues one query per voucher line.
            var lcNarrationCode = generateNarrationcode(VoucherType, tcseries);
            var lcFlag = "false";
            var cSlip = "Y";
            var Ssubbrokercode = "Y";

            // The date field is the machine's current date, not an argument. TotalAmount uses
            // double's default formatting in the current culture, e.g. 200 or 12.5.
            string cCurr = lcNarrationCode + "~" + System.DateTime.Today.ToString("yyyyMMdd") + "~" + cCashbankcode
                            + "~" + cExcode + "~" + CBMMode + "~" + "" + TotalAmount
                            + "~" + BranchCode + "~" + lcFlag + "~" + eReference + "~" + TotalAmount
                            + "~" + VolDate + "~" + loRecSesLine1 + "~" + loRecSesLine2
                            + "~" + loRecSesLine3 + "~" + loRecSesLine4 + "~" + 0 + "~" + ""
                            + "~" + "~" + "~" + "~" + cSlip + "~"
                            + "~" + 0 + "~" + Ssubbrokercode + "~"
                            + "~" + "HR" + "" + "~" + tnPurpose;

            return cCurr;
        }

        /// <summary>
        /// HR Lien Download
        /// 1) HRTLIEN 2) HRTLDDM
        /// </summary>
        /// <param name="tcSegmenttype">segment type</param>
        /// <param name="tdFinancedate">Ect</param>
        /// <param name="tdTodaydate">CBM Receiptdate</param>
        /// <param name="tcExchangecode">Exchange</param>
        /// <param name="tdVoucherdate">VoucherDate</param>
        /// <param name="tcCashbankcode">Cash Bank code</param>
        /// <param name="tcReceiptline1">Narration Line 1</param>
        /// <param name="tcReceiptline2">Narration Line 2</param>
        /// <param name="tcReceiptline3">Narration Line 3</param>
        /// <param name="tcReceiptline4">Narration Line 4</param>
        /// <param name="tcRecseries">CbmRecSeries</param>
        /// <param name="tnLientodebit">0 or 1</param>
        /// <param name="tnPurpose">starts from 1 to 10</param>
        /// <param name="SchedulerPath"></param>
        /// <returns></returns>
        public Model.clsZipFile Hrrtlien(string tcSegmenttype, DateTime tdFinancedate,
                                        DateTime tdTodaydate, string tcExchangecode, DateTime tdVoucherdate, string tcCashbankcode, string tcReceiptline1,
                                        string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcRecseries, int tnLientodebit,
                                        DateTime tdFinanceplusonedate, int tnPurpose, int tnIgnoresuffix, string SchedulerPath = "")
        {
            string filename = string.Empty;
            string clientfilename = string.Empty;
            List<Model.SCRptstatus> SCRPTStatusdatasets = new List<Model.SCRptstatus>();

            Model.clsZipFile oFile = new Model.clsZipFile();
            DataTable IsoData = new DataTable();
            var filepath = bllBase.getDownloadPath("");
            // The DAL writes a lien file and a client file under the download path, returns their
            // paths in filename and clientfilename, and returns the rows mapped below.
            var SegmentData = new DAL.dalLienPayinPayout(CurrUserObj).Hrrtlien(tcSegmenttype, tdFinancedate,
                    filepath, tdTodaydate, tcExchangecode, tdVoucherdate, tcCashbankcode, tcReceiptline1,
                    tcReceiptline2, tcReceiptline3, tcReceiptline4, tcRecseries, out filename, out clientfilename, tdFinanceplusonedate, tnPurpose, tnIgnoresuffix);

            #region Lienatdebit
            // When lien is taken to debit, the generated lien file is imported as payments and
            // only the client file is zipped; otherwise both files are zipped.
            if (tnLientodebit == 1)
            {
                int rowCount = 0;
                // CopytoServer loads the file by name from the user's file directory into the
                // payment import table and returns a table whose cRules column is read below.
                DataTable importTable = new DAL.DALPaymentImport(CurrUserObj).CopytoServer(Path.GetFileName(filename)
                                , bllCommon.filedirectory(CurrUserObj), DALConstants.PaymentimportTable, out rowCount, filename, null,
                                 "", "", "");
                var rows = importTable.AsEnumerable();
                int UploadCount = (from h in rows
                                    where (h.Field<short>("cRules") == 0)
                                    select h).Count();
                // Payment status rows are built only when at least one imported row has cRules 0;
                // otherwise the status list stays empty. cRules must hold short values for
                // Field<short> to succeed.
                if ((from h in rows
                        where (h.Field<short>("cRules") == 0)
                        select h).Count() != 0)
                {
                    SCRPTStatusdatasets = new BLLPaymentImport(CurrUserObj).FillPaymentStatus(importTable);
                }
                oFile = Compressor.createZip(bllBase.getFileName(), new[]
                        {
                            clientfilename
                        });

            }
            else
                oFile = Compressor.createZip(bllBase.getFileName(), new[]
                        {
                            filename, clientfilename
                        });
            #endregion            

            #region Store Data in Server Path
            // When a scheduler path is given, copies of both files are also placed there. The path
            // is joined to each file name by concatenation, so it must end with a separator.
            // File.Copy without overwrite throws IOException if a file of that name is already
            // there.
            if (!string.IsNullOrWhiteSpace(SchedulerPath))
            {
                bllBase.FolderCreater(SchedulerPath);
                if (!string.IsNullOrWhiteSpace(filename))
                    File.Copy(filename, SchedulerPath + Path.GetFileName(filename));
                if (!string.IsNullOrWhiteSpace(clientfilename))
                    File.Copy(clientfilename, SchedulerPath + Path.GetFileName(clientfilename));
            }

            #endregion

            var clientDataset = new List<Model.ListContainer>();

            // Segment types CM and NR use DataTableToList, which also reads tmploss, premium,
            // charges, totalmargin and totalstockvalue. Other types use DataTableToLienDDMListSC,
            // which reads NPeakMargin instead, so the segment table must carry the columns of the
            // mapper chosen.
            if (tcSegmenttype == "CM" || tcSegmenttype == "NR")
            {
                // In both branches the package holds the zip stream, the mapped rows and the
                // payment status list, which is empty unless the import found cRules 0 rows.
                clientDataset = Compressor.AddCollection(oFile.ZipStream,
                                                Compressor.ExeByte(
                                                DataTableToList(SegmentData), ""),
                                                Compressor.ExeByte(SCRPTStatusdatasets, ""));
            }
            else
            {
                clientDataset = Compressor.AddCollection(oFile.ZipStream,
                                                Compressor.ExeByte(
                                                DataTableToLienDDMListSC(SegmentData), ""),
                                                Compressor.ExeByte(SCRPTStatusdatasets, ""));
            }

            return Compressor.Execute(clientDataset, true);
        }

        /// <summary>
        /// To get LienPayinPayoutDetails
        /// </summary> 
        public Model.clsZipFile LienPayinPayoutDetails(out string NextTrdDate)
        {
            // Firm master rows are fetched with an empty argument and mapped by
            // bllCommon.FillGetFirmMasterSC.
            DataTable dt = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            List<Model.GetFirmMaster> lstFirm = bllCommon.FillGetFirmMasterSC(dt);

            // The next trading date is c_ectdt plus one day, plus one more day for each Y in
            // c_nse_hldy, counted as the length lost when every Y is removed; for example NYYN
            // gives c_ectdt plus three days.
            var ssql = "Select Nexttrdt = dateadd(d, 1 + (len(c_nse_hldy) - len(replace(c_nse_hldy, 'Y', ''))), c_ectdt) " +
                        "from Controls";
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(ssql);
            // An empty Controls result makes Rows[0] throw IndexOutOfRangeException. The date goes
            // out as text via ToString, so its format follows the current culture.
            NextTrdDate = dt.Rows[0][0].ToString();

            // Only the first table of the exchange dataset is mapped, and only its cCode column.
            DataSet ds = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
            var exchange = FillExchange(ds.Tables[0]);
            // The series code is cOwnCode, or cBrCode when cOwnCode is empty. The display name
            // joins the exchange, financial year and description, showing c_excode BS as NSE and
            // BZ as BSE. Series types 2 and 3 get a Retail suffix chosen by cKey 0 to 3. Vw_series
            // and Controls are joined with no condition, so each series row appears once per
            // Controls row. correlate is fixed at 1 and SeriesType at H.
            var ssqlSeries = @"Select cSeries=case when a.cOwncode='' then a.cBrCode else a.cOwnCode end,
                                    'CBM/HR/'+(case when 
                                    b.c_excode ='BS' then 'NSE' else 
                                    case when b.c_excode='BZ' then 'BSE' else 
                                    a.c_ex_code end end)+CASE WHEN A.C_FY<>'' THEN '/'+A.C_FY ELSE '' END + '/ ' +a.c_exco_des
                                    + (case when c_series_type in (2,3) then ' - Retail ' +
                                    case when isnull(d.cKey,'0') = '0' then 'Client wise' else 
                                    case when d.cKey='1' then 'Family wise' else 
                                    case when d.cKey='2' then 'Subfamily wise' else 
                                    case when d.cKey='3' then 'Client Code wise' end end end end else '' end) sDisplayName
	                                ,'CBM/HR_'+a.c_exco_des+(case when c_series_type in (2,3) then ' - Retail ' +
	                                  case when isnull(d.cKey,'0') = '0' then 'Client wise' else 
	                                  case when d.cKey='1' then 'Family wise' else 
	                                  case when d.cKey='2' then 'Subfamily wise' else 
	                                  case when d.cKey='3' then 'Client Code wise' end end end end else '' end)
	                                cSeriesExtra, a.*,
                                    casechk = (Select top 1 clienttype from 
				                                (Select cType = 'Case'+a.C_SERIES_TYPE,cName=cast(a.C_SERIES_TYPE as varchar), clienttype=1 UNION
				                                Select cType = 'DefCase','0', clienttype=2) b where b.cType=(Case when 
                                                exists(Select 1 from ldconfig where seriesdesc=b.cName and casechk=b.clienttype) then 
                                                'Case'+cast(a.c_series_type as varchar) else 'DefCase' end)),
                                                1 as correlate,
                                                'H' as SeriesType,convert(nvarchar,TimeStampUpload,23) as transferdate ,c_ex_code cExchangeCode,c_cash_bank_code cBankCode
                                    from Vw_series a, Controls b 
                                    left outer join Vw_btx d on a.c_sub_brokerid=lower(d.cSubCode)";
            // The query text above is passed to getSeriesmaster, and the columns it selects are
            // the ones FillgetSeriesmasterSC reads.
            dt = new DAL.dalLDClassLibrary(CurrUserObj).getSeriesmaster(2, 0, "", ssqlSeries, "", "");
            List<Model.getSeriesmaster> lstSeriesmaster = FillgetSeriesmasterSC(dt);

            // The clients query starts with one all-blank row via UNION ALL, then one row per
            // permitted client. Each display column holds the value, fifty spaces and the code
            // again. Sorting by cName puts the blank row, whose cName is empty, first.
            var ssqlClients = @"select ccode='',cname='',Family='',cDefaultClient='',CBranch='',cDealer='',Introducer='',TeamLeader='',SebiCode='',Email='',
                                                         Tag='',BankAccNo='',BankName='',PanNo=''
                                                          union all
                                            select rtrim(cClientCode)cCode
                                                   ,space(0) + cClientName + space(50) + cClientCode as cName,
                                            space(0) + c_cli_fml + space(50) + c_cli_fml as Family,
                                            space(0) + cDefaultClient + space(50) + cDefaultClient as cDefaultClient,
                                            space(0) + cBranch + space(50) + cBranch as CBranch,
                                            space(0) + cDealer + space(50) + cDealer as cDealer,
                                            space(0) + cIntroducer + space(50) + cIntroducer as Introducer,
                                            space(0) + cTeam + space(50) + cTeam as TeamLeader,
                                            space(0) + cTypeOfClient+space(50)+'' as SebiCode,cEmail as Email,
                                            space(0)+cClientCode+cClientName+space(50)+cClientCode as Tag,
                                            space(0) + cBankAcNo + space(50) + cBankAcNo as BankAccNo, 
											space(0) + cBankName + space(50) + cBankName as BankName,
											space(0) + cPanno + space(50) + cPanno as PanNo
                                            from UsersPermit a";
            var ssqlClientsOrder = " Order By cName";
            // The ORDER BY text is handed to getClientlisttable separately from the query text.
            dt = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(35, 0, "", ssqlClientsOrder, ssqlClients, "", "", "");
            List<Model.getClientlisttable> lstClientDetails = bllCommon.FillgetClientListTableSC(dt);

            dt = new DAL.dalLDClassLibrary(CurrUserObj).getBankmaster(1, 0, "", "", "", 1);
            List<Model.BankDetails> lstBankmaster = bllCommon.FillBankmasterSC(dt);

            dt = new DAL.dalLDClassLibrary(CurrUserObj).GetNarrationDetails(1, 0, "", "", "", "");
            List<Model.getNarrationmaster> lstNarrationString = FillgetNarrationSC(dt);

            #region Saved Setting
            var ssetdown = new List<Model.LienPayinPayoutSC>();

            // Same file name that SaveLienGridValue writes, so each user gets only their own saved
            // settings for the firm; when no file exists the settings list stays empty.
            string fileName = string.Format(@"{0}Setting\\LienPayinPayoutDefaultSetting\\{1}-{2}.def",
                                                   bllBase.getDefSettingPath(), CurrUserObj.FirmNumber, CurrUserObj.UserName);

            if (File.Exists(fileName))
            {
                var buildobje = File.ReadAllBytes(fileName);
                // The cast expects the list type SaveLienGridValue serialised; a file holding
                // anything else makes the cast throw InvalidCastException.
                ssetdown = (List<Model.LienPayinPayoutSC>)Serialization.Server.Deserialize(buildobje);
            }

            #endregion

            #region Get RecPayPurpose Details
            DataTable objds = new DAL.dalLDClassLibrary(CurrUserObj).getrecpurposecode();

            List<Model.Purposecode> loRecPayPurpose = bllCommon.FillPurposecode(objds);
            #endregion

            var clientDataset = new List<Model.ListContainer>();
            // Eight lists are added in a fixed order: firms, exchanges, series, clients, banks,
            // narrations, saved settings and purposes; reordering them changes the position each
            // list holds in the package.
            clientDataset = Compressor.AddCollection(Compressor.ExeByte(lstFirm, ""),
                                                    Compressor.ExeByte(exchange, ""),
                                                    Compressor.ExeByte(lstSeriesmaster, ""),
                                                    Compressor.ExeByte(lstClientDetails, ""),
                                                    Compressor.ExeByte(lstBankmaster, ""),
                                                    Compressor.ExeByte(lstNarrationString, ""),
                                                    Compressor.ExeByte(ssetdown, ""),
                                                    Compressor.ExeByte(loRecPayPurpose, ""));

            return Compressor.Execute(clientDataset, true);
        }

        /// <summary>
        ///  Convert Data Table To List SC
        /// </summary>
        /// <param name="GetTDSDetailsds"></param>
        /// <returns></returns>
        private List<Model.LienReportSC> DataTableToList(DataTable GetTDSDetailsds)
        {
            List<Model.LienReportSC> table = null;
            try
            {
                // Maps each CM or NR segment row to LienReportSC. Every named column must exist or
                // the DataRow indexer throws ArgumentException, and the catch only rethrows.
                // PROJBALANCE and NAMOUNTBLOCKED are both filled from the project column.
                table = (from DataRow dr in GetTDSDetailsds.Rows

                         select new Model.LienReportSC()
                         {

                             OOWNCODE = bllBase.String(dr["subbrokerID"], true),
                             CCLIENTNAME = bllBase.String(dr["ClientName"], true),
                             CTERMCODE = bllBase.String(dr["termcode"], true),
                             CFAMILY = bllBase.String(dr["family"], true),
                             CBRANCHCODE = bllBase.String(dr["branchcode"], true),
                             CSUBFAMILY = bllBase.String(dr["subbroker"], true),
                             CDEALERCODE = bllBase.String(dr["Dealercode"], true),
                             CTEAMLEADER = bllBase.String(dr["TeamLeader"], true),
                             CINTRODUCERCODE = bllBase.String(dr["IntroducerCode"], true),
                             CRELATIONSHIPCODE = bllBase.String(dr["relationshipcode"], true),
                             NLEDGERBALANCE = bllBase.Double(dr["Ledgerbalance"]),
                             PROJBALANCE = bllBase.Double(dr["project"]),
                             CTAWEXPIRYDATE = bllBase.String(dr["NCTAWExpiryDt"], true),
                             CTAWREFERENCENUMBER = bllBase.String(dr["NCTAWRefNo"], true),
                             CEBBSREFERENCENUMBER = bllBase.String(dr["NCEBBSRefNo"], true),
                             CEBBSBLOCKDATE = bllBase.String(dr["NCEBBSAckDt"], true),
                             CCURRENCYCODE = bllBase.String(dr["currencycode"], true),
                             CBANKACCOUNTNUMBER = bllBase.String(dr["accountnumber"], true),
                             NETFIGURE = bllBase.Double(dr["Netfigure"]),
                             NAMOUNTBLOCKED = bllBase.Double(dr["project"]),
                             NMTMPROLOSS = bllBase.Double(dr["tmploss"]),
                             NPREMIUM = bllBase.Double(dr["premium"]),
                             NCHARGES = bllBase.Double(dr["charges"]),
                             NTOTALMARGIN = bllBase.Double(dr["totalmargin"]),
                             NTOTALSTOCKVALUE = bllBase.Double(dr["totalstockvalue"]),
                             NPRODUCTCODE = bllBase.Int32(dr["productcode"])
                         }).ToList();

            }
            catch
            {
                throw;
            }
            return table;
        }

        /// <summary>
        /// Same mapping as DataTableToList for the other segment types. It skips tmploss, premium,
        /// charges, totalmargin and totalstockvalue, and reads NPeakMargin into nPeakmargin, which
        /// must therefore be present.
        /// </summary>
        private List<Model.LienReportSC> DataTableToLienDDMListSC(DataTable GetTDSDetailsds)
        {
            List<Model.LienReportSC> table = null;
            try
            {
                table = (from DataRow dr in GetTDSDetailsds.Rows

                         select new Model.LienReportSC()
                         {

                             OOWNCODE = bllBase.String(dr["subbrokerID"], true),
                             CCLIENTNAME = bllBase.String(dr["ClientName"], true),
                             CTERMCODE = bllBase.String(dr["termcode"], true),
                             CFAMILY = bllBase.String(dr["family"], true),
                             CBRANCHCODE = bllBase.String(dr["branchcode"], true),
                             CSUBFAMILY = bllBase.String(dr["subbroker"], true),
                             CDEALERCODE = bllBase.String(dr["Dealercode"], true),
                             CTEAMLEADER = bllBase.String(dr["TeamLeader"], true),
                             CINTRODUCERCODE = bllBase.String(dr["IntroducerCode"], true),
                             CRELATIONSHIPCODE = bllBase.String(dr["relationshipcode"], true),
                             NLEDGERBALANCE = bllBase.Double(dr["Ledgerbalance"]),
                             PROJBALANCE = bllBase.Double(dr["project"]),
                             CTAWEXPIRYDATE = bllBase.String(dr["NCTAWExpiryDt"], true),
                             CTAWREFERENCENUMBER = bllBase.String(dr["NCTAWRefNo"], true),
                             CEBBSREFERENCENUMBER = bllBase.String(dr["NCEBBSRefNo"], true),
                             CEBBSBLOCKDATE = bllBase.String(dr["NCEBBSAckDt"], true),
                             CCURRENCYCODE = bllBase.String(dr["currencycode"], true),
                             CBANKACCOUNTNUMBER = bllBase.String(dr["accountnumber"], true),
                             NETFIGURE = bllBase.Double(dr["Netfigure"]),
                             NAMOUNTBLOCKED = bllBase.Double(dr["project"]),
                             NPRODUCTCODE = bllBase.Int32(dr["productcode"]),
                             nPeakmargin = bllBase.Double(dr["NPeakMargin"])
                         }).ToList();

            }
            catch
            {
                throw;
            }
            return table;
        }

        #region Convert Data Table To List SC
        /// <param name="GetTDSDetailsds"></param>
        /// <returns></returns>
        private List<Model.LienReportSC> ConvertDatatableToListLienSC(DataTable GetTDSDetailsds)
        {
            List<Model.LienReportSC> table = null;
            try
            {
                // Unlike the two segment mappers, most balance columns are optional here. Each is
                // read only if the table has that column and otherwise defaults to 0 or an empty
                // string, so one mapper serves results with different column sets. The client,
                // hierarchy, nRelease and bank columns are read unconditionally and must exist.
                // PROJBALANCE comes from nLiendebit and PROJ1BALANCE from nLienCredit.
                table = (from DataRow dr in GetTDSDetailsds.Rows
                         select new Model.LienReportSC()
                         {

                             OOWNCODE = bllBase.String(dr["SubBrokerID"], true),
                             CCLIENTNAME = bllBase.String(dr["ClientName"], true),
                             NRELEASE = bllBase.Double(dr["nRelease"]),
                             CTERMCODE = bllBase.String(dr["termcode"], true),
                             CFAMILY = bllBase.String(dr["family"], true),
                             CBRANCHCODE = bllBase.String(dr["branchcode"], true),
                             CSUBFAMILY = bllBase.String(dr["subbroker"], true),
                             CDEALERCODE = bllBase.String(dr["Dealercode"], true),
                             CTEAMLEADER = bllBase.String(dr["TeamLeader"], true),
                             CINTRODUCERCODE = bllBase.String(dr["IntroducerCode"], true),
                             CRELATIONSHIPCODE = bllBase.String(dr["relationshipcode"], true),
                             NLEDGERBALANCE = GetTDSDetailsds.Columns.Contains("Ledgerbalance") ? bllBase.Double(dr["Ledgerbalance"]) : 0d,
                             NMARGINBALANCE = GetTDSDetailsds.Columns.Contains("nMarginBalance") ? bllBase.Double(dr["nMarginBalance"]) : 0d,
                             BANKBRANCHCODE = bllBase.String(dr["cBrBankCode"], true),
                             BANKNAME = bllBase.String(dr["cBank"], true),
                             ACNUMBER = bllBase.String(dr["cBankacno"], true),
                             NETFIGURE = GetTDSDetailsds.Columns.Contains("nNetFigure") ? bllBase.Double(dr["nNetFigure"]) : 0d,

                             NT2LEDGERBALANCE = GetTDSDetailsds.Columns.Contains("nT2LedgerBal") ? bllBase.Double(dr["nT2LedgerBal"]) : 0d,
                             NT2MARGINBALANCE = GetTDSDetailsds.Columns.Contains("nT2MarginBal") ? bllBase.Double(dr["nT2MarginBal"]) : 0d,
                             PROJBALANCE = GetTDSDetailsds.Columns.Contains("nLiendebit") ? bllBase.Double(dr["nLiendebit"]) : 0d,
                             NT1LEDGERBALANCE = GetTDSDetailsds.Columns.Contains("nT1LedgerBal") ? bllBase.Double(dr["nT1LedgerBal"]) : 0d,
                             NT1MARGINBALANCE = GetTDSDetailsds.Columns.Contains("nT1MarginBal") ? bllBase.Double(dr["nT1MarginBal"]) : 0d,
                             PROJ1BALANCE = GetTDSDetailsds.Columns.Contains("nLienCredit") ? bllBase.Double(dr["nLienCredit"]) : 0d,
                             NPREVBALANCE = GetTDSDetailsds.Columns.Contains("nPreviousday") ? bllBase.Double(dr["nPreviousday"]) : 0d,

                             NTDAYBALANCE = GetTDSDetailsds.Columns.Contains("nTdayLedgerbal") ? bllBase.Double(dr["nTdayLedgerbal"]) : 0d,
                             NTPLUS1DAYBALANCE = GetTDSDetailsds.Columns.Contains("nPlus1LedgerBal") ? bllBase.Double(dr["nPlus1LedgerBal"]) : 0d,
                             NTPLUS2DAYBALANCE = GetTDSDetailsds.Columns.Contains("nPlus2LedgerBal") ? bllBase.Double(dr["nPlus2LedgerBal"]) : 0d,
                             NTPLUS1NSEFDAYBALANCE = GetTDSDetailsds.Columns.Contains("nPlus1NseFutLedgerBal") ? bllBase.Double(dr["nPlus1NseFutLedgerBal"]) : 0d,
                             NTPLUS1NSECDAYBALANCE = GetTDSDetailsds.Columns.Contains("nPlus1NseCashLedgerBal") ? bllBase.Double(dr["nPlus1NseCashLedgerBal"]) : 0d,
                             NTPLUS1MARNSEFOBALANCE = GetTDSDetailsds.Columns.Contains("nPlus1NseFutMarginBal") ? bllBase.Double(dr["nPlus1NseFutMarginBal"]) : 0d,
                             NTPLUS1MARNSECFOBALANCE = GetTDSDetailsds.Columns.Contains("nPlus1NseCashMarginBal") ? bllBase.Double(dr["nPlus1NseCashMarginBal"]) : 0d,
                             NPICKUPDRBALANCE = GetTDSDetailsds.Columns.Contains("nBfdrbalance") ? bllBase.Double(dr["nBfdrbalance"]) : 0d,
                             NPICKUPCRBALANCE = GetTDSDetailsds.Columns.Contains("nBfCRBalance") ? bllBase.Double(dr["nBfCRBalance"]) : 0d,
                             CDEFAULTEXCHANGE = GetTDSDetailsds.Columns.Contains("cDefaultExchangecode") ? bllBase.String(dr["cDefaultExchangecode"], true) : "",
                         }).ToList();

            }
            catch
            {
                throw;
            }
            return table;
        }
        /// <summary>
        /// This Convert Data Table To List
        /// </summary>
        /// <param name="GetTDSDetailsds"></param>
        /// <returns></returns>
        private List<Model.getSeriesmaster> FillgetSeriesmasterSC(DataTable GetTDSDetailsds)
        {
            List<Model.getSeriesmaster> table = null;
            try
            {
                // SERIESCODE and SERIESCODEEXTRA both hold cSeries. NCORRELATE becomes the string
                // true when correlate is 1, which the series query sets on every row. SERIESDATE
                // is filled from the casechk column.
                table = (from DataRow dr in GetTDSDetailsds.Rows
                         select new Model.getSeriesmaster()
                         {
                             SERIESCODE = bllBase.String(dr["cSeries"], true),
                             SERIESCODEEXTRA = bllBase.String(dr["cSeries"], true),
                             SERIESDESC = bllBase.String(dr["sDisplayName"], true),
                             SERIESTAG = bllBase.String(dr["cSeriesExtra"], true),
                             BRCODE = bllBase.String(dr["cBrCode"], true),
                             NCORRELATE = (bllBase.Int32(dr["correlate"]) == 1 ? "true" : "false"),
                             SERIESTYPE = bllBase.String(dr["SeriesType"], true),
                             SERIESMONTH = bllBase.String(dr["transferdate"], true),
                             LASTSERIESNO = bllBase.String(dr["cLastParty"], true),
                             EXCHCODE = bllBase.String(dr["cExchangeCode"], true),
                             SERIESDATE = BLLConverter.GetNullableDateTime(dr, "casechk"),
                             EXCOCDE = bllBase.String(dr["cBankcode"], true),
                             BANKCODE = bllBase.String(dr["cCash_Bank_code"], true)
                         }).ToList();

            }
            catch
            {
                throw;
            }
            return table;
        }
        /// <summary>
        /// this is fill exchange
        /// </summary>
        /// <param name="GetTDSDetailsds"></param>
        /// <returns></returns>
        private List<Model.ExchangeSelection> FillExchange(DataTable GetTDSDetailsds)
        {
            List<Model.ExchangeSelection> table = null;
            try
            {
                // Only the cCode column is needed; a table without it throws ArgumentException.
                table = (from DataRow dr in GetTDSDetailsds.Rows
                         select new Model.ExchangeSelection()
                         {
                             EXCHANGE = bllBase.String(dr["cCode"], true)
                         }).ToList();

            }
            catch
            {
                throw;
            }
            return table;
        }

        private List<Model.getNarrationmaster> FillgetNarrationSC(DataTable GetTDSDetailsds)
        {
            List<Model.getNarrationmaster> table = null;
            try
            {
                // CODE and CODEEXTRA both hold cCode, and cNarration1 to cNarration4 fill
                // NARRATION1 to NARRATION4.
                table = (from DataRow dr in GetTDSDetailsds.Rows
                         select new Model.getNarrationmaster()
                         {
                             CODE = bllBase.String(dr["cCode"], true),
                             CODEEXTRA = bllBase.String(dr["cCode"], true),
                             NARRATION1 = bllBase.String(dr["cNarration1"], true),
                             NARRATION2 = bllBase.String(dr["cNarration2"], true),
                             NARRATION3 = bllBase.String(dr["cNarration3"], true),
                             NARRATION4 = bllBase.String(dr["cNarration4"], true)
                         }).ToList();

            }
            catch
            {
                throw;
            }
            return table;
        }

        #endregion
    }
}
