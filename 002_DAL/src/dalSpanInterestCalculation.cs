/*
 * Calculates span interest for a firm and period, and applies a digital client filter to a saved
 * span interest XML file; both go through external interest engines that share one Ldcommon engine
 * connected in the constructor. The calculation logs its parameters and may reconnect for the firm
 * named in a packed firm string. It returns a fixed-name XML file when one exists; otherwise it
 * runs the GST interface or the rel engine by option type and saves a GUID-named XML copy. Both
 * methods turn the engine's error text into an exception and release the connection and engine in
 * finally.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Model;
using Ldcommon;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalSpanInterestCalculation : DalDispose
    {
        string strErrormessage;
        Ldcommon.ldclasslibrary ldclsLibrary = null;
        private Model.modUser currUser = null;
        public dalSpanInterestCalculation(Model.modUser currUser)
        {
            ldclsLibrary = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;
            string tcMessage = DBConnection.Initconnection(currUser, ldclsLibrary, "");
        }
        
		public DataTable Spaninterestcalculation(string tcfirmnumber, DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, int tnCreditInterest, int tnExcludefo, int tnSetoff, string tcExchangecode, int tnIncludemargin, double tnChargeabove, int tnAngleSelection, string tcRakshaksqlsource, string tcRakshaksqluser, string tcRakshaksqlpassword, string tcClientCode,string OptType, string tcCgstoffsetaccount, string tcSgstoffsetaccount, string tcIgstoffsetaccount, string tcUgstoffsetaccount, int tnApplygst, string tcServicestate, out string tcJVFile)
        {
            dalvezo.rel ldclsSpanIntInterface = new dalvezo.rel();

            try
            {
                DataTable dtSpanInterestcalculation = new DataTable();
                DataTable dtSpanInterestcalculation1 = new DataTable();
                DataTable pooldt = new DataTable();

                // The out parameter is set first so every return path, including the early XML
                // return, leaves it assigned; the GST branch passes it by ref so that call can
                // fill it in.
                tcJVFile = "";

                // This text is only handed to OptionHistory as the logged detail; it is not
                // executed here.
                string sqlSelect = "LD.SPANINTERESTPARAMETERS '" + tdStartdate.ToString("dd-MMM-yyyy") + "','" + tdEnddate.ToString("dd-MMM-yyyy") + "'";

                new dalLDClassLibrary(currUser).OptionHistory("OP_OPTIONOPENINTEREST", sqlSelect, 2083, "", "", "", 0, true, 1);

                // tcfirmnumber packs fields separated by "~~", with the firm number at index 0;
                // for "F01~~x", "F01" is compared with the user's current firm after trimming.
                string[] orgsegment = tcfirmnumber.Split(new string[] { "~~" }, StringSplitOptions.None);
                if (orgsegment[0].Trim() != currUser.FirmNumber.Trim())
                {
                    Model.modUser user = currUser;
                    user.FirmNumber = orgsegment[0];
                    string tcMessage = DBConnection.Initconnection(user, ldclsLibrary, "");
                }
                // When DMYSPANINTEREST.XML exists in the download folder, its contents are
                // returned without calculating; the GUID-named files written below never match
                // that exact name.
                if (File.Exists(bllBase.getDownloadPath() + "\\DMYSPANINTEREST.XML"))
                {
                    dtSpanInterestcalculation.ReadXml(bllBase.getDownloadPath() + "\\DMYSPANINTEREST.XML");
                    return dtSpanInterestcalculation;
                }

                // For any OptType other than GST_EXTERNAL or A, the empty table created above is
                // named, saved and returned.
                if (OptType == "GST_EXTERNAL")
                {
                    // The GST interface reads segments 1 to 19 of the packed string, so it needs
                    // at least 20 segments; segment 3 is converted to a DateTime and segments 4
                    // and 5 to Int16, and each conversion throws on text it cannot parse.
                    string[] orgsegment1 = tcfirmnumber.Split(new string[] { "~~" }, StringSplitOptions.None);
                    string ldclsclientcode = string.Empty;
                    string ldclsclientname = string.Empty;
                    ldclsclientcode = ldclsclientname = tcClientCode;

                    Belrera.Belrera Interfacecall = new Belrera.Belrera();

                    dtSpanInterestcalculation = Interfacecall.Interestcalculation_gst(tdStartdate, tdEnddate, ldclsLibrary, tnDatasessionid, bllBase.getDownloadPath(), orgsegment1[1], orgsegment1[2], tcExchangecode, orgsegment1[6], orgsegment1[7], orgsegment1[8], orgsegment1[9], "", ldclsclientcode, Convert.ToDateTime(orgsegment1[3]), "", 0, 1, ref tcJVFile, Convert.ToInt16(orgsegment1[5]), tcCgstoffsetaccount, tcSgstoffsetaccount, tcIgstoffsetaccount, tcUgstoffsetaccount, tnApplygst, tnChargeabove, tcServicestate, ldclsclientcode, Convert.ToInt16(orgsegment1[4]), ref dtSpanInterestcalculation1, 0, ref pooldt, orgsegment1[10], orgsegment1[11], orgsegment1[12], orgsegment1[13], orgsegment1[14], orgsegment1[15], orgsegment1[16], orgsegment1[17], orgsegment1[18], orgsegment1[19]);
                }
                else if (OptType == "A")
                {
                   dtSpanInterestcalculation = ldclsSpanIntInterface.Spaninterestcalculation(tdStartdate, tdEnddate, ldclsLibrary, tnDatasessionid, tnCreditInterest, tnExcludefo, tnSetoff, tcExchangecode, tnIncludemargin, tnChargeabove, tnAngleSelection, tcRakshaksqlsource, tcRakshaksqluser, tcRakshaksqlpassword, false, tcClientCode, tcCgstoffsetaccount, tcSgstoffsetaccount, tcIgstoffsetaccount, tcUgstoffsetaccount, tnApplygst, tcServicestate);
                }

                strErrormessage = ldclsLibrary.gcErrormessage;

                if (ErrorHelper.HasError(strErrormessage))
                    throw new Exception(strErrormessage);

                // WriteXml needs a table name; the schema is written so ReadXml can restore the
                // column types, and the GUID keeps each saved file distinct.
                dtSpanInterestcalculation.TableName = "SPANINTEREST";

                string tcFileNamePath = string.Format(@"{0}\DMYSPANINTEREST" + Guid.NewGuid().ToString() + ".XML", bllBase.getDownloadPath());
                dtSpanInterestcalculation.WriteXml(tcFileNamePath, XmlWriteMode.WriteSchema);

                return dtSpanInterestcalculation;
            }

            finally
            {
                DBConnection.Kill(ldclsLibrary);
                ldclsSpanIntInterface.Dispose();
                ldclsSpanIntInterface = null;
            }
        }

        public DataTable SpanInterestdigitalclifilter(string tcSpanIntxmlfile)
        {
            DateTime tdToday = DateTime.Today;
            // The filter call gets fixed defaults: data session 1, zero flags and amounts, and
            // empty codes; only the XML file name comes from the caller.
            int tnDatasessionid = 1;
            int tnCreditInterest = 0;
            string tcExchangecode = string.Empty;
            string tcSegmentcode = string.Empty;
            string tcRakshaksource = string.Empty;
            string tcRakshaksqluser = string.Empty;
            int tnAngelselection = 0;
            int tnIncludemargin = 0;
            string tcRakshaksqlsource = string.Empty;
            string tcRakshaksqluser1 = string.Empty;
            int tnExcludefo = 0;
            int tnSetoff = 0;
            int tnOption1 = 0;
            int tnOption2 = 0;
            double tdChargeabove = 0;
            double tnChargeabove = 0;
            string tcJVFile = string.Empty;
            int tnApplygst = 0;

            DataTable dtSpanInterestFilter = new DataTable();
            dalvezo.rel ldclsSpanIntInterface = new dalvezo.rel();

            try
            {
                dtSpanInterestFilter = ldclsSpanIntInterface.SpanInterestdigitalclifilter(tdToday, ldclsLibrary,tnDatasessionid, tnCreditInterest, tcExchangecode,tcSegmentcode, tcRakshaksource, tcRakshaksqluser, tnAngelselection, tnIncludemargin, new Ldcommon.ldclasslibrary(), tcRakshaksqlsource, tcRakshaksqluser1, tnExcludefo, tnSetoff, tnOption1, tnOption2, tdChargeabove, tnChargeabove, tcJVFile, tnApplygst, tcSpanIntxmlfile);
                strErrormessage = ldclsLibrary.gcErrormessage;

                if (ErrorHelper.HasError(strErrormessage))
                    throw new Exception(strErrormessage);
            }

            finally
            {
                DBConnection.Kill(ldclsLibrary);
                ldclsSpanIntInterface.Dispose();
                ldclsSpanIntInterface = null;
            }
            return dtSpanInterestFilter;
        }

    }
}
