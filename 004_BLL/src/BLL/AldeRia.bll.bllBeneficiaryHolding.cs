/*
 * Uploads a local file as a multipart form-data HTTP body through HttpWebRequest and returns the
 * server's response text. Both private upload methods build the body the same way: a
 * boundary-delimited section per form pair, one file section streamed from disk, then a closing
 * delimiter. The first can route through a proxy taken from configuration and sends member, login
 * and exchange headers; the second sets process-wide TLS settings, a token header, fixed extra
 * headers and a timeout. The public callasync and CallApi hand their arguments to
 * getNSEHoldStatApi instead.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
namespace BLL
{
    public partial class bllBeneficiaryHolding : BLL.BllDisposable
    {
		/// <summary>
		/// Any failure while getting or reading the response yields an empty string, but errors
		/// before that point (proxy port parsing, opening the file, opening the request stream)
		/// reach the caller.
		/// </summary>
		private string UploadFileWithProxy(string url, string Token, string FilePath, string FileFieldName, string FileContentType, string MemberCode, string LoginId, string ExchangeCode)
        {

            System.Collections.Specialized.NameValueCollection pairs = new System.Collections.Specialized.NameValueCollection();

            string boundary = Reports.StringTable.cTxt(770423);

            // Appending the current tick count makes the boundary differ between calls; the same
            // string must appear in the Content-Type header and in every delimiter, or the server
            // cannot split the parts.
            string closingBoundary = boundary + System.DateTime.Now.Ticks.ToString(Reports.StringTable.cTxt(770478));

            // Delimiter bytes are built once and written before each form item and before the file
            // section.
            byte[] claimByte = System.Text.Encoding.ASCII.GetBytes(Reports.StringTable.cTxt(770481) + closingBoundary + Reports.StringTable.cTxt(109889));



            System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

            System.Net.WebProxy webProxy = null;
            // A proxy is used only when both the host and the port settings are non-blank; if
            // either is missing the request keeps its default proxy handling.
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(35058))) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(35081))))
            {
                // Convert.ToInt32 throws FormatException if the configured port is not numeric,
                // and this happens outside the try block.
                webProxy = new System.Net.WebProxy(bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(35058)), Convert.ToInt32(bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(35081))));
                webProxy.UseDefaultCredentials = true;

                // Explicit proxy credentials replace the default ones only when both the user and
                // password settings are present.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(266349))) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(266368))))
                {
                    webProxy.Credentials = new System.Net.NetworkCredential(bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(266349)), bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(266368)));
                }
                httpWebRequest.Proxy = webProxy;
                bllBase.WriteLog(Reports.StringTable.cTxt(770406), Reports.StringTable.cTxt(770490) + bllBase.WebConfigVal(CurrentUser, Reports.StringTable.cTxt(35058)), Reports.StringTable.cTxt(14588), true, true);
            }

            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(770334), Token);
            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(770345), ExchangeCode);
            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(770370), MemberCode);
            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(770391), LoginId);
            // All headers and the content type must be set before GetRequestStream, because
            // HttpWebRequest rejects header changes once the body stream is open.
            httpWebRequest.ContentType = Reports.StringTable.cTxt(770529) + closingBoundary;
            httpWebRequest.Method = Reports.StringTable.cTxt(35269);
            httpWebRequest.KeepAlive = true;
            httpWebRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;

            Stream memStream = httpWebRequest.GetRequestStream();

            string formdataTemplate = Reports.StringTable.cTxt(770590);

            // Writes one delimited section per entry in pairs; the collection is created empty in
            // this method, so as shown only the file section follows.
            foreach (string key in pairs.Keys)
            {
                memStream.Write(claimByte, 0, claimByte.Length);
                string formitem = string.Format(formdataTemplate, key, pairs[key]);
                byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                memStream.Write(formitembytes, 0, formitembytes.Length);
            }

            memStream.Write(claimByte, 0, claimByte.Length);
            string headerTemplate = Reports.StringTable.cTxt(770689);//file part header

            // Path.GetFileName puts only the file's name, without its directories, into the part
            // header.
            string header = string.Format(headerTemplate, FileFieldName, Path.GetFileName(FilePath), FileContentType);
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            memStream.Write(headerbytes, 0, headerbytes.Length);

            FileStream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[4096];

            int bytesRead = 0;
            // Copies the file in 4096-byte chunks; for a 10,000-byte file the reads return 4096,
            // 4096, 1808 and then 0, which ends the loop.
            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                memStream.Write(buffer, 0, bytesRead);
            }
            fileStream.Close();

            // The last delimiter uses a different suffix from the per-part one, marking the end of
            // the multipart body.
            byte[] endstreambytes = System.Text.Encoding.ASCII.GetBytes(Reports.StringTable.cTxt(770481) + closingBoundary + Reports.StringTable.cTxt(770853));
            memStream.Write(endstreambytes, 0, endstreambytes.Length);
            // Closing the request stream completes the body; GetResponse below sends nothing
            // useful until this is done.
            memStream.Close();

            System.Net.WebResponse webResponse = null;
            try
            {
                // HttpWebRequest throws WebException for error status codes, so those also end in
                // the catch and the empty-string return.
                webResponse = httpWebRequest.GetResponse();
                Stream stream = webResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(stream);
                return streamReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                if (webResponse != null)
                {
                    webResponse.Close();
                    webResponse = null;
                }
            }
            finally
            {
                httpWebRequest = null;
            }

            // Reached only when the try block did not return, which makes "" the caller's signal
            // that the upload failed.
            return "";
        }


		/// <summary>
		/// Unlike UploadFileWithProxy it never sets a proxy and sends a token header built from a
		/// table prefix plus Token instead of member, login and exchange headers.
		/// </summary>
		private string UploadFileWithHeaders(string url, string Token, string FilePath, string FileFieldName, string FileContentType)
        {
            // ServicePointManager settings are process-wide, so this callback and protocol choice
            // also apply to every later request in the application; the callback accepts a server
            // certificate only when there are no SSL policy errors.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls13;

            System.Collections.Specialized.NameValueCollection pairs = new System.Collections.Specialized.NameValueCollection();

            string boundary = Reports.StringTable.cTxt(770423);

            string closingBoundary = boundary + System.DateTime.Now.Ticks.ToString(Reports.StringTable.cTxt(770478));

            byte[] claimByte = System.Text.Encoding.ASCII.GetBytes(Reports.StringTable.cTxt(770481) + closingBoundary + Reports.StringTable.cTxt(109889));

            System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(35133), Reports.StringTable.cTxt(35160) + Token);
            httpWebRequest.Accept = Reports.StringTable.cTxt(266387);

            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(770862), Reports.StringTable.cTxt(770893));
            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(770928), Reports.StringTable.cTxt(770959));
            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(770968), Reports.StringTable.cTxt(770983));
            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(771010), Reports.StringTable.cTxt(771037));
            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(771054), Reports.StringTable.cTxt(771073));
            httpWebRequest.Headers.Add(Reports.StringTable.cTxt(771106), "");

            httpWebRequest.ContentType = Reports.StringTable.cTxt(770529) + closingBoundary;
            // 90000 milliseconds gives the request 90 seconds, covering GetRequestStream and
            // GetResponse.
            httpWebRequest.Timeout = 90000;
            // BypassCache makes each call go to the server rather than being answered from a local
            // cache.
            httpWebRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
            httpWebRequest.Method = Reports.StringTable.cTxt(35269);
            httpWebRequest.KeepAlive = true;
            httpWebRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;

            Stream memStream = httpWebRequest.GetRequestStream();

            string formdataTemplate = Reports.StringTable.cTxt(770590);

            foreach (string key in pairs.Keys)
            {
                memStream.Write(claimByte, 0, claimByte.Length);
                string formitem = string.Format(formdataTemplate, key, pairs[key]);
                byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                memStream.Write(formitembytes, 0, formitembytes.Length);
            }

            memStream.Write(claimByte, 0, claimByte.Length);
            string headerTemplate = Reports.StringTable.cTxt(770689);//file part header

            string header = string.Format(headerTemplate, FileFieldName, Path.GetFileName(FilePath), FileContentType);
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            memStream.Write(headerbytes, 0, headerbytes.Length);

            FileStream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[4096];

            int bytesRead = 0;
            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                memStream.Write(buffer, 0, bytesRead);
            }
            fileStream.Close();

            byte[] endstreambytes = System.Text.Encoding.ASCII.GetBytes(Reports.StringTable.cTxt(770481) + closingBoundary + Reports.StringTable.cTxt(770853));
            memStream.Write(endstreambytes, 0, endstreambytes.Length);
            memStream.Close();

            System.Net.WebResponse webResponse = null;

            try
            {
                webResponse = httpWebRequest.GetResponse();
                Stream stream = webResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(stream);
                return streamReader.ReadToEnd();

            }
            catch (System.Net.Http.HttpRequestException v)
            {
                Console.WriteLine(v.InnerException.Message);
            }
            catch (Exception ex)
            {
                if (webResponse != null)
                {
                    webResponse.Close();
                    webResponse = null;
                }
            }
            finally
            {
                httpWebRequest = null;
            }

            return "";
        }

		/// <summary>
		/// Builds the file path from a table prefix, the fixed IIS\MMAFiles\UserA\ folder and the
		/// caller's file name, then awaits getNSEHoldStatApi, passing LoginId before MemberCode in
		/// that argument order.
		/// </summary>
		public async System.Threading.Tasks.Task<string> callasync(byte[] dataByte, string url, string Token, string lcUserFileName, string tcExchangecode, string MemberCode = "", string LoginId = "", string LastWeekDay = "")
        {
            return await getNSEHoldStatApi(dataByte, url, Token, Reports.StringTable.cTxt(768883) +"IIS\\MMAFiles\\UserA\\" + lcUserFileName, tcExchangecode, LoginId, MemberCode);
        }

        /// <summary>
        /// Forwards the data, URL and token to getNSEHoldStatApi with empty strings for the
        /// remaining three arguments.
        /// </summary>
        public string CallApi(byte[] dataByte,string BEFSUrl, string Token ,string tcExchange)
        {
            return getNSEHoldStatApi(dataByte, BEFSUrl, Token, "", "", "");
        }

    }
}
