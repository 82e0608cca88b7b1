/*
 * Serves position limits for derivatives. It lists exchange codes, returns an exchange's symbol
 * limits for an expiry date, and applies an uploaded limit list for a transaction date. The list
 * and limit reads map DataTable rows into ModPositionLimit objects and return them compressed.
 * Updates read the upload from the download folder, decompress and deserialize it, then pass it to
 * the data layer. All data-layer calls use the user given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using DAL;
using Model;
using System.Data.Common;
using System.IO;

namespace BLL
{
    public class bllPositionLimit
    {
                #region Constructor
		public bllPositionLimit(Model.modUser vcurrUser)
		{
			this.CurrUserObj = vcurrUser;
		}		
        #endregion
		#region Properties
		 /// <summary>
		 /// This property is private by default, so the user can only be set through the
		 /// constructor.
		 /// </summary>
		 Model.modUser CurrUserObj { get; set; }
		#endregion
        public clsZipFile GetExchange()
        {
            // Only the first table of the exchange DataSet is mapped.
            DataSet OBJDS = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0,2);
            List<ModPositionLimit> positionlimitlist = FillExch(OBJDS.Tables[0]);
            return Compressor.Execute(positionlimitlist, true, false, "");
        }
        /// <summary>
        /// Only cExchange is filled; the exchange code comes from the cEXCode column, so other
        /// ModPositionLimit fields keep their defaults.
        /// </summary>
        public static List<ModPositionLimit> FillExch(DataTable vDataTable)
        {
            List<ModPositionLimit> ExchCodeList = null;
            try
            {
                ExchCodeList = (from c in vDataTable.Rows.Cast<DataRow>()
                                select new ModPositionLimit()
                                 {
                                     cExchange = bllBase.String(c["cEXCode"], true),

                                 }).ToList();
            }
            catch
            {
                throw;
            }
            finally
            {

            }
            return ExchCodeList;
        }

        public clsZipFile GetPositionLimitlst(string tdExchange, DateTime tdExpirydate)
        {
            // This empty table is replaced at once by the data layer's result.
            DataTable OBJDS = new DataTable();
            OBJDS = new dalPositionLimit(CurrUserObj).getderivposlimit(tdExchange,tdExpirydate);
            List<ModPositionLimit> PositionLimitlist = FillpositionLmt(OBJDS);
            return Compressor.Execute(PositionLimitlist, true, false, "");
        }

        /// <summary>
        /// Maps each limit row to a ModPositionLimit. The three limit columns go through
        /// Convert.ToInt64, so a DBNull value in any of them throws InvalidCastException instead of
        /// giving a default, and an empty table gives an empty list.
        /// </summary>
        public static List<ModPositionLimit> FillpositionLmt(DataTable vDataTable)
        {
            List<ModPositionLimit> ExchCodeList = null;
            try
            {
                ExchCodeList = (from c in vDataTable.Rows.Cast<DataRow>()
                                select new ModPositionLimit()
                                {
                                    cExchange = bllBase.String(c["cExchange"], true),
                                    cSymbol = bllBase.String(c["cSymbol"], true),
                                    nClientLimit = Convert.ToInt64(c["nClientLimit"]),

                                    nScripLimit = Convert.ToInt64(c["nScripLimit"]),
                                    nTMmeberLimit = Convert.ToInt64(c["nTMmeberLimit"])

                                }).ToList();
            }
            catch
            {
                throw;
            }
            finally
            {

            }
            return ExchCodeList;
        }

        /// <summary>
        /// Loads the uploaded file named by tcFileName from the download folder, decompresses and
        /// deserializes it into a limit list, and passes it with tdTranDate to the data layer. The
        /// result string is returned unchanged.
        /// </summary>
        public string UpdatePosLimit(string tcFileName,DateTime tdTranDate)
        {
            
                string downLoadPath = bllBase.getDownloadPath("", false);
                string cResult = string.Empty;
                // The file name must resolve inside the download folder, or GetPathInFolder throws
                // before any read.
                byte[] objData = Compressor.ConvertFileToByteArr(GetPathInFolder(downLoadPath, tcFileName));
                byte[] UncompressData = Compressor.getUncompressByteArray(objData, "");
                // The compressed bytes are dropped once decompressed, so only the uncompressed
                // copy stays referenced during the update.
                objData = null;
                // A payload that is not a List of ModPositionLimit yields null, and that null is
                // passed on to the data layer.
                List<Model.ModPositionLimit> ssdata = Serialization.Server.Deserialize(UncompressData) as List<Model.ModPositionLimit>;

                cResult = new dalPositionLimit(CurrUserObj).UpdatePositionLimit(ssdata, tdTranDate);
                return cResult;
           
        }

        /// <summary>
        /// Works the same way as the check in bllDistinctValuation. It joins basePath and fileName,
        /// rejects an empty name or a resolved path outside the base folder, and returns the
        /// joined, not the resolved, path.
        /// </summary>
        private static string GetPathInFolder(string basePath, string fileName)
        {
            string combined = basePath + fileName;
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(combined);
            if (string.IsNullOrEmpty(fileName) || !full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name.", "fileName");
            }
            return combined;
        }


    }
}
