/*
 * Carries the inputs for one special-terms brokerage setting as plain get/set properties, with no
 * logic. The in-prefixed values are double and the ic-prefixed values are strings, so each reads
 * as 0 or null until set. After the base brokerage fields, one block of subrate, ratetype,
 * delrate, deltype, futuresrate, futurestype, optionrate and optiontype appears four times: once
 * with bare names and then with suffixes 1, 2 and 3.
 */
using System;

namespace Model
{
    /// <summary>SpecialTermsConditionBrokParam: the values DAL and BLL set and read on it.</summary>
    public class SpecialTermsConditionBrokParam
    {
        public string icexchcode { get; set; }
        public string icbooktypecode { get; set; }
        /// <summary>
        /// insettlement and inproductcode are double, while StockRecoZoom holds NSETTLEMENT as int
        /// and SydaliaWMSdetSC holds NPRODUCTCODE as int. Copying an int in here is implicit, but
        /// copying back needs an explicit cast that drops any fraction.
        /// </summary>
        public double insettlement { get; set; }
        public double inproductcode { get; set; }
        public string icclientcode { get; set; }
        public string icscripcode { get; set; }
        public string icfirmnumber { get; set; }
        public double inbrokrate { get; set; }
        public string icbrokrs { get; set; }
        public double indsquare { get; set; }
        public string icdsqrs { get; set; }
        public double invsquare { get; set; }
        public string icvsqaurers { get; set; }
        public double inopenpos { get; set; }
        public string icopposrs { get; set; }
        public double indbrokrate { get; set; }
        public string icdbrokrs { get; set; }
        /// <summary>
        /// insubrate and icratetype open the first of the four parallel rate blocks. A field added
        /// to one block has no counterpart in the other three until it is added there as well.
        /// </summary>
        public double insubrate { get; set; }
        public string icratetype { get; set; }
        public double indelrate { get; set; }
        public string icdeltype { get; set; }
        public double infuturesrate { get; set; }
        public string icfuturestype { get; set; }
        public double inoptionrate { get; set; }
        public string icoptiontype { get; set; }
        public double insubrate1 { get; set; }
        public string icratetype1 { get; set; }
        public double indelrate1 { get; set; }
        public string icdeltype1 { get; set; }
        public double infuturesrate1 { get; set; }
        public string icfuturestype1 { get; set; }
        public double inoptionrate1 { get; set; }
        public string icoptiontype1 { get; set; }
        public double insubrate2 { get; set; }
        public string icratetype2 { get; set; }
        public double indelrate2 { get; set; }
        public string icdeltype2 { get; set; }
        public double infuturesrate2 { get; set; }
        public string icfuturestype2 { get; set; }
        public double inoptionrate2 { get; set; }
        public string icoptiontype2 { get; set; }
        public double insubrate3 { get; set; }
        public string icratetype3 { get; set; }
        public double indelrate3 { get; set; }
        public string icdeltype3 { get; set; }
        public double infuturesrate3 { get; set; }
        public string icfuturestype3 { get; set; }
        public double inoptionrate3 { get; set; }
        public string icoptiontype3 { get; set; }
        public double inentireclients { get; set; }
        /// <summary>
        /// icimportfile and icFiledirectory are plain strings, and nothing in this class joins them
        /// into a path or checks them.
        /// </summary>
        public string icimportfile { get; set; }
        public string icFiledirectory { get; set; }
    }
}
