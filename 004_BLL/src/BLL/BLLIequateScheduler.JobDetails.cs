/*
 * Imports a compressed, serialized list of scheduler jobs from the download folder, validates and
 * stores each job through the data layer, and returns the same list compressed again with a status
 * on each entry. Each import is first recorded in option history, and the file path is checked to
 * stay inside the download folder before it is read.
 */
using ICSharpCode.SharpZipLib.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

namespace BLL
{
    public partial class BLLIequateScheduler : BllDisposable
    {
        private List<Model.IequateJobSchedulerLog> ConvertRowsToJobLogs(DataTable dt)
        {
            // Builds one new log object per row, in row order.
            List<Model.IequateJobSchedulerLog> jobLogs = null;
            jobLogs = (from DataRow row in dt.Rows
                 select new
                 Model.IequateJobSchedulerLog
                 {
                 }).ToList();
            return jobLogs;
        }
        public Model.clsZipFile InsertJobDetails(string fileName, bool isDelete, int naspuniqueid)
        {
            // An id of 2031 is logged under the control panel module; any other value is logged
            // under the app module with 2087.
            if (naspuniqueid == 2031)
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(nameof(ModuleName.ControlPanel), nameof(ProcessType.IequateSchedulerAdd), 2031, nameof(FunctionName.IequateSchedulerAdd), "", "", 0, true, 1);
            else
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(nameof(ModuleName.NASP_APP), nameof(ProcessType.IequateSchedulerAdd), 2087, nameof(FunctionName.IequateSchedulerAdd), "", "", 0, true, 1);
            string fullPath = bllBase.getDownloadPath("", false);
            // Must run before the read, so a name such as "..\x" cannot reach a file above the
            // download folder.
            EnsureInsideFolder(fullPath, fileName);
            byte[] file = Compressor.ConvertFileToByteArr(fullPath + fileName);
            byte[] arrRes = Compressor.getUncompressByteArray(file, "");
            List<Model.ModelIequateScheduler> list = Serialization.Server.Deserialize(arrRes) as List<Model.ModelIequateScheduler>;
            var runInstanceParam = string.Empty;

            string ftppassword = "C:/STDIND/";

            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "ftppassword")))
                ftppassword = bllBase.WebConfigVal(CurrUserObj, "ftppassword");
            
            for (int i=0; i<list.Count; i++)
            {
                // Any result other than "Valid" becomes the entry's status, and that job is not
                // inserted.
                string validity = new DAL.DALIequateScheduler(CurrUserObj).InsertFTPDetailsForJob(list[i]);

                if (validity != "Valid")
                {
                    list[i].Status = validity;
                }
                else
                {
                    string jobUser = CurrUserObj.UserName;
                    string jobPassword = CurrUserObj.Password;
                    // For jobFor 1, the fixed user and the configured ftppassword value replace
                    // the current user's credentials.
                    if (list[i].jobFor == 1)
                    {
                        jobUser = "C:/STDIND/";
                        jobPassword = ftppassword;
                    }
                    runInstanceParam = string.Format("{0},{1},{2},{3},{4},{5}", jobUser, jobPassword, CurrUserObj.DataString, CurrUserObj.BranchID, CurrUserObj.FirmNumber, CurrUserObj.FinancialYear);
                    // The credentials and company context are joined with commas, encoded, and
                    // appended after the job's query string as the value parameter.
                    list[i].url = list[i].url + string.Format("{0}&value={1}", list[i].queryString, Protector.EncodeData(runInstanceParam));
                    list[i].Status = new DAL.DALIequateScheduler(CurrUserObj).InsertJobDetails(list[i], isDelete);
                    list[i].IsRunJob = 0;

                }
            }

            return Compressor.Execute<List<Model.ModelIequateScheduler>>(list, true, false, "");
        }

        //For insert IequateJobScheduler data into database
        public string InsertJobDetails(Model.ModelIequateScheduler param, bool isDelete) {
            // Stores a single job directly, with no validation and no URL building.
            return new DAL.DALIequateScheduler(CurrUserObj).InsertJobDetails(param, isDelete);
        }

        private static void EnsureInsideFolder(string basePath, string fileName)
        {
            // With base "D:\dl\" and name "..\x", this gives "D:\x", which fails the prefix test
            // below.
            string combined = System.IO.Path.GetFullPath(basePath + fileName);
            // Appending "_" makes GetDirectoryName return the base folder itself when basePath
            // ends in a separator.
            string baseDir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(basePath + "_"));
            string separator = System.IO.Path.DirectorySeparatorChar.ToString();
            // The trailing separator keeps a sibling folder such as "D:\dl2" from passing the
            // case-insensitive prefix test.
            if (!baseDir.EndsWith(separator))
                baseDir += separator;
            if (!combined.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("The requested file is outside the download folder.");
        }
    }
}
