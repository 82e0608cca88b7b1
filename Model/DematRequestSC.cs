/*
 * Describes one demat request row: the requesting client with its hierarchy codes and names, the
 * request date and token, and the scrip, product and quantities. It also holds the beneficiary and
 * client depository codes, and who entered and checked the request from which machine. Every
 * member is an auto-property with no logic, so values are only what callers store.
 */
using System;

namespace Model
{
    /// <summary>DematRequestSC: the values the BLL sets and reads on it.</summary>
    public class DematRequestSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// DREQUESTDATE, DENTRYDONEON and DCHECKEDON are non-nullable. A row that was never checked
        /// still reports DateTime.MinValue rather than null, so callers must treat that value as
        /// unset.
        /// </summary>
        public DateTime DREQUESTDATE { get; set; }
        public int NTOKENNUMBER { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public int NPRODUCTCODE { get; set; }
        /// <summary>
        /// NBENQTY, NREQUESTEDQTY and NQUANTITYTGIVEN are doubles, while NTOKENNUMBER, NPRODUCTCODE
        /// and NINACTIVE are ints. All of them start at 0.
        /// </summary>
        public double NBENQTY { get; set; }
        public double NREQUESTEDQTY { get; set; }
        public double NMARKETRATE { get; set; }
        /// <summary>
        /// The CBEN pair and the CCLIENT pair of depository code and id are independent, so each
        /// pair must be set on its own.
        /// </summary>
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        /// <summary>
        /// The entry trio (by, on, machine IP) and the checked trio mirror each other as two
        /// strings and a date, and both sit on one row with CMAKERCHEQUER.
        /// </summary>
        public string CMAKERCHEQUER { get; set; }
        public string CENTRYDONEBY { get; set; }
        public DateTime DENTRYDONEON { get; set; }
        public string CENTRYMACHINEIP { get; set; }
        public string CCHECKEDBY { get; set; }
        public DateTime DCHECKEDON { get; set; }
        public string CCHECKEDMACHINEIP { get; set; }
        public string CREMARK { get; set; }
        public string CSTATUS { get; set; }
        public int NINACTIVE { get; set; }
        public double NQUANTITYTGIVEN { get; set; }
        /// <summary>
        /// From here down, each mixed-case hierarchy code is paired with a name. Nothing in this
        /// type links a code to its name, so both must be filled together.
        /// </summary>
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cbranchname { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cdealername { get; set; }
        public string Cfamilyname { get; set; }
        public string Cintroducername { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Cregioncode { get; set; }
        public string Cregionname { get; set; }
        public string Crelationshipname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
        public string Czonalcode { get; set; }
        public string Czonalname { get; set; }
    }
}
