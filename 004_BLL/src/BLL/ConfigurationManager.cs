/*
 * Holds one process-wide, settable collection of named string settings.
 */
using AldeRia.BLL;
using System.Collections.Specialized;

namespace BLL
{
    public static class ConfigurationManager
    {
        /// <summary>
        /// Null until some code assigns it; all readers share that instance.
        /// </summary>
        public static NameValueCollection AppSettings { get; set; }
    }
}
