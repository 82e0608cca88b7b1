/*
 * Carries a single double, MAXBROKALLOWED.
 */
namespace Model
{
    public class GetBrokerageSharingMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
    }
}
