/*
 * Holds one client's master view as plain auto-properties with no validation. Branch, name,
 * address, contact, tax and email fields are strings, and it also carries three dates, two double
 * rates and two bool switches.
 */
using System;

namespace Model
{
    public class ModDalvezoCMView
    {
        public string branchCode { get; set; }
        public string branchName { get; set; }
        public string clientCode { get; set; }
        public string clientName { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        /// <summary>
        /// pinCode is a string, so a leading zero as in 012345 survives; it would be dropped if the
        /// value were stored as an int.
        /// </summary>
        public string pinCode { get; set; }
        public string STDCode { get; set; }
        public string telephone1 { get; set; }
        public string telephone2 { get; set; }
        public string telephone3 { get; set; }
        public string fax { get; set; }
        public string mobileNo { get; set; }
        public string panNo { get; set; }
        public string primaryEmail { get; set; }
        public string secondaryEmail { get; set; }
        public DateTime accountOpDate { get; set; }
        /// <summary>
        /// accountOpDate, DOB and authorizationDate cannot be null, so an unset one reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DOB { get; set; }
        public double normalDPCRate { get; set; }
        public double spanDPCRate { get; set; }
        public bool clientStatus { get; set; }
        public string runningAccAuthorization { get; set; }
        public DateTime authorizationDate { get; set; }
        public bool internetTradingClient { get; set; }
    }
}
