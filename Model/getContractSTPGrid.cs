/*
 * Holds one grid row of settings as plain auto-properties with no logic, so whatever a caller
 * assigns is read back unchanged. Every member is a string except GRNPlanBasedval, so flags and
 * figures arrive as text and the code that reads them does any parsing.
 */
namespace Model
{
    public class getContractSTPGrid
    {
        public string GREXCHANGE { get; set; }
        public string GRPRINTCONT { get; set; }
        public string GRSCRIPCONT { get; set; }
        public string GRORDCONT { get; set; }
        public string GRTRDCONT { get; set; }
        public string GRMKT4DIGIT { get; set; }
        public string GRNET4DIGIT { get; set; }
        public string GRBROK2DIGIT { get; set; }
        public string GRBROKID { get; set; }
        public string GRINCRMKT { get; set; }
        public string GRINCRNET { get; set; }
        public string GRINCLSTT { get; set; }
        public string GRINCLSTAX { get; set; }
        public string GRINCLSTAMP { get; set; }
        public string GRINCLTT { get; set; }
        public string csdoNiftybaseorfloor { get; set; }
        public string csdoBankbaseorfloor { get; set; }
        public string csdoStockBaseorfloor { get; set; }
        public string GRINCLOTHER { get; set; }
        public string GRSPANINTON { get; set; }
        /// <summary>
        /// This is the only numeric member. It starts at 0 rather than null, so an unset value
        /// cannot be told apart from an explicit zero.
        /// </summary>
        public int GRNPlanBasedval { get; set; }
        public string GRNNINTRAZEROBROK { get; set; }
        public string GRCRoundOffStamp { get; set; }
        public string GRCStampIncDec { get; set; }
        public string GRNNORDMINPERCENTAGE { get; set; }
    }
}
