namespace BLL
{
    // The option names a screen passes to bllBeneficiaryHolding to pick a variant of its job
    // (compared for equality only). No file gives their values, so each name stands for itself:
    // its value is its own member name.
    public static class enumOptioName
    {
        public const string getbenid = "getbenid";
        public const string getbenid_heading = "getbenid_heading";
        public const string getBenholding = "getBenholding";
        public const string getBenholding_Web = "getBenholding_Web";
        public const string GetStockAgeingClientsList = "GetStockAgeingClientsList";
    }
}
