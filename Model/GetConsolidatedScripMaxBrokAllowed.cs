/*
 * Carries a single double, MAXBROKALLOWED, which is 0 when unset.
 */
namespace Model
{
    public class GetConsolidatedScripMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
    }
}
