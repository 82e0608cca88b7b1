namespace AldeRia
{
    // Values not in the source, written for this build: option and action names compared for equality hold their own names; file types compared as numbers are distinct numbers in declaration order.
    public static class enumm
    {
        public static class Add { public static string Where() { return "Add"; } }
        public static class export { public static string Where() { return "export"; } }
        public static class exporttoexcel { public static string Where() { return "exporttoexcel"; } }
        public static class printing { public static string Where() { return "printing"; } }
        public static class PDF { public static string Where() { return "PDF"; } }
        public static class htpdfWordExcelCsv { public static string Where() { return "htpdfWordExcelCsv"; } }

        public static class cTcOption
        {
            public static string Where() { return "cTcOption"; }
            public static class Family { public static string Where() { return "Family"; } }
            public static class ValueDateENquiry { public static string Where() { return "ValueDateENquiry"; } }
            public static class cTcOptionFamilyRights { public static string Where() { return "cTcOptionFamilyRights"; } }
        }

        public enum FConvert
        {
            Html,
            Pdf,
        }
    }

    /// <summary>The name of a file type, as the options above give theirs.</summary>
    public static class enummExtensions
    {
        public static string Where(this enumm.FConvert tnType)
        {
            return tnType.ToString();
        }
    }
}
