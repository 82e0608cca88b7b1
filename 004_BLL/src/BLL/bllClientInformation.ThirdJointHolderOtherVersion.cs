/*
 * Reads a third joint holder's details for an account and the source-of-wealth lookup list from
 * the database, turning each DataTable row into a model object. Both methods open a daalFosystemDb
 * inside a using block, so the connection object is disposed however the method exits. Any
 * exception is logged and the caller receives an empty list rather than an error. For joint holder
 * rows, the PAN, email and mobile values are also given in masked form unless the current form
 * user appears in the configured administrator list.
 */
using BLL;
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Returns one ThirdJointHolderDetailsSC per row the data layer returns for c_acno, with
        /// masking chosen once per call from the caller's admin status.
        /// </summary>
        public List<ThirdJointHolderDetailsSC> GetThirdJointHolderDetails(string c_acno)
        {
            // Starts as an empty list so a failed query or mapping still returns an empty,
            // non-null list. ToList assigns only after every row maps, so a partly built list is
            // never returned.
            List<ThirdJointHolderDetailsSC> result = new List<ThirdJointHolderDetailsSC>();
            bool isAdmin = false;
            // Administrator rights are decided by the configured ADM_USERS value listing
            // m_sFormUserName as one of its entries. This is an exact match on a whole entry,
            // and an empty user name never counts as admin.
            if (!string.IsNullOrEmpty(m_sFormUserName) && (UtilityConfiguration.GetKeyValue(UtilityConfiguration.ConfigKeyList.ADM_USERS) ?? string.Empty).Split(new[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Contains(m_sFormUserName)) isAdmin = true;
            // Declared outside the try so the local mapping function below can test dt.Columns. It
            // is only read after the query has assigned it.
            DataTable dt = null;

            using (daalFosystemDb daal = new daalFosystemDb())
            {
                try
                {
                    // The whole result set is loaded here before any row is mapped.
                    dt = daal.GetThirdJointHolderDetails(c_acno);
                    // Each row goes through the local function, which reads this dt and the
                    // isAdmin flag captured from the enclosing method.
                    result = dt.AsEnumerable()
                        .Select(r => getThirdJointHolderDetailsSC(r)).ToList();
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so callers cannot tell an error
                    // apart from an account with no third holder.
                    Log.Error(ex);
                }
            }

            // The local function declared after this return is still callable above it; C# local
            // functions are scoped to the whole method body.
            return result;

            // Every column except the last two is checked with dt.Columns.Contains first. This
            // lets the mapping tolerate a result set that lacks some columns, giving defaults
            // instead of throwing.
            ThirdJointHolderDetailsSC getThirdJointHolderDetailsSC(DataRow r)
            {
                // Defaults are EMPTY for strings, null for dates and 0 for the pin number. A date
                // that converts to DateTime.MinValue also becomes null, so a row whose
                // DtThirdHolDob yields MinValue ends up with no birth date. The Masked fields (and
                // MasekdThirdHolEmail) hold the bllBase mask of the raw value for non-admins and
                // the raw value for admins. Gender passes through MapLegacyCode before the EMPTY
                // fallback. The two family-relation fields use BLLConverter.GetString on the row
                // directly, without a column check.
                return new ThirdJointHolderDetailsSC
                {
                    CThirdHolName = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolName) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolName]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolRelation = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolRelation) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolRelation]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    DtThirdHolDob = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.DtThirdHolDob) ? DateTime(r[Model.ThirdJointHolderDetailsSC.DB.DtThirdHolDob]) == System.DateTime.MinValue ? (DateTime?)null : DateTime(r[Model.ThirdJointHolderDetailsSC.DB.DtThirdHolDob]) : (DateTime?)null,
                    CThirdHolPanNo = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolPanNo) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolPanNo]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    MaskedThirdHolPanNo = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolPanNo) ? isAdmin == false ? bllBase.MaskPANNumber(bllBase.String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolPanNo]), 2, 3) ?? bllCommon.EMPTY : String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolPanNo]) : bllCommon.EMPTY,
                    CThirdHolPrefix = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolPrefix) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolPrefix]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolAdd1 = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolAdd1) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolAdd1]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolAdd2 = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolAdd2) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolAdd2]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolAdd3 = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolAdd3) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolAdd3]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolEmail = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolEmail) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolEmail]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    MasekdThirdHolEmail = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolEmail) ? isAdmin == false ? bllBase.MaskEmailId(bllBase.String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolEmail])) ?? bllCommon.EMPTY : String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolEmail]) : bllCommon.EMPTY,
                    CThirdHolCountry = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolCountry) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolCountry]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolState = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolState) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolState]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolCity = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolCity) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolCity]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    NThirdHolPinNo = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.NThirdHolPinNo) ? Int32(r[Model.ThirdJointHolderDetailsSC.DB.NThirdHolPinNo]) : 0,
                    CThirdHolTel1 = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolTel1) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolTel1]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolTel2 = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolTel2) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolTel2]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolTel3 = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolTel3) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolTel3]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolMobile = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolMobile) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolMobile]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    MaskedThirdHolMobile = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolMobile) ? isAdmin == false ? bllBase.MaskMobileNumber(bllBase.String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolMobile]), 1, 2) ?? bllCommon.EMPTY : String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolMobile]) : bllCommon.EMPTY,
                    CThirdHolFax = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolFax) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolFax]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolPager = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolPager) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolPager]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolGender = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolGender) ? MapLegacyCode(String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolGender])) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolNationality = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolNationality) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolNationality]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolMaritalStatus = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolMaritalStatus) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolMaritalStatus]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolPassportNo = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolPassportNo) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolPassportNo]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    CThirdHolIssuePlace = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolIssuePlace) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolIssuePlace]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    DtThirdHolIssueOn = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.DtThirdHolIssueOn) ? DateTime(r[Model.ThirdJointHolderDetailsSC.DB.DtThirdHolIssueOn]) == System.DateTime.MinValue ? (DateTime?)null : DateTime(r[Model.ThirdJointHolderDetailsSC.DB.DtThirdHolIssueOn]) : (DateTime?)null,
                    DtThirdHolExpiryDate = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.DtThirdHolExpiryDate) ? DateTime(r[Model.ThirdJointHolderDetailsSC.DB.DtThirdHolExpiryDate]) == System.DateTime.MinValue ? (DateTime?)null : DateTime(r[Model.ThirdJointHolderDetailsSC.DB.DtThirdHolExpiryDate]) : (DateTime?)null,
                    CThirdHolNationalityDesc = dt.Columns.Contains(Model.ThirdJointHolderDetailsSC.DB.CThirdHolNationalityDesc) ? String(r[Model.ThirdJointHolderDetailsSC.DB.CThirdHolNationalityDesc]) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                    cMobileFamilyrelanthirdholder = BLLConverter.GetString(r, Model.ThirdJointHolderDetailsSC.DB.cMobileFamilyrelanthirdholder),
                    cEmailFamilyrelnthirdholder= BLLConverter.GetString(r, Model.ThirdJointHolderDetailsSC.DB.cEmailFamilyrelnthirdholder),
                };
            }
        }
        /// <summary>
        /// Loads the source-of-wealth lookup entries as code and description pairs, or an empty
        /// list if the query or mapping fails.
        /// </summary>
        public List<getSourceWealthSC> getSourceWealth()
        {
            using (daalFosystemDb daal = new daalFosystemDb())
            {
                try
                {
                    // Here dt is local because the mapping lambda below is the only other place
                    // that reads it.
                    DataTable dt = daal.getSourceWealth();
                    // A column missing from the table gives EMPTY for that field, and so does a
                    // conversion that returns null. The conversion is called with an extra true
                    // argument, unlike the joint holder mapping.
                    List<getSourceWealthSC> result = dt.AsEnumerable()
                        .Select(r => new getSourceWealthSC
                        {
                            CCode = dt.Columns.Contains(getSourceWealthSC.DB.CCode) ? String(r[getSourceWealthSC.DB.CCode], true) ?? bllCommon.EMPTY : bllCommon.EMPTY,
                            CSWealth = dt.Columns.Contains(getSourceWealthSC.DB.CSWealth) ? String(r[getSourceWealthSC.DB.CSWealth], true) ?? bllCommon.EMPTY : bllCommon.EMPTY
                        }).ToList();
                    // Returning inside the using block still disposes daal before control reaches
                    // the caller.
                    return result;
                }
                catch (SqlException ex)
                {
                    // SQL failures are logged and produce an empty list, the same outcome as the
                    // general handler below.
                    Log.Error(ex);
                    return new List<getSourceWealthSC>();
                }
                catch (Exception ex)
                {
                    // Any other failure, including a null table from the data layer, is logged and
                    // also yields an empty list.
                    Log.Error(ex);
                    return new List<getSourceWealthSC>();
                }
            }
        }
    }
}
