/*
 * Holds one login report row with five string fields and ELAPSEDMINUTES as an int, which defaults
 * to 0.
 */
namespace Model
{
    public class UserLoginReportSC
    {
        public string USERNAME { get; set; }
        public string MACHINEIP { get; set; }
        public string LOGONDAY { get; set; }
        public string LOGOUTDAY { get; set; }
        public string STATUS { get; set; }
        public int ELAPSEDMINUTES { get; set; }
    }
}
