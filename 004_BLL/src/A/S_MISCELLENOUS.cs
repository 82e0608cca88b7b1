namespace A
{
    /// <summary>
    /// Values not in the source, written for this build. The payout delivery instruction's output
    /// files, written in the download folder, each named after its member.
    /// </summary>
    public static class S_MISCELLENOUS
    {
        public const string Trim_PDI_DP = "Trim_PDI_DP";
        public const string Trim_PDI_Risk = "Trim_PDI_Risk";
    }
}
