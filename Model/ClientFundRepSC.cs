/*
 * Carries one report row of counts, amounts and codes with no logic. dTranDate is a non-nullable
 * DateTime, so it reads as DateTime.MinValue when unset. The d-prefixed amounts, despite that
 * prefix, are double values.
 */
using System;

namespace Model
{
    public class ClientFundRepSC
    {
        public string cMemberCode { get; set; }
        public int nNoOfClient { get; set; }
        public DateTime dTranDate { get; set; }
        public double dTotFund { get; set; }
        public double dNormClients { get; set; }
        public double dInstitutional { get; set; }
        public double dMarginFund { get; set; }
        public long NMARGINCLIENT { get; set; }
        public string cBookType { get; set; }
        public string cVallan { get; set; }
        public string cClientCode { get; set; }
        public string cClientName { get; set; }
        public double nBillFig { get; set; }
        public double nLedgerFig { get; set; }
    }
}
