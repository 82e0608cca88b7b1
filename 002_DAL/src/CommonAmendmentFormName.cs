namespace DAL
{
    // Values not in the source, written for this build: the main menu's number as the audit report reads it ("Main Menu ('100')"), the other menu its own name.
    public static class CommonAmendmentFormName
    {
        public const string Main_Menu = "100";
        public const string Flob_TransxClosing = "Flob_TransxClosing";
    }
}
