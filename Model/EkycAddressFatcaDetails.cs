/*
 * Holds a client's new eKYC values: mobile and e-mail, plus a correspondence address and a
 * permanent address, each with proof details. It also holds occupation, income, family names,
 * nationality, net worth, tax id and birth details, all as independent auto-properties with no
 * checks between them.
 */
using System;

namespace Model
{
    /// <summary>EkycAddressFatcaDetails: the values the BLL sets and reads on it.</summary>
    public class EkycAddressFatcaDetails
    {
        public string NEWCCLIENTCODE { get; set; }
        public string CNEWMOBNO { get; set; }
        public string CNEWEMAIL { get; set; }
        public string NewCCORRADDLINE1 { get; set; }
        public string NewCCORRADDLINE2 { get; set; }
        public string NewCCORRADDLINE3 { get; set; }
        public string NewCORRCOUNTRY { get; set; }
        public string NewCORRCITY { get; set; }
        public string NewCORRSTATE { get; set; }
        /// <summary>
        /// The correspondence and permanent blocks mirror each other member for member. Each pin is
        /// an int, so an unset pin reads 0.
        /// </summary>
        public int NewCORRPIN { get; set; }
        public string NewCORRADDPROOFCODE { get; set; }
        public string NewCORRADDPROOFID { get; set; }
        /// <summary>
        /// The proof issue and expiry dates and NEWNETWORTHDATE are non-nullable DateTime values
        /// that read DateTime.MinValue until set. Nothing here checks that issue comes before
        /// expiry.
        /// </summary>
        public DateTime NewCORRADDPROOFISSUEDT { get; set; }
        public DateTime NewCORRADDPROOFEXPDT { get; set; }
        public string NewPERADDLINE1 { get; set; }
        public string NewPERADDLINE2 { get; set; }
        public string NewPERADDLINE3 { get; set; }
        public string NewPERCOUNTRY { get; set; }
        public string NewPERCITY { get; set; }
        public string NewPERSTATE { get; set; }
        public int NewPERPIN { get; set; }
        public string NewPERADDPROOFCODE { get; set; }
        public string NewPERADDPROOFID { get; set; }
        public DateTime NewPERADDPROOFISSUEDT { get; set; }
        public DateTime NewPERADDPROOFEXPDT { get; set; }
        public string NEWOCCUPATION { get; set; }
        public string NEWOTHEROCCUPATION { get; set; }
        public string NEWRESIDENTIALSTATUS { get; set; }
        /// <summary>
        /// NEWANNUALINCOME and NEWNETWORTH are ints, so they hold only whole numbers up to
        /// int.MaxValue, 2,147,483,647.
        /// </summary>
        public int NEWANNUALINCOME { get; set; }
        public string NEWFATHERSPOUSE { get; set; }
        public string NEWFATHERSPOUSEPREFIX { get; set; }
        public string NEWFATHERSPOUSENAME { get; set; }
        public string NEWMOTHERPREFIX { get; set; }
        public string NEWMOEHTERNAME { get; set; }
        public string NEWNATIONALITY { get; set; }
        public string NEWOTHERNATIONALITY { get; set; }
        public string NEWOTHERGENDER { get; set; }
        public string NEWMARITALSTATUS { get; set; }
        public int NEWNETWORTH { get; set; }
        public DateTime NEWNETWORTHDATE { get; set; }
        public string NEWTAXIDNO { get; set; }
        public string NEWBITRTHCOUNTRY { get; set; }
        public string NEWBIETHSTATE { get; set; }
        public string NEWBIETHPLACE { get; set; }
    }
}
