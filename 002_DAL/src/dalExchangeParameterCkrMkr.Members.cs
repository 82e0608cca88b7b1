using System;
using System.Data;

namespace DAL
{
    public partial class dalExchangeParameterCkrMkr
    {
        /// <summary>
        /// The exchange parameters of one exchange waiting for the checker (code, description,
        /// data, length attribute, expiry, extra key). As in GetExchangeParameterCode, a failure's
        /// message goes to mResult and the data set comes back empty.
        /// </summary>
        public DataSet GetExchangeParameterCkrMkr(string vExchangecode, out string mResult)
        {
            mResult = null;
            try
            {
                return dalProcedure.Query(_database, "USP_GET_EXCHANGEPARAMETER_CKRMKR", new[] { "RESULT" },
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICEXCHANGECODE", vExchangecode);
            }
            catch (Exception ex)
            {
                mResult = ex.Message;
                return new DataSet();
            }
        }
    }
}
