/*
 * Holds codes, address lines, city, state and country, and blocking text as strings. branchcode
 * and remarks are ints, and PINCODE is a double.
 */
namespace Model
{
    public class GetDealerMaster
    {
        /// <summary>
        /// branchcode is an int while BRCODE is a string. Both exist here and nothing keeps them in
        /// step.
        /// </summary>
        public int branchcode { get; set; }
        public int remarks { get; set; }
        public string code { get; set; }
        public string dlrcode { get; set; }
        public string Description { get; set; }
        public string Licence { get; set; }
        public string Blocker { get; set; }
        public string Comment_Block { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// PINCODE is numeric, a double defaulting to 0, unlike the surrounding address fields,
        /// which are text.
        /// </summary>
        public double PINCODE { get; set; }
        public string BRCODE { get; set; }
        public string COUNTRY { get; set; }
        public string CSTATE { get; set; }
        public string CFRONTCODE { get; set; }
        public string CFOFRONTCODE { get; set; }
        public string CCURFOFRONTCODE { get; set; }
    }
}
