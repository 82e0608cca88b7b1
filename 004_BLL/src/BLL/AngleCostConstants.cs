namespace BLL
{
    /// <summary>Values not in the source, written for this build: the operation type the option history records, the data layer's own default ("V").</summary>
    public static class AngleCostConstants
    {
        public const string User = "V";
    }
}
