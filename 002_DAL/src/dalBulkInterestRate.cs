namespace DAL
{
    /// <summary>
    /// Bulk update of client interest rates from an uploaded file, one line a client.
    /// </summary>
    public class dalBulkInterestRate
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalBulkInterestRate(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Sends each non-blank line of the file to the update, in file order; stops at, and
        /// returns, the first result that is an error, else the last result.
        /// </summary>
        public string UpdateInterestRate(string[] tcFileLines)
        {
            string lcResult = string.Empty;
            foreach (string lcLine in tcFileLines)
            {
                if (string.IsNullOrWhiteSpace(lcLine))
                    continue;
                lcResult = dalProcedure.Execute(moDatabase, "USP_UPDATE_BULKINTERESTRATE",
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICLINE", lcLine, "ICUSER", CurrUserObj.UserName);
                if (ErrorHelper.HasError(lcResult))
                    break;
            }
            return lcResult;
        }
    }
}
