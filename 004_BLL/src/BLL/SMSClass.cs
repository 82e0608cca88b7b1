// The values of this class are not in the source: they were written for this build, distinct numbers in the order declared.
namespace BLL
{
    /// <summary>The SMS gateways whose names the scheduler's SMS step looks for in a provider's link (Enum.GetName).</summary>
    public static class SMSClass
    {
        public enum SMSProvider { globalsmssolution, smart, theteller, mnotify, cellcast, mobitech, morefunorg, africastalking, ubiquity, ubiquity2 }
    }
}
