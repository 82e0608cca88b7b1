using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using strings = ajaysharegroup.Commons.Constants.Global;

namespace DAL
{
    /// <summary>
    /// Reads and updates transfer lookup settings through the Enterprise Library database built for
    /// the current user. Both methods log under menu 2210.
    /// </summary>
    public partial class dalIBTlookup : DalDispose
    {
        #region properties

        /// <summary>
        /// Keeps the user object out of debugger variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public modUser CurrUserObj { get; set; }

        #endregion properties

        private Database GlobDatabase;
        ldclasslibrary objclsMember = null;
     
        /// Initialize the user, the database and the connection
        public dalIBTlookup(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objclsMember = new ldclasslibrary();
            GlobDatabase = Ldcommon.DBHelper.GetDatabase(CurrUserObj);
            string connectionResult = Ldcommon.DBConnection.Initconnection(CurrUserObj, objclsMember, "");
        }

        ///This function is used to populate the IBT lookup data
        public DataSet GetIBTLookup()
        {
            DataSet dsIBTLookup = new DataSet();
            DbCommand objDbCmd = null;
            string sqlQuery = string.Empty;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory(strings.AppName, "CodeText_CDSL61442F5D84A51CE8A8BD50C3829F050715C4A152B404000388EB09F750F6A0E.KA.N.AA.OSR", 2210, strings.CharMinusOne, "", "", 0, true, 1);
                sqlQuery = "5E16AAB328242BACbfe6ad7b53b5c1e0ae96686e4b90695bC8DCC0CCE0818267B18891845E63945152FE2B429F025F4D0D2E6F26CDCCFD44964BED3EE901BA447D36CDD979";

                // The query text is built from two parts joined in this order.
                sqlQuery += "5E16AAB328242BACbfe6b20b7a9f5c49cfd9935a59677bc292B939F59876924F1F84EE2A8CB63C63585B.KA.N.FN.RD";

                objDbCmd = GlobDatabase.GetSqlStringCommand(sqlQuery);
                // Adds the ref cursor output parameter named by strings.RefCursor, so
                // ExecuteDataSet can fill the DataSet from the returned cursor.
                DBHelper.AddCursor(ref objDbCmd, strings.RefCursor);
                dsIBTLookup = GlobDatabase.ExecuteDataSet(objDbCmd);

            }
            finally
            {
                // objDbCmd is still null if logging or command creation throws, so the check
                // avoids disposing nothing.
                if (objDbCmd != null)
                    objDbCmd.Dispose();
            }
            return dsIBTLookup;
        }
        ///This function is used to update the IBT
        public string UpdateIBT(ScIBTLookup vIBT)
        {
            // On success this method returns null; failures surface as exceptions from the calls
            // below.
            string strResult = null;
            string unusedText = string.Empty;
            DbCommand objDbCmd = null;
            try
            {
                int gnMenuId = 2210;
                string ssCodeText = "CodeText_CDSL61C6D725B55D1DE8030F94A7B0845C4DCDC9A75A312FE95.Pickle8CA8E69248957C5ED5D5A0D48A1FC783E51A89DAEA18482C3AB7.SSGRD.OSR";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(strings.AppName, ssCodeText, gnMenuId, strings.CharMinusOne, "", "", 0, true, 1);
                objDbCmd = GlobDatabase.GetStoredProcCommand("5E16AAB328242BACbfe6ad7b53b5c1e0ae96686e4b90695bCE48DF0AFDF6F2F30FG2F9DBF43AE337BC5EF6AC364A6EED84E53DF7D5A6E5C39BD6BD79");
                // Only ExchangeOperation is passed to the procedure, as a string.
                GlobDatabase.AddInParameter(objDbCmd, "5E16AAB328242BACbfe6ad7b53b5c1e0ae96686e4b90695bC8F76A27EE275582AE7723A912BECEFC771640E94A7588A595BFBEE", DbType.String, vIBT.ExchangeOperation);
                GlobDatabase.ExecuteNonQuery(objDbCmd);
            }
            finally
            {
                if (objDbCmd != null)
                    objDbCmd.Dispose();
            }
            return strResult;

        }
    }
}
