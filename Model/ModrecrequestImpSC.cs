/*
 * Holds one request row as settable properties with no behaviour. Dates are DateTime?, so a date
 * that was never recorded stays null instead of taking default(DateTime). NAMOUNTREQUESTED and the
 * numeric codes are non-nullable and start at zero. Status, reason and remark fields are free
 * strings, and nothing here limits their values or ties the maker and checker fields together.
 */
using System;

namespace Model
{
    /// <summary>ModrecrequestImpSC: the values the BLL sets and reads on it.</summary>
    public class ModrecrequestImpSC
    {
        public long NTOKENNUMBER { get; set; }
        public DateTime? DREQUESTDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public int NREQCODE { get; set; }
        public string CDEPOSITMODE { get; set; }
        public string CCHEQUENO { get; set; }
        public string CPIFNO { get; set; }
        public double NAMOUNTREQUESTED { get; set; }
        public string CBANKCODE { get; set; }
        public string CFIRMBANK { get; set; }
        public string CSTATUS { get; set; }
        public string CMAKERCHEQUER { get; set; }
        public string CENTRYDONEBY { get; set; }
        public DateTime? DENTRYDONEON { get; set; }
        public string CENTRYMACHINEIP { get; set; }
        public string CCHECKEDBY { get; set; }
        public DateTime? DCHECKEDON { get; set; }
        public string CCHECKEDMACHINEIP { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public int NBANKRECO { get; set; }
        public long NENTRYNUMBER { get; set; }
        public string CSIGNSTATUS { get; set; }
        public string CVOUCHER { get; set; }
        public string CREJECTREASON { get; set; }
        public string CIMAGECHECKEDBY { get; set; }
        public DateTime? DIMAGECHECKEDON { get; set; }
        public string CENTRYDONEAT { get; set; }
        public string CREALIZATIONSTATUS { get; set; }
        public string CCLIENTNAME { get; set; }
        public string BRANCHCODE { get; set; }
        public string CBANKNAME { get; set; }
        public string CREQUESTTYPE { get; set; }
        public string REEMARK1 { get; set; }
        public string REEMARK2 { get; set; }
        public string REEMARK3 { get; set; }
        public string REEMARK4 { get; set; }
        /// <summary>
        /// Error is a string with no link to the other fields; only whoever reads it tells a null
        /// or empty value from a filled one.
        /// </summary>
        public string Error { get; set; }
    }
}
