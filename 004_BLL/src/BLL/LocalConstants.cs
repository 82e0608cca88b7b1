namespace BLL
{
    // Values not in the source, written for this build: the names of the margin run's collected
    // tables, each the name of the CSV file (FO.<name>.csv) it is loaded from, as the peak table
    // "FO.POABenefittoWeCost.Peak" beside them is named.
    public static class LocalConstants
    {
        public const string FO_COLLECTION_T2RECORDS = "FO.Collection.T2Records";
        public const string FO_POA_BENEFIT_TO_WECOST = "FO.POABenefittoWeCost";
        public const string FO_COLLECTION_COLLATERAL_II = "FO.Collection.CollateralII";
        public const string FO_COLLECTION_BENTO = "FO.Collection.Bento";
        public const string FO_COLLECTION_COLLATERAL = "FO.Collection.Collateral";
        public const string FO_COLLECTION_EASIEST_TMARDEMATSTOCK = "FO.Collection.EasiestTmarDematStock";
        public const string FO_COLLECTION_TQ1_DELCR = "FO.Collection.TQ1DelCr";
        public const string FO_COLLECTION_TQ2_DELCR = "FO.Collection.TQ2DelCr";
        public const string FO_COLLECTION_MARGIN_CHQ_BTST = "FO.Collection.MarginChqBTST";
        public const string FO_COLLECTION_MARGIN_EARLY_PAY = "FO.Collection.MarginEarlyPay";
        public const string FO_T1DELIVERY_COLLECTION = "FO.T1DeliveryCollection";
        public const string FO_COLLECTION_DELIVERY_CREDIT_T1 = "FO.Collection.DeliveryCreditT1";
        public const string FO_COLLECTION_BTST_CREDIT = "FO.Collection.BTSTCredit";
        public const string FO_AMAIN_BENEFIT_CREDIT = "FO.AmainBenefitCredit";
        public const string FO_POA_BENEFIT_TO_OTC = "FO.POABenefittoOTC";
        public const string FO_POA_BENEFIT_TO_Bento = "FO.POABenefittoBento";
        public const string FO_COLLECTION_CUSPA = "FO.Collection.CUSPA";
    }
}
