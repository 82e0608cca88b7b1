/*
 * Computes SPAN exposure interest for a firm and date range, choosing between the dalvezo rel
 * engine and a Jaltemex customization by option type, and keeps an XML snapshot of each result in
 * the download folder. The constructor connects an Ldcommon engine for the user, and the
 * calculation may reconnect it for another firm before running. When a fixed-name XML file exists
 * in the download folder, its contents are returned instead of a calculation. A second method
 * applies a digital client filter over a given span interest XML file, using fixed default
 * arguments.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.VisualBasic;
using Ldcommon;
using Model;
using AldeRia;
using dalvezo;
using initconnect;
using LDRakshakDll;
using getlogin;

namespace DAL
{
    public class dalSpanInterestCalculation
    {
        #region << DECLARATION >>

        private string gcErrormessage = string.Empty;
        Ldcommon.ldclasslibrary _ldl = null;
        modUser _CurrUserObj = null;
       
        #endregion << DECLARATION >>

        #region << CONSTRUCTORS >>

        public dalSpanInterestCalculation(modUser currUser)
        {
            _ldl = new Ldcommon.ldclasslibrary();
            _CurrUserObj = currUser;
            string loginReturnCode = initconnect.DBConnection.Initconnection(currUser, _ldl);
        }

        #endregion << CONSTRUCTORS >>

        public DataTable Spaninterestcalculation(string tcfirmnumber, DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, 
            int tnCreditInterest, int tnExcludefo, int tnSetoff, string tcExchangecode, int tnIncludemargin, double tnChargeabove, 
            int tnAngleSelection, string tcRakshaksqlsource, string tcRakshaksqluser, string tcRakshaksqlpassword, string tcClientCode, 
            string OptType, string tcCgstoffsetaccount, string tcSgstoffsetaccount, string tcIgstoffsetaccount, string tcUgstoffsetaccount,
            int tnApplygst, string tcServicestate)
        {
            try
            {
                DataTable dt = new DataTable();
                dalvezo.rel rp = new rel();

                // The history text lists both dates as dd/MM/yyyy, each followed by a CRLF from
                // Constants.vbCrLf.
                string follwinginfo = "StartDate : " + tdStartdate.ToString("dd/MM/yyyy") + Constants.vbCrLf + "EndDate : " +
                    tdEnddate.ToString("dd/MM/yyyy") + Constants.vbCrLf;

                dalLDClassLibrary dalLD = new dalLDClassLibrary(_CurrUserObj);
                dalLD.OptionHistory("SPAN EXPOSURE INTEREST CALCULATION", follwinginfo, 2083, "MANUAL", "", "", 0, true);
                // Firm numbers are compared after trimming, so " F01" and "F01" count as the same
                // firm; only a real change updates FirmNumber on the user object and reconnects
                // the engine.
                if (tcfirmnumber.Trim() != _CurrUserObj.FirmNumber.Trim())
                {
                    _CurrUserObj.FirmNumber = tcfirmnumber;
                    initconnect.DBConnection.Initconnection(_CurrUserObj, _ldl);
                }

                // If SpanInt.xml exists in the download folder, its contents are returned as the
                // result, and no calculation or error check runs; Kill still runs in finally.
                if (File.Exists(bllBase.getDownloadPath() + @"\SpanInt.xml"))
                {
                    dt.ReadXml(bllBase.getDownloadPath() + @"\SpanInt.xml");
                    return dt;
                }

                // "0" selects the rel calculation with the GST accounts and flags; any other value
                // uses the customization, which receives no GST arguments.
                if (OptType == "0")
                {
                    dt = rp.Spaninterestcalculation(tdStartdate, tdEnddate, _ldl, tnDatasessionid, tnCreditInterest, tnExcludefo, 
                        tnSetoff, tcExchangecode, tnIncludemargin, tnChargeabove, tnAngleSelection, tcRakshaksqlsource, tcRakshaksqluser, 
                        tcRakshaksqlpassword, false, tcClientCode, tcCgstoffsetaccount, tcSgstoffsetaccount, tcIgstoffsetaccount, tcUgstoffsetaccount,
                        tnApplygst, tcServicestate);
                }
                else
                {
                    Jaltemex.Jaltemexcustomization indCus = new Jaltemex.Jaltemexcustomization();

                    dt = indCus.Spaninterestcalculation(tdStartdate, tdEnddate, _ldl, tnDatasessionid, tnCreditInterest, tnExcludefo, tnSetoff, 
                        tcExchangecode, tnIncludemargin, tnChargeabove, tnAngleSelection, tcRakshaksqlsource, tcRakshaksqluser, tcRakshaksqlpassword, 
                        false, tcClientCode);
                }

                gcErrormessage = _ldl.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                // WriteXml needs a table name; writing the schema lets ReadXml restore the column
                // types, and the GUID gives each snapshot a unique file name.
                dt.TableName = "Span";
                string strFullPath = string.Format(@"{0}\Span" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                dt.WriteXml(strFullPath, System.Data.XmlWriteMode.WriteSchema);

                return dt;
            }
            finally
            {
                initconnect.DBConnection.Kill(_ldl);
            }
        }
        public DataTable SpanInterestdigitalclifilter(string tcSpanIntxmlfile)
        {
            DateTime tStartDate = DateTime.Today;
            int tnCreditInterest = 1, tnExcludefo = 0, tnAngleSelection = 0, tnSpglobal = 0, tnCmglobal = 0, tnSysglobal = 0, tnDatasessionid = 0, tnConserve = 0, tnRakshaksqlsource = 0;
            double tfUpfrontmargin = 0;
            double tnMargincallshortcolrecpercent = 0;
            string tcSettlementn = string.Empty, tcExchangecode = string.Empty, tcTablealias = string.Empty, tcOption = string.Empty;
            string tcTablebilldetails = string.Empty, tcTablebilllib = string.Empty, tcRakshaksqlpassword = string.Empty;

            DataTable dt = new DataTable();
            rel rp = new rel();
            // A new Ldcommon library object is passed alongside _ldl, but only _ldl's error text
            // is checked afterwards.
            dt = rp.SpanInterestdigitalclifilter(tStartDate, _ldl, tnCreditInterest, tnExcludefo, tcSettlementn,
                tcExchangecode, tcTablealias, tcOption, tnAngleSelection, tnSpglobal, new Ldcommon.ldclasslibrary(), tcTablebilldetails, tcTablebilllib,
                tnSysglobal, tnCmglobal, tnDatasessionid, tnConserve, tfUpfrontmargin, tnMargincallshortcolrecpercent, tcRakshaksqlpassword, tnRakshaksqlsource, tcSpanIntxmlfile);
            gcErrormessage = _ldl.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }

            return dt;
        }
    }
}
