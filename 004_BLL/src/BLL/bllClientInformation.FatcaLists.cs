/*
 * Turns DataTable query results into typed lists of client-information models, including source of
 * wealth, tax exemption, FATCA details for the first, second and third holders, ISIC codes, holder
 * types, non-individual FATCA data and KRA status, and maps a few code constants onto each other.
 * Each private To...List helper stands alone: it returns an empty list for a null table and
 * otherwise builds one model object per row by reading columns by name. The two public methods,
 * CheckVolBrokCode and GetClientGuardianDetails, each put a new dalClientInformation built from
 * CurrUserObj into the shared clientInfoDal field before querying. GetClientGuardianDetails reads
 * the client name, resolves the client code and table names, checks the unmask role, fetches and
 * maps the guardian rows with masking, and returns them compressed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DAL;
using Model;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Windows.Forms;

using System.Net.NetworkInformation;
using AldeRia.bll;
using System.Net.Sockets;
using Newtonsoft.Json;
using System.ServiceModel.Configuration;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Translates a code between constant sets: ConstNRIValue.NRI becomes ConstRIValue.NRI,
        /// ConstRIValue.NRI becomes ConstNRIValue.NRI, and ConstNOIValue.NOI becomes
        /// ConstRIValue.ROI. The checks run in this order and each returns at once, so an input
        /// equal to two of the constants takes the first branch that matches.
        /// </summary>
        private string MapLegacyCode(string vString)
        {
            if (!string.IsNullOrWhiteSpace(vString) && vString == ConstNRIValue.NRI)
                return ConstRIValue.NRI;

            if (!string.IsNullOrWhiteSpace(vString) && vString == ConstRIValue.NRI)
                return ConstNRIValue.NRI;

            if (!string.IsNullOrWhiteSpace(vString) && vString == ConstNOIValue.NOI)
                return ConstRIValue.ROI;

            // Anything unmatched, including null, empty and whitespace input, is returned exactly
            // as given, so a caller can get null back.
            return vString;
        }

        /// <summary>
        /// Builds one getSourceWealthSC per row from five text columns read through
        /// BLLConverter.GetString. A null table gives an empty list rather than null, so callers
        /// can iterate the result without a null check.
        /// </summary>
        private List<getSourceWealthSC> ToSourceWealthList(DataTable vreadsingledt)
        {
            List<getSourceWealthSC> result = new List<getSourceWealthSC>();

            // Only a null table is guarded; a table with no rows goes through Select and also
            // yields an empty list.
            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new getSourceWealthSC
                    {
                        csourceofwealthcode = BLLConverter.GetString(currentRow, "csourceofwealthcode"),
                        cdescrip = BLLConverter.GetString(currentRow, "cdescrip"),
                        CWealthCode = BLLConverter.GetString(currentRow, "CWealthCode"),
                        CWealthDesc = BLLConverter.GetString(currentRow, "CWealthDesc"),
                        cincomerange = BLLConverter.GetString(currentRow, "cincomerange"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Builds one getTaxExemptionSC per row from the category code and description columns,
        /// with the same null-table-to-empty-list rule as the other converters.
        /// </summary>
        private List<getTaxExemptionSC> ToTaxExemptionList(DataTable vreadsingledt)
        {
            List<getTaxExemptionSC> result = new List<getTaxExemptionSC>();

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new getTaxExemptionSC
                    {
                        ccategoryCode = BLLConverter.GetString(currentRow, "ccategoryCode"),
                        ccategorydesc = BLLConverter.GetString(currentRow, "ccategorydesc"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Reads FATCA rows in one column layout. Property and column names mostly match, but
        /// BIsHaveCertificateOfIncorporation comes from the column bhavecertificateofincorporation.
        /// ToFatcaDetailsIsicList fills the same properties from a different set of column names.
        /// </summary>
        private List<FatcaDetailsSC> ToFatcaDetailsList(DataTable vreadsingledt)
        {
            List<FatcaDetailsSC> result = new List<FatcaDetailsSC>();

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new FatcaDetailsSC
                    {
                        CtypeOfEntity = BLLConverter.GetString(currentRow, "CtypeOfEntity"),
                        CcrsapplicableSpecify = BLLConverter.GetString(currentRow, "CcrsapplicableSpecify"),
                        fatcaapplicable = BLLConverter.GetString(currentRow, "fatcaapplicable"),
                        BTaxresident = BLLConverter.GetString(currentRow, "BTaxresident"),
                        btaxidentificationnoissuecountry = BLLConverter.GetString(currentRow, "btaxidentificationnoissuecountry"),
                        BTinOrEquivalentidunavailable = BLLConverter.GetString(currentRow, "BTinOrEquivalentidunavailable"),
                        CtypeOfEntitySpecifyOther = BLLConverter.GetString(currentRow, "CtypeOfEntitySpecifyOther"),
                        BIsHaveCertificateOfIncorporation = BLLConverter.GetString(currentRow, "bhavecertificateofincorporation"),
                        BIsUBO = BLLConverter.GetString(currentRow, "BIsUBO")
                    }).ToList();
            }

            return result;
        }
        /// <summary>
        /// Reads FATCA rows in a second column layout, for example CtypeOfEntity from
        /// fatcaEntityType and btaxidentificationnoissuecountry from
        /// TaxIdentificationNoIssueCountry, and adds country of liability and three pct fields.
        /// Looking up a DataRow column by name falls back to a case-insensitive match, so casing
        /// differences such as CcrsApplicableSpecify still find their column.
        /// </summary>
        private List<FatcaDetailsISC> ToFatcaDetailsIsicList(DataTable vreadsingledt)
        {
            List<FatcaDetailsISC> result = new List<FatcaDetailsISC>();
            // Gives the conditional below a DateTime? branch, so a database null in
            // PctFundedByDebt becomes null. A non-null value is read with Field<DateTime>, which
            // throws InvalidCastException if the column holds another type.
            DateTime? dbNull = null;
            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new FatcaDetailsISC
                    {
                        CtypeOfEntity = BLLConverter.GetString(currentRow, "fatcaEntityType"),
                        CcrsapplicableSpecify = BLLConverter.GetString(currentRow, "CcrsApplicableSpecify"),
                        fatcaapplicable = BLLConverter.GetString(currentRow, "fatcaApplicable"),
                        BTaxresident = BLLConverter.GetString(currentRow, "BTaxresident"),
                        btaxidentificationnoissuecountry = BLLConverter.GetString(currentRow, "TaxIdentificationNoIssueCountry"),
                        BTinOrEquivalentidunavailable = BLLConverter.GetString(currentRow, "BTinOrEquivalentIdunavailable"),
                        CtypeOfEntitySpecifyOther = BLLConverter.GetString(currentRow, "CTypeOfEntitySpecifyOther"),
                        BIsHaveCertificateOfIncorporation = BLLConverter.GetString(currentRow, "bhavecertificateofincorporation"),
                        BIsUBO = BLLConverter.GetString(currentRow, "BIsUBO"),
                        CCountryOfLiability = BLLConverter.GetString(currentRow, "CCountryOfLiability"),
                        CPctFundedByDebt = currentRow.IsNull("PctFundedByDebt") ? dbNull : currentRow.Field<DateTime>("PctFundedByDebt"),
                        PctENIVlessFdt90Days = BLLConverter.GetString(currentRow, "pctENIVlessFdt90Days"),
                        PctPmntFdt90DaysAgcChngInCtrPrsn = BLLConverter.GetString(currentRow, "pctPmntFdt90DaysAgcChngInCtrPrsn"),
                        PctPmntFdt90DaysCtryLialty = BLLConverter.GetString(currentRow, "pctPmntFdt90DaysCtryLialty")
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Builds one second-holder FATCA item per row. The two document-upload flags come from the
        /// unprefixed IsUBODocUploaded and CertificateOfIncorporationDocUploaded columns, and the
        /// schedule and old-document flags come from columns that carry their property names.
        /// </summary>
        private List<SecondHolderFatcaDetailsSC> ToSecondHolderFatcaList(DataTable vreadsingledt)
        {
            List<SecondHolderFatcaDetailsSC> result = new List<SecondHolderFatcaDetailsSC>();
            DateTime? dbNull = null;

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new SecondHolderFatcaDetailsSC
                    {
                        CsecondholderCountryofBirth = BLLConverter.GetString(currentRow, "csecondholderCountryofBirth"),
                        CcrsapplicableSpecify = BLLConverter.GetString(currentRow, "CcrsapplicableSpecify"),
                        fatcaapplicable = BLLConverter.GetString(currentRow, "fatcaapplicable"),
                        BTaxresident = BLLConverter.GetString(currentRow, "btaxresident"),
                        btaxidentificationnoissuecountry = BLLConverter.GetString(currentRow, "btaxidentificationnoissuecountry"),
                        BTinOrEquivalentidunavailable = BLLConverter.GetString(currentRow, "BTinOrEquivalentidunavailable"),
                        CsecondOrthirdholder = BLLConverter.GetString(currentRow, "CsecondOrthirdholder"),
                        CsecondholderST = BLLConverter.GetString(currentRow, "csecondholderST"),
                        BDocsSubmittedAsPerSestionOfSchedule3PartB = BLLConverter.GetString(currentRow, "BDocsSubmittedAsPerSestionOfSchedule3PartB"),
                        BWhetherOldDocsAcceptedPriorToApr302012 = BLLConverter.GetString(currentRow, "BWhetherOldDocsAcceptedPriorToApr302012"),
                        CIsUBODocUploaded = BLLConverter.GetString(currentRow, "IsUBODocUploaded"),
                        CCertificateOfIncorporationDocUploaded = BLLConverter.GetString(currentRow, "CertificateOfIncorporationDocUploaded"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Builds one third-holder FATCA item per row. CHolderType comes from thirdholderType, and
        /// the schedule, old-document and POA-holder flags come from th_-prefixed columns. The UBO
        /// and incorporation upload flags read the same unprefixed columns as the second-holder
        /// mapping, so both holders' rows must carry those columns.
        /// </summary>
        private List<ThirdHolderFatcaDetailsSC> ToThirdHolderFatcaList(DataTable vreadsingledt)
        {
            List<ThirdHolderFatcaDetailsSC> result = new List<ThirdHolderFatcaDetailsSC>();
            DateTime? dbNull = null;

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new ThirdHolderFatcaDetailsSC
                    {
                        CHolderType = BLLConverter.GetString(currentRow, "thirdholderType"),
                        CThirdholderCountryofBirth = BLLConverter.GetString(currentRow, "cthirdholderCountryofBirth"),
                        CcrsapplicableSpecify = BLLConverter.GetString(currentRow, "CcrsapplicableSpecify"),
                        fatcaapplicable = BLLConverter.GetString(currentRow, "fatcaapplicable"),
                        BTaxresident = BLLConverter.GetString(currentRow, "BTaxresident"),
                        btaxidentificationnoissuecountry = BLLConverter.GetString(currentRow, "btaxidentificationnoissuecountry"),
                        BTinOrEquivalentidunavailable = BLLConverter.GetString(currentRow, "BTinOrEquivalentidunavailable"),
                        CsecondOrthirdholder = BLLConverter.GetString(currentRow, "CsecondOrthirdholder"),
                        CthirdholderST = BLLConverter.GetString(currentRow, "cthirdholderST"),
                        BDocsSubmittedAsPerSestionOfSchedule3PartB = BLLConverter.GetString(currentRow, "th_BDocsSubmittedAsPerSestionOfSchedule3PartB"),
                        BWhetherOldDocsAcceptedPriorToApr302012 = BLLConverter.GetString(currentRow, "th_BWhetherOldDocsAcceptedPriorToApr302012"),
                        BSubmittedHoldersDecAckDuebyPOAHolder = BLLConverter.GetString(currentRow, "th_BSubmittedHoldersDecAckDuebyPOAHolder"),
                        CIsUBODocUploaded = BLLConverter.GetString(currentRow, "IsUBODocUploaded"),
                        CCertificateOfIncorporationDocUploaded = BLLConverter.GetString(currentRow, "CertificateOfIncorporationDocUploaded"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Maps local ISIC rows to getISICLocalSC. Unlike the global list, each item also carries
        /// cTypeEntity, and the property names are lower-case, as in cisiccode.
        /// </summary>
        private List<getISICLocalSC> ToIsicLocalList(DataTable vreadsingledt)
        {
            List<getISICLocalSC> result = new List<getISICLocalSC>();

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new getISICLocalSC
                    {
                        cisiccode = BLLConverter.GetString(currentRow, "cisiccode"),
                        cisicdesc = BLLConverter.GetString(currentRow, "cisicdesc"),
                        cisicratingcode = BLLConverter.GetString(currentRow, "cisicratingcode"),
                        nriskfactor = BLLConverter.GetString(currentRow, "nriskfactor"),
                        IConstCode = BLLConverter.GetString(currentRow, "IConstCode"),
                        IConsDesc = BLLConverter.GetString(currentRow, "IConsDesc"),
                        cTypeEntity = BLLConverter.GetString(currentRow, "cTypeEntity"),
                    }).ToList();
            }

            return result;
        }
        /// <summary>
        /// Maps holder-type rows to code and description pairs (cTypeEntity and cTypeDesc). A null
        /// table gives an empty list.
        /// </summary>
        private List<getHolderTypeSC> ToHolderTypeList(DataTable vreadsingledt)
        {
            List<getHolderTypeSC> result = new List<getHolderTypeSC>();

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new getHolderTypeSC
                    {
                        cTypeEntity = BLLConverter.GetString(currentRow, "cTypeEntity"),
                        cTypeDesc = BLLConverter.GetString(currentRow, "cTypeDesc"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Maps global ISIC rows to getISICGlobalSC. Its property names start with a capital letter
        /// (CisicCode, Nriskfactor) and it has no entity-type field, so it is not interchangeable
        /// with getISICLocalSC.
        /// </summary>
        private List<getISICGlobalSC> ToIsicGlobalList(DataTable vreadsingledt)
        {
            List<getISICGlobalSC> result = new List<getISICGlobalSC>();

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new getISICGlobalSC
                    {
                        CisicCode = BLLConverter.GetString(currentRow, "CisicCode"),
                        CisicDesc = BLLConverter.GetString(currentRow, "CisicDesc"),
                        CisicRating = BLLConverter.GetString(currentRow, "CisicRating"),
                        Nriskfactor = BLLConverter.GetString(currentRow, "Nriskfactor"),
                        IConstCode = BLLConverter.GetString(currentRow, "IConstCode"),
                        IConsDesc = BLLConverter.GetString(currentRow, "IConsDesc"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Flattens each non-individual FATCA row into sixteen text properties, pairing codes with
        /// their descriptions (offshore holder type, ISIC, non-financial FATCA entity type and ISIC
        /// rating) plus typologies, risk factor and third-holder details.
        /// </summary>
        private List<NonIndFatcaDetailsSC> ToNonIndFatcaList(DataTable vreadsingledt)
        {
            List<NonIndFatcaDetailsSC> result = new List<NonIndFatcaDetailsSC>();

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new NonIndFatcaDetailsSC
                    {
                        CctrsactspecOther = BLLConverter.GetString(currentRow, "CctrsactspecOther"),
                        CctrsactspecOtherDesc = BLLConverter.GetString(currentRow, "CctrsactspecOtherDesc"),
                        CaccHolderTypeOffshore = BLLConverter.GetString(currentRow, "CaccHolderTypeOffshore"),
                        CaccHolderTypeOffshoreDesc = BLLConverter.GetString(currentRow, "CaccHolderTypeOffshoreDesc"),
                        CisicCode = BLLConverter.GetString(currentRow, "CisicCode"),
                        CisicDesc = BLLConverter.GetString(currentRow, "CisicDesc"),
                        Ctypologies = BLLConverter.GetString(currentRow, "Ctypologies"),
                        CctrsactspecOth_Others = BLLConverter.GetString(currentRow, "CctrsactspecOth_Others"),
                        CnonfinFatcaEntType = BLLConverter.GetString(currentRow, "CnonfinFatcaEntType"),
                        CnonfinFatcaEntTypeDesc = BLLConverter.GetString(currentRow, "CnonfinFatcaEntTypeDesc"),
                        CnfRiskFactor = BLLConverter.GetString(currentRow, "CnfRiskFactor"),
                        Cbbfpreg = BLLConverter.GetString(currentRow, "Cbbfpreg"),
                        Cbbfpregfor = BLLConverter.GetString(currentRow, "Cbbfpregfor"),
                        CisicRating = BLLConverter.GetString(currentRow, "CisicRating"),
                        CisicDescRating = BLLConverter.GetString(currentRow, "CisicDescRating"),
                        Cthirdholderdetails = BLLConverter.GetString(currentRow, "Cthirdholderdetails"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Maps rows holding the BTAX, DPTYPE and CLIPWARNING columns into ChargeLabelPair items,
        /// one per row.
        /// </summary>
        private List<ChargeLabelPair> ToTblldList(DataTable vreadsingledt)
        {
            List<ChargeLabelPair> result = new List<ChargeLabelPair>();

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new ChargeLabelPair
                    {
                        BTAX = BLLConverter.GetString(currentRow, "BTAX"),
                        DPTYPE = BLLConverter.GetString(currentRow, "DPTYPE"),
                        CLIPWARNING = BLLConverter.GetString(currentRow, "CLIPWARNING"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Maps KRA status rows into pairs of vKYC and vStatus strings.
        /// </summary>
        private List<getKRAStatusSC> ToKraStatusList(DataTable vreadsingledt)
        {
            List<getKRAStatusSC> result = new List<getKRAStatusSC>();

            if (vreadsingledt != null)
            {
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new getKRAStatusSC
                    {
                        vKYC = BLLConverter.GetString(currentRow, "vKYC"),
                        vStatus = BLLConverter.GetString(currentRow, "vStatus"),
                    }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Asks the DAL about vDuplicateValue for the category vCheckFor and reports only whether a
        /// table came back. It returns "dtblNull" when the DAL gave null and an empty string
        /// otherwise. Rows in a returned table are never read, so an empty table and a populated
        /// one give the same answer.
        /// </summary>
        public string CheckVolBrokCode(string vDuplicateValue, string vCheckFor)
        {
            string llRecordExists = string.Empty;

            DataTable dtbl = null;

            // Replaces the shared clientInfoDal with a new instance bound to the current user
            // before the query.
            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);

            dtbl = clientInfoDal.CheckVolBrokCode(vDuplicateValue, vCheckFor);

            if (dtbl == null)
            {
                llRecordExists = "dtblNull";
                return llRecordExists;
            }

            return llRecordExists;
        }

        /// <summary>
        /// Returns the guardian rows of one client as a compressed package. It sets tcClientName
        /// from ccltname in the first row of the client lookup, or leaves it empty when no table or
        /// no row comes back. Clientcode is passed by ref, but the shown code only reads it.
        /// </summary>
        public clsZipFile GetClientGuardianDetails(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            List<ListContainer> lstContainer = new List<ListContainer>();
            String llOpenDbf = String.Empty;
            String llClosedbf = string.Empty;
            String llClientCode = string.Empty;
            // An out parameter must be assigned on every path, so it starts empty before any
            // lookup can fail.
            tcClientName = String.Empty;
            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            // This lookup runs before the try block, so an exception here leaves the method
            // without running the finally cleanup.
            DataTable dtbl = clientInfoDal.getClientCode(Clientcode);
            try
            {
                if (dtbl != null)
                {
                    if (dtbl.Rows.Count > 0)
                    {
                        tcClientName = dtbl.Rows[0]["ccltname"].ToString();
                    }
                }

                // Resolves RecordNo and Clientcode into the open and closed table names and the
                // client code that the guardian query below needs. It must run first, because
                // those three values are its only inputs.
                LoadClientCodeDetails(RecordNo, Clientcode, out llOpenDbf, out llClosedbf, out llClientCode);

                // Checked once per call, so every row gets the same masking decision for phone, ID
                // proof number and e-mail.
                bool IsHaveUnmaskedrole = checkUnmaskedrole();
                // A second new DAL instance replaces the one used for the name lookup before the
                // guardian query.
                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);

                // dtbl now refers to the guardian table, and the finally block disposes this
                // table.
                dtbl = clientInfoDal.GetClientGuardianDetails(llOpenDbf, llClosedbf, llClientCode);
                List<Model.ClientguardianSC> mastercontainerTran = ToClientGuardianList(dtbl, IsHaveUnmaskedrole);

                // ExeByte turns the mapped list into bytes. These bytes become the single entry of
                // the container collection, and Execute builds the returned clsZipFile from that
                // collection.
                lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(mastercontainerTran, "") });

                Model.clsZipFile clszipfile = Compressor.Execute(lstContainer, true, false, "");
                return clszipfile;
            }
            catch (Exception ex)
            {
                // Passes the exception on to the caller, and the finally block still runs on the
                // way out.
                throw ex;
            }
            finally
            {
                // Runs after both success and failure. It disposes the container list and the
                // current table and releases the DAL. The clszipfile has already been built and is
                // returned unchanged.
                DisposeGenericList(ref lstContainer);
                DisposeDataTable(ref dtbl);
                ReleaseDal();
            }
        }

        /// <summary>
        /// Builds one guardian item per row. Field&lt;string&gt; gives null for a database null, so
        /// most text properties can be null. The exception is cgardnPin, which becomes an empty
        /// string. Without the unmask right (vVieweOrlus false) the phone, ID proof number and
        /// e-mail are masked, and a null one becomes an empty string.
        /// </summary>
        private List<ClientguardianSC> ToClientGuardianList(DataTable vreadsingledt, bool vVieweOrlus)
        {
            List<ClientguardianSC> result = new List<ClientguardianSC>();
            DateTime? dbNull = null;
            // A null table gives an empty list. The masking flag applies to every row alike.
            if (vreadsingledt != null)
            {
                // nsrno is read as a non-nullable Decimal, so a database null there throws
                // InvalidCastException. DOB uses a custom pattern: 5 March 2010 gives 05/03/2010,
                // where the slash is the current culture's date separator, and a null date becomes
                // an empty string. The masking helpers take the raw column value, and the class
                // comment above states their null behaviour.
                result = vreadsingledt.Rows.Cast<DataRow>().Select
                    (currentRow => new ClientguardianSC
                    {
                        Ccategoryname = currentRow.Field<string>("Ccategoryname"),
                        Cdescription = currentRow.Field<string>("Cdescription"),
                        Cgardnfirstple = currentRow.Field<string>("Cgardnfirstple"),
                        Cgardnlstple = currentRow.Field<string>("Cgardnlstple"),
                        Cgardnmidple = currentRow.Field<string>("Cgardnmidple"),
                        Cname = currentRow.Field<string>("Cname"),
                        Pccltcode = currentRow.Field<string>("Pccltcode"),
                        cgardnAdd1 = currentRow.Field<string>("cgardnAdd1"),
                        cgardnAdd2 = currentRow.Field<string>("cgardnAdd2"),
                        cgardnAdd3 = currentRow.Field<string>("cgardnAdd3"),
                        cgardnCity = currentRow.Field<string>("cgardnCity"),
                        cgardnCountryCode = currentRow.Field<string>("cgardnCountryCode"),
                        cgardnGender = currentRow.Field<string>("cgardnGender"),
                        cgardnGendervalue = currentRow.Field<string>("cgardnGendervalue"),
                        cgardnNation = currentRow.Field<string>("cgardnNation"),
                        cgardnNationCode = currentRow.Field<string>("cgardnNationCode"),
                        cgardnPhone = vVieweOrlus ? currentRow.Field<string>("cgardnPhone") : bllBase.MaskMobileNumber(currentRow.Field<string>("cgardnPhone"), 1, 2),
                        cgardnPin = currentRow.IsNull("cgardnPin") ? string.Empty : currentRow.Field<string>("cgardnPin"),
                        cgardnradrssCountryCode = currentRow.Field<string>("cgardnradrssCountryCode"),
                        cgardnradAdd1 = currentRow.Field<string>("cgardnradAdd1"),
                        cgardnradAdd2 = currentRow.Field<string>("cgardnradAdd2"),
                        cgardnradAdd3 = currentRow.Field<string>("cgardnradAdd3"),
                        cgardnradCity = currentRow.Field<string>("cgardnradCity"),
                        cgardnradPin = currentRow.Field<string>("cgardnradPin"),
                        cgardnrsdntlStatus = currentRow.Field<string>("cgardnrsdntlStatus"),
                        cgardnrsdntlStatusValue = currentRow.Field<string>("cgardnrsdntlStatusValue"),
                        cidproofName = currentRow.Field<string>("cidproofName"),
                        cidproofcode = currentRow.Field<string>("cidproofcode"),
                        cidproofno = vVieweOrlus ? currentRow.Field<string>("cidproofno") : MaskValue(currentRow.Field<string>("cidproofno")),
                        nsrno = currentRow.Field<Decimal>("nsrno"),
                        cEmail = vVieweOrlus ? currentRow.Field<string>("cEmail") : bllBase.MaskEmailId(currentRow.Field<string>("cEmail")),
                        LotId = currentRow.Field<string>("LotId"),
                        DOB = string.Format("{0:dd/MM/yyyy}", currentRow.Field<DateTime?>("DOB")),
                        CWhetherTaxResident = currentRow.Field<string>("CWhetherTaxResident"),
                        BEnableResiEditOption = currentRow.Field<string>("BEnableResiEditOption"),
                    }).ToList();
            }

            return result;
        }
    }
}
