/*
 * Holds a client and scrip row with four charge values and a block of template limits, every
 * member a string auto-property with no conversion or checks.
 */
namespace Model
{
    /// <summary>ClientSpecificTemplateMasterSCdetail: the values the BLL sets and reads on it.</summary>
    public class ClientSpecificTemplateMasterSCdetail
    {
        public string own_code { get; set; }
        public string own_alise { get; set; }
        public string own_name { get; set; }
        public string segment { get; set; }
        public string sub_segment { get; set; }
        public string exchange { get; set; }
        public string script_code { get; set; }
        public string script { get; set; }
        public string buy_charges { get; set; }
        public string sell_charges { get; set; }
        public string sl_buy_charges { get; set; }
        public string sl_sell_charges { get; set; }
        public string r_state { get; set; }
        public string CTEMPLATECODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CGROUPCODE { get; set; }
        /// <summary>
        /// NADDVALFACT through nrownum share names with numeric properties of
        /// ClientSpecificTemplateMasterSC but are strings here. They stay null when unset, and any
        /// parsing is left to whoever reads them.
        /// </summary>
        public string NADDVALFACT { get; set; }
        public string NVALFACTOR { get; set; }
        public string NMAXPOS { get; set; }
        public string NABSVALUE { get; set; }
        public string NADVTIMES { get; set; }
        public string NCPMPANYVALFACT { get; set; }
        public string NCOMPANYMAXLIMIT { get; set; }
        public string NMTFMAXPSLIMIT { get; set; }
        public string nrownum { get; set; }
    }
}
