/*
 * Holds one client's registration record: PAN exemption data, nationality and residency codes,
 * proof-of-address references, IPV fields, occupation and marital data, and two address blocks.
 * Every date is a non-nullable DateTime and every code, pincodes and phone numbers included, is a
 * string. Nothing here validates a field or relates the blocks.
 */
using System;
namespace Model
{
    public class getkradetails
    {
        public string CUCCSERVICEREQD { get; set; }
        public string CENTITYCODE { get; set; }
        public string CAPPNO { get; set; }
        /// <summary>
        /// DAPPDATE, like every date here, cannot be null; an absent date reads as
        /// DateTime.MinValue and can be told apart from a real one only by comparing with that
        /// value.
        /// </summary>
        public DateTime DAPPDATE { get; set; }
        public string CPANCOPYENCLOSED { get; set; }
        public string CPANEXEMPTED { get; set; }
        public string CPANEXEMPTCODE { get; set; }
        public string CPANEXEMPTIDPROOF { get; set; }
        public string CNATIONALITYCODE { get; set; }
        public string CCOUNTRYCODE { get; set; }
        public string CCOMPANYOTHERS { get; set; }
        public string CRESISTATUS { get; set; }
        public string CNRIPROOF { get; set; }
        public string CDOCSUBMITTED { get; set; }
        public string CINCORPPLACE { get; set; }
        public string CANYOTHERINFORMATION { get; set; }
        public string CFATHERNAME { get; set; }
        public DateTime DBUSINESSDATE { get; set; }
        /// <summary>
        /// The MAIN and COR proof triples each hold a proof kind, an id and a date, and the
        /// DateTime always holds a value even when the two strings are empty.
        /// </summary>
        public string CMAINADDPROOF { get; set; }
        public string CMAINADDPROOFID { get; set; }
        public DateTime DMAINADDPROOFDT { get; set; }
        public string CCORADDPROOF { get; set; }
        public string CCORADDPROOFID { get; set; }
        public DateTime DCORADDPROOFDT { get; set; }
        public DateTime DBANKSTMTDATE { get; set; }
        public string CCORCIN { get; set; }
        public string CCORCINFLAG { get; set; }
        public string CAMLCATEGORY { get; set; }
        public string CNAMEOFPERSONDOINGIPV { get; set; }
        public string CIPVPERSONDESIGNATION { get; set; }
        public string CORGPERSONIPV { get; set; }
        public string CMASTERPANCODE { get; set; }
        public string CMASTERPANRELATIONSHIP { get; set; }
        public string COMPANYSTATUS { get; set; }
        public string COCCUPATION { get; set; }
        public string COCCUPATIONDETAIL { get; set; }
        public string CMARITALSTATUS { get; set; }
        public string CFatherSpouse { get; set; }
        public string CPrefix { get; set; }
        public string CoccupationDesc { get; set; }
        public string CPANEXEMPTIDDESC { get; set; }
        public string cnameasperpan { get; set; }
        public string CKRACorrespondAddress { get; set; }
        public string CKRAAddressTypecode { get; set; }
        /// <summary>
        /// The CReg and CCor fields form two parallel address blocks with city, state and country
        /// as codes. The pincode there is a string, so leading zeros are kept, unlike the int
        /// pincodes in getcliaddressmodification.
        /// </summary>
        public string CRegLine1 { get; set; }
        public string CRegLine2 { get; set; }
        public string CRegLine3 { get; set; }
        public string CRegCityCode { get; set; }
        public string CRegStatecode { get; set; }
        public string CRegPincode { get; set; }
        public string CRegResiphone { get; set; }
        public string CRegResiFax { get; set; }
        public string CRegCountryCode { get; set; }
        public string CCorAdd1 { get; set; }
        public string CCorAdd2 { get; set; }
        public string CCorAdd3 { get; set; }
        public string CCorCityCode { get; set; }
        public string CCorStateCode { get; set; }
        public string CCorCountryCode { get; set; }
        /// <summary>
        /// Ccoraddresstypecode sits among the CCor fields, while CKRAAddressTypecode comes before
        /// the CReg block; each is set on its own.
        /// </summary>
        public string Ccoraddresstypecode { get; set; }
        public string CCorPincode { get; set; }
        public string CCorResiPhone { get; set; }
        public string CCorResiFax { get; set; }
    }
}
