namespace DAL
{
    // Values not in the source, written for this build: where a report was opened from; 1 is the menu's
    // (the callers' default nAccessFrom), so a client-code opening is the next number.
    public enum Accessfrom
    {
        ClientCode = 2
    }
}
