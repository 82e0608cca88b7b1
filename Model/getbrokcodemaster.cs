/*
 * Pairs a BrokCode with its BrokName, both plain strings with no checks.
 */
namespace Model
{
    public class getbrokcodemaster
    {
        public string BrokCode { get; set; }
        public string BrokName { get; set; }
    }
}
