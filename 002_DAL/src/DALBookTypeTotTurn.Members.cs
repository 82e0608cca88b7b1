using System;

namespace DAL
{
    public partial class DALBookTypeTotTurn
    {
        /// <summary>
        /// The form BLLBookTypeTotTurn calls: it hands on to the written member. tnPreviousyear is
        /// read only by the client-ageing view of DALBookTypeTotTurn.BooktypeTurnOtherVersion.cs, which stays out
        /// (KeyConnectStrings); the written member and its procedure take no such flag.
        /// </summary>
        public System.Data.DataTable getBooktypeTurn(string tcExchBooktypeFilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmfilter, int tnEntireproduct, int tnProductcode, int tnOptTurn, string tcMainstring, string tcSubstring, int tnPreviousyear)
        {
            return getBooktypeTurn(tcExchBooktypeFilter, tnEntiredate, tdStartdate, tdEnddate, tnIgnorefirmnumber, tcFirmfilter, tnEntireproduct, tnProductcode, tnOptTurn, tcMainstring, tcSubstring);
        }
    }
}
