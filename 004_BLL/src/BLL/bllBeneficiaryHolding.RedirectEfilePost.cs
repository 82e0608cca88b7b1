/*
 * Uploads one local file as a multipart form POST to a caller-given URL and returns the response
 * body as a string. A proxy is used only when the settings provide one. The method logs the OS
 * details, forces TLS 1.2, and adds four caller-supplied headers to the client before streaming
 * the file. Any exception inside the try block is logged and its text is returned in place of the
 * body, so callers always receive a string from that part.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DAL;
using Model;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        public async Task<string> PostRequestRedirectEfileHeaders(string path, string filename, string _Header, string PartnerId, string DateTimeStamp, string Sign)
        {
            var _response = string.Empty;
            // FilePath starts as the input path so the log after the post records it, then is
            // overwritten with the response body and returned.
            var FilePath = filename;
            HttpResponseMessage response;

            HttpClientHandler _HttpClientHandler = new HttpClientHandler();
            WebProxy _WebProxy = null;
            bllBase.WriteLog("NseClass", "HTTPs/TLS Web Request initialized", timestampformat, true);

            #region Using Web Proxy set up
            // A proxy is configured only when both host and port settings are non-blank; otherwise
            // the handler keeps its defaults.
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(this.CurrentUser, "WebProxyHost")) &&
                !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(this.CurrentUser, "WebProxyPost")))
            {
                // The port goes through Convert.ToInt32, so a non-numeric value throws here,
                // outside the try, and reaches the caller instead of being returned as text.
                _WebProxy = new WebProxy(bllBase.WebConfigVal(this.CurrentUser, "WebProxyHost"),
                    Convert.ToInt32(bllBase.WebConfigVal(this.CurrentUser, "WebProxyPost"))) { UseDefaultCredentials = true };
                // Explicit credentials replace the default credentials only when both user and
                // password settings are set.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(this.CurrentUser, "WebProxyCredUser")) &&
                    !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(this.CurrentUser, "WebProxyPassword")))
                    _WebProxy.Credentials = new NetworkCredential(bllBase.WebConfigVal(this.CurrentUser, "WebProxyCredUser"),
                        bllBase.WebConfigVal(this.CurrentUser, "WebProxyPassword"));
                _HttpClientHandler.Proxy = _WebProxy;
                _HttpClientHandler.UseProxy = true;
                bllBase.WriteLog("Web Proxy", "Connected to WebProxy" + bllBase.WebConfigVal(this.CurrentUser, "WebProxyHost"), timestampformat, true);
            }
            #endregion Using Web Proxy set up

            try
            {
                #region Get OS Information
                var _OperatingSystem = Environment.OSVersion;
                var _GetOperatingSystemInfo = string.Empty;
                if (_OperatingSystem != null)
                {
                    _GetOperatingSystemInfo = String.Format("Platform: {0}", _OperatingSystem.Platform) + Environment.NewLine;
                    _GetOperatingSystemInfo = _GetOperatingSystemInfo + String.Format("Version: {0}", _OperatingSystem.Version) + Environment.NewLine;
                    _GetOperatingSystemInfo = _GetOperatingSystemInfo + ("Version String: " + _OperatingSystem.VersionString) + Environment.NewLine;
                    bllBase.WriteLog("Operating System", "System Information running \n" + _GetOperatingSystemInfo, timestampformat, true);
                }
                #endregion Get OS Information

                #region Initing TLS and Http Client
                // This assignment replaces the process-wide protocol set with TLS 1.2 alone, which
                // also affects other requests made by the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                bllBase.WriteLog("NseClass", "HTTPs/TLS Web Security Protocol Added successfully on TLS1.2", timestampformat, true);
                #endregion Initing TLS and Http Client

                // Disposing the client also disposes the handler passed to it, so the handler is
                // not reused after this call.
                using (HttpClient client = new HttpClient(_HttpClientHandler))
                {
                    bllBase.WriteLog("NseClass", "HTTPs/TLS Web Request initialized with POST", timestampformat, true);

                    #region Adding Headers specify in the NSE Website
                    // These headers go out on every request from this client, exactly as the
                    // caller passed them.
                    client.DefaultRequestHeaders.Add("Header", _Header);
                    client.DefaultRequestHeaders.Add("Partner_Id", PartnerId);
                    client.DefaultRequestHeaders.Add("Timestamp", DateTimeStamp);
                    client.DefaultRequestHeaders.Add("Signature", Sign);
                    #endregion Adding Headers specify in the NSE Website

                    using (var content = new MultipartFormDataContent())
                    {
                        bllBase.WriteLog("NseClass", "HTTPs/TLS Reading the file from the folder", timestampformat, true);
                        // A missing or locked file throws here and is returned as exception text;
                        // the stream is disposed along with the content when the using block ends.
                        var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                        var streamContent = new StreamContent(fileStream);
                        // The name is wrapped in literal quotes, so C:\in\a.txt is sent as "a.txt"
                        // in quotes.
                        var contentDisposition = new ContentDispositionHeaderValue("form-data")
                        { FileName = "\"" + Path.GetFileName(filename) + "\"" };
                        streamContent.Headers.ContentDisposition = contentDisposition;
                        streamContent.Headers.ContentType = new MediaTypeHeaderValue("text/plain");
                        content.Add(streamContent);
                        bllBase.WriteLog("NseClass", "HTTPs/TLS Adding the file from the folder into Post Stream", timestampformat, true);

                        #region Initiating Web Service HTTP Post Url
                        // PostAsync does not throw on error status codes, so a 4xx or 5xx body is
                        // returned the same way as a success body.
                        response = await client.PostAsync(path, content);
                        #endregion Initiating Web Service HTTP Post Url
                        bllBase.WriteLog("NseClass", PartnerId + ":" + DateTimeStamp + ":" + FilePath, timestampformat, true);

                        _response = await response.Content.ReadAsStringAsync();
                        FilePath = _response;
                    }
                }
            }
            catch (Exception ex) {
                // When there is no inner exception the null-conditional parts add nothing, leaving
                // only the trailing newlines.
                var _GetException = ex.Message + "\n" + ex.StackTrace + "\n" + ex.InnerException?.Message + "\n" + ex.InnerException?.StackTrace;
                bllBase.WriteLog("NseClass - WebRequest Web Request Exception", _GetException, timestampformat, true);
                // Callers cannot tell this error text from a response body by its type and must
                // inspect the content.
                return _GetException;
            }
           return FilePath;
        }
    }
}
