namespace BLL
{
    // Values not in the source, written for this build: the licence statuses the scheduler reports by name, numbered in order.
    public static class ApplicationType
    {
        public enum LICENCE_STATUS
        {
            INVALID,
            EXPIRED
        }
    }
}
