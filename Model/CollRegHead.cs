/*
 * Holds one key and value pair as two strings, CKEY and CVALUE.
 */
namespace Model
{
    public class CollRegHead
    {
        public string CKEY { get; set; }
        public string CVALUE { get; set; }
    }
}
