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
            string result = null;
            // Declared outside the try block so the finally block can dispose it.
            DbCommand commandBroker = null;
            try
            {
                // A null client code throws here, before the history entry is written. The catch
                // below turns that into a returned error message.
                var userDetails = "User Action=" + UserAction + ", ClientCode=" + vUccParam.icclientcode.Trim();
                string appName = "LD - Client UCC Details";
                int appID = 1382;
                var objDalLd = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before any parameter is read or the procedure runs.
                // A save that later fails on a null field or a database error still leaves this
                // entry behind.
                objDalLd.OptionHistory(appName, userDetails, appID, "E", "", "", 0, true);

                if (UserAction == "N")
                {
                    #region Stored procedure details

                    commandBroker = commonLDDAO.GetStoredProcCommand("SPHOFIN_INSERT_UCCDETAILS");

                    // Every value passed through Trim() must be non-null. A single null field
                    // throws a NullReferenceException partway through building the command. The
                    // catch then returns that message, and the procedure never runs.
                    commonLDDAO.AddInParameter(commandBroker, "ICFIRMNUMBER", DbType.String, vUccParam.icfirmnumber.Trim());
                    // Only the first four characters of the financial year are sent. For example,
                    // "2023-24" is sent as "2023". A value shorter than four characters throws
                    // ArgumentOutOfRangeException, and the catch returns that message.
                    commonLDDAO.AddInParameter(commandBroker, "ICFINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    commonLDDAO.AddInParameter(commandBroker, "ICCLIENTNAME", DbType.String, vUccParam.icclientname.Trim());
                    // The procedure gets the action stored on the model, not the UserAction
                    // argument that chose this branch.
                    commonLDDAO.AddInParameter(commandBroker, "ICUSERACTION", DbType.String, vUccParam.icuseraction.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICCLIENTCODE", DbType.String, vUccParam.icclientcode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICCTERMINAL", DbType.String, vUccParam.iccterminal.Trim());
                    // Because Trim() runs before the blank check, a null PAN throws instead of
                    // becoming "NA". Only an empty or all-space value is replaced, and it becomes
                    // "NA".
                    commonLDDAO.AddInParameter(commandBroker, "ICPANCARDNO", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icpancardno.Trim())) ? vUccParam.icpancardno.Trim() : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "ICUCCCATEGORY", DbType.String, vUccParam.icucccategory.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICPASSPORTNO", DbType.String, vUccParam.icpassportno.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICPASSPORTPLACE", DbType.String, vUccParam.icpassportplace.Trim());
                    // Dates go to the procedure as text, not as date values. In a custom format
                    // string, "/" stands for the current culture's date separator. For example, 5
                    // March 2024 comes out as "03/05/2024" under a culture that uses "/", but as
                    // "03.05.2024" under one whose separator is ".". A date left at its default
                    // value is sent as "01/01/0001", not left blank.
                    commonLDDAO.AddInParameter(commandBroker, "ICPASSPORTDT", DbType.String, vUccParam.icpassportdt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICPASSPORTEXPDT", DbType.String, vUccParam.icpassportexpdt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICVOTERID", DbType.String, vUccParam.icvoterid.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICVOTERPLACE", DbType.String, vUccParam.icvoterplace.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICVOTERDT", DbType.String, vUccParam.icvoterdt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICREGNO", DbType.String, vUccParam.icregno.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICREGPLACE", DbType.String, vUccParam.icregplace.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICREGDT", DbType.String, vUccParam.icregdt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICREGAUTH", DbType.String, vUccParam.icregauth.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICLICENSENO", DbType.String, vUccParam.iclicenseno.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICLICENSEPLACE", DbType.String, vUccParam.iclicenseplace.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICLICENSEDT", DbType.String, vUccParam.iclicensedt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICLICENSEEXPDT", DbType.String, vUccParam.iclicenseexpdt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICRATIONCARDNO", DbType.String, vUccParam.icrationcardno.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICRATIONPLACE", DbType.String, vUccParam.icrationplace.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICRATIONDT", DbType.String, vUccParam.icrationdt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICFNAME", DbType.String, vUccParam.icfname.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICMNAME", DbType.String, vUccParam.icmname.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICLNAME", DbType.String, vUccParam.iclname.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICUCCCLIENTNAME", DbType.String, vUccParam.icuccclientname.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICUCCCONTACTPERSON", DbType.String, vUccParam.icucccontactperson.Trim());
                    // Always sent as an empty string, whatever the model holds.
                    commonLDDAO.AddInParameter(commandBroker, "ICUCCCLIENTIDENTIFIER", DbType.String, "");
                    commonLDDAO.AddInParameter(commandBroker, "ICUCCDTDOB", DbType.String, vUccParam.icuccdtdob.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICLEASENO", DbType.String, vUccParam.icleaseno.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICLEASEPLACE", DbType.String, vUccParam.icleaseplace.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICLEASEDATE", DbType.String, vUccParam.icleasedate.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICRESIAGREEMENT", DbType.String, vUccParam.icresiagreement.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICRESIAGPLACE", DbType.String, vUccParam.icresiagplace.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICRESIAGDT", DbType.String, vUccParam.icresiagdt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICGASPROVIDER", DbType.String, vUccParam.icgasprovider.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICGASBILL", DbType.String, vUccParam.icgasbill.Trim());

                    commonLDDAO.AddInParameter(commandBroker, "ICGASBILLDT", DbType.String, vUccParam.icgasbilldt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICINSCNAME", DbType.String, vUccParam.icinscname.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICINSPOLICY", DbType.String, vUccParam.icinspolicy.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICINSPOLICYDT", DbType.String, vUccParam.icinspolicydt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICTELPROVIDER", DbType.String, vUccParam.ictelprovider.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICTELBILL", DbType.String, vUccParam.ictelbill.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICTELBILLDT", DbType.String, vUccParam.ictelbilldt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICELECPROVIDER", DbType.String, vUccParam.icelecprovider.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICELECBILL", DbType.String, vUccParam.icelecbill.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICELECBILLDT", DbType.String, vUccParam.icelecbilldt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICSOCBILLMAINT", DbType.String, vUccParam.icsocbillmaint.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICSOCNAME", DbType.String, vUccParam.icsocname.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICSOCBILLDT", DbType.String, vUccParam.icsocbilldt.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICENTITYCODE", DbType.String, vUccParam.icEntitycode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICAPPLICFORMNO", DbType.String, vUccParam.icApplicationnumber.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICBUSINESSDATE", DbType.String, vUccParam.icBusinessdate.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICAPPLICATIONDATE", DbType.String, vUccParam.icApplicationdate.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICPANCOPYENCL", DbType.String, vUccParam.icPancopyenclosed.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICPANIDPROOF", DbType.String, vUccParam.icPanExemptidProof.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICPANEXEMPTED", DbType.String, vUccParam.icPanexempted.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICPANEXEMPTCODE", DbType.String, vUccParam.icPanexemptcode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICCOMPANYCODE", DbType.String, vUccParam.icCompanycode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICCOMPANYOTHERS", DbType.String, vUccParam.icCompanyothers.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICNATIONALITYCODE", DbType.String, vUccParam.icNationalitycode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICOTHERCOUNTRYCODE", DbType.String, vUccParam.icOthercountrycode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICRESISTATUSCODE", DbType.String, vUccParam.icResidentstatuscode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICNRIPROOFCODE", DbType.String, vUccParam.icNRIproofcode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICADDRESSPROOF", DbType.String, vUccParam.icAddressproof.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICADDRESSPROOFDATE", DbType.String, vUccParam.icAddressproofdate.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICADDRESSPROOFREFCODE", DbType.String, vUccParam.icAddressproofrefcode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICCORRADDRESSPROOF", DbType.String, vUccParam.icCorrAddressproof.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICCORRADDRESSPROOFDATE", DbType.String, vUccParam.icCorrAddressproofdate.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICCORRADDRESSPROOFREFCODE", DbType.String, vUccParam.icCorrAddressproofrefcode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICFATHERHUSBANDNAME", DbType.String, vUccParam.icFatherhusbandname.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICSTMTDATE", DbType.String, vUccParam.icBankstatementdate.ToString("MM/dd/yyyy"));
                    commonLDDAO.AddInParameter(commandBroker, "ICDOCSUBMCODE", DbType.String, vUccParam.icDocsubmissioncode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICOCCUPATIONCODE", DbType.String, vUccParam.icOccupationcode.Trim());
                    // Unlike its neighbours, this value is neither trimmed nor given a default.
                    // Surrounding spaces reach the procedure unchanged, and a null here does not
                    // throw in this method.
                    commonLDDAO.AddInParameter(commandBroker, "ICOCCUPATIONOTHERS", DbType.String, vUccParam.icOtheroccupation);
                    commonLDDAO.AddInParameter(commandBroker, "ICPLACEOFINCORP", DbType.String, vUccParam.icPlaceofincorporation.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICANYOTHERINFO", DbType.String, vUccParam.icAnyotherinformation.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "ICAMLCATEGORY", DbType.String, vUccParam.icAmlcategory.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "reservedforuccrequired", DbType.String, vUccParam.icUCCservicerequired.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "icCorporatehascinflag", DbType.String, vUccParam.icCorporatehascinflag.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "icCorporatecin", DbType.String, vUccParam.icCorporatecin.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "icNameofpersondoingipv", DbType.String, vUccParam.icNameofpersondoingipv.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "icDesignofpersondoingipv", DbType.String, vUccParam.icDesignofpersondoingipv.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "icMasterPancode", DbType.String, vUccParam.icMasterPancode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "icMasterpanrelationship", DbType.String, vUccParam.icMasterpanrelationship.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "icdocipvcode", DbType.String, vUccParam.icdocipvcode.Trim());
                    commonLDDAO.AddInParameter(commandBroker, "icdocipvdate", DbType.String, vUccParam.icdocipvdate.ToString("MM/dd/yyyy"));
                    // Trimmed and upper-cased before sending. For example, " married" becomes
                    // "MARRIED". ToUpper() follows the current culture's casing rules.
                    commonLDDAO.AddInParameter(commandBroker, "ICMARITALSTATUS", DbType.String, vUccParam.icMaritalstatus.Trim().ToUpper());

                    // Passed through raw, with no trim and no "NA" default, unlike the address
                    // type code on the next line.
                    commonLDDAO.AddInParameter(commandBroker, "ICDATASOURCE", DbType.String, vUccParam.icDataSource);
                    // From here on, most optional text fields use a null-safe blank check instead
                    // of Trim(). A null, empty or all-space value becomes "NA". A non-blank value
                    // is sent untrimmed, so " X " keeps its spaces.
                    commonLDDAO.AddInParameter(commandBroker, "icAddressTypeCode", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icAddressTypeCode)) ? "NA" : vUccParam.icAddressTypeCode);

                    commonLDDAO.AddInParameter(commandBroker, "ICPLACEOFBIRTH", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPlaceofBirth)) ? "NA" : vUccParam.icPlaceofBirth);
                    commonLDDAO.AddInParameter(commandBroker, "ICCOUNTRYBIRTH", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icCountryBirth)) ? "NA" : vUccParam.icCountryBirth);
                    commonLDDAO.AddInParameter(commandBroker, "ICUSTAXRESI1", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxResi1)) ? "NA" : vUccParam.icTaxResi1);
                    commonLDDAO.AddInParameter(commandBroker, "ICPAYIDNO1", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPayIDNo1)) ? "NA" : vUccParam.icPayIDNo1);
                    commonLDDAO.AddInParameter(commandBroker, "ICIDTYPE1", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icIdType1)) ? "NA" : vUccParam.icIdType1);
                    commonLDDAO.AddInParameter(commandBroker, "ICUSTAXRESI2", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxResi2)) ? "NA" : vUccParam.icTaxResi2);
                    commonLDDAO.AddInParameter(commandBroker, "ICPAYIDNO2", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPayIDNo2)) ? "NA" : vUccParam.icPayIDNo2);

                    commonLDDAO.AddInParameter(commandBroker, "ICIDTYPE2", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icIdType2)) ? "NA" : vUccParam.icIdType2);

                    commonLDDAO.AddInParameter(commandBroker, "ICUSTAXRESI3", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxResi3)) ? "NA" : vUccParam.icTaxResi3);
                    commonLDDAO.AddInParameter(commandBroker, "ICPAYIDNO3", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPayIDNo3)) ? "NA" : vUccParam.icPayIDNo3);
                    commonLDDAO.AddInParameter(commandBroker, "ICIDTYPE3", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icIdType3)) ? "NA" : vUccParam.icIdType3);
                    commonLDDAO.AddInParameter(commandBroker, "ICUSTAXRESI4", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxResi4)) ? "NA" : vUccParam.icTaxResi4);
                    commonLDDAO.AddInParameter(commandBroker, "ICPAYIDNO4", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icPayIDNo4)) ? "NA" : vUccParam.icPayIDNo4);
                    commonLDDAO.AddInParameter(commandBroker, "ICIDTYPE4", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icIdType4)) ? "NA" : vUccParam.icIdType4);
                    commonLDDAO.AddInParameter(commandBroker, "ICSOURCEWEALTH", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icSourceWealth)) ? "NA" : vUccParam.icSourceWealth);
                    commonLDDAO.AddInParameter(commandBroker, "ICCORPSERVICE", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icCorpService)) ? "NA" : vUccParam.icCorpService);
                    commonLDDAO.AddInParameter(commandBroker, "ICTAXEXEMPCODE", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icTaxExempCode)) ? "NA" : vUccParam.icTaxExempCode);
                    commonLDDAO.AddInParameter(commandBroker, "ICGIIFLAG", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icGIIFlag)) ? "NA" : vUccParam.icGIIFlag);
                    commonLDDAO.AddInParameter(commandBroker, "ICGIINO", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icGIINo)) ? "NA" : vUccParam.icGIINo);

                    // The UBO count is always "N", and the US citizen flag that follows is always
                    // "NA". Neither comes from the model.
                    commonLDDAO.AddInParameter(commandBroker, "ICUBOCOUNT", DbType.String, "N");
                    commonLDDAO.AddInParameter(commandBroker, "ICUSCITIZEN", DbType.String, "NA");

                    // ICUS1 to ICUS3 and ICNATURBUSTYPE are always "NA", regardless of the model.
                    commonLDDAO.AddInParameter(commandBroker, "ICUS1", DbType.String, "NA");
                    commonLDDAO.AddInParameter(commandBroker, "ICUS2", DbType.String, "NA");
                    commonLDDAO.AddInParameter(commandBroker, "ICUS3", DbType.String, "NA");
                    commonLDDAO.AddInParameter(commandBroker, "ICNATURBUS", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icNatureBusines)) ? "NA" : vUccParam.icNatureBusines);
                    commonLDDAO.AddInParameter(commandBroker, "ICNATURBUSTYPE", DbType.String, "NA");
                    commonLDDAO.AddInParameter(commandBroker, "ICEXCHLIST", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.icExchList)) ? "NA" : vUccParam.icExchList);
                    // A blank FATCA category defaults to "N", not to "NA" like the surrounding
                    // fields.
                    commonLDDAO.AddInParameter(commandBroker, "ICFATCACATEGORY", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icFatcaCategory)) ? vUccParam.icFatcaCategory : "N");
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGADD1", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignAdd1)) ? "NA" : vUccParam.ForeignAdd1);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGADD2", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignAdd2)) ? "NA" : vUccParam.ForeignAdd2);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGADD3", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignAdd3)) ? "NA" : vUccParam.ForeignAdd3);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGCITY", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignCity)) ? "NA" : vUccParam.ForeignCity);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGPINCODE", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignPincode)) ? "NA" : vUccParam.ForeignPincode);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGSTATE", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignState)) ? "NA" : vUccParam.ForeignState);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGCOUNTRY", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignCountry)) ? "NA" : vUccParam.ForeignCountry);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGTELPHONENO", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignTelphone)) ? "NA" : vUccParam.ForeignTelphone);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGFAXNO", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignFaxno)) ? "NA" : vUccParam.ForeignFaxno);
                    commonLDDAO.AddInParameter(commandBroker, "ICFORIGMOBILENO", DbType.String, (string.IsNullOrWhiteSpace(vUccParam.ForeignMobileno)) ? "NA" : vUccParam.ForeignMobileno);

                    // The first-holder place of birth is taken from cCityofbirthfh, and the
                    // country on the next line from cCountryCodefh.
                    commonLDDAO.AddInParameter(commandBroker, "icPlaceofBirthFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthfh)) ? vUccParam.cCityofbirthfh : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icCountryBirthfh", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodefh)) ? vUccParam.cCountryCodefh : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "Cnationalitycodese", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodese)) ? vUccParam.Cnationalitycodese : "NA"); //Customer additonal details Second
                    commonLDDAO.AddInParameter(commandBroker, "CCountryofbirthse", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthse)) ? vUccParam.cCountryofbirthse : "NA"); //Customer additonal details Second
                    commonLDDAO.AddInParameter(commandBroker, "CCountrycodese", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodese)) ? vUccParam.cCountryCodese : "NA");  //Customer additonal details Second
                    commonLDDAO.AddInParameter(commandBroker, "CCityofbirthse", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthse)) ? vUccParam.cCityofbirthse : "NA");  //Customer additonal details Second
                    commonLDDAO.AddInParameter(commandBroker, "Cnationalitycodeth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodeth)) ? vUccParam.Cnationalitycodeth : "NA"); //Customer additonal details Third
                    commonLDDAO.AddInParameter(commandBroker, "CCountryofbirthth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthth)) ? vUccParam.cCountryofbirthth : "NA"); //Customer additonal details Third
                    commonLDDAO.AddInParameter(commandBroker, "CCountrycodeth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodeth)) ? vUccParam.cCountryCodeth : "NA");//Customer additonal details Third
                    commonLDDAO.AddInParameter(commandBroker, "CCityofbirthth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthth)) ? vUccParam.cCityofbirthth : "NA");  //Customer additonal details Third
                    commonLDDAO.AddInParameter(commandBroker, "Cnationalitycodegur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Cnationalitycodegur)) ? vUccParam.Cnationalitycodegur : "NA"); // Local Guardian Details
                    commonLDDAO.AddInParameter(commandBroker, "CCountryofbirthgur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofbirthgur)) ? vUccParam.cCountryofbirthgur : "NA"); // Local Guardian Details
                    commonLDDAO.AddInParameter(commandBroker, "CCountrycodegur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryCodegur)) ? vUccParam.cCountryCodegur : "NA"); //Local Guardian Details
                    commonLDDAO.AddInParameter(commandBroker, "CCityofbirthgur", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCityofbirthgur)) ? vUccParam.cCityofbirthgur : "NA");  //Local Guardian Details

                    // These three residency and citizenship flags are sent exactly as given, with
                    // no blank check and no default.
                    commonLDDAO.AddInParameter(commandBroker, "InUSResident", DbType.String, vUccParam.InUSResident);
                    commonLDDAO.AddInParameter(commandBroker, "InPerResident", DbType.String, vUccParam.InPerResident);
                    commonLDDAO.AddInParameter(commandBroker, "InUSCitizen", DbType.String, vUccParam.InUSCitizen);
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1)) ? vUccParam.TaxPayReason1 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2)) ? vUccParam.TaxPayReason2 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3)) ? vUccParam.TaxPayReason3 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4)) ? vUccParam.TaxPayReason4 : "NA");
                    // Blank first-holder reason descriptions default to "N". The second- and
                    // third-holder descriptions further down default to "NA".
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason1Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1Desc)) ? vUccParam.TaxPayReason1Desc : "N");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason2Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2Desc)) ? vUccParam.TaxPayReason2Desc : "N");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason3Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3Desc)) ? vUccParam.TaxPayReason3Desc : "N");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason4Desc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4Desc)) ? vUccParam.TaxPayReason4Desc : "N");
                    // Same MM/dd/yyyy text form as the other string dates, so it shares the
                    // culture separator rule.
                    commonLDDAO.AddInParameter(commandBroker, "dtcrsdeclaration", DbType.String, (vUccParam.dtcrsdeclaration.ToString("MM/dd/yyyy")));

                    // Second-holder block. Blank values become "NA", except for the few fields
                    // below that are always sent as empty strings.
                    commonLDDAO.AddInParameter(commandBroker, "icSHdatasource", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHDataSource)) ? vUccParam.icSHDataSource : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHaddresstypecode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHAddressTypeCode)) ? vUccParam.icSHAddressTypeCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHTaxResi1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi1)) ? vUccParam.icSHTaxResi1 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHPayIDNo1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo1)) ? vUccParam.icSHPayIDNo1 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHIdType1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType1)) ? vUccParam.icSHIdType1 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHTaxResi2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi2)) ? vUccParam.icSHTaxResi2 : "NA");

                    commonLDDAO.AddInParameter(commandBroker, "icSHPayIDNo2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo2)) ? vUccParam.icSHPayIDNo2 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHIdType2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType2)) ? vUccParam.icSHIdType2 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHTaxResi3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi3)) ? vUccParam.icSHTaxResi3 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHPayIDNo3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo3)) ? vUccParam.icSHPayIDNo3 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHIdType3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType3)) ? vUccParam.icSHIdType3 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHTaxResi4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxResi4)) ? vUccParam.icSHTaxResi4 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHPayIDNo4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPayIDNo4)) ? vUccParam.icSHPayIDNo4 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHIdType4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHIdType4)) ? vUccParam.icSHIdType4 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHSourceWealth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHSourceWealth)) ? vUccParam.icSHSourceWealth : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHCorpService", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHCorpService)) ? vUccParam.icSHCorpService : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHTaxExempCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHTaxExempCode)) ? vUccParam.icSHTaxExempCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHGIIFlag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHGIIFlag)) ? vUccParam.icSHGIIFlag : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHGIINo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHGIINo)) ? vUccParam.icSHGIINo : "NA");
                    // The UBO count, US tax residency and US citizen fields for the second holder
                    // are always empty strings, whatever the model holds.
                    commonLDDAO.AddInParameter(commandBroker, "icSHUBOCount", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icSHUSTaxResi", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icSHUSCitizen", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icSHFatcaCategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHFatcaCategory)) ? vUccParam.icSHFatcaCategory : "NA");
                    // The second holder's marital status is always sent empty, and so are the
                    // business types two lines below.
                    commonLDDAO.AddInParameter(commandBroker, "icSHMaritalstatus", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icSHNatureBusines", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHNatureBusines)) ? vUccParam.icSHNatureBusines : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHNatureBusinesTypes", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icSHExchList", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHExchList)) ? vUccParam.icSHExchList : "NA");

                    // Third-holder block, following the same "NA" defaulting as the second-holder
                    // block.
                    commonLDDAO.AddInParameter(commandBroker, "icTHDataSource", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHDataSource)) ? vUccParam.icTHDataSource : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHAddressTypeCode)) ? vUccParam.icTHAddressTypeCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHTaxResi1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi1)) ? vUccParam.icTHTaxResi1 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHPayIDNo1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo1)) ? vUccParam.icTHPayIDNo1 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHIdType1", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType1)) ? vUccParam.icTHIdType1 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHTaxResi2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi2)) ? vUccParam.icTHTaxResi2 : "NA");

                    commonLDDAO.AddInParameter(commandBroker, "icTHPayIDNo2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo2)) ? vUccParam.icTHPayIDNo2 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHIdType2", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType2)) ? vUccParam.icTHIdType2 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHTaxResi3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi3)) ? vUccParam.icTHTaxResi3 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHPayIDNo3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo3)) ? vUccParam.icTHPayIDNo3 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHIdType3", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType3)) ? vUccParam.icTHIdType3 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHTaxResi4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxResi4)) ? vUccParam.icTHTaxResi4 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHPayIDNo4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPayIDNo4)) ? vUccParam.icTHPayIDNo4 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHIdType4", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHIdType4)) ? vUccParam.icTHIdType4 : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHSourceWealth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHSourceWealth)) ? vUccParam.icTHSourceWealth : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHCorpService", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHCorpService)) ? vUccParam.icTHCorpService : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHTaxExempCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHTaxExempCode)) ? vUccParam.icTHTaxExempCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHGIIFlag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHGIIFlag)) ? vUccParam.icTHGIIFlag : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHGIINo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHGIINo)) ? vUccParam.icTHGIINo : "NA");
                    // UBO count, US tax residency, US citizen, US1 and marital status for the
                    // third holder are always empty strings.
                    commonLDDAO.AddInParameter(commandBroker, "icTHUBOCount", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icTHUSTaxResi", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icTHUSCitizen", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icTHUS1", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icTHMaritalstatus", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icTHNatureBusines", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHNatureBusines)) ? vUccParam.icTHNatureBusines : "NA");
                    // Always empty for the third holder, like the second-holder business types.
                    commonLDDAO.AddInParameter(commandBroker, "icTHNatureBusinesTypes", DbType.String, string.Empty);
                    commonLDDAO.AddInParameter(commandBroker, "icTHExchList", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHExchList)) ? vUccParam.icTHExchList : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icSHFatcaCategoryth", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHFatcaCategory)) ? vUccParam.icSHFatcaCategory : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icTHFatcaCategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHFatcaCategory)) ? vUccParam.icTHFatcaCategory : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "ICsHPLACEOFBIRTH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icSHPlaceofBirth)) ? vUccParam.icSHPlaceofBirth : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "ICTHPLACEOFBIRTH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icTHPlaceofBirth)) ? vUccParam.icTHPlaceofBirth : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "InSHUSResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHUSResident)) ? vUccParam.InSHUSResident : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "InSHPerResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHPerResident)) ? vUccParam.InSHPerResident : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "InSHUSCitizen", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InSHUSCitizen)) ? vUccParam.InSHUSCitizen : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason1SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1SH)) ? vUccParam.TaxPayReason1SH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason2SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2SH)) ? vUccParam.TaxPayReason2SH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason3SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3SH)) ? vUccParam.TaxPayReason3SH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason4SH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4SH)) ? vUccParam.TaxPayReason4SH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason1SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1SHDesc)) ? vUccParam.TaxPayReason1SHDesc : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason2SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2SHDesc)) ? vUccParam.TaxPayReason2SHDesc : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason3SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3SHDesc)) ? vUccParam.TaxPayReason3SHDesc : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason4SHDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4SHDesc)) ? vUccParam.TaxPayReason4SHDesc : "NA");
                    // Second-holder CRS declaration date, sent as MM/dd/yyyy text.
                    commonLDDAO.AddInParameter(commandBroker, "dtSHcrsdeclaration", DbType.String, (vUccParam.dtSHcrsdeclaration.ToString("MM/dd/yyyy")));
                    commonLDDAO.AddInParameter(commandBroker, "InTHUSResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHUSResident)) ? vUccParam.InTHUSResident : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "InTHPerResident", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHPerResident)) ? vUccParam.InTHPerResident : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "InTHUSCitizen", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.InTHUSCitizen)) ? vUccParam.InTHUSCitizen : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason1TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1TH)) ? vUccParam.TaxPayReason1TH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason2TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2TH)) ? vUccParam.TaxPayReason2TH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason3TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3TH)) ? vUccParam.TaxPayReason3TH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason4TH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4TH)) ? vUccParam.TaxPayReason4TH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason1THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason1THDesc)) ? vUccParam.TaxPayReason1THDesc : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason2THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason2THDesc)) ? vUccParam.TaxPayReason2THDesc : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason3THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason3THDesc)) ? vUccParam.TaxPayReason3THDesc : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "TaxPayReason4THDesc", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.TaxPayReason4THDesc)) ? vUccParam.TaxPayReason4THDesc : "NA");
                    // Third-holder CRS declaration date, sent as MM/dd/yyyy text.
                    commonLDDAO.AddInParameter(commandBroker, "dtTHcrsdeclaration", DbType.String, (vUccParam.dtTHcrsdeclaration.ToString("MM/dd/yyyy")));
                    commonLDDAO.AddInParameter(commandBroker, "cCoutryofRegistration", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCoutryofRegistration)) ? vUccParam.cCoutryofRegistration : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cNonIndFFIflag", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndFFIflag)) ? vUccParam.cNonIndFFIflag : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cNonIndFIICategory", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndFIICategory)) ? vUccParam.cNonIndFIICategory : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cNonIndEntityType", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndEntityType)) ? vUccParam.cNonIndEntityType : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cNonIndEntityCat", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndEntityCat)) ? vUccParam.cNonIndEntityCat : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cNonIndGIINNo", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndGIINNo)) ? vUccParam.cNonIndGIINNo : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cFatcaStatus", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cFatcaStatus)) ? vUccParam.cFatcaStatus : "NA");
                    // W8BenE and SubUSOwnerPassive are passed through raw, with no blank check or
                    // default.
                    commonLDDAO.AddInParameter(commandBroker, "W8BenE", DbType.String, vUccParam.W8BenE);
                    commonLDDAO.AddInParameter(commandBroker, "SubUSOwnerPassive", DbType.String, vUccParam.SubUSOwnerPassive);
                    commonLDDAO.AddInParameter(commandBroker, "cNonIndLocalISICCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndLocalISICCode)) ? vUccParam.cNonIndLocalISICCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cNonIndGlobalISICCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cNonIndGlobalISICCode)) ? vUccParam.cNonIndGlobalISICCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CActHolderTypeFlagCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CActHolderTypeFlagCode)) ? vUccParam.CActHolderTypeFlagCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CActHolderTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CActHolderTypeCode)) ? vUccParam.CActHolderTypeCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CAccountTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypeCode)) ? vUccParam.CAccountTypeCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CFatherSpouseCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpouseCode)) ? vUccParam.CFatherSpouseCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CPrefix", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPrefix)) ? vUccParam.CPrefix : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cCountryofIncorpCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofIncorpCode)) ? vUccParam.cCountryofIncorpCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cCountryofResiCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCountryofResiCode)) ? vUccParam.cCountryofResiCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cIdentificationTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cIdentificationTypeCode)) ? vUccParam.cIdentificationTypeCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cIdentificationNumber", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cIdentificationNumber)) ? vUccParam.cIdentificationNumber : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cTinIssuingCountryCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cTinIssuingCountryCode)) ? vUccParam.cTinIssuingCountryCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cPerAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypeCode)) ? vUccParam.cPerAddressTypeCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cCorAddressTypeCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypeCode)) ? vUccParam.cCorAddressTypeCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cRiskCategoryCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cRiskCategoryCode)) ? vUccParam.cRiskCategoryCode : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cKycVerificationBranch", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranch)) ? vUccParam.cKycVerificationBranch : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cKycVerificationEmpCode", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCode)) ? vUccParam.cKycVerificationEmpCode : "NA");
                    // The main declaration date is sent as MM/dd/yyyy text, while the holder
                    // declaration dates below are bound as DbType.Date.
                    commonLDDAO.AddInParameter(commandBroker, "dtdeclaration", DbType.String, (vUccParam.dtdeclaration.ToString("MM/dd/yyyy")));
                    commonLDDAO.AddInParameter(commandBroker, "cDeclarationPlace", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlace)) ? vUccParam.cDeclarationPlace : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cMothersMaidenName", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenName)) ? vUccParam.cMothersMaidenName : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CresdstatuscodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CresdstatuscodeFH)) ? vUccParam.CresdstatuscodeFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CoccupationcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CoccupationcodeFH)) ? vUccParam.CoccupationcodeFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CAccountTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypecodeFH)) ? vUccParam.CAccountTypecodeFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CFatherSpousecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpousecodeFH)) ? vUccParam.CFatherSpousecodeFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CPreFixFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPreFixFH)) ? vUccParam.CPreFixFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cPerAddressTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypecodeFH)) ? vUccParam.cPerAddressTypecodeFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cCorAddressTypecodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypecodeFH)) ? vUccParam.cCorAddressTypecodeFH : "NA");
                    // Unlike the formatted text dates above, this value is bound as DbType.Date.
                    // It reaches the procedure as a date, so the culture separator rule does not
                    // apply here.
                    commonLDDAO.AddInParameter(commandBroker, "dtIpvDateFH", DbType.Date, vUccParam.dtIpvDateFH);
                    commonLDDAO.AddInParameter(commandBroker, "PersonivpFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.PersonivpFH)) ? vUccParam.PersonivpFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "IvppersondesigFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvppersondesigFH)) ? vUccParam.IvppersondesigFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "IvporgnameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvporgnameFH)) ? vUccParam.IvporgnameFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cKycVerificationBranchFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranchFH)) ? vUccParam.cKycVerificationBranchFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cKycVerificationEmpCodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCodeFH)) ? vUccParam.cKycVerificationEmpCodeFH : "NA");
                    // Bound as DbType.Date like the IPV date above, not as MM/dd/yyyy text.
                    commonLDDAO.AddInParameter(commandBroker, "dtdeclarationFH", DbType.Date, vUccParam.dtdeclarationFH);
                    commonLDDAO.AddInParameter(commandBroker, "cDeclarationPlaceFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlaceFH)) ? vUccParam.cDeclarationPlaceFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CfatherhusbandnameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CfatherhusbandnameFH)) ? vUccParam.CfatherhusbandnameFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cMothersMaidenNameFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenNameFH)) ? vUccParam.cMothersMaidenNameFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CdocsubmissioncodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CdocsubmissioncodeFH)) ? vUccParam.CdocsubmissioncodeFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "UidaadharFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.UidaadharFH)) ? vUccParam.UidaadharFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CCoraddressproofcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CCoraddressproofcodeFH)) ? vUccParam.CCoraddressproofcodeFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CaddressproofcodeFH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CaddressproofcodeFH)) ? vUccParam.CaddressproofcodeFH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CresdstatuscodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CresdstatuscodeSH)) ? vUccParam.CresdstatuscodeSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CoccupationcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CoccupationcodeSH)) ? vUccParam.CoccupationcodeSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CAccountTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CAccountTypecodeSH)) ? vUccParam.CAccountTypecodeSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CFatherSpousecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CFatherSpousecodeSH)) ? vUccParam.CFatherSpousecodeSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CPreFixSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CPreFixSH)) ? vUccParam.CPreFixSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cPerAddressTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cPerAddressTypecodeSH)) ? vUccParam.cPerAddressTypecodeSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cCorAddressTypecodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cCorAddressTypecodeSH)) ? vUccParam.cCorAddressTypecodeSH : "NA");
                    // Second-holder IPV date, also bound as a real date rather than formatted
                    // text.
                    commonLDDAO.AddInParameter(commandBroker, "dtIpvDateSH", DbType.Date, vUccParam.dtIpvDateSH);
                    commonLDDAO.AddInParameter(commandBroker, "PersonivpSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.PersonivpSH)) ? vUccParam.PersonivpSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "IvppersondesigSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvppersondesigSH)) ? vUccParam.IvppersondesigSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "IvporgnameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.IvporgnameSH)) ? vUccParam.IvporgnameSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cKycVerificationBranchSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationBranchSH)) ? vUccParam.cKycVerificationBranchSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cKycVerificationEmpCodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cKycVerificationEmpCodeSH)) ? vUccParam.cKycVerificationEmpCodeSH : "NA");
                    // Second-holder declaration date, bound as DbType.Date like its first-holder
                    // counterpart.
                    commonLDDAO.AddInParameter(commandBroker, "dtdeclarationSH", DbType.Date, vUccParam.dtdeclarationSH);
                    commonLDDAO.AddInParameter(commandBroker, "cDeclarationPlaceSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cDeclarationPlaceSH)) ? vUccParam.cDeclarationPlaceSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CfatherhusbandnameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CfatherhusbandnameSH)) ? vUccParam.CfatherhusbandnameSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "cMothersMaidenNameSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.cMothersMaidenNameSH)) ? vUccParam.cMothersMaidenNameSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CdocsubmissioncodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CdocsubmissioncodeSH)) ? vUccParam.CdocsubmissioncodeSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "UidaadharSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.UidaadharSH)) ? vUccParam.UidaadharSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CCoraddressproofcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CCoraddressproofcodeSH)) ? vUccParam.CCoraddressproofcodeSH : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "CaddressproofcodeSH", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.CaddressproofcodeSH)) ? vUccParam.CaddressproofcodeSH : "NA");

                    commonLDDAO.AddInParameter(commandBroker, "Orgpersonipv", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.Orgpersonipv)) ? vUccParam.Orgpersonipv : "NA");
                    commonLDDAO.AddInParameter(commandBroker, "icnameasperpan", DbType.String, (!string.IsNullOrWhiteSpace(vUccParam.icnameasperpan)) ? vUccParam.icnameasperpan : "NA");

                    #endregion
                }
                // The affected-row count is not inspected. Any execution that does not throw is
                // reported as "Success".
                int record = commonLDDAO.ExecuteNonQuery(commandBroker);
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
