/*
 * Builds a cash/bank balance statement table for one cash/bank code and date range. The
 * constructor opens a connection through a shared library object. Bankstmt may temporarily switch
 * the user's financial year to an earlier one and reconnect. It then picks one of two statement
 * builders by option text, restores the year, raises any error the library recorded, logs option
 * history, and kills the connection in its finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Bankreco;

namespace DAL
{
    public partial class dalCashBankStatement
    {
        private Database mDb;
        private string mcErrormsg;
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Carries the connection, financial year and error message between this class and the
        /// statement builders.
        /// </summary>
        Ldcommon.ldclasslibrary tObjldclasslibrarydal = null;
        public dalCashBankStatement(Model.modUser vCurrUserObj)
        {
            tObjldclasslibrarydal = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Connects with the user's current financial year; Bankstmt kills this connection when
            // it finishes.
            DBConnection.Initconnection(CurrUserObj, tObjldclasslibrarydal, "");
        }

        private Model.modUser CurrUserObj
        {
            set { _CurrUserObj = value; }
            get { return _CurrUserObj; }
        }

      public DataTable Bankstmt(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, double tnOpeningbalance, string OptionTyp, string PreFinancialYear)
        {
            DataTable tmpResultTable = null;
            string tmpMessage = string.Empty;
        
        try
        {
            // Kept so the year can be restored after a temporary switch.
            string CurrFinancialYear = CurrUserObj.FinancialYear;
            // Reconnects only for a non-blank year that differs from the current one, so passing
            // "" or the same year reuses the constructor's connection.
            if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
            {
                string CurrDBString = CurrUserObj.DataString;
                CurrUserObj.FinancialYear = PreFinancialYear;
                DBConnection.Initconnection(CurrUserObj, tObjldclasslibrarydal, "");
            }
            Bankreco.bkreco objBal = new Bankreco.bkreco();

            // Any other option text runs neither builder and returns null.
            if (OptionTyp == "Bankbalancestatement")
            {
                tmpResultTable = objBal.Bankstmt(tcCashbankcode, tdStartdate, tdEnddate, tObjldclasslibrarydal, tnOpeningbalance);
                tmpMessage = "Cash and Bank Balance Statement Option Processed";
            }
            else if (OptionTyp == "CmsBankbalancestatement")
            {
                tmpResultTable = objBal.CmsBankstmt(tcCashbankcode, tdStartdate, tdEnddate, tObjldclasslibrarydal, tnOpeningbalance);
                tmpMessage = "Cms Cash and Bank Balance Statement Option Processed";
            }
            // The year is restored before the error check, so an error reported by the library
            // still leaves the user's year as it was.
            tObjldclasslibrarydal.gcFinancialyear = CurrFinancialYear;
            CurrUserObj.FinancialYear = CurrFinancialYear;
            mcErrormsg = tObjldclasslibrarydal.gcErrormessage;
            // The builders report failures through gcErrormessage, which is turned into an
            // exception here.
            if (ErrorHelper.HasError(mcErrormsg)) throw new Exception(mcErrormsg);
            
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Cash/Bank Balance Statement", tmpMessage,  1193, "","", "", 0, true); // hardcode Cash/Bank Balance Statement
            return tmpResultTable;

        }
        finally
        {
            // Runs on success and on exceptions.
            DBConnection.Kill(tObjldclasslibrarydal);

        }
        }}}
