// The column names of these classes are not in the source; they were written for this build (each holds its own name).
namespace BLL
{
    /// <summary>
    /// Nested static classes group column-name constants, so each name is reached as
    /// CDSProperties.secondHolderCompliance plus the member. As const strings, their values are
    /// compiled into callers.
    /// </summary>
    public static class CDSProperties
    {
        /// <summary>
        /// Every value equals its member name with the case kept, so cSHIDtype1 holds "cSHIDtype1"
        /// and SHIDtype1Code holds "SHIDtype1Code", two different columns.
        /// </summary>
        public static class secondHolderCompliance
        {
            public const string cSHDatasource = "cSHDatasource";
            public const string SHAddressTypeCode = "SHAddressTypeCode";
            public const string cSHPlaceofbirth = "cSHPlaceofbirth";
            /// <summary>
            /// cSHTaxresidenceN, cSHTaxpayidnumberN, SHIDtypeNCode and cSHIDtypeN come in four sets
            /// numbered 1 to 4, and a set is the four names that share one digit.
            /// </summary>
            public const string cSHTaxresidence1 = "cSHTaxresidence1";
            public const string cSHTaxpayidnumber1 = "cSHTaxpayidnumber1";
            public const string SHIDtype1Code = "SHIDtype1Code";
            public const string cSHIDtype1 = "cSHIDtype1";
            public const string cSHTaxresidence2 = "cSHTaxresidence2";
            public const string cSHTaxpayidnumber2 = "cSHTaxpayidnumber2";
            public const string SHIDtype2Code = "SHIDtype2Code";
            public const string cSHIDtype2 = "cSHIDtype2";
            public const string cSHTaxresidence3 = "cSHTaxresidence3";
            public const string cSHTaxpayidnumber3 = "cSHTaxpayidnumber3";
            public const string SHIDtype3Code = "SHIDtype3Code";
            public const string cSHIDtype3 = "cSHIDtype3";
            public const string cSHTaxresidence4 = "cSHTaxresidence4";
            public const string cSHTaxpayidnumber4 = "cSHTaxpayidnumber4";
            public const string SHIDtype4Code = "SHIDtype4Code";
            public const string cSHIDtype4 = "cSHIDtype4";
            /// <summary>
            /// cSHSourceofwealth and SHSourceofwealthCode are separate columns, as are the other
            /// pairs made of a c-prefixed name and a Code-suffixed name.
            /// </summary>
            public const string cSHSourceofwealth = "cSHSourceofwealth";
            public const string SHSourceofwealthCode = "SHSourceofwealthCode";
            public const string SHCorpServicesCode = "SHCorpServicesCode";
            public const string cSHTaxexemptcode = "cSHTaxexemptcode";
            /// <summary>
            /// CSHTaxDesc starts with an upper-case C, unlike the cSH names around it, and its
            /// value keeps that case.
            /// </summary>
            public const string CSHTaxDesc = "CSHTaxDesc";
            public const string cSHFFIFEflag = "cSHFFIFEflag";
            /// <summary>
            /// cSHGIINno, cSHGIINcode and cSHGIINExemcode are three distinct names that differ only
            /// after GIIN.
            /// </summary>
            public const string cSHGIINno = "cSHGIINno";
            public const string cSHSponsoringentity = "cSHSponsoringentity";
            public const string cSHGIINcode = "cSHGIINcode";
            public const string cSHGIINExemcode = "cSHGIINExemcode";
            public const string cSHNFFECategory = "cSHNFFECategory";
            public const string cSHNFFEActSubCategory = "cSHNFFEActSubCategory";
            public const string cSHNatureofbusiness = "cSHNatureofbusiness";
            public const string cSHListedcompanyname = "cSHListedcompanyname";
            public const string cSHListedExchCode = "cSHListedExchCode";
            public const string cSHFatcaCatCode = "cSHFatcaCatCode";
            public const string cSHFatcaCategory = "cSHFatcaCategory";
            public const string InSHUSResident = "InSHUSResident";
            public const string InSHPerResident = "InSHPerResident";
            public const string InSHUSCitizen = "InSHUSCitizen";
            /// <summary>
            /// TaxPayReasonSH1 to TaxPayReasonSH4 match TaxPayReasonSH1Desc to TaxPayReasonSH4Desc
            /// by their digit.
            /// </summary>
            public const string TaxPayReasonSH1 = "TaxPayReasonSH1";
            public const string TaxPayReasonSH2 = "TaxPayReasonSH2";
            public const string TaxPayReasonSH3 = "TaxPayReasonSH3";
            public const string TaxPayReasonSH4 = "TaxPayReasonSH4";
            public const string TaxPayReasonSH1Desc = "TaxPayReasonSH1Desc";
            public const string TaxPayReasonSH2Desc = "TaxPayReasonSH2Desc";
            public const string TaxPayReasonSH3Desc = "TaxPayReasonSH3Desc";
            public const string TaxPayReasonSH4Desc = "TaxPayReasonSH4Desc";
            /// <summary>
            /// dtcrsdeclarationSH puts SH at the end of the name rather than after a leading c.
            /// </summary>
            public const string dtcrsdeclarationSH = "dtcrsdeclarationSH";
        }
    }
}
