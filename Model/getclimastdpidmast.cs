/*
 * Holds a client's identifying strings, depository cost settings as doubles, POA depository ids
 * and codes, and a bool freeze flag.
 */
namespace Model
{
    public class getclimastdpidmast
    {
        public string CFIRMNUMBER { get; set; }
        public string CLIENTNAME { get; set; }
        public string CLIENTCODE { get; set; }
        public string CTERMINAL { get; set; }
        /// <summary>
        /// Costs come in MIN and PER pairs for debit, credit, pledge and unpledge, and HOLDINGCOST
        /// stands alone; how a pair is combined is left to callers.
        /// </summary>
        public double DEBITCOSTMIN { get; set; }
        public double DEBITCOSTPER { get; set; }
        public double CREDITCOSTMIN { get; set; }
        public double CREDITCOSTPER { get; set; }
        public double HOLDINGCOST { get; set; }
        public double PLEDGECOSTMIN { get; set; }
        public double PLEDGECOSTPER { get; set; }
        public double UNPLEDGECOSTMIN { get; set; }
        public double UNPLEDGECOSTPER { get; set; }
        public string cnsdlpoadpid { get; set; }
        public string cnsdlpoadpcode { get; set; }
        public string ccdslpoadpid { get; set; }
        public string ccdslpoadpcode { get; set; }
        public bool nFreezeaccount { get; set; }
    }
}
