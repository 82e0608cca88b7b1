/*
 * Holds a third holder's FATCA and CRS declaration details as plain properties, with no logic. Tax
 * residence, tax-payer id and id type come in four numbered slots, each id type with a code field
 * and a text field, plus a reason and its description for each slot. A later, separate group
 * (CTaxres3, CTin3 and their siblings for 3 and 4) repeats part of that shape under other names.
 * Most values are strings, three residency answers are bool and the two dates are nullable.
 */
using System;

namespace Model
{
    public class ThirdHolderFatcaDetailsSC
    {
        public string cTHDatasource { get; set; }
        public string THAddressTypeCode { get; set; }
        public string cTHPlaceofbirth { get; set; }
        /// <summary>
        /// Slot n consists of cTHTaxresidence n, cTHTaxpayidnumber n, THIDtype n Code and cTHIDtype
        /// n. The code and the text are set independently, and nothing here keeps them in step.
        /// </summary>
        public string cTHTaxresidence1 { get; set; }
        public string cTHTaxpayidnumber1 { get; set; }
        public string THIDtype1Code { get; set; }
        public string cTHIDtype1 { get; set; }
        public string cTHTaxresidence2 { get; set; }
        public string cTHTaxpayidnumber2 { get; set; }
        public string THIDtype2Code { get; set; }
        public string cTHIDtype2 { get; set; }
        public string cTHTaxresidence3 { get; set; }
        public string cTHTaxpayidnumber3 { get; set; }
        public string THIDtype3Code { get; set; }
        public string cTHIDtype3 { get; set; }
        public string cTHTaxresidence4 { get; set; }
        public string cTHTaxpayidnumber4 { get; set; }
        public string THIDtype4Code { get; set; }
        public string cTHIDtype4 { get; set; }
        public string THSourceofwealthCode { get; set; }
        public string cTHSourceofwealth { get; set; }
        public string THCorpServicesCode { get; set; }
        public string cTHTaxexemptcode { get; set; }
        public string CTHTaxDesc { get; set; }
        public string cTHFFIFEflag { get; set; }
        public string cTHGIINno { get; set; }
        public string cTHSponsoringentity { get; set; }
        public string cTHGIINcode { get; set; }
        public string cTHGIINExemcode { get; set; }
        public string cTHNFFECategory { get; set; }
        public string cTHNFFEActSubCategory { get; set; }
        public string cTHNatureofbusiness { get; set; }
        public string cTHListedcompanyname { get; set; }
        public string cTHListedExchCode { get; set; }
        public string cTHFatcaCatCode { get; set; }
        public string cTHFatcaCategory { get; set; }
        /// <summary>
        /// InTHUSResident, InTHPerResident and InTHUSCitizen are bool, so an unanswered question
        /// reads as false, the same as a no.
        /// </summary>
        public bool InTHUSResident { get; set; }
        public bool InTHPerResident { get; set; }
        public bool InTHUSCitizen { get; set; }
        /// <summary>
        /// TaxPayReasonTH1 to TH4 share the 1 to 4 numbering of the tax slots above. Each one's
        /// text is kept in the matching Desc property.
        /// </summary>
        public string TaxPayReasonTH1 { get; set; }
        public string TaxPayReasonTH2 { get; set; }
        public string TaxPayReasonTH3 { get; set; }
        public string TaxPayReasonTH4 { get; set; }
        public string TaxPayReasonTH1Desc { get; set; }
        public string TaxPayReasonTH2Desc { get; set; }
        public string TaxPayReasonTH3Desc { get; set; }
        public string TaxPayReasonTH4Desc { get; set; }
        public DateTime? dtcrsdeclarationTH { get; set; }
        public string CHolderType { get; set; }
        public string CThirdholderCountryofBirth { get; set; }
        public string CcrsapplicableSpecify { get; set; }
        /// <summary>
        /// fatcaapplicable, BTaxresident and the other B-prefixed answers are strings, unlike the
        /// three bool In-prefixed answers above, so tests on them are string comparisons.
        /// </summary>
        public string fatcaapplicable { get; set; }
        public string BTaxresident { get; set; }
        public string btaxidentificationnoissuecountry { get; set; }
        public string BTinOrEquivalentidunavailable { get; set; }
        public string CsecondOrthirdholder { get; set; }
        public string CthirdholderST { get; set; }
        public string BDocsSubmittedAsPerSestionOfSchedule3PartB { get; set; }
        public string BWhetherOldDocsAcceptedPriorToApr302012 { get; set; }
        public string BSubmittedHoldersDecAckDuebyPOAHolder { get; set; }
        public string CIsUBODocUploaded { get; set; }
        public string CCertificateOfIncorporationDocUploaded { get; set; }
        /// <summary>
        /// DFatcaYmd3 and the Taxres, TinIssueCountry, Tin and IdentityType fields for 3 and 4 are
        /// separate from cTHTaxresidence3, cTHTaxresidence4 and their siblings. Nothing here copies
        /// values between the two sets.
        /// </summary>
        public DateTime? DFatcaYmd3 { get; set; }
        public string CTaxres3 { get; set; }
        public string CTinIssueCountry3 { get; set; }
        public string CTin3 { get; set; }
        public string CIdentityType3 { get; set; }
        public string CTaxres4 { get; set; }
        public string CTinIssueCountry4 { get; set; }
        public string CTin4 { get; set; }
        public string CIdentityType4 { get; set; }
    }
}
