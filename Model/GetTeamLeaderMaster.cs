/*
 * Holds one team leader entry with int line and category numbers, text details, account codes and
 * a selected flag that starts as false.
 */
namespace Model
{
    public class GetTeamLeaderMaster
    {
        public int thlineno { get; set; }
        public int Selfcategory { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string Selfdetails { get; set; }
        public string code { get; set; }
        public bool selected { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CTEAMLEADERSTATE { get; set; }
    }
}
