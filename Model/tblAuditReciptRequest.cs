/*
 * Records one change to a request as old and new values side by side. There are nine numbered
 * groups, each made of an old value, a new value, an int NVALCONVERTn and a string HoriAlignn. The
 * groups sit between the token, request date and client fields and the closing DMODDATE, user and
 * machine fields.
 */
using System;

namespace Model
{
    public class tblAuditReciptRequest
    {
        /// <summary>
        /// A double holds whole numbers exactly only up to 9,007,199,254,740,992, so larger tokens
        /// lose digits.
        /// </summary>
        public double NTOKENNUMBER { get; set; }
        public DateTime DREQUESTDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string COLDSTATUS { get; set; }
        public string CNEWSTATUS { get; set; }
        /// <summary>
        /// Each int in a group is 0 until set.
        /// </summary>
        public int NVALCONVERT1 { get; set; }
        public string HoriAlign1 { get; set; }
        public string COLDCHECKEDBY { get; set; }
        public string CNEWCHECKEDBY { get; set; }
        public int NVALCONVERT2 { get; set; }
        public string HoriAlign2 { get; set; }
        /// <summary>
        /// The checked-on values are strings rather than DateTime, so they hold whatever text was
        /// assigned.
        /// </summary>
        public string DOLDCHECKEDON { get; set; }
        public string DNEWCHECKEDON { get; set; }
        public int NVALCONVERT3 { get; set; }
        public string HoriAlign3 { get; set; }
        public string COLDSIGNSTAUS { get; set; }
        public string CNEWSIGNSTAUS { get; set; }
        public int NVALCONVERT4 { get; set; }
        public string HoriAlign4 { get; set; }
        public string COLDVOUCHER { get; set; }
        public string CNEWVOUCHER { get; set; }
        public int NVALCONVERT5 { get; set; }
        public string HoriAlign5 { get; set; }
        public string COLDREJECTREASON { get; set; }
        public string CNEWREJECTREASON { get; set; }
        public int NVALCONVERT6 { get; set; }
        public string HoriAlign6 { get; set; }
        public string COLDIMAGECHECKEDBY { get; set; }
        public string CNEWIMAGECHECKEDBY { get; set; }
        public int NVALCONVERT7 { get; set; }
        public string HoriAlign7 { get; set; }
        public string DOLDIMAGECHECKEDON { get; set; }
        public string DNEWIMAGECHECKEDON { get; set; }
        public int NVALCONVERT8 { get; set; }
        public string HoriAlign8 { get; set; }
        public string COLDREALIZATIONSTATUS { get; set; }
        public string CNEWREALIZATIONSTATUS { get; set; }
        public int NVALCONVERT9 { get; set; }
        public string HoriAlign9 { get; set; }
        /// <summary>
        /// This DateTime is non-nullable, so an unset modification date reads DateTime.MinValue.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
    }
}
