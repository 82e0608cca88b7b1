/*
 * Carries the from, to, search text and sort key of a search as raw strings, with no parsing or
 * range check.
 */
namespace Model
{
    public class BasSearch
    {
        public string strFrom { get; set; }
        public string strTo { get; set; }
        public string strSearch { get; set; }
        public string strSortBy { get; set; }
    }
}
