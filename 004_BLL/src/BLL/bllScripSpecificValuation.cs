/*
 * Loads, saves and imports client-specific scrip valuation settings such as haircuts, position
 * limits and validity dates. Loading maps one DAL DataTable to either a single-client grid or a
 * cross-client browse list, chosen by the angle selection. The result is compressed into a
 * clsZipFile. Saving first records an option-history entry, then writes the edited grid to a list
 * file and hands its path to the DAL, raising any reported error as an exception. Importing passes
 * a file name and folders to the DAL and returns its reply unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;
using System;
using DAL;

namespace BLL
{
    /// <summary>
    /// Scrip Valuation 
    /// </summary>
    public class bllScripSpecificValuation : BllDisposable
    {
        /// <summary>
        /// User passed into every DAL object these methods create; its LogName is also written to
        /// option history on save.
        /// </summary>
        public Model.modUser currUserobj { get; set; }

        //Constructor for the class bllScripSpecificValuation is instantiated
        public bllScripSpecificValuation( Model.modUser vCurrUserObj )
        {
            currUserobj = vCurrUserObj;
        }

        /// <summary>
        /// Get Scrip Valuation data to show in central scrip valuation screen
        /// </summary>
        public Model.clsZipFile getScripvaluation(Model.ScripSpecificValuationParam param)
        {
            var dsReturn = new DAL.dalScripSpecificValuation(this.currUserobj).getScripvaluation(param);
            List<Model.ListContainer> lCon = new List<Model.ListContainer>();
            List<Model.ScripValuationGrid> lstScripValuationGrid = new List<Model.ScripValuationGrid>();
            List<Model.ScripValuationGridBrowse> lstScripValuationGridBrowse = new List<Model.ScripValuationGridBrowse>();
            // AngleSelcn 1 builds the single-client grid, stamping each row with the client code
            // and name from param. Any other value builds the browse list, whose rows carry their
            // own client columns.
            if (param.AngleSelcn == 1)
            {
                // param.ClientCode and param.ClientName must not be null here, because both are
                // trimmed for every row.
                lstScripValuationGrid = this.ConvertToScripValuationGridlist(dsReturn, param.ClientCode, param.ClientName);
                lCon = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstScripValuationGrid, "") });
            }
            else
            {
                lstScripValuationGridBrowse = this.ConvertToScripValuationGridBrowselist(dsReturn);
                lCon = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstScripValuationGridBrowse, "") });
            }

            return Compressor.Execute(lCon, true);
        }

        /// <summary>
        /// Convert query result to model Scrip Valuation Grid List
        /// </summary>
        private List<Model.ScripValuationGrid> ConvertToScripValuationGridlist(System.Data.DataTable dataTable, string cClinetCode, string cClinetName)
        {
            List<Model.ScripValuationGrid> listGetScanUpload = new List<Model.ScripValuationGrid>();
            // The lambda captures this counter and increments it per row, so the single pass of
            // ToList numbers rows in table order; three rows get handles 0, 1 and 2.
            int nrowHandle = 0;
            // A null DVALIDITYDATE is replaced by 30 December 1899, parsed with a fixed format and
            // culture, so every row has a date. Each loaded row starts with ChangedStatus false
            // and NDELRECORD 0.
            listGetScanUpload = dataTable.Rows.Cast<DataRow>().Select(dr => new Model.ScripValuationGrid
            {
                CSCRIPCODE = BLLConverter.GetStringWithoutTrim(dr, "CSCRIPCODE"),
                CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPDESCRIPTION"),
                CNBFCELIGIBLE = BLLConverter.GetString(dr, "CNBFCELIGIBLE"),
                NHAIRCUT = BLLConverter.GetDouble(dr, "NHAIRCUT"),
                NMAXPOSITIONLIMIT = BLLConverter.GetDouble(dr, "NMAXPOSITIONLIMIT"),
                DVALIDITYDATE = BLLConverter.GetNullableDateTime(dr, "DVALIDITYDATE") ?? DateTime.ParseExact(Convert.ToString("1899-12-30"), "yyyy-MM-dd", new System.Globalization.CultureInfo("en-US")),
                NDPNORMALHAIRCUT = BLLConverter.GetDouble(dr, "NDPNORMALHAIRCUT"),
                NDPSHORTHAIRCUT = BLLConverter.GetDouble(dr, "NDPSHORTHAIRCUT"),
                cClientcode = cClinetCode.Trim(),
                cClientName = cClinetName.Trim(),
                ChangedStatus = false,
                NDELRECORD = 0,
                rowhandle = nrowHandle++


            }).ToList();
            return listGetScanUpload;
        }

        /// <summary>
        /// Convert query result to model Scrip Valuation Grid Browse
        /// </summary>
        private List<Model.ScripValuationGridBrowse> ConvertToScripValuationGridBrowselist(System.Data.DataTable dataTable)
        {
            List<Model.ScripValuationGridBrowse> listGetScanUploadBrowse = new List<Model.ScripValuationGridBrowse>();

            // Uses the same column mapping and 1899-12-30 date fallback as the grid, but takes
            // client code and name from each row; no row handle or change flag is set.
            listGetScanUploadBrowse = dataTable.Rows.Cast<DataRow>().Select(dr => new Model.ScripValuationGridBrowse
            {
                CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPDESCRIPTION"),
                CNBFCELIGIBLE = BLLConverter.GetString(dr, "CNBFCELIGIBLE"),
                NHAIRCUT = BLLConverter.GetDouble(dr, "NHAIRCUT"),
                NMAXPOSITIONLIMIT = BLLConverter.GetDouble(dr, "NMAXPOSITIONLIMIT"),
                DVALIDITYDATE = BLLConverter.GetNullableDateTime(dr, "DVALIDITYDATE") ?? DateTime.ParseExact(Convert.ToString("1899-12-30"), "yyyy-MM-dd", new System.Globalization.CultureInfo("en-US")),
                NDPNORMALHAIRCUT = BLLConverter.GetDouble(dr, "NDPNORMALHAIRCUT"),
                NDPSHORTHAIRCUT = BLLConverter.GetDouble(dr, "NDPSHORTHAIRCUT"),
            }).ToList();

            return listGetScanUploadBrowse;
        }

        /// <summary>
        /// Save Scrip Valuation grid list
        /// </summary>
        public string Saveclientscripval(List<Model.ScripValuationGrid> listScrip)
        {
            string Loption = "Client Scrip Valuation";
            string llogName = System.Convert.ToString(this.currUserobj.LogName);
            // This form id and option label identify the screen in the option-history record
            // written before the save.
            int FormId = 1426;
            var tResult = new DAL.dalLDClassLibrary(this.currUserobj).OptionHistory(llogName, Loption, FormId, "", "", "", 0, true, 1);
            string message = string.Empty;

            string loResult = string.Empty;

            // A generated name gives this save its own list file. The list is written out before
            // the save call, which gets the download path joined with that name and '.lst'.
            string ScripFilledocid = bllBase.getFileName();
            string DocidClientScripLst = @"ClientScripVal_LST" + ScripFilledocid;

            BLL.XmlFileWriter.ListToXml(listScrip, DocidClientScripLst);
            string DownlaodPath = BLL.bllBase.getDownloadPath();

            message = new DAL.dalScripSpecificValuation(this.currUserobj).Saveclientscripval(DownlaodPath + DocidClientScripLst + ".lst");

            // An error found in the DAL message is thrown with its extracted text; otherwise the
            // raw message is returned to the caller.
            if (ErrorHelper.HasError(message, out loResult))
                throw new Exception(loResult);

            return message;
        }

        /// <summary>
        /// Import scrip file from dashboard scrip selection
        /// </summary>
        public string ImportScripFile(string fileName)
        {
            string message = string.Empty;
            string downloadPath = bllBase.getDownloadPath();

            // The DAL import result is returned as is, with no error check here; filedirectory
            // supplies a folder computed from the current user.
            var restult = new DAL.dalScripSpecificValuation(this.currUserobj).ImportScripFile(downloadPath, fileName, bllCommon.filedirectory(currUserobj));

            return restult;
        }
    }
}
