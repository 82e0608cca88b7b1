/*
 * Takes uploaded CSV or Excel files of depository settlement, holding, span margin, reason code,
 * order detail and pledge request data, turns each row into a model object and passes the whole
 * list to one bulk call in dlUploadBulk. Every public method follows the same path: read the file
 * into a DataSet, run BLLMandatory.CheckMandatory on it, map the rows of the first table, call the
 * data layer, then store the message it returns in um.MsgOutParam. The two Excel holding methods
 * first read a set of name/value pairs from the workbook and insert them as an extra first row
 * before the check and the mapping. Methods share no state besides the ref parameter um, which
 * carries the file settings in and the table name, host name and result message out. Most methods
 * catch every exception and put its message into um.MsgOutParam, but the span margin and pledge
 * methods rethrow after doing so.
 */
using DAL;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        /// <summary>
        /// Settlement CSV import into the CDSLCUSA table: each CSV row becomes one ModCusaCDSL, and
        /// the list goes to ImportExchangeData. The method returns nothing, so callers read the
        /// outcome only from um.MsgOutParam, which holds either the data layer's message or an
        /// exception message.
        /// </summary>
        public void ImportCSVSettelment(ref Model.UploadDownloadParameter um)
        {
            try
            {
                DataSet CsvDs = new DataSet();
                // cFirstrow, Delimiter and QualifiedValues are converted with the Visual Basic
                // Conversions helpers, so a setting these cannot convert throws here, and the
                // catch reports it before any data is read.
                CsvDs = dlUploadBulk.ImportCSVToDataSet(um.FilePath, Conversions.ToBoolean(um.cFirstrow), Conversions.ToInteger(um.Delimiter), Conversions.ToInteger(um.QualifiedValues));
                // The mandatory check runs before the setup query and the mapping, so an exception
                // from it ends the method through the catch before anything is sent to the
                // database.
                BLLMandatory.CheckMandatory(CsvDs, um.CCSVMANDATORY, um.FormatName);
                // ToList()[0] takes the first setup row, so an empty setup table throws
                // ArgumentOutOfRangeException, which the catch turns into the result message. Only
                // CLDCdslBackOffice and CLDNsdlBackOffice are read into the object.
                GetSetupParameters SetUpDetails = (from DataRow dr in dlSetUpMst.GetSetupParameters().Rows
                                                   select new GetSetupParameters
                                                   {
                                                       CLDCdslBackOffice = bllBase.String(dr["CLDCdslBackOffice"], true),
                                                       CLDNsdlBackOffice = bllBase.String(dr["CLDNsdlBackOffice"], true)
                                                   }).ToList()[0];
                // The table name and host name travel to the data layer inside um, so they have to
                // be set before ImportExchangeData is called. uploadDPEXPORTNSDLDPHOLDING_Mapping
                // uses the same call with a different table name.
                um.CEXCHTABLENAME = "CDSLCUSA";
                um.HostName = ModuleGeneral.GlobalModule.HostName;
                // Builds one record per CSV row, in file order. Each field is read by its column
                // name through the typed BLLConverter getters, so the target type (string, Int32
                // or Double) is set by which getter a field uses.
                List<ModCusaCDSL> ModCusaCDSLDetails = (from DataRow dr in CsvDs.Tables[0].Rows
                                                        select new ModCusaCDSL
                                                        {
                                                            ISINCODE = BLLConverter.GetString(dr, "ISINCODE"),
                                                            COMPCODE = BLLConverter.GetString(dr, "COMPCODE"),
                                                            SHORTSCRIP = BLLConverter.GetString(dr, "SHORTSCRIP"),
                                                            SERIAL = BLLConverter.GetString(dr, "SERIAL"),
                                                            TRFEGROUP = BLLConverter.GetString(dr, "TRFEGROUP"),
                                                            TRFVALLAN = BLLConverter.GetInt32(dr, "TRFVALLAN"),
                                                            CLIENTOCODE = BLLConverter.GetString(dr, "CLIENTOCODE"),
                                                            CLIENTNAME = BLLConverter.GetString(dr, "CLIENTNAME"),
                                                            NPRODUCTCODE = BLLConverter.GetInt32(dr, "NPRODUCTCODE"),
                                                            NCDSLUSN = BLLConverter.GetDouble(dr, "NCDSLUSN"),
                                                            FROMDPCODE = BLLConverter.GetString(dr, "FROMDPCODE"),
                                                            FROMDPID = BLLConverter.GetString(dr, "FROMDPID"),
                                                            DPID = BLLConverter.GetString(dr, "DPID"),
                                                            DPCODE = BLLConverter.GetString(dr, "DPCODE"),
                                                            TRANSACTION = BLLConverter.GetDouble(dr, "TRANSACTION"),
                                                            SUBTRANS = BLLConverter.GetDouble(dr, "SUBTRANS"),
                                                            GIVDEPOSITORY = BLLConverter.GetString(dr, "GIVDEPOSITORY"),
                                                            CPREFIX = BLLConverter.GetString(dr, "CPREFIX"),
                                                            EXCHCODE = BLLConverter.GetString(dr, "EXCHCODE"),
                                                            EGROUP = BLLConverter.GetString(dr, "EGROUP"),
                                                            VALLAN = BLLConverter.GetInt32(dr, "VALLAN"),
                                                            NNETQTY = BLLConverter.GetDouble(dr, "NNETQTY"),
                                                            NRUNNINGBALANCE = BLLConverter.GetDouble(dr, "NRUNNINGBALANCE"),
                                                            CEXCHANGEID = BLLConverter.GetString(dr, "CEXCHANGEID"),
                                                            CCLEARINGCODE = BLLConverter.GetString(dr, "CCLEARINGCODE"),
                                                            CDPMARKETTYPE = BLLConverter.GetString(dr, "CDPMARKETTYPE"),
                                                            CCDSLBOOKTYPECODE = BLLConverter.GetString(dr, "CCDSLBOOKTYPECODE"),
                                                            CNSDLBOOKTYPECODE = BLLConverter.GetString(dr, "CNSDLBOOKTYPECODE"),
                                                            CNSDLCLEARINGID = BLLConverter.GetString(dr, "CNSDLCLEARINGID"),
                                                            GIVQTY = BLLConverter.GetDouble(dr, "GIVQTY"),
                                                            NTOTENTRIES = BLLConverter.GetDouble(dr, "NTOTENTRIES"),
                                                            NTOTALGIVEUP = BLLConverter.GetDouble(dr, "NTOTALGIVEUP"),
                                                            NMARKETVALUE = BLLConverter.GetDouble(dr, "NMARKETVALUE")
                                                        }).ToList();
                // The returned string replaces MsgOutParam completely, and that string is the only
                // success signal this method gives.
                um.MsgOutParam = dlUploadBulk.ImportExchangeData(um, ModCusaCDSLDetails);
            }
            catch (Exception ex)
            {
                // The exception does not escape, so a caller cannot tell a failure from a success
                // except by the message text.
                um.MsgOutParam = ex.Message;
            }
        }
        /// <summary>
        /// Holding CSV import into the CDSLHLDG table. The steps match ImportCSVSettelment, but the
        /// column layout is wider (it includes dates, strike price and margin figures) and the data
        /// goes to ImportHoldingData. UploadCDSLHLDGData maps the same columns from an Excel file.
        /// </summary>
        public void ImportCSVHolding(ref UploadDownloadParameter um)
        {
            try
            {
                DataSet CsvDs = new DataSet();
                // The file settings are converted the same way as in the settlement import, so an
                // unconvertible setting fails here and is reported by the catch.
                CsvDs = dlUploadBulk.ImportCSVToDataSet(um.FilePath, Conversions.ToBoolean(um.cFirstrow), Conversions.ToInteger(um.Delimiter), Conversions.ToInteger(um.QualifiedValues));
                BLLMandatory.CheckMandatory(CsvDs, um.CCSVMANDATORY, um.FormatName);
                // The first setup row is required here as well. An empty result throws and is
                // reported through MsgOutParam.
                GetSetupParameters SetUpDetails = (from DataRow dr in dlSetUpMst.GetSetupParameters().Rows
                                                   select new GetSetupParameters
                                                   {
                                                       CLDCdslBackOffice = bllBase.String(dr["CLDCdslBackOffice"], true),
                                                       CLDNsdlBackOffice = bllBase.String(dr["CLDNsdlBackOffice"], true)
                                                   }).ToList()[0];
                // This table name is also used by UploadCDSLHLDGData, so both methods write to the
                // same table through ImportHoldingData.
                um.CEXCHTABLENAME = "CDSLHLDG";
                um.HostName = ModuleGeneral.GlobalModule.HostName;
                List<ModCusaCDSL> ModCusaCDSLDetails = (from DataRow dr in CsvDs.Tables[0].Rows
                                                        select new ModCusaCDSL
                                                        {
                                                            // DPOSITIONDATE, DEXPIRYDATE and DSTTDATE are read
                                                            // with GetDateTime. The CSYMBOL and CSERIES columns
                                                            // are each read twice, into CSYMBOL and cSymbol and
                                                            // into CSERIES and cSeries, so both property pairs
                                                            // hold the same value.
                                                            dPositiondate = BLLConverter.GetDateTime(dr, "DPOSITIONDATE"),
                                                            ISINCODE = BLLConverter.GetString(dr, "ISINCODE"),
                                                            SHORTSCRIP = BLLConverter.GetString(dr, "SHORTSCRIP"),
                                                            dExpirydate = BLLConverter.GetDateTime(dr, "DEXPIRYDATE"),
                                                            nStrikeprice = BLLConverter.GetDouble(dr, "NSTRIKEPRICE"),
                                                            SERIAL = BLLConverter.GetString(dr, "SERIAL"),
                                                            COMPCODE = BLLConverter.GetString(dr, "COMPCODE"),
                                                            TRFEGROUP = BLLConverter.GetString(dr, "TRFEGROUP"),
                                                            CLIENTOCODE = BLLConverter.GetString(dr, "CLIENTOCODE"),
                                                            CLIENTNAME = BLLConverter.GetString(dr, "CLIENTNAME"),
                                                            FROMDPCODE = BLLConverter.GetString(dr, "FROMDPCODE"),
                                                            TRANSACTION = BLLConverter.GetDouble(dr, "TRANSACTION"),
                                                            NPRODUCTCODE = BLLConverter.GetInt32(dr, "NPRODUCTCODE"),
                                                            TRFVALLAN = BLLConverter.GetInt32(dr, "TRFVALLAN"),
                                                            DPCODE = BLLConverter.GetString(dr, "DPCODE"),
                                                            FROMDPID = BLLConverter.GetString(dr, "FROMDPID"),
                                                            DPID = BLLConverter.GetString(dr, "DPID"),
                                                            DSTTDATE = BLLConverter.GetDateTime(dr, "DSTTDATE"),
                                                            GIVDEPOSITORY = BLLConverter.GetString(dr, "GIVDEPOSITORY"),
                                                            NCDSLUSN = BLLConverter.GetDouble(dr, "NCDSLUSN"),
                                                            CPREFIX = BLLConverter.GetString(dr, "CPREFIX"),
                                                            NNETQTY = BLLConverter.GetDouble(dr, "NNETQTY"),
                                                            GIVQTY = BLLConverter.GetDouble(dr, "GIVQTY"),
                                                            CDOWNLOADCODE = BLLConverter.GetString(dr, "CDOWNLOADCODE"),
                                                            NSETTLEMENT = BLLConverter.GetDouble(dr, "NSETTLEMENT"),
                                                            CTRADINGMEMEBERCODE = BLLConverter.GetString(dr, "CTRADINGMEMEBERCODE"),
                                                            CTMBNCODE = BLLConverter.GetString(dr, "CTMBNCODE"),
                                                            CCUPCODE = BLLConverter.GetString(dr, "CCUPCODE"),
                                                            CCUSTODIANCODE = BLLConverter.GetString(dr, "CCUSTODIANCODE"),
                                                            CSYMBOL = BLLConverter.GetString(dr, "CSYMBOL"),
                                                            CSERIES = BLLConverter.GetString(dr, "CSERIES"),
                                                            CCODE = BLLConverter.GetString(dr, "CCODE"),
                                                            COBLIGATIONDATE = BLLConverter.GetString(dr, "COBLIGATIONDATE"),
                                                            CNODELIVFLAG = BLLConverter.GetString(dr, "CNODELIVFLAG"),
                                                            NBUYQUANTITY = BLLConverter.GetDouble(dr, "NBUYQUANTITY"),
                                                            NSALEQUANTITY = BLLConverter.GetDouble(dr, "NSALEQUANTITY"),
                                                            NBUYVALUE = BLLConverter.GetDouble(dr, "NBUYVALUE"),
                                                            NSALESVALUE = BLLConverter.GetDouble(dr, "NSALESVALUE"),
                                                            NTODELIVER = BLLConverter.GetDouble(dr, "NTODELIVER"),
                                                            NTORECEIVE = BLLConverter.GetDouble(dr, "NTORECEIVE"),
                                                            NNETDRVALUE = BLLConverter.GetDouble(dr, "NNETDRVALUE"),
                                                            NNETCRVALUE = BLLConverter.GetDouble(dr, "NNETCRVALUE"),
                                                            CFINALFLAG = BLLConverter.GetString(dr, "CFINALFLAG"),
                                                            CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                                                            CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                                                            CRECFOUND = BLLConverter.GetString(dr, "CRECFOUND"),
                                                            nValfactor = BLLConverter.GetDouble(dr, "NVALFACTOR"),
                                                            nElmrate = BLLConverter.GetDouble(dr, "NELMRATE"),
                                                            nAdditionalmargin = BLLConverter.GetDouble(dr, "NADDITIONALMARGIN"),
                                                            cSymbol = BLLConverter.GetString(dr, "CSYMBOL"),
                                                            cSeries = BLLConverter.GetString(dr, "CSERIES"),
                                                            nHaircut = BLLConverter.GetDouble(dr, "NHAIRCUT"),
                                                            cStkcode = BLLConverter.GetString(dr, "CSTKCODE"),
                                                            nElmper = BLLConverter.GetDouble(dr, "NELMPER"),
                                                            CSERIALNO = BLLConverter.GetString(dr, "CSERIALNO"),
                                                            NNETQUANTITY = BLLConverter.GetDouble(dr, "NNETQUANTITY"),
                                                            NNETVALUE = BLLConverter.GetDouble(dr, "NNETVALUE")
                                                        }).ToList();
                // Holding records go through ImportHoldingData, not ImportExchangeData, and um
                // carries the CDSLHLDG table name set above.
                um.MsgOutParam = dlUploadBulk.ImportHoldingData(um, ModCusaCDSLDetails);
            }
            catch (Exception ex)
            {
                // As in the settlement import, the failure only shows up as the message text in
                // um.
                um.MsgOutParam = ex.Message;
            }
        }
        /// <summary>
        /// Span margin CSV import. It maps every row to ExchSpanMarginSC and then rejects the whole
        /// file if any GROUPCODE and cMainmember pair appears more than once. Only a file with no
        /// repeated pair is passed to ExchangeSpanData.
        /// </summary>
        public void ImportSpanMSettlementBulk(ref UploadDownloadParameter um)
        {
            try
            {
                // Holds the first record seen for each GROUPCODE and cMainmember pair while the
                // duplicate scan runs.
                List<ExchSpanMarginSC> checkDuplicates = new List<ExchSpanMarginSC>();
                DataSet csvDs = new DataSet();
                csvDs = dlUploadBulk.ImportCSVToDataSet(um.FilePath, Conversions.ToBoolean(um.cFirstrow), Conversions.ToInteger(um.Delimiter), Conversions.ToInteger(um.QualifiedValues));
                // Unlike the other CSV methods, this one does not read setup parameters, table
                // name or host name before the data layer call.
                BLLMandatory.CheckMandatory(csvDs, um.CCSVMANDATORY, um.FormatName);
                List<ExchSpanMarginSC> exchSpanMarginList = (from DataRow dr in csvDs.Tables[0].Rows
                                                             select new ExchSpanMarginSC
                                                             {
                                                                 GROUPCODE = BLLConverter.GetString(dr, "GROUPCODE"),
                                                                 cMainmember = BLLConverter.GetString(dr, "CMAINMEMBER"),
                                                                 cSubmember = BLLConverter.GetString(dr, "CSUBMEMBER"),
                                                                 cCMFlag = BLLConverter.GetString(dr, "CCMFLAG"),
                                                                 cSegment = BLLConverter.GetString(dr, "CSEGMENT"),
                                                                 nSpanexposure = BLLConverter.GetDouble(dr, bllBase.String("NSPANEXPOSURE")),
                                                                 nSpannetexposure = BLLConverter.GetDouble(dr, "NSPANNETEXPOSURE"),
                                                                 nSpanblockamount = BLLConverter.GetDouble(dr, "NSPANBLOCKAMOUNT"),
                                                                 nSpanavailableamt = BLLConverter.GetDouble(dr, "NSPANAVAILABLEAMT"),
                                                                 cSource = BLLConverter.GetString(dr, "CSOURCE"),
                                                                 nMarginamt = BLLConverter.GetDouble(dr, "NMARGINAMT"),
                                                                 nELMAmt = BLLConverter.GetDouble(dr, "NELMAMT"),
                                                                 nHAmt = BLLConverter.GetDouble(dr, "NHAMT"),
                                                                 nAMargin = BLLConverter.GetDouble(dr, "NAMARGIN"),
                                                                 nOMAmount = BLLConverter.GetDouble(dr, "NOMAMOUNT"),
                                                                 nAvailableAmt = BLLConverter.GetDouble(dr, "NAVAILABLEAMT")
                                                             }).ToList();

                // Set once any repeated pair is found, and never cleared after that.
                bool DuplicateResult = false;
                // For example, rows (G1,M1), (G1,M2), (G1,M1): the first two are added, the third
                // matches the first, so DuplicateResult becomes true and nothing is imported.
                foreach (ExchSpanMarginSC item in exchSpanMarginList)
                {
                    // String == is ordinal and case-sensitive, so "g1" and "G1" count as different
                    // pairs. Any() rescans the accepted list for each row, so the work grows with
                    // the square of the row count.
                    if (!checkDuplicates.Any(m => m.GROUPCODE == item.GROUPCODE && m.cMainmember == item.cMainmember))
                    {
                        checkDuplicates.Add(item);
                    }
                    else
                    {
                        // The loop does not stop at the first repeat. Only the flag matters, and
                        // later rows are still checked but cannot change the outcome.
                        DuplicateResult = true;
                    }
                }


                // A single repeated pair blocks the whole file, and the only feedback is the "No
                // value to import" message, with no row or pair named.
                if (DuplicateResult)
                {
                    um.MsgOutParam = "No value to import";
                }
                else
                {
                    // The full mapped list is sent, not checkDuplicates. When no pair repeats, the
                    // two lists hold the same records in the same order.
                    um.MsgOutParam = dlUploadBulk.ExchangeSpanData(um, exchSpanMarginList);
                }
            }
            catch (Exception ex)
            {
                um.MsgOutParam = ex.Message;
                // Here the exception is rethrown after the message is set, so callers get both the
                // exception and the message text in um.
                throw;
            }
        }
        /// <summary>
        /// Returns the text of the cell's CellReference attribute, the A1-style address of an Open
        /// XML spreadsheet cell, such as "B3" for column B, row 3.
        /// </summary>
        static string GetExcelCellReference(Cell cell)
        {
            return cell.CellReference;
        }
        /// <summary>
        /// Excel import of the NSDL DP holding export. A set of name/value pairs taken from the
        /// workbook becomes an extra first row. Each row is then mapped using one of two
        /// column-name sets, depending on whether its "IS REQUEST ID" cell holds a value, and the
        /// records go to ImportExchangeData under the DPEXPORT-NSDL-DPHOLDING table name.
        /// </summary>
        public void uploadDPEXPORTNSDLDPHOLDING_Mapping(ref Model.UploadDownloadParameter um)
        {
            try
            {
                BLLBase.WriteLog("Upload DPEXPORT-NSDL_DPHOLDING - Excel");


                string filepath = um.FilePath;
                // The extension check ignores case, so "Report.XLSX" goes to the xlsx reader. Any
                // other ending, .xls or otherwise, goes to ReadH1H2FromXls.
                bool isXlsx = filepath.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase);
                var extraedData = new Dictionary<string, string>();
                if (isXlsx)
                {
                    extraedData = ReadH1H2FromXlsx(filepath);
                }
                else
                {
                    extraedData = ReadH1H2FromXls(filepath);
                }

                DataSet dt = new DataSet();
                // The qualifier argument is fixed at 0 here, while PoaMarginPledgeRequestBulk
                // passes um.QualifiedValues to the same reader.
                dt = dlUploadBulk.ImportExcellToDataSet(filepath, Conversions.ToBoolean(um.cFirstrow), Conversions.ToInteger(um.Delimiter), 0);

                // NewRow takes the schema of the imported table, so each dictionary key must match
                // an existing column name. Otherwise the DataRow indexer throws ArgumentException,
                // and the catch reports it.
                DataRow newRow = dt.Tables[0].NewRow();
                foreach (var kvp in extraedData)
                {
                    newRow[kvp.Key] = kvp.Value;
                }
                // Inserting at index 0 puts the extracted values ahead of the sheet rows. That row
                // then goes through the mandatory check and the mapping loop like any other, and
                // becomes the first record sent to the data layer.
                dt.Tables[0].Rows.InsertAt(newRow, 0);

                // The check runs after the insert, so it sees the added first row as well as the
                // sheet rows.
                BLLMandatory.CheckMandatory(dt, um.CCSVMANDATORY, um.FormatName);
                BLLBase.WriteLog("CHECK MANDATORY COLUMNS");

                // The first setup row is required, and an empty setup table throws here. In this
                // method the values are used only in the log line below.
                GetSetupParameters SetUpDetails = (from DataRow dr in dlSetUpMst.GetSetupParameters().Rows
                                                   select new GetSetupParameters
                                                   {
                                                       CLDCdslBackOffice = BLLBase.String(dr["CLDCdslBackOffice"]),
                                                       CLDNsdlBackOffice = BLLBase.String(dr["CLDNsdlBackOffice"])
                                                   }).ToList()[0];

                um.CEXCHTABLENAME = "DPEXPORT-NSDL-DPHOLDING";
                um.HostName = ModuleGeneral.GlobalModule.HostName;
                List<Model.ModCusaCDSL> modCusaCDSLDetailsList = new List<Model.ModCusaCDSL>();

                // Logs the CDSL back-office setup value next to um.BusinessDate, and calls
                // ToString on both.
                BLLBase.WriteLog(" SETUP DATE :" + SetUpDetails.CLDCdslBackOffice.ToString() + " " + " && PROCESS DATE :" + um.BusinessDate.ToString());



                // Processes rows in table order, starting with the inserted row.
                foreach (DataRow dataRow in dt.Tables[0].Rows)
                {

                    Model.ModCusaCDSL Data = new Model.ModCusaCDSL();

                    // Every row is indexed by "IS REQUEST ID", so a table without that column
                    // throws ArgumentException on the first row. When the cell holds a value, the
                    // combined header names are used; when it is DBNull, the single names are
                    // used. For example, an empty cell reads ISIN from "ISIN", and a filled one
                    // reads it from "ISIN/ BENEFICIARY ACCOUNT NO".
                    Data.ISINCODE = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "ISIN/ BENEFICIARY ACCOUNT NO" : "ISIN");
                    // COMPCODE is filled from the same column as ISINCODE on both branches.
                    Data.COMPCODE = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "ISIN/ BENEFICIARY ACCOUNT NO" : "ISIN");
                    Data.SHORTSCRIP = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "COMPANY NAME/ SECURITIES NAME" : "COMPANY NAME");
                    Data.SERIAL = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "CUM BENEFIT DATE/ COLLATERRAL REASON" : "CUM BENEFIT DATE");
                    Data.TRFEGROUP = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "NO MOVEMENT TYPE / TRANSACTION QTY" : "NO MOVEMENT TYPE");
                    Data.TRFVALLAN = BLLConverter.GetInt32(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "CERTIFICATE NO" : "CERTIFICATE NO");
                    Data.CLIENTOCODE = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "CLIENT ACCOUNT NO / BENEFICIARY NAME" : "CLIENT ACCOUNT NO");
                    // When the request ID is DBNull, CLIENTNAME comes from the "Others" column.
                    // GIVQTY below falls back to that same column.
                    Data.CLIENTNAME = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "BENEFIT QTY B2K / BENEFICIARY ADDRESS" : "Others");
                    // NPRODUCTCODE, NCDSLUSN and FROMDPCODE all read the same slip-number column,
                    // as Int32, Double and string respectively.
                    Data.NPRODUCTCODE = BLLConverter.GetInt32(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "IS REQUEST ID / SLIP NO" : "SLIP NO");
                    Data.NCDSLUSN = BLLConverter.GetDouble(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "IS REQUEST ID / SLIP NO" : "SLIP NO");
                    Data.FROMDPCODE = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "IS REQUEST ID / SLIP NO" : "SLIP NO");
                    // FROMDPID, DPID and DPCODE all read the "DP ID" column, whatever the request
                    // ID holds.
                    Data.FROMDPID = BLLConverter.GetString(dataRow, "DP ID");
                    Data.DPID = BLLConverter.GetString(dataRow, "DP ID");   
                    Data.DPCODE = BLLConverter.GetString(dataRow, "DP ID");   
                    Data.TRANSACTION = BLLConverter.GetDouble(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "NSDL REQUEST STATUS / TRANSACTION QTY" : "TRANSACTION QTY");
                    Data.SUBTRANS = BLLConverter.GetDouble(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "RECORD DATE / NSDL TRANSCATION ID" : "NSDL TRANSCATION ID");
                    Data.GIVDEPOSITORY = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "ISIN REQUEST STATUS / SLIP CREATION DATE AND TIME" : "SLIP CREATION DATE AND TIME");
                    Data.CPREFIX = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "SLIP CREATION DATE AND TIME / SLIP UPDATE DATE AND TIME" : "SLIP UPDATE DATE AND TIME");
                    // EXCHCODE always reads the "DATE" column, and CEXCHANGEID below always reads
                    // "TIME", on both branches.
                    Data.EXCHCODE = BLLConverter.GetString(dataRow, "DATE");
                    Data.EGROUP = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "DP COMPLETION STATUS / INTERNAL SLIP NO" : "INTERNAL SLIP NO");
                    Data.VALLAN = BLLConverter.GetInt32(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "NSDL REMARKS / REJECTION REASON" : "REJECTION REASON");
                    Data.NNETQTY = BLLConverter.GetDouble(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "ISIN PROCESS COMPLETION STATUS" : "COMPLETION STATUS");
                    Data.NRUNNINGBALANCE = BLLConverter.GetDouble(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "NSDL SLIP NO / DP SLIP NO" : "DP SLIP NO");
                    Data.CEXCHANGEID = BLLConverter.GetString(dataRow, "TIME");
                    Data.CCLEARINGCODE = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "DP INTERNAL REF NO" : "DP INTERNAL REF NO");
                    Data.CDPMARKETTYPE = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "CLIENT REFERENCE NO" : "CLIENT REFERENCE NO");
                    Data.CCDSLBOOKTYPECODE = BLLConverter.GetString(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "BENEFICIARY ACCOUNT NO" : "BENEFICIARY ACCOUNT NO");
                    Data.CNSDLBOOKTYPECODE = BLLConverter.GetString(dataRow, "");
                    // CNSDLCLEARINGID and the three fields after it read fixed columns:
                    // BENEFICIARY NAME, BENEFICIARY ADDRESS, FILLER11 and FILLER12, on both
                    // branches.
                    Data.CNSDLCLEARINGID = BLLConverter.GetString(dataRow, "BENEFICIARY NAME");
                    Data.GIVQTY = BLLConverter.GetDouble(dataRow, (dataRow["IS REQUEST ID"] != DBNull.Value) ? "BENEFIT QTY B2K" : "Others");
                    Data.NTOTENTRIES = BLLConverter.GetDouble(dataRow, "BENEFICIARY ADDRESS");
                    Data.NTOTALGIVEUP = BLLConverter.GetDouble(dataRow, "FILLER11");
                    Data.NMARKETVALUE = BLLConverter.GetDouble(dataRow, "FILLER12");

                    // Records are added in row order, so the list order matches the table order,
                    // with the inserted row first.
                    modCusaCDSLDetailsList.Add(Data);
                }

                BLLBase.WriteLog("PROCESS TO INSERT DATA");
                // The same call ImportCSVSettelment uses. The DPEXPORT-NSDL-DPHOLDING table name
                // set on um above goes along with it.
                um.MsgOutParam = dlUploadBulk.ImportExchangeData(um, modCusaCDSLDetailsList);
                BLLBase.WriteLog("MSG OUT PARAM :" + um.MsgOutParam);

                BLLBase.WriteLog("Process Completed Executed on ...");
            }
            catch (Exception ex)
            {
                BLLBase.WriteLog(ex.Message);
                // Besides setting the message, failures are written to the trace log and to
                // LogHandler under the label given here.
                LogDetails.LogHandler.LogData("ERROR", "CORE", "ImportCSVExchange.cs - uploadDPEXPORTNSDLDPHOLDING_Mapping()", "Error", ex, "Library");
                um.MsgOutParam = ex.Message;
            }
            finally
            {
                // Runs on both success and failure, after the message has been set.
                BLLBase.WriteLog("End Checking Method");
            }
        }

        /// <summary>
        /// Excel import of CDSL holding data into the CDSLHLDG table. It runs the same pre-steps as
        /// uploadDPEXPORTNSDLDPHOLDING_Mapping: read name/value pairs, import the sheet, insert
        /// them as the first row, then the mandatory check. It maps the same columns as
        /// ImportCSVHolding and sends the records to ImportHoldingData.
        /// </summary>
        public void UploadCDSLHLDGData(ref UploadDownloadParameter um)
        {
            try
            {
                BLLBase.WriteLog("Upload Settlement CDSLHLDG - Excel");

                // Case-insensitive extension test, so every file not ending in .xlsx goes to the
                // xls reader.
                var isXlsx = um.FilePath.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase);
                var extraedData = new Dictionary<string, string>();

                if (isXlsx)
                {
                    extraedData = ReadH1H2FromXlsx(um.FilePath);
                }
                else
                {
                    extraedData = ReadH1H2FromXls(um.FilePath);
                }


                // The qualifier argument is fixed at 0. The first-row and delimiter settings come
                // from um through Conversions, which throws on values it cannot convert.
                DataSet dt = dlUploadBulk.ImportExcellToDataSet(um.FilePath, Conversions.ToBoolean(um.cFirstrow), Conversions.ToInteger(um.Delimiter), 0);

                // Each extracted key must name a column of the imported table, or the assignment
                // throws ArgumentException and the catch reports it.
                DataRow newRow = dt.Tables[0].NewRow();
                foreach (var kvp in extraedData)
                {
                    newRow[kvp.Key] = kvp.Value;
                }
                // The added row becomes the first row checked and the first record imported.
                dt.Tables[0].Rows.InsertAt(newRow, 0);

                BLLMandatory.CheckMandatory(dt, um.CCSVMANDATORY, um.FormatName);
                BLLBase.WriteLog("CHECK MANDATORY COLUMNS");

                // The first setup row is required, and here too it is used only for the log line.
                GetSetupParameters SetUpDetails = (from DataRow dr in dlSetUpMst.GetSetupParameters().Rows
                                                   select new GetSetupParameters
                                                   {
                                                       CLDCdslBackOffice = BLLBase.String(dr["CLDCdslBackOffice"]),
                                                       CLDNsdlBackOffice = BLLBase.String(dr["CLDNsdlBackOffice"])
                                                   }).ToList()[0];

                um.CEXCHTABLENAME = "CDSLHLDG";
                um.HostName = ModuleGeneral.GlobalModule.HostName;
                List<Model.ModCusaCDSL> modCusaCDSLDetailsList = new List<Model.ModCusaCDSL>();

                BLLBase.WriteLog(" SETUP DATE :" + SetUpDetails.CLDCdslBackOffice.ToString() + " " + " && PROCESS DATE :" + um.BusinessDate.ToString());


                // Maps each row, including the inserted first row, with fixed column names and no
                // branching.
                foreach (DataRow dataRow in dt.Tables[0].Rows)
                {
                    Model.ModCusaCDSL Data = new Model.ModCusaCDSL();

                    // The columns and target fields match ImportCSVHolding, including the
                    // duplicate reads of CSYMBOL and CSERIES, so a layout change has to be made in
                    // both methods.
                    Data.dPositiondate = BLLConverter.GetDateTime(dataRow, "DPOSITIONDATE");
                    Data.ISINCODE = BLLConverter.GetString(dataRow, "ISINCODE");
                    Data.COMPCODE = BLLConverter.GetString(dataRow, "COMPCODE");
                    Data.SHORTSCRIP = BLLConverter.GetString(dataRow, "SHORTSCRIP");
                    Data.dExpirydate = BLLConverter.GetDateTime(dataRow, "DEXPIRYDATE");
                    Data.nStrikeprice = BLLConverter.GetDouble(dataRow, "NSTRIKEPRICE");
                    Data.SERIAL = BLLConverter.GetString(dataRow, "SERIAL");
                    Data.TRFEGROUP = BLLConverter.GetString(dataRow, "TRFEGROUP");
                    Data.CLIENTOCODE = BLLConverter.GetString(dataRow, "CLIENTOCODE");
                    Data.CLIENTNAME = BLLConverter.GetString(dataRow, "CLIENTNAME");
                    Data.FROMDPCODE = BLLConverter.GetString(dataRow, "FROMDPCODE");
                    Data.TRANSACTION = BLLConverter.GetDouble(dataRow, "TRANSACTION");
                    Data.NPRODUCTCODE = BLLConverter.GetInt32(dataRow, "NPRODUCTCODE");
                    Data.TRFVALLAN = BLLConverter.GetInt32(dataRow, "TRFVALLAN");
                    Data.DPCODE = BLLConverter.GetString(dataRow, "DPCODE");
                    Data.FROMDPID = BLLConverter.GetString(dataRow, "FROMDPID");
                    Data.DPID = BLLConverter.GetString(dataRow, "DPID");
                    Data.DSTTDATE = BLLConverter.GetDateTime(dataRow, "DSTTDATE");
                    Data.GIVDEPOSITORY = BLLConverter.GetString(dataRow, "GIVDEPOSITORY");
                    Data.NCDSLUSN = BLLConverter.GetDouble(dataRow, "NCDSLUSN");
                    Data.CPREFIX = BLLConverter.GetString(dataRow, "CPREFIX");
                    Data.NNETQTY = BLLConverter.GetDouble(dataRow, "NNETQTY");
                    Data.GIVQTY = BLLConverter.GetDouble(dataRow, "GIVQTY");
                    Data.CDOWNLOADCODE = BLLConverter.GetString(dataRow, "CDOWNLOADCODE");
                    Data.NSETTLEMENT = BLLConverter.GetDouble(dataRow, "NSETTLEMENT");
                    Data.CTRADINGMEMEBERCODE = BLLConverter.GetString(dataRow, "CTRADINGMEMEBERCODE");
                    Data.CTMBNCODE = BLLConverter.GetString(dataRow, "CTMBNCODE");
                    Data.CCUPCODE = BLLConverter.GetString(dataRow, "CCUPCODE");
                    Data.CCUSTODIANCODE = BLLConverter.GetString(dataRow, "CCUSTODIANCODE");
                    Data.CSYMBOL = BLLConverter.GetString(dataRow, "CSYMBOL");
                    Data.CSERIES = BLLConverter.GetString(dataRow, "CSERIES");
                    Data.CCODE = BLLConverter.GetString(dataRow, "CCODE");
                    Data.COBLIGATIONDATE = BLLConverter.GetString(dataRow, "COBLIGATIONDATE");
                    Data.CNODELIVFLAG = BLLConverter.GetString(dataRow, "CNODELIVFLAG");
                    Data.NBUYQUANTITY = BLLConverter.GetDouble(dataRow, "NBUYQUANTITY");
                    Data.NSALEQUANTITY = BLLConverter.GetDouble(dataRow, "NSALEQUANTITY");
                    Data.NBUYVALUE = BLLConverter.GetDouble(dataRow, "NBUYVALUE");
                    Data.NSALESVALUE = BLLConverter.GetDouble(dataRow, "NSALESVALUE");
                    Data.NTODELIVER = BLLConverter.GetDouble(dataRow, "NTODELIVER");
                    Data.NTORECEIVE = BLLConverter.GetDouble(dataRow, "NTORECEIVE");
                    Data.NNETDRVALUE = BLLConverter.GetDouble(dataRow, "NNETDRVALUE");
                    Data.NNETCRVALUE = BLLConverter.GetDouble(dataRow, "NNETCRVALUE");
                    Data.CFINALFLAG = BLLConverter.GetString(dataRow, "CFINALFLAG");
                    Data.CSCRIPCODE = BLLConverter.GetString(dataRow, "CSCRIPCODE");
                    Data.CISINCODE = BLLConverter.GetString(dataRow, "CISINCODE");
                    Data.CRECFOUND = BLLConverter.GetString(dataRow, "CRECFOUND");
                    Data.nValfactor = BLLConverter.GetDouble(dataRow, "NVALFACTOR");
                    Data.nElmrate = BLLConverter.GetDouble(dataRow, "NELMRATE");
                    Data.nAdditionalmargin = BLLConverter.GetDouble(dataRow, "NADDITIONALMARGIN");
                    Data.cSymbol = BLLConverter.GetString(dataRow, "CSYMBOL");
                    Data.cSeries = BLLConverter.GetString(dataRow, "CSERIES");
                    Data.nHaircut = BLLConverter.GetDouble(dataRow, "NHAIRCUT");
                    Data.cStkcode = BLLConverter.GetString(dataRow, "CSTKCODE");
                    Data.nElmper = BLLConverter.GetDouble(dataRow, "NELMPER");
                    Data.CSERIALNO = BLLConverter.GetString(dataRow, "CSERIALNO");
                    Data.NNETQUANTITY = BLLConverter.GetDouble(dataRow, "NNETQUANTITY");
                    Data.NNETVALUE = BLLConverter.GetDouble(dataRow, "NNETVALUE");



                    modCusaCDSLDetailsList.Add(Data);
                }

                BLLBase.WriteLog("PROCESS TO INSERT DATA");
                // Goes through ImportHoldingData with the CDSLHLDG table name, so Excel and CSV
                // holding uploads end up in the same place.
                um.MsgOutParam = dlUploadBulk.ImportHoldingData(um, modCusaCDSLDetailsList);
                BLLBase.WriteLog("MSG OUT PARAM :" + um.MsgOutParam);

                BLLBase.WriteLog("Process Completed Executed on ...");
            }
            catch (Exception ex)
            {
                BLLBase.WriteLog(ex.Message);
                // The log label passed here is the text that identifies this method in LogHandler
                // entries.
                LogDetails.LogHandler.LogData("ERROR", "CORE", "ImportCSVExchange.cs - UploadSettlementCSVData()", "Error", ex, "Library");
                um.MsgOutParam = ex.Message;
            }
            finally
            {
                // Runs whether or not the import succeeded.
                BLLBase.WriteLog("End Checking Method");
            }
        }
        /// <summary>
        /// CSV import of reason codes. Each row supplies NREASONCODE, CREASSONNAME and CDEPOSITORY,
        /// which are mapped into ModdpreasonSC and passed to ModdpreasonUploadupdate.
        /// </summary>
        public void ModdpreasonUpdate(ref Model.UploadDownloadParameter um)
        {
            try
            {
                DataSet CsvDs = new DataSet();
                // The file settings come from um and are converted the same way as in the other
                // CSV imports.
                CsvDs = dlUploadBulk.ImportCSVToDataSet(um.FilePath, Conversions.ToBoolean(um.cFirstrow), Conversions.ToInteger(um.Delimiter), Conversions.ToInteger(um.QualifiedValues));
                BLLMandatory.CheckMandatory(CsvDs, um.CCSVMANDATORY, um.FormatName);
                List<ModdpreasonSC> ModdpreasonDetails = (from DataRow dr in CsvDs.Tables[0].Rows
                                                          select new ModdpreasonSC
                                                          {
                                                              // Columns are read with the DataRow indexer, so a
                                                              // missing column throws ArgumentException, which is
                                                              // reported through MsgOutParam. The CREASSONNAME
                                                              // column fills the CREASONNNAME property.
                                                              NREASONCODE = bllBase.Int32(dr["NREASONCODE"]),
                                                              CREASONNNAME = bllBase.String(dr["CREASSONNAME"], true),
                                                              CDepository = bllBase.String(dr["CDEPOSITORY"], true)
                                                          }).ToList();
                // The data layer's message becomes the result. No table name or host name is set
                // on um in this method.
                um.MsgOutParam = dlUploadBulk.ModdpreasonUploadupdate(um, ModdpreasonDetails);
            }
            catch (Exception ex)
            {
                um.MsgOutParam = ex.Message;
            }
        }
        /// <summary>
        /// CSV import of order and trade numbers and times. Rows become ModOrderDetailSC records
        /// passed to ModOrderDetailUploadupdate.
        /// </summary>
        public void ModOrderdetailUpdate(ref Model.UploadDownloadParameter um)
        {
            try
            {
                DataSet CsvDs = new DataSet();
                CsvDs = dlUploadBulk.ImportCSVToDataSet(um.FilePath, Conversions.ToBoolean(um.cFirstrow), Conversions.ToInteger(um.Delimiter), Conversions.ToInteger(um.QualifiedValues));
                BLLMandatory.CheckMandatory(CsvDs, um.CCSVMANDATORY, um.FormatName);
                List<ModOrderDetailSC> ModOrderdetailDetails = (from DataRow dr in CsvDs.Tables[0].Rows
                                                                select new ModOrderDetailSC
                                                                {
                                                                    // The four order and trade columns are read with the
                                                                    // DataRow indexer through bllBase.String, while
                                                                    // CDESCRIPTION uses BLLConverter.GetString.
                                                                    CORDERNUMBER = bllBase.String(dr["CORDERNUMBER"], true),
                                                                    CORDERTIME = bllBase.String(dr["CORDERTIME"], true),
                                                                    CTRADENUMBER = bllBase.String(dr["CTRADENUMBER"], true),
                                                                    CTRADETIME = bllBase.String(dr["CTRADETIME"], true),
                                                                    CDESCRIPTION = BLLConverter.GetString(dr, "CDESCRIPTION")
                                                                }).ToList();
                // The result reaches the caller only as the message stored in um.
                um.MsgOutParam = dlUploadBulk.ModOrderDetailUploadupdate(um, ModOrderdetailDetails);
            }
            catch (Exception ex)
            {
                um.MsgOutParam = ex.Message;
            }
        }
        /// <summary>
        /// Excel import of pledge and margin requests. Only rows whose NVERREJ equals 1 are kept.
        /// The list is either refused with "No value to import" or sent to
        /// POA_Margin_Pledge_Upload, depending on a distinctness test and on the first
        /// pledge-initiation and POA-margin-initiation records.
        /// </summary>
        public void PoaMarginPledgeRequestBulk(ref UploadDownloadParameter um)
        {
            try
            {
                List<PoaMarginPledgeRequestSC> checkDuplicates = new List<PoaMarginPledgeRequestSC>();
                DataSet csvDs = new DataSet();
                // This Excel import passes um.QualifiedValues, unlike the two Excel holding
                // methods, which pass 0.
                csvDs = dlUploadBulk.ImportExcellToDataSet(um.FilePath, Conversions.ToBoolean(um.cFirstrow), Conversions.ToInteger(um.Delimiter), Conversions.ToInteger(um.QualifiedValues));
                BLLMandatory.CheckMandatory(csvDs, um.CCSVMANDATORY, um.FormatName);
                // Field<decimal> unboxes the cell, so the NVERREJ column must store decimal
                // values. A DBNull or a value of another type throws InvalidCastException. For
                // example, rows with NVERREJ 1, 0, 1 leave two records.
                List<PoaMarginPledgeRequestSC> exchSpanMarginList = (from DataRow dr in csvDs.Tables[0].Rows
                                                                     where System.Data.DataRowExtensions.Field<decimal>(dr, "NVERREJ") == 1m
                                                                     select new PoaMarginPledgeRequestSC
                                                                     {
                                                                         // A row that passes the filter still needs every
                                                                         // listed column. A missing one throws
                                                                         // ArgumentException through the DataRow indexer.
                                                                         CCDSLSEGMENTTYPE = bllBase.String(dr["CCDSLSEGMENTTYPE"], true),
                                                                         CLIENTOCODE = bllBase.String(dr["CLIENTOCODE"], true),
                                                                         SCRIP = bllBase.String(dr["SCRIP"], true),
                                                                         ETIME = bllBase.String(dr["ETIME"], true),
                                                                         CEXCHANGEID = bllBase.String(dr["CEXCHANGEID"], true),
                                                                         CEXCHORDERNO = bllBase.String(dr["CEXCHORDERNO"], true),
                                                                         CORDERNO = bllBase.String(dr["CORDERNO"], true),
                                                                         NVERREJ = bllBase.Int32(dr["NVERREJ"]),
                                                                         CREMARK = bllBase.String(dr["CREMARK"], true),
                                                                         DDATE = bllBase.String(dr["DDATE"], true),
                                                                         TYPE = bllBase.Int32(dr["TYPE"]),
                                                                         TIME = bllBase.String(dr["TIME"], true),
                                                                         CCUSTODIANCODE = bllBase.String(dr["CCUSTODIANCODE"], true),
                                                                         IDENTIFIER = bllBase.String(dr["IDENTIFIER"], true),
                                                                         FROMDPCODE = bllBase.String(dr["FROMDPCODE"], true),
                                                                         TODPCODE = bllBase.String(dr["TODPCODE"], true),
                                                                         TASSOCIATE = bllBase.String(dr["TASSOCIATE"], true)
                                                                     }).ToList();
                // FirstOrDefault gives null when no kept row has exactly this segment type, and
                // the file still goes on to the comparison below.
                var Selecteddata = (from s in exchSpanMarginList
                                    where s.CCDSLSEGMENTTYPE == "PLEDGE INITIATION REQUEST"
                                    select s).FirstOrDefault();
                // The same rule applies to "POA MARGIN INITIATION REQUEST": with no such row among
                // the kept records, Selecteddata2 is null.
                var Selecteddata2 = (from s in exchSpanMarginList
                                     where s.CCDSLSEGMENTTYPE == "POA MARGIN INITIATION REQUEST"
                                     select s).FirstOrDefault();
                // The file is refused only when Distinct (using the record type's own equality)
                // removes nothing and object.Equals finds the two lookups equal. For example, with
                // no kept rows, 0 equals 0 and null equals null, so the message is "No value to
                // import". With one pledge initiation row and no POA margin row, the lookups
                // differ and the list is uploaded.
                if (exchSpanMarginList.Count == exchSpanMarginList.Distinct().Count() && object.Equals(Selecteddata, Selecteddata2))
                {
                    um.MsgOutParam = "No value to import";
                }
                else
                {
                    // Sends only the rows with NVERREJ equal to 1, mapped above.
                    um.MsgOutParam = dlUploadBulk.POA_Margin_Pledge_Upload(um, exchSpanMarginList);
                }
            }
            catch (Exception ex)
            {
                um.MsgOutParam = ex.Message;
                // The message is set, then the exception is rethrown, so the caller sees the
                // failure both ways.
                throw;
            }
        }
    }
}
