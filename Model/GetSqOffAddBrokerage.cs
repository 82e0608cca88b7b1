/*
 * Holds one square-off and brokerage row as a wide set of settable properties. It covers owner and
 * aligned-owner identity, scrip and contract fields, buy and sell values, brokerage and profit
 * figures, additional-lot prices, limits, open position and brokerage code settings. Nothing is
 * computed, so every figure is whatever the caller assigns.
 */
namespace Model
{
    /// <summary>GetSqOffAddBrokerage: the values the BLL sets and reads on it.</summary>
    public class GetSqOffAddBrokerage
    {
        public int SLNo { get; set; }
        public string own_code { get; set; }
        public string own_alise { get; set; }
        public string own_name { get; set; }
        public string scripcode { get; set; }
        public string exchange { get; set; }
        public string scripName { get; set; }
        public string Segment { get; set; }
        public string sub_segment { get; set; }
        public string stkopt { get; set; }
        /// <summary>
        /// expiry, sqoff_dt and brok_cal_dt are strings, not DateTime, so callers must parse the
        /// dates and agree on a format.
        /// </summary>
        public string expiry { get; set; }
        public double buyValue { get; set; }
        public double sellValue { get; set; }
        public string b_s { get; set; }
        public string broktype { get; set; }
        public double brokvalue { get; set; }
        public double sqoffpl { get; set; }
        public double addlot { get; set; }
        public string sqoff_dt { get; set; }
        public string brok_cal_dt { get; set; }
        public double addlotbuyprc { get; set; }
        public double addlotsellprc { get; set; }
        public int typ { get; set; }
        /// <summary>
        /// IsSqOffEnabled, IsNormalBrokEnabled and IsTradeShiftEnabled are strings, not bools, so
        /// the callers that compare them decide which values they accept.
        /// </summary>
        public string IsSqOffEnabled { get; set; }
        public string IsNormalBrokEnabled { get; set; }
        public string IsTradeShiftEnabled { get; set; }
        public double cl_Limit { get; set; }
        public double initial_limit { get; set; }
        public string own_father_id { get; set; }
        public string own_mob { get; set; }
        public string own_email { get; set; }
        public string father_own_code { get; set; }
        public string father_own_name { get; set; }
        public string Align_Own_Code { get; set; }
        public string Align_Own_Alise { get; set; }
        public string Align_Own_Name { get; set; }
        public string for_remarks { get; set; }
        /// <summary>
        /// opn_qty is an int, so it is capped at int.MaxValue, while opn_val is a double.
        /// </summary>
        public int opn_qty { get; set; }
        public double opn_val { get; set; }
        public string BROKCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string BROKNAME { get; set; }
        /// <summary>
        /// NMAXORDERBROK, NOPTIONLOTWISE, NROWNUMBER and NBROKERAGE are strings, so any numeric use
        /// needs parsing first.
        /// </summary>
        public string NMAXORDERBROK { get; set; }
        public string NOPTIONLOTWISE { get; set; }
        public string NROWNUMBER { get; set; }
        public string NBROKERAGE { get; set; }
    }
}
