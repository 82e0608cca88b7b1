/*
 * Turns one central KYC result row into a CentralKycDetailsSC object, reading the account block,
 * the dimension codes, and the first- and second-holder blocks through the same guarded read. The
 * mapper's Table member is the only state used, and it serves only to decide which columns exist.
 * Every text field falls back to an empty string when its column is absent, so callers get empty
 * text rather than null for those fields. Two derived values, MaskedUIDFH and MaskedUIDSH, are
 * built from the raw holder UID columns within the same initializer.
 */
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class CentralKycRowMapper
        {
            /// <summary>
            /// Builds one CentralKycDetailsSC from a single result row, covering the account-level
            /// fields, the dimension codes, and the first-holder (FH) and second-holder (SH)
            /// blocks. Column presence is checked against Table, not against c.Table, so the row
            /// passed in is expected to come from that same table. If it comes from another table
            /// whose columns differ, a column may pass the check and then fail on lookup, or be
            /// skipped even though the row has it. The methods bllBase.String and bllBase.DateTime
            /// are used as they stand, and the second argument of true is passed on every string
            /// read.
            /// </summary>
            internal CentralKycDetailsSC MapCentralKycDetails(DataRow c)
            {
                // The six date fields (dtdeclaration, dtdeclarationFH, dtIpvDateFH,
                // dtdeclarationSH, dtIpvDateSH and the account dtDeclaration) are read with no
                // Contains check, so the row must always carry those columns. Each masked UID
                // keeps its first two characters, pads them with '*' to eight, and appends
                // characters 8 to 11. For example, 123456789012 becomes 12 plus ****** plus 9012,
                // giving 12******9012. Any non-empty UID must therefore be at least 12 characters
                // long, or Substring throws. The three export reference numbers have no ??
                // fallback, so whatever bllBase.String returns is stored unchanged.
                return new CentralKycDetailsSC
                {
                    CActHolderTypeFlag = Table.Columns.Contains("CActHolderTypeFlag") ? bllBase.String(c["CActHolderTypeFlag"],true) ?? "" : "",
                    CActHolderType = Table.Columns.Contains("CActHolderType") ? bllBase.String(c["CActHolderType"],true) ?? "" : "",
                    CAccountType = Table.Columns.Contains("CAccountType") ? bllBase.String(c["CAccountType"],true) ?? "" : "",
                    cCountryofIncorp = Table.Columns.Contains("cCountryofIncorp") ? bllBase.String(c["cCountryofIncorp"],true) ?? "" : "",
                    cCountryofResi = Table.Columns.Contains("cCountryofResi") ? bllBase.String(c["cCountryofResi"],true) ?? "" : "",
                    cCorAddressType = Table.Columns.Contains("cCorAddressType") ? bllBase.String(c["cCorAddressType"],true) ?? "" : "",
                    cPerAddressType = Table.Columns.Contains("cPerAddressType") ? bllBase.String(c["cPerAddressType"],true) ?? "" : "",
                    cIdentificationType = Table.Columns.Contains("cIdentificationType") ? bllBase.String(c["cIdentificationType"],true) ?? "" : "",
                    cIdentificationNumber = Table.Columns.Contains("cIdentificationNumber") ? bllBase.String(c["cIdentificationNumber"],true) ?? "" : "",
                    cTinIssuingCountry = Table.Columns.Contains("cTinIssuingCountry") ? bllBase.String(c["cTinIssuingCountry"],true) ?? "" : "",
                    cRiskCategory = Table.Columns.Contains("cRiskCategory") ? bllBase.String(c["cRiskCategory"],true) ?? "" : "",
                    cKycVerificationBranch = Table.Columns.Contains("cKycVerificationBranch") ? bllBase.String(c["cKycVerificationBranch"],true) ?? "" : "",
                    cKycVerificationEmpCode = Table.Columns.Contains("cKycVerificationEmpCode") ? bllBase.String(c["cKycVerificationEmpCode"],true) ?? "" : "",
                    dtdeclaration = bllBase.DateTime(c["dtDeclaration"]),
                    cDeclarationPlace = Table.Columns.Contains("cDeclarationPlace") ? bllBase.String(c["cDeclarationPlace"],true) ?? "" : "",
                    cMothersMaidenName = Table.Columns.Contains("cMothersMaidenName") ? bllBase.String(c["cMothersMaidenName"],true) ?? "" : "",
                    //Dims---
                    CActHolderTypeFlagCode = Table.Columns.Contains("CActHolderTypeFlagCode") ? bllBase.String(c["CActHolderTypeFlagCode"],true) ?? "" : "",
                    CAccountTypeCode = Table.Columns.Contains("CAccountTypeCode") ? bllBase.String(c["CAccountTypeCode"],true) ?? "" : "",
                    CActHolderTypeCode = Table.Columns.Contains("CActHolderTypeCode") ? bllBase.String(c["CActHolderTypeCode"],true) ?? "" : "",
                    cCorAddressTypeCode = Table.Columns.Contains("cCorAddressTypeCode") ? bllBase.String(c["cCorAddressTypeCode"],true) ?? "" : "",
                    cPerAddressTypeCode = Table.Columns.Contains("cPerAddressTypeCode") ? bllBase.String(c["cPerAddressTypeCode"],true) ?? "" : "",
                    cRiskCategoryCode = Table.Columns.Contains("cRiskCategoryCode") ? bllBase.String(c["cRiskCategoryCode"],true) ?? "" : "",
                    cIdentificationTypeCode = Table.Columns.Contains("cIdentificationTypeCode") ? bllBase.String(c["cIdentificationTypeCode"],true) ?? "" : "",
                    cCountryofIncorpCode = Table.Columns.Contains("cCountryofIncorpCode") ? bllBase.String(c["cCountryofIncorpCode"],true) ?? "" : "",
                    cCountryofResiCode = Table.Columns.Contains("cCountryofResiCode") ? bllBase.String(c["cCountryofResiCode"],true) ?? "" : "",
                    cTinIssuingCountryCode = Table.Columns.Contains("cTinIssuingCountryCode") ? bllBase.String(c["cTinIssuingCountryCode"],true) ?? "" : "",
                    //FHIndi
                    CresdstatusdescFH = Table.Columns.Contains("CresdstatusdescFH") ? bllBase.String(c["CresdstatusdescFH"],true) ?? "" : "",
                    CoccupationdescFH = Table.Columns.Contains("CoccupationdescFH") ? bllBase.String(c["CoccupationdescFH"],true) ?? "" : "",
                    CresdstatuscodeFH = Table.Columns.Contains("CresdstatuscodeFH") ? bllBase.String(c["CresdstatuscodeFH"],true) ?? "" : "",
                    CoccupationcodeFH = Table.Columns.Contains("CoccupationcodeFH") ? bllBase.String(c["CoccupationcodeFH"],true) ?? "" : "",
                    CAccountTypeFH = Table.Columns.Contains("CAccountTypeFH") ? bllBase.String(c["CAccountTypeFH"],true) ?? "" : "",
                    CAccountTypecodeFH = Table.Columns.Contains("CAccountTypecodeFH") ? bllBase.String(c["CAccountTypecodeFH"],true) ?? "" : "",
                    PersonivpFH = Table.Columns.Contains("PersonivpFH") ? bllBase.String(c["PersonivpFH"],true) ?? "" : "",
                    CFatherSpouseFH = Table.Columns.Contains("CFatherSpouseFH") ? bllBase.String(c["CFatherSpouseFH"],true) ?? "" : "",
                    CFatherSpousecodeFH = Table.Columns.Contains("CFatherSpousecodeFH") ? bllBase.String(c["CFatherSpousecodeFH"],true) ?? "" : "",
                    CPreFixFH = Table.Columns.Contains("CPreFixFH") ? bllBase.String(c["CPreFixFH"],true) ?? "" : "",
                    CfatherhusbandnameFH = Table.Columns.Contains("CfatherhusbandnameFH") ? bllBase.String(c["CfatherhusbandnameFH"],true) ?? "" : "",
                    cMothersMaidenNameFH = Table.Columns.Contains("cMothersMaidenNameFH") ? bllBase.String(c["cMothersMaidenNameFH"],true) ?? "" : "",
                    IvppersondesigFH = Table.Columns.Contains("IvppersondesigFH") ? bllBase.String(c["IvppersondesigFH"],true) ?? "" : "",
                    IvporgnameFH = Table.Columns.Contains("IvporgnameFH") ? bllBase.String(c["IvporgnameFH"],true) ?? "" : "",
                    cKycVerificationBranchFH = Table.Columns.Contains("cKycVerificationBranchFH") ? bllBase.String(c["cKycVerificationBranchFH"],true) ?? "" : "",
                    cKycVerificationEmpCodeFH = Table.Columns.Contains("cKycVerificationEmpCodeFH") ? bllBase.String(c["cKycVerificationEmpCodeFH"],true) ?? "" : "",
                    dtdeclarationFH = bllBase.DateTime(c["dtDeclarationFH"]),
                    dtIpvDateFH = bllBase.DateTime(c["dtIpvDateFH"]),
                    cDeclarationPlaceFH = Table.Columns.Contains("cDeclarationPlaceFH") ? bllBase.String(c["cDeclarationPlaceFH"],true) ?? "" : "",
                    cCorAddressTypeFH = Table.Columns.Contains("cCorAddressTypeFH") ? bllBase.String(c["cCorAddressTypeFH"],true) ?? "" : "",
                    cPerAddressTypeFH = Table.Columns.Contains("cPerAddressTypeFH") ? bllBase.String(c["cPerAddressTypeFH"],true) ?? "" : "",
                    cCorAddressTypecodeFH = Table.Columns.Contains("cCorAddressTypecodeFH") ? bllBase.String(c["cCorAddressTypecodeFH"],true) ?? "" : "",
                    cPerAddressTypecodeFH = Table.Columns.Contains("cPerAddressTypecodeFH") ? bllBase.String(c["cPerAddressTypecodeFH"],true) ?? "" : "",
                    CdocsubmissiondescFH = Table.Columns.Contains("cDocSubmissiondescFH") ? bllBase.String(c["cDocSubmissiondescFH"],true) ?? "" : "",
                    CdocsubmissioncodeFH = Table.Columns.Contains("cDocSubmissioncodeFH") ? bllBase.String(c["cDocSubmissioncodeFH"],true) ?? "" : "",
                    UidaadharFH = Table.Columns.Contains("UidaadharFH") ? bllBase.String(c["UidaadharFH"],true) ?? "" : "",
                    MaskedUIDFH = Table.Columns.Contains("UidaadharFH") ? (string.IsNullOrEmpty(bllBase.String(c["UidaadharFH"],true)) ? "" : bllBase.String(c["UidaadharFH"],true).Substring(0, 2).PadRight(8, '*') + bllBase.String(c["UidaadharFH"],true).Substring(8, 4)) ?? "" : "",
                    CCoraddressproofdescFH = Table.Columns.Contains("cCoraddressproofdescFH") ? bllBase.String(c["cCoraddressproofdescFH"],true) ?? "" : "",
                    CaddressproofdescFH = Table.Columns.Contains("CaddressproofdescFH") ? bllBase.String(c["CaddressproofdescFH"],true) ?? "" : "",
                    CCoraddressproofcodeFH = Table.Columns.Contains("CCoraddressproofcodeFH") ? bllBase.String(c["CCoraddressproofcodeFH"],true) ?? "" : "",
                    CaddressproofcodeFH = Table.Columns.Contains("CaddressproofcodeFH") ? bllBase.String(c["CaddressproofcodeFH"],true) ?? "" : "",
                    //SHIndi
                    CresdstatusdescSH = Table.Columns.Contains("CresdstatusdescSH") ? bllBase.String(c["CresdstatusdescSH"],true) ?? "" : "",
                    CoccupationdescSH = Table.Columns.Contains("CoccupationdescSH") ? bllBase.String(c["CoccupationdescSH"],true) ?? "" : "",
                    CresdstatuscodeSH = Table.Columns.Contains("CresdstatuscodeSH") ? bllBase.String(c["CresdstatuscodeSH"],true) ?? "" : "",
                    CoccupationcodeSH = Table.Columns.Contains("CoccupationcodeSH") ? bllBase.String(c["CoccupationcodeSH"],true) ?? "" : "",
                    CAccountTypeSH = Table.Columns.Contains("CAccountTypeSH") ? bllBase.String(c["CAccountTypeSH"],true) ?? "" : "",
                    CAccountTypecodeSH = Table.Columns.Contains("CAccountTypecodeSH") ? bllBase.String(c["CAccountTypecodeSH"],true) ?? "" : "",
                    PersonivpSH = Table.Columns.Contains("PersonivpSH") ? bllBase.String(c["PersonivpSH"],true) ?? "" : "",
                    CFatherSpouseSH = Table.Columns.Contains("CFatherSpouseSH") ? bllBase.String(c["CFatherSpouseSH"],true) ?? "" : "",
                    CFatherSpousecodeSH = Table.Columns.Contains("CFatherSpousecodeSH") ? bllBase.String(c["CFatherSpousecodeSH"],true) ?? "" : "",
                    CPreFixSH = Table.Columns.Contains("CPreFixSH") ? bllBase.String(c["CPreFixSH"],true) ?? "" : "",
                    CfatherhusbandnameSH = Table.Columns.Contains("CfatherhusbandnameSH") ? bllBase.String(c["CfatherhusbandnameSH"],true) ?? "" : "",
                    cMothersMaidenNameSH = Table.Columns.Contains("cMothersMaidenNameSH") ? bllBase.String(c["cMothersMaidenNameSH"],true) ?? "" : "",
                    IvppersondesigSH = Table.Columns.Contains("IvppersondesigSH") ? bllBase.String(c["IvppersondesigSH"],true) ?? "" : "",
                    IvporgnameSH = Table.Columns.Contains("IvporgnameSH") ? bllBase.String(c["IvporgnameSH"],true) ?? "" : "",
                    cKycVerificationBranchSH = Table.Columns.Contains("cKycVerificationBranchSH") ? bllBase.String(c["cKycVerificationBranchSH"],true) ?? "" : "",
                    cKycVerificationEmpCodeSH = Table.Columns.Contains("cKycVerificationEmpCodeSH") ? bllBase.String(c["cKycVerificationEmpCodeSH"],true) ?? "" : "",
                    dtdeclarationSH = bllBase.DateTime(c["dtDeclarationSH"]),
                    dtIpvDateSH = bllBase.DateTime(c["dtIpvDateSH"]),
                    cDeclarationPlaceSH = Table.Columns.Contains("cDeclarationPlaceSH") ? bllBase.String(c["cDeclarationPlaceSH"],true) ?? "" : "",
                    cCorAddressTypeSH = Table.Columns.Contains("cCorAddressTypeSH") ? bllBase.String(c["cCorAddressTypeSH"],true) ?? "" : "",
                    cPerAddressTypeSH = Table.Columns.Contains("cPerAddressTypeSH") ? bllBase.String(c["cPerAddressTypeSH"],true) ?? "" : "",
                    cCorAddressTypecodeSH = Table.Columns.Contains("cCorAddressTypecodeSH") ? bllBase.String(c["cCorAddressTypecodeSH"],true) ?? "" : "",
                    cPerAddressTypecodeSH = Table.Columns.Contains("cPerAddressTypecodeSH") ? bllBase.String(c["cPerAddressTypecodeSH"],true) ?? "" : "",
                    CdocsubmissiondescSH = Table.Columns.Contains("cDocSubmissiondescSH") ? bllBase.String(c["cDocSubmissiondescSH"],true) ?? "" : "",
                    CdocsubmissioncodeSH = Table.Columns.Contains("cDocSubmissioncodeSH") ? bllBase.String(c["cDocSubmissioncodeSH"],true) ?? "" : "",
                    UidaadharSH = Table.Columns.Contains("UidaadharSH") ? bllBase.String(c["UidaadharSH"],true) ?? "" : "",
                    MaskedUIDSH = Table.Columns.Contains("UidaadharSH") ? (string.IsNullOrEmpty(bllBase.String(c["UidaadharSH"],true)) ? "" : bllBase.String(c["UidaadharSH"],true).Substring(0, 2).PadRight(8, '*') + bllBase.String(c["UidaadharSH"],true).Substring(8, 4)) ?? "" : "",
                    CCoraddressproofdescSH = Table.Columns.Contains("CCoraddressproofdescSH") ? bllBase.String(c["CCoraddressproofdescSH"],true) ?? "" : "",
                    CaddressproofdescSH = Table.Columns.Contains("CaddressproofdescSH") ? bllBase.String(c["CaddressproofdescSH"],true) ?? "" : "",
                    CCoraddressproofcodeSH = Table.Columns.Contains("CCoraddressproofcodeSH") ? bllBase.String(c["CCoraddressproofcodeSH"],true) ?? "" : "",
                    CaddressproofcodeSH = Table.Columns.Contains("CaddressproofcodeSH") ? bllBase.String(c["CaddressproofcodeSH"],true) ?? "" : "",

                    nfhckycexportrefno = Table.Columns.Contains("nfhckycexportrefno") ? bllBase.String(c["nfhckycexportrefno"],true) : "",
                    nshckycexportrefno = Table.Columns.Contains("nshckycexportrefno") ? bllBase.String(c["nshckycexportrefno"],true) : "",
                    nthckycexportrefno = Table.Columns.Contains("nthckycexportrefno") ? bllBase.String(c["nthckycexportrefno"],true) : "",
                };
            }
        }
    }
}
