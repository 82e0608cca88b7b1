namespace DAL
{
    // Values not in the source, written for this build: the error log's screens (read by name), numbered in order.
    public enum eLogMaster
    {
        FrontEndPreferenceAccess
    }
}
