/*
 * Holds a risk profile's codes, description, identification type and six haircut levels, plus
 * three property names as text.
 */
namespace Model
{
    public class getRiskProfileMaster
    {
        /// <summary>
        /// RiskProfileCode is an int and CRiskProfileCode is a string; nothing keeps the two in
        /// step.
        /// </summary>
        public int RiskProfileCode { get; set; }
        public double BHaircutLevel1 { get; set; }
        public double BHaircutLevel2 { get; set; }
        public double BHaircutLevel3 { get; set; }
        public double AHaircutLevel1 { get; set; }
        public double AHaircutLevel2 { get; set; }
        public double AHaircutLevel3 { get; set; }
        public int NROWNUMBER { get; set; }
        public string CRiskProfileCode { get; set; }
        /// <summary>
        /// Each constant's text equals the name of a string property in this class; the haircut
        /// levels and RiskProfileCode have no constant.
        /// </summary>
        public static class DataPropertyName
        {
            public const string CIdentificationType = "CIdentificationType";
            public const string CRiskProfileCode = "CRiskProfileCode";
            public const string CRiskProfileDesc = "CRiskProfileDesc";
        }
        public string CRiskProfileDesc { get; set; }
        public string CIdentificationType { get; set; }
    }
}
