/*
 * Carries only string properties, whose names cover group, approval, profile, role, menu and user
 * columns, and has no logic of its own. Every property starts as null until a caller sets it, so
 * readers must allow for null.
 */
namespace Model
{
    public class GroupMasterSC
    {
        public string CAPPROVED { get; set; }
        public string CGROUPID { get; set; }
        public string CGROUPNAME { get; set; }
        public string CPROFILE { get; set; }
        public string CSOFTWARETYPE { get; set; }
        public string CROLEDESCRIPTION { get; set; }
        public string CMENUDESCRIPTION { get; set; }
        public string CMENUROLE { get; set; }
        public string CMENUIN { get; set; }
        /// <summary>
        /// MAINMENU and SUBMENU1 through SUBMENU4 are five independent strings, and nothing here
        /// ties them into a chain or requires the lower levels to be set.
        /// </summary>
        public string MAINMENU { get; set; }
        public string SUBMENU1 { get; set; }
        public string SUBMENU2 { get; set; }
        public string SUBMENU3 { get; set; }
        public string SUBMENU4 { get; set; }
        public string CCREATEDBY { get; set; }
        public string CUSERID { get; set; }
        public string CUSERNAME { get; set; }
        public string TileTag { get; set; }
    }
}
