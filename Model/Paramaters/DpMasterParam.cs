/*
 * A plain data holder whose public auto-properties carry no logic or validation, so every string
 * starts null until it is assigned.
 */
using System;

namespace Model.Paramaters
{
    /// <summary>DpMasterParam: the values DAL and BLL set and read on it.</summary>
    public class DpMasterParam
    {
        public string DpCode { get; set; }
        public string Depository { get; set; }
        public string InternalCode { get; set; }
        public string DepositoryName { get; set; }
        public string ContactPerson1 { get; set; }
        public string ContactPerson2 { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        /// <summary>
        /// PinCode is an int, unlike the string pincode in DebarredEntityParam. Leading zeros are
        /// therefore lost, an unset value reads as 0 rather than null, and text input has to be
        /// converted to a number before it can be assigned.
        /// </summary>
        public int PinCode { get; set; }
        public string OfficeTelephone1 { get; set; }
        public string OfficeTelephone2 { get; set; }
        public string OfficeTelephone3 { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Pager { get; set; }
        public string FirmNumber { get; set; }
        public string Membership { get; set; }
        public string CODE { get; set; }
        public string Defaulter { get; set; }
        public string Fareflect { get; set; }
    }
}
