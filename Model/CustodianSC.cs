/*
 * Holds one custodian's identity, contact and exchange details as plain auto-properties.
 * Everything is a string except NCUSTODIANSTDCODE and NCUSTODIANISDCODE. Those two are double, so
 * they start at 0 and cannot keep a leading zero: a stored 022 reads back as 22.
 */
namespace Model
{
    public class CustodianSC
    {
        public string CCUSTODIAN { get; set; }
        public string CCUSTODIANNAME { get; set; }
        public string CCUSTODIANCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CTERMINALCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CCUSTODIANPAN { get; set; }
        public string CCUSTODIANEMAIL { get; set; }
        public string CCUSTODIANADDRESS { get; set; }
        public string CCUSTODIANCITY { get; set; }
        public string CCUSTODIANSTATE { get; set; }
        public string CCUSTODIANSTATEOTHER { get; set; }
        public string CCUSTODIANCOUNTRY { get; set; }
        /// <summary>
        /// CCUSTODIANPINCODE is a string, unlike the two numeric codes below, so its leading zeros
        /// survive.
        /// </summary>
        public string CCUSTODIANPINCODE { get; set; }
        public string CCUSTODIANMOBILE { get; set; }
        public double NCUSTODIANSTDCODE { get; set; }
        public string CCUSTODIANTELEPHONE { get; set; }
        public double NCUSTODIANISDCODE { get; set; }
        public string CCLEARINGEXCHCODE { get; set; }
    }
}
