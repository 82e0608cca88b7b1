/*
 * Turns DataTables of client UCC data into typed model lists, and passes UCC and nominee updates
 * to the data layer. Each Load method walks the rows of one table and builds one model object per
 * row by reading named columns through the String helper. The only input a loader uses is the
 * table it is given. Some loaders return an empty list for a null table, while others read Rows
 * directly and so need a non-null table. The holder FATCA loaders call IsColumnFlagSet to decide
 * whether a date column is read at all. The two update methods create a dalCliuccdetails with
 * CurrUserObj and compare its reply to a success token; on any other reply they throw an Exception
 * when ErrorHelper reports an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DAL;
using Model;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        /// <summary>
        /// Builds one getNationality per row, pairing the code column with its description. The
        /// table must be non-null, since Rows is read without a check. It must also hold both
        /// columns, because indexing a DataRow by a column name it lacks throws ArgumentException.
        /// An empty table gives an empty list.
        /// </summary>
        List<getNationality> LoadNationalities(DataTable dataTable)
        {
            List<getNationality> getNationalityObj = null;

            // ToList runs the query at once, so a missing-column error is raised here inside the
            // method rather than later when the caller enumerates the result.
            getNationalityObj = (
                            from DataRow dr in dataTable.Rows
                            select new getNationality()
                            {
                                Ccnationalitydesc = String(dr["CC_NATIONALITY_DESC"]),
                                Cnationalitycode = String(dr["C_NATIONALITY_CODE"])

                            }).ToList();
            return getNationalityObj;
        }

        /// <summary>
        /// Maps residential status rows, and the table needs all three columns. The two description
        /// columns, C_RESI_STATUS_DESC and CC_RESI_STATUS_DESC, go to two separate properties whose
        /// names differ only in letter case, so a change to one mapping should be checked against
        /// the other.
        /// </summary>
        List<getResiStatus> LoadResiStatuses(DataTable dataTable)
        {
            List<getResiStatus> getResiStatusObj = null;

            getResiStatusObj = (
                            from DataRow dr in dataTable.Rows
                            select new getResiStatus()
                            {
                                Cresistatuscode = String(dr["C_RESI_STATUS_CODE"]),
                                CReStatdesc = String(dr["CC_RESI_STATUS_DESC"]),
                                CreStatdesc = String(dr["C_RESI_STATUS_DESC"]),
                            }).ToList();
            return getResiStatusObj;
        }


        /// <summary>
        /// Maps identity proof types and reads four columns per row. Unlike LoadNriIdProofs it also
        /// carries the CC_ identity type description and name, so a table for this method needs all
        /// four columns while that loader needs only the first two.
        /// </summary>
        List<getPanIDProof> LoadPanIdProofs(DataTable dataTable)
        {
            List<getPanIDProof> getPanIDProofObj = null;

            getPanIDProofObj = (
                            from DataRow dr in dataTable.Rows
                            select new getPanIDProof()
                            {
                                CIdentityprooftypecode = String(dr["C_IDENTITY_PROOF_TYPE_CODE"]),
                                CIdentityprooftypedesc = String(dr["C_IDENTITY_PROOF_TYPE_DESC"]),
                                CCIdentityTypeDesc = String(dr["CC_IDENTITY_TYPE_DESC"]),
                                CCIdentityTypeName = String(dr["CC_IDENTITY_TYPE_NAME"]),

                            }).ToList();
            return getPanIDProofObj;
        }

        /// <summary>
        /// Reads the same code and description columns as LoadPanIdProofs, without the CC_ columns.
        /// A null table throws rather than giving an empty list.
        /// </summary>
        List<getNriIDProof> LoadNriIdProofs(DataTable dataTable)
        {
            List<getNriIDProof> getNriIDProofObj = null;

            getNriIDProofObj = (
                            from DataRow dr in dataTable.Rows
                            select new getNriIDProof()
                            {
                                Cidentityprooftypecode = String(dr["C_IDENTITY_PROOF_TYPE_CODE"]),
                                Cidentityprooftypedesc = String(dr["C_IDENTITY_PROOF_TYPE_DESC"]),
                            }).ToList();
            return getNriIDProofObj;
        }



        /// <summary>
        /// Maps address proof types by code and description. There is no null check, so the caller
        /// must pass a table.
        /// </summary>
        List<getAddProof> LoadAddProofs(DataTable dataTable)
        {
            List<getAddProof> getAddProofObj = null;

            getAddProofObj = (
                            from DataRow dr in dataTable.Rows
                            select new getAddProof()
                            {
                                Caddressprooftypecode = String(dr["C_ADDRESS_PROOF_TYPE_CODE"]),
                                Caddressprooftypedesc = String(dr["C_ADDRESS_PROOF_TYPE_DESC"]),
                            }).ToList();
            return getAddProofObj;
        }

        /// <summary>
        /// Reads the same two address proof columns as LoadAddProofs but builds getCompanyOthers
        /// objects, so a table of that shape can feed either type. A rename of these columns has to
        /// be made in both loaders.
        /// </summary>
        List<getCompanyOthers> LoadCompanyOthers(DataTable dataTable)
        {
            List<getCompanyOthers> getCompanyOthersObj = null;

            getCompanyOthersObj = (
                            from DataRow dr in dataTable.Rows
                            select new getCompanyOthers()
                            {
                                Caddressprooftypecode = String(dr["C_ADDRESS_PROOF_TYPE_CODE"]),
                                Caddressprooftypedesc = String(dr["C_ADDRESS_PROOF_TYPE_DESC"]),
                            }).ToList();
            return getCompanyOthersObj;
        }




        /// <summary>
        /// Maps PAN exemption categories from C_PAN_EXEMPT_CODE and C_PAN_EXEMPT_DESC. There is no
        /// null check, so the caller supplies a table with both columns.
        /// </summary>
        List<PanExpmptCategorySC> LoadPanExemptCategories(DataTable dataTable)
        {
            List<PanExpmptCategorySC> getPanExpmptCategorySCObj = null;

            getPanExpmptCategorySCObj = (
                            from DataRow dr in dataTable.Rows
                            select new PanExpmptCategorySC()
                            {
                                PanExemptCode = String(dr["C_PAN_EXEMPT_CODE"]),
                                PanExemptDesc = String(dr["C_PAN_EXEMPT_DESC"]),
                            }).ToList();
            return getPanExpmptCategorySCObj;
        }




        /// <summary>
        /// Takes the occupation code from a C_ column and its description from the CC_ column of
        /// the same row. A null table throws here.
        /// </summary>
        List<OccupationDetailsSC> LoadOccupationDetails(DataTable dataTable)
        {
            List<OccupationDetailsSC> OccupationDetailsSCObj = null;

            OccupationDetailsSCObj = (
                            from DataRow dr in dataTable.Rows
                            select new OccupationDetailsSC()
                            {
                                OccupationCode = String(dr["C_OCCUPATION_CODE"]),
                                OccupationDesc = String(dr["CC_OCCUPATION_DESC"]),
                            }).ToList();
            return OccupationDetailsSCObj;
        }

        /// <summary>
        /// Hands the UCC parameters and the action string to the data layer and interprets its
        /// string reply. A reply of "Success" short-circuits the check, so ErrorHelper.HasError is
        /// not called and the method returns string.Empty. For any other reply HasError decides: if
        /// it reports an error, an Exception is thrown with its message; if not, the method returns
        /// whatever message HasError placed in its out argument.
        /// </summary>
        public string GetUccUpdate(CliUccDetailsParam vUccParam, string UserAction)
        {
            // A new data-layer object is built on every call and is given CurrUserObj.
            dalCliuccdetails UpdateObj = new dalCliuccdetails(CurrUserObj);
            string r = UpdateObj.GetUccUpdate(vUccParam, UserAction);
            String errMessage = string.Empty;
            // The comparison is exact and case-sensitive. A reply of "success" or "Success "
            // therefore goes through HasError instead of taking the short-circuit.
            if (r != "Success" && ErrorHelper.HasError(r, out errMessage))
            {
                throw new Exception(errMessage);
            }
            return errMessage;
        }

        /// <summary>
        /// The list is created empty first and replaced only when a table is passed, so a null
        /// table yields an empty list instead of an exception. A non-null table still needs both
        /// source-of-wealth columns.
        /// </summary>
        List<getSourceWealthSC> LoadSourceWealth(DataTable dataTable)
        {
            List<getSourceWealthSC> getSourceWealthSCObj = new List<getSourceWealthSC>();
            if (dataTable != null)
            {
                getSourceWealthSCObj = (
                                from DataRow dr in dataTable.Rows
                                select new getSourceWealthSC()
                                {
                                    SourceCode = String(dr["C_SOURCE_OF_WEALTH_CODE"]),
                                    SourceDesc = String(dr["C_SOURCE_OF_WEALTH_DESC"]),
                                }).ToList();
            }
            return getSourceWealthSCObj;
        }

        /// <summary>
        /// Each tax exemption keeps C_UCC_CATEGORY_CODE beside its code and description, tying the
        /// exemption to a UCC category. A null table gives an empty list, and a non-null one needs
        /// all three columns.
        /// </summary>
        List<getTaxExemptionSC> LoadTaxExemptions(DataTable dataTable)
        {
            List<getTaxExemptionSC> getTaxExemptionSCObj = new List<getTaxExemptionSC>();
            if (dataTable != null)
            {
                getTaxExemptionSCObj = (
                                from DataRow dr in dataTable.Rows
                                select new getTaxExemptionSC()
                                {

                                    TaxExemptionCode = String(dr["C_TAX_EXEMPTION_CODE"]),

                                    TaxExemptionDesc = String(dr["C_TAX_EXEMPTION_DESC"]),

                                    UccCategoryCode = String(dr["C_UCC_CATEGORY_CODE"]),

                                }).ToList();
            }
            return getTaxExemptionSCObj;
        }

        /// <summary>
        /// Each row gives a UCC category description together with a tax status code and its
        /// description; no category code column is read here. A null table yields an empty list.
        /// </summary>
        List<ClientUccCategoryMasterSC> LoadClientUccCategories(DataTable dataTable)
        {
            List<ClientUccCategoryMasterSC> ClientUccCategoryMasterSCObj = new List<ClientUccCategoryMasterSC>();
            if (dataTable != null)
            {
                ClientUccCategoryMasterSCObj = (
                                from DataRow dr in dataTable.Rows
                                select new ClientUccCategoryMasterSC()
                                {
                                    CUccCategoryDesc = String(dr["CC_UCC_CATEGORY_DESC"]),
                                    TaxStatusCode = String(dr["C_TAX_STATUS_CODE"]),
                                    TaxStatusDesc = String(dr["CC_TAX_STATUS_DESC"]),

                                }).ToList();
            }
            return ClientUccCategoryMasterSCObj;
        }

        /// <summary>
        /// Builds the full UCC record of a client, one object per row. Each record holds PAN
        /// details for the registered and correspondence sides, the KRA address choice, registered
        /// and correspondence address codes with their display columns, and personal and category
        /// fields. Every listed column must exist in the table, and a null table throws. CCityCode
        /// is filled from C_REG_CITY_CODE.
        /// </summary>
        List<getcliuccdetails> LoadCliUccDetails(DataTable dataTable)
        {
            List<getcliuccdetails> getcliuccdetailsObj = null;
            DateTime? Fixdate = null;

            getcliuccdetailsObj = (
                            from DataRow dr in dataTable.Rows
                            select new getcliuccdetails()
                            {
                                Ccclientcode = String(dr["CC_CLIENT_CODE"]),
                                CRegPanNo = String(dr["C_REG_PAN_NO"]),
                                CRegPanExemptCode = String(dr["C_REG_PAN_EXEMPT_CODE"]),
                                CRegPanCopyPath = String(dr["C_REG_PAN_COPY_PATH"]),
                                CCorPanNo = String(dr["C_COR_PAN_NO"]),
                                CCorPanExemptCode = String(dr["C_COR_PAN_EXEMPT_CODE"]),
                                CCorPanCopyPath = String(dr["C_COR_PAN_COPY_PATH"]),
                                CGlobIntermediaryIDType = String(dr["C_GLOB_INTERMEDIARY_ID_TYPE"]),
                                CGlobIntermediaryIDCode = String(dr["C_GLOB_INTERMEDIARY_ID_CODE"]),
                                CKRACorrespondAddress = String(dr["C_KRA_CORRESPOND_ADDRESS"]),
                                CKRAAddressTypecode = String(dr["C_KRA_ADDRESS_TYPE_CODE"]),
                                CRegLine1 = String(dr["C_REG_LINE_1"]),
                                CRegLine2 = String(dr["C_REG_LINE_2"]),
                                CRegLine3 = String(dr["C_REG_LINE_3"]),
                                CCityCode = String(dr["C_REG_CITY_CODE"]),
                                CRegStatecode = String(dr["C_REG_STATE_CODE"]),
                                CRegPincode = String(dr["C_REG_PINCODE"]),
                                CRegResiphone = String(dr["C_REG_RESIPHONE"]),
                                CRegResiFax = String(dr["C_REG_RESIFAX"]),
                                CRegCountryCode = String(dr["C_REG_COUNTRY_CODE"]),
                                CRegRegAddProofTypeCode = String(dr["C_REG_ADD_PROOF_TYPE_CODE"]),
                                Cregaddprooffilepath = String(dr["C_REG_ADD_PROOF_FILE_PATH"]),
                                IIDPUpdatedInd = String(dr["C_IDP_UPDATED_IND"]),

                                Ccreglines1 = String(dr["CC_REG_LINE_1"]),
                                Ccreglines2 = String(dr["CC_REG_LINE_2"]),
                                Ccreglines3 = String(dr["CC_REG_LINE_3"]),
                                Cccitydesc = String(dr["CC_REG_CITY_DESC"]),
                                Ccstatedesc = String(dr["CC_REG_STATE_DESC"]),
                                Ccregcountrydesc = String(dr["CC_REG_COUNTRY_DESC"]),
                                Ccregaddproofdesc = String(dr["CC_REG_ADD_PROOF_DESC"]),

                                CCorAdd1 = String(dr["C_COR_ADD_1"]),
                                CCorAdd2 = String(dr["C_COR_ADD_2"]),
                                CCorAdd3 = String(dr["C_COR_ADD_3"]),
                                CCorCityCode = String(dr["C_COR_CITY_CODE"]),
                                CCorStateCode = String(dr["C_COR_STATE_CODE"]),
                                CCorCountryCode = String(dr["C_COR_COUNTRY_CODE"]),

                                Ccoraddresstypecode = String(dr["C_COR_ADDRESS_TYPE_CODE"]),
                                CCorPincode = String(dr["C_COR_PINCODE"]),
                                CCorResiPhone = String(dr["C_COR_RES_PHONE"]),
                                CCorResiFax = String(dr["C_COR_RESI_FAX"]),
                                CCorAddProofTypeCode = String(dr["C_COR_ADD_PROOF_TYPE_CODE"]),
                                CCorAddProofFilePath = String(dr["C_COR_ADD_PROOF_FILE_PATH"]),
                                CCorAddIpdateid = String(dr["C_COR_ADD_IPDATE_ID"]),

                                CCoraddresstypedesc = String(dr["C_COR_ADDRESSTYPEDESC"]),
                                Cclinescor1 = String(dr["CC_COR_LINE_1"]),
                                Cclinescor2 = String(dr["CC_COR_LINE_2"]),
                                Cclinescor3 = String(dr["CC_COR_LINE_3"]),
                                CCoraddressproofdesc = String(dr["C_COR_ADDRESS_PROOF_DESC"]),
                                CCoracityname = String(dr["CC_COR_CITY_NAME"]),
                                CCorvecountryname = String(dr["CC_COR_COUNTRY_NAME"]),
                                CCorstatename = String(dr["CC_COR_STATE_NAME"]),

                                Cnationalitycode = String(dr["C_NATIONALITY_CODE"]),
                                CGender = String(dr["C_GENDER"]),
                                CMaritalstatus = String(dr["C_MARITAL_STATUS"]),
                                Coccupationcode = String(dr["C_OCCUPATION_CODE"]),
                                Coccupationdesc = String(dr["CC_OCCUPATION_DESC"]),
                                Cincomeslabcode = String(dr["C_INCOME_SLAB_CODE"]),

                                Cnationalitydesc = String(dr["CC_NATIONALITY_DESC"]),
                                Cincomeslabdesc = String(dr["CC_INCOME_SLAB_DESC"]),
                                Cotherspecify = String(dr["C_OTHERS_SPECIFY"]),
                                CSourceOfWealth = String(dr["C_SOURCE_OF_WEALTH"]),
                                CExemptCategory = String(dr["C_EXEMPT_CATEGORY"]),
                                UccStatus = String(dr["C_UCC_STATUS"]),
                                Ccresistatuscode = String(dr["C_RESI_STATUS_CODE"]),
                                CSourceOfWealthCode = String(dr["C_SOURCE_OF_WEALTH_CODE"]),
                                CExemptCategoryCode = String(dr["C_EXEMPT_CATEGORY_CODE"]),

                            }).ToList();
            return getcliuccdetailsObj;
        }

        /// <summary>
        /// Reads the KRA and address subset of the columns that LoadCliUccDetails uses, so a table
        /// that satisfies that loader also satisfies this one. Here the registered city code goes
        /// to CRegCityCode. The table must be non-null.
        /// </summary>
        List<getkradetails> LoadKraDetails(DataTable dataTable)
        {
            List<getkradetails> getkradetailsObj = null;

            getkradetailsObj = (
                            from DataRow dr in dataTable.Rows
                            select new getkradetails()
                            {
                                CKRACorrespondAddress = String(dr["C_KRA_CORRESPOND_ADDRESS"]),
                                CKRAAddressTypecode = String(dr["C_KRA_ADDRESS_TYPE_CODE"]),
                                CRegLine1 = String(dr["C_REG_LINE_1"]),
                                CRegLine2 = String(dr["C_REG_LINE_2"]),
                                CRegLine3 = String(dr["C_REG_LINE_3"]),
                                CRegCityCode = String(dr["C_REG_CITY_CODE"]),
                                CRegStatecode = String(dr["C_REG_STATE_CODE"]),
                                CRegPincode = String(dr["C_REG_PINCODE"]),
                                CRegResiphone = String(dr["C_REG_RESIPHONE"]),
                                CRegResiFax = String(dr["C_REG_RESIFAX"]),
                                CRegCountryCode = String(dr["C_REG_COUNTRY_CODE"]),

                                CCorAdd1 = String(dr["C_COR_ADD_1"]),
                                CCorAdd2 = String(dr["C_COR_ADD_2"]),
                                CCorAdd3 = String(dr["C_COR_ADD_3"]),
                                CCorCityCode = String(dr["C_COR_CITY_CODE"]),
                                CCorStateCode = String(dr["C_COR_STATE_CODE"]),
                                CCorCountryCode = String(dr["C_COR_COUNTRY_CODE"]),
                                Ccoraddresstypecode = String(dr["C_COR_ADDRESS_TYPE_CODE"]),
                                CCorPincode = String(dr["C_COR_PINCODE"]),
                                CCorResiPhone = String(dr["C_COR_RES_PHONE"]),
                                CCorResiFax = String(dr["C_COR_RESI_FAX"]),

                            }).ToList();
            return getkradetailsObj;
        }

        /// <summary>
        /// Maps FATCA details for up to four tax residencies per row, each with residence, TIN
        /// issue country, TIN and identity type. Those sixteen columns are indexed with no
        /// existence check. Unlike the holder loaders below, this one does not consult
        /// IsColumnFlagSet for its date. A null table gives an empty list.
        /// </summary>
        List<FatcaDetailsSC> LoadFatcaDetails(DataTable dataTable)
        {
            List<FatcaDetailsSC> FatcaDetailsSCObj = new List<FatcaDetailsSC>();
            if (dataTable != null)
            {
                FatcaDetailsSCObj = (
                                from DataRow dr in dataTable.Rows
                                select new FatcaDetailsSC()
                                {
                                    // The date is optional. If the table has no D_FATCA_YMD
                                    // column, CFatcaYMD is null without the row being indexed.
                                    // Otherwise the value is passed to
                                    // AppGlobal.OraDBNull2ValueType with null as its second
                                    // argument.
                                    CFatcaYMD = dataTable.Columns.Contains("D_FATCA_YMD") ? AppGlobal.OraDBNull2ValueType<DateTime>(dr["D_FATCA_YMD"], null) : null,
                                    CTaxres = String(dr["C_TAX_RES1"]),
                                    CTinIssueCountry = String(dr["C_TIN_ISSUE_COUNTRY1"]),
                                    CTin1 = String(dr["C_TIN1"]),
                                    CIdentityType1 = String(dr["C_IDENTITY_TYPE1"]),
                                    CTaxres2 = String(dr["C_TAX_RES2"]),
                                    CTinIssueCountry2 = String(dr["C_TIN_ISSUE_COUNTRY2"]),
                                    CTin2 = String(dr["C_TIN2"]),
                                    CIdentityType2 = String(dr["C_IDENTITY_TYPE2"]),
                                    CTaxres3 = String(dr["C_TAX_RES3"]),
                                    CTinIssueCountry3 = String(dr["C_TIN_ISSUE_COUNTRY3"]),
                                    CTin3 = String(dr["C_TIN3"]),
                                    CIdentityType3 = String(dr["C_IDENTITY_TYPE3"]),
                                    CTaxres4 = String(dr["C_TAX_RES4"]),
                                    CTinIssueCountry4 = String(dr["C_TIN_ISSUE_COUNTRY4"]),
                                    CTin4 = String(dr["C_TIN4"]),
                                    CIdentityType4 = String(dr["C_IDENTITY_TYPE4"]),
                                }).ToList();
            }
            return FatcaDetailsSCObj;
        }



        /// <summary>
        /// Second-holder FATCA rows start at residency slot 2 and carry slots 2 to 4, which is
        /// twelve required columns plus the optional D_FATCA_YMD2 date. A null table gives an empty
        /// list.
        /// </summary>
        List<SecondHolderFatcaDetailsSC> LoadSecondHolderFatca(DataTable dataTable)
        {
            List<SecondHolderFatcaDetailsSC> SecondHolderFatcaDetailsSCObj = new List<SecondHolderFatcaDetailsSC>();
            // Fixdate is not changed after this line, so it only supplies the null fallback for
            // the date below.
            DateTime? Fixdate = null;
            if (dataTable != null)
            {
                SecondHolderFatcaDetailsSCObj = (
                                from DataRow dr in dataTable.Rows
                                select new SecondHolderFatcaDetailsSC()
                                {
                                    // The date is read through OraDBNull2ValueType only when the
                                    // column exists and IsColumnFlagSet is false; in every other case, including a
                                    // table with no D_FATCA_YMD2 column, the field takes Fixdate,
                                    // which stays null.
                                    DFatcaYmd2 = dataTable.Columns.Contains("D_FATCA_YMD2") && !IsColumnFlagSet("D_FATCA_YMD2", dataTable, dr) ? AppGlobal.OraDBNull2ValueType<DateTime>(dr["D_FATCA_YMD2"], null) : Fixdate,
                                    CTaxres2 = String(dr["C_TAX_RES2"]),
                                    CTinIssueCountry2 = String(dr["C_TIN_ISSUE_COUNTRY2"]),
                                    CTin2 = String(dr["C_TIN2"]),
                                    CIdentityType2 = String(dr["C_IDENTITY_TYPE2"]),
                                    CTaxres3 = String(dr["C_TAX_RES3"]),
                                    CTinIssueCountry3 = String(dr["C_TIN_ISSUE_COUNTRY3"]),
                                    CTin3 = String(dr["C_TIN3"]),
                                    CIdentityType3 = String(dr["C_IDENTITY_TYPE3"]),
                                    CTaxres4 = String(dr["C_TAX_RES4"]),
                                    CTinIssueCountry4 = String(dr["C_TIN_ISSUE_COUNTRY4"]),
                                    CTin4 = String(dr["C_TIN4"]),
                                    CIdentityType4 = String(dr["C_IDENTITY_TYPE4"]),
                                }).ToList();
            }
            return SecondHolderFatcaDetailsSCObj;
        }



        /// <summary>
        /// Third-holder FATCA rows carry residency slots 3 and 4, which is eight required columns
        /// plus the optional D_FATCA_YMD3 date. A null table gives an empty list.
        /// </summary>
        List<ThirdHolderFatcaDetailsSC> LoadThirdHolderFatca(DataTable dataTable)
        {
            List<ThirdHolderFatcaDetailsSC> ThirdHolderFatcaDetailsSCObj = new List<ThirdHolderFatcaDetailsSC>();
            // Fixdate stays null and is the fallback for DFatcaYmd3 when the column is absent or
            // flagged.
            DateTime? Fixdate = null;
            if (dataTable != null)
            {
                ThirdHolderFatcaDetailsSCObj = (
                                from DataRow dr in dataTable.Rows
                                select new ThirdHolderFatcaDetailsSC()
                                {
                                    // Same rule as the second holder: the date comes from
                                    // D_FATCA_YMD3 only when the column exists and IsColumnFlagSet is false, otherwise it
                                    // is the null Fixdate.
                                    DFatcaYmd3 = dataTable.Columns.Contains("D_FATCA_YMD3") && !IsColumnFlagSet("D_FATCA_YMD3", dataTable, dr) ? AppGlobal.OraDBNull2ValueType<DateTime>(dr["D_FATCA_YMD3"], null) : Fixdate,
                                    CTaxres3 = String(dr["C_TAX_RES3"]),
                                    CTinIssueCountry3 = String(dr["C_TIN_ISSUE_COUNTRY3"]),
                                    CTin3 = String(dr["C_TIN3"]),
                                    CIdentityType3 = String(dr["C_IDENTITY_TYPE3"]),
                                    CTaxres4 = String(dr["C_TAX_RES4"]),
                                    CTinIssueCountry4 = String(dr["C_TIN_ISSUE_COUNTRY4"]),
                                    CTin4 = String(dr["C_TIN4"]),
                                    CIdentityType4 = String(dr["C_IDENTITY_TYPE4"]),
                                }).ToList();
            }
            return ThirdHolderFatcaDetailsSCObj;
        }

        /// <summary>
        /// Returns true when the named column exists and the row's value, read through String, is
        /// "NA", empty or null. A missing column returns false. For example, a second-holder row
        /// whose D_FATCA_YMD2 holds "NA" returns true, so DFatcaYmd2 is left null instead of the
        /// value going to OraDBNull2ValueType.
        /// </summary>
        bool IsColumnFlagSet(String cname, DataTable obj2DataTable, DataRow dr)
        {
            // Contains is tested first, so for a column the table lacks the && stops before the
            // row indexer runs, which would otherwise throw for the unknown name.
            if (obj2DataTable.Columns.Contains(cname) && (String(dr[cname]) == "NA" || String(dr[cname]) == "" || String(dr[cname]) == null))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Maps KRA PAN relation rows, taking both issue countries from CC_ columns. The expiry
        /// columns D_PP_EXPIRY and D_DL_EXPIRY are read through String like the text columns, not
        /// through OraDBNull2ValueType as the FATCA dates are. A null table gives an empty list.
        /// </summary>
        List<getKraPanRelationSC> LoadKraPanRelations(DataTable dataTable)
        {
            List<getKraPanRelationSC> KraPanRelationSCObj = new List<getKraPanRelationSC>();
            if (dataTable != null)
            {
                KraPanRelationSCObj = (
                                from DataRow dr in dataTable.Rows
                                select new getKraPanRelationSC()
                                {
                                    ClientType = String(dr["C_CLIENT_TYPE"]),
                                    IssueCountry1 = String(dr["CC_ISSUECOUNTRY1"]),
                                    IssueCountry2 = String(dr["CC_ISSUECOUNTRY2"]),
                                    PPNo = String(dr["C_PP_NO"]),
                                    PPExpiry = String(dr["D_PP_EXPIRY"]),
                                    DLNo = String(dr["C_DL_NO"]),
                                    DLExpiry = String(dr["D_DL_EXPIRY"]),
                                }).ToList();
            }
            return KraPanRelationSCObj;
        }

        /// <summary>
        /// Follows the same flow as GetUccUpdate for nominee parameters, but the success token is
        /// "True" rather than "Success". A "True" reply skips HasError and returns string.Empty.
        /// Any other reply throws when HasError reports an error, and otherwise returns its out
        /// message, so callers cannot assume the two update methods share a token.
        /// </summary>
        public string GetNomineeUpdate(CliNomineeDetailsParam vNomineeParam, string UserAction)
        {
            dalCliuccdetails NomineeUpdatedata = new dalCliuccdetails(CurrUserObj);
            string r = NomineeUpdatedata.GetNomineeUpdate(vNomineeParam, UserAction);
            String errMessage = string.Empty;
            // The match on "True" is exact and case-sensitive, so a reply of "true" or "TRUE" is
            // handed to HasError.
            if (r != "True" && ErrorHelper.HasError(r, out errMessage))
            {
                throw new Exception(errMessage);
            }
            return errMessage;
        }
    }
}
