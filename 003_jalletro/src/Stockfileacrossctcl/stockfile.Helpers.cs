namespace Stockfileacrossctcl
{
    public partial class stockfile
    {
        /// <summary>
        /// Hidden strings: the messages looked up by number are not part of the source, so each
        /// holds no text and is returned as the empty string.
        /// </summary>
        private static string getErrormessage(long tnNumber) { return ""; }

        /// <summary>The value padded on the left with blanks to tnLength characters.</summary>
        private static string getPadl(string tcValue, int tnLength) { return (tcValue ?? "").PadLeft(tnLength); }

        /// <summary>The value padded on the right with blanks to tnLength characters.</summary>
        private static string getPadr(string tcValue, int tnLength) { return (tcValue ?? "").PadRight(tnLength); }
    }
}
