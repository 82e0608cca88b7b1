namespace BLL
{
    /// <summary>
    /// The masking the client details' readers call: a text with its first and last digits shown
    /// and the ones between starred, as bllBase.MaskPANNumber masks.
    /// </summary>
    public static class CommonFunction
    {
        public static string GetmaskString(string inputstring, int showdigitstart, int showdigitend)
        {
            return bllBase.MaskPANNumber(inputstring, showdigitstart, showdigitend);
        }
    }
}
