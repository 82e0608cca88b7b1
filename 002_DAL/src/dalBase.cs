namespace DAL
{
    // Values not in the source, written for this build: form type ids, distinct numbers in declaration order.
    public static class dalBase
    {
        public enum FrmType
        {
            DI = 1,
        }
    }
}
