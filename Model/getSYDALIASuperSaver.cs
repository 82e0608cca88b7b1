/*
 * Holds one client's codes, addresses, upfront brokerage, start, end and expiry dates and mail
 * fields as settable properties with no logic.
 */
using System;

namespace Model
{
    public class getSYDALIASuperSaver
    {
        public string CCLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string BRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// PINCODE and NCORRPINCODE are doubles, so leading zeros are not kept.
        /// </summary>
        public double PINCODE { get; set; }
        public string STATE { get; set; }
        public string COUNTRY { get; set; }
        public string CCORRADDRESS1 { get; set; }
        public string CCORRADDRESS2 { get; set; }
        public string CCORRADDRESS3 { get; set; }
        public string CCORRCITY { get; set; }
        public double NCORRPINCODE { get; set; }
        public string CCORRSTATE { get; set; }
        public string CCORRCOUNTRY { get; set; }
        /// <summary>
        /// NUPFRONTBROK and CUPFRONTBROK are a number and a string that are set separately; neither
        /// is formatted from the other here.
        /// </summary>
        public double NUPFRONTBROK { get; set; }
        public string CUPFRONTBROK { get; set; }
        /// <summary>
        /// The DateTime dates and the CSTARTDATE and CENDDATE strings are also independent of each
        /// other. An unset DateTime reads as DateTime.MinValue.
        /// </summary>
        public DateTime DSTARTDATE { get; set; }
        public DateTime DENDDATE { get; set; }
        public DateTime DEXPDATE { get; set; }
        public string CSTARTDATE { get; set; }
        public string CENDDATE { get; set; }
        public string CCLIENTSTATE { get; set; }
        public string CSERVICESTATE { get; set; }
        public string EMAIL { get; set; }
        public string EMAILCC { get; set; }
        public string EMAILBC { get; set; }
        public string FIRMNAME { get; set; }
    }
}
