/*
 * Wide record for one client and scrip row: identity codes, contract terms, purchase, sales and
 * net figures, and market prices, all as public auto-properties with no logic. No rule links one
 * member to another, so net, average and profit members hold only what the filler assigned. Unset
 * non-nullable DateTime members read as DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>modIntialMargStatOsDetails: the values the BLL sets and reads on it.</summary>
    public class modIntialMargStatOsDetails
    {
        public string cClientcode { get; set; }
        public int nProductCode { get; set; }
        public string cSubFamily { get; set; }
        public string cRelationshipCode { get; set; }
        public string cTermcode { get; set; }
        public string cExchcode { get; set; }
        public string cBooktype { get; set; }
        public string cBooktypeCode { get; set; }
        /// <summary>
        /// Declared int here, while nVallan in modIntialMargStatTransaction is double. Copying from
        /// that type needs an explicit cast, which truncates any fraction toward zero: 3.9 becomes
        /// 3.
        /// </summary>
        public int nVallan { get; set; }
        public DateTime dDtoftran { get; set; }
        public string cScripname { get; set; }
        public string cScripcode { get; set; }
        public double nMultiplier { get; set; }
        public double nStrikeprice { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public string cDealercode { get; set; }
        public string cFamilycode { get; set; }
        public string cSubcode { get; set; }
        public string cTeamleadercode { get; set; }
        public string cIntroducercode { get; set; }
        /// <summary>
        /// Non-nullable, unlike dExpirydate in modIntialMargStatCollShare and
        /// modIntialMargStatTransaction, so a row with no expiry cannot be told apart from one set
        /// to DateTime.MinValue.
        /// </summary>
        public DateTime dexpirydate { get; set; }
        public string cOptiontype { get; set; }
        public string cOperation { get; set; }
        public string cInstrutyp { get; set; }
        public double nBaseunit { get; set; }
        public string cUnitofmeasurement { get; set; }
        public string cUnitoftrading { get; set; }
        public double nTradeablelot { get; set; }
        /// <summary>
        /// The numerator and denominator pairs are kept as separate doubles and never divided here.
        /// A reader forming a ratio gets Infinity or NaN from double division when a denominator is
        /// 0, not an exception.
        /// </summary>
        public double nPricenumerator { get; set; }
        public double nPricedenominator { get; set; }
        public double nGeneralnumerator { get; set; }
        public double nGeneraldenominator { get; set; }
        public double nPurchqty { get; set; }
        public double nPurchvalue { get; set; }
        public double nSalesqty { get; set; }
        public double nSalesvalue { get; set; }
        /// <summary>
        /// nNetqty, nNetvalue and the three averages are stored rather than computed from the
        /// purchase and sales members, so they match those members only if the filler keeps them in
        /// step.
        /// </summary>
        public double nNetqty { get; set; }
        public double nNetvalue { get; set; }
        public double nPurchavg { get; set; }
        public double nSalesavg { get; set; }
        public double nNetaverage { get; set; }
        public double nMarket { get; set; }
        public double nPrvcloseprice { get; set; }
        public double nHighprice { get; set; }
        public double nLowprice { get; set; }
        public double nOpenprice { get; set; }
        public double nLowercircuitlimit { get; set; }
        public double nUppercircuitlimit { get; set; }
        public double nNooftrades { get; set; }
        public double nVoltradedtoday { get; set; }
        public double nMarkvalue { get; set; }
        public double nProloss { get; set; }
        /// <summary>
        /// Lot counts are long while the quantities above are double, so converting a quantity into
        /// one of these needs an explicit cast.
        /// </summary>
        public long nPurchLot { get; set; }
        public long nSalesLot { get; set; }
        public long nNetLot { get; set; }
        public string CBSESTKCODE { get; set; }
        public string CINDICATOR { get; set; }
        public string CMOBILE { get; set; }
        public string CNSESYMBOL { get; set; }
        public string CSMSMESSAGE { get; set; }
        public double NBFAVERAGE { get; set; }
        public double NBFQTY { get; set; }
        public double NBFVALUE { get; set; }
        public double NVALUE { get; set; }
        public string CSENDSMS { get; set; }
        public double NBROKERAGE { get; set; }
        public double nVolquantity { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime dlastupdatedate { get; set; }
        public double n52weekhigh { get; set; }
        public double n52weeklow { get; set; }
        public string CISINCODE { get; set; }
        public string cNseseries { get; set; }
        public string cBsecode { get; set; }
    }
}
