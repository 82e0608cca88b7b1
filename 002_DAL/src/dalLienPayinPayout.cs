using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using Ldcommon;
using Model;
using lienexport;

namespace DAL
{
    public class dalLienPayinPayout : DalDispose
    {
        private string gcErrormessage;
        private ldclasslibrary gobjNldcommon = null;
        private modUser mUser = null;
        #region Constructor

        /// <summary>
        /// Constructor to initialize the connection
        /// </summary>
        /// <param name="currUser">modUser instance with user information</param>
        public dalLienPayinPayout(modUser currUser)
        {
            gobjNldcommon = new ldclasslibrary();
            mUser = currUser;
            DBConnection.Initconnection(currUser, gobjNldcommon, "");
        }
        #endregion



        public DataTable Asianlien(string tcClientcode, DateTime tdFinancestartdate, DateTime tdFinanceenddate, DateTime tdProjstartdate, DateTime tdProjenddate, DateTime tdProj1startdate, DateTime tdProj1enddate
           , int tnEntirecompanies, int tnIgnorecredit, string tcBankcode, string tcFilepath, string tcBankformat, DateTime tdTodaydate, string tcPayseries, string tcExchangecode, string tcPaymentline1, string tcPaymentline2, string tcPaymentline3, string tcPaymentline4, DateTime tdVoucherdate, string tcCashbankcode
           , string tcTransferbankacctno, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcCompanybankacctno, string tcLoginname, string tcLoginpassword, string tcServername, string tcDatabasename, string tcRecseries, string tcLienfile, string tcBankBranchcode, int tnIgnoremarginac, string tcFirmFilter, out string tcReceiptfile, out string tcPaymentfile
           , out string tcDebitfile, out string tcCreditfile, string tcIpaddress, string tcPortnumber, int tnLientodebit, bool lbBob, bool lbSelveto, int tnPurpose, int tnPickupentirelien
            )
        {
            try
            {
                //to insert the options selected in the option table
                string lcString = "Bank Code -" + tcBankcode + " Hit";
                // The option history row is written before the export runs, so a hit is logged
                // even when the export later fails.
                new dalLDClassLibrary(mUser).OptionHistory("LIENEXPORT", lcString, 1413, "OPTIONS", "", "", 0, true, 1);
                DataTable ldtblLienexport = new DataTable();
                lien lobjlien = new lien();
                DataTable ldtblLien = new DataTable();
                // Only the project end dates are passed on; the start dates, tnIgnorecredit, lbBob
                // and lbSelveto are accepted but not used here.
                ldtblLienexport = lobjlien.Dorvonexlien(tcClientcode, tdFinancestartdate, tdFinanceenddate, tdProjenddate, tdProj1enddate,
                    gobjNldcommon, tnEntirecompanies, tcBankcode, tcFilepath, tcBankformat, tdTodaydate, tcPayseries,
                    tcExchangecode, tcPaymentline1, tcPaymentline2, tcPaymentline3, tcPaymentline4, tdVoucherdate, tcCashbankcode, tcTransferbankacctno,
                    tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4, tcCompanybankacctno, tcLoginname, tcLoginpassword, tcServername,
                    tcDatabasename, tcRecseries, tcLienfile, tcBankBranchcode, tnIgnoremarginac, tcFirmFilter, out tcReceiptfile, out tcPaymentfile, out tcDebitfile, out tcCreditfile, tcIpaddress, tcPortnumber,
                    tnLientodebit, tnPurpose, tnPickupentirelien);


                // The purpose code is written to a fixed local path on every call; this runs
                // before the error check, so it happens even when the export then fails.
                bllBase.FileWrite("textfile.txt", Convert.ToString(tnPurpose));

                gcErrormessage = gobjNldcommon.gcErrormessage;
                // A message containing "continue" is raised as a warning exception before the
                // general error check, so the caller sees the warning text instead of the
                // library's own message, and no XML file is written.
                if (gcErrormessage.Contains("continue"))
                {
                    throw new Exception("Warning!!! - Continue with Lien Export!!!");
                }
                // The library reports failure through gcErrormessage, not by throwing, so the
                // message must be read after each call and turned into an exception here.
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                ldtblLienexport.TableName = "LienTable";
                // A new GUID in every file name keeps repeated exports from overwriting each other
                // in the download folder.
                string xmlPath = string.Format("{0}Lienexport{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid().ToString());
                // The schema is written with the data so the XML can be reloaded into a DataTable
                // with its column types.
                ldtblLienexport.WriteXml(xmlPath, XmlWriteMode.WriteSchema);
                return ldtblLienexport;


            }
            finally
            {
                // The connection is released on every path, including the warning and error
                // exceptions above.
                DBConnection.Kill(gobjNldcommon);
            }
        }

        /// <summary>
        /// To Trim a string to a particular length
        /// </summary>
        /// <param name="lcString">string to be trimmed</param>
        /// <param name="lnLength">length to which the string has to be trimmed</param>
        /// <returns></returns>
        private string fncTrimString(string lcString, int lnLength)
        {

            // Padding first means a short or empty string comes back as exactly lnLength
            // spaces-filled characters, and a long one is cut; for example ("AB", 4) gives "AB  "
            // and ("ABCDEF", 4) gives "ABCD". A null string throws.
            return lcString.PadRight(lnLength, ' ').Substring(0, lnLength);
        }
        /// <summary>
        /// To Export the Lien informtion for GARDALIA
        /// </summary>
        /// <param name="tcSegmenttype">"C"-cash "D"-derivative "U"Both</param>
        /// <param name="tdFinancedate">Financial start date</param>
        /// <param name="tcFilepath">Filepath </param>
        /// <param name="tdTodaydate">Today's Date</param>
        /// <param name="tcExchangecode">Exchange code</param>
        /// <param name="tdVoucherdate">VoucherDate</param>
        /// <param name="tcCashbankcode">Cash bank</param>
        /// <param name="tcReceiptline1">Reciept Line</param>
        /// <param name="tcRecseries">rec Series</param>
        /// <param name="tcReceiptfile">Receipt file output</param>
        /// <param name="tcDebitfile">Debit file output</param>
        /// <returns>output bank wise  receipts and credit details in a XML format</returns>
        public DataTable Hrrtlien(string tcSegmenttype, DateTime tdFinancedate, string tcFilepath, DateTime tdTodaydate, string tcExchangecode, DateTime tdVoucherdate, string tcCashbankcode, string tcReceiptline1
           , string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcRecseries, out string tcReceiptfile, out string tcDebitfile
            , DateTime tdFinanceplusonedate, int tnPurpose, int tnIgnoresuffix)

        {
            lien robjlien = new lien();
            try
            {


                //to insert the options selected in the option table
                string lcString = "segmenttype -" + tcSegmenttype + " Export file - " + tdFinancedate.ToString("dd/MM/yyyy") + " Hit";
                new dalLDClassLibrary(mUser).OptionHistory("GARDALIA EXPORT", lcString, 2552, "OPTIONS", "", "", 0, true, 1);


                DataTable ldtblHrrtlien = new DataTable();
                // Receipt line 1 is always sent as an empty string, and lines 2 to 4 are fixed at
                // 35 characters each.
                ldtblHrrtlien = robjlien.Hrrtlien(tcSegmenttype, tdFinancedate, gobjNldcommon, tcFilepath, tdTodaydate, tcExchangecode, tdVoucherdate
                    , tcCashbankcode, "", fncTrimString(tcReceiptline2, 35), fncTrimString(tcReceiptline3, 35), fncTrimString(tcReceiptline4, 35)
                    , tcRecseries, out tcReceiptfile, out tcDebitfile, tdFinanceplusonedate, tnPurpose, tnIgnoresuffix);

                gcErrormessage = gobjNldcommon.gcErrormessage;
                // As in the other export, a failure is found only by reading gcErrormessage after
                // the call.
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                return ldtblHrrtlien;
            }
            finally
            {
                // Both the connection and the lien object are released even when the export
                // throws.
                DBConnection.Kill(gobjNldcommon);
                ((IDisposable)robjlien).Dispose();
                robjlien = null;
            }
        }

    }

}
