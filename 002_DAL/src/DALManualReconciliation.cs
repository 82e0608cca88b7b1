using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Manual bank reconciliation: the entries of a bank with its closing and opening balances,
    /// the save of the entries marked reconciled (an XML file the business layer writes), and the
    /// month, year and filter lists the screen chooses from.
    /// </summary>
    public class DALManualReconciliation : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public DALManualReconciliation(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Table 0 the entries, table 1 the closing balance, table 2 the opening balance.</summary>
        public DataSet GetMannualRecoDetails(Model.MannualBankRecoParam vParam)
        {
            return dalProcedure.Query(moDatabase, "USP_GET_MANNUALRECODETAILS", new[] { "RESULT1", "RESULT2", "RESULT3" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFINANCIALYEAR", CurrUserObj.FinancialYear);
        }

        public string SaveMannualRecoDetails(string tcBankrecoxmlfile, string vBankCode, DateTime vClearenceDate)
        {
            return dalProcedure.Execute(moDatabase, "USP_SAVE_MANNUALRECODETAILS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLFILE", tcBankrecoxmlfile, "ICBANKCODE", vBankCode,
                "IDCLEARENCEDATE", vClearenceDate, "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>The months, read from the column "Value".</summary>
        public DataTable getMonthNumbers()
        {
            return dalProcedure.Table(moDatabase, "USP_GET_MONTHNUMBERS", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>The years from tnStartYear to tnEndYear, read from the column "Year".</summary>
        public DataTable getYearDetails(int tnStartYear, int tnEndYear)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_YEARDETAILS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "INSTARTYEAR", tnStartYear, "INENDYEAR", tnEndYear);
        }

        public DataTable getFilterCriteria()
        {
            return dalProcedure.Table(moDatabase, "USP_GET_FILTERCRITERIA", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }
    }
}
