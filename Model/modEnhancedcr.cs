/*
 * Holds one row of descriptions with credit, debit and other amounts as doubles.
 */
namespace Model
{
    public class modEnhancedcr
    {
        public string CDESCRIPTION { get; set; }
        public string CDESCRIPTION1 { get; set; }
        public double NCREDITAMOUNT { get; set; }
        public double NDEBITAMOUNT { get; set; }
        public double NBGAMOUNT { get; set; }
    }
}
