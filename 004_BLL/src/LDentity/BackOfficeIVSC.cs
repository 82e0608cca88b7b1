/*
 * Holds upper-case column names for the BackOfficeIVSC table, each constant equal to its own
 * identifier. Several of them, such as CPANNO, CSTATE and NPINCODE, also appear in lower or mixed
 * case in BackOfficeDataIIISC; the two classes are separate, so renaming a constant in one leaves
 * the other untouched.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the BackOfficeIVSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class BackOfficeIVSC
    {
        /// <summary>
        /// CADD1 to CADD3 use the ADD form here, while JointHolderSC carries both CADD1 and
        /// CADDRESS1 forms; take the constant from the class of the table being read.
        /// </summary>
        public const string CADD1 = "CADD1";
        public const string CADD2 = "CADD2";
        public const string CADD3 = "CADD3";
        public const string CCINNUMBER = "CCINNUMBER";
        public const string CCITY = "CCITY";
        public const string CCORPORATECINFLAG = "CCORPORATECINFLAG";
        public const string CCOUNTRY = "CCOUNTRY";
        public const string CFAXNO = "CFAXNO";
        public const string CGENDER = "CGENDER";
        /// <summary>
        /// CMARIATALSTATUS keeps its spelling as written; JointHolderSC's CMARITALSTATUS is a
        /// different string, so the two constants cannot stand in for each other.
        /// </summary>
        public const string CMARIATALSTATUS = "CMARIATALSTATUS";
        public const string CMCXCASHPARTICIPANT = "CMCXCASHPARTICIPANT";
        public const string CMCXFOPARTICIPANT = "CMCXFOPARTICIPANT";
        public const string CMOBILE = "CMOBILE";
        public const string CNAMEOFNOMINEE = "CNAMEOFNOMINEE";
        public const string COCCUPATION = "COCCUPATION";
        public const string CPAGER = "CPAGER";
        public const string CPANNO = "CPANNO";
        public const string CPOSITIONHELD = "CPOSITIONHELD";
        public const string CPREFIX = "CPREFIX";
        public const string CRELATION = "CRELATION";
        public const string CRELATIONSHIPNAME = "CRELATIONSHIPNAME";
        public const string CSPANSTKBEN = "CSPANSTKBEN";
        public const string CSTATE = "CSTATE";
        public const string CSTATEOFORIGIN = "CSTATEOFORIGIN";
        public const string CTELE1 = "CTELE1";
        public const string CTELE2 = "CTELE2";
        public const string CTELE3 = "CTELE3";
        public const string CUNIQUEID = "CUNIQUEID";
        /// <summary>
        /// Only the column name is fixed here; how a DDATEOFBIRTH value is parsed or stored is left
        /// to the caller.
        /// </summary>
        public const string DDATEOFBIRTH = "DDATEOFBIRTH";
        public const string NCONSOLIDATE = "NCONSOLIDATE";
        public const string NMINORFLAG = "NMINORFLAG";
        public const string NNIFTYSPANBENPERCENT = "NNIFTYSPANBENPERCENT";
        public const string NORDERBROKERAGE = "NORDERBROKERAGE";
        public const string NPASSONLOTWISE = "NPASSONLOTWISE";
        public const string NPINCODE = "NPINCODE";
        public const string NPOLITICALLYEXPOSED = "NPOLITICALLYEXPOSED";
        public const string NPOLITICALREL = "NPOLITICALREL";
        public const string NSPANINTEREST = "NSPANINTEREST";
    }
}
