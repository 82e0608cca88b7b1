namespace Model
{
    /// <summary>
    /// The option-history captions the bill process's entries are written under. No file gives
    /// their values, so each name stands for itself: its value is its own member name.
    /// </summary>
    public static class HistoryModuleName
    {
        public const string BillProcessMiniParam01 = "BillProcessMiniParam01";
    }
}
