/*
 * Holds one row of client-level trading figures as plain get/set properties and has no logic of
 * its own. The row carries code strings for the client and for the people and units attached to
 * it, one transaction date, and a set of double amounts and counts. Nothing is validated or
 * derived here, so any total must be filled in by whoever builds the object. An unset string stays
 * null and an unset number stays 0.
 */
using System;

namespace Model
{
    public class ModIntTradVolSC
    {
        public string CADDRESS { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTID { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CDEALERCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSOURCETYPE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CTERMCODE { get; set; }
        /// <summary>
        /// Defaults to DateTime.MinValue when never set, so a row that skipped it still carries a
        /// date rather than null.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public double NGROSSBROK { get; set; }
        public double NPURCHTURN { get; set; }
        public double NREFUNDBROK { get; set; }
        public double NSALESTURN { get; set; }
        public double NSUBBROKERAGE { get; set; }
        /// <summary>
        /// Stored as a double, so it can hold fractional values, and comparing it with whole
        /// numbers may need rounding.
        /// </summary>
        public double NTOTALTRADES { get; set; }
        /// <summary>
        /// Kept as its own property rather than computed from NPURCHTURN and NSALESTURN, so the
        /// three can disagree.
        /// </summary>
        public double NTOTALTURN { get; set; }
        /// <summary>
        /// From here most codes have a matching name property in mixed case. Each pair is set
        /// independently, so a code can carry a null name.
        /// </summary>
        public string CBranchName { get; set; }
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cdealername { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
    }
}
