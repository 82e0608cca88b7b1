/*
 * Generates reversal journal vouchers for a range of JV numbers by passing the caller's values to
 * Poatoobligation.poainstructions.jvforreversalfinance over a shared ldclasslibrary connection
 * opened in the constructor. The method returns the resulting table and output file name, turns a
 * library error message into an exception, and always calls DBConnection.Kill afterwards.
 */
using System;
using System.Data;
using Ldcommon;

namespace DAL.DayToDay
{
    public class dalJvForReversalFinance : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbMainConn;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;


        private string sOutError;
        /// <summary>
        /// Connected in the constructor and passed to jvforreversalfinance; its gcErrormessage is
        /// checked after the call.
        /// </summary>
        private ldclasslibrary oLDClass = null;

        public dalJvForReversalFinance(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            dbMainConn = DBHelper.GetDatabase(CurrUserObj);
            oLDClass = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, oLDClass, "");
        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable GetJvForReversalFinance(string tcStartJvnumber, string tcEndJvnumber, string tcFilepath, System.DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, out string tcOutputfile)
        {
            DataTable dt = new DataTable();
            try
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("JVGENERATION", "GenerateJV", 2709, "01/01/1900", "", "", 0, true, 1);
                Poatoobligation.poainstructions objpoa = new Poatoobligation.poainstructions();
                // The library receives both the shared connection object and a fresh
                // ldclasslibrary, plus a literal 0 and an empty string; tcOutputfile is set by the
                // library through the out parameter.
                dt = objpoa.jvforreversalfinance(tcStartJvnumber, tcEndJvnumber, oLDClass, tcFilepath, 0, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, out tcOutputfile, "", new Ldcommon.ldclasslibrary());

                // Errors can arrive as text in gcErrormessage without an exception; HasError turns
                // such text into a thrown Exception, while exceptions from the library pass up
                // unchanged as there is no catch.
                sOutError = oLDClass.gcErrormessage;
                if (ErrorHelper.HasError(sOutError))
                {
                    throw new Exception(sOutError);
                }
            }
            finally
            {
                DBConnection.Kill(oLDClass);
            }
            return dt;
        }
    }
}
