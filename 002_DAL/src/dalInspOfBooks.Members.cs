namespace DAL
{
    public partial class dalInspOfBooks
    {
        // The name the margin report gives both its tables so that their rows merge into one: a
        // name no file gives the value of, so it holds its own name.
        private const string gcMarginreport = "gcMarginreport";
    }
}
