/*
 * Turns tax payable report requests into compressed payloads for the caller. It calls the DAL
 * classes for the current user, logs each request through OptionHistory, maps DataTable rows to
 * model lists and wraps the result with Compressor or a zip helper. getExciseTaxPayable and
 * getGSTTaxPayable build reports from date and location filters. getGSTTaxPayable also writes XML
 * files into the download folder and hands their names back through out parameters;
 * getGSTTaxExport later needs an XML file in that same folder. getExciseFile reloads a saved
 * compressed list from the folder and renders it as Excel or as a text print file, and
 * getDetailsForExcise serves the master lists used to pick filters.
 */
using Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;


namespace BLL
{
    public partial class BLLExciseTaxPayable : DosPrinting
    {
        /// <summary>
        /// Backing field for CurrUserObj. Every DAL object in this class is built with this user,
        /// so it must be set before any report method runs.
        /// </summary>
        private modUser userModel;

        /// <summary>
        /// Stores the user only; no data is loaded until a report method is called.
        /// </summary>
        public BLLExciseTaxPayable(modUser currUser)
        {
            CurrUserObj = currUser;
        }

        #region Properties
        public modUser CurrUserObj
        {
            get { return userModel; }
            set { userModel = value; }
        }
        #endregion

        /// <summary>
        /// Produces a zip of two files made by the DAL: the main export file and the JV file, whose
        /// names come back through out parameters. The caller passes base names without extension,
        /// and ".xml" is appended to all three names here. The out value lcOutFileName is reset to
        /// empty first, so it is defined even when the method throws.
        /// </summary>
        public clsZipFile getGSTTaxExport(int tnAngleSelection, string tcXMLFileName, out string lcOutFileName, string tcJvXmlfile, string tcB2cxmlfile)
        {
            DataTable dt = new DataTable();
            string lcJVOutFile = string.Empty;
            lcOutFileName = "";
            List<string> fileList = new List<string>();
            // The main XML must already exist in the download folder. If it is missing, the method
            // stops with a message to the user before any DAL work starts.
            if (!File.Exists(bllBase.getDownloadPath("", false) + tcXMLFileName + ".xml"))
            {
                throw new Exception("Current report have no records, please check import export menu");
            }
            dt = new DAL.DALExciseTaxPayable(CurrUserObj).getGSTTaxExport(tnAngleSelection, tcXMLFileName + ".xml", out lcOutFileName, tcJvXmlfile + ".xml", tcB2cxmlfile + ".xml", out lcJVOutFile);

            // The zip list holds the main export file first and the JV file second, in the order
            // the DAL returned them.
            fileList.Add(lcOutFileName);
            fileList.Add(lcJVOutFile);
            // The zip is named "TaxExport" followed by a generated file name, so each call
            // produces a separately named archive.
            return Compressor.createZip("TaxExport" + bllBase.getFileName(), fileList.ToArray());
        }

        /// <summary>
        /// Builds the excise report for a date range and for exchange, zone, branch and region
        /// filters. Each lnEntire flag comes with its matching name string, and all of them are
        /// passed straight to the DAL. tnAngleSelection picks the shape of the result: 1 gives the
        /// summary rows, and any other value gives the breakup rows.
        /// </summary>
        public clsZipFile getExciseTaxPayable(int tnAngleSelection, DateTime ldStartDate, DateTime ldEndDate, int lnEntireExchange, string lcExchange,
            string lcMainstring, string lcSubstring, int lnEntireZone, string lcZone, int lnEntireBranch, string lcBranch, int lnEntireRegion, string lcRegion)
        {
            DataTable dt = new DataTable();

            List<ExciseTaxPayableSC> ExciseTaxPayableList = null;



            dt = new DAL.DALExciseTaxPayable(CurrUserObj).getExciseTaxPayable(tnAngleSelection, ldStartDate, ldEndDate, lnEntireExchange, lcExchange, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireBranch, lcBranch, lnEntireRegion, lcRegion);
            // The two branches log under different module numbers and use different mappers. Both
            // log the range as "Date dd/MM/yyyy to dd/MM/yyyy" before the rows are mapped.
            if (tnAngleSelection == 1)
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Report Printing",
                                                                        "Date " + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy"),
                                                                        348, "Tax Payable", "", "", 0, true, 1);
                ExciseTaxPayableList = FillExcise(dt);
            }
            else
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Report Printing",
                                                                        "Date " + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy"),
                                                                        2555, "Tax Payable", "", "", 0, true, 1);
                // The breakup mapper also reads ExClientcode, ExField2 and ExSAccNo, so the
                // breakup table must have those columns in addition to the summary ones.
                ExciseTaxPayableList = FillExciseBreakup(dt);
            }
            // The mapped list, which may be empty but is never null, is compressed into the zip
            // payload returned to the caller.
            return Compressor.Execute(ExciseTaxPayableList);
        }

        /// <summary>
        /// Maps each summary row to an ExciseTaxPayableSC by column name through BLLConverter. Rate
        /// columns such as ExSat and ExSerTax are read as decimal, and amount columns as double.
        /// </summary>
        public List<ExciseTaxPayableSC> FillExcise(DataTable dt)
        {
            List<ExciseTaxPayableSC> ExciseList = new List<ExciseTaxPayableSC>();
            // A null table or one with no rows gives an empty list instead of null, so callers can
            // compress the result without a null check.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    ExciseList = dt.Rows.Cast<DataRow>().Select(row => new ExciseTaxPayableSC
                    {
                        ExAcNo = BLLConverter.GetString(row, "ExAcNo"),
                        ExField1 = BLLConverter.GetString(row, "ExField1"),
                        ExVou_No = BLLConverter.GetString(row, "ExVou_No"),
                        ExTranDate = BLLConverter.GetDateString(row, "ExTranDate"),
                        ExNetAmount = BLLConverter.GetDouble(row, "ExNetAmount"),
                        ExSat = BLLConverter.GetDecimal(row, "ExSat"),
                        ExSatAmount = BLLConverter.GetDouble(row, "ExSatAmount"),
                        ExSat_Ser_Amt = BLLConverter.GetDouble(row, "ExSat_Ser_Amt"),
                        ExPat = BLLConverter.GetDecimal(row, "ExPat"),
                        ExPatAmount = BLLConverter.GetDouble(row, "ExPatAmount"),
                        ExSerTax = BLLConverter.GetDecimal(row, "ExSerTax"),
                        ExSerTaxAmount = BLLConverter.GetDouble(row, "ExSerTaxAmount"),
                        ExSBCess = BLLConverter.GetDecimal(row, "ExSBCess"),
                        exSBCessAmount = BLLConverter.GetDouble(row, "exSBCessAmount"),
                        ExKKCess = BLLConverter.GetDecimal(row, "ExKKCess"),
                        ExKKCessAmount = BLLConverter.GetDouble(row, "ExKKCessAmount"),
                        ExEdCess = BLLConverter.GetDecimal(row, "ExEdCess"),
                        exEdCessAmount = BLLConverter.GetDouble(row, "exEdCessAmount"),
                        ExHedCess = BLLConverter.GetDecimal(row, "ExHedCess"),
                        ExHedCessAmount = BLLConverter.GetDouble(row, "ExHedCessAmount"),
                        ExSerTotAmount = BLLConverter.GetDouble(row, "ExSerTotAmount")
                    }).ToList();
                }
            }
            return ExciseList;
        }
        /// <summary>
        /// Same mapping as FillExcise plus the client and sub-account columns. It also returns an
        /// empty, non-null list for a null or empty table.
        /// </summary>
        public List<ExciseTaxPayableSC> FillExciseBreakup(DataTable dt)
        {
            List<ExciseTaxPayableSC> ExciseBreakupList = new List<ExciseTaxPayableSC>();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    ExciseBreakupList = dt.Rows.Cast<DataRow>().Select(row => new ExciseTaxPayableSC
                    {
                        ExAcNo = BLLConverter.GetString(row, "ExAcNo"),
                        ExField1 = BLLConverter.GetString(row, "ExField1"),
                        ExClientcode = BLLConverter.GetString(row, "ExClientcode"),
                        ExField2 = BLLConverter.GetString(row, "ExField2"),
                        ExSAccNo = BLLConverter.GetString(row, "ExSAccNo"),
                        ExVou_No = BLLConverter.GetString(row, "ExVou_No"),
                        ExTranDate = BLLConverter.GetDateString(row, "ExTranDate"),
                        ExNetAmount = BLLConverter.GetDouble(row, "ExNetAmount"),
                        ExSat = BLLConverter.GetDecimal(row, "ExSat"),
                        ExSatAmount = BLLConverter.GetDouble(row, "ExSatAmount"),
                        ExSat_Ser_Amt = BLLConverter.GetDouble(row, "ExSat_Ser_Amt"),
                        ExPat = BLLConverter.GetDecimal(row, "ExPat"),
                        ExPatAmount = BLLConverter.GetDouble(row, "ExPatAmount"),
                        ExSerTax = BLLConverter.GetDecimal(row, "ExSerTax"),
                        ExSerTaxAmount = BLLConverter.GetDouble(row, "ExSerTaxAmount"),
                        ExSBCess = BLLConverter.GetDecimal(row, "ExSBCess"),
                        exSBCessAmount = BLLConverter.GetDouble(row, "exSBCessAmount"),
                        ExKKCess = BLLConverter.GetDecimal(row, "ExKKCess"),
                        ExKKCessAmount = BLLConverter.GetDouble(row, "ExKKCessAmount"),
                        ExEdCess = BLLConverter.GetDecimal(row, "ExEdCess"),
                        exEdCessAmount = BLLConverter.GetDouble(row, "exEdCessAmount"),
                        ExHedCess = BLLConverter.GetDecimal(row, "ExHedCess"),
                        ExHedCessAmount = BLLConverter.GetDouble(row, "ExHedCessAmount"),
                        ExSerTotAmount = BLLConverter.GetDouble(row, "ExSerTotAmount")
                    }).ToList();
                }
            }
            return ExciseBreakupList;
        }

        /// <summary>
        /// Returns one master list, chosen by the exact, case-sensitive option string. "Exchange"
        /// reads a DataSet and uses its first table; "Branch", "Zone" and "Region" each read one
        /// table and map it with bllCommon helpers. Any other string returns null, so callers must
        /// handle a null zip.
        /// </summary>
        public clsZipFile getDetailsForExcise(string lcOption)
        {
            if (lcOption == "Exchange")//getExchangemaster
            {
                // The exchange lookup is called with parent 0 and exchange value 2, and both are
                // passed to GetExchangeDetails unchanged.
                int lnExchange = 2, lnParent = 0;
                DataSet dsExchangemaster = new DataSet();

                dsExchangemaster = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(lnParent, lnExchange);

                // Only Tables[0] is read. An empty DataSet would make this index throw.
                List<getExchangemaster> getExchangemasterList = FillgetExchangemasterSC(dsExchangemaster.Tables[0]);

                return Compressor.Execute(getExchangemasterList);
            }
            else if (lcOption == "Branch")
            {
                DataTable dtBranch = new DataTable();

                dtBranch = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "", "", "", "");

                List<GetBranchMaster> GetBranchMasterList = bllCommon.FillGetBranchMasterSC(dtBranch);

                return Compressor.Execute(GetBranchMasterList);

            }
            else if (lcOption == "Zone")
            {
                DataTable dtRegion = new DataTable();

                dtRegion = new DAL.dalLDClassLibrary(CurrUserObj).GetRegionmaster(1, 0, "", "", "");

                List<GetRegionMaster> GetRegionMasterList = bllCommon.FillGetRegionMasterSC(dtRegion);

                return Compressor.Execute(GetRegionMasterList);
            }
            else if (lcOption == "Region")
            {
                DataTable dtZone = new DataTable();

                dtZone = new DAL.dalLDClassLibrary(CurrUserObj).GetZonalMaster(1, 0, "", "", "");

                List<GetZonalMaster> GetZonalMasterList = bllCommon.FillGetZonalMasterSC(dtZone);

                return Compressor.Execute(GetZonalMasterList);
            }
            return null;
        }

        /// <summary>
        /// Maps exchange master rows by column name. There is no null check, so a null table
        /// throws. An empty table gives an empty list.
        /// </summary>
        public static List<getExchangemaster> FillgetExchangemasterSC(DataTable vDataTable)
        {
            List<getExchangemaster> lst = null;
            lst = (from row in vDataTable.AsEnumerable()
                   select new getExchangemaster
                   {
                       // TotalRows comes from the "TOT" column, and every row carries this value.
                       TotalRows = BLLConverter.GetInt32(row, "TOT"),

                       RTEtcode = BLLConverter.GetInt32(row, "RTEtcode"),
                       RTEtname = BLLConverter.GetString(row, "RTEtname"),
                       RtEtgroup = BLLConverter.GetString(row, "RtEtgroup"),
                       RTEtpgrp = BLLConverter.GetInt32(row, "RTEtpgrp"),
                       RTEtypgrp = BLLConverter.GetString(row, "RTEtypgrp"),
                       Rtcid = BLLConverter.GetInt32(row, "Rtcid"),
                       RTField1 = BLLConverter.GetString(row, "RTField1"),
                       RTField2 = BLLConverter.GetString(row, "RTField2"),
                       RTField3 = BLLConverter.GetString(row, "RTField3"),
                       RTField4 = BLLConverter.GetString(row, "RTField4"),
                       RTField5 = BLLConverter.GetString(row, "RTField5"),
                       RtOldBranch = BLLConverter.GetInt32(row, "RtOldBranch"),
                       RTbed_sender = BLLConverter.GetString(row, "RTbed_sender")
                   }).ToList();


            return lst;
        }

        /// <summary>
        /// Reloads a compressed ExciseTaxPayableSC list saved earlier under FileName in the
        /// download folder, then renders it. The action "Excel" returns it as an Excel payload. Any
        /// other action is handed to DOSExciseTaxPayable as the report type and printed to a text
        /// file, which is then zipped.
        /// </summary>
        public clsZipFile getExciseFile(string cOutputFileName, string DateTime, int tnNoOfCopies, string Companyname, string tcAction,
                        string FileName, DateTime StartDate, DateTime EndDate)
        {
            //MODULE NUMBER 
            int lnModuleNumber = 348;
            // The export is logged with the ServiceTax app setting as its detail text. This
            // happens before the file is read, so a bad file name is still logged.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Export",
                                         ConfigurationManager.AppSettings["ServiceTax"],
                                         lnModuleNumber, "Tax Payable", "", "", 0, true, 1);
            // The name goes through GetDownloadFilePath first, so a name that resolves outside the
            // download folder throws before any bytes are read.
            byte[] bytes = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FileName));
            List<ExciseTaxPayableSC> ExciseTaxPayableList = Compressor.DecompExecute<List<ExciseTaxPayableSC>>(bytes);
            // Excel returns early: no text file is written and the copies, company name and date
            // text are ignored.
            if (tcAction == "Excel")
                return Compressor.Execute<List<ExciseTaxPayableSC>>(ExciseTaxPayableList, true, false, "");
            // The DateTime argument must hold at least two parts separated by '|'. The first and
            // second parts are passed to the print body, and a value with no '|' makes
            // lsDateTime[1] throw.
            string[] lsDateTime = DateTime.Split('|');
            DOSExciseTaxPayable dosGetExport = new DOSExciseTaxPayable(CurrUserObj);

            dosGetExport.tcReportselect = tcAction;
            dosGetExport.tnTotcopies = tnNoOfCopies;
            // The entire-exchange flag is always 0 for this print, whatever filter the report was
            // built with.
            dosGetExport.tnEntireexchange = 0;
            dosGetExport.gcFinancialyear = CurrUserObj.FinancialYear;
            dosGetExport.gcFirmname = Companyname;
            string lsFromDate = StartDate.ToString("dd/MM/yyyy");
            string lsTodate = EndDate.ToString("dd/MM/yyyy");
            // A null, empty or whitespace output name falls back to a generated name. In both
            // cases ".txt" is appended, so a name given as "excise" becomes "excise.txt".
            dosGetExport.tcOutputfile = ((!string.IsNullOrWhiteSpace(cOutputFileName))
                                            ? cOutputFileName
                                            : bllBase.getFileName())
                                                + ".txt";

          


            // The dates are formatted as dd/MM/yyyy strings because the print body takes text, not
            // DateTime values.
            dosGetExport.PrintExciseTaxBody(ExciseTaxPayableList, lsDateTime[0], lsDateTime[1], lsFromDate, lsTodate);

            // tcOutputfile is passed to ServerZip after printing, so the text file must be fully
            // written by PrintExciseTaxBody before this line.
            return ServerZip.fnZipData(dosGetExport.tcOutputfile);

        }

        /// <summary>
        /// Builds the GST payable report. One DAL call returns the main table plus fourteen side
        /// tables through out parameters. Each non-empty table is mapped to its model list, some
        /// tables are also written as XML, and seventeen payloads are packed in a fixed order. The
        /// three out names are set to empty first, so they are defined even on failure.
        /// </summary>
        public clsZipFile getGSTTaxPayable(int tnAngleSelection, DateTime ldStartDate, DateTime ldEndDate, int lnEntireExchange, string lcExchange,
            string lcMainstring, string lcSubstring, int lnEntireZone, string lcZone, int lnEntireBranch, string lcBranch, int lnEntireRegion, string lcRegion,
            int tnFinancePosting, string CsvFileName, out string lcClientDtlXML, out string lcJvIncomeXML, out string lcB2cXml)
        {
            lcClientDtlXML = lcJvIncomeXML = lcB2cXml = "";
            // The request is logged under one module number whatever tnAngleSelection is, and this
            // happens before the data is fetched.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Report Printing",
                                                                        "Date " + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy"),
                                                                        2655, "Tax Payable", "", "", 0, true, 1);
            DataTable dtExcise = new DataTable();
            DataTable dtExciseSum = new DataTable();
            DataTable dtTaxSum = new DataTable();
            DataTable dtClientDtl = new DataTable();
            DataTable dtDsc = new DataTable();
            DataTable dtJVIncome = new DataTable();
            DataTable dtClientCols = new DataTable();
            DataTable dtCrBreakup = new DataTable();
            DataTable dtTaxCnSum = new DataTable();
            DataTable dtTaxCnCols = new DataTable();
            DataTable dtCancelInv = new DataTable();
            DataTable dtB2cDtl = new DataTable();
            DataTable dtdscimage = new DataTable();
            DataTable dtV2qrimage = new DataTable();
            DataTable dtbranchsum = new DataTable();


            Dictionary<string, object> dict;
            List<Dictionary<string, object>> myDictList = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> taxcndict = new List<Dictionary<string, object>>();
            List<ListContainer> results = new List<ListContainer>();

            List<GSTPayableSC> ExciseTaxPayableList = null;
            List<GSTPayableSC> taxPayableList = null;
            List<GSTPayableSC> taxPayableListSUm = null;
            List<GSTPayableSC> taxPayableListDate = null;
            List<GSTPayableSC> ExciseTaxPayableListDsc = null;
            List<JVIncomeSC> jvIncomesList = null;
            List<JVIncomeSC> jvIncomesListtaxcnsum = null;
            List<InTaxCrBreakup> crBreakupList = null;
            List<clsZipFile> taxtaxPayables = null;
            List<Cancelinvoice> voudetailslist = null;
            List<B2cDetails> lodetailslist = null;
            List<FinQRCode> qrCodeListV1 = null;
            List<FinQRCode> qrCodeListV2 = null;
            List<GSTPayableSC> ExciseTaxPayableListbranchsum = null;

            try
            {
                // One generated name is used for the ClientDtl, DscImage and V2QRImage XML files.
                // The JV and B2C names call getFileName again.
                string lcFileName = bllBase.getFileName();
                dtExcise = new DAL.DALExciseTaxPayable(CurrUserObj).getGSTTaxPayable(tnAngleSelection, ldStartDate, ldEndDate, lnEntireExchange, lcExchange,
                 lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireBranch, lcBranch, lnEntireRegion, lcRegion, tnFinancePosting, out dtExciseSum, out dtTaxSum,
             out dtClientDtl, out dtDsc, out dtJVIncome, out dtClientCols, out dtCrBreakup, out dtTaxCnSum, out dtTaxCnCols, out dtCancelInv, out dtB2cDtl, out dtdscimage, out dtV2qrimage, out dtbranchsum);
                // The ClientDtl name is returned even when no file is written because the EGST
                // check or the row check below fails.
                lcClientDtlXML = "ClientDtl" + lcFileName;
                // The client detail XML is written only when lcMainstring contains "EGST" and the
                // client table has rows.
                if (lcMainstring.Contains("EGST"))
                {
                    if (dtClientDtl != null && dtClientDtl.Rows.Count > 0)
                    {
                        XmlFileWriter.DataTableToXml(dtClientDtl, lcClientDtlXML, true);
                    }
                }
                // If a file named "DscImage" exists in the download folder, its contents replace
                // the DSC image table returned by the DAL.
                if (File.Exists(bllBase.getDownloadPath("", false) + "DscImage"))
                {
                    dtdscimage = new DataTable();
                    dtdscimage.ReadXml(bllBase.getDownloadPath("", false) + "DscImage");
                }

                // V1 QR codes and the DscImage XML are produced only when lcMainstring contains
                // "V1" and the image table has rows. The V2 block below follows the same rule for
                // "V2".
                if (lcMainstring.Contains("V1") && dtdscimage != null && dtdscimage.Rows.Count > 0)
                {
                    XmlFileWriter.DataTableToXml(dtdscimage, "DscImage" + lcFileName, true);
                    if (lcMainstring.Contains("V1"))
                        qrCodeListV1 = ToFinQrCodes(dtdscimage);
                }

                if (lcMainstring.Contains("V2") && dtV2qrimage != null && dtV2qrimage.Rows.Count > 0)
                {
                    XmlFileWriter.DataTableToXml(dtV2qrimage, "V2QRImage" + lcFileName, true);
                    if (lcMainstring.Contains("V2"))
                        qrCodeListV2 = ToFinQrCodes(dtV2qrimage);
                }


                // Every optional table is mapped only when it is non-null with rows. Otherwise its
                // list stays null and is still packed below as null.
                if (dtExciseSum != null && dtExciseSum.Rows.Count > 0)
                    taxPayableList = FillExtraGST(dtExciseSum);
                if (dtTaxSum != null && dtTaxSum.Rows.Count > 0)
                    taxPayableListSUm = ToGstPayableList(dtTaxSum);
                List<List<GSTPayableSC>> partitionedData = null;
                if (dtClientDtl != null && dtClientDtl.Rows.Count > 0)
                {
                    // The worker gets the CSV name, the client table and this instance, and
                    // RunWorkerAsync returns at once. The method does not wait for the worker, so
                    // the client table is read on both threads while this method goes on.
                    BackgroundWorker backgr = new BackgroundWorker();
                    WorkerState workerState = new WorkerState();
                    workerState.Owner = this;
                    workerState.Text = CsvFileName;
                    workerState.Table = dtClientDtl;
                    backgr.DoWork += new DoWorkEventHandler(workerState.OnDoWork);
                    backgr.RunWorkerAsync();
                    taxPayableListDate = ToGstPayableListOrNull(dtClientDtl);
                  
                    // The client rows are split with a chunk size of 50000 before being
                    // serialized, and the result is packed as the fourth payload.
                    partitionedData = Compressor.SplitIntoChunks(taxPayableListDate, 50000);
                    taxtaxPayables = Compressor.SerializeLargeData(ref partitionedData, "", true);
                }


                if (dtDsc != null && dtDsc.Rows.Count > 0)
                    ExciseTaxPayableListDsc = FillExtraGST(dtDsc);

                // The JV XML is written even when the JV table is empty. Only the mapping below
                // checks for rows.
                lcJvIncomeXML = "Jv" + bllBase.getFileName();

                XmlFileWriter.DataTableToXml(dtJVIncome, lcJvIncomeXML, false);

                if (dtJVIncome != null && dtJVIncome.Rows.Count > 0)
                {
                    jvIncomesList = ToJvIncomeList(dtJVIncome);
                    foreach (DataRow dr in dtJVIncome.Rows)
                    {
                        // Each row becomes a dictionary whose keys are the column names with '#'
                        // and spaces removed, so "Inv #" becomes "Inv". If two columns reduce to
                        // the same key, Dictionary.Add throws an ArgumentException, which the
                        // catch below logs and rethrows. DateTime columns are read with
                        // GetDateTime, decimal with GetDouble and string with GetString; every
                        // other type, bool or double included, goes through GetInt32.
                        dict = new Dictionary<string, object>();
                        foreach (DataColumn dcol in dtJVIncome.Columns)
                        {
                            if (dcol.DataType == typeof(DateTime))
                                dict.Add(dcol.ColumnName.Replace("#", "").Replace(" ", ""), BLLConverter.GetDateTime(dr, dcol.ColumnName));
                            else if (dcol.DataType == typeof(decimal))
                                dict.Add(dcol.ColumnName.Replace("#", "").Replace(" ", ""), BLLConverter.GetDouble(dr, dcol.ColumnName));
                            else if (dcol.DataType == typeof(string))
                                dict.Add(dcol.ColumnName.Replace("#", "").Replace(" ", ""), BLLConverter.GetString(dr, dcol.ColumnName));
                            else
                                dict.Add(dcol.ColumnName.Replace("#", "").Replace(" ", ""), BLLConverter.GetInt32(dr, dcol.ColumnName));

                        }
                        myDictList.Add(dict);
                    }

                }
                if (dtTaxCnSum != null && dtTaxCnSum.Rows.Count > 0)
                {
                    jvIncomesListtaxcnsum = ToJvIncomeList(dtTaxCnSum);
                    foreach (DataRow dr in dtTaxCnSum.Rows)
                    {
                        // Same flattening as the JV rows, applied to the tax credit-note summary,
                        // with the same key rule and the same duplicate-key failure.
                        dict = new Dictionary<string, object>();
                        foreach (DataColumn dcol in dtTaxCnSum.Columns)
                        {
                            if (dcol.DataType == typeof(DateTime))
                                dict.Add(dcol.ColumnName.Replace("#", "").Replace(" ", ""), BLLConverter.GetDateTime(dr, dcol.ColumnName));
                            else if (dcol.DataType == typeof(decimal))
                                dict.Add(dcol.ColumnName.Replace("#", "").Replace(" ", ""), BLLConverter.GetDouble(dr, dcol.ColumnName));
                            else if (dcol.DataType == typeof(string))
                                dict.Add(dcol.ColumnName.Replace("#", "").Replace(" ", ""), BLLConverter.GetString(dr, dcol.ColumnName));
                            else
                                dict.Add(dcol.ColumnName.Replace("#", "").Replace(" ", ""), BLLConverter.GetInt32(dr, dcol.ColumnName));

                        }
                        taxcndict.Add(dict);
                    }

                }
                if (dtCancelInv != null && dtCancelInv.Rows.Count > 0)
                {
                    voudetailslist = ToCancelInvoices(dtCancelInv);

                }

                if (dtExcise != null && dtExcise.Rows.Count > 0)
                {
                    // tnAngleSelection 1 maps the main table with FillGST, and any other value
                    // with FillGSTZoom, matching the split in getExciseTaxPayable.
                    if (tnAngleSelection == 1)
                        ExciseTaxPayableList = FillGST(dtExcise);
                    else
                        ExciseTaxPayableList = FillGSTZoom(dtExcise);
                }
                if (dtbranchsum != null && dtbranchsum.Rows.Count > 0)
                    ExciseTaxPayableListbranchsum = FillExtraGST(dtbranchsum);

                if (dtCrBreakup != null && dtCrBreakup.Rows.Count > 0)
                    crBreakupList = ToInTaxCrBreakups(dtCrBreakup);

                // The B2C XML is written whether or not the table has rows, as with the JV file.
                lcB2cXml = "B2cNew" + bllBase.getFileName();

                XmlFileWriter.DataTableToXml(dtB2cDtl, lcB2cXml, false);

                if (dtB2cDtl != null && dtB2cDtl.Rows.Count > 0)
                    lodetailslist = ToB2cDetails(dtB2cDtl);
            }
            catch (Exception ex)
            {
                // Log the exception in the local file
                DAL.DALHelper.FileWrite("Loc 157 GST payable", ex.Message);

                // Share the exception details to the user
                throw new Exception(ex.Message);
            }

            // The payload order is fixed: main list, extra sum, tax sum, client chunks, DSC, JV,
            // client columns, JV dictionaries, credit breakup, credit-note JV, credit-note
            // columns, credit-note dictionaries, cancelled invoices, B2C, V1 QR, V2 QR, branch
            // sum. The column title lists are built here, outside the try, so a failure in them is
            // not written to the local log.
            results = Compressor.AddCollection(
                     Compressor.ExeByte(ExciseTaxPayableList),
                     Compressor.ExeByte(taxPayableList),
                     Compressor.ExeByte(taxPayableListSUm),
                     Compressor.ExeByte(taxtaxPayables),
                     Compressor.ExeByte(ExciseTaxPayableListDsc),
                     Compressor.ExeByte(jvIncomesList),
                     Compressor.ExeByte(GetTitleCaseValues(dtClientCols)),
                     Compressor.ExeByte(myDictList),
                     Compressor.ExeByte(crBreakupList),
                     Compressor.ExeByte(jvIncomesListtaxcnsum),
                     Compressor.ExeByte(GetTitleCaseValues(dtTaxCnCols)),
                     Compressor.ExeByte(taxcndict),
                     Compressor.ExeByte(voudetailslist),
                     Compressor.ExeByte(lodetailslist),
                     Compressor.ExeByte(qrCodeListV1),
                     Compressor.ExeByte(qrCodeListV2),
                     Compressor.ExeByte(ExciseTaxPayableListbranchsum)
                 );

            return Compressor.Execute(results);
        }
        /// <summary>
        /// Joins the download folder and a file name, then resolves both to full paths. A name that
        /// lands outside the folder is rejected: with base "C:\dl\", the name "a.dat" resolves to
        /// "C:\dl\a.dat" and passes, while "..\a.dat" resolves to "C:\a.dat" and throws. The
        /// joined, unresolved path is what gets returned.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            string lcBase = bllBase.getDownloadPath("", false) ?? "";
            string lcPath = lcBase + tcFileName;
            // An empty base is treated as the working directory. A trailing separator is added so
            // that "C:\dl" does not match a sibling folder such as "C:\dl2".
            string lcFullBase = Path.GetFullPath(lcBase.Length == 0 ? "." : lcBase);
            if (!lcFullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcFullBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcFullBase += Path.DirectorySeparatorChar;
            string lcFullPath = Path.GetFullPath(lcBase.Length == 0 ? Path.Combine(".", tcFileName ?? "") : lcPath);
            if (!lcFullPath.StartsWith(lcFullBase, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name");
            return lcPath;
        }

        /// <summary>
        /// Drops every Unicode whitespace character, so " A B\t" becomes "AB". A null input throws.
        /// </summary>
        public string RemoveWhitespace(string input)
        {
            return new string(input.ToCharArray()
                .Where(c => !Char.IsWhiteSpace(c))
                .ToArray());
        }


        /// <summary>
        /// Reads the "Edit_Col" value of each row and returns it in title case using the current
        /// thread's culture. The text is lowercased first because TextInfo.ToTitleCase leaves
        /// all-uppercase words unchanged, so "GST AMOUNT" becomes "Gst Amount". Row order is kept,
        /// and an empty table gives an empty list.
        /// </summary>
        private List<string> GetTitleCaseValues(DataTable table)
        {

            System.Globalization.CultureInfo cults = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Globalization.TextInfo textInfo = cults.TextInfo;
            List<string> columnNames = new List<string>();
            foreach (DataRow row in table.Rows)
            {
                columnNames.Add(textInfo.ToTitleCase(textInfo.ToLower(BLLConverter.GetString(row, "Edit_Col"))));
            }
            cults = null; textInfo = null;
            return columnNames;
        }
    }
}
