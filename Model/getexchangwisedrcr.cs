/*
 * Holds one client row for a debit and credit summary: account and hierarchy codes, paired debit
 * and credit totals, SMS fields, and a name for each level of the hierarchy. The totals are
 * doubles and the rest mostly strings; nothing here computes a total or checks a code against its
 * name.
 */
namespace Model
{
    /// <summary>getexchangwisedrcr: the values the BLL sets and reads on it.</summary>
    public class getexchangwisedrcr
    {
        public string OOWNCODE { get; set; }
        public string ACCTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        /// <summary>
        /// Totals run in DR and CR pairs for first through sixth, other and final. The final pair
        /// is set independently and equals a sum of the others only if the filler makes it so.
        /// </summary>
        public double NFIRDRTOTAL { get; set; }
        public double NFIRCRTOTAL { get; set; }
        public double NSECDRTOTAL { get; set; }
        public double NSECCRTOTAL { get; set; }
        public double NTHIRDRTOTAL { get; set; }
        public double NTHIRCRTOTAL { get; set; }
        public double NFOURTHDRTOTAL { get; set; }
        public double NFOURTHCRTOTAL { get; set; }
        public double NFIFTHDRTOTAL { get; set; }
        public double NFIFTHCRTOTAL { get; set; }
        public double NSIXTHDRTOTAL { get; set; }
        public double NSIXTHCRTOTAL { get; set; }
        public double NOTHERDRTOTAL { get; set; }
        public double NOTHERCRTOTAL { get; set; }
        public double NFINALDRTOTAL { get; set; }
        public double NFINALCRTOTAL { get; set; }
        /// <summary>
        /// CSMSMESSAGE, CINDICATOR, CMOBILE and CSENDSMS are plain strings. No flag here is a bool,
        /// so any send decision rests on the text the reader compares against.
        /// </summary>
        public string CSMSMESSAGE { get; set; }
        public string CINDICATOR { get; set; }
        public string CMOBILE { get; set; }
        public string CSENDSMS { get; set; }
        /// <summary>
        /// currbal and NVALUE are doubles apart from the totals; contactvch, sms and dpc are free
        /// strings.
        /// </summary>
        public double currbal { get; set; }
        public string contactvch { get; set; }
        public string sms { get; set; }
        public string dpc { get; set; }
        public double NVALUE { get; set; }
        /// <summary>
        /// The manager codes and hierarchy names from here down are set separately from the
        /// uppercase codes at the top, so CFAMILYCODE and Cfamilyname agree only if the filler sets
        /// both.
        /// </summary>
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cdealername { get; set; }
        public string Cfamilyname { get; set; }
        public string Cintroducername { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Crelationshipname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
    }
}
