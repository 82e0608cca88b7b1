/*
 * Holds fixed string keys that report code can use to name columns, one public constant per key,
 * each with a value equal to its own identifier. The class is static and has no state or behavior,
 * so the exact spelling of each value is its whole contract.
 */
namespace BLL
{
    // Values not in the source, written for this build: the column names the brokerage reports read, each holding its own name.
    public static class AppSpecificFields
    {
        /// <summary>
        /// These are const fields, so the C# compiler copies each value into every assembly that
        /// uses it. Changing a value means rebuilding those callers too, not only this library, and
        /// renaming a member means changing its string as well.
        /// </summary>
        public const string gcBalanceBrok = "gcBalanceBrok";
        public const string gcBranchCode = "gcBranchCode";
        public const string gcBranchName = "gcBranchName";
        public const string gcBrokerage = "gcBrokerage";
        public const string gcCAreamanagercode = "gcCAreamanagercode";
        public const string gcCAreamanagername = "gcCAreamanagername";
        public const string gcCBranchmanagercode = "gcCBranchmanagercode";
        public const string gcCBranchmanagername = "gcCBranchmanagername";
        public const string gcCClusterheadcode = "gcCClusterheadcode";
        public const string gcCClusterheadname = "gcCClusterheadname";
        public const string gcCFamilyname = "gcCFamilyname";
        public const string gcCIntroducername = "gcCIntroducername";
        public const string gcCLOCATIONCODE = "gcCLOCATIONCODE";
        public const string gcCNationalheadcode = "gcCNationalheadcode";
        public const string gcCNationalheadname = "gcCNationalheadname";
        public const string gcCRegionalheadcode = "gcCRegionalheadcode";
        public const string gcCRegionalheadname = "gcCRegionalheadname";
        public const string gcCRegionalmanagercode = "gcCRegionalmanagercode";
        public const string gcCRegionalmanagername = "gcCRegionalmanagername";
        public const string gcCRelationshipmanagername = "gcCRelationshipmanagername";
        public const string gcCSubFamilyName = "gcCSubFamilyName";
        public const string gcCTERM_CODE = "gcCTERM_CODE";
        public const string gcCTeamLeadername = "gcCTeamLeadername";
        public const string gcCTeammanagercode = "gcCTeammanagercode";
        public const string gcCTeammanagername = "gcCTeammanagername";
        /// <summary>
        /// Case is kept exactly as written, so gcC_DEALER_CODE and gcCdealername are two separate
        /// keys. Any code that compares keys with an ordinal, case-sensitive check must use the
        /// same spelling.
        /// </summary>
        public const string gcC_DEALER_CODE = "gcC_DEALER_CODE";
        public const string gcCdealername = "gcCdealername";
        public const string gcCexchange_Level = "gcCexchange_Level";
        public const string gcCode = "gcCode";
        public const string gcDelbrok = "gcDelbrok";
        public const string gcFamilyCode = "gcFamilyCode";
        public const string gcFutBrok = "gcFutBrok";
        public const string gcInclTax = "gcInclTax";
        public const string gcIntroCode = "gcIntroCode";
        /// <summary>
        /// Capitals differ between related members, such as the capital O in gcNOptrefund against
        /// the lower-case d in gcNdelrefund. Copy names from here rather than retyping them.
        /// </summary>
        public const string gcNOptrefund = "gcNOptrefund";
        public const string gcName = "gcName";
        public const string gcNdelrefund = "gcNdelrefund";
        public const string gcNfutrefund = "gcNfutrefund";
        public const string gcNnorrefund = "gcNnorrefund";
        public const string gcNorbrok = "gcNorbrok";
        public const string gcOptBrok = "gcOptBrok";
        public const string gcRefund = "gcRefund";
        public const string gcRegionCode = "gcRegionCode";
        public const string gcRegionName = "gcRegionName";
        public const string gcRelationshipCode = "gcRelationshipCode";
        public const string gcSubCode = "gcSubCode";
        public const string gcSubFamily = "gcSubFamily";
        public const string gcTeamleadercode = "gcTeamleadercode";
        public const string gcZonalCode = "gcZonalCode";
        public const string gcZonalName = "gcZonalName";
        /// <summary>
        /// The members run in ordinal order, where every upper-case letter sorts before any
        /// lower-case one. That is why the two gcn keys come after gcZonalName, and a new key keeps
        /// the order by the same rule.
        /// </summary>
        public const string gcnGrosBrokrank = "gcnGrosBrokrank";
        public const string gcnNetBrokrank = "gcnNetBrokrank";
    }
}
