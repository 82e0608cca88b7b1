/*
 * Fetches bulk brokerage details by picking one of two TradeTransfer queries on the segment flag,
 * both run through the shared dcLib. Failures come back as dcLib's error message and are rethrown
 * as an exception. DBConnection.Kill is then called on dcLib in a finally block.
 */
#region used
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Data.SqlClient;
using System.Data.Common;
using InstTradeTransfer;
#endregion
namespace DAL
{
    public partial class dalInstitutionalsummary : DalDispose
    {
        /// <summary>
        /// Gets Bulk brokerage detail from TradeTransfer
        /// </summary>
        public System.Data.DataTable getBulkbrokeragedet(double tnBrokerage, string tcBroktype, string tcBrokcode,
            string tcInstsettlementfilter, bool tlProductchange, int tnProductcode, bool tlCashSegment, bool tlClientcodechange,
            string tcClientcode, int tnIgnoreSpecialInd, string tcStarttime, string tcEndtime, int tnClearingexchange)
        {
            try
            {
				// This empty table is always replaced by one branch's result.
				DataTable ldtbl = new DataTable();
                TradeTransfer oTrd = new TradeTransfer();
                // True calls getBulkbrokeragedet and false calls getDerBulkbrokerage; the flag
                // itself is not forwarded, and every other argument is passed in the same order.
                if (tlCashSegment)
                {
                    ldtbl = oTrd.getBulkbrokeragedet(dcLib, tnBrokerage, tcBroktype, tcBrokcode,
                    tcInstsettlementfilter, tlProductchange, tnProductcode, tlClientcodechange,
                    tcClientcode, tnIgnoreSpecialInd, tcStarttime, tcEndtime, tnClearingexchange);
                }
                else
                {
                    ldtbl = oTrd.getDerBulkbrokerage(dcLib, tnBrokerage, tcBroktype, tcBrokcode,
                    tcInstsettlementfilter, tlProductchange, tnProductcode, tlClientcodechange,
                    tcClientcode, tnIgnoreSpecialInd, tcStarttime, tcEndtime, tnClearingexchange);
                }
				// The queries report errors through dcLib rather than by throwing, so without this
				// check a failed query would return its table silently.
				gcErrormessage = dcLib.gcErrormessage;
				if (ErrorHelper.HasError(gcErrormessage))
				{
					throw new Exception(gcErrormessage);
				}
				return ldtbl;
            }
			finally
			{
				// This runs whether the method returns or throws.
				DBConnection.Kill(dcLib);
			}
        }

    }
}
