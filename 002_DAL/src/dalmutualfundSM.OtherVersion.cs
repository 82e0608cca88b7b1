/*
 * Data access for a set of report and export screens. Most public methods call
 * dalLDClassLibrary.OptionHistory with keys from Resources.AppMessage, then hand the work to a
 * helper library together with the ldclasslibrary built and passed to Initconnection in the
 * constructor. Helpers signal failure by leaving text in ldobj.gcErrormessage; each caller reads
 * it back and throws an Exception with that text when ErrorHelper.HasError accepts it.
 * getMFscripexchange alone runs SQL itself, joining five resource strings and executing them on
 * the Database taken in the constructor. No method here passes ldobj to DBConnection.Kill, so the
 * same ldobj serves every call on one instance.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
public class dalmutualfundSM
    {
        /// <summary>
        /// Set once in the constructor and used only by getMFscripexchange.
        /// </summary>
        Database _database;
        string gcErrorMessage;
        private modUser _currUserObj;
        /// <summary>
        /// Shared helper object: every helper call receives it and every error check reads its
        /// gcErrormessage.
        /// </summary>
        ldclasslibrary ldobj = null;
        public dalmutualfundSM(modUser vCurrUserObj)
        {
            // CurrUserObj is set first because both DBHelper.GetDatabase and Initconnection read
            // it. The string Initconnection returns is not checked.
            this.CurrUserObj = vCurrUserObj;this._database = DBHelper.GetDatabase(CurrUserObj);ldobj = new ldclasslibrary();string sRetVal = DBConnection.Initconnection(this.CurrUserObj, ldobj, "");
        }
        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        /// <summary>
        /// Returns a resource string; nothing is read from the database.
        /// </summary>
        public string DirPath()
        {
            return Resources.AppMessage.MsgCCode_DirPath;
        }
        private GetDirPath GetDirPath(DataTable ldt)
        {
            GetDirPath vaGetDirPath;
            var vGetDirPath = new GetDirPath();
            // Takes the first cell of the first row: an empty table makes Rows[0] throw, and a
            // DBNull cell becomes an empty string through Convert.ToString.
            vGetDirPath.DirPath = Convert.ToString(ldt.Rows[0][0]);
            vaGetDirPath = vGetDirPath;
            return vaGetDirPath;
        }

        /// <summary>
        /// The vmutualfsm argument is not read; the query text comes entirely from the resources.
        /// </summary>
        public DataSet getMFscripexchange(modmutualfundSM vmutualfsm)
        {
            DataSet lds = new DataSet();
            DbCommand cmd = null;
            string lcstring = string.Empty;
            try
            {
                string lcCompPath = Resources.AppMessage.MsgCCode_Cbbmdate;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.MsgCCode_gethistoryCBBM, lcCompPath, 2695, Resources.AppMessage.MsgCCode_SessionIndxOne, "", "", 0, true);
                // The SQL is the concatenation of five resource strings in this order, so any
                // spacing between parts must be inside the resources themselves.
                lcstring = Resources.AppMessage.MsgCCode_getmaindetailwithothrcolumn;
                lcstring += Resources.AppMessage.MsgCCode_getmaindetailwithothrcolumnone;
                lcstring += Resources.AppMessage.MsgCCode_getmaindetailwithothrcolumntwo;
                lcstring += Resources.AppMessage.MsgCCode_getmaindetailwithothrcolumnthree;
                lcstring += Resources.AppMessage.MsgCCode_getmaindetailwithothrcolumnfour;
                cmd = _database.GetSqlStringCommand(lcstring);
                // No error check follows and there is no catch, so database errors reach the
                // caller; only the command is disposed.
                lds = _database.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return lds;
        }

        #region to export data of ipo settlement
        /// <summary>
        /// The history call sits inside the try, so an exception from it goes through the same
        /// catch as one from the export.
        /// </summary>
        public DataTable ipofileexp(DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable dt = new DataTable();
            string lccompPath;
            Prisavex.Dravano clslddal;
            try
            {
                lccompPath = Resources.AppMessage.MsgCCode_dlmaster;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.MsgCCode_TableId9, lccompPath, 1403, Resources.AppMessage.MsgCCode_SessionIndxOne, "", "", 0, true);
                clslddal = new Prisavex.Dravano();
                dt = clslddal.ipofileexp(tdStartdate, tdEnddate, ldobj);
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
            }
            catch (Exception)
            {
                // Any exception is replaced by the helper's pending message when HasError accepts
                // it; otherwise the bare throw passes on the original with its stack trace.
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                throw;
            }
            return dt;
        }
        #endregion
        #region to get data of payment recipt entry
        /// <summary>
        /// tcClientcode and tdEnddate go to ReverseBankentries with ldobj between them; errors
        /// follow the same catch rule as ipofileexp.
        /// </summary>
        public DataTable getpaymentrecpt(string tcClientcode, DateTime tdEnddate)
        {
            DataTable dt = new DataTable();
            string lccompPath = string.Empty;
            schilcustomization.schil clspayment;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.MsgCCode_frmMenuBasedPathTran, Resources.AppMessage.MsgCCode_ReverseEntry, 2738, Resources.AppMessage.MsgCCode_SessionIndxOne, "", "", 0, true);
                clspayment = new schilcustomization.schil();
                dt = clspayment.ReverseBankentries(tcClientcode, ldobj, tdEnddate);
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
            }
            catch (Exception)
            {
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                throw;
            }
            return dt;
        }
        #endregion
        #region to physical flag non physical login
        public DataTable physicalflag(string tcFilename, string tcMainFilename)
        {
            DataTable dt = new DataTable();
            string lccompPath;            
            scripbookactivation.scripbookactive clsscrip;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.MsgCCode_Ie, Resources.AppMessage.MsgCCode_PhysicalFlag, 32740, Resources.AppMessage.MsgCCode_SessionIndxOne, "", "", 0, true);                
                lccompPath = string.Empty;
                // The file path is the download path and tcFilename joined by plain concatenation,
                // so any separator has to come from getDownloadPath.
                lccompPath = (bllBase.getDownloadPath() + tcFilename);
                clsscrip = new scripbookactivation.scripbookactive();
                // tcMainFilename is passed through unchanged as the third argument.
                dt = clsscrip.Updatecompanyphysicalflag(lccompPath, ldobj, tcMainFilename);
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
            }
            catch (Exception)
            {
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                throw;
            }
            return dt;
        }
        #endregion

        #region get client, bank and dp detail
        public DataSet getCanclibank(string tcOpt, int tnEntireClient, string tcStartclientcode, string tcEndclientcode, string tcClientfilter)
        {
            DataSet lds = new DataSet();
            Dorvonex.Selveto Cls = null;
            schilcustomization.schil sloClass = null;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.MsgCCode_MenuBasedDataTran, Resources.AppMessage.MsgCCode_MsgCCode_Dorvonex, 9999, Resources.AppMessage.MsgCCode_SessionIndxOne, "", "", 0, true);
                Cls = new Dorvonex.Selveto();
                sloClass = new schilcustomization.schil();
                // tcOpt picks one of four Selveto reads by exact, case-sensitive match: Client,
                // clientbank, clientdp or clientProduct. Any other value leaves the empty DataSet
                // created above. Only one branch can match, since the four strings differ.
                if (tcOpt == "Client")
                {
                    lds = Cls.getClientdetails(ldobj, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);
                }
                if (tcOpt == "clientbank")
                {
                    lds = Cls.getClientbankdetails(ldobj, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);
                }
                if (tcOpt == "clientdp")
                {
                    lds = Cls.getClientdpdetails(ldobj, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);
                }
                if (tcOpt == "clientProduct")
                {
                    lds = Cls.getClientProductdetails(ldobj, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);
                }
                // Checked once after whichever branch ran, including when none did.
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
            }
            finally
            {
                if (lds != null) lds.Dispose();
            }
            return lds;
        }
        #endregion
        #region to get selveto bank export
        public DataTable getcanaraexport(string tcFilepath, string tcCanClientFile, string tcCanBnkFile, string tcCanDpFile, string tcProductDetFile, out DataTable tblFilename)
        {
            DataTable dt = new DataTable();            
            Dorvonex.Selveto Cls = null;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.MsgCCode_MenuBasedDataTran, Resources.AppMessage.MsgCCode_getexport, 9999, Resources.AppMessage.MsgCCode_SessionIndxOne, "", "", 0, true);
                Cls = new Dorvonex.Selveto();
                // Passes the folder and four file names through to Selveto, which also fills
                // tblFilename through its out parameter.
                dt = Cls.getcanaraclientexport(ldobj, tcFilepath, tcCanClientFile, tcCanBnkFile, tcCanDpFile, tcProductDetFile, out tblFilename);
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                return dt;
            }
            finally
            {
                if (dt != null) dt.Dispose();
            }
        }
        #endregion

        #region to get register of securities
        /// <summary>
        /// Unlike its neighbours this method makes no OptionHistory call before the read.
        /// </summary>
        public DataTable getregofsec(DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode, string tcEndclientcode, string tcClientfilter)
        {
            DataTable dt = new DataTable();
            Inspection.Inspectionofbooksofaccounts Cls = null;
            try
            {
                Cls = new Inspection.Inspectionofbooksofaccounts();
                // The client range and filter go straight to getregisterofsecurities after ldobj
                // and the two dates.
                dt = Cls.getregisterofsecurities(ldobj, tdStartDate, tdEndDate, tcStartclientcode, tcEndclientcode, tcClientfilter);
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
            }
            catch (Exception)
            {
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                throw;
            }
            return dt;
        }
        #endregion
        #region get data of rank : live summary //live static report        
        public DataTable Livesumstatistics(DateTime tdPrevdate, int tnAngleselection, int tnIgnorefirmnumber, string tcFirmfilter, int tnIncludestrikeprice, double tnCashtotalturnover, double tnFoTotalturnover, string tcCashLastime, string tcFoLasttime)
        {
            // The history call comes before the read and outside any try, so it is made even if
            // the helper later fails, and an exception from it stops the method before the read.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.MsgCCode_mbdfrmlive, Resources.AppMessage.MsgCCode_reflivesummaryRplmst, 2781, Resources.AppMessage.MsgCCode_SessionIndxOne, "", "", 0, true);
            DataTable dt = new DataTable();
            string lccompPath = bllBase.getFileName();
            Turnoverdetails.Turnover clsturn = new Turnoverdetails.Turnover();
            // There is no catch here, so an exception from the helper itself reaches the caller
            // unchanged; only a message left in gcErrormessage is turned into a new Exception.
            dt = clsturn.Livesumstatistics(tdPrevdate, tnAngleselection, ldobj, tnIgnorefirmnumber, tcFirmfilter, tnIncludestrikeprice, tnCashtotalturnover, tnFoTotalturnover, tcCashLastime, tcFoLasttime);
            gcErrorMessage = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(gcErrorMessage))
            {
                throw new Exception(gcErrorMessage);
            }
            return dt;
        }
        #endregion
        #region to get rank : static menu comman login
        public DataTable reflivestatic(DateTime tdStartDate, int tnAngleselection, string tcFirmfilter)
        {
            // Angles 2 to 5 each pick a resource label; any other value, 1 included, keeps
            // MsgCCode_AllDayAllSegmentStatistics. The label is appended to
            // MsgCCode_ReflivestaticRptmst for the history text only.
            string lcrank = Resources.AppMessage.MsgCCode_AllDayAllSegmentStatistics;
            switch (tnAngleselection)
            {
                case 2:
                    lcrank = Resources.AppMessage.MsgCCode_refbdlivestatistic;
                    break;
                case 3:
                    lcrank = Resources.AppMessage.MsgCCode_reflivefostatic;
                    break;
                case 4:
                    lcrank = Resources.AppMessage.MsgCCode_UnderlyingUnitsStatistics;
                    break;
                case 5:
                    lcrank = Resources.AppMessage.MsgCCode_refnrjivestatic;
                    break;
            }
            new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.MsgCCode_mbdfrmlive, Resources.AppMessage.MsgCCode_ReflivestaticRptmst + lcrank, 2781, Resources.AppMessage.MsgCCode_SessionIndxOne, "", "", 0, true);
            DataTable dt = new DataTable();
            string lccompPath = bllBase.getFileName();
            Turnoverdetails.Turnover clsturn = new Turnoverdetails.Turnover();
            // The read receives tnAngleselection itself, with the fourth and sixth arguments fixed
            // at 1, so the caller cannot vary them.
            dt = clsturn.Livestatistics(tdStartDate, tnAngleselection, ldobj, 1, tcFirmfilter, 1);
            gcErrorMessage = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(gcErrorMessage))
            {
                throw new Exception(gcErrorMessage);
            }
            return dt;
        }
        #endregion
        #region to dealer report : zoning : scripwise comman login
        public DataTable getdealerranking(dealerranking param)
        {
            DataTable dt = new DataTable();            
            schilcustomization.schil clsschil;
            try
            {                
                clsschil = new schilcustomization.schil();
                // Only the exact MsgCCode_RNChOneValue option gives the region ranking; every
                // other option name, including an empty or null one, falls to the dealer ranking.
                // Both receive the same argument list from param and no OptionHistory call is
                // made.
                if (param.tcoptname == Resources.AppMessage.MsgCCode_RNChOneValue)
                {
                    dt = clsschil.Regionnationalranking(ldobj, param.tdStartdt, param.tdEnddt, param.tnEntireZone, param.tcZonefilter, param.tnEntireregion, param.tcRegionfilter, param.tnEntirebranch, param.tcBranchfilter, param.tnEntirefirm, param.tcFirmFilter, param.tnEntireExchange, param.tcExchangefilter, param.tnEntireBooktype, param.tcBooktypefilter, param.tcProductfilter);
                }
                else
                {
                    dt = clsschil.Dealernationalranking(ldobj, param.tdStartdt, param.tdEnddt, param.tnEntireZone, param.tcZonefilter, param.tnEntireregion, param.tcRegionfilter, param.tnEntirebranch, param.tcBranchfilter, param.tnEntirefirm, param.tcFirmFilter, param.tnEntireExchange, param.tcExchangefilter, param.tnEntireBooktype, param.tcBooktypefilter, param.tcProductfilter);
                }
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
            }
            catch (Exception)
            {
                gcErrorMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                throw;
            }
            return dt;
        }
        #endregion
    }
}
