namespace BLL
{
    // Its values are not in the source and were written for this build: the columns of a client's documents (LD), each holding its own name.
    public static class LDDashBoardClient
    {
        public const string Attachment = "Attachment";
        public const string Image = "Image";
    }
}
