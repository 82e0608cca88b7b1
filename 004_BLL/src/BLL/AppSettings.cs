// Values not in the source, written for this build: each setting is read from the host's configuration under its own name.
namespace BLL
{
    /// <summary>The host's settings, read by name (AppSettings.Setting["downloads"]).</summary>
    public static class AppSettings
    {
        public static System.Collections.Specialized.NameValueCollection Setting
        {
            get { return System.Configuration.ConfigurationManager.AppSettings; }
        }
    }
}
