/*
 * Moves records for an execution-date change between the data layer and callers in both
 * directions. GetChangeExecdateDet fetches matching rows through DAL.dalChExecDate, maps them with
 * FillExecDate into modChgExecDate objects and returns the list compressed by Compressor.Execute.
 * SaveChangeExecDate works in reverse: it reads a compressed file named by the caller from the
 * download folder, restores the list, writes it out as XML and passes that XML path with the new
 * date to the data layer. GetDownloadFilePath keeps the caller's file name inside the download
 * folder before any file is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Each instance method creates a new data-layer object per call with the user given at
    /// construction, so an instance holds no state besides that user.
    /// </summary>
    public class bllChExecDate : BllDisposable
    {
        /// <summary>
        /// Used only to build DAL.dalChExecDate in each call; within this class it is set only by
        /// the constructor.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        public bllChExecDate(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// The arguments go unchanged to the data layer, which selects the rows; none of the int
        /// flags is interpreted here. SaveChangeExecDate expects a file that decompresses and
        /// deserializes to the same List&lt;Model.modChgExecDate&gt; that is built here.
        /// </summary>
        public Model.clsZipFile GetChangeExecdateDet(string tcDepository, string tcExchangecode, int tnEntireserialno, long tnStartserialno, long tnEndserialno, DateTime tdOldExecutiondate, int tnOnlybentoclient, int tnPledgeinstruction, int tnEntirebatch, long tnStartbatchnumber, long tnEndbatchnumber)
        {
            var _modChgExecDate = new List<Model.modChgExecDate>();
            DataTable _DataTable = new DataTable();
            var _dalChExecDate = new DAL.dalChExecDate(CurrUserObj);
            _DataTable = _dalChExecDate.GetChangeExecdateDet(tcDepository, tcExchangecode, tnEntireserialno, tnStartserialno, tnEndserialno, tdOldExecutiondate, tnOnlybentoclient, tnPledgeinstruction, tnEntirebatch, tnStartbatchnumber, tnEndbatchnumber);
            _modChgExecDate = FillExecDate(_DataTable);
            return Compressor.Execute(_modChgExecDate, true);
        }

        /// <summary>
        /// Builds one modChgExecDate per row, in row order, and an empty table gives an empty list.
        /// Each field in the Contains-guarded group reads its column only if the table has it, so
        /// queries returning only some columns can share this mapper. A missing text column becomes
        /// an empty string, a missing number becomes 0 and a missing date becomes the current time.
        /// Being static, it needs no instance or user.
        /// </summary>
        public static List<Model.modChgExecDate> FillExecDate(DataTable vDataTable)
        {
            // Read once, so every defaulted date in every row gets the same timestamp; for
            // example, a 500-row table without a DTRANSFERDATE column gives 500 equal
            // DTRANSFERDATE values.
            var dtCurrentDateTime = System.DateTime.Now;
            var _modChgExecDate = new List<Model.modChgExecDate>();
            try
            {

                // For each guarded date column, a value equal to 1/1/0001 12:00 AM is replaced by
                // dtCurrentDateTime, so these fields never keep that minimum date. The last three
                // fields go through BLLConverter instead of the Contains guard, so their handling
                // of missing columns and empty values, including for DEXPORTEDDATE, is whatever
                // BLLConverter defines and need not follow the current-time rule.
                _modChgExecDate = (from Row in vDataTable.Rows.Cast<DataRow>()
                                   select new Model.modChgExecDate
                                   {
                                       cDataSelect = "N",
                                       CEXCHCODE = vDataTable.Columns.Contains("CEXCHCODE") ? bllBase.String(Row["CEXCHCODE"], true) : string.Empty,
                                       CBOOKTYPECODE = vDataTable.Columns.Contains("CBOOKTYPECODE") ? bllBase.String(Row["CBOOKTYPECODE"], true) : string.Empty,
                                       CBOOKTYPE = vDataTable.Columns.Contains("CBOOKTYPE") ? bllBase.String(Row["CBOOKTYPE"], true) : string.Empty,
                                       CCLIENTCODE = vDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(Row["CCLIENTCODE"], true) : string.Empty,
                                       CCLIENTNAME = vDataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(Row["CCLIENTNAME"], true) : string.Empty,
                                       CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(Row["CTERMCODE"], true) : string.Empty,
                                       CFAMILY = vDataTable.Columns.Contains("CFAMILY") ? bllBase.String(Row["CFAMILY"], true) : string.Empty,
                                       CBRANCHCODE = vDataTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(Row["CBRANCHCODE"], true) : string.Empty,
                                       CSUBFAMILY = vDataTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(Row["CSUBFAMILY"], true) : string.Empty,
                                       CDEALERCODE = vDataTable.Columns.Contains("CDEALERCODE") ? bllBase.String(Row["CDEALERCODE"], true) : string.Empty,
                                       CTEAMLEADER = vDataTable.Columns.Contains("CTEAMLEADER") ? bllBase.String(Row["CTEAMLEADER"], true) : string.Empty,
                                       CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(Row["CINTRODUCERCODE"], true) : string.Empty,
                                       CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(Row["CRELATIONSHIPCODE"], true) : string.Empty,
                                       CSCRIPCODE = vDataTable.Columns.Contains("CSCRIPCODE") ? bllBase.String(Row["CSCRIPCODE"], true) : string.Empty,
                                       CSCRIPNAME = vDataTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(Row["CSCRIPNAME"], true) : string.Empty,
                                       CISINCODE = vDataTable.Columns.Contains("CISINCODE") ? bllBase.String(Row["CISINCODE"], true) : string.Empty,
                                       CTRANSFERID = vDataTable.Columns.Contains("CTRANSFERID") ? bllBase.String(Row["CTRANSFERID"], true) : string.Empty,
                                       CTRANSFERCODE = vDataTable.Columns.Contains("CTRANSFERCODE") ? bllBase.String(Row["CTRANSFERCODE"], true) : string.Empty,
                                       CTRANSFERFLAG = vDataTable.Columns.Contains("CTRANSFERFLAG") ? bllBase.String(Row["CTRANSFERFLAG"], true) : string.Empty,
                                       CDESCRIPTION = vDataTable.Columns.Contains("CDESCRIPTION") ? bllBase.String(Row["CDESCRIPTION"], true) : string.Empty,
                                       CGIVDEPOSITORY = vDataTable.Columns.Contains("CGIVDEPOSITORY") ? bllBase.String(Row["CGIVDEPOSITORY"], true) : string.Empty,
                                       CRECDEPOSITORY = vDataTable.Columns.Contains("CRECDEPOSITORY") ? bllBase.String(Row["CRECDEPOSITORY"], true) : string.Empty,
                                       CPRODUCTDESCRIPTION = vDataTable.Columns.Contains("CPRODUCTDESCRIPTION") ? bllBase.String(Row["CPRODUCTDESCRIPTION"], true) : string.Empty,
                                       NSETTLEMENT = vDataTable.Columns.Contains("NSETTLEMENT") ? bllBase.Int32(Row["NSETTLEMENT"]) : 0,
                                       NTRANSFERQTY = vDataTable.Columns.Contains("NTRANSFERQTY") ? bllBase.Double(Row["NTRANSFERQTY"]) : 0,
                                       NSERIALNO = vDataTable.Columns.Contains("NSERIALNO") ? bllBase.Int64(Row["NSERIALNO"]) : 0,
                                       NPRODUCTCODE = vDataTable.Columns.Contains("NPRODUCTCODE") ? bllBase.Int32(Row["NPRODUCTCODE"]) : 0,
                                       TRANSACTION = vDataTable.Columns.Contains("TRANSACTION") ? bllBase.Int32(Row["TRANSACTION"]) : 0,
                                       NORIGINATEDFROM = vDataTable.Columns.Contains("NORIGINATEDFROM") ? bllBase.Int32(Row["NORIGINATEDFROM"]) : 0,
                                       SUBTRANS = vDataTable.Columns.Contains("SUBTRANS") ? bllBase.Int32(Row["SUBTRANS"]) : 0,
                                       DTRANSACTIONDATE = ((vDataTable.Columns.Contains("DTRANSACTIONDATE")) ? (bllBase.DateTime(Row["DTRANSACTIONDATE"]) == Convert.ToDateTime("1/1/0001 12:00:00 AM") ? dtCurrentDateTime : bllBase.DateTime(Row["DTRANSACTIONDATE"])) : dtCurrentDateTime),
                                       DTRANSFERDATE = ((vDataTable.Columns.Contains("DTRANSFERDATE")) ? (bllBase.DateTime(Row["DTRANSFERDATE"]) == Convert.ToDateTime("1/1/0001 12:00:00 AM") ? dtCurrentDateTime : bllBase.DateTime(Row["DTRANSFERDATE"])) : dtCurrentDateTime),
                                       CRECORDTYPE = vDataTable.Columns.Contains("CRECORDTYPE") ? bllBase.String(Row["CRECORDTYPE"], true) : string.Empty,
                                       CPLEDGORDPID = vDataTable.Columns.Contains("CPLEDGORDPID") ? bllBase.String(Row["CPLEDGORDPID"], true) : string.Empty,
                                       CPLEDGORDPCODE = vDataTable.Columns.Contains("CPLEDGORDPCODE") ? bllBase.String(Row["CPLEDGORDPCODE"], true) : string.Empty,
                                       CPLEDGEEDPID = vDataTable.Columns.Contains("CPLEDGEEDPID") ? bllBase.String(Row["CPLEDGEEDPID"], true) : string.Empty,
                                       CPLEDGEEDPCODE = vDataTable.Columns.Contains("CPLEDGEEDPCODE") ? bllBase.String(Row["CPLEDGEEDPCODE"], true) : string.Empty,
                                       CPRFNUMBER = vDataTable.Columns.Contains("CPRFNUMBER") ? bllBase.String(Row["CPRFNUMBER"], true) : string.Empty,
                                       CSTATUS = vDataTable.Columns.Contains("CSTATUS") ? bllBase.String(Row["CSTATUS"], true) : string.Empty,
                                       CENTRYDONEAT = vDataTable.Columns.Contains("CENTRYDONEAT") ? bllBase.String(Row["CENTRYDONEAT"], true) : string.Empty,
                                       CMACHINEIP = vDataTable.Columns.Contains("CMACHINEIP") ? bllBase.String(Row["CMACHINEIP"], true) : string.Empty,
                                       CUSERNAME = vDataTable.Columns.Contains("CUSERNAME") ? bllBase.String(Row["CUSERNAME"], true) : string.Empty,
                                       NTRANSACTIONNO = vDataTable.Columns.Contains("NTRANSACTIONNO") ? bllBase.Double(Row["NTRANSACTIONNO"]) : 0,
                                       NSUBTRANSACTIONNO = vDataTable.Columns.Contains("NSUBTRANSACTIONNO") ? bllBase.Double(Row["NSUBTRANSACTIONNO"]) : 0,
                                       NRECORDTYPE = vDataTable.Columns.Contains("NRECORDTYPE") ? bllBase.Double(Row["NRECORDTYPE"]) : 0,
                                       NREQUESTEDQTY = vDataTable.Columns.Contains("NREQUESTEDQTY") ? bllBase.Double(Row["NREQUESTEDQTY"]) : 0,
                                       DREQUESTDATE = ((vDataTable.Columns.Contains("DREQUESTDATE")) ? (bllBase.DateTime(Row["DREQUESTDATE"]) == Convert.ToDateTime("1/1/0001 12:00:00 AM") ? dtCurrentDateTime : bllBase.DateTime(Row["DREQUESTDATE"])) : dtCurrentDateTime),
                                       DDTOFTRAN = ((vDataTable.Columns.Contains("DDTOFTRAN")) ? (bllBase.DateTime(Row["DDTOFTRAN"]) == Convert.ToDateTime("1/1/0001 12:00:00 AM") ? dtCurrentDateTime : bllBase.DateTime(Row["DDTOFTRAN"])) : dtCurrentDateTime),
                                       DENTRYDONEDATE = ((vDataTable.Columns.Contains("DENTRYDONEDATE")) ? (bllBase.DateTime(Row["DENTRYDONEDATE"]) == Convert.ToDateTime("1/1/0001 12:00:00 AM") ? dtCurrentDateTime : bllBase.DateTime(Row["DENTRYDONEDATE"])) : dtCurrentDateTime),

                                       CEXPORTEDUSERNAME = BLLConverter.GetString(Row, "CEXPORTEDUSERNAME"),
                                       NBATCHNUMBER = BLLConverter.GetDouble(Row, "NBATCHNUMBER"),
                                       DEXPORTEDDATE = BLLConverter.GetDateTime(Row, "DEXPORTEDDATE"),
                                   }).ToList();
            }
            finally
            {

            }
            // The finally block catches nothing, so a conversion failure inside the mapping
            // reaches the caller instead of returning a partial list.
            return _modChgExecDate;
        }

        /// <summary>
        /// Decompresses and deserializes a previously generated file, rewrites it as XML, and then
        /// gives the XML path to the data layer along with tdNewExecutiondate and the other
        /// arguments. It returns the data layer's result, or false when the catch below drops an
        /// exception.
        /// </summary>
        public bool SaveChangeExecDate(DateTime tdNewExecutiondate, string FileName, int tnPledgeinstruction, string tcOptionType, string tcCurrentstatus)
        {
            bool lSuccess = false;
            try
            {
                // The name is resolved through GetDownloadFilePath first, so a name outside the
                // download folder throws UnauthorizedAccessException before anything is read. That
                // exception then goes through the catch below like any other.
                byte[] DownloadedZipFile = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FileName));
                byte[] getUncompressByteArray = Compressor.getUncompressByteArray(DownloadedZipFile);
                // The as cast yields null instead of throwing when the bytes hold some other type.
                List<Model.modChgExecDate> lstChgExecDate = Serialization.Server.Deserialize(getUncompressByteArray) as List<Model.modChgExecDate>;
                string tcFileName = bllBase.getFileName();
                string lcfileName = "DPM" + tcFileName;
                XmlFileWriter.ListToXml<Model.modChgExecDate>(lstChgExecDate, lcfileName);
                string DownloadPath = bllBase.getDownloadPath();
                // The path given to the data layer is rebuilt from the download path, the "DPM"
                // name and ".xml". It matches the written file only if ListToXml writes to that
                // folder with that extension.
                string lcdfilename = DownloadPath + lcfileName + ".xml";
                var _dalChExecDate = new DAL.dalChExecDate(CurrUserObj);
                lSuccess = _dalChExecDate.SaveChangeExecDate(lcdfilename, tdNewExecutiondate, tnPledgeinstruction, tcOptionType, tcCurrentstatus);
            }
            catch (Exception e)
            {
                // Only messages that DAL.ErrorHelper.HasError accepts are rethrown, as a new plain
                // Exception that carries just the message. All others are dropped, and lSuccess
                // stays false.
                if (DAL.ErrorHelper.HasError(e.Message))
                {
                    throw new Exception(e.Message.ToString());
                }
            }
            return lSuccess;
        }

        /// <summary>
        /// Returns the download path joined with vFileName after checking that the joined path,
        /// once normalized, lies strictly inside the download folder. The returned string is the
        /// raw join, not lcFullPath.
        /// </summary>
        private static string GetDownloadFilePath(string vFileName)
        {
            // A null download path counts as empty, so GetFullPath then resolves both paths
            // against the process's current directory.
            string lcDownloadPath = bllBase.getDownloadPath() ?? string.Empty;
            string lcFilePath = lcDownloadPath + vFileName;
            string lcFullPath = Path.GetFullPath(lcFilePath);
            // Appending "x" makes GetDirectoryName return the download folder itself:
            // C:\Data\Down\ becomes C:\Data\Down\x, whose directory is C:\Data\Down. This assumes
            // the download path ends with a separator, because the name is appended directly.
            // Without one, C:\Data\Down gives C:\Data\Downx, and the base becomes C:\Data.
            string lcBaseDir = Path.GetDirectoryName(Path.GetFullPath(lcDownloadPath + "x"));
            // The trailing separator keeps a sibling folder that shares the prefix, such as
            // C:\Data\Down2, from passing the StartsWith test.
            if (!lcBaseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcBaseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                lcBaseDir += Path.DirectorySeparatorChar;
            }
            // Rejects a null or empty name, a name that resolves to the folder itself (length not
            // above the base), and any path outside the folder. For example, ..\other.zip resolves
            // to C:\Data\other.zip, which does not start with C:\Data\Down\ and so throws. The
            // comparison ignores case.
            if (string.IsNullOrEmpty(vFileName) || lcFullPath.Length <= lcBaseDir.Length || !lcFullPath.StartsWith(lcBaseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("Invalid file name.");
            }
            return lcFilePath;
        }



    }
}
