namespace DAL
{
    // Values not in the source, written for this build: the CCL posting basis the firm's setting holds (1, as the given code compares getCCLPosting with) and posting types as distinct numbers in declaration order.
    public static class Statics
    {
        public enum CCLPosingbasis
        {
            Entire = 1,
        }

        public enum Posingtype
        {
            Single = 1,
            Multiple = 2,
        }
    }
}
