/*
 * Carries one row with an email address, margin figures, a penalty, status and mail status, client
 * hierarchy codes, exchange, and mobile and SMS values.
 */
using System;
namespace Model
{
    public class ManualSpanPnenatyJV
    {
        public string CEMAILADDRESS { get; set; }
        /// <summary>
        /// The NNSEF margin fields and NPENALTY are ints and cannot hold fractions, while
        /// NTOTALMARGIN, NMARGINCOLL and NTOTALMARSHORT are doubles.
        /// </summary>
        public int NNSEFMAR { get; set; }
        public int NNSEFMARCOLL { get; set; }
        public int NNSEFSHORTMAR { get; set; }
        public string CTERMCODE { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        /// <summary>
        /// These are kept as strings, not bools, so their allowed values are whatever the setter
        /// uses.
        /// </summary>
        public string CMORETHAN5 { get; set; }
        public string CCONTI3TIMES { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double NMARGINCOLL { get; set; }
        public double NTOTALMARSHORT { get; set; }
        public int NPENALTY { get; set; }
        public string Status { get; set; }
        public string cMailStatus { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public int NSETTLERANK { get; set; }
        public string CMARGINTYPE { get; set; }
        public string Exchange { get; set; }
        public string Mobile { get; set; }
        public string SendSMS { get; set; }
        public string SMSMessage { get; set; }
    }
}
