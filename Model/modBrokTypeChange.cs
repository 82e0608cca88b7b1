/*
 * Carries one client record of codes, flags, a cut-off date and approval fields as public
 * auto-properties, with no logic.
 */
using System;

namespace Model
{
    /// <summary>modBrokTypeChange: the values DAL and BLL set and read on it.</summary>
    public class modBrokTypeChange
    {
        public string cClientcode { get; set; }
        public string cprocessflag { get; set; }
        public string cRemark { get; set; }
        public string CODE { get; set; }
        public string GroupCode { get; set; }
        public string cBrokCode { get; set; }
        public int NPRODUCTCODE { get; set; }
        public DateTime dCutOffDt { get; set; }
        /// <summary>
        /// napprovedby is an int and _nApprovedBy is a separate string; the class links them in no
        /// way, so they can disagree.
        /// </summary>
        public int napprovedby { get; set; }
        public string cBrokCategory { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public string cTerminalcode { get; set; }
        public string BookType { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string _nApprovedBy { get; set; }
        public int nselected { get; set; }
        public int nrecordidentifier { get; set; }
        public string cyesno { get; set; }
        public string cBrokDesc { get; set; }
        /// <summary>
        /// dDate is text while dCutOffDt is a DateTime, and neither is derived from the other.
        /// </summary>
        public string dDate { get; set; }
    }
}
