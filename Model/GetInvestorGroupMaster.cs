/*
 * Holds an investor group's contact fields as strings, with Pincode and NROWNUMBER as ints.
 */
namespace Model
{
    public class GetInvestorGroupMaster
    {
        public string InvestorGroupID { get; set; }
        public string InvestorGroupName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Pincode is an int here, while GetDealerMaster holds PINCODE as a double. Copying between
        /// them needs a conversion.
        /// </summary>
        public int Pincode { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        public string EmailID { get; set; }
        public string PanGir { get; set; }
        public string Mobile { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
