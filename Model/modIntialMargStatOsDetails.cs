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
        public int nVallan { get; set; }
        public DateTime dDtoftran { get; set; }
        public string cScripname { get; set; }
        public string cScripcode { get; set; }
        public string nMultiplier { get; set; }
        public string nStrikeprice { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public string cDealercode { get; set; }
        public string cFamilycode { get; set; }
        public string cSubcode { get; set; }
        public string cTeamleadercode { get; set; }
        public string cIntroducercode { get; set; }
        public DateTime dexpirydate { get; set; }
        public string cOptiontype { get; set; }
        public string cOperation { get; set; }
        public string cInstrutyp { get; set; }
        public string nBaseunit { get; set; }
        public string cUnitofmeasurement { get; set; }
        public string cUnitoftrading { get; set; }
        public string nTradeablelot { get; set; }
        public string nPricenumerator { get; set; }
        public string nPricedenominator { get; set; }
        public string nGeneralnumerator { get; set; }
        public string nGeneraldenominator { get; set; }
        public string nPurchqty { get; set; }
        public double nPurchvalue { get; set; }
        public string nSalesqty { get; set; }
        public double nSalesvalue { get; set; }
        public string nNetqty { get; set; }
        public string nNetvalue { get; set; }
        public string nPurchavg { get; set; }
        public string nSalesavg { get; set; }
        public string nNetaverage { get; set; }
        public string nMarket { get; set; }
        public string nPrvcloseprice { get; set; }
        public string nHighprice { get; set; }
        public string nLowprice { get; set; }
        public string nOpenprice { get; set; }
        public string nLowercircuitlimit { get; set; }
        public string nUppercircuitlimit { get; set; }
        public string nNooftrades { get; set; }
        public string nVoltradedtoday { get; set; }
        public string nMarkvalue { get; set; }
        public double nProloss { get; set; }
        public long nPurchLot { get; set; }
        public long nSalesLot { get; set; }
        public long nNetLot { get; set; }
        public string CBSESTKCODE { get; set; }
        public string CINDICATOR { get; set; }
        public string CMOBILE { get; set; }
        public string CNSESYMBOL { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string NBFAVERAGE { get; set; }
        public string NBFQTY { get; set; }
        public string NBFVALUE { get; set; }
        public string NVALUE { get; set; }
        public string CSENDSMS { get; set; }
        public string NBROKERAGE { get; set; }
        public string nVolquantity { get; set; }
        public DateTime dlastupdatedate { get; set; }
        public string n52weekhigh { get; set; }
        public string n52weeklow { get; set; }
        public string CISINCODE { get; set; }
        public string cNseseries { get; set; }
        public string cBsecode { get; set; }
    }
}
