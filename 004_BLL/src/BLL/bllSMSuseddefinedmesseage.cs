/*
 * Loads user-defined SMS message templates for a report option and saves edits to them. The read
 * path asks dalSMSuseddefindmessage for query text, runs it through dalLDClassLibrary, maps the
 * rows to SMSuseddefinedmessageSC and returns the list packed by Compressor. The save path reads a
 * compressed, serialized list from the download folder. For "Save", it writes the records to a
 * comma-joined text file, uploads it and runs a procedure that names that file. For "Update", it
 * hands the list straight to the DAL. In both cases a DAL result other than "SUCCESS" goes through
 * HasError and becomes an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using DAL;


using System.Web;
using BLL;
using System.Net.Http;
using Model;
using static DAL.ErrorHelper;


namespace BLL
{
    public class bllSMSuseddefinedmesseage : BllDisposable
    {
        private modUser CurrUserObj { get; set; }

        public bllSMSuseddefinedmesseage(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// OptionTyp only chooses the query text built by the DAL. The mapped list is serialized by
        /// ExeByte, wrapped as the only entry of the container list, and Execute packs it into the
        /// returned clsZipFile.
        /// </summary>
        public clsZipFile getSMSUseddefinedmessage(string OptionTyp)
        {
            DataTable TbG = new DataTable();
            dalSMSuseddefindmessage objAc = new dalSMSuseddefindmessage(CurrUserObj);
            string StrQ = objAc.getSMSuseddefinedmegqury(OptionTyp);
            TbG = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQ, true);
            List<SMSuseddefinedmessageSC> listSMS = FillSMSuseddefinedmessage(TbG);

            List<ListContainer> Clist = new List<ListContainer>();
            Clist = Compressor.AddCollection(Compressor.ExeByte(listSMS));

            return Compressor.Execute(Clist);
        }

        #region FillSMSMessage

        /// <summary>
        /// Six columns are optional and default to 0 or an empty string when the result set lacks
        /// them. A table with no rows yields an empty list, not null.
        /// </summary>
        private List<SMSuseddefinedmessageSC> FillSMSuseddefinedmessage(DataTable Table1)
        {
            List<SMSuseddefinedmessageSC> listSMSCall = null;

            try
            {
                listSMSCall = (from DataRow row in Table1.Rows
                               select new SMSuseddefinedmessageSC

                               {
                                   NREPORTCODE = (Table1.Columns.Contains("NREPORTCODE") ? bllBase.Int32(row["NREPORTCODE"]) : 0),
                                   CREPORTNAME = (Table1.Columns.Contains("CREPORTNAME") ? bllBase.String(row["CREPORTNAME"], true) : string.Empty),
                                   CFOOTERSMSMESSAGE = (Table1.Columns.Contains("CFOOTERSMSMESSAGE") ? bllBase.String(row["CFOOTERSMSMESSAGE"], true) : string.Empty),
                                   CHEADERSMSMESSAGE = (Table1.Columns.Contains("CHEADERSMSMESSAGE") ? bllBase.String(row["CHEADERSMSMESSAGE"], true) : string.Empty),
                                   CSMSMESSAGE = bllBase.String(row["CSMSMESSAGE"], true),
                                   CSMSLEGEND = bllBase.String(row["CSMSLEGEND"], true),
                                   NSERVICETAXAPPLY = (Table1.Columns.Contains("NSERVICETAXAPPLY") ? bllBase.Int32(row["NSERVICETAXAPPLY"]) : 0),
                                   NGROUPTAXAPPLY = (Table1.Columns.Contains("NGROUPTAXAPPLY") ? bllBase.Int32(row["NGROUPTAXAPPLY"]) : 0),
                               }).ToList();
            }
            catch
            {
                throw;
            }


            return listSMSCall;
        }

        #endregion


        #region Dir Path

        public string DirPath()
        {
            try
            {
                var Query = "";
                return Query;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Takes only the first cell of the first row as text, and throws when the table has no
        /// rows.
        /// </summary>
        private GetDirPath DirPath(DataTable sTable)
        {
            try
            {

                GetDirPath listpath = new GetDirPath
                {
                    DirPath = sTable.Rows[0][0].ToString()
                };

                return listpath;
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        #endregion

        /// <summary>
        /// Resolves base plus name and rejects any result outside the base folder. With base
        /// "C:\dl\" and name "..\x.Dat", it resolves to "C:\x.Dat", which does not start with
        /// "C:\dl\", so it throws. The added separator keeps "C:\dl2\x" from matching "C:\dl". The
        /// base is concatenated without a separator, so it must end in one. The unresolved
        /// concatenation is returned.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath();
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            string fullFile = Path.GetFullPath(basePath + fileName);
            string baseWithSep = fullBase.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!fullFile.StartsWith(baseWithSep, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Invalid file name.");
            }
            return basePath + fileName;
        }

        public string SMSuseddefinedSave(string SaveFileName, string OptTyp)
        {
            string StrBuildSave = string.Empty;
            string vMsg = string.Empty;
            // The ".MSE:Upd" suffix is swapped for ".Dat" before the path check. Because of the
            // "as" cast, a payload that is not this list type gives null.
            byte[] Compress = Compressor.ConvertFileToByteArr(GetDownloadFilePath(SaveFileName.Replace(".MSE:Upd", ".Dat")));
            byte[] DeCompress = Compressor.getUncompressByteArray(Compress);
            List<SMSuseddefinedmessageSC> oGetSMS = Serialization.Server.Deserialize(DeCompress) as List<SMSuseddefinedmessageSC>;
            // OptTyp is compared case-sensitively, and any other value only reads the file and
            // returns an empty string.
            if (OptTyp.Equals("Save"))
            {
                string MsgC = "SMS Methods Save";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Save", MsgC, 1551, "");
                string vFileName = string.Empty;
                string StrSQ = string.Empty;
                string vsmsfilename = "ExsmsMetn.Dat";
                var Result = bllCommon.filedirectory(CurrUserObj);
                // Each record adds four fields, each followed by a comma. Code 5, message "Hi",
                // header "H" and footer "F" give "5,Hi,H,F,", so the text always ends in a comma
                // when the list is non-empty.
                foreach (SMSuseddefinedmessageSC mistake in oGetSMS)
                {
                    StrSQ = StrSQ + mistake.NREPORTCODE.ToString() + "," + mistake.CSMSMESSAGE + "," + mistake.CHEADERSMSMESSAGE + "," + mistake.CFOOTERSMSMESSAGE + ",";
                }

                StrSQ += "";
                // The file uses a fixed name in the download folder, so each save overwrites the
                // previous one.
                vFileName = bllBase.getDownloadPath() + vsmsfilename;
                StreamWriter ms = new StreamWriter(vFileName);
                byte[] bytee = Encoding.UTF8.GetBytes(StrSQ);
                ms.Write(StrSQ);
                ms.Close();

                if (!String.IsNullOrWhiteSpace(vFileName))
                {
                    // The file is uploaded first because the procedure receives only the firm
                    // number, the directory from filedirectory and the file name.
                    new dalSMSuseddefindmessage(CurrUserObj).UploadDataServer("", vFileName, vsmsfilename);
                    var lobj = new SMSuseddefinedmesParam();
                    lobj.icfirmnumber = CurrUserObj.FirmNumber;
                    lobj.icFileDirectory = Result.DirPath;
                    lobj.icsmsusedfile = vsmsfilename;
                    StrBuildSave = new dalSMSuseddefindmessage(CurrUserObj).ExProcSMSusedMast(lobj);
                    // Only a non-"SUCCESS" result for which HasError reports an error throws.
                    if (StrBuildSave != "SUCCESS" && HasError(StrBuildSave, out vMsg))
                    {
                        throw new Exception(vMsg);
                    }

                }
                else
                {

                    throw new Exception("Too Slow");
                }


            }
            else if (OptTyp.Equals("Update"))

            {

                string MsgD = "SMS Methods Update";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Save", MsgD, 2474, "");
                // Update skips the file step and passes the deserialized records to the DAL
                // directly.
                StrBuildSave = new dalSMSuseddefindmessage(CurrUserObj).updateChargesLookup(oGetSMS);

                if (StrBuildSave != "SUCCESS" && HasError(StrBuildSave, out vMsg))
                {
                    throw new Exception(vMsg);
                }

            }
            // Empty when the procedure returned "SUCCESS", otherwise whatever HasError placed in
            // vMsg.
            return vMsg;
        }

    }
}
