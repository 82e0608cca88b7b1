/*
 * Carries a nominee's details, including minor and document data, as settable properties with no
 * logic. Several values appear twice in different shapes. The pincode is both the int
 * Nnomineepincode and the string PinCode. The PAN is both Cnomineepanno and NomineePAN. The share
 * is the double nNomineesharepper and the string NomineeSharePercentage, with a decimal
 * NOMINEE_HOLDING alongside. Each is a separate property, so a writer must fill the copy its
 * reader uses.
 */
using System;

namespace Model
{
    /// <summary>MinorandNomineeDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class MinorandNomineeDetailsSC
    {
        public string Cnomineeprefix { get; set; }
        public string Cnomineename { get; set; }
        public string Cnomineerelationship { get; set; }
        public string Cnomineepanno { get; set; }
        public System.DateTime? Dtnomineedob { get; set; }
        /// <summary>
        /// An int flag that defaults to 0 when unset; the string Minor further down is a separate
        /// property.
        /// </summary>
        public int Nnmonineeminorflag { get; set; }
        public string Cnomineeaddress1 { get; set; }
        public string Cnomineeaddress2 { get; set; }
        public string Cnomineeaddress3 { get; set; }
        /// <summary>
        /// An int, so a blank pincode reads as 0 and a leading zero cannot be kept; PinCode further
        /// down holds a string pincode.
        /// </summary>
        public int Nnomineepincode { get; set; }
        public string Cnomineecity { get; set; }
        public string Cnomineestate { get; set; }
        public string Cnomineecountry { get; set; }
        public string Cnomineepager { get; set; }
        public string Cnomineemobile1 { get; set; }
        public string Cnomineetel1 { get; set; }
        public string Cnomineetel2 { get; set; }
        public string Cnomineetel3 { get; set; }
        public string Cnomineefaxno { get; set; }
        public string cNomineeEmailid { get; set; }
        public string cNomineevid { get; set; }
        /// <summary>
        /// A double share, held apart from the string NomineeSharePercentage and the decimal
        /// NOMINEE_HOLDING.
        /// </summary>
        public double nNomineesharepper { get; set; }
        public string cNomineeProofID { get; set; }
        /// <summary>
        /// The opted and opted-out flags are separate ints that both start at 0, and each is set on
        /// its own.
        /// </summary>
        public int NnmonineeOptedflag { get; set; }
        public int NnmonineeOptedOutflag { get; set; }
        public string MaskedNomineepan { get; set; }
        public string nomineeStatetxt { get; set; }
        public string nomineeCitytxt { get; set; }
        public string Maskednomineemobile { get; set; }
        public string cnomineecode { get; set; }
        public string cnomineedesc { get; set; }
        public string cNomineeauthmode { get; set; }
        /// <summary>
        /// A bool, so it reads false unless set.
        /// </summary>
        public bool nFreezeaccount { get; set; }
        public string cNomineeProofNumber { get; set; }
        public string Crelationcode { get; set; }
        public string Minor { get; set; }
        /// <summary>
        /// A decimal, unlike the double share above; C# needs an explicit cast to combine the two
        /// in arithmetic.
        /// </summary>
        public decimal NOMINEE_HOLDING { get; set; }
        /// <summary>
        /// Both minor dates are nullable, so null marks an unset value instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? MINORAGEUPTO { get; set; }
        public DateTime? MINORDOB { get; set; }
        /// <summary>
        /// The string-typed nominee group starts here, parallel to the C-prefixed fields above.
        /// </summary>
        public string NomineePAN { get; set; }
        public string PinCode { get; set; }
        public string MobileNo { get; set; }
        public string EmailAddress { get; set; }
        public string NomineeAdd1 { get; set; }
        public string NomineeAdd2 { get; set; }
        public string NomineeAdd3 { get; set; }
        public string NomineeCity { get; set; }
        public string NomineeState { get; set; }
        public string NomineeCountry { get; set; }
        public string NomineeSharePercentage { get; set; }
        public string GuardianType { get; set; }
        public string PASSPORTNO { get; set; }
        public string PASSPORT_VALIDTILL { get; set; }
        public string RATION_CARD { get; set; }
        public string VOTERSID { get; set; }
        public string DRIVING_LICENCE_VALIDTILL { get; set; }
        public string UIDNO { get; set; }
        public string DOCTYPE { get; set; }
        public string DOC_ISSUE_COUNTRY { get; set; }
        /// <summary>
        /// The only document date held as a nullable DateTime; the passport and licence validity
        /// values above are strings.
        /// </summary>
        public DateTime? DOC_EXPIRE_DATE { get; set; }
        public string NRIVISANO { get; set; }
        public string NREGAJOBCARDNO { get; set; }
        public string NPR_RECNO { get; set; }
        public string Sr_No { get; set; }
    }
}
