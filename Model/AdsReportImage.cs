/*
 * Holds report filters as start and end pairs for branch, client and family codes, plus flags,
 * message text and an image path.
 */
namespace Model
{
    public class AdsReportImage
    {
        public string cstartbranchcode { get; set; }
        public string cendbranchcode { get; set; }
        public string cstartclientcode { get; set; }
        public string cendclientcode { get; set; }
        public string cstartfamilycode { get; set; }
        public string cendfamilycode { get; set; }
        /// <summary>
        /// An int, so an unset value reads as 0.
        /// </summary>
        public int nnriclient { get; set; }
        public string clasclient { get; set; }
        public string csebimtf { get; set; }
        public string cspecialmessage { get; set; }
        public string preportimagePath { get; set; }
    }
}
