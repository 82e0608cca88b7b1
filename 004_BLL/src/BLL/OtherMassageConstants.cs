namespace BLL
{
    // Values not in the source, written for this build: messages shown to the user whose text no file shows hold no text.
    public static class OtherMassageConstants
    {
        public const string Export_NoDataFound_Console = "";
    }
}
