/*
 * Builds the bank reconciliation statement dataset for one bank code as of a given date,
 * optionally for a previous financial year. It temporarily switches the current user's financial
 * year and reconnects, records the chosen options in the option history, and passes the work to
 * bkreco. An error reported by the library is raised as an exception, and a finally block restores
 * the year, kills the connection and disposes the worker.
 */
using Model;
using System;
using System.Data;
using System.Diagnostics;
using Bankreco;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalBankRecoStatement : DalDispose
    {
        private Database database;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser rCurrUserObj;
        private string errorMessage;


        public DataSet Bankreco(int tnDatasessionid, int tnAngleselection,
                                string tcDbfalias, string tcBackend, string tcBankcode,
                                DateTime tdOpendate, int tnRecomade, string tcCashbankfilter,
                                string tcBankfilter,  string PreFinancialYear = "", int tnUsevaluedate = 1)
        {
            DataSet loDataset = null;
            bkreco myBllClass = new bkreco();
            // Saved first so the finally block can restore the user's year even when a later step
            // throws.
            string CurentFinancilaYear = CurrUserObj.FinancialYear;
            try
            {
                // A reconnect happens only for a non-blank year that differs from the current one;
                // otherwise the existing connection settings are used.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string DClabCode = CurrUserObj.DataString;

                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string loErrormsg = DBConnection.Initconnection(CurrUserObj, objLdlibrary);
                }

                string pOptionStr = "BankCode=" + tcBankcode.Trim() + "OPTION AS OF DATE=" + tdOpendate.ToString();
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BANK RECONCILIATION STATEMENT", pOptionStr, 1193, "", "", "", 0, true, 1);
                loDataset = myBllClass.Bankreco(tnDatasessionid, tnAngleselection,
                                                          tcDbfalias, tcBackend, tcBankcode,
                                                          tdOpendate, tnRecomade, tcCashbankfilter,
                                                          tcBankfilter, objLdlibrary, tnUsevaluedate);

                // The year is restored before the error check so the success path leaves the user
                // state unchanged.
                objLdlibrary.gcFinancialyear = CurentFinancilaYear;
                CurrUserObj.FinancialYear = CurentFinancilaYear;
                errorMessage = objLdlibrary.gcErrormessage;
                // A library error message is turned into an exception, and the finally block still
                // runs its cleanup.
                if (ErrorHelper.HasError(errorMessage))
                    throw new Exception(errorMessage);

                return loDataset;
            }
            finally
            {
                // This runs on both success and failure, so the switched year never persists and
                // the connection and worker are always released.
                objLdlibrary.gcFinancialyear = CurentFinancilaYear;
                CurrUserObj.FinancialYear = CurentFinancilaYear;
                DBConnection.Kill(objLdlibrary);
                myBllClass.Dispose();
                myBllClass = null;
            }
        }
    }
}
