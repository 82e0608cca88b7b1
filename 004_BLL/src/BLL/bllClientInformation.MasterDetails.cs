/*
 * Builds one compressed bundle of master and lookup lists for client information, using the
 * integer _ChkCondition to pick which lists to fill. Each selected list comes from a fresh
 * dalClientInformation query (one comes from dalLDClassLibrary), and a matching helper of this
 * class converts the returned DataTable into a typed model list. Four lists are loaded on every
 * call whatever the value: family, sub-family, UCC sub-category and nominee relationship. All
 * fifty lists, filled or still empty, are serialized in a fixed order, wrapped by
 * Compressor.AddCollection and packed by Compressor.Execute into a clsZipFile. The shared
 * clientInfoDal field and the working DataTable are released in a finally block.
 */
#region ".Net class library."

using System;
using System.Collections.Generic;
using System.Data;

#endregion

#region "Custom class library."

using DAL;

#endregion

#pragma warning disable 108
#pragma warning disable 162

namespace BLL
{
    /// <summary>
    /// Business layer for client information
    /// </summary>
    public partial class bllClientInformation : BllDisposable
    {
        #region " Method "
        /// <summary>
        /// Gets the requested master details as a compressed collection
        /// </summary>
        public Model.clsZipFile getMasterDetails(int _ChkCondition, string cBranchcode = "")
        {
            // masterCollection is declared before the try so that the finally block can dispose it
            // even when a load fails before it is assigned.
            List<Model.ListContainer> masterCollection = new List<Model.ListContainer>();
            // Every result list starts empty rather than null, so each of the fifty slots in the
            // compressed array below receives a list even when its load is skipped. For example,
            // _ChkCondition = 29 reassigns only seven of them: brokerage, carry-forward, turn and
            // the four unconditional lists.
            List<Model.BankMasterDetailSC> objBanklstSc = new List<Model.BankMasterDetailSC>();
            List<Model.DPMasterDetailSC> objDplstSC = new List<Model.DPMasterDetailSC>();
            List<Model.ExchMasterDetailSC> objExchMasterlstSC = new List<Model.ExchMasterDetailSC>();
            List<Model.ProductMasterDetailSC> objProductMasterlstSC = new List<Model.ProductMasterDetailSC>();
            List<Model.ClientDetailSC> objClientlstSC = new List<Model.ClientDetailSC>();
            List<Model.BrokMasterDetailSC> objBrokMasterlstSC = new List<Model.BrokMasterDetailSC>();
            List<Model.BrokCodeMasterSC> objBrokCodeMasterFultlstSC = new List<Model.BrokCodeMasterSC>();
            List<Model.BrokCodeMasterSC> objBrokCodeDelMasterFultlstSC = new List<Model.BrokCodeMasterSC>();
            List<Model.BrokCodeMasterSC> objBrokCodeCarryMasterFultlstSC = new List<Model.BrokCodeMasterSC>();
            List<Model.BrokCodeMasterSC> objBrokCodeTurnlstSC = new List<Model.BrokCodeMasterSC>();
            List<Model.BrokCodeMasterSC> objBrokCodeCharlstSC = new List<Model.BrokCodeMasterSC>();
            List<Model.SmsDetailsSC> objSmslstSC = new List<Model.SmsDetailsSC>();
            List<Model.SegmentActivationDetailsSC> objSegmentactivationSC = new List<Model.SegmentActivationDetailsSC>();
            List<Model.GetFirmMaster> objGetFirmMasterlstSC = new List<Model.GetFirmMaster>();
            List<Model.getKraPanExemptSC> objGetKraPanExemptSC = new List<Model.getKraPanExemptSC>();
            List<Model.getResidenceStatusSC> objGetKraResidenceStatusSC = new List<Model.getResidenceStatusSC>();
            List<Model.getNationilitylookupSC> objGetKraNationalityList = new List<Model.getNationilitylookupSC>();
            List<Model.getKraIDProofSC> objGetKraIDPRoof = new List<Model.getKraIDProofSC>();
            List<Model.getKraOccupationSC> objGetKraOccupationDetail = new List<Model.getKraOccupationSC>();
            List<Model.getKraNriProofSC> objGetKraNriAddressProof = new List<Model.getKraNriProofSC>();
            List<Model.getKraPepStatusSC> objGetKraPepStatus = new List<Model.getKraPepStatusSC>();
            List<Model.getKraDocSubmissionSC> objGetKraDocSubmmission = new List<Model.getKraDocSubmissionSC>();
            List<Model.getKraCompanyStatusSC> objGetKraCompanyStatus = new List<Model.getKraCompanyStatusSC>();
            List<Model.getKraPanRelationSC> objGetKraPanRelation = new List<Model.getKraPanRelationSC>();
            List<Model.getKraAddressProofSC> objGetKraAddressProof = new List<Model.getKraAddressProofSC>();
            List<Model.getCityStateLookupSC> objGetCountryLookupList = new List<Model.getCityStateLookupSC>();
            List<Model.getCityStateLookupSC> objGetStateLookupList = new List<Model.getCityStateLookupSC>();
            List<Model.getCityStateLookupSC> objGetCityLookupListSC = new List<Model.getCityStateLookupSC>();
            List<Model.ClientBranchMasterSC> objClientBranchMasterSC = new List<Model.ClientBranchMasterSC>();
            List<Model.getKraCorAddressProofSC> objgetKraCorAddressProofSC = new List<Model.getKraCorAddressProofSC>();
            List<Model.ClientUccCategoryMasterSC> objgetClientuccCategoryMasterSC = new List<Model.ClientUccCategoryMasterSC>();
            List<Model.NSDLMasterDetailSC> objgetNSDLMasterDetailSC = new List<Model.NSDLMasterDetailSC>();
            List<Model.CDSLMasterDetailSC> objgetCDSLMasterDetailSC = new List<Model.CDSLMasterDetailSC>();
            List<Model.getKraCityStateLookupSC> objGetKraCountryLookupList = new List<Model.getKraCityStateLookupSC>();
            List<Model.getSourceWealthSC> objsourcewealthSC = new List<Model.getSourceWealthSC>();
            List<Model.getTaxExemptionSC> objTaxExemptionSC = new List<Model.getTaxExemptionSC>();
            List<Model.getCityStateLookupSC> objKraStateLookupSC = new List<Model.getCityStateLookupSC>();
            List<Model.getISICLocalSC> objLocalISICSC = new List<Model.getISICLocalSC>();
            List<Model.getISICGlobalSC> objGlobalISICSC = new List<Model.getISICGlobalSC>();
            List<Model.getHolderTypeSC> objHolderTypeSC = new List<Model.getHolderTypeSC>();
            List<Model.ShortFallMasterSC> objshortFallSC = new List<Model.ShortFallMasterSC>();
            List<Model.ClientFamilyMasterSC> objFamilyMasterlstSC = new List<Model.ClientFamilyMasterSC>();
            List<Model.getSubFamilySC> objSubFamilyMasterlstSC = new List<Model.getSubFamilySC>();
            List<Model.ClientUccSubCategoryMasterSC> objgetClientuccSubCategoryMasterSC = new List<Model.ClientUccSubCategoryMasterSC>();
            List<Model.NomineeProofID> objNomineeProofIDSC = new List<Model.NomineeProofID>();
            List<Model.getKRAStatusSC> objGetSCKRAStatusList = new List<Model.getKRAStatusSC>();
            List<Model.ChargeLabelPair> objLdList = new List<Model.ChargeLabelPair>();
            List<Model.ClientSpecificTemplateMasterSC> objclitemplatemastSC = new List<Model.ClientSpecificTemplateMasterSC>();
            List<Model.NomineeauthmodeSC> getNomineeauthmodeLst = new List<Model.NomineeauthmodeSC>();
            // dtData is the working table for every query below, and it is the table handed to
            // DisposeDataTable in the finally block.
            DataTable dtData = new DataTable();
            // This list is declared after dtData but is serialized last, in slot fifty.
            List<Model.getNomineeRelationshipLookupSc> objNomineeAllRelationshipSC = new List<Model.getNomineeRelationshipLookupSc>();

            // Selection is a chain of independent if tests rather than a switch. One value can
            // match many blocks, and one block can answer to several values. For a value that no
            // test names, such as 100, only the four unconditional loads at the end run, and the
            // other forty-six slots stay empty.
            try
            {
                // Bank masters answer to 0 and 35. Value 35 also pulls DP, exchange and product
                // masters and the POA ID table, so it runs five queries besides the four that
                // always run.
                if (_ChkCondition == 0 || _ChkCondition == 35)
                {
                    // A new dalClientInformation bound to CurrUserObj is assigned to the shared
                    // clientInfoDal field before each query, so that ReleaseDal in finally can
                    // reach it.
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.BankMasterDetail();
                    // GetBankMasterDetails converts the table into the list that is serialized
                    // first in the array.
                    objBanklstSc = GetBankMasterDetails(dtData);
                }
                // DP masters answer only to 1 and 35.
                if (_ChkCondition == 1 || _ChkCondition == 35)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.DpMasterDetail();
                    objDplstSC = GetDpMasterDetails(dtData);
                }

                // Exchange masters are also fetched for 28, which additionally loads client
                // details. The country lookup further down answers to 2 as well, so value 2 fills
                // two lists.
                if (_ChkCondition == 2 || _ChkCondition == 28 || _ChkCondition == 35)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.ExchangeMasterDetail();
                    objExchMasterlstSC = GetExchMasterDetails(dtData);
                }

                // Product masters answer to 3, 34 and 35.
                if (_ChkCondition == 3 || _ChkCondition == 34 || _ChkCondition == 35)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.ProductMasterDetail();
                    objProductMasterlstSC = GetProductMasterDetails(dtData);
                }

                // Client details answer only to 4 and 28, and they fill the fifth array entry.
                if (_ChkCondition == 4 || _ChkCondition == 28)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.ClientDetail();
                    objClientlstSC = GetClientSummaries(dtData);
                }
                // Brokerage details are shared by 5, 29, 30, 31 and 39, and each of the last four
                // pairs them with other tables: 29 with CarryFwdBrokMastDetail and TurnMastDetail,
                // 30 with ChargesMasterDetail, 31 with BrokMastDetail and DeliveryMastDetail.
                // Value 39 pairs them with DeliveryMastDetail plus the three tables loaded in its
                // own block further down.
                if (_ChkCondition == 5 || _ChkCondition == 29 || _ChkCondition == 30 || _ChkCondition == 31 || _ChkCondition == 39)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.BrokerageDetail();
                    objBrokMasterlstSC = GetBrokerMasterDetails(dtData);
                }
                if (_ChkCondition == 6 || _ChkCondition == 31)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.BrokMastDetail();
                    // The five queries from here through ChargesMasterDetail all go through
                    // GetBrokerCodeMasters. They therefore share the BrokCodeMasterSC shape and
                    // are told apart only by their array positions, seventh to eleventh.
                    objBrokCodeMasterFultlstSC = GetBrokerCodeMasters(dtData);
                }
                if (_ChkCondition == 7 || _ChkCondition == 31 || _ChkCondition == 39)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.DeliveryMastDetail();
                    objBrokCodeDelMasterFultlstSC = GetBrokerCodeMasters(dtData);
                }
                if (_ChkCondition == 8 || _ChkCondition == 29)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.CarryFwdBrokMastDetail();
                    objBrokCodeCarryMasterFultlstSC = GetBrokerCodeMasters(dtData);
                }
                if (_ChkCondition == 9 || _ChkCondition == 29)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.TurnMastDetail();
                    objBrokCodeTurnlstSC = GetBrokerCodeMasters(dtData);
                }

                if (_ChkCondition == 10 || _ChkCondition == 30)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.ChargesMasterDetail();
                    objBrokCodeCharlstSC = GetBrokerCodeMasters(dtData);
                }
                // SMS message details are loaded only for 11; no value that loads other lists
                // includes them.
                if (_ChkCondition == 11)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.SmsMessageDetail();
                    objSmslstSC = ConvertToSmsDetailsList(dtData);
                }
                // Segment masters answer to 12 and 34. Value 34 also pulls product masters, the
                // nationality lookup and the Kra country lookup.
                if (_ChkCondition == 12 || _ChkCondition == 34)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.SegmentMasterDetail();
                    objSegmentactivationSC = ConvertToSegmentActivationDetailsList(dtData);
                }

                // From here on the Kra lookups are mostly grouped under 33 and 38, which request
                // nearly all of them, while 32 and 37 take subsets.
                if (_ChkCondition == 13 || _ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.PanExemptDetail();
                    objGetKraPanExemptSC = ToKraPanExemptList(dtData);
                }

                if (_ChkCondition == 14 || _ChkCondition == 33 || _ChkCondition == 37 || _ChkCondition == 38 || _ChkCondition == 32)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.ResidenceStatusDetail();
                    objGetKraResidenceStatusSC = ToResidenceStatusList(dtData);
                }
                // Nationality is the only Kra lookup in this run that 34 requests. Value 32 takes
                // it too, along with residence status, address proof, occupation and ID proof.
                if (_ChkCondition == 15 || _ChkCondition == 33 || _ChkCondition == 32 || _ChkCondition == 34 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.NationilitylookupDetail();
                    objGetKraNationalityList = ToNationalityLookupList(dtData);
                }
                if (_ChkCondition == 16 || _ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KraNriProofDetail();
                    objGetKraNriAddressProof = ToKraNriProofList(dtData);
                }
                // Address proof rows are read once here and converted twice.
                if (_ChkCondition == 17 || _ChkCondition == 33 || _ChkCondition == 32
                    || _ChkCondition == 37 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KraAddressProofDetail();
                    objGetKraAddressProof = ToKraAddressProofList(dtData);
                    // The same table feeds both ToKraAddressProofList and
                    // ToKraCorAddressProofList, so one query fills two lists. The second lands in
                    // slot thirty, well apart from the first in slot eighteen.
                    objgetKraCorAddressProofSC = ToKraCorAddressProofList(dtData);
                }
                if (_ChkCondition == 18 || _ChkCondition == 33 || _ChkCondition == 32
                    || _ChkCondition == 37 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KraOccupationDetail();
                    objGetKraOccupationDetail = ToKraOccupationList(dtData);
                }
                if (_ChkCondition == 19 || _ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KraPepStatusDetail();
                    objGetKraPepStatus = ToKraPepStatusList(dtData);
                }
                // Document submission answers to 37 as well as 33 and 38. Value 37 also takes
                // residence status, address proof and occupation.
                if (_ChkCondition == 20 || _ChkCondition == 33 || _ChkCondition == 37
                    || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KraDocSubmissionDetail();
                    objGetKraDocSubmmission = ToKraDocSubmissionList(dtData);
                }
                if (_ChkCondition == 21 || _ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KraCompanyStatusDetail();
                    objGetKraCompanyStatus = ToKraCompanyStatusList(dtData);
                }
                if (_ChkCondition == 22 || _ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KraPanRelationDetail();
                    objGetKraPanRelation = ToKraPanRelationList(dtData);
                }
                // Firm master is the one load here that goes through dalLDClassLibrary and
                // bllCommon rather than dalClientInformation and a converter of this class.
                // GetFirmMaster is passed an empty string.
                if (_ChkCondition == 23 || _ChkCondition == 32)
                {
                    dtData = new dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
                    objGetFirmMasterlstSC = bllCommon.FillGetFirmMasterSC(dtData);
                }
                // Value 38 reads FatcaIDProofDetail, while 24, 32 and 33 read KraIDProofDetail.
                // Both tables go through ToKraIdProofList into the same slot, so that converter
                // receives either table.
                if (_ChkCondition == 24 || _ChkCondition == 32 || _ChkCondition == 33 || _ChkCondition == 38)
                {
                    if (_ChkCondition == 38)
                    {
                        clientInfoDal = new dalClientInformation(CurrUserObj);
                        dtData = clientInfoDal.FatcaIDProofDetail();
                    }
                    else
                    {
                        clientInfoDal = new dalClientInformation(CurrUserObj);
                        dtData = clientInfoDal.KraIDProofDetail();
                    }
                    objGetKraIDPRoof = ToKraIdProofList(dtData);
                }
                // Country, state and city lookups all use FillLookupMasterDetailsSC and the
                // getCityStateLookupSC type, and they occupy slots 26 to 28. The Kra state lookup
                // loaded later uses the same type in slot 37, so only position separates them.
                if (_ChkCondition == 25 || _ChkCondition == 32 || _ChkCondition == 33 || _ChkCondition == 2)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.CountryLookupDetail();
                    objGetCountryLookupList = FillLookupMasterDetailsSC(dtData);
                }
                if (_ChkCondition == 26 || _ChkCondition == 32 || _ChkCondition == 33)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.StateLookupDetail();
                    objGetStateLookupList = FillLookupMasterDetailsSC(dtData);
                }
                if (_ChkCondition == 27 || _ChkCondition == 32 || _ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    // CityLookupDetail is the only query here that is given _ChkCondition itself,
                    // so the value it receives is one of 27, 32, 33 or 38.
                    dtData = clientInfoDal.CityLookupDetail(_ChkCondition);
                    objGetCityLookupListSC = FillLookupMasterDetailsSC(dtData);
                }
                // Branch master, UCC category and nominee proof ID are loaded only for 32, each
                // through its own fresh DAL instance.
                if (_ChkCondition == 32)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.BranchMasterDetail();
                    objClientBranchMasterSC = GetClientBranchMasters(dtData);
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.UccCategoryDetail();
                    objgetClientuccCategoryMasterSC = ToUccCategories(dtData);
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.NomineeProofId();
                    objNomineeProofIDSC = ToNomineeProofs(dtData);
                }
                // The POA ID master is read once for 35, and two converters split that one table
                // into the NSDL and CDSL lists.
                if (_ChkCondition == 35)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.POAIDMasterDetail();
                    objgetNSDLMasterDetailSC = GetNsdlMasterDetails(dtData);
                    objgetCDSLMasterDetailSC = GetCdslMasterDetails(dtData);
                }

                // The Kra country lookup answers to six values, including 36, which otherwise
                // loads only the two ISIC lists.
                if (_ChkCondition == 33 || _ChkCondition == 34 || _ChkCondition == 36 || _ChkCondition == 32 || _ChkCondition == 37 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.CountryKraLookupDetail();
                    objGetKraCountryLookupList = ToKraCityStateLookupList(dtData);
                }

                // Source of wealth, tax exemption and Kra state lookups share the 33-or-38 test
                // but sit in three separate blocks, each with its own DAL instance.
                if (_ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.SourceWealthDetails();
                    objsourcewealthSC = ToSourceWealthList(dtData);
                }
                if (_ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.TaxExemptionDetails();
                    objTaxExemptionSC = ToTaxExemptionList(dtData);
                }
                if (_ChkCondition == 33 || _ChkCondition == 38)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KraStateLookupDetail();
                    objKraStateLookupSC = ToCityStateLookupList(dtData);
                }
                // Value 36 fills the local and global ISIC lists, slots 38 and 39, each from its
                // own query.
                if (_ChkCondition == 36)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.ISICLocalDetails();
                    objLocalISICSC = ToIsicLocalList(dtData);
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.ISICGlobalDetails();
                    objGlobalISICSC = ToIsicGlobalList(dtData);
                }


                // Holder types are loaded only for 37.
                if (_ChkCondition == 37)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.HolderTypeLooupDetail();
                    objHolderTypeSC = ToHolderTypeList(dtData);
                }

                // None of the earlier TurnMastDetail, ChargesMasterDetail or BrokMastDetail tests
                // lists 39, so this block loads those three tables for it. They are assigned to
                // the same variables and land in slots ten, eleven and seven.
                if (_ChkCondition == 39)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.TurnMastDetail();
                    objBrokCodeTurnlstSC = GetBrokerCodeMasters(dtData);


                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.ChargesMasterDetail();
                    objBrokCodeCharlstSC = GetBrokerCodeMasters(dtData);


                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.BrokMastDetail();
                    objBrokCodeMasterFultlstSC = GetBrokerCodeMasters(dtData);
                }

                if (_ChkCondition == 32)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.SpanShortFallDetail();
                    objshortFallSC = GetShortFallMasters(dtData);
                    // GetUserDefaultDP is called on its own dalClientInformation created inline.
                    // ToTblldList turns the resulting table into ChargeLabelPair items for slot
                    // 45.
                    dtData = new dalClientInformation(CurrUserObj).GetUserDefaultDP();
                    objLdList = ToTblldList(dtData);
                }

                // KRA status is loaded only for 33.
                if (_ChkCondition == 33)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.KRAStatusDetail();
                    objGetSCKRAStatusList = ToKraStatusList(dtData);

                }
                // The client-specific template master and nominee auth mode are loaded only for 32
                // and fill slots 48 and 49.
                if (_ChkCondition == 32)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.Getclispctemplatemast();
                    objclitemplatemastSC = ConvertToClientSpecificTemplateMasterList(dtData);
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dtData = clientInfoDal.GetNomineeauthmode();
                    getNomineeauthmodeLst = ConvertToNomineeAuthModeList(dtData);
                }
                // The four loads from here run for every _ChkCondition, including values that no
                // test names. FamilyMasterDetail and SubFamilyGroupDetail receive cBranchcode,
                // which is an empty string when the caller omits it.
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dtData = clientInfoDal.FamilyMasterDetail(cBranchcode);
                objFamilyMasterlstSC = GetClientFamilyMasters(dtData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                dtData = clientInfoDal.SubFamilyGroupDetail(cBranchcode);
                objSubFamilyMasterlstSC = ToSubFamilies(dtData);


                // The UCC sub-category and nominee relationship lookups take no arguments and are
                // likewise loaded on every call.
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dtData = clientInfoDal.UccSubCategoryDetail();
                objgetClientuccSubCategoryMasterSC = ToClientUccSubCategoryList(dtData); 

                clientInfoDal = new dalClientInformation(CurrUserObj);
                dtData = clientInfoDal.NomineeRelationshipLookup();
                objNomineeAllRelationshipSC = ToNomineeRelationshipList(dtData);

                // Each ExeByte call serializes one list, with an empty string as its second
                // argument, and AddCollection receives them as a jagged byte array. Nothing labels
                // an entry, so its position is what identifies it. This order, not the declaration
                // order above, is what counts: inserting or moving an entry shifts every entry
                // after it. All fifty entries are sent on every call, requested or not.
                masterCollection = Compressor.AddCollection(new byte[][]
                       {

                            Compressor.ExeByte<List<Model.BankMasterDetailSC>>(objBanklstSc, "")
                            , Compressor.ExeByte<List<Model.DPMasterDetailSC>>(objDplstSC, "")
                            , Compressor.ExeByte<List<Model.ExchMasterDetailSC>>(objExchMasterlstSC, "")
                            , Compressor.ExeByte<List<Model.ProductMasterDetailSC>>(objProductMasterlstSC, "")
                            , Compressor.ExeByte<List<Model.ClientDetailSC>>(objClientlstSC, "")
                            , Compressor.ExeByte<List<Model.BrokMasterDetailSC>>(objBrokMasterlstSC, "")
                            , Compressor.ExeByte<List<Model.BrokCodeMasterSC>>(objBrokCodeMasterFultlstSC, "")
                            , Compressor.ExeByte<List<Model.BrokCodeMasterSC>>(objBrokCodeDelMasterFultlstSC, "")
                            , Compressor.ExeByte<List<Model.BrokCodeMasterSC>>(objBrokCodeCarryMasterFultlstSC, "")
                            , Compressor.ExeByte<List<Model.BrokCodeMasterSC>>(objBrokCodeTurnlstSC, "")
                            , Compressor.ExeByte<List<Model.BrokCodeMasterSC>>(objBrokCodeCharlstSC, "")
                            , Compressor.ExeByte<List<Model.SmsDetailsSC>>(objSmslstSC, "")
                            , Compressor.ExeByte<List<Model.SegmentActivationDetailsSC>>(objSegmentactivationSC, "")
                            , Compressor.ExeByte<List<Model.getKraPanExemptSC>>(objGetKraPanExemptSC, "")
                            , Compressor.ExeByte<List<Model.getResidenceStatusSC>>(objGetKraResidenceStatusSC, "")
                            , Compressor.ExeByte<List<Model.getNationilitylookupSC>>(objGetKraNationalityList, "")
                            , Compressor.ExeByte<List<Model.getKraNriProofSC>>(objGetKraNriAddressProof, "")
                            , Compressor.ExeByte<List<Model.getKraAddressProofSC>>(objGetKraAddressProof, "")
                            , Compressor.ExeByte<List<Model.getKraOccupationSC>>(objGetKraOccupationDetail, "")
                            , Compressor.ExeByte<List<Model.getKraPepStatusSC>>(objGetKraPepStatus, "")
                            , Compressor.ExeByte<List<Model.getKraDocSubmissionSC>>(objGetKraDocSubmmission, "")
                            , Compressor.ExeByte<List<Model.getKraCompanyStatusSC>>(objGetKraCompanyStatus, "")
                            , Compressor.ExeByte<List<Model.getKraPanRelationSC>>(objGetKraPanRelation, "")
                            , Compressor.ExeByte<List<Model.GetFirmMaster>>(objGetFirmMasterlstSC, "")
                            , Compressor.ExeByte<List<Model.getKraIDProofSC>>(objGetKraIDPRoof, "")
                            , Compressor.ExeByte<List<Model.getCityStateLookupSC>>(objGetCountryLookupList, "")
                            , Compressor.ExeByte<List<Model.getCityStateLookupSC>>(objGetStateLookupList, "")
                            , Compressor.ExeByte<List<Model.getCityStateLookupSC>>(objGetCityLookupListSC, "")
                            , Compressor.ExeByte<List<Model.ClientBranchMasterSC>>(objClientBranchMasterSC, "")
                            , Compressor.ExeByte<List<Model.getKraCorAddressProofSC>>(objgetKraCorAddressProofSC, "")
                            , Compressor.ExeByte<List<Model.ClientUccCategoryMasterSC>>(objgetClientuccCategoryMasterSC, "")
                            , Compressor.ExeByte<List<Model.NSDLMasterDetailSC>>(objgetNSDLMasterDetailSC, "")
                            , Compressor.ExeByte<List<Model.CDSLMasterDetailSC>>(objgetCDSLMasterDetailSC, "")
                            , Compressor.ExeByte<List<Model.getKraCityStateLookupSC>>(objGetKraCountryLookupList, "")
                            , Compressor.ExeByte<List<Model.getSourceWealthSC>>(objsourcewealthSC, "")
                            , Compressor.ExeByte<List<Model.getTaxExemptionSC>>(objTaxExemptionSC, "")
                            , Compressor.ExeByte<List<Model.getCityStateLookupSC>>(objKraStateLookupSC, "")
                            , Compressor.ExeByte<List<Model.getISICLocalSC>>(objLocalISICSC, "")
                            , Compressor.ExeByte<List<Model.getISICGlobalSC>>(objGlobalISICSC, "")
                            , Compressor.ExeByte<List<Model.getHolderTypeSC>>(objHolderTypeSC, "")
                            , Compressor.ExeByte<List<Model.ShortFallMasterSC>>(objshortFallSC, "")
                            , Compressor.ExeByte<List<Model.ClientFamilyMasterSC>>(objFamilyMasterlstSC, "")
                            , Compressor.ExeByte<List<Model.getSubFamilySC>>(objSubFamilyMasterlstSC, "")
                            , Compressor.ExeByte<List<Model.ClientUccSubCategoryMasterSC>>(objgetClientuccSubCategoryMasterSC, "")
                            , Compressor.ExeByte<List<Model.ChargeLabelPair>>(objLdList, "")
                            , Compressor.ExeByte<List<Model.NomineeProofID>>(objNomineeProofIDSC, "")
                            , Compressor.ExeByte<List<Model.getKRAStatusSC>>(objGetSCKRAStatusList, "")
                            , Compressor.ExeByte<List<Model.ClientSpecificTemplateMasterSC>>(objclitemplatemastSC, "")
                            , Compressor.ExeByte<List<Model.NomineeauthmodeSC>>(getNomineeauthmodeLst, "")
                            , Compressor.ExeByte<List<Model.getNomineeRelationshipLookupSc>>(objNomineeAllRelationshipSC, "")
                       });

                // Compressor.Execute packs the collection into the clsZipFile that is returned,
                // called with true, false and an empty string.
                Model.clsZipFile objClsZipFile = Compressor.Execute(masterCollection, true, false, "");

                // The return value is computed before the finally block runs, so the disposals
                // below happen after the zip object already exists.
                return objClsZipFile;
            }
            catch (Exception ex)
            {
                // A failure in any query, converter or compressor call propagates to the caller,
                // so no partial bundle is returned; the finally block still runs.
                throw ex;
            }
            finally
            {
                // Cleanup runs on success and failure alike. masterCollection and dtData are
                // passed by ref to the disposal helpers, and ReleaseDal acts on the clientInfoDal
                // field.
                DisposeGenericList(ref masterCollection);
                DisposeDataTable(ref dtData);
                ReleaseDal();
            }
        }
        #endregion
    }
}
