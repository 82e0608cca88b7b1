namespace BLL
{
    /// <summary>Values not in the source, written for this build: the segment the cash-derivative portfolio asks its data layer for (both segments combined) and the company-code key of its statement filter, each holding its own name.</summary>
    public static class ApplConstant
    {
        public const string cSEGMENT_COMBINED = "COMBINED";
        public const string gcCompanyCode = "gcCompanyCode";
    }
}
