namespace DAL
{
    // Values not in the source, written for this build: the custodial trades option names (the screen passes "POARequest"; the built data layer names the offer for sale "Offer For Sale"), the others each their own name.
    public static class Option
    {
        public const string CstlPOAReq = "POARequest";
        public const string CstlNonPOAReq = "NonPOARequest";
        public const string OfferForSaleInstructions = "Offer For Sale";
        public const string CstlPOAReqNFLabel = "CstlPOAReqNFLabel";
        public const string DayToDay_StockTransfer = "DayToDay_StockTransfer";
    }
}
