/*
 * Holds contract parameter settings as a plain mutable set of auto-properties, with no
 * constructor, validation or logic. Almost every value is a string, including flags, counts and
 * period dates, so callers must parse and format them. Only NPlanBasedVal and NINTRAZEROBROK are
 * int. A new instance starts with every string null and both ints at 0.
 */
using System;

namespace Model
{
    /// <summary>ContractParameterSC: the values DAL and BLL set and read on it.</summary>
    public class ContractParameterSC
    {
        public string Exchcode { get; set; }
        public string Cprintcont { get; set; }
        public string Cscripcont { get; set; }
        public string Cordercont { get; set; }
        public string Ctrdcont { get; set; }
        public string Cmktfourdigit { get; set; }
        public string Cnetfourdigit { get; set; }
        public string Cbroktwodigit { get; set; }
        public string Cbrokincrementdecrement { get; set; }
        public string Cincrmkt { get; set; }
        public string Cincrnet { get; set; }
        public string Cincludestt { get; set; }
        public string Cincludestax { get; set; }
        public string Cincludestmp { get; set; }
        public string Cinclttchar { get; set; }
        public string Cinculdeother { get; set; }
        public string Cspanintereston { get; set; }
        /// <summary>
        /// NPlanBased is the string form and NPlanBasedVal below is the int form. Neither setter
        /// updates the other, so a caller that writes one must write the other itself.
        /// </summary>
        public string NPlanBased { get; set; }
        public string CRoundOffStamp { get; set; }
        public string CStampIncDec { get; set; }
        /// <summary>
        /// NINTRAZEROBROKSTR sits beside the int NINTRAZEROBROK in the same way, and the class
        /// keeps no link between them.
        /// </summary>
        public string NINTRAZEROBROKSTR { get; set; }
        /// <summary>
        /// NORDMINPERSTR and NORDMINPER are both strings, and the class does not derive one from
        /// the other.
        /// </summary>
        public string NORDMINPERSTR { get; set; }
        public string CSCRIPNAMEFORMAT { get; set; }
        public string CTOTALBRINCDEC { get; set; }
        public string Csbaseorfloor { get; set; }
        public string Csdbaseorfloor { get; set; }
        public string Csdobaseorfloor { get; set; }
        public int NPlanBasedVal { get; set; }
        public int NINTRAZEROBROK { get; set; }
        public string NORDMINPER { get; set; }
        public string AssetDescription { get; set; }
        public string WeightUnit { get; set; }
        public string WeightPerLot { get; set; }
        public string FulfillmentCompanyHeld { get; set; }
        /// <summary>
        /// The tender, delivery and exercise period bounds are strings, not DateTime. Nothing here
        /// checks them as dates or requires a start to come before its end.
        /// </summary>
        public string TenderPeriodStart { get; set; }
        public string TenderPeriodEnd { get; set; }
        public string DeliveryPeriodStart { get; set; }
        public string DeliveryPeriodEnd { get; set; }
        public string DeliveryPeriodNPS { get; set; }
        public string TotalPriceWORegnFees { get; set; }
        public string OptionPremiumPolicy { get; set; }
        public string ExcerciseStartDate { get; set; }
        public string ExcerciseEndDate { get; set; }
        public string csdoNiftybaseorfloor { get; set; }
        public string csdoBankbaseorfloor { get; set; }
        public string csdoStockBaseorfloor { get; set; }
    }
}
