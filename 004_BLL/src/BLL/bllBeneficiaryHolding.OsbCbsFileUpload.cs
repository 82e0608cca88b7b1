/*
 * Uploads one file as a multipart form POST and returns the server's reply as a string. The
 * caller's responseFile value picks one of two modes for the whole method. The portal mode sends
 * four identity headers and decodes the reply as UTF-8. Any other value sends a bearer token and
 * passes the reply through GunUnZip into statusMessage. Proxy settings come from configuration on
 * each call.
 */
using Microsoft.VisualBasic;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        public async Task<string> HttpPostOsbCbsFileRequests(string url, string filePath, byte[] fileBytes, string responseFile, [Optional, DefaultParameterValue(null)] string softwareId, [Optional, DefaultParameterValue(null)] string clientId, [Optional, DefaultParameterValue(null)] string terminalId, [Optional, DefaultParameterValue(null)] string portalID)
        {
            // This assignment is process-wide, so it also changes the protocols for every other
            // ServicePointManager connection in the application.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

            try
            {
                var handler = new HttpClientHandler();
                // A proxy is used only when both host and port are non-blank; Convert.ToInt32
                // throws on a non-numeric port, and the outer catch logs and rethrows that.
                if ((!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "Nibss.Proxy"))) && (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "Nibss.Proxy.Port"))))
                {
                    WebProxy proxy = new WebProxy(bllBase.WebConfigVal(CurrentUser, "Nibss.Proxy"), Convert.ToInt32(bllBase.WebConfigVal(CurrentUser, "Nibss.Proxy.Port")))
                    {
                        UseDefaultCredentials = true
                    };
                    // Explicit credentials are used only when both username and password are set;
                    // otherwise the default credentials set above stay in force.
                    if ((!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "Nibss.Proxy.Username"))) && (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "Nibss.Proxy.Password"))))
                        proxy.Credentials = new NetworkCredential(bllBase.WebConfigVal(CurrentUser, "Nibss.Proxy.Username"), bllBase.WebConfigVal(CurrentUser, "Nibss.Proxy.Password"));

                    handler.Proxy = proxy;
                }


                var httpClient = new HttpClient(handler);
                httpClient.Timeout = TimeSpan.FromMinutes(10); // Set the timeout to 10 minutes 

                MultipartFormDataContent form = new MultipartFormDataContent();

                var fileToUpload = new ByteArrayContent(fileBytes);
                // The uploaded bytes come from fileBytes; filePath only supplies the file name, so
                // "C:\in\a.txt" is sent as "a.txt".
                form.Add(fileToUpload, "File", Path.GetFileName(filePath));

                // Add HTTP headers
                form.Headers.ContentType.MediaType = "multipart/form-data";
                httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
                httpClient.DefaultRequestHeaders.Add("Accept-Encoding", "gzip");

                if (responseFile == "NIBSSClientPortalID")
                {
                    // These four header values may be null when the optional arguments are
                    // omitted.
                    httpClient.DefaultRequestHeaders.Add("ClientId", clientId);
                    httpClient.DefaultRequestHeaders.Add("TerminalId", terminalId);
                    httpClient.DefaultRequestHeaders.Add("SoftwareId", softwareId);
                    httpClient.DefaultRequestHeaders.Add("PortalId", portalID);
                }
                else
                {
                    // In this mode clientId carries the bearer token rather than a client
                    // identifier.
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + clientId);
                }

                // PostAsync returns error statuses as normal responses, so their bodies flow
                // through the same decoding below.
                var response = await httpClient.PostAsync(url, form);

                var apiResponse = await response.Content.ReadAsByteArrayAsync();

                if (responseFile == "NIBSSClientPortalID")
                {
                    return Encoding.UTF8.GetString(apiResponse);
                }
                else
                {
                    // The decoded reply is kept in statusMessage as well as returned.
                    this.statusMessage = this.GunUnZip(apiResponse, "");
                    return this.statusMessage;
                }

            }
            catch (WebException ex)
            {
                byte[] Result = null;
                // This reads the error body from the server's response so it can be decoded in the
                // same way as a normal reply.
                var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8);
                using (var memstream = new MemoryStream())
                {
                    reader.BaseStream.CopyTo(memstream);
                    Result = memstream.ToArray();
                }

                if (responseFile == "NIBSSClientPortalID")
                {
                    return Encoding.UTF8.GetString(Result);

                }
                else
                {
                    string unzippedError = this.GunUnZip(Result, "");
                    bllBase.WriteLog("HttpPostOsbCbsFileRequests", ex.Message + " " + ex.StackTrace + "System Response" + unzippedError, "Error", true, true);
                    return unzippedError;
                }

            }
            catch (Exception ex)
            {
                bllBase.WriteLog("HttpPostOsbCbsFileRequests", ex.Message + " " + ex.StackTrace, "Error", true, true);
                // Any other failure is logged and then rethrown to the caller.
                throw ex;
            }
        }

    }
}
