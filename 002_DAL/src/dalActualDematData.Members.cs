namespace DAL
{
    public partial class dalActualDematData
    {
        /// <summary>
        /// Hidden strings: the texts this look-up returns by number are not part of the source,
        /// so each returns the empty string.
        /// </summary>
        private static string strEncryptFunction(int n) => "";
    }
}
