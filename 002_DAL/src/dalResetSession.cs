using System.Data;

namespace DAL
{
    /// <summary>
    /// Reset of an operator's login session: the operators the screen lists, and clearing the
    /// session of the one chosen.
    /// </summary>
    public class dalResetSession : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalResetSession(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>The operators (COPERATOR) whose session can be reset.</summary>
        public DataTable GetDetail()
        {
            return dalProcedure.Table(moDatabase, "USP_GET_RESETSESSION", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        public string saveResetSession(string Coperator)
        {
            return dalProcedure.Execute(moDatabase, "USP_SAVE_RESETSESSION",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOPERATOR", Coperator, "ICUSER", CurrUserObj.UserName);
        }
    }
}
