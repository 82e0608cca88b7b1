/*
 * Keeps one flag value and many column names as const strings for shared use. The case of each
 * value follows its member exactly: col_Cactiveclient holds "Cactiveclient" and col_cdealername
 * holds "cdealername". Being const, the values are copied into callers when those callers compile.
 */
namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build. The col_* members are the column names of
    /// the non-trading-days reports' result sets and hold the column name after the prefix. CYES,
    /// a flag whose name does not fix its value, holds "Y", the value the given SQL compares its
    /// yes flags with ('Y').
    /// </summary>
    public static class CommonStrings
    {
        /// <summary>
        /// This is an upper-case Y, so an ordinal comparison with a lower-case y does not match it.
        /// </summary>
        public const string CYES = "Y";
        public const string col_CADDRESS = "CADDRESS";
        /// <summary>
        /// CBRANCHCODE, CFAMILYCODE, CSUBFAMILY, CTEAMLEADER, CINTRODUCERCODE, CRELATIONSHIPCODE
        /// and CDEALERCODE here are the same strings the trial-balance mapping reads as fixed
        /// columns.
        /// </summary>
        public const string col_CBRANCHCODE = "CBRANCHCODE";
        public const string col_CBRANCHNAME = "CBRANCHNAME";
        public const string col_CCLIENTCODE = "CCLIENTCODE";
        public const string col_CCLIENTNAME = "CCLIENTNAME";
        public const string col_CDEALERCODE = "CDEALERCODE";
        public const string col_CEXCHCODE = "CEXCHCODE";
        public const string col_CFAMILYCODE = "CFAMILYCODE";
        public const string col_CFAMILYNAME = "CFAMILYNAME";
        public const string col_CINTRODUCERCODE = "CINTRODUCERCODE";
        public const string col_CMOBILENO = "CMOBILENO";
        public const string col_CMONTH = "CMONTH";
        public const string col_CRELATIONSHIPCODE = "CRELATIONSHIPCODE";
        public const string col_CROCODE = "CROCODE";
        public const string col_CRONAME = "CRONAME";
        public const string col_CSEBIREGNO = "CSEBIREGNO";
        public const string col_CSEGMENT = "CSEGMENT";
        public const string col_CSEGMENTPERMITTED = "CSEGMENTPERMITTED";
        public const string col_CSUBFAMILY = "CSUBFAMILY";
        public const string col_CTEAMLEADER = "CTEAMLEADER";
        public const string col_CTERMINALCODE = "CTERMINALCODE";
        public const string col_CTRADENAME = "CTRADENAME";
        public const string col_CYEAR = "CYEAR";
        public const string col_CZOCODE = "CZOCODE";
        public const string col_CZONAME = "CZONAME";
        /// <summary>
        /// Members are in ordinal order of their names, so these mixed-case names follow all the
        /// fully upper-case C names.
        /// </summary>
        public const string col_Cactiveclient = "Cactiveclient";
        /// <summary>
        /// The hierarchy names from col_Careamanagercode to col_Cteammanagername match, letter for
        /// letter, the optional columns the trial-balance mapping probes with Columns.Contains.
        /// </summary>
        public const string col_Careamanagercode = "Careamanagercode";
        public const string col_Careamanagername = "Careamanagername";
        public const string col_Cbranchmanagercode = "Cbranchmanagercode";
        public const string col_Cbranchmanagername = "Cbranchmanagername";
        public const string col_Cclusterheadcode = "Cclusterheadcode";
        public const string col_Cclusterheadname = "Cclusterheadname";
        public const string col_Cnationalheadcode = "Cnationalheadcode";
        public const string col_Cnationalheadname = "Cnationalheadname";
        public const string col_Cregionalheadcode = "Cregionalheadcode";
        public const string col_Cregionalheadname = "Cregionalheadname";
        public const string col_Cregionalmanagercode = "Cregionalmanagercode";
        public const string col_Cregionalmanagername = "Cregionalmanagername";
        public const string col_Cteammanagercode = "Cteammanagercode";
        public const string col_Cteammanagername = "Cteammanagername";
        public const string col_DDATEOFJOIN = "DDATEOFJOIN";
        public const string col_DLASTTRADEDATE = "DLASTTRADEDATE";
        public const string col_EMAIL = "EMAIL";
        /// <summary>
        /// The NCASH and NDER columns each come as TOTALCLIENTS, TOTALTERMINALS and TOTALVOL. The
        /// Ncurr set is mixed case and ends in term instead of TERMINALS.
        /// </summary>
        public const string col_NCASHTOTALCLIENTS = "NCASHTOTALCLIENTS";
        public const string col_NCASHTOTALTERMINALS = "NCASHTOTALTERMINALS";
        public const string col_NCASHTOTALVOL = "NCASHTOTALVOL";
        public const string col_NDERTOTALCLIENTS = "NDERTOTALCLIENTS";
        public const string col_NDERTOTALTERMINALS = "NDERTOTALTERMINALS";
        public const string col_NDERTOTALVOL = "NDERTOTALVOL";
        public const string col_NNOOFNONTDAYS = "NNOOFNONTDAYS";
        public const string col_NSERIALNO = "NSERIALNO";
        public const string col_NTOTALTURN = "NTOTALTURN";
        public const string col_Ncurrtotalclients = "Ncurrtotalclients";
        public const string col_Ncurrtotalterm = "Ncurrtotalterm";
        public const string col_Ncurrtotalvol = "Ncurrtotalvol";
        /// <summary>
        /// col_cfamilyname holds "cfamilyname" with a lower-case c, while the trial-balance mapping
        /// reads "Cfamilyname". The other lower-case name columns here differ from their
        /// trial-balance names in the same way.
        /// </summary>
        public const string col_cdealername = "cdealername";
        public const string col_cfamilyname = "cfamilyname";
        public const string col_cintroducername = "cintroducername";
        public const string col_cpannumber = "cpannumber";
        public const string col_crelationshipname = "crelationshipname";
        public const string col_csubfamilyname = "csubfamilyname";
        public const string col_cteamleadername = "cteamleadername";
    }
}
