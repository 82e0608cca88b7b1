/*
 * Downloads remote files into the application's download directory and returns the local path of
 * each saved file. Plain web downloads use WebClient and plain FTP downloads use FtpWebRequest.
 * When a user object has a configured URL and the exchange is BSE, NSE, MCX or SLBM, the download
 * is handed to NSE_API.clscallnseapi, which is configured from that user's settings.
 * getFileNameFromWeb reads an HTML listing and picks the first linked file that is not in a given
 * list, returning its folder URL and file name separately.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.IO;
using System.Text.RegularExpressions;
using Model;
using DAL;
using System.Linq;
using System.ServiceModel.Security;
using System.Net.NetworkInformation;
using System.Collections.Generic;

namespace BLL
{
    public class FileDownloader:BllDisposable
    {
        public FileDownloader()
        {

        }
        public static string DownloadWebFile(string url, string fileName)
        {
            try
            {
                // The local target is the download folder, a backslash and the file name. The
                // remote address on the DownloadFile call is built the same way, joining url and
                // fileName with a backslash.
                string downloadpath = @String.Format(@"{0}\{1}", bllBase.getDownloadPath(""), fileName);
                WebClient client = new WebClient();
                // This setting is process-wide, so later connections made through
                // ServicePointManager anywhere in the application also get these TLS versions.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                client.DownloadFile(@String.Format(@"{0}\{1}", url, fileName), downloadpath);
                return downloadpath;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        public static string DownloadFTPFile(string ftpUrl, string fileName, string userID, string password, Model.modUser CurrUserObj, string exchange)
        {
            try
            {
                // Every "IL" substring is removed before the comparison below, so "BSEIL" becomes
                // "BSE" and qualifies for the API branch.
                exchange=exchange.Replace(@"IL",@"");
                // The API route needs a user, a non-blank URL in that user's config and one of the
                // four exchange names. Otherwise plain FTP is used, even for those exchanges.
                if (CurrUserObj != null && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "URL")) && (exchange == "BSE" || exchange == "NSE" || exchange == "MCX" || exchange=="SLBM"))
                {

                    bllBase.WriteLog("NSC MOC", "Exchange :" + exchange, "", true, true);
                    string downloadpath = bllBase.getDownloadPath("");
                    string MemberCode = new bllBeneficiaryHolding(CurrUserObj).getMemberCode(exchange);
                    bllBase.WriteLog("NSC MOC", "Member Code :" + MemberCode, "", true, true);
                    NSE_API.clscallnseapi objNSC =null;
                    try
                    {
                        objNSC = new NSE_API.clscallnseapi(MemberCode, bllBase.WebConfigVal(CurrUserObj, "APIKEY"), bllBase.WebConfigVal(CurrUserObj, "SECUREKEY"), bllBase.WebConfigVal(CurrUserObj, "CIDKEY"));
                        objNSC.apiurl = bllBase.WebConfigVal(CurrUserObj, "URL");
                        objNSC.version = bllBase.WebConfigVal(CurrUserObj, "API_VERSION");
                        objNSC.debuglog = true;
                        // downloadfile gets the download folder, the FTP address, the credentials
                        // and the file name. It reports success through its return value and
                        // details through dllerrormessage, which is logged on both outcomes.
                        bool Result = objNSC.downloadfile(downloadpath, ftpUrl, userID, password, fileName,"");
                        bllBase.WriteLog("Move File Dowload", objNSC.dllerrormessage, "", true, true);
                        if (!Result)
                        {
                            throw new Exception("Download failed : " + objNSC.dllerrormessage);
                        }
                        // The file name is appended straight to the folder path with no separator,
                        // whereas the FTP branch below inserts a backslash.
                        downloadpath += fileName;
                    }
                    catch (Exception ex)
                    {
                        bllBase.WriteLog("NSC MOC", "Download : Exception : " + ex.Message + "  :  " + ex.StackTrace, "", true, true);
                        // The bare throw rethrows the original exception after its message and
                        // stack trace are logged.
                        throw;
                    }


                    return downloadpath;
                }
                else
                {
                    string downloadpath = @String.Format(@"{0}\{1}", bllBase.getDownloadPath(""), fileName);

                    // The remote URL is joined with a forward slash, while the local path above
                    // uses a backslash.
                    FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(string.Format(@"{0}/{1}", ftpUrl, fileName));
                    // Binary mode transfers bytes unchanged, and turning KeepAlive off closes the
                    // control connection after this single request.
                    request.KeepAlive = false;
                    request.UseBinary = true;
                    request.Method = WebRequestMethods.Ftp.DownloadFile;
                    request.Credentials = new NetworkCredential(userID, password);
                    FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                    Stream stream = response.GetResponseStream();
                    FileStream fs = new FileStream(downloadpath, FileMode.Create, FileAccess.ReadWrite);
                    byte[] buffer = new byte[2048];
                    int bytesRead = 0;
                    // Copies the file in 2048-byte chunks until Read returns 0 at end of stream.
                    // That last pass writes zero bytes, which has no effect.
                    do
                    {
                        bytesRead = stream.Read(buffer, 0, buffer.Length);
                        fs.Write(buffer, 0, bytesRead);
                    }
                    while (bytesRead != 0);

                    stream.Close();
                    fs.Flush();
                    fs.Close();
                    response.Close();
                    return downloadpath;

                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Downloads the page at link, keeps only lines containing fileNameFilter, and extracts
        /// href targets from them. Returns the folder part of the first target whose file name is
        /// not in fileName, and passes out that file name.
        /// </summary>
        public static string getFileNameFromWeb(string link, string fileNameFilter, string[] fileName, out string zipFileName)
        {
            zipFileName = "";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(link);
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            StreamReader r = new StreamReader(response.GetResponseStream());
            link = r.ReadToEnd();
            r.Close();
            response.Close();
            string VTDOWNLOAD = string.Empty;
            string downloadPath = bllBase.getDownloadPath("");
            // Splitting on the newline characters splits on each one separately, so CRLF text
            // gives empty entries between lines. With a non-empty filter those entries never match
            // and are dropped.
            for (var i = 0; i <= link.Split(System.Environment.NewLine.ToCharArray()).Length - 1; i++)
            {
                if (link.Split(System.Environment.NewLine.ToCharArray()).GetValue(i).ToString().IndexOf(fileNameFilter) > -1)
                    VTDOWNLOAD += link.Split(System.Environment.NewLine.ToCharArray()).GetValue(i).ToString() + System.Environment.NewLine;
            }
            // Captures the text between the quotes of an a-tag's href, single or double quoted.
            // For example, href="/files/a.zip" yields /files/a.zip.
            Regex regex = new Regex("(?<=<a\\s*?href=(?:'|\"))[^'\"]*?(?=(?:'|\"))");
            var urlfoundInTag = "";
            var filenameFoundTag = "";
            foreach (Match match in regex.Matches(VTDOWNLOAD))
            {
                urlfoundInTag = match.Value;
                // Splits the target at the last slash, so "/files/a.zip" gives the name "a.zip"
                // and the folder "/files/". A target with no slash gives the whole value as the
                // name and an empty folder.
                filenameFoundTag = urlfoundInTag.Substring(urlfoundInTag.LastIndexOf(@"/") + 1);
                urlfoundInTag = urlfoundInTag.Remove(urlfoundInTag.LastIndexOf(@"/") + 1);

                // The first unknown name stops the loop. Known names are cleared, so if every link
                // is known or nothing matched, both results are empty strings.
                if (!fileName.Contains(filenameFoundTag))
                {
                    break;
                }
                else {
                    filenameFoundTag = string.Empty;
                    urlfoundInTag = string.Empty;
                }
            }
            zipFileName = filenameFoundTag;
            return urlfoundInTag;
        }

    }
}
