/*
 * Holds one client row with NLEDGERAMOUNT and six double buckets named by age range. Nothing here
 * checks that the buckets sum to NLEDGERAMOUNT.
 */
namespace Model
{
    public class clientageing
    {
        public string OOWNCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public double NLEDGERAMOUNT { get; set; }
        public double LessThen3Months { get; set; }
        public double Between3and6Months { get; set; }
        public double Between6monthsand1Year { get; set; }
        public double Between1and2Year { get; set; }
        public double Between2and3Years { get; set; }
        public double MoreThen3Years { get; set; }
    }
}
