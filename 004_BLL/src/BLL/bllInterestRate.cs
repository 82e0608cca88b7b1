/*
 * Reads every line of a named file in the download folder and hands the lines to the bulk
 * interest-rate update in the data layer, returning its message. ResolveDownloadFile only returns
 * a path that stays inside that folder.
 */
using Model;
using System;
using System.IO;

namespace BLL
{
    public class bllInterestRate : BllDisposable
    {
        #region Constructor
        public bllInterestRate(Model.modUser vcurrUser)
        {
            CurrUserObj = vcurrUser;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Current user
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        #endregion

        #region InterestRate
        /// <summary>
        /// Updates details of the InterestRate
        /// </summary>
        /// <returns>Success status message if details are updated 
        /// successfully OR otherwise error message</returns>
        public string UpdateInterestRate(string tcFileName)
        {
            // The whole file is read into memory before the data layer is called; a missing file
            // throws here.
            string tcFileData = new DAL.dalBulkInterestRate(CurrUserObj).UpdateInterestRate(File.ReadAllLines(ResolveDownloadFile(bllBase.getDownloadPath("", false), tcFileName)));
            return tcFileData;
        }

        private static string ResolveDownloadFile(string baseDir, string fileName)
        {
            baseDir = baseDir ?? "";
            // The trailing separator makes the prefix check below match whole folder names only,
            // so "C:\dl" does not accept "C:\dl2\x".
            if (baseDir.Length > 0 && !baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            // Appending "_" and taking the directory gives the normalized folder; "C:\dl\" gives
            // "C:\dl". With an empty base, the root is the current directory.
            string root = Path.GetDirectoryName(Path.GetFullPath(baseDir + "_"));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(baseDir + fileName);
            // For example, "..\x.txt" under "C:\dl\" resolves to "C:\x.txt", which lacks the
            // "C:\dl\" prefix and throws.
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("File name must refer to a file inside the download folder.", "tcFileName");
            return fullPath;
        }
        #endregion
    }
}
