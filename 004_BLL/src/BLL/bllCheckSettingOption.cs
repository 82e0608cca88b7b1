/*
 * Runs a set of environment checks for the current user and returns their results packed by
 * Compressor.Execute. getCheckSettingOptions keeps the caller's option list in a field and then
 * calls each selected check. Each check finds options by an exact name literal and writes a
 * status, and sometimes a message, into them, so results travel back through that shared list
 * rather than through return values. The checks cover an upload through the data layer, a mail
 * send to the address stored for the user, an authenticated web upload, required files in the
 * application folder, and a TCP connect, followed by an optional timed wait.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Threading;

namespace BLL
{
  /// <summary>
  /// Each instance is bound to one user object, which supplies config values, database keys and the
  /// data-layer context for every check.
  /// </summary>
  public class bllCheckSettingOption : BllDisposable
  {
        #region SESSION
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObj { get; set; }
        #endregion
        /// <summary>
        /// Every check writes into this list. It is replaced on each call to
        /// getCheckSettingOptions, so concurrent calls on one instance would share it.
        /// </summary>
        private List<Model.modCheckSettingOption> modCheckSettingOptionList = new List<Model.modCheckSettingOption>();

        public bllCheckSettingOption(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Returns vParam with a fixed notice appended. It reads and changes no state and is
        /// separate from the private parameterless overload that checks files.
        /// </summary>
        public string CheckingDependencies(string vParam)
        {
            string str = vParam + @"您轉宣告之格式為舊版1.26格式，在有上傳記錄狀況下，註冊本實體不允許轉備存";
            return str;
        }
        /// <summary>
        /// settingoptions[0] is read whatever the flags are, so the list must hold at least one
        /// element. The checks run in the order written, each one blocking, and the whole call
        /// returns only after all of them.
        /// </summary>
        public Model.clsZipFile getCheckSettingOptions(List<Model.modCheckSettingOption> settingoptions, bool FtpPath
          , bool Email, bool SeverMapPath, bool WCFDuplexService, bool WCFService, bool AppDependencies, bool PortNo)
        {
            // The field points at the caller's own list object, so statuses set by the checks are
            // also visible to the caller.
            modCheckSettingOptionList = settingoptions; //參數讓其他函式使用
            if (FtpPath) CheckingFtp();
            if (Email) CheckingEmail();
            // The upload target is the relative "DealerProfiles/" folder. The user name and
            // password come from web config under the current user.
            if (SeverMapPath) CheckingServerFile(@"DealerProfiles/", bllBase.WebConfigVal(CurrUserObj, "FileServerUser"), bllBase.WebConfigVal(CurrUserObj, "FileServerPass"));
            if (AppDependencies) CheckingDependencies();
            // The port comes from the ServerPort config value. This conversion runs outside any
            // try, so a non-numeric value throws out of this method.
            if (PortNo) CheckingConn(settingoptions[0].DomainHost, Convert.ToInt32(bllBase.WebConfigVal(CurrUserObj, "ServerPort"))); //2019-10-25
            // ConnTime counts minutes, and any positive value triggers the wait test. Its result
            // goes only into the first element's ConnResponse, and both branches return the same
            // packed list.
            if (settingoptions[0].ConnTime > 0)
            {
                settingoptions[0].ConnResponse = TestConnection(settingoptions[0].ConnTime);
                return Compressor.Execute(modCheckSettingOptionList, true, false, "");
            }
            return Compressor.Execute(modCheckSettingOptionList, true, false, "");
        }

        /// <summary>
        /// Writes a history record, blocks the calling thread for vConnTime minutes, then writes a
        /// second record. It returns ILib.SysMessage.Normal if both writes succeed, or error text
        /// with the stack trace if either fails.
        /// </summary>
        private string TestConnection(int vConnTime)
        {
            string msg = "";
            try
            {
                DAL.dalLDClassLibrary dal = new DAL.dalLDClassLibrary(CurrUserObj);
                dal.OptionHistory("WriteTestTime", "準備等待" + vConnTime.ToString() + "分鐘" + " 當下時間:" + DateTime.Now.ToString(), 9999, Environment.MachineName, "", "", 0, true, 1);
                // The delay is in milliseconds, so a vConnTime of 3 gives 60000 × 3 = 180000 ms,
                // which is three minutes.
                Thread.Sleep(60000 * vConnTime);
                dal.OptionHistory("WriteTestTime", "等待" + vConnTime.ToString() + "分鐘" + " 當下時間:" + DateTime.Now.ToString(), 9999, Environment.MachineName, "", "", 0, true, 1);
                msg = ILib.SysMessage.Normal;
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("TestConnectionError", ex.Message + "\r\n" + ex.StackTrace, string.Empty, true, true);
                msg = "目前連線狀態有異常，錯誤訊息:" + ex.Message + "\r\n" + ex.StackTrace;
            }
            return msg;
        }

        /// <summary>
        /// Uploads sendchecksave.tmp from the application base directory through the data layer. On
        /// success the matching option is set to Normal and its message is cleared.
        /// </summary>
        private void CheckingFtp()
        {
            try
            {
                string tmpfilename = "sendchecksave.tmp";
                string TestFilePath = AppDomain.CurrentDomain.BaseDirectory + tmpfilename;
                DAL.dalLDClassLibrary dal = new DAL.dalLDClassLibrary(CurrUserObj);
                dal.Serverfileupload(TestFilePath);
                modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "FTP可否傳送")
                  .ToList()
                  .ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.Normal; modCheckSettingOption.cSettingOptionsMessage = ""; });
            }
            catch (Exception ex)
            {
                // The inner exception's message and stack are added only when one exists. Reading
                // it unconditionally would throw a NullReferenceException inside the catch.
                if (ex.InnerException == null)
                {
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "FTP可否傳送")
                      .ToList()
                      .ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = ex.Message + Environment.NewLine + ex.StackTrace; });
                }
                else
                {
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "FTP可否傳送")
                      .ToList()
                      .ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace; });
                }
            }
        }

        /// <summary>
        /// Uploads the same temp file to the given server folder with the supplied credentials. The
        /// matching option is marked No_Updated before the attempt and becomes Normal only after
        /// UploadFile returns.
        /// </summary>
        private void CheckingServerFile(string cFileServer, string cFileUser, string cFilePass)
        {
            string cFile = "sendchecksave.tmp";
            try
            {
                modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "網段傳送檢查")
                  .ToList()
                  .ForEach(modCheckSettingOption => modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.No_Updated);
                WebClient cWeb = new WebClient();
                cWeb.Credentials = new NetworkCredential(cFileUser, cFilePass);
                // Guarantees one separator, so "DealerProfiles" and "DealerProfiles/" both yield
                // "DealerProfiles/sendchecksave.tmp".
                if (!cFileServer.EndsWith("/")) cFileServer += "/";
                cWeb.UploadFile(cFileServer + cFile, AppDomain.CurrentDomain.BaseDirectory + cFile);
                modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "網段傳送檢查")
                  .ToList()
                  .ForEach(modCheckSettingOption => modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.Normal);
            }
            catch (Exception ex)
            {
                if (ex.InnerException == null)
                {
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "網段傳送檢查")
                      .ToList()
                      .ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = ex.Message + Environment.NewLine + ex.StackTrace; });
                }
                else
                {
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "網段傳送檢查")
                      .ToList()
                      .ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace; });
                }
            }
        }

        /// <summary>
        /// Looks up the address stored for this user and firm and sends a test mail to it. A
        /// missing row or a blank address sets the option to ErrorMessage with an empty message and
        /// skips the send.
        /// </summary>
        private void CheckingEmail()
        {
            try
            {
                string cDelaerMail = string.Empty;
                // Both values go through SqlQuote, so a quote inside them is doubled rather than
                // ending the string literal.
                string VerSql = @"SELECT cDealerEMail FROM dbo.tDealerMaster Where cDealerCode ='" + SqlQuote(CurrUserObj.UserName) + @"' and cFirmNumber ='" + SqlQuote(CurrUserObj.FirmNumber) + @"' ";
                DAL.dalLDClassLibrary dal = new DAL.dalLDClassLibrary(CurrUserObj);
                DataTable dt = dal.LD_DataTable(VerSql, true);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first column of the first row is used if several rows match.
                    cDelaerMail = Convert.ToString(dt.Rows[0][0]);
                }
                if (string.IsNullOrWhiteSpace(cDelaerMail))
                {
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "可否發Email").ToList().ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = ""; });
                }
                else
                {
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "可否發Email").ToList().ForEach(modCheckSettingOption => modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.No_Updated);
                    string hdEmail = cDelaerMail;
                    // No host or sender is set here, so SmtpClient and MailMessage take them from
                    // the application's mail configuration.
                    SmtpClient smtpClient = new SmtpClient();
                    MailMessage msg = new MailMessage();
                    msg.To.Add(hdEmail);
                    msg.IsBodyHtml = true;
                    msg.Body = "Cyrilin Email 可否發送正常";
                    smtpClient.Send(msg);
                    // Normal is set only after Send returns. A send failure leaves the earlier
                    // No_Updated until the catch replaces it with ErrorMessage.
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "可否發Email").ToList().ForEach(modCheckSettingOption => modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.Normal);

                }
            }
            catch (Exception ex)
            {
                if (ex.InnerException == null)
                {
                  modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "可否發Email").ToList().ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = ex.Message + Environment.NewLine + ex.StackTrace; });
                }
                else
                {
                  modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "可否發Email").ToList().ForEach(modCheckSettingOption =>
                  {
                      modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage;
                      modCheckSettingOption.cSettingOptionsMessage = ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace;
                  });
                }
            }
        }

        /// <summary>
        /// Turns the value into text and doubles every single quote, so O'Neil becomes O''Neil. A
        /// null result becomes an empty string.
        /// </summary>
        private static string SqlQuote(object vValue)
        {
            return (Convert.ToString(vValue) ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Checks that each listed file exists in the application base directory. Missing names are
        /// gathered one per line into the option's message.
        /// </summary>
        private void CheckingDependencies()
        {
            string[] SysFile = { "App_Code.dll", "SharpZipLib.Silverlight4.dll", "Newtonsoft.Json.dll", "WebStats.dll"
                ,"System.Memory.dll","System.Buffers.dll", "System.Numerics.Vectors.dll", "preview.dll", "niso8583.dll"
                ,"System.Runtime.CompilerServices.Unsafe.dll","DocumentFormat.OpenXml.dll", "DevExpress.Data.v22.1.dll", "DevExpress.Docs.v22.1.Core.dll"
                , "DevExpress.Printing.v22.1.Core.dll", "DevExpress.RichEdit.v22.1.Core.dll", "DevExpress.Utils.v22.1.dll", "DevExpress.Xpf.Printing.v22.1",
                "DevExpress.XtraBars.v22.1.dll", "DevExpress.XtraCharts.v22.1.dll", "DevExpress.XtraCharts.v22.1.UI.dll",
                "DevExpress.XtraEditors.v22.1.dll", "DevExpress.XtraGrid.v22.1.dll", "DevExpress.XtraLayout.v22.1.dll", "DevExpress.XtraNavBar.v22.1.dll",
                "DevExpress.XtraPrinting.v22.1.dll", "DevExpress.XtraReports.v22.1.dll", "DevExpress.XtraReports.v22.1.Extensions.dll",
                "DevExpress.XtraRichEdit.v22.1.dll", "DevExpress.XtraTreeList.v22.1.dll", "NSE_API.dll", "itextsharp.dll"
            };
            string DependenciesNotExist = string.Empty;
            foreach (string mdll in SysFile)
            {
                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + mdll)) DependenciesNotExist = DependenciesNotExist + mdll + Environment.NewLine;
            }
            // An empty collection means every file was found. Otherwise the message lists only the
            // missing names, for example "itextsharp.dll" followed by a newline.
            if (string.IsNullOrWhiteSpace(DependenciesNotExist))
            {
                modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "應用程式相依性檢查").ToList().ForEach(modCheckSettingOption => modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.Normal);
            }
            else
            {
                modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "應用程式相依性檢查").ToList().ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = DependenciesNotExist; });
            }
        }
        /// <summary>
        /// Tries a TCP connect to the host and port with a 30-second limit, and sets the matching
        /// option from the outcome.
        /// </summary>
        private void CheckingConn(string vDomainHost, int vDomainPort)
        {
            try
            {
                using (var tcpClient = new TcpClient())
                {
                    var result = tcpClient.BeginConnect(vDomainHost, vDomainPort, null, null); //建立TCPClient物件後，呼叫 TcpClient.BeginConnect 方法開始非同步連線要求，client與server 進行3向交握。
                    var connected = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)); //等待最多30秒取得回應，客戶端在這裡卡住，convert to synchronous
                    if (!connected) //if timeout is true 
                    {
                        modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "是否和電文服務器連線").ToList().ForEach(modCheckSettingOption => modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage);
                    }
                    // A failed connect shows up as an exception from EndConnect, so refused or
                    // unreachable hosts end up in the catch below.
                    tcpClient.EndConnect(result);
                }
            }
            catch (Exception ex)
            {
                if (ex.InnerException == null)
                {
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "是否和電文服務器連線").ToList().ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = ex.Message + Environment.NewLine + ex.StackTrace; });
                }
                else
                {
                    modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "是否和電文服務器連線").ToList().ForEach(modCheckSettingOption => { modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.ErrorMessage; modCheckSettingOption.cSettingOptionsMessage = ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace; });
                }
                // Returning here keeps the Normal assignment below from overwriting the error just
                // recorded.
                return;
            }
            // This line is reached only when EndConnect returned without throwing.
            modCheckSettingOptionList.Where(x => x.cSettingOptionsName == "是否和電文服務器連線").ToList().ForEach(modCheckSettingOption => modCheckSettingOption.cSettingOptionsStatus = ILib.SysMessage.Normal);
        }
    }
}
