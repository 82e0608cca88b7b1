namespace BLL
{
    // Values not in the source, written for this build: the back-end table the cost-basis reports read, a name holding its own name.
    public static class T
    {
        public const string tzempcashdata = "tzempcashdata";
    }
}
