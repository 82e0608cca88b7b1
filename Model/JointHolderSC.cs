/*
 * Holds details for two joint holders in one object. The first set covers name, relationship,
 * CPANNUMBER, birth date, address, contact, passport and personal fields, and a parallel second
 * set mostly uses a T prefix or a shortened name. Dates are kept as strings, and nothing copies or
 * checks values between the two sets.
 */
namespace Model
{
    public class JointHolderSC
    {
        /// <summary>
        /// NCOMMONCLIENTNO and NCOMMONCLIENTNUMBER are separate string properties, and each set
        /// carries its own.
        /// </summary>
        public string NCOMMONCLIENTNO { get; set; }
        public string CNAMEOFSH { get; set; }
        public string CRELATIONSHIP { get; set; }
        public string CPANNUMBER { get; set; }
        /// <summary>
        /// DDATEOFBIRTH and the passport dates are strings, so their format and parsing are up to
        /// callers.
        /// </summary>
        public string DDATEOFBIRTH { get; set; }
        public string CPREFIX { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        public int NPINCODE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CTELEPHONE1 { get; set; }
        public string CTELEPHONE2 { get; set; }
        public string CTELEPHONE3 { get; set; }
        public string CFAXNUMBER { get; set; }
        public string CMOBILE { get; set; }
        public string CPAGER { get; set; }
        public string CSTATE { get; set; }
        public string CSTDNO { get; set; }
        /// <summary>
        /// NMINORFLAG is an int that defaults to 0 when not assigned.
        /// </summary>
        public int NMINORFLAG { get; set; }
        public string CEMAIL { get; set; }
        public string CPASSPORTNO { get; set; }
        public string CPASSPORTISSUEPLACE { get; set; }
        public string DPASSPORTISSUEDATE { get; set; }
        public string DPASSPORTEXPIRYDATE { get; set; }
        public string CGENDER { get; set; }
        public string CMARITALSTATUS { get; set; }
        public string CNATIONALITY { get; set; }
        public string NCOMMONCLIENTNUMBER { get; set; }
        public string CNAMEOFTH { get; set; }
        public string CTRELATIONSHIP { get; set; }
        public string CTPANNUMBER { get; set; }
        public string DTDATEOFBIRTH { get; set; }
        public string CTPREFIX { get; set; }
        /// <summary>
        /// The second set uses CADD1, CADD2 and CADDR3 rather than a T-prefixed form of CADDRESS1
        /// to CADDRESS3, so code mapping one set onto the other has to pair these names by hand.
        /// </summary>
        public string CADD1 { get; set; }
        public string CADD2 { get; set; }
        public string CADDR3 { get; set; }
        public string CTCITY { get; set; }
        public int NTPINCODE { get; set; }
        public string CTCOUNTRY { get; set; }
        public string CTELE1 { get; set; }
        public string CTELE2 { get; set; }
        public string CTELE3 { get; set; }
        public string CFAXNO { get; set; }
        public string CTMOBILE { get; set; }
        public string CTPAGER { get; set; }
        public string CTSTATE { get; set; }
        public string CTSTDNO { get; set; }
        public int NTMINORFLAG { get; set; }
        public string CTEMAIL { get; set; }
        public string CTPASSPORTNO { get; set; }
        public string CTPASSPORTISSUEPLACE { get; set; }
        public string DTPASSPORTISSUEDATE { get; set; }
        public string DTPASSPORTEXPIRYDATE { get; set; }
        public string CTGENDER { get; set; }
        public string CTMARITALSTATUS { get; set; }
        public string CTNATIONALITY { get; set; }
    }
}
