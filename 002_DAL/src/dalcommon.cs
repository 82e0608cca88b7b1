namespace DAL
{
    // Values not in the source, written for this build: the conversions the screens' role look-ups use.
    public static class dalcommon
    {
        public static class Val
        {
            // A form type as the role look-up takes it: its number.
            public static string ToString(dalBase.FrmType tnFormType)
            {
                return ((int)tnFormType).ToString();
            }
        }
    }
}
