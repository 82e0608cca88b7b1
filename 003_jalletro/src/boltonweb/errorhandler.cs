namespace boltonweb
{
    /// <summary>
    /// Hidden strings: the error messages this class looks up by number (as Intellect's
    /// Syvelia.Common.Alag.getMessageString does for the same checks) are not part of the source,
    /// so every lookup holds no text and returns the empty string.
    /// </summary>
    public class errorhandler
    {
        public string errorprocess(int tnErrornumber)
        {
            return string.Empty;
        }
    }
}
