/*
 * Builds export payloads for a portfolio/trade export and for a client list. Each public method
 * follows the same path: it runs one or more dalMilesSoftwareExport or dalLDClassLibrary queries
 * with the stored user, maps the resulting DataTable rows into model objects, and returns what
 * Compressor.Execute produces. The portfolio export can query segments one after another or as
 * parallel tasks. Through out parameters it also returns a zip built from the file names the
 * queries report and the XML file name for each segment. The stored user object is the only state
 * shared between calls.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Runtime.Serialization.Formatters;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Globalization;
using System.Data.Odbc;
using System.Net.Mail;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

using System.Web.UI;
using static System.Collections.Specialized.BitVector32;

namespace BLL
{
    public partial class bllMilesSoftwareExport : BllDisposable
    {
        /// <summary>
        /// Hidden from debugger variable windows; the same user object is handed to every DAL
        /// constructor in this class.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Model.modUser currUserobj { get; set; }
        /// <summary>
        /// Every DAL object created below is constructed with currUserobj, so it must be set here
        /// before any query runs.
        /// </summary>
        public bllMilesSoftwareExport(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        #region Custom Report
        /// <summary>
        /// Returns a payload with two entries, the product master list followed by the branch
        /// master list. Each is queried with fixed arguments and mapped through a bllCommon helper
        /// before being turned into bytes.
        /// </summary>
        public clsZipFile getPortfolioProduct()
        {
            DataTable lvTable = new DataTable();

            // lvTable is reused, so the product rows must be mapped into objlist before the branch
            // query overwrites the variable.
            lvTable = new dalLDClassLibrary(currUserobj).GetProductMaster(2, 0, "", "", "");
            List<GetProductMaster> objlist = bllCommon.FillGetProductMasterSC(lvTable);

            lvTable = new dalLDClassLibrary(currUserobj).GetBranchMaster(1, 0, "", "", "", "0");
            List<GetBranchMaster> objlist1 = bllCommon.FillGetBranchMasterSC(lvTable);

            List<ListContainer> FileList = new List<ListContainer>();
            // Each list becomes one byte array with an empty name, and the array order puts
            // products ahead of branches.
            FileList = Compressor.AddCollection(new byte[][]{
                Compressor.ExeByte(objlist,""),
                Compressor.ExeByte(objlist1,"")
            });
            return Compressor.Execute(FileList);
        }
        /// <summary>
        /// Runs the portfolio export for every segment in tcSegment and reports the generated file
        /// names and the XML file name for each segment. When ShowDataGrid is false, segments run
        /// one at a time and only the out zip carries data. When it is true, segments run as
        /// parallel tasks, and the returned payload also holds the mapped rows split into cash and
        /// derivative lists.
        /// </summary>
        public clsZipFile getPortfolioexport(DateTime tdStartDate,
            DateTime tdEndDate,
            string tcClientFilter,
            string tcSegment,
            int tnAngleSelection,
            bool ShowDataGrid,
            int tnEntireProduct,
            string tcProduct,
            int tnTerminalExport,
            out Model.clsZipFile _FileExport,
            int tnOnlynbfc,
            int tnEntirebranch,
            string tcBranchfilter,
            int tnIncludebf,
            out string tcCashXMLFile,
            out string tcDervXMLFile
            )
        {
            DataTable lvTable = new DataTable();
            List<ListContainer> FileList = new List<ListContainer>();
            string vFileName = string.Empty;
            // The XML out parameters start empty so they are assigned on every path, including
            // when a query reports no XML name.
            tcCashXMLFile = string.Empty;
            tcDervXMLFile = string.Empty;
            // Computed once and handed to each DAL query instead of being looked up per segment.
            string vDownldPath = bllBase.getDownloadPath("", false);
            if (!ShowDataGrid)
            {
                string[] lcSegmentValues, lcFirmValues;
                // Segments and firm filters use the same separator and are paired by position.
                // tcClientFilter must therefore split into at least as many parts as tcSegment, or
                // lcFirmValues[lnCount] throws; two segments with one firm value fail on the
                // second pass.
                lcSegmentValues = tcSegment.Split(new string[] { EngineConstants.C_STR_FILTER_SEP }, StringSplitOptions.None);
                lcFirmValues = tcClientFilter.Split(new string[] { EngineConstants.C_STR_FILTER_SEP }, StringSplitOptions.None);
                string vXMLFileName = string.Empty;
                string lcCashXMLFile = string.Empty;
                string lcDervXMLFile = string.Empty;
                List<Task> vTask = new List<Task>();
                for (int lnCount = 0; lnCount <= lcSegmentValues.Length - 1; lnCount++)
                {
                    // Queries run sequentially here, and vFileName is overwritten on each pass, so
                    // the zip below is built from the name returned by the last segment.
                    lvTable = new dalMilesSoftwareExport(currUserobj).getPortfolioexport(tdStartDate, tdEndDate, lcFirmValues[lnCount], lcSegmentValues[lnCount], tnAngleSelection, tnEntireProduct, tcProduct, out vFileName, vDownldPath, tnTerminalExport, tnOnlynbfc, tnEntirebranch, tcBranchfilter, tnIncludebf, out vXMLFileName);
                    if (lcSegmentValues[lnCount].ToUpper().Contains("DERIVATIVE"))
                        lcCashXMLFile = vXMLFileName;
                    else
                        lcDervXMLFile = vXMLFileName;
                }
                tcDervXMLFile = lcDervXMLFile;
                tcCashXMLFile = lcCashXMLFile;
                // The zip is named by bllBase.getFileName and reaches the caller through
                // _FileExport rather than as the method result.
                _FileExport = Compressor.createZip(bllBase.getFileName(), new string[] { vFileName });
                return Compressor.Execute(FileList);
            }
            else
            {
                List<getMilesSoftwareExport> MasterTradejsd = new List<getMilesSoftwareExport>();
                List<getMilesSoftwareExport> MasterTradejsdDeri = new List<getMilesSoftwareExport>();
                string lcDervFileName = string.Empty;
                // Unlike the sequential branch, this branch passes the whole tcClientFilter to
                // every segment query instead of splitting it per segment.
                string[] lcSegmentValues = tcSegment.Split(new string[] { EngineConstants.C_STR_FILTER_SEP }, StringSplitOptions.None);
                // There is one slot per task index, so at most two segments fit. A third segment's
                // task would throw when writing index 2, and that failure surfaces through
                // Task.WaitAll. Slots for segments that started no task stay null.
                string[] _FileName = new string[2];
                string vXMLFileName = "";
                string lcCashXMLFile = string.Empty;
                string lcDervXMLFile = string.Empty;
                List<Task> vTask = new List<Task>();
                List<DataTable> _DataTables = new List<DataTable>();
                for (int lnCount = 0; lnCount <= lcSegmentValues.Length - 1; lnCount++)
                {
                    // A table is added for every segment before its task starts, so each task can
                    // assign _DataTables[index] without the list growing while tasks run.
                    _DataTables.Add(new DataTable());
                    string vSegment = lcSegmentValues[lnCount];
                    // When this XML file exists in the download folder, it is read into lvTable
                    // and no query task is queued for the segment. That segment's table, file
                    // name, XML name and list then stay at their initial values.
                    if(File.Exists(bllBase.getDownloadPath("", false) + "MilesMovan.xml"))
                    {
                        lvTable.ReadXml(bllBase.getDownloadPath("", false) + "MilesMovan.xml");
                    }
                    else
                    {
                        // The loop index is passed as task state and cast back inside. A for-loop
                        // variable is shared across iterations, so a captured lnCount could
                        // already have advanced by the time the task runs.
                        vTask.Add(Task.Factory.StartNew(x =>
                        {
                            int lnTempCount = (int)x;
                            _DataTables[lnTempCount] = new dalMilesSoftwareExport(currUserobj).getPortfolioexport(tdStartDate, tdEndDate, tcClientFilter, lcSegmentValues[lnTempCount], tnAngleSelection, tnEntireProduct, tcProduct, out vFileName, vDownldPath, tnTerminalExport, tnOnlynbfc, tnEntirebranch, tcBranchfilter, tnIncludebf, out vXMLFileName);

                            // The comparison is exact and case-sensitive. Only the segment text
                            // "CASH" fills the cash list and cash XML name; any other value,
                            // including "cash", goes to the derivative side.
                            if (lcSegmentValues[lnTempCount] == "CASH")
                            {
                                lcCashXMLFile = vXMLFileName;
                                MasterTradejsd = FillMilesSoftwareExport(_DataTables[lnTempCount], tnAngleSelection);
                            }
                            else
                            {
                                lcDervXMLFile = vXMLFileName;
                                MasterTradejsdDeri = FillMilesSoftwareExport(_DataTables[lnTempCount], tnAngleSelection);
                            }
                            _FileName[lnTempCount] = vFileName;
                        }, lnCount));
                    }
                }
                try
                {
                    // Blocks until every queued task finishes; with no tasks queued, it returns at
                    // once.
                    Task.WaitAll(vTask.ToArray());
                }
                catch (AggregateException ex)
                {
                    // Concatenates every inner exception's message and stack trace, so the
                    // rethrown exception reports all task failures together.
                    string _AggregateException = string.Empty;

                    foreach (var item in ex.InnerExceptions)
                    {
                        _AggregateException = _AggregateException + item.Message + Environment.NewLine + item.StackTrace;
                    }

                    // A thread-abort message anywhere in the combined text suppresses the rethrow,
                    // and execution continues with whatever the finished tasks left behind. Any
                    // other failure is raised as a plain Exception carrying only the joined text,
                    // not the original exception types.
                    if (!_AggregateException.Contains("Thread was being aborted."))
                        throw new Exception(_AggregateException);
                }

                // The out values are copied only after the wait, because the tasks are the ones
                // writing lcCashXMLFile and lcDervXMLFile.
                tcDervXMLFile = lcDervXMLFile;
                tcCashXMLFile = lcCashXMLFile;
                _FileExport = Compressor.createZip(bllBase.getFileName(), _FileName);

                List<clsZipFile> _FileList = new List<clsZipFile>();
                List<clsZipFile> _FileList2 = new List<clsZipFile>();

                if (ShowDataGrid)
                {
                    // Each list is handed to Compressor.SplitIntoChunks with a size of 50,000
                    // before serialization. The chunk list is passed by ref, so SerializeLargeData
                    // can replace it.
                    List<List<getMilesSoftwareExport>> objcash = Compressor.SplitIntoChunks(MasterTradejsd, 50000);
                    _FileList = Compressor.SerializeLargeData(ref objcash, FooterCompanyName, false); 
                    List<List<getMilesSoftwareExport>> objderi = Compressor.SplitIntoChunks(MasterTradejsdDeri, 50000);
                    _FileList2 = Compressor.SerializeLargeData(ref objderi, FooterCompanyName, false);
                }
                // The payload holds two byte arrays, cash results first and derivative results
                // second. A list still at its initial empty value is serialized as well.
                FileList = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte(_FileList,""),
                    Compressor.ExeByte(_FileList2,"")
                });
                return Compressor.Execute(FileList);
            }
        }

        /// <summary>
        /// Every field except the last four first checks that its column exists. A table lacking a
        /// column therefore yields an empty string for text, 0 for numbers and 1 January 1900 for
        /// dates instead of throwing. The last four fields are read through BLLConverter helpers
        /// given the row and the column name, with no Columns.Contains check here.
        /// </summary>
        List<getMilesSoftwareExport> FillMilesSoftwareExport(DataTable vDataTable, int tnAngleSelection)
        {
            // Rows are converted in parallel, and AsOrdered keeps the output in the table's row
            // order. Each date column must convert to text in exact dd/MM/yyyy form; otherwise
            // ParseExact throws, and the whole query fails with an AggregateException from ToList.
            var vResults = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>().
                Select(row => new getMilesSoftwareExport
                {
                    CCLIENTCODE = vDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(row["CCLIENTCODE"], true) : "",
                    CCLIENTNAME = vDataTable.Columns.Contains("CCLIENTNAME") ? bllBase.StringWithoutTrim(row["CCLIENTNAME"], true) : "",
                    CTERMINALCODE = vDataTable.Columns.Contains("CTERMINALCODE") ? bllBase.StringWithoutTrim(row["CTERMINALCODE"], true) : "",
                    CSCRIPCODE = vDataTable.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(row["CSCRIPCODE"], true) : "",
                    CSCRIPNAME = vDataTable.Columns.Contains("CSCRIPNAME") ? bllBase.StringWithoutTrim(row["CSCRIPNAME"], true) : "",
                    CBSECODE = vDataTable.Columns.Contains("CBSECODE") ? bllBase.StringWithoutTrim(row["CBSECODE"], true) : "",
                    CNSESYMBOL = vDataTable.Columns.Contains("CNSESYMBOL") ? bllBase.StringWithoutTrim(row["CNSESYMBOL"], true) : "",
                    CNSESERIES = vDataTable.Columns.Contains("CNSESERIES") ? bllBase.StringWithoutTrim(row["CNSESERIES"], true) : "",
                    CISINCODE = vDataTable.Columns.Contains("CISINCODE") ? bllBase.StringWithoutTrim(row["CISINCODE"], true) : "",
                    CEXCHCODE = vDataTable.Columns.Contains("CEXCHCODE") ? bllBase.StringWithoutTrim(row["CEXCHCODE"], true) : "",
                    CSEGMENT = vDataTable.Columns.Contains("CSEGMENT") ? bllBase.StringWithoutTrim(row["CSEGMENT"], true) : "",
                    COPERATION = vDataTable.Columns.Contains("COPERATION") ? bllBase.StringWithoutTrim(row["COPERATION"], true) : "",
                    CSEBIREGISTRATIONNUMBER = vDataTable.Columns.Contains("CSEBIREGISTRATIONNUMBER") ? bllBase.StringWithoutTrim(row["CSEBIREGISTRATIONNUMBER"], true) : "",

                    DTRANSACTIONDATE = vDataTable.Columns.Contains("DTRANSACTIONDATE") ? DateTime.ParseExact(Convert.ToString(row["DTRANSACTIONDATE"]), "dd/MM/yyyy", new CultureInfo("en-GB")) : DateTime.ParseExact("01/01/1900", "dd/MM/yyyy", new CultureInfo("en-GB")),
                    DPAYINDATEFINANCE = vDataTable.Columns.Contains("DPAYINDATEFINANCE") ? DateTime.ParseExact(Convert.ToString(row["DPAYINDATEFINANCE"]), "dd/MM/yyyy", new CultureInfo("en-GB")) : DateTime.ParseExact("01/01/1900", "dd/MM/yyyy", new CultureInfo("en-GB")),
                    DPAYOUTDATEFINANCE = vDataTable.Columns.Contains("DPAYOUTDATEFINANCE") ? DateTime.ParseExact(Convert.ToString(row["DPAYOUTDATEFINANCE"]), "dd/MM/yyyy", new CultureInfo("en-GB")) : DateTime.ParseExact("01/01/1900", "dd/MM/yyyy", new CultureInfo("en-GB")),
                    DPAYINDATESECURITIES = vDataTable.Columns.Contains("DPAYINDATESECURITIES") ? DateTime.ParseExact(Convert.ToString(row["DPAYINDATESECURITIES"]), "dd/MM/yyyy", new CultureInfo("en-GB")) : DateTime.ParseExact("01/01/1900", "dd/MM/yyyy", new CultureInfo("en-GB")),
                    DPAYOUTDATESECURITIES = vDataTable.Columns.Contains("DPAYOUTDATESECURITIES") ? DateTime.ParseExact(Convert.ToString(row["DPAYOUTDATESECURITIES"]), "dd/MM/yyyy", new CultureInfo("en-GB")) : DateTime.ParseExact("01/01/1900", "dd/MM/yyyy", new CultureInfo("en-GB")),
                    CORDERNUMBER = vDataTable.Columns.Contains("CORDERNUMBER") ? bllBase.String(row["CORDERNUMBER"], true) : "",
                    CORDERTIME = vDataTable.Columns.Contains("CORDERTIME") ? bllBase.String(row["CORDERTIME"], true) : "",
                    CTRADENUMBER = vDataTable.Columns.Contains("CTRADENUMBER") ? bllBase.String(row["CTRADENUMBER"], true) : "",
                    CTRADETIME = vDataTable.Columns.Contains("CTRADETIME") ? bllBase.String(row["CTRADETIME"], true) : "",

                    NQUANTITY = vDataTable.Columns.Contains("NQUANTITY") ? bllBase.Double(row["NQUANTITY"]) : 0,
                    CBUYSELL = vDataTable.Columns.Contains("CBUYSELL") ? bllBase.String(row["CBUYSELL"], true) : "",
                    NMARKET = vDataTable.Columns.Contains("NMARKET") ? bllBase.Double(row["NMARKET"]) : 0,
                    NNETRATE = vDataTable.Columns.Contains("NNETRATE") ? bllBase.Double(row["NNETRATE"]) : 0,
                    CCONTRACT = vDataTable.Columns.Contains("CCONTRACT") ? bllBase.String(row["CCONTRACT"], true) : "",
                    NFINALCHARGE = vDataTable.Columns.Contains("NFINALCHARGE") ? bllBase.Double(row["NFINALCHARGE"]) : 0,
                    NOTHERCHGALLOC = vDataTable.Columns.Contains("NOTHERCHGALLOC") ? bllBase.Double(row["NOTHERCHGALLOC"]) : 0,
                    NSTTCHGALLOC = vDataTable.Columns.Contains("NSTTCHGALLOC") ? bllBase.Double(row["NSTTCHGALLOC"]) : 0,
                    NSTAXCHGALLOC = vDataTable.Columns.Contains("NSTAXCHGALLOC") ? bllBase.Double(row["NSTAXCHGALLOC"]) : 0,
                    NRUNNINGTURNOVER = vDataTable.Columns.Contains("NRUNNINGTURNOVER") ? bllBase.Double(row["NRUNNINGTURNOVER"]) : 0,
                    NRUNNINGBROKERAGE = vDataTable.Columns.Contains("NRUNNINGBROKERAGE") ? bllBase.Double(row["NRUNNINGBROKERAGE"]) : 0,

                    NSTRIKEPRICE = vDataTable.Columns.Contains("NSTRIKEPRICE") ? bllBase.Double(row["NSTRIKEPRICE"]) : 0,
                    COPTIONTYPE = vDataTable.Columns.Contains("COPTIONTYPE") ? bllBase.String(row["COPTIONTYPE"], true) : "",
                    DEXPIRYDATE = vDataTable.Columns.Contains("DEXPIRYDATE") ? DateTime.ParseExact(Convert.ToString(row["DEXPIRYDATE"]), "dd/MM/yyyy", new CultureInfo("en-GB")) : DateTime.ParseExact("01/01/1900", "dd/MM/yyyy", new CultureInfo("en-GB")),
                    CBOOKTYPE = vDataTable.Columns.Contains("CBOOKTYPE") ? bllBase.String(row["CBOOKTYPE"], true) : "",
                    NSETTLEMENT = vDataTable.Columns.Contains("NSETTLEMENT") ? bllBase.Double(row["NSETTLEMENT"]) : 0,
                    NUNIQUENO = vDataTable.Columns.Contains("NUNIQUENO") ? bllBase.Double(row["NUNIQUENO"]) : 0,
                    CMEMBERSHIPCODE = vDataTable.Columns.Contains("CMEMBERSHIPCODE") ? bllBase.String(row["CMEMBERSHIPCODE"], true) : "",

                    NSAUBROK = vDataTable.Columns.Contains("NSAUBROK") ? bllBase.Double(row["NSAUBROK"]) : 0,
                    NTURNCHGALLOC = vDataTable.Columns.Contains("NTURNCHGALLOC") ? bllBase.Double(row["NTURNCHGALLOC"]) : 0,
                    NCESSCHGALLOC = vDataTable.Columns.Contains("NCESSCHGALLOC") ? bllBase.Double(row["NCESSCHGALLOC"]) : 0,
                    NMULTIPLIER = vDataTable.Columns.Contains("NMULTIPLIER") ? bllBase.Double(row["NMULTIPLIER"]) : 0,
                    NSTAMPCHGALLOC = BLLConverter.GetDouble(row, "NSTAMPCHGALLOC"),
                    NOTHERTAXCHGALLOC = BLLConverter.GetDouble(row, "NOTHERTAXCHGALLOC"),
                    NBILLAMOUNT = BLLConverter.GetDouble(row, "NBILLAMOUNT"),
                    CTRANSACTIONTYPE = BLLConverter.GetString(row, "CTRANSACTIONTYPE"),
                }).ToList();

            // A table with no rows yields an empty list, not null.
            return vResults;
        }
        #endregion

        #region Client-List Table
        /// <summary>
        /// Queries the client list once with the given angle, ordering, main string, firm filter
        /// and flag, maps it through FillAccounts, and passes the list to Compressor.Execute.
        /// FillAccounts reads no instance state, so the separate instance created with the same
        /// user maps exactly as this one would.
        /// </summary>
        public clsZipFile getClientListTable(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter, int tnOnlynbfc)
        {
            DataTable lvTable = new DataTable();
            lvTable = new dalMilesSoftwareExport(currUserobj).getClientListTable(_Angleselection, _Ordercriteria, _MainString, _tcFirmFilter, tnOnlynbfc);

            List<getClientlisttable> objclientlisttable = new bllMilesSoftwareExport(currUserobj).FillAccounts(lvTable);

            return Compressor.Execute(objclientlisttable);
        }

        /// <summary>
        /// Returns null rather than an empty list when the table is null, and that null is what
        /// getClientListTable then passes on.
        /// </summary>
        public List<getClientlisttable> FillAccounts(DataTable vDataTable)
        {
            List<getClientlisttable> vResults = null;

            if (vDataTable != null)
            {
                // OOWNCODE falls back to CSCRIPCODE, and FIBSACCT to CSCRIPNAME, when their own
                // column is absent, so a table with scrip columns still fills these two fields.
                // Any other missing column gives an empty string or 0. RECORDNUMBER is the row's
                // 1-based position in the table, so the third row gets 3.
                vResults = vDataTable.Rows.Cast<DataRow>().
                    Select(row => new getClientlisttable
                    {
                        OOWNCODE = vDataTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(row["OOWNCODE"], true) : vDataTable.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(row["CSCRIPCODE"], true) : string.Empty,
                        FIBSACCT = vDataTable.Columns.Contains("FIBSACCT") ? bllBase.StringWithoutTrim(row["FIBSACCT"], true) : vDataTable.Columns.Contains("CSCRIPNAME") ? bllBase.StringWithoutTrim(row["CSCRIPNAME"], true) : string.Empty,
                        BRCODE = vDataTable.Columns.Contains("BRCODE") ? bllBase.String(row["BRCODE"], true) : "",
                        CSEGMENT = vDataTable.Columns.Contains("CSEGMENT") ? bllBase.String(row["CSEGMENT"], true) : "",
                        CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(row["CTERMCODE"], true) : "",
                        FIBSTYPE = vDataTable.Columns.Contains("FIBSTYPE") ? bllBase.String(row["FIBSTYPE"], true) : "",
                        CODE = vDataTable.Columns.Contains("CODE") ? bllBase.String(row["CODE"], true) : "",
                        FAMILY = vDataTable.Columns.Contains("FAMILY") ? bllBase.String(row["FAMILY"], true) : "",
                        SUBCODE = vDataTable.Columns.Contains("SUBCODE") ? bllBase.String(row["SUBCODE"], true) : "",
                        GROUPCODE = vDataTable.Columns.Contains("GROUPCODE") ? bllBase.String(row["GROUPCODE"], true) : "",
                        SUBFAMILY = vDataTable.Columns.Contains("SUBFAMILY") ? bllBase.String(row["SUBFAMILY"], true) : "",
                        CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(row["CINTRODUCERCODE"], true) : "",
                        CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(row["CRELATIONSHIPCODE"], true) : "",
                        DEALERCODE = vDataTable.Columns.Contains("DEALERCODE") ? bllBase.String(row["DEALERCODE"], true) : "",
                        TOTALRECORDS = vDataTable.Columns.Contains("TOTALRECORDS") ? bllBase.Int64(row["TOTALRECORDS"]) : 0,
                        TOMailAddress = vDataTable.Columns.Contains("TOMailAddress") ? bllBase.String(row["TOMailAddress"], true) : "",
                        CCMailAddress = vDataTable.Columns.Contains("CCMailAddress") ? bllBase.String(row["CCMailAddress"], true) : "",
                        BCCMailAddress = vDataTable.Columns.Contains("BCCMailAddress") ? bllBase.String(row["BCCMailAddress"], true) : "",
                        RECORDNUMBER = vDataTable.Rows.IndexOf(row) + 1,
                    }
                    ).ToList();
            }

            return vResults;
        }

        #endregion
    }
}
