/*
 * Carries franchisee turnover figures as public auto-properties with no behaviour. It pairs
 * identifying strings with three groups of long counters (CURR, DER and CASH), each holding VOL,
 * CLIENTS and TERMINALS. Nothing here ties the groups together, so a CURR total is never computed
 * from DER and CASH by this class.
 */
namespace Model
{
    public class FranchiseeTurnoverSC
    {
        public long NSERIALNO { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
        public string CEXCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CMOBILENO { get; set; }
        public string CADDRESS { get; set; }
        public string CSEBIREGNO { get; set; }
        public string CPANNUMBER { get; set; }
        /// <summary>
        /// These counters are long rather than int, so values above 2,147,483,647 fit. An unset
        /// counter reads 0.
        /// </summary>
        public long NCURRTOTALVOL { get; set; }
        public long NCURRTOTALCLIENTS { get; set; }
        public long NCURRTOTALTERMINALS { get; set; }
        public long NDERTOTALVOL { get; set; }
        public long NDERTOTALCLIENTS { get; set; }
        public long NDERTOTALTERMINALS { get; set; }
        public long NCASHTOTALVOL { get; set; }
        public long NCASHTOTALCLIENTS { get; set; }
        public long NCASHTOTALTERMINALS { get; set; }
        public string CTRADENAME { get; set; }
    }
}
