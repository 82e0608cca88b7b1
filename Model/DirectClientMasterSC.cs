/*
 * Holds one direct client row: its code, name and sub code, the main client name, depository code,
 * id and name, and a branch code, all as strings.
 */
namespace Model
{
    public class DirectClientMasterSC
    {
        public string DIRECTCLINTCODE { get; set; }
        public string DIRECTCLINTNAME { get; set; }
        public string DIRECTCLINTSUBCODE { get; set; }
        public string MAINCLINTNAME { get; set; }
        public string DIRECTCLINTDPCODE { get; set; }
        public string DIRECTCLINTDPID { get; set; }
        public string CDEPOSITORYNAME { get; set; }
        public string BRCODE { get; set; }
    }
}
