/*
 * Holds one back-office mapping row: back office code, terminal, firm and branch, client prefix,
 * group and family, account code and name, address and phone, and a start and end date.
 */
namespace Model
{
    public class LDBackOfficeISC
    {
        public string cbackoffcode { get; set; }
        public string cterminalid { get; set; }
        public string cfirmnumber { get; set; }
        public string cbranchcode { get; set; }
        public string cbranchname { get; set; }
        public string cclientprefix { get; set; }
        public string cbsewebx { get; set; }
        public string csubgroup { get; set; }
        public string cchqprintname { get; set; }
        public string cfamily { get; set; }
        public string cfamilyname { get; set; }
        public string cgroupname { get; set; }
        public string CODE { get; set; }
        public string ACCTNAME { get; set; }
        public string add1 { get; set; }
        public string add2 { get; set; }
        public string add3 { get; set; }
        public string ccity { get; set; }
        /// <summary>
        /// npincode is an int defaulting to 0 when unset.
        /// </summary>
        public int npincode { get; set; }
        public string tel1 { get; set; }
        public string tel2 { get; set; }
        /// <summary>
        /// dtstart and dtenddate are strings, so any date comparison needs parsing by the caller.
        /// </summary>
        public string dtstart { get; set; }
        public string dtenddate { get; set; }
    }
}
