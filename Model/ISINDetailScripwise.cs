/*
 * Holds an ISIN row with user, creation and IP strings and an int CompCode. ISINCode and cISINCode
 * are two distinct properties, so setting one leaves the other null.
 */
namespace Model
{
    public class ISINDetailScripwise
    {
        public string Sr_No { get; set; }
        public int CompCode { get; set; }
        public string ISINCode { get; set; }
        public string UserName { get; set; }
        public string CreatedOn { get; set; }
        public string IPAddress { get; set; }
        public string cFirmNumber { get; set; }
        public string cOownCode { get; set; }
        public string cISINCode { get; set; }
        public string cISINSeries { get; set; }
        public string cISINType { get; set; }
        public string cISINDefault { get; set; }
    }
}
