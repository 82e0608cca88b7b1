/*
 * Carries a flat set of input values as mutable auto-properties with no logic, so nothing here
 * validates, converts or links them. The date-named values and most codes are strings, and the
 * rest are ints. An unset string is null and an unset int is 0, so a reader cannot tell a missing
 * int from a real zero.
 */
using System;

namespace Model
{
    /// <summary>OffDeCrExeParm: the values DAL and BLL set and read on it.</summary>
    public class OffDeCrExeParm
    {
        public string IDSECOFFSETDATE { get; set; }
        /// <summary>
        /// Kept as a string, like every other date-named member here, so any date parsing or
        /// formatting happens in the code that reads it.
        /// </summary>
        public string IDOFFSETDATE { get; set; }
        public string ICSERIES { get; set; }
        public string ICOFFSETACCOUNT { get; set; }
        public string ICNARRATIONLINE1 { get; set; }
        public string ICNARRATIONLINE2 { get; set; }
        public string ICNARRATIONLINE3 { get; set; }
        public string ICNARRATIONLINE4 { get; set; }
        public string ICFIRSTEXCHANGE { get; set; }
        /// <summary>
        /// tdTransactiondate and IDTRANSACTIONDATE are separate properties; setting one leaves the
        /// other unchanged.
        /// </summary>
        public string tdTransactiondate { get; set; }
        public string tdEnddate { get; set; }
        public string ICSERIESTAG { get; set; }
        /// <summary>
        /// INPRODUCTCODE and INPRODUCTCODE2 are independent; each keeps its own value, which is 0
        /// if it is never set.
        /// </summary>
        public int INPRODUCTCODE { get; set; }
        public string TCPRODUCTTYPE { get; set; }
        public string OPTIONTYP { get; set; }
        public string icfirmnumber { get; set; }
        public string IDTRANSACTIONDATE { get; set; }
        /// <summary>
        /// Typed as int rather than bool, so any integer is accepted; which values carry meaning is
        /// decided by the code that reads it.
        /// </summary>
        public int INONESIDECREDIT { get; set; }
        public int INIGNOREBILLTOBILL { get; set; }
        public int ININCLUDEMARGIN { get; set; }
        public int INPRODUCTCODE2 { get; set; }
        public int inignoreexchange { get; set; }
        public string ICSECONDEXCHANGE { get; set; }
        public int INPRODUCTSELECTION { get; set; }
        public int inignoreinactiveclient { get; set; }
        public string ICFINANCIALYEAR { get; set; }
    }
}
