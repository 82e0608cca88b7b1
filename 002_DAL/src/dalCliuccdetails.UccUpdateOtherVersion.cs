/*
 * Turns one client-details parameter object into a single stored-procedure call that updates a
 * client's record, and reports success as the text "Y" or failure as an exception message. The
 * method first builds a history text from the action and client code and records it through a
 * separate history helper. Then, for the modify action only, it creates a command and adds several
 * hundred named input parameters. Each value is trimmed, formatted as date text, typed as a date,
 * fixed, or given a blank fallback. Two values are overwritten at the end, and the command is
 * executed and then disposed in a finally block. The shared database member and CurrUserObj feed
 * both the logging step and the command.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Model;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalCliuccdetails:DalDispose
    {
        /// <summary>
        /// Builds and runs the client-detail update procedure for the modify action and returns "Y"
        /// when it completes without an exception. An exception from logging, parameter building or
        /// execution is caught and its message returned instead. Callers must therefore compare the
        /// result to "Y" rather than wait for a throw.
        /// </summary>
        public string GetUccUpdate(CliUccDetailsParam vUccParam,string UserAction)
        {
            // Stays null until the procedure call returns; "Y" is the only value ever stored here.
            string strEXEERR = null;
            // cmd is declared before the try and starts as null, so the finally block can see it
            // and tell whether a command was ever created. Only a command built inside the modify
            // branch is created here, and it is the only object this method disposes.
            DbCommand cmd = null;

            // Everything from building the history text to executing the procedure sits in one try
            // block. A null client code, a short financial year, a history failure or a database
            // error therefore all come back to the caller as returned text, never as a thrown
            // exception.
            try
            {
                // Trim on the client code means a null code throws here, before any history is
                // written, and the catch returns that message. UserAction is joined with no
                // separator. An action "X" with client code " AB12 " gives "CutomerCode-XUcc
                // Updation - Param --AB12".
                String strOpType = "CutomerCode-" + UserAction + "Ucc Updation - Param --" + vUccParam.icclientcode.Trim();
                // The history helper is built from the same CurrUserObj that later supplies the
                // financial year, so the log entry and the procedure call act on behalf of one
                // current user. A new helper is created on every call, and nothing here keeps it
                // after the method returns.
                dalLDClassLibrary dalldclass = new dalLDClassLibrary(CurrUserObj);


                // The module name and activity code 1382 tag the history row written below for
                // this operation.
                string strModuleName = Constants.UCC_UPDATION;
                // Despite its prefix this is an int, and it becomes the third argument to
                // OptionHistory. The empty strings, zero, true and 1 that follow are fixed and
                // never depend on the parameter object or the action.
                int strActivityTypecode = 1382;
                // The history entry is written before the command is built or run, so an attempt
                // is logged even when a later step fails and nothing reaches the database. If this
                // call itself throws, the method returns that message and no update is sent.
                dalldclass.OptionHistory(strModuleName, strOpType, strActivityTypecode, "", "", "", 0, true, 1);




                // Only the modify action builds a command, and every parameter below is added
                // inside this branch.
                if (UserAction == Constants.ModifyAction)
                {
                    // This procedure receives the identity, document, tax-residency, declaration
                    // and joint-holder fields in one call. With named stored-procedure parameters,
                    // each name added below must match a parameter the procedure declares.
                    cmd = database.GetStoredProcCommand("Usp_Create_Cashjournal_LDDEV_intcodechange");


                    // Every field passed through Trim() here and below must be non-null. A null
                    // one throws NullReferenceException, the catch returns its message, and the
                    // procedure never runs. Fields guarded by IsNullOrWhiteSpace further down have
                    // no such requirement.
                    database.AddInParameter(cmd, "@pFirmCode", DbType.String, vUccParam.icfirmnumber.Trim());
                    // Only the first four characters of the financial year are sent. A value
                    // shorter than four characters makes Substring throw
                    // ArgumentOutOfRangeException, which comes back as the returned message.
                    database.AddInParameter(cmd, "@pFinyear", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    // The client name is required text and a null name throws here. Surrounding
                    // spaces are removed before sending, so "  Alpha  " reaches the procedure as
                    // "Alpha", but inner spaces are kept.
                    database.AddInParameter(cmd, "@pName", DbType.String, vUccParam.icclientname.Trim());
                    // @pAction is read from icuseraction on the parameter object, not from the
                    // UserAction argument that chose this branch. The two are read independently,
                    // so the procedure receives whatever action text the object carries, even if
                    // it differs from the argument.
                    database.AddInParameter(cmd, "@pAction", DbType.String, vUccParam.icuseraction.Trim());
                    // The client code is trimmed a second time here. It already went through Trim
                    // when the history text was built, so by this point it is known to be
                    // non-null, and the same trimmed text appears in the log and in the call.
                    database.AddInParameter(cmd, "@pClientcode", DbType.String, vUccParam.icclientcode.Trim());
                    // The terminal value is required. An empty string is accepted and sent as
                    // empty, but null throws, and the catch then returns that message.
                    database.AddInParameter(cmd, "@pTerminal", DbType.String, vUccParam.iccterminal.Trim());
                    // A PAN that is empty or blank after trimming is sent as "N" instead of an
                    // empty string. For example "   " becomes "N", while " P1 " becomes "P1".
                    database.AddInParameter(cmd, "@pPanNo", DbType.String, (vUccParam.icpancardno.Trim()).Trim() != "" ? vUccParam.icpancardno.Trim() : "N");
                    // The UCC category is sent trimmed with no fallback. Unlike the PAN two lines
                    // above, a blank category stays an empty string rather than becoming "N".
                    database.AddInParameter(cmd, "@pUCC", DbType.String, vUccParam.icucccategory.Trim());
                    // Passport number and place must be non-null even for a client without a
                    // passport. An empty string passes through Trim and is sent as empty, because
                    // this group has no blank-to-"N" rule like the PAN.
                    database.AddInParameter(cmd, "@pPassportNo", DbType.String, vUccParam.icpassportno.Trim());
                    database.AddInParameter(cmd, "@pPassportPlace", DbType.String, vUccParam.icpassportplace.Trim());
                    // Dates in this list reach the procedure as text in "dd-MMM-yyyy" form, not as
                    // typed dates. The MMM part is the abbreviated month name of the current
                    // thread culture, so the exact text depends on the culture the process runs
                    // under. The day is always two digits, so day 5 prints as "05".
                    database.AddInParameter(cmd, "@pPassportIssueDt", DbType.String, vUccParam.icpassportdt.ToString("dd-MMM-yyyy"));
                    // The expiry date is formatted on its own, in the same way as the issue date.
                    // An expiry earlier than the issue date is sent exactly as given, since
                    // nothing here compares the two.
                    database.AddInParameter(cmd, "@pPassportExpDt", DbType.String, vUccParam.icpassportexpdt.ToString("dd-MMM-yyyy"));
                    // The voter ID number and place follow the required-trim rule, and the voter
                    // ID issue date on the next line uses the same culture-dependent
                    // day-month-year text as the passport dates.
                    database.AddInParameter(cmd, "@pVoterIdNo", DbType.String, vUccParam.icvoterid.Trim());
                    database.AddInParameter(cmd, "@pVoterIdPlace", DbType.String, vUccParam.icvoterplace.Trim());
                    database.AddInParameter(cmd, "@pVoterIdIssueDt", DbType.String, vUccParam.icvoterdt.ToString("dd-MMM-yyyy"));
                    // The driving licence number is read from icregno, and the next three
                    // parameters come from icregplace, icregdt and icregauth. Searching for the
                    // parameter names will not find these source fields, so the mapping has to be
                    // read from these lines.
                    database.AddInParameter(cmd, "@pDrivingLicenseNo", DbType.String, vUccParam.icregno.Trim());
                    database.AddInParameter(cmd, "@pDrivingLic_Place", DbType.String, vUccParam.icregplace.Trim());
                    database.AddInParameter(cmd, "@pDrivingLicIssueDt", DbType.String, vUccParam.icregdt.ToString("dd-MMM-yyyy"));
                    database.AddInParameter(cmd, "@pDrivingLicAuthority", DbType.String, vUccParam.icregauth.Trim());
                    // This license group is separate from the driving-licence group above. Its
                    // four values come from the iclicense fields, and unlike the driving-licence
                    // group it also sends an expiry date, formatted the same way.
                    database.AddInParameter(cmd, "@pLicenseNo", DbType.String, vUccParam.iclicenseno.Trim());
                    database.AddInParameter(cmd, "@pLicensePlace", DbType.String, vUccParam.iclicenseplace.Trim());
                    database.AddInParameter(cmd, "@pLicenseIssueDt", DbType.String, vUccParam.iclicensedt.ToString("dd-MMM-yyyy"));
                    database.AddInParameter(cmd, "@pLicenseExpDt", DbType.String, vUccParam.iclicenseexpdt.ToString("dd-MMM-yyyy"));
                    // Ration card number and place are required trimmed text, and the issue date
                    // on the line after next is sent as formatted text. This gives the same
                    // number, place and date pattern used by several document groups in this list.
                    database.AddInParameter(cmd, "@pRationCardNo", DbType.String, vUccParam.icrationcardno.Trim());
                    database.AddInParameter(cmd, "@pRationCardPlace", DbType.String, vUccParam.icrationplace.Trim());
                    database.AddInParameter(cmd, "@pRationCardIssueDt", DbType.String, vUccParam.icrationdt.ToString("dd-MMM-yyyy"));
                    // The father's name goes out as three trimmed parts here and again as a single
                    // text in @pFatherHusbandName further down. The two come from different
                    // fields, and nothing in this method keeps them consistent with each other.
                    database.AddInParameter(cmd, "@pFirstNameFather", DbType.String, vUccParam.icfname.Trim());
                    database.AddInParameter(cmd, "@pMiddleNameFather", DbType.String, vUccParam.icmname.Trim());
                    database.AddInParameter(cmd, "@pLastNameFather", DbType.String, vUccParam.iclname.Trim());
                    // The name as per the UCC document and the contact person are read from their
                    // own fields. They are sent separately from @pName above, so a client can have
                    // a different name in each of these parameters.
                    database.AddInParameter(cmd, "@pnameasperUccdoc", DbType.String, vUccParam.icuccclientname.Trim());
                    database.AddInParameter(cmd, "@pContactPerson", DbType.String, vUccParam.icucccontactperson.Trim());
                    // Investor status is always sent empty; no field of the parameter object feeds
                    // it.
                    database.AddInParameter(cmd, "@pInvestorStatus", DbType.String, "");
                    // The date of birth or incorporation is text like the other document dates.
                    // Under an English culture, 5 March 1990 becomes "05-Mar-1990", while another
                    // culture would put its own month abbreviation in the middle.
                    database.AddInParameter(cmd, "@pDOBIncoporationDate", DbType.String, vUccParam.icuccdtdob.ToString("dd-MMM-yyyy"));
                    // Lease agreement number and place are required trimmed text, and the lease
                    // date follows as formatted text. The residence-agreement group after it uses
                    // the same three-part pattern.
                    database.AddInParameter(cmd, "@pLeaseAgreementNo", DbType.String, vUccParam.icleaseno.Trim());
                    database.AddInParameter(cmd, "@pLeaseAgreementPlace", DbType.String, vUccParam.icleaseplace.Trim());
                    database.AddInParameter(cmd, "@pLeaseAgreementDate", DbType.String, vUccParam.icleasedate.ToString("dd-MMM-yyyy"));
                    database.AddInParameter(cmd, "@pResidenceAgreementNo", DbType.String, vUccParam.icresiagreement.Trim());
                    database.AddInParameter(cmd, "@pResidenceAgreementPlace", DbType.String, vUccParam.icresiagplace.Trim());
                    database.AddInParameter(cmd, "@pResidenceAgreementDate", DbType.String, vUccParam.icresiagdt.ToString("dd-MMM-yyyy"));
                    // The gas bill group sends provider, bill number and bill date. Provider and
                    // number must be non-null, while the date is always formatted, so an unused
                    // gas bill still needs empty strings rather than null in its text fields.
                    database.AddInParameter(cmd, "@pGasBillProvider", DbType.String, vUccParam.icgasprovider.Trim());
                    database.AddInParameter(cmd, "@pGasBillNo", DbType.String, vUccParam.icgasbill.Trim());
                    database.AddInParameter(cmd, "@pGasBillDate", DbType.String, vUccParam.icgasbilldt.ToString("dd-MMM-yyyy"));
                    // Insurance company and policy number are trimmed text, and the policy date
                    // follows in the usual day-month-year text form.
                    database.AddInParameter(cmd, "@pInsCompany", DbType.String, vUccParam.icinscname.Trim());
                    database.AddInParameter(cmd, "@pInsPolicy", DbType.String, vUccParam.icinspolicy.Trim());
                    database.AddInParameter(cmd, "@pInsDate", DbType.String, vUccParam.icinspolicydt.ToString("dd-MMM-yyyy"));
                    // The telephone, electricity and society blocks that follow each send a
                    // provider or name, a number, and a date. The same rules apply to all three:
                    // text fields are trimmed and must not be null, and dates become formatted
                    // text.
                    database.AddInParameter(cmd, "@pTelephoneProvider", DbType.String, vUccParam.ictelprovider.Trim());
                    database.AddInParameter(cmd, "@pTelephoneBill", DbType.String, vUccParam.ictelbill.Trim());
                    database.AddInParameter(cmd, "@pTelephoneBillDate", DbType.String, vUccParam.ictelbilldt.ToString("dd-MMM-yyyy"));
                    database.AddInParameter(cmd, "@pElectricityProvider", DbType.String, vUccParam.icelecprovider.Trim());
                    database.AddInParameter(cmd, "@pElectricityBill", DbType.String, vUccParam.icelecbill.Trim());
                    database.AddInParameter(cmd, "@pElectricityBillDate", DbType.String, vUccParam.icelecbilldt.ToString("dd-MMM-yyyy"));
                    database.AddInParameter(cmd, "@pSocietyBillMaintenance", DbType.String, vUccParam.icsocbillmaint.Trim());
                    database.AddInParameter(cmd, "@pSocietyName", DbType.String, vUccParam.icsocname.Trim());
                    database.AddInParameter(cmd, "@pSocietyBillDate", DbType.String, vUccParam.icsocbilldt.ToString("dd-MMM-yyyy"));
                    // Entity code and application number are required trimmed text. The business
                    // date and application date on the next two lines are formatted independently,
                    // so they can differ and are not checked against each other.
                    database.AddInParameter(cmd, "@pEntityCode", DbType.String, vUccParam.icEntitycode.Trim());
                    database.AddInParameter(cmd, "@pApplicationNo", DbType.String, vUccParam.icApplicationnumber.Trim());
                    database.AddInParameter(cmd, "@pBusinessDate", DbType.String, vUccParam.icBusinessdate.ToString("dd-MMM-yyyy"));
                    database.AddInParameter(cmd, "@pApplicationDt", DbType.String, vUccParam.icApplicationdate.ToString("dd-MMM-yyyy"));
                    // These four PAN-exemption values are trimmed but get no fallback. A blank
                    // input is sent as an empty string, even though the PAN itself would have
                    // become "N" in the same situation.
                    database.AddInParameter(cmd, "@pPancopyEnclosed", DbType.String, vUccParam.icPancopyenclosed.Trim());
                    database.AddInParameter(cmd, "@pPanExemptidProof", DbType.String, vUccParam.icPanExemptidProof.Trim());
                    database.AddInParameter(cmd, "@pPanExempted", DbType.String, vUccParam.icPanexempted.Trim());
                    database.AddInParameter(cmd, "@pPanExemptCode", DbType.String, vUccParam.icPanexemptcode.Trim());
                    // Company code and the free-text company-others field are both required. Each
                    // must be at least an empty string, because Trim on null throws before the
                    // procedure is reached.
                    database.AddInParameter(cmd, "@pCompanyCode", DbType.String, vUccParam.icCompanycode.Trim());
                    database.AddInParameter(cmd, "@pCompanyOthers", DbType.String, vUccParam.icCompanyothers.Trim());
                    // Nationality, other country of taxation, resident status and NRI proof are
                    // each read from a field ending in "code" and sent trimmed. A null in any of
                    // the four stops the whole update.
                    database.AddInParameter(cmd, "@pNationality", DbType.String, vUccParam.icNationalitycode.Trim());
                    database.AddInParameter(cmd, "@pOtherCountryOfTaxation", DbType.String, vUccParam.icOthercountrycode.Trim());
                    database.AddInParameter(cmd, "@pResidentStatus", DbType.String, vUccParam.icResidentstatuscode.Trim());
                    database.AddInParameter(cmd, "@pNRIProof", DbType.String, vUccParam.icNRIproofcode.Trim());
                    // Address proof and correspondence-address proof each send a proof value, a
                    // date and a reference code. The dates become text while the other two parts
                    // are trimmed strings.
                    database.AddInParameter(cmd, "@pAddressProof", DbType.String, vUccParam.icAddressproof.Trim());
                    database.AddInParameter(cmd, "@pAddressProofDate", DbType.String, vUccParam.icAddressproofdate.ToString("dd-MMM-yyyy"));
                    database.AddInParameter(cmd, "@pAddressProofRefCode", DbType.String, vUccParam.icAddressproofrefcode.Trim());
                    database.AddInParameter(cmd, "@pCorrAddressProof", DbType.String, vUccParam.icCorrAddressproof.Trim());
                    database.AddInParameter(cmd, "@pCorrAddressProofDate", DbType.String, vUccParam.icCorrAddressproofdate.ToString("dd-MMM-yyyy"));
                    database.AddInParameter(cmd, "@pCorrAddressProofRefCode", DbType.String, vUccParam.icCorrAddressproofrefcode.Trim());
                    // The combined father or husband name is trimmed text taken from its own
                    // field. It is independent of the three father-name parts sent earlier.
                    database.AddInParameter(cmd, "@pFatherHusbandName", DbType.String, vUccParam.icFatherhusbandname.Trim());
                    // Despite the IFSC in the parameter name, the value is the bank statement
                    // date, formatted as day-month-year text like the other document dates.
                    database.AddInParameter(cmd, "@pBankStatementDateIFSC", DbType.String, vUccParam.icBankstatementdate.ToString("dd-MMM-yyyy"));
                    // Document submission code and occupation code are trimmed and required. The
                    // other-occupation field that follows is the exception in this stretch,
                    // because it is sent without Trim.
                    database.AddInParameter(cmd, "@pDocSubmissionCode", DbType.String, vUccParam.icDocsubmissioncode.Trim());
                    database.AddInParameter(cmd, "@pOccupationCode", DbType.String, vUccParam.icOccupationcode.Trim());
                    // Unlike its neighbours, other occupation is passed as it stands: it is not
                    // trimmed and has no blank-to-empty fallback.
                    database.AddInParameter(cmd, "@pOtherOccupation", DbType.String, vUccParam.icOtheroccupation);
                    // Place of incorporation and the free-text other-information field are trimmed
                    // before sending. A value of spaces only therefore arrives as an empty string.
                    database.AddInParameter(cmd, "@pPlaceOfIncorporation", DbType.String, vUccParam.icPlaceofincorporation.Trim());
                    database.AddInParameter(cmd, "@pAnyOtherInformation", DbType.String, vUccParam.icAnyotherinformation.Trim());
                    // AML category, UCC service flag, CIN flag and corporate CIN are all required
                    // trimmed text. The CIN is sent whatever the flag says, because this code does
                    // not tie the two together.
                    database.AddInParameter(cmd, "@pAmlCategory", DbType.String, vUccParam.icAmlcategory.Trim());
                    database.AddInParameter(cmd, "@pUCCServiceRequired", DbType.String, vUccParam.icUCCservicerequired.Trim());
                    database.AddInParameter(cmd, "@pCorporateHasCINFlag", DbType.String, vUccParam.icCorporatehascinflag.Trim());
                    database.AddInParameter(cmd, "@pCorporateCIN", DbType.String, vUccParam.icCorporatecin.Trim());
                    // The name and designation of the person doing the in-person verification come
                    // from icNameofpersondoingipv and icDesignofpersondoingipv. These differ from
                    // the parameter names, which refer to a sub-broker.
                    database.AddInParameter(cmd, "@pPersonVisitingEE_SubBrokerName", DbType.String, vUccParam.icNameofpersondoingipv.Trim());
                    database.AddInParameter(cmd, "@pDesignationOfPersonVisitingEE_SubBrokerName", DbType.String, vUccParam.icDesignofpersondoingipv.Trim());
                    // Master PAN and its relationship are trimmed required text. Unlike the
                    // client's own PAN, a blank master PAN is sent as an empty string, not "N".
                    database.AddInParameter(cmd, "@pMasterPANNo", DbType.String, vUccParam.icMasterPancode.Trim());
                    database.AddInParameter(cmd, "@pMasterPANRelationship", DbType.String, vUccParam.icMasterpanrelationship.Trim());
                    // The document IPV code is trimmed text, and its date on the next line is sent
                    // as formatted text. This date is different from the FH and SH IPV dates
                    // further down, which are typed dates.
                    database.AddInParameter(cmd, "@pDocLinkIPVCode", DbType.String, vUccParam.icdocipvcode.Trim());
                    database.AddInParameter(cmd, "@pDocLinkIPVDate", DbType.String, vUccParam.icdocipvdate.ToString("dd-MMM-yyyy"));
                    // Marital status is trimmed and upper-cased with the current culture before
                    // sending, so mixed-case input reaches the procedure in a single form.
                    database.AddInParameter(cmd, "@pMaritalStatus", DbType.String, vUccParam.icMaritalstatus.Trim().ToUpper());
                    // Data source is passed as it stands, with no trimming and no blank check.
                    database.AddInParameter(cmd, "@pDataSource", DbType.String, vUccParam.icDataSource);
                    // From here on, optional fields use IsNullOrWhiteSpace: null or
                    // whitespace-only input becomes an empty string, while a non-blank value is
                    // sent untrimmed. For example "  " gives "" but " X " stays " X ", leading
                    // space included.
                    database.AddInParameter(cmd, "@pAddressTypeCode", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icAddressTypeCode) ? "" : vUccParam.icAddressTypeCode);
                    // Place and country of birth use the blank-to-empty rule. A client with no
                    // birthplace data therefore sends two empty strings instead of failing, unlike
                    // the trimmed fields earlier in the list.
                    database.AddInParameter(cmd, "@pPlaceofBirth", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icPlaceofBirth) ? "" : vUccParam.icPlaceofBirth);
                    database.AddInParameter(cmd, "@pCountryBirth", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icCountryBirth) ? "" : vUccParam.icCountryBirth);
                    // The four tax-residency slots each send a residence, an ID number and an ID
                    // type, in order from 1 to 4. Each value is checked on its own, so slot 3 can
                    // be empty while slot 4 is filled, and the procedure receives exactly that.
                    database.AddInParameter(cmd, "@pTaxResi1", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icTaxResi1) ? "" : vUccParam.icTaxResi1);
                    database.AddInParameter(cmd, "@pPayIDNo1", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icPayIDNo1) ? "" : vUccParam.icPayIDNo1);
                    database.AddInParameter(cmd, "@pIdType1", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icIdType1) ? "" : vUccParam.icIdType1);
                    database.AddInParameter(cmd, "@pTaxResi2", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icTaxResi2) ? "" : vUccParam.icTaxResi2);
                    database.AddInParameter(cmd, "@pPayIDNo2", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icPayIDNo2) ? "" : vUccParam.icPayIDNo2);
                    database.AddInParameter(cmd, "@pIdType2", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icIdType2) ? "" : vUccParam.icIdType2);
                    database.AddInParameter(cmd, "@pTaxResi3", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icTaxResi3) ? "" : vUccParam.icTaxResi3);
                    database.AddInParameter(cmd, "@pPayIDNo3", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icPayIDNo3) ? "" : vUccParam.icPayIDNo3);
                    database.AddInParameter(cmd, "@pIdType3", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icIdType3) ? "" : vUccParam.icIdType3);
                    database.AddInParameter(cmd, "@pTaxResi4", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icTaxResi4) ? "" : vUccParam.icTaxResi4);
                    database.AddInParameter(cmd, "@pPayIDNo4", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icPayIDNo4) ? "" : vUccParam.icPayIDNo4);
                    database.AddInParameter(cmd, "@pIdType4", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icIdType4) ? "" : vUccParam.icIdType4);
                    // Source of wealth, corporate service, tax-exemption code and both GII values
                    // are optional. Each becomes an empty string when blank, and filled values
                    // keep their original spacing.
                    database.AddInParameter(cmd, "@pSourceWealth", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icSourceWealth) ? "" : vUccParam.icSourceWealth);
                    database.AddInParameter(cmd, "@pCorpService", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icCorpService) ? "" : vUccParam.icCorpService);
                    database.AddInParameter(cmd, "@pTaxExempCode", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icTaxExempCode) ? "" : vUccParam.icTaxExempCode);
                    database.AddInParameter(cmd, "@pGIIFlag", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icGIIFlag) ? "" : vUccParam.icGIIFlag);
                    database.AddInParameter(cmd, "@pGIINo", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icGIINo) ? "" : vUccParam.icGIINo);
                    // These five parameters, and the one after nature of business, are added as
                    // "NA"; @pnameasperpan and @pOrgpersonipv are given input values further down.
                    database.AddInParameter(cmd, "@pILPAN", DbType.String, "NA");
                    database.AddInParameter(cmd, "@pnameasperpan", DbType.String, "NA");
                    database.AddInParameter(cmd, "@pFathername", DbType.String, "NA");
                    database.AddInParameter(cmd, "@pMothername", DbType.String, "NA");
                    // This "NA" only holds until the SetParameterValue calls at the end of the
                    // branch replace it. Those calls find the parameter by name on this command,
                    // so this add must stay ahead of them.
                    database.AddInParameter(cmd, "@pOrgpersonipv", DbType.String, "NA");
                    // Nature of business is optional. It sits between two fixed "NA" parameters
                    // but, unlike them, reads a field of the parameter object.
                    database.AddInParameter(cmd, "@pNatureBusiness", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icNatureBusines) ? "" : vUccParam.icNatureBusines);
                    // @pOccupationCodeFH is always "NA". It is a different parameter from
                    // @pCoccupationcodeFH further down, which does read a field, so the two should
                    // not be confused when editing.
                    database.AddInParameter(cmd, "@pOccupationCodeFH", DbType.String, "NA");
                    // The exchange list is optional and sent untrimmed. An input of "  " becomes
                    // "", while " X " keeps its spaces.
                    database.AddInParameter(cmd, "@pExchList", DbType.String, string.IsNullOrWhiteSpace(vUccParam.icExchList) ? "" : vUccParam.icExchList);
                    // When blank, FATCA category falls back to "NA", whereas most optional fields
                    // around it fall back to an empty string.
                    database.AddInParameter(cmd, "@pFatcaCategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icFatcaCategory) ? vUccParam.icFatcaCategory : "NA"));
                    // The ten foreign-address and contact values fall back to empty strings
                    // independently. A foreign address with only a city filled in therefore
                    // reaches the procedure with the other nine values empty.
                    database.AddInParameter(cmd, "@pForeignAdd1", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignAdd1) ? "" : vUccParam.ForeignAdd1);
                    database.AddInParameter(cmd, "@pForeignAdd2", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignAdd2) ? "" : vUccParam.ForeignAdd2);
                    database.AddInParameter(cmd, "@pForeignAdd3", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignAdd3) ? "" : vUccParam.ForeignAdd3);
                    database.AddInParameter(cmd, "@pForeignCity", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignCity) ? "" : vUccParam.ForeignCity);
                    database.AddInParameter(cmd, "@pForeignPincode", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignPincode) ? "" : vUccParam.ForeignPincode);
                    database.AddInParameter(cmd, "@pForeignState", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignState) ? "" : vUccParam.ForeignState);
                    database.AddInParameter(cmd, "@pForeignCountry", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignCountry) ? "" : vUccParam.ForeignCountry);
                    database.AddInParameter(cmd, "@pForeignTelphone", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignTelphone) ? "" : vUccParam.ForeignTelphone);
                    database.AddInParameter(cmd, "@pForeignFaxno", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignFaxno) ? "" : vUccParam.ForeignFaxno);
                    database.AddInParameter(cmd, "@pForeignMobileno", DbType.String, string.IsNullOrWhiteSpace(vUccParam.ForeignMobileno) ? "" : vUccParam.ForeignMobileno);
                    // From here the test is written as !IsNullOrWhiteSpace ? value : "". It gives
                    // the same result as the IsNullOrWhiteSpace ? "" : value form used above, so
                    // the two spellings behave alike.
                    database.AddInParameter(cmd, "@pCityofbirthFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthfh) ? vUccParam.cCityofbirthfh : ""));
                    database.AddInParameter(cmd, "@pCountryCodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodefh) ? vUccParam.cCountryCodefh : ""));
                    // The se, th and gur groups each send a nationality code, country of birth,
                    // country code and city of birth. That gives four values per group, and each
                    // one falls back to an empty string on its own.
                    database.AddInParameter(cmd, "@pnationalitycodese", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodese) ? vUccParam.Cnationalitycodese : ""));
                    database.AddInParameter(cmd, "@pCountryofbirthse", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthse) ? vUccParam.cCountryofbirthse : ""));
                    database.AddInParameter(cmd, "@pCountryCodese", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodese) ? vUccParam.cCountryCodese : ""));
                    database.AddInParameter(cmd, "@pCityofbirthse", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthse) ? vUccParam.cCityofbirthse : ""));
                    database.AddInParameter(cmd, "@pnationalitycodeth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodeth) ? vUccParam.Cnationalitycodeth : ""));
                    database.AddInParameter(cmd, "@pCountryofbirthth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthth) ? vUccParam.cCountryofbirthth : ""));
                    database.AddInParameter(cmd, "@pCountryCodeth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodeth) ? vUccParam.cCountryCodeth : ""));
                    database.AddInParameter(cmd, "@pCityofbirthth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthth) ? vUccParam.cCityofbirthth : ""));
                    database.AddInParameter(cmd, "@pnationalitycodegur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodegur) ? vUccParam.Cnationalitycodegur : ""));
                    database.AddInParameter(cmd, "@pCountryofbirthgur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthgur) ? vUccParam.cCountryofbirthgur : ""));
                    database.AddInParameter(cmd, "@pCountryCodegur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodegur) ? vUccParam.cCountryCodegur : ""));
                    database.AddInParameter(cmd, "@pCityofbirthgur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthgur) ? vUccParam.cCityofbirthgur : ""));
                    // The three declaration flags for the main holder are passed as they stand.
                    // The SH and TH versions further down get the blank-to-empty fallback.
                    database.AddInParameter(cmd, "@pInUSResident", DbType.String, vUccParam.InUSResident);
                    database.AddInParameter(cmd, "@pInPerResident", DbType.String, vUccParam.InPerResident);
                    database.AddInParameter(cmd, "@pInUSCitizen", DbType.String, vUccParam.InUSCitizen);
                    // The four main-holder tax-pay reasons fall back to an empty string, but their
                    // descriptions fall back to "NA". With reason 1 and its description both
                    // blank, the procedure receives "" and "NA".
                    database.AddInParameter(cmd, "@pTaxPayReason1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1) ? vUccParam.TaxPayReason1 : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2) ? vUccParam.TaxPayReason2 : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3) ? vUccParam.TaxPayReason3 : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4) ? vUccParam.TaxPayReason4 : ""));
                    // When blank, the main holder's tax-reason descriptions become "NA". The SH
                    // and TH descriptions further down become an empty string instead.
                    database.AddInParameter(cmd, "@pTaxPayReason1Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1Desc) ? vUccParam.TaxPayReason1Desc : "NA"));
                    database.AddInParameter(cmd, "@pTaxPayReason2Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2Desc) ? vUccParam.TaxPayReason2Desc : "NA"));
                    database.AddInParameter(cmd, "@pTaxPayReason3Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3Desc) ? vUccParam.TaxPayReason3Desc : "NA"));
                    database.AddInParameter(cmd, "@pTaxPayReason4Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4Desc) ? vUccParam.TaxPayReason4Desc : "NA"));
                    // The main holder's CRS declaration date is sent as formatted text. The FH and
                    // SH declaration dates further down are typed dates, so the procedure gets
                    // these in two different forms.
                    database.AddInParameter(cmd, "@pdtcrsdeclaration", DbType.String, vUccParam.dtcrsdeclaration.ToString("dd-MMM-yyyy"));
                    // The SH data source falls back to an empty string when blank. The main
                    // @pDataSource is passed exactly as given, so a null main value is not
                    // converted while a null SH value becomes "".
                    database.AddInParameter(cmd, "@pIncorpSHDataSource", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHDataSource) ? vUccParam.icSHDataSource : ""));
                    database.AddInParameter(cmd, "@pIncorpSHAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHAddressTypeCode) ? vUccParam.icSHAddressTypeCode : ""));
                    // The SH tax-residency slots mirror the main holder's four triples, each value
                    // with the empty-string fallback. An SH with no foreign tax residence
                    // therefore sends twelve empty strings here.
                    database.AddInParameter(cmd, "@pIncorpSHTaxResi1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi1) ? vUccParam.icSHTaxResi1 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHPayIDNo1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo1) ? vUccParam.icSHPayIDNo1 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHIdType1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType1) ? vUccParam.icSHIdType1 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHTaxResi2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi2) ? vUccParam.icSHTaxResi2 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHPayIDNo2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo2) ? vUccParam.icSHPayIDNo2 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHIdType2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType2) ? vUccParam.icSHIdType2 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHTaxResi3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi3) ? vUccParam.icSHTaxResi3 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHPayIDNo3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo3) ? vUccParam.icSHPayIDNo3 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHIdType3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType3) ? vUccParam.icSHIdType3 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHTaxResi4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi4) ? vUccParam.icSHTaxResi4 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHPayIDNo4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo4) ? vUccParam.icSHPayIDNo4 : ""));
                    database.AddInParameter(cmd, "@pIncorpSHIdType4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType4) ? vUccParam.icSHIdType4 : ""));
                    // The SH source of wealth, corporate service, exemption code and GII values
                    // follow the main holder's set but are read from the icSH fields.
                    database.AddInParameter(cmd, "@pIncorpSHSourceWealth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHSourceWealth) ? vUccParam.icSHSourceWealth : ""));
                    database.AddInParameter(cmd, "@pIncorpSHCorpService", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHCorpService) ? vUccParam.icSHCorpService : ""));
                    database.AddInParameter(cmd, "@pIncorpSHTaxExempCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxExempCode) ? vUccParam.icSHTaxExempCode : ""));
                    database.AddInParameter(cmd, "@pIncorpSHGIIFlag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHGIIFlag) ? vUccParam.icSHGIIFlag : ""));
                    database.AddInParameter(cmd, "@pIncorpSHGIINo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHGIINo) ? vUccParam.icSHGIINo : ""));
                    // For the SH set, these identity fields are always sent empty; the parameter
                    // object is not read for them.
                    database.AddInParameter(cmd, "@pIncorpSHILPAN", DbType.String, string.Empty);
                    database.AddInParameter(cmd, "@pIncorpSHnameasperpan", DbType.String, string.Empty);
                    database.AddInParameter(cmd, "@pIncorpSHFathername", DbType.String, string.Empty);
                    // The SH FATCA category falls back to "" rather than the "NA" used for the
                    // main holder. The same source field is also sent again as @pSFatcaCategory
                    // further down.
                    database.AddInParameter(cmd, "@pIncorpSHFatcaCategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHFatcaCategory) ? vUccParam.icSHFatcaCategory : ""));
                    database.AddInParameter(cmd, "@pIncorpSHcnationalitycode", DbType.String, string.Empty);
                    // SH nature of business and, two lines below, the SH exchange list are the
                    // only values in this part that read fields. They are mixed in among the SH
                    // parameters that are always empty.
                    database.AddInParameter(cmd, "@pIncorpSHNatureBusines", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHNatureBusines) ? vUccParam.icSHNatureBusines : ""));
                    database.AddInParameter(cmd, "@pIncorpSHCountryCode", DbType.String, string.Empty);
                    database.AddInParameter(cmd, "@pIncorpSHExchList", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHExchList) ? vUccParam.icSHExchList : ""));
                    // The TH data source and address type use the blank-to-empty rule. This
                    // matches the SH set, not the main holder's unconverted data source.
                    database.AddInParameter(cmd, "@pTHDataSource", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHDataSource) ? vUccParam.icTHDataSource : ""));
                    database.AddInParameter(cmd, "@pTHAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHAddressTypeCode) ? vUccParam.icTHAddressTypeCode : ""));
                    // The TH tax-residency triples repeat the SH layout one to one, reading the
                    // icTH fields, with each value falling back to an empty string.
                    database.AddInParameter(cmd, "@pTHTaxResi1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi1) ? vUccParam.icTHTaxResi1 : ""));
                    database.AddInParameter(cmd, "@pTHPayIDNo1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo1) ? vUccParam.icTHPayIDNo1 : ""));
                    database.AddInParameter(cmd, "@pTHIdType1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType1) ? vUccParam.icTHIdType1 : ""));
                    database.AddInParameter(cmd, "@pTHTaxResi2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi2) ? vUccParam.icTHTaxResi2 : ""));
                    database.AddInParameter(cmd, "@pTHPayIDNo2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo2) ? vUccParam.icTHPayIDNo2 : ""));
                    database.AddInParameter(cmd, "@pTHIdType2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType2) ? vUccParam.icTHIdType2 : ""));
                    database.AddInParameter(cmd, "@pTHTaxResi3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi3) ? vUccParam.icTHTaxResi3 : ""));
                    database.AddInParameter(cmd, "@pTHPayIDNo3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo3) ? vUccParam.icTHPayIDNo3 : ""));
                    database.AddInParameter(cmd, "@pTHIdType3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType3) ? vUccParam.icTHIdType3 : ""));
                    database.AddInParameter(cmd, "@pTHTaxResi4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi4) ? vUccParam.icTHTaxResi4 : ""));
                    database.AddInParameter(cmd, "@pTHPayIDNo4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo4) ? vUccParam.icTHPayIDNo4 : ""));
                    database.AddInParameter(cmd, "@pTHIdType4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType4) ? vUccParam.icTHIdType4 : ""));
                    // The TH source of wealth, corporate service, exemption code and GII values
                    // come from the icTH fields with the usual blank-to-empty rule.
                    database.AddInParameter(cmd, "@pTHSourceWealth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHSourceWealth) ? vUccParam.icTHSourceWealth : ""));
                    database.AddInParameter(cmd, "@pTHCorpService", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHCorpService) ? vUccParam.icTHCorpService : ""));
                    database.AddInParameter(cmd, "@pTHTaxExempCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxExempCode) ? vUccParam.icTHTaxExempCode : ""));
                    database.AddInParameter(cmd, "@pTHGIIFlag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHGIIFlag) ? vUccParam.icTHGIIFlag : ""));
                    database.AddInParameter(cmd, "@pTHGIINo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHGIINo) ? vUccParam.icTHGIINo : ""));
                    // Likewise for the TH set, these identity fields are always sent as empty
                    // strings.
                    database.AddInParameter(cmd, "@pTHILPAN", DbType.String, string.Empty);
                    database.AddInParameter(cmd, "@pTHnameasperpan", DbType.String, string.Empty);
                    database.AddInParameter(cmd, "@pTHFathername", DbType.String, string.Empty);
                    database.AddInParameter(cmd, "@pTHMothername", DbType.String, string.Empty);
                    database.AddInParameter(cmd, "@pTHOrgpersonipv", DbType.String, string.Empty);
                    // TH nature of business and exchange list read fields, while the TH country
                    // code between them is always empty.
                    database.AddInParameter(cmd, "@pTHNatureBusines", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHNatureBusines) ? vUccParam.icTHNatureBusines : ""));
                    database.AddInParameter(cmd, "@pTHCountryCode", DbType.String, string.Empty);
                    database.AddInParameter(cmd, "@pTHExchList", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHExchList) ? vUccParam.icTHExchList : ""));
                    // This takes the same source field as @pIncorpSHFatcaCategory, so both
                    // parameter names receive identical text.
                    database.AddInParameter(cmd, "@pSFatcaCategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHFatcaCategory) ? vUccParam.icSHFatcaCategory : ""));
                    // The TH FATCA category falls back to an empty string, matching the SH rule
                    // rather than the main holder's "NA".
                    database.AddInParameter(cmd, "@pTHFatcaCategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHFatcaCategory) ? vUccParam.icTHFatcaCategory : ""));
                    // Place of birth for SH and TH is optional text. This is separate from the se
                    // and th country and city-of-birth values sent earlier.
                    database.AddInParameter(cmd, "@pIncorpSHPlaceofBirth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPlaceofBirth) ? vUccParam.icSHPlaceofBirth : ""));
                    database.AddInParameter(cmd, "@pTHPlaceofBirth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPlaceofBirth) ? vUccParam.icTHPlaceofBirth : ""));
                    // The SH declaration flags are converted from blank to empty, unlike the main
                    // holder's three flags, which pass null through unchanged.
                    database.AddInParameter(cmd, "@pIncorpSHInUSResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHUSResident) ? vUccParam.InSHUSResident : ""));
                    database.AddInParameter(cmd, "@pIncorpSHInPerResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHPerResident) ? vUccParam.InSHPerResident : ""));
                    database.AddInParameter(cmd, "@pIncorpSHInUSCitizen", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHUSCitizen) ? vUccParam.InSHUSCitizen : ""));
                    // The SH tax-pay reasons and their descriptions all fall back to an empty
                    // string. Blank SH descriptions therefore differ from the main holder's "NA".
                    database.AddInParameter(cmd, "@pTaxPayReason1SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1SH) ? vUccParam.TaxPayReason1SH : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason2SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2SH) ? vUccParam.TaxPayReason2SH : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason3SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3SH) ? vUccParam.TaxPayReason3SH : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason4SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4SH) ? vUccParam.TaxPayReason4SH : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason1SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1SHDesc) ? vUccParam.TaxPayReason1SHDesc : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason2SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2SHDesc) ? vUccParam.TaxPayReason2SHDesc : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason3SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3SHDesc) ? vUccParam.TaxPayReason3SHDesc : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason4SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4SHDesc) ? vUccParam.TaxPayReason4SHDesc : ""));
                    // The SH CRS declaration date is sent as formatted text. The SH IPV and
                    // declaration dates further down go as typed dates instead.
                    database.AddInParameter(cmd, "@pdtSHcrsdeclaration", DbType.String, vUccParam.dtSHcrsdeclaration.ToString("dd-MMM-yyyy"));
                    // The TH declaration flags, reasons and descriptions copy the SH rules
                    // exactly, all falling back to empty strings.
                    database.AddInParameter(cmd, "@pIncorpTHInUSResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHUSResident) ? vUccParam.InTHUSResident : ""));
                    database.AddInParameter(cmd, "@pIncorpTHInPerResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHPerResident) ? vUccParam.InTHPerResident : ""));
                    database.AddInParameter(cmd, "@pIncorpTHInUSCitizen", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHUSCitizen) ? vUccParam.InTHUSCitizen : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason1TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1TH) ? vUccParam.TaxPayReason1TH : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason2TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2TH) ? vUccParam.TaxPayReason2TH : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason3TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3TH) ? vUccParam.TaxPayReason3TH : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason4TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4TH) ? vUccParam.TaxPayReason4TH : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason1THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1THDesc) ? vUccParam.TaxPayReason1THDesc : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason2THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2THDesc) ? vUccParam.TaxPayReason2THDesc : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason3THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3THDesc) ? vUccParam.TaxPayReason3THDesc : ""));
                    database.AddInParameter(cmd, "@pTaxPayReason4THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4THDesc) ? vUccParam.TaxPayReason4THDesc : ""));
                    // The TH CRS declaration date is formatted text. This list has no typed TH IPV
                    // or declaration date; typed dates exist only for FH and SH.
                    database.AddInParameter(cmd, "@pdtTHcrsdeclaration", DbType.String, vUccParam.dtTHcrsdeclaration.ToString("dd-MMM-yyyy"));
                    // Country of registration and the non-individual values that follow are
                    // optional. A blank value becomes "" and a filled value is sent untrimmed.
                    database.AddInParameter(cmd, "@pCoutryofRegistration", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCoutryofRegistration) ? vUccParam.cCoutryofRegistration : ""));
                    database.AddInParameter(cmd, "@pNonIndFFIflag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndFFIflag) ? vUccParam.cNonIndFFIflag : ""));
                    // The parameter name says FFI, but the value comes from cNonIndFIICategory.
                    // Keep this mapping when renaming either one.
                    database.AddInParameter(cmd, "@pNonIndFFICategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndFIICategory) ? vUccParam.cNonIndFIICategory : ""));
                    database.AddInParameter(cmd, "@pNonIndEntityType", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndEntityType) ? vUccParam.cNonIndEntityType : ""));
                    database.AddInParameter(cmd, "@pNonIndEntityCat", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndEntityCat) ? vUccParam.cNonIndEntityCat : ""));
                    database.AddInParameter(cmd, "@pNonIndGIINNo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndGIINNo) ? vUccParam.cNonIndGIINNo : ""));
                    // FATCA status is optional with an empty fallback, unlike the W8BenE and
                    // passive-owner values right after it, which are passed as given.
                    database.AddInParameter(cmd, "@pFatcaStatus", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cFatcaStatus) ? vUccParam.cFatcaStatus : ""));
                    // W8BenE and the passive-owner flag are passed as they stand, with no trim and
                    // no blank fallback.
                    database.AddInParameter(cmd, "@pW8BenE", DbType.String, vUccParam.W8BenE);
                    database.AddInParameter(cmd, "@pSubUSOwnerPassive", DbType.String, vUccParam.SubUSOwnerPassive);
                    // The local and global ISIC codes are optional and independent, so one can be
                    // filled while the other is sent as an empty string.
                    database.AddInParameter(cmd, "@pNonIndLocalISICCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndLocalISICCode) ? vUccParam.cNonIndLocalISICCode : ""));
                    database.AddInParameter(cmd, "@pNonIndGlobalISICCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndGlobalISICCode) ? vUccParam.cNonIndGlobalISICCode : ""));
                    // The account-holder type flag, holder type, account type, father or spouse
                    // code and prefix are optional codes for the main holder. Their FH and SH
                    // versions appear further down.
                    database.AddInParameter(cmd, "@pCActHolderTypeFlagCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CActHolderTypeFlagCode) ? vUccParam.CActHolderTypeFlagCode : ""));
                    database.AddInParameter(cmd, "@pCActHolderTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CActHolderTypeCode) ? vUccParam.CActHolderTypeCode : ""));
                    database.AddInParameter(cmd, "@pCAccountTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypeCode) ? vUccParam.CAccountTypeCode : ""));
                    database.AddInParameter(cmd, "@pCFatherSpouseCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpouseCode) ? vUccParam.CFatherSpouseCode : ""));
                    database.AddInParameter(cmd, "@pCPrefix", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPrefix) ? vUccParam.CPrefix : ""));
                    // Country of incorporation, country of residence, identification type and
                    // number, and TIN issuing country each fall back to an empty string when
                    // blank.
                    database.AddInParameter(cmd, "@pCCountryofIncorpCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofIncorpCode) ? vUccParam.cCountryofIncorpCode : ""));
                    database.AddInParameter(cmd, "@pCCountryofResiCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofResiCode) ? vUccParam.cCountryofResiCode : ""));
                    database.AddInParameter(cmd, "@pCIdentificationTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cIdentificationTypeCode) ? vUccParam.cIdentificationTypeCode : ""));
                    database.AddInParameter(cmd, "@pCIdentificationNumber", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cIdentificationNumber) ? vUccParam.cIdentificationNumber : ""));
                    database.AddInParameter(cmd, "@pCTinIssuingCountryCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cTinIssuingCountryCode) ? vUccParam.cTinIssuingCountryCode : ""));
                    // The permanent and correspondence address type codes fall back to empty. They
                    // are separate from @pAddressTypeCode sent earlier.
                    database.AddInParameter(cmd, "@pCPerAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypeCode) ? vUccParam.cPerAddressTypeCode : ""));
                    database.AddInParameter(cmd, "@pCCorAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypeCode) ? vUccParam.cCorAddressTypeCode : ""));
                    // Risk category and the KYC verification branch and employee code are
                    // optional. Each becomes "" when blank.
                    database.AddInParameter(cmd, "@pCRiskCategoryCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cRiskCategoryCode) ? vUccParam.cRiskCategoryCode : ""));
                    database.AddInParameter(cmd, "@pCKycVerificationBranch", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranch) ? vUccParam.cKycVerificationBranch : ""));
                    database.AddInParameter(cmd, "@pCKycVerificationEmpCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCode) ? vUccParam.cKycVerificationEmpCode : ""));
                    // The main declaration date is formatted text, while @pCdeclarationFH and
                    // @pCdeclarationSH below carry typed dates. Changing the format here does not
                    // affect those two.
                    database.AddInParameter(cmd, "@pdtdeclaration", DbType.String, vUccParam.dtdeclaration.ToString("dd-MMM-yyyy"));
                    // Declaration place and mother's maiden name are optional text for the main
                    // holder, with empty-string fallbacks.
                    database.AddInParameter(cmd, "@pCDeclarationPlace", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlace) ? vUccParam.cDeclarationPlace : ""));
                    database.AddInParameter(cmd, "@pCMothersMaidenName", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenName) ? vUccParam.cMothersMaidenName : ""));
                    // These FH code values mirror the main holder's account codes, each read from
                    // its own FH field with the blank-to-empty rule.
                    database.AddInParameter(cmd, "@pCresdstatuscodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CresdstatuscodeFH) ? vUccParam.CresdstatuscodeFH : ""));
                    database.AddInParameter(cmd, "@pCoccupationcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CoccupationcodeFH) ? vUccParam.CoccupationcodeFH : ""));
                    database.AddInParameter(cmd, "@pCAccountTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypecodeFH) ? vUccParam.CAccountTypecodeFH : ""));
                    database.AddInParameter(cmd, "@pCFatherSpousecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpousecodeFH) ? vUccParam.CFatherSpousecodeFH : ""));
                    database.AddInParameter(cmd, "@pCPreFixFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPreFixFH) ? vUccParam.CPreFixFH : ""));
                    database.AddInParameter(cmd, "@pCPerAddressTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypecodeFH) ? vUccParam.cPerAddressTypecodeFH : ""));
                    database.AddInParameter(cmd, "@pCCorAddressTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypecodeFH) ? vUccParam.cCorAddressTypecodeFH : ""));
                    // Unlike the formatted dates above, the IPV and declaration dates for FH and
                    // SH are sent as typed Date parameters. No culture-dependent text formatting
                    // applies to these four.
                    database.AddInParameter(cmd, "@pCIpvDateFH", DbType.Date, vUccParam.dtIpvDateFH);
                    // The FH IPV person, designation and organisation are optional text. A blank
                    // value is sent as "", and a filled value keeps any spaces around it.
                    database.AddInParameter(cmd, "@pCPersonivpFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.PersonivpFH) ? vUccParam.PersonivpFH : ""));
                    database.AddInParameter(cmd, "@pCIvppersondesigFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvppersondesigFH) ? vUccParam.IvppersondesigFH : ""));
                    database.AddInParameter(cmd, "@pCIvporgnameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvporgnameFH) ? vUccParam.IvporgnameFH : ""));
                    // The FH KYC branch and employee code fall back to empty strings, matching the
                    // main holder's pair.
                    database.AddInParameter(cmd, "@pCKycVerificationBranchFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranchFH) ? vUccParam.cKycVerificationBranchFH : ""));
                    database.AddInParameter(cmd, "@pCKycVerificationEmpCodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCodeFH) ? vUccParam.cKycVerificationEmpCodeFH : ""));
                    // Like the FH IPV date, this value goes to the procedure as a typed date.
                    // Whatever the field holds is handed over with no culture-based formatting.
                    database.AddInParameter(cmd, "@pCdeclarationFH", DbType.Date, vUccParam.dtdeclarationFH);
                    // The FH declaration place, father or husband name, mother's maiden name and
                    // document submission code are each optional and fall back to "".
                    database.AddInParameter(cmd, "@pCDeclarationPlaceFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlaceFH) ? vUccParam.cDeclarationPlaceFH : ""));
                    database.AddInParameter(cmd, "@pCfatherhusbandnameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CfatherhusbandnameFH) ? vUccParam.CfatherhusbandnameFH : ""));
                    database.AddInParameter(cmd, "@pCMothersMaidenNameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenNameFH) ? vUccParam.cMothersMaidenNameFH : ""));
                    database.AddInParameter(cmd, "@pCdocsubmissioncodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CdocsubmissioncodeFH) ? vUccParam.CdocsubmissioncodeFH : ""));
                    // The FH Aadhaar value is sent as optional text. Whitespace-only input becomes
                    // an empty string, and otherwise the value is passed unchanged.
                    database.AddInParameter(cmd, "@pCUidaadharFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.UidaadharFH) ? vUccParam.UidaadharFH : ""));
                    // The FH correspondence and permanent address proof codes fall back to empty
                    // strings and are independent of each other.
                    database.AddInParameter(cmd, "@pCCoraddressproofcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CCoraddressproofcodeFH) ? vUccParam.CCoraddressproofcodeFH : ""));
                    database.AddInParameter(cmd, "@pCaddressproofcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CaddressproofcodeFH) ? vUccParam.CaddressproofcodeFH : ""));
                    // This parameter is named ResiStatus but reads CresdstatuscodeSH, which is
                    // spelled like the FH field. Match by field, not by parameter name, when
                    // editing.
                    database.AddInParameter(cmd, "@pCResiStatuscodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CresdstatuscodeSH) ? vUccParam.CresdstatuscodeSH : ""));
                    // These SH codes mirror the FH block line for line, reading the SH fields with
                    // the same blank-to-empty rule.
                    database.AddInParameter(cmd, "@pCoccupationcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CoccupationcodeSH) ? vUccParam.CoccupationcodeSH : ""));
                    database.AddInParameter(cmd, "@pCAccountTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypecodeSH) ? vUccParam.CAccountTypecodeSH : ""));
                    database.AddInParameter(cmd, "@pCFatherSpousecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpousecodeSH) ? vUccParam.CFatherSpousecodeSH : ""));
                    database.AddInParameter(cmd, "@pCPreFixSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPreFixSH) ? vUccParam.CPreFixSH : ""));
                    database.AddInParameter(cmd, "@pCPerAddressTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypecodeSH) ? vUccParam.cPerAddressTypecodeSH : ""));
                    database.AddInParameter(cmd, "@pCCorAddressTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypecodeSH) ? vUccParam.cCorAddressTypecodeSH : ""));
                    // The SH IPV date is typed, like the FH one. These are the only two IPV dates
                    // in the list that bypass text formatting.
                    database.AddInParameter(cmd, "@pCIpvDateSH", DbType.Date, vUccParam.dtIpvDateSH);
                    // The SH IPV person, designation, organisation and KYC values follow the FH
                    // rules exactly.
                    database.AddInParameter(cmd, "@pCPersonivpSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.PersonivpSH) ? vUccParam.PersonivpSH : ""));
                    database.AddInParameter(cmd, "@pCIvppersondesigSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvppersondesigSH) ? vUccParam.IvppersondesigSH : ""));
                    database.AddInParameter(cmd, "@pCIvporgnameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvporgnameSH) ? vUccParam.IvporgnameSH : ""));
                    database.AddInParameter(cmd, "@pCKycVerificationBranchSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranchSH) ? vUccParam.cKycVerificationBranchSH : ""));
                    database.AddInParameter(cmd, "@pCKycVerificationEmpCodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCodeSH) ? vUccParam.cKycVerificationEmpCodeSH : ""));
                    // The SH declaration date is a typed date, while the SH CRS declaration date
                    // earlier was formatted text.
                    database.AddInParameter(cmd, "@pCdeclarationSH", DbType.Date, vUccParam.dtdeclarationSH);
                    // The SH declaration place, names, document code, Aadhaar and address-proof
                    // codes all use the empty-string fallback.
                    database.AddInParameter(cmd, "@pCDeclarationPlaceSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlaceSH) ? vUccParam.cDeclarationPlaceSH : ""));
                    database.AddInParameter(cmd, "@pCfatherhusbandnameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CfatherhusbandnameSH) ? vUccParam.CfatherhusbandnameSH : ""));
                    database.AddInParameter(cmd, "@pCMothersMaidenNameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenNameSH) ? vUccParam.cMothersMaidenNameSH : ""));
                    database.AddInParameter(cmd, "@pCdocsubmissioncodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CdocsubmissioncodeSH) ? vUccParam.CdocsubmissioncodeSH : ""));
                    database.AddInParameter(cmd, "@pCUidaadharSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.UidaadharSH) ? vUccParam.UidaadharSH : ""));
                    database.AddInParameter(cmd, "@pCCoraddressproofcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CCoraddressproofcodeSH) ? vUccParam.CCoraddressproofcodeSH : ""));
                    database.AddInParameter(cmd, "@pCaddressproofcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CaddressproofcodeSH) ? vUccParam.CaddressproofcodeSH : ""));
                    // This replaces the "NA" added earlier for @pOrgpersonipv. A blank input ends
                    // as "" rather than "NA", and a filled value such as "Org1" replaces it as
                    // given.
                    database.SetParameterValue(cmd, "@pOrgpersonipv", (!string.IsNullOrWhiteSpace(vUccParam.Orgpersonipv) ? vUccParam.Orgpersonipv : ""));
                    // The same overwrite for @pnameasperpan: the earlier "NA" never reaches the
                    // procedure, because blank input becomes "" and any other value is sent as
                    // given.
                    database.SetParameterValue(cmd, "@pnameasperpan", (!string.IsNullOrWhiteSpace(vUccParam.icnameasperpan) ? vUccParam.icnameasperpan : ""));

                }


                // The affected-row count is discarded. Reaching the next line only means no
                // exception was raised, not that any row changed.
                database.ExecuteNonQuery(cmd);
                // "Y" is set only after execution returns, so a failed procedure call can never
                // produce the success value.
                strEXEERR = "Y";
            }
            catch (Exception Err)
            {
                // Returning from inside the catch still runs the finally block, so the command is
                // disposed on the error path as well.
                return Err.Message;
            }
            finally
            {
                // cmd is still null when the action is not modify, or when a failure happens
                // before the command is created; hence the check before Dispose.
                if (cmd != null)
                {
                    // Dispose runs on both the success and the error path. It releases only the
                    // command object that this method created.
                    cmd.Dispose();
                }
            }
            // Reaching this line means the try block finished without an exception, so the value
            // here is always "Y". Every failure has already returned its message from the catch.
            return strEXEERR;
        }
    }
}
