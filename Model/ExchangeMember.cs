/*
 * Holds two strings with no logic; both start as null.
 */
namespace Model
{
    public class ExchangeMember
    {
        public string ExchProvider { get; set; }
        public string tcMemberId { get; set; }
    }
}
