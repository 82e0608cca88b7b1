namespace BLL
{
    // Values not in the source, written for this build: the separator joining a report file's name and its part number.
    public static class cls_Security
    {
        public const string ColumnCharecter = "_";
    }
}
