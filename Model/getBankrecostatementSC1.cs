/*
 * Holds one row of data as public settable properties with no behaviour; getBankrecostatementSC2
 * declares the same members, with the same types, in the same order.
 */
using System;

namespace Model
{
    public class getBankrecostatementSC1
    {
        /// <summary>
        /// Nullable, so a missing value stays null; the string CBDATE is set separately and is
        /// never computed from it here.
        /// </summary>
        public DateTime? DBDATE { get; set; }
        public string CBDATE { get; set; }
        public string CBNUMBER { get; set; }
        public string CLIENTOCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string BRCODE { get; set; }
        public string FAMILY { get; set; }
        public string SUBFAMILY { get; set; }
        public string SUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string DEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CHEQUE { get; set; }
        /// <summary>
        /// VOUAMT and NCASHBANKTYPE are non-nullable doubles that read 0 when never assigned.
        /// </summary>
        public double VOUAMT { get; set; }
        public string RECPAY { get; set; }
        public string CBPOS { get; set; }
        public string DESC1 { get; set; }
        public string CBDESC1 { get; set; }
        public string CBDESC2 { get; set; }
        public string CBDESC3 { get; set; }
        public string CBDESC4 { get; set; }
        public string CUTRNUMBER { get; set; }
        public double NCASHBANKTYPE { get; set; }
    }
}
