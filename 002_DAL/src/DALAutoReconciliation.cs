using System;
using System.Collections.Generic;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The automatic bank reconciliation screen's data layer, which no file of the source holds:
    /// written from its caller (BllAutoReconciliation). Each member runs the stored procedure named
    /// after it, with the caller's values as parameters; the procedure names are this build's.
    /// </summary>
    public class DALAutoReconciliation : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public DALAutoReconciliation(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Table 0 the book entries to reconcile, table 1 the bank statement lines of the CMS bank.</summary>
        public DataSet GetCMSBankRecoDetails(Model.AutoBankRecoParam vParam)
        {
            return dalProcedure.Query(moDatabase, "USP_GETCMSBANKRECODETAILS", new[] { "RESULT1", "RESULT2" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear,
                "ICBANKCODE", vParam.cashBankCode, "ICBANKNAME", vParam.BankName, "INDEBIT", vParam.isDebit);
        }

        /// <summary>
        /// Table 0 the book entries to reconcile, table 1 the bank statement lines; the fast method's
        /// payments (table 0) and receipts (table 1) come back in toFastMethod.
        /// </summary>
        public DataSet GetBankRecoDetails(Model.AutoBankRecoParam vParam, ref DataSet toFastMethod)
        {
            DataSet loResult = dalProcedure.Query(moDatabase, "USP_GETBANKRECODETAILS", new[] { "RESULT1", "RESULT2", "RESULT3", "RESULT4" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear,
                "ICBANKCODE", vParam.cashBankCode, "ICBANKNAME", vParam.BankName, "INDEBIT", vParam.isDebit);
            DataSet loReco = new DataSet();
            toFastMethod = new DataSet();
            while (loResult.Tables.Count > 0)
            {
                DataTable loTable = loResult.Tables[0];
                loResult.Tables.Remove(loTable);
                if (loReco.Tables.Count < 2)
                    loReco.Tables.Add(loTable);
                else
                    toFastMethod.Tables.Add(loTable);
            }
            return loReco;
        }

        /// <summary>Moves each receipt request (receipt number, client, date, at the same place in the three lists) from one status to the other.</summary>
        public void UpdateTblRecReq(string tcFromstatus, string tcTostatus, List<string> taReceiptnos, List<string> taClientcodes, List<DateTime> taDates)
        {
            for (int i = 0; i < taReceiptnos.Count; i++)
                dalProcedure.Execute(moDatabase, "USP_UPDATETBLRECREQ",
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFROMSTATUS", tcFromstatus, "ICTOSTATUS", tcTostatus,
                    "ICRECEIPTNO", taReceiptnos[i], "ICCLIENTCODE", taClientcodes[i], "IDDATE", taDates[i]);
        }

        /// <summary>Saves the CMS (or reversal) reconciliation from the two XML files (paths without ".xml"); returns the procedure's status.</summary>
        public string InsertCmsAutoRecoDetails(string tcRecofile, string tcStatementfile, string tcBankcode, bool tlCmsreco, int tnAspuniqueid)
        {
            return dalProcedure.Execute(moDatabase, "USP_INSERTCMSAUTORECODETAILS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear,
                "ICRECOFILE", tcRecofile, "ICSTATEMENTFILE", tcStatementfile, "ICBANKCODE", tcBankcode,
                "INCMSRECO", tlCmsreco, "INASPUNIQUEID", tnAspuniqueid, "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>Saves the reconciliation from the two XML files (paths without ".xml"); returns the procedure's status.</summary>
        public string InsertAutoRecoDetails(string tcRecofile, string tcStatementfile, string tcBankcode, int tnIgnorecheck)
        {
            return dalProcedure.Execute(moDatabase, "USP_INSERTAUTORECODETAILS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear,
                "ICRECOFILE", tcRecofile, "ICSTATEMENTFILE", tcStatementfile, "ICBANKCODE", tcBankcode,
                "INIGNORECHECK", tnIgnorecheck, "ICUSER", CurrUserObj.UserName);
        }
    }
}
