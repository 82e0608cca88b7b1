/*
 * Turns POA payin grid data into depository export files, status updates and
 * settlement-instruction API calls, and returns the results as clsZipFile packages. Grid rows
 * arrive as a compressed, serialized List<POAPayinGridEntity> in the download folder. Each entry
 * point reads that file through getDownloadFile, decompresses and deserializes it, converts it to
 * a DataTable and rewrites it as a GUID-named XML file with schema; the data layer receives that
 * file's path. Before exporting, poaExport can push the rows through one of three API paths chosen
 * by tnDirectAPI: per-row bearer-token posts, grouped encrypted posts through setAPIMethod and
 * testing, or encrypted batches per DP ID. The only instance state is the user object given to the
 * constructor, and every data-layer and helper object created here receives it.
 */
using System;
using DAL;
using Model;
using System.IO;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Reflection;
using System.Text;
using Reports;

namespace BLL
{
    /// <summary>
    /// Keeps only the user between calls and builds its data-layer and helper objects inside each
    /// method, so methods share no in-memory state and can be called in any order; getDpsecureToken
    /// alone shares data across calls, through a token file in the application base directory.
    /// </summary>
    public class bllPOAPayin : BllDisposable
    {
        #region Constructor
        /// <summary>
        /// No null check is made, so a null user reaches every object later built with CurrUserObj.
        /// </summary>
        public bllPOAPayin(Model.modUser vCurrUserObj)
		{
			this.CurrUserObj = vCurrUserObj;
        }
        #endregion
        #region Global properties

        /// <summary>
        /// Passed to every dal and bll object created here, and read directly for FinancialYear and
        /// FirmNumber in query text and for UserName in the finance payload.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        #endregion

        #region Setting Poa stk update
        /// <summary>
        /// This function will update stkupdate on the basis of Dp check where stkupdate is checked or not
        /// </summary>
        /// <param name="tcPoaxmlfile">Poaxmlfile of grid updating</param>
        /// <param name="tdPoadate">Date for the Poa transaction</param>
        /// <returns>Poa status update success or fail </returns>
        public string setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate)
        {
            // getDownloadFile throws UnauthorizedAccessException when the combined path resolves
            // outside the download folder, for example a name starting with "..\", so nothing
            // outside that folder is read.
            byte[] loZip = Compressor.ConvertFileToByteArr(getDownloadFile(bllBase.getDownloadPath("", false), tcPoaxmlfile));

            // Decompression has to come before deserialization because the uploaded file holds the
            // compressed form of the serialized list.
            byte[] loUncompress = Compressor.getUncompressByteArray(loZip, "");

            // The as-cast gives null instead of throwing when the payload is not a
            // List<POAPayinGridEntity>, which is why the cleanup below tests loData for null.
            List<POAPayinGridEntity> loData = Serialization.Server.Deserialize(loUncompress) as List<POAPayinGridEntity>;

            // The list becomes a DataTable so that WriteXml can embed a schema below.
            DataTable poaDataTable = XmlFileWriter.ListToDataTable(loData);

            // WriteXml names each row element after TableName, so this name decides the element
            // names in the file the data layer reads.
            poaDataTable.TableName = StringTable.Get(257677);

            // The string-table pieces and a fresh GUID form a format string whose argument is the
            // download path; the GUID gives each call its own file, so concurrent saves never
            // write the same file. From here on the parameter holds the new full path instead of
            // the uploaded name.
            tcPoaxmlfile = string.Format(StringTable.Get(257690) + Guid.NewGuid().ToString() + StringTable.Get(14615), (bllBase.getDownloadPath("", false)));
            // WriteSchema stores the column definitions in the file, so a reader gets the same
            // column types back instead of plain strings.
            poaDataTable.WriteXml(tcPoaxmlfile, XmlWriteMode.WriteSchema);
            // The data layer receives only the rewritten file's path and the date, and its string
            // result is returned unchanged.
            string result = new dalPOAPayin(CurrUserObj).setPoastkupdate(tcPoaxmlfile, tdPoadate);

            // Only in-memory copies are released; both the uploaded file and the GUID-named XML
            // file stay in the download folder.
            loZip = null;
            loUncompress = null;
            if (loData != null)
                loData.Clear();
            if (poaDataTable != null)
            {
                // Rows and columns are cleared before Dispose so the table holds nothing while it
                // waits for collection.
                poaDataTable.Rows.Clear();
                poaDataTable.Columns.Clear();
                poaDataTable.Dispose();
            }
            poaDataTable = null;
            return result;
        }
        #endregion

        #region Poa Details for filling only dependent masters to client site
        /// <summary>
        /// Method for fetching dependent masters to fill in POA Instruction Grid
        /// </summary>
        /// <param name="TranDate">Transaction Date</param>
        /// <returns>Dependent Data Tables to client</returns>
        public Model.clsZipFile POAPayinDetails(DateTime TranDate, string tcOption)
        {
            //0	Settlement master
            DataTable dtset = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(0, 7, "", "", 0, TranDate, false);
            // The settlement list starts empty so that the first slot of the package is always
            // filled, even when getSettlementmaster returns null or no rows.
            List<getSettlementMaster> loTempset = new List<getSettlementMaster>();

            if (dtset != null && dtset.Rows.Count > 0)
                loTempset = bllCommon.FillSettlementMasterSC(dtset);

            //1	Firm Master
            DataTable loTempDataTable = new dalLDClassLibrary(CurrUserObj).GetFirmMaster(string.Empty);

            // The firm master table is handed to FillGetFirmMasterSC and its result becomes the
            // second slot of the package.
            List<GetFirmMaster> loTempFirmMaster = bllCommon.FillGetFirmMasterSC(loTempDataTable);

            // DpReasons must return a DataSet whose first table holds the reason columns; each row
            // becomes a GetBeneficiaryToPool with only the code, name and depository set.
            DataSet loReasons = new dalBenificiaryToPool(CurrUserObj).DpReasons();
            // The reason code goes through bllBase.Int32 and then back to text, so it reaches the
            // caller in that integer form rather than as stored.
            List<GetBeneficiaryToPool> loTempReasons = loReasons.Tables[0].AsEnumerable().Select(row => new GetBeneficiaryToPool
            {
                NReasonCode = bllBase.Int32(row[StringTable.Get(1120536)]).ToString(),
                CReasonName = bllBase.String(row[StringTable.Get(1120559)], true),
                CDepository = bllBase.String(row[StringTable.Get(1120582)], true)
            }).ToList();

            // Entries are added in a fixed order (settlement, firm, reasons, then the optional
            // default setting), so any reader that takes the lists by position relies on this
            // order.
            List<ListContainer> loContainerList = new List<ListContainer>();

            // Only this option value adds a fourth entry: the default POA setting for today's
            // date. getDefaultSetting already returns it as bytes, so it does not go through
            // ExeByte.
            if (tcOption == StringTable.Get(29897))
            {
                byte[] lbyDefaultPoaOption = new bllBenToClient(CurrUserObj).getDefaultSetting(tcOption, DateTime.Today);

                loContainerList = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(loTempset, ""),
                Compressor.ExeByte(loTempFirmMaster, ""),
                Compressor.ExeByte(loTempReasons, ""),
                lbyDefaultPoaOption
                });
            }
            else
                loContainerList = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(loTempset, ""),
                Compressor.ExeByte(loTempFirmMaster, ""),
                Compressor.ExeByte(loTempReasons, "") 

            });

            // The container is packed into the single clsZipFile that is returned; the else branch
            // gives the same package without the fourth entry.
            Model.clsZipFile loZip = Compressor.Execute(loContainerList, true, false, "");

                return loZip;
        }
        #endregion

        #region POA Export
        /// <summary>
        /// Export of Poa Payin
        /// </summary>
        /// <param name="tnDatasessionid">Data Session Id</param>
        /// <param name="tcCertificateSubject">Certificate Subject</param>
        /// <param name="tcDpid">DP ID</param>
        /// <param name="tnChequeno">Cheque no</param>
        /// <param name="tnLasclients">Limits no of clients</param>
        /// <param name="tcBackend">Backend DB sales/DPM</param>
        /// <param name="tnHoldingbalance">Display Discrepancy</param>
        /// <param name="tcPoaFile">Poa file</param>
        /// <param name="tdExecutiondate">Execution date (DOS POA / Resettlement)</param>
        /// <param name="tnSpicePoa">Original(DOS POA) Poa or revised Poa</param>
        /// <param name="tcFilepath">File path for export</param>
        /// <param name="tnMultidp">Retain multiple DP ID transfer</param>
        /// <param name="tnDirectexport">Direct export or old export</param>
        /// <param name="tnNsdledpm">NSDL eDPM export</param>
        /// <param name="tnSettlementPocket">Settlement Pocket</param>
        /// <param name="tcTransferto">Transfer to</param>
        /// <param name="tcDepository">Depository NSDL/CDSL</param>
        /// <param name="tnPrefixformat">Prefix format with ATR</param>
        /// <param name="tnReasoncode">For resubmitted poa reason code</param>
        /// <param name="tcReasondesc">For resubmitted poa reasondesc</param>
        /// <param name="tnPhysicaltransfer">Physical transfer to pool</param>
        /// <param name="tcPoadpid">DP-ID warning from Multiple Challan authorised BO</param>
        /// <param name="tcPoadpcode">DP-Code warning from Multiple Challan</param>
        /// <param name="tcPrefix">Prefix for temp file</param>
        /// <param name="tnBatchnumber">Batch Number</param>
        /// <param name="tnOfferforbuy">For Offer for Sell</param>
        /// <param name="tnDireExpLDDp">For CDSL DP direct import to NSE dp</param>
        /// <param name="tdPoadate">POA Date</param>
        /// <param name="tcOption">Option parameter for different classes in common addon</param>
        /// <param name="WarningMsg">Warning msgs for failed poa records</param>
        /// <param name="tnEasiformat">Export to EASIEST format</param>
        /// <param name="tnNonpoastocks"></param>
        /// <param name="tnTransnetformat">Transnet format</param>
        /// <param name="tnEdisnsdlearlypayin"></param>
        /// <param name="tnDirectAPI"></param>
		/// <param name="tnMarketHoursPayin">Market Hours payin Export option checked or not</param>
        /// <param name="loGrid"></param>
        /// <param name="tcExchangeOperation"></param>
        /// <param name="tcDdpiPoaid"></param>
        /// <param name="tcDdpiPoacode"></param>
        /// <param name="tnUccCompulsory"></param>
        /// <param name="tnCommonformat"></param>
        /// <param name="tcBooktype"></param>
        /// <returns>List of exported files</returns>
        public Model.clsZipFile poaExport(int tnDatasessionid, string tcCertificateSubject, string tcDpid, Int64 tnChequeno, int tnLasclients, string tcBackend, int tnHoldingbalance, string tcPoaFile, DateTime tdExecutiondate, int tnSpicePoa, string tcFilepath, int tnMultidp, int tnDirectexport, int tnNsdledpm, int tnSettlementPocket, string tcTransferto, string tcDepository, int tnPrefixformat, int tnReasoncode, string tcReasondesc, int tnPhysicaltransfer, string tcPoadpid, string tcPoadpcode, string tcPrefix, int tnBatchnumber, int tnOfferforbuy, int tnDireExpLDDp, DateTime tdPoadate, string tcOption, out string WarningMsg, int tnEasiformat, int tnNonpoastocks, int tnTransnetformat, int tnEdisnsdlearlypayin, int tnDirectAPI, int tnMarketHoursPayin, out clsZipFile loGrid, string tcExchangeOperation, string tcDdpiPoaid, string tcDdpiPoacode, int tnUccCompulsory, int tnCommonformat, string tcBooktype)
        {
            // Both out parameters are set first so that every return path has a value. CreateP7S
            // later overwrites WarningMsg for each file it signs, so only the message from the
            // last one survives.
            WarningMsg = string.Empty;
            loGrid = new clsZipFile();
            DataTable loTempTable = new DataTable();
            DataTable exportData = new DataTable();

            // The intake is the same as in setPoastkupdate: a guarded read from the download
            // folder, decompression, deserialization, conversion to a table and a rewrite under a
            // GUID name. After that, tcPoaFile names the rewritten file, which both the data-layer
            // export and setOFSstatusupdate receive.
            byte[] loZip = Compressor.ConvertFileToByteArr(getDownloadFile(bllBase.getDownloadPath("", false), tcPoaFile));
            byte[] loUncompress = Compressor.getUncompressByteArray(loZip, "");
            List<POAPayinGridEntity> loData = Serialization.Server.Deserialize(loUncompress) as List<POAPayinGridEntity>;
            loTempTable = XmlFileWriter.ListToDataTable(loData);

            // The table name fixes the row element names in the XML written next.
            loTempTable.TableName = StringTable.Get(256486);

            tcPoaFile = string.Format(StringTable.Get(256592) + Guid.NewGuid().ToString() + StringTable.Get(14615), (bllBase.getDownloadPath("", false)));
            // The file is written before any API path runs. Statuses that
            // getPayinSettlementAPISummary later writes into loTempTable are therefore not in the
            // file the export reads; they reach the caller only through loGrid.
            loTempTable.WriteXml(tcPoaFile, XmlWriteMode.WriteSchema);

            // The API step runs only for this option with tnDirectAPI 1, 2 or 3; any other value
            // leaves loGrid as the new clsZipFile created above and goes straight to the export.
            if (tcOption == StringTable.Get(29897) && (tnDirectAPI == 1 || tnDirectAPI == 2 || tnDirectAPI == 3))
            {
                if (tnDirectAPI == 1)
                {
                    // Mode 1 posts each row on its own with a bearer token and returns the same
                    // table with its status column filled in; that table is then packed for the
                    // caller.
                    loTempTable = getPayinSettlementAPISummary(loTempTable, tdExecutiondate);

                    loGrid = Compressor.Execute(bllPOAPayin.getPOAPayinSC(loTempTable), true, false, "");
                }
                else if (tnDirectAPI == 2)
                {
                    // Mode 2 sends grouped, encrypted JSON to the configured server. Its helper
                    // always returns null, and getPOAPayinSC gives null for a null table, so the
                    // package for this mode is built from null.
                    loTempTable = getPayinSettlementAPISummaryClientAPI(loTempTable, tdExecutiondate, tcDdpiPoaid, tcDpid, tcPoadpcode, tnNonpoastocks);

                    loGrid = Compressor.Execute(bllPOAPayin.getPOAPayinSC(loTempTable), true, false, "");
                }
                else if (tnDirectAPI == 3)
                {
                    // Mode 3 sends encrypted batches per DP ID and also returns null; an error
                    // reported by the service is thrown and ends poaExport before the export runs.
                    loTempTable = getPayinSettlementAPISummaryFinance(loTempTable, tdExecutiondate, tcBooktype);

                    loGrid = Compressor.Execute(bllPOAPayin.getPOAPayinSC(loTempTable), true, false, "");
                }
            }

            // The download folder is passed as the output location, and the data layer returns one
            // row per generated file. An exception from the API step above means this call never
            // happens.
            exportData = new dalPOAPayin(CurrUserObj).poaExport(tnDatasessionid, tcCertificateSubject, tcDpid, tnChequeno, tnLasclients, tcBackend, tnHoldingbalance, tcPoaFile, tdExecutiondate, tnSpicePoa, (bllBase.getDownloadPath("", false)), tnMultidp, tnDirectexport, tnNsdledpm, tnSettlementPocket, tcTransferto, tcDepository, tnPrefixformat, tnReasoncode, tcReasondesc, tnPhysicaltransfer, tcPoadpid, tcPoadpcode, tcPrefix, tnBatchnumber, tnOfferforbuy, tnEasiformat, tnNonpoastocks, tnTransnetformat, tnEdisnsdlearlypayin, tnMarketHoursPayin, tcExchangeOperation, tcDdpiPoaid, tcDdpiPoacode, tnUccCompulsory, tnCommonformat);
            List<string> files;
            files = new List<string>();
            // Each returned row names one exported file, and its name is added to the zip list
            // before any optional direct transfer or signing.
            foreach (DataRow dtrow in exportData.Rows)
            {
                string exportfilename;
                string finalfilename;
                exportfilename = dtrow.Field<string>(StringTable.Get(65798));

                //DP Export direct from LD
                files.Add(exportfilename);
                // The direct transfer runs only when the caller asks for it and the configuration
                // entry equals the expected string-table value.
                if (tnDireExpLDDp == 1 && bllBase.WebConfigVal(CurrUserObj, StringTable.Get(257715)) == StringTable.Get(14894))
                {

                    // The argument list is positional: a fixed first entry, the export file path,
                    // a pair chosen by tcTransferto, a fixed entry and the DP ID. When
                    // tcTransferto matches none of the four values, the pair is left out and the
                    // DP ID moves up two places.
                    List<string> loWinParam = new List<string>();
                    loWinParam.Add(StringTable.Get(257748));
                    loWinParam.Add(exportfilename);

                    if (tcTransferto == StringTable.Get(257771))
                    {
                        loWinParam.Add(StringTable.Get(12654));
                        loWinParam.Add(StringTable.Get(257869));
                    }
                    else if (tcTransferto == StringTable.Get(257790))
                    {
                        loWinParam.Add(StringTable.Get(12508));
                        loWinParam.Add(StringTable.Get(257900));
                    }
                    else if (tcTransferto == StringTable.Get(257819))
                    {
                        loWinParam.Add(StringTable.Get(12660));
                        loWinParam.Add(StringTable.Get(257917));
                    }
                    else if (tcTransferto == StringTable.Get(257846))
                    {
                        loWinParam.Add(StringTable.Get(12291));
                        loWinParam.Add(StringTable.Get(257936));
                    }

                    loWinParam.Add(StringTable.Get(14870));
                    // Substring(3) drops the first three characters: an eight-character DP ID
                    // sends five characters, a three-character one sends an empty string, and a
                    // shorter one throws ArgumentOutOfRangeException.
                    loWinParam.Add(tcDpid.Substring(3));

                    // The transfer is made once per exported file, in the same loop iteration and
                    // before that file is signed.
                    string MDResult = new evviLorClassLibrary(CurrUserObj).CallCdslExport(loWinParam);
                }
                // Two log lines per file record the export mode and the file name with its
                // extension, in the same log target.
                XmlFileWriter.FileWrite(StringTable.Get(257957), StringTable.Get(257974) + tnDirectexport.ToString() + Environment.NewLine);
                XmlFileWriter.FileWrite(StringTable.Get(257957), StringTable.Get(258007) + exportfilename + StringTable.Get(258032) + Path.GetExtension(exportfilename) + Environment.NewLine);

                //P7S File Conversion
                finalfilename = exportfilename.Replace(Path.GetExtension(exportfilename), StringTable.Get(258051));
                // Signing happens only in export mode 0. A successful CreateP7S adds the signed
                // file beside the original; a false result leaves only the original, with its
                // message in WarningMsg.
                if (tnDirectexport == 0)
                {
                    if (new dalLDClassLibrary(CurrUserObj).CreateP7S(exportfilename, finalfilename, out WarningMsg, ""))
                        files.Add(finalfilename);
                }
            }

            // After the export, offer-for-buy rows are marked through setOFSstatusupdate with code
            // 2, where poatomarketinstruction passes 1. A reply whose first two characters differ
            // from the success prefix is thrown as an exception, and a reply shorter than two
            // characters makes Substring throw.
            if (tcOption == StringTable.Get(29897) && tnOfferforbuy == 1)
            {
                int outputCodePoa;
                outputCodePoa = 2;
                string outputPoa;
                outputPoa = new dalPOAPayin(CurrUserObj).setOFSstatusupdate(tcPoaFile, tdPoadate, outputCodePoa, tcOption);
                if (outputPoa.Substring(0, 2) != StringTable.Get(12649))
                {
                    throw new Exception(outputPoa);
                }
            }

            // The returned zip is named by bllBase.getFileName() and holds every collected path:
            // each export file and, in mode 0, its signed copy.
            return Compressor.createZip(bllBase.getFileName(), files.ToArray());
        }
        #endregion

        #region API Authorization Token
        /// <summary>
        /// Generating Dp Secure Authorization Token(API)
        /// </summary>
        /// <returns></returns>
        public string getDpsecureToken()
        {
            // Every failure is caught and turned into returned text, so callers always get a
            // string and can tell a token from an error only by its content.
            try
            {
                // The endpoint and credentials are read from configuration on each call;
                // getPayinSettlementAPISummary checks that the same three entries are non-blank
                // before relying on this method.
                string gaEndPointurl = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258060));
                string UserName = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258093));
                string Password = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258122));

                // The request body is built by concatenating fixed fragments around the user name
                // and password.
                string jsonData = StringTable.Get(258155) +
                    UserName + StringTable.Get(258212) +
                    Password + StringTable.Get(258245);

                string finalToken = string.Empty;
                string fileName = StringTable.Get(258312);

                string path = AppDomain.CurrentDomain.BaseDirectory;
                DateTime today = System.DateTime.Now;
                
                // The cache file name is a format string filled with the application base
                // directory and the current time in a string-table format, so a new file is used
                // whenever that formatted text changes.
                fileName = String.Format(fileName, path, today.ToString(StringTable.Get(12819)));

                // A cached token skips the network call; a missing file, or one holding only
                // whitespace, leads to a fresh request.
                if (File.Exists(fileName))
                {
                    string response = File.ReadAllText(fileName);
                    if (!string.IsNullOrWhiteSpace(response))
                        return response;
                }
                // Only the user name and URL are logged here; the result is logged later with the
                // token masked.
                bllBase.WriteLog(StringTable.Get(258371), (StringTable.Get(258382) + UserName), StringTable.Get(14588), true, true);
                bllBase.WriteLog(StringTable.Get(258371), StringTable.Get(258405) + gaEndPointurl, StringTable.Get(14588), true, true);

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(gaEndPointurl);
                // The method, a header, Accept and ContentType all come from string-table entries.
                httpWebRequest.Method = StringTable.Get(35269);
                httpWebRequest.Headers.Add(StringTable.Get(258420), StringTable.Get(258445));
                httpWebRequest.Accept = StringTable.Get(35100);
                httpWebRequest.ContentType = StringTable.Get(35100);

                var dataString = jsonData;
                var data = Encoding.UTF8.GetBytes(dataString);
                // ContentLength is the UTF-8 byte count, which is larger than the character count
                // when the credentials contain non-ASCII text.
                httpWebRequest.ContentLength = data.Length;

                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream());
                var apiresult = sr.ReadToEnd().ToString();

                // The reply goes through JsonStringToDataTable, so only a flat object parses. The
                // token is the named column of the first row with one string-table fragment
                // removed; when no rows parse, finalToken stays empty.
                DataTable dt = JsonStringToDataTable(apiresult);
                if (dt.Rows.Count > 0)
                {
                    finalToken = Convert.ToString(dt.Rows[0][StringTable.Get(105438)]).Replace(StringTable.Get(258450), "");
                }

                sr.Close();
                httpWebResponse.Close();
                // The token is written even when empty; the whitespace test above then skips that
                // empty file, so the next call requests a new token.
                System.IO.File.WriteAllText(fileName, finalToken);
                bllBase.WriteLog(StringTable.Get(258371), StringTable.Get(258475) + (string.IsNullOrEmpty(finalToken) ? string.Empty : "****"), StringTable.Get(14588), true, true);

                return finalToken;
            }
            catch (Exception e)
            {
                int line = 0;

                // A line number is taken only when the pattern matches after the start of the
                // stack trace. It is the text six characters past the first marker, converted to
                // an integer; otherwise line stays 0.
                if (Regex.IsMatch(e.StackTrace, StringTable.Get(32714)))
                {
                    if (Regex.Match(e.StackTrace, StringTable.Get(32714)).Index > 0)
                    {
                        line = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf(StringTable.Get(32725), 0) + 6));
                    }
                }
                string ErrorString = StringTable.Get(31809) + e.Message + Environment.NewLine + StringTable.Get(31856) + MethodBase.GetCurrentMethod().Name + StringTable.Get(258494) + line.ToString();

                // The message and full stack trace go to the same log as the request details.
                bllBase.WriteLog(StringTable.Get(258371), StringTable.Get(258509) + e.Message + StringTable.Get(38819) + e.StackTrace, StringTable.Get(14588), true, true);

                // The error comes back through the same return value as a token, wrapped in a
                // string-table prefix and suffix.
                return StringTable.Get(31393) + e.Message + StringTable.Get(109766);
            }
        }

        /// <summary>
        /// Conversion of Json to DataTable
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public DataTable JsonStringToDataTable(string jsonString)
        {
            // Parses flat JSON as text. It strips two characters from the whole input, splits it
            // into records on one regex and each record into fields on another, and takes the key
            // before and the value after the first separator.
            DataTable dt = new DataTable();
            string[] jsonStringArray = Regex.Split(jsonString.Replace(StringTable.Get(110125), "").Replace(StringTable.Get(110154), ""), StringTable.Get(258526));
            List<string> ColumnsName = new List<string>();
            foreach(string jSA in jsonStringArray)
            {
                string[] jsonStringData = Regex.Split(jSA.Replace(StringTable.Get(110128), "").Replace(StringTable.Get(110146), ""), StringTable.Get(12527));
                foreach (string ax in jsonStringData)
                {
                    try
                    {
                        // A field without the separator gives an index of -1, and a separator in
                        // first position gives 0; both give Substring a negative length, and the
                        // error is rethrown with the field text in the message.
                        int idx = ax.IndexOf(StringTable.Get(258533));
                        // The key loses the one character before the separator and a string-table
                        // character.
                        string columnName = ax.Substring(0, idx - 1).Replace(StringTable.Get(110131), "");
                        if (!ColumnsName.Contains(columnName))
                            ColumnsName.Add(columnName);
                    }
                    catch (Exception)
                    {
                        throw new Exception(string.Format(StringTable.Get(258536), ax));
                    }
                }
                // Only the first record defines columns, so keys that appear only in later records
                // have no column.
                break;
            }
            foreach (string AddColumnName in ColumnsName)
            {
                dt.Columns.Add(AddColumnName.Trim());
            }
            // In the second pass every record, including the first, becomes one row.
            foreach (string jSA in jsonStringArray)
            {
                string[] rowData = Regex.Split(jSA.Replace(StringTable.Get(110128), "").Replace(StringTable.Get(110146), ""), StringTable.Get(12527));
                DataRow nr = dt.NewRow();
                foreach (string rd in rowData)
                {
                    try
                    {
                        int idx = rd.IndexOf(StringTable.Get(258533));
                        string columnName = rd.Substring(0, idx - 1).Replace(StringTable.Get(110131), "");
                        // The value is everything after the first separator, so a value that
                        // itself contains the separator is kept whole.
                        string columnValue = rd.Substring(idx + 1).Replace(StringTable.Get(110131), "");
                        nr[columnName.Trim()] = columnValue;
                    }
                    catch (Exception)
                    {
                        // Unlike the header pass, a malformed field or one whose key has no column
                        // is skipped silently, so a row can be added with some or all cells left
                        // null.
                        continue;
                    }
                }
                dt.Rows.Add(nr);
            }
            return dt;
        }
        #endregion


        #region AES Encryption

        /// <summary>
        /// Reverses AuthEncryptString: AES-CBC with the UTF-8 bytes of keyString as the key and the
        /// same 16-byte IV, turning base64 input back into text.
        /// </summary>
        public string Decrypt(string cipherData, string keyString)
        {
            // The key must encode to 16, 24 or 32 bytes; any other length makes the key setter
            // throw CryptographicException, which the catch below turns into null. For example, a
            // 32-character ASCII key is 32 bytes and selects AES-256.
            byte[] key = Encoding.UTF8.GetBytes(keyString);

            // The freshly allocated 16-byte array is used unchanged, the same as in
            // AuthEncryptString, so text encrypted there decrypts here.
            byte[] IV = new byte[16];
            try
            {
                RijndaelManaged rDEC = new RijndaelManaged();
                rDEC.Key = key;
                rDEC.IV = IV;
                rDEC.Mode = CipherMode.CBC;

                // The using block disposes rDEC whether decryption ends normally or fails.
                using (RijndaelManaged encryptor = rDEC)
                {
                    // Invalid base64 throws FormatException, which the catch below does not
                    // handle, so it reaches the caller.
                    using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(cipherData)))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(

                                   msDecrypt,
                                   encryptor.CreateDecryptor(key, IV),

                                   CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // A wrong key usually shows up while reading, as a
                                // CryptographicException about padding.
                                return srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (CryptographicException e)
            {
                // The message goes only to the console and null is returned;
                // getPayinSettlementAPISummaryFinance passes that null to JsonStringToDataTable,
                // whose first Replace call then throws.
                System.Console.WriteLine(StringTable.Get(258599), e.Message);
                return null;
            }
        }

        /// <summary>
        /// Encrypts any text, not only a hash, using AES-CBC with PKCS7 padding, the UTF-8 key
        /// bytes and a 16-byte IV left as allocated, and returns base64. For example, 20 ASCII
        /// characters are 20 bytes, padded to 32 cipher bytes, which become 44 base64 characters.
        /// </summary>
        public string AuthEncryptString(string Sha256HashedData, string lckey)
        {
            RijndaelManaged rEnc = new RijndaelManaged();
            rEnc.Mode = CipherMode.CBC;
            rEnc.Padding = PaddingMode.PKCS7;

            // As in Decrypt, the key string must encode to 16, 24 or 32 bytes or the setter
            // throws, and nothing here catches that.
            var key = Encoding.UTF8.GetBytes(lckey);
            rEnc.Key = key;

            byte[] IV = new byte[16];

            rEnc.IV = IV;

            byte[] btEnc;
            ICryptoTransform enc = rEnc.CreateEncryptor(rEnc.Key, rEnc.IV);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, enc, CryptoStreamMode.Write))
                {
                    // Disposing the StreamWriter flushes it and closes the CryptoStream, which
                    // writes the final padded block; this has to happen before ToArray, or the
                    // last block would be missing.
                    using (StreamWriter sw = new StreamWriter(cryptoStream))
                    {
                        sw.Write(Sha256HashedData);
                    }
                    // MemoryStream.ToArray still works after the CryptoStream has closed the
                    // stream.
                    btEnc = memoryStream.ToArray();
                }
            }
            return Convert.ToBase64String(btEnc);
        }

        #region Common
        /// <summary>
        /// With KeySize 256 the Key must be 32 bytes; the finally block disposes the instance even
        /// when setting the key or the transform throws.
        /// </summary>
        private byte[] Encrypt(byte[] Data, byte[] Key)
        {
            RijndaelManaged objRijndaelManaged = new RijndaelManaged();
            try
            {
                objRijndaelManaged.KeySize = 256;

                objRijndaelManaged.BlockSize = 128;

                objRijndaelManaged.Key = Key;

                objRijndaelManaged.Padding = PaddingMode.PKCS7;

                objRijndaelManaged.Mode = CipherMode.CBC;

                ICryptoTransform objICryptoTransform = objRijndaelManaged.CreateEncryptor();


                // TransformFinalBlock encrypts the whole array in one call with PKCS7 padding, so
                // 20 bytes come out as 32 and exactly 16 bytes come out as 32.
                return objICryptoTransform.TransformFinalBlock(Data, 0, Data.Length);
            }
            finally
            {
                objRijndaelManaged.Dispose();
            }
        }

        /// <summary>
        /// Looks up a key by index in one configuration value whose entries are separated by '|',
        /// each entry being an index and a key separated by '~'. For example, entries "A~k1|B~k2"
        /// with keyIndex " B " return "k2": the index is trimmed before comparing, the key is not.
        /// </summary>
        private string getServerKey(string keyIndex)
        {
            string key = string.Empty;
            var exeDir = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258670));
            // The list is parsed only when the configuration value contains the string-table
            // marker; otherwise key stays empty and the method throws below.
            if (exeDir.Contains(StringTable.Get(34794)))
            {
                var keys = exeDir.Split('|');
                foreach (string item in keys)
                {
                    // An entry without '~' splits into one part, so if that part matches the
                    // index, reading kvp[1] throws IndexOutOfRangeException.
                    var kvp = item.Split('~');
                    if (kvp[0].Trim() == keyIndex.Trim())
                    {
                        key = kvp[1];
                        // When an index appears twice, the first matching entry wins.
                        break;
                    }
                }
            }

            // A missing or blank key is logged under a timestamped name and thrown with the index
            // in the message; in getPayinSettlementAPISummaryFinance this happens before any batch
            // is sent.
            if (string.IsNullOrWhiteSpace(key))
            {
                bllBase.WriteLog(StringTable.Get(258703) + (System.DateTime.Now).ToString(StringTable.Get(258722)), keyIndex, StringTable.Get(14588), true, true);
                throw new Exception(StringTable.Get(258743) + keyIndex);
            }

            return key;
        }

        /// <summary>
        /// Doubles every single quote for use inside a quoted SQL literal, so ab'c becomes ab''c;
        /// null stays null because of the null-conditional operator.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Returns the folder and name concatenated exactly, after checking that the normalised
        /// full path stays under the folder. The base is the folder's full path, or the current
        /// directory when the folder is empty. A separator is added to the base when the folder
        /// ends in one, so D:\dl\ cannot match D:\dl2\x. For example, folder D:\dl\ and name
        /// ..\x.txt resolve to D:\x.txt, which fails the test.
        /// </summary>
        private static string getDownloadFile(string tcFolder, string tcFileName)
        {
            string lcPath = tcFolder + tcFileName;
            string lcBase = string.IsNullOrEmpty(tcFolder) ? Directory.GetCurrentDirectory() : Path.GetFullPath(tcFolder);
            if ((string.IsNullOrEmpty(tcFolder) || tcFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) || tcFolder.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                && !lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcBase += Path.DirectorySeparatorChar;
            // The prefix test ignores case.
            if (!Path.GetFullPath(lcPath).StartsWith(lcBase, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name: " + tcFileName);
            return lcPath;
        }

        #endregion

        #endregion


        #region Direct Settlement Instruction
        /// <summary>
        /// Mode 3 of poaExport groups rows by DP ID into batches and builds one JSON payload per
        /// batch. It then encrypts each payload with its DP ID's server key and posts the batches
        /// in order. Nothing happens unless the directory setting is non-blank, and the method
        /// always returns null.
        /// </summary>
        private DataTable getPayinSettlementAPISummaryFinance(DataTable poaData, DateTime tdExecutionDate, string tcBooktype)
        {
            string direcoryPath = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258822));

            if (!string.IsNullOrWhiteSpace(direcoryPath))
            {
                // When a fixed-named XML file exists in the download folder, it is read into
                // poaData before filtering, so its rows are sent along with the passed rows.
                if (File.Exists(bllBase.getDownloadPath("", false) + StringTable.Get(258849)))
                {
                    poaData.ReadXml(bllBase.getDownloadPath("", false) + StringTable.Get(258849));
                }

                string jsonString = string.Empty;
                string seqno = "";
                string CMCode = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258870));
                string serviceUrl = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258897));
                string decKey = string.Empty;
                string jsonStr = bllBase.getFileName();
                int increment = 0;
                string recordBody = StringTable.Get(258940);
                string jsonLines = "";
                // Keeps rows whose pickup column (the one getPOAPayinSC maps to NSTKPICKUP) is not
                // zero, so negative quantities stay. Field<double> throws InvalidCastException for
                // a DBNull or non-double cell.
                var tempPoa = poaData.AsEnumerable().Where(row => !(row.Field<double>(StringTable.Get(260225)) == 0));

                // tempPoa is never null, and an empty result throws the string-table message
                // before any key lookup or post.
                if (tempPoa == null || tempPoa.Count() == 0)
                    throw new Exception(StringTable.Get(258969));

                // Sorting by the DP ID column (mapped to CDPID) keeps rows with the same DP ID
                // together, which the batch split below depends on.
                poaData = tempPoa.OrderBy(row => row.Field<string>(StringTable.Get(256940))).CopyToDataTable();

                int rowCnt = poaData.Rows.Count;
                List<ChargeLabelPair> tblGotIv = new List<ChargeLabelPair>();

                string headerRecord = string.Empty;
                string mandatoryKey = string.Empty;
                string ivKey = string.Empty;

                if (rowCnt > 0)
                {
                    // The first row seeds the current DP ID, its key and the first batch entry
                    // before the loop starts.
                    ivKey = Convert.ToString(poaData.Rows[0][StringTable.Get(256940)]).Trim();
                    decKey = getServerKey(ivKey);

                    bllBase.WriteLog(StringTable.Get(259028), ivKey, StringTable.Get(14588), true, true);
                    // Each entry pairs a DP ID (Str1) with its key (Str2); Str3 later receives the
                    // payload and Str4 the request reference.
                    tblGotIv.Add(new ChargeLabelPair { Str1 = ivKey, Str2 = decKey });
                    // seqno is the DP ID left-padded with '0' to eight characters, minus its first
                    // three. "1234" becomes "00001234" and then "01234"; a nine-character
                    // "123456789" is not padded and gives "456789".
                    seqno = Convert.ToString(poaData.Rows[0][StringTable.Get(256940)]).PadLeft(8, '0').Substring(3);
                }

                // A batch closes when the DP ID changes or i is a multiple of 10; at i = 0 the
                // seeded entry is used instead.
                for (int i = 0; i < poaData.Rows.Count; i++)
                {
                    DataRow poaRow = poaData.Rows[i];

                    bool newGroup = false;

                    // A DP ID change fetches the new key at once. A missing key therefore throws
                    // before anything is sent, because sending starts only after the loop.
                    if (ivKey.Trim() != Convert.ToString(poaRow[StringTable.Get(256940)]).Trim())
                    {
                        ivKey = Convert.ToString(poaRow[StringTable.Get(256940)]).Trim();

                        decKey = getServerKey(ivKey);

                        newGroup = true;
                    }
                    // The client pairing below can move i forward and skip a multiple of 10. When
                    // rows 9 and 10 belong to the same client, row 10 is consumed at i = 9 and the
                    // next check is at 11, so that batch holds more than ten rows.
                    if (i % 10 == 0)
                        newGroup = true;
                    if (newGroup && i > 0)
                    {
                        if (!string.IsNullOrWhiteSpace(recordBody))
                        {
                            // The separator left after the last record is cut off and the closing
                            // text is appended before the batch is stored.
                            recordBody = recordBody.Substring(0, recordBody.Length - 1);
                            recordBody += StringTable.Get(110154);
                        }
                        increment = (new bllBankRecoSummary(CurrUserObj).getSeqNo(StringTable.Get(259049)));
                        // The reference is the current time in a string-table format, then seqno,
                        // then a number from getSeqNo. At this point seqno still holds the
                        // previous row's value, so the closed batch is labelled with its own DP
                        // ID.
                        jsonStr = (DateTime.Now).ToString(StringTable.Get(259066)) + seqno + increment.ToString();

                        // The header record is only logged; the payload consists of mandatoryKey,
                        // the body and a closer.
                        headerRecord = StringTable.Get(259091) + seqno + StringTable.Get(259134) + CMCode + StringTable.Get(259163) + jsonStr + StringTable.Get(36145);

                        bllBase.WriteLog(StringTable.Get(258703) + System.DateTime.Now.ToString(StringTable.Get(258722)), StringTable.Get(259202) + headerRecord, StringTable.Get(14588), true, true);

                        mandatoryKey = StringTable.Get(259217) + seqno + StringTable.Get(259238) + serviceUrl + StringTable.Get(259279) + DateTime.Now.ToString(StringTable.Get(259316)) + StringTable.Get(110141);

                        jsonString = mandatoryKey + recordBody + StringTable.Get(110146);
                        recordBody = StringTable.Get(258940);

                        // The finished payload and reference go into the last entry, and a new
                        // entry opens with the current DP ID and key.
                        tblGotIv[tblGotIv.Count - 1].Str3 = jsonString;
                        tblGotIv[tblGotIv.Count - 1].Str4 = jsonStr;
                        tblGotIv.Add(new ChargeLabelPair { Str1 = ivKey, Str2 = decKey });
                    }

                    ivKey = Convert.ToString(poaRow[StringTable.Get(256940)]).Trim();

                    // Nxt is 0 on the last row, meaning there is no next row, because row 0 can
                    // never follow another row.
                    int Nxt = i + 1 < rowCnt ? i + 1 : 0;

                    // The book type comes from one of two columns depending on whether tcBooktype
                    // equals the string-table value; the journal text follows the same choice.
                    string sBookType = tcBooktype == StringTable.Get(221797) ? Convert.ToString(poaRow[StringTable.Get(259374)]) : Convert.ToString(poaRow[StringTable.Get(259347)]);

                    string sJournal = tcBooktype == StringTable.Get(221797) ? StringTable.Get(259428) : StringTable.Get(259423);

                    seqno = Convert.ToString(poaRow[StringTable.Get(256940)]).PadLeft(8, '0').Substring(3);

                    // Each record is tagged with its row index i. It carries the DP ID and code,
                    // exchange, clearing and market fields, the clearing member, book type, POA DP
                    // fields, a flag derived from one column, the user name, terminal code,
                    // exchange ID, journal and member code.
                    recordBody = recordBody + StringTable.Get(259433) + i.ToString() +
                      StringTable.Get(259480) +
                      poaRow[StringTable.Get(256940)]?.ToString() + poaRow[StringTable.Get(256925)]?.ToString() +
                      StringTable.Get(259501) +
                      poaRow[StringTable.Get(259526)]?.ToString() + poaRow[StringTable.Get(259549)]?.ToString() + poaRow[StringTable.Get(259576)]?.ToString() +
                      poaRow[StringTable.Get(205014)]?.ToString() + StringTable.Get(259603) +
                      poaRow[StringTable.Get(259626)]?.ToString() +
                      StringTable.Get(259669) +
                      sBookType + StringTable.Get(259694) +
                      poaRow[StringTable.Get(259717)]?.ToString() + poaRow[StringTable.Get(259734)]?.ToString() +
                      StringTable.Get(259755) + (Convert.ToString(poaRow[StringTable.Get(259790)]) == StringTable.Get(14870)
                      ? StringTable.Get(259809) : StringTable.Get(14870)) + StringTable.Get(259812) + CurrUserObj.UserName + StringTable.Get(259861) +
                      Convert.ToString(poaRow[StringTable.Get(193189)]).Trim() +
                      StringTable.Get(259988) + poaRow[StringTable.Get(260009)]?.ToString() +
                      StringTable.Get(260034) +
                      sJournal + StringTable.Get(260065) + poaRow[StringTable.Get(259626)]?.ToString() + StringTable.Get(260086) +
                      Convert.ToString(poaRow[StringTable.Get(231146)]) + StringTable.Get(110141);

                    recordBody += StringTable.Get(260111);

                    // The line list carries this row's ISIN and pickup quantity.
                    jsonLines = StringTable.Get(260138) + i.ToString() + StringTable.Get(260183) +
                        poaRow[StringTable.Get(204532)]?.ToString() + StringTable.Get(260206) +
                        poaRow[StringTable.Get(260225)]?.ToString() +
                        StringTable.Get(260246) + i.ToString() + StringTable.Get(35550);

                    if (Nxt > 0)
                    {
                        // When the next row has the same client code, it becomes a second line and
                        // i moves past it. object.Equals also treats two DBNull cells as a match.
                        // A third consecutive row for the same client starts a new record.
                        if (object.Equals(poaRow[StringTable.Get(31232)], poaData.Rows[Nxt][StringTable.Get(31232)]))
                        {
                            i = Nxt; poaRow = poaData.Rows[i];

                            jsonLines = jsonLines + StringTable.Get(260293) + i.ToString() + StringTable.Get(260183) +
                                  poaRow[StringTable.Get(204532)]?.ToString() + StringTable.Get(260206) +
                                  poaRow[StringTable.Get(260225)]?.ToString() +
                                  StringTable.Get(260246) + i.ToString() + StringTable.Get(35550);
                        }
                    }

                    // Every record ends with a separator, which is why closing a batch removes the
                    // last character.
                    recordBody = recordBody + jsonLines + StringTable.Get(260340);
                }

                if (!string.IsNullOrWhiteSpace(recordBody))
                {
                    recordBody = recordBody.Substring(0, recordBody.Length - 1);
                    recordBody += StringTable.Get(110154);
                }

                // The final batch is closed the same way after the loop, using the last row's
                // seqno.
                increment = (new bllBankRecoSummary(CurrUserObj).getSeqNo(StringTable.Get(259049)));
                jsonStr = (DateTime.Now).ToString(StringTable.Get(259066)) + seqno + increment.ToString();
                headerRecord = StringTable.Get(259091) + seqno + StringTable.Get(259134) + CMCode + StringTable.Get(259163) + jsonStr + StringTable.Get(36145);
                bllBase.WriteLog(StringTable.Get(258703) + System.DateTime.Now.ToString(StringTable.Get(258722)), StringTable.Get(259202) + headerRecord, StringTable.Get(14588), true, true);
                mandatoryKey = StringTable.Get(259217) + seqno + StringTable.Get(259279) + DateTime.Now.ToString(StringTable.Get(259316)) + StringTable.Get(110141);

                jsonString = mandatoryKey + recordBody + StringTable.Get(110146);

                tblGotIv[tblGotIv.Count - 1].Str3 = jsonString;
                tblGotIv[tblGotIv.Count - 1].Str4 = jsonStr;
                // Batches are sent only after every payload is built, in the order their entries
                // were added.
                foreach (ChargeLabelPair lvTbl in tblGotIv)
                {

                    bllBase.WriteLog(StringTable.Get(258703) + System.DateTime.Now.ToString(StringTable.Get(258722)), lvTbl.Str1 + StringTable.Get(38819) + lvTbl.Str3, StringTable.Get(14588), true, true);

                    // Each payload is encrypted with its own DP ID's key and wrapped in a
                    // string-table envelope.
                    string encryptedData = AuthEncryptString(lvTbl.Str3, lvTbl.Str2);

                    lvTbl.Str3 = StringTable.Get(260347) + encryptedData + StringTable.Get(35550);
                    bllBase.WriteLog(StringTable.Get(258703) + System.DateTime.Now.ToString(StringTable.Get(258722)), lvTbl.Str3, StringTable.Get(14588), true, true);

                    byte[] data;

                    // ASCII is enough because base64 output is ASCII; any non-ASCII character in
                    // the envelope would become '?'.
                    data = Encoding.ASCII.GetBytes(lvTbl.Str3);

                    // The call receives the data, the directory setting, Str1 in the same
                    // padded-and-cut form as seqno, and the batch reference.
                    string decRes = new bllBeneficiaryHolding(CurrUserObj).getNSEHoldStatApi(data, direcoryPath, "", StringTable.Get(259049), lvTbl.Str1.PadLeft(8, '0').Substring(3), lvTbl.Str4);

                    bllBase.WriteLog(StringTable.Get(258703) + System.DateTime.Now.ToString(StringTable.Get(258722)), decRes, StringTable.Get(14588), true, true);

                    // The reply is decrypted with the same key and parsed; a decryption failure
                    // gives null here.
                    string decReponse = Decrypt(decRes, lvTbl.Str2);

                    bllBase.WriteLog(StringTable.Get(258703) + System.DateTime.Now.ToString(StringTable.Get(258722)), decReponse, StringTable.Get(14588), true, true);

                    DataTable dt = new bllPOAPayin(CurrUserObj).JsonStringToDataTable(decReponse);

                    // When the parsed reply has the error column, its first value is thrown and
                    // the loop stops, but batches already posted stay sent.
                    if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains(StringTable.Get(260392)))
                    {
                        throw new Exception(Convert.ToString(dt.Rows[0][StringTable.Get(260392)]));
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Mode 2 of poaExport builds JSON records from rows with a positive pickup, pairing
        /// consecutive rows of the same client. It sends them in groups of ten records through
        /// setAPIMethod. It runs only when the server URL setting that testing posts to is
        /// non-blank, and it always returns null.
        /// </summary>
        private DataTable getPayinSettlementAPISummaryClientAPI(DataTable poaData, DateTime tdExecutionDate, string tcddpiPoaId, string tcDpid, string tcPoadpcode, int tnNonpoaStocks)
        {
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(260411))))
            {
                // Rows with a pickup of zero or less are dropped; when none remain,
                // CopyToDataTable throws InvalidOperationException.
                poaData = (from row in poaData.AsEnumerable()
                           where
                           row.Field<double>(StringTable.Get(260225)) > 0
                           select row).CopyToDataTable();

                string lcSpecialMessage = string.Empty;

                string lcCMCode = StringTable.Get(260438);

                // The special message is the first cell of a query built from the user's financial
                // year and firm number and the first row's exchange code (mapped to CEXCHCODE),
                // escaped with EscapeSql. A query with no rows leaves it empty.
                DataTable lcDesc = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StringTable.Get(265137) + CurrUserObj.FinancialYear + StringTable.Get(265260) + CurrUserObj.FirmNumber + StringTable.Get(265299) + EscapeSql(poaData.Rows[0][StringTable.Get(204031)]?.ToString()) + StringTable.Get(10841), true);

                if (lcDesc != null && lcDesc.Rows.Count > 0)
                    lcSpecialMessage = Convert.ToString(lcDesc.Rows[0][0]);

                string lcWebConfPath = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(265342));

                string appendJson = StringTable.Get(265369);

                string lcTempJson = "";

                int lnCnt = poaData.Rows.Count;

                int lnRow = 0;

                int lnPaySetCnt = 1;

                string msg = string.Empty;

                for (int lnRow1 = 0; lnRow1 < poaData.Rows.Count; lnRow1++)
                {
                    DataRow dtr = poaData.Rows[lnRow1];

                    // The record counter rises when the client code changes or once nine rows have
                    // been handled, and lnRow is never reset. When every row belongs to a
                    // different client, records 0 to 9 go in the first call, 10 to 19 in the
                    // second, and so on.
                    if ((lnRow1 > 0 && Convert.ToString(dtr[StringTable.Get(31232)]) != Convert.ToString(poaData.Rows[lnRow1 - 1][StringTable.Get(31232)])) || lnRow >= 9)
                        lnPaySetCnt++;

                    // With tnNonpoaStocks equal to 1 the quantity flag is fixed; otherwise it
                    // depends on the DDPI flag column (mapped to cDdpiflag) and is empty when that
                    // value does not match.
                    string lnQty = tnNonpoaStocks == 1 ? StringTable.Get(265425) : (Convert.ToString(dtr[StringTable.Get(265406)]) == StringTable.Get(14870) ? StringTable.Get(30429) : "");

                    string lcaddten = StringTable.Get(9230);

                    int Nxt = lnRow1 + 1 < lnCnt ? lnRow1 + 1 : 0;

                    // The operation reference joins the trimmed client code and the row index, so
                    // each line can be traced back to its row.
                    string lcOper = System.Convert.ToString(dtr[StringTable.Get(31232)]).Trim() + StringTable.Get(31326) + lnRow1.ToString();

                    // The pickup quantity is formatted with a string-table format, and one
                    // fragment is removed.
                    string lcHRegNo = String.Format(StringTable.Get(265428), dtr[StringTable.Get(260225)]).Replace(StringTable.Get(9214), "");

                    appendJson = appendJson + StringTable.Get(265441) +
                    tcDpid + StringTable.Get(265476) +
                    tdExecutionDate.ToString(StringTable.Get(265509)) +
                    StringTable.Get(265530) +
                    dtr[StringTable.Get(256925)]?.ToString() + StringTable.Get(265569) +
                    dtr[StringTable.Get(259576)]?.ToString() + StringTable.Get(265606) +
                    dtr[StringTable.Get(205014)]?.ToString() + StringTable.Get(265645) +
                    tcPoadpcode + StringTable.Get(265684) + lnQty
                    + StringTable.Get(265729) + lcaddten + StringTable.Get(265770) + dtr[StringTable.Get(265406)]?.ToString() + StringTable.Get(265865) + dtr[StringTable.Get(193189)]?.ToString() + StringTable.Get(265898) +
                    dtr[StringTable.Get(231146)]?.ToString() + StringTable.Get(265939) + dtr[StringTable.Get(265974)]?.ToString() +
                    StringTable.Get(266011) + dtr[StringTable.Get(266040)]?.ToString() + StringTable.Get(110141);

                    lcTempJson = StringTable.Get(266077) + dtr[StringTable.Get(204532)]?.ToString() + StringTable.Get(266132) +
                    lcHRegNo + StringTable.Get(266165) +
                    lcOper + StringTable.Get(36145);

                    lnRow++;


                    if (Nxt > 0)
                    {
                        // The pairing works as in the finance path: a following row of the same
                        // client becomes a second line of this record, and the loop skips it.
                        if (object.Equals(dtr[StringTable.Get(31232)], poaData.Rows[Nxt][StringTable.Get(31232)]))
                        {
                            lnRow1 = Nxt; dtr = poaData.Rows[lnRow1];

                            lcOper = dtr[StringTable.Get(31232)]?.ToString() + StringTable.Get(31326) + lnRow1.ToString();

                            lcHRegNo = String.Format(StringTable.Get(265428), dtr[StringTable.Get(260225)]).Replace(StringTable.Get(9214), "");

                            lcTempJson = lcTempJson + StringTable.Get(266210) + dtr[StringTable.Get(204532)]?.ToString() + StringTable.Get(266132) + lcHRegNo + StringTable.Get(266165) + lcOper + StringTable.Get(36145);

                            lnRow++;
                        }
                    }

                    // Each record ends with a separator, which setAPIMethod removes before closing
                    // the group.
                    appendJson = appendJson + lcTempJson + StringTable.Get(260340);


                    // At ten records the group is logged and sent, then the buffer and counter are
                    // reset; each response replaces msg.
                    if (lnPaySetCnt == 10)
                    {
                        bllBase.WriteLog(StringTable.Get(266237), appendJson + StringTable.Get(31481) + lcCMCode + StringTable.Get(31481) + lcSpecialMessage, StringTable.Get(14588), true, true);

                        msg = setAPIMethod(appendJson, lcCMCode, lcSpecialMessage);

                        appendJson = string.Empty; lnPaySetCnt = 0;
                    }
                }

                // Records left after the last full group are sent in one final call.
                if (!string.IsNullOrWhiteSpace(appendJson))
                {
                    bllBase.WriteLog(StringTable.Get(266237), appendJson + StringTable.Get(31481) + lcCMCode + StringTable.Get(31481) + lcSpecialMessage, StringTable.Get(14588), true, true);

                    msg = setAPIMethod(appendJson, lcCMCode, lcSpecialMessage);
                }


            }
            return null;
        }

        /// <summary>
        /// Closes the group text, encrypts it with the configured key, wraps it into the request
        /// body and passes it to testing with the CM code, special message and a counter value.
        /// groupJson must not be empty, or Substring throws.
        /// </summary>
        private string setAPIMethod(string groupJson, string lcCMCode, string lcSpecialMessage)
        {

            // Removes the separator that ended the last record before the closer is appended.
            groupJson = groupJson.Substring(0, groupJson.Length - 1);

            groupJson += StringTable.Get(266254);

            bllBase.WriteLog(StringTable.Get(266259), groupJson, StringTable.Get(14588), true, true);

            string AesKeyNse = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(265342));

            string saveApi = AuthEncryptString(groupJson, AesKeyNse);



            string Authorization = StringTable.Get(266276) + saveApi + StringTable.Get(266311) +
              bllBase.WebConfigVal(CurrUserObj, StringTable.Get(265342)) + StringTable.Get(110146);

            bllBase.WriteLog(StringTable.Get(266259), Authorization, StringTable.Get(14588), true, true);

            // The counter header value is the special message followed by a string-table suffix.
            string direCounter = lcSpecialMessage + StringTable.Get(266344);
            string resp = testing(lcCMCode, lcSpecialMessage, direCounter, Authorization);
            return resp;
        }

        /// <summary>
        /// Posts the prepared body to the configured server URL and returns the reply text. A
        /// non-success status makes GetResponse throw WebException, which is not caught here and
        /// travels back through setAPIMethod to poaExport.
        /// </summary>
        private string testing(string lcCMCode, string lcSpecialMessage, string direCounter, string Authorization)
        {
            string resp = string.Empty;

            byte[] data;

            // The body is sent as ASCII bytes, so characters outside ASCII become '?'.
            data = Encoding.ASCII.GetBytes(Authorization);

            var serverUrl = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(260411));

            // ServicePointManager settings are process-wide, so the callback and protocols set
            // here also apply to every later request in the application.
            ServicePointManager.ServerCertificateValidationCallback = AcceptAllCertifications;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            WebProxy myProxy = null;

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(serverUrl);
            // 50000 ms is a 50-second limit.
            httpWebRequest.Timeout = 50000; // Timeout value in milliseconds

            // A proxy is used only when both the host and port settings are non-blank; a
            // non-numeric port makes Convert.ToInt32 throw FormatException.
            if (string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(35058))) == false && string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(35081))) == false)
            {
                myProxy = new WebProxy(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(35058)), Convert.ToInt32(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(35081))));
                myProxy.UseDefaultCredentials = true;
                // Explicit credentials replace the default ones only when both the user name and
                // password settings are present.
                if (string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(266349))) == false && string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(266368))) == false)
                {
                    myProxy.Credentials = new System.Net.NetworkCredential(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(266349)), bllBase.WebConfigVal(CurrUserObj, StringTable.Get(266368)));
                }

                httpWebRequest.Proxy = myProxy;
            }

            httpWebRequest.ContentType = StringTable.Get(35100);
            httpWebRequest.Accept = StringTable.Get(266387);
            // Four custom headers carry the CM code, the special message, the counter and a
            // timestamp of the current time.
            httpWebRequest.Headers.Add(StringTable.Get(266394), lcCMCode);
            httpWebRequest.Headers.Add(StringTable.Get(266409), lcSpecialMessage);
            httpWebRequest.Headers.Add(StringTable.Get(266426), direCounter);
            httpWebRequest.Headers.Add(StringTable.Get(266449), ((System.DateTime.Now).ToString(StringTable.Get(266466))));

            httpWebRequest.Method = StringTable.Get(35269);

            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            requestStream.Close();
            httpWebRequest.KeepAlive = true;

            HttpWebResponse webResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            // The reply is read as UTF-8.
            StreamReader sr = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8);

            resp = sr.ReadToEnd().ToString();
            return resp;
        }

        /// <summary>
        /// Returns true only when there are no SSL policy errors, so a certificate with any error
        /// still fails the handshake.
        /// </summary>
        public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Mode 1 of poaExport posts each row with a non-zero pickup as its own JSON request with a
        /// bearer token and records the outcome in the row's status column. It runs only when the
        /// token endpoint, user name and password settings are all non-blank; otherwise poaData
        /// comes back unchanged.
        /// </summary>
        private DataTable getPayinSettlementAPISummary(DataTable poaData, DateTime tdExecutionDate)
        {
            bool hasValue = !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258060)))
                && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258093)))
                && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, StringTable.Get(258122)));

            if (hasValue)
            {
                string lcSpecialMessage = string.Empty;

                // The CM code is read from the first row of the membership data fetched with the
                // first grid row's exchange code, so both tables need at least one row.
                DataTable poaMasterData = new dalImportHairCut(CurrUserObj).getMemberShipCode(Convert.ToString(poaData.Rows[0][StringTable.Get(204031)]), ref lcSpecialMessage);

                string lcCMCode = Convert.ToString(poaMasterData.Rows[0][StringTable.Get(266505)]);

                string appendJson = "";
                string apiUrl = bllBase.WebConfigVal(CurrUserObj, StringTable.Get(266536));

                bllBase.WriteLog(StringTable.Get(258371), StringTable.Get(258405) + apiUrl, StringTable.Get(14588), true, true);

                foreach (DataRow dtr in poaData.Rows)
                {
                    // Only an exact zero is skipped, so negative quantities are posted.
                    if (Convert.ToDouble(dtr[StringTable.Get(260225)]) == 0) continue;
                    try
                    {
                        // A token is fetched for every row, but after the first request
                        // getDpsecureToken serves it from its cache file.
                        string token = getDpsecureToken();
                        // The serial number (mapped to NSERIALNO) is left-padded with zeros to
                        // eleven characters, so "42" becomes "00000000042". The DP ID and DP code
                        // are joined into one value, and the quantity has a string-table fragment
                        // removed.
                        appendJson = StringTable.Get(266573) +
                            tdExecutionDate.ToString(StringTable.Get(265509)) + StringTable.Get(266642) + Convert.ToString(dtr[StringTable.Get(266677)]).PadLeft(11, '0') + StringTable.Get(266696) +
                            dtr[StringTable.Get(256940)]?.ToString() + dtr[StringTable.Get(256925)]?.ToString() + StringTable.Get(266719) + dtr[StringTable.Get(259347)]?.ToString() + StringTable.Get(266756) +
                            dtr[StringTable.Get(259526)]?.ToString() + StringTable.Get(266785) +
                            dtr[StringTable.Get(259526)]?.ToString() + dtr[StringTable.Get(259549)]?.ToString() + dtr[StringTable.Get(259576)]?.ToString() + dtr[StringTable.Get(205014)]?.ToString() +
                            StringTable.Get(266822) +
                            dtr[StringTable.Get(193189)]?.ToString() + StringTable.Get(266933) +
                            dtr[StringTable.Get(259626)]?.ToString() + StringTable.Get(266992) + lcCMCode +
                            StringTable.Get(267029) +
                            dtr[StringTable.Get(259526)]?.ToString() + StringTable.Get(267058) +
                            dtr[StringTable.Get(259626)]?.ToString() + StringTable.Get(267087) +
                            dtr[StringTable.Get(204532)]?.ToString() + StringTable.Get(267178) + (Convert.ToString(dtr[StringTable.Get(260225)]).Replace(StringTable.Get(12217), "") + StringTable.Get(267207));

                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiUrl);
                        request.Method = StringTable.Get(35269);
                        request.Accept = StringTable.Get(35100);
                        request.ContentType = StringTable.Get(35100);
                        // Whatever getDpsecureToken returned is placed after a string-table prefix
                        // in the authorisation header.
                        request.Headers.Add(StringTable.Get(35133), StringTable.Get(267260) + token);

                        string groupJson = appendJson;

                        byte[] arrG = Encoding.UTF8.GetBytes(groupJson);

                        // The protocol and validation callback are set for the whole process
                        // before each request stream is opened.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(AcceptAllCertifications);
                        bllBase.WriteLog(StringTable.Get(258371), System.DateTime.Now.ToString() + StringTable.Get(31481) + appendJson, StringTable.Get(14588), true, true);


                        request.ContentLength = arrG.Length;
                        Stream stream = request.GetRequestStream();
                        stream.Write(arrG, 0, arrG.Length);
                        stream.Close();

                        HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse();

                        StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                        string res = sr.ReadToEnd().ToString();

                        bllBase.WriteLog(StringTable.Get(258371), StringTable.Get(267275) + res, StringTable.Get(14588), true, true);

                        DataTable resp = JsonStringToDataTable(res);
                        if (resp.Rows.Count > 0)
                        {
                            // When the first parsed row holds the success value the row gets one
                            // status, otherwise another; an empty parse leaves the status
                            // unchanged.
                            string validData = Convert.ToString(resp.Rows[0][StringTable.Get(35694)]);

                            bllBase.WriteLog(StringTable.Get(267298), validData, StringTable.Get(14588), true, true);
                            if (validData == StringTable.Get(143527)) dtr[StringTable.Get(12143)] = StringTable.Get(35694); else dtr[StringTable.Get(12143)] = StringTable.Get(267321);
                        }

                    }
                    catch (WebException ex)
                    {
                        // HTTP error statuses arrive as WebException. When the service sent a body
                        // containing the error column, the row's status combines two fields from
                        // it.
                        bllBase.WriteLog(StringTable.Get(258371), StringTable.Get(267330) + ex.Message + StringTable.Get(38819) + ex.StackTrace, StringTable.Get(14588), true, true);

                        if (ex.Response != null)
                        {
                            StreamReader streamResponse = new StreamReader(ex.Response.GetResponseStream());
                            string res = streamResponse.ReadToEnd().ToString();
                            bllBase.WriteLog(StringTable.Get(267349), StringTable.Get(267275) + res, StringTable.Get(14588), true, true);

                            DataTable resp = JsonStringToDataTable(res);
                            if (resp != null && resp.Rows.Count > 0 && resp.Columns.Contains(StringTable.Get(267370)))
                            {
                                dtr[StringTable.Get(12143)] = StringTable.Get(267385) + Convert.ToString(resp.Rows[0][StringTable.Get(267404)]) + StringTable.Get(267419) + Convert.ToString(resp.Rows[0][StringTable.Get(267370)]).Replace(StringTable.Get(267454), StringTable.Get(8730));
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any other failure is only logged and the loop moves on, so one failed
                        // row never stops the rest.
                        bllBase.WriteLog(StringTable.Get(258371), StringTable.Get(267463) + ex.Message + StringTable.Get(38819) + ex.StackTrace, StringTable.Get(14588), true, true);
                    }
                }

            }


            // The same table object is returned, now carrying any status changes.
            return poaData;
        }

        /// <summary>
        /// Posts a JSON body with an optional bearer token. Two string-table fragments are stripped
        /// from the body before it is sent as UTF-8, and the bearer header is added only when
        /// tcToken is non-blank.
        /// </summary>
        private string postJsonRequest(string tcUrl, string tcToken, string tcBody, string tcReference)
        {
            string lcBody = tcBody.Replace(StringTable.Get(109889), "").Replace(StringTable.Get(27492), "");
            byte[] data = Encoding.UTF8.GetBytes(lcBody);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(tcUrl);
            request.ContentType = StringTable.Get(35100);
            request.Headers.Add(StringTable.Get(258420), StringTable.Get(14894));
            if (!string.IsNullOrWhiteSpace(tcToken))
            {
                request.Headers.Add(StringTable.Get(35133), StringTable.Get(35160) + tcToken);
            }
            request.Method = StringTable.Get(35269);
            request.Accept = StringTable.Get(35100);
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            requestStream.Close();
            request.KeepAlive = true;
            HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse();
            StreamReader sr = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8);
            string resp = sr.ReadToEnd().ToString();
            return resp;
        }
        #endregion

        #region POA to market instruction
        public Model.clsZipFile poatomarketinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdPoadate, string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorenbfcfirm, string tcNbfcFirmnumber, int tnOnlylasclient, int tnSpicepoa, int tnCheckholding, int multiDP, string tcResponseFile, int tnPoainNbfc, string tcSecuritiesFirmnumber, string OptionName, int tnOfferforbuy, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcOperation, int tnIgnoreSpanclient, DateTime tdTransactiondate, string tcScripfilter, string tcPoadpid, string tcPoadpcode, int tnOnlyFinance, DateTime tdFinancedate, int tnUseallPoaid, string tcEarlyPayinsettlement, int tnNonpoastocks, int tnUsedeemedpayin, int tnUseonlyunpledge, int tnChecksegment, int tnMarketHoursPayin, int tnOtprejectedrecords, DateTime tdOtpdate, int tnIncludepledgestocks, int tnNoTradeupload, string tcFilename, int tnOnlydefaultproduct)
        {
            if (!string.IsNullOrWhiteSpace(tcResponseFile))
            {
                // getDownloadFile is called only for its guard, which throws when the name points
                // outside the download folder; the path passed on is built separately with a
                // format string.
                getDownloadFile(bllBase.getDownloadPath("", false), tcResponseFile);
                tcResponseFile = string.Format(StringTable.Get(114114), bllBase.getDownloadPath("", false), tcResponseFile);
            }

            // The data layer builds the instruction rows, and every option is passed through
            // unchanged.
            DataTable loResult = new dalPOAPayin(CurrUserObj).poatomarketinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tdPoadate, tcDpid, tnProductpickup, tcDepository, tcTransfercritieria, tcBackend, tdExecutiondate, tnTimeselection, tdStartdate, tdEnddate, tnIgnorenbfcfirm, tcNbfcFirmnumber, tnOnlylasclient, tnSpicepoa, tnCheckholding, multiDP, tcResponseFile, tnPoainNbfc, tcSecuritiesFirmnumber, OptionName, tnOfferforbuy, tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement, tcOperation, tnIgnoreSpanclient, tdTransactiondate, tcScripfilter, tcPoadpid, tcPoadpcode, tnOnlyFinance, tdFinancedate, tnUseallPoaid, tcEarlyPayinsettlement, tnNonpoastocks, tnUsedeemedpayin, tnUseonlyunpledge, tnChecksegment, tnMarketHoursPayin, tnOtprejectedrecords, tdOtpdate, tnIncludepledgestocks, tnNoTradeupload, tcFilename, tnOnlydefaultproduct);

            // When the XML flag is on, the result is also written out under a string-table name.
            if (bllBase.WriteXmlFlag())
                XmlFileWriter.DataTableToXml(loResult, StringTable.Get(267476), true);

            // For offer-for-buy with this option, the result is written to a GUID-named file
            // without an extension and marked with code 1 through setOFSstatusupdate. A reply
            // without the success prefix is thrown, and a reply under two characters makes
            // Substring throw.
            if (OptionName == StringTable.Get(29897) && tnOfferforbuy == 1)
            {
                loResult.TableName = StringTable.Get(267487);
                string lcOfsFile = bllBase.getDownloadPath("", false) + StringTable.Get(267506) + Guid.NewGuid().ToString();
                loResult.WriteXml(lcOfsFile, XmlWriteMode.WriteSchema);
                int outputCodePoa = 1;
                string outputPoa = new dalPOAPayin(CurrUserObj).setOFSstatusupdate(lcOfsFile, tdPoadate, outputCodePoa, OptionName);
                if (outputPoa.Substring(0, 2) != StringTable.Get(12649))
                {
                    throw new Exception(outputPoa);
                }
            }

            // The rows are mapped and packed, and the table is disposed before the package is
            // returned.
            Model.clsZipFile loZip = Compressor.Execute(getPOAPayinSC(loResult), true, false, "");
            DisposeDataTable(ref loResult);
            return loZip;
        }
        #endregion

        /// <summary>
        /// Builds either an XML data set (file type 2) or a printed report (types 0, 1 and 3) from
        /// the uploaded grid and returns it zipped. An empty grid returns null with an empty
        /// p_OutputType.
        /// </summary>
        public Model.clsZipFile getDospoatomarketinstruction(string tcdwFilename, DateTime tdPoadate, string tcDpid, string tcTransfercritieria, DateTime tdExecutiondate, string CheqSeries, int tnFileType, int tncopies, string tcfilename, out string p_OutputType)
        {
            DataTable loTempTable = null;
            byte[] loZip;

            // File type 2 reads from a folder derived by replacing one fragment of the download
            // path with another; other types use the download folder itself. Both go through the
            // getDownloadFile guard.
            if (tnFileType == 2)
            {
                loZip = Compressor.ConvertFileToByteArr(getDownloadFile((bllBase.getDownloadPath("", false)).Replace(StringTable.Get(267523), StringTable.Get(267536)), tcdwFilename));
            }
            else
            {
                loZip = Compressor.ConvertFileToByteArr(getDownloadFile(bllBase.getDownloadPath("", false), tcdwFilename));
            }

            byte[] loUncompress = Compressor.getUncompressByteArray(loZip, "");

            System.Collections.Generic.List<POAPayinGridEntity> loData = Serialization.Server.Deserialize(loUncompress) as System.Collections.Generic.List<POAPayinGridEntity>;
            loTempTable = XmlFileWriter.ListToDataTable(loData);

            // The intermediate buffers are dropped once the table has been built.
            loZip = null;
            loUncompress = null;
            loData.Clear();
            loData = null;
            if (tnFileType == 2)
            {
                if (loTempTable.Rows.Count > 0)
                {
                    // The output set holds the grid table and the DP master rows for tcDpid and
                    // the user's firm, each under its own table name.
                    DataSet foSet = new DataSet();
                    loTempTable.TableName = StringTable.Get(267543);
                    foSet.Tables.Add(loTempTable);
                    string fileStream = string.Empty;
                    DataTable foDepos = new DataTable();
                    fileStream = fileStream + StringTable.Get(267566);
                    fileStream = fileStream + StringTable.Get(267774);
                    // The DP ID is trimmed and escaped with EscapeSql before going into the query
                    // text.
                    fileStream = fileStream + StringTable.Get(268000) + EscapeSql(tcDpid.Trim()) + StringTable.Get(265260) + CurrUserObj.FirmNumber + StringTable.Get(172183);

                    foDepos = new evviLorClassLibrary(CurrUserObj).LD_DataTable(fileStream);
                    foDepos.TableName = StringTable.Get(268033);
                    foSet.Tables.Add(foDepos);
                    string fileName = string.Empty;
                    fileName = Guid.NewGuid().ToString();
                    // The set is written under a GUID name, which is also returned through
                    // p_OutputType so the caller can locate it.
                    XmlFileWriter.DataSetToXml(foSet, fileName);
                    p_OutputType = fileName;
                    DisposeDataTable(ref loTempTable);
                    DisposeDataTable(ref foDepos);
                    DisposeDataSet(ref foSet);
                    return ServerZip.fnZipData(fileName);
                }
            }
            else
            {
                if (loTempTable.Rows.Count > 0)
                {
                    // DefaultView.ToTable copies the table in view order before the rows are
                    // mapped to entities.
                    List<POAPayinGridEntity> loPOATrans = getPOAPayinSC(loTempTable.DefaultView.ToTable());
                    string lcCmd = string.Empty;
                    lcCmd += StringTable.Get(267566);
                    lcCmd += StringTable.Get(267774);
                    lcCmd += StringTable.Get(268000) + EscapeSql(tcDpid.Trim()) + StringTable.Get(265260) + CurrUserObj.FirmNumber + StringTable.Get(172183);
                    loTempTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcCmd, true);

                    // The DP master query must return at least one row, because First() throws
                    // InvalidOperationException on an empty list.
                    List<DpMasterSC> loDpMatersList = bllCommon.FillDpMasterSC(loTempTable);

                    DosPOApayin ldPOApayin = new DosPOApayin(CurrUserObj);
                    ldPOApayin.tcSettlementNo = loDpMatersList.First().Depository;

                    // Types 0, 1 and 3 each pick a different report selection; any other value
                    // reaching this branch gets an empty selection.
                    ldPOApayin.tcReportselect = tnFileType == 0 ? StringTable.Get(191490) : (tnFileType == 1 ? StringTable.Get(191481) : (tnFileType == 3 ? StringTable.Get(191466) : string.Empty));

                    ldPOApayin.gcFinancialyear = CurrUserObj.FinancialYear;
                    // An empty tcfilename uses the default output name; otherwise a string-table
                    // suffix is appended to it.
                    ldPOApayin.tcOutputfile = (tcfilename == string.Empty ? StringTable.Get(268050) : tcfilename + StringTable.Get(8733));
                    ldPOApayin.tnTotcopies = tncopies;
                    ldPOApayin.tdStartdate = tdExecutiondate;
                    ldPOApayin.tdEnddate = tdPoadate;
                    // CheqSeries must contain '~': the part before it becomes tcClientName and the
                    // part after it tcClientcode. A value without '~' throws
                    // IndexOutOfRangeException at the second index.
                    string[] loSeries = CheqSeries.Split('~');
                    ldPOApayin.tcClientName = loSeries[0];
                    ldPOApayin.tcClientcode = loSeries[1];
                    ldPOApayin.tcBendpid = tcDpid;
                    ldPOApayin.tcRegioncode = StringTable.Get(268071) + tcTransfercritieria.ToUpper();
                    ldPOApayin.tcSpecialmessage = tcTransfercritieria;
                    ldPOApayin.gcFirmname = loDpMatersList.First().DepositoryName;
                    // The three address lines, and the city, pin code and state, are each joined
                    // with the same separator.
                    ldPOApayin.tcBrCode = loDpMatersList.First().Address1 + StringTable.Get(8730) +
                    loDpMatersList.First().Address2 + StringTable.Get(8730) +
                    loDpMatersList.First().Address3;
                    ldPOApayin.tcProductcode = loDpMatersList.First().City + StringTable.Get(8730) +
                        loDpMatersList.First().PinCode.ToString() + StringTable.Get(8730) +
                    loDpMatersList.First().State;

                    // PrintBody writes the report to tcOutputfile, which is zipped and returned
                    // after the local data is released.
                    ldPOApayin.PrintBody(loPOATrans);
                    p_OutputType = string.Empty;
                    if( loPOATrans != null)
                        loPOATrans.Clear();
                    loPOATrans = null;
                    loTempTable.Rows.Clear();
                    loTempTable.Columns.Clear();
                    loTempTable.Dispose();
                    loTempTable = null;
                    return ServerZip.fnZipData(ldPOApayin.tcOutputfile);
                }
            }
            p_OutputType = string.Empty;
            return null;
        }
        #region POAPayin to List
        /// <summary>
        /// Maps each row to a POAPayinGridEntity, and a null table gives null rather than an empty
        /// list. Columns checked with Columns.Contains default to "" or 0, and the BLLConverter
        /// reads take the row and column name. Every other column is read through the indexer and
        /// must exist, or ArgumentException is thrown.
        /// </summary>
        public static List<POAPayinGridEntity> getPOAPayinSC(System.Data.DataTable vDataTable)
        {
            List<POAPayinGridEntity> list = null;

            if (vDataTable != null)
            {
                // The serial-number column feeds both NSERIALNO as text and INSERIALNO through
                // GetInt64Try.
                list = (from row in vDataTable.Rows.Cast<DataRow>() select new POAPayinGridEntity()
                {
                    // The first five text fields are read with StringWithoutTrim, while the later
                    // text fields use bllBase.String with true.
                    CCLIENTCODE = bllBase.StringWithoutTrim(row[StringTable.Get(31232)], true),
                    CSCRIPCODE = bllBase.StringWithoutTrim(row[StringTable.Get(204161)], true),
                    CEXCHCODE = bllBase.StringWithoutTrim(row[StringTable.Get(204031)], true),
                    CEXCHANGEID = vDataTable.Columns.Contains(StringTable.Get(259526)) ? bllBase.String(row[StringTable.Get(259526)], true) : "",
                    CBOOKTYPECODE = bllBase.StringWithoutTrim(row[StringTable.Get(204090)], true),
                    CBOOKTYPE = bllBase.StringWithoutTrim(row[StringTable.Get(204071)], true),
                    NVALLAN = bllBase.Double(row[StringTable.Get(205014)]),
                    CCLEARINGCODE = vDataTable.Columns.Contains(StringTable.Get(259549))
                        ? bllBase.String(row[StringTable.Get(259549)], true)
                        : "",
                    cCdslbookoperation = BLLConverter.GetString(row, StringTable.Get(266040)),
                    cCdslExchoperation = BLLConverter.GetString(row, StringTable.Get(265974)),
                    cDdpiflag = BLLConverter.GetString(row, StringTable.Get(265406)),
                    CCDSLBOOKTYPECODE = vDataTable.Columns.Contains(StringTable.Get(806986)) ? bllBase.String(row[StringTable.Get(806986)], true) : "",
                    CNSDLBOOKTYPECODE = vDataTable.Columns.Contains(StringTable.Get(807021)) ? bllBase.String(row[StringTable.Get(807021)], true) : "",
                    cNsdldpcode = BLLConverter.GetString(row, StringTable.Get(1120666)),
                    CNSDLCLEARINGID = vDataTable.Columns.Contains(StringTable.Get(807056)) ? bllBase.String(row[StringTable.Get(807056)], true) : "",
                    COPERATION = bllBase.String(row[StringTable.Get(205958)], true),
                    CDPCODE = bllBase.String(row[StringTable.Get(256925)], true),
                    CDPID = bllBase.String(row[StringTable.Get(256940)], true),
                    CISINCODE = bllBase.String(row[StringTable.Get(204532)], true),
                    CDPMARKETTYPE = vDataTable.Columns.Contains(StringTable.Get(259576)) ? bllBase.String(row[StringTable.Get(259576)], true) : "",
                    NBENTOTALHOLDING = vDataTable.Columns.Contains(StringTable.Get(1120748)) ? bllBase.Double(row[StringTable.Get(1120748)]) : 0,
                    NBENALLOCATEQTY = vDataTable.Columns.Contains(StringTable.Get(1103521)) ? bllBase.Double(row[StringTable.Get(1103521)]) : 0,
                    NCDSLUSN1 = BLLConverter.GetInt32(row, StringTable.Get(1120689)),
                    NCDSLUSN = bllBase.Double(row[StringTable.Get(1120781)]),
                    CSCRIPNAME = bllBase.String(row[StringTable.Get(204140)], true),
                    NMARKETRATE = vDataTable.Columns.Contains(StringTable.Get(290186)) ? bllBase.Double(row[StringTable.Get(290186)]) : 0,
                    NBASEUNIT = bllBase.Double(row[StringTable.Get(935070)]),
                    CTERMCODE = bllBase.String(row[StringTable.Get(193189)], true),
                    CCLIENTNAME = bllBase.String(row[StringTable.Get(31255)], true),
                    CNSDLCMBPID = bllBase.String(row[StringTable.Get(778201)], true),
                    CCDSLDPID = bllBase.String(row[StringTable.Get(1074607)], true),
                    CMEMBERCODE = bllBase.String(row[StringTable.Get(231146)], true),
                    CEARLYPAYINNO = bllBase.String(row[StringTable.Get(259347)], true),
                    CBRANCHCODE = bllBase.String(row[StringTable.Get(107871)], true),
                    NDELQTY = bllBase.Double(row[StringTable.Get(320152)]),
                    NMISMATCHQTY = bllBase.Double(row[StringTable.Get(1102694)]),
                    NTOTALSHORTAGE = bllBase.Double(row[StringTable.Get(1102817)]),
                    NSTKAVAILABLE = bllBase.Double(row[StringTable.Get(895907)]),
                    NSTKPICKUP = bllBase.Double(row[StringTable.Get(260225)]),
                    CSENDSMS = bllBase.String(row[StringTable.Get(683053)], true),
                    CUEXCHANGEID = BLLConverter.GetString(row, StringTable.Get(260009)),
                    CINDICATOR = bllBase.String(row[StringTable.Get(1051151)], true),
                    NVALUE = bllBase.Double(row[StringTable.Get(1035522)]),
                    CMOBILE = bllBase.String(row[StringTable.Get(291608)], true),
                    CSMSMESSAGE = bllBase.String(row[StringTable.Get(956975)], true),
                    CCDSLPRINCIPAL = bllBase.String(row[StringTable.Get(1074329)], true),
                    CPOADPCODE = bllBase.String(row[StringTable.Get(259734)], true),
                    CPOADPID = BLLConverter.GetString(row, StringTable.Get(259717)),
                    NSERIALNO = bllBase.String(row[StringTable.Get(266677)], true),
                    INSERIALNO = BLLConverter.GetInt64Try(row, StringTable.Get(266677)),
                    CCDSLCLEARINGMEMBERID = vDataTable.Columns.Contains(StringTable.Get(259626)) ? bllBase.String(row[StringTable.Get(259626)], true) : "",
                    CNSDLCLIENTID = vDataTable.Columns.Contains(StringTable.Get(1120798)) ? bllBase.String(row[StringTable.Get(1120798)], true) : "",
                    CSLBMEARLYPAYINACCNUMBER = vDataTable.Columns.Contains(StringTable.Get(259374)) ? bllBase.String(row[StringTable.Get(259374)], true) : "",
                    CCDSLDPCODE = bllBase.String(row[StringTable.Get(1120825)], true),
                    NFINBALANCE = vDataTable.Columns.Contains(StringTable.Get(1120848)) ? bllBase.Double(row[StringTable.Get(1120848)]) : 0,
                    NOFFERFORBUY = vDataTable.Columns.Contains(StringTable.Get(1120871)) ? bllBase.Double(row[StringTable.Get(1120871)]) : 0,
                    NSTOCKVALUE = vDataTable.Columns.Contains(StringTable.Get(1019882)) ? bllBase.Double(row[StringTable.Get(1019882)]) : 0,
                    NSTOCKRUNNINGVALUE = vDataTable.Columns.Contains(StringTable.Get(1120896)) ? bllBase.Double(row[StringTable.Get(1120896)]) : 0,
                    NBLOCKPERCENTAGE = vDataTable.Columns.Contains(StringTable.Get(1120933)) ? bllBase.Double(row[StringTable.Get(1120933)]) : 0,
                    cPannumber = vDataTable.Columns.Contains(StringTable.Get(1078457)) ? bllBase.String(row[StringTable.Get(1078457)], true) : "",
                    NBUYBACKRATE = vDataTable.Columns.Contains(StringTable.Get(1120155)) ? bllBase.Double(row[StringTable.Get(1120155)]) : 0,
                    NEARLYPAYINQTY = vDataTable.Columns.Contains(StringTable.Get(1120966)) ? bllBase.Double(row[StringTable.Get(1120966)]) : 0,
                    CSYMBOL = vDataTable.Columns.Contains(StringTable.Get(1033432)) ? bllBase.String(row[StringTable.Get(1033432)], true) : "",
                    CSERIES = vDataTable.Columns.Contains(StringTable.Get(1033447)) ? bllBase.String(row[StringTable.Get(1033447)], true) : "",
                    COTHERCMBPID = BLLConverter.GetString(row, StringTable.Get(1074358)),
                    CBROKEREASIDPID = BLLConverter.GetString(row, StringTable.Get(1120995)),
                    CSLBMCMBPID = BLLConverter.GetString(row, StringTable.Get(1075864)),
                    Status = BLLConverter.GetString(row, StringTable.Get(12143)),
                    nTotalstkpickup = BLLConverter.GetDouble(row, StringTable.Get(1121026)),
                    cUdfExchangeid = BLLConverter.GetString(row, StringTable.Get(1121057)),
                    cUdfClearingcode = BLLConverter.GetString(row, StringTable.Get(1121086)),
                    cUdfMarkettype = BLLConverter.GetString(row, StringTable.Get(1121119)),
                    cNsdlbookoperation = BLLConverter.GetString(row, StringTable.Get(1121148)),
                    nSpicepoa = BLLConverter.GetDouble(row, StringTable.Get(1045655)),
                    nSpicenonpoa = BLLConverter.GetDouble(row, StringTable.Get(1121185)),
                    nRank = BLLConverter.GetDouble(row, StringTable.Get(1121210)),
                    cstkcode = bllBase.String(row[StringTable.Get(1120708)], true),
                    CMARKETTYPE = bllBase.String(row[StringTable.Get(1120725)], true)
                }).ToList();
            }
            return list;
        }
        #endregion
        #region Company List to client

        /// <summary>
        /// Compay details sending to clientside
        /// </summary>
        /// <param name="tnAngleselection"></param>
        /// <param name="tdTransaction"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <returns>Compay details</returns>

        public Model.clsZipFile getcompaylist(int tnAngleselection, DateTime tdTransaction, string tcMainstring, string tcSubstring)
        {
            List<ListContainer> loListCon = new List<ListContainer>();

            // The company rows for the given selection are mapped and packed as the only entry of
            // the container.
            DataTable loResp = new dalPOAPayin(CurrUserObj).getCompanylist(tnAngleselection, tdTransaction, tcMainstring, tcSubstring);
            List<GetCompanyList> loTempboard = getCompanylistSC(loResp);

            loListCon.Add(new ListContainer
            {
                ListItem = Compressor.ExeByte(loTempboard, "")
            });

            return Compressor.Execute(loListCon, true, false, "");
        }

        private List<GetCompanyList> getCompanylistSC(DataTable vDataTable)
        {
            List<GetCompanyList> loListMaster = new List<GetCompanyList>();

            // Every column read here must exist in vDataTable, and a null table throws
            // NullReferenceException at Rows.
            loListMaster = vDataTable.Rows.Cast<DataRow>().Select(row => new GetCompanyList
            {
                OOWNCODE = bllBase.String(row[StringTable.Get(1101107)], true),
                FIBSACCT = bllBase.String(row[StringTable.Get(107743)], true),
                CBONDSCRIP = bllBase.String(row[StringTable.Get(1101124)], true),
                DEMAT = bllBase.String(row[StringTable.Get(201262)], true),
                NHAIRCUT = bllBase.Double(row[StringTable.Get(1101145)]),
                NVALFACTOR = bllBase.Double(row[StringTable.Get(290209)]),
                BOOK_DATE = bllBase.DateTime(row[StringTable.Get(1101162)]),
                CNBFCELIGIBLE = bllBase.String(row[StringTable.Get(1101181)], true),
                DRECORDDATE = bllBase.DateTime(row[StringTable.Get(1120605)]),
                DSTARTDATE = bllBase.DateTime(row[StringTable.Get(1120628)]),
                DENDDATE = bllBase.DateTime(row[StringTable.Get(1120649)]),
            }).ToList();

            return loListMaster;
        }
        #endregion
    }
}
