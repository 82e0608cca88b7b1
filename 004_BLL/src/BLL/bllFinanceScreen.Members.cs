using System;
using System.Data;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// The clients to print for the selection (client filter, sort order, period, angle,
        /// exchange and flags), as the data layer's getClientprintinformation returns them.
        /// </summary>
        public DataTable getClientprintinformation(string tcClientFilter, Int32 _SortOrder, DateTime tdStartdate, DateTime tdEnddate, Int32 tnOnlyclients, Int32 tnAngleSelection, int tnParticularexchange, String tcExchangecode, string tcMainstring, Int32 tnPrintacctwithouttran, Int32 tnEconfirmFlag, Int32 tnOnlyactiveclients)
        {
            return new DAL.dalLDClassLibrary(this.CurrUserObj).getClientprintinformation(tcClientFilter, _SortOrder, tdStartdate, tdEnddate, tnOnlyclients, tnAngleSelection, tcMainstring, tnParticularexchange, tcExchangecode, tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);
        }
    }
}
