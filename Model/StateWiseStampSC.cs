/*
 * Holds one state's stamp-charge settings, along with a nested Fields class of column-name
 * constants. Every value is a string, including the charge, minimum and maximum amounts, so
 * callers parse before any arithmetic and must handle null or empty text there. Fields lets code
 * refer to a column through a constant instead of a typed literal, which keeps each name spelled
 * in one place.
 */
using System;

namespace Model
{
    /// <summary>StateWiseStampSC: the values DAL and BLL set and read on it.</summary>
    public class StateWiseStampSC
    {
        public string Cstate { get; set; }
        public string cStateName { get; set; }
        public string cStampon { get; set; }
        /// <summary>
        /// The plain, o-suffixed, Agri and Bond charge properties are separate strings. Nothing in
        /// this class picks one of them over another or fills one from the other.
        /// </summary>
        public string nJobstampcharges { get; set; }
        public string nDeliverystampcharges { get; set; }
        public string nJobstampocharges { get; set; }
        public string nDeliverystampocharges { get; set; }
        /// <summary>
        /// nMinimumamount and nMaximumamount sit alongside the DAY, DEL and JOB minimum/maximum
        /// pairs. This class does not check that a minimum is below its maximum, or that the pairs
        /// agree with each other.
        /// </summary>
        public string nMinimumamount { get; set; }
        public string nMaximumamount { get; set; }
        public string nAgriJobstampcharges { get; set; }
        public string nBondJobstampcharges { get; set; }
        public string nBondDeliverystampcharges { get; set; }
        public string nBondJobstampocharges { get; set; }
        public string nBondDeliverystampocharges { get; set; }
        public string NDAYMAXIMUMAMOUNT { get; set; }
        public string NDAYMINIMUMAMOUNT { get; set; }
        /// <summary>
        /// ingstapplicable is a string, not a bool, so any test on it is a string comparison made
        /// by the caller.
        /// </summary>
        public string ingstapplicable { get; set; }
        public string NDELMAXIMUMAMOUNT { get; set; }
        public string NDELMINIMUMAMOUNT { get; set; }
        public string NJOBMAXIMUMAMOUNT { get; set; }
        public string NJOBMINIMUMAMOUNT { get; set; }
        public string NOPTIONCHARGES { get; set; }
        public string NEXASSCHARGES { get; set; }
        public string NOFFERFORSALE { get; set; }
        public string NTAKEOVER { get; set; }
        public string Ccashsearchcode { get; set; }
        /// <summary>
        /// cExchcode is the only property with no matching constant in Fields.
        /// </summary>
        public string cExchcode { get; set; }

        /// <summary>Column names of its rows (values not in the source, written for this build: each column holds its own name).</summary>
        public static class Fields
        {
            /// <summary>
            /// Each value is spelled exactly like its property, case included, so even a
            /// case-sensitive lookup matches. The constants are sorted by name, ignoring case, not
            /// in property order. Because they are const, the strings are compiled into every
            /// caller, so a changed value takes effect only once those callers are rebuilt.
            /// </summary>
            public const string Ccashsearchcode = "Ccashsearchcode";
            public const string cStampon = "cStampon";
            public const string Cstate = "Cstate";
            public const string cStateName = "cStateName";
            public const string ingstapplicable = "ingstapplicable";
            public const string nAgriJobstampcharges = "nAgriJobstampcharges";
            public const string nBondDeliverystampcharges = "nBondDeliverystampcharges";
            public const string nBondDeliverystampocharges = "nBondDeliverystampocharges";
            public const string nBondJobstampcharges = "nBondJobstampcharges";
            public const string nBondJobstampocharges = "nBondJobstampocharges";
            public const string NDAYMAXIMUMAMOUNT = "NDAYMAXIMUMAMOUNT";
            public const string NDAYMINIMUMAMOUNT = "NDAYMINIMUMAMOUNT";
            public const string nDeliverystampcharges = "nDeliverystampcharges";
            public const string nDeliverystampocharges = "nDeliverystampocharges";
            public const string NDELMAXIMUMAMOUNT = "NDELMAXIMUMAMOUNT";
            public const string NDELMINIMUMAMOUNT = "NDELMINIMUMAMOUNT";
            public const string NEXASSCHARGES = "NEXASSCHARGES";
            public const string NJOBMAXIMUMAMOUNT = "NJOBMAXIMUMAMOUNT";
            public const string NJOBMINIMUMAMOUNT = "NJOBMINIMUMAMOUNT";
            public const string nJobstampcharges = "nJobstampcharges";
            public const string nJobstampocharges = "nJobstampocharges";
            public const string nMaximumamount = "nMaximumamount";
            public const string nMinimumamount = "nMinimumamount";
            public const string NOFFERFORSALE = "NOFFERFORSALE";
            public const string NOPTIONCHARGES = "NOPTIONCHARGES";
            public const string NTAKEOVER = "NTAKEOVER";
        }
    }
}
