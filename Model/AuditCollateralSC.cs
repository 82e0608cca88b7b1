/*
 * Holds one flat record of collateral-related values with no behaviour of its own: every member is
 * a public auto-property, so callers fill and read it freely and nothing is validated. The leading
 * block stores all values as strings. Most later values come in old/new pairs of the same type.
 * The closing members record the module, action, time, user and machine for the whole record
 * rather than per pair.
 */
using System;

namespace Model
{
    public class AuditCollateralSC
    {
        /// <summary>
        /// Trancode through BrokerRate are all strings, even Quantity and BrokerRate, so arithmetic
        /// needs a parse first; adding Quantity values "10" and "5" with + gives "105", not 15.
        /// </summary>
        public string Trancode { get; set; }
        public string dDate { get; set; }
        public string CertNo { get; set; }
        public string CreateFile { get; set; }
        public string AcctCode { get; set; }
        public string cName { get; set; }
        public string IsinCode { get; set; }
        public string SectypeClasscode { get; set; }
        public string SectypeCode { get; set; }
        public string LeadBroCode { get; set; }
        public string Branchcode { get; set; }
        public string Exchclientcode { get; set; }
        public string Location { get; set; }
        public string Settno { get; set; }
        public string Filedate { get; set; }
        public string TransTime { get; set; }
        public string Quantity { get; set; }
        public string BrokerRate { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        /// <summary>
        /// From here most members are COLD/CNEW, DOLD/DNEW or NOLD/NNEW pairs of matching type; a
        /// change is read by comparing the two, and the class never checks that they differ.
        /// </summary>
        public string COLDCOLRECDATE { get; set; }
        public string CNEWCOLRECDATE { get; set; }
        public string COLDINSTRUMENTTYPE { get; set; }
        public string CNEWINSTRUMENTTYPE { get; set; }
        public string COLDCASHEQUIVAL { get; set; }
        public string CNEWCASHEQUIVAL { get; set; }
        public string COLDINSTNUMBER { get; set; }
        public string CNEWINSTNUMBER { get; set; }
        /// <summary>
        /// DateTime is a value type, so a date never assigned reads as DateTime.MinValue rather
        /// than null, and readers must treat that value as the empty case.
        /// </summary>
        public DateTime DOLDINSTDATE { get; set; }
        public DateTime DNEWINSTDATE { get; set; }
        public double NOLDCOLLVALUE { get; set; }
        public double NNEWCOLLVALUE { get; set; }
        public DateTime DOLDEXPIRYDATE { get; set; }
        public DateTime DNEWEXPIRYDATE { get; set; }
        public string COLDISSUEBANK { get; set; }
        public string CNEWISSUEBANK { get; set; }
        public double NOLDESTVALUE { get; set; }
        public double NNEWESTVALUE { get; set; }
        public string COLDCOLLATERALREMARKS { get; set; }
        public string CNEWCOLLATERALREMARKS { get; set; }
        public double NOLDCOLTYPE { get; set; }
        public double NNEWCOLTYPE { get; set; }
        public double NOLDQUANTITY { get; set; }
        public double NNEWQUANTITY { get; set; }
        public double NOLDHAIRCUT { get; set; }
        public double NNEWHAIRCUT { get; set; }
        public string COLDSCRIPCODE { get; set; }
        public string CNEWSCRIPCODE { get; set; }
        public double NOLDPRODUCTCODE { get; set; }
        public double NNEWPRODUCTCODE { get; set; }
        public double NTRANSACTION { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        /// <summary>
        /// DMODDATE, CLASTMODIFIEDBY and CMACHINEIP hold one value per record and have no old/new
        /// split.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CLASTMODIFIEDBY { get; set; }
        public string CMACHINEIP { get; set; }
    }
}
