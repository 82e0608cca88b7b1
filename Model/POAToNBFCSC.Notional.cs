/*
 * Holds one row of transfer values together with many code-and-name pairs. The class is not
 * declared partial, so it is a complete type. Because C# names are case-sensitive, it is distinct
 * from POAtoNBFCSC; the two share no members through inheritance, so copying between them goes
 * field by field. All members are plain mutable properties with no logic.
 */
using System;

namespace Model
{
    /// <summary>POAToNBFCSC: the values the BLL sets and reads on it.</summary>
    public class POAToNBFCSC
    {
        /// <summary>
        /// DDTOFTRAN, DTRANSFERDATE and DEXDATE are non-nullable DateTime and hold
        /// DateTime.MinValue when never set.
        /// </summary>
        public DateTime DDTOFTRAN { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public double NGIVQTY { get; set; }
        public string CFROMDPCODE { get; set; }
        public string CFROMDPID { get; set; }
        public string CTODPID { get; set; }
        public string CTODPCODE { get; set; }
        /// <summary>
        /// Numeric identifiers such as NSERIAL, NDOCKETNUMBER and NSETTLEMENT are doubles, so not
        /// every whole number above 2^53 can be held exactly.
        /// </summary>
        public double NSERIAL { get; set; }
        public DateTime DTRANSFERDATE { get; set; }
        public double NQUANTITYUNPLEDGE { get; set; }
        public double NDOCKETNUMBER { get; set; }
        /// <summary>
        /// Stored, not derived from NGIVQTY and NQUANTITYUNPLEDGE.
        /// </summary>
        public double NBALANCEQTY { get; set; }
        public string CTRANSFERFLAG { get; set; }
        public DateTime DEXDATE { get; set; }
        /// <summary>
        /// Each name property from here on is set independently of its matching code, so a code can
        /// be present with a null name.
        /// </summary>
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
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CZOCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZONAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NSETTLEMENT { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CGIVDEPOSITORY { get; set; }
    }
}
