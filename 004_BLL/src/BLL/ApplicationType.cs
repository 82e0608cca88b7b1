// The values of this class are not in the source: they were written for this build, distinct numbers in the order declared.
namespace BLL
{
    /// <summary>The application's status names that the scheduler's SMS step hands back by name (Enum.GetName).</summary>
    public static class ApplicationType
    {
        public enum LICENCE_STATUS { INVALID, EXPIRED }
    }
}
