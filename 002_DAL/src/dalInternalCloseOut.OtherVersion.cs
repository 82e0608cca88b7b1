/*
 * Fetches and saves position close-out data by passing work to Shortage.Shortdelivery. It uses one
 * Ldcommon.ldclasslibrary object that the constructor prepares for the current user with
 * DBConnection.Initconnection. Each public method first records an option-history entry through
 * dalLDClassLibrary, then calls a Shortdelivery routine with that shared object plus a fresh one.
 * The outcome is read back from the shared object's gcErrormessage, and any error text found there
 * is thrown as an Exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalInternalCloseOut
    {
        private Database pDatabase;
        private string lcErrMsg;
        private modUser currUserobj;
        /// <summary>
        /// Shared by both methods; the close-out routines report problems by leaving text in its
        /// gcErrormessage, which is read after every call.
        /// </summary>
        Ldcommon.ldclasslibrary lobjset = null;

        
        public dalInternalCloseOut(modUser vCurrUserObj)
        {
            // The user has to be assigned first, because GetDatabase and Initconnection both read
            // it through the property.
            CurrUserObj = vCurrUserObj;
            pDatabase = DBHelper.GetDatabase(CurrUserObj);
            lobjset = new Ldcommon.ldclasslibrary();
            string retmsg = DBConnection.Initconnection(CurrUserObj, lobjset, "");
        }

        #region Public Properties 
        public modUser CurrUserObj
        {
            set
            {
                currUserobj = value;
        
            }
            get
            {
                return currUserobj;
            }
        }
        #endregion

        #region Public Method
        
        public DataTable getInternalCloseOutDetails(modInternalCloseOutparam param)
        {
            dalLDClassLibrary OptHist = new dalLDClassLibrary(CurrUserObj);
            // Trasdt is converted while this message is built, so a value Convert.ToDateTime
            // cannot handle throws before anything is logged.
            OptHist.OptionHistory("DAL", "getInternalCloseOutDetails:Position Close Out List is Successfully Called from Front End with Trasdt " + Convert.ToDateTime(param.Trasdt).ToString("dd-MM-yyyy") + "", 1146, "UI", "", "", 0, true);
            String date=Convert.ToDateTime(param.Trasdt).ToString("yyyy/MM/dd");
            DateTime Tradt = Convert.ToDateTime(date);
            
           

            System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("fr-FR");
            provider.DateTimeFormat.FullDateTimePattern = "yyyy/MM/dd";

                                IFormatProvider culture2 = new System.Globalization.CultureInfo("fr-CA", true);


            Ldcommon.ldclasslibrary obj3 = new Ldcommon.ldclasslibrary();
            DataTable dt= new DataTable();

            Shortage.Shortdelivery objShort = new Shortage.Shortdelivery();


            dt = objShort.Positioncloseout(1,1, "Position Close-Out", "", "", Convert.ToInt32(param.nDratleastavg), param.cInternalfilter, param.cCashsettlementfilter, lobjset, obj3, Convert.ToDouble(param.nMarkuppercentage), Convert.ToDateTime(param.Trasdt), param.cmbCloseout, Convert.ToDateTime(param.Closeoutdt),param.nOnMarketRate);


            lcErrMsg = lobjset.gcErrormessage;
            // Only a marker after the first character counts. When "jf" comes before "ErrorNo:",
            // the thrown text is the slice between them; for "xjfBad rowErrorNo:5" that is
            // Substring(1, 9), "jfBad row". Otherwise the whole message is thrown.
            if (lcErrMsg.IndexOf("ErrorNo:") > 0)
            {
                int lnStart = lcErrMsg.IndexOf("jf");
                int lnEnd = lcErrMsg.IndexOf("ErrorNo:");
                string lcerr1 = (lnStart >= 0 && lnStart < lnEnd) ? lcErrMsg.Substring(lnStart, lnEnd - lnStart) : lcErrMsg;
                string g = lcerr1;
                if (lcerr1.Contains("ErrorNo:"))
                {
                    int lnStart2 = lcerr1.IndexOf("jf");
                    int lnEnd2 = lcerr1.IndexOf("ErrorNo:");
                    if (lnStart2 >= 0 && lnStart2 < lnEnd2)
                    {
                        g = lcerr1.Substring(lnStart2, lnEnd2 - lnStart2);
                    }
                }

                throw new Exception(g);
            }

            // Text without the "ErrorNo:" marker goes to ErrorHelper.HasError and, if flagged,
            // becomes the exception message whole.
            if (ErrorHelper.HasError(lcErrMsg)) throw new Exception(lcErrMsg);

            return dt;

        }
        public string SaveinternalCloseOut(string tcXmlFile, modInternalCloseOutparam param)
        {
            dalLDClassLibrary OptHist = new dalLDClassLibrary(CurrUserObj);
            OptHist.OptionHistory("DAL", "SaveinternalCloseOut:Position Close Out Save  is Successfully Called from Front End with Trasdt " + Convert.ToDateTime(param.Closeoutdt).ToString("dd-MM-yyyy") + "", 1146, "UI", "", "", 0, true);

            Boolean lcerr;
            Ldcommon.ldclasslibrary obj3 = new Ldcommon.ldclasslibrary();
            Shortage.Shortdelivery objPosClose = new Shortage.Shortdelivery();
            // Closeoutdt is cut to its date part; success is then decided from gcErrormessage
            // rather than from the Boolean returned here.
            lcerr = objPosClose.Positioncloseoutadd(tcXmlFile, lobjset, obj3, Convert.ToDateTime(param.Closeoutdt).Date, param.cmbCloseout);

            
          

            lcErrMsg = lobjset.gcErrormessage;
            if (ErrorHelper.HasError(lcErrMsg)) throw new Exception(lcErrMsg);

            // On success the caller gets whatever text stayed in gcErrormessage that HasError did
            // not flag.
            return lcErrMsg;
        }

        #endregion 


    }
}
