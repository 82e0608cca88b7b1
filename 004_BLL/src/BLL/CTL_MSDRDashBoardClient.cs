namespace BLL
{
    // Its values are not in the source and were written for this build: the columns of a client's documents (CTL, Intelliwin), each holding its own name.
    public static class CTL_MSDRDashBoardClient
    {
        public const string Image = "Image";
    }
}
