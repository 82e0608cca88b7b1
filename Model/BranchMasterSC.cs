/*
 * Holds one branch row as read back, with addresses, codes, print locations, contact details and
 * dates. Several values appear twice in different types, such as DEFAULTCODE and NDEFAULTCODE,
 * ACTIVE and NACTIVE, and OPENDATE with COPENDATE. Nothing in the class keeps these pairs
 * consistent, so each must be assigned on its own.
 */
using System;

namespace Model
{
    public class BranchMasterSC
    {
        public string BRANCHCODE { get; set; }
        public string BRANCHNAME { get; set; }
        public string DEFAULTCODE { get; set; }
        /// <summary>
        /// NDEFAULTCODE is an int counterpart to the string DEFAULTCODE; setting one does not
        /// change the other.
        /// </summary>
        public int NDEFAULTCODE { get; set; }
        public string EMAIL { get; set; }
        public string FTPDIR { get; set; }
        public string AUTHSIGN1 { get; set; }
        public string AUTHSIGN2 { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CTCLBRANCHCODE { get; set; }
        public string CTCLDEALERCODE { get; set; }
        public string CFOFRONTCODE { get; set; }
        public string CCURFRONTCODE { get; set; }
        public string CROCODE { get; set; }
        public string ACTIVE { get; set; }
        /// <summary>
        /// NACTIVE is an int beside the string ACTIVE and defaults to 0 when unset.
        /// </summary>
        public int NACTIVE { get; set; }
        public string TEL1 { get; set; }
        public string BRANCHTYPE { get; set; }
        public string BRANCHSUBTYPE { get; set; }
        public string CONTACTPERSON { get; set; }
        /// <summary>
        /// OPENDATE and CLOSEDATE are non-nullable and read as DateTime.MinValue when unset.
        /// </summary>
        public DateTime OPENDATE { get; set; }
        public DateTime CLOSEDATE { get; set; }
        /// <summary>
        /// COPENDATE and CCLOSEDATE hold the same dates as text, in whatever format the setter
        /// used.
        /// </summary>
        public string COPENDATE { get; set; }
        public string CCLOSEDATE { get; set; }
        public string HDFCPRINTLOCATION { get; set; }
        public string UTIPRINTLOCATION { get; set; }
        public string SCBPRINTLOCATION { get; set; }
        public string CITIPRINTLOCATION { get; set; }
        public string ICICIPRINTLOCATION { get; set; }
        public string IDBIPRINTLOCATION { get; set; }
        public string YESPRINTLOCATION { get; set; }
        public string MOBILENO { get; set; }
        public string CTCLIPADDRESS { get; set; }
        public string CSERVICEBRANCH { get; set; }
        public string CPRINTBRANCH { get; set; }
        /// <summary>
        /// NNOOFCOPIES and NPINCODE are double, so leading zeros in a code cannot be kept.
        /// </summary>
        public double NNOOFCOPIES { get; set; }
        public string Ccity { get; set; }
        public double NPINCODE { get; set; }
        public string Cstate { get; set; }
        public string Ccountry { get; set; }
        /// <summary>
        /// NRECORDNO is an int and reads 0 until assigned.
        /// </summary>
        public int NRECORDNO { get; set; }
        public string cPanno { get; set; }
        public string cApregistrationno { get; set; }
        public string CKOTAKPRINTLOCATION { get; set; }
        public string CLOCATIONCODE { get; set; }
        public double NLOCCODE { get; set; }
    }
}
