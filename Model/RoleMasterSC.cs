/*
 * Holds group, role and index values for one entry, with ROLEFLAG defaulting to false until set;
 * NMENUINDEX and NROLEINDEX are 64-bit longs.
 */
namespace Model
{
    public class RoleMasterSC
    {
        public string CGROUPID { get; set; }
        public string CGROUPNAME { get; set; }
        public string CROLECODE { get; set; }
        public long NMENUINDEX { get; set; }
        public bool ROLEFLAG { get; set; }
        public string CROLEDESCRIPTION { get; set; }
        public long NROLEINDEX { get; set; }
    }
}
