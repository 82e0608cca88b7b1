/*
 * Records one client bank change as pairs of old and new strings, each pair followed by an int
 * NVALCONVERTERn, plus module, action, machine, modification time and modifier fields.
 */
using System;

namespace Model
{
    public class tblAuditclientbankSC
    {
        /// <summary>
        /// Client code and name are the only members that are neither part of an old and new pair
        /// nor among the trailing audit fields.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string COLDBANKCODE { get; set; }
        public string CNEWBANKCODE { get; set; }
        public int NVALCONVERTER1 { get; set; }
        public string COLDBANKNAME { get; set; }
        public string CNEWBANKNAME { get; set; }
        public int NVALCONVERTER2 { get; set; }
        public string COLDACNUMBER { get; set; }
        public string CNEWACNUMBER { get; set; }
        public int NVALCONVERTER3 { get; set; }
        public string COLDCHEQUEPRINTNAME { get; set; }
        public string CNEWCHEQUEPRINTNAME { get; set; }
        public int NVALCONVERTER4 { get; set; }
        public string COLDBANKACCOUNTTYPE { get; set; }
        public string CNEWBANKACCOUNTTYPE { get; set; }
        public int NVALCONVERTER5 { get; set; }
        public string COLDBANKBRANCHCODE { get; set; }
        public string CNEWBANKBRANCHCODE { get; set; }
        public int NVALCONVERTER6 { get; set; }
        public string COLDMICRBANKCODE { get; set; }
        public string CNEWMICRBANKCODE { get; set; }
        /// <summary>
        /// The group numbers skip 7: NVALCONVERTER6 is followed by NVALCONVERTER8, so code that
        /// pairs groups by number finds no member for 7.
        /// </summary>
        public int NVALCONVERTER8 { get; set; }
        public string COLDDEFAULTMODE { get; set; }
        public string CNEWDEFAULTMODE { get; set; }
        public int NVALCONVERTER9 { get; set; }
        public string COLDPOWEROFATTORNEY { get; set; }
        public string CNEWPOWEROFATTORNEY { get; set; }
        public int NVALCONVERTER10 { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        /// <summary>
        /// DMODDATE is non-nullable and reads DateTime.MinValue until set.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CMODIFIEDBY { get; set; }
        /// <summary>
        /// The IFSC pair and NVALCONVERTER11 sit after CMODIFIEDBY rather than with the other
        /// pairs, so member order alone does not group them.
        /// </summary>
        public string cOldIfsccode { get; set; }
        public string cNewIfsccode { get; set; }
        public int NVALCONVERTER11 { get; set; }
    }
}
