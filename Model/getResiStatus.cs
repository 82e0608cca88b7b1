/*
 * Holds residence status code and description strings.
 */
namespace Model
{
    public class getResiStatus
    {
        public string Cresistatuscode { get; set; }
        public string CReStatdesc { get; set; }
        /// <summary>
        /// CreStatdesc and CReStatdesc differ only in case, so C# treats them as two separate
        /// properties.
        /// </summary>
        public string CreStatdesc { get; set; }
        public string CRESISTATUS { get; set; }
        public string CRESISTATUSDESC { get; set; }
    }
}
