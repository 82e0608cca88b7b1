namespace Model
{
    /// <summary>LD: the role ids the screens check their buttons against.</summary>
    // Values not in the source, written for this build: role ids, distinct numbers in declaration order.
    public class LD
    {
        public enum RolesMod
        {
            Supervisor = 1,
            RiskManager = 2,
            Management = 3,
        }
    }
}
