/*
 * Holds one client's holding of one scrip, its market and haircut figures, and the client's full
 * reporting hierarchy as code and name pairs. Every value is set from outside; nothing here
 * computes Marketvalue, Factorvalue, Singlescrip or Percent from the other fields. Numeric fields
 * read 0 until set, and string fields read null.
 */
using System;

namespace Model
{
    /// <summary>getNbfcScripDetails: the values BLL sets on it (one NBFC single-scrip exposure row).</summary>
    public class getNbfcScripDetails
    {
        public string Isincode { get; set; }
        public string Scripcode { get; set; }
        public string Scripname { get; set; }
        public string Clientcode { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// DematQty is a double, so fractional quantities can be held and no whole-number rule is
        /// enforced.
        /// </summary>
        public double DematQty { get; set; }
        public double Market { get; set; }
        public double Marketvalue { get; set; }
        public double Haircut { get; set; }
        public double MaxFactvalue { get; set; }
        public double Finbalance { get; set; }
        public double Stockvalue { get; set; }
        public double Factorvalue { get; set; }
        public double Singlescrip { get; set; }
        /// <summary>
        /// Percent has no range check, so values above 100 or below 0 are kept as given.
        /// </summary>
        public double Percent { get; set; }
        /// <summary>
        /// The codes from Family to RelationshipCode have matching name fields further down, but
        /// the type does not keep each code and its name in step.
        /// </summary>
        public string Family { get; set; }
        public string branchcode { get; set; }
        public string SubFamily { get; set; }
        public string termCode { get; set; }
        public string DealerCode { get; set; }
        public string Teamleadercode { get; set; }
        public string IntroCode { get; set; }
        public string RelationshipCode { get; set; }
        /// <summary>
        /// From here the fields run as code and name pairs; each pair is independent, so a name may
        /// be set without its code.
        /// </summary>
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
        public string Cbranchname { get; set; }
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
