/*
 * Holds date_matched as text and MAXBROKALLOWED as a double.
 */
namespace Model
{
    public class GetMaxBrokAllowed
    {
        public string date_matched { get; set; }
        public double MAXBROKALLOWED { get; set; }
    }
}
