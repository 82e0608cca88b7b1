/*
 * Declares the identifiers used to pick a database and a database user as enums, and the KYC
 * column names as string constants in a nested static class. Despite its e_ prefix, that class is
 * not an enum, and its members are plain strings. The column names come in sets: unsuffixed
 * descriptive columns, then Code companions for some of them, then a set suffixed FH and a
 * parallel set suffixed SH. Being const, each value is compiled into the code that reads it.
 */
namespace DAL
{
    // Values not in the source, written for this build: ids in declared order; the KYC columns and hcNull ("") as bllClientInformation's KYC row mapper reads and fills the same fields.
    public static class GlobalConstant
    {
        /// <summary>The databases DatabaseCommon connects to; each is the host's connection-string entry of its name.</summary>
        public enum e_DataBases
        {
            /// <summary>
            /// As the first and only member, CloudAddOnBrokingSchemaDB has underlying value 0.
            /// Inserting a member before it changes that number. Renaming it changes the text its
            /// ToString gives.
            /// </summary>
            CloudAddOnBrokingSchemaDB
        }

        /// <summary>The database users (schemas) whose procedures DatabaseCommon runs.</summary>
        public enum e_DataBaseUsers
        {
            /// <summary>
            /// CloudAddOnScheme is also 0, but e_DataBaseUsers and e_DataBases are different types.
            /// One can't be passed where the other is expected without a cast.
            /// </summary>
            CloudAddOnScheme
        }

        /// <summary>The columns of the central KYC details and the value a missing one gives.</summary>
        public static class e_HardCoded
        {
            public const string hcNull = "";
            /// <summary>
            /// The unsuffixed columns, down to hcCMothersMaidenName, hold descriptive values.
            /// Several have a Code companion declared below, for example hcCAccountType and
            /// hcCAccountTypeCode.
            /// </summary>
            public const string hcCactHolderTypeFlag = "CActHolderTypeFlag";
            public const string hcCActHolderType = "CActHolderType";
            public const string hcCAccountType = "CAccountType";
            public const string hcCcountryofIncorp = "cCountryofIncorp";
            public const string hcCcountryofResi = "cCountryofResi";
            public const string hccorAddressType = "cCorAddressType";
            public const string hccperAddressType = "cPerAddressType";
            public const string hcCIdentificationType = "cIdentificationType";
            /// <summary>
            /// Member names are shortened and don't always spell their values: hccIdenNum is
            /// cIdentificationNumber and hccDealPace is cDeclarationPlace. Search by value when
            /// tracing a column.
            /// </summary>
            public const string hccIdenNum = "cIdentificationNumber";
            public const string hccTinIssuingCountry = "cTinIssuingCountry";
            public const string hccRiskCategory = "cRiskCategory";
            public const string hccKYCVBranch = "cKycVerificationBranch";
            public const string hccEmpCode = "cKycVerificationEmpCode";
            public const string hcDT_Decl = "dtDeclaration";
            public const string hccDealPace = "cDeclarationPlace";
            public const string hcCMothersMaidenName = "cMothersMaidenName";
            /// <summary>
            /// These are the Code companions of the descriptive columns above. The identification
            /// number, KYC branch, employee code, declaration date, declaration place and mothers'
            /// maiden name columns have none.
            /// </summary>
            public const string hcCactHolderTypeFlagCode = "CActHolderTypeFlagCode";
            public const string hcCAccountTypeCode = "CAccountTypeCode";
            public const string hcCActHolderTypeCode = "CActHolderTypeCode";
            public const string hccCorAddressTypeCode = "cCorAddressTypeCode";
            public const string hccPerAddressTypeCode = "cPerAddressTypeCode";
            public const string hccRiskCategoryCode = "cRiskCategoryCode";
            public const string hccIdenTypeCode = "cIdentificationTypeCode";
            public const string hccCountryofIncorpCode = "cCountryofIncorpCode";
            public const string hccCountryofResiCode = "cCountryofResiCode";
            public const string hccTinIssuingCountryCode = "cTinIssuingCountryCode";
            /// <summary>
            /// Every column from here carries an FH suffix. The SH block below repeats the same
            /// columns, in the same order, with SH in place of FH.
            /// </summary>
            public const string hcCResidentialStatusFH = "CresdstatusdescFH";
            public const string hccoccupationFH = "CoccupationdescFH";
            /// <summary>
            /// Names here don't track values. hccResdesr and hccoccuFH hold the code columns, while
            /// hcCResidentialStatusFH and hccoccupationFH hold the description columns.
            /// </summary>
            public const string hccResdesr = "CresdstatuscodeFH";
            public const string hccoccuFH = "CoccupationcodeFH";
            public const string hccAccTypeFH = "CAccountTypeFH";
            public const string hccAccTypeCodeFH = "CAccountTypecodeFH";
            public const string hccPersonivpFH = "PersonivpFH";
            public const string hccFatherSpouseFH = "CFatherSpouseFH";
            public const string hccFatherSpouseCodeFH = "CFatherSpousecodeFH";
            public const string hccPerPrefixFH = "CPreFixFH";
            public const string hccFatherhusbandnameFH = "CfatherhusbandnameFH";
            public const string hccMotherMaidenFH = "cMothersMaidenNameFH";
            public const string hccpersonverifierfh = "IvppersondesigFH";
            public const string hcverifieraorgfh = "IvporgnameFH";
            public const string hccKycVBranchFH = "cKycVerificationBranchFH";
            public const string hccKycVemployecodeFH = "cKycVerificationEmpCodeFH";
            public const string hccdeclarationdateFH = "dtDeclarationFH";
            public const string hcIPVDateFH = "dtIpvDateFH";
            public const string hccDeclarationplaceFH = "cDeclarationPlaceFH";
            public const string hccCorAdresstypeFH = "cCorAddressTypeFH";
            public const string hccperAdresstypeFH = "cPerAddressTypeFH";
            public const string hccCorAdresstypecodeFH = "cCorAddressTypecodeFH";
            public const string hccperAdresstypecodeFH = "cPerAddressTypecodeFH";
            public const string hcdocsubmission = "cDocSubmissiondescFH";
            public const string hcdocsubmissioncodeFH = "cDocSubmissioncodeFH";
            public const string hcuidaadharfh = "UidaadharFH";
            /// <summary>
            /// This value starts with a lower-case c, but its SH counterpart hccCorproofdescSH
            /// starts with an upper-case C. An SH name therefore can't be made from an FH one just
            /// by swapping the suffix; copy each value exactly.
            /// </summary>
            public const string hccCorproofdescfh = "cCoraddressproofdescFH";
            public const string hcproofdescfh = "CaddressproofdescFH";
            public const string hccCorproofcodefh = "CCoraddressproofcodeFH";
            public const string hcProofcodefh = "CaddressproofcodeFH";
            /// <summary>
            /// A new FH column needs its SH counterpart here, in the same position, so the two sets
            /// stay parallel.
            /// </summary>
            public const string hcCResidentialStatusSH = "CresdstatusdescSH";
            public const string hccoccupationSH = "CoccupationdescSH";
            /// <summary>
            /// As in the FH set, hccResdesrSH holds the status code column and
            /// hcCResidentialStatusSH the description column.
            /// </summary>
            public const string hccResdesrSH = "CresdstatuscodeSH";
            public const string hccoccuSH = "CoccupationcodeSH";
            public const string hccAccTypeSH = "CAccountTypeSH";
            public const string hccAccTypeCodeSH = "CAccountTypecodeSH";
            public const string hccPersonivpSH = "PersonivpSH";
            public const string hccFatherSpouseSH = "CFatherSpouseSH";
            public const string hccFatherSpouseCodeSH = "CFatherSpousecodeSH";
            public const string hccPerPrefixSH = "CPreFixSH";
            public const string hccfatherhusbandnameSH = "CfatherhusbandnameSH";
            public const string hccMotherMaidenSH = "cMothersMaidenNameSH";
            public const string hccpersonverifierSH = "IvppersondesigSH";
            public const string hcverifieraorgSH = "IvporgnameSH";
            public const string hccKycVBranchSH = "cKycVerificationBranchSH";
            public const string hccKycVemployecodeSH = "cKycVerificationEmpCodeSH";
            public const string hccdeclarationdateSH = "dtDeclarationSH";
            public const string hcIPVDateSH = "dtIpvDateSH";
            public const string hccDeclarationplaceSH = "cDeclarationPlaceSH";
            public const string hccCorAdresstypeSH = "cCorAddressTypeSH";
            public const string hccperAdresstypeSH = "cPerAddressTypeSH";
            public const string hccCorAdresstypecodeSH = "cCorAddressTypecodeSH";
            public const string hccperAdresstypecodeSH = "cPerAddressTypecodeSH";
            public const string hcdocsubmissionSH = "cDocSubmissiondescSH";
            public const string hcdocsubmissioncodeSH = "cDocSubmissioncodeSH";
            public const string hcuidaadharSH = "UidaadharSH";
            public const string hccCorproofdescSH = "CCoraddressproofdescSH";
            public const string hcproofdescSH = "CaddressproofdescSH";
            public const string hccCorproofcodeSH = "CCoraddressproofcodeSH";
            /// <summary>
            /// This is the last SH column, the counterpart of hcProofcodefh.
            /// </summary>
            public const string hcProofcodeSH = "CaddressproofcodeSH";
        }
    }
}
