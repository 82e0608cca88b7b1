/*
 * Sends one outbound request for beneficiary holdings and returns the response body as text. Proxy
 * settings from configuration are set up first. A Result value containing "https" then selects a
 * WebClient upload whose headers depend on the exchange provider and the exact Result value. Any
 * other Result goes through an HttpClient POST of the supplied bytes. Failures are logged to the
 * BeneficiaryHolding log and mostly rethrown; on the https path the server's error text, when one
 * is returned, becomes the exception message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net;
using System.Net.Security;
using System.Net.WebSockets;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using Model;

namespace BLL
{
    /// <summary>
    /// beneficiary holdings positions class
    /// </summary>
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        #region get_beneficiary_holding
        /// <summary>
        /// Parameters are used by position, not by name: ProxyAddress is the target URL on both
        /// paths, Endpoint is the string body on the https path, and ResponseBytes is the request
        /// body on the HttpClient path.
        /// </summary>
        public async Task<string> SendPostRequest(string Result, ExchangeMember Param, string Credentials, string Endpoint, string ProxyAddress, byte[] ResponseBytes)
        {
            System.Net.WebProxy proxy = null;
            HttpClientHandler clientHandler = new HttpClientHandler();
            string responseText = string.Empty;

            try
            {
                #region proxy setup
                #region proxy
                // A proxy is configured only when both address and port are set. The port goes
                // through Convert.ToInt32, so a non-numeric value throws a FormatException, which
                // the final catch logs and rethrows.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "ProxyAddress")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "ProxyPort")))
                {
                    proxy = new WebProxy(bllBase.WebConfigVal(CurrentUser, "ProxyAddress"), Convert.ToInt32(bllBase.WebConfigVal(CurrentUser, "ProxyPort")))
                    {
                        UseDefaultCredentials = true
                    };

                    // Explicit proxy credentials are used only when both user and password are
                    // present; otherwise the process's default credentials are used.
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "ProxyUser")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "ProxyPassword")))
                        proxy.Credentials = new System.Net.NetworkCredential(bllBase.WebConfigVal(CurrentUser, "ProxyUser"), bllBase.WebConfigVal(CurrentUser, "ProxyPassword"));
                    else
                        proxy.Credentials = CredentialCache.DefaultCredentials;

                    // The same proxy object is later given to the WebClient, so both request paths
                    // go through it.
                    clientHandler.Proxy = proxy;

                    // The proxy password is never written to the log; asterisks stand in for it.
                    bllBase.WriteLog("5", DALGen.String.Debugging + "Proxy:[" + bllBase.WebConfigVal(CurrentUser, "ProxyAddress") + DALGen.String.Space + bllBase.WebConfigVal(CurrentUser, "ProxyPort") + DALGen.String.Space + bllBase.WebConfigVal(CurrentUser, "ProxyUser") + DALGen.String.Space + "****", "BeneficiaryHolding", true, true);
                }
                #endregion
                #endregion

                byte[] requestBytes = Encoding.ASCII.GetBytes(bllBase.WebConfigVal(CurrentUser, DALGen.String.Trustcode2) + DALGen.String.Colon + bllBase.WebConfigVal(CurrentUser, DALGen.String.BankCode2));

                #region ws
                // This is a substring test. A Result containing "https" that matches none of the
                // exact values below gets only the X-Request-ID header, for providers other than
                // the OTP one.
                if (Result.Contains("https"))
                {
                    try
                    {
                        // ServicePointManager settings are static and process-wide, so they also
                        // affect other ServicePointManager-based requests in the process.
                        ServicePointManager.Expect100Continue = true;
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        string bankCode = bllBase.WebConfigVal(CurrentUser, DALGen.String.Trustcode2);
                        string accountNumber = bllBase.WebConfigVal(CurrentUser, DALGen.String.BankCode2);

                        // For this provider, the actor code and password keys replace the trust
                        // code and bank code keys as the Basic credential pair.
                        if (Param.ExchProvider == DALGen.String.EquiteIsk)
                        {
                            bankCode = bllBase.WebConfigVal(CurrentUser, DALGen.String.ActorsCode);
                            accountNumber = bllBase.WebConfigVal(CurrentUser, DALGen.String.ActorsPassordword);
                        }

                        string basicCredential = Convert.ToBase64String(Encoding.UTF8.GetBytes(bankCode + DALGen.String.Colon + accountNumber));

                        DateTime tm = DateTime.Now;
                        // The text is a 14-digit local timestamp, a colon, and a number from 6 to
                        // 999998, since Next's upper bound is exclusive. It is then Base64-encoded
                        // to form the request ID.
                        string requestIdText = tm.ToString("yyyyMMddHHmmss") + ":" + new Random().Next(6, 999999).ToString();
                        string requestId = Convert.ToBase64String(Encoding.UTF8.GetBytes(requestIdText));

                        using (var webClient = new System.Net.WebClient())
                        {
                            if (proxy != null)
                                webClient.Proxy = proxy;

                            // The OTP provider receives the API key from tcMemberId and
                            // Credentials as the raw Authorization value, with no request ID.
                            if (Param.ExchProvider == DALGen.String.EquiteIskOTP)
                            {
                                webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                                webClient.Headers["Api-Key"] = Param.tcMemberId;
                                webClient.Headers["Authorization"] = Credentials;
                            }
                            else
                            {
                                webClient.Headers["X-Request-ID"] = requestId;
                                // An exact "https" gets form encoding and the Basic pair built
                                // above. The two other recognised values get JSON with Credentials
                                // as a bearer token.
                                if (Result == "https")
                                {
                                    webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                                    webClient.Headers["Authorization"] = DALGen.String.BasicSpace + basicCredential;
                                }
                                else if (Result == DALGen.String.HttpsPostSandboxapisafaricom)
                                {
                                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                                    webClient.Headers["Authorization"] = DALGen.String.BearerSpace + Credentials;

                                    // The token itself is masked in the log; only the request ID
                                    // is written in full.
                                    bllBase.WriteLog("5", DALGen.String.BearerSpace + "****", "BeneficiaryHolding", true, true);
                                    bllBase.WriteLog("5", DALGen.String.Dashscruid + requestId, "BeneficiaryHolding", true, true);
                                }
                                else if (Result == DALGen.String.HttpsPostUatapisabincocom)
                                {
                                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                                    webClient.Headers["Authorization"] = DALGen.String.BearerSpace + Credentials;
                                }
                            }
                            bllBase.WriteLog("5", DALGen.String.BodySpace + ProxyAddress, "BeneficiaryHolding", true, true);

                            // UploadString takes the address first and the body second, and posts
                            // by default. Its result is returned directly, so the HttpClient
                            // section below never runs on this path.
                            string responseBody = webClient.UploadString(ProxyAddress, Endpoint);

                            bllBase.WriteLog("5", DALGen.String.ReturnsSpace + responseBody, "BeneficiaryHolding", true, true);
                            return responseBody;
                        }

                    }
                    catch (WebException ex)
                    {
                        var webException = ex;
                        byte[] errorBytes = null;
                        var content = webException.Message + DALGen.String.Space + webException.StackTrace;

                        // Response is null when no reply arrived, such as on a connection failure.
                        // In that case the thrown message is the exception's own message and stack
                        // trace.
                        if (webException.Response != null)
                        {
                            var reader =
                                new StreamReader(webException.Response.GetResponseStream(), Encoding.UTF8);

                            using (var memoryStream = new MemoryStream())
                            {
                                reader.BaseStream.CopyTo(memoryStream);
                                errorBytes = memoryStream.ToArray();
                            }
                            content = Encoding.UTF8.GetString(errorBytes);
                            bllBase.WriteLog("5", DALGen.String.GreaterRSPon + content, "BeneficiaryHolding", true, true);

                            // JSON parsing is tried only when the upper-cased body contains the
                            // error marker. If the first row's Status matches it, the message is
                            // mapped through ResponseStatus and thrown. Otherwise the raw body is
                            // thrown below. These plain Exceptions bypass the outer WebException
                            // handler and are logged again by the final catch.
                            if (content.ToUpper().Contains(DALGen.String.ERROR))
                            {
                                var dataTable = new bllPOAPayin(CurrentUser).JsonStringToDataTable(content);

                                if (dataTable != null && dataTable.Rows.Count > 0 && Convert.ToString(dataTable.Rows[0][DALGen.String.Status]).ToUpper() == DALGen.String.ERROR)
                                    throw new Exception(new bllBankRecoSummary(CurrentUser).ResponseStatus(Convert.ToString(dataTable.Rows[0][DALGen.String.message])));
                                dataTable = null;
                            }

                            reader = null;
                        }

                        bllBase.WriteLog("5", DALGen.String.GreaterRSPon + content, "BeneficiaryHolding", true, true);
                        throw new Exception(content);
                    }
                }
                #endregion

                #region http
                // Reached only when Result does not contain "https".
                var httpClient = new System.Net.Http.HttpClient(clientHandler);
                httpClient.BaseAddress = new Uri(ProxyAddress);

                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));

                if (!string.IsNullOrWhiteSpace(Credentials))
                {
                    // Credentials is used unchanged as the Basic parameter; no encoding is done
                    // here.
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Credentials);
                }
                #endregion

                #region POST
                try
                {
                    #region http_per_call
                    // No content type is set on the body. The status code is not checked, so the
                    // body of a non-success reply is returned the same way as a success body.
                    HttpResponseMessage response = await httpClient.PostAsync(ProxyAddress, new ByteArrayContent(ResponseBytes));
                    byte[] responseBytes = await response.Content.ReadAsByteArrayAsync();
                    responseText = Encoding.UTF8.GetString(responseBytes);
                    #endregion


                    bllBase.WriteLog("5", DALGen.String.ReturnsSpace + responseText, "BeneficiaryHolding", true, true);
                }
                catch (Exception ex)
                {
                    var exception = ex;

                    // After this rethrow, the outer Exception handler logs the same failure a
                    // second time.
                    bllBase.WriteLog("5", exception.Message + DALGen.String.Space + exception.StackTrace, "BeneficiaryHolding", true, true);
                    throw exception;
                }
                #endregion


                // The client is disposed only after the response body has been read and logged.
                httpClient.Dispose(); requestBytes = null; httpClient = null;
            }
            catch (WebException retryWebException)
            {
                // Unlike the final catch, this handler does not throw. It reads the error response
                // body and returns it as the method's result.
                var fallbackBytes = default(byte[]);
                var fallbackReader =
                    new StreamReader(retryWebException.Response.GetResponseStream(), Encoding.UTF8);

                using (var fallbackMemoryStream = new MemoryStream())
                {
                    fallbackReader.BaseStream.CopyTo(fallbackMemoryStream);
                    fallbackBytes = fallbackMemoryStream.ToArray();
                }
                responseText = Encoding.UTF8.GetString(fallbackBytes);


                bllBase.WriteLog("5", retryWebException.Message + DALGen.String.Space + retryWebException.StackTrace + DALGen.String.GreaterRSPon + responseText, "BeneficiaryHolding", true, true);
                return responseText;
            }
            catch (Exception ex)
            {
                // Any other failure, including exceptions thrown from the https error handling
                // above, is logged and rethrown to the caller.
                var fallbackException = ex;

                bllBase.WriteLog("5", fallbackException.Message + DALGen.String.Space + fallbackException.StackTrace, "BeneficiaryHolding", true, true);
                throw fallbackException;
            }

            // Returns the UTF-8 decoded body read on the HttpClient path.
            return responseText;
        }
        #endregion
    }
}
