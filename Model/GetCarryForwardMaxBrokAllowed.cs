/*
 * Carries a single double, MAXBROKALLOWED.
 */
namespace Model
{
    public class GetCarryForwardMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
    }
}
