/*
 * Provides the HTTP and data helpers used by the exchange calls. getNSEHoldStatApi posts a byte
 * body synchronously, with headers chosen by the Option value and a proxy taken from web config.
 * It decodes the reply as plain UTF-8 or as gzip. CallSegAllocUrl posts a body asynchronously with
 * a channel key and a bearer nonce. GunZip compresses a file; GunUnZip and GunUnZipBytes
 * decompress bytes; Encrypt and EncryptToBase64 apply AES with PKCS7 padding in ECB mode.
 * getConfigDet and ConvertDate read per-exchange config keys and reformat dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Data.SqlClient;
using System.Data;
using System.Xml.Linq;
using Microsoft.Win32;
using Microsoft.CSharp;
using System.Reflection;
using System.Net;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mime;
using System.Net.Http.Headers;
using System.Globalization;
using Model;
using System.Security.Cryptography;
using System.Net.Http;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        /// <summary>
        /// Returns the reply text. The four option constants listed below expect plain UTF-8; any
        /// other option is treated as gzip. A WebException with a body is decoded the same way and
        /// returned rather than thrown, and one without a body returns an error string. Callers
        /// must therefore inspect the returned text. Other exceptions are logged and rethrown.
        /// </summary>
        public string getNSEHoldStatApi(byte[] dataByte, string ApritUri, string Token, string Option = "",string tcDpId="",string lcRequestseqno="")
        {
            byte[] decodedByte = null;
            string data = string.Empty;
            try
            {
                // ServicePointManager is process-wide, so this protocol setting also applies to
                // every other request made in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                WebProxy wbprxy = null;

                bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Web Proxy : " + bllBase.WebConfigVal(CurrentUser, Constants.webConfig_ProxyURL), Constants.API_LOG);
                
                HttpClientHandler httpClientHandler = new HttpClientHandler();

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(ApritUri);
                // Timeout is in milliseconds, so 50000 gives the request 50 seconds.
                httpWebRequest.Timeout = 50000;
                // A proxy is used only when both the URL and the port are configured. The port
                // must be an integer, or Convert.ToInt32 throws. Explicit credentials replace the
                // default ones only when both a name and a password are set.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, Constants.webConfig_ProxyURL)) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, Constants.webConfig_Port)))
                {
                    wbprxy = new WebProxy(bllBase.WebConfigVal(CurrentUser, Constants.webConfig_ProxyURL), Convert.ToInt32(bllBase.WebConfigVal(CurrentUser, Constants.webConfig_Port))) { UseDefaultCredentials = true };
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, Constants.webConfig_ProxyName)) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, Constants.webConfig_ProxyPassword)))
                    {
                        wbprxy.Credentials = new NetworkCredential(bllBase.WebConfigVal(CurrentUser, Constants.webConfig_ProxyName), bllBase.WebConfigVal(CurrentUser, Constants.webConfig_ProxyPassword));
                    }                    
                    httpWebRequest.Proxy = wbprxy;
                    bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Web Proxy Assigned : " + bllBase.WebConfigVal(CurrentUser, Constants.webConfig_ProxyURL), Constants.API_LOG);
                }
                
                bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Request URL : " + ApritUri, Constants.API_LOG);
                // A non-empty token takes priority over the option-specific branches below. Only
                // the content type still depends on the option: JSON for NSE_ReqDncrPtn and
                // octet-stream for everything else.
                if (!string.IsNullOrWhiteSpace(Token))
                {
                    if ((Option == Constants.NSE_ReqDncrPtn))
                        httpWebRequest.ContentType = Constants.contentTypeJson;
                    else
                        httpWebRequest.ContentType = "application/octet-stream";
                    httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + Token);

                    if (ApritUri.Contains("HPLI/v1.0/ind_options"))
                    {
                        string xTransID;
                        // The transaction id is the current timestamp to the millisecond, a "|"
                        // and a random number from 6 to 999998, sent Base64-encoded. A new Random
                        // per call avoids repeats only through the timestamp part.
                        xTransID = System.DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + "|" + new Random().Next(6, 999999);
                        string xTrasEncSplit = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xTransID));
                        httpWebRequest.Headers.Add("x-transaction-id", xTrasEncSplit);
                    }
                    bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Request Token : ****", Constants.API_LOG);

                }
                else if ((Option == Constants.NSE_ReqDncrPtn))
                {
                    httpWebRequest.ContentType = "application/base64";
                }
                else if ((Option == Constants.BSE_ReqDncrPtn))
                {
                    httpWebRequest.ContentType = Constants.contentTypeJson;

                    httpWebRequest.Headers.Add("serviceId", bllBase.WebConfigVal(CurrentUser, Constants.Config_bsebankserviceAPIID));
                    httpWebRequest.Headers.Add("dpId", tcDpId);
                    httpWebRequest.Headers.Add("encryptionKeyValue", bllBase.WebConfigVal(CurrentUser, Constants.Config_bsebankcipherkey));
                    httpWebRequest.Headers.Add("x-reqid", lcRequestseqno);
                }
                else if ((Option == Constants.NSE_ReqDncrPtn_BC))
                {
                    httpWebRequest.ContentType = Constants.contentTypeJson;
                    httpWebRequest.Headers.Add("X-DPID", tcDpId);
                    httpWebRequest.Headers.Add("X-Run-Id", lcRequestseqno);
                }
                else if ((Option == Constants.NSE_ReqDncrPtn_LODR_ADDCT))
                {
                    httpWebRequest.ContentType = Constants.contentTypeJson;
                    httpWebRequest.Headers.Add("X-dpId", bllBase.WebConfigVal(CurrentUser, Constants.CLIENT_ID));
                    httpWebRequest.Headers.Add("X-clientKey", bllBase.WebConfigVal(CurrentUser, Constants.CLIENT_SECRET));
                    httpWebRequest.Headers.Add("X-versionCode", bllBase.WebConfigVal(CurrentUser, Constants.CONFIG_LODR_ONBOARD_VERSION));
                }
                else
                {
                    // Fallback for any other option: a fixed authorization constant, a fixed
                    // Referer and Host, and a client-info header.
                    httpWebRequest.ContentType = Constants.contentTypeJson;
                    httpWebRequest.Accept = "application/json";
                    httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, Constants.NSE_API_GTTOKEN);
                    bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Request Referer : " + ApritUri.Replace("https://", ""), Constants.API_LOG);
                    bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Request Host : " + ApritUri.Replace("https://", "").Replace("/api/local/use3/nsebff/OprPrdntHldg", ""), Constants.API_LOG);
                    httpWebRequest.Referer = "http://10.24.17.101:8984/api/local/use3/nsebff/OprPrdntHldg";
                    httpWebRequest.Host = "10.24.17.101:8984";
                    ProductInfoHeaderValue productInfoHeaderValues = new ProductInfoHeaderValue(Constants.domainName, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    httpWebRequest.UserAgent = "Mozilla/5.0";
                    httpWebRequest.Headers.Add("X-Client_Info", Constants.webConfig_NSENetUserAgent);
                }

                // The body is written in full before the response is requested; an empty dataByte
                // still sends a POST with no content.
                httpWebRequest.Method = Constants.webrequestpost;
                Stream streamProperty = httpWebRequest.GetRequestStream();
                streamProperty.Write(dataByte, 0, dataByte.Length);
                streamProperty.Close();
                httpWebRequest.KeepAlive = true;

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8);

                bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "API Reposnse Consider", Constants.API_LOG);
                // The whole response is buffered in memory before decoding, so very large replies
                // are held as one array.
                using (var memstream = new MemoryStream())
                {
                    streamReader.BaseStream.CopyTo(memstream);
                    decodedByte = memstream.ToArray();
                }
                streamReader.Close();
                httpResponse.Close();
                bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Response decodedByte" + decodedByte.Length.ToString(), Constants.API_LOG);

                data = string.Empty;
                // For other options the reply is decompressed once. If the result contains no "{",
                // it is taken as still compressed and decompressed a second time.
                if ((Option == Constants.NSE_ReqDncrPtn) || (Option == Constants.BSE_ReqDncrPtn) || (Option == Constants.NSE_ReqDncrPtn_BC) || (Option == Constants.NSE_ReqDncrPtn_LODR_ADDCT))
                    data = Encoding.UTF8.GetString(decodedByte);
                else
                {
                    byte[] unzippedByte = GunUnZipBytes(decodedByte);
                    data = Encoding.UTF8.GetString(unzippedByte);
                    if (!data.Contains("{"))
                        data = GunUnZip(unzippedByte, "");
                }

                bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Response JSON Data" + data, Constants.API_LOG);

                return data;
            }
            catch (WebException wex)
            {
                // An error status still carries a body, which is read here so that the exchange's
                // error text reaches the caller.
                if (wex.Response != null)
                {
                    var streamReader = new StreamReader(wex.Response.GetResponseStream(), Encoding.UTF8);
                    using (var memstream = new MemoryStream())
                    {
                        streamReader.BaseStream.CopyTo(memstream);
                        decodedByte = memstream.ToArray();
                    }
                }

                // Unlike the success path, other options get only a single GunUnZip here with no
                // second-layer check.
                if (decodedByte != null)
                {
                    if ((Option == Constants.NSE_ReqDncrPtn) || (Option == Constants.BSE_ReqDncrPtn) || (Option == Constants.NSE_ReqDncrPtn_BC) || (Option == Constants.NSE_ReqDncrPtn_LODR_ADDCT))
                        return Encoding.UTF8.GetString(decodedByte);
                    else
                        return GunUnZip(decodedByte, "");
                }
                else
                {
                    bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "API Hit Error while running (WebException): " + wex.Message + " - " + wex.StackTrace, Constants.API_LOG);
                    return "API Hit Error while running (WebException): " + wex.Message + " - " + wex.StackTrace;
                }
            }
            catch (Exception ex)
            {
                bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, ex.Message + " : " + ex.StackTrace, Constants.API_LOG);
                throw ex;
            }
        }
        //webservice Call for BEFS API - Common
        public async Task<string> CallSegAllocUrl(byte[] dataByte, string dataStr, string BEFSUrl, string Token, string Option, string lcNonce, Model.ModBankSumParamSC _ModParam)
        {
            // CallSegAllocUrl returns the decoded reply text. The token goes in the
            // Channel-API-Key header and lcNonce is sent as the bearer value. dataStr and
            // _ModParam are not read here.
            byte[] decodedByte;
            string data = string.Empty;
            HttpWebRequest httpWebRequest = null;
           
            try
            {                
                httpWebRequest = (HttpWebRequest)WebRequest.Create(BEFSUrl);

                httpWebRequest.ContentType = "application/octet-stream";

                WebProxy wbprxy = null;
                httpWebRequest.Method = "POST";

                // KeepAlive is off, and the finally block aborts the request, so each call opens
                // and closes its own connection.
                httpWebRequest.KeepAlive = false;

                httpWebRequest.Headers.Add("Channel-API-Key", Token);

                httpWebRequest.Headers.Add("Authorization", "Bearer " + lcNonce);

                bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Binary Data :" + Convert.ToBase64String(dataByte), Constants.API_LOG);

                using (Stream streamBody = httpWebRequest.GetRequestStream())
                {
                    streamBody.Write(dataByte, 0, dataByte.Length);
                }

                // GetResponseAsync throws a WebException for an error status, so only successful
                // replies reach the decoding below.
                var response = await httpWebRequest.GetResponseAsync();

                decodedByte = null;

                using (var memstream = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(memstream);

                    decodedByte = memstream.ToArray();
                }
                
                // The switch is on the constant OK, so the OK case runs. HLSummary and
                // Accessanalytics decompress the body, twice when the first pass yields no "{".
                // Every other option decodes the body as plain UTF-8.
                if (Option == "HLSummary")
                {
                    switch (HttpStatusCode.OK)
                    {
                        case HttpStatusCode.OK:
                            byte[] unzippedSum = GunUnZipBytes(decodedByte);
                            data = Encoding.UTF8.GetString(unzippedSum);

                            if (!data.Contains("{"))
                                data = GunUnZip(unzippedSum, "");
                            break;
                        case HttpStatusCode.ExpectationFailed:
                            data = Encoding.UTF8.GetString(decodedByte);
                            break;
                        default:                            
                            throw new Exception(Constants.UNREACHABLE_URL_+ BEFSUrl);
                    }
                }
                else if (Option == "Accessanalytics")
                {
                    switch (HttpStatusCode.OK)
                    {
                        case HttpStatusCode.OK:
                            byte[] unzippedAcc = GunUnZipBytes(decodedByte);
                            data = Encoding.UTF8.GetString(unzippedAcc);

                            if (!data.Contains("{"))
                                data = GunUnZip(unzippedAcc, "");
                            break;
                        case HttpStatusCode.ExpectationFailed:
                            data = Encoding.UTF8.GetString(decodedByte);
                            break;
                        default:
                            throw new Exception(Constants.UNREACHABLE_URL_ + BEFSUrl);
                    }
                }
                else
                {
                    switch (HttpStatusCode.OK)
                    {
                        case HttpStatusCode.OK:
                            data = Encoding.UTF8.GetString(decodedByte);
                            break;                        
                        default:
                            throw new Exception(Constants.UNREACHABLE_URL_ + BEFSUrl);
                    }
                }
                bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Response Data :" + data, Constants.API_LOG);

                return data;
            }
            catch (Exception se)
            {
                // Rethrows so the caller sees the failure; the finally block still runs first.
                throw se;
            }
            finally
            {
                // Abort runs after success as well, releasing the request once the response has
                // been fully read.
                if (httpWebRequest != null)
                    httpWebRequest.Abort();
            }
        }

        /// <summary>
        /// Despite the decompression-sounding name, this compresses: it gzips the file into
        /// FullName + ".gz", replacing any existing file of that name. For example, "C:\x\a.txt"
        /// gives "C:\x\a.txt.gz". The fixed return text carries no status; failures surface as
        /// exceptions.
        /// </summary>
        public string GunZip(FileInfo p_FileInfo)
        {
            using (FileStream inFile = p_FileInfo.OpenRead())
            {
                string newFile = p_FileInfo.FullName;
                string curFile = newFile + ".gz";
                using (FileStream outFile = System.IO.File.Create(curFile))
                using (GZipStream gzStream = new GZipStream(outFile, CompressionMode.Compress))
                {
                    inFile.CopyTo(gzStream);
                }
            }
            
            return "Compressed Sucessfully";
        }

        //Decompress Stream
        public string GunUnZip(byte[] savedFile,  string Option="")
        {
            // Builds a path name from the download folder and getFileName; nothing is written to
            // it here.
            string p_filePath = bllBase.getDownloadPath("") + bllBase.getFileName() + ".json";
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream dStream = new GZipStream(new MemoryStream(savedFile), CompressionMode.Decompress))
                {
                    byte[] buffer = new byte[2048];
                    int bytesRead = 0;
                    // Reads in 2 KB blocks until Read returns 0. Input that is not gzip data makes
                    // GZipStream throw InvalidDataException.
                    do
                    {
                        bytesRead = dStream.Read(buffer, 0, buffer.Length);
                        output.Write(buffer, 0, bytesRead);
                    } while (bytesRead != 0);

                    output.Position = 0;
                    string decompressed = Encoding.UTF8.GetString(output.ToArray());
                    // With an option containing "AGAINST_CHECK", a result that does not start with
                    // "{" is decompressed once more. The recursive call passes an empty option, so
                    // at most two layers are removed.
                    if (Option.Contains("AGAINST_CHECK"))
                    {
                        if (!decompressed.StartsWith("{"))
                        {
                            decompressed = GunUnZip(output.ToArray(),"");
                            return decompressed;
                        }
                        return decompressed;
                    }
                    else
                        return decompressed;
                }
            }
        }

        /// <summary>
        /// Parses SourceDate exactly in SourceDateFormat using en-US culture and drops the time of
        /// day. "dd/MM/yyyy" to "yyyy-MM-dd" reorders day, month and year. Text that does not match
        /// the format throws FormatException.
        /// </summary>
        public string ConvertDate(string SourceDate, string SourceDateFormat, string ReqFormat)
        {
            DateTime backToDt = DateTime.ParseExact(SourceDate, SourceDateFormat, new CultureInfo("en-US"));
            backToDt = backToDt.Date;
            return backToDt.ToString(ReqFormat);
        }
        /// <summary>
        /// Any exchange except "COMMON" prefixes the key: ("ApiURL", "MST") reads "MST_ApiURL",
        /// while ("ApiURL", "COMMON") reads "ApiURL". A blank value throws EMP_ALLOCENT_CNF_ISSUE,
        /// so a non-empty string is always returned.
        /// </summary>
        public string getConfigDet(string ConfigParam, string Exchange)
        {
            if (Exchange != "COMMON")
                ConfigParam = Exchange + "_" + ConfigParam;
            if (string.IsNullOrWhiteSpace(Convert.ToString(bllBase.WebConfigVal(CurrentUser, ConfigParam))))
                throw new Exception(Constants.EMP_ALLOCENT_CNF_ISSUE);
            return Convert.ToString(bllBase.WebConfigVal(CurrentUser, ConfigParam));
        }
        private string BytesToUtf8String(byte[] ScriptBytes)
        {
            return Encoding.UTF8.GetString(ScriptBytes);
        }

        /// <summary>
        /// Removes one gzip layer and returns the raw bytes. Callers check for "{" to decide
        /// whether a second layer remains.
        /// </summary>
        private byte[] GunUnZipBytes(byte[] savedFile)
        {
            using (MemoryStream output = new MemoryStream())
            using (GZipStream dStream = new GZipStream(new MemoryStream(savedFile), CompressionMode.Decompress))
            {
                dStream.CopyTo(output);
                return output.ToArray();
            }
        }

        //A. Encryption Function to Stream
        public byte[] Encrypt(byte[] data, byte[] key)
        {
            using (RijndaelManaged rijn = new RijndaelManaged())
            {
                rijn.KeySize = 256;
                rijn.BlockSize = 128;
                rijn.Key = key;
                rijn.Padding = PaddingMode.PKCS7;
                rijn.Mode = CipherMode.ECB;

                ICryptoTransform cryptoTransform = rijn.CreateEncryptor();

                return cryptoTransform.TransformFinalBlock(data, 0, data.Length);
            }

        }

        /// <summary>
        /// Only the input length is logged, not its content. inputkey must be valid Base64 decoding
        /// to an allowed key length, or FromBase64String or Encrypt throws. The output is the
        /// Base64 of the ciphertext, so 16 bytes of ciphertext become 24 characters.
        /// </summary>
        private string EncryptToBase64(string inputstr, string inputkey)
        {
            bllBase.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name, "Encrypt input length : " + inputstr.Length.ToString(), Constants.API_LOG);
            byte[] bytestr = Encoding.UTF8.GetBytes(inputstr);
            byte[] key = Convert.FromBase64String(inputkey);
            byte[] encbytestr = Encrypt(bytestr, key);
            return Convert.ToBase64String(encbytestr);
        }
    }
}
