// Values of the host that the pool details print names and no file of the source holds, written for
// this build: each is read from the host's <appSettings> entry of its own name ("" when none is given).
namespace BLL
{
    public static class GalneRo
    {
        /// <summary>The application's user, which the print's file name carries.</summary>
        public static string ApplicationUser
        {
            get { return ConfigurationManager.AppSettings?[nameof(ApplicationUser)] ?? string.Empty; }
        }
    }
}
