/*
 * Holds four sub-broker slots as flat settable properties. Each slot has a code and name, then
 * four rates (SRATE, DSRATE, FURATE, OPRATE), each paired with a bool type flag. The unsuffixed
 * slot is followed by slots ending in 1, 2 and 3, and no collection or shared type groups them.
 */
namespace Model
{
    /// <summary>GetSpecialTermsSubBrokers: the values the BLL sets and reads on it.</summary>
    public class GetSpecialTermsSubBrokers
    {
        public string SCODE { get; set; }
        public string SNAME { get; set; }
        public string SCODE1 { get; set; }
        public string SNAME1 { get; set; }
        public string SCODE2 { get; set; }
        public string SNAME2 { get; set; }
        public string SCODE3 { get; set; }
        public string SNAME3 { get; set; }
        public double SRATE { get; set; }
        /// <summary>
        /// The type flags are bools that start as false, so an unset flag reads the same as one set
        /// to false.
        /// </summary>
        public bool RATETYPE { get; set; }
        /// <summary>
        /// DSRATE pairs with DSTYPE, FURATE with FUTYPE and OPRATE with OPTYPE, but SRATE pairs
        /// with RATETYPE, and there is no STYPE.
        /// </summary>
        public double DSRATE { get; set; }
        public bool DSTYPE { get; set; }
        public double FURATE { get; set; }
        public bool FUTYPE { get; set; }
        public double OPRATE { get; set; }
        public bool OPTYPE { get; set; }
        public double SRATE1 { get; set; }
        public bool RATETYPE1 { get; set; }
        public double DSRATE1 { get; set; }
        public bool DSTYPE1 { get; set; }
        public double FURATE1 { get; set; }
        public bool FUTYPE1 { get; set; }
        public double OPRATE1 { get; set; }
        public bool OPTYPE1 { get; set; }
        public double SRATE2 { get; set; }
        public bool RATETYPE2 { get; set; }
        public double DSRATE2 { get; set; }
        public bool DSTYPE2 { get; set; }
        public double FURATE2 { get; set; }
        public bool FUTYPE2 { get; set; }
        public double OPRATE2 { get; set; }
        public bool OPTYPE2 { get; set; }
        public double SRATE3 { get; set; }
        public bool RATETYPE3 { get; set; }
        public double DSRATE3 { get; set; }
        public bool DSTYPE3 { get; set; }
        public double FURATE3 { get; set; }
        public bool FUTYPE3 { get; set; }
        public double OPRATE3 { get; set; }
        public bool OPTYPE3 { get; set; }
    }
}
