using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The bank reconciliation un-marking screen's data layer, which no file of the source holds:
    /// written from its caller (bllUnMarkBankRecon). Each member runs the stored procedure named
    /// after it, with the caller's values as parameters; the procedure names are this build's.
    /// </summary>
    public class dalUnMarkBankRecon : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalUnMarkBankRecon(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Sends one operation's file for a bank and exchange; returns the procedure's status.</summary>
        public string UnMarkBankRecon(string tcOperation, string tcExchangecode, string tcBankcode, string tcTag, string tcFileimport,
            int tnMutualfund, string tcMainfilename, Model.GetDirPath tcOutputlocation)
        {
            return dalProcedure.Execute(moDatabase, "USP_UNMARKBANKRECON",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOPERATION", tcOperation, "ICEXCHCODE", tcExchangecode,
                "ICBANKCODE", tcBankcode, "ICTAG", tcTag, "ICFILEIMPORT", tcFileimport, "INMUTUALFUND", tnMutualfund,
                "ICMAINFILENAME", tcMainfilename, "ICDIRECTORY", tcOutputlocation.DirPath);
        }

        /// <summary>Reads a bank's response file into tcOutputfile; returns the procedure's status.</summary>
        public string BankResponse(string tcBankcode, string tcOperation, string tcFileimport, string tcMainfilename, string tcOutputfile,
            string tcFiletype, Model.GetDirPath tcOutputlocation)
        {
            return dalProcedure.Execute(moDatabase, "USP_BANKRESPONSE",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICBANKCODE", tcBankcode, "ICOPERATION", tcOperation,
                "ICFILEIMPORT", tcFileimport, "ICMAINFILENAME", tcMainfilename, "ICOUTPUTFILE", tcOutputfile,
                "ICFILETYPE", tcFiletype, "ICDIRECTORY", tcOutputlocation.DirPath);
        }

        /// <summary>The contracts of an exchange's settlement, read from its scrip master file.</summary>
        public DataTable GetMCXContract(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile, Model.GetDirPath tcOutputlocation)
        {
            return dalProcedure.Table(moDatabase, "USP_GETMCXCONTRACT",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICEXCHCODE", tcExchangecode, "ICBOOKTYPECODE", tcBooktypecode,
                "INSETTLEMENT", tnSettlement, "ICSCRIPMASTERFILE", tcScripmasterfile, "ICDIRECTORY", tcOutputlocation.DirPath);
        }
    }
}
