/*
 * Search-filter holder whose string members start as null. NSelect is a bool that stays false
 * until a caller sets it.
 */
namespace Model
{
    public class getCourierMasterSearch
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string TERMINAL { get; set; }
        public string BRCODE { get; set; }
        public string STATE { get; set; }
        public string COUNTRY { get; set; }
        public bool NSelect { get; set; }
    }
}
