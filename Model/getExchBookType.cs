/*
 * Three strings plus an NSelect bool that starts false, with no logic.
 */
namespace Model
{
    public class getExchBookType
    {
        public string EXCHCODE { get; set; }
        public string BOOKTYPE { get; set; }
        public string GROUPCODE { get; set; }
        public bool NSelect { get; set; }
    }
}
