/*
 * Records one client contact change as old and new values. There are nine numbered groups, each
 * made of an old string, a new string and an int NVALCONVERTERn, followed by module, action,
 * machine, modification time and modifier fields. All are plain auto-properties with no checks.
 */
using System;

namespace Model
{
    public class tblAuditclemailSC
    {
        /// <summary>
        /// CCLIENTCODE and CINTERNALCODE are separate strings, and neither is filled from the
        /// other.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string COLDEMAILID { get; set; }
        public string CNEWEMAILID { get; set; }
        /// <summary>
        /// The group numbers run 1 to 9 in member order, so NVALCONVERTER9 follows the SMS password
        /// confirmation pair.
        /// </summary>
        public int NVALCONVERTER1 { get; set; }
        public string COLDEMAILCC { get; set; }
        public string CNEWEMAILCC { get; set; }
        public int NVALCONVERTER2 { get; set; }
        public string COLDEMAILBCC { get; set; }
        public string CNEWEMAILBCC { get; set; }
        public int NVALCONVERTER3 { get; set; }
        public string COLDFTPDIR { get; set; }
        public string CNEWFTPDIR { get; set; }
        public int NVALCONVERTER4 { get; set; }
        public string COLDSMSNO1 { get; set; }
        public string CNEWSMSNO1 { get; set; }
        public int NVALCONVERTER5 { get; set; }
        public string COLDSMSNO2 { get; set; }
        public string CNEWSMSNO2 { get; set; }
        public int NVALCONVERTER6 { get; set; }
        public string COLDSMSNO3 { get; set; }
        public string CNEWSMSNO3 { get; set; }
        public int NVALCONVERTER7 { get; set; }
        public string COLDSMSPASSWORD { get; set; }
        public string CNEWSMSPASSWORD { get; set; }
        public int NVALCONVERTER8 { get; set; }
        public string COLDSMSPASSCONFIRM { get; set; }
        public string CNEWSMSPASSCONFIRM { get; set; }
        public int NVALCONVERTER9 { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        /// <summary>
        /// DMODDATE is non-nullable and reads DateTime.MinValue until set.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CMODIFIEDBY { get; set; }
    }
}
