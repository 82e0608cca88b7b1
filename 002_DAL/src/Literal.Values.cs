namespace DAL
{
    // Values not in the source, written for this build: the empty text and the two slashes their names give, the bulk-deal search option holding its own name, and the no-trades message, which holds no text.
    public static partial class Literal
    {
        public const string Empty = "";
        public const string BackSlash = "\\";
        public const string FwdSlash = "/";
        public const string SearchLienMnlTr = "SearchLienMnlTr";
        public const string MsgcommonASPTrades = "";
    }
}
