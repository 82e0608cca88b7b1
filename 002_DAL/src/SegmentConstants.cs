namespace DAL
{
    /// <summary>
    /// Option-history captions no file gives the values of: each name stands for itself, its
    /// value is its own member name.
    /// </summary>
    public static class SegmentConstants
    {
        public const string FIN = "FIN";
    }
}
