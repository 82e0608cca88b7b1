/*
 * Builds code-and-description lookup lists from DataTables returned by cliUccDetailsDALObj. Most
 * methods first ask bllClientDetails.Dependency for an object under a two-string key and return it
 * as is on a hit. On a miss they map the table row by row and store the new list under the same
 * key before returning it. getComOtherssDetails has no store step and reads the DAL on every call.
 * Each field takes String(dr[col], true) when its column exists and turns a null result into
 * AldeRiaConstant.NA, while an absent column gives NA or string.Empty depending on the method; the
 * dated tax-exemption overload adds a day string to its key and returns one record.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        /// <summary>
        /// getCityStateLookupSC
        /// </summary>
        public List<getCityStateLookupSC> getCityStateLookup()
        {
            // The empty list made here is replaced on both branches, so it is never what the
            // caller receives.
            List<getCityStateLookupSC> oGetCityStateByCCode = new List<getCityStateLookupSC>();
            // The key pair must match the one passed to SetValue below; a hit skips the database
            // read entirely.
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliDetails", "getCityStateLookupSC"))
            {
                // The as operator yields null when the stored object is not a
                // List<getCityStateLookupSC>, so such an entry reaches the caller as null rather
                // than as an exception.
                oGetCityStateByCCode = oDeps as List<getCityStateLookupSC>;
                return oGetCityStateByCCode;
            }
            else
            {
                // Reached only when GetValue reports nothing under the key; each DataRow becomes
                // one entry holding only Cstate, so count and order follow the table.
                DataTable dt = cliUccDetailsDALObj.getCityStateLookup();
                // A missing CSTATE column gives AldeRiaConstant.NA for every row, not an empty
                // string. A null conversion result also gives NA.
                oGetCityStateByCCode = dt.AsEnumerable().Select(dr => new getCityStateLookupSC
                {
                    Cstate = (dt.Columns.Contains("CSTATE")) ? String(dr["CSTATE"], true) ?? AldeRiaConstant.NA : AldeRiaConstant.NA
                }).ToList();

                // Stored before returning so a later call with the same pair takes the GetValue
                // branch; an empty table still produces and stores an empty list, not null.
                bllClientDetails.Dependency.SetValue(oGetCityStateByCCode, "CliDetails", "getCityStateLookupSC");
                return oGetCityStateByCCode;
            }
        }

        /// <summary>
        /// getCountryLookupSC
        /// </summary>
        public List<CountryLookupSC> getCountryLookup()
        {
            List<CountryLookupSC> oGetCountry = new List<CountryLookupSC>();
            // Country entries share the first key "CliDetails" with the city-state, nationality,
            // CRESISTATUS, exempt-category and occupation lists; only the second string keeps them
            // apart.
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliDetails", "getCountryLookupSC"))
            {
                oGetCountry = oDeps as List<CountryLookupSC>;
                return oGetCountry;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getCountryLookup();
                // When a column is absent, the field is string.Empty. When the column exists but
                // the value converts to null, the field is AldeRiaConstant.NA. Callers can see
                // either value.
                oGetCountry = dt.AsEnumerable().Select(dr => new CountryLookupSC()
                {
                    CCOUNTRYCODE = (dt.Columns.Contains("CCOUNTRYCODE")) ? String(dr["CCOUNTRYCODE"], true) ?? AldeRiaConstant.NA : string.Empty,
                    CCOUNTRYDESC = (dt.Columns.Contains("CCOUNTRYDESC")) ? String(dr["CCOUNTRYDESC"], true) ?? AldeRiaConstant.NA : string.Empty
                }).ToList();

                // Example: a table with only a CCOUNTRYCODE column and two rows gives two entries
                // whose CCOUNTRYDESC is string.Empty, and that list is what later hits return.
                bllClientDetails.Dependency.SetValue(oGetCountry, "CliDetails", "getCountryLookupSC");
                return oGetCountry;
            }
        }

        /// <summary>
        /// getNationalityDetailsSC
        /// </summary>
        public List<getNationality> getNationalityDetails()
        {
            List<getNationality> oGetNationality = new List<getNationality>();
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliDetails", "getNationality"))
            {
                oGetNationality = oDeps as List<getNationality>;
                return oGetNationality;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getNationalityDetails();
                // Same rule as the country list: a row whose CNATIONALITYDESC converts to null
                // gets NA, while a table lacking the column gives string.Empty on every row.
                oGetNationality = dt.AsEnumerable().Select(dr => new getNationality()
                {
                    CNATIONALITYCODE = (dt.Columns.Contains("CNATIONALITYCODE")) ? String(dr["CNATIONALITYCODE"], true) ?? AldeRiaConstant.NA : string.Empty,
                    CNATIONALITYDESC = (dt.Columns.Contains("CNATIONALITYDESC")) ? String(dr["CNATIONALITYDESC"], true) ?? AldeRiaConstant.NA : string.Empty
                }).ToList();

                bllClientDetails.Dependency.SetValue(oGetNationality, "CliDetails", "getNationality");
                return oGetNationality;
            }
        }

        /// <summary>
        /// Returns CRESISTATUS codes with CRESISTATUSDESC texts under "CliDetails"/"getResiStatus",
        /// calling cliUccDetailsDALObj only when GetValue finds nothing.
        /// </summary>
        public List<getResiStatus> getResiStatusDetails()
        {
            List<getResiStatus> oGetresistais = new List<getResiStatus>();
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliDetails", "getResiStatus"))
            {
                oGetresistais = oDeps as List<getResiStatus>;
                return oGetresistais;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getResiStatusDetails();
                // Columns.Contains is evaluated for each row inside the lambda, but its answer is
                // the same for every row because the table's columns do not change while mapping.
                oGetresistais = dt.AsEnumerable().Select(dr => new getResiStatus()
                {
                    CRESISTATUS = (dt.Columns.Contains("CRESISTATUS")) ? String(dr["CRESISTATUS"], true) ?? AldeRiaConstant.NA : string.Empty,
                    CRESISTATUSDESC = (dt.Columns.Contains("CRESISTATUSDESC")) ? String(dr["CRESISTATUSDESC"], true) ?? AldeRiaConstant.NA : string.Empty
                }).ToList();

                bllClientDetails.Dependency.SetValue(oGetresistais, "CliDetails", "getResiStatus");
                return oGetresistais;
            }
        }

        public List<getPanIDProof> getPanExemptDetails()
        {
            List<getPanIDProof> oGetPanExempt = new List<getPanIDProof>();
            // Uses its own first key "PanExpmpt", so this list is kept apart from
            // getPanExpmptCategory, which reads a different DAL method and stores under
            // "CliDetails".
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "PanExpmpt", "getPanIDProof"))
            {
                oGetPanExempt = oDeps as List<getPanIDProof>;
                return oGetPanExempt;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getPanExemptDetails();
                // Each row maps CPANEXEMPTIDPROOF and CPANEXEMPTIDDESC; a missing column gives
                // string.Empty, a null conversion gives NA.
                oGetPanExempt = dt.AsEnumerable().Select(dr => new getPanIDProof()
                {
                    CPANEXEMPTIDPROOF = (dt.Columns.Contains("CPANEXEMPTIDPROOF")) ? String(dr["CPANEXEMPTIDPROOF"], true) ?? AldeRiaConstant.NA : string.Empty,
                    CPANEXEMPTIDDESC = (dt.Columns.Contains("CPANEXEMPTIDDESC")) ? String(dr["CPANEXEMPTIDDESC"], true) ?? AldeRiaConstant.NA : string.Empty
                }).ToList();

                bllClientDetails.Dependency.SetValue(oGetPanExempt, "PanExpmpt", "getPanIDProof");
                return oGetPanExempt;
            }
        }

        public List<getNriIDProof> getNRIDetails()
        {
            List<getNriIDProof> oGetPanExempt = new List<getNriIDProof>();
            // The local is named oGetPanExempt but holds getNriIDProof rows, stored under
            // "NRICliDetails"/"getNriIDProof".
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "NRICliDetails", "getNriIDProof"))
            {
                oGetPanExempt = oDeps as List<getNriIDProof>;
                return oGetPanExempt;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getNRIDetails();
                // CNRIPROOF and CNRIPROOFDESC follow the same empty-versus-NA defaults as the
                // other code/description lists.
                oGetPanExempt = dt.AsEnumerable().Select(dr => new getNriIDProof()
                {
                    CNRIPROOF = (dt.Columns.Contains("CNRIPROOF")) ? String(dr["CNRIPROOF"], true) ?? AldeRiaConstant.NA : string.Empty,
                    CNRIPROOFDESC = (dt.Columns.Contains("CNRIPROOFDESC")) ? String(dr["CNRIPROOFDESC"], true) ?? AldeRiaConstant.NA : string.Empty
                }).ToList();

                bllClientDetails.Dependency.SetValue(oGetPanExempt, "NRICliDetails", "getNriIDProof");
                return oGetPanExempt;
            }
        }

        public List<getAddProof> getAddProofDetails()
        {
            List<getAddProof> oGetaddress = new List<getAddProof>();
            // Key pair "AdditionalProof"/"getAddProof" is used only by this method and its
            // SetValue call.
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "AdditionalProof", "getAddProof"))
            {
                oGetaddress = oDeps as List<getAddProof>;
                return oGetaddress;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getAddProofDetails();
                // Each row yields CMAINADDPROOFID and CMAINADDPROOFDESC with the same
                // empty-versus-NA defaults.
                oGetaddress = dt.AsEnumerable().Select(dr => new getAddProof()
                {
                    CMAINADDPROOFID = (dt.Columns.Contains("CMAINADDPROOFID")) ? String(dr["CMAINADDPROOFID"], true) ?? AldeRiaConstant.NA : string.Empty,
                    CMAINADDPROOFDESC = (dt.Columns.Contains("CMAINADDPROOFDESC")) ? String(dr["CMAINADDPROOFDESC"], true) ?? AldeRiaConstant.NA : string.Empty
                }).ToList();

                bllClientDetails.Dependency.SetValue(oGetaddress, "AdditionalProof", "getAddProof");
                return oGetaddress;
            }
        }

        /// <summary>
        /// Unlike the other list methods, there is no GetValue or SetValue step: every call runs
        /// the DAL query and maps a fresh list.
        /// </summary>
        public List<getCompanyOthers> getComOtherssDetails()
        {
            // This empty list is replaced by the mapped one before return, so an empty table
            // returns an empty list.
            List<getCompanyOthers> oGetaddress = new List<getCompanyOthers>();
            DataTable dt = cliUccDetailsDALObj.getComOtherssDetails();
            oGetaddress = dt.AsEnumerable().Select(dr => new getCompanyOthers()
            {
                CCOMPANYCODE = (dt.Columns.Contains("CCOMPANYCODE")) ? String(dr["CCOMPANYCODE"], true) ?? AldeRiaConstant.NA : string.Empty,
                CCOMPANYOTHERS = (dt.Columns.Contains("CCOMPANYOTHERS")) ? String(dr["CCOMPANYOTHERS"], true) ?? AldeRiaConstant.NA : string.Empty
            }).ToList();

            return oGetaddress;
        }

        /// <summary>
        /// getPanExpmptCategory
        /// </summary>
        public List<PanExpmptCategorySC> getPanExpmptCategory()
        {
            var oPanExpmptCategory = new List<PanExpmptCategorySC>();
            // Stored under "CliDetails" with second key "getPanExpmptCategory", separate from the
            // "PanExpmpt" entry read by getPanExemptDetails.
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliDetails", "getPanExpmptCategory"))
            {
                oPanExpmptCategory = oDeps as List<PanExpmptCategorySC>;
                return oPanExpmptCategory;
            }
            else
            {
                // The DAL method here is GetPanExpmptCategory, distinct from getPanExemptDetails,
                // and its rows carry CPANEXEMPTCODE and CPANEXEMPTDESC.
                DataTable dt = cliUccDetailsDALObj.GetPanExpmptCategory();
                oPanExpmptCategory = dt.AsEnumerable().Select(dr => new PanExpmptCategorySC()
                {
                    CPANEXEMPTCODE = (dt.Columns.Contains("CPANEXEMPTCODE")) ? String(dr["CPANEXEMPTCODE"], true) ?? AldeRiaConstant.NA : string.Empty,
                    CPANEXEMPTDESC = (dt.Columns.Contains("CPANEXEMPTDESC")) ? String(dr["CPANEXEMPTDESC"], true) ?? AldeRiaConstant.NA : string.Empty
                }).ToList();

                bllClientDetails.Dependency.SetValue(oPanExpmptCategory, "CliDetails", "getPanExpmptCategory");
                return oPanExpmptCategory;
            }
        }

        /// <summary>
        /// getOccupationDetailsSC
        /// </summary>
        public List<OccupationDetailsSC> getOccupationDetails()
        {
            List<OccupationDetailsSC> oGetCountry = new List<OccupationDetailsSC>();
            // The local is named oGetCountry but holds occupation rows; the key is
            // "CliDetails"/"getOccupationDetailsSC".
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliDetails", "getOccupationDetailsSC"))
            {
                oGetCountry = oDeps as List<OccupationDetailsSC>;
                return oGetCountry;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getOccupationDetails();
                oGetCountry = dt.AsEnumerable().Select(dr => new OccupationDetailsSC()
                {
                    COCCUPATIONCODE = (dt.Columns.Contains("COCCUPATIONCODE")) ? String(dr["COCCUPATIONCODE"], true) ?? AldeRiaConstant.NA : string.Empty,
                    COCCUPATIONDESC = (dt.Columns.Contains("COCCUPATIONDESC")) ? String(dr["COCCUPATIONDESC"], true) ?? AldeRiaConstant.NA : string.Empty
                }).ToList();

                bllClientDetails.Dependency.SetValue(oGetCountry, "CliDetails", "getOccupationDetailsSC");
                return oGetCountry;
            }
        }

        /// <summary>
        /// getSourceWealthSC
        /// </summary>
        public List<getSourceWealthSC> getSourceWealthDetails()
        {
            List<getSourceWealthSC> oGetSourceWealth = new List<getSourceWealthSC>();
            // Stored under "CliSourceWealth"/"getSourceWealth", a pair no other method here uses.
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliSourceWealth", "getSourceWealth"))
            {
                oGetSourceWealth = oDeps as List<getSourceWealthSC>;
                return oGetSourceWealth;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getSourceWealthDetails();
                // Both fields fall back to NA when a column is missing, unlike the lists that use
                // string.Empty; for example a table without CSWealth gives CSWealth = NA on every
                // row.
                oGetSourceWealth = dt.AsEnumerable().Select(dr => new getSourceWealthSC()
                {
                    CCode = (dt.Columns.Contains("CCode")) ? String(dr["CCode"], true) ?? AldeRiaConstant.NA : AldeRiaConstant.NA,
                    CSWealth = (dt.Columns.Contains("CSWealth")) ? String(dr["CSWealth"], true) ?? AldeRiaConstant.NA : AldeRiaConstant.NA
                }).ToList();

                bllClientDetails.Dependency.SetValue(oGetSourceWealth, "CliSourceWealth", "getSourceWealth");
                return oGetSourceWealth;
            }
        }

        /// <summary>
        /// getTaxExemptionSC
        /// </summary>
        public List<getTaxExemptionSC> getTaxExemptionDetails()
        {
            List<getTaxExemptionSC> oTaxExemption = new List<getTaxExemptionSC>();
            // The dated overload uses the same two strings but adds a date array; this form calls
            // GetValue without one.
            if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliTaxExemption", "getTaxExemption"))
            {
                oTaxExemption = oDeps as List<getTaxExemptionSC>;
                return oTaxExemption;
            }
            else
            {
                DataTable dt = cliUccDetailsDALObj.getTaxExemptionDetails();
                // Columns are looked up as CTAXCODE and CTAXDESCRIPTION and copied into CTaxCode
                // and CTaxDescription, with NA when a column is absent or a value converts to
                // null.
                oTaxExemption = dt.AsEnumerable().Select(dr => new getTaxExemptionSC()
                {
                    CTaxCode = (dt.Columns.Contains("CTAXCODE")) ? String(dr["CTAXCODE"], true) ?? AldeRiaConstant.NA : AldeRiaConstant.NA,
                    CTaxDescription = (dt.Columns.Contains("CTAXDESCRIPTION")) ? String(dr["CTAXDESCRIPTION"], true) ?? AldeRiaConstant.NA : AldeRiaConstant.NA
                }).ToList();

                bllClientDetails.Dependency.SetValue(oTaxExemption, "CliTaxExemption", "getTaxExemption");
                return oTaxExemption;
            }
        }

        /// <summary>
        /// getTaxExemptionSC
        /// </summary>
        public getTaxExemptionSC getTaxExemptionDetails(DateTime? dtDate)
        {
            // This instance is replaced on both branches, and on a miss it can become null.
            getTaxExemptionSC oTaxExemption = new getTaxExemptionSC();
            {
                // dtDate must have a value, since .Value on a null Nullable throws
                // InvalidOperationException before any lookup; only the day goes into the key, so
                // two times on the same day give the same string and share one entry.
                object[] oInArr = new object[] { dtDate.Value.ToString("yyyyMMdd") };
                // The extra array ties the lookup to that day string; a different day misses and
                // reads the DAL again.
                if (bllClientDetails.Dependency.GetValue(out object oDeps, "CliTaxExemption", "getTaxExemption", oInArr))
                {
                    // The as operator gives null if the stored object is not a getTaxExemptionSC.
                    oTaxExemption = oDeps as getTaxExemptionSC;
                    return oTaxExemption;
                }
                else
                {
                    // The DAL receives the original DateTime?, time part included, while the key
                    // uses only the formatted day.
                    DataTable dt = cliUccDetailsDALObj.getTaxExemptionDetails(dtDate);
                    // FirstOrDefault keeps only the first mapped row; any further rows are
                    // dropped, and an empty table yields null.
                    oTaxExemption = dt.AsEnumerable().Select(dr => new getTaxExemptionSC
                    {
                        CTaxCode = (dt.Columns.Contains("CTAXCODE")) ? String(dr["CTAXCODE"], true) ?? AldeRiaConstant.NA : AldeRiaConstant.NA,
                        CTaxDescription = (dt.Columns.Contains("CTAXDESCRIPTION")) ? String(dr["CTAXDESCRIPTION"], true) ?? AldeRiaConstant.NA : AldeRiaConstant.NA
                    }).FirstOrDefault();

                    // The single record, or null when no row matched, is stored under the key pair
                    // and the date it was read for.
                    bllClientDetails.Dependency.SetValue(oTaxExemption, "CliTaxExemption", "getTaxExemption", oInArr);
                    // Callers must handle a null return for a date whose table had no rows.
                    return oTaxExemption;
                }
            }
        }
    }
}
