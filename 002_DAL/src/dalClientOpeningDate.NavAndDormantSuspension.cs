/*
 * Runs report queries and returns their rows as a DataTable. GetNavDetails picks a report source
 * by option name, while getDormantSuspensionDetail passes model filter values to one call. Both
 * methods then read lcLdclass.gcErrormessage and throw a FaultException if it holds an error. In
 * finally they pass lcLdclass to DBConnection.Kill. An empty result comes back as null, not as an
 * empty table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using u = genericfunctions.genfunction;
using Model;
using Sydalia;
using System.ServiceModel;

namespace DAL
{
    public partial class dalClientOpeningDate : DalDispose
    {
        #region"Private Variables"
        DataTable oDSet = new DataTable();
        /// <summary>
        /// Both methods overwrite this, so it only holds the error text of the most recent call.
        /// </summary>
        string MyErrormsg = string.Empty;
        #endregion

        #region"Constructor"
        #endregion


        /// <summary>
        /// The branch is chosen by exact, case-sensitive match on OptionName: the two BTST options
        /// run Btstcalc over the date range, "PayoutRegisterRpt" uses tdStartDate only, and any
        /// other value builds a query text.
        /// </summary>
        public DataTable GetNavDetails(DateTime tdStartDate, DateTime tdEndDate, int tnOnlyTdaybalance, string OptionName)
        {
            DataTable dt = null;

            globalmarginreporting.globalmargin oGlobalmarginObj = new globalmarginreporting.globalmargin();
            commonregister.Register oRegister = new commonregister.Register();
            string lcDrcrtypes = string.Empty;

            try
            {
                if (OptionName == "BTSTMarg")
                {
                    dt = oGlobalmarginObj.Btstcalc(lcLdclass, tdStartDate, tdEndDate, tnOnlyTdaybalance);
                }
                else if (OptionName == "PayoutRegisterRpt")
                {
                    dt = oRegister.getPayoutregister(1, lcLdclass, tdStartDate);
                    // The payout table is written to XML before the shared checks, even when it
                    // has no rows.
                    XmlFileWriter.DataTableToXml(dt, "PayoutRegisterRpt");
                }
                else if (OptionName == "BTSTasiyainter")
                {
                    string EXPDATE = "";
                    string filename = "BtstAsiatic" + bllBase.getFileName();
                    // The error is checked before exporting, so a failed calculation never reaches
                    // the XML or Excel step.
                    dt = oGlobalmarginObj.Btstcalc(lcLdclass, tdStartDate, tdEndDate, tnOnlyTdaybalance);
                    MyErrormsg = lcLdclass.gcErrormessage;
                    if (ErrorHelper.HasError(MyErrormsg))
                        throw new FaultException(MyErrormsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The XML and the .xlsx file share one name, built from the fixed prefix
                        // and bllBase.getFileName().
                        XmlFileWriter.DataTableToXml(dt, filename);
                        DBConnection.Initconnection(CurrUserObj, lcLdclass, "");
                        oGlobalmarginObj.Asianbtstexport(bllBase.getDownloadPath(), ref dt, lcLdclass, bllBase.getDownloadPath() + filename + ".xlsx", tdStartDate, EXPDATE);
                    }
                }
                else
                {
                    dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                    obal.OptionHistory("Light Margin", "tdStartDate-" + tdStartDate.ToString("dd/MMM/yyyy") + "tdEndDate-" + tdEndDate.ToString("dd/MMM/yyyy"), 2637, CurrUserObj.LogId, "", "", 0);
                    lcDrcrtypes = "STTPRC ";
                    lcDrcrtypes += "INTRA_SET, IA_STAMP, IA_STAX, IA_RPCL, IA_RPCR, IA_CLG_CHRG, ";
                    lcDrcrtypes += "BTST_MRG, OPT_MRG, ASS_MRG, RISKLESS_MRG, IN_GST_EXE,";

                    // After the type-code list come the dates and filters. DECODE gives -1 when
                    // CTYPHEAD starts with D, 1 for C and 0 otherwise. So with NCSHPAID 500, a D
                    // row gives -500 and is dropped, while C and other rows pass. Only DR rows
                    // billed in the range are kept, and only for clients whose firm links to a
                    // Client_Ref row holding the user's FirmNumber in any code or RESERVED column.
                    lcDrcrtypes = lcDrcrtypes + tdStartDate.ToString("dd/MMM/yyyy") + "','" + tdEndDate.ToString("dd/MMM/yyyy") +
                        "') AND NCSHPAID*DECODE(SUBSTR(CTYPHEAD,1,1),'D',-1,'C',1,0)>=0 AND CDRCR = 'DR' AND DBILLDATE " +
                        "BETWEEN to_date('" + tdStartDate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') AND to_date('" +
                         tdEndDate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') and ccode in (Select ccode from client1 where cfirmno in (select distinct c2.cfirmno from client2 C2 where C2.CClCODE in (Select C.CClCODE from Client_Ref C Where (" +
                           CurrUserObj.FirmNumber + ") IN (C.CFRCODE,C.CSBCODE,C.CBRCODE,C.RESERVED1,C.RESERVED2,C.RESERVED3,C.RESERVED4,C.RESERVED5,C.RESERVED6,C.RESERVED7,C.RESERVED8,C.RESERVED9,C.RESERVED10,C.RESERVED11,C.RESERVED12,C.RESERVED13,C.RESERVED14,C.RESERVED15,C.RESERVED16,C.RESERVED17,C.RESERVED18,C.RESERVED19,C.RESERVED20))))";

                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcDrcrtypes);
                }

                // This check covers every branch, so an error set during any of them becomes a
                // FaultException.
                MyErrormsg = lcLdclass.gcErrormessage;
                if (ErrorHelper.HasError(MyErrormsg))
                    throw new FaultException(MyErrormsg);
                if (dt != null && dt.Rows.Count > 0)
                    return dt;
                else
                    return null;
            }
            finally
            {
                // This runs even when an exception is thrown, and it disposes both helper objects.
                DBConnection.Kill(lcLdclass);
                oGlobalmarginObj.Dispose();
                oGlobalmarginObj = null;
                oRegister.Dispose(); oRegister = null;
            }
        }

   




        public DataTable getDormantSuspensionDetail(Model.DormantSuspensionDetail DormantSuspensionDetailParam)
        {
            DataTable lodtTable = null;
            Sydalia.utinew oGenObj = new Sydalia.utinew();
            string lcErrormessage = string.Empty;
            try
            {
                string cMethodInfo = "Client Opening Date";
                string cDesc = "Client Opening Date";
                int nKey = 2917;
                dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                obal.OptionHistory(cDesc, cMethodInfo, nKey, CurrUserObj.LogId, "", "", 0);

                lodtTable = oGenObj.DormantSuspensionDetails(DormantSuspensionDetailParam.NENTIREOPDATE, DormantSuspensionDetailParam.NENTIRECLSTATUS, DormantSuspensionDetailParam.DOPENINGFROM,
                                                             DormantSuspensionDetailParam.DOPENINGTO, DormantSuspensionDetailParam.DCLIENTSTATUSFROM, DormantSuspensionDetailParam.DCLIENTSTATUSTO, lcLdclass);


                MyErrormsg = lcLdclass.gcErrormessage;
                if (ErrorHelper.HasError(MyErrormsg))
                    throw new FaultException(MyErrormsg);

                // A null result and an empty result are both returned as null.
                if (lodtTable != null && lodtTable.Rows.Count > 0) return lodtTable;

                return null;
            }
            finally
            {
                DBConnection.Kill(lcLdclass);
                oGenObj.Dispose();
                oGenObj = null;
            }
        }
    }

}
