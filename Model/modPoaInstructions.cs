/*
 * One voucher request's header, accounting and narration values, held as plain settable
 * properties.
 */
using System;

namespace Model
{
    /// <summary>modPoaInstructions: the values the BLL sets and reads on it.</summary>
    public class modPoaInstructions
    {
        public string CVOUCHERNO { get; set; }
        /// <summary>
        /// DREQUESTDATE is a non-nullable DateTime, so if it is never set it reads
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DREQUESTDATE { get; set; }
        public string CEXCHANGE { get; set; }
        public int NVALLAN { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSPECIAL { get; set; }
        public string CACCOUNTCODE { get; set; }
        /// <summary>
        /// NVOUCHERAMOUNT and CVOUCHERDRCR are set independently, and nothing in the class ties one
        /// to the other.
        /// </summary>
        public double NVOUCHERAMOUNT { get; set; }
        public string CVOUCHERDRCR { get; set; }
        public string CNARRATION1 { get; set; }
        public string CNARRATION2 { get; set; }
        public string CNARRATION3 { get; set; }
        public string CNARRATION4 { get; set; }
        /// <summary>
        /// The six int codes from here down read 0 when left unset.
        /// </summary>
        public int NENTRYTYPE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public int NSUBPRODUCTCODE { get; set; }
        public int NINVOICENUMBER { get; set; }
        public int NINCOMEFLAG { get; set; }
        public int NREVINVOICENUMBER { get; set; }
    }
}
