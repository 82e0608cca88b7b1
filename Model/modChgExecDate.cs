/*
 * Carries one transfer row of exchange, client, scrip, depository and entry fields as public
 * auto-properties. The class has no logic, so each field is only what the caller assigns: dates
 * read DateTime.MinValue and numbers 0 until set.
 */
using System;

namespace Model
{
    public class modChgExecDate
    {
        /// <summary>
        /// cDataSelect is a string, not a bool, so any value is accepted.
        /// </summary>
        public string cDataSelect { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CTRANSFERID { get; set; }
        public string CTRANSFERCODE { get; set; }
        public string CTRANSFERFLAG { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        /// <summary>
        /// NSETTLEMENT, NPRODUCTCODE, TRANSACTION, NORIGINATEDFROM and SUBTRANS are ints, while
        /// NTRANSACTIONNO and NSUBTRANSACTIONNO further down are doubles, and the class ties no int
        /// to its double counterpart.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public double NTRANSFERQTY { get; set; }
        /// <summary>
        /// NSERIALNO is a long, the only long in this class.
        /// </summary>
        public long NSERIALNO { get; set; }
        public int NPRODUCTCODE { get; set; }
        public int TRANSACTION { get; set; }
        public int NORIGINATEDFROM { get; set; }
        public int SUBTRANS { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public DateTime DTRANSFERDATE { get; set; }
        /// <summary>
        /// CRECORDTYPE (a string) and NRECORDTYPE (a double) are separate, and neither is derived
        /// from the other.
        /// </summary>
        public string CRECORDTYPE { get; set; }
        public string CPLEDGORDPID { get; set; }
        public string CPLEDGORDPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public string CPRFNUMBER { get; set; }
        public string CSTATUS { get; set; }
        public string CENTRYDONEAT { get; set; }
        public string CMACHINEIP { get; set; }
        public string CUSERNAME { get; set; }
        public double NTRANSACTIONNO { get; set; }
        public double NSUBTRANSACTIONNO { get; set; }
        public double NRECORDTYPE { get; set; }
        /// <summary>
        /// NREQUESTEDQTY sits apart from NTRANSFERQTY, and nothing here requires one to match or
        /// bound the other.
        /// </summary>
        public double NREQUESTEDQTY { get; set; }
        public DateTime DREQUESTDATE { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public DateTime DENTRYDONEDATE { get; set; }
        /// <summary>
        /// The export fields are filled independently, and no rule here requires them to be set
        /// together.
        /// </summary>
        public string CEXPORTEDUSERNAME { get; set; }
        public double NBATCHNUMBER { get; set; }
        public DateTime DEXPORTEDDATE { get; set; }
    }
}
