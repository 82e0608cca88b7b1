namespace BLL
{
    // Its values are not in the source and were written for this build: the columns of a client's documents (CDSL), each holding its own name.
    public static class LDCDSLDashBoardClient
    {
        public const string Attachment = "Attachment";
    }
}
