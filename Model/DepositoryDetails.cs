/*
 * Holds one depository's code, two name fields, three address lines, city, state and a pin code.
 * Every member is a string, so the pin code keeps any leading zeros.
 */
namespace Model
{
    public class DepositoryDetails
    {
        public string CDPCODE { get; set; }
        public string DEPOSITORYNAME { get; set; }
        public string DEPOSITORY { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CITY { get; set; }
        public string STATE { get; set; }
        public string PINCODE { get; set; }
    }
}
