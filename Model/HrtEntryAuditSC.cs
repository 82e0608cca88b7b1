/*
 * Holds an audit entry with account and operator fields, one set of machine, time and user values
 * plus an ORIGINAL_ set, and OLD/NEW pairs for product code, block amount and narration. Its
 * fields are a smaller set than those of HrtBlockAuditSC, and the members the two classes share
 * have the same names and types.
 */
using System;

namespace Model
{
    public class HrtEntryAuditSC
    {
        public string CACCCATEGORY { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CACCNAME { get; set; }
        public string CACCBRANCH { get; set; }
        public string CACCTRADE { get; set; }
        public string COPERATOR { get; set; }
        public string COPERBRANCH { get; set; }
        public string CLEVELNO { get; set; }
        public string CREASONCODE { get; set; }
        public string CREMARKS { get; set; }
        public string CSCRIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
        public string CMODIFYBY { get; set; }
        public string ORIGINAL_MACHINEIP { get; set; }
        public DateTime ORIGINAL_MODDATE { get; set; }
        public DateTime ORIGINAL_MODTIME { get; set; }
        public string ORIGINAL_USERNAME { get; set; }
        public string ORIGINAL_UUID { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public double NOLDPRODUCTCODE { get; set; }
        public double NNEWPRODUCTCODE { get; set; }
        public string CRECORDIDENTIFIED { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        /// <summary>
        /// NOLDBLOCKAMOUNT and NNEWBLOCKAMOUNT are doubles that both read 0 until set, so an
        /// unchanged amount and an unset pair look the same.
        /// </summary>
        public double NOLDBLOCKAMOUNT { get; set; }
        public double NNEWBLOCKAMOUNT { get; set; }
        public string COLDNARRATION1 { get; set; }
        public string CNEWNARRATION1 { get; set; }
    }
}
