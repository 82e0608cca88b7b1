/*
 * Binds a data-access object to one user's connection, returns a filtered master table, records an
 * option-history entry and turns any error text left on the connection object into an exception
 * before the connection is released.
 */
using Ldcommon;
using Model;
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Fetches the master list through Sydalia.utinew and records an option-history entry. The
    /// constructor prepares odcbo, and the method passes it to DBConnection.Kill.
    /// </summary>
    public partial class dalgetNorkomMast
    {
        #region Variables and Properties
        private Model.modUser oCurrentUser;
        private ldclasslibrary odcbo = null;
        private string errorMessage = string.Empty;
        public modUser CurrUserObj
        {
            get { return oCurrentUser; }
            set { oCurrentUser = value; }
        }
        #endregion
        public dalgetNorkomMast(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            odcbo = new ldclasslibrary();
            // Opens the connection used by LD_GetNorkomMast, so the constructor must run before
            // any query.
            DBConnection.Initconnection(CurrUserObj, odcbo, "");
        }
        public DataTable LD_GetNorkomMast(int tnEntireDate, int tnEntireModified, DateTime tdFromDate, DateTime tdToDate,int tnEntireBranch, string tcBrcode, int tnEntireRegion, string tcRegCode)
        {
            DataTable dt = new DataTable();

            try
            {
                Sydalia.utinew ut = new Sydalia.utinew();
                // The second argument is fixed at 0; the dates, modified flag, branch code and
                // region code are passed straight through.
                dt = ut.getNorkom(odcbo,0, tnEntireDate, tdFromDate, tdToDate, tnEntireModified, tcBrcode, tcRegCode);

                string optionHistoryString = "WAVER-OFF COLLECTION OF SCRIP LEVY";
                dalLDClassLibrary objdalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objdalLDClassLibrary.OptionHistory("NORKOMMAST", optionHistoryString, 2028, "TESTUSER", "", "", 0, true);
                // The error is checked only after the history call, so when ErrorHelper.HasError
                // reports one, dt is never returned.
                errorMessage = odcbo.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return dt;
            }
            finally
            {
                // Runs on success and on exception, so the connection is released on each call.
                DBConnection.Kill(odcbo);

            }
        }

    }
}
