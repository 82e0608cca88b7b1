/*
 * Holds a bool flag that is false by default, plus two strings.
 */
namespace Model
{
    public class SearchCompany
    {
        public bool NSelect { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
    }
}
