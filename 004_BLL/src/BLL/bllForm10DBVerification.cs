/*
 * Business logic for the Form 10 database verification screens, where every DAL and BLL object is
 * built with the user held in currUser. VerifyDetails writes an option-history entry for the
 * chosen option code. It then runs the DAL verification query once per angle number and maps each
 * result table through FillDetails. It returns either every angle's compressed list or, in SMS
 * mode, a status message built after sending texts for the last angle's rows. GetFirmMaster
 * returns compressed firm master data and can also return lookup lists through an out parameter.
 * LASClientAutoMarkup runs a DAL mark-up call, throws on an error reply and logs a history entry.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;


namespace BLL
{
    public class bllForm10DBVerification : BllDisposable
    {
        /// <summary>
        /// Passed to every DAL and BLL object this class creates, and to FillModUser for the branch
        /// code written to option history.
        /// </summary>
        private Model.modUser currUser { get; set; }

        public bllForm10DBVerification(Model.modUser vCurrUser)
        {
            this.currUser = vCurrUser;
        }

         /// <summary>
         /// The option name picks both the history entry and which angle numbers are queried. The
         /// request object is changed in place: its intAngleSelection holds the last angle when the
         /// method returns. IsSMS switches the return value from the compressed report to an SMS
         /// status message.
         /// </summary>
         public clsZipFile VerifyDetails(Model.Form10DBVerificationRequestSC objVerificationReq, bool IsSMS = false)
        {
            List<Model.Form10DBVerificationResponseSC> objVerification = new List<Model.Form10DBVerificationResponseSC>();
            int[] arrAngleSelection = null;
            // Each case writes one history entry with its own description and numeric code before
            // any query runs. It then sets the angle list, for example "BA" gives angles 1, 2 and
            // 3, so the loop below makes three DAL calls and three container entries.
            switch (objVerificationReq.strOptionName)
            {
                case "OB":
                    DAL.dalLDClassLibrary objOptionHistory = new DAL.dalLDClassLibrary(currUser);
                    objOptionHistory.OptionHistory(AldeRia.Utility.FillModUser(currUser).branchCode, "Options Balance Confirmation  From Date " + objVerificationReq.dtStartDate.ToString("dd/MM/yyyy"), 1485, "PC", "", "", 0);
                    arrAngleSelection = new int[] { 1, 2 };
                    break;

                case "BA":
                    DAL.dalLDClassLibrary objOptionHistory5 = new DAL.dalLDClassLibrary(currUser);
                    objOptionHistory5.OptionHistory(AldeRia.Utility.FillModUser(currUser).branchCode,
                         "Without Zero Balance Confirmation From Date " + objVerificationReq.dtStartDate.ToString("dd/MM/yyyy"),
                         1254, "PC", "", "", 0);
                    arrAngleSelection = new int[] { 1, 2, 3 };
                    break;

                case "BM":
                    DAL.dalLDClassLibrary objOptionHistory6 = new DAL.dalLDClassLibrary(currUser);
                    objOptionHistory6.OptionHistory(AldeRia.Utility.FillModUser(currUser).branchCode,
                         "With Zero Balance Confirmation From Date " + objVerificationReq.dtStartDate.ToString("dd/MM/yyyy"),
                         1884, "PC", "", "", 0);
                    arrAngleSelection = new int[] { 1 };
                    break;
                default:
                    break;
            }

            // Holds one compressed entry per angle, in the same order as arrAngleSelection, so the
            // caller can match entries to angles by position.
            List<Model.ListContainer> select1 = new List<Model.ListContainer>();
            for (int intAngle = 0; intAngle < arrAngleSelection.Length; intAngle++)
            {
                // Reset on each pass so an angle with no rows adds a compressed empty list instead
                // of repeating the previous angle's rows. After the loop this variable holds only
                // the last angle's rows, which is what the SMS branch reads.
                objVerification = new List<Model.Form10DBVerificationResponseSC>();
                string Err = string.Empty;

                // The DAL reads the angle from the request, so it is written as a string before
                // each call.
                objVerificationReq.intAngleSelection = arrAngleSelection[intAngle].ToString();
                DataTable dtDBResult = new DAL.dalForm10DBVerification(currUser).VerifyDetails(objVerificationReq, out Err);
                string lcException = string.Empty;
                // A DAL error aborts the remaining angles. The history entry above has already
                // been written by then.
                if (ErrorHelper.HasError(Err, out lcException))
                    throw new Exception(lcException);

                // A null or zero-row table leaves the list empty rather than calling FillDetails.
                if (dtDBResult != null && dtDBResult.Rows.Count > 0)
                    objVerification = FillDetails(dtDBResult);

                select1.Add(new Model.ListContainer
                {
                    ListItem = Compressor.ExeByte(objVerification, "")
                });
            }

            if (IsSMS)
            {
                // Only rows with a mobile number, cSendSms equal to "Y" and a message become SMS
                // items. Each item starts with an empty status and is marked selected.
                List<Model.SMSSEND> oSMSList = objVerification
                    .Where(smsprop => smsprop.cMobile != "" &&
                            smsprop.cSendSms == "Y" &&
                            smsprop.cSmsMessage != "")
                    .Select(smsprop => new Model.SMSSEND
                    {
                        CCLIENTCODE = smsprop.cClientCode,
                        CCLIENTNAME = smsprop.cClientName,
                        CMESSAGE = smsprop.cSmsMessage,
                        CMOBILE = smsprop.cMobile,
                        CSTATUS = "",
                        NSelect = true
                    })
                    .ToList();

                List<Model.SMSSEND> oSMSListSQL = null;
                string lcException = string.Empty;

                // With no qualifying rows the sender is not called and the message is set
                // directly. That message does not start with "Err", so it becomes the ZipName
                // below.
                if (oSMSList != null && oSMSList.Count > 0)
                    new bllSMS(currUser).bllSMSSENDZIP(1, string.Empty, out oSMSListSQL, out lcException, oSMSList);
                else
                    lcException = "No SMS to Send";

                Model.clsZipFile oZipFileRes = new Model.clsZipFile();
                // A message that does not start with "Err" is returned as it is. Otherwise a
                // summary is built from the CSTATUS values on oSMSList itself, not on oSMSListSQL.
                // For example, 5 items with 4 marked "SMS send successfully." give "Total SMS to
                // be Sent : 5 , Success : 4 , Failure : 1".
                if (lcException.Substring(0, 3) != "Err")
                    oZipFileRes.ZipName = lcException;
                else
                    oZipFileRes.ZipName = string.Format("Total SMS to be Sent : {0} , Success : {1} , Failure : {2}",
                        oSMSList.Count,
                        oSMSList.Where(smsprop => smsprop.CSTATUS == "SMS send successfully.").Count(),
                        oSMSList.Where(smsprop => smsprop.CSTATUS != "SMS send successfully.").Count()
                      );

                // In SMS mode the compressed per-angle data in select1 is discarded and only the
                // message object is returned.
                return oZipFileRes;
            }
            else
                return Compressor.Execute(select1, true, false, "");
        }
        /// <summary>
        /// Maps every row to a response object. Each field is read only when its column exists in
        /// the table; a missing column gives "" for text, 0 for numbers and DateTime.Now for the
        /// transaction date. This lets one mapping serve whatever column subset the query returns.
        /// </summary>
        private List<Model.Form10DBVerificationResponseSC> FillDetails(DataTable dtDBResult)
        {

            List<Model.Form10DBVerificationResponseSC> objVerification;
            objVerification = (from DataRow dr in dtDBResult.Rows
                               select new Model.Form10DBVerificationResponseSC()
                               {
                                   // For the client name, cName takes priority over cClientName,
                                   // and the field is "" when neither column exists.
                                   cClientCode = dtDBResult.Columns.Contains("cClientCode") ? dr.GetString("cClientCode") : "",
                                   cClientName = dtDBResult.Columns.Contains("cName") ? dr.GetString("cName") : dtDBResult.Columns.Contains("cClientName") ? dr.GetString("cClientName") : "",
                                   cExchcode = dtDBResult.Columns.Contains("cExchCode") ? dr.GetString("cExchCode") : "",
                                   cBookTypeCode = dtDBResult.Columns.Contains("cBooktypeCode") ? dr.GetString("cBooktypeCode") : "",
                                   cBookType = dtDBResult.Columns.Contains("cBooktype") ? dr.GetString("cBooktype") : "",
                                   nSettlement = dtDBResult.Columns.Contains("nSettlement") ? dr.GetDouble("nSettlement") : 0,
                                   dTransactionDate = dtDBResult.Columns.Contains("dTransactiondate") ? dr.GetDateTime("dTransactiondate") : DateTime.Now,
                                   cTermCode = dtDBResult.Columns.Contains("cTermCode") ? dr.GetString("cTermCode") : "",
                                   cFamily = dtDBResult.Columns.Contains("cFamily") ? dr.GetString("cFamily") : "",
                                   cSubCode = dtDBResult.Columns.Contains("cSubCode") ? dr.GetString("cSubCode") : "",
                                   cBranchCode = dtDBResult.Columns.Contains("cBranchCode") ? dr.GetString("cBranchCode") : "",
                                   cSubFamily = dtDBResult.Columns.Contains("cSubFamily") ? dr.GetString("cSubFamily") : "",
                                   cDealerCode = dtDBResult.Columns.Contains("cDealerCode") ? dr.GetString("cDealerCode") : "",
                                   cTeamLeader = dtDBResult.Columns.Contains("cTeamLeader") ? dr.GetString("cTeamLeader") : "",
                                   cIntroducerCode = dtDBResult.Columns.Contains("cIntroducerCode") ? dr.GetString("cIntroducerCode") : "",
                                   cRelationshipCode = dtDBResult.Columns.Contains("cRelationshipCode") ? dr.GetString("cRelationshipCode") : "",
                                   nSttpDelValue = dtDBResult.Columns.Contains("nSttpDelValue") ? dr.GetDouble("nSttpDelValue") : 0,
                                   nSttsDelValue = dtDBResult.Columns.Contains("nSttsDelValue") ? dr.GetDouble("nSttsDelValue") : 0,
                                   nSttJobValue = dtDBResult.Columns.Contains("nSttJobValue") ? dr.GetDouble("nSttJobValue") : 0,
                                   nSttpOnDel = dtDBResult.Columns.Contains("nSttpOnDel") ? dr.GetDouble("nSttpOnDel") : 0,
                                   nSttsOnDel = dtDBResult.Columns.Contains("nSttsOnDel") ? dr.GetDouble("nSttsOnDel") : 0,
                                   nSttOnJob = dtDBResult.Columns.Contains("nSttOnJob") ? dr.GetDouble("nSttOnJob") : 0,
                                   nDerCurSttAmount = dtDBResult.Columns.Contains("nDerCurSttAmount") ? dr.GetDouble("nDerCurSttAmount") : 0,
                                   nOptCurSttAmount = dtDBResult.Columns.Contains("nOptCurSttAmount") ? dr.GetDouble("nOptCurSttAmount") : 0,
                                   nExAmount = dtDBResult.Columns.Contains("nExAmount") ? dr.GetDouble("nExAmount") : 0,
                                   nFutSttAmount = dtDBResult.Columns.Contains("nFutSttAmount") ? dr.GetDouble("nFutSttAmount") : 0,
                                   nOptSttAmount = dtDBResult.Columns.Contains("nOptSttAmount") ? dr.GetDouble("nOptSttAmount") : 0,
                                   nSttOnEx = dtDBResult.Columns.Contains("nSttOnEx") ? dr.GetDouble("nSttOnEx") : 0,
                                   nJobSttTotal = dtDBResult.Columns.Contains("nJobSttTotal") ? dr.GetDouble("nJobSttTotal") : 0,
                                   nDelSttTotal = dtDBResult.Columns.Contains("nDelSttTotal") ? dr.GetDouble("nDelSttTotal") : 0,
                                   nFutSttTotal = dtDBResult.Columns.Contains("nFutSttTotal") ? dr.GetDouble("nFutSttTotal") : 0,
                                   nOptSttTotal = dtDBResult.Columns.Contains("nOptSttTotal") ? dr.GetDouble("nOptSttTotal") : 0,
                                   nCashDifference = dtDBResult.Columns.Contains("nCashDifference") ? dr.GetDouble("nCashDifference") : 0,
                                   nFuturesDifference = dtDBResult.Columns.Contains("nFuturesDifference") ? dr.GetDouble("nFuturesDifference") : 0,
                                   nDifference = dtDBResult.Columns.Contains("nDifference") ? dr.GetDouble("nDifference") : 0,
                                   cMobile = dtDBResult.Columns.Contains("cMobile") ? dr.GetString("cMobile") : "",
                                   cPrefix = dtDBResult.Columns.Contains("cPrefix") ? dr.GetString("cPrefix") : "",
                                   cSendSms = dtDBResult.Columns.Contains("cSendSms") ? dr.GetString("cSendSms") : "",
                                   cIndicator = dtDBResult.Columns.Contains("cIndicator") ? dr.GetString("cIndicator") : "",
                                   nValue = dtDBResult.Columns.Contains("nValue") ? dr.GetDouble("nValue") : 0,
                                   cSmsMessage = dtDBResult.Columns.Contains("cSmsMessage") ? dr.GetString("cSmsMessage") : "",
                                   nSubPassed = dtDBResult.Columns.Contains("nSubPassed") ? dr.GetDouble("nSubPassed") : 0,
                                   nLedgerTotal = dtDBResult.Columns.Contains("nLedgerTotal") ? dr.GetDouble("nLedgerTotal") : 0,
                                   nTranSubBrok = dtDBResult.Columns.Contains("nTranSubBrok") ? dr.GetDouble("nTranSubBrok") : 0,
                               }).ToList<Model.Form10DBVerificationResponseSC>();
            // The list has one item per row in table order. An empty table gives an empty list.
            return objVerification;
        }

        /// <summary>
        /// lcException works only as a mode flag here: the value "Filterdata" also fills ScripExcep
        /// with lookup data. ScripExcep is always assigned an empty clsZipFile first, so callers
        /// get a non-null object in either mode. The firm master is loaded and returned in both
        /// modes.
        /// </summary>
        public clsZipFile GetFirmMaster(out clsZipFile ScripExcep, string lcException = "")
        {
            ScripExcep = new clsZipFile();
            if (lcException == "Filterdata")
            {
                List<Model.ListContainer> selectMarkUp = new List<Model.ListContainer>();
                dalPostingAccountDetail _objdalPostingAccountDetail = new dalPostingAccountDetail(currUser);
                DataTable dt = _objdalPostingAccountDetail.GetPostingAccountDetail();
                List<Model.GetExtraCodeMaster> GetPostingAccountDetail = new bllPostingAccountDetails(currUser).FillExtraCodeMstSC(dt);
                // Only the first table of the returned DataSet is converted into exchange master
                // items.
                DataSet d2 = new DAL.dalLDClassLibrary(currUser).GetExchangeDetails(0, 2);
                List<Model.getExchangemaster> lstDtExchange = bllCommon.FillgetExchangemasterSC(d2.Tables[0]);
                // Posting account details and exchange details are packed in this order into one
                // container list, and that list is compressed into ScripExcep.
                selectMarkUp = Compressor.AddCollection(new byte[][]
                {
                            Compressor.ExeByte(GetPostingAccountDetail,""),
                            Compressor.ExeByte(lstDtExchange,"")
                });
                ScripExcep = Compressor.Execute(selectMarkUp, true, false);
            }

            // The firm master lookup and its compression run whether or not the filter data was
            // built above.
            DataTable dtFirmMaster = new DAL.dalLDClassLibrary(currUser).GetFirmMaster("");

            List<Model.GetFirmMaster> oFirmMaster = bllCommon.FillGetFirmMasterSC(dtFirmMaster);

            return Compressor.Execute(oFirmMaster, true, false);
        }

        /// <summary>
        /// Returns the DAL response string unchanged. An error reply throws before any history is
        /// written. A null reply skips the error check, is still logged, and is returned as null.
        /// </summary>
        public string LASClientAutoMarkup(string FirmNumber, string FinancialYear, string SecondFimrnumber)
        {
            string lcException = string.Empty;
            string resp = new DAL.dalForm10DBVerification(currUser).LASClientAutoMarkup(FirmNumber, FinancialYear, SecondFimrnumber);
            if (resp != null)
            {
                if (ErrorHelper.HasError(resp, out lcException))
                {
                    throw new Exception(lcException);
                }
            }
            DAL.dalLDClassLibrary objOptionHistory = new DAL.dalLDClassLibrary(currUser);
            // The history description records the second firm number. Convert.ToString keeps the
            // concatenation working when that argument is null.
            objOptionHistory.OptionHistory(AldeRia.Utility.FillModUser(currUser).branchCode,
                "LAS Client Auto Mark-up :Second Fimr  -" + Convert.ToString(SecondFimrnumber),
                1449, "PC", "", "", 0);
            return resp ;
        }
    }
}
