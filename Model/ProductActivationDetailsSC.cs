/*
 * Holds product activation values for a client: product codes and names, open and expiry dates, a
 * date range, several string flags, and Ndrinterest and Ncrinterest.
 */
using System;

namespace Model
{
    /// <summary>ProductActivationDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class ProductActivationDetailsSC
    {
        /// <summary>
        /// Cproductcode is an int while Product_Code is a string. They are separate properties, and
        /// nothing keeps them equal.
        /// </summary>
        public int Cproductcode { get; set; }
        public string Cprodflag { get; set; }
        public string Cpayoutstatusquo { get; set; }
        public int Id { get; set; }
        public string Product_Code { get; set; }
        public string Product_Name { get; set; }
        /// <summary>
        /// The DateTime values are DateTime.MinValue when not set. Nothing checks that Open_Date
        /// precedes Expiry_Date or that FromDate precedes ToDate.
        /// </summary>
        public DateTime Open_Date { get; set; }
        public DateTime Expiry_Date { get; set; }
        /// <summary>
        /// Active_Flag and ActiveFlag are two distinct properties, as are Product_Name and
        /// Productname. A caller must set the one its reader uses.
        /// </summary>
        public string Active_Flag { get; set; }
        public string ActiveFlag { get; set; }
        public string MTFUserSegment { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string ClientCode { get; set; }
        public string HoldingAllowed { get; set; }
        public string Holdingflag { get; set; }
        public string ProductDescription { get; set; }
        public string ManualFlag { get; set; }
        public string ManualActiveFlag { get; set; }
        public double Ndrinterest { get; set; }
        public double Ncrinterest { get; set; }
        public string Productname { get; set; }
    }
}
