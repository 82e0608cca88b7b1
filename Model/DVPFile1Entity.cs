/*
 * Holds one line of a DVP file as a plain row. The original and modified client name, PAN and code
 * sit side by side, and the quantity and values are doubles.
 */
namespace Model
{
    public class DVPFile1Entity
    {
        /// <summary>
        /// CDATE is a string, so its format is whatever the producer wrote; nothing here parses or
        /// checks it.
        /// </summary>
        public string CDATE { get; set; }
        public string CSYMBOL { get; set; }
        public string CTYPE { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string CFIRMNAME { get; set; }
        public string CORGCLIENTNAME { get; set; }
        public string CORGPAN { get; set; }
        public string CORGCLIENTCODE { get; set; }
        public string CMODCLIENTNAME { get; set; }
        public string CMODPAN { get; set; }
        public string CMODCLIENTCODE { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKET { get; set; }
        public double NMKTVALUE { get; set; }
        public string CFILETYPE { get; set; }
        public string CREMARKS { get; set; }
    }
}
