/*
 * Holds two strings, MarginType and MarginChar.
 */
namespace Model
{
    public class GetMarginType
    {
        public string MarginType { get; set; }
        public string MarginChar { get; set; }
    }
}
