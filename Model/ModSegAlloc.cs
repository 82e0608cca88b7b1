/*
 * Holds one row of segment allocation data per client: segment and membership codes, allocation,
 * ledger and stock amounts, the client hierarchy, and a separate group of branch, GSTIN, state and
 * generic column members. The nested EnumDataKey class supplies string constants that each equal
 * their own name and each name a property of this class. A caller can use a constant wherever it
 * would otherwise write that column name as a literal. The generic members at the top have no key
 * constants, and the type holds no logic.
 */
namespace Model
{
    public class ModSegAlloc
    {
        /// <summary>
        /// BranchName, GstinNumber and statename, like the members after them up to CDATE, have no
        /// EnumDataKey constant.
        /// </summary>
        public string BranchName { get; set; }
        public string GstinNumber { get; set; }
        public string statename { get; set; }
        public string cola { get; set; }
        public string colb { get; set; }
        public string colc { get; set; }
        public string cold { get; set; }
        public string cole { get; set; }
        public string colf { get; set; }
        public string colg { get; set; }
        public double bb { get; set; }
        public double cc { get; set; }
        public double dd { get; set; }
        public double ee { get; set; }
        public double ff { get; set; }
        public double gg { get; set; }
        public string CDATE { get; set; }
        /// <summary>
        /// EnumDataKey is a static class of const strings, not an enum, so its members are plain
        /// strings and no enum range check applies. Because they are const, their values are copied
        /// into each assembly that uses them at compile time. A changed value reaches another
        /// assembly only after that assembly is rebuilt. The constants are kept in alphabetical
        /// order, and renaming a property does not change the matching string.
        /// </summary>
        public static class EnumDataKey
        {
            /// <summary>
            /// Every value equals its identifier: CAREAMANAGERCODE is "CAREAMANAGERCODE", matching
            /// the outer property of the same name.
            /// </summary>
            public const string CAREAMANAGERCODE = "CAREAMANAGERCODE";
            public const string CAREAMANAGERNAME = "CAREAMANAGERNAME";
            public const string CBRANCHCODE = "CBRANCHCODE";
            public const string CBRANCHMANAGERCODE = "CBRANCHMANAGERCODE";
            public const string CBRANCHMANAGERNAME = "CBRANCHMANAGERNAME";
            public const string CBRANCHNAME = "CBRANCHNAME";
            public const string CCLIENTCODE = "CCLIENTCODE";
            public const string CCLIENTNAME = "CCLIENTNAME";
            public const string CCLUSTERHEADCODE = "CCLUSTERHEADCODE";
            public const string CCLUSTERHEADNAME = "CCLUSTERHEADNAME";
            public const string CCMPANNO = "CCMPANNO";
            /// <summary>
            /// CDATE is the only key whose property is declared above this nested class, among the
            /// generic members; like its constant, that property is a string.
            /// </summary>
            public const string CDATE = "CDATE";
            public const string CDEALERCODE = "CDEALERCODE";
            public const string CDEALERNAME = "CDEALERNAME";
            public const string CFAMILYCODE = "CFAMILYCODE";
            public const string CFAMILYNAME = "CFAMILYNAME";
            public const string CFUTURESCLEARINGCODE = "CFUTURESCLEARINGCODE";
            public const string CINTRODUCERCODE = "CINTRODUCERCODE";
            public const string CINTRODUCERNAME = "CINTRODUCERNAME";
            public const string CLIENTTYPE = "CLIENTTYPE";
            public const string CMEMBERSHIPCODE = "CMEMBERSHIPCODE";
            public const string CNATIONALHEADCODE = "CNATIONALHEADCODE";
            public const string CNATIONALHEADNAME = "CNATIONALHEADNAME";
            public const string CPCODE = "CPCODE";
            public const string CREGIONALHEADCODE = "CREGIONALHEADCODE";
            public const string CREGIONALHEADNAME = "CREGIONALHEADNAME";
            public const string CREGIONALMANAGERCODE = "CREGIONALMANAGERCODE";
            public const string CREGIONALMANAGERNAME = "CREGIONALMANAGERNAME";
            public const string CREGIONCODE = "CREGIONCODE";
            public const string CREGIONNAME = "CREGIONNAME";
            public const string CRELATIONSHIPCODE = "CRELATIONSHIPCODE";
            public const string CRELATIONSHIPNAME = "CRELATIONSHIPNAME";
            public const string CSEGMENT = "CSEGMENT";
            public const string CSUBFAMILY = "CSUBFAMILY";
            public const string CSUBFAMILYNAME = "CSUBFAMILYNAME";
            public const string CTEAMLEADER = "CTEAMLEADER";
            public const string CTEAMLEADERNAME = "CTEAMLEADERNAME";
            public const string CTEAMMANAGERCODE = "CTEAMMANAGERCODE";
            public const string CTEAMMANAGERNAME = "CTEAMMANAGERNAME";
            public const string CTERMCODE = "CTERMCODE";
            public const string CTMPANNO = "CTMPANNO";
            public const string CZONALCODE = "CZONALCODE";
            public const string CZONALNAME = "CZONALNAME";
            public const string F5 = "F5";
            public const string F6 = "F6";
            /// <summary>
            /// The N-prefixed keys name double properties, except NUPDOWNFLAG, whose property is a
            /// string.
            /// </summary>
            public const string NALLOCATIONAMOUNT = "NALLOCATIONAMOUNT";
            public const string NCASHCMCC = "NCASHCMCC";
            public const string NFDRBGCMCC = "NFDRBGCMCC";
            public const string NLEDCLEARBAL = "NLEDCLEARBAL";
            public const string NSTOCKCASH = "NSTOCKCASH";
            public const string NSTOCKNONCASH = "NSTOCKNONCASH";
            public const string NSTOCKWITHTM = "NSTOCKWITHTM";
            public const string NUNAPROVEDSTOCK = "NUNAPROVEDSTOCK";
            public const string NUPDOWNFLAG = "NUPDOWNFLAG";
        }
        /// <summary>
        /// These segment and membership members are strings, and CLIENTTYPE is text too, so no
        /// fixed set of client types is enforced.
        /// </summary>
        public string CSEGMENT { get; set; }
        public string CCMPANNO { get; set; }
        public string CTMPANNO { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string CFUTURESCLEARINGCODE { get; set; }
        public string CPCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CLIENTTYPE { get; set; }
        /// <summary>
        /// The eight allocation, ledger and stock amounts are doubles defaulting to 0. No member
        /// sums them, so any total is computed by the code that reads them.
        /// </summary>
        public double NALLOCATIONAMOUNT { get; set; }
        public double NLEDCLEARBAL { get; set; }
        public double NSTOCKCASH { get; set; }
        public double NSTOCKNONCASH { get; set; }
        public double NUNAPROVEDSTOCK { get; set; }
        public double NCASHCMCC { get; set; }
        public double NFDRBGCMCC { get; set; }
        public double NSTOCKWITHTM { get; set; }
        public string F5 { get; set; }
        public string F6 { get; set; }
        /// <summary>
        /// NUPDOWNFLAG is a string despite its N prefix, so it holds text rather than a number and
        /// reads null until set.
        /// </summary>
        public string NUPDOWNFLAG { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// This type uses CFAMILYCODE, which matches its key, where some other row types in this
        /// namespace name the family column CFAMILY.
        /// </summary>
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CREGIONCODE { get; set; }
        public string CREGIONNAME { get; set; }
        public string CZONALCODE { get; set; }
        public string CZONALNAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CSUBFAMILYNAME { get; set; }
        public string CDEALERNAME { get; set; }
        public string CTEAMLEADERNAME { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string CNATIONALHEADCODE { get; set; }
        public string CNATIONALHEADNAME { get; set; }
        public string CREGIONALHEADCODE { get; set; }
        public string CREGIONALHEADNAME { get; set; }
        public string CREGIONALMANAGERCODE { get; set; }
        public string CREGIONALMANAGERNAME { get; set; }
        public string CAREAMANAGERCODE { get; set; }
        public string CAREAMANAGERNAME { get; set; }
        public string CBRANCHMANAGERCODE { get; set; }
        public string CBRANCHMANAGERNAME { get; set; }
        public string CCLUSTERHEADCODE { get; set; }
        public string CCLUSTERHEADNAME { get; set; }
        public string CTEAMMANAGERCODE { get; set; }
        public string CTEAMMANAGERNAME { get; set; }
    }
}
