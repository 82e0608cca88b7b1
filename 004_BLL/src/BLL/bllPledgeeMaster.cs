/*
 * Loads pledgee master rows from the data layer, maps each row to a model object and returns the
 * list compressed. GetPledgeeMaster looks up role button states only on a request with no record
 * number, and takes the total count from a second result table when one is returned.
 * GetPledgeeDetails passes a save request to the data layer and turns a reply that carries an
 * error into an exception. getPledgeeDosFile logs the download and reads a stored compressed list
 * from the download folder. It then either zips that file as it is for CSV or renders a PDF report
 * from the list, and EnsureInsideFolder rejects any name that resolves outside that folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;


namespace BLL
{
    public class bllPledgeeMaster : BllDisposable
    {
        public Model.modUser currUserobj { get; set; }
        public bllPledgeeMaster(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        /// <summary>
        /// A RecordNum with no value marks the first request, so role checks run only then; for
        /// later pages RoleButton comes back null.
        /// </summary>
        public Model.clsZipFile GetPledgeeMaster(int? RecordNum, bool AllRecords, String tcCalledFor, out int vcount, out String[] RoleButton)
        {
            RoleButton = null;
            if (!RecordNum.HasValue)
                RoleButton = new DAL.dalLDClassLibrary(currUserobj).RolesCheck("IFRBR.DSP0550.ENBDSBL", "IFRBR.DSP0550.DISBL", "IFRBR.DSP0550.PRNBTN");
            DataSet entiredtl = new DAL.dalPledgeeMaster(currUserobj).GetPledgeeMaster(RecordNum, AllRecords, tcCalledFor, out vcount);
            // When the query returns a second table, its first cell replaces the count the data
            // layer set through vcount; with a single table that value stands.
            if (entiredtl.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(entiredtl.Tables[1].Rows[0][0]);
            }
            return Compressor.Execute(FillPledgeeMaster(entiredtl.Tables[0]), true, false, "");
        }

        public List<Model.SCGetPledgeeMaster> FillPledgeeMaster(DataTable vDataTable)
        {
            List<Model.SCGetPledgeeMaster> list = null;

            // An empty table yields an empty list rather than null.
            if (vDataTable.Rows.Count == 0)
            { list = new List<Model.SCGetPledgeeMaster>(); return list; }
            try
            {
                // Several columns differ from their property names, for example SEPLDGC fills
                // PledgeeName and iCCMCCID fills iCCMCCCODE, and dclosuredate alone is read
                // through TryGetDateTime.
                list = vDataTable.Rows.Cast<DataRow>().Select(dw => new Model.SCGetPledgeeMaster()
                {
                    DPID = BLLConverter.GetString(dw, "DPID"),
                    DPCode = BLLConverter.GetString(dw, "DPCODE"),
                    PledgeeName = BLLConverter.GetString(dw, "SEPLDGC"),
                    NROWNUMBER = BLLConverter.GetInt32(dw, "ROWNUMBER"),
                    nfundingallowed = BLLConverter.GetDouble(dw, "nfundingallowed"),
                    nproductcode = BLLConverter.GetInt32(dw, "nproductcode"),
                    dclosuredate = BLLConverter.TryGetDateTime(dw, "dclosuredate"),
                    nexchangemargin = BLLConverter.GetInt32(dw, "nexchangemargin"),
                    nFundedstock = BLLConverter.GetInt32(dw, "nFundedstock"),
                    iCCMCCCODE = BLLConverter.GetString(dw, "iCCMCCID"),
                    nCuspaacc = BLLConverter.GetInt32(dw, "nCuspaacc"),
                }).ToList();
            }
            finally { }

            return list;
        }
        public string GetPledgeeDetails(Model.SCGetPledgeeMaster vPledgeeParam, string UserAction)
        {
            string sReturn = new DAL.dalPledgeeMaster(currUserobj).GetPledgeeDetails(vPledgeeParam, UserAction);
            // A null reply skips the error check and is returned as null.
            if (sReturn != null)
            {
                string msgEror = String.Empty;
                if (DAL.ErrorHelper.HasError(sReturn, out msgEror))
                    throw new Exception(msgEror);
            }
            return sReturn;
        }

        public Model.clsZipFile getPledgeeDosFile(string Filename, string p_OutputType, Int32 tnCopies, string companyName)
        {
            int menucode = 1565;
            #region Optionhist
            // The output type is joined without spaces, so PDF gives "Online reportPDFDownload.".
            string spurpose = "Online report" + p_OutputType + "Download.";
            new DAL.dalLDClassLibrary(currUserobj).OptionHistory("ADD", spurpose, menucode, "MST", "", "", 0, true, 1);
            #endregion
            // Filename holds tilde-separated parts: [0] the output name without extension, [1] the
            // stored data file inside the download folder, [2] two pipe-separated values passed to
            // PrintBody.
            string[] sParam = Filename.Split('~');
            string downloadPath = bllBase.getDownloadPath("", false);
            // The name is checked before reading, so a name with ".." or a rooted path cannot
            // reach a file outside the download folder.
            EnsureInsideFolder(downloadPath, sParam[1]);
            byte[] t = Compressor.ConvertFileToByteArr(downloadPath + sParam[1]);
            List<Model.SCGetPledgeeMaster> pledgeemaster = Compressor.DecompExecute<List<Model.SCGetPledgeeMaster>>(t, "");
            // For CSV the stored file itself is zipped and returned, and no report is built.
            if (p_OutputType == "CSV")
            {
                return ServerZip.fnZipData(sParam[1]);
            }
            else
            {
                string[] h = sParam[2].Split('|');
                Reports.PledgeeReport objSendReportPath = new Reports.PledgeeReport();
                objSendReportPath.tcReportselect = p_OutputType;
                // A blank first part falls back to a generated name, and ".pdf" is always
                // appended.
                objSendReportPath.tcOutputfile = (string.IsNullOrWhiteSpace(sParam[0]) ? bllBase.getFileName() : sParam[0]) + ".pdf";
                EnsureInsideFolder(downloadPath, objSendReportPath.tcOutputfile);
                objSendReportPath.tnTotcopies = tnCopies;
                objSendReportPath.tnEntireexchange = 0;
                objSendReportPath.gcFinancialyear = currUserobj.FinancialYear;
                objSendReportPath.gcFirmname = companyName;

                objSendReportPath.PrintBody(pledgeemaster, h[0], h[1]);
                return ServerZip.fnZipData(objSendReportPath.tcOutputfile);
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and throws when the result does not start with the
        /// base folder plus a trailing separator; that separator stops a sibling such as
        /// "downloads2" from matching "downloads". An empty base means the current directory, and
        /// the match ignores case. Path.Combine returns a rooted name unchanged, so such a name
        /// fails the prefix test.
        /// </summary>
        private static void EnsureInsideFolder(string baseFolder, string name)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(root, name ?? string.Empty));
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "Filename");
        }
    }
}
