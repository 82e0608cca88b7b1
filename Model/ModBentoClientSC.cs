/*
 * Carries one depository transfer row: transaction, subtransaction and serial numbers, scrip and
 * exchange codes, quantity and market value, client and hierarchy codes, giving and receiving
 * depository and DP details, and SMS text with its send flags.
 */
namespace Model
{
    public class ModBentoClientSC
    {
        /// <summary>
        /// The transaction, subtransaction, serial and NTOTID values are doubles, so whole numbers
        /// beyond 2^53 lose exactness.
        /// </summary>
        public double TRANSACTION { get; set; }
        public double SUBTRANS { get; set; }
        public string EXCHCODE { get; set; }
        public string ISINCODE { get; set; }
        public string SHORTSCRIP { get; set; }
        public string EGROUP { get; set; }
        /// <summary>
        /// The only int member; it reads 0 when unset.
        /// </summary>
        public int VALLAN { get; set; }
        public string COMPCODE { get; set; }
        /// <summary>
        /// GIVQTY, NMARKETRATE and NMARKETVALUE are independent; the value is not computed from
        /// quantity times rate here.
        /// </summary>
        public double GIVQTY { get; set; }
        public double NMARKETVALUE { get; set; }
        public double NMARKETRATE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTEAMLEADERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public double SERIAL { get; set; }
        public string GIVDEPOSITORY { get; set; }
        public string RECDEPOSITORY { get; set; }
        public string CPREFIX { get; set; }
        public string DPCODE { get; set; }
        public string DPID { get; set; }
        public string CLIENTOCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string DIRCLINT { get; set; }
        public string ACTIVE { get; set; }
        public double NTOTID { get; set; }
        public string CRESTRICTOUTGOING { get; set; }
        public string CUNKNOWNID { get; set; }
        /// <summary>
        /// The SMS flag, mobile number and message text are separate strings set independently.
        /// </summary>
        public string CSENDSMS { get; set; }
        public string CINDICATOR { get; set; }
        public double NVALUE { get; set; }
        public string CMOBILE { get; set; }
        public string CSMSMESSAGE { get; set; }
        /// <summary>
        /// The source DP code and id are held apart from DPCODE and DPID above.
        /// </summary>
        public string CFROMDPCODE { get; set; }
        public string CFROMDPID { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CDEPOSITORYNAME { get; set; }
    }
}
