/*
 * Holds one client and scrip row with position quantities, followed by a block of trade-record
 * fields. The first part carries client hierarchy codes, exchange symbols and long quantity
 * counts; the second carries trade identifiers, prices, amounts and settlor fields. There is no
 * logic, so each field holds exactly what its filler assigns.
 */
namespace Model
{
    /// <summary>getotpnonconfirmationsqoff: the values the BLL sets and reads on it.</summary>
    public class getotpnonconfirmationsqoff
    {
        /// <summary>
        /// ROWSTATE is a free string, not an enum, so any state value is accepted.
        /// </summary>
        public string ROWSTATE { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cBrcode { get; set; }
        public string cFamily { get; set; }
        public string cSubfamily { get; set; }
        public string cSubcode { get; set; }
        public string ctermcode { get; set; }
        public string cDealercode { get; set; }
        public string cIntroducercode { get; set; }
        public string cTeamleader { get; set; }
        public string cRelationshipcode { get; set; }
        public string cNSesymbol { get; set; }
        public string cNSeseries { get; set; }
        public string cBsestkcode { get; set; }
        /// <summary>
        /// The n-prefixed position quantities are 64-bit longs, while quantity in the trade block
        /// is a 32-bit int. Copying a long into it needs an explicit cast, which in an unchecked
        /// context wraps values above Int32.MaxValue.
        /// </summary>
        public long nOpening { get; set; }
        public long nTdaypurch { get; set; }
        public long nTdaypluspos { get; set; }
        public long nOtpnonconfqty { get; set; }
        public long nSQoffqty { get; set; }
        /// <summary>
        /// nTdaypurchvalue is a double, while amount, tradepremium and strikeprice below are
        /// decimal, so moving a value between them needs an explicit conversion.
        /// </summary>
        public double nTdaypurchvalue { get; set; }
        public int NSETTLEMENT { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        /// <summary>
        /// From Leg on, identifiers such as dealnumber, expirydate and the stamp fields are
        /// strings, so dates and numbers arrive unparsed.
        /// </summary>
        public string Leg { get; set; }
        public string dealstamp { get; set; }
        public string stamp { get; set; }
        public string AmendStamp { get; set; }
        public string dealnumber { get; set; }
        public string insttype { get; set; }
        public string mktsegmentid { get; set; }
        public string tradegrouptype { get; set; }
        public string markettype { get; set; }
        public string tradecategory { get; set; }
        public string clearingmembercode { get; set; }
        public string tradingmembercode { get; set; }
        public string clientflag { get; set; }
        public string clientid { get; set; }
        public string mclientid { get; set; }
        public string bclientid { get; set; }
        public string mbclientid { get; set; }
        public string ciorpro { get; set; }
        public string branchid { get; set; }
        public string mbranchid { get; set; }
        /// <summary>
        /// bcode, mbcode, pooletypelevel, trmsrialnumber and fillertopbi are decimal; an unset one
        /// reads as 0, the same as an assigned zero.
        /// </summary>
        public decimal bcode { get; set; }
        public decimal mbcode { get; set; }
        public string exchangeinstrumentid { get; set; }
        public string internalid { get; set; }
        public string symbol { get; set; }
        public string expirydate { get; set; }
        public string optiontype { get; set; }
        public decimal strikeprice { get; set; }
        public string buysellflag { get; set; }
        public int quantity { get; set; }
        public decimal amount { get; set; }
        public decimal tradepremium { get; set; }
        public string settlornumber { get; set; }
        public string settlortype { get; set; }
        public decimal pooletypelevel { get; set; }
        public decimal trmsrialnumber { get; set; }
        public decimal fillertopbi { get; set; }
    }
}
