/*
 * Loads records for one client or date range from the data layer, maps each DataTable row onto
 * modIpvDetails, and returns the list packed by Compressor.Execute. SetIpvDetails goes the other
 * way: it reads a compressed, serialized list from the download folder and saves each changed row
 * whose status is ACCEPTED or REJECTED. It then sends one SMS batch for the saved rows and returns
 * the same list, with each row's cAction result. The document query uses the config value
 * UrlTempVal to choose whether the video goes out as raw bytes or as a temporary URL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;

namespace BLL.DayToDay.General_Deductions
{
    public class bllIpvDetails : BllDisposable
    {
        /// <summary>
        /// The same user object goes to every data-layer call, to the SMS sender and to the config
        /// lookups.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllIpvDetails(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// An empty or null result table throws "No records found", so the null that ConvertToList
        /// returns on zero rows never reaches Compressor here.
        /// </summary>
        public clsZipFile GetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cStatus)
        {
            List<modIpvDetails> list = new List<modIpvDetails>();
            DataTable dataTable = new DAL.DayToDay.General_Deductions.dalIpvDetails(CurrUserObj).GetIpvDetails(dStartDate, dEndDate, cClientCode, cStatus);
            if (dataTable != null && dataTable.Rows.Count > 0)
                list = ConvertToList(dataTable);
            else
                throw new Exception("No records found");

            return Compressor.Execute(list, true, false);
        }

        public clsZipFile GetIpvDocumentDetails(DateTime dReceiptDate, string cClientCode, string cMobileNo, string cDocumentType, string cStatus)
        {
            byte[] pUploadedDoc = null;
            byte[] pConverstaionFile = null;

            List<modIpvDetails> list = new List<modIpvDetails>();
            // If the table comes back null or has no rows, this throws rather than returning an
            // empty compressed list.
            DataTable dataTable = new DAL.DayToDay.General_Deductions.dalIpvDetails(CurrUserObj).GetIpvDocumentDetails(dReceiptDate, cClientCode,cMobileNo,cStatus);
            if (dataTable != null && dataTable.Rows.Count > 0)
                list = ConvertToList(dataTable, pUploadedDoc, pConverstaionFile);
            else
                throw new Exception("No records found");

            return Compressor.Execute(list, true, false);
        }

        /// <summary>
        /// Input is a compressed, serialized List&lt;modIpvDetails&gt; stored under cFileName in
        /// the download folder. If the data does not deserialize to that list type, list is null
        /// and is passed on unchanged to Compressor.
        /// </summary>
        public clsZipFile SetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cFileName)
        {
            byte[] inputBytes = Compressor.ConvertFileToByteArr(GetDownloadFilePath(cFileName));
            byte[] data = Compressor.getUncompressByteArray(inputBytes);

            List<modIpvDetails> list = Serialization.Server.Deserialize(data) as List<modIpvDetails>;
            if (list != null && list.Count > 0)
            {
                string CMESSAGE = string.Empty;
                List<SMSSEND> smsToSend = new List<SMSSEND>();
                DAL.DayToDay.General_Deductions.dalIpvDetails dal = new DAL.DayToDay.General_Deductions.dalIpvDetails(CurrUserObj);
                foreach (modIpvDetails obj in list)
                {
                    CMESSAGE = string.Empty;
                    // Only rows flagged as changed and carrying a checker name are written. Every
                    // other row keeps whatever cAction it arrived with.
                    if (obj.IsModified && !string.IsNullOrWhiteSpace(obj.cCheckerName))
                    {
                        if (obj.cStatus == "ACCEPTED" || obj.cStatus == "REJECTED")
                        {
                            // The data layer returns a result string. When it contains "Complete",
                            // an SMS text is built with today's date in dd/MM/yyyy form.
                            obj.cAction = dal.SetIpvDetails(obj);
                            if (obj.cAction.Contains("Complete"))
                                CMESSAGE = "Client Code:" + obj.cClientCode + " IPV verification result is updated on " + DateTime.Now.ToString("dd/MM/yyyy");

                        }
                        else
                            obj.cAction = "Only Record can be added in " + obj.cStatus + " Status";
                    }
                    // This test runs for every row, but CMESSAGE is cleared at the top of each
                    // pass. So only rows saved in this call can queue an SMS, and only if the
                    // saved result starts with "OK". For example, "OK Complete" qualifies on both
                    // checks.
                    if (!string.IsNullOrWhiteSpace(obj.cAction) && obj.cAction.Length >= 2 && obj.cAction.Substring(0, 2) == "OK")
                    {
                        if (!string.IsNullOrWhiteSpace(CMESSAGE) && !string.IsNullOrWhiteSpace(obj.cMobile))
                            smsToSend.Add(new SMSSEND() { CCLIENTCODE = obj.cClientCode, CCLIENTNAME = obj.cClientName, CMESSAGE = CMESSAGE, NSelect = true, CMOBILE = obj.cMobile });
                    }
                }

                // All queued messages go out in a single call with code 1020 and NSelect set to
                // true. The error string and out values it returns do not affect the result.
                if (smsToSend != null && smsToSend.Count > 0)
                {
                    string CONFIRM = string.Empty;
                    List<SMSSEND> SMSSENDS = new List<SMSSEND>();
                    string cError = new bllSMS(CurrUserObj).bllSMSSENDZIP(1020, "", out SMSSENDS, out CONFIRM, smsToSend);
                }
            }

            // The whole list is returned, so the caller can read each row's outcome in its
            // cAction.
            return Compressor.Execute(list, true, false);
        }

        /// <summary>
        /// Checks that cFileName stays inside the download folder. Adding "_" makes
        /// GetDirectoryName return the folder itself. For example, "C:\dl\" becomes "C:\dl\_",
        /// whose directory is "C:\dl", and the separator is then added back. A name such as "..\x"
        /// resolves to "C:\x" and fails the prefix test. A blank name also throws. The
        /// un-normalized concatenation is what gets returned.
        /// </summary>
        private static string GetDownloadFilePath(string cFileName)
        {
            string basePath = bllBase.getDownloadPath() ?? string.Empty;
            string filePath = basePath + cFileName;
            string baseDir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(basePath + "_"));
            if (!baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                baseDir += System.IO.Path.DirectorySeparatorChar;
            string fullPath = System.IO.Path.GetFullPath(filePath);
            if (string.IsNullOrWhiteSpace(cFileName) || !fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name");
            return filePath;
        }

        private List<modIpvDetails> ConvertToList(DataTable dataTable)
        {
            List<modIpvDetails> list = null;
            // Zero rows gives null rather than an empty list. Both public callers check the row
            // count first.
            if (dataTable.Rows.Count == 0)
                return null;

            list = dataTable.Rows.Cast<DataRow>().Select(x => new modIpvDetails
            {
                cFirmNumber = BLLConverter.GetString(x, "NFIRMNUMBER"),
                cClientCode = BLLConverter.GetString(x, "CCLIENTCODE"),
                cClientName = BLLConverter.GetString(x, "CCLIENTNAME"),
                cMobile = BLLConverter.GetString(x, "CLENTMOBNO"),
                cPanNo = BLLConverter.GetString(x, "CPANNO"),
                dBirthDate = BLLConverter.GetDateTime(x, "DDATEOFBIRTH"),
                cQuestions = getQuestions(x),
                cImageFileType = BLLConverter.GetString(x, "CIMAGEFILETYPE"),
                cDocumentType = BLLConverter.GetString(x, "CDOCTYPE"),

                dDateofReceipt = BLLConverter.GetDateTime(x, "DRECEIPT"),
                cCheckerName = BLLConverter.GetString(x, "CCHECKERNAME"),
                cCheckerRemarks = BLLConverter.GetString(x, "CCHEKERREMARK"),
                dCheckerDate = BLLConverter.GetDateTime(x, "CCHECKERDATE"),
                cCheckerIpAddress = BLLConverter.GetString(x, "CIPADDRESS"),
                cStatus = BLLConverter.GetString(x, "CSTATUS"),
                cLastStatus = BLLConverter.GetString(x, "CSTATUS"),
                cOccupation = BLLConverter.GetString(x, "CCATEGORISATION"),
                cResdstatuscode = BLLConverter.GetString(x, "CCRSSTATUS"),
                nAnnualincome = BLLConverter.GetInt64(x, "NANNUALINCOME"),
                cGender = BLLConverter.GetString(x, "CGENDER"),
                cMaritalStatus = BLLConverter.GetString(x, "CMARITALSTATUS"),
                cFatherspousename = BLLConverter.GetString(x, "CFATHERSPOUSENAME"),
                cMothername = BLLConverter.GetString(x, "CMOTHERNAME"),
                cAccounttype = BLLConverter.GetString(x, "CACCOUNTTYPE"),
                cCorresaddresstypeflag = BLLConverter.GetString(x, "CCORESPADDCATG"),
                cPermaddresstypeflag = BLLConverter.GetString(x, "CADDRESSRESIDETYPE"),
                cRiskcategory = BLLConverter.GetString(x, "CRISKCATG"),
                cDeclarationplace = BLLConverter.GetString(x, "CDECLPLACE"),
                dDeclarationdate = BLLConverter.GetDateTime(x, "DDECLDATE"),
                cFhckycresponserefno = BLLConverter.GetString(x, "CFHCKYCRESPONSEREFNO"),
                cKraaddressipv = BLLConverter.GetString(x, "CKRAADDRESSIPV"),
                IsModified = false

            }).ToList();
            return list;
        }

        private List<modIpvDetails> ConvertToList(DataTable dataTable, byte[] pUploadedDoc, byte[] pConverstaionFile)
        {
            // UrlTempVal is used only when it is non-empty and all digits; otherwise the mode
            // stays 0. Mode 0 writes the video to a temp file and fills cVideoUrl, mode 1 puts the
            // bytes in pVedioClip, and any other number fills neither. A digit string larger than
            // Int16 throws OverflowException.
            int VideoMode = 0;
            if (!string.IsNullOrEmpty(Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "UrlTempVal"))) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "UrlTempVal")).All(char.IsDigit))
                VideoMode = Convert.ToInt16(bllBase.WebConfigVal(CurrUserObj, "UrlTempVal"));

            List<modIpvDetails> list = null;
            // Like the other overload, zero rows gives null. The pUploadedDoc and
            // pConverstaionFile arguments are not read; each row's pUploadedDoc comes from
            // CDOCPATHNAME.
            if (dataTable.Rows.Count == 0)
                return null;

            list = dataTable.Rows.Cast<DataRow>().Select(x => new modIpvDetails
            {
                cClientCode = BLLConverter.GetString(x, "CCLIENTCODE"),
                pVedioClip = VideoMode == 1 ? BLLConverter.GetByte(x, "NOTESDOCUMENT") : null,
                cVideoUrl = VideoMode == 0 ? this.getImagePath(x) : "",
                cVideoFileName = BLLConverter.GetString(x, "CVIDEOPATHNAME"),
                cDocumentType = BLLConverter.GetString(x,"CDOCTYPE"),
                pUploadedDoc = BLLConverter.GetByte(x, "CDOCPATHNAME"),
                cUploadedDocFileName = BLLConverter.GetString(x, "CDOCFILENAME"),
                pClientImage = BLLConverter.GetByte(x, "CIMGPATHNAME"),
                cClientImageFileName = BLLConverter.GetString(x, "CIMGFILENAME"),
                pUploadPanCopy = BLLConverter.GetByte(x, "CPANDOCPATHNAME"),
                pUploadPanFileName = BLLConverter.GetString(x, "CPANDOCFILENAME"),
                pUploadProofCopy = BLLConverter.GetByte(x, "CPROOFPATHNAME"),
                pUploadProofFileName = BLLConverter.GetString(x, "CPROOFFILENAME")

            }).ToList();
            return list;
        }
        /// <summary>
        /// Splits CQUESTIONS on "$**$" with StringSplitOptions.None, so empty pieces are kept. For
        /// example, "A$**$B" yields two questions, and "A$**$" yields "A" and "". Convert.ToString
        /// turns DBNull into "", so a null or whitespace column gives an empty list, not null.
        /// </summary>
        private List<modIpvQuestions> getQuestions(DataRow dataRow)
        {
            List<modIpvQuestions> qList = new List<modIpvQuestions>();

            if (dataRow != null && !string.IsNullOrWhiteSpace(Convert.ToString(dataRow["CQUESTIONS"])))
            {
                if (Convert.ToString(dataRow["CQUESTIONS"]).Contains("$**$"))
                {
                    string[] arrQuest = Convert.ToString(dataRow["CQUESTIONS"]).Split(new string[] { "$**$" }, StringSplitOptions.None);
                    if(arrQuest!=null && arrQuest.Length > 0)
                    {
                        foreach (var item in arrQuest)
                        {
                            qList.Add(new modIpvQuestions { cQuestion = item });
                        }
                    }
                }
                else
                    qList.Add(new modIpvQuestions { cQuestion = Convert.ToString(dataRow["CQUESTIONS"]) });
            }
            return qList;
        }

        /// <summary>
        /// Writes the video bytes from CVIDEOPATHNAME into the download folder and returns a URL
        /// under /TEMP/ that points at the new file. It returns "" when there are no bytes. If the
        /// generated name already exists, that file is deleted and nothing is written, so the later
        /// existence check fails and "" is returned.
        /// </summary>
        private string getImagePath(DataRow dataRow)
        {
            string path = string.Empty;
            if (dataRow != null && dataRow["CVIDEOPATHNAME"] != null)
            {
                byte[] imgbyte = dataRow["CVIDEOPATHNAME"] as byte[];
                // The name is the trimmed client code, "_", a random number from 1 to 999999, and
                // the UTC time of day with ":" and "." removed. For example, "AB12" at
                // 10:30:15.1234567 with random 42 gives "AB12_421030151234567.mp4".
                string strGuid = (Convert.ToString(dataRow["CCLIENTCODE"]).Trim()) + "_" + new Random().Next(1, 1000000).ToString() + Convert.ToString(DateTime.UtcNow.TimeOfDay).Replace(":", "").Replace(".", "") + ".mp4";
                if (imgbyte != null && imgbyte.Length > 0)
                {
                    if (System.IO.File.Exists(bllBase.getDownloadPath() + strGuid))
                        System.IO.File.Delete(bllBase.getDownloadPath() + strGuid);
                    else
                        System.IO.File.WriteAllBytes(bllBase.getDownloadPath() + strGuid, imgbyte);

                    if(System.IO.File.Exists(bllBase.getDownloadPath() + strGuid))
                    {
                        // This needs a live HttpContext. The base URL is everything before the
                        // first "/aspx". If the request URL lacks "/aspx", IndexOf returns -1 and
                        // Substring throws ArgumentOutOfRangeException.
                        path = System.Web.HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, System.Web.HttpContext.Current.Request.Url.AbsoluteUri.IndexOf("/aspx"));
                        path = path + "/TEMP/" + System.IO.Path.GetFileName(strGuid);
                    }
                }                
            }

            return path;

        }


    }
}
