/*
 * Turns an imported bank file into receipt data. It first records option history, then delegates
 * the conversion to the cashandjournal library using the shared library object. A library error or
 * an empty result reaches the caller as an exception instead of a table.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;


using Model;

namespace DAL
{
    #region Class dalBankRecFile
    public class dalBankRecFile
    {
        Database appDataBase = null;
        modUser CurrUserObj = null;
        Ldcommon.ldclasslibrary objldClassLibrary = null;

        #region Initialising
        /// <summary>
        /// Creates the library object first so Initconnection can set up the connection on it.
        /// </summary>
        public dalBankRecFile(modUser vCurrUserObj)
        {
            this.objldClassLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string gcErrormessage = DBConnection.Initconnection(CurrUserObj, objldClassLibrary, "");
            appDataBase = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        /// <summary>
        /// The conversion fills the out parameters tcFiletoimport and tcReversalfile; this method
        /// only adds logging and result checks.
        /// </summary>
        public DataTable FrontendconvertoReceiptfile(int tnDatasessionid, string tcImportfile, string tcFilepath, out string tcFiletoimport, string tcRecseries, string tcBankcode, string tcExchangecode, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, int tnAngleselection, int tnIgnoreThirdpartychq, string tcFiletype, string tcBanktype, int tnProductcode, string tcMainFilename, int tnAccountnumberpluscode, out string tcReversalfile, int tnUsebanknarration, string tcReverseline1, string tcReverseline2, string tcReverseline3, string tcReverseline4, int tnPurpose, int tnMissingtransfer, string tcMissingtransfercode, int tnUsebackofficecode)
        {
            // Bank "B1" and exchange "E1" give the identifier "$B1$E1$", which is logged with
            // option code 1419.
            string lcOperationIdentifier = "$" + tcBankcode + "$" + tcExchangecode + "$";
            dalLDClassLibrary objLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
            objLDClassLibrary.OptionHistory("*", lcOperationIdentifier, 1419, "General Option", "", "", 0, true);



            DataTable tblExport = new DataTable();
            cashandjournal.cashjournal objcash = new cashandjournal.cashjournal();
            tblExport = objcash.FrontendconvertoReceiptfile(tnDatasessionid, objldClassLibrary, tcImportfile, tcFilepath, out tcFiletoimport, tcRecseries, tcBankcode, tcExchangecode, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4, tnAngleselection, tnIgnoreThirdpartychq, tcFiletype, tcBanktype, tnProductcode, tcMainFilename, tnAccountnumberpluscode, out tcReversalfile, tnUsebanknarration, tcReverseline1, tcReverseline2, tcReverseline3, tcReverseline4, tnPurpose, tnMissingtransfer, tcMissingtransfercode, tnUsebackofficecode);
            // Error text is checked before the row count, so a library error wins over "No data
            // found".
            string gcErrormessage = objldClassLibrary.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
            // A table with zero rows is never returned; the caller gets the "No data found"
            // exception instead.
            if (tblExport.Rows.Count <= 0)
            {
                throw new Exception("No data found");
            }
            return tblExport;
        }
    }
    #endregion
}
