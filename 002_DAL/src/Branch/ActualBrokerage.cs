/*
 * Forwards each lookup to a new dalActualDematData built from the caller's user object, and
 * returns its DataSet unchanged.
 */
using DAL;
using Model;
using Ldcommon;
using System.Data;

namespace Branch
{
    public class ActualBrokerage
    {
        public DataSet GetLastSlipNumber(modUser vUserObj, string depository, string slipBookNo, string exchange)
        {
            // No state is kept between calls, because each request builds its own data-layer
            // object.
            return new dalActualDematData(vUserObj).GetLastSlipNumber(depository,slipBookNo,exchange);
        }

        public DataSet GetClientCode(modUser vUserObj, string exchange)
        {
            return new dalActualDematData(vUserObj).GetClientCode(exchange);
        }


    }
}
