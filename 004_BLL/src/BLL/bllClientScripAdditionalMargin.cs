/*
 * Reads client scrip additional-margin rows, instrument lookups and margin grids through
 * dalClientScripAdditionalMargin, maps each DataTable into model lists and returns them compressed
 * as clsZipFile. Every data-access object is built with the user object held from construction.
 * The save path runs in a fixed order: read the uploaded compressed file from the download folder,
 * deserialize it, write a pipe-delimited text file, upload that file, then run the processing
 * procedure on it. Rows are matched to columns by name, so a missing column fails the whole
 * mapping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Data;
using System.Linq;
using System.Web;
using BLL;
using DAL;
using Model;
using System.Net.Security;
using DocumentFormat.OpenXml.Bibliography;

namespace BLL
{
    public class bllClientScripAdditionalMargin : BllDisposable
    {
        /// <summary>
        /// Hidden from debugger views; it is passed to every data-access object this class creates.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj { get; set; }

        public bllClientScripAdditionalMargin(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public bool getClientCheck(string tcTermcode)
        {
            return new dalClientScripAdditionalMargin(CurrUserObj).dalClientScriptAddMarginClientCheck(tcTermcode);
        }

        /// <summary>
        /// vCount first comes from the data layer; a second result table overrides it with its
        /// first cell, so if Tables[1].Rows[0][0] is 57, vCount becomes 57 whatever the out value
        /// was.
        /// </summary>
        public clsZipFile getbllClientAddMarView(int? vRecordnumber, bool AllRecords, out int vCount)
        {
            DataSet vValues = new dalClientScripAdditionalMargin(CurrUserObj).dalClientScriptAddMargin(vRecordnumber,AllRecords, out vCount);
            if (vValues.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(vValues.Tables[1].Rows[0][0]);
            }
            var result = fnClientAddMarView(vValues.Tables[0]);
            return Compressor.Execute(result, true, false, "");
        }

        /// <summary>
        /// Same count override as the plain view, but the query is filtered by tcSubString and
        /// ViewState in the data layer.
        /// </summary>
        public clsZipFile getbllClientAddMarginSearch(int? vRecordnumber, string tcSubString, string ViewState, out int vCount)
        {
            DataSet vValues = new dalClientScripAdditionalMargin(CurrUserObj).dalClientScriptAddMarginSearch(vRecordnumber, tcSubString, ViewState,  out vCount);
            if (vValues.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(vValues.Tables[1].Rows[0][0]);
            }
            var result = fnClientAddMarView(vValues.Tables[0]);
            return Compressor.Execute(result, true, false, "");
        }

        /// <summary>
        /// Shared by the view and search paths; an empty table gives an empty list, and each row
        /// becomes one getClientCodeDetails.
        /// </summary>
        public List<getClientCodeDetails> fnClientAddMarView(DataTable vdataTable)
        {
            List<getClientCodeDetails> lgetClientCodeDetails = null;
            lgetClientCodeDetails = vdataTable.Rows.Cast<DataRow>().Select(rows => new getClientCodeDetails
            {
                CCLIENTCODE = bllBase.String(rows["cclientcode"], true),
                CFIBSACCTNAME = bllBase.String(rows["cname"], true),
                CTERMCODE = bllBase.String(rows["ctermcode"],true),
                NNROWNO = bllBase.Int32(rows["nnorowno"]),
            }).ToList();
            return lgetClientCodeDetails;
        }

        /// <summary>
        /// Only the first result table is used; further tables returned by the query are ignored.
        /// </summary>
        public clsZipFile getClientAddMarGrid(string ClientCode, string FirmNumber)
        {
            DataSet vValues = new dalClientScripAdditionalMargin(CurrUserObj).dalClientScriptMarginGrid(ClientCode, FirmNumber);
            var result = fngetClientAddMarView(vValues.Tables[0]);
            return Compressor.Execute(result, true, false, "");
        }

        private List<getMarginDetails> fngetClientAddMarView(DataTable pDataTable)
        {
            List<getMarginDetails> lgetMarginDetails = null;
            try
            {
                // Every row is marked isUpdate = false, so a freshly loaded grid starts with no
                // pending changes.
                lgetMarginDetails = pDataTable.Rows.Cast<DataRow>().Select(rows => new getMarginDetails
                {
                    CCLIENTCODE = bllBase.String(rows["cclientcode"], true),
                    COMMONINSTRUMENTID = bllBase.String(rows["commoninstrumentID"], true),
                    ISINCODE = bllBase.String(rows["cisincode"], true),
                    ADDMARGINPERCENT = bllBase.Double(rows["cpercentage"]),
                    isUpdate = false
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lgetMarginDetails;
        }
       
        public clsZipFile getbllEquateInstrumentCode()
        {
            DataTable vValues = new dalClientScripAdditionalMargin(CurrUserObj).dalClientScriptMarginLookup();
            List<getEquateInstrumentCode> lgetEquateInstrumentCode = null;
            // With no rows the list stays null rather than empty, and that null is what gets
            // compressed.
            if (vValues.Rows.Count > 0)
                lgetEquateInstrumentCode = fnClientScriptMarginLookup(vValues);
            return Compressor.Execute(lgetEquateInstrumentCode, true, false, "");
        }

        private List<getEquateInstrumentCode> fnClientScriptMarginLookup(DataTable pClientScriptMarginLookup)
        {
            List<getEquateInstrumentCode> lgetEquateInstrumentCode = null;
            lgetEquateInstrumentCode = pClientScriptMarginLookup.Rows.Cast<DataRow>().Select(rows => new getEquateInstrumentCode
            {
                COMMONINSTRUMENTID = bllBase.String(rows["commoninstrumentid"], true),
                SCRIPNAME = bllBase.String(rows["cname"], true),
                ISINCODE = bllBase.String(rows["isincode"], true),
            }).ToList();
            return lgetEquateInstrumentCode;
        }

        public string DirPath()
        {
            try
            {
                return "Upload";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Resolves pName against pBase and rejects any result outside that folder; for a base of
        /// C:\dl\ the root is C:\dl\, so ..\x.txt resolves to C:\x.txt and throws, while a.txt
        /// gives C:\dl\a.txt.
        /// </summary>
        private static string fnPathInFolder(string pBase, string pName)
        {
            string vBase = pBase ?? string.Empty;
            string vFull = System.IO.Path.GetFullPath(vBase + pName);
            // Appending "_" and taking the directory yields the folder itself when the base ends
            // with a separator, rather than its parent.
            string vRoot = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(vBase + "_"));
            if (!vRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                vRoot += System.IO.Path.DirectorySeparatorChar;
            if (!vFull.StartsWith(vRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "SaveFileName");
            return vFull;
        }

        private GetDirPath fnGetDirPath(DataTable pDataTable)
        {
            try
            {
                GetDirPath lget = new GetDirPath
                {
                    DirPath = pDataTable.Rows[0][0].ToString(),
                };
                return lget;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string clScAdditionalMarginSave(string SaveFileName, string cUserAction)
        {
            System.IO.FileStream _FileStream = null;
            System.IO.StreamWriter _StreamWriter = null;
            string vIntialText = string.Empty;
            string vResult = string.Empty;
            string vFilename = BLL.bllBase.getDownloadPath("", false);
            string errMsg = string.Empty;
            clsZipFile lclsZipFile = new clsZipFile();
            string data = string.Empty;
            DateTime vDate = DateTime.Now; 
            String vTSstamp=string.Empty;
            String vFname = string.Empty;
            byte[] vFileBytes;
            byte[] vUncompressedBytes;

            vTSstamp = vDate.ToString("yyyyMMddhhmmss");
            vFname = "Equate" + vTSstamp +".txt";
            // SaveFileName must resolve inside the download folder or fnPathInFolder throws before
            // any file is read.
            vFileBytes = Compressor.ConvertFileToByteArr(fnPathInFolder(vFilename, SaveFileName));
            vUncompressedBytes = Compressor.getUncompressByteArray(vFileBytes, "");

            List<EquateInstrumentSave> vList = new List<EquateInstrumentSave>();
            // The deserialized object must be a List<EquateInstrumentSave>; any other type makes
            // the as cast give null.
            vList = Serialization.Server.Deserialize(vUncompressedBytes) as List<EquateInstrumentSave>;

            _FileStream = null;
            _StreamWriter = null;

            _FileStream = new System.IO.FileStream(BLL.bllBase.getDownloadPath("", false) + vFname, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
            _StreamWriter = new System.IO.StreamWriter(_FileStream);
            vIntialText = String.Empty;
            data = String.Empty;
            // Rows whose ClientCode is exactly "" are skipped; each kept row becomes
            // Firmnumber|ClientCode|COMMONINSTRUMENTID|ISINCODE|ADDMARGINPERCENT| with a trailing
            // pipe, one per line.
            data = string.Join(Environment.NewLine, (vList.Where(c => (c.ClientCode != "")).Select(c => c.Firmnumber + "|"
                + c.ClientCode + "|"
               + c.COMMONINSTRUMENTID + "|"
                + c.ISINCODE + "|"
                 + c.ADDMARGINPERCENT.ToString() + "|").ToArray()));
            _StreamWriter.WriteLine(data);
            // A closing -9999 line follows the data lines.
            _StreamWriter.WriteLine("-9999");
            // Closing the writer before the upload flushes the text, so the uploaded file has all
            // rows.
            _StreamWriter.Close();
            _FileStream.Close();
       
            // The file is passed by full local path and bare name; the procedure below refers to
            // it by name only.
            new dalClientScripAdditionalMargin(CurrUserObj).dalCSAMUploadDataServer( "", vFilename+ vFname, vFname);

            var vGetDirPath = bllCommon.filedirectory(CurrUserObj);
            EquateProcParameters vProcParams = new EquateProcParameters();
            vProcParams.icUserAction = cUserAction;
            vProcParams.icFileDirectory = vGetDirPath.DirPath;
            vProcParams.icCSAMUsedFile = vFname;

            vResult = new dalClientScripAdditionalMargin(CurrUserObj).ExProcCSAMusedMast(vProcParams);
            var vErrMsg = string.Empty;
            // A non-success result only raises when ErrorHelper finds an error message in it;
            // otherwise the raw result is returned to the caller.
            if (vResult != "ProcessSuccess" && ErrorHelper.HasError(vResult, out vErrMsg))
            {
                throw new Exception(vErrMsg);
            }
            return vResult;
        }
    }
}
