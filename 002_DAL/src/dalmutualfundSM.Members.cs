// The procedure names the dealer PAN check, transfer charge, zero-liquidity and brokerage-utilised members call are not in the source; they were written for this build.
using System;
using System.Data;

namespace DAL
{
    public partial class dalmutualfundSM
    {
        /// <summary>The dealer-marked clients' details beside their UCC details, each with its match flag.</summary>
        public DataSet GetDealerMarkedPsw()
        {
            return dalProcedure.Query(gcDB, "GetDealerMarkedPsw", new[] { "RESULT" }, "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>The transfer charges of the trades between the two dates.</summary>
        public DataTable GetTransferChargeReport(DateTime tdDate, DateTime ttDate)
        {
            return dalProcedure.Table(gcDB, "GetTransferChargeReport", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "tdDate", tdDate, "ttDate", ttDate);
        }

        /// <summary>The terminals whose clients' brokerage the zero-liquidity register holds.</summary>
        public DataSet GetRegOfSecLiquiZero()
        {
            return dalProcedure.Query(gcDB, "GetRegOfSecLiquiZero", new[] { "RESULT" }, "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>The brokerage utilised between the two dates, of the charge type given.</summary>
        public DataTable GetRegOfSecBrokerageUtilisedReport(DateTime UtilisedFromDate, DateTime UtilisedToDate, int dachtype)
        {
            return dalProcedure.Table(gcDB, "GetRegOfSecBrokerageUtilisedReport", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "UtilisedFromDate", UtilisedFromDate, "UtilisedToDate", UtilisedToDate, "dachtype", dachtype);
        }
    }
}
