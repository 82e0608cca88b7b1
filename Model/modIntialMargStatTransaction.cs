/*
 * Wide transaction row for one client and scrip: hierarchy codes, contract terms, quantities,
 * turnovers, averages, brokerage and order or trade identifiers, as public auto-properties with no
 * logic. Members are independent stores, so totals, net figures and averages are not derived from
 * the buy and sell members. Several numeric codes that are int elsewhere in the model are double
 * here, so copying across types needs explicit casts.
 */
using System;

namespace Model
{
    /// <summary>modIntialMargStatTransaction: the values the BLL sets and reads on it.</summary>
    public class modIntialMargStatTransaction
    {
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cTermcode { get; set; }
        public string cFamily { get; set; }
        public string cSubcode { get; set; }
        public string cBranchcode { get; set; }
        public string cSubfamily { get; set; }
        public string cDealercode { get; set; }
        public string cTeamleader { get; set; }
        public string cIntroducercode { get; set; }
        public string cRelationshipcode { get; set; }
        public string cScripcode { get; set; }
        /// <summary>
        /// Double here, while nProductCode in modIntialMargStatOsDetails is int, so copying this
        /// into that member needs a cast that drops any fraction.
        /// </summary>
        public double nProductcode { get; set; }
        public double nMultiplier { get; set; }
        public string cExchcode { get; set; }
        public string cBooktype { get; set; }
        public string cBooktypecode { get; set; }
        public double nVallan { get; set; }
        public DateTime dDtoftran { get; set; }
        public double nStrikeprice { get; set; }
        public string cOptiontype { get; set; }
        public string cScripname { get; set; }
        /// <summary>
        /// nMultiplier1 is a separate store from nMultiplier, so setting one never updates the
        /// other.
        /// </summary>
        public double nMultiplier1 { get; set; }
        public string cInstrutyp { get; set; }
        public double nBaseunit { get; set; }
        public string cUnitofmeasurement { get; set; }
        public string cUnitoftrading { get; set; }
        public double nTradeablelot { get; set; }
        public double nPricenumerator { get; set; }
        public double nPricedenominator { get; set; }
        public double nGeneralnumerator { get; set; }
        public double nGeneraldenominator { get; set; }
        /// <summary>
        /// Nullable, while dDtoftran above is not, so only the expiry can be left null; an unset
        /// dDtoftran reads as DateTime.MinValue.
        /// </summary>
        public DateTime? dExpirydate { get; set; }
        public string cOperation { get; set; }
        public double nFoposition { get; set; }
        public double nQuantity { get; set; }
        public double nAmount { get; set; }
        public double nMarketrate { get; set; }
        public double nFinalrate { get; set; }
        public double nFutturnover { get; set; }
        public double nOptturnover { get; set; }
        public double nDerturnover { get; set; }
        public double nBuyquantity { get; set; }
        public double nSellquantity { get; set; }
        /// <summary>
        /// nTotalquantity and nNetquantity are stored as given, not computed from nBuyquantity and
        /// nSellquantity.
        /// </summary>
        public double nTotalquantity { get; set; }
        public double nNetquantity { get; set; }
        public double nScripbuyvolume { get; set; }
        public double nScripsellvolume { get; set; }
        public double nScripbuyaverage { get; set; }
        public double nScripsellaverage { get; set; }
        public double nScripnetaverage { get; set; }
        public double nBrokerage { get; set; }
        public double nSubbrok { get; set; }
        public double nCashturnover { get; set; }
        public double nSterminal { get; set; }
        public string cSaudatype { get; set; }
        public string cSpecialind { get; set; }
        public double nBrokpercontract { get; set; }
        public double nValuzalrifenage { get; set; }
        public string cOrdernumber { get; set; }
        public string cTradenumber { get; set; }
        /// <summary>
        /// Order and trade times are plain strings, so no format is enforced and sorting them
        /// compares text rather than times.
        /// </summary>
        public string cOrdertime { get; set; }
        public string cTradetime { get; set; }
        public string cTradingmembercode { get; set; }
        public string cCtclterminalid { get; set; }
        public string cCtclordernumber { get; set; }
        /// <summary>
        /// Long, unlike the double quantities, so it holds only whole lot counts.
        /// </summary>
        public long nLot { get; set; }
        public string CISINCODE { get; set; }
        public string cNseseries { get; set; }
        public string cNseSymbol { get; set; }
        public string cBsecode { get; set; }
    }
}
