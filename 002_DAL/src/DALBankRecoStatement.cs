/*
 * Runs a bank reconciliation for one bank code under the current user's connection and returns its
 * result set. The constructor builds the shared library object and opens a connection for the
 * user. Bankreco may switch the user's financial year and reconnect, and it logs the start through
 * OptionHistory. It then hands the library object to bkreco.Bankreco and raises the library's
 * error text as an exception. Its finally block restores the year and calls DBConnection.Kill on
 * the same library object, so each call ends by tearing down what the constructor or the year
 * switch set up.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Web;
using System.Web.Security;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using DAL;
using System.Data.Common;


namespace DAL
{
    public partial class dalBankRecoStatement
    {
        Database db;
        string result;
        modUser objUser;

        #region Inner Object Declaration.
        /// <summary>
        /// Shared state for the whole instance: it is passed to connection setup, the
        /// reconciliation routine and Kill, and it carries gcFinancialyear and gcErrormessage
        /// between them.
        /// </summary>
        Ldcommon.ldclasslibrary objLdlibrary = null;
        #endregion

        public dalBankRecoStatement(Model.modUser vCurrUserObj)
        {

            #region Inner Object Initialization
            objLdlibrary = new Ldcommon.ldclasslibrary();
            #endregion

            this.CurrUserObj = vCurrUserObj;
            // The connection is opened here, once per instance, using the user object as given.
            // Bankreco re-initialises it only when a different financial year is requested.
            DBConnection.Initconnection(this.CurrUserObj, objLdlibrary);


        }


        private modUser CurrUserObj
        {
            get { return objUser; }
            set { objUser = value; }
        }

        /// <summary>
        /// Bankreco
        /// </summary>

        public DataSet Bankreco(int tnDatasessionid,
                    int tnAngleselection,
                    string tcDbfalias,
                    string tcBackend,
                    string tcBankcode,
                    DateTime tdOpendate,
                    int tnRecomade,
                    string tcCashbankfilter,
                    string tcBankfilter
                    , string PreFinancialYear = "")
        {
            DataSet po_table_aRecords = null;
            // Captured before any year switch, so both the normal path and the finally block can
            // put the user back on the original year.
            var l_cfinyear = this.CurrUserObj.FinancialYear;

            try
            {
                #region PreFinYear
                // A blank or same-year argument keeps the existing connection. For example, with
                // the user on year A and PreFinancialYear B, the shared user object is set to B
                // and the connection is re-initialised for B. After the run, the year returns to
                // A.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != this.CurrUserObj.FinancialYear)
                {
                    var l_cDataString_local = this.CurrUserObj.DataString;
                    this.CurrUserObj.FinancialYear = PreFinancialYear;
                    DBConnection.Initconnection(this.CurrUserObj, objLdlibrary);
                }
                #endregion

                string action = "Bank Code:" + tcBankcode.Trim() + "  Open Upto Date:" + tdOpendate;

                // The start entry is written before the reconciliation runs, so it is logged even
                // when the run later fails.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BANC", action, 1193, "Start", "", "", 0);

                Bankreco.bkreco objbr = new Bankreco.bkreco();
                po_table_aRecords = objbr.Bankreco(tnDatasessionid,
                      tnAngleselection,
                      tcDbfalias,
                      tcBackend,
                      tcBankcode,
                      tdOpendate, tnRecomade,
                      tcCashbankfilter, tcBankfilter, objLdlibrary);

                objLdlibrary.gcFinancialyear = l_cfinyear;

                #region Prefinyear
                this.CurrUserObj.FinancialYear = l_cfinyear;
                #endregion

                // The reconciliation routine reports failure as text on the library object rather
                // than by throwing. ErrorHelper.HasError decides whether that text counts as an
                // error.
                result = objLdlibrary.gcErrormessage;
                if (ErrorHelper.HasError(result))
                {
                    throw new Exception(result);
                }
                return po_table_aRecords;
            }
            finally
            {
                // Repeats the restore from the try block so that the year is also reset when the
                // routine or the error check throws.
                objLdlibrary.gcFinancialyear = l_cfinyear;
                this.CurrUserObj.FinancialYear = l_cfinyear;
                DBConnection.Kill(objLdlibrary);
            }
        }


    }
}
