using System.Configuration;

namespace Branch
{
    /// <summary>
    /// The firm number of the Capital1 firm. No file shows it, so it is read from the host's
    /// appSettings entry "Capital1.firm", as the host names its option ids (DAL.Global): null when
    /// the host gives none.
    /// </summary>
    public static class Capital1
    {
        public static string firm
        {
            get { return ConfigurationManager.AppSettings["Capital1.firm"]; }
        }
    }
}
