/*
 * Runs client master exports, bank-detail exports and several client and dealer exports by handing
 * the shared llbDatabase connection object, which the constructor opens for the given user, to
 * external export classes. After each export call, the method reads llbDatabase.gcErrormessage and
 * throws it as an Exception when ErrorHelper.HasError reports a problem. getBankDetils,
 * Clientexport and dealer2fapsw pass llbDatabase to DBConnection.Kill in a finally block, and
 * nothing here calls Initconnection again, so later calls on that instance get the same object
 * after Kill. setDirectLimit works differently: it looks up the client, gets a group ID from a
 * second database, and sends an ad hoc limit request through FTApiCall.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;



namespace DAL
{
    public partial class DALClientMasterExport : DalDispose
    {
        /// <summary>
        /// Holds the last gcErrormessage read by getBankDetils and Clientexport; the other export
        /// methods declare a local of the same name, so they do not set this field.
        /// </summary>
        private string lcError = null;
        /// <summary>
        /// Connection and context object that every export class receives; its gcErrormessage is
        /// the only way those classes report failure back to this code.
        /// </summary>
        private Ldcommon.ldclasslibrary llbDatabase = null;
        /// <summary>
        /// Supplies the firm number, data string and per-user config lookups used by setDirectLimit
        /// and the three-table ClientMasterExp.
        /// </summary>
        private Model.modUser LUser = null;

        /// <summary>
        /// The connection string returned by Initconnection is discarded; all later work depends on
        /// the state Initconnection leaves in llbDatabase.
        /// </summary>
        public DALClientMasterExport(Model.modUser currUser)
        {
            llbDatabase = new Ldcommon.ldclasslibrary();
            LUser = currUser;
            string lcConnstring = DBConnection.Initconnection(currUser, llbDatabase, "");
        }

        /// <summary>
        /// Fetches bank details with tnEntireclient fixed at 0 and the export criterion passed
        /// through. Any error text in gcErrormessage is rethrown, and the finally block kills the
        /// connection and disposes the exporter whether or not that happens.
        /// </summary>
        public DataTable getBankDetils(string tcClientcode, string tcExportcriteria, Model.ClientExportParam vParam)
        {
            DataTable dt = new DataTable();
            int tnEntireclient = 0;

            var objBank = new Veldevio.clientdetail();
            try
            {
                dt = objBank.getbankdetails(llbDatabase, tnEntireclient, tcClientcode, 0, vParam.startDate, vParam.endDate, "", tcExportcriteria);
                lcError = llbDatabase.gcErrormessage;
                // The error is read from the connection object and not from the return value, so a
                // table can come back together with an error message and still be discarded by the
                // throw.
                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }
                return dt;
            }
            finally
            {
                // Kill runs before Dispose, and both run on the throw path as well as the success
                // path.
                DBConnection.Kill(llbDatabase);
                objBank.Dispose();
                objBank = null;
            }
        }

        /// <summary>
        /// Ignores llbDatabase and builds a separate Enterprise Library Database from the three
        /// supplied credentials. It returns an empty string when the client code matches no row.
        /// </summary>
        public string GetGroupIDDetails(string vRakshakUserName, string vRakshakUserPassword, string vRakshakDatstring, string vClientCode)
        {
            string lcError = string.Empty;
            string GroupID = string.Empty;
            var loSQl = new StringBuilder();

            loSQl.Append("select");
            // Falls back to GR_ID when Group_id is 0: Group_id 0 with GR_ID 57 yields 57, and
            // Group_id 12 yields 12 whatever GR_ID holds.
            loSQl.Append(" Case When cd.Group_id = 0 Then cd.GR_ID Else cd.Group_id End as GroupID ");
            loSQl.Append(" from ClientDetails cd");
            loSQl.Append(" Where cd.Client_code = @ClientCode");

            DataSet loDS = new DataSet();

            System.Data.Common.DbCommand loCmd = null;

            Microsoft.Practices.EnterpriseLibrary.Data.Database loDb = DBConnection.GetDatabase(new Model.modUser() { UserName = vRakshakUserName, Password = vRakshakUserPassword, DataString = vRakshakDatstring });

            Microsoft.Practices.EnterpriseLibrary.Data.Database loLdDb = loDb;

            loCmd = loLdDb.GetSqlStringCommand(loSQl.ToString());
            // The client code is bound as a parameter and is not concatenated into the SQL text.
            loLdDb.AddInParameter(loCmd, "@ClientCode", DbType.String, vClientCode);

            loDS = loLdDb.ExecuteDataSet(loCmd);
            // Only the first matching row is read; a DBNull GroupID becomes an empty string
            // through Convert.ToString.
            if (loDS != null && loDS.Tables.Count > 0 && loDS.Tables[0].Rows.Count > 0) GroupID = Convert.ToString(loDS.Tables[0].Rows[0]["GroupID"]);

            return GroupID;
        }

        /// <summary>
        /// Returns the text from LimitRequest, "Provide Client Code" when the ClientCode config
        /// value is blank, or, on any exception, the message plus stack trace, which is also
        /// written to a log file. It never throws to the caller.
        /// </summary>
        public string setDirectLimit(string ClientCode, double AdHocLimit)
        {
            string sRtnmsg = "Success";

            try
            {
                System.Data.DataTable dtLinksetting = new System.Data.DataTable();
                // Links.xml must exist under the application's physical path; if reading it fails,
                // control goes straight to the catch block and no limit request is sent.
                dtLinksetting.ReadXml(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "Links.xml");

                string FirmNo = LUser.FirmNumber;
                string FinancialYear = LUser.FinancialYear;
                string selectedSeriesList = "";
                string dataString = LUser.DataString;

                System.Data.DataTable dtCacheObject = new System.Data.DataTable();

                string sUrl = bllBase.WebConfigVal(LUser, "ssourl");
                string sClientCode1 = bllBase.WebConfigVal(LUser, "ClientCode");
                string sboProductCode = bllBase.WebConfigVal(LUser, "ProductCode");
                string sUserID = bllBase.WebConfigVal(LUser, "UserID");
                string sPassword = bllBase.WebConfigVal(LUser, "Password");

                dtCacheObject = new System.Data.DataTable();

                // The history entry is written before the config check below, so it is recorded
                // even when the method returns "Provide Client Code".
                new dalLDClassLibrary(LUser).OptionHistory("cacheobject", "RefreshCeases", 2023, "DateAsOn", "", "", 0, true, 1);

                string UserName = bllBase.WebConfigVal(LUser, "RakshakUserName");
                string UserPassword = bllBase.WebConfigVal(LUser, "RakshakUserPassword");
                string RakshakData = sUrl;

                string sClientCode = "XXXXXXXX";
                string sNSEPi = "";
                short sPlantId = 3;

                if (string.IsNullOrWhiteSpace(sClientCode1))
                {
                    return "Provide Client Code";
                }

                string[] SegmentList = sClientCode1.Split(',');
                int iRtnValue = 0;
                string prmClientCode = ClientCode;
                string prmClientId = "";
                string prmClientName = "";
                string prmMobileNoECN = "INMLLQS";
                int buySellFlag = 0;
                string GroupId = string.Empty;

                // Doubles single quotes so the code stays inside its SQL string literal, for
                // example O'Neil becomes O''Neil.
                string lcSafeClientCode = (ClientCode ?? "").Replace("'", "''");
                // Matches the client within the user's firm when it is Active or has an online
                // transaction date; column 0 is client_id and column 2 is group_id.
                System.Data.DataTable dtClient = new dalLDClassLibrary(LUser).LD_DataTable("select client_id,Active_Inactive,group_id from clientdetails where Firm_Number=" + FirmNo + " and Client_code='" + lcSafeClientCode + "' and (Active_Inactive='Active' or online_transaction_Date is not null)", true);

                // With no matching row, GroupId stays empty and is still sent to LimitRequest.
                if (dtClient != null && dtClient.Rows.Count > 0)
                {
                    sNSEPi = Convert.ToString(dtClient.Rows[0][0]);
                    GroupId = Convert.ToString(dtClient.Rows[0][2]);
                }

                FTApiCall.FTApiCallCls ftapicls = new FTApiCall.FTApiCallCls();

                // Reuses the constructor's connection, and this method does not kill it.
                ftapicls.loConnection = llbDatabase.gcConn;
                string tcCommandType = "ClientAdhocLimit";
                // The whole comma-separated ClientCode config value is sent as the segment code.
                string tcSegmentCode = sClientCode1;
                // The group ID from GetGroupIDDetails fills the mobile-number argument; it is read
                // with the Rakshak user name and password, with the ssourl config value as the
                // data string.
                string tcMobileNo = GetGroupIDDetails(UserName, UserPassword, RakshakData, ClientCode);
                double tnAdhocLimit = AdHocLimit;

                // The API's reply replaces the initial "Success" and becomes the caller's result.
                sRtnmsg = ftapicls.LimitRequest(sboProductCode, sUserID, sPassword, tcCommandType, GroupId, tcSegmentCode, tcMobileNo, tnAdhocLimit);
                ftapicls = null;
            }
            catch (Exception ex)
            {
                // ex.StackTrace is included, so the returned string can run to many lines.
                sRtnmsg = "Message :" + Environment.NewLine + "" + ex.Message.ToString() + "" + ex.StackTrace.ToString();
                bllBase.FileWrite("Limit update for COBO", sRtnmsg);

                return sRtnmsg;
            }

            return sRtnmsg;
        }

        /// <summary>
        /// Sends the per-user ProductCode, UserID and Password config values with the fixed command
        /// type "ClientAdhocLimit", plus OptionType and the bank table; the connection is left
        /// open.
        /// </summary>
        public DataTable ClientMasterExp(DataTable dt, string OptionType, DataTable dtBank)
        {
            FTApiCall.FTApiCallCls ObjRefEntity = new FTApiCall.FTApiCallCls();
            ObjRefEntity.loConnection = llbDatabase.gcConn;
            return ObjRefEntity.ClientMasterExp(bllBase.WebConfigVal(LUser, "ProductCode"), bllBase.WebConfigVal(LUser, "UserID"), bllBase.WebConfigVal(LUser, "Password"), "ClientAdhocLimit", dt, OptionType, dtBank);
        }

        /// <summary>
        /// With option "SHM", outfileName1 is the returned grid itself. Every other option goes
        /// through Veldevio, which fills it. Both out parameters are set on either path.
        /// </summary>
        public DataTable Clientexport(Model.ClientExportParam vParam, string filePath, string fileName1, string fileName2, string fileName3, out DataTable outfileName1,out DataTable dtTable)
        {
            // The finally block below kills the connection on both option paths and when an
            // exception is thrown.
            try
            {
                DataTable tblGrid = new DataTable();
                DateTime date = System.DateTime.Today;

                if (vParam.tcOptionType == "SHM")
                {
                    outfileName1 = null;
                    var objneat = new genericfunctions.genfunction();
                    // The Neat export writes to filePath using fileName1 to fileName3 and returns
                    // the second table through dtTable.
                    tblGrid = objneat.Neatregistrationexport(vParam.entireClient, vParam.ClientCode, vParam.exportDataFor, vParam.IgnoreFirmNumber, vParam.timeSelection, vParam.exportCriteria,
                                                                        vParam.startDate, vParam.endDate, filePath, fileName1, fileName2, llbDatabase, fileName3,vParam.firmSelection, vParam.activeClient, vParam.versionControl, out dtTable);
                    outfileName1= tblGrid;
                }
                else
                {
                    var objBank = new Veldevio.clientdetail();
                    // Most filters come from vParam; the literals 1 and 0 go to fixed positions
                    // and do not vary per call.
                    tblGrid = objBank.Clientexport(vParam.optionSelected, vParam.entireClient, vParam.ClientCode, vParam.internetClient, vParam.exportDataFor, vParam.IgnoreFirmNumber, vParam.timeSelection, vParam.exportCriteria,
                                                                   vParam.startDate, vParam.endDate, filePath, fileName1, fileName2, llbDatabase, out outfileName1, vParam.firmSelection, vParam.activeClient, vParam.versionControl,
                                                                   vParam.autoSurveillance, vParam.spanMargin, vParam.BranchCode, vParam.surveillance, vParam.uccConfirmation, out dtTable,
                                                                   vParam.transactionDate, vParam.globalOnlineClient, vParam.globalOfflineClient, vParam.tnConverttoonline, vParam.tnClientvalidation, vParam.tnMarginexportindicator,
                                                               vParam.tnUserDefined, fileName3, 1, vParam.tnUserdefined1, 0, vParam.tnSecurityPOA, vParam.tnCheckKRAstaus, vParam.tnIgnorepanstatusforMCX,vParam.tnIncludeslbm);
                    // Dispose is reached only when the export returns normally; a throw skips it
                    // and goes to the finally.
                    objBank.Dispose();
                    objBank = null;

                }

                // Both option paths share this error check, so an SHM export can also fail through
                // gcErrormessage.
                lcError = llbDatabase.gcErrormessage;

                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }
                return tblGrid;
            }
            finally
            {
                DBConnection.Kill(llbDatabase);
            }
        }

        /// <summary>
        /// Forwards to the CTCL exporter, returns the export file name through tcProductfile,
        /// throws on error text and leaves the connection open.
        /// </summary>
        public DataTable InvclientParticipantcode(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreProvider)
        {
            string lcError = string.Empty;
            DataTable dttable = new DataTable();
            var objBank = new nowprideren.now_prideren_ctclexport();
            dttable = objBank.InvclientParticipantcode(tcFilepath, llbDatabase, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlPriderenfile, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider);

            lcError = llbDatabase.gcErrormessage;

            if (ErrorHelper.HasError(lcError)) throw new Exception(lcError);
            return dttable;
        }

        public DataTable InvautoSqroffenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreProvider)
        {
            string lcError = string.Empty;
            DataTable dttable = new DataTable();
            var objBank = new nowprideren.now_prideren_ctclexport();
            // Unlike InvclientParticipantcode, this call passes an extra literal 0 before
            // tnIgnoreProvider.
            dttable = objBank.InvautoSqroffenabled(tcFilepath, llbDatabase, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlPriderenfile, tnTimeselection, tdStartdate, tdEnddate, 0, tnIgnoreProvider);

            lcError = llbDatabase.gcErrormessage;

            if (ErrorHelper.HasError(lcError)) throw new Exception(lcError);
            return dttable;
        }

        /// <summary>
        /// Chooses the exporter by an exact, case-sensitive match on tcFilepath, so "CUSPAB_I.TXT"
        /// falls through to the default branch. Every branch writes to bllBase.getDownloadPath()
        /// instead of tcFilepath.
        /// </summary>
        public DataTable Invclientsegmentenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnIncludeIPO)
        {
            string lcError = string.Empty;
            DataTable dttable = new DataTable();

            if (tcFilepath == "CUSPAB_I.txt")
            {
                var objBank = new Cumballa.Cumballa_ctclexport();
                // When tnEntireclient is 0 the client filter becomes a prefix pattern, for example
                // "AB1" becomes "AB1%"; the first three branches do not pass tcClientlike on.
                tcClientlike = tnEntireclient == 0 ? tcClientlike + "%" : tcClientlike;
                // This branch uses only the dates and version number; the client, firm and
                // time-selection filters are not passed.
                dttable = objBank.Cuspabalance(bllBase.getDownloadPath(), llbDatabase, out tcProductfile, tcVersionnumber, tdStartdate, tdEnddate);
            }
            else if (tcFilepath == "CUACDO_I.TXT") // CUMBALLA ACTIVE AND DORMANT CLIENT EXPORT
            {
                var objBank = new Cumballa.Cumballa_ctclexport();
                tcClientlike = tnEntireclient == 0 ? tcClientlike + "%" : tcClientlike;
                dttable = objBank.Activedormant(bllBase.getDownloadPath(), llbDatabase, tcFirmfilter, out tcProductfile, tcVersionnumber, tdStartdate, tdEnddate);
            }
            else if (tcFilepath == "BROKER_I.TXT") // CUMBALLA Brokerage Report Export
            {
                var objBank = new Cumballa.Cumballa_ctclexport();
                tcClientlike = tnEntireclient == 0 ? tcClientlike + "%" : tcClientlike;
                dttable = objBank.Brokerage(bllBase.getDownloadPath(), llbDatabase, out tcProductfile, tcVersionnumber);
            }
            else if (tcFilepath == "BROKER_RET.TXT")
            {
                var objBank = new Cumballa.Cumballa_ctclexport();
                tcClientlike = tnEntireclient == 0 ? tcClientlike + "%" : tcClientlike;
                // The BROKER_RET branch passes neither tlPriderenfile nor tnIncludeIPO.
                dttable = objBank.Invclientsegmentenabled(bllBase.getDownloadPath(), llbDatabase, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber,
                                                                                     tnTimeselection, tdStartdate, tdEnddate, tnOnlymodified, tnIgnoreprovider);
            }
            else
            {
                var objBank = new nowprideren.now_prideren_ctclexport();
                tcClientlike = tnEntireclient == 0 ? tcClientlike + "%" : tcClientlike;
                dttable = objBank.Invclientsegmentenabled(bllBase.getDownloadPath(), llbDatabase, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlPriderenfile,
                                                                                 tnTimeselection, tdStartdate, tdEnddate, tnOnlymodified, tnIgnoreprovider, tnIncludeIPO);
            }

            // Every branch reports through the same connection object, so this single check covers
            // all five exporters.
            lcError = llbDatabase.gcErrormessage;

            // The Prideren export reports a good run as "Processed Record Count: " and the count.
            if (!lcError.StartsWith("Processed Record Count: ") && ErrorHelper.HasError(lcError)) throw new Exception(lcError);
            return dttable;
        }
        /// <summary>
        /// The exporter takes llbDatabase first and tcFilepath after tcClientlike, a different
        /// order from this method's own parameters.
        /// </summary>
        public DataTable btstinfo(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcbtstfile, string tcVersionnumber, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirm, bool tlPriderenfile, int tnIgnoreProvider)
        {
            string lcError = string.Empty;
            DataTable dttable = new DataTable();
            var objBank = new nowprideren.now_prideren_ctclexport();
            dttable = objBank.btstinfo(llbDatabase, tnEntireclient, tcClientlike, tcFilepath, tnTimeselection, tdStartdate, tdEnddate, tcVersionnumber, tnOnlyactiveclient, tnIgnorefirm, tcFirmfilter, out tcbtstfile, tlPriderenfile, tnIgnoreProvider);

            lcError = llbDatabase.gcErrormessage;

            if (ErrorHelper.HasError(lcError)) throw new Exception(lcError);
            return dttable;
        }

        /// <summary>
        /// Returns the active and inactive export file names through the two out parameters; the
        /// connection is left open.
        /// </summary>
        public DataTable Nowinactiveclient(string tcFilepath, int tnIgnorefirm, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, bool tlPriderenfile, out string tcActivefile, out string tcInactiveclient)
        {
            string lcError = string.Empty;
            DataTable dttable = new DataTable();
            var objBank = new nowprideren.now_prideren_ctclexport();
            dttable = objBank.Nowinactiveclient(llbDatabase, tcFilepath, tnIgnorefirm, tnEntiredate, tdStartdate, tdEnddate, tlPriderenfile, out tcActivefile, out tcInactiveclient);

            lcError = llbDatabase.gcErrormessage;

            if (ErrorHelper.HasError(lcError)) throw new Exception(lcError);
            return dttable;
        }

        /// <summary>
        /// tnAcrossdealer is passed straight through, and the exchange file name comes back through
        /// tcNowclexchange.
        /// </summary>
        public DataTable Nowclearassign(string tcFilepath, int tnIgnorefirm, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnAcrossdealer, bool tlPriderenfile, out string tcNowclexchange)
        {
            string lcError = string.Empty;
            DataTable dttable = new DataTable();
            var objBank = new nowprideren.now_prideren_ctclexport();
            dttable = objBank.Nowclearassign(llbDatabase, tcFilepath, tnIgnorefirm, tnEntireclient, tcClientlike, tnOnlyactiveclient, tnTimeselection, tdStartdate, tdEnddate, tnAcrossdealer, tlPriderenfile, out tcNowclexchange);

            lcError = llbDatabase.gcErrormessage;

            if (ErrorHelper.HasError(lcError)) throw new Exception(lcError);
            return dttable;
        }

        /// <summary>
        /// The only export here that wraps its work in try, catch and finally; the connection is
        /// killed whether or not it succeeds.
        /// </summary>
        public DataTable dealer2fapsw(string tcFilepath, DateTime tdStartdate, DateTime tdEnddate, int tnOnlyactiveclient, out string tcdealerfile, string tcVersionnumber, bool tlPriderenfile)
        {
            string lcError = string.Empty;
            DataTable dttable = new DataTable();

            try
            {
                var objBank = new nowprideren.now_prideren_ctclexport();
                dttable = objBank.Dealer2fapassword(llbDatabase, tcFilepath, tdStartdate, tdEnddate, tnOnlyactiveclient, out tcdealerfile, tcVersionnumber, tlPriderenfile);

                lcError = llbDatabase.gcErrormessage;

                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message, so the caller loses the original exception
                // type and stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(llbDatabase);
            }
            // Reached only after the finally block has already passed llbDatabase to Kill.
            return dttable;
        }
    }
}
