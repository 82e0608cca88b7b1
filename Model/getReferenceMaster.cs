/*
 * Carries one reference master record as settable properties with no logic: identity, contact,
 * address, proof, tax residency and ownership fields. Most members are strings. The pin codes and
 * the ownership percentage are doubles, two dates are DateTime, and ReadOnly and NROWNUMBER are
 * plain value types. Nothing validates or links members, so a caller fills each one as it needs.
 */
using System;

namespace Model
{
    /// <summary>getReferenceMaster: the values DAL and BLL set and read on it.</summary>
    public class getReferenceMaster
    {
        public string CCODE { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CFINANCIALYEAR { get; set; }
        public string CNAME { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// NPINCODE is a double, so a code's leading zeros are not kept: the text 012345 parsed
        /// into it reads back as 12345.
        /// </summary>
        public double NPINCODE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CDESIGNATION { get; set; }
        public string CEMAILID { get; set; }
        public string CTELEPHONE1 { get; set; }
        public string CTELEPHONE2 { get; set; }
        public string CPANNO { get; set; }
        public string CUNIQUEID { get; set; }
        public string CDIRECTORID { get; set; }
        public string CGENDER { get; set; }
        public string CMARITIALSTATUS { get; set; }
        public string CNATIONALITY { get; set; }
        public string COTHERNATIONALITY { get; set; }
        public string CRESIDENTIALSTATUS { get; set; }
        public string CNAMEASPERPAN { get; set; }
        public string CSTATE { get; set; }
        public string COCCUPATIONCODE { get; set; }
        public string COTHEROCCUPATION { get; set; }
        public string CAGEPROOF { get; set; }
        public string CMAINADDPROOFID { get; set; }
        public string cUBOCode { get; set; }
        public string cFatherName { get; set; }
        /// <summary>
        /// dDateofBirth is a non-nullable DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null; ddtofissue behaves the same way.
        /// </summary>
        public DateTime dDateofBirth { get; set; }
        public string cCountryOfBirth { get; set; }
        public string cTaxPayIdNumber { get; set; }
        public string cAddressType { get; set; }
        public string cCountryOfTax { get; set; }
        public string cPlaceofissue { get; set; }
        public DateTime ddtofissue { get; set; }
        public string cKycDocuments { get; set; }
        public string cIDType { get; set; }
        public string cIDNumber { get; set; }
        /// <summary>
        /// Tax residency details come in five fixed numbered groups of four properties each:
        /// cTaxResi, cTaxPayID, cTaxPayReason and cTaxPayRemark. There is no collection, so a sixth
        /// group would need four new properties.
        /// </summary>
        public string cTaxResi1 { get; set; }
        public string cTaxPayID1 { get; set; }
        public string cTaxPayReason1 { get; set; }
        public string cTaxPayRemark1 { get; set; }
        public string cTaxResi2 { get; set; }
        public string cTaxPayID2 { get; set; }
        public string cTaxPayReason2 { get; set; }
        public string cTaxPayRemark2 { get; set; }
        public string cTaxResi3 { get; set; }
        public string cTaxPayID3 { get; set; }
        public string cTaxPayReason3 { get; set; }
        public string cTaxPayRemark3 { get; set; }
        public string cTaxResi4 { get; set; }
        public string cTaxPayID4 { get; set; }
        public string cTaxPayReason4 { get; set; }
        public string cTaxPayRemark4 { get; set; }
        public string cTaxResi5 { get; set; }
        public string cTaxPayID5 { get; set; }
        public string cTaxPayReason5 { get; set; }
        public string cTaxPayRemark5 { get; set; }
        public string CPERADDRESS1 { get; set; }
        public string CPERADDRESS2 { get; set; }
        public string CPERADDRESS3 { get; set; }
        public string CPERCITY { get; set; }
        /// <summary>
        /// NPERPINCODE is a double like NPINCODE. The CPER address members mirror the CADDRESS,
        /// CCITY, CSTATE and CCOUNTRY members, but nothing copies values between the two sets.
        /// </summary>
        public double NPERPINCODE { get; set; }
        public string CPERCOUNTRY { get; set; }
        public string CPERSTATE { get; set; }
        public string cCityOfBirth { get; set; }
        public string CFATCAPLACEOFBIRTH { get; set; }
        public string COTHERKYCDOCUMENT { get; set; }
        public string CFATHERSPOUSEFLAG { get; set; }
        public string CFATHERSPOUSEPREFIX { get; set; }
        /// <summary>
        /// nUBOpercentage is stored as given; no range such as 0 to 100 is enforced here.
        /// </summary>
        public double nUBOpercentage { get; set; }
        public string cDirector { get; set; }
        public string cAuthorizesign { get; set; }
        public string cPrefix { get; set; }
        public string cCitizenship { get; set; }
        public string cIsUBO { get; set; }
        public string CUNIENROLID { get; set; }
        public string crelid { get; set; }
        public string CREFERENCEID { get; set; }
        public string CSTDISDCODE { get; set; }
        public string CMASKEDUNIQUEID { get; set; }
        public string COCCUPATIONDESC { get; set; }
        public string cMaskedproofdoc { get; set; }
        public string CMAINADDPROOFDESC { get; set; }
        /// <summary>
        /// ReadOnly defaults to false and NROWNUMBER to 0 when not set.
        /// </summary>
        public bool ReadOnly { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
