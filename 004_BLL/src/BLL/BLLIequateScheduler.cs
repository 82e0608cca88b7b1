/*
 * Handles the business-layer side of importing exchange files. It resolves the firm's directory
 * and translates the exchange code through DAL.DALIequateScheduler. It then builds file paths in
 * the download folder, unzipping where needed, and hands the resulting names to the matching
 * data-layer insert. WriteToErrorLog calls mark numbered progress steps along the way.
 * LastTradedDate runs a scalar SQL function for the current firm, and PathInDownloadFolder rejects
 * file names that resolve outside the download folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Model;
using System.Data;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using System.Net.Http;
using AldeRia.bll;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace BLL
{
    public partial class BLLIequateScheduler : BllDisposable
    {
        public string LastTradedDate(DateTime date, int NoofDays,string dtFormat=null)
        {
            DataTable dtStatus = null;
            // The format ends up inside a quoted SQL literal, so its single quotes are doubled; a
            // null format falls back to "DD-MMM-YYYY".
            string dtDateFormatStr= dtFormat == null ? "DD-MMM-YYYY":dtFormat.Replace("'", "''");
            // The date is always sent as yyyy-MM-dd, whatever the current culture, and the day
            // count as a plain integer.
            dtStatus = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT itg_db.dbo.LastTradedDate("+ CurrUserObj.FirmNumber+",'" + date.ToString("yyyy-MM-dd") + "'," + NoofDays.ToString() + ",'"+ dtDateFormatStr+"')", true);
            // The scalar result is read from the first cell; an empty result table makes this
            // indexer throw.
            return dtStatus.Rows[0][0].ToString();
        }

        public string inserNSEpo93(string[] FileName, string ExchangeCode)
        {
            WriteToErrorLog(DateTime.Today.ToString(), "", "inserNSEpo93", "", "");
            string TradeFilename = string.Empty;
            GetDirPath Getfiledirectory = bllCommon.filedirectory(CurrUserObj);
            WriteToErrorLog(DateTime.Today.ToString(), "", "inserNSEpo93-01", "", "");
            // The code received is translated by the data layer, and that translated value is what
            // reaches the insert.
            string ExchngCode = new DAL.DALIequateScheduler(CurrUserObj).getExchangeCode(ExchangeCode);
            WriteToErrorLog(DateTime.Today.ToString(), "", "inserNSEpo93-02", "", "");
            // Only exchange "2" supplies a trade file name; every other code passes an empty
            // string.
            if (ExchangeCode == "2")
                TradeFilename = "nexttrdcpytm";
            string strMessage = new DAL.DALIequateScheduler(CurrUserObj).inserNSEpo93(FileName, Getfiledirectory.DirPath, ExchngCode, TradeFilename);
            WriteToErrorLog(DateTime.Today.ToString(), "", "inserNSEpo93-03", "", "");
            return strMessage;

        }


        /// <summary>
        /// uploading the Span file 
        /// </summary>
        public string InsertEquateSpanfiledetails(string[] FileName, string ExchangeCode, DateTime? dttransaction =null, int? infinalfile = null, string  Option = null)
        {
            WriteToErrorLog(DateTime.Today.ToString(), "", "InsertEquateSpanfiledetails-01", "", "");
            GetDirPath Getfiledirectory = bllCommon.filedirectory(CurrUserObj);
            string path = bllBase.getDownloadPath("", false);
            WriteToErrorLog(DateTime.Today.ToString(), "", "InsertEquateSpanfiledetails-02", "", "");
            string ExchangeCode1 = new DAL.DALIequateScheduler(CurrUserObj).getExchangeCode(ExchangeCode);
            WriteToErrorLog(DateTime.Today.ToString(), "", "InsertEquateSpanfiledetails-03", "", "");



            string[] Files = null;

            // With the "Span" option, names are resolved against the download path and checked
            // before RunScheduledDownloads sees them.
            if (Option == "Span")
            {
                List<string> lstFiles = new List<string>();
                string fileExtracted = string.Empty;

                // Exchange "30" keeps every supplied name, while other exchanges use only the
                // first.
                if (ExchangeCode == "30")
                {
                    foreach (string file in FileName)
                    {
                        lstFiles.Add(PathInDownloadFolder(path, file));
                    }
                }
                else
                {
                    lstFiles.Add(PathInDownloadFolder(path, FileName[0]));
                    // A name containing "SPAN_SCr" is gunzipped, and the extracted path replaces
                    // the archive path in the list.
                    if (FileName[0].Contains("SPAN_SCr"))
                    {
                        fileExtracted = GunZip(lstFiles[0]);
                        lstFiles.Clear();
                        lstFiles.Add(fileExtracted);
                    }
                }
                Files =  RunScheduledDownloads(lstFiles.ToList().ToArray(), ExchangeCode1);
            }

            else
                Files = RunScheduledDownloads(FileName, ExchangeCode1);
            
            WriteToErrorLog(DateTime.Today.ToString(), "", "InsertEquateSpanfiledetails-07", "", "");
            if (Files == null)
                throw new Exception("Error: Files not found");
            WriteToErrorLog(DateTime.Today.ToString(), "", "InsertEquateSpanfiledetails-08", "", "");
            string filename = string.Empty;
            string filename1 = string.Empty;
            string filename2 = string.Empty;
            string filename3 = string.Empty;
            string filename4 = string.Empty;
            // For exchange "3" the five names sit at indexes 5 to 9, otherwise at 0 to 4; the
            // fifth is optional, so a 9-entry result for exchange "3" gives filename4 "".
            if (ExchangeCode == "3")
            {
                filename = Files[5].ToLower();
                filename1 = Files[6].ToLower();
                filename2 = Files[7].ToLower();
                filename3 = Files[8].ToLower();
                filename4 = Files.Length > 9 ? Files[9].ToLower() : "";
            }
            else
            {
                filename = Files[0].ToLower();
                filename1 = Files[1].ToLower();
                filename2 = Files[2].ToLower();
                filename3 = Files[3].ToLower();
                filename4 = Files.Length > 4 ? Files[4].ToLower() : "";
            }
            string filename5 = "";

            // This keeps the text after the last backslash, e.g. "C:\in\a.spn" gives "a.spn"; with
            // no backslash, LastIndexOf returns -1 and the whole name is kept.
            string fname = string.IsNullOrWhiteSpace(FileName[0]) ? "" : FileName[0].Substring(FileName[0].LastIndexOf('\\') + 1);

            // filename5 is a per-exchange marker string, and codes not listed leave it empty.
            if (ExchangeCode == "2")
                filename5 = "nexttrdcpytm";
            else if (ExchangeCode == "4" || ExchangeCode == "32")
                filename5 = "spn";
            else if (ExchangeCode == "1" || ExchangeCode == "30" )
                filename5 = "span";
            else if (ExchangeCode == "3")
                filename5 = "SPAN";
            WriteToErrorLog(DateTime.Today.ToString(), "", "InsertEquateSpanfiledetails-09", "", "");
            // When no option is given the translated exchange code is passed, otherwise the raw
            // code.
            string strMessage = new DAL.DALIequateScheduler(CurrUserObj).InsertEquateSpanfiledetails(Getfiledirectory.DirPath, filename3, filename, filename1, filename2, filename4, fname, Option == null ? ExchangeCode1 : ExchangeCode, new GetDirPath { DirPath = path }, filename5, dttransaction, infinalfile, Option);
            WriteToErrorLog(DateTime.Today.ToString(), "", "InsertEquateSpanfiledetails-10", "", "");
            return strMessage;

        }

        /// <summary>
        /// Returns the plain concatenation, but only after its full path is confirmed to begin with
        /// the base's full path, compared case-insensitively; an empty base means the current
        /// directory. For example, base "C:\dl\" with file "..\x.txt" resolves to "C:\x.txt" and
        /// throws.
        /// </summary>
        private static string PathInDownloadFolder(string basePath, string file)
        {
            string combined = basePath + file;
            bool baseIsEmpty = string.IsNullOrEmpty(basePath);
            string root = Path.GetFullPath(baseIsEmpty ? "." : basePath);
            // The separator is added only when the base itself ended with one, so the prefix check
            // then requires a real subfolder boundary.
            if ((baseIsEmpty || basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) || basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                && !root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(combined);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Error: Invalid file name " + file);
            return combined;
        }

        /// <summary>
        /// Appends one line to logFileName in the download folder, creating the file if absent; the
        /// writer is disposed after each call.
        /// </summary>
        private void AppendLogLine(string line)
        {
            string logfilepath = bllBase.getDownloadPath("", false) + logFileName;
            using (StreamWriter sw = new StreamWriter(logfilepath, true))
            {
                sw.WriteLine(line);
            }
        }
    }
}
