/*
 * Carries one menu row for a group: its entry and prompt text, a boolean flag, and a unique id and
 * parent id held as long.
 */
namespace Model
{
    public class MenuMasterSC
    {
        public string CGROUPID { get; set; }
        public string CMENUIN { get; set; }
        public string CMENUPROMPT { get; set; }
        public bool MENUFLAG { get; set; }
        public long NASPUNIQUEID { get; set; }
        public long NPARENTID { get; set; }
        public string CBRLVLNAME { get; set; }
    }
}
