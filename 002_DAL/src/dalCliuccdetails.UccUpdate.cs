/*
 * Records an option-history entry for the user's action. When the action is "N", it then sends the
 * client's registration, tax, FATCA and KYC details, for up to three holders, to the
 * SPHOFIN_INSERT_UCCDETAILS procedure. GetUccUpdate relies on the class members dBase and
 * CurrUserObj. dBase builds and runs the command, and CurrUserObj supplies the financial year and
 * the user for the history class. Control runs in a fixed order: history entry, command creation,
 * parameter binding, execution, then disposal in finally. Each model field is bound in one of a
 * few styles: trimmed, blank-to-default, raw, formatted date text, or typed date.
 */
#region Using
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
#endregion

namespace DAL
{
    public partial class dalCliuccdetails
    {
        /// <summary>
        /// Saves the client's registration and tax details only when UserAction is "N"; the
        /// procedure command is built in that branch alone. It returns "Success" when the procedure
        /// runs without throwing. Any exception is caught and its message is returned in place of
        /// "Success", so callers must compare the result with "Success" rather than expect an
        /// exception.
        /// </summary>
        public string GetUccUpdate(Model.CliUccDetailsParam vUccParam, string UserAction)
        {
            // Stays null until the procedure call returns. The error path returns the exception
            // message directly and never stores it here, so result only ever holds null or
            // "Success".
            string result = null;
            // Declared outside the try block so the finally block can dispose it.
            DbCommand commandBroker = null;
            // One try covers every stage, from the history entry through parameter binding to
            // execution. A failure at any stage therefore reaches the caller the same way, as a
            // returned message string rather than a thrown exception.
            try
            {
                // A null client code throws here, before the history entry is written. The catch
                // below turns that into a returned error message.
                var userDetails = "User Action=" + UserAction + ", ClientCode=" + vUccParam.icclientcode.Trim();
                // appName, appID and userDetails go together into OptionHistory. For UserAction
                // "N" and client code " C1 ", userDetails reads "User Action=N, ClientCode=C1",
                // because only the client code is trimmed and the action is concatenated as given.
                string appName = "LD - Client UCC Details";
                // This integer is fixed, like the name above, so every history entry written from
                // this method carries the same name and number pair.
                int appID = 1382;
                // A fresh history object is created on each call, built from the same CurrUserObj
                // that this class holds.
                var objDalLd = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before any parameter is read or the procedure runs.
                // A save that later fails on a null field or a database error still leaves this
                // entry behind.
                objDalLd.OptionHistory(appName, userDetails, appID, "E", "", "", 0, true);

                // The test is an exact, case-sensitive string comparison, so "n" or "N " do not
                // match. A null UserAction does not throw in the userDetails line, because
                // concatenation treats null as empty; here it simply fails the test.
                if (UserAction == "N")
                {
                    #region Stored procedure details

                    // The command exists only inside this branch. Every AddInParameter call that
                    // follows attaches a named input, with the name used exactly as written,
                    // whether upper case such as ICCLIENTNAME or mixed case such as
                    // icCorporatecin.
                    commandBroker = dBase.GetStoredProcCommand("SPHOFIN_INSERT_UCCDETAILS");

                    // Every value passed through Trim() must be non-null. A single null field
                    // throws a NullReferenceException partway through building the command. The
                    // catch then returns that message, and the procedure never runs.
                    dBase.AddInParameter(commandBroker, "ICFIRMNUMBER", DbType.String, vUccParam.icfirmnumber.Trim());
                    // Only the first four characters of the financial year are sent. For example,
                    // "2023-24" is sent as "2023". A value shorter than four characters throws
                    // ArgumentOutOfRangeException, and the catch returns that message.
                    dBase.AddInParameter(commandBroker, "ICFINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    // Trim() removes only leading and trailing white space, so " A  B " is sent as
                    // "A  B" with its inner spaces kept.
                    dBase.AddInParameter(commandBroker, "ICCLIENTNAME", DbType.String, vUccParam.icclientname.Trim());
                    // The procedure gets the action stored on the model, not the UserAction
                    // argument that chose this branch.
                    dBase.AddInParameter(commandBroker, "ICUSERACTION", DbType.String, vUccParam.icuseraction.Trim());
                    // The client code is trimmed a second time here. A null value never reaches
                    // this line, because the same Trim() in userDetails throws first, before the
                    // history entry is written.
                    dBase.AddInParameter(commandBroker, "ICCLIENTCODE", DbType.String, vUccParam.icclientcode.Trim());
                    // The terminal value is trimmed with no fallback, so an empty string is sent
                    // as an empty string.
                    dBase.AddInParameter(commandBroker, "ICCTERMINAL", DbType.String, vUccParam.iccterminal.Trim());
                    // Because Trim() runs before the blank check, a null PAN throws instead of
                    // becoming "NA". Only an empty or all-space value is replaced, and it becomes
                    // "NA".
                    dBase.AddInParameter(commandBroker, "ICPANCARDNO", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icpancardno.Trim())) ? vUccParam.icpancardno.Trim() : "NA");
                    // Unlike the PAN just above, an empty category is sent empty rather than
                    // replaced by "NA". Among these trimmed fields, only PAN has a default.
                    dBase.AddInParameter(commandBroker, "ICUCCCATEGORY", DbType.String, vUccParam.icucccategory.Trim());
                    // The passport number, place and date start the first of several document
                    // groups that share one shape: trimmed number and place, then dates as
                    // MM/dd/yyyy text.
                    dBase.AddInParameter(commandBroker, "ICPASSPORTNO", DbType.String, vUccParam.icpassportno.Trim());
                    dBase.AddInParameter(commandBroker, "ICPASSPORTPLACE", DbType.String, vUccParam.icpassportplace.Trim());
                    // Dates go to the procedure as text, not as date values. In a custom format
                    // string, "/" stands for the current culture's date separator. For example, 5
                    // March 2024 comes out as "03/05/2024" under a culture that uses "/", but as
                    // "03.05.2024" under one whose separator is ".". A date left at its default
                    // value is sent as "01/01/0001", not left blank.
                    dBase.AddInParameter(commandBroker, "ICPASSPORTDT", DbType.String, vUccParam.icpassportdt.ToString("MM/dd/yyyy"));
                    // The expiry date uses the same month-first pattern as the issue date. Every
                    // formatted date in this method uses this identical pattern string, so the
                    // procedure receives them all in one layout.
                    dBase.AddInParameter(commandBroker, "ICPASSPORTEXPDT", DbType.String, vUccParam.icpassportexpdt.ToString("MM/dd/yyyy"));
                    // Voter ID and place follow the passport shape: Trim() with no default, so
                    // each must be non-null but may be empty.
                    dBase.AddInParameter(commandBroker, "ICVOTERID", DbType.String, vUccParam.icvoterid.Trim());
                    dBase.AddInParameter(commandBroker, "ICVOTERPLACE", DbType.String, vUccParam.icvoterplace.Trim());
                    dBase.AddInParameter(commandBroker, "ICVOTERDT", DbType.String, vUccParam.icvoterdt.ToString("MM/dd/yyyy"));
                    // The registration group adds an authority field after its date, and all three
                    // of its text parts are trimmed with no fallback.
                    dBase.AddInParameter(commandBroker, "ICREGNO", DbType.String, vUccParam.icregno.Trim());
                    dBase.AddInParameter(commandBroker, "ICREGPLACE", DbType.String, vUccParam.icregplace.Trim());
                    dBase.AddInParameter(commandBroker, "ICREGDT", DbType.String, vUccParam.icregdt.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICREGAUTH", DbType.String, vUccParam.icregauth.Trim());
                    // The licence group carries two month-first text dates, issue and expiry,
                    // while the ration card group that follows has only one.
                    dBase.AddInParameter(commandBroker, "ICLICENSENO", DbType.String, vUccParam.iclicenseno.Trim());
                    dBase.AddInParameter(commandBroker, "ICLICENSEPLACE", DbType.String, vUccParam.iclicenseplace.Trim());
                    dBase.AddInParameter(commandBroker, "ICLICENSEDT", DbType.String, vUccParam.iclicensedt.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICLICENSEEXPDT", DbType.String, vUccParam.iclicenseexpdt.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICRATIONCARDNO", DbType.String, vUccParam.icrationcardno.Trim());
                    dBase.AddInParameter(commandBroker, "ICRATIONPLACE", DbType.String, vUccParam.icrationplace.Trim());
                    dBase.AddInParameter(commandBroker, "ICRATIONDT", DbType.String, vUccParam.icrationdt.ToString("MM/dd/yyyy"));
                    // First, middle and last name are trimmed and sent separately. A client with
                    // no middle name must still hold an empty string rather than null, or Trim()
                    // throws here.
                    dBase.AddInParameter(commandBroker, "ICFNAME", DbType.String, vUccParam.icfname.Trim());
                    dBase.AddInParameter(commandBroker, "ICMNAME", DbType.String, vUccParam.icmname.Trim());
                    dBase.AddInParameter(commandBroker, "ICLNAME", DbType.String, vUccParam.iclname.Trim());
                    // The UCC client name and contact person are sent apart from ICCLIENTNAME
                    // above, although all three are trimmed the same way.
                    dBase.AddInParameter(commandBroker, "ICUCCCLIENTNAME", DbType.String, vUccParam.icuccclientname.Trim());
                    dBase.AddInParameter(commandBroker, "ICUCCCONTACTPERSON", DbType.String, vUccParam.icucccontactperson.Trim());
                    // Always sent as an empty string, whatever the model holds.
                    dBase.AddInParameter(commandBroker, "ICUCCCLIENTIDENTIFIER", DbType.String, "");
                    // The date of birth is bound as month-first text like the document dates, not
                    // as a typed date.
                    dBase.AddInParameter(commandBroker, "ICUCCDTDOB", DbType.String, vUccParam.icuccdtdob.ToString("MM/dd/yyyy"));
                    // The lease, residence agreement and gas bill groups follow the same
                    // three-part shape: trimmed reference, trimmed place or provider, then a
                    // formatted date.
                    dBase.AddInParameter(commandBroker, "ICLEASENO", DbType.String, vUccParam.icleaseno.Trim());
                    dBase.AddInParameter(commandBroker, "ICLEASEPLACE", DbType.String, vUccParam.icleaseplace.Trim());
                    dBase.AddInParameter(commandBroker, "ICLEASEDATE", DbType.String, vUccParam.icleasedate.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICRESIAGREEMENT", DbType.String, vUccParam.icresiagreement.Trim());
                    dBase.AddInParameter(commandBroker, "ICRESIAGPLACE", DbType.String, vUccParam.icresiagplace.Trim());
                    dBase.AddInParameter(commandBroker, "ICRESIAGDT", DbType.String, vUccParam.icresiagdt.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICGASPROVIDER", DbType.String, vUccParam.icgasprovider.Trim());
                    dBase.AddInParameter(commandBroker, "ICGASBILL", DbType.String, vUccParam.icgasbill.Trim());

                    dBase.AddInParameter(commandBroker, "ICGASBILLDT", DbType.String, vUccParam.icgasbilldt.ToString("MM/dd/yyyy"));
                    // The insurance, telephone, electricity and society groups continue the
                    // pattern. The society group sends its bill before its name, while the
                    // telephone and electricity groups send the provider first.
                    dBase.AddInParameter(commandBroker, "ICINSCNAME", DbType.String, vUccParam.icinscname.Trim());
                    dBase.AddInParameter(commandBroker, "ICINSPOLICY", DbType.String, vUccParam.icinspolicy.Trim());
                    dBase.AddInParameter(commandBroker, "ICINSPOLICYDT", DbType.String, vUccParam.icinspolicydt.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICTELPROVIDER", DbType.String, vUccParam.ictelprovider.Trim());
                    dBase.AddInParameter(commandBroker, "ICTELBILL", DbType.String, vUccParam.ictelbill.Trim());
                    dBase.AddInParameter(commandBroker, "ICTELBILLDT", DbType.String, vUccParam.ictelbilldt.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICELECPROVIDER", DbType.String, vUccParam.icelecprovider.Trim());
                    dBase.AddInParameter(commandBroker, "ICELECBILL", DbType.String, vUccParam.icelecbill.Trim());
                    dBase.AddInParameter(commandBroker, "ICELECBILLDT", DbType.String, vUccParam.icelecbilldt.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICSOCBILLMAINT", DbType.String, vUccParam.icsocbillmaint.Trim());
                    dBase.AddInParameter(commandBroker, "ICSOCNAME", DbType.String, vUccParam.icsocname.Trim());
                    dBase.AddInParameter(commandBroker, "ICSOCBILLDT", DbType.String, vUccParam.icsocbilldt.ToString("MM/dd/yyyy"));
                    // From here, parameter names and model property names no longer match closely.
                    // For example, icApplicationnumber is sent as ICAPPLICFORMNO, and these lines
                    // are the only place that mapping is made.
                    dBase.AddInParameter(commandBroker, "ICENTITYCODE", DbType.String, vUccParam.icEntitycode.Trim());
                    dBase.AddInParameter(commandBroker, "ICAPPLICFORMNO", DbType.String, vUccParam.icApplicationnumber.Trim());
                    // The business date and application date are both formatted text, so an unset
                    // value reaches the procedure as date text, not as a database null.
                    dBase.AddInParameter(commandBroker, "ICBUSINESSDATE", DbType.String, vUccParam.icBusinessdate.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICAPPLICATIONDATE", DbType.String, vUccParam.icApplicationdate.ToString("MM/dd/yyyy"));
                    // The four PAN exemption fields are trimmed with no fallback. A blank
                    // exemption code is sent empty, whereas a blank PAN number above becomes "NA".
                    dBase.AddInParameter(commandBroker, "ICPANCOPYENCL", DbType.String, vUccParam.icPancopyenclosed.Trim());
                    dBase.AddInParameter(commandBroker, "ICPANIDPROOF", DbType.String, vUccParam.icPanExemptidProof.Trim());
                    dBase.AddInParameter(commandBroker, "ICPANEXEMPTED", DbType.String, vUccParam.icPanexempted.Trim());
                    dBase.AddInParameter(commandBroker, "ICPANEXEMPTCODE", DbType.String, vUccParam.icPanexemptcode.Trim());
                    // Trim() requires both the company code and the other-company text to be
                    // non-null, even when only one of them applies to the client.
                    dBase.AddInParameter(commandBroker, "ICCOMPANYCODE", DbType.String, vUccParam.icCompanycode.Trim());
                    dBase.AddInParameter(commandBroker, "ICCOMPANYOTHERS", DbType.String, vUccParam.icCompanyothers.Trim());
                    // The nationality, other-country, resident status and NRI proof codes are each
                    // trimmed on their own, and whatever is left after trimming is sent, blank or
                    // not.
                    dBase.AddInParameter(commandBroker, "ICNATIONALITYCODE", DbType.String, vUccParam.icNationalitycode.Trim());
                    dBase.AddInParameter(commandBroker, "ICOTHERCOUNTRYCODE", DbType.String, vUccParam.icOthercountrycode.Trim());
                    dBase.AddInParameter(commandBroker, "ICRESISTATUSCODE", DbType.String, vUccParam.icResidentstatuscode.Trim());
                    dBase.AddInParameter(commandBroker, "ICNRIPROOFCODE", DbType.String, vUccParam.icNRIproofcode.Trim());
                    // The permanent and correspondence address proofs each send a code, a
                    // month-first date and a reference code, in that order.
                    dBase.AddInParameter(commandBroker, "ICADDRESSPROOF", DbType.String, vUccParam.icAddressproof.Trim());
                    dBase.AddInParameter(commandBroker, "ICADDRESSPROOFDATE", DbType.String, vUccParam.icAddressproofdate.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICADDRESSPROOFREFCODE", DbType.String, vUccParam.icAddressproofrefcode.Trim());
                    dBase.AddInParameter(commandBroker, "ICCORRADDRESSPROOF", DbType.String, vUccParam.icCorrAddressproof.Trim());
                    dBase.AddInParameter(commandBroker, "ICCORRADDRESSPROOFDATE", DbType.String, vUccParam.icCorrAddressproofdate.ToString("MM/dd/yyyy"));
                    dBase.AddInParameter(commandBroker, "ICCORRADDRESSPROOFREFCODE", DbType.String, vUccParam.icCorrAddressproofrefcode.Trim());
                    dBase.AddInParameter(commandBroker, "ICFATHERHUSBANDNAME", DbType.String, vUccParam.icFatherhusbandname.Trim());
                    // The bank statement date is read from icBankstatementdate but sent under the
                    // name ICSTMTDATE.
                    dBase.AddInParameter(commandBroker, "ICSTMTDATE", DbType.String, vUccParam.icBankstatementdate.ToString("MM/dd/yyyy"));
                    // The document submission and occupation codes are the last trimmed fields
                    // before the raw occupation text.
                    dBase.AddInParameter(commandBroker, "ICDOCSUBMCODE", DbType.String, vUccParam.icDocsubmissioncode.Trim());
                    dBase.AddInParameter(commandBroker, "ICOCCUPATIONCODE", DbType.String, vUccParam.icOccupationcode.Trim());
                    // Unlike its neighbours, this value is neither trimmed nor given a default.
                    // Surrounding spaces reach the procedure unchanged, and a null here does not
                    // throw in this method.
                    dBase.AddInParameter(commandBroker, "ICOCCUPATIONOTHERS", DbType.String, vUccParam.icOtheroccupation);
                    // Place of incorporation, other information and AML category return to the
                    // Trim() style, so a null in any of them throws even though the raw occupation
                    // text just before was accepted.
                    dBase.AddInParameter(commandBroker, "ICPLACEOFINCORP", DbType.String, vUccParam.icPlaceofincorporation.Trim());
                    dBase.AddInParameter(commandBroker, "ICANYOTHERINFO", DbType.String, vUccParam.icAnyotherinformation.Trim());
                    dBase.AddInParameter(commandBroker, "ICAMLCATEGORY", DbType.String, vUccParam.icAmlcategory.Trim());
                    // The model's icUCCservicerequired is sent under the lower-case name
                    // reservedforuccrequired, so the property and parameter names differ entirely.
                    dBase.AddInParameter(commandBroker, "reservedforuccrequired", DbType.String, vUccParam.icUCCservicerequired.Trim());
                    // The corporate CIN flag and the CIN are trimmed independently, and nothing
                    // here ties one to the other.
                    dBase.AddInParameter(commandBroker, "icCorporatehascinflag", DbType.String, vUccParam.icCorporatehascinflag.Trim());
                    dBase.AddInParameter(commandBroker, "icCorporatecin", DbType.String, vUccParam.icCorporatecin.Trim());
                    // The IPV person's name and designation, the master PAN code and relationship,
                    // and the IPV document code all need non-null values because of Trim().
                    dBase.AddInParameter(commandBroker, "icNameofpersondoingipv", DbType.String, vUccParam.icNameofpersondoingipv.Trim());
                    dBase.AddInParameter(commandBroker, "icDesignofpersondoingipv", DbType.String, vUccParam.icDesignofpersondoingipv.Trim());
                    dBase.AddInParameter(commandBroker, "icMasterPancode", DbType.String, vUccParam.icMasterPancode.Trim());
                    dBase.AddInParameter(commandBroker, "icMasterpanrelationship", DbType.String, vUccParam.icMasterpanrelationship.Trim());
                    dBase.AddInParameter(commandBroker, "icdocipvcode", DbType.String, vUccParam.icdocipvcode.Trim());
                    // The IPV document date is the last field of the trimmed group. From the
                    // marital status line on, the binding styles change.
                    dBase.AddInParameter(commandBroker, "icdocipvdate", DbType.String, vUccParam.icdocipvdate.ToString("MM/dd/yyyy"));
                    // Trimmed and upper-cased before sending. For example, " married" becomes
                    // "MARRIED". ToUpper() follows the current culture's casing rules.
                    dBase.AddInParameter(commandBroker, "ICMARITALSTATUS", DbType.String, vUccParam.icMaritalstatus.Trim().ToUpper());

                    // Passed through raw, with no trim and no "NA" default, unlike the address
                    // type code on the next line.
                    dBase.AddInParameter(commandBroker, "ICDATASOURCE", DbType.String, vUccParam.icDataSource);
                    // From here on, most optional text fields use a null-safe blank check instead
                    // of Trim(). A null, empty or all-space value becomes "NA". A non-blank value
                    // is sent untrimmed, so " X " keeps its spaces.
                    dBase.AddInParameter(commandBroker, "icAddressTypeCode", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icAddressTypeCode)) ? "NA" : vUccParam.icAddressTypeCode);

                    // Place and country of birth use the null-safe check, so unlike the trimmed
                    // fields above, a null here becomes "NA" instead of throwing.
                    dBase.AddInParameter(commandBroker, "ICPLACEOFBIRTH", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPlaceofBirth)) ? "NA" : vUccParam.icPlaceofBirth);
                    dBase.AddInParameter(commandBroker, "ICCOUNTRYBIRTH", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icCountryBirth)) ? "NA" : vUccParam.icCountryBirth);
                    // Tax residence, payer ID and ID type repeat as four numbered slots, and each
                    // value defaults on its own. A model with only slot 1 filled sends that slot's
                    // three values and then "NA" for all nine fields of slots 2 to 4.
                    dBase.AddInParameter(commandBroker, "ICUSTAXRESI1", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxResi1)) ? "NA" : vUccParam.icTaxResi1);
                    dBase.AddInParameter(commandBroker, "ICPAYIDNO1", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPayIDNo1)) ? "NA" : vUccParam.icPayIDNo1);
                    dBase.AddInParameter(commandBroker, "ICIDTYPE1", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icIdType1)) ? "NA" : vUccParam.icIdType1);
                    dBase.AddInParameter(commandBroker, "ICUSTAXRESI2", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxResi2)) ? "NA" : vUccParam.icTaxResi2);
                    dBase.AddInParameter(commandBroker, "ICPAYIDNO2", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPayIDNo2)) ? "NA" : vUccParam.icPayIDNo2);

                    dBase.AddInParameter(commandBroker, "ICIDTYPE2", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icIdType2)) ? "NA" : vUccParam.icIdType2);

                    dBase.AddInParameter(commandBroker, "ICUSTAXRESI3", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxResi3)) ? "NA" : vUccParam.icTaxResi3);
                    dBase.AddInParameter(commandBroker, "ICPAYIDNO3", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPayIDNo3)) ? "NA" : vUccParam.icPayIDNo3);
                    dBase.AddInParameter(commandBroker, "ICIDTYPE3", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icIdType3)) ? "NA" : vUccParam.icIdType3);
                    dBase.AddInParameter(commandBroker, "ICUSTAXRESI4", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxResi4)) ? "NA" : vUccParam.icTaxResi4);
                    dBase.AddInParameter(commandBroker, "ICPAYIDNO4", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPayIDNo4)) ? "NA" : vUccParam.icPayIDNo4);
                    dBase.AddInParameter(commandBroker, "ICIDTYPE4", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icIdType4)) ? "NA" : vUccParam.icIdType4);
                    // Source of wealth, corporate service, tax exemption code, GII flag and GII
                    // number each fall back to "NA" independently.
                    dBase.AddInParameter(commandBroker, "ICSOURCEWEALTH", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icSourceWealth)) ? "NA" : vUccParam.icSourceWealth);
                    dBase.AddInParameter(commandBroker, "ICCORPSERVICE", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icCorpService)) ? "NA" : vUccParam.icCorpService);
                    dBase.AddInParameter(commandBroker, "ICTAXEXEMPCODE", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxExempCode)) ? "NA" : vUccParam.icTaxExempCode);
                    dBase.AddInParameter(commandBroker, "ICGIIFLAG", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icGIIFlag)) ? "NA" : vUccParam.icGIIFlag);
                    dBase.AddInParameter(commandBroker, "ICGIINO", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icGIINo)) ? "NA" : vUccParam.icGIINo);

                    // The UBO count is always "N", and the US citizen flag that follows is always
                    // "NA". Neither comes from the model.
                    dBase.AddInParameter(commandBroker, "ICUBOCOUNT", DbType.String, "N");
                    dBase.AddInParameter(commandBroker, "ICUSCITIZEN", DbType.String, "NA");

                    // ICUS1 to ICUS3 and ICNATURBUSTYPE are always "NA", regardless of the model.
                    dBase.AddInParameter(commandBroker, "ICUS1", DbType.String, "NA");
                    dBase.AddInParameter(commandBroker, "ICUS2", DbType.String, "NA");
                    dBase.AddInParameter(commandBroker, "ICUS3", DbType.String, "NA");
                    dBase.AddInParameter(commandBroker, "ICNATURBUS", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icNatureBusines)) ? "NA" : vUccParam.icNatureBusines);
                    dBase.AddInParameter(commandBroker, "ICNATURBUSTYPE", DbType.String, "NA");
                    // A blank exchange list is sent as "NA". A non-blank list is passed untrimmed,
                    // exactly as the model holds it.
                    dBase.AddInParameter(commandBroker, "ICEXCHLIST", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icExchList)) ? "NA" : vUccParam.icExchList);
                    // A blank FATCA category defaults to "N", not to "NA" like the surrounding
                    // fields.
                    dBase.AddInParameter(commandBroker, "ICFATCACATEGORY", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icFatcaCategory)) ? vUccParam.icFatcaCategory : "N");
                    // The ten foreign address and contact fields each fall back to "NA" on their
                    // own. A client with no foreign address therefore reaches the procedure as ten
                    // "NA" values, not nulls or empty strings.
                    dBase.AddInParameter(commandBroker, "ICFORIGADD1", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignAdd1)) ? "NA" : vUccParam.ForeignAdd1);
                    dBase.AddInParameter(commandBroker, "ICFORIGADD2", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignAdd2)) ? "NA" : vUccParam.ForeignAdd2);
                    dBase.AddInParameter(commandBroker, "ICFORIGADD3", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignAdd3)) ? "NA" : vUccParam.ForeignAdd3);
                    dBase.AddInParameter(commandBroker, "ICFORIGCITY", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignCity)) ? "NA" : vUccParam.ForeignCity);
                    dBase.AddInParameter(commandBroker, "ICFORIGPINCODE", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignPincode)) ? "NA" : vUccParam.ForeignPincode);
                    dBase.AddInParameter(commandBroker, "ICFORIGSTATE", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignState)) ? "NA" : vUccParam.ForeignState);
                    dBase.AddInParameter(commandBroker, "ICFORIGCOUNTRY", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignCountry)) ? "NA" : vUccParam.ForeignCountry);
                    dBase.AddInParameter(commandBroker, "ICFORIGTELPHONENO", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignTelphone)) ? "NA" : vUccParam.ForeignTelphone);
                    dBase.AddInParameter(commandBroker, "ICFORIGFAXNO", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignFaxno)) ? "NA" : vUccParam.ForeignFaxno);
                    dBase.AddInParameter(commandBroker, "ICFORIGMOBILENO", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignMobileno)) ? "NA" : vUccParam.ForeignMobileno);

                    // The first-holder place of birth is taken from cCityofbirthfh, and the
                    // country on the next line from cCountryCodefh.
                    dBase.AddInParameter(commandBroker, "icPlaceofBirthFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthfh)) ? vUccParam.cCityofbirthfh : "NA");
                    dBase.AddInParameter(commandBroker, "icCountryBirthfh", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodefh)) ? vUccParam.cCountryCodefh : "NA");
                    // The second-holder, third-holder and guardian groups each send nationality
                    // code, country of birth, country code and city of birth, in that order. They
                    // use the same "NA" fallback as the first-holder pair above.
                    dBase.AddInParameter(commandBroker, "Cnationalitycodese", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodese)) ? vUccParam.Cnationalitycodese : "NA"); //Customer additonal details Second
                    dBase.AddInParameter(commandBroker, "CCountryofbirthse", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthse)) ? vUccParam.cCountryofbirthse : "NA"); //Customer additonal details Second
                    dBase.AddInParameter(commandBroker, "CCountrycodese", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodese)) ? vUccParam.cCountryCodese : "NA");  //Customer additonal details Second
                    dBase.AddInParameter(commandBroker, "CCityofbirthse", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthse)) ? vUccParam.cCityofbirthse : "NA");  //Customer additonal details Second
                    dBase.AddInParameter(commandBroker, "Cnationalitycodeth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodeth)) ? vUccParam.Cnationalitycodeth : "NA"); //Customer additonal details Third
                    dBase.AddInParameter(commandBroker, "CCountryofbirthth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthth)) ? vUccParam.cCountryofbirthth : "NA"); //Customer additonal details Third
                    dBase.AddInParameter(commandBroker, "CCountrycodeth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodeth)) ? vUccParam.cCountryCodeth : "NA");//Customer additonal details Third
                    dBase.AddInParameter(commandBroker, "CCityofbirthth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthth)) ? vUccParam.cCityofbirthth : "NA");  //Customer additonal details Third
                    dBase.AddInParameter(commandBroker, "Cnationalitycodegur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodegur)) ? vUccParam.Cnationalitycodegur : "NA"); // Local Guardian Details
                    dBase.AddInParameter(commandBroker, "CCountryofbirthgur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthgur)) ? vUccParam.cCountryofbirthgur : "NA"); // Local Guardian Details
                    dBase.AddInParameter(commandBroker, "CCountrycodegur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodegur)) ? vUccParam.cCountryCodegur : "NA"); //Local Guardian Details
                    dBase.AddInParameter(commandBroker, "CCityofbirthgur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthgur)) ? vUccParam.cCityofbirthgur : "NA");  //Local Guardian Details

                    // These three residency and citizenship flags are sent exactly as given, with
                    // no blank check and no default.
                    dBase.AddInParameter(commandBroker, "InUSResident", DbType.String, vUccParam.InUSResident);
                    dBase.AddInParameter(commandBroker, "InPerResident", DbType.String, vUccParam.InPerResident);
                    dBase.AddInParameter(commandBroker, "InUSCitizen", DbType.String, vUccParam.InUSCitizen);
                    // The four first-holder reason codes each fall back to "NA" on their own, so
                    // reason 2 can be set while reason 1 is sent as "NA".
                    dBase.AddInParameter(commandBroker, "TaxPayReason1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1)) ? vUccParam.TaxPayReason1 : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2)) ? vUccParam.TaxPayReason2 : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3)) ? vUccParam.TaxPayReason3 : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4)) ? vUccParam.TaxPayReason4 : "NA");
                    // Blank first-holder reason descriptions default to "N". The second- and
                    // third-holder descriptions further down default to "NA".
                    dBase.AddInParameter(commandBroker, "TaxPayReason1Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1Desc)) ? vUccParam.TaxPayReason1Desc : "N");
                    dBase.AddInParameter(commandBroker, "TaxPayReason2Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2Desc)) ? vUccParam.TaxPayReason2Desc : "N");
                    dBase.AddInParameter(commandBroker, "TaxPayReason3Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3Desc)) ? vUccParam.TaxPayReason3Desc : "N");
                    dBase.AddInParameter(commandBroker, "TaxPayReason4Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4Desc)) ? vUccParam.TaxPayReason4Desc : "N");
                    // Same MM/dd/yyyy text form as the other string dates, so it shares the
                    // culture separator rule.
                    dBase.AddInParameter(commandBroker, "dtcrsdeclaration", DbType.String, (vUccParam.dtcrsdeclaration.ToString("MM/dd/yyyy")));

                    // Second-holder block. Blank values become "NA", except for the few fields
                    // below that are always sent as empty strings.
                    dBase.AddInParameter(commandBroker, "icSHdatasource", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHDataSource)) ? vUccParam.icSHDataSource : "NA");
                    // The second holder's data source and address type code get an "NA" fallback,
                    // whereas the first holder's data source is passed with no fallback at all.
                    dBase.AddInParameter(commandBroker, "icSHaddresstypecode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHAddressTypeCode)) ? vUccParam.icSHAddressTypeCode : "NA");
                    // The second-holder tax slots mirror the first holder's four slots, field for
                    // field and in the same order.
                    dBase.AddInParameter(commandBroker, "icSHTaxResi1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi1)) ? vUccParam.icSHTaxResi1 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHPayIDNo1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo1)) ? vUccParam.icSHPayIDNo1 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHIdType1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType1)) ? vUccParam.icSHIdType1 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHTaxResi2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi2)) ? vUccParam.icSHTaxResi2 : "NA");

                    dBase.AddInParameter(commandBroker, "icSHPayIDNo2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo2)) ? vUccParam.icSHPayIDNo2 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHIdType2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType2)) ? vUccParam.icSHIdType2 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHTaxResi3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi3)) ? vUccParam.icSHTaxResi3 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHPayIDNo3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo3)) ? vUccParam.icSHPayIDNo3 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHIdType3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType3)) ? vUccParam.icSHIdType3 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHTaxResi4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi4)) ? vUccParam.icSHTaxResi4 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHPayIDNo4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo4)) ? vUccParam.icSHPayIDNo4 : "NA");
                    dBase.AddInParameter(commandBroker, "icSHIdType4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType4)) ? vUccParam.icSHIdType4 : "NA");
                    // Source of wealth through GII number mirror the first-holder fields of the
                    // same names, with the same "NA" fallback.
                    dBase.AddInParameter(commandBroker, "icSHSourceWealth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHSourceWealth)) ? vUccParam.icSHSourceWealth : "NA");
                    dBase.AddInParameter(commandBroker, "icSHCorpService", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHCorpService)) ? vUccParam.icSHCorpService : "NA");
                    dBase.AddInParameter(commandBroker, "icSHTaxExempCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxExempCode)) ? vUccParam.icSHTaxExempCode : "NA");
                    dBase.AddInParameter(commandBroker, "icSHGIIFlag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHGIIFlag)) ? vUccParam.icSHGIIFlag : "NA");
                    dBase.AddInParameter(commandBroker, "icSHGIINo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHGIINo)) ? vUccParam.icSHGIINo : "NA");
                    // The UBO count, US tax residency and US citizen fields for the second holder
                    // are always empty strings, whatever the model holds.
                    dBase.AddInParameter(commandBroker, "icSHUBOCount", DbType.String, string.Empty);
                    dBase.AddInParameter(commandBroker, "icSHUSTaxResi", DbType.String, string.Empty);
                    dBase.AddInParameter(commandBroker, "icSHUSCitizen", DbType.String, string.Empty);
                    // The second holder's FATCA category falls back to "NA", whereas a blank
                    // first-holder category falls back to "N".
                    dBase.AddInParameter(commandBroker, "icSHFatcaCategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHFatcaCategory)) ? vUccParam.icSHFatcaCategory : "NA");
                    // The second holder's marital status is always sent empty, and so are the
                    // business types two lines below.
                    dBase.AddInParameter(commandBroker, "icSHMaritalstatus", DbType.String, string.Empty);
                    // The second holder's nature of business and exchange list keep the model's
                    // values, with an "NA" fallback when blank.
                    dBase.AddInParameter(commandBroker, "icSHNatureBusines", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHNatureBusines)) ? vUccParam.icSHNatureBusines : "NA");
                    dBase.AddInParameter(commandBroker, "icSHNatureBusinesTypes", DbType.String, string.Empty);
                    dBase.AddInParameter(commandBroker, "icSHExchList", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHExchList)) ? vUccParam.icSHExchList : "NA");

                    // Third-holder block, following the same "NA" defaulting as the second-holder
                    // block.
                    dBase.AddInParameter(commandBroker, "icTHDataSource", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHDataSource)) ? vUccParam.icTHDataSource : "NA");
                    // The third-holder tax slots follow the same four-slot layout as the first and
                    // second holders.
                    dBase.AddInParameter(commandBroker, "icTHAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHAddressTypeCode)) ? vUccParam.icTHAddressTypeCode : "NA");
                    dBase.AddInParameter(commandBroker, "icTHTaxResi1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi1)) ? vUccParam.icTHTaxResi1 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHPayIDNo1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo1)) ? vUccParam.icTHPayIDNo1 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHIdType1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType1)) ? vUccParam.icTHIdType1 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHTaxResi2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi2)) ? vUccParam.icTHTaxResi2 : "NA");

                    dBase.AddInParameter(commandBroker, "icTHPayIDNo2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo2)) ? vUccParam.icTHPayIDNo2 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHIdType2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType2)) ? vUccParam.icTHIdType2 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHTaxResi3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi3)) ? vUccParam.icTHTaxResi3 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHPayIDNo3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo3)) ? vUccParam.icTHPayIDNo3 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHIdType3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType3)) ? vUccParam.icTHIdType3 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHTaxResi4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi4)) ? vUccParam.icTHTaxResi4 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHPayIDNo4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo4)) ? vUccParam.icTHPayIDNo4 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHIdType4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType4)) ? vUccParam.icTHIdType4 : "NA");
                    dBase.AddInParameter(commandBroker, "icTHSourceWealth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHSourceWealth)) ? vUccParam.icTHSourceWealth : "NA");
                    dBase.AddInParameter(commandBroker, "icTHCorpService", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHCorpService)) ? vUccParam.icTHCorpService : "NA");
                    dBase.AddInParameter(commandBroker, "icTHTaxExempCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxExempCode)) ? vUccParam.icTHTaxExempCode : "NA");
                    dBase.AddInParameter(commandBroker, "icTHGIIFlag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHGIIFlag)) ? vUccParam.icTHGIIFlag : "NA");
                    dBase.AddInParameter(commandBroker, "icTHGIINo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHGIINo)) ? vUccParam.icTHGIINo : "NA");
                    // UBO count, US tax residency, US citizen, US1 and marital status for the
                    // third holder are always empty strings.
                    dBase.AddInParameter(commandBroker, "icTHUBOCount", DbType.String, string.Empty);
                    dBase.AddInParameter(commandBroker, "icTHUSTaxResi", DbType.String, string.Empty);
                    dBase.AddInParameter(commandBroker, "icTHUSCitizen", DbType.String, string.Empty);
                    dBase.AddInParameter(commandBroker, "icTHUS1", DbType.String, string.Empty);
                    dBase.AddInParameter(commandBroker, "icTHMaritalstatus", DbType.String, string.Empty);
                    // The third holder's nature of business and exchange list keep the model's
                    // values with an "NA" fallback, matching the second holder.
                    dBase.AddInParameter(commandBroker, "icTHNatureBusines", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHNatureBusines)) ? vUccParam.icTHNatureBusines : "NA");
                    // Always empty for the third holder, like the second-holder business types.
                    dBase.AddInParameter(commandBroker, "icTHNatureBusinesTypes", DbType.String, string.Empty);
                    dBase.AddInParameter(commandBroker, "icTHExchList", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHExchList)) ? vUccParam.icTHExchList : "NA");
                    dBase.AddInParameter(commandBroker, "icSHFatcaCategoryth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHFatcaCategory)) ? vUccParam.icSHFatcaCategory : "NA");
                    // The third holder's FATCA category falls back to "NA", like the second
                    // holder's.
                    dBase.AddInParameter(commandBroker, "icTHFatcaCategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHFatcaCategory)) ? vUccParam.icTHFatcaCategory : "NA");
                    // The second- and third-holder places of birth default to "NA". The two
                    // parameter names differ in casing and are sent exactly as written.
                    dBase.AddInParameter(commandBroker, "ICsHPLACEOFBIRTH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPlaceofBirth)) ? vUccParam.icSHPlaceofBirth : "NA");
                    dBase.AddInParameter(commandBroker, "ICTHPLACEOFBIRTH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPlaceofBirth)) ? vUccParam.icTHPlaceofBirth : "NA");
                    // The second holder's residency and citizenship flags fall back to "NA",
                    // unlike the first holder's three flags, which are sent with no fallback.
                    dBase.AddInParameter(commandBroker, "InSHUSResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHUSResident)) ? vUccParam.InSHUSResident : "NA");
                    dBase.AddInParameter(commandBroker, "InSHPerResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHPerResident)) ? vUccParam.InSHPerResident : "NA");
                    dBase.AddInParameter(commandBroker, "InSHUSCitizen", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHUSCitizen)) ? vUccParam.InSHUSCitizen : "NA");
                    // Each of the eight second-holder reason codes and descriptions defaults to
                    // "NA" on its own.
                    dBase.AddInParameter(commandBroker, "TaxPayReason1SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1SH)) ? vUccParam.TaxPayReason1SH : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason2SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2SH)) ? vUccParam.TaxPayReason2SH : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason3SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3SH)) ? vUccParam.TaxPayReason3SH : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason4SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4SH)) ? vUccParam.TaxPayReason4SH : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason1SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1SHDesc)) ? vUccParam.TaxPayReason1SHDesc : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason2SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2SHDesc)) ? vUccParam.TaxPayReason2SHDesc : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason3SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3SHDesc)) ? vUccParam.TaxPayReason3SHDesc : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason4SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4SHDesc)) ? vUccParam.TaxPayReason4SHDesc : "NA");
                    // Second-holder CRS declaration date, sent as MM/dd/yyyy text.
                    dBase.AddInParameter(commandBroker, "dtSHcrsdeclaration", DbType.String, (vUccParam.dtSHcrsdeclaration.ToString("MM/dd/yyyy")));
                    // The third holder's residency flags and eight reason values repeat the
                    // second-holder layout, with the same "NA" fallback.
                    dBase.AddInParameter(commandBroker, "InTHUSResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHUSResident)) ? vUccParam.InTHUSResident : "NA");
                    dBase.AddInParameter(commandBroker, "InTHPerResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHPerResident)) ? vUccParam.InTHPerResident : "NA");
                    dBase.AddInParameter(commandBroker, "InTHUSCitizen", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHUSCitizen)) ? vUccParam.InTHUSCitizen : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason1TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1TH)) ? vUccParam.TaxPayReason1TH : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason2TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2TH)) ? vUccParam.TaxPayReason2TH : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason3TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3TH)) ? vUccParam.TaxPayReason3TH : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason4TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4TH)) ? vUccParam.TaxPayReason4TH : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason1THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1THDesc)) ? vUccParam.TaxPayReason1THDesc : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason2THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2THDesc)) ? vUccParam.TaxPayReason2THDesc : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason3THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3THDesc)) ? vUccParam.TaxPayReason3THDesc : "NA");
                    dBase.AddInParameter(commandBroker, "TaxPayReason4THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4THDesc)) ? vUccParam.TaxPayReason4THDesc : "NA");
                    // Third-holder CRS declaration date, sent as MM/dd/yyyy text.
                    dBase.AddInParameter(commandBroker, "dtTHcrsdeclaration", DbType.String, (vUccParam.dtTHcrsdeclaration.ToString("MM/dd/yyyy")));
                    // Country of registration through FATCA status each default to "NA" on their
                    // own, and a non-blank value is sent untrimmed.
                    dBase.AddInParameter(commandBroker, "cCoutryofRegistration", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCoutryofRegistration)) ? vUccParam.cCoutryofRegistration : "NA");
                    dBase.AddInParameter(commandBroker, "cNonIndFFIflag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndFFIflag)) ? vUccParam.cNonIndFFIflag : "NA");
                    dBase.AddInParameter(commandBroker, "cNonIndFIICategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndFIICategory)) ? vUccParam.cNonIndFIICategory : "NA");
                    dBase.AddInParameter(commandBroker, "cNonIndEntityType", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndEntityType)) ? vUccParam.cNonIndEntityType : "NA");
                    dBase.AddInParameter(commandBroker, "cNonIndEntityCat", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndEntityCat)) ? vUccParam.cNonIndEntityCat : "NA");
                    dBase.AddInParameter(commandBroker, "cNonIndGIINNo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndGIINNo)) ? vUccParam.cNonIndGIINNo : "NA");
                    dBase.AddInParameter(commandBroker, "cFatcaStatus", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cFatcaStatus)) ? vUccParam.cFatcaStatus : "NA");
                    // W8BenE and SubUSOwnerPassive are passed through raw, with no blank check or
                    // default.
                    dBase.AddInParameter(commandBroker, "W8BenE", DbType.String, vUccParam.W8BenE);
                    dBase.AddInParameter(commandBroker, "SubUSOwnerPassive", DbType.String, vUccParam.SubUSOwnerPassive);
                    // The local and global ISIC codes, the account-holder and account type codes,
                    // the father/spouse code and the prefix default to "NA" one by one.
                    dBase.AddInParameter(commandBroker, "cNonIndLocalISICCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndLocalISICCode)) ? vUccParam.cNonIndLocalISICCode : "NA");
                    dBase.AddInParameter(commandBroker, "cNonIndGlobalISICCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndGlobalISICCode)) ? vUccParam.cNonIndGlobalISICCode : "NA");
                    dBase.AddInParameter(commandBroker, "CActHolderTypeFlagCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CActHolderTypeFlagCode)) ? vUccParam.CActHolderTypeFlagCode : "NA");
                    dBase.AddInParameter(commandBroker, "CActHolderTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CActHolderTypeCode)) ? vUccParam.CActHolderTypeCode : "NA");
                    dBase.AddInParameter(commandBroker, "CAccountTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypeCode)) ? vUccParam.CAccountTypeCode : "NA");
                    dBase.AddInParameter(commandBroker, "CFatherSpouseCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpouseCode)) ? vUccParam.CFatherSpouseCode : "NA");
                    dBase.AddInParameter(commandBroker, "CPrefix", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPrefix)) ? vUccParam.CPrefix : "NA");
                    // Country of incorporation, country of residence, TIN issuing country,
                    // identification type and identification number each fall back to "NA". An
                    // identification number with surrounding spaces is sent with those spaces.
                    dBase.AddInParameter(commandBroker, "cCountryofIncorpCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofIncorpCode)) ? vUccParam.cCountryofIncorpCode : "NA");
                    dBase.AddInParameter(commandBroker, "cCountryofResiCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofResiCode)) ? vUccParam.cCountryofResiCode : "NA");
                    dBase.AddInParameter(commandBroker, "cIdentificationTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cIdentificationTypeCode)) ? vUccParam.cIdentificationTypeCode : "NA");
                    dBase.AddInParameter(commandBroker, "cIdentificationNumber", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cIdentificationNumber)) ? vUccParam.cIdentificationNumber : "NA");
                    dBase.AddInParameter(commandBroker, "cTinIssuingCountryCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cTinIssuingCountryCode)) ? vUccParam.cTinIssuingCountryCode : "NA");
                    // The permanent and correspondence address type codes, risk category, and KYC
                    // verification branch and employee code complete this group before the
                    // declaration date.
                    dBase.AddInParameter(commandBroker, "cPerAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypeCode)) ? vUccParam.cPerAddressTypeCode : "NA");
                    dBase.AddInParameter(commandBroker, "cCorAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypeCode)) ? vUccParam.cCorAddressTypeCode : "NA");
                    dBase.AddInParameter(commandBroker, "cRiskCategoryCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cRiskCategoryCode)) ? vUccParam.cRiskCategoryCode : "NA");
                    dBase.AddInParameter(commandBroker, "cKycVerificationBranch", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranch)) ? vUccParam.cKycVerificationBranch : "NA");
                    dBase.AddInParameter(commandBroker, "cKycVerificationEmpCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCode)) ? vUccParam.cKycVerificationEmpCode : "NA");
                    // The main declaration date is sent as MM/dd/yyyy text, while the holder
                    // declaration dates below are bound as DbType.Date.
                    dBase.AddInParameter(commandBroker, "dtdeclaration", DbType.String, (vUccParam.dtdeclaration.ToString("MM/dd/yyyy")));
                    // Declaration place and mother's maiden name default to "NA", like the fields
                    // before the date.
                    dBase.AddInParameter(commandBroker, "cDeclarationPlace", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlace)) ? vUccParam.cDeclarationPlace : "NA");
                    dBase.AddInParameter(commandBroker, "cMothersMaidenName", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenName)) ? vUccParam.cMothersMaidenName : "NA");
                    // The FH block starts here. Residency, occupation, account type,
                    // father/spouse, prefix and address type codes for the first holder each have
                    // an "NA" fallback.
                    dBase.AddInParameter(commandBroker, "CresdstatuscodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CresdstatuscodeFH)) ? vUccParam.CresdstatuscodeFH : "NA");
                    dBase.AddInParameter(commandBroker, "CoccupationcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CoccupationcodeFH)) ? vUccParam.CoccupationcodeFH : "NA");
                    dBase.AddInParameter(commandBroker, "CAccountTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypecodeFH)) ? vUccParam.CAccountTypecodeFH : "NA");
                    dBase.AddInParameter(commandBroker, "CFatherSpousecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpousecodeFH)) ? vUccParam.CFatherSpousecodeFH : "NA");
                    dBase.AddInParameter(commandBroker, "CPreFixFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPreFixFH)) ? vUccParam.CPreFixFH : "NA");
                    dBase.AddInParameter(commandBroker, "cPerAddressTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypecodeFH)) ? vUccParam.cPerAddressTypecodeFH : "NA");
                    dBase.AddInParameter(commandBroker, "cCorAddressTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypecodeFH)) ? vUccParam.cCorAddressTypecodeFH : "NA");
                    // Unlike the formatted text dates above, this value is bound as DbType.Date.
                    // It reaches the procedure as a date, so the culture separator rule does not
                    // apply here.
                    dBase.AddInParameter(commandBroker, "dtIpvDateFH", DbType.Date, vUccParam.dtIpvDateFH);
                    // The first holder's IPV person, designation and organisation name, and KYC
                    // verification branch and employee code, default to "NA".
                    dBase.AddInParameter(commandBroker, "PersonivpFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.PersonivpFH)) ? vUccParam.PersonivpFH : "NA");
                    dBase.AddInParameter(commandBroker, "IvppersondesigFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvppersondesigFH)) ? vUccParam.IvppersondesigFH : "NA");
                    dBase.AddInParameter(commandBroker, "IvporgnameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvporgnameFH)) ? vUccParam.IvporgnameFH : "NA");
                    dBase.AddInParameter(commandBroker, "cKycVerificationBranchFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranchFH)) ? vUccParam.cKycVerificationBranchFH : "NA");
                    dBase.AddInParameter(commandBroker, "cKycVerificationEmpCodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCodeFH)) ? vUccParam.cKycVerificationEmpCodeFH : "NA");
                    // Bound as DbType.Date like the IPV date above, not as MM/dd/yyyy text.
                    dBase.AddInParameter(commandBroker, "dtdeclarationFH", DbType.Date, vUccParam.dtdeclarationFH);
                    // Declaration place, father/husband name, mother's maiden name, document
                    // submission code, UID and the two address proof codes complete the FH block
                    // with the same fallback.
                    dBase.AddInParameter(commandBroker, "cDeclarationPlaceFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlaceFH)) ? vUccParam.cDeclarationPlaceFH : "NA");
                    dBase.AddInParameter(commandBroker, "CfatherhusbandnameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CfatherhusbandnameFH)) ? vUccParam.CfatherhusbandnameFH : "NA");
                    dBase.AddInParameter(commandBroker, "cMothersMaidenNameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenNameFH)) ? vUccParam.cMothersMaidenNameFH : "NA");
                    dBase.AddInParameter(commandBroker, "CdocsubmissioncodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CdocsubmissioncodeFH)) ? vUccParam.CdocsubmissioncodeFH : "NA");
                    dBase.AddInParameter(commandBroker, "UidaadharFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.UidaadharFH)) ? vUccParam.UidaadharFH : "NA");
                    dBase.AddInParameter(commandBroker, "CCoraddressproofcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CCoraddressproofcodeFH)) ? vUccParam.CCoraddressproofcodeFH : "NA");
                    dBase.AddInParameter(commandBroker, "CaddressproofcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CaddressproofcodeFH)) ? vUccParam.CaddressproofcodeFH : "NA");
                    // The SH block repeats the FH block in the same order, from residency code to
                    // address proof code, with typed dates in the same positions.
                    dBase.AddInParameter(commandBroker, "CresdstatuscodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CresdstatuscodeSH)) ? vUccParam.CresdstatuscodeSH : "NA");
                    dBase.AddInParameter(commandBroker, "CoccupationcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CoccupationcodeSH)) ? vUccParam.CoccupationcodeSH : "NA");
                    dBase.AddInParameter(commandBroker, "CAccountTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypecodeSH)) ? vUccParam.CAccountTypecodeSH : "NA");
                    dBase.AddInParameter(commandBroker, "CFatherSpousecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpousecodeSH)) ? vUccParam.CFatherSpousecodeSH : "NA");
                    dBase.AddInParameter(commandBroker, "CPreFixSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPreFixSH)) ? vUccParam.CPreFixSH : "NA");
                    dBase.AddInParameter(commandBroker, "cPerAddressTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypecodeSH)) ? vUccParam.cPerAddressTypecodeSH : "NA");
                    dBase.AddInParameter(commandBroker, "cCorAddressTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypecodeSH)) ? vUccParam.cCorAddressTypecodeSH : "NA");
                    // Second-holder IPV date, also bound as a real date rather than formatted
                    // text.
                    dBase.AddInParameter(commandBroker, "dtIpvDateSH", DbType.Date, vUccParam.dtIpvDateSH);
                    // The second holder's IPV person details and KYC codes default to "NA", like
                    // their FH counterparts.
                    dBase.AddInParameter(commandBroker, "PersonivpSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.PersonivpSH)) ? vUccParam.PersonivpSH : "NA");
                    dBase.AddInParameter(commandBroker, "IvppersondesigSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvppersondesigSH)) ? vUccParam.IvppersondesigSH : "NA");
                    dBase.AddInParameter(commandBroker, "IvporgnameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvporgnameSH)) ? vUccParam.IvporgnameSH : "NA");
                    dBase.AddInParameter(commandBroker, "cKycVerificationBranchSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranchSH)) ? vUccParam.cKycVerificationBranchSH : "NA");
                    dBase.AddInParameter(commandBroker, "cKycVerificationEmpCodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCodeSH)) ? vUccParam.cKycVerificationEmpCodeSH : "NA");
                    // Second-holder declaration date, bound as DbType.Date like its first-holder
                    // counterpart.
                    dBase.AddInParameter(commandBroker, "dtdeclarationSH", DbType.Date, vUccParam.dtdeclarationSH);
                    // The remaining second-holder declaration and proof fields mirror the matching
                    // lines in the FH block, each with an "NA" fallback.
                    dBase.AddInParameter(commandBroker, "cDeclarationPlaceSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlaceSH)) ? vUccParam.cDeclarationPlaceSH : "NA");
                    dBase.AddInParameter(commandBroker, "CfatherhusbandnameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CfatherhusbandnameSH)) ? vUccParam.CfatherhusbandnameSH : "NA");
                    dBase.AddInParameter(commandBroker, "cMothersMaidenNameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenNameSH)) ? vUccParam.cMothersMaidenNameSH : "NA");
                    dBase.AddInParameter(commandBroker, "CdocsubmissioncodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CdocsubmissioncodeSH)) ? vUccParam.CdocsubmissioncodeSH : "NA");
                    dBase.AddInParameter(commandBroker, "UidaadharSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.UidaadharSH)) ? vUccParam.UidaadharSH : "NA");
                    dBase.AddInParameter(commandBroker, "CCoraddressproofcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CCoraddressproofcodeSH)) ? vUccParam.CCoraddressproofcodeSH : "NA");
                    dBase.AddInParameter(commandBroker, "CaddressproofcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CaddressproofcodeSH)) ? vUccParam.CaddressproofcodeSH : "NA");

                    // The last two values carry no holder suffix, and both fall back to "NA" when
                    // blank.
                    dBase.AddInParameter(commandBroker, "Orgpersonipv", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Orgpersonipv)) ? vUccParam.Orgpersonipv : "NA");
                    dBase.AddInParameter(commandBroker, "icnameasperpan", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icnameasperpan)) ? vUccParam.icnameasperpan : "NA");

                    #endregion
                }
                // The affected-row count is not inspected. Any execution that does not throw is
                // reported as "Success".
                int record = dBase.ExecuteNonQuery(commandBroker);
                result = "Success";
            }
            catch (Exception ex)
            {
                // Returning here still runs the finally block, so the command is disposed on the
                // error path too.
                return ex.Message;
            }
            finally
            {
                // The command is null when UserAction is not "N", or when the failure happened
                // before GetStoredProcCommand returned. The check keeps Dispose from being called
                // on null.
                if (commandBroker != null)
                    commandBroker.Dispose();
            }
            // Reached only after the procedure call completed, so the value here is always
            // "Success".
            return result;
        }
    }
}
