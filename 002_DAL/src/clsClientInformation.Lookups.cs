/*
 * Exposes one public reader per client-master stored procedure, each a single call into the
 * private Lookup or Lookupset helpers. Every call passes the procedure's name and a flat list of
 * alternating parameter names and values. Lookupset refuses to run unless gcConn is Open, then
 * runs the procedure through Ld_Procedure. It hands back the DataSet only when gcErrormessage
 * afterwards equals gcProcedureDone. Lookup narrows that set to its first table, and
 * GetInternalCode narrows it further to one string. The ldclasslibrary instance is the only state
 * the methods share: it carries the connection in and the outcome message out.
 */
using System;
using System.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// The client master's look-ups and detail readers that dalClientInformation calls and no
    /// other piece holds. No file shows their tables, so each runs the stored procedure of its
    /// own name through the session's Ld_Procedure, its values passed by their parameter names.
    /// Same contract as the other pieces: the caller opens gcConn; the rows come back, or null
    /// with the reason left in gcErrormessage.
    /// </summary>
    public partial class clsClientInformation
    {
        /// <summary>
        /// Sends both codes together, so the procedure always receives the pair rather than either
        /// code alone. The array built here is {"ClientCode", ClientCode, "TerminalCode",
        /// TerminalCode}, with each name placed directly before its value.
        /// </summary>
        public DataTable CheckDuplicateCode(string ClientCode, string TerminalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "CheckDuplicateCode", "ClientCode", ClientCode, "TerminalCode", TerminalCode);
        }

        /// <summary>
        /// Like the other single-value checks that follow, this passes a two-item array of one name
        /// and one value. The value goes through exactly as given, with no trimming or validation
        /// here, so null or an empty string reaches the procedure unchanged.
        /// </summary>
        public DataTable CheckDuplicateEmail(string vEmailID, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "CheckDuplicateEmail", "vEmailID", vEmailID);
        }

        public DataTable CheckDuplicateMobile(string vMobileNo, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "CheckDuplicateMobile", "vMobileNo", vMobileNo);
        }

        public DataTable CheckDuplicatePanCard(string PanCardNo, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "CheckDuplicatePanCard", "PanCardNo", PanCardNo);
        }

        public DataTable CheckSubScriptionCode(string SubScriptionCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "CheckSubScriptionCode", "SubScriptionCode", SubScriptionCode);
        }

        /// <summary>
        /// vCheckFor travels beside mValue untouched, so which check the procedure performs for it
        /// is decided inside the procedure, not in this method.
        /// </summary>
        public DataTable CheckVolBrokCode(string mValue, string vCheckFor, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "CheckVolBrokCode", "mValue", mValue, "vCheckFor", vCheckFor);
        }

        /// <summary>
        /// Takes no parameters, so taParameters reaches Lookupset as an empty array and only the
        /// procedure name sets this call apart. The other parameterless master readers below behave
        /// the same way.
        /// </summary>
        public DataTable getAmlProfileMaster(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getAmlProfileMaster");
        }

        /// <summary>
        /// Keyed by client, branch and internal code. All three are strings placed into the object
        /// array, so a null argument is sent as a null element rather than being left out.
        /// </summary>
        public DataTable getBankDetails(string ccliencode, string cbranchcode, string cInternalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getBankDetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cInternalCode", cInternalCode);
        }

        /// <summary>
        /// Sends only the depository code; no client key is involved in this lookup.
        /// </summary>
        public DataTable getBenMaster(string cdpcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getBenMaster", "cdpcode", cdpcode);
        }

        public DataTable getBrokMast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getBrokMast");
        }

        /// <summary>
        /// The session comes fourth and UserAction last in the signature, yet UserAction is sent as
        /// the fourth name after cinternalcode. The signature order and the list order are
        /// independent because each value travels right after its own name.
        /// </summary>
        public DataTable getcarryforwardbrokdetail(string ccliencode, string cbranchcode, string cinternalcode, Ldcommon.ldclasslibrary loldclasslibrary, string UserAction)
        {
            return Lookup(loldclasslibrary, "getcarryforwardbrokdetail", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cinternalcode", cinternalcode, "UserAction", UserAction);
        }

        public DataTable getCarryForwardMast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getCarryForwardMast");
        }

        public DataTable getCentralKycDetails(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getCentralKycDetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        /// <summary>
        /// ChkCondition is an int, so it is boxed into the object array and reaches Ld_Procedure as
        /// an Int32, not as text.
        /// </summary>
        public DataTable getCityLookup(int ChkCondition, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getCityLookup", "ChkCondition", ChkCondition);
        }

        /// <summary>
        /// lcOption is forwarded beside Clientcode unchanged, so any branching on it happens inside
        /// the procedure.
        /// </summary>
        public DataTable getClientCodeNamedet(string Clientcode, string lcOption, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getClientCodeNamedet", "Clientcode", Clientcode, "lcOption", lcOption);
        }

        public DataTable getClientCodeTerminal(string TermCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getClientCodeTerminal", "TermCode", TermCode);
        }

        public DataTable getClientDetail(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getClientDetail");
        }

        public DataTable GetClientGuardianDetails(string ccliencode, string cbranchcode, string cInternalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "GetClientGuardianDetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cInternalCode", cInternalCode);
        }

        public DataTable Getclispctemplatemast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "Getclispctemplatemast");
        }

        /// <summary>
        /// Unlike most readers here, the session comes before cbranchcode in the signature. A call
        /// written in the other order fails to compile, because a string cannot bind to the
        /// ldclasslibrary parameter. getfamilymaster, getRealFamilyGroup and getSubFamilyGroup
        /// share this order.
        /// </summary>
        public DataTable getDealerGroup(Ldcommon.ldclasslibrary loldclasslibrary, string cbranchcode)
        {
            return Lookup(loldclasslibrary, "getDealerGroup", "cbranchcode", cbranchcode);
        }

        /// <summary>
        /// Same four-name shape as the carry-forward, levies and turnover detail readers: client,
        /// branch, internal code, then UserAction.
        /// </summary>
        public DataTable getdeliverybrokdetail(string ccliencode, string cbranchcode, string cinternalcode, Ldcommon.ldclasslibrary loldclasslibrary, string UserAction)
        {
            return Lookup(loldclasslibrary, "getdeliverybrokdetail", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cinternalcode", cinternalcode, "UserAction", UserAction);
        }

        public DataTable getDeliveryMast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getDeliveryMast");
        }

        /// <summary>
        /// Cdpid and Cdpcode are read from listDpDetails while the array is being built. A null
        /// listDpDetails therefore throws NullReferenceException here, before the connection state
        /// is checked. No other member of DPDetailsSC is sent.
        /// </summary>
        public DataTable getDematDetails(string ClientCode, DPDetailsSC listDpDetails, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getDematDetails", "ClientCode", ClientCode, "Cdpid", listDpDetails.Cdpid, "Cdpcode", listDpDetails.Cdpcode);
        }

        /// <summary>
        /// Sends two codes side by side; their relationship is left entirely to the procedure.
        /// </summary>
        public DataTable getDirectClCodedet(string maincode, string directcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getDirectClCodedet", "maincode", maincode, "directcode", directcode);
        }

        public DataTable getextrachargesdetail(string ccliencode, string cbranchcode, string cinternalcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getextrachargesdetail", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cinternalcode", cinternalcode);
        }

        public DataTable getExtraChargesMast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getExtraChargesMast");
        }

        public DataTable getextradetails(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getextradetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        public DataTable getextraleviesdetail(string ccliencode, string cbranchcode, string cinternalcode, Ldcommon.ldclasslibrary loldclasslibrary, string UserAction)
        {
            return Lookup(loldclasslibrary, "getextraleviesdetail", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cinternalcode", cinternalcode, "UserAction", UserAction);
        }

        public DataTable getfamilymaster(Ldcommon.ldclasslibrary loldclasslibrary, string cbranchcode)
        {
            return Lookup(loldclasslibrary, "getfamilymaster", "cbranchcode", cbranchcode);
        }

        public DataTable getFatcadetails(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getFatcadetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        /// <summary>
        /// Identical keys to getFatcadetails. The two readers differ only in the procedure name
        /// they run.
        /// </summary>
        public DataTable getFatcadetailsI(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getFatcadetailsI", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        public DataTable getFirmbehaviour(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getFirmbehaviour");
        }

        /// <summary>
        /// Shares its three-part key with getsecondholderdetail; only the procedure name tells them
        /// apart.
        /// </summary>
        public DataTable getfirstholderdetail(string ccliencode, string cbranchcode, string cInternalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getfirstholderdetail", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cInternalCode", cInternalCode);
        }

        /// <summary>
        /// The only reader that returns the whole DataSet instead of its first table, so every
        /// result set the procedure produces reaches the caller. CurrentRecord is nullable; when it
        /// has no value, a null element goes into the array in its place.
        /// </summary>
        public DataSet getGeneralInformation(int? CurrentRecord, string ccliencode, Ldcommon.ldclasslibrary loldclasslibrary, string tcCallingfrom)
        {
            return Lookupset(loldclasslibrary, "getGeneralInformation", "CurrentRecord", CurrentRecord, "ccliencode", ccliencode, "tcCallingfrom", tcCallingfrom);
        }

        public DataTable getGlobalISICLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getGlobalISICLookup");
        }

        public DataTable getGroupingDetails(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getGroupingDetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        public DataTable getHolderTypeLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getHolderTypeLookup");
        }

        public DataTable getIncomeGridMaster(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getIncomeGridMaster");
        }

        public string GetInternalCode(Ldcommon.ldclasslibrary loldclasslibrary, string UserAction, string clientcode)
        {
            // Runs the procedure through Lookup, so a closed connection or a failed run arrives
            // here as a null table.
            DataTable loDataTable = Lookup(loldclasslibrary, "GetInternalCode", "UserAction", UserAction, "clientcode", clientcode);
            // Reduces the result to a single value: the first column of the first row, converted
            // with Convert.ToString. Null is returned both on failure and when no rows came back.
            // In the no-rows case gcErrormessage still equals gcProcedureDone, which is the only
            // way a caller can tell the two apart. A DBNull cell comes back as an empty string,
            // not null. Extra rows and columns are ignored, so a first cell of 42 yields "42".
            return loDataTable == null || loDataTable.Rows.Count == 0 ? null : Convert.ToString(loDataTable.Rows[0][0]);
        }

        public DataTable getInvestorGroup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getInvestorGroup");
        }

        /// <summary>
        /// Sends the scrip code alone and returns whatever first table the procedure yields for it.
        /// </summary>
        public DataTable getISINCodebyScripCode(string ScripCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getISINCodebyScripCode", "ScripCode", ScripCode);
        }

        public DataTable getJobbingBrokMast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getJobbingBrokMast");
        }

        public DataTable getKraAddressProof(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getKraAddressProof");
        }

        public DataTable getKraCountryLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getKraCountryLookup");
        }

        public DataTable getKraDetails(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getKraDetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        public DataTable getKraDetailsII(string ccliencode, string cbranchcode, string cInternalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getKraDetailsII", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cInternalCode", cInternalCode);
        }

        public DataTable getKraNriProof(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getKraNriProof");
        }

        public DataTable getKraStateLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getKraStateLookup");
        }

        public DataTable getKRAStatus(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getKRAStatus");
        }

        public DataTable getLabelIdentifier(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getLabelIdentifier");
        }

        public DataTable getLocalISICLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getLocalISICLookup");
        }

        public DataTable getNationilitylookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getNationilitylookup");
        }

        public DataTable GetNomineeauthmode(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "GetNomineeauthmode");
        }

        public DataTable getNomineeProofID(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getNomineeProofID");
        }

        public DataTable getNomineeRelationshipLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getNomineeRelationshipLookup");
        }

        /// <summary>
        /// Part of the family of FATCA readers (individual, non-individual, second and third
        /// holder), all keyed by client and branch code only.
        /// </summary>
        public DataTable getNonIndFatcadetails(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getNonIndFatcadetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        public DataTable getotherdetails(string ccliencode, string cbranchcode, string cInternalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getotherdetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cInternalCode", cInternalCode);
        }

        public DataTable getotherincomedetails(string ccliencode, string cbranchcode, string cInternalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getotherincomedetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cInternalCode", cInternalCode);
        }

        public DataTable getPanExempt(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getPanExempt");
        }

        public DataTable getPoaCategoryGroup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getPoaCategoryGroup");
        }

        public DataTable getPOAIDMaster(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getPOAIDMaster");
        }

        public DataTable getRealFamilyGroup(Ldcommon.ldclasslibrary loldclasslibrary, string cbranchcode)
        {
            return Lookup(loldclasslibrary, "getRealFamilyGroup", "cbranchcode", cbranchcode);
        }

        public DataTable getReferenceMaster(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getReferenceMaster");
        }

        public DataTable getResidenceStatus(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getResidenceStatus");
        }

        public DataTable getRiskProfileMaster(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getRiskProfileMaster");
        }

        /// <summary>
        /// lcFilter and SingleClData are forwarded as strings without being parsed or altered, so
        /// the filter's form is whatever the procedure expects.
        /// </summary>
        public DataTable getsearchmaster(string lcFilter, Ldcommon.ldclasslibrary loldclasslibrary, string SingleClData)
        {
            return Lookup(loldclasslibrary, "getsearchmaster", "lcFilter", lcFilter, "SingleClData", SingleClData);
        }

        public DataTable getsecondholderdetail(string ccliencode, string cbranchcode, string cInternalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getsecondholderdetail", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cInternalCode", cInternalCode);
        }

        public DataTable getSecondHolderFatcadetails(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getSecondHolderFatcadetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        public DataTable getSegmentMaster(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getSegmentMaster");
        }

        public DataTable getSmsMessageLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getSmsMessageLookup");
        }

        public DataTable getSourceWealthLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getSourceWealthLookup");
        }

        public DataTable getSpanChargesMast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getSpanChargesMast");
        }

        public DataTable getSpanShortMast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getSpanShortMast");
        }

        public DataTable getStateLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getStateLookup");
        }

        /// <summary>
        /// The parameter name is sent as "cBranchcode", with a capital B, unlike the "cbranchcode"
        /// the other readers send. The string is passed exactly as written.
        /// </summary>
        public DataTable getSubBrokerCode(string cBranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getSubBrokerCode", "cBranchcode", cBranchcode);
        }

        public DataTable getSubCategoryCommodity(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getSubCategoryCommodity");
        }

        public DataTable getSubFamilyGroup(Ldcommon.ldclasslibrary loldclasslibrary, string cbranchcode)
        {
            return Lookup(loldclasslibrary, "getSubFamilyGroup", "cbranchcode", cbranchcode);
        }

        public DataTable getTaxExemptionCodeLookup(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getTaxExemptionCodeLookup");
        }

        public DataTable getThirdHolderFatcadetails(string ccliencode, string cbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getThirdHolderFatcadetails", "ccliencode", ccliencode, "cbranchcode", cbranchcode);
        }

        public DataTable getTurnMast(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getTurnMast");
        }

        /// <summary>
        /// Turnover counterpart of the delivery and carry-forward detail readers, with the same
        /// four names in the same order.
        /// </summary>
        public DataTable getturnoverbrokdetail(string ccliencode, string cbranchcode, string cinternalcode, Ldcommon.ldclasslibrary loldclasslibrary, string UserAction)
        {
            return Lookup(loldclasslibrary, "getturnoverbrokdetail", "ccliencode", ccliencode, "cbranchcode", cbranchcode, "cinternalcode", cinternalcode, "UserAction", UserAction);
        }

        public DataTable getUccCategory(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getUccCategory");
        }

        public DataTable getUccSubCategory(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "getUccSubCategory");
        }

        /// <summary>
        /// Sends no key at all, so the rows depend only on what the procedure itself reads.
        /// </summary>
        public DataTable GetUserDefaultDP(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return Lookup(loldclasslibrary, "GetUserDefaultDP");
        }

        /// <summary>
        /// Shared runner behind every public method here. It either returns the procedure's full
        /// DataSet or returns null with gcErrormessage explaining why. It never throws for a failed
        /// procedure on its own account.
        /// </summary>
        private static DataSet Lookupset(Ldcommon.ldclasslibrary loldclasslibrary, string tcProcedure, params object[] taParameters)
        {
            // Only exactly Open passes this check. Any other state, including Connecting,
            // Executing or Fetching, takes this branch, and the database is not touched.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database connection is not open.";
                return null;
            }
            // Every call passes an empty string array as the second argument, and taParameters
            // goes through as the same array the public method built.
            DataSet loDataSet = loldclasslibrary.Ld_Procedure(tcProcedure, new string[0], taParameters);
            // Success is judged by the session's message, not by the returned set. A non-null set
            // is still discarded if gcErrormessage is anything other than gcProcedureDone, and
            // that message is left for the caller to read.
            return loldclasslibrary.gcErrormessage == Ldcommon.ldclasslibrary.gcProcedureDone ? loDataSet : null;
        }

        /// <summary>
        /// Adapter for the single-table readers. Any null from Lookupset passes straight through,
        /// so callers see one failure value whatever the cause.
        /// </summary>
        private static DataTable Lookup(Ldcommon.ldclasslibrary loldclasslibrary, string tcProcedure, params object[] taParameters)
        {
            DataSet loDataSet = Lookupset(loldclasslibrary, tcProcedure, taParameters);
            // Only the first table is kept, so any later result sets are dropped. A successful set
            // must hold at least one table, because indexing an empty table collection throws
            // instead of returning null.
            return loDataSet == null ? null : loDataSet.Tables[0];
        }
    }
}
