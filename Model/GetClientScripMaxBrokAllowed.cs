/*
 * Carries a single double, MAXBROKALLOWED, which defaults to 0 when not set.
 */
namespace Model
{
    public class GetClientScripMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
    }
}
