/*
 * Serves distinct valuation data. It reads haircut and DP rows with the user's role buttons and
 * returns them compressed. It also takes an uploaded compressed file, writes its text to a new
 * .txt file in the download folder and hands that file to the data layer to update or delete rows.
 * Every data-layer object is built from currUserobj, so the constructor's user must be set before
 * any call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using System.Data.Common;
using System.IO;

namespace BLL
{
   public class bllDistinctValuation : BllDisposable
   {
		#region Constructor
		public bllDistinctValuation(Model.modUser vCurrUserObj)
		{
			this.currUserobj = vCurrUserObj;
		}		
        #endregion
		#region Properties
		public Model.modUser currUserobj { get; set; }
		#endregion
        /// <summary>
        /// RoleButton is set before the valuation query runs, so the caller gets the screen's role
        /// result even though the list is produced afterwards.
        /// </summary>
        public Model.clsZipFile GetDistinctValuation(out string[] RoleButton)

        {
            RoleButton = null;
            dalLDClassLibrary ldlibrarydal = new dalLDClassLibrary(currUserobj);
            RoleButton = ldlibrarydal.RolesCheck("OtherMenus", "DistinctValuation", "frmDistinctValuation");
            dalDistinctValuation maladalobj = new dalDistinctValuation(currUserobj);
            DataSet objDs = maladalobj.GetDistinctValuation();
            // Only the first table of the returned DataSet is read; other tables are ignored.
            List<Model.GetDistinctValuation> DatavaluationlList = GetDistinctValuationListData(objDs.Tables[0]);
            return Compressor.Execute(DatavaluationlList, true, false, "");
        }

         private List<Model.GetDistinctValuation> GetDistinctValuationListData(DataTable pDataTable)
        {
            List<Model.GetDistinctValuation> ValuationData = null;
            try
            {
                ValuationData = (from c in pDataTable.Rows.Cast<DataRow>()
                               select new Model.GetDistinctValuation()
                               {
                                  // HairCut keeps four decimals and the DP columns two, so
                                  // 0.123456 becomes 0.1235 and 12.345678 becomes 12.35.
                                  HairCut = Math.Round(bllBase.Double(c["HairCut"]),4),
                                  DPNormal = Math.Round(bllBase.Double(c["DPNormal"]),2),
                                  DPShort = Math.Round(bllBase.Double(c["DPShort"]),2),
                                  ROWID= bllBase.String(c["ROWID"], true),
                               }).ToList();
            }
            catch
            {
                throw;
            }
            finally
            {
         
            }
            return ValuationData;
        }

        /// <summary>
        /// Decodes an uploaded file, saves its text as a new .txt file and hands that file's
        /// folder, name and the user's directory path to the data layer. It returns the data
        /// layer's result string.
        /// </summary>
        public string UpDelDistinctValuation(string fileName, string ROWID)
        {
            string downLoadPath = bllBase.getDownloadPath("", false);
            Model.GetDirPath Getdirpath = bllCommon.filedirectory(currUserobj);
            string downFilePath = Getdirpath.DirPath;
            string cFileName = string.Empty;
            // The upload must resolve inside the download folder; otherwise GetPathInFolder throws
            // before any read.
            byte[] objData = Compressor.ConvertFileToByteArr(GetPathInFolder(downLoadPath, fileName));
            byte[] UncompressData = Compressor.getUncompressByteArray(objData, "");
            // The payload must deserialize to a string; any other type gives null here, which is
            // then written as an empty line.
            string cString = Serialization.Server.Deserialize(UncompressData) as string;
            // The .txt name comes from bllBase.getFileName, and the writer opens in append mode.
            cFileName = bllBase.getFileName() + ".txt";
            using (StreamWriter _testData = new StreamWriter(downLoadPath + cFileName, true))
            {
                _testData.WriteLine(cString);// Write the file.
            }
            string cError;
            string cResult = string.Empty;
            cError = "";
            dalDistinctValuation idalDistinctValuation = new dalDistinctValuation(currUserobj);
            cResult = idalDistinctValuation.UpDelDistinctValuation(downLoadPath, cFileName, downFilePath);
            // A null result is returned as is, and so is "success". Any other text is thrown only
            // when ErrorHelper reports an error in it.
            if (cResult != null)
            {
                if (cResult != "success" && ErrorHelper.HasError(cResult, out  cError))
                {
                    throw new Exception(cError);
                }
            }
            return cResult;

        }

        /// <summary>
        /// Resolves basePath + fileName to a full path and checks that it starts with the resolved
        /// base folder plus a separator. For example, base "C:\dl\" with "..\x.zip" resolves to
        /// "C:\x.zip", which fails and throws. It returns the joined string, not the resolved one.
        /// </summary>
        private static string GetPathInFolder(string basePath, string fileName)
        {
            string combined = basePath + fileName;
            // An empty base resolves against the current directory. Trimming and then adding one
            // separator keeps "C:\dl" and "C:\dl\" the same root.
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(combined);
            // An empty name is rejected even though the joined path would be the base folder
            // itself.
            if (string.IsNullOrEmpty(fileName) || !full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name.", "fileName");
            }
            return combined;
        }

   }
}
