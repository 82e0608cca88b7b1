using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Ldcommon;
using Model;

namespace DAL
{
    public partial class dalCustodianDVPTradeBreakup : DalDispose
    {
        private Database db;
        private ldclasslibrary ldclasslibraryObj = null;

        public dalCustodianDVPTradeBreakup(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            ldclasslibraryObj = new ldclasslibrary();
            db = DBHelper.GetDatabase(this.CurrUserObj);
            string strDBConn = DBConnection.Initconnection(this.CurrUserObj, ldclasslibraryObj, "");
        }
        public modUser CurrUserObj { get; set; }

        #region

        /// <summary>
        /// Returns null when both the history entry and the procedure succeed, otherwise the
        /// exception message; no exception reaches the caller.
        /// </summary>
        public string SetCustodialDVPBreakup(string Exchcode, string Groupcode, int Vallan,
            string ClientCode, string ScripCode, string Operation)
        {
            string returnMsg = null;
            try
            {
                int temp2 = 1562;
                string strOptionHistory = DecryptConst.const20480 + ClientCode + DecryptConst.const20642 + ScripCode +
                            DecryptConst.const9106 + Exchcode + DecryptConst.const20671 + Convert.ToString(Vallan);

                // History is written before the procedure runs, so a failed procedure still leaves
                // its history entry, and a failed history write keeps the procedure from running.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(DecryptConst.const14436,
                    strOptionHistory, temp2, DecryptConst.const1200,
                    "", "", 0, true, 1);
                string strProcName = DecryptConst.const20702;
                using (DbCommand cmd = db.GetStoredProcCommand(strProcName))
                {
                    // The firm number comes from the current user, not from the caller's
                    // arguments.
                    db.AddInParameter(cmd, DecryptConst.const1507, DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(cmd, DecryptConst.const1535, DbType.String, Exchcode);
                    db.AddInParameter(cmd, DecryptConst.const1577, DbType.String, Groupcode);
                    db.AddInParameter(cmd, DecryptConst.const1606, DbType.Int32, Vallan);

                    db.AddInParameter(cmd, DecryptConst.const26040, DbType.String, ClientCode);
                    db.AddInParameter(cmd, DecryptConst.const20740, DbType.String, ScripCode);
                    db.AddInParameter(cmd, DecryptConst.const20763, DbType.String, Operation);

                    var ret = db.ExecuteNonQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                returnMsg = ex.Message;
            }
            return returnMsg;
        }

        #endregion

    }
}
