/*
 * Holds one CCMCCCODE and CSEGMENT row with seven double figures covering client and proprietary
 * allocation. Each is stored rather than derived from the others, and unset ones read 0.
 */
namespace Model
{
    public class CommSegAllDash
    {
        public string CCMCCCODE { get; set; }
        public string CSEGMENT { get; set; }
        public double NCLIENTPRVALLOCATION { get; set; }
        public double NCLIENTUPWARD { get; set; }
        public double NCLIENTDOWNWARD { get; set; }
        public double NCLIENTALLOCATION { get; set; }
        public double NPROPTOTALFUND { get; set; }
        public double NPROPTOCLIENT { get; set; }
        public double NNETPROPALLOCATION { get; set; }
    }
}
