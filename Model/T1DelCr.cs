/*
 * Holds one client-and-script row of quantities and margin figures as plain properties, with no
 * logic.
 */
namespace Model
{
    /// <summary>T1DelCr: the values the BLL sets and reads on it.</summary>
    public class T1DelCr
    {
        public string cl_code { get; set; }
        public string OOWNCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string COMPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public double NQUANTITY { get; set; }
        public double NEARLYPAYINQTY { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double DEMVALUE { get; set; }
        public double NNETQUANTITY { get; set; }
        /// <summary>
        /// NADDIMARGIN and NADDITIONALMARGIN are two separate doubles, and nothing here ties one to
        /// the other.
        /// </summary>
        public double NADDIMARGIN { get; set; }
        public double NADDITIONALMARGIN { get; set; }
        public double NVOLUME { get; set; }
        /// <summary>
        /// CCLIENTCODE and CSCRIPCODE sit beside cl_code and COMPCODE as separate properties, and
        /// nothing in this class keeps them in step.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
    }
}
