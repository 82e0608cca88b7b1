/*
 * Holds one statement row: client code, name and hierarchy codes, exchange and book type, then one
 * collateral instrument's dates, number, issuing bank and values.
 */
using System;

namespace Model
{
    /// <summary>CollatStatementSC: the values the BLL sets and reads on it.</summary>
    public class CollatStatementSC
    {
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
        public string EXCHCODE { get; set; }
        public string BOOKTYPE { get; set; }
        /// <summary>
        /// COLRECDATE, INSTDATE and EXPIRYDATE are non-nullable, so a missing date reads as
        /// default(DateTime). COLLVALUE and ESTVALUE are separate doubles with no link between
        /// them.
        /// </summary>
        public DateTime COLRECDATE { get; set; }
        public string INSTRUMENTTYPE { get; set; }
        public string INSTNUMBER { get; set; }
        public DateTime INSTDATE { get; set; }
        public double COLLVALUE { get; set; }
        public DateTime EXPIRYDATE { get; set; }
        public string ISSUEBANK { get; set; }
        public double ESTVALUE { get; set; }
    }
}
