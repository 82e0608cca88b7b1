/*
 * Holds search codes, names, branch and group text plus two doubles, NVALFACTOR and
 * NMAXPOSITIONLIMIT, which default to 0 when unset.
 */
namespace Model
{
    public class GetClientScripName
    {
        public string SEARCHCODE { get; set; }
        public string SEARCHNAME { get; set; }
        public string SEARCHBRANCH { get; set; }
        public string SEARCHBRANCHNAME { get; set; }
        public string ISINCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NMAXPOSITIONLIMIT { get; set; }
        /// <summary>
        /// crealfamilycode, clocationcode and cStatus use lower or mixed case, unlike the names
        /// above. Any lookup by property name must match that case exactly.
        /// </summary>
        public string crealfamilycode { get; set; }
        public string clocationcode { get; set; }
        public string cStatus { get; set; }
    }
}
