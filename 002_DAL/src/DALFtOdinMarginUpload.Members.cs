namespace DAL
{
    public partial class DALFtOdinMarginUpload
    {
        /// <summary>The hidden strings this class reads as LD.UI.ResReader.GetResString(n).</summary>
        private static class LD
        {
            internal static class UI
            {
                /// <summary>
                /// The user-interface resource texts by number. Their table is not part of the
                /// source, so this class holds no text: every string is empty.
                /// </summary>
                internal static class ResReader
                {
                    internal static string GetResString(int tnNumber) { return string.Empty; }
                }
            }
        }
    }
}
