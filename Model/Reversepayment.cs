/*
 * Groups the fields of one entry, namely codes, debit and credit amounts, dates and integer
 * indicators, into a mutable object that computes nothing itself.
 */
using System;

namespace Model
{
    /// <summary>Reversepayment: the values the BLL sets and reads on it.</summary>
    public class Reversepayment
    {
        public string CCLIENTCODE { get; set; }
        public int NTOKENNO { get; set; }
        public string CVOUCHERNO { get; set; }
        public string CREMARK { get; set; }
        public int NRETURNFLAG { get; set; }
        public string CDRCR { get; set; }
        /// <summary>
        /// NDAMOUNT and NCAMOUNT are separate doubles with no rule here that only one is non-zero;
        /// CDRCR is a free string beside them.
        /// </summary>
        public double NDAMOUNT { get; set; }
        public string CSTATUS { get; set; }
        public double NCAMOUNT { get; set; }
        public string CUSERNOTE { get; set; }
        public DateTime DTOFTRAN { get; set; }
        public int NENTRYTYPE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NVALLAN { get; set; }
        public string CSPECIAL { get; set; }
        public string CBRANCHCODE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public int NSUBPRODUCTCODE { get; set; }
        public DateTime DREQUESTDT { get; set; }
        /// <summary>
        /// nError and RowState are plain settable values; nothing in the class reads or reacts to
        /// them.
        /// </summary>
        public int nError { get; set; }
        public double NJVAMOUNT { get; set; }
        public string RowState { get; set; }
    }
}
