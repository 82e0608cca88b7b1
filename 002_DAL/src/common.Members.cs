namespace DAL
{
    partial class Common
    {
        // Names no file gives the values of, each holding its own member name: the status a save
        // hands back and its callers compare for equality (PASS), and the operation kind an
        // option-history entry is written under (MNUCASHTRANSFERS).
        public const string PASS = "PASS";
        public const string MNUCASHTRANSFERS = "MNUCASHTRANSFERS";
    }
}
