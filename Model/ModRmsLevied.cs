/*
 * Holds one client's code, name and a single double value.
 */
namespace Model
{
    public class ModRmsLevied
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public double NRMSVALUE { get; set; }
    }
}
