/*
 * Builds a download path from an embedded format string and the application's base directory.
 */
namespace AldeRia.Branch
{
    public class bllBase
    {
        public static string getDownloadPath()
        {
            // The base directory is the only argument passed to the format string.
            return string.Format(Embedded.StringTable.ReadString(1), System.AppDomain.CurrentDomain.BaseDirectory);
        }

        public bllBase()
        {
        }
    }
}
