/*
 * Three independent strings; NSDPIDCODE is not built from the other two.
 */
namespace Model
{
    public class NSDLMasterDetailSC
    {
        public string Nsdpcode { get; set; }
        public string Nsdpid { get; set; }
        public string NSDPIDCODE { get; set; }
    }
}
