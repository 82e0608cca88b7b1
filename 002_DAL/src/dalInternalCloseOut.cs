/*
 * Loads and saves internal and cash-settlement close-out data through Shortage.Shortdelivery for
 * the current user. It uses a Ldcommon.ldclasslibrary object that the constructor registers with
 * DBConnection.Initconnection. Both methods write an option-history entry, run a Shortdelivery
 * routine with that shared object and a fresh one, then check the shared object's gcErrormessage
 * and throw if it holds an error. A finally block hands the shared object to DBConnection.Kill
 * after every call, whether the call succeeded or threw.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Windows.Forms;

namespace DAL
{
    public class dalInternalCloseOut : DalDispose
    {

        #region Declaration

        private Database dbLD;


        string strMessage;
        /// <summary>
        /// Holds the connection set up in the constructor and the error text each Shortdelivery
        /// call leaves behind; both methods pass it to DBConnection.Kill when they finish.
        /// </summary>
        Ldcommon.ldclasslibrary ObjLdctlib = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        #endregion Declaration

        public dalInternalCloseOut(Model.modUser vCurrUserObj)
        {
            // Assigned before GetDatabase and Initconnection, which read the backing field.
            CurrUserObj = vCurrUserObj;
            dbLD = DBHelper.GetDatabase(_CurrUserObj);
            ObjLdctlib = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(_CurrUserObj, ObjLdctlib, "");
        }


        public Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }

        public DataTable getInternalCloseOutDetails(Model.modInternalCloseOutparam param)
        {
            DataTable dtInternalCloseOut = new DataTable();
            try
            {
                #region USER OPTION HISTORY
                // Logging sits inside the try, so a failure here still reaches the finally block.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Transaction", "Internal/CashSetCloseout Date:" + Convert.ToDateTime(param.Trasdt), 1146, "Search", "", "", 0, true, 1);
                #endregion
                string tdCloseoutdt = Convert.ToDateTime(param.Trasdt).ToString("dd MMM yyyy");
                DateTime trasferReportDate = Convert.ToDateTime(tdCloseoutdt);
                System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-GB");
                cultureInfo.DateTimeFormat.FullDateTimePattern = "dd MMM yyyy";
                System.IFormatProvider culture = new System.Globalization.CultureInfo("fr-FR", true);
                Ldcommon.ldclasslibrary LdLDClassObj = new Ldcommon.ldclasslibrary();
                dtInternalCloseOut = new Shortage.Shortdelivery().Positioncloseout(1, 1, "ALL", "", "", Convert.ToInt32(param.nDratleastavg), param.cInternalfilter, param.cCashsettlementfilter, ObjLdctlib, LdLDClassObj, Convert.ToDouble(param.nMarkuppercentage), Convert.ToDateTime(param.Trasdt), param.cmbCloseout, Convert.ToDateTime(param.Closeoutdt), param.nOnMarketRate);
                strMessage = ObjLdctlib.gcErrormessage;
                // Only a "|~|" after the first character sends the message down this path. For
                // "ERR MESSAGE,bad|~|x", "MESSAGE," is at 4 and the marker at 15, so the exception
                // text is Substring(4, 11), "MESSAGE,bad".
                if (strMessage.IndexOf("|~|") > 0)
                {
                    // The slice runs from "MESSAGE," (or the start of the text) up to the next marker.
                    int nMsgStart = Math.Max(strMessage.IndexOf("MESSAGE,"), 0);
                    int nMsgEnd = strMessage.IndexOf("|~|", nMsgStart);
                    string strMsg = nMsgEnd >= 0 ? strMessage.Substring(nMsgStart, nMsgEnd - nMsgStart) : strMessage.Substring(nMsgStart);
                    string ErrorMessage = strMsg;
                    if (strMsg.Contains("|~|")) ErrorMessage = strMsg.Substring(strMsg.IndexOf("MESSAGE,"), strMsg.IndexOf("|~|"));
                    throw new Exception(ErrorMessage);
                }
                // Text without that marker is thrown whole when ErrorHelper.HasError flags it.
                if (ErrorHelper.HasError(strMessage))
                {
                    throw new Exception(strMessage);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on the exception path too, so the shared object reaches Kill even when the
                // lookup fails.
                DBConnection.Kill(ObjLdctlib);
            }
            return dtInternalCloseOut;
        }
        public string SaveinternalCloseOut(string tcXmlFile, Model.modInternalCloseOutparam param)
        {
            try
            {
                #region USER OPTION HISTORY
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Transaction", "Internal/CashSetCloseout Date:" + Convert.ToDateTime(param.Closeoutdt), 1146, "Search", "", "", 0, true, 1);
                #endregion
                Ldcommon.ldclasslibrary LdLDClassObj = new Ldcommon.ldclasslibrary();
                // Closeoutdt is cut to its date part; success is decided from gcErrormessage
                // rather than from this Boolean.
                bool blnRetVal = new Shortage.Shortdelivery().Positioncloseoutadd(tcXmlFile, ObjLdctlib, LdLDClassObj, Convert.ToDateTime(param.Closeoutdt).Date, param.cmbCloseout);
                strMessage = ObjLdctlib.gcErrormessage;
                if (ErrorHelper.HasError(strMessage))
                {
                    throw new Exception(strMessage);
                }
            }
            finally
            {
                DBConnection.Kill(ObjLdctlib);
            }
            // Returns the leftover gcErrormessage text that HasError did not treat as an error.
            return strMessage;
        }

        
    }
}
