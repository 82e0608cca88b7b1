/*
 * Serves demat balance queries and margin detail files for the current user. getDematBal first
 * logs a "View" option-history entry, then returns the data layer's balance string.
 * getMarginDetails reads a named file from the download folder, decompresses it and deserializes
 * it into settlement rows. The data layer fills in the margin details, and the result is returned
 * compressed again. ResolveDownloadFile stops the file name from reaching outside the download
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DAL;
using Model;

namespace BLL
{
    public class BLLDematBal : BllDisposable
    {
        public BLLDematBal(modUser currUser)
        {
            currUserObj = currUser;
        }

        private modUser currUserObj { get; set; }

        public string getDematBal(string Exch, string grCode, DateTime startDate, int UseIntCode)
        {
            int nFormCode = 646;
            string messageCode = "631";
            new dalLDClassLibrary(currUserObj).OptionHistory("LD", messageCode, nFormCode, "View", string.Empty, string.Empty, 0, true, 1);
            return new DALDematBal(currUserObj).getDematBal(Exch, grCode, startDate, UseIntCode);
        }

        public clsZipFile getMarginDetails(string FileName, string tcBooktype)
        {
            byte[] bytes = Compressor.ConvertFileToByteArr(ResolveDownloadFile(bllBase.getDownloadPath("", false), FileName));
            byte[] outByte = Compressor.getUncompressByteArray(bytes, "");
            // The as cast yields null rather than throwing when the payload is not a settlement
            // list, and that null is then passed on to the data layer.
            List<getSettlementMaster> list = Serialization.Server.Deserialize(outByte) as List<getSettlementMaster>;
            List<getSettlementMaster> lstdt = new DALDematBal(currUserObj).getMarginDetails(list, tcBooktype, bllCommon.filedirectory(currUserObj));
            return Compressor.Execute<List<getSettlementMaster>>(lstdt, true);
        }

        private static string ResolveDownloadFile(string basePath, string fileName)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // The trailing separator stops a sibling folder from matching: with a base of C:\dl\,
            // the path C:\dl2\a fails the prefix check.
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(basePath + fileName);
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("The requested file is outside the download folder.");
            return fullPath;
        }
    }
}
