/*
 * Carries one demat delivery request for a client and scrip. It includes the hierarchy codes, the
 * target depository, entry and check details, and a second group of mixed-case fields. There is no
 * logic here: quantities are doubles, dates are DateTime values that default to DateTime.MinValue,
 * and everything else is a string.
 */
using System;

namespace Model
{
    public class modDematdelReq
    {
        public string CCLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string COMPANYNAME { get; set; }
        public DateTime DREQUESTDATE { get; set; }
        /// <summary>
        /// Held as a double, so the token number is not limited to whole values by its type.
        /// </summary>
        public double NTOKENNUMBER { get; set; }
        public double NRELEASEQUANTITY { get; set; }
        public double NQUANTITYGIVEN { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CTRANSFERTODPID { get; set; }
        public string CTRANSFERTODPCODE { get; set; }
        public string CLOGINOPERATOR { get; set; }
        /// <summary>
        /// The entry and check times are independent dates; nothing here requires DCHECKEDON to be
        /// on or after DENTRYDONEON.
        /// </summary>
        public DateTime DENTRYDONEON { get; set; }
        public string CENTRYMACHINEIP { get; set; }
        public string CCHECKEDBY { get; set; }
        public DateTime DCHECKEDON { get; set; }
        public string CCHECKEDMACKINEIP { get; set; }
        public string CSELECTEDFLAG { get; set; }
        public string CREMARK { get; set; }
        /// <summary>
        /// Qty, Quantity, Sumqty and the upper-case quantity fields are separate doubles, and
        /// nothing here sums or copies one into another.
        /// </summary>
        public double Qty { get; set; }
        public string Exchangesegment { get; set; }
        public string Marketsegment { get; set; }
        public string Segment { get; set; }
        public string Scripname { get; set; }
        public string Isincode { get; set; }
        public string Custcode { get; set; }
        public string Formno { get; set; }
        public double Quantity { get; set; }
        public double Sumqty { get; set; }
        public string LedgerCode { get; set; }
        /// <summary>
        /// NPsnno is a long and starts at zero.
        /// </summary>
        public long NPsnno { get; set; }
    }
}
