/*
 * Holds old and new mobile and email strings plus a snapshot of earlier address, identity and
 * personal details for one client, all as settable properties with no logic.
 */
using System;

namespace Model
{
    /// <summary>FormDetails: the values the BLL sets and reads on it.</summary>
    public class FormDetails
    {
        /// <summary>
        /// COLDMOBNO and CNEWMOBNO are independent strings, and nothing here compares them or
        /// copies one into the other.
        /// </summary>
        public string COLDMOBNO { get; set; }
        public string CNEWMOBNO { get; set; }
        public string COLDEMAIL { get; set; }
        public string CNEWEMAIL { get; set; }
        /// <summary>
        /// IsReadOnly is only a stored bool; every property, this one included, keeps a public
        /// setter, so the class itself never blocks changes.
        /// </summary>
        public bool IsReadOnly { get; set; }
        public string CCLIENTCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string OldCCORRADDLINE1 { get; set; }
        public string OldCCORRADDLINE2 { get; set; }
        public string OldCCORRADDLINE3 { get; set; }
        public string OldCORRCOUNTRY { get; set; }
        public string OldCORRCITY { get; set; }
        public string OldCORRSTATE { get; set; }
        /// <summary>
        /// OldCORRPIN, OldPERPIN, OLDNETWORTH and OLDANNUALINCOME are int, so leading zeros are
        /// lost and values are whole numbers within the int range only.
        /// </summary>
        public int OldCORRPIN { get; set; }
        public string OldCORRADDPROOFCODE { get; set; }
        public string OldCORRADDPROOFID { get; set; }
        /// <summary>
        /// The Old date members are non-nullable DateTime, so an absent issue or expiry date can
        /// only appear as DateTime.MinValue.
        /// </summary>
        public DateTime OldCORRADDPROOFISSUEDT { get; set; }
        public DateTime OldCORRADDPROOFEXPDT { get; set; }
        public string OldPERADDLINE1 { get; set; }
        public string OldPERADDLINE2 { get; set; }
        public string OldPERADDLINE3 { get; set; }
        public string OldPERCOUNTRY { get; set; }
        public string OldPERCITY { get; set; }
        public string OldPERSTATE { get; set; }
        public int OldPERPIN { get; set; }
        public string OldPERADDPROOFCODE { get; set; }
        public string OldPERADDPROOFID { get; set; }
        public DateTime OldPERADDPROOFISSUEDT { get; set; }
        public DateTime OldPERADDPROOFEXPDT { get; set; }
        public string OLDOCCUPATION { get; set; }
        public string OLDOTHEROCCUPATION { get; set; }
        public string OLDRESIDENTIALSTATUS { get; set; }
        public string OLDFATHERSPOUSE { get; set; }
        public string OLDFATHERSPOUSEPREFIX { get; set; }
        public string OLDFATHERSPOUSENAME { get; set; }
        public string OLDMOTHERPREFIX { get; set; }
        public string OLDMOEHTERNAME { get; set; }
        public string OLDNATIONALITY { get; set; }
        public string OLDOTHERNATIONALITY { get; set; }
        public string OLDOTHERGENDER { get; set; }
        public string OLDMARITALSTATUS { get; set; }
        public int OLDNETWORTH { get; set; }
        public DateTime OLDNETWORTHDATE { get; set; }
        public string OLDTAXIDNO { get; set; }
        public string OLDBITRTHCOUNTRY { get; set; }
        public string OLDBIETHSTATE { get; set; }
        public string OLDBIETHPLACE { get; set; }
        public int OLDANNUALINCOME { get; set; }
    }
}
