namespace BLL
{
    // Values not in the source, written for this build: the SMS providers whose names the scheduler looks for in the provider's
    // link, numbered in order.
    public static class SMSClass
    {
        public enum SMSProvider
        {
            globalsmssolution,
            smart,
            theteller,
            mnotify,
            cellcast,
            mobitech,
            morefunorg,
            africastalking,
            ubiquity,
            ubiquity2
        }
    }
}
