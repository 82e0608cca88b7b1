/*
 * Names the columns of the JointHolderSC table, each constant holding its own identifier. The
 * table carries two parallel sets of fields. One uses plain C, D and N prefixes, such as
 * CNAMEOFSH, CPANNUMBER and DDATEOFBIRTH. The other adds a T after that prefix, such as CNAMEOFTH,
 * CTPANNUMBER and DTDATEOFBIRTH. Code that moves from one set to the other must switch every name
 * to its partner, because any name left unchanged still points at the first set's column.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the JointHolderSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class JointHolderSC
    {
        /// <summary>
        /// Short and long forms exist side by side: CADD1 and CADDRESS1, CFAXNO and CFAXNUMBER,
        /// CTELE1 and CTELEPHONE1, and NCOMMONCLIENTNO and NCOMMONCLIENTNUMBER are distinct strings
        /// and so distinct keys.
        /// </summary>
        public const string CADD1 = "CADD1";
        public const string CADD2 = "CADD2";
        /// <summary>
        /// This short-form address name is CADDR3, not CADD3, and its value follows the member
        /// name; BackOfficeIVSC.CADD3 is a different string.
        /// </summary>
        public const string CADDR3 = "CADDR3";
        public const string CADDRESS1 = "CADDRESS1";
        public const string CADDRESS2 = "CADDRESS2";
        public const string CADDRESS3 = "CADDRESS3";
        public const string CCITY = "CCITY";
        public const string CCOUNTRY = "CCOUNTRY";
        public const string CEMAIL = "CEMAIL";
        public const string CFAXNO = "CFAXNO";
        public const string CFAXNUMBER = "CFAXNUMBER";
        public const string CGENDER = "CGENDER";
        public const string CMARITALSTATUS = "CMARITALSTATUS";
        public const string CMOBILE = "CMOBILE";
        public const string CNAMEOFSH = "CNAMEOFSH";
        public const string CNAMEOFTH = "CNAMEOFTH";
        public const string CNATIONALITY = "CNATIONALITY";
        public const string CPAGER = "CPAGER";
        public const string CPANNUMBER = "CPANNUMBER";
        public const string CPASSPORTISSUEPLACE = "CPASSPORTISSUEPLACE";
        public const string CPASSPORTNO = "CPASSPORTNO";
        public const string CPREFIX = "CPREFIX";
        public const string CRELATIONSHIP = "CRELATIONSHIP";
        public const string CSTATE = "CSTATE";
        public const string CSTDNO = "CSTDNO";
        /// <summary>
        /// Sorting by name interleaves the two sets, so a name's neighbour is not always its
        /// partner; CTELE1, for one, sits between CTCOUNTRY and CTEMAIL.
        /// </summary>
        public const string CTCITY = "CTCITY";
        public const string CTCOUNTRY = "CTCOUNTRY";
        public const string CTELE1 = "CTELE1";
        public const string CTELE2 = "CTELE2";
        public const string CTELE3 = "CTELE3";
        public const string CTELEPHONE1 = "CTELEPHONE1";
        public const string CTELEPHONE2 = "CTELEPHONE2";
        public const string CTELEPHONE3 = "CTELEPHONE3";
        public const string CTEMAIL = "CTEMAIL";
        public const string CTGENDER = "CTGENDER";
        public const string CTMARITALSTATUS = "CTMARITALSTATUS";
        public const string CTMOBILE = "CTMOBILE";
        public const string CTNATIONALITY = "CTNATIONALITY";
        public const string CTPAGER = "CTPAGER";
        public const string CTPANNUMBER = "CTPANNUMBER";
        public const string CTPASSPORTISSUEPLACE = "CTPASSPORTISSUEPLACE";
        public const string CTPASSPORTNO = "CTPASSPORTNO";
        public const string CTPREFIX = "CTPREFIX";
        public const string CTRELATIONSHIP = "CTRELATIONSHIP";
        public const string CTSTATE = "CTSTATE";
        public const string CTSTDNO = "CTSTDNO";
        public const string DDATEOFBIRTH = "DDATEOFBIRTH";
        public const string DPASSPORTEXPIRYDATE = "DPASSPORTEXPIRYDATE";
        public const string DPASSPORTISSUEDATE = "DPASSPORTISSUEDATE";
        public const string DTDATEOFBIRTH = "DTDATEOFBIRTH";
        public const string DTPASSPORTEXPIRYDATE = "DTPASSPORTEXPIRYDATE";
        public const string DTPASSPORTISSUEDATE = "DTPASSPORTISSUEDATE";
        public const string NCOMMONCLIENTNO = "NCOMMONCLIENTNO";
        public const string NCOMMONCLIENTNUMBER = "NCOMMONCLIENTNUMBER";
        public const string NMINORFLAG = "NMINORFLAG";
        public const string NPINCODE = "NPINCODE";
        /// <summary>
        /// NTMINORFLAG and NTPINCODE partner NMINORFLAG and NPINCODE, the same T pattern applied to
        /// N names.
        /// </summary>
        public const string NTMINORFLAG = "NTMINORFLAG";
        public const string NTPINCODE = "NTPINCODE";
    }
}
