/*
 * Runs a bulk client-master update from an uploaded file and returns the per-client outcome in
 * compressed form. UpdateClientMaster chooses a path from tcBulkUpdateOption. Nomination imports
 * are parsed from CSV and sorted before reaching the data layer, and HRT flag updates pass the raw
 * lines. For the remaining options the file may first be processed by the data layer, and then
 * CopyToServer loads it and returns result rows. Any message is checked for errors and thrown, and
 * the selected result table is mapped to ClientUpdationResultSC items and passed to
 * Compressor.Execute.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using DAL;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.IO;

namespace BLL
{
    public class bllClientUpdationMaster : BllDisposable
    {
        /// <summary>
        /// The current user, passed to every data-layer object this class creates.
        /// </summary>
        modUser objCurrUser = null;

        public bllClientUpdationMaster(modUser objCurrUser)
        {
            this.objCurrUser = objCurrUser;
        }


        public clsZipFile UpdateClientMaster(string tcFileName, string tcBulkUpdateOption, string tcOptionType = "", int lndirectpayout = 0)
        {
            string message = string.Empty;
            string oldFilePath = string.Empty;
            DataTable dttDeleteClientDetails = new DataTable();
            DataTable dtResult = new DataTable();

            if (tcBulkUpdateOption == cHRD.NominationDetailsImport.ToStr())
            {
                var cFilePath = GetDownloadFilePath(tcFileName);
                DataTable dt = new DataTable();
                dt = ConvertCSVtoDataTable(cFilePath);

                // A numeric helper column makes serial numbers sort by value. Slno values 10, 2
                // and x get keys 10, 2 and long.MaxValue, giving the order 2, 10, x, where a text
                // sort would give 10, 2, x; ties fall back to the Slno text. The CSV header must
                // contain Slno, or the row lookup throws.
                dt.Columns.Add("SlnoSort", typeof(long));
                foreach (DataRow r in dt.Rows)
                {
                    long n;
                    r["SlnoSort"] = long.TryParse(r["Slno"].ToString().Trim(), out n) ? n : long.MaxValue;
                }
                DataView view = dt.DefaultView;
                view.Sort = "SlnoSort, Slno";
                DataTable sortedDT = view.ToTable();
                // The helper column is dropped so the data layer receives only the file's own
                // columns, now in sorted order.
                sortedDT.Columns.Remove("SlnoSort");

                message = new dalClientUpdationMaster(objCurrUser).ImportNomineeDetails(sortedDT, tcBulkUpdateOption);
            }
            else if (tcBulkUpdateOption == cHRD.HRTUploadFlagUpdate.ToStr())
            {
                var cFilePath = GetDownloadFilePath(tcFileName);
                // Every line of the file, header included, is passed as a string array.
                message = new dalClientUpdationMaster(objCurrUser).UpdateHRTflag(File.ReadAllLines(cFilePath));
            }
            else
            {

                string sFileName = bllBase.getDownloadPath() + tcFileName;

                if (tcOptionType == cHRD.NRI.ToStr())
                {
                    // For NRI the name is rebuilt from tcFileName alone, with the TransferNRIDate
                    // token replaced by today's date in DateTimeFormatWithTime format. oldFilePath
                    // keeps the directory part of its full path for CopyToServer.
                    sFileName = tcFileName.Replace(cHRD.TransferNRIDate.ToStr(), DateTime.Today.ToString(cHRD.DateTimeFormatWithTime.ToStr()));
                    oldFilePath = Path.GetFullPath(sFileName).Replace(Path.GetFileName(sFileName), "");
                }

                // The delete options fill dttDeleteClientDetails by ref, and that table later
                // replaces dtResult as the source of the returned results.
                if (tcBulkUpdateOption == cHRD.DELETEClient.ToStr() || tcBulkUpdateOption == cHRD.DelClientAccountDetails.ToStr() || tcBulkUpdateOption == cHRD.Import.ToStr())
                {
                    // The income import's returned string serves both as the file name and as the
                    // message checked below. Import never reaches CopyToServer, so dtResult stays
                    // an empty table and the returned list is empty.
                    if (tcBulkUpdateOption == cHRD.Import.ToStr())
                    {
                        sFileName = new dalClientUpdationMaster(objCurrUser).UpdateIncome(GetDownloadFilePath(tcFileName));
                        message = sFileName;
                    }
                    else
                        sFileName = new dalClientUpdationMaster(objCurrUser).updateclientpanstatus(GetDownloadFilePath(tcFileName), tcBulkUpdateOption, ref dttDeleteClientDetails);
                }

                //Copies data to Server and reading the updated results
                if (tcBulkUpdateOption != cHRD.Import.ToStr())
                {
                    // Only the file-name part is sent, and message may be set here by ref before
                    // the error check.
                    dtResult = new dalClientUpdationMaster(objCurrUser).CopyToServer(Path.GetFileName(sFileName), tcBulkUpdateOption, bllCommon.filedirectory(objCurrUser), ref message, oldFilePath, lndirectpayout);
                }
            }
            string vError = string.Empty;
            // Any error found in message aborts the run before results are built, rethrown as a
            // plain Exception carrying the extracted text.
            if (ErrorHelper.HasError(message, out vError))
                throw new Exception(vError);

            if (tcBulkUpdateOption == cHRD.DELETEClient.ToStr() || tcBulkUpdateOption == cHRD.DelClientAccountDetails.ToStr())
            {
                return Compressor.Execute(ToListclientResult(dttDeleteClientDetails));
            }
            else
            {
                return Compressor.Execute(ToListclientResult(dtResult));
            }
        }


        private static string GetDownloadFilePath(string tcFileName)
        {
            string basePath = bllBase.getDownloadPath();
            string filePath = basePath + tcFileName;
            // Both paths are fully resolved so relative segments cannot leave the download
            // directory, and an empty base falls back to the current directory. With base D:\dl\,
            // a name of ..\x.csv resolves to D:\x.csv and is rejected; an empty name resolves to
            // the base itself and is rejected too. The prefix comparison ignores case.
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            string fullPath = Path.GetFullPath(filePath);
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase) || fullPath.Length == fullBase.Length)
                throw new ArgumentException("Invalid file name.", nameof(tcFileName));
            return filePath;
        }

        /// <summary>
        /// Reads client updation Result and stored into ClientUpdationResultSC
        /// </summary>
        /// <param name="vDT"></param>
        /// <returns>returns client updation result</returns>
        private List<ClientUpdationResultSC> ToListclientResult(DataTable vDT)
        {
            List<ClientUpdationResultSC> voResult = null;

            // Each row maps five columns by name; a table with no rows, as in the Import path,
            // gives an empty list.
            voResult = vDT
                      .Rows
                      .Cast<DataRow>()
                      .Select(p => new ClientUpdationResultSC
                      {
                          cResult = p.GetString(cHRD.ClientUpdationResult.ToStr()),
                          cReason = p.GetString(cHRD.ClientResultcReason.ToStr()),
                          oOwnCode = p.GetString(cHRD.OwnCode.ToStr()),
                          cClientName = p.GetString(cHRD.clientName.ToStr()),
                          cTable = p.GetString(cHRD.ClientTableResult.ToStr())
                      })
                      .ToList();

            return voResult;
        }

        public static DataTable ConvertCSVtoDataTable(string strFilePath)
        {
            DataTable dt = new DataTable();
            using (StreamReader sr = new StreamReader(strFilePath))
            {
                // The first line supplies the column names after four cGen substrings are removed
                // from it; a repeated name makes Columns.Add throw DuplicateNameException.
                string headers = sr.ReadLine().Replace(cGen.NomineeColumn1_, "").Replace(cGen.NomineeColumn2_, "").Replace(cGen.NomineeColumn3_, "").Replace(cGen.NomineeColumn4_, "");
                string[] rows = headers.Split(',');
                foreach (string column in rows)
                {
                    DataColumn dtcolumn = dt.Columns.Add(column);
                }
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    // Blank or whitespace-only lines are skipped, so a trailing newline adds no
                    // empty row.
                    if (string.IsNullOrWhiteSpace(line))
                        continue;
                    // Fields are split at every comma, so a value must not itself contain one.
                    // Fields beyond the header count are dropped, and missing trailing fields stay
                    // DBNull.
                    string[] rows1 = line.Split(',');

                    DataRow dr = dt.NewRow();
                    for (int i = 0; i < rows.Length && i < rows1.Length; i++)
                    {
                        dr[i] = rows1[i];
                    }
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }
    }
}
