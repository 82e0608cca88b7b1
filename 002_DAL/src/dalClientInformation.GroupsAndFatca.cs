/*
 * Returns reference-data tables, client, FATCA and central KYC detail tables, and duplicate-check
 * results. Each is a thin wrapper around a single call on clsClientInformation or on the shared
 * _oLD object. Every public method runs the same sequence. It fetches with _oLD, copies
 * _oLD.gcErrormessage into the lcErrorMsg field, and lets ErrorHelper judge that text. If
 * ErrorHelper judges it an error, the method throws it as a plain Exception; otherwise it returns
 * the result. Kill(_oLD) sits in a finally block in every method, so it runs once per call whether
 * the call returned or threw. Any later call on the same instance works with _oLD in whatever
 * state Kill leaves it.
 */
using System;
using System.Data;
using Model;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {





        /// <summary>
        /// Returns the dealer group table for one branch by handing cbranchcode, unchanged and
        /// unchecked for null or empty, to getDealerGroup. The caller gets the table that
        /// getDealerGroup returned, not the one constructed on the line below. If the error text is
        /// judged an error, no table is returned at all. lcErrorMsg still holds that text
        /// afterwards, because it is a field rather than a local.
        /// </summary>
        public DataTable DealerGroupDetail(string cbranchcode)
        {
            DataTable dtSubFamilyGroupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                // Here too _oLD is passed before the branch code.
                dtSubFamilyGroupData = loClientInformation.getDealerGroup(_oLD, cbranchcode);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                // The lookup and FATCA wrappers use HasErrorNoDet, while the duplicate checks,
                // InternalCode and CheckSubScripCode use HasError. Which texts each one treats as
                // an error is decided inside ErrorHelper, so swapping one for the other can change
                // which calls throw.
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtSubFamilyGroupData;
            }
            finally
            {
                // Runs on the normal return and also when the throw above fires, so _oLD is always
                // handed to Kill before control leaves the method.
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Same flow as DealerGroupDetail, but the table comes from getRealFamilyGroup. The branch
        /// code again follows _oLD in the argument list and is passed through without validation.
        /// </summary>
        public DataTable RealFamilyGroupDetail(string cbranchcode)
        {
            DataTable dtSubFamilyGroupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                // Here too _oLD is passed before the branch code.
                dtSubFamilyGroupData = loClientInformation.getRealFamilyGroup(_oLD, cbranchcode);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                // The message is read from the same _oLD that getRealFamilyGroup was given, right
                // after the fetch and before Kill runs in the finally block.
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtSubFamilyGroupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Fetches the Team Dealer Lookup
        /// </summary>
        public DataTable TeamLeaderGroupDetail()
        {
            DataTable dtTeamDealerGroupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                // Unlike most members here, this fetch is called directly on _oLD and passes _oLD
                // again as the last argument, so one object is both receiver and parameter. The
                // fixed arguments 1, 1 and three empty strings are repeated literally in
                // IntroducerGroupDetail and RelationshipGroupDetail, so changing them here leaves
                // those two unchanged.
                dtTeamDealerGroupData = _oLD.getTeamleadermaster(1, 1, "", "", "", _oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtTeamDealerGroupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Takes no input: the table comes from getSourceWealthLookup, and the only argument is
        /// _oLD.
        /// </summary>
        public DataTable SourceWealthDetails()
        {
            DataTable dtSourceWealthData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtSourceWealthData = loClientInformation.getSourceWealthLookup(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                // Reached only when HasErrorNoDet found no error in the text that
                // getSourceWealthLookup left on _oLD.
                return dtSourceWealthData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Tax exemption code table fetched with only _oLD. An error in gcErrormessage aborts
        /// before the return, and Kill still runs.
        /// </summary>
        public DataTable TaxExemptionDetails()
        {
            DataTable dtTaxExemptionData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtTaxExemptionData = loClientInformation.getTaxExemptionCodeLookup(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtTaxExemptionData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Same call shape as TeamLeaderGroupDetail: the fetch is made on _oLD itself, with the
        /// same fixed arguments and _oLD passed last.
        /// </summary>
        public DataTable IntroducerGroupDetail()
        {

            DataTable dtIntroducerGroupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtIntroducerGroupData = _oLD.getIntroducermaster(1, 1, "", "", "", _oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtIntroducerGroupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        public DataTable RelationshipGroupDetail()
        {

            DataTable dtRelationshipGroupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                // Uses the same literal arguments as the team leader and introducer fetches. Each
                // copy stands alone, so editing one does not change the others.
                dtRelationshipGroupData = _oLD.getRelationshipmaster(1, 1, "", "", "", _oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtRelationshipGroupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Parameterless wrapper over getPoaCategoryGroup. The returned table is passed back as
        /// received, with no filtering or reshaping here.
        /// </summary>
        public DataTable PoacategoryGroupDetail()
        {
            DataTable dtPoacategoryGroupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtPoacategoryGroupData = loClientInformation.getPoaCategoryGroup(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtPoacategoryGroupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Parameterless wrapper over getInvestorGroup, checked with HasErrorNoDet like the other
        /// lookups.
        /// </summary>
        public DataTable InvestorGroupDetail()
        {
            DataTable dtInvestorGroupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtInvestorGroupData = loClientInformation.getInvestorGroup(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtInvestorGroupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Returns the reference master table from getReferenceMaster. It follows the same
        /// error-to-exception rule as the other lookups.
        /// </summary>
        public DataTable GetReferenceMasterDetail()
        {
            DataTable dtReferenceMasterData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtReferenceMasterData = loClientInformation.getReferenceMaster(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtReferenceMasterData;

            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Risk profile master from getRiskProfileMaster. Only _oLD is passed, so nothing in this
        /// wrapper narrows the result.
        /// </summary>
        public DataTable GetRiskProfileMaster()
        {
            DataTable dtRiskProfileMaster = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtRiskProfileMaster = loClientInformation.getRiskProfileMaster(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtRiskProfileMaster;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// AML profile master from getAmlProfileMaster. It has the same shape as
        /// GetRiskProfileMaster but calls a separate method, so changes to one do not carry over to
        /// the other.
        /// </summary>
        public DataTable GetAmlProfileMaster()
        {
            DataTable dtAmlProfileMaster = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtAmlProfileMaster = loClientInformation.getAmlProfileMaster(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtAmlProfileMaster;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// The wrapper and the clsClientInformation method it calls share the name
        /// Getclispctemplatemast. Only _oLD is passed.
        /// </summary>
        public DataTable Getclispctemplatemast()
        {
            DataTable dtclispctemplateMaster = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtclispctemplateMaster = loClientInformation.Getclispctemplatemast(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtclispctemplateMaster;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Returns whatever GetNomineeauthmode yields for _oLD. An error text judged by
        /// HasErrorNoDet turns into an Exception before the return.
        /// </summary>
        public DataTable GetNomineeauthmode()
        {
            DataTable dtNomineeauthmodeMaster = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtNomineeauthmodeMaster = loClientInformation.GetNomineeauthmode(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtNomineeauthmodeMaster;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Returns the table from getSubCategoryCommodity unchanged. The local variable's name does
        /// not affect what is fetched.
        /// </summary>
        public DataTable GetSubCategoryCommodity()
        {
            DataTable dtIncomeCommodityMaster = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtIncomeCommodityMaster = loClientInformation.getSubCategoryCommodity(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtIncomeCommodityMaster;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Income grid master from getIncomeGridMaster, following the same fetch, check, return and
        /// Kill order as the other lookups.
        /// </summary>
        public DataTable GetIncomeGridMaster()
        {
            DataTable dtIncomeGridMaster = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtIncomeGridMaster = loClientInformation.getIncomeGridMaster(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtIncomeGridMaster;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Returns demat rows for one client. ClientCode and the DPDetailsSC object go to
        /// getDematDetails ahead of _oLD, the reverse of DealerGroupDetail's order. dtDemat is
        /// returned only after the error check passes, so a caller never sees its initial null.
        /// </summary>
        public DataTable getDematDetails(string ClientCode, DPDetailsSC listDpDetails)
        {
            DataTable dtDemat = null;
            try
            {
                dtDemat = new DataTable();
                clsClientInformation loClientInformation = new clsClientInformation();
                dtDemat = loClientInformation.getDematDetails(ClientCode, listDpDetails, _oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtDemat;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Passes the client code and terminal code, in that order and before _oLD, to
        /// CheckDuplicateCode. The rows are returned without inspection, so the caller decides from
        /// them whether a duplicate exists.
        /// </summary>
        public DataTable getDuplicateCode(string ClientCode, string TerminalCode)
        {
            DataTable dtDuplicate = null;
            try
            {
                dtDuplicate = new DataTable();
                clsClientInformation loClientInformation = new clsClientInformation();
                dtDuplicate = loClientInformation.CheckDuplicateCode(ClientCode, TerminalCode, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                // HasError, not HasErrorNoDet, decides here whether the message becomes an
                // exception.
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtDuplicate;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// Looks up a PAN after upper-casing it, so the fetch always receives the upper-cased form.
        /// </summary>
        public DataTable CheckDuplicatePanCard(string PanCardNo)
        {
            DataTable dtDuplicate = null;
            try
            {
                dtDuplicate = new DataTable();
                clsClientInformation loClientInformation = new clsClientInformation();
                // ToUpper uses the current culture and runs before the fetch, so "ab12c" is looked
                // up as "AB12C". A null PanCardNo throws NullReferenceException at this point,
                // before any fetch, and the finally block still calls Kill.
                dtDuplicate = loClientInformation.CheckDuplicatePanCard(PanCardNo.ToUpper(), _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtDuplicate;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Unlike the PAN check, the mobile number is passed with no case or whitespace change. "
        /// 98" and "98" therefore reach CheckDuplicateMobile as different values.
        /// </summary>
        public DataTable CheckDuplicateMobileNo(string vMobileNo)
        {
            DataTable dtDuplicate = null;
            try
            {
                dtDuplicate = new DataTable();
                clsClientInformation loClientInformation = new clsClientInformation();
                dtDuplicate = loClientInformation.CheckDuplicateMobile(vMobileNo, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtDuplicate;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// The email address is passed as given, with no ToUpper as in the PAN check. Any
        /// case-insensitive matching of "A@x" against "a@x" would have to happen inside
        /// CheckDuplicateEmail.
        /// </summary>
        public DataTable CheckDuplicateEmailID(string vEmailID)
        {
            DataTable dtDuplicate = null;
            try
            {
                dtDuplicate = new DataTable();
                clsClientInformation loClientInformation = new clsClientInformation();
                dtDuplicate = loClientInformation.CheckDuplicateEmail(vEmailID, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtDuplicate;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Returns the internal code for a user action and client code, or null when there is none
        /// to report.
        /// </summary>
        public string InternalCode(string UserAction, string clientcode)
        {
            string vInternalCode = string.Empty;
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                // Unlike the other members of this class, this call takes
                // _oLD first and the two strings after it.
                vInternalCode = loClientInformation.GetInternalCode(_oLD, UserAction, clientcode);
                lcErrorMsg = _oLD.gcErrormessage;
                // A message judged an error by HasError throws here, before the blank-to-null rule
                // below is applied.
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                // Null, empty and whitespace-only results all become null, so "" and "   " both
                // come back as null. A code such as " K1 " is returned unchanged, spaces included.
                return string.IsNullOrWhiteSpace(vInternalCode) ? null : vInternalCode;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Returns FATCA rows for a client in a branch. Client code and branch code go to
        /// getFatcadetails ahead of _oLD.
        /// </summary>
        public DataTable FatcaDetails(string ccliencode, string cbranchcode)
        {
            DataSet dsFatacData = new DataSet();
            DataTable dtFatacData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                // The table returned here is the one handed back to the caller once the error
                // check passes.
                dtFatacData = loClientInformation.getFatcadetails(ccliencode, cbranchcode, _oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtFatacData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Same flow as FatcaDetails, but through getFatcadetailsI. The two wrappers call separate
        /// clsClientInformation methods, so changing one leaves the other's result untouched.
        /// </summary>
        public DataTable FatcaDetailsI(string ccliencode, string cbranchcode)
        {
            DataSet dsFatacData = new DataSet();
            DataTable dtFatacData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtFatacData = loClientInformation.getFatcadetailsI(ccliencode, cbranchcode, _oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtFatacData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// FATCA rows for the second holder. The arguments are in the same order as FatcaDetails,
        /// and HasErrorNoDet governs whether the message throws.
        /// </summary>
        public DataTable SecondHolderFatcaDetails(string ccliencode, string cbranchcode)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dt = loClientInformation.getSecondHolderFatcadetails(ccliencode, cbranchcode, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Third-holder counterpart of SecondHolderFatcaDetails, with identical argument order and
        /// error handling.
        /// </summary>
        public DataTable ThirdHolderFatcaDetails(string ccliencode, string cbranchcode)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dt = loClientInformation.getThirdHolderFatcadetails(ccliencode, cbranchcode, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Local ISIC lookup table, fetched with only _oLD.
        /// </summary>
        public DataTable ISICLocalDetails()
        {
            DataTable dtISICLocalLookupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtISICLocalLookupData = loClientInformation.getLocalISICLookup(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtISICLocalLookupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Global ISIC lookup table. It mirrors ISICLocalDetails but calls getGlobalISICLookup.
        /// </summary>
        public DataTable ISICGlobalDetails()
        {
            DataTable dtISICGlobalLookupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtISICGlobalLookupData = loClientInformation.getGlobalISICLookup(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtISICGlobalLookupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// FATCA rows through getNonIndFatcadetails. It takes the same client and branch arguments,
        /// in the same order, as the other FATCA wrappers.
        /// </summary>
        public DataTable NonIndFatcaDetails(string ccliencode, string cbranchcode)
        {
            DataSet dsFatacData = new DataSet();
            DataTable dtFatacData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtFatacData = loClientInformation.getNonIndFatcadetails(ccliencode, cbranchcode, _oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtFatacData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Holder type lookup, fetched with only _oLD and checked with HasErrorNoDet.
        /// </summary>
        public DataTable HolderTypeLooupDetail()
        {
            DataTable dtHolderTypeLookupData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtHolderTypeLookupData = loClientInformation.getHolderTypeLookup(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtHolderTypeLookupData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Central KYC rows for a client in a branch. The two strings precede _oLD, as in the FATCA
        /// wrappers.
        /// </summary>
        public DataTable CentralKycDetail(string ccliencode, string cbranchcode)
        {
            DataSet dsCentralData = new DataSet();
            DataTable dtCentralData = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtCentralData = loClientInformation.getCentralKycDetails(ccliencode, cbranchcode, _oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                // Returned only after the message on _oLD passed HasErrorNoDet. Kill then runs in
                // the finally block before control reaches the caller.
                return dtCentralData;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Only _oLD is passed to GetUserDefaultDP, so nothing in this wrapper chooses which user's
        /// default is read.
        /// </summary>
        public DataTable GetUserDefaultDP()
        {
            DataTable dtUserDefaultDP = new DataTable();
            try
            {
                clsClientInformation loClientInformation = new clsClientInformation();
                dtUserDefaultDP = loClientInformation.GetUserDefaultDP(_oLD);
                // We should check Error!!
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtUserDefaultDP;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Checks a subscription code by passing it unchanged, with no upper-casing, to
        /// CheckSubScriptionCode.
        /// </summary>
        public DataTable CheckSubScripCode(string SubScriptionCode)
        {
            DataTable dtDuplicate = null;
            try
            {
                dtDuplicate = new DataTable();
                clsClientInformation loClientInformation = new clsClientInformation();
                dtDuplicate = loClientInformation.CheckSubScriptionCode(SubScriptionCode, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                // Uses HasError, like the other duplicate checks, so the same message can throw
                // here yet not in a wrapper that uses HasErrorNoDet.
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtDuplicate;
            }
            finally
            {
                Kill(_oLD);
            }
        }


    }
}
