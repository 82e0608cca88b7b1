namespace Model
{
    /// <summary>LD: the role codes the BLL checks its buttons against.</summary>
    public class LD
    {
        /// <summary>Values not in the source, written for this build: role ids, distinct numbers in the order declared.</summary>
        public enum RolesMod
        {
            Supervisor,
            RiskManager,
            Management
        }
    }
}
