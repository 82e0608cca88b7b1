/*
 * Reads one central KYC detail record for a log id from a stored procedure and turns the first row
 * into a CentralKycDetailsSC. GetUCCDetails passes the caller's CkycLogUid as the only procedure
 * parameter and receives a DataTable. It then projects rows through a lambda that fills each
 * property from one column named by an e_HardCoded constant. Text properties are guarded by a
 * column-existence check and fall back to e_HardCoded.hcNull, while the five date properties are
 * read directly and need their columns to be present. No state is kept between calls: each call
 * builds a fresh object and only reads the caller's model.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using static DAL.GlobalConstant;

namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable  
    {
        /// <summary>
        /// Returns a new CentralKycDetailsSC built from the first row of the procedure's result, or
        /// null when the result has no rows. Only CkycLogUid is read from _pModel. The argument is
        /// neither changed nor returned, so callers must use the return value. A null _pModel
        /// throws NullReferenceException before any database call is made.
        /// </summary>
        public CentralKycDetailsSC GetUCCDetails(CentralKycDetailsSC _pModel)
        {
            // Runs USP_SELECT_UCC_KYC_DETAILS against the CloudAddOnBrokingSchemaDB database as
            // the CloudAddOnScheme user. After the procedure name come a parameter name and its
            // value, here LANRATOR_CKYC_DATA_LOG_U_ID bound to the caller's log id. The DataTable
            // that comes back is the only input to the mapping below.
            DataTable _dt = DatabaseCommon.Select(GlobalConstant.e_DataBases.CloudAddOnBrokingSchemaDB, GlobalConstant.e_DataBaseUsers.CloudAddOnScheme, "USP_SELECT_UCC_KYC_DETAILS"
                , "LANRATOR_CKYC_DATA_LOG_U_ID", _pModel.CkycLogUid
            );

            // Select is lazy and FirstOrDefault stops after the first element, so the lambda runs
            // at most once. For a table with three rows, only row one is mapped and the other two
            // are ignored. For zero rows, the lambda never runs and null is returned. The row
            // order of the procedure's result therefore decides which record is used.
            return _dt.AsEnumerable().Select(_dr =>
            {
                // A new object is created for the row, so the result shares nothing with _pModel.
                // Any property not assigned below keeps whatever default CentralKycDetailsSC gives
                // it.
                CentralKycDetailsSC _CentralKycDetailsSC = new CentralKycDetailsSC();
                // Every text property below follows this shape. The Columns.Contains test lets the
                // procedure omit a column without the DataRow indexer throwing ArgumentException.
                // When the column exists, bllBase.String converts the cell with true as its second
                // argument, and if that returns null the ?? substitutes hcNull. Worked case: a
                // result without this flag column takes the false branch and gets hcNull; a result
                // with the column whose conversion yields null also gets hcNull through ??; any
                // other converted value is stored as it is. The only values these properties
                // receive are a converted cell or hcNull.
                _CentralKycDetailsSC.CActHolderTypeFlag = _dt.Columns.Contains(e_HardCoded.hcCactHolderTypeFlag) ? bllBase.String(_dr[e_HardCoded.hcCactHolderTypeFlag], true) ?? e_HardCoded.hcNull : e_HardCoded.hcNull;
                _CentralKycDetailsSC.CActHolderType = _dt.Columns.Contains(e_HardCoded.hcCActHolderType) ? bllBase.String(_dr[e_HardCoded.hcCActHolderType], true) ?? e_HardCoded.hcNull : e_HardCoded.hcNull;
                _CentralKycDetailsSC.CAccountType = _dt.Columns.Contains(e_HardCoded.hcCAccountType) ? bllBase.String(_dr[e_HardCoded.hcCAccountType], true) ?? e_HardCoded.hcNull : e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCountryofIncorp = _dt.Columns.Contains(e_HardCoded.hcCcountryofIncorp) ? bllBase.String(_dr[e_HardCoded.hcCcountryofIncorp], true) ?? e_HardCoded.hcNull : e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCountryofResi = _dt.Columns.Contains(e_HardCoded.hcCcountryofResi) ? bllBase.String(_dr[e_HardCoded.hcCcountryofResi], true) ?? e_HardCoded.hcNull : e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCorAddressType = _dt.Columns.Contains(e_HardCoded.hccorAddressType)? bllBase.String(_dr[e_HardCoded.hccorAddressType], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cPerAddressType = _dt.Columns.Contains(e_HardCoded.hccperAddressType)? bllBase.String(_dr[e_HardCoded.hccperAddressType], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cIdentificationType = _dt.Columns.Contains(e_HardCoded.hcCIdentificationType)? bllBase.String(_dr[e_HardCoded.hcCIdentificationType], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cIdentificationNumber = _dt.Columns.Contains(e_HardCoded.hccIdenNum)? bllBase.String(_dr[e_HardCoded.hccIdenNum], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cTinIssuingCountry = _dt.Columns.Contains(e_HardCoded.hccTinIssuingCountry)? bllBase.String(_dr[e_HardCoded.hccTinIssuingCountry], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cRiskCategory = _dt.Columns.Contains(e_HardCoded.hccRiskCategory)? bllBase.String(_dr[e_HardCoded.hccRiskCategory], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cKycVerificationBranch = _dt.Columns.Contains(e_HardCoded.hccKYCVBranch)? bllBase.String(_dr[e_HardCoded.hccKYCVBranch], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cKycVerificationEmpCode = _dt.Columns.Contains(e_HardCoded.hccEmpCode)? bllBase.String(_dr[e_HardCoded.hccEmpCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                // Unlike the text fields, this date is read with no Columns.Contains guard. The
                // result set must therefore include the hcDT_Decl column, or the DataRow indexer
                // throws ArgumentException and the whole call fails. How empty or null cells are
                // converted is left to bllBase.DateTime.
                _CentralKycDetailsSC.dtdeclaration = bllBase.DateTime(_dr[e_HardCoded.hcDT_Decl]);
                _CentralKycDetailsSC.cDeclarationPlace = _dt.Columns.Contains(e_HardCoded.hccDealPace)? bllBase.String(_dr[e_HardCoded.hccDealPace], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cMothersMaidenName = _dt.Columns.Contains(e_HardCoded.hcCMothersMaidenName)? bllBase.String(_dr[e_HardCoded.hcCMothersMaidenName], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                // From here, the properties ending in Code sit beside the description fields
                // above, each with its own column. Each pair is mapped independently, so a code
                // can be filled while its description falls back to hcNull, or the other way
                // round.
                _CentralKycDetailsSC.CActHolderTypeFlagCode = _dt.Columns.Contains(e_HardCoded.hcCactHolderTypeFlagCode)? bllBase.String(_dr[e_HardCoded.hcCactHolderTypeFlagCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CAccountTypeCode = _dt.Columns.Contains(e_HardCoded.hcCAccountTypeCode)? bllBase.String(_dr[e_HardCoded.hcCAccountTypeCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CActHolderTypeCode = _dt.Columns.Contains(e_HardCoded.hcCActHolderTypeCode)? bllBase.String(_dr[e_HardCoded.hcCActHolderTypeCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCorAddressTypeCode = _dt.Columns.Contains(e_HardCoded.hccCorAddressTypeCode)? bllBase.String(_dr[e_HardCoded.hccCorAddressTypeCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cPerAddressTypeCode = _dt.Columns.Contains(e_HardCoded.hccPerAddressTypeCode)? bllBase.String(_dr[e_HardCoded.hccPerAddressTypeCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cRiskCategoryCode = _dt.Columns.Contains(e_HardCoded.hccRiskCategoryCode)? bllBase.String(_dr[e_HardCoded.hccRiskCategoryCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cIdentificationTypeCode = _dt.Columns.Contains(e_HardCoded.hccIdenTypeCode)? bllBase.String(_dr[e_HardCoded.hccIdenTypeCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCountryofIncorpCode = _dt.Columns.Contains(e_HardCoded.hccCountryofIncorpCode)? bllBase.String(_dr[e_HardCoded.hccCountryofIncorpCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCountryofResiCode = _dt.Columns.Contains(e_HardCoded.hccCountryofResiCode)? bllBase.String(_dr[e_HardCoded.hccCountryofResiCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cTinIssuingCountryCode = _dt.Columns.Contains(e_HardCoded.hccTinIssuingCountryCode)? bllBase.String(_dr[e_HardCoded.hccTinIssuingCountryCode], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                // The FH-suffixed group starts here. It repeats most unsuffixed fields and adds
                // father or spouse, prefix, Personivp and Ivp, Uidaadhar and address-proof fields.
                // Each property has its own constant, guard and hcNull fallback. Adding a field
                // means adding one more line of the same shape, keeping the existence check if the
                // column may be absent.
                _CentralKycDetailsSC.CresdstatusdescFH = _dt.Columns.Contains(e_HardCoded.hcCResidentialStatusFH)? bllBase.String(_dr[e_HardCoded.hcCResidentialStatusFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CoccupationdescFH = _dt.Columns.Contains(e_HardCoded.hccoccupationFH)? bllBase.String(_dr[e_HardCoded.hccoccupationFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CresdstatuscodeFH = _dt.Columns.Contains(e_HardCoded.hccResdesr)? bllBase.String(_dr[e_HardCoded.hccResdesr], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CoccupationcodeFH = _dt.Columns.Contains(e_HardCoded.hccoccuFH)? bllBase.String(_dr[e_HardCoded.hccoccuFH ], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CAccountTypeFH = _dt.Columns.Contains(e_HardCoded.hccAccTypeFH)? bllBase.String(_dr[e_HardCoded.hccAccTypeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CAccountTypecodeFH = _dt.Columns.Contains(e_HardCoded.hccAccTypeCodeFH)? bllBase.String(_dr[e_HardCoded.hccAccTypeCodeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.PersonivpFH = _dt.Columns.Contains(e_HardCoded.hccPersonivpFH)? bllBase.String(_dr[e_HardCoded.hccPersonivpFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CFatherSpouseFH = _dt.Columns.Contains(e_HardCoded.hccFatherSpouseFH)? bllBase.String(_dr[e_HardCoded.hccFatherSpouseFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CFatherSpousecodeFH = _dt.Columns.Contains(e_HardCoded.hccFatherSpouseCodeFH)? bllBase.String(_dr[e_HardCoded.hccFatherSpouseCodeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CPreFixFH = _dt.Columns.Contains(e_HardCoded.hccPerPrefixFH)? bllBase.String(_dr[e_HardCoded.hccPerPrefixFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CfatherhusbandnameFH = _dt.Columns.Contains(e_HardCoded.hccFatherhusbandnameFH)? bllBase.String(_dr[e_HardCoded.hccFatherhusbandnameFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cMothersMaidenNameFH = _dt.Columns.Contains(e_HardCoded.hccMotherMaidenFH)? bllBase.String(_dr[e_HardCoded.hccMotherMaidenFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.IvppersondesigFH = _dt.Columns.Contains(e_HardCoded.hccpersonverifierfh)? bllBase.String(_dr[e_HardCoded.hccpersonverifierfh], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.IvporgnameFH = _dt.Columns.Contains(e_HardCoded.hcverifieraorgfh)? bllBase.String(_dr[e_HardCoded.hcverifieraorgfh], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cKycVerificationBranchFH = _dt.Columns.Contains(e_HardCoded.hccKycVBranchFH)? bllBase.String(_dr[e_HardCoded.hccKycVBranchFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cKycVerificationEmpCodeFH = _dt.Columns.Contains(e_HardCoded.hccKycVemployecodeFH)? bllBase.String(_dr[e_HardCoded.hccKycVemployecodeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                // These two FH dates are read without a guard, like the earlier declaration date.
                // Both hccdeclarationdateFH and hcIPVDateFH must be columns of the result, and a
                // missing one throws ArgumentException even though every neighbouring text field
                // would tolerate its absence.
                _CentralKycDetailsSC.dtdeclarationFH= bllBase.DateTime(_dr[e_HardCoded.hccdeclarationdateFH]);
                _CentralKycDetailsSC.dtIpvDateFH= bllBase.DateTime(_dr[e_HardCoded.hcIPVDateFH]);
                _CentralKycDetailsSC.cDeclarationPlaceFH= _dt.Columns.Contains(e_HardCoded.hccDeclarationplaceFH)? bllBase.String(_dr[e_HardCoded.hccDeclarationplaceFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCorAddressTypeFH = _dt.Columns.Contains(e_HardCoded.hccCorAdresstypeFH)? bllBase.String(_dr[e_HardCoded.hccCorAdresstypeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cPerAddressTypeFH = _dt.Columns.Contains(e_HardCoded.hccperAdresstypeFH)? bllBase.String(_dr[e_HardCoded.hccperAdresstypeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCorAddressTypecodeFH = _dt.Columns.Contains(e_HardCoded.hccCorAdresstypecodeFH)? bllBase.String(_dr[e_HardCoded.hccCorAdresstypecodeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cPerAddressTypecodeFH = _dt.Columns.Contains(e_HardCoded.hccperAdresstypecodeFH)? bllBase.String(_dr[e_HardCoded.hccperAdresstypecodeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                // Document submission and the two address proofs are read as separate description
                // and code columns. Each value in a pair falls back to hcNull on its own, so a
                // pair can be half filled if the procedure returns only one of its columns.
                _CentralKycDetailsSC.CdocsubmissiondescFH = _dt.Columns.Contains(e_HardCoded.hcdocsubmission)? bllBase.String(_dr[e_HardCoded.hcdocsubmission], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CdocsubmissioncodeFH = _dt.Columns.Contains(e_HardCoded.hcdocsubmissioncodeFH)? bllBase.String(_dr[e_HardCoded.hcdocsubmissioncodeFH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.UidaadharFH = _dt.Columns.Contains(e_HardCoded.hcuidaadharfh)? bllBase.String(_dr[e_HardCoded.hcuidaadharfh], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CCoraddressproofdescFH = _dt.Columns.Contains(e_HardCoded.hccCorproofdescfh)? bllBase.String(_dr[e_HardCoded.hccCorproofdescfh], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CaddressproofdescFH = _dt.Columns.Contains(e_HardCoded.hcproofdescfh)? bllBase.String(_dr[e_HardCoded.hcproofdescfh], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CCoraddressproofcodeFH = _dt.Columns.Contains(e_HardCoded.hccCorproofcodefh)? bllBase.String(_dr[e_HardCoded.hccCorproofcodefh], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CaddressproofcodeFH =_dt.Columns.Contains(e_HardCoded.hcProofcodefh)? bllBase.String(_dr[e_HardCoded.hcProofcodefh], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                // The SH-suffixed group has the same properties in the same order as the FH group.
                // Each is read from its SH column constant with the same guard and hcNull
                // fallback.
                _CentralKycDetailsSC.CresdstatusdescSH = _dt.Columns.Contains(e_HardCoded.hcCResidentialStatusSH)? bllBase.String(_dr[e_HardCoded.hcCResidentialStatusSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CoccupationdescSH = _dt.Columns.Contains(e_HardCoded.hccoccupationSH)? bllBase.String(_dr[e_HardCoded.hccoccupationSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CresdstatuscodeSH = _dt.Columns.Contains(e_HardCoded.hccResdesrSH)? bllBase.String(_dr[e_HardCoded.hccResdesrSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CoccupationcodeSH = _dt.Columns.Contains(e_HardCoded.hccoccuSH)? bllBase.String(_dr[e_HardCoded.hccoccuSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CAccountTypeSH = _dt.Columns.Contains(e_HardCoded.hccAccTypeSH)? bllBase.String(_dr[e_HardCoded.hccAccTypeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CAccountTypecodeSH = _dt.Columns.Contains(e_HardCoded.hccAccTypeCodeSH)? bllBase.String(_dr[e_HardCoded.hccAccTypeCodeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.PersonivpSH = _dt.Columns.Contains(e_HardCoded.hccPersonivpSH)? bllBase.String(_dr[e_HardCoded.hccPersonivpSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CFatherSpouseSH = _dt.Columns.Contains(e_HardCoded.hccFatherSpouseSH)? bllBase.String(_dr[e_HardCoded.hccFatherSpouseSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CFatherSpousecodeSH = _dt.Columns.Contains(e_HardCoded.hccFatherSpouseCodeSH)? bllBase.String(_dr[e_HardCoded.hccFatherSpouseCodeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CPreFixSH = _dt.Columns.Contains(e_HardCoded.hccPerPrefixSH)? bllBase.String(_dr[e_HardCoded.hccPerPrefixSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CfatherhusbandnameSH = _dt.Columns.Contains(e_HardCoded.hccfatherhusbandnameSH)? bllBase.String(_dr[e_HardCoded.hccfatherhusbandnameSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cMothersMaidenNameSH = _dt.Columns.Contains(e_HardCoded.hccMotherMaidenSH)? bllBase.String(_dr[e_HardCoded.hccMotherMaidenSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.IvppersondesigSH = _dt.Columns.Contains(e_HardCoded.hccpersonverifierSH)? bllBase.String(_dr[e_HardCoded.hccpersonverifierSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.IvporgnameSH = _dt.Columns.Contains(e_HardCoded.hcverifieraorgSH)? bllBase.String(_dr[e_HardCoded.hcverifieraorgSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cKycVerificationBranchSH = _dt.Columns.Contains(e_HardCoded.hccKycVBranchSH)? bllBase.String(_dr[e_HardCoded.hccKycVBranchSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cKycVerificationEmpCodeSH = _dt.Columns.Contains(e_HardCoded.hccKycVemployecodeSH)? bllBase.String(_dr[e_HardCoded.hccKycVemployecodeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                // These SH dates are read without a guard, as in the FH group.
                // hccdeclarationdateSH and hcIPVDateSH are required columns, and if either is
                // missing the ArgumentException propagates out of FirstOrDefault and out of
                // GetUCCDetails.
                _CentralKycDetailsSC.dtdeclarationSH= bllBase.DateTime(_dr[e_HardCoded.hccdeclarationdateSH]);
                _CentralKycDetailsSC.dtIpvDateSH= bllBase.DateTime(_dr[e_HardCoded.hcIPVDateSH]);
                _CentralKycDetailsSC.cDeclarationPlaceSH= _dt.Columns.Contains(e_HardCoded.hccDeclarationplaceSH)? bllBase.String(_dr[e_HardCoded.hccDeclarationplaceSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCorAddressTypeSH =_dt.Columns.Contains(e_HardCoded.hccCorAdresstypeSH)? bllBase.String(_dr[e_HardCoded.hccCorAdresstypeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cPerAddressTypeSH = _dt.Columns.Contains(e_HardCoded.hccperAdresstypeSH)? bllBase.String(_dr[e_HardCoded.hccperAdresstypeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cCorAddressTypecodeSH = _dt.Columns.Contains(e_HardCoded.hccCorAdresstypecodeSH)? bllBase.String(_dr[e_HardCoded.hccCorAdresstypecodeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.cPerAddressTypecodeSH = _dt.Columns.Contains(e_HardCoded.hccperAdresstypecodeSH)? bllBase.String(_dr[e_HardCoded.hccperAdresstypecodeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CdocsubmissiondescSH = _dt.Columns.Contains(e_HardCoded.hcdocsubmissionSH)? bllBase.String(_dr[e_HardCoded.hcdocsubmissionSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CdocsubmissioncodeSH = _dt.Columns.Contains(e_HardCoded.hcdocsubmissioncodeSH)? bllBase.String(_dr[e_HardCoded.hcdocsubmissioncodeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.UidaadharSH = _dt.Columns.Contains(e_HardCoded.hcuidaadharSH)? bllBase.String(_dr[e_HardCoded.hcuidaadharSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CCoraddressproofdescSH = _dt.Columns.Contains(e_HardCoded.hccCorproofdescSH)? bllBase.String(_dr[e_HardCoded.hccCorproofdescSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CaddressproofdescSH = _dt.Columns.Contains(e_HardCoded.hcproofdescSH)? bllBase.String(_dr[e_HardCoded.hcproofdescSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CCoraddressproofcodeSH = _dt.Columns.Contains(e_HardCoded.hccCorproofcodeSH)? bllBase.String(_dr[e_HardCoded.hccCorproofcodeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;
                _CentralKycDetailsSC.CaddressproofcodeSH = _dt.Columns.Contains(e_HardCoded.hcProofcodeSH)? bllBase.String(_dr[e_HardCoded.hcProofcodeSH], true) ?? e_HardCoded.hcNull:e_HardCoded.hcNull;

                // The filled object becomes the single element that FirstOrDefault takes. Nothing
                // in the lambda catches exceptions, so if bllBase.String or bllBase.DateTime
                // throws, the exception reaches the caller of GetUCCDetails and no partly filled
                // object is returned.
                return _CentralKycDetailsSC;
            }).FirstOrDefault();
        }
    }
}
