/*
 * Business-layer code that loads rows through data-access classes, maps each DataTable into a list
 * of model objects and returns that list compressed inside a zip-file model. The two read methods
 * each make one data call, map the result through FillAccounts or getUnregisteredSub, and compress
 * the list. The save method first reads a compressed serialized list from the download folder and
 * writes it out as XML. It then runs the save in the data layer, maps and chunks the returned
 * rows, zips the produced output file into an out parameter and returns the serialized chunks. The
 * user object given to the constructor is passed to every data-access object created here.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;

namespace BLL
{
    public class bllUnregisteredSubBrok : BLL.BllDisposable
    {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        System.Data.DataTable _DataTable = null;

        public bllUnregisteredSubBrok(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }



        #region "PROPERTIES"

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        #endregion


        #region getClientlisttable
        /// <summary>
        /// Passes every argument unchanged to dalFinanceScreen. The rows are mapped by
        /// FillAccounts, which gives null rather than an empty list when the data layer returns no
        /// table.
        /// </summary>
        public Model.clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {

            System.Data.DataTable dt = new DAL.dalFinanceScreen(CurrUserObj).getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend);
            List<Model.getClientlisttable> lstponout = FillAccounts(dt);
            return Compressor.Execute<List<Model.getClientlisttable>>(lstponout, true, false, "");
        }
        #endregion
        #region getUnregisteredSubBrok
        /// <summary>
        /// Clientcode is used twice: once as the query filter, and again, through
        /// getUnregisteredSub, as the ctransfercode stamped on every returned row.
        /// </summary>
        public Model.clsZipFile getUnregisteredSubBrok(string Clientcode, DateTime ldStartDate, DateTime ldEndDate)
        {

            DataTable tbl = new DAL.dalUnregisteredSubBrok(this.CurrUserObj).getUnregisteredSubBrok(Clientcode, ldStartDate, ldEndDate);

            return Compressor.Execute<List<Model.getUnregisteredSubBrok>>(getUnregisteredSub(tbl, Clientcode), true, false, "");
        }
        #endregion

        #region SaveUnRegisteredSubBrok
        /// <summary>
        /// The steps run in a fixed order. The uploaded list is read and rewritten as XML before
        /// the data-layer save, because the save is given only file names and presumably picks up
        /// that XML. Only afterwards does the data layer produce the output file that gets zipped
        /// into lozip.
        /// </summary>
        public Model.clsZipFile SaveUnRegisteredSubBrok(System.DateTime tdStartdate, System.DateTime tdEndDate, int tnDatasessionid, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount, out string tcOutputfile, int tnProductcode, string tcProducttype, string tcBackend, string tcXmlFilename, out Model.clsZipFile lozip)
        {
            string cfileserver = string.Empty;
            lozip = new Model.clsZipFile();
            // The path is checked against the download folder before any bytes are read, so a name
            // that leaves the folder throws UnauthorizedAccessException here.
            byte[] lbyte = Compressor.ConvertFileToByteArr(getPathInDownloadFolder(tcXmlFilename));
            byte[] luncompressbyte = Compressor.getUncompressByteArray(lbyte, "");
            // The cast uses "as", so content that is not a List of getUnregisteredSubBrok yields
            // null rather than an exception.
            List<Model.getUnregisteredSubBrok> getUnregisteredSubBrok = Serialization.Server.Deserialize(luncompressbyte) as List<Model.getUnregisteredSubBrok>;


            XmlFileWriter.ListToXml<Model.getUnregisteredSubBrok>(getUnregisteredSubBrok, tcXmlFilename);

            DataTable tbl = new DataTable();
            tcOutputfile = string.Empty;
            string lctransfercode = string.Empty;
            // The Excel name is made by appending to the XML name, e.g. "a.xml" becomes
            // "a.xmlgetUnregisteredSub.xlsx" under the download folder.
            string tcoutputfile = getPathInDownloadFolder(tcXmlFilename + "getUnregisteredSub.xlsx");

            List<Model.ListContainer> zipfile = new List<Model.ListContainer>();

            tbl = new DAL.dalUnregisteredSubBrok(this.CurrUserObj).SaveUnRegisteredSubBrok(tdStartdate, tdEndDate, tnDatasessionid, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcOffsetaccount, out tcOutputfile, tnProductcode, tcProducttype, tcBackend, tcoutputfile);

            // Here the offset account, not a client code, becomes the ctransfercode of each row.
            List<Model.getUnregisteredSubBrok> lstUnregisteredSub = getUnregisteredSub(tbl, tcOffsetaccount);

            // Rows are split with a chunk size of 50,000 before serialization, so large results
            // are not serialized as one block.
            var chunkedList = Compressor.SplitIntoChunks<Model.getUnregisteredSubBrok>(lstUnregisteredSub, 50000);
            List<Model.clsZipFile> getUnregisteredSub_v1 = Compressor.SerializeLargeData<List<Model.getUnregisteredSubBrok>>(ref chunkedList, "", true);

            string fileName = Path.GetFileName(tcOutputfile);
            string filePath = Path.GetDirectoryName(tcOutputfile);
            string Password = string.Empty;
            // The zip covers the file path the data layer returned in tcOutputfile, using an empty
            // password, and leaves through the out parameter separately from the return value.
            lozip = ServerZip.fnZipData(fileName, filePath, Password);

            // The serialized chunk list is turned into one more byte array and wrapped in a
            // ListContainer collection, which is the payload compressed for the caller.
            zipfile = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.clsZipFile>>(getUnregisteredSub_v1, "") });

            return Compressor.Execute<List<Model.ListContainer>>(zipfile, true, false, "");

        }
        #endregion
        #region Methods

        /// <summary>
        /// Builds the path by plain concatenation of the download base and the name, so the base is
        /// expected to end with a separator. The combined path is resolved and must start with the
        /// resolved base, compared ordinally and ignoring case. For example, with base "C:\dl\" the
        /// name "..\x" resolves to "C:\x" and throws. An empty name also throws. The unresolved
        /// concatenation is what is returned.
        /// </summary>
        private static string getPathInDownloadFolder(string vFileName)
        {
            string lcBase = global::BLL.bllBase.getDownloadPath("", false) ?? string.Empty;
            string lcPath = lcBase + vFileName;
            // An empty base falls back to the current directory, so a bare file name is then
            // checked against that directory.
            string lcBaseFull = Path.GetFullPath(string.IsNullOrEmpty(lcBase) ? Directory.GetCurrentDirectory() : lcBase);
            // A trailing separator is added so that a sibling folder sharing the prefix, such as
            // "C:\dl2", does not pass the StartsWith test.
            if (!lcBaseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcBaseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcBaseFull += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(string.IsNullOrEmpty(lcPath) ? lcBaseFull : lcPath);
            if (string.IsNullOrEmpty(vFileName) || !lcFull.StartsWith(lcBaseFull, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("The file name must refer to a file inside the download folder.");
            return lcPath;
        }

        /// <summary>
        /// Returns null for a null table. A column missing from the table gives an empty string, or
        /// 0 for TOTALRECORDS, rather than an error. The fields oowncode and fibsacct are read with
        /// StringWithoutTrim; the others use String.
        /// </summary>
        public static List<Model.getClientlisttable> FillAccounts(System.Data.DataTable vDataTable)
        {

            List<Model.getClientlisttable> lstponout = null;
            try
            {
                if (vDataTable != null)
                {
                    lstponout = vDataTable.Rows.Cast<System.Data.DataRow>().Select(p => new Model.getClientlisttable()
                    {
                        OOWNCODE = vDataTable.Columns.Contains("oowncode") ? bllBase.StringWithoutTrim(p["oowncode"], true) : "",
                        FIBSACCT = vDataTable.Columns.Contains("fibsacct") ? bllBase.StringWithoutTrim(p["fibsacct"], true) : "",
                        BRCODE = vDataTable.Columns.Contains("brcode") ? bllBase.String(p["brcode"], true) : "",
                        CTERMCODE = vDataTable.Columns.Contains("ctermcode") ? bllBase.String(p["ctermcode"], true) : "",
                        FIBSTYPE = vDataTable.Columns.Contains("fibstype") ? bllBase.String(p["fibstype"], true) : "",
                        CODE = vDataTable.Columns.Contains("cd") ? bllBase.String(p["cd"], true) : "",
                        FAMILY = vDataTable.Columns.Contains("fy") ? bllBase.String(p["fy"], true) : "",
                        SUBCODE = vDataTable.Columns.Contains("sd") ? bllBase.String(p["sd"], true) : "",
                        GROUPCODE = vDataTable.Columns.Contains("gr") ? bllBase.String(p["gr"], true) : "",
                        SUBFAMILY = vDataTable.Columns.Contains("sf") ? bllBase.String(p["sf"], true) : "",
                        CINTRODUCERCODE = vDataTable.Columns.Contains("cintroducercode") ? bllBase.String(p["cintroducercode"], true) : "",
                        CRELATIONSHIPCODE = vDataTable.Columns.Contains("crelationshipcode") ? bllBase.String(p["crelationshipcode"], true) : "",

                        DEALERCODE = vDataTable.Columns.Contains("dealercode") ? bllBase.String(p["dealercode"], true) : "",
                        TOTALRECORDS = vDataTable.Columns.Contains("totalrecords") ? bllBase.Int64(p["totalrecords"]) : 0,

                        TOMailAddress = vDataTable.Columns.Contains("tomailaddress") ? bllBase.String(p["tomailaddress"], true) : "",
                        CCMailAddress = vDataTable.Columns.Contains("ccmailaddress") ? bllBase.String(p["ccmailaddress"], true) : "",
                        BCCMailAddress = vDataTable.Columns.Contains("bccmailaddress") ? bllBase.String(p["bccmailaddress"], true) : "",

                        RECORDNUMBER = vDataTable.Rows.IndexOf(p) + 1



                    }).ToList();
                }

            }
            finally
            {
            }
            // RECORDNUMBER, set above, is the row's 1-based position in the table, so the first
            // row gets 1.
            return lstponout;
        }


        /// <summary>
        /// The table must not be null, since Rows is read without a check. Only four columns are
        /// mapped, each falling back to an empty string when absent. ctransfercode takes the
        /// Clientcode argument for every row, whatever the row holds.
        /// </summary>
        public List<Model.getUnregisteredSubBrok> getUnregisteredSub(DataTable loDataTable, string Clientcode)
        {
            List<Model.getUnregisteredSubBrok> lstponout = null;

            lstponout = loDataTable.Rows.Cast<System.Data.DataRow>().Select(p => new Model.getUnregisteredSubBrok()
            {
                cclientcode = loDataTable.Columns.Contains("cclientcode") ? bllBase.String(p["cclientcode"], true) : "",
                cclientname = loDataTable.Columns.Contains("cclientname") ? bllBase.String(p["cclientname"], true) : "",
                cexchange = loDataTable.Columns.Contains("cexchange") ? bllBase.String(p["cexchange"], true) : "",
                csegment = loDataTable.Columns.Contains("csegment") ? bllBase.String(p["csegment"], true) : "",
                ctransfercode = Clientcode,





            }).ToList();

            return lstponout;
        }

        #endregion
    }
}
