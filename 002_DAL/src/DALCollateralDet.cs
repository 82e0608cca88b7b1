namespace DAL
{
    /// <summary>
    /// Collateral details of the firm's clients, built by the database; answers the procedure's
    /// result text.
    /// </summary>
    public class DALCollateralDet
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public DALCollateralDet(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        public string CollateralDet()
        {
            return dalProcedure.Execute(moDatabase, "USP_GET_COLLATERALDET", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }
    }
}
