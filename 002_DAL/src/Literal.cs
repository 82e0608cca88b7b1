namespace DAL
{
    // The user actions a master screen hands its save as text, and the option caption its
    // history entry is written under. No file gives their values, so each name stands for
    // itself: its value is its own member name.
    public static partial class Literal
    {
        public const string ADD = "ADD";
        public const string EDIT = "EDIT";
        public const string BANKSETUP = "BANKSETUP";
    }
}
