namespace boltonweb
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the pieces of SQL text the
    /// financial position puts together for the branch and dealer filters. The punctuation is what
    /// each name says; the dealer filter joins the client's filter rows (client_familyfilter, as the
    /// query beside it does) on the column of each kind of code.
    /// </summary>
    public static class BOLDConstTypes
    {
        public const string IS_START_SQUOT = "'";
        public const string IS_DOUBLE_SINGLEQUOT = "''";
        public const string IS_COMMA = ",";
        public const string IS_ARRAY_COMMA = ",";
        public const string IS_CLOSE_BRACKET = ")";
        public const string IS_FROM_DEALER = " inner join client_familyfilter dealerfilter on dealerfilter.clientcode=bstk_tran.clientcode";
        public const string IS_JOIN_DEALER_ID = " and dealerfilter.branchcode=";
        public const string IS_JOIN_SEMIDEALER_ID1 = " and dealerfilter.subbranchcode=";
        public const string IS_JOIN_SEMIDEALER_ID2 = " and dealerfilter.filtercode=";
        public const string IS_JOIN_CLIENTFAMILYDEALER_ID = " and dealerfilter.family_code=";
        public const string IS_JOIN_CLIENTSUBFAMILYDEALER_ID = " and dealerfilter.subfamily_code=";
        public const string IS_JOIN_CLIENTDEALER_ID = " and dealerfilter.dealer_code=";
        public const string IS_JOIN_CLIENTCURDEALER_ID = " and dealerfilter.curdealer_code=";
        public const string IS_JOIN_CLIENTTEAMLEADER_ID = " and dealerfilter.teamleader_code=";
        public const string IS_JOIN_CLIENTINTRODUCER_ID = " and dealerfilter.introducer_code=";
        public const string IS_JOIN_CLIENTRELATIONSHIP_ID = " and dealerfilter.relationship_code=";
    }
}
