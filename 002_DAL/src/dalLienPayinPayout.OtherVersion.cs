/*
 * Produces lien export data through the lienexport library, using the library object set up in the
 * constructor. Asianlien picks a bank-specific routine from two flags, turns the library's error
 * text into exceptions, and saves the result with its schema as an XML file in the download
 * folder. Hrrtlien passes receipt lines cut to 35 characters and returns the table directly. Both
 * methods log option history first and call DBConnection.Kill in finally, so the connection is
 * released whether they succeed or fail.
 */
using System;
using System.Data;
using Ldadmin;
using System.Web;


using DAL;

namespace DAL
{
    public class dalLienPayinPayout
    {

        /// <summary>
        /// Receives the library's error text after each export so it can be turned into an
        /// exception.
        /// </summary>
        string gcErrormessage;
        /// <summary>
        /// Shared state passed into every lien routine and into Kill; both methods read its
        /// gcErrormessage.
        /// </summary>
        Ldcommon.ldclasslibrary objldClassLibrary = null;
        Model.modUser currUserObj = null;

        #region Initialising
        /// <summary>
        /// Sets up the connection on a new library object for the given user.
        /// </summary>
        public dalLienPayinPayout(Model.modUser currUser)
        {
            this.objldClassLibrary = new Ldcommon.ldclasslibrary();
            this.currUserObj = currUser;

            string gcErrormessage = DBConnection.Initconnection(currUser, objldClassLibrary, "");
        }
        #endregion

        #region  for lien raising client

        /// <summary>
        /// The chosen lien routine fills the four out file names. There is no catch, so exceptions
        /// reach the caller with their own messages.
        /// </summary>
        public DataTable Asianlien(string tcClientcode, DateTime tdFinancestartdate, DateTime tdFinanceenddate, DateTime tdProjstartdate, DateTime tdProjenddate, DateTime tdProj1startdate, DateTime tdProj1enddate, int tnEntirecompanies, int tnIgnorecredit, string tcBankcode, string tcFilepath, string tcBankformat, DateTime tdTodaydate, string tcPayseries, string tcExchangecode, string tcPaymentline1, string tcPaymentline2, string tcPaymentline3, string tcPaymentline4, DateTime tdVoucherdate, string tcCashbankcode, string tcTransferbankacctno, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcCompanybankacctno, string tcLoginname, string tcLoginpassword, string tcServername, string tcDatabasename, string tcRecseries, string tcLienfile, string tcBankBranchcode, int tnIgnoremarginac, string tcFirmFilter, out string tcReceiptfile, out string tcPaymentfile, out string tcDebitfile, out string tcCreditfile, string tcIpaddress, string tcPortnumber, int tnLientodebit, bool lbBob, bool lbSelveto, int tnPurpose)
        {
            try
            {
                //For Base Option history
                string lcOperationIdentifier = "$" + tcBankcode + "$";

                dalLDClassLibrary objLDClassLibrary = new dalLDClassLibrary(this.currUserObj);
                objLDClassLibrary.OptionHistory("*", lcOperationIdentifier, 1413, "General Option", "", "", 0, true);


                DataTable tblExport = new DataTable();

                lienexport.lien lien1 = new lienexport.lien();
                DataTable tblPendinglien = new DataTable();
                // The Selveto routine runs when either bank flag is set. The Asian routine runs
                // only when both flags are false. The Selveto call does not take tdProjstartdate,
                // tdProj1startdate or tnIgnorecredit.
                if (!(((lbBob == false)) && (lbSelveto == false)))
                {
                    tblExport = lien1.Dorvonexlien(tcClientcode, tdFinancestartdate, tdFinanceenddate, tdProjenddate, tdProj1enddate, this.objldClassLibrary, tnEntirecompanies, tcBankcode, tcFilepath, tcBankformat, tdTodaydate, tcPayseries, tcExchangecode, tcPaymentline1, tcPaymentline2, tcPaymentline3, tcPaymentline4, tdVoucherdate, tcCashbankcode, tcTransferbankacctno, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4, tcCompanybankacctno, tcLoginname, tcLoginpassword, tcServername, tcDatabasename, tcRecseries, tcLienfile, tcBankBranchcode, tnIgnoremarginac, tcFirmFilter, out tcReceiptfile, out tcPaymentfile, out tcDebitfile, out tcCreditfile, tcIpaddress, tcPortnumber, tnLientodebit, out tblPendinglien, tnPurpose);
                   // On this branch only, tnPurpose is written through bllBase.FileWrite under the
                   // name "TestingSelvetoLien".
                   bllBase.FileWrite("TestingSelvetoLien", System.Convert.ToString(tnPurpose));
                }
                else
                {
                    tblExport = lien1.Asianlien(tcClientcode, tdFinancestartdate, tdFinanceenddate, tdProjstartdate, tdProjenddate, tdProj1startdate, tdProj1enddate, this.objldClassLibrary, tnEntirecompanies, tnIgnorecredit, tcBankcode, tcFilepath, tcBankformat, tdTodaydate, tcPayseries, tcExchangecode, tcPaymentline1, tcPaymentline2, tcPaymentline3, tcPaymentline4, tdVoucherdate, tcCashbankcode, tcTransferbankacctno, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4, tcCompanybankacctno, tcLoginname, tcLoginpassword, tcServername, tcDatabasename, tcRecseries, tcLienfile, tcBankBranchcode, tnIgnoremarginac, tcFirmFilter, out tcReceiptfile, out tcPaymentfile, out tcDebitfile, out tcCreditfile, tcIpaddress, tcPortnumber, tnLientodebit, out tblPendinglien, tnPurpose);
                }

                gcErrormessage = objldClassLibrary.gcErrormessage;

                // Error text containing "Successfully" is raised as an exception whose message is
                // just "Successfully". This happens before the general error check, so no XML is
                // written in that case.
                if ((gcErrormessage.Contains("Successfully")))
                {
                    throw new Exception("Successfully");
                }

                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                // The table is named before it is written, and the name is saved into the XML
                // schema.
                tblExport.TableName = "mylien";
                // Lien file "lien01.txt" gives "<download>Excel_WorkFolder/<guid>_lien01.xml".
                // Every ".txt" in the name is removed, and the new GUID keeps each file name
                // unique.
                string tcXmlpath = System.String.Format("{0}Excel_WorkFolder/{1}_{2}" + ".xml", bllBase.getDownloadPath(), System.Guid.NewGuid().ToString(), tcLienfile.Replace(".txt", ""));
                // WriteSchema stores the column definitions with the data, so the file can be read
                // back into a table with the same columns.
                tblExport.WriteXml(tcXmlpath, System.Data.XmlWriteMode.WriteSchema);
                return (tblExport);
            }
            finally
            {
                DBConnection.Kill(objldClassLibrary);
            }


        }
        #endregion



        /// <summary>
        /// Pads or cuts to exactly NewLength characters. For example, "ABC" with 5 gives "ABC  ",
        /// and a 40-character line with 35 keeps its first 35 characters. A null string throws.
        /// </summary>
        private string FormatString(string nString, int NewLength)
        {
            return nString.PadRight(NewLength, ' ').Substring(0, NewLength);
        }


        #region for Hrr lien

        public DataTable Hrrtlien(string tcSegmenttype, DateTime tdFinancedate, string tcFilepath, DateTime tdTodaydate, string tcExchangecode, DateTime tdVoucherdate, string tcCashbankcode, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcRecseries, out string tcReceiptfile, out string tcDebitfile, out DataTable tblOutlien, DateTime tdFinanceplusonedate, int tnPurpose)
        {
            try
            {
                //For Base Option history
                string lcOperationIdentifier = "$" + tcSegmenttype + "$" + tdFinancedate.ToString("dd/MMM/yyyy") + "$";
                dalLDClassLibrary objLDClassLibrary = new dalLDClassLibrary(this.currUserObj);
                objLDClassLibrary.OptionHistory("NSE_Payment_Confirmation_Job", lcOperationIdentifier, 2552, "General Option", "", "", 0, true);
                DataTable tblExport = new DataTable();
                lienexport.lien lien1 = new lienexport.lien();
                // The first receipt line is always sent as empty, whatever tcReceiptline1 holds.
                // Lines two to four are sent at exactly 35 characters each.
                tblExport = lien1.Hrrtlien(tcSegmenttype, tdFinancedate, this.objldClassLibrary, tcFilepath, tdTodaydate, tcExchangecode, tdVoucherdate, tcCashbankcode, "", this.FormatString(tcReceiptline2, 35), this.FormatString(tcReceiptline3, 35), this.FormatString(tcReceiptline4, 35), tcRecseries, out tcReceiptfile, out tcDebitfile, out tblOutlien, tdFinanceplusonedate, tnPurpose);

                gcErrormessage = objldClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                // The table goes back as it is, without a table name or XML file, unlike
                // Asianlien.
                return (tblExport);
            }
            finally
            {
                // Releases the connection state after the export, whether it succeeded or failed.
                DBConnection.Kill(objldClassLibrary);
            }


        }

        #endregion

    }
}
