/*
 * Holds one global offset row made of the GlobalOffsetMasterParam fields without
 * inignoreinactiveclient, plus CPRODUCTDESCRIPTION, NROWNUMBER, ClientName and CRECORDIDENTIFIED.
 */
using System;

namespace Model
{
    public class GlobaloffsetMaster
    {
        public string CFIRMNUMBER { get; set; }
        public string CFIRSTEXCHANGE { get; set; }
        public string CSECONDEXCHANGE { get; set; }
        public int NORDERPREFERENCE { get; set; }
        public string CSERIES { get; set; }
        /// <summary>
        /// These option fields are strings here, while GlobalOffsetMasterParam holds them as ints.
        /// Any conversion happens outside this class.
        /// </summary>
        public string NONESIDECREDIT { get; set; }
        public string NIGNOREBILLTOBILL { get; set; }
        public string NINCLUDEMARGIN { get; set; }
        public string COFFSETACCOUNT { get; set; }
        public string CNARRATIONLINE1 { get; set; }
        public string CNARRATIONLINE2 { get; set; }
        public string CNARRATIONLINE3 { get; set; }
        public string CNARRATIONLINE4 { get; set; }
        public string NPRODUCTSELECTION { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public int NROWNUMBER { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// DTRANSACTIONDATE reads DateTime.MinValue and NBLOCKAMOUNT reads 0 when unset.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CRECORDIDENTIFIED { get; set; }
        public double NBLOCKAMOUNT { get; set; }
    }
}
