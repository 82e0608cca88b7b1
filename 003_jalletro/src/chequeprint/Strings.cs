namespace chequeprint
{
    /// <summary>
    /// The messages the cheque print reports: their values are not in the source and were written for this build.
    /// The first two are the texts the older cheque print (Cqprint.cs) gives for the same checks.
    /// </summary>
    internal static class Strings
    {
        internal const string ggcCONNOTOPEN = "Connection String was not opened properly";
        internal const string ALDERIA_3BIT_ERROR = "Please run the Application in 64 bit Mode";
        internal const string ALDERIA_FIRMLOGO_EMPTY_ERROR = "Firm parameters not found for the financial year";
        internal const string ALDERIA_COMP_EMPTY_ERROR = "Company details not found for the financial year";
    }
}
