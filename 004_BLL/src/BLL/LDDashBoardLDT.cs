namespace BLL
{
    // Its values are not in the source and were written for this build: the columns of a client's zipped documents (LDComp), each holding its own name.
    public static class LDDashBoardLDT
    {
        public const string Filename = "Filename";
        public const string Image = "Image";
    }
}
