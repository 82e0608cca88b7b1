using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The bank statement import screen's data layer, which no file of the source holds: written
    /// from its caller (bllBankRecoImport). Its look-up SQL (table BANKRECOLOOKUP, the columns the
    /// screen reads) and the CMS flag's value ("Y", as the given code compares flags) are not in the
    /// source and were written for this build; the import runs the bank reconciliation library's
    /// own statement import.
    /// </summary>
    public class dalBankRecoImport : DalDispose
    {
        private Model.modUser CurrUserObj;
        private Ldcommon.ldclasslibrary objLdlibrary = new Ldcommon.ldclasslibrary();

        public dalBankRecoImport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, objLdlibrary, "");
        }

        /// <summary>The SQL of the banks whose statements the country's screen imports: Turkey's, or those of the other countries.</summary>
        public string bankrecolookupQuiry(string tcCountryName)
        {
            if (tcCountryName == "TURKEY")
                return "SELECT CCOUNTRY, CBANKCODE, CBANKNAME FROM BANKRECOLOOKUP WHERE CCOUNTRY = 'TURKEY' ORDER BY CBANKCODE";
            return "SELECT CCOUNTRY, CBANKCODE, CBANKNAME FROM BANKRECOLOOKUP WHERE CCOUNTRY <> 'TURKEY' ORDER BY CBANKCODE";
        }

        /// <summary>Imports a bank statement file for an own bank account: its template ("Table") and its rows ("Table1").</summary>
        public DataSet Bankstmtimpo(string tcLdbankcode, DateTime tdValuedate, string tcBankcode, string tcFilename, string tcBankacctnumber,
            string tcFiletype, string tcCMSFlag, string tcOrignalfilename, string tcIgnoreCMS)
        {
            try
            {
                Bankreco.bkreco objbr = new Bankreco.bkreco();
                DataSet loResult = tcCMSFlag == "Y"
                    ? objbr.Cmstmtimpo(tcLdbankcode, tdValuedate, tcBankcode, tcFilename, tcBankacctnumber, tcFiletype, objLdlibrary, tcOrignalfilename)
                    : objbr.Bankstmtimpo(tcLdbankcode, tdValuedate, tcBankcode, tcFilename, tcBankacctnumber, tcFiletype, objLdlibrary, tcOrignalfilename, tcIgnoreCMS);
                if (ErrorHelper.HasError(objLdlibrary.gcErrormessage))
                    throw new Exception(objLdlibrary.gcErrormessage);
                return loResult;
            }
            finally
            {
                DBConnection.Kill(objLdlibrary);
            }
        }
    }
}
