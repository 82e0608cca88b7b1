using System.Configuration;

namespace Branch
{
    /// <summary>
    /// The firm number of the CIMA firm. No file shows it, so it is read from the host's appSettings
    /// entry "CIMA.firm", as the host names its option ids (DAL.Global): null when the host gives none.
    /// </summary>
    public static class CIMA
    {
        public static string firm
        {
            get { return ConfigurationManager.AppSettings["CIMA.firm"]; }
        }
    }
}
