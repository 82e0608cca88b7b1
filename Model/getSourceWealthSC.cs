/*
 * Holds source-of-wealth codes, descriptions and an income range as strings.
 */
namespace Model
{
    public class getSourceWealthSC
    {
        public string CCode { get; set; }
        /// <summary>
        /// This nested class is named DB rather than DataPropertyName, and its constants equal the
        /// CCode and CSWealth property names.
        /// </summary>
        public static class DB
        {
            public const string CCode = "CCode";
            public const string CSWealth = "CSWealth";
        }
        public string CSWealth { get; set; }
        public string csourceofwealthcode { get; set; }
        public string cdescrip { get; set; }
        public string CWealthCode { get; set; }
        public string CWealthDesc { get; set; }
        public string cincomerange { get; set; }
        public string SourceCode { get; set; }
        public string SourceDesc { get; set; }
    }
}
