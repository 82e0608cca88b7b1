/*
 * Carries two text values, Csdpcode and Csdpid, as public auto-properties that start null.
 */
namespace Model
{
    public class CDSLMasterDetailSC
    {
        public string Csdpcode { get; set; }
        public string Csdpid { get; set; }
    }
}
