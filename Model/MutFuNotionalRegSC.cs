/*
 * Holds one row of client, scrip and order values together with a long list of code and name
 * pairs, all as plain settable properties. The code and name of each pair are independent: setting
 * one never fills or checks the other. NVALLAN and NTOTALAMOUNT are ints, so a fractional amount
 * must be rounded or cut by the code that assigns it.
 */
namespace Model
{
    /// <summary>MutFuNotionalRegSC: the values the BLL sets and reads on it.</summary>
    public class MutFuNotionalRegSC
    {
        /// <summary>
        /// CEXCHCODE, CBOOKTYPECODE and CBOOKTYPE are separate strings, so a code and its type text
        /// can disagree unless the caller keeps them in step.
        /// </summary>
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NVALLAN { get; set; }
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
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public int NTOTALAMOUNT { get; set; }
        public string CORDERNUMBER { get; set; }
        public string Cregioncode { get; set; }
        public string Czonalcode { get; set; }
        public string Cregionname { get; set; }
        public string Czonalname { get; set; }
        public string Cbranchname { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cdealername { get; set; }
        /// <summary>
        /// Each head and manager level has its own code and name property, and both start null
        /// until set.
        /// </summary>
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
