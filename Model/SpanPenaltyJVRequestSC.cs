/*
 * Auto-properties with no logic, mixing text, ints and three non-nullable DateTimes.
 */
using System;

namespace Model
{
    /// <summary>SpanPenaltyJVRequestSC: the values DAL and BLL set and read on it.</summary>
    public class SpanPenaltyJVRequestSC
    {
        public string cFileName { get; set; }
        public string cChangeCriteria { get; set; }
        public string cOperation { get; set; }
        public string cBookTypeCode { get; set; }
        public string cExchange { get; set; }
        public string cBookType { get; set; }
        /// <summary>
        /// nSettlementNo and NPRODUCTCODE are ints that read 0 when unset.
        /// </summary>
        public int nSettlementNo { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads DateTime.MinValue. dtBillDrPosting and
        /// dtBillCrPosting behave the same way.
        /// </summary>
        public DateTime DTSPANJV { get; set; }
        public string SERIESCODE { get; set; }
        public string cAccountCode { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string cNarration1 { get; set; }
        public string cNarration2 { get; set; }
        public string cNarration3 { get; set; }
        public string cNarration4 { get; set; }
        /// <summary>
        /// ccgst, csgst, cigst and cugst are text and independent of napplygst. Nothing here ties
        /// their values to that int.
        /// </summary>
        public string ccgst { get; set; }
        public string csgst { get; set; }
        public string cigst { get; set; }
        public string cugst { get; set; }
        public int napplygst { get; set; }
        public string lcMainFileName { get; set; }
        public string cNewAccountCode { get; set; }
        public string Criteria { get; set; }
        public string cBillPrefix { get; set; }
        public DateTime dtBillDrPosting { get; set; }
        public DateTime dtBillCrPosting { get; set; }
        /// <summary>
        /// An int that reads 0 when unset, and the class gives no meaning to particular values.
        /// </summary>
        public int nCommonFile { get; set; }
        public string cResponse { get; set; }
    }
}
