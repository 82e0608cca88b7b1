/*
 * Holds four strings for one record as public auto-properties, each null until set.
 */
namespace Model
{
    public class mobbranchunlock
    {
        public string gstinnumber { get; set; }
        public string statename { get; set; }
        public string BranchName { get; set; }
        public string cClientcode { get; set; }
    }
}
