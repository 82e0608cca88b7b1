/*
 * Holds one client and scrip delivery row with its grouping codes and inward and outward
 * quantities. Quantities are ints, so only whole units fit, while DELVALUE is a double.
 * TOTALINWARD and TOTALOUTWARD are stored as given and are not summed here from PINWARD, DINWARD
 * and NACTINWARD or their outward counterparts, and NMISMATCH is likewise not computed from them.
 * BUYSELL and COPERATION are free strings with no limit on their values.
 */
namespace Model
{
    public class NotionalDemat
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CLASCLIENT { get; set; }
        public string COPERATION { get; set; }
        public string CDPID { get; set; }
        public string CDPCODE { get; set; }
        public int DELQTY { get; set; }
        public double DELVALUE { get; set; }
        public string BUYSELL { get; set; }
        public int NPRODUCTCODE { get; set; }
        public int PINWARD { get; set; }
        public int DINWARD { get; set; }
        public int NACTINWARD { get; set; }
        public int TOTALINWARD { get; set; }
        public int POUTWARD { get; set; }
        public int DOUTWARD { get; set; }
        public int NACTOUTWARD { get; set; }
        public int TOTALOUTWARD { get; set; }
        public int NMISMATCH { get; set; }
    }
}
