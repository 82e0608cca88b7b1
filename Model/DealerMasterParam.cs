/*
 * Carries the input values for a dealer master action. Properties prefixed ic are strings, and
 * those prefixed in are int or double. The class has no logic, so icuseraction is just a string
 * whose values the class does not restrict.
 */
using System;

namespace Model
{
    /// <summary>DealerMasterParam: the values DAL and BLL set and read on it.</summary>
    public class DealerMasterParam
    {
        public string icdealercode { get; set; }
        public string icdealername { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icuseraction { get; set; }
        public string icaddress1 { get; set; }
        public string icaddress2 { get; set; }
        public string icaddress3 { get; set; }
        public string iccity { get; set; }
        /// <summary>
        /// inpincode is an int, so a pin code loses any leading zero, and an unset one reads 0.
        /// </summary>
        public int inpincode { get; set; }
        public string iccountry { get; set; }
        public string icbrcode { get; set; }
        public string icstate { get; set; }
        public string icfrontcode { get; set; }
        public string icfofrontcode { get; set; }
        public string iccurfofrontcode { get; set; }
        public string icproductstring { get; set; }
        public string icctclstring { get; set; }
        public int indefault { get; set; }
        public string icemail { get; set; }
        public string iccctclipaddress { get; set; }
        public int incategory { get; set; }
        public int inmapping { get; set; }
        /// <summary>
        /// infsharepercent and inssharepercent are independent doubles. Nothing here checks their
        /// range or that they add up to any total.
        /// </summary>
        public double infsharepercent { get; set; }
        public double inssharepercent { get; set; }
        public string icemailcc { get; set; }
        public string icemailbcc { get; set; }
        public string icmobile { get; set; }
    }
}
