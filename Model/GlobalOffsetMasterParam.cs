/*
 * Carries the parameters for one global offset setup between layers. They are the two exchanges,
 * firm, order preference, series, int option values, offset account, four narration lines, product
 * selection, client, date and block amount.
 */
using System;

namespace Model
{
    /// <summary>GlobalOffsetMasterParam: the values DAL and BLL set and read on it.</summary>
    public class GlobalOffsetMasterParam
    {
        public string CFIRSTEXCHANGE { get; set; }
        public string CSECONDEXCHANGE { get; set; }
        public string CFIRMNUMBER { get; set; }
        public int NORDERPREFERENCE { get; set; }
        public string CSERIES { get; set; }
        /// <summary>
        /// NONESIDECREDIT, NIGNOREBILLTOBILL, NINCLUDEMARGIN and NPRODUCTSELECTION are ints here
        /// but strings in GlobaloffsetMaster, so moving values between the two needs a conversion.
        /// </summary>
        public int NONESIDECREDIT { get; set; }
        public int NIGNOREBILLTOBILL { get; set; }
        public int NINCLUDEMARGIN { get; set; }
        public string COFFSETACCOUNT { get; set; }
        public string CNARRATIONLINE1 { get; set; }
        public string CNARRATIONLINE2 { get; set; }
        public string CNARRATIONLINE3 { get; set; }
        public string CNARRATIONLINE4 { get; set; }
        public int NPRODUCTSELECTION { get; set; }
        public int NPRODUCTCODE { get; set; }
        public int inignoreinactiveclient { get; set; }
        public string ClientCode { get; set; }
        /// <summary>
        /// DTRANSACTIONDATE is non-nullable and reads DateTime.MinValue when unset.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public double NBLOCKAMOUNT { get; set; }
    }
}
