using System.Web;

namespace BLL
{
    public partial class bllBase
    {
        /// <summary>The address of the client whose request is being served; empty outside a web request.</summary>
        public static string getClientIp()
        {
            HttpContext loContext = HttpContext.Current;
            return loContext == null ? string.Empty : loContext.Request.UserHostAddress ?? string.Empty;
        }
    }
}
