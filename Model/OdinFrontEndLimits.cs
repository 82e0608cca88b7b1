/*
 * Every value, including the validity dates and fees, is held as text; callers parse them, and
 * nothing checks that validFrom comes before validTo.
 */
namespace Model
{
    public class OdinFrontEndLimits
    {
        public string Periodicity { get; set; }
        public string validFrom { get; set; }
        public string validTo { get; set; }
        public string periodicityStatus { get; set; }
        public string minimumProcessingFee { get; set; }
        public string minimumProcessingFeeMCX { get; set; }
        public string PFMCXmMarginLimit { get; set; }
        public string PFMCXmMarginLimitExceedFlat { get; set; }
        public string PFMCXmMarginLimitExceedPer { get; set; }
    }
}
