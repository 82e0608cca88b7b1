/*
 * Carries one per-client report row: codes, contact details, two optional dates, a day count, and
 * a long run of matching code and name pairs such as CDEALERCODE beside Cdealername. It has no
 * methods, so every value is filled and read by other code. No field here is derived from another.
 */
using System;

namespace Model
{
    public class ClientInactiveDaysSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        /// <summary>
        /// DDATEOFJOIN and DLASTTRADEDATE are nullable, so a missing date is null rather than
        /// DateTime.MinValue, and readers check HasValue before using the value.
        /// </summary>
        public DateTime? DDATEOFJOIN { get; set; }
        public DateTime? DLASTTRADEDATE { get; set; }
        /// <summary>
        /// NNOOFNONTDAYS is an int set from outside and is not computed from the two dates here, so
        /// it can disagree with them if its source does.
        /// </summary>
        public int NNOOFNONTDAYS { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CDEALERCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CSEGMENT { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CEMAIL { get; set; }
        public string CMOBILENO { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cdealername { get; set; }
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
        public string CACTIVECLIENT { get; set; }
    }
}
