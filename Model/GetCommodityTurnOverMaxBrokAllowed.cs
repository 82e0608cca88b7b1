/*
 * Carries one double, MAXBROKALLOWED, which defaults to 0.
 */
namespace Model
{
    public class GetCommodityTurnOverMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
    }
}
