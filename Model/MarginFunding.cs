/*
 * Holds one client code string, which is null when unset.
 */
namespace Model
{
    public class MarginFunding
    {
        public string CCLIENTCODE { get; set; }
    }
}
