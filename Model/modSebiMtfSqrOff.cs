/*
 * Holds a client's square-off position in one scrip, together with a second group of i-prefixed
 * voucher, amount and narration values, all set and read as plain properties.
 */
using System;

namespace Model
{
    public class modSebiMtfSqrOff
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMCODE { get; set; }
        public string CBRCODE { get; set; }
        public string CSUBCODE { get; set; }
        /// <summary>
        /// CFAMILY1 is a property apart from CFAMILY, and the two can hold different values.
        /// </summary>
        public string CFAMILY1 { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CSTKCODE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public double NNETQTY { get; set; }
        public double NMARKETRATE { get; set; }
        /// <summary>
        /// NNETVALUE is stored, not computed: NNETQTY 10 at NMARKETRATE 250.5 does not make it 2505
        /// unless a caller assigns that value.
        /// </summary>
        public double NNETVALUE { get; set; }
        public double NSELLQTY { get; set; }
        /// <summary>
        /// inSelected is an int rather than a bool, and it reads 0 when unset.
        /// </summary>
        public int inSelected { get; set; }
        /// <summary>
        /// idvoucherdate is a non-nullable DateTime, so if it is left unset it reads
        /// DateTime.MinValue.
        /// </summary>
        public DateTime idvoucherdate { get; set; }
        public string icexchange { get; set; }
        public int insettlement { get; set; }
        public string icBookTypecode { get; set; }
        public string icbranchcode { get; set; }
        public string icspecialjv { get; set; }
        public string icclientcode { get; set; }
        /// <summary>
        /// inamount and icdrcrindicator are set separately. So are the three int codes after the
        /// narrations, which read 0 by default.
        /// </summary>
        public double inamount { get; set; }
        public string icdrcrindicator { get; set; }
        public string icnarration1 { get; set; }
        public string icnarration2 { get; set; }
        public string icnarration3 { get; set; }
        public string icnarration4 { get; set; }
        public int inentryindicator { get; set; }
        public int inproductcode { get; set; }
        public int insubproductcode { get; set; }
        public string icMakerChecker { get; set; }
        public string icstatus { get; set; }
    }
}
