using System;
using System.Data;
using Veldevio;
using Model;


namespace DAL
{
    /// <summary>
    /// Wraps the client master export routines. The constructor opens a connection in Ldcommon for
    /// the current user. Only Clientexport and dealer2fapsw pass it to DBConnection.Kill. The other
    /// methods leave it open for later calls on the same instance.
    /// </summary>
    public partial class DALClientMasterExport
    {
        string mErr;
        Ldcommon.ldclasslibrary Ldcommon = null;
        Model.modUser CurrUserObj = null;
        public DALClientMasterExport(Model.modUser currUser)
        {

            Ldcommon = new Ldcommon.ldclasslibrary();
          
            CurrUserObj = currUser;
            string initconn = DBConnection.Initconnection(currUser, Ldcommon, "");
        }

        /// <summary>
        /// Passes the open connection to FTApiCallCls along with three values read from web config
        /// and one fixed string. This method does not read gcErrormessage.
        /// </summary>
        public DataTable ClientMasterExp(System.Data.DataTable dt)
        {
            FTApiCall.FTApiCallCls ObjFt = new FTApiCall.FTApiCallCls();
            ObjFt.loConnection = Ldcommon.gcConn;
            return ObjFt.ClientMasterExp(bllBase.WebConfigVal(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2136761)), bllBase.WebConfigVal(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2136780)), bllBase.WebConfigVal(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2136807)), A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2136824), dt);
        }

        /// <summary>
        /// tcOptionType chooses the export. One value runs the registration export in genfunction,
        /// and any other value runs the clientdetail export. Both paths assign both out tables
        /// before returning, and the error check covers either branch.
        /// </summary>
        public DataTable Clientexport(Model.ClientExportParam vParam, string filePath, string fileName1, string fileName2, string fileName3, out DataTable outfileName1, out DataTable dtTable)
        {
            try
            {
                DataTable dt = new DataTable();


                
                DateTime todayDate = DateTime.Today;
                if (vParam.tcOptionType == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2136847))
               {
                    outfileName1 = null;
                    genericfunctions.genfunction genf = new genericfunctions.genfunction();
                    dt = genf.Neatregistrationexport(vParam.entireClient, vParam.ClientCode, vParam.exportDataFor, vParam.IgnoreFirmNumber, vParam.timeSelection, vParam.exportCriteria, vParam.startDate, vParam.endDate, filePath, fileName1, fileName2, Ldcommon, fileName3, vParam.firmSelection, vParam.activeClient, vParam.versionControl, out dtTable);
                    // The out table and the return value are the same DataTable instance, so a
                    // change made through one shows in the other.
                    outfileName1 = dt;
                }
                else
                {
                    clientdetail cli = new clientdetail();


                    dt = cli.Clientexport(vParam.optionSelected, vParam.entireClient, vParam.ClientCode, vParam.internetClient, vParam.exportDataFor, vParam.IgnoreFirmNumber, vParam.timeSelection, vParam.exportCriteria, vParam.startDate, vParam.endDate, filePath, fileName1, fileName2, Ldcommon, out outfileName1, vParam.firmSelection, vParam.activeClient, vParam.versionControl, vParam.autoSurveillance, vParam.spanMargin, vParam.BranchCode, vParam.surveillance, vParam.uccConfirmation, out dtTable, vParam.transactionDate, vParam.globalOnlineClient, vParam.globalOfflineClient, vParam.tnConverttoonline, vParam.tnClientvalidation, vParam.tnMarginexportindicator, vParam.tnUserDefined, fileName3);
                }

                mErr = Ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(mErr))
                    throw new Exception(mErr);
                return dt;
            }
            finally
            {
                DBConnection.Kill(Ldcommon);
            }
        }



        /// <summary>
        /// Errors come back through Ldcommon.gcErrormessage and are rethrown. The connection is not
        /// killed here, so it stays usable on this instance.
        /// </summary>
        public DataTable InvclientParticipantcode(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, Int32 tnIgnoreProvider)
        {
            string errmess = string.Empty;
            DataTable dtAdapter = new DataTable();
            nowprideren.now_prideren_ctclexport npo_cexp = new nowprideren.now_prideren_ctclexport();
            dtAdapter = npo_cexp.InvclientParticipantcode(tcFilepath, Ldcommon, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlPriderenfile, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider);
            errmess = Ldcommon.gcErrormessage;
            if (ErrorHelper.HasError(errmess))
                throw new Exception(errmess);
            return dtAdapter;
        }

        public DataTable InvautoSqroffenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, Int32 tnIgnoreProvider)
        {
            string errmess = string.Empty;
            DataTable dtAdapter = new DataTable();
            nowprideren.now_prideren_ctclexport npo_cexp = new nowprideren.now_prideren_ctclexport();
            // A fixed 0 fills an argument of InvautoSqroffenabled that this method does not expose
            // to its caller.
            dtAdapter = npo_cexp.InvautoSqroffenabled(tcFilepath, Ldcommon, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlPriderenfile, tnTimeselection, tdStartdate, tdEnddate, 0, tnIgnoreProvider);
            errmess = Ldcommon.gcErrormessage;
            if (ErrorHelper.HasError(errmess))
                throw new Exception(errmess);
            return dtAdapter;
        }

        public DataTable Invclientsegmentenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, Int32 tnOnlymodified, Int32 tnIgnoreprovider, Int32 tnIncludeIPO)
        {
            string errmess = string.Empty;
            DataTable dtAdapter = new DataTable();
            nowprideren.now_prideren_ctclexport npo_cexp = new nowprideren.now_prideren_ctclexport();
            // When tnEntireclient is 0, a '%' is appended so the value works as a prefix pattern.
            // For example, "AB" becomes "AB%", and a null becomes "%". Only this method does this.
            // The others pass tcClientlike unchanged.
            tcClientlike = tnEntireclient == 0 ? tcClientlike + '%' : tcClientlike;
            dtAdapter = npo_cexp.Invclientsegmentenabled(tcFilepath, Ldcommon, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlPriderenfile, tnTimeselection, tdStartdate, tdEnddate, tnOnlymodified, tnIgnoreprovider, tnIncludeIPO);
            errmess = Ldcommon.gcErrormessage;
            if (ErrorHelper.HasError(errmess))
                throw new Exception(errmess);
            return dtAdapter;
        }

        public DataTable btstinfo(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcbtstfile, string tcVersionnumber, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, Int32 tnIgnorefirm, bool tlPriderenfile, Int32 tnIgnoreProvider)
        {
            string errmess = string.Empty;
            DataTable dtAdapter = new DataTable();
            nowprideren.now_prideren_ctclexport npo_cexp = new nowprideren.now_prideren_ctclexport();
            // The callee takes its arguments in a different order from this method's own
            // parameters. Match each argument by name when editing, not by position.
            dtAdapter = npo_cexp.btstinfo(Ldcommon, tnEntireclient, tcClientlike, tcFilepath, tnTimeselection, tdStartdate, tdEnddate, tcVersionnumber, tnOnlyactiveclient, tnIgnorefirm, tcFirmfilter, out tcbtstfile, tlPriderenfile, tnIgnoreProvider);
            errmess = Ldcommon.gcErrormessage;
            if (ErrorHelper.HasError(errmess))
                throw new Exception(errmess);
            return dtAdapter;
        }


        public DataTable Nowinactiveclient(string tcFilepath, Int32 tnIgnorefirm, Int32 tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, bool tlPriderenfile, out string tcActivefile, out string tcInactiveclient)
        {
            string errmess = string.Empty;
            DataTable dtAdapter = new DataTable();
            nowprideren.now_prideren_ctclexport npo_cexp = new nowprideren.now_prideren_ctclexport();
            dtAdapter = npo_cexp.Nowinactiveclient(Ldcommon, tcFilepath, tnIgnorefirm, tnEntiredate, tdStartdate, tdEnddate, tlPriderenfile, out tcActivefile, out tcInactiveclient);
            errmess = Ldcommon.gcErrormessage;
            if (ErrorHelper.HasError(errmess))
                throw new Exception(errmess);
            return dtAdapter;
        }

        public DataTable Nowclearassign(string tcFilepath, Int32 tnIgnorefirm, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, Int32 tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, Int32 tnAcrossdealer, bool tlPriderenfile, out string tcNowclexchange)
        {
            string errmess = string.Empty;
            DataTable dtAdapter = new DataTable();
            nowprideren.now_prideren_ctclexport npo_cexp = new nowprideren.now_prideren_ctclexport();
            dtAdapter = npo_cexp.Nowclearassign(Ldcommon, tcFilepath, tnIgnorefirm, tnEntireclient, tcClientlike, tnOnlyactiveclient, tnTimeselection, tdStartdate, tdEnddate, tnAcrossdealer, tlPriderenfile, out tcNowclexchange);
            errmess = Ldcommon.gcErrormessage;
            if (ErrorHelper.HasError(errmess))
                throw new Exception(errmess);
            return dtAdapter;
        }

        /// <summary>
        /// The rethrow keeps only the message, so callers get a plain Exception without the
        /// original type or stack trace. The connection is killed in finally on both success and
        /// failure.
        /// </summary>
        public DataTable dealer2fapsw(string tcFilepath, DateTime tdStartdate, DateTime tdEnddate, int tnOnlyactiveclient, out string tcdealerfile, string tcVersionnumber, bool tlPriderenfile)
        {
            string errmess = string.Empty;
            DataTable dtAdapter = new DataTable();
            try
            {
                nowprideren.now_prideren_ctclexport npo_cexp = new nowprideren.now_prideren_ctclexport();
                dtAdapter = npo_cexp.Dealer2fapassword(Ldcommon, tcFilepath, tdStartdate, tdEnddate, tnOnlyactiveclient, out tcdealerfile, tcVersionnumber, tlPriderenfile);
                errmess = Ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(errmess))
                    throw new Exception(errmess);
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                DBConnection.Kill(Ldcommon);
            }
            return dtAdapter;
        }
    }
}
