/*
 * Produces the JV reversal table and an output file path for the current user by calling the
 * Poatoobligation jvforreversalfinance routine. The constructor initialises the connection on a
 * shared library object from the user. After the call, the library's error message is checked and
 * raised as an exception. The connection is killed in finally whether the call succeeded or
 * failed.
 */
#region Using Directives

using System;
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Model.BulkBoid;


#endregion

namespace DAL.DayToDay
{
    public class dalJvForReversalFinance
    {
        #region Members
            private Database LDAdminDB;
            private string gcErrormessage;
            /// <summary>
            /// Carries both the connection set up by the constructor and the error message the
            /// routine leaves behind.
            /// </summary>
            private Ldcommon.ldclasslibrary gobjldclasslibrary = null;

        #endregion
    
        #region Constructors/Destructors

        public dalJvForReversalFinance(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            LDAdminDB = DBHelper.GetDatabase(CurrUserObj);
            gobjldclasslibrary = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, gobjldclasslibrary, "");
        }

        #endregion

        #region Access-Methods
           public Model.modUser CurrUserObj { get; set; }
        #endregion

        #region Utility-Methods

        #region Display
        /// <summary>
        /// Display Jv for 
        /// </summary>
        /// <param name="tcStartJvnumber"></param>
        /// <param name="tcEndJvnumber"></param>
        /// <returns></returns>
        /// <history>
        ///     Do not Refactor (RK_DLD_018)
        /// </history>
        public System.Data.DataTable GetJvForReversalFinance(string tcStartJvnumber, string tcEndJvnumber, string tcFilepath, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, out string tcOutputfile)
        {
            System.Data.DataTable lnResult = new System.Data.DataTable();

            try
            {
                Poatoobligation.poainstructions lobjpoainstructions = new Poatoobligation.poainstructions();
                // The shared library is passed as the connection carrier, and a fresh library
                // instance is passed as the last argument. The output file path comes back through
                // tcOutputfile.
                lnResult = lobjpoainstructions.jvforreversalfinance(tcStartJvnumber, tcEndJvnumber, gobjldclasslibrary, tcFilepath, 0,
                    tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
                    out tcOutputfile, "1", new Ldcommon.ldclasslibrary());

                // The routine reports failure through this field rather than by throwing, so
                // ErrorHelper.HasError decides whether the call failed.
                gcErrormessage = gobjldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                // Runs after success or error alike, ending the connection that the constructor
                // opened on gobjldclasslibrary.
                DBConnection.Kill(gobjldclasslibrary);
            }

            return lnResult;
        }
        #endregion

        #endregion

    }
}
