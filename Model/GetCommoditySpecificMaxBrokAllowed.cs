/*
 * Carries only MAXBROKALLOWED, a double that reads 0 until assigned.
 */
namespace Model
{
    public class GetCommoditySpecificMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
    }
}
