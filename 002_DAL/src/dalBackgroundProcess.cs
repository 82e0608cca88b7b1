// The procedure and parameter names FcMView runs with are not in the source and were written for this build.
namespace DAL
{
    /// <summary>
    /// The background refresh of a screen's fee view: runs the stored procedure FcMView, named after
    /// the member (the database's procedures are not in the source), with the view's procedure
    /// name as its parameter.
    /// </summary>
    public class dalBackgroundProcess
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalBackgroundProcess(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Refreshes the view the procedure tcProcedure fills; returns the procedure's result text.</summary>
        public string FcMView(string tcProcedure)
        {
            return dalProcedure.Execute(moDatabase, "FcMView", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "tcProcedure", tcProcedure);
        }
    }
}
