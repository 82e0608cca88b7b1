/*
 * Checks bllWhatsapp's two ways of sending. SendwhatsApp1 posts a statement notice to the URL held
 * in the WhatsAppUrl setting, and SendWhatsApp posts to a URL it is given. The first test starts
 * an HttpListener at that URL to capture the posted body and answer with success. The second aims
 * at a closed port.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The WhatsApp statement notice (bllWhatsapp): sent to the gateway the host's settings name.</summary>
    [Collection("OracleStandIn")]
    public class WhatsappTests
    {
        [Fact]
        public void StatementNoticeGoesToTheConfiguredGatewayAndReportsTheFailedUpload()
        {
            Given.Prepare();
            // A random port from 20000 to 39999 lowers the chance of clashing with another
            // listener.
            string url = "http://localhost:" + new Random().Next(20000, 40000) + "/whatsapp/";
            global::BLL.ConfigurationManager.AppSettings["WhatsAppUrl"] = url;
            string posted = null;
            using (HttpListener gateway = new HttpListener())
            {
                gateway.Prefixes.Add(url);
                gateway.Start();
                // Serves exactly one request: it stores the posted body, replies with a list
                // holding a Success status and closes the response.
                Task serve = gateway.GetContextAsync().ContinueWith(t =>
                {
                    posted = new StreamReader(t.Result.Request.InputStream).ReadToEnd();
                    byte[] answer = Encoding.UTF8.GetBytes("[{\"status\":\"Success\"}]");
                    t.Result.Response.OutputStream.Write(answer, 0, answer.Length);
                    t.Result.Response.Close();
                });

                string status = new bllWhatsapp(Given.User()).SendwhatsApp1("9800000001", "", "WhatsApp_Estatement", "C1", new DateTime(2026, 4, 30), "Rao");

                // Waits at most five seconds for the request to be served before checking.
                serve.Wait(5000);
                // The gateway answered, but its log and the transfer record's upload fail here.
                Assert.Equal("Whatsapp Error", status);
            }
            // The captured body must hold the mobile number with a +91 prefix, and the client code
            // C1 as the message body.
            Assert.Contains("\"mobile\":\"+919800000001\"", posted);
            Assert.Contains("\"body\":\"C1\"", posted);
        }

        // A gateway that can't be reached gives back the failure's text.
        [Fact]
        public void UnreachableGatewayGivesBackTheFailure()
        {
            Given.Prepare();

            // Port 1 on the loopback address normally has no listener, so the send fails and the
            // method returns the failure's text instead of throwing.
            string status = new bllWhatsapp(Given.User()).SendWhatsApp(bllWhatsapp.WhatsAppMessageType.Text, "http://127.0.0.1:1/whatsapp/", "id", "secret", "9800000001", "Statement sent");

            Assert.False(string.IsNullOrWhiteSpace(status));
        }
    }
}
