/*
 * Gathers the reference lists a bank receipt import screen needs, and runs a bank statement
 * import. The import checks that the requested file lies under the download folder. It then has
 * the data layer convert that file into a receipt file and a possible reversal file. The converted
 * tab-delimited file is read back into import records. Every result is packed through Compressor
 * into a clsZipFile. Both public entry points pass currUserobj to each data-layer object they
 * create, so it must be set before either is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;



using Model;
using DAL;
using Microsoft.VisualBasic.FileIO;

namespace BLL
{
    public class bllBankRecFile : BllDisposable
    {
        /// <summary>
        /// Stores the user that every data-layer object built in this class is created with.
        /// </summary>
        public bllBankRecFile(modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }

        public modUser currUserobj { get; set; }
        /// <summary>
        /// Method to get Client Details like Client List, Product Codes, Series, Narrations, Exchange and Purpose Codes
        /// </summary>
        /// <returns>clsZipFile</returns>
        public clsZipFile GetDetails()
        {
            // Each lookup below creates its own dalLDClassLibrary, fetches a DataTable and turns
            // it into a typed list through bllCommon, reusing this one variable.
            DataTable loDataTable = null;
            List<getClientlisttable> loClientListTable = new List<getClientlisttable>();
            loDataTable = new dalLDClassLibrary(currUserobj).getClientlisttable(35, 0, "SC", "FIX", "BANK", "", "", "");
            loClientListTable = bllCommon.FillgetClientListTableSC(loDataTable);


            loDataTable = new dalLDClassLibrary(currUserobj).GetProductMaster(1, 0, "", "", "");
            List<GetProductMaster> loProductList = bllCommon.FillGetProductMasterSC(loDataTable);

            loDataTable = new dalLDClassLibrary(currUserobj).getSeriesmaster(1, 0, "", "SC", "", "");
            List<getSeriesmaster> loSerisList = bllCommon.FillgetSeriesmasterSC(loDataTable);

            loDataTable = new dalLDClassLibrary(currUserobj).GetNarrationDetails(1, 0, "SC", "", "", "");
            List<getNarrationmaster> narrationmaster = bllCommon.FillgetNarrationmasterSC(loDataTable);

            // Exchange details come back as a DataSet; only its first table is mapped.
            DataSet loExchange = new dalLDClassLibrary(currUserobj).GetExchangeDetails(0, 2);
            List<getExchangemaster> loExchangeMasterList = bllCommon.FillgetExchangemasterSC(loExchange.Tables[0]);


            loDataTable = new dalLDClassLibrary(currUserobj).getrecpurposecode();
            List<Purposecode> Purpose_codes = bllCommon.FillPurposecode(loDataTable);



            // The order of these byte arrays fixes the order of the containers, so a caller must
            // read them as clients, products, series, narrations, exchanges, then purpose codes.
            List<ListContainer> loList = Compressor.AddCollection(new byte[][]
            {
                Compressor.ExeByte<List<getClientlisttable>>(loClientListTable),
                Compressor.ExeByte<List<GetProductMaster>>(loProductList),
                Compressor.ExeByte<List<getSeriesmaster>>(loSerisList),
                Compressor.ExeByte<List<getNarrationmaster>>(narrationmaster),
                Compressor.ExeByte<List<getExchangemaster>>(loExchangeMasterList),
                Compressor.ExeByte<List<Purposecode>>(Purpose_codes)
                

            });
            return Compressor.Execute<List<ListContainer>>(loList, true);
        }

        /// <summary>
        /// Returns the receipt details and imported records, and sets tcFiletoimport to the
        /// converted file path from the data layer. loReversalfile starts as an empty clsZipFile
        /// and is filled only when a reversal file was written.
        /// </summary>
        public clsZipFile GetBankReceiptData(string tcImportfile, int tnAngleselection, BankRecFileSC obj, out string tcFiletoimport, out clsZipFile loReversalfile)
        {


            DataTable lodatatable = new DataTable();
            loReversalfile = new clsZipFile();
            List<BankRecFileSC> lstReceiptRecPagePredef = new List<BankRecFileSC>();
            List<ScReciptImport> importedrecords = new List<ScReciptImport>();
            int liBranch = 0;
            List<ListContainer> list = new List<ListContainer>();
            string tcReversalfile = string.Empty;
            // Empty or null narrations become a single space, so the data layer always receives a
            // non-empty string; for example, a null NARRATION1 is sent as " ".
            string tcNarration1 = string.IsNullOrEmpty(obj.NARRATION1) ? " " : obj.NARRATION1;
            string tcNarration2 = string.IsNullOrEmpty(obj.NARRATION2) ? " " : obj.NARRATION2;
            string tcNarration3 = string.IsNullOrEmpty(obj.NARRATION3) ? " " : obj.NARRATION3;
            string tcNarration4 = string.IsNullOrEmpty(obj.NARRATION4) ? " " : obj.NARRATION4;


            // The import file name is appended directly to this folder path, so tcImportfile must
            // be a name relative to the download folder.
            string importpath = bllBase.getDownloadPath("", false);

            // Rejects the request before any conversion runs: an empty name, or one like
            // "..\\x.txt" that resolves outside the download folder, throws ArgumentException.
            if (string.IsNullOrEmpty(tcImportfile) || !IsInsideFolder(importpath, importpath + tcImportfile))
                throw new ArgumentException("Invalid import file name.", "tcImportfile");

            // The data layer converts the uploaded file using the options carried in obj, and
            // reports the converted file path and reversal file path through the two out
            // parameters.
            lodatatable = new dalBankRecFile(currUserobj).FrontendconvertoReceiptfile(liBranch, importpath + tcImportfile, importpath, out tcFiletoimport, obj.CSERIESCODE
                , obj.CBANKCODE, obj.CEXCHCODE, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tnAngleselection, obj.NIGNORETHIRDPARTY, obj.CFILETYPE, obj.CBANKTYPE, obj.NPRODUCTCODE, obj.lcMainFileName, obj.tnAccountnumberpluscode, out tcReversalfile, obj.tnUsebanknarration
                , obj.tcReverseline1, obj.tcReverseline2, obj.tcReverseline3, obj.tcReverseline4, obj.tnPurpose, obj.tnMissingtransfer, obj.tcMissingtransfercode, obj.tnUsebackofficecode);

            // Receipt details are mapped only when the conversion returned rows; otherwise the
            // empty list created above is returned in their place.
            if (lodatatable != null && lodatatable.Rows.Count > 0)
                lstReceiptRecPagePredef = FillBankRecDet(lodatatable);

            // When the XML flag is on, the converted table is also written to an XML file for
            // inspection.
            if (bllBase.WriteXmlFlag())
                XmlFileWriter.DataTableToXml(lodatatable, "TestReceiptServerFile.xml", true);

            // Imported records are read only when conversion produced rows and the converted file
            // really exists, so a failed conversion yields an empty record list.
            if (lodatatable != null && lodatatable.Rows.Count > 0 && File.Exists(tcFiletoimport))
            {
                importedrecords = getRcptKotakFiletoLst(tcFiletoimport);
            }
            // The reversal file is zipped under its own name without extension; for example,
            // "rev.txt" becomes an archive named "rev".
            if (File.Exists(tcReversalfile))
                loReversalfile = Compressor.createZip(Path.GetFileNameWithoutExtension(tcReversalfile), new string[] { tcReversalfile });

            // Two containers are returned: receipt details first, imported records second.
            list = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte<List<BankRecFileSC>>(lstReceiptRecPagePredef),
                        Compressor.ExeByte<List<ScReciptImport>>(importedrecords)

                    });

            return Compressor.Execute<List<ListContainer>>(list, true);
        }

        /// <summary>
        /// Normalizes the base to a full path ending in a separator before the prefix test, so
        /// "C:\\dl" does not accept "C:\\dl2\\f.txt". An empty base means the current directory,
        /// and the comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string lcBaseFolder, string lcPath)
        {
            string lcBase = Path.GetFullPath(string.IsNullOrEmpty(lcBaseFolder) ? "." : lcBaseFolder);
            if (!lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcBase += Path.DirectorySeparatorChar;
            return Path.GetFullPath(lcPath).StartsWith(lcBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads the converted tab-delimited file into a table of 32 string columns, matched by
        /// position, then maps each row to a ScReciptImport. The column order below must match the
        /// field order of the file.
        /// </summary>
        public List<ScReciptImport> getRcptKotakFiletoLst(string lcOutPutFile)
        {
            List<ScReciptImport> importingrecs = new List<ScReciptImport>();
            DataTable loClidt1 = new DataTable();
            var lkVoucherNo = loClidt1.Columns.Add("kccd", typeof(string));
            var lkVoucherDate = loClidt1.Columns.Add("kvdt", typeof(string));
            var lkBankCode = loClidt1.Columns.Add("kbcd", typeof(string));
            var lkExch = loClidt1.Columns.Add("kexchcd", typeof(string));
            var lkBranchCode = loClidt1.Columns.Add("kbrcd", typeof(string));
            var lkColumn5 = loClidt1.Columns.Add("kcol5", typeof(string));
            var lkAmount = loClidt1.Columns.Add("kamt", typeof(string));
            var lkDrCd = loClidt1.Columns.Add("kdrcd", typeof(string));
            var lkcontraentry = loClidt1.Columns.Add("kcontra", typeof(string));
            var lccode = loClidt1.Columns.Add("kccode", typeof(string));
            var lkCrAmount = loClidt1.Columns.Add("kcr_amt", typeof(string));
            var lkCrDrCode = loClidt1.Columns.Add("kdrcrind", typeof(string));
            var lkNarr1 = loClidt1.Columns.Add("knarr1", typeof(string));
            var lkNarr2 = loClidt1.Columns.Add("knarr2", typeof(string));
            var lkNarr3 = loClidt1.Columns.Add("knarr3", typeof(string));
            var lkNarr4 = loClidt1.Columns.Add("knarr4", typeof(string));
            var lkufiler = loClidt1.Columns.Add("kbnk_reco", typeof(string));
            var lklAccType = loClidt1.Columns.Add("kFiller", typeof(string));
            var lklBankId = loClidt1.Columns.Add("kaccbnkcd", typeof(string));
            var lkColumn19 = loClidt1.Columns.Add("kcol19", typeof(string));
            var lkAccNo = loClidt1.Columns.Add("kAccno", typeof(string));
            var lkReChqNumber = loClidt1.Columns.Add("krechqnum", typeof(string));
            var lkChqBouncestatus = loClidt1.Columns.Add("kChequeBounStatus", typeof(string));
            var aInvno = loClidt1.Columns.Add("kRefno", typeof(string));
            var lkProeductCode = loClidt1.Columns.Add("kProdCode", typeof(string));
            var lkEntryIndicator = loClidt1.Columns.Add("kEntryIndicator", typeof(string));
            var lnStatus = loClidt1.Columns.Add("kStatus", typeof(string));
            var lkColumn27 = loClidt1.Columns.Add("kcol27", typeof(string));
            var lkTrnsMode = loClidt1.Columns.Add("ModeofTransfer", typeof(string));
            var lkUtrnumber = loClidt1.Columns.Add("Utrnumber", typeof(string));
            var lkPurposeCode = loClidt1.Columns.Add("kPurposecode", typeof(string));
            var lkfield = loClidt1.Columns.Add("Field", typeof(string));
            // The parser is disposed when reading ends, which releases the file handle even if a
            // line fails to parse.
            using (TextFieldParser tpFp = new TextFieldParser(lcOutPutFile))
            {
                tpFp.TextFieldType = FieldType.Delimited;
                tpFp.SetDelimiters(new string[] { "\t" });
                while (!tpFp.EndOfData)
                {
                    string[] values = tpFp.ReadFields();
                    DataRow loDrow = loClidt1.NewRow();
                    // Fields are stored by index. A line with fewer than 32 fields leaves the
                    // remaining columns unset, while a line with more fields than columns makes
                    // the row indexer throw.
                    for (int i = 0; i < values.Length; i++)
                    {
                        loDrow[i] = values[i];
                    }

                    loClidt1.Rows.Add(loDrow);
                }
            }

            // Every record starts selected (inSelected = 1) with no error flag, an empty status
            // and SourceUpdated false.
            importingrecs = loClidt1.Rows.Cast<DataRow>().Select(dr => new ScReciptImport()
            {
                inSelected = 1,
                isError = false,
                icVoucherNo = BLLConverter.GetString(dr, "kccd"),
                idVoucherDate = BLLConverter.GetDateTime(dr, "kvdt"),
                icBankCode = BLLConverter.GetString(dr, "kbcd"),
                icExchange = BLLConverter.GetString(dr, "kexchcd"),
                icBranchCode = BLLConverter.GetString(dr, "kbrcd"),
                inAmount = BLLConverter.GetDouble(dr, "kamt"),
                icdrcrindicator = BLLConverter.GetString(dr, "kdrcd"),
                icContraEntry = BLLConverter.GetString(dr, "kcontra"),
                icclientcode = BLLConverter.GetString(dr, "kccode"),
                inDepositamount = BLLConverter.GetDouble(dr, "kcr_amt"),
                iccrdrindicator = BLLConverter.GetString(dr, "kdrcrind"),

                icnarration1 = " " + BLLConverter.GetString(dr, "knarr1"),
                icnarration2 = " " + BLLConverter.GetString(dr, "knarr2"),
                icnarration3 = " " + BLLConverter.GetString(dr, "knarr3"),
                icnarration4 = " " + BLLConverter.GetString(dr, "knarr4").Trim() + " " +
                BLLConverter.GetString(dr, "Utrnumber"),

                inBankReco = BLLConverter.GetInt32(dr, "kbnk_reco"),

                icFiller = BLLConverter.GetString(dr, "kFiller"),
                lcAcBkCode = BLLConverter.GetString(dr, "kaccbnkcd"),
                icAccountNumber = BLLConverter.GetString(dr, "kAccno"),
                icReChqNum = BLLConverter.GetString(dr, "ModeofTransfer").Trim() == "RTGS" || BLLConverter.GetString(dr, "ModeofTransfer").Trim() == "NEFT" || BLLConverter.GetString(dr, "ModeofTransfer").Trim() == "IMPS"
                            ? (BLLConverter.GetInt32(dr, "krechqnum") > 0 ? BLLConverter.GetString(dr, "krechqnum") : " ")
                            : BLLConverter.GetString(dr, "krechqnum"),
                inChqBounStatus = BLLConverter.GetString(dr, "kChequeBounStatus").Trim() == "" ? 0 : BLLConverter.GetInt32(dr, "kChequeBounStatus"),
                inProdCode = BLLConverter.GetString(dr, "kProdCode").Trim() == "" ? 0 : BLLConverter.GetInt32(dr, "kProdCode"),
                inEntryIndicator = BLLConverter.GetString(dr, "kEntryIndicator").Trim() == "" ? 1 : BLLConverter.GetInt32(dr, "kEntryIndicator"),
                ModeofTransfer = BLLConverter.GetString(dr, "ModeofTransfer"),
                cUtrnumber = BLLConverter.GetString(dr, "Utrnumber"),
                icStatus = "",
                SourceUpdated = false,
                nPurposecode = BLLConverter.GetInt32(dr, "kPurposecode")
            }).ToList();


            return importingrecs;
        }

        /// <summary>
        /// Static Mehtod to Fill Bank Receipt Details In to a List
        /// </summary>
        public static List<BankRecFileSC> FillBankRecDet(DataTable vDataTable)
        {
            List<BankRecFileSC> loLst = null;
            try
            {
                // The ?? "" guards keep the drawee and client fields non-null even if
                // bllBase.String returns null.
                loLst = vDataTable.Rows.Cast<DataRow>().Select(dr =>
                    new BankRecFileSC
                    {
                        CENTRYID = vDataTable.Columns.Contains("CENTRYID") ? bllBase.String(dr["CENTRYID"], true) : ""
            ,
                        DVOUCHERDATE = (Convert.ToDateTime(BLLConverter.GetNullableDateTime(dr, "DVOUCHERDATE"))).ToString("dd-MM-yyyy"),
                        NCRAMOUNT = vDataTable.Columns.Contains("NCRAMOUNT") ? bllBase.Double(dr["NCRAMOUNT"]) : 0,
                        CDRAWEENAME = (vDataTable.Columns.Contains("CDRAWEENAME") ? bllBase.String(dr["CDRAWEENAME"], true) : "") ?? "",
                        CDRAWEEBANK = (vDataTable.Columns.Contains("CDRAWEEBANK") ? bllBase.String(dr["CDRAWEEBANK"], true) : "") ?? "",
                        CCLIENTCODE = (vDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(dr["CCLIENTCODE"], true) : "") ?? "",
                        CREASON = vDataTable.Columns.Contains("CREASON") ? bllBase.String(dr["CREASON"], true) : "",
                        CCLIENTNAME = vDataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"], true) : "",
                        CCHEQUENO = vDataTable.Columns.Contains("CCHEQUENO") ? bllBase.String(dr["CCHEQUENO"], true) : "",
                        CSF = vDataTable.Columns.Contains("CSF") ? bllBase.String(dr["CSF"], true) : "",
                        CACCOUNTNO = vDataTable.Columns.Contains("CACCOUNTNO") ? bllBase.String(dr["CACCOUNTNO"], true) : ""

                    }).ToList();
            }
            finally
            {

            }
            // Returns one BankRecFileSC per row, so an empty table gives an empty list.
            return loLst;
        }


    }
}
